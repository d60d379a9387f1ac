namespace QuareFen.Wpf.AccentMarks.SequenceKeyGesture
{
    /// <summary>
    /// Told when a sequence gesture starts capturing and when it ends.
    /// </summary>
    public interface ISequenceGestureStateListener
    {
        void OnStateChanged(Sequence sequence, EState oldState, EState newState);
    }
}
