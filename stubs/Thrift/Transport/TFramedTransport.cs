// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
using System;
using System.IO;

namespace Thrift.Transport
{
    // Each Flush sends one frame: a 4-byte big-endian length, then the bytes written since the last Flush.
    public class TFramedTransport : TTransport
    {
        private readonly TTransport transport;
        private readonly MemoryStream writeBuffer = new MemoryStream();
        private readonly byte[] header = new byte[4];
        private byte[] frame = new byte[0];
        private int framePos;

        public TFramedTransport(TTransport transport)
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
            if (framePos == frame.Length)
            {
                transport.ReadAll(header, 0, 4);
                int size = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
                if (size < 0)
                {
                    throw new TTransportException("Negative frame size: " + size);
                }
                frame = new byte[size];
                transport.ReadAll(frame, 0, size);
                framePos = 0;
            }
            int n = Math.Min(len, frame.Length - framePos);
            Buffer.BlockCopy(frame, framePos, buf, off, n);
            framePos += n;
            return n;
        }

        public override void Write(byte[] buf, int off, int len)
        {
            writeBuffer.Write(buf, off, len);
        }

        public override void Flush()
        {
            int size = (int)writeBuffer.Length;
            byte[] data = new byte[size + 4];
            data[0] = (byte)(size >> 24);
            data[1] = (byte)(size >> 16);
            data[2] = (byte)(size >> 8);
            data[3] = (byte)size;
            writeBuffer.Position = 0;
            writeBuffer.Read(data, 4, size);
            writeBuffer.SetLength(0);
            transport.Write(data, 0, data.Length);
            transport.Flush();
        }
    }
}
