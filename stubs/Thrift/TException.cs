// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
using System;

namespace Thrift
{
    public class TException : Exception
    {
        public TException(string message) : base(message)
        {
        }
    }
}
