/*
 * Raises a given UI Automation event on behalf of its implementer.
 */
using System.Windows.Automation.Peers;

namespace WordApp;

public interface IAutomationPeerEventManager
{
    void RaiseAutomationEvent(AutomationEvents automationEvent);
}
