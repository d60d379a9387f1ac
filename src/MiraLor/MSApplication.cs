using System;
using System.Linq;
using System.Windows;
using CommonServiceLocator;
using MiraLor.Controls.Dialogs.TipOfTheDay;
using MiraLor.Controls.Dialogs.WelcomeOnboarding;
using MiraLor.LockedFeatures;
using MiraLor.Preferences;
using MiraLor.Settings;
using OfficeSuite.Localization;
using OfficeSuite.Settings;
using Prism.Events;

namespace MiraLor
{
    /// <summary>
    /// An application of the suite: its name, icon and identity, its premium features and tips,
    /// its main window and the window's view model.
    /// </summary>
    public abstract class MSApplication : MSAppBase
    {
        private ILockedFeaturesDialogService lockedFeaturesDialogService;

        public static new MSApplication Current => Application.Current as MSApplication;

        public static MSApplication CurrentMSApp => Current;

        public static string ApplicationName { get; private set; }

        public static string ApplicationIconName { get; private set; }

        public static ApplicationID ApplicationID { get; private set; }

        /// <summary>
        /// The name of the running application's module ("Documents"), which names its data folder.
        /// </summary>
        public static string ModuleName { get; protected set; }

        /// <summary>
        /// The part of the main window that shows the sidebars; null without a main window.
        /// </summary>
        public static FrameworkElement SideBarWindow => (Current?.MainWindow as OfficeWindowBase)?.SideBarHost;

        public static void SetApplicationName(string applicationName)
        {
            ApplicationName = applicationName;
        }

        public static void SetApplicationIconName(string iconName)
        {
            ApplicationIconName = iconName;
        }

        public static void SetApplicationID(ApplicationID applicationId)
        {
            ApplicationID = applicationId;
        }

        /// <summary>
        /// Raised once the main window has shown its content.
        /// </summary>
        public event EventHandler LoadingCompleted;

        /// <summary>
        /// The view model of the main window.
        /// </summary>
        public OfficeWindowViewModel WindowViewModel { get; protected set; }

        /// <summary>
        /// The premium features of the application and whether each is locked.
        /// </summary>
        public abstract ILockedFeatures LockedFeatures { get; }

        public abstract ITipsOfTheDay TipsOfTheDay { get; }

        /// <summary>
        /// Shows the dialog of a premium feature that is locked; made on first use from
        /// LockedFeatures.
        /// </summary>
        public ILockedFeaturesDialogService LockedFeaturesDialogService =>
            lockedFeaturesDialogService ?? (lockedFeaturesDialogService = new LockedFeaturesDialogService(LockedFeatures));

        /// <summary>
        /// The least the application exposes to UI automation, whatever the command line says.
        /// </summary>
        public virtual AutomationMode MinimumAutomationMode => AutomationMode.off;

        /// <summary>
        /// Remembers the folder of the pictures last inserted.
        /// </summary>
        public ILastOpenedLocationStore LastOpenedPictureStore { get; } = new LastOpenedLocationStore();

        /// <summary>
        /// Whether call-outs (the hints that point at parts of the window) may show.
        /// </summary>
        public bool CallOutsEnabled { get; private set; }

        /// <summary>
        /// The application's message bus.
        /// </summary>
        protected IEventAggregator Messenger => ServiceLocator.Current.GetInstance<IEventAggregator>();

        /// <summary>
        /// Shows the tip that follows the last one shown, and remembers it in the application's
        /// settings.
        /// </summary>
        public void ShowNextTipOfTheDay()
        {
            var repository = ServiceLocator.Current.GetInstance<IApplicationSettingsRepository>();
            int number = 0;
            TipOfTheDayViewModel tip = TipsOfTheDay?.GetNextTip(repository.Read<ITipsOfTheDaySettings>().LastTipNumber, out number);
            if (tip == null)
            {
                return;
            }

            repository.Write<ITipsOfTheDaySettings>(settings => settings.LastTipNumber = number);
            MSMessageBox.Show(MainWindow, tip.Message, tip.Title, MSMessageBoxButton.OK, MSMessageBoxImage.Information);
        }

        /// <summary>
        /// Lets call-outs show from now on.
        /// </summary>
        protected void EnableCallOuts()
        {
            CallOutsEnabled = true;
        }

        /// <summary>
        /// Raises LoadingCompleted, then shows the welcome screen on the first start and the tip
        /// of the day on the others, unless the user turned the tips off or automated tests drive
        /// the application.
        /// </summary>
        protected virtual void OnLoadingCompleted()
        {
            LoadingCompleted?.Invoke(this, EventArgs.Empty);

            if (!AppConfiguration.AutomationTestModeEnabled
                && ServiceLocator.IsLocationProviderSet
                && !ShowWelcomeOnFirstStart()
                && ServiceLocator.Current.GetInstance<IApplicationSettingsRepository>().Read<ITipsOfTheDaySettings>().ShowTipsAtStartup)
            {
                ShowNextTipOfTheDay();
            }
        }

        /// <summary>
        /// Shows the application's welcome screen (its IWelcomeDialogData: the title and the paid
        /// features) unless it was shown before, and remembers it; answers whether it showed.
        /// </summary>
        private bool ShowWelcomeOnFirstStart()
        {
            var repository = ServiceLocator.Current.GetInstance<IApplicationSettingsRepository>();
            if (repository.Read<IWelcomeDialogSettings>().WelcomeDialogShown)
            {
                return false;
            }

            WelcomeDialogInfo info = ServiceLocator.Current.GetInstance<IWelcomeDialogData>().DialogInfo;
            repository.Write<IWelcomeDialogSettings>(settings => settings.WelcomeDialogShown = true);
            string text = string.Join(Environment.NewLine, info.PaidFeatures.Select(feature =>
                LocalizersRegistry.Localize(feature.NameKey) + ": " + LocalizersRegistry.Localize(feature.DescriptionKey)));
            MSMessageBox.Show(MainWindow, text, LocalizersRegistry.Localize(info.TitleKey) ?? ApplicationName, MSMessageBoxButton.OK, MSMessageBoxImage.Information);
            return true;
        }
    }
}
