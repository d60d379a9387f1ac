namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// The parameter of the ruler's tab stop command when a click on the ruler sets a new stop.
    /// </summary>
    public class AddTabStopCommandArgs
    {
        public AddTabStopCommandArgs(double position, TabAlignment alignment)
        {
            Position = position;
            Alignment = alignment;
        }

        /// <summary>
        /// Where the new stop goes, in twips from the start of the text area.
        /// </summary>
        public double Position { get; }

        public TabAlignment Alignment { get; }
    }
}
