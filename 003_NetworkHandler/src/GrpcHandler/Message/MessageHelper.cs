/*
 * Converts between application values and the protobuf ProtoMessage carried over gRPC.
 * CreateMessage picks the payload type the command expects, serializes the value through
 * CreateMessageData and stamps the send time. CreateResponseMessage answers a received message
 * with a response command and a payload built the same way, and ProcessReceiveMessage deserializes
 * an incoming payload back into RealData and stamps the receive time. The extension classes supply
 * UTF-8 and ByteString conversions, enum-to-int casts and the Command/NetworkCommand mapping,
 * which CommandHelper fills once in its static constructor. Serialization and deserialization
 * exceptions are caught and turned into error text.
 */
using NetworkHandler.Common;
using NetworkHandler.GrpcHandler.MessageService;
using System;

namespace NetworkHandler.GrpcHandler.Message
{
    public static class StringExtensionsClass
    {
        public static byte[] ToBytes(this string str)
        {
            return System.Text.Encoding.UTF8.GetBytes(str);
        }
    }

    public static class ByteArrayExtensionsClass
    {
        public static string ToText(this byte[] bytes)
        {
            return System.Text.Encoding.UTF8.GetString(bytes);
        }

        public static Google.Protobuf.ByteString ToByteString(this byte[] bytes)
        {
            return Google.Protobuf.ByteString.CopyFrom(bytes);
        }
    }

    public static class IntExtensionsClass
    {
        /// <summary>
        /// Throws for any integer that is not a declared Command value, so an unknown number never
        /// becomes an undeclared enum value.
        /// </summary>
        public static Command ToCommand(this int commandInt)
        {
            if (!Enum.IsDefined(typeof(Command), commandInt))
            {
                throw new Exception($"Invalid message command: {commandInt}");
            }

            return (Command)commandInt;
        }
    }

    /// <summary>
    /// Both tables pair a Command with the NetworkCommand of the same integer value; e.g. index 2
    /// of either table holds value 2 of the other enum.
    /// </summary>
    internal class CommandHelper
    {
        public static Command[] NetworkCommandToCommand;
        public static NetworkCommand[] CommandToNetworkCommand;

        static CommandHelper()
        {
            // Sized by the NetworkCommand count but filled from the Command values; negative
            // values are skipped because they can't be array indexes.
            NetworkCommandToCommand = new Command[Enum.GetValues(typeof(NetworkCommand)).Length];

            foreach (var command in Enum.GetValues(typeof(Command)))
            {
                int idx = ((Command)command).ToInt();
                if (idx >= 0)
                {
                    NetworkCommandToCommand[idx] = idx.ToCommand();
                }
            }

            CommandToNetworkCommand = new NetworkCommand[Enum.GetValues(typeof(Command)).Length];

            foreach (var command in Enum.GetValues(typeof(NetworkCommand)))
            {
                int idx = ((NetworkCommand)command).ToInt();
                if (idx >= 0)
                {
                    CommandToNetworkCommand[idx] = idx.ToNetworkCommand();
                }
            }
        }
    }

    public static class EnumExtensionsClass
    {
        /// <summary>
        /// Looks up the static table by the enum's integer, so a value beyond the table's length
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static NetworkCommand ToNetworkCommand(this Command command)
        {
            return CommandHelper.CommandToNetworkCommand[(int)command];
        }

        public static Command ToCommand(this NetworkCommand command)
        {
            return CommandHelper.NetworkCommandToCommand[(int)command];
        }

        public static int ToInt(this Command command)
        {
            return (int)command;
        }

        public static int ToInt(this PacketType type)
        {
            return (int)type;
        }
    }

    public static class ProtoMessageExtensionsClass
    {
        public static string ToText(this ProtoMessage msg)
        {
            string text = "";

            // For example SentTimeMs 1000 and ReceivedTimeMs 1250 give "Duration: 250ms"; a
            // response built by CreateResponseMessage has ReceivedTimeMs 0 until
            // ProcessReceiveMessage stamps it.
            long durationMs = msg.ReceivedTimeMs - msg.SentTimeMs;
            string durationMessage = $"Duration: {durationMs}ms";

            switch (msg.PacketType)
            {
                case PacketType.Send:
                    text = "Packet Type: receive from remote";
                    break;
                case PacketType.Response:
                    text = "Packet Type: response from remote";
                    break;
                default:
                    int typeValue = msg.PacketType.ToInt();
                    // Any other value outside 0 to 1 is rejected with InvalidOperationException.
                    if (typeValue < 0 || typeValue > 1)
                    {
                        throw new InvalidOperationException($"Package type is invalid: {msg.PacketType}");
                    }
                    text = "Packet Type: receive from remote";
                    break;
            }
            text += $", {durationMessage}";

            return text;
        }
    }

    public static class MessageHelper
    {
        public static Message CreateMessage(Command command, object data, string address = null, PacketType packetType = PacketType.Send, Headers headers = null)
        {
            // Get the data type depending on the command and the given data
            Type type;
            // CreateMessageData requires the data's runtime type to match exactly; for
            // AddRemoteHost, RemoveRemoteHost and Error the expected type follows the value given,
            // so either of the two listed types passes.
            switch (command)
            {
                case Command.UpdateSetting:
                case Command.SyncSetting:
                    type = typeof(SettingHandler.SettingData);
                    break;

                case Command.AddRemoteHost:
                case Command.RemoveRemoteHost:
                    type = data is System.Collections.Generic.List<string> ? typeof(System.Collections.Generic.List<string>) : typeof(string);
                    break;
                case Command.Error:
                    type = data is RemoteException ? typeof(RemoteException) : typeof(string);
                    break;
                default:
                    type = typeof(string);
                    break;
            }

            // Define outputs
            Command newCommand;
            byte[] rawData;
            object realData;
            CreateMessageData(data, type, command, out newCommand, out rawData, out realData);

            // A null address marks the message as local, which the receive-time step below relies
            // on.
            if (address == null)
            {
                address = "local";
            }

            ProtoMessage newProtoMessage = new ProtoMessage()
            {
                Command = command,
                RawData = rawData.ToByteString(),
                PacketType = packetType,
                Address = address,
                Headers = headers
            };

            newProtoMessage.SentTimeMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

            // Local messages never travel, so the receive time equals the send time and ToText
            // shows a duration of 0ms.
            if(address == "local")
            {
                newProtoMessage.ReceivedTimeMs = newProtoMessage.SentTimeMs;
            }

            return new Message
            {
                Data = newProtoMessage,
                RealData = realData
            };
        }

        /// <summary>
        /// Assigns all three outputs on every branch; data that can't be packed as requested
        /// becomes an explanatory string.
        /// </summary>
        private static void CreateMessageData(object data, Type type, Command inCommand, out Command outCommand, out byte[] outRawData, out object outRealData)
        {
            // Null data is replaced by a text such as "Null data for creating SyncSetting message"
            // and the command is kept.
            if (data == null)
            {
                // Input data is null
                outCommand = inCommand;
                outRealData = $"Null data for creating {inCommand} message";
                outRawData = MessagePackSerializeHelper.SerializeWithBinary(outRealData);
            }
            else if (data.GetType() == type)
            {
                // Create a message with the expected command
                outCommand = inCommand;

                try
                {
                    // RealData keeps the original object, while the raw bytes hold its serialized
                    // form.
                    outRealData = data;
                    outRawData = MessagePackSerializeHelper.SerializeToBinary(data, type);
                }
                // Serializing error
                catch (Exception ex)
                {
                    // A serialization failure switches the output command to Error and carries the
                    // base exception's message.
                    outCommand = Command.Error;
                    outRealData = $"Error occurred when serializing data for {inCommand} message: {ex.GetBaseException().Message}";
                    outRawData = MessagePackSerializeHelper.SerializeWithBinary(outRealData);
                }
            }
            // Data type is not the expected one
            else
            {
                // Reached when a non-null value meets no expected type, which CreateResponseData
                // passes for commands other than Message and UpdateSetting.
                if (type == null)
                {
                    outCommand = inCommand;
                    outRealData = $"Null data type for creating {inCommand} message";
                    outRawData = MessagePackSerializeHelper.SerializeWithBinary(outRealData);
                }
                else
                {
                    // A subclass counts as a mismatch too, because the check above compares exact
                    // types.
                    outCommand = Command.Error;
                    outRealData = $"Invalid data type for creating {inCommand} message: {type.ToString()}";
                    outRawData = MessagePackSerializeHelper.SerializeWithBinary(outRealData);
                }
            }
        }

        /// <summary>
        /// Only SyncSetting gets a typed answer, UpdateSetting carrying the settings; every other
        /// request is answered with Message.
        /// </summary>
        private static Command CreateResponseCommand(Command receiveCommand)
        {
            
            switch (receiveCommand)
            {
                case Command.SyncSetting:
                    return Command.UpdateSetting;
                default:
                    return Command.Message;
            }
        }

        private static void CreateResponseData(Command responseCommand, object responseData, out Command outCommand, out byte[] outRawData, out object realData)
        {
            Type type;

            switch (responseCommand)
            {
                case Command.Message:
                    type = typeof(string);
                    break;
                case Command.UpdateSetting:
                    type = typeof(SettingHandler.SettingData);
                    break;
                default:
                    type = null;
                    break;
            }

            // A missing response is sent as an empty string so the reply still carries a string
            // payload.
            if (responseData == null)
            {
                responseData = "";
                type = typeof(string);
            }

            CreateMessageData(responseData, type, responseCommand, out outCommand, out outRawData, out realData);
        }

        public static ProtoMessage CreateResponseMessage(ProtoMessage receiveMessage, object responseData, string hostAddress = null)
        {
            Command responseCommand = CreateResponseCommand(receiveMessage.Command);
            CreateResponseData(responseCommand, responseData, out Command outCommand, out byte[] outRawData, out object realData);

            if (hostAddress == null)
            {
                hostAddress = "remote";
            }

            // SentTimeMs is copied from the request, so the duration computed once
            // ProcessReceiveMessage stamps ReceivedTimeMs covers the whole round trip.
            return new ProtoMessage()
            {
                Address = hostAddress,
                Command = responseCommand,
                PacketType = PacketType.Response,
                SentTimeMs = receiveMessage.SentTimeMs,
                RawData = outRawData.ToByteString(),
                ReceivedTimeMs = 0,
            };
        }

        public static Message ProcessReceiveMessage(ProtoMessage protoData, string address = null)
        {
            // Wraps the received object itself, so the Command, ReceivedTimeMs and Address changes
            // below also alter protoData.
            Message newMessage = new Message()
            {
                Data = protoData
            };

            byte[] rawData = newMessage.Data.RawData.ToByteArray();

            Type type;
            // The placeholder is set first, but the deserialization attempt below still runs with
            // type string and either overwrites it or falls into the fallbacks.
            if (rawData.Length == 0)
            {
                type = typeof(string);
                newMessage.RealData = "<Empty content>";
            }
            else
            {
                switch (protoData.Command)
                {
                    case Command.UpdateSetting:
                    case Command.SyncSetting:
                        type = typeof(SettingHandler.SettingData);
                        break;
                    case Command.Message:
                        type = typeof(string);
                        break;
                    case Command.Error:
                        type = typeof(RemoteException);
                        break;
                    default:
                        // Commands without a known payload type pass null to the deserializer.
                        type = null;
                        break;
                }
            }

            try
            {
                newMessage.RealData = MessagePackSerializeHelper.DeserializeFromBinary(rawData, type);
            }
            catch (Exception ex)
            {
                // Retries as a plain string, the form in which CreateMessageData packs null-data
                // and error texts.
                try
                {
                    newMessage.RealData = MessagePackSerializeHelper.DeserializeFromBinary(rawData, typeof(string));
                }
                catch
                {
                    // newMessage.Command is read before the next line sets Error, so the text
                    // names the original command.
                    newMessage.RealData = $"Failed to deserialize data for {newMessage.Command} message: {ex.GetBaseException().Message}";
                    newMessage.Data.Command = Command.Error;
                }
            }

            newMessage.Data.ReceivedTimeMs = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

            // A supplied address, such as the gRPC peer string, replaces the address the sender
            // wrote.
            if (address != null)
            {
                newMessage.Data.Address = address;
            }

            return newMessage;
        }
    }
}
