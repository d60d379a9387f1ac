using System;
using System.Windows;
using OfficeSuite.Localization;

namespace MiraLor
{
    /// <summary>
    /// An error whose message is meant for the user.
    /// </summary>
    public class ErrorWithMessageException : Exception
    {
        public ErrorWithMessageException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The message is the string resource of that id: from the given resources, else from the
        /// resource file; the id itself when neither has it.
        /// </summary>
        public ErrorWithMessageException(ResourceDictionary resources, string messageId)
            : base(FindMessage(resources, messageId))
        {
            MessageId = messageId;
        }

        public string MessageId { get; }

        private static string FindMessage(ResourceDictionary resources, string messageId)
        {
            return (resources != null && resources.Contains(messageId) ? resources[messageId] as string : null)
                ?? LocalizersRegistry.Localize(messageId)
                ?? messageId;
        }
    }
}
