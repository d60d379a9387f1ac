/*
 * Hosts the file menu. The constructor builds its view model from services resolved through the
 * global service locator, makes it the data context, and re-raises the view model's close requests
 * as this control's own event. Callers open a page with SelectFileMenu and report hiding with
 * FileMenuDeactivated, and both hand straight off to the view model. The view model exists before
 * InitializeComponent runs, so markup bindings see it on first load.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using CommonServiceLocator;
using QuareFen.Office.AppMode;
using QuareFen.Office.AutoUpdate;
using QuareFen.Office.Controls.FileMenuWindow;
using QuareFen.Office.Controls.FileMenuWindow.About;
using QuareFen.Office.Controls.FileMenuWindow.Account.ViewModels;
using QuareFen.Office.Controls.FileMenuWindow.FileNew;
using QuareFen.Office.OfficeSuiteUrl;
using QuareFen.Office.Services;
using OfficeSuite.Localization;
using OfficeSuite.Settings;
using Prism.Events;
using WordApp.Settings;

namespace WordApp.Views.FileMenu
{
    /// <summary>
    /// Interaction logic for FileMenuView.xaml
    /// </summary>
    public partial class FileMenuView : UserControl
    {
        /// <summary>
        /// Set once in the constructor; it is the data context and the target of every public
        /// method here.
        /// </summary>
        private FileMenuWindowViewModel _fileMenuWindowViewModel;

        public ICommand BackCommand => _fileMenuWindowViewModel?.BackCommand;

        public FileMenuView()
        {
            _fileMenuWindowViewModel = CreateViewModel();
            DataContext = _fileMenuWindowViewModel;
            // Lets listeners of FileMenuCloseRequested hear the view model's close requests; this
            // class never removes the subscription.
            _fileMenuWindowViewModel.CloseRequested += FileMenuCloseRequestedHandler;

            // Runs after DataContext is set, so markup bindings resolve against the view model
            // from the start.
            InitializeComponent();
        }

        public event EventHandler FileMenuCloseRequested;

        private FileMenuWindowViewModel CreateViewModel()
        {
            // The UI language code is passed to the About page's view model.
            string uiLanguage = FourLetterLanguageProvider.Instance.Code;
            DocumentsWhatIsNew whatIsNew = new DocumentsWhatIsNew();
            OfficeSuiteLibrariesUsedProvider libraryUsedProvider = new OfficeSuiteLibrariesUsedProvider();

            // A factory rather than an instance, so the About view model can create beta-channel
            // view models itself.
            Func<IBetaChannelViewModel> betaChannelViewModelFactory = ServiceLocator.Current.GetInstance<Func<IBetaChannelViewModel>>();

            FileMenuAboutViewModel fileMenuAboutViewModel = new FileMenuAboutViewModel(
                ServiceLocator.Current.GetInstance<IUpdateChannelStore>(),
                betaChannelViewModelFactory,
                whatIsNew,
                libraryUsedProvider,
                uiLanguage
                );

            // Each service comes from the global locator; a missing registration makes GetInstance
            // throw, which fails this control's construction.
            IEventAggregator eventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            IOfficeSuiteUrlBuilder officeSuiteUrlBuilder = ServiceLocator.Current.GetInstance<IOfficeSuiteUrlBuilder>();
            IRecoveryFilesManager recoveryFilesManager = ServiceLocator.Current.GetInstance<IRecoveryFilesManager>();
            IApplicationMode applicationMode = ServiceLocator.Current.GetInstance<IApplicationMode>();
            IPaidTemplates paidTemplates = ServiceLocator.Current.GetInstance<IPaidTemplates>();
            ProfileImages profileImages = ServiceLocator.Current.GetInstance<ProfileImages>();
            ISharedSettingsRepository sharedSettingsRepository = ServiceLocator.Current.GetInstance<ISharedSettingsRepository>();

            IFileMenuItemsFactory fileMenuItemsFactory = new CommonFileMenuItemsFactory(
                fileMenuAboutViewModel,
                officeSuiteUrlBuilder,
                eventAggregator,
                recoveryFilesManager,
                applicationMode,
                paidTemplates,
                profileImages,
                sharedSettingsRepository);

            return new FileMenuWindowViewModel(fileMenuItemsFactory, true);
        }

        /// <summary>
        /// Opens the named menu page; disableBackCommand and parameters are passed through
        /// unchanged.
        /// </summary>
        public void SelectFileMenu(string selectedMenu, bool disableBackCommand = false, IFileMenuItemParameters parameters = null)
        {
            _fileMenuWindowViewModel.ActivateFileMenu(selectedMenu, disableBackCommand, parameters);
        }

        public void FileMenuDeactivated()
        {
            _fileMenuWindowViewModel.OnFileMenuDeactivated();
        }

        /// <summary>
        /// Re-raises with the original sender, so handlers see the view model, not this control, as
        /// sender.
        /// </summary>
        private void FileMenuCloseRequestedHandler(object sender, EventArgs e)
        {
            FileMenuCloseRequested?.Invoke(sender, e);
        }
    }
}
