namespace RalbeRex
{
    /// <summary>
    /// Error codes passed as the progress value of a failed upload callback.
    /// </summary>
    public enum ErrorCode
    {
        INVALID_SOFTWINK_JOB_FILE = 2,
        ERROR_INVALID_USERNAME_PASSWORD = 3
    }
}
