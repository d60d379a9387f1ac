/*
 * Where a page number goes: the header, the footer or the body text.
 */
namespace WordApp;

public enum PageNumberLocation
{
    Header,
    Footer,
    Text,
}
