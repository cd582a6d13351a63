namespace NetworkHandler.RemoteHandler
{
    /// <summary>
    /// The addresses a host published to the cloud; the field names are the cloud's.
    /// </summary>
    public class ConnectInfo
    {
        public string pc_id { get; set; }
        public string[] ips { get; set; }
        public int port { get; set; }

        public string GetIPs()
        {
            return ips == null ? string.Empty : string.Join(", ", ips);
        }

        public override string ToString()
        {
            return $"{pc_id}: {GetIPs()}";
        }
    }
}
