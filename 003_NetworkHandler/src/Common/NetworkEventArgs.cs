using System;

namespace NetworkHandler.Common
{
    /// <summary>
    /// A received message; a handler that sets ResponseValue makes it the reply payload.
    /// </summary>
    public class NetworkEventArgs : EventArgs
    {
        public NetworkMessage ReceiveValue { get; private set; }
        public object ResponseValue { get; set; }

        public NetworkEventArgs(NetworkMessage message)
        {
            ReceiveValue = message;
        }
    }
}
