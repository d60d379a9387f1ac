using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace MiraLor.ResourceManagement
{
    /// <summary>
    /// Keeps the application's control descriptors and their routed commands by id. A command is
    /// created once per id and found again under the same id.
    /// </summary>
    public static class ControlsManager
    {
        private static readonly object _sync = new object();
        private static readonly Dictionary<string, RibbonControlDescriptor> _descriptors =
            new Dictionary<string, RibbonControlDescriptor>(StringComparer.Ordinal);
        private static readonly Dictionary<string, RoutedCommand> _commands =
            new Dictionary<string, RoutedCommand>(StringComparer.Ordinal);
        private static bool _descriptorsManualByDefault = true;

        /// <summary>
        /// Registers the descriptors of the command set. Calling it again registers them again;
        /// a descriptor registered under an existing id replaces the old one, and commands already
        /// created keep their identity. The resources namespace is not needed: the controls' images
        /// are found in the application's resources by DpiAwareImageTools.
        /// </summary>
        public static void Initialize(OfficeCommandsBase commands, string resourcesNamespace)
        {
            if (commands == null)
            {
                throw new ArgumentNullException(nameof(commands));
            }

            commands.InitializeCommandDescriptors();
        }

        /// <summary>
        /// Sets whether descriptors registered from now on are manual (their command is created
        /// by code) and returns the previous setting, so a caller can restore it.
        /// </summary>
        public static bool SetDescriptorsManualByDefault(bool manual)
        {
            lock (_sync)
            {
                bool previous = _descriptorsManualByDefault;
                _descriptorsManualByDefault = manual;
                return previous;
            }
        }

        /// <summary>
        /// Registers the descriptor under the id. A descriptor that is not manual gets its command
        /// at once.
        /// </summary>
        public static void AddDescriptor(string id, RibbonControlDescriptor descriptor)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("A descriptor needs an id.", nameof(id));
            }

            if (descriptor == null)
            {
                throw new ArgumentNullException(nameof(descriptor));
            }

            lock (_sync)
            {
                descriptor.IsManual = _descriptorsManualByDefault;
                _descriptors[id] = descriptor;
                if (!descriptor.IsManual && descriptor.IsCommand)
                {
                    GetCommand(id);
                }
            }
        }

        /// <summary>
        /// The descriptor registered under the id, or null.
        /// </summary>
        public static RibbonControlDescriptor GetDescriptor(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            lock (_sync)
            {
                return _descriptors.TryGetValue(id, out var descriptor) ? descriptor : null;
            }
        }

        /// <summary>
        /// The command registered under the id; a new routed command named by the id, labelled
        /// from its descriptor, when there is none yet.
        /// </summary>
        public static RoutedCommand GetCommand(string id)
        {
            return EnsureCommand(id, null);
        }

        /// <summary>
        /// Registers an existing command under the id, unless the id already has one, and returns
        /// the command the id stands for.
        /// </summary>
        internal static RoutedCommand EnsureCommand(string id, RoutedCommand existing)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException("A command needs an id.", nameof(id));
            }

            lock (_sync)
            {
                if (_commands.TryGetValue(id, out var command))
                {
                    return command;
                }

                if (existing == null)
                {
                    _descriptors.TryGetValue(id, out var descriptor);
                    string text = descriptor?.ButtonTitle ?? id;
                    existing = new RoutedUICommand(text, id, typeof(OfficeCommandsBase));
                }

                _commands.Add(id, existing);
                return existing;
            }
        }
    }
}
