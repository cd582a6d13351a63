namespace NetworkHandler.Common
{
    /// <summary>
    /// An app type and version a peer must match to be accepted.
    /// </summary>
    public class RemoteCheckCriteria
    {
        public string AppType { get; set; }
        public string AppVersion { get; set; }
    }
}
