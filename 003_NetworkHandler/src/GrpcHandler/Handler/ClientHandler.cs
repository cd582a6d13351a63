namespace NetworkHandler.GrpcHandler.Handler
{
    using Common;
    using System;
    using Abstract;
    using GrpcHandler.MessageService;
    using System.Collections.Concurrent;
    using System.Threading.Tasks;
    using Grpc.Core;
    using GrpcHandler.Message;

    /// <summary>
    /// Provide client handler.
    /// </summary>
    /// <seealso cref="NetworkHandler.GrpcHandler.Abstract.Handler" />
    internal class ClientHandler : Abstract.Handler
    {
        /// <summary>
        /// The channel
        /// </summary>
        private ChannelBase channel;

        /// <summary>
        /// The client request
        /// </summary>
        private readonly RequestMessage.RequestMessageClient clientRequest;

        /// <summary>
        /// Gets the streaming call of current host.
        /// </summary>
        /// <value>
        /// Streaming call of current host.
        /// </value>
        public AsyncDuplexStreamingCall<ProtoMessage, ProtoMessage> StreamingCall { get; private set; }

        /// <summary>
        /// The is server accepted
        /// </summary>
        private bool isServerAccepted;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientHandler" /> class.
        /// </summary>
        /// <param name="parentHost">The parent host.</param>
        /// <param name="channel">The channel.</param>
        /// <param name="maxConnectedHostNum">Maximum connected host number.</param>
        /// <param name="connTimeOutSeconds">Connection time out seconds.</param>
        public ClientHandler(GrpcHandler.Host.ClientHost parentHost, ChannelBase channel, int maxConnectedHostNum = 1, int connTimeOutSeconds = 3)
            : base(parentHost, maxConnectedHostNum, connTimeOutSeconds)
        {
            // The duplex call opens at construction, before ConnectStreaming starts reading its
            // response stream.
            this.channel = channel;
            this.clientRequest = new RequestMessage.RequestMessageClient(this.channel);
            this.StreamingCall = this.clientRequest.ClientServerStreamMessage();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientHandler"/> class.
        /// </summary>
        /// <param name="parentHost">The parent host.</param>
        /// <param name="callInvoker">The call invoker.</param>
        /// <param name="maxConnectedHostNum">Maximum connected host number.</param>
        public ClientHandler(GrpcHandler.Abstract.Host parentHost, CallInvoker callInvoker, int maxConnectedHostNum = 1)
            : base(parentHost, maxConnectedHostNum, 3)
        {
            // This constructor opens no streaming call and sets no channel, so ConnectStreaming
            // would fail on a null StreamingCall, and EndConnection has nothing to shut down.
            this.clientRequest = new RequestMessage.RequestMessageClient(callInvoker);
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
                var message = MessageHelper.CreateMessage(
                   EnumExtensionsClass.ToCommand(command), content, null, PacketType.Send, null);

                // A unary call with a deadline of connTimeOutSeconds from now. The reply is passed
                // to listeners, and failures are reported through SetException, not thrown.
                var rcvMessage = await this.clientRequest.ClientSendMessageAsync(message.Data, null, DateTime.UtcNow.AddSeconds(this.connTimeOutSeconds));
                var result = MessageHelper.ProcessReceiveMessage(rcvMessage);
                this.ProcessMessage(result);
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
        public override async Task<bool> ConnectStreaming()
        {
            // start streaming thread
            var checkStreamConnection = new BlockingCollection<Exception>();
            // Reader loop. The first message that is processed successfully, or the first failure,
            // is handed to the waiting connect code through checkStreamConnection.
            _ = Task.Run(async () =>
              {
                  this.isServerAccepted = false;
                  var isServerDisconnected = false;
                  string remoteHost = null;

                  try
                  {
                      // process received stream message
                      while (await this.StreamingCall.ResponseStream.MoveNext())
                      {
                          try
                          {
                              // Uses the server's own id and name from the headers when present,
                              // otherwise the address in the message.
                              var revMsg = this.StreamingCall.ResponseStream.Current;
                              var remoteName = string.Empty;
                              var localName = this.HostName;
                              remoteHost = revMsg.Address;

                              if (revMsg.Headers != null)
                              {
                                  remoteHost = revMsg.Headers.ServerId;
                                  remoteName = revMsg.Headers.ServerName;
                                  localName = revMsg.Headers.ClientId;
                              }

                              // The local and remote argument order is kept as written: localName
                              // goes into the localHost slot and HostName into the localName slot.
                              await this.ProcessStreamMessage(
                                 this.StreamingCall.ResponseStream.Current,
                                 remoteHost,
                                 remoteName,
                                 localName,
                                 this.HostName,
                                 this.StreamingCall.RequestStream,
                                 revMsg.Headers);

                              // complete connection check
                              if (!checkStreamConnection.IsAddingCompleted)
                              {
                                  // Signals once; after CompleteAdding on the waiting side,
                                  // IsAddingCompleted stops any further signal.
                                  this.isServerAccepted = true;
                                  checkStreamConnection.Add(null);
                              }
                          }
                          catch (RpcException exRpc)
                          {
                              // process exception after remote host was accepted
                              throw exRpc;
                          }
                          catch (Exception ex)
                          {
                              // Before acceptance, errors end the loop so the connect call fails.
                              // After acceptance, they are reported and reading goes on.
                              if (!this.isServerAccepted)
                              {
                                  // process exception before remote host was accepted
                                  throw ex;
                              }

                              // publish exception
                              this.SetException(ex);
                          }
                      }
                  }
                  catch (Exception ex)
                  {
                      // A setup error is handed to the waiting connect call. After acceptance, the
                      // error is reported and the host is stopped.
                      if (!checkStreamConnection.IsAddingCompleted)
                      {
                          // complete connection check
                          checkStreamConnection.Add(ex);
                      }
                      else if (this.isServerAccepted)
                      {
                          // publish exception
                          this.SetException(ex);
                          // Set only after acceptance, so a failed handshake does not raise
                          // StopHost.
                          isServerDisconnected = true;
                      }
                  }

                  // Cleanup runs even when the stream ended normally. RemoveRemoteHost fires
                  // events only if the host was registered.
                  if (this.isServerAccepted || remoteHost != null)
                  {
                      // remove remote host
                      this.RemoveRemoteHost(remoteHost);
                  }

                  // A stream lost after acceptance asks the parent host to stop.
                  if (isServerDisconnected)
                  {
                      // call stop current host
                      var stopMsg = MessageHelper.CreateMessage(Command.StopHost, null, null, PacketType.Send, null);
                      this.ProcessMessage(stopMsg);
                  }
              });

            try
            {
                // test remote connection
                var message = MessageHelper.CreateMessage(Command.AddRemoteHost, "Test connection", null, PacketType.Send, null);
                // A blocking unary probe that fails fast when the server cannot be reached, before
                // waiting on the stream.
                this.clientRequest.ClientSendMessage(message.Data, new CallOptions(null, DateTime.UtcNow.AddSeconds(this.connTimeOutSeconds), default, null));
            }
            catch (Exception exTest)
            {
                throw exTest;
            }

            try
            {
                // create ack message to add host process in the other side
                var headers = new Headers
                {
                    AppType = AppInfo?.AppType,
                    AppVersion = AppInfo?.AppVersion
                };

                // Culture is copied only when it is non-empty, matching the receiver, which
                // ignores null or empty culture.
                if (this.AppInfo?.Culture != null)
                {
                    if (this.AppInfo?.Culture != string.Empty)
                    {
                        headers.Culture = this.AppInfo?.Culture;
                    }
                }

                if (this.RemoteCheckCriterias != null &&
                    this.RemoteCheckCriterias.Count > 0)
                {
                    foreach (var criteria in this.RemoteCheckCriterias)
                    {
                        headers.CheckCriterials.Add(new CheckCriterial
                        {
                            AppType = criteria.AppType,
                            AppVersion = criteria.AppVersion
                        });
                    }
                }

                // NoReply, so the server registers this client and acks with a Response instead of
                // a regular reply.
                var ackMessage = MessageHelper.CreateMessage(Command.AddRemoteHost, "Ping for update connection", HostName, PacketType.NoReply, headers);
                await this.StreamingCall.RequestStream.WriteAsync(ackMessage.Data);
            }
            catch (Exception exAck)
            {
                throw exAck;
            }

            try
            {
                // wait for connection complete
                var isSetupSignalled = checkStreamConnection.TryTake(out var exSetup, TimeSpan.FromSeconds(this.connTimeOutSeconds));
                // TryTake waits until the reader signals success or an error, or the connection
                // time out passes. CompleteAdding makes later successes skip signalling.
                checkStreamConnection.CompleteAdding();

                if (!isSetupSignalled)
                {
                    // The half-open call is cancelled so the server drops this peer.
                    this.StreamingCall?.Dispose();
                    throw new TimeoutException("Remote host did not complete the stream connection in time.");
                }

                // check connection setup exception
                if (exSetup != null)
                {
                    // The reader's setup error is rethrown to the caller of ConnectStreaming.
                    throw exSetup;
                }

                // send request to process sync setting
                await this.SendMessage(NetworkCommand.SyncSettingCanStart, null);

                return true;
            }
            catch (Exception ex2)
            {
                throw ex2;
            }
        }

        /// <summary>
        /// Ends the streaming.
        /// </summary>
        /// <returns>Task of streaming.</returns>
        public override async Task EndStreaming()
        {
            // clear remote host
            this.remoteHostHandler?.RemoveAll();

            // complete streaming call
            if (this.isServerAccepted)
            {
                // The request stream is completed only if the server accepted this client;
                // otherwise there is nothing to close.
                await this.StreamingCall?.RequestStream?.CompleteAsync();
            }

            this.StreamingCall = null;
        }

        /// <summary>
        /// Ends the connection.
        /// </summary>
        /// <returns>Task of ending connection.</returns>
        public override async Task EndConnection()
        {
            // The channel is shut down only after acceptance; in every case the reference is
            // dropped.
            if (this.isServerAccepted)
            {
                // end connection
                await this.channel?.ShutdownAsync();
            }

            this.channel = null;
        }
    }
}
