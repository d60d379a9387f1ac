/*
 * Three choices for what follows a list marker: tab, space or nothing.
 */
namespace WordApp.Dialogs.BulletsAndNumbering;

public enum ListSuffix
{
    Tab,
    Space,
    Nothing,
}
