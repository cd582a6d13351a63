/*
 * Connects to a gRPC server at IP and Port and keeps a streaming session open through a
 * ClientHandler. InitializeHost builds the channel options, adds TLS credentials when a
 * certificate object is present, and waits for the channel to connect within connTimeOutSeconds.
 * Only then does it create the handler and open its stream. The host turns Online only after
 * ConnectStreaming reports success. Any failure is recorded with SetException, the host is stopped
 * and the exception goes back to the caller; StopHost ends the stream before the connection and
 * marks the host Offline.
 */
using Grpc.Core;
using NetworkHandler.Common;
using NetworkHandler.GrpcHandler.Abstract;
using NetworkHandler.GrpcHandler.Handler;
using NetworkHandler.Security;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NetworkHandler.GrpcHandler.Host
{
    public class ClientHost : Abstract.Host
    {
        public string IP { get; private set; }
        public int Port { get; private set; }

        /// <summary>
        /// Created anew on each InitializeHost call and set to null by StopHost.
        /// </summary>
        private Channel channel;

        public ClientHost(
            string ip,
            int port,
            Security.Certificate cert = null,
            EventHandler<NetworkEventArgs> eventHandler = null,
            int connTimeOutSeconds = 3,
            int checkAlivePingIntervalSeconds = 3,
            LocalAppInfo localAppInfo = null) : base(cert, eventHandler, connTimeOutSeconds, checkAlivePingIntervalSeconds, localAppInfo)
        {
            IP = ip;
            Port = port;
        }

        public async override Task InitializeHost(List<RemoteCheckCriteria> remoteCheckCriterias = null)
        {
            try
            {
                // Plain-text credentials stay in use unless a certificate object is supplied
                // below.
                ChannelCredentials channnelCredentials = ChannelCredentials.Insecure;
                // With the default arguments of 3 and 3 seconds, pings go out every 3000 ms and a
                // ping left unanswered for 6000 ms ends the connection.
                List<ChannelOption> channelOptions = new List<ChannelOption>()
                {
                    new ChannelOption("grpc.max_send_message_length", 2147483647), // Maximum send size: about 2 GB
                    new ChannelOption("grpc.max_receive_message_length", 2147483647), // Maximum receive size: about 2 GB
                    new ChannelOption("grpc.keepalive_time_ms", checkAlivePingIntervalSeconds * 1000), // Keepalive interval: checkAlivePingIntervalSeconds seconds
                    new ChannelOption("grpc.keepalive_timeout_ms", connTimeOutSeconds * 2 * 1000), // Keepalive timeout: connTimeOutSeconds * 2 seconds
                    new ChannelOption("grpc.http2.max_pings_without_data", 0), // Allow unlimited pings without data
                    new ChannelOption("grpc.keepalive_permit_without_calls", 1), // Allow keepalive pings without active calls
                };

                // Both the certificate wrapper and its CertObject must be non-null; otherwise the
                // connection is made without TLS.
                if (cert != null && cert.CertObject != null)
                {
                    // The same PEM certificate serves both as the trusted root for checking the
                    // server and, with the private key, as the certificate this client presents.
                    channnelCredentials = new SslCredentials(
                        cert.X509CertificateAsPEM, // Client's certificate
                        new KeyCertificatePair(cert.X509CertificateAsPEM, cert.X509PrivateRSAKey) // Key and chain
                    );

                    // Explicitly add the target hostname to match the certificate
                    channelOptions.Add(new ChannelOption("grpc.default_authority", cert.TargetHostName));
                }

                channel = new Channel(IP, Port, channnelCredentials, channelOptions);

                // Throws if the channel isn't ready before the deadline, e.g. 3 seconds after the
                // call with the default timeout; the catch below then stops the host.
                await channel.ConnectAsync(deadline: DateTime.UtcNow.AddSeconds(connTimeOutSeconds));

                // The handler needs the connected channel, so it is created only after
                // ConnectAsync succeeds.
                childHandler = new ClientHandler(this, channel, 1, 3);
                childHandler.SetRemoteCheckCriterials(remoteCheckCriterias);

                // A false result is turned into an exception so this failure takes the same
                // cleanup path as thrown errors.
                if ((await childHandler.ConnectStreaming()) == false)
                {
                    throw new Exception("Can't connect to server.");
                }

                SetStatus(HostStatus.Online);
            }
            catch (Exception ex)
            {
                SetException(ex);
                // Stopping before rethrowing leaves the host Offline and ends any stream the
                // handler had already opened.
                await StopHost();
                throw ex;
            }
        }

        public async override Task StopHost()
        {
            if (childHandler != null)
            {
                await childHandler.EndStreaming();
                await childHandler.EndConnection();
            }

            channel = null;

            SetStatus(HostStatus.Offline);
        }

        public override string GetConnectionString()
        {
            return $"{IP}:{Port}";
        }
    }
}
