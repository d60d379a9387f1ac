using System.Windows;

namespace MiraLor
{
    /// <summary>
    /// The suite's WPF application type; views reach the application's resources through it.
    /// </summary>
    public abstract class MSAppBase : Application
    {
    }
}
