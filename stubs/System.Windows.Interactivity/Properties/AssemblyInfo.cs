// Replaces the System.Windows.Interactivity library (behaviours attached to elements in XAML),
// which no package registry here serves.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
