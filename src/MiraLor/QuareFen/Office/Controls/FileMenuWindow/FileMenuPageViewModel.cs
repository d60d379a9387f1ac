/*
 * Shows a page in the file menu whose content is created on first use and then kept. Activation
 * and deactivation are forwarded to the content when it implements IFileMenuPage.
 */
using System;
using OfficeSuite.Settings;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// A file menu entry that shows a page: its content is made the first time it is shown.
    /// </summary>
    public class FileMenuPageViewModel : FileMenuItemViewModel
    {
        private readonly Func<object> _contentFactory;
        private readonly Func<bool> _isEnabled;
        private object _content;

        public FileMenuPageViewModel(string name, string titleKey, Func<object> contentFactory, Func<bool> isEnabled = null)
            : base(name, titleKey)
        {
            _contentFactory = contentFactory ?? throw new ArgumentNullException(nameof(contentFactory));
            _isEnabled = isEnabled;
        }

        /// <summary>
        /// The factory runs on the first read and its result is kept for later reads.
        /// </summary>
        public object Content => _content ?? (_content = _contentFactory());

        /// <summary>
        /// Without a predicate the page is always enabled.
        /// </summary>
        public override bool IsEnabled => _isEnabled?.Invoke() ?? true;

        public override void OnActivated(IFileMenuItemParameters parameters)
        {
            (Content as IFileMenuPage)?.OnActivated(parameters);
            // Raised after activation so the view picks up content that the read above may have
            // just created.
            NotifyPropertyChanged(nameof(Content));
        }

        /// <summary>
        /// Reads the field rather than Content, so leaving a page that was never shown does not
        /// create its content.
        /// </summary>
        public override void OnDeactivated()
        {
            (_content as IFileMenuPage)?.OnDeactivated();
        }
    }
}
