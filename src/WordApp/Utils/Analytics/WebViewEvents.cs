/*
 * Analytics event name for switching to web view, in snake_case.
 */
namespace WordApp.Utils.Analytics;

public enum WebViewEvents
{
    switch_to_web_view,
}
