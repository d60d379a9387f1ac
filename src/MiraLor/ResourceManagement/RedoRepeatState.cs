namespace MiraLor.ResourceManagement
{
    /// <summary>
    /// What the Redo/Repeat command does now: redo the last undone action, or repeat the last
    /// action.
    /// </summary>
    public enum RedoRepeatState
    {
        Redo,
        Repeat
    }
}
