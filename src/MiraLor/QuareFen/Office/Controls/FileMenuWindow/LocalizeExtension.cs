using System;
using System.Windows.Markup;
using OfficeSuite.Localization;

namespace QuareFen.Office.Controls.FileMenuWindow
{
    /// <summary>
    /// Puts the string of a resource key into markup: Text="{fm:Localize miFileMenuOpen}". A
    /// key the resource file does not hold shows as the key itself.
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public class LocalizeExtension : MarkupExtension
    {
        public LocalizeExtension()
        {
        }

        public LocalizeExtension(string key)
        {
            Key = key;
        }

        [ConstructorArgument("key")]
        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return LocalizersRegistry.Localize(Key) ?? Key;
        }
    }
}
