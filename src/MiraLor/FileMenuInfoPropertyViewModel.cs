namespace MiraLor
{
    /// <summary>
    /// One line of the file menu's information page: a property name and its value.
    /// </summary>
    public class FileMenuInfoPropertyViewModel
    {
        public string PropertyName { get; set; }

        public string PropertyValue { get; set; }
    }
}
