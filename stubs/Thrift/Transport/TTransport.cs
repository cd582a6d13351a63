// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
using System;

namespace Thrift.Transport
{
    public abstract class TTransport : IDisposable
    {
        public abstract bool IsOpen { get; }

        public abstract void Open();

        public abstract void Close();

        public abstract int Read(byte[] buf, int off, int len);

        public abstract void Write(byte[] buf, int off, int len);

        public virtual void Flush()
        {
        }

        // Reads exactly len bytes; the peer closing the stream first is a TTransportException.
        public int ReadAll(byte[] buf, int off, int len)
        {
            int got = 0;
            while (got < len)
            {
                int ret = Read(buf, off + got, len - got);
                if (ret <= 0)
                {
                    throw new TTransportException("Cannot read, Remote side has closed");
                }
                got += ret;
            }
            return got;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
