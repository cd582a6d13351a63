/*
 * Pairs an image-generation limit with the remaining count.
 */
using System.Xml.Serialization;

namespace RalbeRex
{
    public class ImageGenInfo
    {
        public int limit;
        public int remain;
    }
}
