/*
 * Implements the client side of a Thrift remote interface for camera, effect, blur, segmentation,
 * video-background and avatar settings. Each blocking operation has three parts. A public wrapper
 * calls the send_ method, which writes a named Call message with its args struct to oprot_ and
 * flushes. It then calls the recv_ method, which reads the reply from iprot_. A recv_ method turns
 * an Exception message into a thrown TApplicationException, and for value-returning calls it
 * throws MissingResult when the reply has no success field. Five operations (EnumerateCamerasAS,
 * SetFlipBackground, SetRotateAngle, SetVideoMode, SetAvatarMode) only send and never read a
 * reply, and every method shares the iprot_, oprot_ and seqid_ members of the enclosing partial
 * class.
 */
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ElroRia
{
  public partial class ElroRiaService {
    public partial class Client : Iface {

      /// <summary>
      /// Reads the reply to a GetAvailableCameras request from iprot_ and returns the camera list.
      /// The request must already have been written and flushed, otherwise there is no reply on the
      /// stream for this method to read.
      /// </summary>
      public List<string> recv_GetAvailableCameras()
      {
        // Only the message type is checked. The name and sequence id in msg are not compared with
        // the request, so whatever message comes next on iprot_ is treated as this call's reply.
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        // An Exception message means the server could not handle the call at the protocol level,
        // for example an unknown method name. In that case it sent a TApplicationException instead
        // of a result struct.
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          // TApplicationException.Read parses the exception's message text and type directly from
          // the input protocol.
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          // The message end is consumed before throwing, so the stream is left at the start of the
          // next message and later calls on this client stay aligned.
          iprot_.ReadMessageEnd();
          throw x;
        }
        // Read fills the result struct from the wire, and its __isset flags record which fields
        // were actually present in the reply.
        GetAvailableCameras_result result = new GetAvailableCameras_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // Presence is tested, not content. An empty list sent by the server is returned as an
        // empty list and does not throw.
        if (result.__isset.success) {
          return result.Success;
        }
        // Reached when a normal reply arrived without a success field. The caller then gets a
        // MissingResult exception instead of a null or default list.
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetAvailableCameras failed: unknown result");
      }

      /// <summary>
      /// Synchronous round trip. It writes the request, then blocks in recv_EnumerateCameras until
      /// the reply is read, and either returns the list or throws TApplicationException.
      /// </summary>
      public List<string> EnumerateCameras(string cameraName, int change)
      {
        send_EnumerateCameras(cameraName, change);
        // The receive step must follow the send directly. Both halves use the shared protocol
        // streams, and the reply consumed is simply the next message on iprot_.
        return recv_EnumerateCameras();
      }

      /// <summary>
      /// Packs cameraName and change into an EnumerateCameras_args struct and sends it under the
      /// method name EnumerateCameras. That string is what the server dispatches on, so it must
      /// match the server's method name exactly.
      /// </summary>
      public void send_EnumerateCameras(string cameraName, int change)
      {
        // The message is tagged as a Call and stamped with the current seqid_, which these methods
        // read but never change.
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("EnumerateCameras", Thrift.Protocol.TMessageType.Call, seqid_));
        EnumerateCameras_args args = new EnumerateCameras_args();
        args.CameraName = cameraName;
        args.Change = change;
        // No validation happens on this side. Any int for change, including zero or a negative
        // value, and any cameraName, including null or empty, is handed to args.Write as given.
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flush pushes buffered bytes onto the transport. With a buffered transport, skipping it
        // could leave the request unsent while the following recv_ waits for a reply.
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Uses the same three-step handling as recv_GetAvailableCameras: the Exception check, then
      /// reading the result struct, then the presence check on success.
      /// </summary>
      public List<string> recv_EnumerateCameras()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        EnumerateCameras_result result = new EnumerateCameras_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "EnumerateCameras failed: unknown result");
      }

      /// <summary>
      /// Sends the same two arguments as EnumerateCameras but reads no reply. It returns once the
      /// request is flushed, so neither the list nor any server-side failure reaches the caller.
      /// </summary>
      public void EnumerateCamerasAS(string cameraName, int change)
      {
        send_EnumerateCamerasAS(cameraName, change);
      }

      /// <summary>
      /// Mirrors send_EnumerateCameras except for the method name and args type, which select a
      /// different handler on the server.
      /// </summary>
      public void send_EnumerateCamerasAS(string cameraName, int change)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("EnumerateCamerasAS", Thrift.Protocol.TMessageType.Call, seqid_));
        EnumerateCamerasAS_args args = new EnumerateCamerasAS_args();
        args.CameraName = cameraName;
        args.Change = change;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Blocking call with no return value. It completes only after the reply message has been
      /// consumed, which keeps the input stream in step for the next call.
      /// </summary>
      public void AddEffectName(string effectName, ElroRia.EffectInfo info)
      {
        send_AddEffectName(effectName, info);
        recv_AddEffectName();
      }

      public void send_AddEffectName(string effectName, ElroRia.EffectInfo info)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("AddEffectName", Thrift.Protocol.TMessageType.Call, seqid_));
        AddEffectName_args args = new AddEffectName_args();
        args.EffectName = effectName;
        // The EffectInfo object is attached to the args struct and serialised by args.Write, so
        // the request carries whatever field values the caller set before this call.
        args.Info = info;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Void reply handling. After the Exception check, the result struct is read only to consume
      /// the reply, and none of its fields is inspected.
      /// </summary>
      public void recv_AddEffectName()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AddEffectName_result result = new AddEffectName_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // Returning here means a normal reply message was read completely, from its begin marker
        // through its end marker.
        return;
      }

      /// <summary>
      /// Removes an effect by name. Like AddEffectName it returns nothing, but it still waits for
      /// the reply, so a server-side TApplicationException surfaces here as an exception.
      /// </summary>
      public void RemoveEffectName(string effectName)
      {
        send_RemoveEffectName(effectName);
        recv_RemoveEffectName();
      }

      public void send_RemoveEffectName(string effectName)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("RemoveEffectName", Thrift.Protocol.TMessageType.Call, seqid_));
        RemoveEffectName_args args = new RemoveEffectName_args();
        args.EffectName = effectName;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_RemoveEffectName()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        RemoveEffectName_result result = new RemoveEffectName_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Blocking, parameterless round trip. It returns after the reply is read or throws when the
      /// server answers with an Exception message.
      /// </summary>
      public void FinishAddEffect()
      {
        send_FinishAddEffect();
        recv_FinishAddEffect();
      }

      public void send_FinishAddEffect()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("FinishAddEffect", Thrift.Protocol.TMessageType.Call, seqid_));
        // The args struct has no values set, but it is still written, so every request body
        // carries an args struct, even an empty one.
        FinishAddEffect_args args = new FinishAddEffect_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_FinishAddEffect()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        FinishAddEffect_result result = new FinishAddEffect_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Sends a channel name and an oauth string, then waits for the acknowledgement. Neither
      /// string is checked for null or emptiness before it is placed in the args struct.
      /// </summary>
      public void SetChannelOauth(string channel, string oauth)
      {
        send_SetChannelOauth(channel, oauth);
        recv_SetChannelOauth();
      }

      public void send_SetChannelOauth(string channel, string oauth)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetChannelOauth", Thrift.Protocol.TMessageType.Call, seqid_));
        SetChannelOauth_args args = new SetChannelOauth_args();
        // Both strings go out in one message, so the server receives the channel and its oauth
        // value together in a single call.
        args.Channel = channel;
        args.Oauth = oauth;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetChannelOauth()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetChannelOauth_result result = new SetChannelOauth_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Blocking setter for an integer timer. The value is sent as given with no range check, so
      /// zero or negative values are left to the server to interpret.
      /// </summary>
      public void SetEffectTimer(int timer)
      {
        send_SetEffectTimer(timer);
        recv_SetEffectTimer();
      }

      public void send_SetEffectTimer(int timer)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetEffectTimer", Thrift.Protocol.TMessageType.Call, seqid_));
        SetEffectTimer_args args = new SetEffectTimer_args();
        args.Timer = timer;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetEffectTimer()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetEffectTimer_result result = new SetEffectTimer_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Returns the server's boolean for configFileName. Unlike the void calls, it fails with
      /// MissingResult if the reply has no success field.
      /// </summary>
      public bool GetImgStatus(string configFileName)
      {
        send_GetImgStatus(configFileName);
        return recv_GetImgStatus();
      }

      public void send_GetImgStatus(string configFileName)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetImgStatus", Thrift.Protocol.TMessageType.Call, seqid_));
        GetImgStatus_args args = new GetImgStatus_args();
        args.ConfigFileName = configFileName;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads a bool reply using the same Exception check and presence test as the list-returning
      /// receivers.
      /// </summary>
      public bool recv_GetImgStatus()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetImgStatus_result result = new GetImgStatus_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // A bool field defaults to false, so only the __isset flag tells "server said false" apart
        // from "no value sent". For example, a reply with success present and false returns false,
        // while a reply lacking the field throws.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetImgStatus failed: unknown result");
      }

      /// <summary>
      /// Blocking setter for the blur level. The int is forwarded unchecked, and the method returns
      /// only after the server's reply is consumed.
      /// </summary>
      public void SetBlurLevel(int blurLevel)
      {
        send_SetBlurLevel(blurLevel);
        recv_SetBlurLevel();
      }

      public void send_SetBlurLevel(int blurLevel)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetBlurLevel", Thrift.Protocol.TMessageType.Call, seqid_));
        SetBlurLevel_args args = new SetBlurLevel_args();
        args.BlurLevel = blurLevel;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetBlurLevel()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetBlurLevel_result result = new SetBlurLevel_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Only the request is written and flushed. The method returns without learning whether the
      /// server applied the value or failed.
      /// </summary>
      public void SetFlipBackground(bool flipBackground)
      {
        send_SetFlipBackground(flipBackground);
      }

      /// <summary>
      /// Writes the single bool into the args struct and flushes it immediately. No matching
      /// receive step exists in this client for this operation.
      /// </summary>
      public void send_SetFlipBackground(bool flipBackground)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetFlipBackground", Thrift.Protocol.TMessageType.Call, seqid_));
        SetFlipBackground_args args = new SetFlipBackground_args();
        args.FlipBackground = flipBackground;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Sends the angle without waiting for a reply. The parameter is copied into args.RotateAgle
      /// and written as given, with no range applied.
      /// </summary>
      public void SetRotateAngle(int rotateAgle)
      {
        send_SetRotateAngle(rotateAgle);
      }

      public void send_SetRotateAngle(int rotateAgle)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetRotateAngle", Thrift.Protocol.TMessageType.Call, seqid_));
        SetRotateAngle_args args = new SetRotateAngle_args();
        args.RotateAgle = rotateAgle;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Both integers travel in one SetBlurAlphaParameters message, so the server gets them
      /// together in a single call rather than as two separate updates.
      /// </summary>
      public void SetBlurAlphaParameters(int blurErode, int blurSize)
      {
        send_SetBlurAlphaParameters(blurErode, blurSize);
        recv_SetBlurAlphaParameters();
      }

      public void send_SetBlurAlphaParameters(int blurErode, int blurSize)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetBlurAlphaParameters", Thrift.Protocol.TMessageType.Call, seqid_));
        SetBlurAlphaParameters_args args = new SetBlurAlphaParameters_args();
        args.BlurErode = blurErode;
        args.BlurSize = blurSize;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetBlurAlphaParameters()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetBlurAlphaParameters_result result = new SetBlurAlphaParameters_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Blocking setter for PsySegQuality. The quality int is neither clamped nor validated on
      /// this side.
      /// </summary>
      public void SetPsySegQuality(int quality)
      {
        send_SetPsySegQuality(quality);
        recv_SetPsySegQuality();
      }

      public void send_SetPsySegQuality(int quality)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetPsySegQuality", Thrift.Protocol.TMessageType.Call, seqid_));
        SetPsySegQuality_args args = new SetPsySegQuality_args();
        args.Quality = quality;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetPsySegQuality()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetPsySegQuality_result result = new SetPsySegQuality_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Blocking setter. The resolution int is sent exactly as passed, including zero or negative
      /// values.
      /// </summary>
      public void SetOverrideResolution(int resolution)
      {
        send_SetOverrideResolution(resolution);
        recv_SetOverrideResolution();
      }

      public void send_SetOverrideResolution(int resolution)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetOverrideResolution", Thrift.Protocol.TMessageType.Call, seqid_));
        SetOverrideResolution_args args = new SetOverrideResolution_args();
        args.Resolution = resolution;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetOverrideResolution()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetOverrideResolution_result result = new SetOverrideResolution_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Sends only the frame count and waits for the reply. The enable state is not part of this
      /// request.
      /// </summary>
      public void SetPsySegFrameSkip(int frameToSkip)
      {
        send_SetPsySegFrameSkip(frameToSkip);
        recv_SetPsySegFrameSkip();
      }

      public void send_SetPsySegFrameSkip(int frameToSkip)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetPsySegFrameSkip", Thrift.Protocol.TMessageType.Call, seqid_));
        SetPsySegFrameSkip_args args = new SetPsySegFrameSkip_args();
        args.FrameToSkip = frameToSkip;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetPsySegFrameSkip()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetPsySegFrameSkip_result result = new SetPsySegFrameSkip_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Carries the enable flag and the skip count in one message, so switching the feature and
      /// setting the count happen in a single round trip instead of two.
      /// </summary>
      public void SetEnablePsySegFrameSkip(bool enable, int frameToSkip)
      {
        send_SetEnablePsySegFrameSkip(enable, frameToSkip);
        recv_SetEnablePsySegFrameSkip();
      }

      public void send_SetEnablePsySegFrameSkip(bool enable, int frameToSkip)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetEnablePsySegFrameSkip", Thrift.Protocol.TMessageType.Call, seqid_));
        SetEnablePsySegFrameSkip_args args = new SetEnablePsySegFrameSkip_args();
        args.Enable = enable;
        args.FrameToSkip = frameToSkip;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetEnablePsySegFrameSkip()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetEnablePsySegFrameSkip_result result = new SetEnablePsySegFrameSkip_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Sends url as raw bytes in a binary field, so the caller chooses the text encoding. It
      /// returns the server's bool, or throws MissingResult if the reply lacks a success field.
      /// </summary>
      public bool SetBackgroundVideo(byte[] url)
      {
        send_SetBackgroundVideo(url);
        return recv_SetBackgroundVideo();
      }

      public void send_SetBackgroundVideo(byte[] url)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetBackgroundVideo", Thrift.Protocol.TMessageType.Call, seqid_));
        SetBackgroundVideo_args args = new SetBackgroundVideo_args();
        // The array is serialised by args.Write and flushed before this method returns. Changing
        // the array afterwards cannot alter what was already sent.
        args.Url = url;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// As with the other bool receivers, a present false is returned as false, and only a missing
      /// success field throws.
      /// </summary>
      public bool recv_SetBackgroundVideo()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetBackgroundVideo_result result = new SetBackgroundVideo_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "SetBackgroundVideo failed: unknown result");
      }

      /// <summary>
      /// Sends four playback settings in one message and returns without a reply, so server-side
      /// errors are not reported to the caller here.
      /// </summary>
      public void SetVideoMode(bool enable, ElroRia.VideoStatus status, double position, bool loop)
      {
        send_SetVideoMode(enable, status, position, loop);
      }

      public void send_SetVideoMode(bool enable, ElroRia.VideoStatus status, double position, bool loop)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetVideoMode", Thrift.Protocol.TMessageType.Call, seqid_));
        SetVideoMode_args args = new SetVideoMode_args();
        args.Enable = enable;
        args.Status = status;
        // The position double is sent unchanged. It is not compared with GetVideoDuration or
        // checked for being negative on this side.
        args.Position = position;
        args.Loop = loop;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Blocking query for the server's current video status, returned as an ElroRia.VideoStatus
      /// value.
      /// </summary>
      public ElroRia.VideoStatus GetVideoStatus()
      {
        send_GetVideoStatus();
        return recv_GetVideoStatus();
      }

      public void send_GetVideoStatus()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetVideoStatus", Thrift.Protocol.TMessageType.Call, seqid_));
        GetVideoStatus_args args = new GetVideoStatus_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the enum value read from the reply when it is present. A missing success field
      /// raises MissingResult instead of returning the enum's default value.
      /// </summary>
      public ElroRia.VideoStatus recv_GetVideoStatus()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetVideoStatus_result result = new GetVideoStatus_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetVideoStatus failed: unknown result");
      }

      /// <summary>
      /// Blocking getter. The double is returned exactly as read from the reply, and MissingResult
      /// is thrown if the field is absent.
      /// </summary>
      public double GetVideoPosition()
      {
        send_GetVideoPosition();
        return recv_GetVideoPosition();
      }

      public void send_GetVideoPosition()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetVideoPosition", Thrift.Protocol.TMessageType.Call, seqid_));
        GetVideoPosition_args args = new GetVideoPosition_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public double recv_GetVideoPosition()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetVideoPosition_result result = new GetVideoPosition_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetVideoPosition failed: unknown result");
      }

      /// <summary>
      /// Same shape as GetVideoPosition: a parameterless request followed by a double reply that
      /// must carry a success field.
      /// </summary>
      public double GetVideoDuration()
      {
        send_GetVideoDuration();
        return recv_GetVideoDuration();
      }

      public void send_GetVideoDuration()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetVideoDuration", Thrift.Protocol.TMessageType.Call, seqid_));
        GetVideoDuration_args args = new GetVideoDuration_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public double recv_GetVideoDuration()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetVideoDuration_result result = new GetVideoDuration_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetVideoDuration failed: unknown result");
      }

      /// <summary>
      /// Blocking bool query with no arguments. The empty args struct is still written before the
      /// flush.
      /// </summary>
      public bool IsVideoEoS()
      {
        send_IsVideoEoS();
        return recv_IsVideoEoS();
      }

      public void send_IsVideoEoS()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("IsVideoEoS", Thrift.Protocol.TMessageType.Call, seqid_));
        IsVideoEoS_args args = new IsVideoEoS_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_IsVideoEoS()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsVideoEoS_result result = new IsVideoEoS_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "IsVideoEoS failed: unknown result");
      }

      /// <summary>
      /// Blocking bool query. A server Exception message becomes a thrown TApplicationException
      /// rather than a false result.
      /// </summary>
      public bool IsVideoError()
      {
        send_IsVideoError();
        return recv_IsVideoError();
      }

      public void send_IsVideoError()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("IsVideoError", Thrift.Protocol.TMessageType.Call, seqid_));
        IsVideoError_args args = new IsVideoError_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_IsVideoError()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsVideoError_result result = new IsVideoError_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "IsVideoError failed: unknown result");
      }

      /// <summary>
      /// Parameterless bool getter. The result follows the same presence rule as the other
      /// value-returning calls in this client.
      /// </summary>
      public bool GetPreviewPanelOnly()
      {
        send_GetPreviewPanelOnly();
        return recv_GetPreviewPanelOnly();
      }

      public void send_GetPreviewPanelOnly()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetPreviewPanelOnly", Thrift.Protocol.TMessageType.Call, seqid_));
        GetPreviewPanelOnly_args args = new GetPreviewPanelOnly_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_GetPreviewPanelOnly()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetPreviewPanelOnly_result result = new GetPreviewPanelOnly_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetPreviewPanelOnly failed: unknown result");
      }

      /// <summary>
      /// Sends stopUEVideoBackground and waits for the reply. The current setting can be queried
      /// separately through GetEnableRestoreVideobackground, which makes its own round trip.
      /// </summary>
      public void SetEnableRestoreVideobackground(bool stopUEVideoBackground)
      {
        send_SetEnableRestoreVideobackground(stopUEVideoBackground);
        recv_SetEnableRestoreVideobackground();
      }

      public void send_SetEnableRestoreVideobackground(bool stopUEVideoBackground)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetEnableRestoreVideobackground", Thrift.Protocol.TMessageType.Call, seqid_));
        SetEnableRestoreVideobackground_args args = new SetEnableRestoreVideobackground_args();
        args.StopUEVideoBackground = stopUEVideoBackground;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetEnableRestoreVideobackground()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetEnableRestoreVideobackground_result result = new SetEnableRestoreVideobackground_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Reads one bool back from the server. Each call costs a full request and reply, because
      /// nothing is cached on the client side.
      /// </summary>
      public bool GetEnableRestoreVideobackground()
      {
        send_GetEnableRestoreVideobackground();
        return recv_GetEnableRestoreVideobackground();
      }

      public void send_GetEnableRestoreVideobackground()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetEnableRestoreVideobackground", Thrift.Protocol.TMessageType.Call, seqid_));
        GetEnableRestoreVideobackground_args args = new GetEnableRestoreVideobackground_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_GetEnableRestoreVideobackground()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetEnableRestoreVideobackground_result result = new GetEnableRestoreVideobackground_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetEnableRestoreVideobackground failed: unknown result");
      }

      /// <summary>
      /// Blocking setter for the video loop flag. It returns after the reply is consumed or throws
      /// on an Exception message.
      /// </summary>
      public void SetRestoreVideoLoop(bool videoloop)
      {
        send_SetRestoreVideoLoop(videoloop);
        recv_SetRestoreVideoLoop();
      }

      public void send_SetRestoreVideoLoop(bool videoloop)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetRestoreVideoLoop", Thrift.Protocol.TMessageType.Call, seqid_));
        SetRestoreVideoLoop_args args = new SetRestoreVideoLoop_args();
        args.Videoloop = videoloop;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public void recv_SetRestoreVideoLoop()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetRestoreVideoLoop_result result = new SetRestoreVideoLoop_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Blocking getter for the video loop flag. An absent success field throws MissingResult
      /// rather than reporting false.
      /// </summary>
      public bool GetRestoreVideoLoop()
      {
        send_GetRestoreVideoLoop();
        return recv_GetRestoreVideoLoop();
      }

      public void send_GetRestoreVideoLoop()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetRestoreVideoLoop", Thrift.Protocol.TMessageType.Call, seqid_));
        GetRestoreVideoLoop_args args = new GetRestoreVideoLoop_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_GetRestoreVideoLoop()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetRestoreVideoLoop_result result = new GetRestoreVideoLoop_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetRestoreVideoLoop failed: unknown result");
      }

      /// <summary>
      /// Sends videoposition and then reads the reply, in the same send-then-receive order as the
      /// other blocking setters.
      /// </summary>
      public void SetRestoreVideoPosition(double videoposition)
      {
        send_SetRestoreVideoPosition(videoposition);
        recv_SetRestoreVideoPosition();
      }

      /// <summary>
      /// Sends the path string and waits for the reply. The path is not checked for existence or
      /// format here, so interpreting it is up to the server.
      /// </summary>
      public void SetCustomAvatarPath(string customAvatarPath)
      {
        send_SetCustomAvatarPath(customAvatarPath);
        recv_SetCustomAvatarPath();
      }

      public void send_SetCustomAvatarPath(string customAvatarPath)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetCustomAvatarPath", Thrift.Protocol.TMessageType.Call, seqid_));
        SetCustomAvatarPath_args args = new SetCustomAvatarPath_args();
        args.CustomAvatarPath = customAvatarPath;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Consumes the void reply. An Exception message is rethrown only after its end marker has
      /// been read, keeping the stream aligned.
      /// </summary>
      public void recv_SetCustomAvatarPath()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetCustomAvatarPath_result result = new SetCustomAvatarPath_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Fire-and-forget like SetShowAvatar: only the request is sent and no reply is read.
      /// </summary>
      public void SetAvatarMode(int avatarMode)
      {
        send_SetAvatarMode(avatarMode);
      }

      /// <summary>
      /// Writes the avatar mode int as a Call message and flushes. The wrapper above returns right
      /// after this without reading any reply.
      /// </summary>
      public void send_SetAvatarMode(int avatarMode)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetAvatarMode", Thrift.Protocol.TMessageType.Call, seqid_));
        SetAvatarMode_args args = new SetAvatarMode_args();
        args.AvatarMode = avatarMode;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }
    }
  }
}
