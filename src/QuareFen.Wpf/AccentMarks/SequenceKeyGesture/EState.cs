namespace QuareFen.Wpf.AccentMarks.SequenceKeyGesture
{
    /// <summary>
    /// Where a sequence gesture stands: waiting for its start keys, or waiting for the character
    /// that completes it.
    /// </summary>
    public enum EState
    {
        Idle,
        Capturing
    }
}
