using System;
using System.Collections.Generic;
using System.Threading;
using QuareFen.Configuration.LocalStorageSettings;

namespace WordApp.Settings
{
    /// <summary>
    /// Typed access to the word processor's own settings (IApplicationSettings) of a repository.
    /// </summary>
    internal static class IApplicationSettingsExtensions
    {
        public static T Read<T>(ISettingsRepository repository) where T : class, IApplicationSettings
        {
            return repository.Read<T>();
        }

        public static void Write(ISettingsRepository repository, IApplicationSettings settings)
        {
            repository.Write(settings);
        }

        /// <summary>
        /// Changes the settings through the action and writes them.
        /// </summary>
        public static void Write(this ISettingsRepository repository, Action<IApplicationSettings> update)
        {
            repository.Write<IApplicationSettings>(update);
        }

        /// <summary>
        /// Reads the settings, lets the action change them and writes them back as one step.
        /// </summary>
        public static void ReadWriteAtomic(this ISettingsRepository repository, Action<IApplicationSettings> action)
        {
            repository.ReadWriteAtomic<IApplicationSettings>(action);
        }

        /// <summary>
        /// Calls the callback with the names of the changed values each time a write changes the
        /// settings' section; the call is posted to the given context, or made on the writing
        /// thread when there is none. Disposing the result ends the subscription.
        /// </summary>
        public static IDisposable SubscribeForNotifications<T>(this ISettingsRepository repository, Action<IEnumerable<string>> callback,
            SynchronizationContext synchronizationContext) where T : class, IApplicationSettings
        {
            string sectionName = SettingsObjectFactory.GetSectionName(typeof(T));
            EventHandler<SettingsChangedEventArgs> handler = (sender, e) =>
            {
                if (e.SectionName != sectionName)
                {
                    return;
                }

                if (synchronizationContext == null)
                {
                    callback(e.ChangedProperties);
                }
                else
                {
                    synchronizationContext.Post(_ => callback(e.ChangedProperties), null);
                }
            };

            repository.SettingsChanged += handler;
            return new Subscription(() => repository.SettingsChanged -= handler);
        }

        /// <summary>
        /// Runs its action on the first Dispose only.
        /// </summary>
        private sealed class Subscription : IDisposable
        {
            private Action _unsubscribe;

            public Subscription(Action unsubscribe)
            {
                _unsubscribe = unsubscribe;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref _unsubscribe, null)?.Invoke();
            }
        }
    }
}
