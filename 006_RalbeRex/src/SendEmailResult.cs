namespace RalbeRex
{
    /// <summary>
    /// resp holds the raw server reply alongside its HTTP status.
    /// </summary>
    public struct SendEmailResult
    {
        public System.Net.HttpStatusCode httpStatusCode;
        public string resp;
    }
}
