namespace NetworkHandler.Common
{
    /// <summary>
    /// A message of any transport: the command, the peer address and the payload read off the
    /// wire (RealData).
    /// </summary>
    public abstract class NetworkMessage
    {
        public abstract NetworkCommand Command { get; set; }
        public abstract string Address { get; set; }
        public object RealData { get; set; }

        public abstract object GetData();

        protected abstract string DataToString();

        public override string ToString()
        {
            return $"{Command} from {Address}: {RealData} ({DataToString()})";
        }
    }
}
