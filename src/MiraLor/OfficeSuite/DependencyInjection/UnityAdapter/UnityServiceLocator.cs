/*
 * Lets the common service locator resolve from a Unity container: single and keyed lookups go to
 * Resolve, and lookups of all instances go to ResolveAll.
 */
using System;
using System.Collections.Generic;
using CommonServiceLocator;
using Unity;

namespace OfficeSuite.DependencyInjection.UnityAdapter
{
    /// <summary>
    /// The common service locator over a Unity container.
    /// </summary>
    public class UnityServiceLocator : ServiceLocatorImplBase
    {
        private readonly IUnityContainer container;

        public UnityServiceLocator(IUnityContainer container)
        {
            this.container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            // A null key resolves the unnamed registration.
            return container.Resolve(serviceType, key);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return container.ResolveAll(serviceType);
        }
    }
}
