namespace WordApp.Dialogs.BulletsAndNumbering;

public enum Aligment
{
    Left,
    Center,
    Right,
}
