using System;
using MiraLor.Utils.Analytics;

namespace MiraLor
{
    /// <summary>
    /// Shortcuts to services registered with the service locator that may be missing, as in a test
    /// or a designer, where the caller then simply skips the service.
    /// </summary>
    public static class CommonServiceLocator
    {
        /// <summary>
        /// The registered analytics service; null when there is no service locator or no
        /// registration.
        /// </summary>
        public static IGA4Analytics GA4Analytics => TryGet<IGA4Analytics>();

        private static T TryGet<T>() where T : class
        {
            if (!global::CommonServiceLocator.ServiceLocator.IsLocationProviderSet)
            {
                return null;
            }

            try
            {
                return global::CommonServiceLocator.ServiceLocator.Current.GetInstance<T>();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
