/*
 * Client side of a remote service that controls camera effects, image overlays, feature flags and
 * camera selection, sending each request as a message over an output protocol and reading replies
 * from an input protocol. Each operation Foo has a send_Foo that writes a Call message holding its
 * arguments and flushes it. Operations with a result, or with a confirmed void reply, also have a
 * recv_Foo that reads the next message and either returns the value or throws. Setters such as
 * SetFilter or SetFps only send and never wait for a reply. Each recv_ reads whatever message
 * comes next on iprot_, so a send_ must be followed by its own recv_ before another request's
 * reply is read. Calls on one client must therefore not overlap.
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
      /// Replies are read from this protocol. It is shared by every recv_ method, so it holds the
      /// position of the one reply stream.
      /// </summary>
      protected Thrift.Protocol.TProtocol iprot_;
      /// <summary>
      /// Requests are written to this protocol. Every send_ method writes a whole message here and
      /// then flushes its transport.
      /// </summary>
      protected Thrift.Protocol.TProtocol oprot_;
      /// <summary>
      /// Copied into the header of each outgoing call. The recv_ methods never compare it with the
      /// sequence id in the reply header, so replies are matched to requests only by their order.
      /// </summary>
      protected int seqid_;

      /// <summary>
      /// Uses one protocol for both directions, as when requests and replies share a single
      /// connection. It delegates to the two-protocol constructor.
      /// </summary>
      public Client(Thrift.Protocol.TProtocol prot) : this(prot, prot)
      {
      }

      /// <summary>
      /// Lets requests and replies use different protocol objects, for example two ends of a split
      /// transport. Neither argument is checked for null, so a null fails at the first send_ or
      /// recv_ call.
      /// </summary>
      public Client(Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        iprot_ = iprot;
        oprot_ = oprot;
      }

      /// <summary>
      /// Exposes the reply protocol, so a caller can reach its Transport, for example.
      /// </summary>
      public Thrift.Protocol.TProtocol InputProtocol
      {
        get { return iprot_; }
      }
      /// <summary>
      /// Exposes the request protocol used by all send_ methods.
      /// </summary>
      public Thrift.Protocol.TProtocol OutputProtocol
      {
        get { return oprot_; }
      }


      /// <summary>
      /// Blocking round trip: the request is flushed first, then the thread waits in
      /// recv_SetBackgroundImage until the matching reply or an exception arrives.
      /// </summary>
      public bool SetBackgroundImage(byte[] url)
      {
        send_SetBackgroundImage(url);
        return recv_SetBackgroundImage();
      }

      /// <summary>
      /// Writes one complete Call message: a header naming the operation, then the argument struct,
      /// then the message end. The Flush matters because a buffered transport may otherwise hold
      /// the bytes, and the recv_ call that follows would wait for a reply to a request the server
      /// never received.
      /// </summary>
      public void send_SetBackgroundImage(byte[] url)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetBackgroundImage", Thrift.Protocol.TMessageType.Call, seqid_));
        SetBackgroundImage_args args = new SetBackgroundImage_args();
        args.Url = url;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the next message from iprot_ and treats it as this operation's reply. If the server
      /// reports an exception, that is thrown. Otherwise the result struct is decoded, and its
      /// value is returned only if the success field was actually present.
      /// </summary>
      public bool recv_SetBackgroundImage()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        // An Exception message carries a TApplicationException body in place of a result struct,
        // so it must be decoded differently.
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          // The end of the exception message is consumed before throwing, so the stream is
          // positioned at the next message if the client is reused.
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetBackgroundImage_result result = new SetBackgroundImage_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The __isset flag tells an absent field from a false value. A reply without the field
        // must not be read as false.
        if (result.__isset.success) {
          return result.Success;
        }
        // Reached when the reply decoded cleanly but held no success value. The caller gets an
        // exception rather than a default false.
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "SetBackgroundImage failed: unknown result");
      }

      /// <summary>
      /// Round trip that sends the image bytes, the placement and the scale together, then blocks
      /// for the boolean reply.
      /// </summary>
      public bool SetWatermarkImage(byte[] url, ElroRia.WatermarkLocation loc, double scale)
      {
        send_SetWatermarkImage(url, loc, scale);
        return recv_SetWatermarkImage();
      }

      /// <summary>
      /// All three arguments are set on the args struct before Write, so the request carries every
      /// field in one message.
      /// </summary>
      public void send_SetWatermarkImage(byte[] url, ElroRia.WatermarkLocation loc, double scale)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetWatermarkImage", Thrift.Protocol.TMessageType.Call, seqid_));
        SetWatermarkImage_args args = new SetWatermarkImage_args();
        args.Url = url;
        args.Loc = loc;
        args.Scale = scale;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Same reply handling as recv_SetBackgroundImage: an exception message is thrown, a missing
      /// success field throws MissingResult, and otherwise the boolean is returned.
      /// </summary>
      public bool recv_SetWatermarkImage()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetWatermarkImage_result result = new SetWatermarkImage_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "SetWatermarkImage failed: unknown result");
      }

      /// <summary>
      /// Takes no arguments, so the request holds only the header and an empty args struct. The
      /// caller still blocks until the boolean reply arrives.
      /// </summary>
      public bool shouldDisconnect()
      {
        send_shouldDisconnect();
        return recv_shouldDisconnect();
      }

      public void send_shouldDisconnect()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("shouldDisconnect", Thrift.Protocol.TMessageType.Call, seqid_));
        shouldDisconnect_args args = new shouldDisconnect_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Decodes the shouldDisconnect reply. A server-side exception or a reply without a success
      /// field both surface as TApplicationException.
      /// </summary>
      public bool recv_shouldDisconnect()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        shouldDisconnect_result result = new shouldDisconnect_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "shouldDisconnect failed: unknown result");
      }

      /// <summary>
      /// Fire-and-forget: only the request is sent, and no reply is read. The method returns as
      /// soon as the flush completes, and the caller never sees a failure on the server side.
      /// </summary>
      public void SetFilter(ElroRia.Filter fil)
      {
        send_SetFilter(fil);
      }

      public void send_SetFilter(ElroRia.Filter fil)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetFilter", Thrift.Protocol.TMessageType.Call, seqid_));
        SetFilter_args args = new SetFilter_args();
        args.Fil = fil;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// One-way like SetFilter. Nothing is read back, so the caller cannot tell whether the
      /// effects were cleared.
      /// </summary>
      public void ClearAllEffects()
      {
        send_ClearAllEffects();
      }

      public void send_ClearAllEffects()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("ClearAllEffects", Thrift.Protocol.TMessageType.Call, seqid_));
        ClearAllEffects_args args = new ClearAllEffects_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Blocking query for a boolean setting. It pairs with the one-way SetShowUe, which changes
      /// the value without confirmation.
      /// </summary>
      public bool GetShowUe()
      {
        send_GetShowUe();
        return recv_GetShowUe();
      }

      public void send_GetShowUe()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetShowUe", Thrift.Protocol.TMessageType.Call, seqid_));
        GetShowUe_args args = new GetShowUe_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_GetShowUe()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetShowUe_result result = new GetShowUe_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetShowUe failed: unknown result");
      }

      /// <summary>
      /// Blocking query. A value set earlier with the one-way SetShowBackground can be read back
      /// here to check that it took effect.
      /// </summary>
      public bool GetShowBackground()
      {
        send_GetShowBackground();
        return recv_GetShowBackground();
      }

      public void send_GetShowBackground()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetShowBackground", Thrift.Protocol.TMessageType.Call, seqid_));
        GetShowBackground_args args = new GetShowBackground_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_GetShowBackground()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetShowBackground_result result = new GetShowBackground_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetShowBackground failed: unknown result");
      }

      /// <summary>
      /// One-way: the flag is written and flushed, and no reply is awaited.
      /// </summary>
      public void SetAutoGE(bool autoGE)
      {
        send_SetAutoGE(autoGE);
      }

      public void send_SetAutoGE(bool autoGE)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetAutoGE", Thrift.Protocol.TMessageType.Call, seqid_));
        SetAutoGE_args args = new SetAutoGE_args();
        args.AutoGE = autoGE;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// One-way setter with a single boolean argument. It returns once the request is flushed.
      /// </summary>
      public void DisableChair(bool disable)
      {
        send_DisableChair(disable);
      }

      public void send_DisableChair(bool disable)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("DisableChair", Thrift.Protocol.TMessageType.Call, seqid_));
        DisableChair_args args = new DisableChair_args();
        args.Disable = disable;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Blocking query that returns the server's boolean answer, or throws if the reply carries an
      /// exception or no value.
      /// </summary>
      public bool GetHardwareAutoGESupported()
      {
        send_GetHardwareAutoGESupported();
        return recv_GetHardwareAutoGESupported();
      }

      public void send_GetHardwareAutoGESupported()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetHardwareAutoGESupported", Thrift.Protocol.TMessageType.Call, seqid_));
        GetHardwareAutoGESupported_args args = new GetHardwareAutoGESupported_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_GetHardwareAutoGESupported()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetHardwareAutoGESupported_result result = new GetHardwareAutoGESupported_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetHardwareAutoGESupported failed: unknown result");
      }

      /// <summary>
      /// Round trip whose reply is a map from PremiumFeatures to bool, decoded by
      /// GetTierFeatures_result.
      /// </summary>
      public Dictionary<PremiumFeatures, bool> GetTierFeatures()
      {
        send_GetTierFeatures();
        return recv_GetTierFeatures();
      }

      public void send_GetTierFeatures()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetTierFeatures", Thrift.Protocol.TMessageType.Call, seqid_));
        GetTierFeatures_args args = new GetTierFeatures_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the dictionary decoded from the reply. An absent success field throws
      /// MissingResult instead of returning null, while a present field is returned as decoded.
      /// </summary>
      public Dictionary<PremiumFeatures, bool> recv_GetTierFeatures()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetTierFeatures_result result = new GetTierFeatures_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetTierFeatures failed: unknown result");
      }

      /// <summary>
      /// One-way: the whole dictionary is written as one argument, and no reply confirms that it
      /// was applied.
      /// </summary>
      public void SetTierFeatures(Dictionary<PremiumFeatures, bool> features)
      {
        send_SetTierFeatures(features);
      }

      public void send_SetTierFeatures(Dictionary<PremiumFeatures, bool> features)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetTierFeatures", Thrift.Protocol.TMessageType.Call, seqid_));
        SetTierFeatures_args args = new SetTierFeatures_args();
        args.Features = features;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// One-way counterpart of GetShowUe. Calling GetShowUe afterwards is the only way shown here
      /// to read the value back.
      /// </summary>
      public void SetShowUe(bool showUE)
      {
        send_SetShowUe(showUE);
      }

      public void send_SetShowUe(bool showUE)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetShowUe", Thrift.Protocol.TMessageType.Call, seqid_));
        SetShowUe_args args = new SetShowUe_args();
        args.ShowUE = showUE;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// One-way counterpart of GetShowBackground.
      /// </summary>
      public void SetShowBackground(bool showBackground)
      {
        send_SetShowBackground(showBackground);
      }

      public void send_SetShowBackground(bool showBackground)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetShowBackground", Thrift.Protocol.TMessageType.Call, seqid_));
        SetShowBackground_args args = new SetShowBackground_args();
        args.ShowBackground = showBackground;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// One-way: the int is sent as given, and this client does no range check.
      /// </summary>
      public void SetMaxExposure(int maxExposure)
      {
        send_SetMaxExposure(maxExposure);
      }

      public void send_SetMaxExposure(int maxExposure)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetMaxExposure", Thrift.Protocol.TMessageType.Call, seqid_));
        SetMaxExposure_args args = new SetMaxExposure_args();
        args.MaxExposure = maxExposure;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// One-way boolean setter. It returns once the request is flushed.
      /// </summary>
      public void SetCropBackground(bool cropBackground)
      {
        send_SetCropBackground(cropBackground);
      }

      public void send_SetCropBackground(bool cropBackground)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetCropBackground", Thrift.Protocol.TMessageType.Call, seqid_));
        SetCropBackground_args args = new SetCropBackground_args();
        args.CropBackground = cropBackground;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// One-way boolean setter. It returns once the request is flushed.
      /// </summary>
      public void SetRunAnimation(bool runAnimation)
      {
        send_SetRunAnimation(runAnimation);
      }

      public void send_SetRunAnimation(bool runAnimation)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetRunAnimation", Thrift.Protocol.TMessageType.Call, seqid_));
        SetRunAnimation_args args = new SetRunAnimation_args();
        args.RunAnimation = runAnimation;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// One-way boolean setter. It returns once the request is flushed.
      /// </summary>
      public void SetShowColorBox(bool showColorBox)
      {
        send_SetShowColorBox(showColorBox);
      }

      public void send_SetShowColorBox(bool showColorBox)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetShowColorBox", Thrift.Protocol.TMessageType.Call, seqid_));
        SetShowColorBox_args args = new SetShowColorBox_args();
        args.ShowColorBox = showColorBox;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// One-way boolean setter. It returns once the request is flushed.
      /// </summary>
      public void SetTwitchBotActive(bool isTwitchBotActive)
      {
        send_SetTwitchBotActive(isTwitchBotActive);
      }

      public void send_SetTwitchBotActive(bool isTwitchBotActive)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetTwitchBotActive", Thrift.Protocol.TMessageType.Call, seqid_));
        SetTwitchBotActive_args args = new SetTwitchBotActive_args();
        args.IsTwitchBotActive = isTwitchBotActive;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// One-way boolean setter. It returns once the request is flushed.
      /// </summary>
      public void SetChatBotActive(bool isChatBotActive)
      {
        send_SetChatBotActive(isChatBotActive);
      }

      public void send_SetChatBotActive(bool isChatBotActive)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetChatBotActive", Thrift.Protocol.TMessageType.Call, seqid_));
        SetChatBotActive_args args = new SetChatBotActive_args();
        args.IsChatBotActive = isChatBotActive;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Blocking status query. The result is whatever the server reports at the time of the call.
      /// </summary>
      public bool IsCameraConnected()
      {
        send_IsCameraConnected();
        return recv_IsCameraConnected();
      }

      public void send_IsCameraConnected()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("IsCameraConnected", Thrift.Protocol.TMessageType.Call, seqid_));
        IsCameraConnected_args args = new IsCameraConnected_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_IsCameraConnected()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsCameraConnected_result result = new IsCameraConnected_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "IsCameraConnected failed: unknown result");
      }

      /// <summary>
      /// Blocking status query, read in the same way as IsCameraConnected.
      /// </summary>
      public bool IsCameraOpened()
      {
        send_IsCameraOpened();
        return recv_IsCameraOpened();
      }

      public void send_IsCameraOpened()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("IsCameraOpened", Thrift.Protocol.TMessageType.Call, seqid_));
        IsCameraOpened_args args = new IsCameraOpened_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_IsCameraOpened()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsCameraOpened_result result = new IsCameraOpened_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "IsCameraOpened failed: unknown result");
      }

      /// <summary>
      /// Round trip returning a string. Only an absent success field throws, so a present but empty
      /// string is returned unchanged.
      /// </summary>
      public string GetProcessUsingCamera()
      {
        send_GetProcessUsingCamera();
        return recv_GetProcessUsingCamera();
      }

      public void send_GetProcessUsingCamera()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetProcessUsingCamera", Thrift.Protocol.TMessageType.Call, seqid_));
        GetProcessUsingCamera_args args = new GetProcessUsingCamera_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Decodes the string reply. Exceptions and missing results are handled as in the boolean
      /// recv_ methods.
      /// </summary>
      public string recv_GetProcessUsingCamera()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetProcessUsingCamera_result result = new GetProcessUsingCamera_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetProcessUsingCamera failed: unknown result");
      }

      /// <summary>
      /// Blocking boolean query with the same send-then-receive order as the other status checks.
      /// </summary>
      public bool IsObsAppConnected()
      {
        send_IsObsAppConnected();
        return recv_IsObsAppConnected();
      }

      public void send_IsObsAppConnected()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("IsObsAppConnected", Thrift.Protocol.TMessageType.Call, seqid_));
        IsObsAppConnected_args args = new IsObsAppConnected_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_IsObsAppConnected()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsObsAppConnected_result result = new IsObsAppConnected_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "IsObsAppConnected failed: unknown result");
      }

      /// <summary>
      /// Blocking boolean query. The request carries no arguments.
      /// </summary>
      public bool IsShowNoSupportTransparentWarning()
      {
        send_IsShowNoSupportTransparentWarning();
        return recv_IsShowNoSupportTransparentWarning();
      }

      public void send_IsShowNoSupportTransparentWarning()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("IsShowNoSupportTransparentWarning", Thrift.Protocol.TMessageType.Call, seqid_));
        IsShowNoSupportTransparentWarning_args args = new IsShowNoSupportTransparentWarning_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_IsShowNoSupportTransparentWarning()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsShowNoSupportTransparentWarning_result result = new IsShowNoSupportTransparentWarning_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "IsShowNoSupportTransparentWarning failed: unknown result");
      }

      /// <summary>
      /// Unlike the one-way setters, this waits for a reply, so a server-side exception reaches the
      /// caller. It returns only after the server has answered.
      /// </summary>
      public void SetCamera(string cameraName)
      {
        send_SetCamera(cameraName);
        recv_SetCamera();
      }

      public void send_SetCamera(string cameraName)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetCamera", Thrift.Protocol.TMessageType.Call, seqid_));
        SetCamera_args args = new SetCamera_args();
        args.CameraName = cameraName;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The reply has no value to return. Reading the result struct and the message end keeps the
      /// stream aligned, and an Exception message is still thrown.
      /// </summary>
      public void recv_SetCamera()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetCamera_result result = new SetCamera_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// One-way despite taking three arguments. Enable, offset and scale travel in one message,
      /// and nothing confirms that they were applied.
      /// </summary>
      public void SetPresenterMode(bool enable, double offset, double scale)
      {
        send_SetPresenterMode(enable, offset, scale);
      }

      public void send_SetPresenterMode(bool enable, double offset, double scale)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetPresenterMode", Thrift.Protocol.TMessageType.Call, seqid_));
        SetPresenterMode_args args = new SetPresenterMode_args();
        args.Enable = enable;
        args.Offset = offset;
        args.Scale = scale;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Confirmed setter: blocks until the server replies, so a failure comes back as an exception
      /// rather than being lost.
      /// </summary>
      public void SetAnimationConfigFileName(string configFileName)
      {
        send_SetAnimationConfigFileName(configFileName);
        recv_SetAnimationConfigFileName();
      }

      public void send_SetAnimationConfigFileName(string configFileName)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetAnimationConfigFileName", Thrift.Protocol.TMessageType.Call, seqid_));
        SetAnimationConfigFileName_args args = new SetAnimationConfigFileName_args();
        args.ConfigFileName = configFileName;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Consumes the empty reply. The only outcome besides returning is the thrown
      /// TApplicationException for an Exception message.
      /// </summary>
      public void recv_SetAnimationConfigFileName()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetAnimationConfigFileName_result result = new SetAnimationConfigFileName_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Confirmed setter, shaped like SetAnimationConfigFileName: send, then wait for the empty
      /// reply.
      /// </summary>
      public void SetAnimationUpdateFileName(string updateFileName)
      {
        send_SetAnimationUpdateFileName(updateFileName);
        recv_SetAnimationUpdateFileName();
      }

      public void send_SetAnimationUpdateFileName(string updateFileName)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetAnimationUpdateFileName", Thrift.Protocol.TMessageType.Call, seqid_));
        SetAnimationUpdateFileName_args args = new SetAnimationUpdateFileName_args();
        args.UpdateFileName = updateFileName;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Consumes the empty reply to keep the input stream aligned for the next call.
      /// </summary>
      public void recv_SetAnimationUpdateFileName()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetAnimationUpdateFileName_result result = new SetAnimationUpdateFileName_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Round trip returning the server's current camera as a string. It can be compared with the
      /// name passed to SetCamera.
      /// </summary>
      public string GetCamera()
      {
        send_GetCamera();
        return recv_GetCamera();
      }

      public void send_GetCamera()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetCamera", Thrift.Protocol.TMessageType.Call, seqid_));
        GetCamera_args args = new GetCamera_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the decoded string, or throws MissingResult if the reply carried no value.
      /// </summary>
      public string recv_GetCamera()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetCamera_result result = new GetCamera_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetCamera failed: unknown result");
      }

      /// <summary>
      /// Blocking query for a string value. The request carries no arguments.
      /// </summary>
      public string GetCallingExe()
      {
        send_GetCallingExe();
        return recv_GetCallingExe();
      }

      public void send_GetCallingExe()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetCallingExe", Thrift.Protocol.TMessageType.Call, seqid_));
        GetCallingExe_args args = new GetCallingExe_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_GetCallingExe()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetCallingExe_result result = new GetCallingExe_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetCallingExe failed: unknown result");
      }

      /// <summary>
      /// Round trip whose reply is a single int, returned as decoded.
      /// </summary>
      public int GetUeFeedbackFlags()
      {
        send_GetUeFeedbackFlags();
        return recv_GetUeFeedbackFlags();
      }

      public void send_GetUeFeedbackFlags()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetUeFeedbackFlags", Thrift.Protocol.TMessageType.Call, seqid_));
        GetUeFeedbackFlags_args args = new GetUeFeedbackFlags_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// A reply whose success field is missing throws, so 0 is returned only when the server
      /// actually sent 0.
      /// </summary>
      public int recv_GetUeFeedbackFlags()
      {
        Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == Thrift.Protocol.TMessageType.Exception) {
          Thrift.TApplicationException x = Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetUeFeedbackFlags_result result = new GetUeFeedbackFlags_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new Thrift.TApplicationException(Thrift.TApplicationException.ExceptionType.MissingResult, "GetUeFeedbackFlags failed: unknown result");
      }

      /// <summary>
      /// One-way: the fps value is sent without validation, and no reply is read.
      /// </summary>
      public void SetFps(int fps)
      {
        send_SetFps(fps);
      }

      public void send_SetFps(int fps)
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("SetFps", Thrift.Protocol.TMessageType.Call, seqid_));
        SetFps_args args = new SetFps_args();
        args.Fps = fps;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Round trip that returns a list of camera names. Each name can be passed to SetCamera.
      /// </summary>
      public List<string> GetAvailableCameras()
      {
        send_GetAvailableCameras();
        return recv_GetAvailableCameras();
      }

      /// <summary>
      /// Sends an argument-free request. The reply must then be read by recv_GetAvailableCameras
      /// before any other call's reply on this client.
      /// </summary>
      public void send_GetAvailableCameras()
      {
        oprot_.WriteMessageBegin(new Thrift.Protocol.TMessage("GetAvailableCameras", Thrift.Protocol.TMessageType.Call, seqid_));
        GetAvailableCameras_args args = new GetAvailableCameras_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

    }

  }
}
