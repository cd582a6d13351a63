namespace RalbeRex
{
    /// <summary>
    /// Sets who can see an upload, from everyone to the owner only.
    /// </summary>
    public enum UploadPerm
    {
        UPLOAD_PUBLIC = 0,
        UPLOAD_DOMAIN = 1,
        UPLOAD_PRIVATE = 2
    }
}
