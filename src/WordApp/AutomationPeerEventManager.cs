/*
 * Wraps one automation peer and raises an automation event on it only when some UI Automation
 * client listens for that event; the request is logged either way.
 */
using System.Windows.Automation.Peers;

namespace WordApp
{
    public class AutomationPeerEventManager : IAutomationPeerEventManager
    {
        private AutomationPeer Peer { get; }

        public AutomationPeerEventManager(AutomationPeer peer)
        {
            this.Peer = peer;
        }

        public void RaiseAutomationEvent(AutomationEvents automationEvent)
        {
            AccessibilityUtils.Log(string.Format("RaiseAutomationEvent: {0}", automationEvent));
            if (AutomationPeer.ListenerExists(automationEvent))
            {
                Peer.RaiseAutomationEvent(automationEvent);
            }
        }
    }

}
