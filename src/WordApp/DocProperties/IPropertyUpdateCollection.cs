/*
 * Lets IPropertyUpdate objects subscribe to, and unsubscribe from, property updates.
 */
namespace WordApp.DocProperties;

public interface IPropertyUpdateCollection
{
    void SubscribeToPropertyUpdate(IPropertyUpdate obj);
    void UnsubscribeToPropertyUpdate(IPropertyUpdate obj);
}
