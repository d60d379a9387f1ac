using System;

namespace QuareFen.Configuration.LocalStorageSettings
{
    /// <summary>
    /// Marks a settings interface and names the section under which a settings repository keeps
    /// its values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = false)]
    public sealed class GenerateSettingsRepositoryExtensionMethodsAttribute : Attribute
    {
        public GenerateSettingsRepositoryExtensionMethodsAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
