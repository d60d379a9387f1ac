namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// The parameter of the ruler's tab stop command when a tab stop has been dragged off the
    /// ruler.
    /// </summary>
    public class DeleteTabStopCommandArgs
    {
        public DeleteTabStopCommandArgs(double position)
        {
            Position = position;
        }

        /// <summary>
        /// Position of the removed stop, in twips from the start of the text area.
        /// </summary>
        public double Position { get; }
    }
}
