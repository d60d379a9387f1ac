using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Diagnostics.Contracts;

using MiraLor;
using quarefen;
using quarefen.wordbe;
using MiraLor.Input;
using OfficeSuite.Localization;

namespace WordApp
{
    /// <summary>
    /// Entry point; STAThread is required because WPF needs a single-threaded apartment on the UI
    /// thread.
    /// </summary>
    static class Program
    {
        // <summary>
        // The main entry point for the application.
        // </summary>
        [STAThread]
        static void Main()
        {
            new Bootstrapper().Run();
        }
    }
}
