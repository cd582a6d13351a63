// Stands in for the avatar-payload parser of the newer cloud library (RalbeRex.Controllers.Response):
// the packing of a downloaded avatar and its key are not in this tree, so the payload is taken as the
// model itself, with no thumbnail.
using System;
using System.IO;

namespace RalbeRex.Controllers.Response
{
    public static class Parse
    {
        /// <summary>
        /// Splits a downloaded avatar payload into the model (Item1) and its thumbnail (Item2).
        /// </summary>
        public static Tuple<MemoryStream, byte[]> ParseResponse(string key, byte[] payload)
        {
            return Tuple.Create(new MemoryStream(payload), new byte[0]);
        }
    }
}
