/*
 * Three horizontal alignment choices used within the bullets and numbering dialog.
 */
namespace WordApp.Dialogs.BulletsAndNumbering;

public enum Alignment
{
    Left,
    Center,
    Right,
}
