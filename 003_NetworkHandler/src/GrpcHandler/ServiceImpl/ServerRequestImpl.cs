/*
 * Implements the server side of the gRPC RequestMessage service and forwards each call to the
 * owning handler. ClientSendMessage serves single requests from peers the handler already lists as
 * remote hosts, turning each into a NetworkEventArgs and answering with the ResponseValue left
 * after processing. ClientServerStreamMessage reads a client stream, attaches headers describing
 * this server and its check criteria, and lets the handler process and answer each message. Errors
 * raised while handling a message are recorded with SetException and sent back as Error messages,
 * and a stream's peer is removed from the handler when the stream ends.
 */
using Grpc.Core;
using NetworkHandler.GrpcHandler.Message;
using NetworkHandler.Common;
using NetworkHandler.GrpcHandler.MessageService;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace NetworkHandler.GrpcHandler.ServiceImpl
{
    public class ServerRequestImpl : RequestMessage.RequestMessageBase
    {
        private readonly Abstract.Handler parentHandler;

        public ServerRequestImpl(Abstract.Handler handler)
        {
            parentHandler = handler;
            if (parentHandler == null)
            {
                throw new ArgumentNullException($"Handler pass to {this.GetType().Name} must be not null");
            }
        }

        public override Task<ProtoMessage> ClientSendMessage(ProtoMessage request, ServerCallContext context)
        {
            try
            {
                // Only peers the handler already holds as remote hosts are served; context.Peer is
                // the key.
                if (parentHandler?.ContainRemoteHost(context.Peer) == true)
                {
                    NetworkEventArgs eventArgs = new NetworkEventArgs(MessageHelper.ProcessReceiveMessage(request, context.Peer));

                    parentHandler?.ProcessEventArgs(eventArgs);

                    // Whatever ProcessEventArgs left in ResponseValue becomes the reply payload,
                    // with null sent as an empty string.
                    return Task.FromResult(MessageHelper.CreateResponseMessage(request, eventArgs.ResponseValue, context.Host));
                }
                else
                {
                    // Thrown inside the try, so the catch below turns it into an Error reply
                    // message rather than an RPC failure status.
                    throw new RpcException(new Status(StatusCode.PermissionDenied, $"Connection between {context.Host} and {context.Peer} wasn't established"));
                }
            }
            catch (Exception ex)
            {
                parentHandler?.SetException(ex);

                return Task.FromResult(MessageHelper.CreateMessage(Command.Error, ex.Message, context.Host).Data);
            }
        }

        public override async Task ClientServerStreamMessage(IAsyncStreamReader<ProtoMessage> requestStream, IServerStreamWriter<ProtoMessage> responseStream, ServerCallContext context)
        {
            string peer = null;

            try
            {
                while (await requestStream.MoveNext())
                {
                    // Set only once a message arrives, so a stream that closes without sending
                    // anything removes no peer in the finally block.
                    peer = context.Peer;

                    try
                    {
                        // Describes this server to the handler alongside the headers the client
                        // sent with the message.
                        Headers headers = new Headers()
                        {
                            ServerId = context.Host,
                            ServerName = parentHandler.HostName,
                            ClientId = context.Peer,
                            AppType = parentHandler?.AppInfo?.AppType,
                            AppVersion = parentHandler?.AppInfo?.AppVersion,
                        };

                        if (parentHandler?.RemoteCheckCriterias != null)
                        {
                            if(parentHandler?.RemoteCheckCriterias.Count > 0)
                            {
                                foreach (var item in parentHandler?.RemoteCheckCriterias)
                                {
                                    headers.CheckCriterials.Add(new CheckCriterial()
                                    {
                                        AppType = item.AppType,
                                        AppVersion = item.AppVersion
                                    });
                                }
                            }
                        }

                        // The handler receives responseStream and writes any answer for this
                        // message itself.
                        await parentHandler.ProcessStreamMessage(requestStream.Current, context.Peer, requestStream.Current.Address, context.Host, parentHandler.HostName, responseStream, requestStream.Current.Headers, headers);
                    }
                    catch(Exception ex)
                    {
                        parentHandler?.SetException(ex);

                        // A RemoteException is passed as the object so CreateMessage serializes it
                        // with its own type; other exceptions travel only as their message text.
                        if (ex is RemoteException)
                        {
                            await responseStream.WriteAsync(MessageHelper.CreateMessage(Command.Error, (RemoteException)ex, context.Host).Data);
                        }
                        else
                        {
                            await responseStream.WriteAsync(MessageHelper.CreateMessage(Command.Error, ex.Message, context.Host).Data);
                        }
                    }
                }
            }
            finally
            {
                // Cleanup happens when the stream ends, whether the client closes it normally or
                // MoveNext throws.
                if(peer != null)
                {
                    // Runs when MoveNext returns false or throws, so both a closed and a broken
                    // stream unregister the peer from the handler.
                    parentHandler.RemoveRemoteHost(peer);
                }
            }
        }
    }
}
