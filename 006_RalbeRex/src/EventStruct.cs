/*
 * Id, name and state of one event; EnumerateEvents returns an array of these.
 */
using System;

namespace RalbeRex
{
    public struct EventStruct
    {
        public String id;
        public String name;
        public String state;
    }
}
