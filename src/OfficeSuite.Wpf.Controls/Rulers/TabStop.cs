namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// One tab stop of a paragraph as the ruler and the tabs dialog show it.
    /// </summary>
    public class TabStop
    {
        /// <summary>
        /// Distance from the start of the text area, in twips.
        /// </summary>
        public int PositionTw { get; set; }

        public TabAlignment Alignment { get; set; }

        public TabLeader TabLeader { get; set; }

        /// <summary>
        /// A cleared stop removes, for this paragraph, a stop that its style sets; the ruler does
        /// not show it.
        /// </summary>
        public bool Cleared { get; set; }

        public override string ToString()
        {
            return $"{PositionTw} {Alignment}{(Cleared ? " cleared" : string.Empty)}";
        }
    }
}
