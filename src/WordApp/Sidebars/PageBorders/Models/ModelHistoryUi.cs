using WordApp.GlobalDataProvider;

namespace WordApp.Sidebars.PageBorders.Models
{
    /// <summary>
    /// Base of the models that keep an undo history and report to the user interface: it holds
    /// the services that such a model works with.
    /// </summary>
    public abstract class ModelHistoryUi
    {
        protected ModelHistoryUi(IAppsLocalization localization, IAppsProvider appsProvider,
            IUserInterface userInterface, IDispatcherTimer dispatcherTimer)
        {
            Localization = localization;
            AppsProvider = appsProvider;
            UserInterface = userInterface;
            DispatcherTimer = dispatcherTimer;
        }

        protected IAppsLocalization Localization { get; }

        protected IAppsProvider AppsProvider { get; }

        protected IUserInterface UserInterface { get; }

        protected IDispatcherTimer DispatcherTimer { get; }
    }
}
