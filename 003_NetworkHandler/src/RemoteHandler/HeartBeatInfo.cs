namespace NetworkHandler.RemoteHandler
{
    /// <summary>
    /// The cloud's answer to a heartbeat: the addresses currently published, or null when none
    /// are.
    /// </summary>
    public class HeartBeatInfo
    {
        public string[] connect_info_ips { get; set; }

        public string GetIPs()
        {
            return connect_info_ips == null ? string.Empty : string.Join(", ", connect_info_ips);
        }
    }
}
