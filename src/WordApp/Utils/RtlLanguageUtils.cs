/*
 * Exposes whether any current keyboard language is right-to-left as a static, bindable flag. The
 * static constructor computes it once and subscribes to input language changes. After that, each
 * change recomputes the flag and raises StaticPropertyChanged, the static event that WPF bindings
 * listen to for static properties.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using quarefen.wordbe;
using OfficeSuite.Localization;

namespace WordApp.Utils
{
    public class RtlLanguageUtils
    {
        private static bool GetHasRtlLanguageInstalled()
        {
            return LanguageCodes.GetCurrentKeyboardLanguages().Any(arg =>  quarefen.wordbe.WordBEDotNet.isRightToLeft(arg.Culture.KeyboardLayoutId));
        }

        /// <summary>
        /// Writing this public field directly raises no change event; only the property setter
        /// notifies.
        /// </summary>
        public static bool _systemHasRtlLanguagesInstalled;
        public static bool SystemHasRtlLanguagesInstalled
        {
            get { return _systemHasRtlLanguagesInstalled;}
            set
            {
                _systemHasRtlLanguagesInstalled = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(SystemHasRtlLanguagesInstalled)));
            }
        }

        
        public static event System.EventHandler<System.ComponentModel.PropertyChangedEventArgs> StaticPropertyChanged;

        static RtlLanguageUtils()
        {
            _systemHasRtlLanguagesInstalled = GetHasRtlLanguageInstalled();
            // The subscription is made on first use of the class and is never removed.
            InputLanguageManager.Current.InputLanguageChanged += InputLanguageChanged;
        }

        private static void InputLanguageChanged(object sender, InputLanguageEventArgs e)
        {
            SystemHasRtlLanguagesInstalled = GetHasRtlLanguageInstalled();
        }
    }
}
