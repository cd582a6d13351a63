/*
 * Handles gRPC stream traffic for one side of a connection, on top of the shared handler base,
 * with a RemoteHostHandler that enforces the maximum connected host count. ProcessStreamMessage
 * treats a message from an unregistered host as a handshake: error messages are rethrown,
 * otherwise the sender's headers become check criteria and the host is registered through
 * AddRemoteHost. Once a host is registered, each message is dispatched locally and answered on the
 * same stream unless it is a response or no-reply packet. AddRemoteHostProcess and
 * RemoveRemoteHostProcess run only after the base class has added or removed a host successfully.
 */
using Grpc.Core;
using NetworkHandler.Abstract;
using NetworkHandler.Common;
using NetworkHandler.GrpcHandler.Handler;
using NetworkHandler.GrpcHandler.Message;
using NetworkHandler.GrpcHandler.MessageService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NetworkHandler.GrpcHandler.Abstract
{
    /// <summary>
    /// Provide common handler.
    /// </summary>
    public abstract class Handler : HandlerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Handler"/> class.
        /// </summary>
        /// <param name="parentHost">The parent host.</param>
        /// <param name="maxConnectedHostNum">Maximum connected host number.</param>
        /// <param name="connTimeOutSeconds">Connection time out seconds.</param>
        public Handler(Host parentHost, int maxConnectedHostNum = 1, int connTimeOutSeconds = 3) : base(parentHost, maxConnectedHostNum, connTimeOutSeconds)
        {
            // create client handler
            remoteHostHandler = new RemoteHostHandler(maxConnectedHostNum);
        }

        /// <summary>
        /// Processes the stream message.
        /// </summary>
        /// <param name="receivedData">received data</param>
        /// <param name="remoteHost">IP address of remote host</param>
        /// <param name="remoteName">Host name of remote host</param>
        /// <param name="localHost">IP address of local host</param>
        /// <param name="localName">Host name of local host</param>
        /// <param name="remoteObj">The remote object.</param>
        /// <param name="remoteMetaData">The remote meta data.</param>
        /// <param name="metaData">The meta data.</param>
        /// <returns>Processed task.</returns>
        public override async Task ProcessStreamMessage(
            object receivedData, string remoteHost, string remoteName, string localHost, string localName, object remoteObj, object remoteMetaData = null, object metaData = null)
        {
            // A message from a host that is not yet registered is handled as a connection request
            // before any normal processing.
            if (!ContainRemoteHost(remoteHost))
            {
                ProtoMessage protoMessage;
                protoMessage = receivedData as ProtoMessage;

                // A missing or error payload means the other side refused the connection, so this
                // side fails instead of registering it.
                if (protoMessage == null || protoMessage.Command == Command.Error)
                {
                    // Only a RemoteException carried in the error payload is used here; any other
                    // content gives null and falls through to the generic RpcException.
                    var remoteEx = MessageHelper.ProcessReceiveMessage(protoMessage, remoteName).RealData as RemoteException;

                    var rEx = remoteEx;
                    if (rEx != null && rEx.ErrorType == RemoteResultType.AppVersionMismatchError)
                    {
                        // Move remote host to local host
                        var remoteName2 = rEx.ErrorParamaters[RemoteErrorDataKey.RemoteName];
                        // The remote side wrote the names from its own point of view, so they are
                        // swapped: its local name becomes the remote name here, and the LocalName
                        // slot gets this host's localName.
                        rEx.ErrorParamaters[RemoteErrorDataKey.RemoteName] = rEx.ErrorParamaters[RemoteErrorDataKey.LocalName];
                        rEx.ErrorParamaters[RemoteErrorDataKey.LocalName] = localName;
                        throw rEx;
                    }

                    throw new RpcException(new Status(
                        StatusCode.PermissionDenied, $"Connection between {localHost} and {remoteHost} can't established"));
                }

                // Without Headers metadata, remoteInfo stays null and the criteria list stays
                // empty when they are passed to AddRemoteHost.
                RemoteCheckCriteria remoteInfo = null;
                var remoteCheckCriterias = new List<RemoteCheckCriteria>();
                if (remoteMetaData is Headers headers)
                {
                    remoteInfo = new RemoteCheckCriteria
                    {
                        AppType = headers.AppType,
                        AppVersion = headers.AppVersion,
                    };

                    foreach (var criteria in headers.CheckCriterials)
                    {
                        remoteCheckCriterias.Add(new RemoteCheckCriteria
                        {
                            AppType = criteria.AppType,
                            AppVersion = criteria.AppVersion,
                        });
                    }
                }

                // Response packets register the host without the base process. Because the
                // acknowledgement sent by AddRemoteHostProcess is itself a Response, receiving it
                // does not trigger another acknowledgement. HostName, not the localName argument,
                // is stored as the local name.
                var result = AddRemoteHost(
                    remoteHost, remoteName, localHost, HostName, remoteObj, protoMessage.PacketType != PacketType.Response, remoteInfo, AppInfo, remoteCheckCriterias, remoteMetaData as Headers, metaData as Headers);

                if (protoMessage != null && result != RemoteResultType.Success)
                {
                    // add remote host fail
                    var exMessage = $"Connection between {localHost} and {remoteHost} can't established: {result}";
                    var headers2 = remoteMetaData as Headers;
                    // A version mismatch with known headers produces a RemoteException holding
                    // both sides' app type and version. Every other failure becomes a
                    // PermissionDenied RpcException.
                    if (headers2 != null &&
                        result == RemoteResultType.AppVersionMismatchError)
                    {
                        throw new RemoteException(exMessage)
                        {
                            ErrorType = RemoteResultType.AppVersionMismatchError,
                            ErrorParamaters = new Dictionary<RemoteErrorDataKey, string>
                            {
                                { RemoteErrorDataKey.LocalAppType, AppInfo?.AppType },
                                { RemoteErrorDataKey.LocalAppVersion, AppInfo?.AppVersion },
                                { RemoteErrorDataKey.RemoteAppType, headers2.AppType },
                                { RemoteErrorDataKey.RemoteAppVersion, headers2.AppVersion },
                                { RemoteErrorDataKey.RemoteName, remoteName },
                                { RemoteErrorDataKey.LocalName, HostName }
                            },
                        };
                    }

                    throw new RpcException(new Status(StatusCode.PermissionDenied, exMessage));
                }
            }

            // process received message
            if (ContainRemoteHost(remoteHost))
            {
                // When the caller gives no writer, the one stored when the host was registered is
                // used.
                if (remoteObj == null)
                {
                    remoteObj = remoteHostHandler.GetRemoteObject(remoteHost);
                }

                // Both a ProtoMessage payload and a stream writer are required. Any other
                // combination reaches the exception below.
                if (receivedData is ProtoMessage protoMessage &&
                    remoteObj is IAsyncStreamWriter<ProtoMessage> remoteStreamWriter)
                {
                    var args = new Common.NetworkEventArgs(MessageHelper.ProcessReceiveMessage(protoMessage, remoteHost));
                    // The host raises its event handler synchronously, so the handler can set
                    // args.ResponseValue before the reply is built. If no handler is set, the
                    // message is only queued.
                    ProcessEventArgs(args);

                    // create reply message
                    if (protoMessage.PacketType != PacketType.Response &&
                        protoMessage.PacketType != PacketType.NoReply)
                    {
                        // The reply is built from args.ResponseValue and written back on the same
                        // stream the request came from.
                        var replyData = MessageHelper.CreateResponseMessage(protoMessage, args.ResponseValue, remoteHost);
                        await remoteStreamWriter.WriteAsync(replyData);
                    }
                }
                else
                {
                    throw new Exception($"Invalid data for {nameof(ProcessStreamMessage)}: {receivedData}, {remoteObj}");
                }
            }
            else
            {
                // A host that is still unregistered after the handshake step is refused.
                throw new RpcException(new Status(
                    StatusCode.PermissionDenied, $"Connection between {localHost} and {remoteHost} wasn't established"));
            }
        }

        /// <summary>
        /// Adds the remote host processing.
        /// </summary>
        /// <param name="remoteHost">IP address of remote host.</param>
        /// <param name="localHost">IP address of local host.</param>
        /// <param name="remoteMetaData">The remote meta data.</param>
        /// <param name="metaData">The meta data.</param>
        /// <returns>Task process.</returns>
        protected override async Task AddRemoteHostProcess(string remoteHost, string localHost, object remoteMetaData, object metaData)
        {
            var remoteData = remoteMetaData as Headers;
            // A culture is applied only when it is present and non-empty. The UpdateCulture
            // message is processed locally and is not sent to the remote side.
            if (remoteData != null &&
                remoteData.Culture != null &&
                remoteData.Culture != string.Empty)
            {
                var message = MessageHelper.CreateMessage(Command.UpdateCulture, remoteData.Culture, null, PacketType.Send, null);
                ProcessMessage(message);
            }

            var headers = metaData as Headers;

            // process connected message
            var ackMessage = MessageHelper.CreateMessage(Command.AddRemoteHost, HostName, localHost, PacketType.Response, headers);
            // The acknowledgement carries this host's name and uses the Response packet type. It
            // goes out through the remote host handler, which writes it to the stream writer
            // stored for remoteHost.
            await remoteHostHandler.SendMessage(remoteHost, ackMessage);
        }

        /// <summary>
        /// Removes the remote host processing.
        /// </summary>
        /// <param name="remoteHost">IP address of remote host.</param>
        protected override void RemoveRemoteHostProcess(string remoteHost)
        {
            // process disconnected message
            var message = MessageHelper.CreateMessage(Command.RemoveRemoteHost, null, null, PacketType.Send, null);
            // Two local notifications are raised in this order, removal first and then the
            // disconnect message. Neither is sent over the network.
            ProcessMessage(message);

            // process disconnected message
            var message2 = MessageHelper.CreateMessage(Command.ShowDisconnectMessage, null, null, PacketType.Send, null);
            ProcessMessage(message2);
        }
    }
}
