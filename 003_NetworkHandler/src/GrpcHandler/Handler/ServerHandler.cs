namespace NetworkHandler.GrpcHandler.Handler
{
    using System;
    using Abstract;
    using GrpcHandler.Message;
    using GrpcHandler.MessageService;
    using Common;
    using Grpc.Core;
    using NetworkHandler.GrpcHandler.ServiceImpl;
    using System.Threading.Tasks;

    /// <summary>
    /// Provide server handler.
    /// </summary>
    /// <seealso cref="NetworkHandler.GrpcHandler.Abstract.Handler" />
    public class ServerHandler : Abstract.Handler
    {
        /// <summary>
        /// The server request
        /// </summary>
        public ServerRequestImpl ServerRequest { get; private set; }

        /// <summary>
        /// The gRPC server of the parent host, set once it has started.
        /// </summary>
        internal Server GrpcServer { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerHandler"/> class.
        /// </summary>
        /// <param name="parentHost">The parent host.</param>
        /// <param name="maxConnectedHostNum">Maximum connected host number.</param>
        /// <param name="connTimeOutSeconds">Connection time out seconds.</param>
        public ServerHandler(GrpcHandler.Host.ServerHost parentHost, int maxConnectedHostNum = 1, int connTimeOutSeconds = 3)
            : base(parentHost, maxConnectedHostNum, connTimeOutSeconds)
        {
            // The gRPC service implementation routes incoming calls back into this handler.
            this.ServerRequest = new ServerRequestImpl(this);
        }


        /// <summary>
        /// Sends the message.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="content">The value.</param>
        /// <returns>Task confirm message send out.</returns>
        public override async Task SendMessage(NetworkCommand command, object content)
        {
            try
            {
                // Broadcast to every registered client. Failures are reported through
                // SetException, not thrown.
                var message = MessageHelper.CreateMessage(
            EnumExtensionsClass.ToCommand(command), content, null, PacketType.Send, null);

                // send message to all connected remote host
                await this.remoteHostHandler.BroadcastMessage(message);
            }
            catch (Exception ex)
            {
                this.SetException(ex);
            }
        }

        /// <summary>
        /// Connects the streaming.
        /// </summary>
        /// <returns>Task for create streaming.</returns>
        public override Task<bool> ConnectStreaming()
        {
            // The server accepts streams rather than opening them, so this only emits an Error
            // event and reports success.
            this.ProcessMessage(MessageHelper.CreateMessage(
                Command.Error,"Server doesn't need to connect for streaming", 
                null, PacketType.Send, null));
            return Task.FromResult(true);
        }

        /// <summary>
        /// Ends the streaming.
        /// </summary>
        /// <returns>Task of streaming.</returns>
        public override async Task EndStreaming()
        {
            // RemoveAll runs on the thread pool; each removal may raise events.
            await Task.Run(() =>
            {
                // clear remote host
                this.remoteHostHandler?.RemoveAll();
            });
        }

        /// <summary>
        /// Ends the connection.
        /// </summary>
        /// <returns>Task of ending connection.</returns>
        public override async Task EndConnection()
        {
            // Only this host's server is killed, so other hosts and channels in the process keep
            // running.
            if (this.GrpcServer != null)
            {
                await this.GrpcServer.KillAsync();
            }
        }
    }
}
