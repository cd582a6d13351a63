/*
 * Holds the result of an effect request, a queue position and a message, and converts it to and
 * from the Thrift wire format. Each property setter marks its field in __isset. Write sends only
 * marked fields, and Read marks the ones it receives, so a field that was never sent stays
 * unmarked and keeps its default of 0 or null.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace TwitchBot
{
  [Serializable]
  public class EffectResponse : TBase
  {
    private int _qPosition;
    private string _msg;

    /// <summary>
    /// One flag per field, set to true once the matching property is assigned, including by Read;
    /// it lets a caller tell a received 0 or null from a field that was absent.
    /// </summary>
    [Serializable]
    public struct Isset
    {
      public bool qPosition;
      public bool msg;
    }

    public int QPosition
    {
      get
      {
        return _qPosition;
      }
      set
      {
        __isset.qPosition = true;
        this._qPosition = value;
      }
    }

    public string Msg
    {
      get
      {
        return _msg;
      }
      set
      {
        __isset.msg = true;
        this._msg = value;
      }
    }


    public Isset __isset;
    #region Standard Object Overrides

    
    /// <summary>
    /// Returns a string representation of this object.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("EffectResponse(");
        __sb.Append("QPosition: ");
        __sb.Append(this.QPosition);
        __sb.Append(",Msg: ");
        __sb.Append(this.Msg);
        __sb.Append(")");
        return __sb.ToString();
    }


    #endregion

    /// <summary>
    /// Reads fields until the Stop marker. Field 1 must be I32 and field 2 must be String, or the
    /// value is skipped; any unknown field ID is skipped as well, so extra fields do not cause an
    /// error.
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
            if (field.Type == TType.I32) {
              QPosition = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Msg = iprot.ReadString();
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
      TStruct struc = new TStruct("EffectResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // A QPosition that was never set is left out of the output entirely rather than written as
      // 0.
      if (__isset.qPosition) {
        field.Name = "qPosition";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(QPosition);
        oprot.WriteFieldEnd();
      }
      // Msg needs both its set flag and a non-null value, so assigning null writes nothing for
      // field 2.
      if (Msg != null && __isset.msg) {
        field.Name = "msg";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Msg);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

  }

}
