using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using MiraLor.CommandLine;
using MiraLor.CommandLine.Commands;
using MiraLor.Controls.FileMenuWindow.Settings.ViewModels;
using MiraLor.RecentFiles.ViewModels;
using MiraLor.ViewModels;
using MiraLor.ViewModels.Collaboration;
using OfficeSuite;
using OfficeSuite.Logging;
using QuareFen.Configuration;
using QuareFen.Logging;

namespace MiraLor
{
    /// <summary>
    /// An application that edits one kind of office document. At start it creates its window and
    /// the window's view model, shows the window and then does what its command line asks (open a
    /// file or a template, or start a new document). Its module settings live in a JSON file.
    /// </summary>
    public abstract class OfficeDocumentApplication : MSApplication
    {
        protected OfficeDocumentApplication(string jsonModuleSettingsPath, string moduleName)
        {
            JsonModuleSettingsPath = jsonModuleSettingsPath;
            ModuleName = moduleName;

            if (Log.FileManager == null)
            {
                Log.FileManager = new LoggerWriterFileManager(Path.Combine(PathConstants.ApplicationDataDirectory, moduleName, "Logs"), moduleName + ".log");
            }

            OfficeSuiteConfiguration.Load(jsonModuleSettingsPath);
            DispatcherUnhandledException += OnDispatcherUnhandledException;
        }

        /// <summary>
        /// The JSON file that keeps the module's settings.
        /// </summary>
        public string JsonModuleSettingsPath { get; }

        /// <summary>
        /// The scheme of the links that start the application ("scheme:open?file=...").
        /// </summary>
        protected abstract string StartupProtocolName { get; }

        /// <summary>
        /// The settings page of the file menu.
        /// </summary>
        public virtual FileMenuSettingsViewModel GetFileMenuSettings(bool enableUpdateOptions, bool enableReceiveNotificationsOption)
        {
            return new FileMenuSettingsViewModel(enableUpdateOptions, enableReceiveNotificationsOption);
        }

        /// <summary>
        /// Makes the delegate through which a document takes part in co-editing; null when the
        /// application does not support co-editing.
        /// </summary>
        public virtual IDocumentCollaborationDelegate CreateDocumentCollaborationDelegate()
        {
            return null;
        }

        protected abstract MSFactoryCreator CreateMSFactoryCreator();

        protected abstract RecentFilesViewModel CreateRecentFilesViewModel();

        protected abstract MSWindow CreateWindow();

        protected abstract OfficeWindowViewModel CreateViewModel(IWindowViewModelParams windowViewModelParams);

        /// <summary>
        /// What to do once the window shows, from the command line's values (see
        /// CommandLineArguments).
        /// </summary>
        protected virtual IStartupCommand CreateStartupCommand(Dictionary<string, string> arguments, MSWindow window)
        {
            return new StartupCommandFactory(window, Messenger).Create(arguments);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            if (AppConfiguration.AutomationMode < MinimumAutomationMode)
            {
                AppConfiguration.AutomationMode = MinimumAutomationMode;
            }

            ShutdownMode = ShutdownMode.OnMainWindowClose;
            Log.WriteRelease(ModuleName, "Starting {0}", ApplicationName);

            PrepareAndSetWindow(e);
            RunStartupCommand(e.Args);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            Log.WriteRelease(ModuleName, "Exiting with code {0}", e.ApplicationExitCode);
            base.OnExit(e);
        }

        /// <summary>
        /// Creates the window and its view model, makes the window the main one and shows it.
        /// LoadingCompleted is raised once the window has shown its content.
        /// </summary>
        protected virtual void PrepareAndSetWindow(StartupEventArgs e)
        {
            MSWindow window = CreateWindow();
            var parameters = new WindowViewModelParams(
                CreateMSFactoryCreator(),
                CreateRecentFilesViewModel(),
                new DocumentDialogService(),
                new MessageBoxCollaborationUI(),
                CreateDocumentCollaborationDelegate);

            WindowViewModel = CreateViewModel(parameters);
            window.DataContext = WindowViewModel;
            MainWindow = window;

            EventHandler contentRendered = null;
            contentRendered = (sender, args) =>
            {
                window.ContentRendered -= contentRendered;
                OnLoadingCompleted();
            };
            window.ContentRendered += contentRendered;
            window.Show();
        }

        private void RunStartupCommand(string[] args)
        {
            var window = MainWindow as MSWindow;
            if (window == null)
            {
                return;
            }

            Dictionary<string, string> arguments = CommandLineArguments.Parse(args, StartupProtocolName);
            IStartupCommand command = CreateStartupCommand(arguments, window);
            if (command == null)
            {
                return;
            }

            Dispatcher.BeginInvoke(new Action(async () =>
            {
                try
                {
                    await command.Execute();
                }
                catch (OperationCanceledException)
                {
                }
                catch (Exception ex)
                {
                    Log.WriteError(ModuleName, "Startup command failed: {0}", ex);
                    MSWindow.ShowErrorForException(window, ex, "OpenFileFailed", null);
                }
            }), DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// An error that reaches the dispatcher is logged and shown; the application goes on.
        /// </summary>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Log.WriteError(ModuleName, "Unhandled error: {0}", e.Exception);
            MSWindow.ShowErrorForException(MainWindow, e.Exception, "OSM_GenericErrorMessage", null);
            e.Handled = true;
        }
    }
}
