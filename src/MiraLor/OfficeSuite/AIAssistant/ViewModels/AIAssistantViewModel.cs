using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MiraLor;
using MiraLor.Utils.Analytics;
using OfficeSuite.Localization;

namespace OfficeSuite.AIAssistant.ViewModels
{
    /// <summary>
    /// The AI assistant dialog: the text to rewrite, the paraphraser's answer, and what the dialog
    /// tells the user.
    /// </summary>
    public class AIAssistantViewModel : ViewModelBase
    {
        private readonly IParaphraser _paraphraser;
        private string _paraphrasedText;
        private string _message;
        private bool _isBusy;

        /// <summary>
        /// The analytics service has already been told that the dialog is shown.
        /// </summary>
        public AIAssistantViewModel(IParaphraser paraphraser, string text, IGA4Analytics analytics)
        {
            _paraphraser = paraphraser ?? throw new ArgumentNullException(nameof(paraphraser));
            Text = text ?? string.Empty;
            ParaphraseCommand = new DelegateCommand(async _ => await ParaphraseAsync(), _ => CanParaphrase);
        }

        /// <summary>
        /// The text to rewrite.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// The rewritten text; null until the paraphraser has answered with one.
        /// </summary>
        public string ParaphrasedText
        {
            get { return _paraphrasedText; }
            private set { SetProperty(ref _paraphrasedText, value, () => NotifyPropertyChanged(nameof(HasParaphrasedText))); }
        }

        public bool HasParaphrasedText => !string.IsNullOrEmpty(ParaphrasedText);

        /// <summary>
        /// What the dialog tells the user, such as why there is no rewritten text.
        /// </summary>
        public string Message
        {
            get { return _message; }
            private set { SetProperty(ref _message, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            private set { SetProperty(ref _isBusy, value); }
        }

        public bool CanParaphrase => !IsBusy && !string.IsNullOrWhiteSpace(Text);

        public ICommand ParaphraseCommand { get; }

        /// <summary>
        /// Asks the paraphraser to rewrite the text, and shows its text or its message.
        /// </summary>
        public async Task ParaphraseAsync()
        {
            if (!CanParaphrase)
            {
                return;
            }

            IsBusy = true;
            Message = null;
            try
            {
                ParaphraseResult result = await _paraphraser.ParaphraseAsync(Text, CancellationToken.None);
                if (result.IsSuccess)
                {
                    ParaphrasedText = result.Text;
                }
                else
                {
                    Message = LocalizersRegistry.Localize(result.ErrorMessageKey) ?? result.ErrorMessageKey;
                }
            }
            catch (Exception e)
            {
                Message = e.Message;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
