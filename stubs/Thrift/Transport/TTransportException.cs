// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
namespace Thrift.Transport
{
    public class TTransportException : TException
    {
        public TTransportException(string message) : base(message)
        {
        }
    }
}
