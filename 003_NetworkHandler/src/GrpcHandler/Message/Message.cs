/*
 * Wraps a protobuf ProtoMessage as a NetworkMessage, converting its command through the
 * CommandHelper lookup tables; Data must be set before Command or Address is used.
 */
using NetworkHandler.Common;
using NetworkHandler.GrpcHandler.MessageService;

namespace NetworkHandler.GrpcHandler.Message
{
    public class Message : NetworkMessage
    {
        public ProtoMessage Data;

        /// <summary>
        /// Reads and writes go straight to Data, so setting Command changes the wrapped
        /// ProtoMessage.
        /// </summary>
        public override NetworkCommand Command { get => Data.Command.ToNetworkCommand(); set => Data.Command = value.ToCommand(); }
        public override string Address { get => Data.Address; set => Data.Address = value; }

        public override object GetData()
        {
            return Data;
        }

        protected override string DataToString()
        {
            return Data.ToText();
        }
    }
}
