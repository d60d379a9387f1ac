/*
 * Sets up the Documents desktop application on top of the shared office application base. Startup
 * first configures dependency injection, then checks that the native document engine loads, then
 * plugs this app's log, telemetry, analytics and bitmap allocator into the engine before the base
 * startup builds windows. Factory overrides supply this app's window, window view model,
 * collaboration delegate, startup command and recent-files list to the base class. Exit undoes the
 * engine hookups in roughly the reverse order, and copes with a startup that stopped early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CommonServiceLocator;
using Microsoft.Win32;
using quarefen;
using quarefen.wordbe;
using File = System.IO.File;
using Path = System.IO.Path;
using String = System.String;
using WordApp.DIConfig;
using WordApp.Utils;
using WordApp.ViewModels;
using WordApp.ViewModels.FileMenu;
using WordApp.ViewModels.FileMenu.Settings;
using QuareFen;
using QuareFen.Configuration;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.Logging;
using QuareFen.Wpf;
using MiraLor;
using MiraLor.CommandLine.Commands;
using MiraLor.Controls;
using MiraLor.Controls.Dialogs;
using MiraLor.Controls.Dialogs.TipOfTheDay;
using MiraLor.Controls.FileMenuWindow.Settings.ViewModels;
using MiraLor.LockedFeatures;
using MiraLor.ResourceManagement;
using MiraLor.ViewModels;
using MiraLor.ViewModels.Collaboration;
using MiraLor.RecentFiles;
using MiraLor.RecentFiles.DataFilters;
using MiraLor.RecentFiles.Sources;
using MiraLor.RecentFiles.ViewModels;
using MiraLor.MSConnect;
using OfficeSuite.Bootstrapper;
using WordApp.CommandLine;
using OfficeSuite.Localization;
using quarefen.office.iap;
using OfficeSuite;

namespace WordApp
{
    public partial class App : OfficeDocumentApplication
    {
        /// <summary>
        /// Engine log registered in OnStartup and removed in OnExit; stays null if the engine check
        /// fails, which OnExit relies on.
        /// </summary>
        private WordLog _log = null;
        /// <summary>
        /// Kept alive while it is the engine's OS bitmap allocator; a null value tells OnExit there
        /// is nothing to detach.
        /// </summary>
        private BaseWordView.BitmapAllocatorImpl _bitmapAllocator = null;
        private ITelemetry _telemetry;
        private quarefen.wordbe.IAnalytics _analytics;

        /// <summary>
        /// Default constructor used by the bootstrapper; it chains to the path-taking constructor
        /// with the standard documents settings file.
        /// </summary>
        public App()
            : this(PathConstants.DocumentsSettingFile)
        { }

        public override MiraLor.LockedFeatures.ILockedFeatures LockedFeatures { get; } =
            new WordLockedFeatures(new WordRelatedFeatures());

        public override ITipsOfTheDay TipsOfTheDay { get; } =
            new WordTipsOfTheDay(new WordRelatedFeatures());

        public override AutomationMode MinimumAutomationMode { get; } = AutomationMode.AccessP2;

        protected override string StartupProtocolName { get; } = "officesuitedocumentsprotocol";

        public App(string jsonModuleSettingsPath) : base(jsonModuleSettingsPath, "Documents")
        {
        }

        /// <summary>
        /// Gives null when the running application is not an App, because of the `as` cast.
        /// </summary>
        internal static new App Current
        {
            get
            {
                return MSApplication.Current as App;
            }
        }

        /// <summary>
        /// Null until the base class has set a WordWindow as MainWindow.
        /// </summary>
        public new WordWindow WordWindow
        {
            get
            {
                return MainWindow as WordWindow;
            }
        }

        internal WordLog Log
        {
            get { return _log; }
            set { _log = value; }
        }

		internal string WordDocumentDefaultsPath
		{
			// Same file on every call: documentDefaults.bin under the per-user configuration data
			// folder.
			get { return Path.Combine(ApplicationEx.ConfigurationUserDataPath, "documentDefaults.bin"); }
		}

		public override FileMenuSettingsViewModel GetFileMenuSettings(bool enableUpdateOptions,
			bool enableReceiveNotificationsOption)
		{
			return new WordFileMenuSettingsViewModel(enableUpdateOptions, enableReceiveNotificationsOption);
		}

        public static WordDocumentViewModel GetWordDocument()
        {
            // Each step is null-tolerant, so this gives null when there is no main window, when
            // its DataContext is another view model, or when its document is not a Word document.
            return ((Current.MainWindow?.DataContext as WordOfficeWindowViewModel)?.Document) as WordDocumentViewModel;
        }
		public void ClearWordDocumentDefaults()
		{
            var filePath = WordDocumentDefaultsPath;
			// The existence check makes clearing harmless when no defaults have been saved yet.
			if (File.Exists(filePath))
			{
				File.Delete(filePath);
			}
		}

		public override IDocumentCollaborationDelegate CreateDocumentCollaborationDelegate()
		{
			return new WordDocumentCollaboration();
		}

        protected override MSFactoryCreator CreateMSFactoryCreator()
        {
            return new WordFactoryCreator();
        }

        /// <summary>
        /// Follows InnerException links to the deepest one, so A wrapping B wrapping C gives C. The
        /// argument must be non-null, since its InnerException is read right away.
        /// </summary>
        public static Exception GetInnermostException(Exception ex)
        {
            Exception retEx = ex;

            while (retEx.InnerException != null)
            {
                retEx = retEx.InnerException;
            }

            return retEx;
        }

        /// <summary>
        /// A load failure can show up either as a thrown exception or as CheckLoad returning
        /// something other than the expected value. In both cases the user sees a message and the
        /// app shuts down.
        /// </summary>
        private bool CheckWordBeDotNetDll()
        {
            bool bDllAvailable = true;

            Exception ex = null;
            try
            {
                bDllAvailable = (WordBEDotNet.CheckLoad() == 42);
            }
            catch (Exception exc)
            {
                ex = exc;
                bDllAvailable = false;
            }

            if (!bDllAvailable)
            {
                string sMsg = "Application failed to start.";

                // Details are added only when an exception was caught; a wrong return value gives
                // just the generic message.
                if (ex != null)
                {
                    sMsg += "\n\n";
                    sMsg += GetInnermostException(ex).Message;
                }

                MessageBox.Show(sMsg, "Error");
                Shutdown();
            }

            return bDllAvailable;
        }

		protected override void OnStartup(StartupEventArgs e)
		{
            // Defaults must be registered before the overrides and before any ServiceLocator
            // lookup below, such as the analytics service.
            DependencyConfig.Setup();
            SetupDIOverrides();
			
			MSApplication.SetApplicationID(ApplicationID.Documents);
			MSApplication.SetApplicationName("OfficeSuite Documents");
			MSApplication.SetApplicationIconName("word.ico");

			// Stopping here skips base.OnStartup, so no window is created while Shutdown runs. It
			// also leaves _log and _bitmapAllocator null for OnExit.
			if (!CheckWordBeDotNetDll())
			{
				return;
			}

			// Engine hookups happen before base.OnStartup, so documents opened during base startup
			// already log, report telemetry and allocate bitmaps through this app.
			_log = new WordLog();
			WordBEDotNet.AddLog(_log);

			_telemetry = new Utils.WordLibTelemetry();
			MSTelemetry.setTelemetry(_telemetry);

			_analytics = new Utils.WordLibAnalytics(ServiceLocator.Current.GetInstance<MiraLor.Utils.Analytics.IGA4Analytics>());
			MSAnalytics.SetAnalytics(_analytics);

			_bitmapAllocator = new BaseWordView.BitmapAllocatorImpl();
            WBEOSBitmapAllocator.setOSAllocator(_bitmapAllocator);

            WordBEDotNet.enableTrackChangesLocalization();

			// Command set and UI wiring must exist before base.OnStartup builds the window that
			// uses them.
			ControlsManager.Initialize(new WordCommands(), String.Empty);

			EnableCallOuts();

			base.OnStartup(e);
            // Set after base startup, once the editor and window exist.
            EditorView.setCanEditLinkedTextBoxes(true);

			// Write the assembly profile if it is missing
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Deferred to idle priority so writing the profile does not compete with
                // first-window work; any error is discarded.
                AssemblyPreloader.Instance.WriteProfileIfMissingAsync()
                    .Forget(QuareFen.ErrorHandler.DoNothing);
            })
            , DispatcherPriority.ApplicationIdle);
		}

		/// <summary>
		/// Registers overrides to the dependency repository after the DependencyConfig default setup had taken place.
		/// </summary>
		protected virtual void SetupDIOverrides()
		{
		}

        protected override IStartupCommand CreateStartupCommand(Dictionary<string, string> arguments, MSWindow window)
        {
            // Turns parsed command-line arguments into the command to run against the new window.
            return new DocumentsStartupCommandFactory(window, Messenger).Create(arguments);
        }

        protected override RecentFilesViewModel CreateRecentFilesViewModel()
        {
            // One filter instance is shared by the view model and every per-user service the
            // factory creates, so both accept the same extensions.
            var recentFilter = new RecentFileFilter(
                "documents");
            recentFilter.AddSupportedExtensions(DocumentsSupportedExtensions.AllSupportedExtensions);

            return new RecentFilesViewModel(Messenger, MSConnect.Instance, recentFilter,
                user =>
                {
                    // Called per user; repositories and logger are resolved from the service
                    // locator on each call, not cached.
                    return new RecentFilesService(user, 
                        ServiceLocator.Current.GetInstance<IRecentFilesRepository>(), 
                        MSConnect.Instance,
                        recentFilter,
                        ServiceLocator.Current.GetInstance<QuareFen.Core.Contracts.Interfaces.ILogger>());
                });
        }

        private void RegisterForFocusEvents()
        {
            // The following code registers a handler that gets called when focus 
            // leaves ANY UIElement within the application. 
            EventManager.RegisterClassHandler(typeof(UIElement),
                UIElement.LostKeyboardFocusEvent,
                new RoutedEventHandler(FocusChangedEvent));

            // This one covers mouse clicks, etc.
            EventManager.RegisterClassHandler(typeof(UIElement),
                UIElement.LostFocusEvent,
                new RoutedEventHandler(FocusChangedEvent));
        }

        /// <summary>
        /// Writes debug traces under the DebugFocus category. The focus scope is logged only when
        /// the focused element is a UIElement, so focused content elements get just the first line.
        /// </summary>
        private void FocusChangedEvent(object sender, RoutedEventArgs e)
        {
            // Get the element that has keyboard focus.
            IInputElement oKeyboardFocus = Keyboard.FocusedElement;
            QuareFen.Logging.Log.WriteDebug("DebugFocus", "Keyboard focus: {0}", oKeyboardFocus);

            UIElement element = oKeyboardFocus as UIElement;
            if (element != null)
            {
                DependencyObject oFocusScope = FocusManager.GetFocusScope(element);
                QuareFen.Logging.Log.WriteDebug("DebugFocus", "Focus scope: {0}", oFocusScope);
            }
        }

        protected override MSWindow CreateWindow()
        {
            return new WordWindow();
        }

		protected override OfficeWindowViewModel CreateViewModel(IWindowViewModelParams windowViewModelParams)
		{
		    return new WordOfficeWindowViewModel(windowViewModelParams);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Detach the allocator from the engine before dropping our reference, so the engine no
            // longer holds an allocator the app has released.
            if (_bitmapAllocator != null)
            {
                WBEOSBitmapAllocator.setOSAllocator(null);
                _bitmapAllocator = null;
            }

            // Engine shutdown comes after the allocator is detached and before telemetry,
            // analytics and the log are removed.
            WBEWordDocumentFactory.shutdownWBE();
            MSTelemetry.resetTelemetry();
            MSAnalytics.ResetAnalytics();

            // Null when startup stopped at the engine check, so there is no log to unregister.
            if (_log != null)
            {
                WordBEDotNet.RemoveLog(_log);
                _log = null;
            }

            base.OnExit(e);
        }

        protected override void PrepareAndSetWindow(StartupEventArgs e)
        {
            // The base call must run first, since it sets the window that WordWindow reads here.
            base.PrepareAndSetWindow(e);      

			WordWindow.UpdateSidebarsDataContext();
        }
    }
}
