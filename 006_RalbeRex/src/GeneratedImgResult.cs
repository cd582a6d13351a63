/*
 * Image generation reply: a 64-bit created value and a list of URLData entries.
 */
using System;
using System.Collections.Generic;

namespace RalbeRex
{
    public struct GeneratedImgResult
    {
        public Int64 created;
        public List<URLData> data;
    }
}
