namespace MiraLor
{
    /// <summary>
    /// The main window of an application of the suite: ribbon, document area, file menu and
    /// sidebars, with the file commands bound to its view model.
    /// </summary>
    public class MSWindow : OfficeWindowBase
    {
        public OfficeWindowViewModel ViewModel => DataContext as OfficeWindowViewModel;
    }
}
