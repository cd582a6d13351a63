/*
 * Holds one text per notification type in a thread-safe table that starts with English defaults
 * and can be overwritten at run time; texts keep their {0} and {1} placeholders when returned.
 */
using System.Collections.Concurrent;

namespace NetworkHandler.RemoteHandler
{
    /// <summary>
    /// The texts shown for each notification; the app may replace them with localized ones.
    /// </summary>
    public static class RemoteNotityMessage
    {
        private static readonly ConcurrentDictionary<NotifyMessageType, string> messages = new ConcurrentDictionary<NotifyMessageType, string>
        {
            [NotifyMessageType.None] = string.Empty,
            [NotifyMessageType.CertError] = "Certificate {0} can't be loaded",
            [NotifyMessageType.InvalidPort] = "Port must be a number from {0} to {1}",
            [NotifyMessageType.InvalidPortAvailable] = "Port is already in use",
            [NotifyMessageType.InvalidIPAddress] = "IP address is invalid",
            [NotifyMessageType.InvalidHostType] = "Host type {0} is invalid",
            [NotifyMessageType.AppVersionMismatched] = "App version mismatched: local {0}, remote {1}",
        };

        public static string GetNotifyMessage(NotifyMessageType type)
        {
            // A type with no entry returns an empty string, just like None.
            return messages.TryGetValue(type, out string message) ? message : string.Empty;
        }

        public static void SetNotifyMessage(NotifyMessageType type, string message)
        {
            // Adds the entry if it is missing, otherwise replaces it for every later reader.
            messages[type] = message;
        }
    }
}
