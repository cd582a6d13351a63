/*
 * Carries six remote calls over Thrift in three cooperating parts. The Iface contract defines the
 * calls, and a Client writes a Call message, then blocks reading the matching reply. A Processor
 * reads an incoming call, looks up its handler by method name, runs an Iface implementation and
 * writes a Reply carrying the request's sequence id. Each call has an _args struct and a _result
 * struct that serialize themselves field by field, with an Isset struct recording which properties
 * were assigned. Both ends must agree on method names, field ids and field types; unknown field
 * ids are skipped, and a reply without its result field becomes a MissingResult exception on the
 * client.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace TwitchBot
{
  public partial class TwitchBotService {
    /// <summary>
    /// Contract shared by both ends: Client implements it by forwarding each call over the wire,
    /// and Processor dispatches incoming calls to an instance of it.
    /// </summary>
    public interface Iface {
      string GetPass();
      string GetUserUri();
      string GetChan();
      EffectResponse SetActiveEffect(string effect, string channel);
      bool IsChatBotEnabled();
      bool IsRunning();
    }

    /// <summary>
    /// Each public call is a send_ followed at once by the matching recv_ on shared protocol fields
    /// with no locking, so calls on one Client must be made one at a time.
    /// </summary>
    public class Client : Iface {
      /// <summary>
      /// Reads replies and writes calls through the same protocol object.
      /// </summary>
      public Client(TProtocol prot) : this(prot, prot)
      {
      }

      public Client(TProtocol iprot, TProtocol oprot)
      {
        iprot_ = iprot;
        oprot_ = oprot;
      }

      protected TProtocol iprot_;
      protected TProtocol oprot_;
      /// <summary>
      /// Stamped on every outgoing Call header; nothing in this class changes it, so it stays 0,
      /// and the recv_ methods do not compare it with the reply's id.
      /// </summary>
      protected int seqid_;

      /// <summary>
      /// Exposes the protocols so a caller can reach and close the transport, which this class
      /// never opens or closes.
      /// </summary>
      public TProtocol InputProtocol
      {
        get { return iprot_; }
      }
      public TProtocol OutputProtocol
      {
        get { return oprot_; }
      }


      public string GetPass()
      {
        send_GetPass();
        return recv_GetPass();
      }

      /// <summary>
      /// Writes the header and an empty argument struct, then flushes so the request leaves a
      /// buffering transport before recv_GetPass starts waiting for the answer.
      /// </summary>
      public void send_GetPass()
      {
        oprot_.WriteMessageBegin(new TMessage("GetPass", TMessageType.Call, seqid_));
        GetPass_args args = new GetPass_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// An Exception message holds a TApplicationException instead of a result struct; it is read,
      /// the message is closed, and the exception is thrown to the caller.
      /// </summary>
      public string recv_GetPass()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetPass_result result = new GetPass_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The server leaves field 0 out when its implementation returns null (see
        // GetPass_result.Write), so a null string on that side arrives here as MissingResult, not
        // as null.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetPass failed: unknown result");
      }

      /// <summary>
      /// Same blocking round trip as GetPass, with its own args and result types.
      /// </summary>
      public string GetUserUri()
      {
        send_GetUserUri();
        return recv_GetUserUri();
      }

      public void send_GetUserUri()
      {
        oprot_.WriteMessageBegin(new TMessage("GetUserUri", TMessageType.Call, seqid_));
        GetUserUri_args args = new GetUserUri_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_GetUserUri()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetUserUri_result result = new GetUserUri_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // As with GetPass, a reply lacking a string field 0 falls through to the MissingResult
        // exception.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetUserUri failed: unknown result");
      }

      /// <summary>
      /// Same pattern again: empty arguments, string reply, MissingResult if field 0 is absent.
      /// </summary>
      public string GetChan()
      {
        send_GetChan();
        return recv_GetChan();
      }

      public void send_GetChan()
      {
        oprot_.WriteMessageBegin(new TMessage("GetChan", TMessageType.Call, seqid_));
        GetChan_args args = new GetChan_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_GetChan()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetChan_result result = new GetChan_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetChan failed: unknown result");
      }

      public EffectResponse SetActiveEffect(string effect, string channel)
      {
        send_SetActiveEffect(effect, channel);
        return recv_SetActiveEffect();
      }

      /// <summary>
      /// The only call with arguments: effect goes out as field 1 and channel as field 2.
      /// </summary>
      public void send_SetActiveEffect(string effect, string channel)
      {
        oprot_.WriteMessageBegin(new TMessage("SetActiveEffect", TMessageType.Call, seqid_));
        SetActiveEffect_args args = new SetActiveEffect_args();
        // Assigning through the properties sets the Isset flags that Write checks; a null argument
        // is still left out of the message, and the server then sees that parameter as null.
        args.Effect = effect;
        args.Channel = channel;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The result is an EffectResponse struct read through its own Read method inside
      /// SetActiveEffect_result.
      /// </summary>
      public EffectResponse recv_SetActiveEffect()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetActiveEffect_result result = new SetActiveEffect_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // A null EffectResponse from the server is not written, so it surfaces here as
        // MissingResult.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "SetActiveEffect failed: unknown result");
      }

      /// <summary>
      /// Bool round trip; unlike the string calls, a false answer is still a present result.
      /// </summary>
      public bool IsChatBotEnabled()
      {
        send_IsChatBotEnabled();
        return recv_IsChatBotEnabled();
      }

      public void send_IsChatBotEnabled()
      {
        oprot_.WriteMessageBegin(new TMessage("IsChatBotEnabled", TMessageType.Call, seqid_));
        IsChatBotEnabled_args args = new IsChatBotEnabled_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_IsChatBotEnabled()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsChatBotEnabled_result result = new IsChatBotEnabled_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The server assigns Success before writing, so the flag is set for both true and false;
        // it stays unset only if field 0 was missing or was not of type Bool.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "IsChatBotEnabled failed: unknown result");
      }

      /// <summary>
      /// Same bool round trip as IsChatBotEnabled.
      /// </summary>
      public bool IsRunning()
      {
        send_IsRunning();
        return recv_IsRunning();
      }

      public void send_IsRunning()
      {
        oprot_.WriteMessageBegin(new TMessage("IsRunning", TMessageType.Call, seqid_));
        IsRunning_args args = new IsRunning_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_IsRunning()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsRunning_result result = new IsRunning_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // Example: a reply whose field 0 is a string is skipped by IsRunning_result.Read, the flag
        // stays false, and the call throws MissingResult.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "IsRunning failed: unknown result");
      }

    }
    /// <summary>
    /// Server side: one Process call handles exactly one message, using handlers registered once in
    /// the constructor.
    /// </summary>
    public class Processor : TProcessor {
      /// <summary>
      /// Keys must match the names the client writes in its Call headers; a name with no entry
      /// takes the unknown-method path in Process.
      /// </summary>
      public Processor(Iface iface)
      {
        iface_ = iface;
        processMap_["GetPass"] = GetPass_Process;
        processMap_["GetUserUri"] = GetUserUri_Process;
        processMap_["GetChan"] = GetChan_Process;
        processMap_["SetActiveEffect"] = SetActiveEffect_Process;
        processMap_["IsChatBotEnabled"] = IsChatBotEnabled_Process;
        processMap_["IsRunning"] = IsRunning_Process;
      }

      /// <summary>
      /// Handlers are called after the message header has been read, so they start at the argument
      /// struct and reuse the request's seqid in their reply.
      /// </summary>
      protected delegate void ProcessFunction(int seqid, TProtocol iprot, TProtocol oprot);
      private Iface iface_;
      protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

      /// <summary>
      /// Returns false only when an IOException escapes, such as when the connection is gone; any
      /// other exception, including one thrown by the Iface implementation, propagates to the
      /// caller.
      /// </summary>
      public bool Process(TProtocol iprot, TProtocol oprot)
      {
        try
        {
          TMessage msg = iprot.ReadMessageBegin();
          ProcessFunction fn;
          // For an unknown name TryGetValue leaves fn null, which selects the error branch.
          processMap_.TryGetValue(msg.Name, out fn);
          if (fn == null) {
            // The unread argument struct is skipped and the message closed, so the input stays
            // aligned for the next message.
            TProtocolUtil.Skip(iprot, TType.Struct);
            iprot.ReadMessageEnd();
            TApplicationException x = new TApplicationException (TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '"+msg.Name+"'");
            // The error reply reuses the request's name and sequence id, so the client's recv_
            // method reads it as an Exception message and throws it.
            oprot.WriteMessageBegin(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID));
            x.Write(oprot);
            oprot.WriteMessageEnd();
            oprot.Transport.Flush();
            // An unknown method still counts as handled, so the caller keeps serving the
            // connection.
            return true;
          }
          fn(msg.SeqID, iprot, oprot);
        }
        catch (IOException)
        {
          return false;
        }
        return true;
      }

      /// <summary>
      /// The incoming message is read to its end before the implementation runs, and the reply is
      /// written and flushed only after it returns.
      /// </summary>
      public void GetPass_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetPass_args args = new GetPass_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetPass_result result = new GetPass_result();
        // Whatever the implementation returns is stored; a null string is then omitted by Write,
        // which the client reports as MissingResult.
        result.Success = iface_.GetPass();
        oprot.WriteMessageBegin(new TMessage("GetPass", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same steps as GetPass_Process for the user URI call.
      /// </summary>
      public void GetUserUri_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetUserUri_args args = new GetUserUri_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetUserUri_result result = new GetUserUri_result();
        result.Success = iface_.GetUserUri();
        oprot.WriteMessageBegin(new TMessage("GetUserUri", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same steps again for the channel call.
      /// </summary>
      public void GetChan_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetChan_args args = new GetChan_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetChan_result result = new GetChan_result();
        result.Success = iface_.GetChan();
        oprot.WriteMessageBegin(new TMessage("GetChan", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetActiveEffect_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetActiveEffect_args args = new SetActiveEffect_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetActiveEffect_result result = new SetActiveEffect_result();
        // Effect or Channel is null here when its field was absent or arrived with a type other
        // than String.
        result.Success = iface_.SetActiveEffect(args.Effect, args.Channel);
        oprot.WriteMessageBegin(new TMessage("SetActiveEffect", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void IsChatBotEnabled_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        IsChatBotEnabled_args args = new IsChatBotEnabled_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsChatBotEnabled_result result = new IsChatBotEnabled_result();
        // Assigning Success sets its flag, so the bool reply is written whether it is true or
        // false.
        result.Success = iface_.IsChatBotEnabled();
        oprot.WriteMessageBegin(new TMessage("IsChatBotEnabled", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void IsRunning_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        IsRunning_args args = new IsRunning_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsRunning_result result = new IsRunning_result();
        // As in IsChatBotEnabled_Process, the bool answer is always written.
        result.Success = iface_.IsRunning();
        oprot.WriteMessageBegin(new TMessage("IsRunning", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

    }

    /// <summary>
    /// Empty argument struct: Write emits only the stop marker, and Read skips whatever fields it
    /// finds.
    /// </summary>
    [Serializable]
    public class GetPass_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPass_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Loops until the Stop marker; every id falls to the default case and is skipped by its
      /// type, so a peer sending extra fields does not break parsing.
      /// </summary>
      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetPass_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply struct for GetPass: a string in field 0 whose Isset flag records whether Success was
    /// assigned, checked by both Write and recv_GetPass.
    /// </summary>
    [Serializable]
    public class GetPass_result : TBase
    {
      private string _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public string Success
      {
        get
        {
          return _success;
        }
        // Any assignment, null included, marks the field as set.
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      /// <summary>
      /// All flags start false and are only set, by the property setters; nothing here clears them.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPass_result(");
          __sb.Append("Success: ");
          // A null Success appends nothing, giving "GetPass_result(Success: )".
          __sb.Append(this.Success);
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 0:
              // Field 0 is taken only when typed String; another type is skipped and leaves
              // __isset.success false.
              if (field.Type == TType.String) {
                Success = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetPass_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null value is omitted even when its flag is set, so the reader then finds no field 0.
        if (Success != null && __isset.success) {
          field.Name = "success";
          field.Type = TType.String;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Success);
          oprot.WriteFieldEnd();
        }
        // The stop marker is written in every case; the reader's loop ends on it.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty arguments for GetUserUri, handled like GetPass_args.
    /// </summary>
    [Serializable]
    public class GetUserUri_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetUserUri_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetUserUri_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// String reply for GetUserUri; same field 0 and Isset rules as GetPass_result.
    /// </summary>
    [Serializable]
    public class GetUserUri_result : TBase
    {
      private string _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public string Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetUserUri_result(");
          __sb.Append("Success: ");
          __sb.Append(this.Success);
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 0:
              if (field.Type == TType.String) {
                Success = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetUserUri_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Null or unassigned means no field 0 on the wire, which the client reports as
        // MissingResult.
        if (Success != null && __isset.success) {
          field.Name = "success";
          field.Type = TType.String;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty arguments for GetChan.
    /// </summary>
    [Serializable]
    public class GetChan_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetChan_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetChan_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// String reply for GetChan, with the same null and Isset rules as the other string results.
    /// </summary>
    [Serializable]
    public class GetChan_result : TBase
    {
      private string _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public string Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetChan_result(");
          __sb.Append("Success: ");
          __sb.Append(this.Success);
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 0:
              if (field.Type == TType.String) {
                Success = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetChan_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (Success != null && __isset.success) {
          field.Name = "success";
          field.Type = TType.String;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Arguments of SetActiveEffect: two independent string fields, effect as id 1 and channel as
    /// id 2, each with its own Isset flag.
    /// </summary>
    [Serializable]
    public class SetActiveEffect_args : TBase
    {
      private string _effect;
      private string _channel;

      [Serializable]
      public struct Isset
      {
        public bool effect;
        public bool channel;
      }

      public string Effect
      {
        get
        {
          return _effect;
        }
        set
        {
          __isset.effect = true;
          this._effect = value;
        }
      }

      public string Channel
      {
        get
        {
          return _channel;
        }
        set
        {
          __isset.channel = true;
          this._channel = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          // Null values print as nothing: Effect "fade" with no Channel gives
          // "SetActiveEffect_args(Effect: fade,Channel: )".
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetActiveEffect_args(");
          __sb.Append("Effect: ");
          __sb.Append(this.Effect);
          __sb.Append(",Channel: ");
          __sb.Append(this.Channel);
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Fields are matched by id, so their order on the wire does not matter; a repeated id
      /// overwrites the earlier value.
      /// </summary>
      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              if (field.Type == TType.String) {
                Effect = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                Channel = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetActiveEffect_args");
        oprot.WriteStructBegin(struc);
        // One TField is reused; each block sets name, type and id before WriteFieldBegin, so the
        // second write does not inherit the first's values.
        TField field = new TField();
        if (Effect != null && __isset.effect) {
          field.Name = "effect";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Effect);
          oprot.WriteFieldEnd();
        }
        // Channel is written independently of Effect, so either can be sent alone.
        if (Channel != null && __isset.channel) {
          field.Name = "channel";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Channel);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply struct for SetActiveEffect, holding an EffectResponse in field 0.
    /// </summary>
    [Serializable]
    public class SetActiveEffect_result : TBase
    {
      private EffectResponse _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public EffectResponse Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetActiveEffect_result(");
          __sb.Append("Success: ");
          __sb.Append(this.Success);
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 0:
              // A struct-typed field 0 gets a fresh EffectResponse that reads its own fields from
              // the stream; any other type at id 0 is skipped.
              if (field.Type == TType.Struct) {
                Success = new EffectResponse();
                Success.Read(iprot);
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetActiveEffect_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null response is left out, which the client turns into MissingResult.
        if (Success != null && __isset.success) {
          field.Name = "success";
          field.Type = TType.Struct;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          Success.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty arguments for IsChatBotEnabled.
    /// </summary>
    [Serializable]
    public class IsChatBotEnabled_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsChatBotEnabled_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("IsChatBotEnabled_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Bool reply: the value can't be null, so only the Isset flag decides whether field 0 is
    /// present.
    /// </summary>
    [Serializable]
    public class IsChatBotEnabled_result : TBase
    {
      private bool _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsChatBotEnabled_result(");
          __sb.Append("Success: ");
          __sb.Append(this.Success);
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 0:
              if (field.Type == TType.Bool) {
                Success = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("IsChatBotEnabled_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag guards this block: a fresh result writes no field, while an assigned false
        // is written as a real value.
        if (__isset.success) {
          field.Name = "success";
          field.Type = TType.Bool;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty arguments for IsRunning.
    /// </summary>
    [Serializable]
    public class IsRunning_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsRunning_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("IsRunning_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Bool reply for IsRunning, following the same Isset rule as IsChatBotEnabled_result.
    /// </summary>
    [Serializable]
    public class IsRunning_result : TBase
    {
      private bool _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public bool Success
      {
        get
        {
          return _success;
        }
        set
        {
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsRunning_result(");
          __sb.Append("Success: ");
          __sb.Append(this.Success);
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 0:
              if (field.Type == TType.Bool) {
                // A Bool-typed field 0 sets Success and its flag; with any other type the flag
                // stays false.
                Success = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("IsRunning_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Same flag-only guard as in IsChatBotEnabled_result.Write.
        if (__isset.success) {
          field.Name = "success";
          field.Type = TType.Bool;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }
  }
}
