using System;
using System.Collections.Generic;

namespace NetworkHandler.Common
{
    /// <summary>
    /// An error sent to the peer as the payload of an Error message.
    /// </summary>
    public class RemoteException : Exception
    {
        public RemoteResultType ErrorType { get; set; }
        public Dictionary<RemoteErrorDataKey, string> ErrorParamaters { get; set; } = new Dictionary<RemoteErrorDataKey, string>();

        public RemoteException(string message) : base(message)
        {
        }
    }
}
