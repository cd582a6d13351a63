using System;

namespace RalbeRex
{
    /// <summary>
    /// Holds one generated image URL.
    /// </summary>
    public struct URLData
    {
        public String url;
    }
}
