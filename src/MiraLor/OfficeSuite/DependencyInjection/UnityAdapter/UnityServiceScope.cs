/*
 * Ties one Unity container to a locator and a registration collection, so registrations and
 * resolves share that container; disposing the scope disposes it.
 */
using System;
using Unity;

namespace OfficeSuite.DependencyInjection.UnityAdapter
{
    /// <summary>
    /// A scope of services kept in a Unity container.
    /// </summary>
    public class UnityServiceScope : IServiceScope
    {
        private readonly IUnityContainer container;

        public UnityServiceScope(IUnityContainer container)
        {
            this.container = container;
            Locator = new UnityServiceLocator(container);
            // The locator is built first because the collection keeps it as the provider for
            // factories.
            Services = new UnityServiceCollection(container, Locator);
        }

        public IServiceCollection Services { get; }

        public IServiceProvider Provider => Locator;

        public UnityServiceLocator Locator { get; }

        public void Dispose()
        {
            container.Dispose();
        }
    }
}
