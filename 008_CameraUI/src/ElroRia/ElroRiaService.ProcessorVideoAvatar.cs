/*
 * Dispatches incoming Thrift calls about video playback, restore-video settings, background,
 * avatar and tracking options to the handler held in iface_. Each method receives a call whose
 * message header the caller has already read, since the sequence id arrives as a parameter. It
 * decodes that call's argument struct from iprot, closes the incoming message, and invokes the
 * matching iface_ method. Most methods then write a Reply with the same name and seqid, carrying a
 * result struct, and flush the transport. The avatar commands, such as SetShowAvatar,
 * SetAvatarModel and SetAvatarCalibrateTrigger, write nothing back. No state is kept here apart
 * from iface_.
 */
namespace ElroRia {
  public partial class ElroRiaService {
    public partial class Processor : Thrift.TProcessor {
      /// <summary>
      /// Returns the handler's video status to the caller. Every reply-style method below follows
      /// this same order: read args, end the input message, call the handler, then begin, write,
      /// end and flush the reply.
      /// </summary>
      public void GetVideoStatus_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        // The args struct is read even though no value from it is used, because reading consumes
        // the call's fields and leaves iprot positioned at the message end.
        GetVideoStatus_args args = new GetVideoStatus_args();
        args.Read(iprot);
        // This has to come after args.Read and before any reply is written, so the incoming
        // message is fully consumed and the stream is left at the next message boundary.
        iprot.ReadMessageEnd();
        GetVideoStatus_result result = new GetVideoStatus_result();
        // The handler's return value is stored unchanged as Success. No try/catch surrounds the
        // call, so an exception from iface_ leaves this method before any reply bytes are written.
        result.Success = iface_.GetVideoStatus();
        // The reply repeats the incoming seqid so the client can match it to its pending call, and
        // the name string has to be exactly the method name the client expects in the reply.
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetVideoStatus", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        // The flush pushes the buffered reply onto the wire; without it, a buffered transport
        // could hold the response and leave the client waiting.
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's current video position exactly as GetVideoPosition reports it, with
      /// no conversion or clamping here.
      /// </summary>
      public void GetVideoPosition_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetVideoPosition_args args = new GetVideoPosition_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetVideoPosition_result result = new GetVideoPosition_result();
        result.Success = iface_.GetVideoPosition();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetVideoPosition", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's video duration unchanged, using the same read, call, reply and flush
      /// sequence as GetVideoStatus.
      /// </summary>
      public void GetVideoDuration_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetVideoDuration_args args = new GetVideoDuration_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetVideoDuration_result result = new GetVideoDuration_result();
        result.Success = iface_.GetVideoDuration();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetVideoDuration", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's IsVideoEoS value to the client; the call carries no arguments, so
      /// only an empty args struct is consumed.
      /// </summary>
      public void IsVideoEoS_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        IsVideoEoS_args args = new IsVideoEoS_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsVideoEoS_result result = new IsVideoEoS_result();
        result.Success = iface_.IsVideoEoS();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("IsVideoEoS", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Reports the handler's IsVideoError value to the client in a Reply tagged with the
      /// request's seqid.
      /// </summary>
      public void IsVideoError_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        IsVideoError_args args = new IsVideoError_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsVideoError_result result = new IsVideoError_result();
        result.Success = iface_.IsVideoError();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("IsVideoError", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetPreviewPanelOnly value unchanged.
      /// </summary>
      public void GetPreviewPanelOnly_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetPreviewPanelOnly_args args = new GetPreviewPanelOnly_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetPreviewPanelOnly_result result = new GetPreviewPanelOnly_result();
        result.Success = iface_.GetPreviewPanelOnly();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetPreviewPanelOnly", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes one flag to a handler method that returns nothing, but still sends a reply so the
      /// caller can wait until the handler has returned.
      /// </summary>
      public void SetEnableRestoreVideobackground_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetEnableRestoreVideobackground_args args = new SetEnableRestoreVideobackground_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        // Success is never assigned for this void call, so the written result is an empty struct
        // whose arrival serves only as an acknowledgment.
        SetEnableRestoreVideobackground_result result = new SetEnableRestoreVideobackground_result();
        // The StopUEVideoBackground field read from the args is what reaches the handler; whatever
        // value args.Read left there is passed on without checks.
        iface_.SetEnableRestoreVideobackground(args.StopUEVideoBackground);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetEnableRestoreVideobackground", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetEnableRestoreVideobackground value, the read-side partner of the
      /// setter above.
      /// </summary>
      public void GetEnableRestoreVideobackground_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetEnableRestoreVideobackground_args args = new GetEnableRestoreVideobackground_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetEnableRestoreVideobackground_result result = new GetEnableRestoreVideobackground_result();
        result.Success = iface_.GetEnableRestoreVideobackground();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetEnableRestoreVideobackground", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the Videoloop argument to the handler and acknowledges with an empty result once
      /// the handler returns.
      /// </summary>
      public void SetRestoreVideoLoop_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetRestoreVideoLoop_args args = new SetRestoreVideoLoop_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetRestoreVideoLoop_result result = new SetRestoreVideoLoop_result();
        // No validation happens here; the decoded Videoloop value goes to the handler as is.
        iface_.SetRestoreVideoLoop(args.Videoloop);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetRestoreVideoLoop", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetRestoreVideoLoop value to the client.
      /// </summary>
      public void GetRestoreVideoLoop_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetRestoreVideoLoop_args args = new GetRestoreVideoLoop_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetRestoreVideoLoop_result result = new GetRestoreVideoLoop_result();
        result.Success = iface_.GetRestoreVideoLoop();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetRestoreVideoLoop", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the Videoposition argument to the handler and replies with an empty
      /// acknowledgment.
      /// </summary>
      public void SetRestoreVideoPosition_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetRestoreVideoPosition_args args = new SetRestoreVideoPosition_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetRestoreVideoPosition_result result = new SetRestoreVideoPosition_result();
        // Any range or bounds check on the position has to come from the handler, because none is
        // done before this call.
        iface_.SetRestoreVideoPosition(args.Videoposition);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetRestoreVideoPosition", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetRestoreVideoPosition value in the reply's Success field.
      /// </summary>
      public void GetRestoreVideoPosition_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetRestoreVideoPosition_args args = new GetRestoreVideoPosition_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetRestoreVideoPosition_result result = new GetRestoreVideoPosition_result();
        result.Success = iface_.GetRestoreVideoPosition();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetRestoreVideoPosition", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the Videouri argument and acknowledges once the handler returns.
      /// </summary>
      public void SetRestoreVideoUri_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetRestoreVideoUri_args args = new SetRestoreVideoUri_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetRestoreVideoUri_result result = new SetRestoreVideoUri_result();
        // The URI is passed exactly as decoded, including an unset value if the client left the
        // field out.
        iface_.SetRestoreVideoUri(args.Videouri);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetRestoreVideoUri", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetRestoreVideoUri value; any value the handler returns goes into
      /// Success without checks here.
      /// </summary>
      public void GetRestoreVideoUri_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetRestoreVideoUri_args args = new GetRestoreVideoUri_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetRestoreVideoUri_result result = new GetRestoreVideoUri_result();
        result.Success = iface_.GetRestoreVideoUri();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetRestoreVideoUri", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the Isvideolimited flag to the handler and replies with an empty result.
      /// </summary>
      public void SetRestoreVideoLimited_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetRestoreVideoLimited_args args = new SetRestoreVideoLimited_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetRestoreVideoLimited_result result = new SetRestoreVideoLimited_result();
        iface_.SetRestoreVideoLimited(args.Isvideolimited);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetRestoreVideoLimited", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetRestoreVideoLimited value unchanged.
      /// </summary>
      public void GetRestoreVideoLimited_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetRestoreVideoLimited_args args = new GetRestoreVideoLimited_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetRestoreVideoLimited_result result = new GetRestoreVideoLimited_result();
        result.Success = iface_.GetRestoreVideoLimited();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetRestoreVideoLimited", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetIsNeedRestoreVideoFromConfig value; the call takes no arguments.
      /// </summary>
      public void GetIsNeedRestoreVideoFromConfig_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetIsNeedRestoreVideoFromConfig_args args = new GetIsNeedRestoreVideoFromConfig_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetIsNeedRestoreVideoFromConfig_result result = new GetIsNeedRestoreVideoFromConfig_result();
        result.Success = iface_.GetIsNeedRestoreVideoFromConfig();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetIsNeedRestoreVideoFromConfig", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the TimerInit argument to SetVideoBackgroundTimer and sends an empty
      /// acknowledgment afterwards.
      /// </summary>
      public void SetVideoBackgroundTimer_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetVideoBackgroundTimer_args args = new SetVideoBackgroundTimer_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetVideoBackgroundTimer_result result = new SetVideoBackgroundTimer_result();
        iface_.SetVideoBackgroundTimer(args.TimerInit);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetVideoBackgroundTimer", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the IsReplace flag to the handler and acknowledges once it returns.
      /// </summary>
      public void SetReplaceInitBg_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetReplaceInitBg_args args = new SetReplaceInitBg_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetReplaceInitBg_result result = new SetReplaceInitBg_result();
        iface_.SetReplaceInitBg(args.IsReplace);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetReplaceInitBg", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetReplaceInitBg value to the client.
      /// </summary>
      public void GetReplaceInitBg_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetReplaceInitBg_args args = new GetReplaceInitBg_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetReplaceInitBg_result result = new GetReplaceInitBg_result();
        result.Success = iface_.GetReplaceInitBg();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetReplaceInitBg", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the Path argument as decoded, with no path checks, then acknowledges with an
      /// empty result.
      /// </summary>
      public void SetSplashScreenPath_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetSplashScreenPath_args args = new SetSplashScreenPath_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetSplashScreenPath_result result = new SetSplashScreenPath_result();
        iface_.SetSplashScreenPath(args.Path);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetSplashScreenPath", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Unlike the methods above, this one writes no reply at all, so seqid and oprot are left
      /// untouched. The client gets no acknowledgment and no sign of a handler exception.
      /// </summary>
      public void SetShowAvatar_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetShowAvatar_args args = new SetShowAvatar_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        // The ShowAvatar flag goes straight to the handler, and the method returns as soon as the
        // handler does.
        iface_.SetShowAvatar(args.ShowAvatar);
      }

      /// <summary>
      /// Forwards AvatarPath to the handler with no reply, so the caller cannot tell from this call
      /// whether the model was accepted.
      /// </summary>
      public void SetAvatarModel_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetAvatarModel_args args = new SetAvatarModel_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetAvatarModel(args.AvatarPath);
      }

      /// <summary>
      /// Passes the three coordinates in X, Y, Z order; swapping them here would silently move the
      /// camera, since no reply exists to reveal the mistake.
      /// </summary>
      public void SetAvatarCameraPosition_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetAvatarCameraPosition_args args = new SetAvatarCameraPosition_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetAvatarCameraPosition(args.X, args.Y, args.Z);
      }

      /// <summary>
      /// Forwards MicIndex to the handler without a reply; an index outside the list from
      /// GetAvailableLipSyncMicrophones is not rejected here.
      /// </summary>
      public void SetLipSyncMicrophoneIndex_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetLipSyncMicrophoneIndex_args args = new SetLipSyncMicrophoneIndex_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetLipSyncMicrophoneIndex(args.MicIndex);
      }

      /// <summary>
      /// Forwards BlendShapeIndex to the handler and writes nothing back to the client.
      /// </summary>
      public void SetBlendShapeIndex_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetBlendShapeIndex_args args = new SetBlendShapeIndex_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetBlendShapeIndex(args.BlendShapeIndex);
      }

      /// <summary>
      /// Returns the handler's list of available lip-sync microphones. The whole collection is
      /// placed in Success and serialized by result.Write.
      /// </summary>
      public void GetAvailableLipSyncMicrophones_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetAvailableLipSyncMicrophones_args args = new GetAvailableLipSyncMicrophones_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetAvailableLipSyncMicrophones_result result = new GetAvailableLipSyncMicrophones_result();
        result.Success = iface_.GetAvailableLipSyncMicrophones();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetAvailableLipSyncMicrophones", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetHasVideoClient value in a normal reply.
      /// </summary>
      public void GetHasVideoClient_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetHasVideoClient_args args = new GetHasVideoClient_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetHasVideoClient_result result = new GetHasVideoClient_result();
        result.Success = iface_.GetHasVideoClient();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetHasVideoClient", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Calls the parameterless handler method with no reply. Args are still read so that the
      /// empty struct and the message end are consumed from iprot.
      /// </summary>
      public void SetAvatarCalibrateTrigger_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetAvatarCalibrateTrigger_args args = new SetAvatarCalibrateTrigger_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetAvatarCalibrateTrigger();
      }

      /// <summary>
      /// Calls SetSendAvatarDataToEditor on the handler, takes no arguments and writes no reply.
      /// </summary>
      public void SetSendAvatarDataToEditor_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetSendAvatarDataToEditor_args args = new SetSendAvatarDataToEditor_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetSendAvatarDataToEditor();
      }

      /// <summary>
      /// Calls SetAvatarServiceBatchMode on the handler, takes no arguments and writes no reply.
      /// </summary>
      public void SetAvatarServiceBatchMode_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetAvatarServiceBatchMode_args args = new SetAvatarServiceBatchMode_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetAvatarServiceBatchMode();
      }

      /// <summary>
      /// Calls SetAvatarSharedLandmarks on the handler, takes no arguments and writes no reply.
      /// </summary>
      public void SetAvatarSharedLandmarks_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetAvatarSharedLandmarks_args args = new SetAvatarSharedLandmarks_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetAvatarSharedLandmarks();
      }

      /// <summary>
      /// Forwards IsForwardVideoToBackground to the handler and, unlike the avatar commands, sends
      /// an empty acknowledgment.
      /// </summary>
      public void SetForwardVideoToBackground_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetForwardVideoToBackground_args args = new SetForwardVideoToBackground_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetForwardVideoToBackground_result result = new SetForwardVideoToBackground_result();
        iface_.SetForwardVideoToBackground(args.IsForwardVideoToBackground);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetForwardVideoToBackground", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the IsAggressive flag and acknowledges once the handler returns.
      /// </summary>
      public void SetAggressive_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetAggressive_args args = new SetAggressive_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetAggressive_result result = new SetAggressive_result();
        iface_.SetAggressive(args.IsAggressive);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetAggressive", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// One of the few calls that both takes an argument and returns a value: Url goes to the
      /// handler, and its return value comes back as Success.
      /// </summary>
      public void CaptureSnapshot_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        CaptureSnapshot_args args = new CaptureSnapshot_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        CaptureSnapshot_result result = new CaptureSnapshot_result();
        // The Url is passed exactly as decoded, and whatever CaptureSnapshot returns is sent back
        // unchanged.
        result.Success = iface_.CaptureSnapshot(args.Url);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("CaptureSnapshot", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetNeedPromptClosing3rdApp value to the client.
      /// </summary>
      public void GetNeedPromptClosing3rdApp_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetNeedPromptClosing3rdApp_args args = new GetNeedPromptClosing3rdApp_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetNeedPromptClosing3rdApp_result result = new GetNeedPromptClosing3rdApp_result();
        result.Success = iface_.GetNeedPromptClosing3rdApp();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetNeedPromptClosing3rdApp", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetLastVideoIsStop value to the client.
      /// </summary>
      public void GetLastVideoIsStop_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetLastVideoIsStop_args args = new GetLastVideoIsStop_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetLastVideoIsStop_result result = new GetLastVideoIsStop_result();
        result.Success = iface_.GetLastVideoIsStop();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetLastVideoIsStop", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the PreviewingSnapshot value and acknowledges with an empty result.
      /// </summary>
      public void SetPreviewingSnapshot_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetPreviewingSnapshot_args args = new SetPreviewingSnapshot_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetPreviewingSnapshot_result result = new SetPreviewingSnapshot_result();
        iface_.SetPreviewingSnapshot(args.PreviewingSnapshot);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetPreviewingSnapshot", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the EnableTypingPreset value and acknowledges once the handler returns.
      /// </summary>
      public void SetEnableTypingPreset_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetEnableTypingPreset_args args = new SetEnableTypingPreset_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetEnableTypingPreset_result result = new SetEnableTypingPreset_result();
        iface_.SetEnableTypingPreset(args.EnableTypingPreset);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetEnableTypingPreset", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the IsTurnOff flag to SetTurnOffPanelAfterEndSession and sends an empty
      /// acknowledgment.
      /// </summary>
      public void SetTurnOffPanelAfterEndSession_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetTurnOffPanelAfterEndSession_args args = new SetTurnOffPanelAfterEndSession_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetTurnOffPanelAfterEndSession_result result = new SetTurnOffPanelAfterEndSession_result();
        iface_.SetTurnOffPanelAfterEndSession(args.IsTurnOff);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetTurnOffPanelAfterEndSession", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's IsUERunning value; a handler exception here would leave the client
      /// without a reply.
      /// </summary>
      public void IsUERunning_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        IsUERunning_args args = new IsUERunning_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsUERunning_result result = new IsUERunning_result();
        result.Success = iface_.IsUERunning();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("IsUERunning", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the IsEnable flag to the hand-tracker setter and acknowledges afterwards.
      /// </summary>
      public void SetEnableHandTracker_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetEnableHandTracker_args args = new SetEnableHandTracker_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetEnableHandTracker_result result = new SetEnableHandTracker_result();
        iface_.SetEnableHandTracker(args.IsEnable);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetEnableHandTracker", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's GetLastPsySegError value in Success.
      /// </summary>
      public void GetLastPsySegError_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        GetLastPsySegError_args args = new GetLastPsySegError_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetLastPsySegError_result result = new GetLastPsySegError_result();
        result.Success = iface_.GetLastPsySegError();
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("GetLastPsySegError", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards ErrCode to the handler unchanged and sends an empty acknowledgment. Any range
      /// check on the code has to come from the handler, because none is done here.
      /// </summary>
      public void SetLastPsySegError_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetLastPsySegError_args args = new SetLastPsySegError_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetLastPsySegError_result result = new SetLastPsySegError_result();
        iface_.SetLastPsySegError(args.ErrCode);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetLastPsySegError", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

    }
  }
}
