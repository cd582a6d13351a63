/*
 * Handles incoming Thrift calls for the camera service by handing each one to the handler held in
 * iface_, with one _Process method per call name. Every method creates the generated args struct,
 * reads its fields from iprot, and calls ReadMessageEnd before the handler runs. Methods that
 * answer then build a result struct, store any return value in Success, write a Reply message
 * tagged with the request's seqid to oprot, and flush. The other methods stop after the handler
 * call and write nothing back. No method catches exceptions, so if the handler throws, that method
 * writes no reply.
 */
namespace ElroRia
{
	using Thrift;
	using Thrift.Collections;
	using Thrift.Protocol;
	using Thrift.Transport;

	#pragma warning disable

	public partial class ElroRiaService {
    public partial class Processor : TProcessor
    {
      /// <summary>
      /// Passes Url, Loc and Scale to the handler in that order and sends its return value back as
      /// Success. Reading, calling and replying all happen on the caller's thread, so the client
      /// waits until the handler returns.
      /// </summary>
      public void SetWatermarkImage_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetWatermarkImage_args args = new SetWatermarkImage_args();
        // Must come before ReadMessageEnd. The args struct reads the field list, and
        // ReadMessageEnd then closes the message so the protocol is positioned for the next one.
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetWatermarkImage_result result = new SetWatermarkImage_result();
        result.Success = iface_.SetWatermarkImage(args.Url, args.Loc, args.Scale);
        // The reply reuses the request's name and seqid so the client can match it to its call.
        // For example, a request sent with seqid 7 gets a Reply that also carries seqid 7.
        oprot.WriteMessageBegin(new TMessage("SetWatermarkImage", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        // Without this Flush, a buffered or framed transport can keep the reply bytes in memory,
        // and the client keeps waiting for an answer.
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Takes no arguments, but the empty args struct is still read so that the field-stop marker
      /// is consumed before ReadMessageEnd.
      /// </summary>
      public void shouldDisconnect_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        shouldDisconnect_args args = new shouldDisconnect_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        shouldDisconnect_result result = new shouldDisconnect_result();
        result.Success = iface_.shouldDisconnect();
        oprot.WriteMessageBegin(new TMessage("shouldDisconnect", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Stops right after the handler call. No result struct is built and nothing is written to
      /// oprot, so seqid is never used and the caller gets no reply, not even on success.
      /// </summary>
      public void SetFilter_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetFilter_args args = new SetFilter_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetFilter(args.Fil);
      }

      /// <summary>
      /// Has no arguments and sends no reply. The request is fully consumed and then the handler is
      /// called once.
      /// </summary>
      public void ClearAllEffects_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ClearAllEffects_args args = new ClearAllEffects_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.ClearAllEffects();
      }

      /// <summary>
      /// Returns the handler's value in the Success field of the reply. The argument list is empty,
      /// so the args struct only consumes the stop marker.
      /// </summary>
      public void GetShowUe_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetShowUe_args args = new GetShowUe_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetShowUe_result result = new GetShowUe_result();
        result.Success = iface_.GetShowUe();
        oprot.WriteMessageBegin(new TMessage("GetShowUe", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Follows the same read, call and reply steps as GetShowUe, changing only the call name and
      /// the handler method.
      /// </summary>
      public void GetShowBackground_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetShowBackground_args args = new GetShowBackground_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetShowBackground_result result = new GetShowBackground_result();
        result.Success = iface_.GetShowBackground();
        oprot.WriteMessageBegin(new TMessage("GetShowBackground", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes AutoGE to the handler and sends nothing back. A caller cannot tell from this method
      /// whether the setting took effect.
      /// </summary>
      public void SetAutoGE_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetAutoGE_args args = new SetAutoGE_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetAutoGE(args.AutoGE);
      }

      /// <summary>
      /// Passes Disable to the handler and writes no reply, so seqid goes unused.
      /// </summary>
      public void DisableChair_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        DisableChair_args args = new DisableChair_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.DisableChair(args.Disable);
      }

      /// <summary>
      /// Answers with whatever the handler returns. The only input is the empty argument list, so
      /// each call asks the handler afresh.
      /// </summary>
      public void GetHardwareAutoGESupported_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetHardwareAutoGESupported_args args = new GetHardwareAutoGESupported_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetHardwareAutoGESupported_result result = new GetHardwareAutoGESupported_result();
        result.Success = iface_.GetHardwareAutoGESupported();
        oprot.WriteMessageBegin(new TMessage("GetHardwareAutoGESupported", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }
      
      /// <summary>
      /// Sends the handler's return value back as Success. SetTierFeatures below sets a value but
      /// sends no reply.
      /// </summary>
      public void GetTierFeatures_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetTierFeatures_args args = new GetTierFeatures_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetTierFeatures_result result = new GetTierFeatures_result();
        result.Success = iface_.GetTierFeatures();
        oprot.WriteMessageBegin(new TMessage("GetTierFeatures", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes Features to the handler without replying. A caller that wants to see the result has
      /// to make a separate call, such as GetTierFeatures.
      /// </summary>
      public void SetTierFeatures_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetTierFeatures_args args = new SetTierFeatures_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetTierFeatures(args.Features);
      }

      /// <summary>
      /// This setter and the seven after it (background, max exposure, crop, animation, colour box
      /// and the two bot flags) each read one field, pass it to the handler and write nothing to
      /// oprot.
      /// </summary>
      public void SetShowUe_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetShowUe_args args = new SetShowUe_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetShowUe(args.ShowUE);
      }

      public void SetShowBackground_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetShowBackground_args args = new SetShowBackground_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        // The handler gets the value exactly as read. Any range or validity check is up to the
        // handler, because none happens here.
        iface_.SetShowBackground(args.ShowBackground);
      }

      public void SetMaxExposure_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetMaxExposure_args args = new SetMaxExposure_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        // Passes MaxExposure to the handler with no bounds check at this layer and sends no reply.
        iface_.SetMaxExposure(args.MaxExposure);
      }

      public void SetCropBackground_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetCropBackground_args args = new SetCropBackground_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetCropBackground(args.CropBackground);
      }

      public void SetRunAnimation_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetRunAnimation_args args = new SetRunAnimation_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        // Passes RunAnimation unchanged to the handler. There is no reply, so errors thrown by the
        // handler reach whatever code called this method.
        iface_.SetRunAnimation(args.RunAnimation);
      }

      public void SetShowColorBox_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetShowColorBox_args args = new SetShowColorBox_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetShowColorBox(args.ShowColorBox);
      }

      public void SetTwitchBotActive_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetTwitchBotActive_args args = new SetTwitchBotActive_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        // Passes IsTwitchBotActive to the handler. The handler call is the last step, so nothing
        // is written to oprot.
        iface_.SetTwitchBotActive(args.IsTwitchBotActive);
      }

      public void SetChatBotActive_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetChatBotActive_args args = new SetChatBotActive_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetChatBotActive(args.IsChatBotActive);
      }

      /// <summary>
      /// Returns a status value from the handler. This method and the three status queries after it
      /// share the same read, call and reply sequence with no arguments.
      /// </summary>
      public void IsCameraConnected_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        IsCameraConnected_args args = new IsCameraConnected_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsCameraConnected_result result = new IsCameraConnected_result();
        result.Success = iface_.IsCameraConnected();
        oprot.WriteMessageBegin(new TMessage("IsCameraConnected", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void IsCameraOpened_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        IsCameraOpened_args args = new IsCameraOpened_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsCameraOpened_result result = new IsCameraOpened_result();
        result.Success = iface_.IsCameraOpened();
        oprot.WriteMessageBegin(new TMessage("IsCameraOpened", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Sends back the handler's return value unchanged. Nothing here inspects or formats it.
      /// </summary>
      public void GetProcessUsingCamera_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetProcessUsingCamera_args args = new GetProcessUsingCamera_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetProcessUsingCamera_result result = new GetProcessUsingCamera_result();
        result.Success = iface_.GetProcessUsingCamera();
        oprot.WriteMessageBegin(new TMessage("GetProcessUsingCamera", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void IsObsAppConnected_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        IsObsAppConnected_args args = new IsObsAppConnected_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsObsAppConnected_result result = new IsObsAppConnected_result();
        result.Success = iface_.IsObsAppConnected();
        oprot.WriteMessageBegin(new TMessage("IsObsAppConnected", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's value for this query under the reply name
      /// IsShowNoSupportTransparentWarning, with the request's seqid.
      /// </summary>
      public void IsShowNoSupportTransparentWarning_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        IsShowNoSupportTransparentWarning_args args = new IsShowNoSupportTransparentWarning_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsShowNoSupportTransparentWarning_result result = new IsShowNoSupportTransparentWarning_result();
        result.Success = iface_.IsShowNoSupportTransparentWarning();
        oprot.WriteMessageBegin(new TMessage("IsShowNoSupportTransparentWarning", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Replies even though the handler returns nothing. Success is never set, so the Reply
      /// carries an empty result and only tells the client that the handler call finished.
      /// </summary>
      public void SetCamera_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetCamera_args args = new SetCamera_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetCamera_result result = new SetCamera_result();
        // The result struct is created before this call but nothing is stored in it. If the
        // handler throws, the empty reply is never written.
        iface_.SetCamera(args.CameraName);
        oprot.WriteMessageBegin(new TMessage("SetCamera", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes Enable, Offset and Scale in that order and writes no reply. Unlike
      /// SetWatermarkImage, the caller gets no value back.
      /// </summary>
      public void SetPresenterMode_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetPresenterMode_args args = new SetPresenterMode_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetPresenterMode(args.Enable, args.Offset, args.Scale);
      }

      /// <summary>
      /// Sends an empty reply after the handler accepts ConfigFileName, so the client can wait for
      /// the handler to finish before going on.
      /// </summary>
      public void SetAnimationConfigFileName_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetAnimationConfigFileName_args args = new SetAnimationConfigFileName_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetAnimationConfigFileName_result result = new SetAnimationConfigFileName_result();
        iface_.SetAnimationConfigFileName(args.ConfigFileName);
        oprot.WriteMessageBegin(new TMessage("SetAnimationConfigFileName", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Works the same way as SetAnimationConfigFileName but forwards UpdateFileName, and sends an
      /// empty acknowledgement under its own call name.
      /// </summary>
      public void SetAnimationUpdateFileName_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetAnimationUpdateFileName_args args = new SetAnimationUpdateFileName_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetAnimationUpdateFileName_result result = new SetAnimationUpdateFileName_result();
        iface_.SetAnimationUpdateFileName(args.UpdateFileName);
        oprot.WriteMessageBegin(new TMessage("SetAnimationUpdateFileName", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's value as Success. SetCamera above changes the camera but returns
      /// nothing.
      /// </summary>
      public void GetCamera_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetCamera_args args = new GetCamera_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetCamera_result result = new GetCamera_result();
        result.Success = iface_.GetCamera();
        oprot.WriteMessageBegin(new TMessage("GetCamera", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's value without change. Because there are no arguments, the request
      /// only needs the message header and the stop marker.
      /// </summary>
      public void GetCallingExe_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetCallingExe_args args = new GetCallingExe_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetCallingExe_result result = new GetCallingExe_result();
        result.Success = iface_.GetCallingExe();
        oprot.WriteMessageBegin(new TMessage("GetCallingExe", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetUeFeedbackFlags_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetUeFeedbackFlags_args args = new GetUeFeedbackFlags_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetUeFeedbackFlags_result result = new GetUeFeedbackFlags_result();
        result.Success = iface_.GetUeFeedbackFlags();
        oprot.WriteMessageBegin(new TMessage("GetUeFeedbackFlags", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes Fps to the handler and sends no reply, so a caller gets no confirmation of the new
      /// rate.
      /// </summary>
      public void SetFps_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetFps_args args = new SetFps_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetFps(args.Fps);
      }

      /// <summary>
      /// Returns the handler's list of cameras, or whatever the handler gives back, in Success.
      /// Writing that value is left to the result struct's Write.
      /// </summary>
      public void GetAvailableCameras_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetAvailableCameras_args args = new GetAvailableCameras_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetAvailableCameras_result result = new GetAvailableCameras_result();
        result.Success = iface_.GetAvailableCameras();
        oprot.WriteMessageBegin(new TMessage("GetAvailableCameras", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes CameraName and Change to the handler and returns its value. EnumerateCamerasAS
      /// below takes the same two arguments but returns nothing.
      /// </summary>
      public void EnumerateCameras_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        EnumerateCameras_args args = new EnumerateCameras_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        EnumerateCameras_result result = new EnumerateCameras_result();
        result.Success = iface_.EnumerateCameras(args.CameraName, args.Change);
        oprot.WriteMessageBegin(new TMessage("EnumerateCameras", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Reads the same two fields as EnumerateCameras and calls the handler, but writes no reply,
      /// so any outcome has to reach the caller by other means.
      /// </summary>
      public void EnumerateCamerasAS_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        EnumerateCamerasAS_args args = new EnumerateCamerasAS_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.EnumerateCamerasAS(args.CameraName, args.Change);
      }

      /// <summary>
      /// Passes EffectName and Info to the handler and then sends an empty acknowledgement, so the
      /// client learns the handler returned before it sends its next call.
      /// </summary>
      public void AddEffectName_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AddEffectName_args args = new AddEffectName_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AddEffectName_result result = new AddEffectName_result();
        iface_.AddEffectName(args.EffectName, args.Info);
        oprot.WriteMessageBegin(new TMessage("AddEffectName", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes EffectName to the handler and sends an empty Reply once the handler returns.
      /// </summary>
      public void RemoveEffectName_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        RemoveEffectName_args args = new RemoveEffectName_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        RemoveEffectName_result result = new RemoveEffectName_result();
        iface_.RemoveEffectName(args.EffectName);
        oprot.WriteMessageBegin(new TMessage("RemoveEffectName", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Takes no arguments. It calls the handler once and then sends an empty acknowledgement
      /// under the name FinishAddEffect.
      /// </summary>
      public void FinishAddEffect_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        FinishAddEffect_args args = new FinishAddEffect_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        FinishAddEffect_result result = new FinishAddEffect_result();
        iface_.FinishAddEffect();
        oprot.WriteMessageBegin(new TMessage("FinishAddEffect", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes Channel and then Oauth to the handler and replies with an empty result.
      /// </summary>
      public void SetChannelOauth_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetChannelOauth_args args = new SetChannelOauth_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetChannelOauth_result result = new SetChannelOauth_result();
        iface_.SetChannelOauth(args.Channel, args.Oauth);
        oprot.WriteMessageBegin(new TMessage("SetChannelOauth", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes Timer to the handler and then acknowledges with an empty result written under the
      /// request's seqid.
      /// </summary>
      public void SetEffectTimer_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetEffectTimer_args args = new SetEffectTimer_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetEffectTimer_result result = new SetEffectTimer_result();
        iface_.SetEffectTimer(args.Timer);
        oprot.WriteMessageBegin(new TMessage("SetEffectTimer", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// This is the only query that takes an argument. It passes ConfigFileName to the handler and
      /// returns its value as Success.
      /// </summary>
      public void GetImgStatus_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetImgStatus_args args = new GetImgStatus_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetImgStatus_result result = new GetImgStatus_result();
        result.Success = iface_.GetImgStatus(args.ConfigFileName);
        oprot.WriteMessageBegin(new TMessage("GetImgStatus", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes BlurLevel to the handler and sends an empty Reply after it returns.
      /// </summary>
      public void SetBlurLevel_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetBlurLevel_args args = new SetBlurLevel_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetBlurLevel_result result = new SetBlurLevel_result();
        iface_.SetBlurLevel(args.BlurLevel);
        oprot.WriteMessageBegin(new TMessage("SetBlurLevel", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes FlipBackground to the handler and writes nothing back.
      /// </summary>
      public void SetFlipBackground_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetFlipBackground_args args = new SetFlipBackground_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetFlipBackground(args.FlipBackground);
      }

      public void SetRotateAngle_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetRotateAngle_args args = new SetRotateAngle_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        // The field name RotateAgle is used as it is declared on the args struct, and its value is
        // passed straight to SetRotateAngle.
        iface_.SetRotateAngle(args.RotateAgle);
      }

      /// <summary>
      /// Passes BlurErode first and BlurSize second, which is the order the handler expects. The
      /// reply is an empty acknowledgement.
      /// </summary>
      public void SetBlurAlphaParameters_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetBlurAlphaParameters_args args = new SetBlurAlphaParameters_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetBlurAlphaParameters_result result = new SetBlurAlphaParameters_result();
        iface_.SetBlurAlphaParameters(args.BlurErode, args.BlurSize);
        oprot.WriteMessageBegin(new TMessage("SetBlurAlphaParameters", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes Quality unchanged and replies with an empty result after the handler returns.
      /// </summary>
      public void SetPsySegQuality_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetPsySegQuality_args args = new SetPsySegQuality_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetPsySegQuality_result result = new SetPsySegQuality_result();
        iface_.SetPsySegQuality(args.Quality);
        oprot.WriteMessageBegin(new TMessage("SetPsySegQuality", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes Resolution to the handler and acknowledges with an empty result.
      /// </summary>
      public void SetOverrideResolution_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetOverrideResolution_args args = new SetOverrideResolution_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetOverrideResolution_result result = new SetOverrideResolution_result();
        iface_.SetOverrideResolution(args.Resolution);
        oprot.WriteMessageBegin(new TMessage("SetOverrideResolution", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes FrameToSkip to the handler and acknowledges. SetEnablePsySegFrameSkip below sets an
      /// enable flag together with the skip count.
      /// </summary>
      public void SetPsySegFrameSkip_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetPsySegFrameSkip_args args = new SetPsySegFrameSkip_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetPsySegFrameSkip_result result = new SetPsySegFrameSkip_result();
        iface_.SetPsySegFrameSkip(args.FrameToSkip);
        oprot.WriteMessageBegin(new TMessage("SetPsySegFrameSkip", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes Enable and FrameToSkip together in one handler call and then sends an empty Reply.
      /// </summary>
      public void SetEnablePsySegFrameSkip_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetEnablePsySegFrameSkip_args args = new SetEnablePsySegFrameSkip_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetEnablePsySegFrameSkip_result result = new SetEnablePsySegFrameSkip_result();
        iface_.SetEnablePsySegFrameSkip(args.Enable, args.FrameToSkip);
        oprot.WriteMessageBegin(new TMessage("SetEnablePsySegFrameSkip", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes Url to the handler and returns its value as Success under the name
      /// SetBackgroundVideo.
      /// </summary>
      public void SetBackgroundVideo_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetBackgroundVideo_args args = new SetBackgroundVideo_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetBackgroundVideo_result result = new SetBackgroundVideo_result();
        result.Success = iface_.SetBackgroundVideo(args.Url);
        oprot.WriteMessageBegin(new TMessage("SetBackgroundVideo", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }
      
      /// <summary>
      /// Passes Enable, Status, Position and Loop to the handler in that order and writes no reply,
      /// so seqid is not used.
      /// </summary>
      public void SetVideoMode_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetVideoMode_args args = new SetVideoMode_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetVideoMode(args.Enable, args.Status, args.Position, args.Loop);
      }
    }

	}
}
