using OfficeSuite.Localization;

namespace MiraLor.ResourceManagement
{
    /// <summary>
    /// Describes one ribbon or menu control by id: the resource keys of its tool tip title and
    /// description, button and menu labels and automation name, and its small and large icon
    /// names. The texts are looked up each time they are read, so they follow the current
    /// language.
    /// </summary>
    public class RibbonControlDescriptor
    {
        public RibbonControlDescriptor(string id, string toolTipTitleKey, string toolTipDescriptionKey,
            string buttonTitleKey, string menuTitleKey, string smallImage, string largeImage,
            string automationNameKey, bool isCommand)
        {
            Id = id;
            ToolTipTitleKey = toolTipTitleKey;
            ToolTipDescriptionKey = toolTipDescriptionKey;
            ButtonTitleKey = buttonTitleKey;
            MenuTitleKey = menuTitleKey;
            SmallImage = smallImage;
            LargeImage = largeImage;
            AutomationNameKey = automationNameKey;
            IsCommand = isCommand;
        }

        /// <summary>
        /// The id under which the descriptor is registered and its command is found.
        /// </summary>
        public string Id { get; }

        public string ToolTipTitleKey { get; }

        public string ToolTipDescriptionKey { get; }

        public string ButtonTitleKey { get; }

        public string MenuTitleKey { get; }

        /// <summary>
        /// Name of the small icon; null when the control has none.
        /// </summary>
        public string SmallImage { get; }

        /// <summary>
        /// Name of the large icon; null when the control has none.
        /// </summary>
        public string LargeImage { get; }

        public string AutomationNameKey { get; }

        /// <summary>
        /// True for a control that runs a command, false for a menu that only opens its items.
        /// </summary>
        public bool IsCommand { get; }

        /// <summary>
        /// True when the command is created by code (OfficeCommandsBase.EnsureManualCommand)
        /// rather than by ControlsManager when the descriptor is registered. Set by
        /// ControlsManager.AddDescriptor.
        /// </summary>
        public bool IsManual { get; internal set; }

        /// <summary>
        /// The button label; the menu label when the control has no button label.
        /// </summary>
        public string ButtonTitle => Localize(ButtonTitleKey) ?? Localize(MenuTitleKey);

        /// <summary>
        /// The menu label; the button label when the control has no menu label.
        /// </summary>
        public string MenuTitle => Localize(MenuTitleKey) ?? Localize(ButtonTitleKey);

        private static string Localize(string key)
        {
            return string.IsNullOrEmpty(key) ? null : LocalizersRegistry.Localize(key);
        }
    }
}
