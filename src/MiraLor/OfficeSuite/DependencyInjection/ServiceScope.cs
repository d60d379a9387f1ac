using CommonServiceLocator;
using OfficeSuite.DependencyInjection.UnityAdapter;
using Unity;

namespace OfficeSuite.DependencyInjection
{
    /// <summary>
    /// Creates the scopes of services.
    /// </summary>
    public static class ServiceScope
    {
        /// <summary>
        /// Makes the application's scope over a new Unity container and points the common service
        /// locator at it, so that every ServiceLocator.Current.GetInstance resolves what is
        /// registered in the scope.
        /// </summary>
        public static IServiceScope CreateApplicationScope()
        {
            var scope = new UnityServiceScope(new UnityContainer());
            ServiceLocator.SetLocatorProvider(() => scope.Locator);
            return scope;
        }
    }
}
