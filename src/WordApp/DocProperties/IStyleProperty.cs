/*
 * Returns the integer identifier of a style.
 */
namespace WordApp.DocProperties;

public interface IStyleProperty
{
    int GetStyleID();
}
