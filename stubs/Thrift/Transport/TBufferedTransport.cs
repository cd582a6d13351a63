// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
using System;
using System.IO;

namespace Thrift.Transport
{
    // Collects writes until Flush and reads ahead up to 1024 bytes; adds no framing.
    public class TBufferedTransport : TTransport
    {
        private readonly TTransport transport;
        private readonly MemoryStream writeBuffer = new MemoryStream();
        private readonly byte[] readBuffer = new byte[1024];
        private int readPos;
        private int readEnd;

        public TBufferedTransport(TTransport transport)
        {
            this.transport = transport;
        }

        public override bool IsOpen
        {
            get { return transport.IsOpen; }
        }

        public override void Open()
        {
            transport.Open();
        }

        public override void Close()
        {
            transport.Close();
        }

        public override int Read(byte[] buf, int off, int len)
        {
            if (readPos == readEnd)
            {
                if (len >= readBuffer.Length)
                {
                    return transport.Read(buf, off, len);
                }
                readPos = 0;
                readEnd = transport.Read(readBuffer, 0, readBuffer.Length);
                if (readEnd <= 0)
                {
                    readEnd = 0;
                    return 0;
                }
            }
            int n = Math.Min(len, readEnd - readPos);
            Buffer.BlockCopy(readBuffer, readPos, buf, off, n);
            readPos += n;
            return n;
        }

        public override void Write(byte[] buf, int off, int len)
        {
            writeBuffer.Write(buf, off, len);
        }

        public override void Flush()
        {
            if (writeBuffer.Length > 0)
            {
                byte[] data = writeBuffer.ToArray();
                writeBuffer.SetLength(0);
                transport.Write(data, 0, data.Length);
            }
            transport.Flush();
        }
    }
}
