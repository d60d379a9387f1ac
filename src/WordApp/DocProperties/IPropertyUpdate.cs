/*
 * Something that can be told to update, through one parameterless method.
 */
namespace WordApp.DocProperties;

public interface IPropertyUpdate
{
    void Update();
}
