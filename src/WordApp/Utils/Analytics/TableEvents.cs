/*
 * Analytics event name for moving a table, written in snake_case.
 */
namespace WordApp.Utils.Analytics;

public enum TableEvents
{
    move_table,
}
