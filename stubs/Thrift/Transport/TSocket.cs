// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
using System.Net.Sockets;

namespace Thrift.Transport
{
    // Reads and writes go straight to the NetworkStream, so a receive timeout or a broken link
    // surfaces as the IOException (inner SocketException) that NetworkStream throws.
    public class TSocket : TTransport
    {
        private TcpClient client;
        private NetworkStream stream;
        private readonly string host;
        private readonly int port;
        private readonly int timeout;

        public TSocket(TcpClient client)
        {
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
        }

        public TSocket(string host, int port, int timeout)
        {
            this.host = host;
            this.port = port;
            this.timeout = timeout;
        }

        public override bool IsOpen
        {
            get { return client != null && client.Connected && stream != null; }
        }

        public override void Open()
        {
            if (IsOpen)
            {
                throw new TTransportException("Socket already connected");
            }
            if (string.IsNullOrEmpty(host))
            {
                throw new TTransportException("Cannot open null host");
            }
            client = new TcpClient();
            client.NoDelay = true;
            client.ReceiveTimeout = timeout;
            client.SendTimeout = timeout;
            if (timeout > 0)
            {
                System.IAsyncResult connecting = client.BeginConnect(host, port, null, null);
                if (!connecting.AsyncWaitHandle.WaitOne(timeout))
                {
                    Close();
                    throw new TTransportException("Connect timed out");
                }
                client.EndConnect(connecting);
            }
            else
            {
                client.Connect(host, port);
            }
            stream = client.GetStream();
        }

        public override void Close()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
            stream = null;
        }

        public override int Read(byte[] buf, int off, int len)
        {
            if (stream == null)
            {
                throw new TTransportException("Cannot read from null stream");
            }
            return stream.Read(buf, off, len);
        }

        public override void Write(byte[] buf, int off, int len)
        {
            if (stream == null)
            {
                throw new TTransportException("Cannot write to null stream");
            }
            stream.Write(buf, off, len);
        }

        public override void Flush()
        {
            if (stream != null)
            {
                stream.Flush();
            }
        }
    }
}
