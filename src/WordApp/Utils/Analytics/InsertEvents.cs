/*
 * Analytics event name for inserting a graphic object, in snake_case.
 */
namespace WordApp.Utils.Analytics;

public enum InsertEvents
{
    insert_graphic_object,
}
