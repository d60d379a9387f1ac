using System.Collections.Generic;
using OfficeSuite.Localization;

namespace MiraLor.Controls.FileMenuWindow.ViewModels
{
    /// <summary>
    /// One choice of what to print: its title and the line under it, which says whether all,
    /// the odd or the even pages of the choice are printed.
    /// </summary>
    public class PrintWhatItemViewModel : ViewModelBase
    {
        private readonly string _titleKey;
        private readonly Dictionary<SelectedSubTitleState, string> _subTitleKeys;
        private SelectedSubTitleState _subTitleState = SelectedSubTitleState.Document;

        /// <summary>
        /// The keys are resource keys; a choice without sub titles passes null.
        /// </summary>
        public PrintWhatItemViewModel(PrintWhatEnum printWhat, string titleKey, Dictionary<SelectedSubTitleState, string> subTitleKeys)
        {
            PrintWhat = printWhat;
            _titleKey = titleKey;
            _subTitleKeys = subTitleKeys;
        }

        public PrintWhatEnum PrintWhat { get; }

        public string Title => LocalizersRegistry.Localize(_titleKey);

        /// <summary>
        /// Null when the choice has no line for the current state.
        /// </summary>
        public string SubTitle
        {
            get
            {
                return _subTitleKeys != null && _subTitleKeys.TryGetValue(SubTitleState, out string key)
                    ? LocalizersRegistry.Localize(key)
                    : null;
            }
        }

        public SelectedSubTitleState SubTitleState
        {
            get { return _subTitleState; }
            set
            {
                if (SetProperty(ref _subTitleState, value))
                {
                    NotifyPropertyChanged(nameof(SubTitle));
                }
            }
        }

        public override string ToString()
        {
            return Title ?? string.Empty;
        }
    }
}
