namespace NetworkHandler
{
    /// <summary>
    /// A remote-control signal queued for the peer alongside the presentation packets.
    /// </summary>
    public class RemoteControlSignalPacket
    {
    }
}
