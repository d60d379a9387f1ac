/*
 * Backs the About page of the file menu. Name, version, beta flag and library list are read from
 * the application, the entry assembly, the update channel store and the library provider. The
 * what's new link is looked up each time the page is shown, in the interface language given at
 * construction. The command that opens the link can run only once a lookup has returned a URL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using MiraLor;
using MiraLor.NewFeatures;
using OfficeSuite.Settings;
using QuareFen.Office.AutoUpdate;

namespace QuareFen.Office.Controls.FileMenuWindow.About
{
    /// <summary>
    /// The About page: the product and its version, the update channel it follows, what is new
    /// in this version (when the product has a page for it) and the libraries it is built with.
    /// </summary>
    public class FileMenuAboutViewModel : ViewModelBase, IFileMenuPage
    {
        private readonly IUpdateChannelStore _updateChannelStore;
        private readonly WhatIsNewFeatures _whatIsNew;
        private readonly OfficeSuiteLibrariesUsedProvider _librariesUsedProvider;
        private readonly string _uiLanguage;
        private List<string> _librariesUsed;
        /// <summary>
        /// Starting at NotAvailable keeps the what's new command disabled until OnActivated stores
        /// an answer.
        /// </summary>
        private WhatIsNewResult _whatIsNewResult = WhatIsNewResult.NotAvailable;

        public FileMenuAboutViewModel(
            IUpdateChannelStore updateChannelStore,
            Func<IBetaChannelViewModel> betaChannelViewModelFactory,
            WhatIsNewFeatures whatIsNew,
            OfficeSuiteLibrariesUsedProvider librariesUsedProvider,
            string uiLanguage)
        {
            _updateChannelStore = updateChannelStore;
            _whatIsNew = whatIsNew;
            _librariesUsedProvider = librariesUsedProvider;
            _uiLanguage = uiLanguage;
            // The can-execute check reads IsWhatIsNewAvailable, which becomes true only after
            // OnActivated stores a result that has a URL.
            WhatIsNewCommand = new DelegateCommand(arg => OpenWhatIsNew(), arg => IsWhatIsNewAvailable);
        }

        public string ApplicationName => MSApplication.ApplicationName;

        /// <summary>
        /// The version of the running program.
        /// </summary>
        public string Version => (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version?.ToString();

        public bool IsBetaChannel => _updateChannelStore?.IsBetaChannel ?? false;

        /// <summary>
        /// The list is built on first read and then kept; without a provider it is empty.
        /// </summary>
        public List<string> LibrariesUsed => _librariesUsed ?? (_librariesUsed = _librariesUsedProvider?.GetLibrariesUsed().ToList() ?? new List<string>());

        public bool IsWhatIsNewAvailable => _whatIsNewResult.IsAvailable && !string.IsNullOrEmpty(_whatIsNewResult.Url);

        public ICommand WhatIsNewCommand { get; }

        /// <summary>
        /// Asks whether this version has a what's new page in the user's language.
        /// </summary>
        public async void OnActivated(IFileMenuItemParameters parameters)
        {
            // Without the feature the result stays NotAvailable and no change is raised.
            if (_whatIsNew == null)
            {
                return;
            }

            try
            {
                // A null answer counts the same as not available.
                _whatIsNewResult = await _whatIsNew.TryGetUrl(_uiLanguage, CancellationToken.None) ?? WhatIsNewResult.NotAvailable;
            }
            catch (Exception ex)
            {
                // A failed lookup is logged at release level and the link is hidden.
                QuareFen.Logging.Log.WriteRelease("FileMenu", "What is new is not available: {0}", ex.Message);
                _whatIsNewResult = WhatIsNewResult.NotAvailable;
            }

            // Raised after success and after failure, so the view re-reads whether the link is
            // shown.
            NotifyPropertyChanged(nameof(IsWhatIsNewAvailable));
        }

        public void OnDeactivated()
        {
        }

        private void OpenWhatIsNew()
        {
            // UseShellExecute opens the URL with the system's default handler; the command reaches
            // this only while the URL is not empty.
            Process.Start(new ProcessStartInfo(_whatIsNewResult.Url) { UseShellExecute = true });
        }
    }
}
