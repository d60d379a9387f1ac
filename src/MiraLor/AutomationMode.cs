namespace MiraLor
{
    /// <summary>
    /// How much of the user interface is exposed to UI automation, in increasing order: off, the
    /// accessibility tree, and the full tree with verbose state dumps used by automated tests.
    /// </summary>
    public enum AutomationMode
    {
        off = 0,
        AccessP2 = 1,
        IW = 2
    }
}
