namespace MiraLor
{
    public class PasswordDialog : System.Windows.Window
    {
    }
}
