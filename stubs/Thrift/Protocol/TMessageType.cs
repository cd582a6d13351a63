// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
namespace Thrift.Protocol
{
    public enum TMessageType
    {
        Call = 1,
        Reply = 2,
        Exception = 3,
        Oneway = 4
    }
}
