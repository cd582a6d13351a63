/*
 * Server-side dispatch for a set of service calls: each method reads the call's argument struct
 * from iprot, ends the incoming message, and passes the decoded fields to the handler held in
 * iface_. Some methods then write a Reply message that carries a result struct and the request's
 * seqid, and flush the transport. The others write nothing back, so their callers get no response
 * at all. ReadMessageEnd comes right after the args are read, so the input is positioned for the
 * next message before the handler runs.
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
    public partial class Processor : Thrift.TProcessor {
      /// <summary>
      /// Handles a call that gets a reply but no return value. The args struct is read even though
      /// none of its fields are used, which consumes its bytes so the following ReadMessageEnd
      /// lines up. The reply is the empty CancelEffectAnimation_result.
      /// </summary>
      public void CancelEffectAnimation_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        CancelEffectAnimation_args args = new CancelEffectAnimation_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        CancelEffectAnimation_result result = new CancelEffectAnimation_result();
        // If the handler throws, control leaves before WriteMessageBegin, so nothing partial has
        // been put on oprot.
        iface_.CancelEffectAnimation();
        // The reply reuses the method name and echoes seqid, which is how a Thrift client pairs
        // the reply with its pending request.
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("CancelEffectAnimation", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        // Flush sends the buffered reply; without it a buffered transport could keep the bytes
        // back and the caller would keep waiting.
        oprot.Transport.Flush();
      }

      /// <summary>
      /// There is no reply path here: after the handler returns nothing is written to oprot and
      /// seqid is unused, so a caller must not wait for a response.
      /// </summary>
      public void SetAnimationState_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetAnimationState_args args = new SetAnimationState_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetAnimationState(args.AnimationState);
      }

      public void SetAvatarMouthSmoothing_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetAvatarMouthSmoothing_args args = new SetAvatarMouthSmoothing_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetAvatarMouthSmoothing(args.MouthSmoothing);
      }

      public void SetEnableMultiplePerson_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetEnableMultiplePerson_args args = new SetEnableMultiplePerson_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetEnableMultiplePerson_result result = new SetEnableMultiplePerson_result();
        // The empty result is created before the handler runs but only written after it returns;
        // its content does not depend on what the handler did.
        iface_.SetEnableMultiplePerson(args.IsEnable);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetEnableMultiplePerson", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetDefaultIdleState_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetDefaultIdleState_args args = new SetDefaultIdleState_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetDefaultIdleState(args.IdleState);
      }

      public void SetWindEffect_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetWindEffect_args args = new SetWindEffect_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        // Four fields of one args struct are passed in the order IsEnable, Direction, Frequency,
        // Speed; as with the other no-reply handlers, nothing is sent back.
        iface_.SetWindEffect(args.IsEnable, args.Direction, args.Frequency, args.Speed);
      }

      public void SetEnableEyeTracking_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetEnableEyeTracking_args args = new SetEnableEyeTracking_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetEnableEyeTracking_result result = new SetEnableEyeTracking_result();
        iface_.SetEnableEyeTracking(args.IsEnable);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetEnableEyeTracking", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetStartupState_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetStartupState_args args = new SetStartupState_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        iface_.SetStartupState(args.AnimationState);
      }

      public void SetLogout_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetLogout_args args = new SetLogout_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetLogout_result result = new SetLogout_result();
        iface_.SetLogout(args.IsLogout);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetLogout", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetEnableAvatarCreator_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetEnableAvatarCreator_args args = new SetEnableAvatarCreator_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetEnableAvatarCreator_result result = new SetEnableAvatarCreator_result();
        // Storing through Success rather than the backing field sets __isset.success, which Write
        // needs before it emits field 0; the handler's bool is what the caller receives.
        result.Success = iface_.SetEnableAvatarCreator(args.IsEnable);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetEnableAvatarCreator", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetRealIdImage_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetRealIdImage_args args = new SetRealIdImage_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetRealIdImage_result result = new SetRealIdImage_result();
        // Url, Loc and Scale go to the handler unchanged, and its bool result becomes field 0 of
        // the reply.
        result.Success = iface_.SetRealIdImage(args.Url, args.Loc, args.Scale);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetRealIdImage", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetAvatarLockState_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetAvatarLockState_args args = new SetAvatarLockState_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetAvatarLockState_result result = new SetAvatarLockState_result();
        iface_.SetAvatarLockState(args.IsLocked);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetAvatarLockState", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetCustomAvatarPath_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetCustomAvatarPath_args args = new SetCustomAvatarPath_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetCustomAvatarPath_result result = new SetCustomAvatarPath_result();
        iface_.SetCustomAvatarPath(args.CustomAvatarPath);
        oprot.WriteMessageBegin(new Thrift.Protocol.TMessage("SetCustomAvatarPath", Thrift.Protocol.TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetAvatarMode_Process(int seqid, Thrift.Protocol.TProtocol iprot, Thrift.Protocol.TProtocol oprot)
      {
        SetAvatarMode_args args = new SetAvatarMode_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        // AvatarMode is forwarded with no reply, the same shape as SetAnimationState_Process.
        iface_.SetAvatarMode(args.AvatarMode);
      }
    }
  }
}
