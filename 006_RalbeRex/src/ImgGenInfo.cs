using System;

namespace RalbeRex
{
    /// <summary>
    /// Counts of remaining and allowed image generations.
    /// </summary>
    public struct ImgGenInfo {
        public Int32 number_remaining;
        public Int32 number_limited;
    }
}
