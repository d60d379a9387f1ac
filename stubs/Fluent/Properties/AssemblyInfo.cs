// Replaces the assembly attributes of the Fluent.Ribbon library, which no package registry here
// serves: XAML reaches the Fluent namespace as urn:fluent-ribbon, and the controls' default
// templates are in Themes/Generic.xaml.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:fluent-ribbon", "Fluent")]
[assembly: XmlnsPrefix("urn:fluent-ribbon", "Fluent")]
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
