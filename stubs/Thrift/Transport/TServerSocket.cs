// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
using System.Net;
using System.Net.Sockets;

namespace Thrift.Transport
{
    public abstract class TServerTransport
    {
        public abstract void Listen();

        public abstract TTransport Accept();

        public abstract void Close();
    }

    // Listens on 127.0.0.1 unless given a listener; each accepted client is a TSocket (buffered if asked).
    public class TServerSocket : TServerTransport
    {
        private TcpListener server;
        private readonly int clientTimeout;
        private readonly bool useBufferedSockets;

        public TServerSocket(TcpListener listener) : this(listener, 0, false)
        {
        }

        public TServerSocket(TcpListener listener, int clientTimeout, bool useBufferedSockets)
        {
            server = listener;
            this.clientTimeout = clientTimeout;
            this.useBufferedSockets = useBufferedSockets;
        }

        public TServerSocket(int port, int clientTimeout, bool useBufferedSockets)
            : this(new TcpListener(IPAddress.Loopback, port), clientTimeout, useBufferedSockets)
        {
        }

        public override void Listen()
        {
            server.Start();
        }

        public override TTransport Accept()
        {
            try
            {
                TcpClient client = server.AcceptTcpClient();
                client.ReceiveTimeout = clientTimeout;
                client.SendTimeout = clientTimeout;
                TSocket socket = new TSocket(client);
                return useBufferedSockets ? (TTransport)new TBufferedTransport(socket) : socket;
            }
            catch (SocketException x)
            {
                throw new TTransportException(x.Message);
            }
        }

        public override void Close()
        {
            server.Stop();
        }
    }
}
