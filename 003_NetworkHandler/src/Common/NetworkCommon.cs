using System;

namespace NetworkHandler.Common
{
    public static class IntExtensionsClass
    {
        /// <summary>
        /// Rejects any integer not defined in NetworkCommand, so unknown commands from the wire
        /// throw instead of being cast to an undefined value.
        /// </summary>
        public static NetworkCommand ToNetworkCommand(this int commandInt)
        {
            if (!Enum.IsDefined(typeof(NetworkCommand), commandInt))
            {
                throw new Exception($"Invalid message command: {commandInt}");
            }

            return (NetworkCommand)commandInt;
        }
    }

    public static class ConstantValue
    {
        public static string LocalHost = "0.0.0.0";
    }
}
