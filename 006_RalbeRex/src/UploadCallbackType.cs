using System;

namespace RalbeRex
{
    /// <summary>
    /// Called with progress and success; errorText carries the failure message.
    /// </summary>
    public delegate void UploadCallbackType(bool success, int progress, String errorText);
}
