// Stands in for the legacy synchronous Apache Thrift C# runtime (lib/csharp); written from its callers and the Thrift wire format.
using System.Collections.Generic;

namespace Thrift.Collections
{
    [System.Serializable]
    public class THashSet<T> : HashSet<T>
    {
    }
}
