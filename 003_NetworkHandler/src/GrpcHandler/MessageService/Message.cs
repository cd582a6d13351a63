/*
 * Enums that mirror the message schema of the gRPC service. OriginalName attributes give the
 * schema name of each value for protobuf reflection.
 */
namespace NetworkHandler.GrpcHandler.MessageService 
{
    /// <summary>
    /// Marks whether a packet expects no reply, is sent as a request, or answers one. NoReply is
    /// zero, which is the protobuf default for an unset field.
    /// </summary>
    public enum PacketType 
    {
        [Google.Protobuf.Reflection.OriginalName("NoReply")]
        NoReply = 0,
        [Google.Protobuf.Reflection.OriginalName("Send")]
        Send = 1,
        [Google.Protobuf.Reflection.OriginalName("Response")]
        Response = 2,
    }


    /// <summary>
    /// Numbered 0 to 10 like the matching NetworkCommand members, so a cast between the two keeps
    /// its meaning. NetworkCommand values outside that range have no name here.
    /// </summary>
    public enum Command {
        [Google.Protobuf.Reflection.OriginalName("Message")]
        Message = 0,
        [Google.Protobuf.Reflection.OriginalName("Error")]
        Error = 1,
        [Google.Protobuf.Reflection.OriginalName("AddRemoteHost")]
        AddRemoteHost = 2,
        [Google.Protobuf.Reflection.OriginalName("RemoveRemoteHost")]
        RemoveRemoteHost = 3,
        [Google.Protobuf.Reflection.OriginalName("UpdateSetting")]
        UpdateSetting = 4,
        [Google.Protobuf.Reflection.OriginalName("SyncSetting")]
        SyncSetting = 5,
        [Google.Protobuf.Reflection.OriginalName("StopHost")]
        StopHost = 6,
        [Google.Protobuf.Reflection.OriginalName("ShowDisconnectMessage")]
        ShowDisconnectMessage = 7,
        [Google.Protobuf.Reflection.OriginalName("SyncSettingCompleted")]
        SyncSettingCompleted = 8,
        [Google.Protobuf.Reflection.OriginalName("SyncSettingCanStart")]
        SyncSettingCanStart = 9,
        [Google.Protobuf.Reflection.OriginalName("UpdateCulture")]
        UpdateCulture = 10,
    }
}
