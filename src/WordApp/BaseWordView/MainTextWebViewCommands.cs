/*
 * Web-view main-text commands, which add nothing to the inherited common bindings.
 */
namespace WordApp.BaseWordView
{
    public class MainTextWebViewCommands : MainTextCommonCommands
    {
    }
}
