/*
 * Holds two optional strings, Url and Msg, and converts them to and from Thrift's ID-tagged field
 * encoding. Each setter stores the value and raises the matching flag in __isset. Write emits a
 * field only when its flag is up and its value is non-null. Read fills the object through the same
 * setters, so a decoded instance flags exactly the fields that arrived, while fields absent from
 * the input keep their previous values.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace ElroRia
{
  [Serializable]
  public class EffectInfo : TBase
  {
    private string _url;
    private string _msg;

    [Serializable]
    public struct Isset
    {
      public bool url;
      public bool msg;
    }

    public string Url
    {
      get
      {
        return _url;
      }
      set
      {
        __isset.url = true;
        this._url = value;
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

    /// <summary>
    /// Public and mutable: clearing a flag keeps the stored string but makes Write omit it.
    /// </summary>
    public Isset __isset;
    #region Standard Object Overrides

    public override string ToString()
    {
        System.Text.StringBuilder __sb = new System.Text.StringBuilder("EffectInfo(");
        __sb.Append("Url: ");
        __sb.Append(this.Url);
        __sb.Append(",Msg: ");
        __sb.Append(this.Msg);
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
        // Fields are dispatched by numeric ID. An unknown ID, or ID 1 or 2 arriving with a type
        // other than String, is skipped instead of failing.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String) {
              Url = iprot.ReadString();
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
      TStruct struc = new TStruct("EffectInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // Setting Url to null still raises the flag, but nothing is written for it, so a reader sees
      // Url as absent.
      if (Url != null && __isset.url) {
        field.Name = "url";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Url);
        oprot.WriteFieldEnd();
      }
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
