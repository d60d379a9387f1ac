/*
 * Turns the suite's registrations into Unity registrations on one container. Transient types get a
 * new instance on each resolve, while singletons and factories get one instance the container
 * keeps. Each Add returns the collection, so calls chain.
 */
using System;
using Unity;
using Unity.Lifetime;

namespace OfficeSuite.DependencyInjection.UnityAdapter
{
    /// <summary>
    /// Registers services in a Unity container.
    /// </summary>
    public class UnityServiceCollection : IServiceCollection
    {
        private readonly IUnityContainer container;
        private readonly IServiceProvider provider;

        public UnityServiceCollection(IUnityContainer container, IServiceProvider provider)
        {
            this.container = container;
            this.provider = provider;
        }

        public IServiceCollection AddTransient<TService, TImplementation>() where TImplementation : TService
        {
            container.RegisterType<TService, TImplementation>(new TransientLifetimeManager());
            return this;
        }

        public IServiceCollection AddSingleton<TService, TImplementation>() where TImplementation : TService
        {
            container.RegisterType<TService, TImplementation>(new ContainerControlledLifetimeManager());
            return this;
        }

        public IServiceCollection AddSingleton<TService>(Func<IServiceProvider, TService> factory)
        {
            // The factory gets the provider given at construction rather than the container Unity
            // passes, so it resolves through the scope's locator; the container-controlled
            // lifetime runs it only on the first resolve.
            container.RegisterFactory<TService>(_ => factory(provider), new ContainerControlledLifetimeManager());
            return this;
        }

        public bool IsRegistered<TService>()
        {
            return container.IsRegistered<TService>();
        }
    }
}
