// Stand-in for the analytics service: where the user started what an analytics event reports.
namespace MiraLor.Utils.Analytics
{
    public enum TriggeredBySource
    {
        RibbonButton
    }
}
