using System;

namespace OfficeSuite.DependencyInjection
{
    /// <summary>
    /// A container of services: what is added to Services, Provider resolves.
    /// </summary>
    public interface IServiceScope : IDisposable
    {
        IServiceCollection Services { get; }

        IServiceProvider Provider { get; }
    }
}
