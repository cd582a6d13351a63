namespace NetworkHandler.Common
{
    /// <summary>
    /// This app's type, version and culture, sent to the peer in the handshake.
    /// </summary>
    public class LocalAppInfo
    {
        public string AppType { get; set; }
        public string AppVersion { get; set; }
        public string Culture { get; set; }
    }
}
