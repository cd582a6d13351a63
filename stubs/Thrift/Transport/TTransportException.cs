// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
namespace Thrift.Transport
{
    public class TTransportException : TException
    {
        public enum ExceptionType
        {
            Unknown,
            NotOpen,
            AlreadyOpen,
            TimedOut,
            EndOfFile
        }

        protected ExceptionType type;

        public TTransportException(string message) : this(ExceptionType.Unknown, message)
        {
        }

        public TTransportException(ExceptionType type, string message) : base(message)
        {
            this.type = type;
        }

        public ExceptionType Type
        {
            get { return type; }
        }
    }
}
