/*
 * Implements the caller and receiver sides of a Thrift RPC service over `TProtocol` objects. On
 * the `Client` side, each remote call is a `send_` method and, for most calls, a paired `recv_`
 * method. The `send_` method writes a Call message named after the method, stamped with `seqid_`,
 * serializes an args struct and flushes the transport. The `recv_` method reads the reply from
 * `iprot_`, rethrows any server-side `TApplicationException` and reads the result struct. Five
 * wrappers (`SetAnimationState`, `SetAvatarMouthSmoothing`, `SetDefaultIdleState`, `SetWindEffect`
 * and `SetStartupState`) only send and return once the flush completes. On the `Processor` side,
 * incoming message names are looked up in `processMap_`, and `Process` either runs the matching
 * handler or answers with an UnknownMethod exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ElroRia
{
  public partial class ElroRiaService {
    public partial class Client : Iface {

      /// <summary>
      /// Reads the reply to `IsUERunning`, so it must follow `send_IsUERunning` on the same
      /// connection. The header is read first so that an exception reply can be told apart from a
      /// normal result before any result fields are parsed.
      /// </summary>
      public bool recv_IsUERunning() {
        TMessage msg = iprot_.ReadMessageBegin();
        // `ReadMessageEnd` runs before the throw so the whole exception message is consumed. The
        // next reply read from `iprot_` then starts at a message boundary instead of in the middle
        // of this one.
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsUERunning_result result = new IsUERunning_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // A reply without the success field is not turned into `false`. It becomes a
        // `MissingResult` exception, so a caller never mistakes an absent value for a real answer.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "IsUERunning failed: unknown result");
      }

      /// <summary>
      /// Runs as a blocking round trip: the request is sent, then the reply is read. There is no
      /// return value, yet `recv_SetEnableHandTracker` still consumes the reply, and an exception
      /// sent by the server surfaces here as a thrown `TApplicationException`.
      /// </summary>
      public void SetEnableHandTracker(bool isEnable){
        send_SetEnableHandTracker(isEnable);
        recv_SetEnableHandTracker();
      }

      public void send_SetEnableHandTracker(bool isEnable)
      {
        // The name string in the header is what the receiving `Processor` uses as its
        // `processMap_` key, so it must match the registered name exactly, including case.
        oprot_.WriteMessageBegin(new TMessage("SetEnableHandTracker", TMessageType.Call, seqid_));
        SetEnableHandTracker_args args = new SetEnableHandTracker_args();
        args.IsEnable = isEnable;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // `Flush` pushes the buffered request onto the transport. Only after this can the server
        // see the call and a reply be read.
        oprot_.Transport.Flush();
      }

      public void recv_SetEnableHandTracker()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetEnableHandTracker_result result = new SetEnableHandTracker_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The result struct is read only to consume the reply's body. No value is returned from
        // it.
        return;
      }

      /// <summary>
      /// Returns the integer the server reports. A reply with no value throws `MissingResult`
      /// instead of returning 0.
      /// </summary>
      public int GetLastPsySegError() {
        send_GetLastPsySegError();
        return recv_GetLastPsySegError();
      }

      public void send_GetLastPsySegError()
      {
        oprot_.WriteMessageBegin(new TMessage("GetLastPsySegError", TMessageType.Call, seqid_));
        GetLastPsySegError_args args = new GetLastPsySegError_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public int recv_GetLastPsySegError() {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetLastPsySegError_result result = new GetLastPsySegError_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        // Because of this throw, a returned 0 always means the server actually sent 0.
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetLastPsySegError failed: unknown result");
      }

      /// <summary>
      /// Sends `errCode` unchanged and waits for an empty acknowledgement, so server-side errors
      /// reach the caller as exceptions.
      /// </summary>
      public void SetLastPsySegError(int errCode) {
        send_SetLastPsySegError(errCode);
        recv_SetLastPsySegError();
      }

      public void send_SetLastPsySegError(int errCode)
      {
        oprot_.WriteMessageBegin(new TMessage("SetLastPsySegError", TMessageType.Call, seqid_));
        SetLastPsySegError_args args = new SetLastPsySegError_args();
        args.ErrCode = errCode;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetLastPsySegError() {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetLastPsySegError_result result = new SetLastPsySegError_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Takes no arguments but still completes a full round trip, so the caller blocks until the
      /// server has answered.
      /// </summary>
      public void CancelEffectAnimation() {
        send_CancelEffectAnimation();
        recv_CancelEffectAnimation();
      }

      public void send_CancelEffectAnimation()
      {
        oprot_.WriteMessageBegin(new TMessage("CancelEffectAnimation", TMessageType.Call, seqid_));
        CancelEffectAnimation_args args = new CancelEffectAnimation_args();
        // An empty args struct is still written because the receiving side reads an args struct
        // for every call. The struct then holds only its stop marker.
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_CancelEffectAnimation() {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        CancelEffectAnimation_result result = new CancelEffectAnimation_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Only sends and never reads anything back. The call returns as soon as the request is
      /// flushed, and no server-side outcome or error is reported to the caller.
      /// </summary>
      public void SetAnimationState(byte[] animationState) {
        send_SetAnimationState(animationState);
      }

      public void send_SetAnimationState(byte[] animationState)
      {
        oprot_.WriteMessageBegin(new TMessage("SetAnimationState", TMessageType.Call, seqid_));
        SetAnimationState_args args = new SetAnimationState_args();
        // The byte array is written as a Thrift binary field. Its content is not inspected or
        // checked here.
        args.AnimationState = animationState;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Send-only like `SetAnimationState`: the double is written and the method returns without
      /// waiting for the server.
      /// </summary>
      public void SetAvatarMouthSmoothing(double mouthSmoothing) {
        send_SetAvatarMouthSmoothing(mouthSmoothing);
      }

      public void send_SetAvatarMouthSmoothing(double mouthSmoothing)
      {
        oprot_.WriteMessageBegin(new TMessage("SetAvatarMouthSmoothing", TMessageType.Call, seqid_));
        SetAvatarMouthSmoothing_args args = new SetAvatarMouthSmoothing_args();
        args.MouthSmoothing = mouthSmoothing;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// A blocking round trip with an empty acknowledgement. Failures on the server come back as a
      /// thrown `TApplicationException` from `recv_SetEnableMultiplePerson`.
      /// </summary>
      public void SetEnableMultiplePerson(bool isEnable) {
        send_SetEnableMultiplePerson(isEnable);
        recv_SetEnableMultiplePerson();
      }

      public void send_SetEnableMultiplePerson(bool isEnable)
      {
        oprot_.WriteMessageBegin(new TMessage("SetEnableMultiplePerson", TMessageType.Call, seqid_));
        SetEnableMultiplePerson_args args = new SetEnableMultiplePerson_args();
        args.IsEnable = isEnable;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetEnableMultiplePerson() {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetEnableMultiplePerson_result result = new SetEnableMultiplePerson_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Send-only: the idle-state bytes are written and flushed, and nothing is read from
      /// `iprot_`.
      /// </summary>
      public void SetDefaultIdleState(byte[] idleState) {
        send_SetDefaultIdleState(idleState);
      }

      public void send_SetDefaultIdleState(byte[] idleState)
      {
        oprot_.WriteMessageBegin(new TMessage("SetDefaultIdleState", TMessageType.Call, seqid_));
        SetDefaultIdleState_args args = new SetDefaultIdleState_args();
        args.IdleState = idleState;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Send-only with four arguments. The caller gets no confirmation that the server applied
      /// them.
      /// </summary>
      public void SetWindEffect(bool isEnable, ElroRia.WindDirection direction, ElroRia.WindFrequency frequency, double speed) {
        send_SetWindEffect(isEnable, direction, frequency, speed);
      }

      public void send_SetWindEffect(bool isEnable, ElroRia.WindDirection direction, ElroRia.WindFrequency frequency, double speed)
      {
        oprot_.WriteMessageBegin(new TMessage("SetWindEffect", TMessageType.Call, seqid_));
        SetWindEffect_args args = new SetWindEffect_args();
        args.IsEnable = isEnable;
        // The two enum values are written as Thrift enums, that is, as their 32-bit integer
        // values, so both sides must agree on the numbering.
        args.Direction = direction;
        args.Frequency = frequency;
        args.Speed = speed;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// A blocking round trip. `recv_SetEnableEyeTracking` must run before another call's reply is
      /// read, or replies would be read out of order.
      /// </summary>
      public void SetEnableEyeTracking(bool isEnable) {
        send_SetEnableEyeTracking(isEnable);
        recv_SetEnableEyeTracking();
      }

      public void send_SetEnableEyeTracking(bool isEnable)
      {
        oprot_.WriteMessageBegin(new TMessage("SetEnableEyeTracking", TMessageType.Call, seqid_));
        SetEnableEyeTracking_args args = new SetEnableEyeTracking_args();
        args.IsEnable = isEnable;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetEnableEyeTracking() {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetEnableEyeTracking_result result = new SetEnableEyeTracking_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Send-only. The `animationState` parameter fills the `AnimationState` field of
      /// `SetStartupState_args`, which goes out under the message name `SetStartupState`.
      /// </summary>
      public void SetStartupState(byte[] animationState) {
        send_SetStartupState(animationState);
      }

      public void send_SetStartupState(byte[] animationState)
      {
        oprot_.WriteMessageBegin(new TMessage("SetStartupState", TMessageType.Call, seqid_));
        SetStartupState_args args = new SetStartupState_args();
        args.AnimationState = animationState;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// A blocking round trip carrying one flag. The empty reply is consumed by `recv_SetLogout`.
      /// </summary>
      public void SetLogout(bool isLogout) {
        send_SetLogout(isLogout);
        recv_SetLogout();
      }

      public void send_SetLogout(bool isLogout)
      {
        oprot_.WriteMessageBegin(new TMessage("SetLogout", TMessageType.Call, seqid_));
        SetLogout_args args = new SetLogout_args();
        args.IsLogout = isLogout;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetLogout() {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetLogout_result result = new SetLogout_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Returns the boolean the server sends back. If the reply holds no value,
      /// `recv_SetEnableAvatarCreator` throws `MissingResult`.
      /// </summary>
      public bool SetEnableAvatarCreator(bool isEnable) {
        send_SetEnableAvatarCreator(isEnable);
        return recv_SetEnableAvatarCreator();
      }

      public void send_SetEnableAvatarCreator(bool isEnable)
      {
        oprot_.WriteMessageBegin(new TMessage("SetEnableAvatarCreator", TMessageType.Call, seqid_));
        SetEnableAvatarCreator_args args = new SetEnableAvatarCreator_args();
        args.IsEnable = isEnable;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetEnableAvatarCreator() {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetEnableAvatarCreator_result result = new SetEnableAvatarCreator_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetEnableAvatarCreator failed: unknown result");
      }

      /// <summary>
      /// Sends the image reference, watermark location and scale, then returns the server's boolean
      /// answer, or throws `MissingResult` if none came back.
      /// </summary>
      public bool SetRealIdImage(byte[] url, ElroRia.WatermarkLocation loc, double scale) {
        send_SetRealIdImage(url, loc, scale);
        return recv_SetRealIdImage();
      }

      public void send_SetRealIdImage(byte[] url, ElroRia.WatermarkLocation loc, double scale)
      {
        oprot_.WriteMessageBegin(new TMessage("SetRealIdImage", TMessageType.Call, seqid_));
        SetRealIdImage_args args = new SetRealIdImage_args();
        // `url` is typed as a byte array, not a string, so it is written as raw binary without any
        // text encoding here.
        args.Url = url;
        args.Loc = loc;
        args.Scale = scale;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_SetRealIdImage() {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetRealIdImage_result result = new SetRealIdImage_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetRealIdImage failed: unknown result");
      }

      /// <summary>
      /// A blocking round trip with one flag. As with the other acknowledgement-only calls, the
      /// reply carries nothing to return.
      /// </summary>
      public void SetAvatarLockState(bool isLocked) {
        send_SetAvatarLockState(isLocked);
        recv_SetAvatarLockState();
      }

      public void send_SetAvatarLockState(bool isLocked)
      {
        oprot_.WriteMessageBegin(new TMessage("SetAvatarLockState", TMessageType.Call, seqid_));
        SetAvatarLockState_args args = new SetAvatarLockState_args();
        args.IsLocked = isLocked;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetAvatarLockState() {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetAvatarLockState_result result = new SetAvatarLockState_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

    }
    public partial class Processor : TProcessor {
      /// <summary>
      /// Builds the name-to-handler table once, at construction. Each key must match, character for
      /// character, the name a client writes into its `TMessage`. Assigning the same key twice
      /// would keep only the later handler.
      /// </summary>
      public Processor(Iface iface)
      {
        // `iface_` is the implementation that every handler calls into to do the actual work.
        iface_ = iface;
        processMap_["SetBackgroundImage"] = SetBackgroundImage_Process;
        processMap_["SetWatermarkImage"] = SetWatermarkImage_Process;
        // This key is lower-case, unlike most entries. Lookup is case-sensitive, so a message
        // named "ShouldDisconnect" would not reach this handler.
        processMap_["shouldDisconnect"] = shouldDisconnect_Process;
        processMap_["SetFilter"] = SetFilter_Process;
        processMap_["ClearAllEffects"] = ClearAllEffects_Process;
        processMap_["GetShowUe"] = GetShowUe_Process;
        processMap_["GetShowBackground"] = GetShowBackground_Process;
        processMap_["SetAutoGE"] = SetAutoGE_Process;
        processMap_["DisableChair"] = DisableChair_Process;
        processMap_["GetHardwareAutoGESupported"] = GetHardwareAutoGESupported_Process;
        processMap_["GetTierFeatures"] = GetTierFeatures_Process;
        processMap_["SetTierFeatures"] = SetTierFeatures_Process;
        processMap_["SetShowUe"] = SetShowUe_Process;
        processMap_["SetShowBackground"] = SetShowBackground_Process;
        processMap_["SetMaxExposure"] = SetMaxExposure_Process;
        processMap_["SetCropBackground"] = SetCropBackground_Process;
        processMap_["SetRunAnimation"] = SetRunAnimation_Process;
        processMap_["SetShowColorBox"] = SetShowColorBox_Process;
        processMap_["SetTwitchBotActive"] = SetTwitchBotActive_Process;
        processMap_["SetChatBotActive"] = SetChatBotActive_Process;
        processMap_["IsCameraConnected"] = IsCameraConnected_Process;
        processMap_["IsCameraOpened"] = IsCameraOpened_Process;
        processMap_["GetProcessUsingCamera"] = GetProcessUsingCamera_Process;
        processMap_["IsObsAppConnected"] = IsObsAppConnected_Process;
        processMap_["IsShowNoSupportTransparentWarning"] = IsShowNoSupportTransparentWarning_Process;
        processMap_["SetCamera"] = SetCamera_Process;
        processMap_["SetPresenterMode"] = SetPresenterMode_Process;
        processMap_["SetAnimationConfigFileName"] = SetAnimationConfigFileName_Process;
        processMap_["SetAnimationUpdateFileName"] = SetAnimationUpdateFileName_Process;
        processMap_["GetCamera"] = GetCamera_Process;
        processMap_["GetCallingExe"] = GetCallingExe_Process;
        processMap_["GetUeFeedbackFlags"] = GetUeFeedbackFlags_Process;
        processMap_["SetFps"] = SetFps_Process;
        processMap_["GetAvailableCameras"] = GetAvailableCameras_Process;
        processMap_["EnumerateCameras"] = EnumerateCameras_Process;
        processMap_["EnumerateCamerasAS"] = EnumerateCamerasAS_Process;
        processMap_["AddEffectName"] = AddEffectName_Process;
        processMap_["RemoveEffectName"] = RemoveEffectName_Process;
        processMap_["FinishAddEffect"] = FinishAddEffect_Process;
        processMap_["SetChannelOauth"] = SetChannelOauth_Process;
        processMap_["SetEffectTimer"] = SetEffectTimer_Process;
        processMap_["GetImgStatus"] = GetImgStatus_Process;
        processMap_["SetBlurLevel"] = SetBlurLevel_Process;
        processMap_["SetFlipBackground"] = SetFlipBackground_Process;
        processMap_["SetRotateAngle"] = SetRotateAngle_Process;
        processMap_["SetBlurAlphaParameters"] = SetBlurAlphaParameters_Process;
        processMap_["SetPsySegQuality"] = SetPsySegQuality_Process;
        processMap_["SetOverrideResolution"] = SetOverrideResolution_Process;
        processMap_["SetPsySegFrameSkip"] = SetPsySegFrameSkip_Process;
        processMap_["SetEnablePsySegFrameSkip"] = SetEnablePsySegFrameSkip_Process;
        processMap_["SetBackgroundVideo"] = SetBackgroundVideo_Process;
        processMap_["SetVideoMode"] = SetVideoMode_Process;
        processMap_["GetVideoStatus"] = GetVideoStatus_Process;
        processMap_["GetVideoPosition"] = GetVideoPosition_Process;
        processMap_["GetVideoDuration"] = GetVideoDuration_Process;
        processMap_["IsVideoEoS"] = IsVideoEoS_Process;
        processMap_["IsVideoError"] = IsVideoError_Process;
        processMap_["GetPreviewPanelOnly"] = GetPreviewPanelOnly_Process;
        processMap_["SetEnableRestoreVideobackground"] = SetEnableRestoreVideobackground_Process;
        processMap_["GetEnableRestoreVideobackground"] = GetEnableRestoreVideobackground_Process;
        processMap_["SetRestoreVideoLoop"] = SetRestoreVideoLoop_Process;
        processMap_["GetRestoreVideoLoop"] = GetRestoreVideoLoop_Process;
        processMap_["SetRestoreVideoPosition"] = SetRestoreVideoPosition_Process;
        processMap_["GetRestoreVideoPosition"] = GetRestoreVideoPosition_Process;
        processMap_["SetRestoreVideoUri"] = SetRestoreVideoUri_Process;
        processMap_["GetRestoreVideoUri"] = GetRestoreVideoUri_Process;
        processMap_["SetRestoreVideoLimited"] = SetRestoreVideoLimited_Process;
        processMap_["GetRestoreVideoLimited"] = GetRestoreVideoLimited_Process;
        processMap_["GetIsNeedRestoreVideoFromConfig"] = GetIsNeedRestoreVideoFromConfig_Process;
        processMap_["SetVideoBackgroundTimer"] = SetVideoBackgroundTimer_Process;
        processMap_["SetReplaceInitBg"] = SetReplaceInitBg_Process;
        processMap_["GetReplaceInitBg"] = GetReplaceInitBg_Process;
        processMap_["SetSplashScreenPath"] = SetSplashScreenPath_Process;
        processMap_["SetShowAvatar"] = SetShowAvatar_Process;
        processMap_["SetAvatarModel"] = SetAvatarModel_Process;
        processMap_["SetAvatarCameraPosition"] = SetAvatarCameraPosition_Process;
        processMap_["SetLipSyncMicrophoneIndex"] = SetLipSyncMicrophoneIndex_Process;
        processMap_["SetBlendShapeIndex"] = SetBlendShapeIndex_Process;
        processMap_["GetAvailableLipSyncMicrophones"] = GetAvailableLipSyncMicrophones_Process;
        processMap_["GetHasVideoClient"] = GetHasVideoClient_Process;
        processMap_["SetAvatarCalibrateTrigger"] = SetAvatarCalibrateTrigger_Process;
        processMap_["SetSendAvatarDataToEditor"] = SetSendAvatarDataToEditor_Process;
        processMap_["SetAvatarServiceBatchMode"] = SetAvatarServiceBatchMode_Process;
        processMap_["SetAvatarSharedLandmarks"] = SetAvatarSharedLandmarks_Process;
        processMap_["SetForwardVideoToBackground"] = SetForwardVideoToBackground_Process;
        processMap_["SetAggressive"] = SetAggressive_Process;
        processMap_["CaptureSnapshot"] = CaptureSnapshot_Process;
        processMap_["GetNeedPromptClosing3rdApp"] = GetNeedPromptClosing3rdApp_Process;
        processMap_["GetLastVideoIsStop"] = GetLastVideoIsStop_Process;
        processMap_["SetPreviewingSnapshot"] = SetPreviewingSnapshot_Process;
        processMap_["SetEnableTypingPreset"] = SetEnableTypingPreset_Process;
        processMap_["SetTurnOffPanelAfterEndSession"] = SetTurnOffPanelAfterEndSession_Process;
        processMap_["IsUERunning"] = IsUERunning_Process;
        processMap_["SetEnableHandTracker"] = SetEnableHandTracker_Process;
        processMap_["GetLastPsySegError"] = GetLastPsySegError_Process;
        processMap_["SetLastPsySegError"] = SetLastPsySegError_Process;
        processMap_["CancelEffectAnimation"] = CancelEffectAnimation_Process;
        processMap_["SetAnimationState"] = SetAnimationState_Process;
        processMap_["SetAvatarMouthSmoothing"] = SetAvatarMouthSmoothing_Process;
        processMap_["SetEnableMultiplePerson"] = SetEnableMultiplePerson_Process;
        processMap_["SetDefaultIdleState"] = SetDefaultIdleState_Process;
        processMap_["SetWindEffect"] = SetWindEffect_Process;
        processMap_["SetEnableEyeTracking"] = SetEnableEyeTracking_Process;
        processMap_["SetStartupState"] = SetStartupState_Process;
        processMap_["SetLogout"] = SetLogout_Process;
        processMap_["SetEnableAvatarCreator"] = SetEnableAvatarCreator_Process;
        processMap_["SetRealIdImage"] = SetRealIdImage_Process;
        processMap_["SetAvatarLockState"] = SetAvatarLockState_Process;
        processMap_["SetCustomAvatarPath"] = SetCustomAvatarPath_Process;
        processMap_["SetAvatarMode"] = SetAvatarMode_Process;
      }

      /// <summary>
      /// `seqid` is the caller's sequence id, which the handler echoes in its reply. `iprot` is
      /// positioned just after the message header, with the args struct still unread.
      /// </summary>
      protected delegate void ProcessFunction(int seqid, TProtocol iprot, TProtocol oprot);
      private Iface iface_;
      /// <summary>
      /// Uses the default string comparer, so method-name lookup is ordinal and case-sensitive.
      /// </summary>
      protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

      /// <summary>
      /// Handles exactly one incoming message per call. It returns false only when an `IOException`
      /// is thrown while reading or writing. It returns true after a handled call or an
      /// unknown-method reply, and any other exception propagates to the caller.
      /// </summary>
      public bool Process(TProtocol iprot, TProtocol oprot)
      {
        try
        {
          TMessage msg = iprot.ReadMessageBegin();
          ProcessFunction fn;
          // `TryGetValue` leaves `fn` null when the name is not registered, which the next check
          // relies on.
          processMap_.TryGetValue(msg.Name, out fn);
          if (fn == null) {
            // The unread args struct is skipped and the message closed, so the input stays aligned
            // for the next message even though it was not understood.
            TProtocolUtil.Skip(iprot, TType.Struct);
            iprot.ReadMessageEnd();
            TApplicationException x = new TApplicationException (TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '"+msg.Name+"'");
            // The exception reply reuses the incoming name and `SeqID`, so the client can match it
            // to its request. The client's `recv_` method then rethrows it, as the `Client` code
            // above does.
            oprot.WriteMessageBegin(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID));
            x.Write(oprot);
            oprot.WriteMessageEnd();
            oprot.Transport.Flush();
            return true;
          }
          // From here the handler owns the rest of the exchange: reading args, ending the input
          // message, calling `iface_` and writing the reply.
          fn(msg.SeqID, iprot, oprot);
        }
        catch (IOException)
        {
          // Returning false lets the caller tell a transport failure apart from a message that was
          // handled or rejected.
          return false;
        }
        return true;
      }

      /// <summary>
      /// Reads the args, calls the implementation and writes a Reply. If `SetBackgroundImage` on
      /// `iface_` throws, no reply is written and the exception leaves through `Process`. Only
      /// `IOException` is caught there, and it yields false.
      /// </summary>
      public void SetBackgroundImage_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetBackgroundImage_args args = new SetBackgroundImage_args();
        args.Read(iprot);
        // The input message is closed before the implementation runs, so the protocol is already
        // at the next message boundary while the work is done.
        iprot.ReadMessageEnd();
        SetBackgroundImage_result result = new SetBackgroundImage_result();
        // The implementation's return value goes into the result struct, which the client's
        // `recv_` method later reads as its success value.
        result.Success = iface_.SetBackgroundImage(args.Url);
        // The reply is typed Reply and carries the request's `seqid`, which is how the caller
        // pairs it with its call.
        oprot.WriteMessageBegin(new TMessage("SetBackgroundImage", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

    }

  }
}
