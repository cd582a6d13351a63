using System;
using NetworkHandler.Abstract;
using NetworkHandler.Common;
using NetworkHandler.GrpcHandler.MessageService;
using System.Threading.Tasks;

namespace NetworkHandler.GrpcHandler.Handler
{
    using Grpc.Core;

    /// <summary>
    /// Represent remote host handler.
    /// </summary>
    /// <seealso cref="RemoteHostHandlerBase" />
    internal class RemoteHostHandler : RemoteHostHandlerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RemoteHostHandler"/> class.
        /// </summary>
        /// <param name="maxConnectedHostNum">Maximum connected host number.</param>
        public RemoteHostHandler(int maxConnectedHostNum) : base(maxConnectedHostNum)
        {
        }

        /// <summary>
        /// Sends the message to host.
        /// </summary>
        /// <param name="remoteHost">The remote host.</param>
        /// <param name="message">The message.</param>
        /// <returns>Task for send message to remote host.</returns>
        /// <exception cref="InvalidOperationException">Data type of writer object is not correct for  + GetType().Name</exception>
        protected override async Task SendMessageToHost(RemoteHost remoteHost, NetworkMessage message)
        {
            // The stored remote object must be the gRPC request or response stream writer captured
            // when the host was added.
            if (remoteHost.remoteObj is IAsyncStreamWriter<ProtoMessage> writer)
            {
                await writer.WriteAsync(message.GetData() as ProtoMessage);
            }
            else
            {
                // Thrown when a host was registered with a remoteObj that is not a ProtoMessage
                // stream writer.
                throw new InvalidOperationException("Data type of writer object is not correct for " + GetType().Name);
            }
        }
    }
}
