/*
 * Runs a gRPC server on the local host that exposes the request service of a ServerHandler.
 * InitializeHost creates the handler first because the service it binds comes from that handler,
 * picks TLS credentials when a certificate object is present, then starts the server and hands it
 * back to the handler. The port really bound is kept in ActualPort, which GetConnectionString
 * returns. A failure during start is passed to SetException and the host is stopped without
 * rethrowing. StopHost ends streaming, then the connection, and marks the host Offline.
 */
using NetworkHandler.GrpcHandler.Abstract;
using NetworkHandler.GrpcHandler.Handler;
using NetworkHandler.Common;
using System;
using System.Collections.Generic;
using Grpc.Core;
using NetworkHandler.Security;
using System.Linq;
using System.Threading.Tasks;

namespace NetworkHandler.GrpcHandler.Host
{
    public class ServerHost : Abstract.Host
    {
        public int Port { get; private set; }
        /// <summary>
        /// Differs from Port when Port is 0, since gRPC then binds a free port; holds 0 until a
        /// server has started.
        /// </summary>
        public int ActualPort { get; private set; }

        private Server serverObject;

        public ServerHost(
            int port,
            Security.Certificate cert = null,
            EventHandler<NetworkEventArgs> eventHandler = null,
            int connTimeOutSeconds = 3,
            int checkAlivePingIntervalSeconds = 3,
            LocalAppInfo localAppInfo = null) : base(cert, eventHandler, connTimeOutSeconds, checkAlivePingIntervalSeconds, localAppInfo)
        {
            Port = port;
        }

        public async override Task InitializeHost(List<RemoteCheckCriteria> remoteCheckCriterias = null)
        {
            try
            {
                childHandler = new ServerHandler(this, 1, 3);
                childHandler.SetRemoteCheckCriterials(remoteCheckCriterias);

                // The cast gives access to the ServerHandler members ServerRequest and GrpcServer
                // used below.
                ServerHandler newHandler = childHandler as ServerHandler;

                ServerCredentials serverCredentials = ServerCredentials.Insecure;

                if (cert != null && cert.CertObject != null)
                {
                    // Only the server's key pair is given, so no root certificates are set for
                    // checking clients.
                    serverCredentials = new SslServerCredentials(
                        new[] {
                        new KeyCertificatePair(cert.X509CertificateAsPEM, cert.X509PrivateRSAKey)
                        });
                }

                // Besides the keepalive settings the client also uses, the last two entries let
                // clients ping as often as they like, so peers with a short
                // checkAlivePingIntervalSeconds are not refused for pinging too often.
                List<ChannelOption> channelOptions = new List<ChannelOption>()
                {
                    new ChannelOption("grpc.max_send_message_length", 2147483647), // Maximum send size: about 2 GB
                    new ChannelOption("grpc.max_receive_message_length", 2147483647), // Maximum receive size: about 2 GB
                    new ChannelOption("grpc.keepalive_time_ms", checkAlivePingIntervalSeconds * 1000), // Keepalive interval: checkAlivePingIntervalSeconds seconds
                    new ChannelOption("grpc.keepalive_timeout_ms", connTimeOutSeconds * 2 * 1000), // Keepalive timeout: connTimeOutSeconds * 2 seconds
                    new ChannelOption("grpc.http2.max_pings_without_data", 0), // Allow unlimited pings without data
                    new ChannelOption("grpc.keepalive_permit_without_calls", 1), // Allow keepalive pings without active calls
                    new ChannelOption("grpc.http2.min_ping_interval_without_data_ms", 0), // Allow pings immediately
                    new ChannelOption("grpc.http2.max_ping_strikes", 0), // Allow unlimited ping strikes
                };

                serverObject = new Server(channelOptions)
                {
                    Services = { MessageService.RequestMessage.BindService(newHandler.ServerRequest) },
                    Ports = { new ServerPort(ConstantValue.LocalHost, Port, serverCredentials) },
                };

                serverObject.Start();
                newHandler.GrpcServer = serverObject;

                // Single works because exactly one port is added above; BoundPort reports the port
                // gRPC actually opened.
                ActualPort = serverObject.Ports.Single().BoundPort;

                SetStatus(HostStatus.Online);
            }
            catch (Exception ex)
            {
                // Unlike ClientHost, the exception is not rethrown; the caller's await completes
                // normally with the host Offline.
                SetException(ex);
                await StopHost();
            }
        }

        public async override Task StopHost()
        {
            if (childHandler != null)
            {
                await childHandler.EndStreaming();
                await childHandler.EndConnection();
            }

            serverObject = null;

            SetStatus(HostStatus.Offline);
        }

        public override string GetConnectionString()
        {
            // Only the port number is returned, e.g. "50051" when ActualPort is 50051, since the
            // server listens on the local host.
            return ActualPort.ToString();
        }
    }
}
