namespace NetworkHandler.GrpcHandler.Abstract
{
    using Common;
    using GrpcHandler.Message;
    using GrpcHandler.MessageService;
    using Grpc.Core;
    using System;
    using System.Collections.Generic;
    using NetworkHandler.Abstract;
    using Security;

    /// <summary>
    /// Provide common host.
    /// </summary>
    public abstract class Host : HostBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Host"/> class.
        /// </summary>
        /// <param name="cert">certificate of host</param>
        /// <param name="eventHandler">The event handler.</param>
        /// <param name="connTimeOutSeconds">Connect timeout seconds.</param>
        /// <param name="checkAlivePingIntervalSeconds">The check alive ping interval seconds.</param>
        /// <param name="localAppInfo">The local app information.</param>
        public Host(
            Certificate cert = null,
            EventHandler<NetworkEventArgs> eventHandler = null,
            int connTimeOutSeconds = 3,
            int checkAlivePingIntervalSeconds = 3,
            LocalAppInfo localAppInfo = null)
            : base(cert, eventHandler, connTimeOutSeconds, checkAlivePingIntervalSeconds, localAppInfo)
        {
        }

        /// <summary>
        /// Gets the connected channels.
        /// </summary>
        /// <returns>Connected endpoints.</returns>
        public override List<string> GetConnectedChannels()
        {
            // Returns null while no child handler exists.
            return childHandler?.ConnectedAddresses;
        }

        /// <summary>
        /// Sets the exception.
        /// </summary>
        /// <param name="ex">The exception.</param>
        public override void SetException(Exception ex)
        {
            // A RemoteException is forwarded whole so listeners keep its ErrorType and parameters;
            // any other exception forwards only its message text.
            if (ex is RemoteException remoteEx)
            {
                ProcessMessage(MessageHelper.CreateMessage(Command.Error, remoteEx, null, PacketType.Send, null));
            }
            else
            {
                ProcessMessage(MessageHelper.CreateMessage(Command.Error, ex.Message, null, PacketType.Send, null));
            }
        }
    }
}
