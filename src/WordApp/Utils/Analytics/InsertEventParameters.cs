/*
 * Analytics parameter name for insert events, written in snake_case.
 */
namespace WordApp.Utils.Analytics;

public enum InsertEventParameters
{
    object_type,
}
