using System;

namespace RalbeRex
{
    /// <summary>
    /// Callback for log lines, given a severity and a message.
    /// </summary>
    public delegate void LogMethodType(String severity, String msg);
}
