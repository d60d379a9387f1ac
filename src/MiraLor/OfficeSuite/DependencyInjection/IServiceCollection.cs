using System;

namespace OfficeSuite.DependencyInjection
{
    /// <summary>
    /// Registers services in a scope's container.
    /// </summary>
    public interface IServiceCollection
    {
        /// <summary>
        /// Each resolve of TService makes a new TImplementation.
        /// </summary>
        IServiceCollection AddTransient<TService, TImplementation>() where TImplementation : TService;

        /// <summary>
        /// The first resolve of TService makes the one TImplementation that every later resolve
        /// returns.
        /// </summary>
        IServiceCollection AddSingleton<TService, TImplementation>() where TImplementation : TService;

        /// <summary>
        /// The first resolve of TService calls the factory; every later resolve returns its result.
        /// </summary>
        IServiceCollection AddSingleton<TService>(Func<IServiceProvider, TService> factory);

        /// <summary>
        /// Whether TService has a registration.
        /// </summary>
        bool IsRegistered<TService>();
    }
}
