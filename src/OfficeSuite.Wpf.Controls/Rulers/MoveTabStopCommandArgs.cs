namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// The parameter of the ruler's tab stop command when a tab stop has been dragged along it.
    /// </summary>
    public class MoveTabStopCommandArgs
    {
        public MoveTabStopCommandArgs(int thumbIndex, double deltaDistance)
        {
            ThumbIndex = thumbIndex;
            DeltaDistance = deltaDistance;
        }

        /// <summary>
        /// Index of the moved stop in the ruler's list of tab stops.
        /// </summary>
        public int ThumbIndex { get; }

        /// <summary>
        /// How far the stop moved, in twips; negative towards the start of the line.
        /// </summary>
        public double DeltaDistance { get; }
    }
}
