/*
 * Defines the reply structs for the service's calls and how each one reads and writes itself
 * through a Thrift TProtocol. Each class either has no fields and serializes as an empty struct,
 * or has a single field with ID 0 named success. That field's type is a bool, int, double, string,
 * the VideoStatus enum, a string list or a PremiumFeatures-to-bool map. Here the Success setter is
 * what raises __isset.success, and Write emits field 0 only when that flag is up and, for
 * reference types, the value is non-null. Read assigns through the same setter, so a value read in
 * survives re-serialization; unknown or mistyped fields are skipped instead of failing.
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
    /// <summary>
    /// Reply for SetBackgroundImage: one optional bool in field 0. Many later classes share this
    /// exact shape and differ only in class and struct name, so a change to how a bool reply is
    /// encoded here would need the same change there.
    /// </summary>
    [Serializable]
    public class SetBackgroundImage_result : TBase
    {
      /// <summary>
      /// Backing value that holds false until assigned; false on its own cannot tell an absent
      /// field from a real false, which is why __isset exists alongside it.
      /// </summary>
      private bool _success;

      /// <summary>
      /// Presence flags, one per field; as a struct it is held by value inside the object and
      /// starts with every flag false.
      /// </summary>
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
          // Any assignment marks the field present, including false. Example: Success = false sets
          // __isset.success to true, so Write emits field 0 with false instead of leaving it out.
          __isset.success = true;
          this._success = value;
        }
      }

      /// <summary>
      /// Public and mutable: clearing __isset.success by hand makes Write drop field 0 while
      /// _success keeps its old value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      /// <summary>
      /// Prints the raw value whether or not it was set, so an untouched reply reads
      /// SetBackgroundImage_result(Success: False).
      /// </summary>
      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetBackgroundImage_result(");
          __sb.Append("Success: ");
          __sb.Append(this.Success);
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Loops over incoming fields until the Stop marker. Field 0 with wire type Bool goes through
      /// the setter; anything else is passed to TProtocolUtil.Skip, including field 0 with another
      /// wire type, so the stream stays aligned for the next field.
      /// </summary>
      public void Read (TProtocol iprot)
      {
        TField field;
        iprot.ReadStructBegin();
        // Fields may arrive in any order and may repeat; a second field 0 simply overwrites the
        // first value.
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
          // ReadFieldEnd pairs with each ReadFieldBegin that did not return Stop; the Stop case
          // breaks out before reaching it.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes field 0 only when it is flagged present, then a Stop marker. A reply whose Success
      /// was never assigned comes out as an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetBackgroundImage_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.success) {
          field.Name = "success";
          field.Type = TType.Bool;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Success);
          oprot.WriteFieldEnd();
        }
        // The Stop marker is written whether or not field 0 was, so a reader can find the end of
        // the struct in both cases.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for SetWatermarkImage, with the same single-bool layout as SetBackgroundImage_result.
    /// </summary>
    [Serializable]
    public class SetWatermarkImage_result : TBase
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
          // Setting the flag together with the value keeps the two from drifting apart; Read
          // relies on this by assigning through the property, not the field.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetWatermarkImage_result(");
          __sb.Append("Success: ");
          __sb.Append(this.Success);
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Consumes one whole struct from iprot: ReadStructBegin, fields until Stop, then
      /// ReadStructEnd. Each Begin is paired with its End so the protocol's nesting stays balanced
      /// for whatever is read next.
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
        TStruct struc = new TStruct("SetWatermarkImage_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Example: a fresh instance with no setter call writes only the Stop marker, and a reader
        // of those bytes ends with __isset.success false.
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
    /// Reply for shouldDisconnect carrying an optional bool; its lower-case name is used as it
    /// stands in both ToString and TStruct.
    /// </summary>
    [Serializable]
    public class shouldDisconnect_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("shouldDisconnect_result(");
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
              // Only a Bool-typed field 0 is accepted. When the field is missing, Success keeps
              // its default false and stays unflagged.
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
        TStruct struc = new TStruct("shouldDisconnect_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The header carries the name success, type Bool and ID 0; the Read methods here match on
        // ID and type, not on the name.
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
    /// Reply for GetShowUe with one bool in field 0.
    /// </summary>
    [Serializable]
    public class GetShowUe_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetShowUe_result(");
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
          // ReadFieldBegin returns the next field header; a Stop type ends the loop before
          // ReadFieldEnd is called.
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
        TStruct struc = new TStruct("GetShowUe_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The guard keeps an unset reply from claiming false; otherwise the reader would treat the
        // default false as a real answer.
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
    /// Reply for GetShowBackground with one optional bool in field 0.
    /// </summary>
    [Serializable]
    public class GetShowBackground_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetShowBackground_result(");
          __sb.Append("Success: ");
          __sb.Append(this.Success);
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Unrecognised field IDs fall to the default branch and are skipped whole, including nested
      /// structs or containers, so a sender that adds fields can still be read.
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
        TStruct struc = new TStruct("GetShowBackground_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.success) {
          field.Name = "success";
          field.Type = TType.Bool;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          // WriteBool emits the value after WriteFieldBegin has declared type Bool, which is the
          // type Read checks before calling ReadBool.
          oprot.WriteBool(Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetHardwareAutoGESupported holding one optional bool.
    /// </summary>
    [Serializable]
    public class GetHardwareAutoGESupported_result : TBase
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
          // Flag first, then value; both change on every assignment, so there is no path that
          // stores a value without marking it present.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetHardwareAutoGESupported_result(");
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

      /// <summary>
      /// An unset reply writes an empty struct, which reads back as Success false with
      /// __isset.success false.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetHardwareAutoGESupported_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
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
    /// Reply whose field 0 is a map from PremiumFeatures to bool, sent on the wire as I32 keys and
    /// Bool values.
    /// </summary>
    [Serializable]
    public class GetTierFeatures_result : TBase
    {
      /// <summary>
      /// A reference type, so it can be null even while flagged as set; Write checks both
      /// conditions.
      /// </summary>
      private Dictionary<PremiumFeatures, bool> _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public Dictionary<PremiumFeatures, bool> Success
      {
        get
        {
          return _success;
        }
        set
        {
          // The setter stores the given dictionary itself, so later changes the caller makes to
          // that dictionary show up when this reply is written.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetTierFeatures_result(");
          __sb.Append("Success: ");
          // Appending a Dictionary prints its type name through ToString, not its entries; a null
          // map appends nothing.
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
              if (field.Type == TType.Map) {
                {
                  // A fresh dictionary replaces any earlier one, so if field 0 repeats only the
                  // last map is kept.
                  Success = new Dictionary<PremiumFeatures, bool>();
                  TMap _map0 = iprot.ReadMapBegin();
                  // Reads exactly the count the header announced. With a count of 0 the result is
                  // an empty, non-null map that is still flagged as set.
                  for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
                  {
                    PremiumFeatures _key2;
                    bool _val3;
                    // The cast accepts any int, so a key with no matching PremiumFeatures member
                    // is kept as that numeric value.
                    _key2 = (PremiumFeatures)iprot.ReadI32();
                    _val3 = iprot.ReadBool();
                    // Indexer assignment lets a duplicate key overwrite: pairs (3, true) then (3,
                    // false) leave a single entry 3 -> false.
                    Success[_key2] = _val3;
                  }
                  iprot.ReadMapEnd();
                }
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
        TStruct struc = new TStruct("GetTierFeatures_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Both checks matter: an unset map is left out, and a map flagged as set but null is also
        // left out instead of failing on Success.Count.
        if (Success != null && __isset.success) {
          field.Name = "success";
          field.Type = TType.Map;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          {
            // The header states the key type, value type and count up front, so Count must match
            // the number of pairs written in the loop below.
            oprot.WriteMapBegin(new TMap(TType.I32, TType.Bool, Success.Count));
            // Walks the keys and looks each value up again, writing each key as its underlying
            // int. Example: a map {1: true} writes header (I32, Bool, 1), then 1 and true.
            foreach (PremiumFeatures _iter4 in Success.Keys)
            {
              oprot.WriteI32((int)_iter4);
              oprot.WriteBool(Success[_iter4]);
            }
            oprot.WriteMapEnd();
          }
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for IsCameraConnected with one optional bool.
    /// </summary>
    [Serializable]
    public class IsCameraConnected_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsCameraConnected_result(");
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
              // A Bool-typed field 0 goes through the setter; a field 0 of any other type is
              // skipped and leaves the reply unset.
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
        TStruct struc = new TStruct("IsCameraConnected_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Field 0 is written only after the setter has run; otherwise just the Stop marker goes
        // out.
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
    /// Reply for IsCameraOpened with one optional bool in field 0.
    /// </summary>
    [Serializable]
    public class IsCameraOpened_result : TBase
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
          // Raising the flag here is what later makes Write include the value.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsCameraOpened_result(");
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
              // A repeated Bool field 0 overwrites the earlier value; the last one read wins.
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
        TStruct struc = new TStruct("IsCameraOpened_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Example: Success = true writes a Bool field with ID 0 and value true, then Stop.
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
    /// Reply carrying a string in field 0.
    /// </summary>
    [Serializable]
    public class GetProcessUsingCamera_result : TBase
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
          // Assigning null still marks the field as set, but Write then leaves it out, so a reader
          // sees it unset with Success null.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetProcessUsingCamera_result(");
          __sb.Append("Success: ");
          // A null string appends nothing, giving GetProcessUsingCamera_result(Success: ).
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
              // Accepts only a String-typed field 0. An empty string is kept and flagged as set,
              // unlike null.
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
        TStruct struc = new TStruct("GetProcessUsingCamera_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The null check keeps WriteString from being handed a null value; unset and null both
        // produce an empty struct.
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
    /// Reply for IsObsAppConnected holding one optional bool.
    /// </summary>
    [Serializable]
    public class IsObsAppConnected_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsObsAppConnected_result(");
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
              // Mistyped or missing field 0 leaves Success false with no flag, the same state as a
              // fresh instance.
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
        TStruct struc = new TStruct("IsObsAppConnected_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The flag, not the value, decides whether field 0 is written, so false is sent when it
        // was explicitly set.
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
    /// Reply for IsShowNoSupportTransparentWarning with one bool in field 0.
    /// </summary>
    [Serializable]
    public class IsShowNoSupportTransparentWarning_result : TBase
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
          // Every assignment, from Read or from a handler, goes through here and raises the
          // presence flag.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsShowNoSupportTransparentWarning_result(");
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
        TStruct struc = new TStruct("IsShowNoSupportTransparentWarning_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An unset reply serializes as an empty struct; a set one adds a single Bool field before
        // Stop.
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
    /// Reply for SetCamera with no fields: it carries no data, only an empty struct body that can
    /// still be encoded as the call's reply.
    /// </summary>
    [Serializable]
    public class SetCamera_result : TBase
    {
      #region Standard Object Overrides

      /// <summary>
      /// With no fields the text is just the class name and empty parentheses: SetCamera_result().
      /// </summary>
      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetCamera_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Reads and discards every field until Stop, so any content in the reply is ignored rather
      /// than rejected.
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

      /// <summary>
      /// Writes an empty struct (begin, Stop, end); no TField is created because there is nothing
      /// to emit.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetCamera_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetAnimationConfigFileName; it has no state and no __isset.
    /// </summary>
    [Serializable]
    public class SetAnimationConfigFileName_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAnimationConfigFileName_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// The switch has only a default branch, so every incoming field is skipped with
      /// TProtocolUtil.Skip.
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

      /// <summary>
      /// Produces the same bytes for every instance, since there is nothing to vary.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetAnimationConfigFileName_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetAnimationUpdateFileName, shaped like SetAnimationConfigFileName_result.
    /// </summary>
    [Serializable]
    public class SetAnimationUpdateFileName_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAnimationUpdateFileName_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Tolerates any fields present by skipping them, then consumes the struct end.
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

      /// <summary>
      /// Begin, Stop, end: the minimal encoding of a struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetAnimationUpdateFileName_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetCamera with a string in field 0.
    /// </summary>
    [Serializable]
    public class GetCamera_result : TBase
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
          // Any string, including null or empty, sets the flag; Write still drops null.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCamera_result(");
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
              // Only wire type String is decoded; a field 0 of another type is skipped and Success
              // stays null and unflagged.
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
        TStruct struc = new TStruct("GetCamera_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Requires both non-null and set. Example: Success = "" is written as an empty String
        // field, while Success = null writes only Stop.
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
    /// Reply for GetCallingExe with a string in field 0.
    /// </summary>
    [Serializable]
    public class GetCallingExe_result : TBase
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
          // Stores the reference as given, with no trimming or validation.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCallingExe_result(");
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
              // A repeated String field 0 replaces the earlier value.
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
        TStruct struc = new TStruct("GetCallingExe_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The same null and flag guard as the other string replies; an unset reply reads back with
        // Success null.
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
    /// Reply carrying a 32-bit int in field 0.
    /// </summary>
    [Serializable]
    public class GetUeFeedbackFlags_result : TBase
    {
      /// <summary>
      /// The default is 0, so an unset reply and a reply of 0 differ only in __isset.success.
      /// </summary>
      private int _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public int Success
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetUeFeedbackFlags_result(");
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
              // Requires wire type I32; a value sent as another integer width is skipped, not
              // converted.
              if (field.Type == TType.I32) {
                Success = iprot.ReadI32();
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
        TStruct struc = new TStruct("GetUeFeedbackFlags_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // No null check is needed for a value type, so only the flag decides whether field 0 is
        // written.
        if (__isset.success) {
          field.Name = "success";
          field.Type = TType.I32;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          // Written as a signed 32-bit value, so negative values round-trip unchanged.
          oprot.WriteI32(Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply whose field 0 is a list of strings.
    /// </summary>
    [Serializable]
    public class GetAvailableCameras_result : TBase
    {
      private List<string> _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      /// <summary>
      /// Holds the list reference itself; changes made to that list before Write are what get
      /// serialized.
      /// </summary>
      public List<string> Success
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetAvailableCameras_result(");
          __sb.Append("Success: ");
          // Appending a List prints its type name, not its items, so ToString does not show the
          // strings.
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
              if (field.Type == TType.List) {
                {
                  // A new list is made on each read, so a repeated field 0 replaces the earlier
                  // list instead of appending to it.
                  Success = new List<string>();
                  TList _list5 = iprot.ReadListBegin();
                  // Reads exactly the announced count, in wire order. Example: header (String, 2)
                  // followed by "a" and "b" yields ["a", "b"]; a count of 0 gives an empty,
                  // non-null list that is still flagged as set.
                  for( int _i6 = 0; _i6 < _list5.Count; ++_i6)
                  {
                    // The null start value is overwritten at once by ReadString.
                    string _elem7 = null;
                    _elem7 = iprot.ReadString();
                    Success.Add(_elem7);
                  }
                  iprot.ReadListEnd();
                }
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
        TStruct struc = new TStruct("GetAvailableCameras_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omitted when null or unset; an empty list is still written, with count 0.
        if (Success != null && __isset.success) {
          field.Name = "success";
          field.Type = TType.List;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          {
            // The header declares element type String and the list's Count, and elements follow in
            // list order.
            oprot.WriteListBegin(new TList(TType.String, Success.Count));
            foreach (string _iter8 in Success)
            {
              oprot.WriteString(_iter8);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for EnumerateCameras, with field 0 holding a list of strings, the same layout as
    /// GetAvailableCameras_result.
    /// </summary>
    [Serializable]
    public class EnumerateCameras_result : TBase
    {
      private List<string> _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      /// <summary>
      /// A null list may be assigned and is flagged as set, but Write will not emit it.
      /// </summary>
      public List<string> Success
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("EnumerateCameras_result(");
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
              if (field.Type == TType.List) {
                {
                  // Replaces any previous list before filling it, so entries from an earlier read
                  // do not linger.
                  Success = new List<string>();
                  TList _list9 = iprot.ReadListBegin();
                  // The loop bound comes from the list header, so exactly that many strings are
                  // consumed from iprot.
                  for( int _i10 = 0; _i10 < _list9.Count; ++_i10)
                  {
                    string _elem11 = null;
                    _elem11 = iprot.ReadString();
                    Success.Add(_elem11);
                  }
                  iprot.ReadListEnd();
                }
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
        TStruct struc = new TStruct("EnumerateCameras_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Both conditions must hold; otherwise the struct contains only Stop.
        if (Success != null && __isset.success) {
          field.Name = "success";
          field.Type = TType.List;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          {
            oprot.WriteListBegin(new TList(TType.String, Success.Count));
            // Each element is written with WriteString in iteration order, matching the order Read
            // adds them back.
            foreach (string _iter12 in Success)
            {
              oprot.WriteString(_iter12);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for AddEffectName; no value is returned to the caller.
    /// </summary>
    [Serializable]
    public class AddEffectName_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("AddEffectName_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips whatever fields arrive, then consumes the struct end so the stream stays aligned.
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

      /// <summary>
      /// Writes only Stop inside the struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("AddEffectName_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for RemoveEffectName.
    /// </summary>
    [Serializable]
    public class RemoveEffectName_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("RemoveEffectName_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Every field goes to the default branch and is skipped whole, whatever its type.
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

      /// <summary>
      /// Identical output for every instance: an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("RemoveEffectName_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for FinishAddEffect.
    /// </summary>
    [Serializable]
    public class FinishAddEffect_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("FinishAddEffect_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Reads to the Stop marker without keeping anything.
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

      /// <summary>
      /// No fields, so only the Stop marker is written between begin and end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("FinishAddEffect_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetChannelOauth; it carries no data in either direction of serialization.
    /// </summary>
    [Serializable]
    public class SetChannelOauth_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetChannelOauth_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Unknown content is skipped rather than treated as an error.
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

      /// <summary>
      /// Serializes as an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetChannelOauth_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetEffectTimer.
    /// </summary>
    [Serializable]
    public class SetEffectTimer_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEffectTimer_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// The loop ends only on Stop; every other field is skipped.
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

      /// <summary>
      /// Begin, Stop, end, with nothing in between.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetEffectTimer_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetImgStatus with one optional bool.
    /// </summary>
    [Serializable]
    public class GetImgStatus_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetImgStatus_result(");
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
              // A Bool field 0 is stored through the setter; other types at ID 0 are skipped.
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
        TStruct struc = new TStruct("GetImgStatus_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Field 0 goes out only when flagged, so an unset reply is distinguishable from false on
        // the wire.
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
    /// Empty reply for SetBlurLevel.
    /// </summary>
    [Serializable]
    public class SetBlurLevel_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetBlurLevel_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips any fields until Stop.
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

      /// <summary>
      /// Writes an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetBlurLevel_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetBlurAlphaParameters.
    /// </summary>
    [Serializable]
    public class SetBlurAlphaParameters_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetBlurAlphaParameters_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Reads past everything to Stop, keeping nothing.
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

      /// <summary>
      /// Only the Stop marker is written inside the struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetBlurAlphaParameters_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetPsySegQuality.
    /// </summary>
    [Serializable]
    public class SetPsySegQuality_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetPsySegQuality_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// All fields go to the default branch and are skipped.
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

      /// <summary>
      /// Same empty encoding as the other no-field replies.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetPsySegQuality_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetOverrideResolution.
    /// </summary>
    [Serializable]
    public class SetOverrideResolution_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetOverrideResolution_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Tolerates unexpected fields by skipping them whole.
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

      /// <summary>
      /// Emits an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetOverrideResolution_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetPsySegFrameSkip.
    /// </summary>
    [Serializable]
    public class SetPsySegFrameSkip_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetPsySegFrameSkip_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Nothing is stored; the method only advances iprot past the struct.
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

      /// <summary>
      /// Begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetPsySegFrameSkip_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetEnablePsySegFrameSkip.
    /// </summary>
    [Serializable]
    public class SetEnablePsySegFrameSkip_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnablePsySegFrameSkip_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Every field is skipped until Stop.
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

      /// <summary>
      /// Writes the minimal empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetEnablePsySegFrameSkip_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for SetBackgroundVideo carrying one optional bool, unlike most Set replies here, which
    /// are empty.
    /// </summary>
    [Serializable]
    public class SetBackgroundVideo_result : TBase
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
          // The flag goes up on every assignment, so a handler's false is still reported.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetBackgroundVideo_result(");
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
              // Only a Bool field 0 is taken; anything else is skipped.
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
        TStruct struc = new TStruct("SetBackgroundVideo_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // With the flag down only Stop is written.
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
    /// Reply whose field 0 is a VideoStatus value, sent as I32.
    /// </summary>
    [Serializable]
    public class GetVideoStatus_result : TBase
    {
      /// <summary>
      /// Starts at the enum's zero value; only __isset.success tells whether a status was actually
      /// received.
      /// </summary>
      private ElroRia.VideoStatus _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public ElroRia.VideoStatus Success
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetVideoStatus_result(");
          __sb.Append("Success: ");
          // Appending an enum prints its member name, or the plain number when no member matches.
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
              if (field.Type == TType.I32) {
                // The cast from int does no range check: an int with no matching VideoStatus
                // member is stored as that number.
                Success = (ElroRia.VideoStatus)iprot.ReadI32();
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
        TStruct struc = new TStruct("GetVideoStatus_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Gated on the flag only; a value type cannot be null.
        if (__isset.success) {
          field.Name = "success";
          field.Type = TType.I32;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          // Converted back to its underlying int so the wire type matches the I32 that Read checks
          // for.
          oprot.WriteI32((int)Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply carrying a double in field 0.
    /// </summary>
    [Serializable]
    public class GetVideoPosition_result : TBase
    {
      /// <summary>
      /// The default is 0.0, so the presence flag is the only way to tell an unset position from a
      /// real 0.0.
      /// </summary>
      private double _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public double Success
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetVideoPosition_result(");
          __sb.Append("Success: ");
          // Appends the double through its default formatting.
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
              // Only wire type Double is accepted; an integer-typed field 0 is skipped, leaving
              // 0.0 and unset.
              if (field.Type == TType.Double) {
                Success = iprot.ReadDouble();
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
        TStruct struc = new TStruct("GetVideoPosition_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A value of 0.0 is still written when flagged, because the guard checks the flag, not the
        // value.
        if (__isset.success) {
          field.Name = "success";
          field.Type = TType.Double;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetVideoDuration with a double in field 0, the same layout as
    /// GetVideoPosition_result.
    /// </summary>
    [Serializable]
    public class GetVideoDuration_result : TBase
    {
      private double _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public double Success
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetVideoDuration_result(");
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
              // A Double field 0 goes through the setter; other types are skipped.
              if (field.Type == TType.Double) {
                Success = iprot.ReadDouble();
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
        TStruct struc = new TStruct("GetVideoDuration_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Field 0 is written only when set; otherwise the struct is empty.
        if (__isset.success) {
          field.Name = "success";
          field.Type = TType.Double;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for IsVideoEoS with one optional bool.
    /// </summary>
    [Serializable]
    public class IsVideoEoS_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsVideoEoS_result(");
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
              // A missing or mistyped field 0 leaves the default false with the flag down.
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
        TStruct struc = new TStruct("IsVideoEoS_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when flagged, so a reader can tell an answered false from no answer.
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
    /// Reply for IsVideoError with one optional bool.
    /// </summary>
    [Serializable]
    public class IsVideoError_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsVideoError_result(");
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
              // The last Bool field 0 read wins if it repeats.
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
        TStruct struc = new TStruct("IsVideoError_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An empty struct is written when Success was never assigned.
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
    /// Reply for GetPreviewPanelOnly with one optional bool.
    /// </summary>
    [Serializable]
    public class GetPreviewPanelOnly_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPreviewPanelOnly_result(");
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
              // Assigning through Success here raises the flag so a later Write re-emits the
              // value.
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
        TStruct struc = new TStruct("GetPreviewPanelOnly_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag gates field 0; its value is written as is.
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
    /// Empty reply for SetEnableRestoreVideobackground; its Get counterpart below carries a bool.
    /// </summary>
    [Serializable]
    public class SetEnableRestoreVideobackground_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableRestoreVideobackground_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips any fields to Stop.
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

      /// <summary>
      /// Begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetEnableRestoreVideobackground_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetEnableRestoreVideobackground with one optional bool.
    /// </summary>
    [Serializable]
    public class GetEnableRestoreVideobackground_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetEnableRestoreVideobackground_result(");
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
              // Only a Bool field 0 is stored.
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
        TStruct struc = new TStruct("GetEnableRestoreVideobackground_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Unset replies serialize with no field 0.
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
    /// Empty reply for SetRestoreVideoLoop, paired with the bool-carrying
    /// GetRestoreVideoLoop_result.
    /// </summary>
    [Serializable]
    public class SetRestoreVideoLoop_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRestoreVideoLoop_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Every field is skipped; nothing is kept.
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

      /// <summary>
      /// Writes an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetRestoreVideoLoop_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetRestoreVideoLoop with one optional bool.
    /// </summary>
    [Serializable]
    public class GetRestoreVideoLoop_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRestoreVideoLoop_result(");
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
              // Mistyped field 0 is skipped and Success stays unflagged.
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
        TStruct struc = new TStruct("GetRestoreVideoLoop_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Field 0 appears only after the setter has run.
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
    /// Empty reply for SetRestoreVideoPosition.
    /// </summary>
    [Serializable]
    public class SetRestoreVideoPosition_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRestoreVideoPosition_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Reads past all fields to Stop.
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

      /// <summary>
      /// Only Stop inside the struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetRestoreVideoPosition_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetRestoreVideoPosition with a double in field 0.
    /// </summary>
    [Serializable]
    public class GetRestoreVideoPosition_result : TBase
    {
      private double _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public double Success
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRestoreVideoPosition_result(");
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
              // Only Double is accepted at ID 0; other types are skipped.
              if (field.Type == TType.Double) {
                Success = iprot.ReadDouble();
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
        TStruct struc = new TStruct("GetRestoreVideoPosition_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A flagged 0.0 is still written; an unflagged value is not.
        if (__isset.success) {
          field.Name = "success";
          field.Type = TType.Double;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetRestoreVideoUri.
    /// </summary>
    [Serializable]
    public class SetRestoreVideoUri_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRestoreVideoUri_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips any fields until Stop.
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

      /// <summary>
      /// Writes an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetRestoreVideoUri_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetRestoreVideoUri with a string in field 0.
    /// </summary>
    [Serializable]
    public class GetRestoreVideoUri_result : TBase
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
          // A null assignment is flagged but later dropped by Write.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRestoreVideoUri_result(");
          __sb.Append("Success: ");
          // A null Success appends nothing after "Success: ".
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
              // Only a String field 0 is decoded; an empty string is kept and flagged.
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
        TStruct struc = new TStruct("GetRestoreVideoUri_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Both conditions are required; a null or unset value yields an empty struct.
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
    /// Empty reply for SetRestoreVideoLimited.
    /// </summary>
    [Serializable]
    public class SetRestoreVideoLimited_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRestoreVideoLimited_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Every field goes to the default branch and is skipped.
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

      /// <summary>
      /// Begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetRestoreVideoLimited_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetRestoreVideoLimited with one optional bool.
    /// </summary>
    [Serializable]
    public class GetRestoreVideoLimited_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRestoreVideoLimited_result(");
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
              // A Bool field 0 goes through the setter; anything else is skipped.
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
        TStruct struc = new TStruct("GetRestoreVideoLimited_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when flagged.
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
    /// Reply for GetIsNeedRestoreVideoFromConfig with one optional bool.
    /// </summary>
    [Serializable]
    public class GetIsNeedRestoreVideoFromConfig_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetIsNeedRestoreVideoFromConfig_result(");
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
              // Missing field 0 leaves false and unset, matching a fresh instance.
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
        TStruct struc = new TStruct("GetIsNeedRestoreVideoFromConfig_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The flag decides; the value is then written unchanged.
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
    /// Empty reply for SetVideoBackgroundTimer.
    /// </summary>
    [Serializable]
    public class SetVideoBackgroundTimer_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetVideoBackgroundTimer_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips all fields to Stop.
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

      /// <summary>
      /// Writes the empty struct encoding.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetVideoBackgroundTimer_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetReplaceInitBg; the matching Get reply carries a bool.
    /// </summary>
    [Serializable]
    public class SetReplaceInitBg_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetReplaceInitBg_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Nothing is stored; iprot is only advanced.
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

      /// <summary>
      /// Begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetReplaceInitBg_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetReplaceInitBg with one optional bool.
    /// </summary>
    [Serializable]
    public class GetReplaceInitBg_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetReplaceInitBg_result(");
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
              // Only a Bool-typed field 0 is stored.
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
        TStruct struc = new TStruct("GetReplaceInitBg_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An unset reply writes no field 0.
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
    /// Empty reply for SetSplashScreenPath.
    /// </summary>
    [Serializable]
    public class SetSplashScreenPath_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetSplashScreenPath_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips any fields until Stop.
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

      /// <summary>
      /// Writes an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetSplashScreenPath_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply whose field 0 is a list of strings, the same layout as GetAvailableCameras_result.
    /// </summary>
    [Serializable]
    public class GetAvailableLipSyncMicrophones_result : TBase
    {
      private List<string> _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public List<string> Success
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetAvailableLipSyncMicrophones_result(");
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
              if (field.Type == TType.List) {
                {
                  // A new list replaces any earlier one, so a repeated field 0 keeps only the last
                  // list.
                  Success = new List<string>();
                  TList _list13 = iprot.ReadListBegin();
                  // Exactly the announced count is read; a count of 0 leaves an empty list that is
                  // still flagged as set.
                  for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
                  {
                    string _elem15 = null;
                    _elem15 = iprot.ReadString();
                    Success.Add(_elem15);
                  }
                  iprot.ReadListEnd();
                }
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
        TStruct struc = new TStruct("GetAvailableLipSyncMicrophones_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null or unset list is left out; an empty list is written with count 0.
        if (Success != null && __isset.success) {
          field.Name = "success";
          field.Type = TType.List;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          {
            // The header declares String elements and the current Count before the items are
            // written in order.
            oprot.WriteListBegin(new TList(TType.String, Success.Count));
            foreach (string _iter16 in Success)
            {
              oprot.WriteString(_iter16);
            }
            oprot.WriteListEnd();
          }
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetHasVideoClient with one optional bool.
    /// </summary>
    [Serializable]
    public class GetHasVideoClient_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetHasVideoClient_result(");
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
              // A Bool field 0 is stored through the setter.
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
        TStruct struc = new TStruct("GetHasVideoClient_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Field 0 is written only when flagged.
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
    /// Empty reply for SetForwardVideoToBackground.
    /// </summary>
    [Serializable]
    public class SetForwardVideoToBackground_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetForwardVideoToBackground_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips any fields to Stop.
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

      /// <summary>
      /// Begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetForwardVideoToBackground_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetAggressive.
    /// </summary>
    [Serializable]
    public class SetAggressive_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAggressive_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Every field is skipped whatever its type.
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

      /// <summary>
      /// Writes an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetAggressive_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for CaptureSnapshot with one optional bool.
    /// </summary>
    [Serializable]
    public class CaptureSnapshot_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("CaptureSnapshot_result(");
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
              // Only a Bool field 0 is accepted.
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
        TStruct struc = new TStruct("CaptureSnapshot_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The flag gates field 0; false is sent when explicitly set.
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
    /// Reply for GetNeedPromptClosing3rdApp with one optional bool.
    /// </summary>
    [Serializable]
    public class GetNeedPromptClosing3rdApp_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetNeedPromptClosing3rdApp_result(");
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
              // A mistyped field 0 is skipped, leaving Success unset.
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
        TStruct struc = new TStruct("GetNeedPromptClosing3rdApp_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only after the setter has run.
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
    /// Reply for GetLastVideoIsStop with one optional bool.
    /// </summary>
    [Serializable]
    public class GetLastVideoIsStop_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastVideoIsStop_result(");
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
              // The last Bool field 0 read wins.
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
        TStruct struc = new TStruct("GetLastVideoIsStop_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An unset reply serializes as an empty struct.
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
    /// Empty reply for SetPreviewingSnapshot.
    /// </summary>
    [Serializable]
    public class SetPreviewingSnapshot_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetPreviewingSnapshot_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips all fields to Stop.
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

      /// <summary>
      /// Begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetPreviewingSnapshot_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetEnableTypingPreset.
    /// </summary>
    [Serializable]
    public class SetEnableTypingPreset_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableTypingPreset_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Nothing is kept from the incoming fields.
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

      /// <summary>
      /// Writes an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetEnableTypingPreset_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetTurnOffPanelAfterEndSession.
    /// </summary>
    [Serializable]
    public class SetTurnOffPanelAfterEndSession_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetTurnOffPanelAfterEndSession_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Every field is skipped.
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

      /// <summary>
      /// Only Stop inside the struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetTurnOffPanelAfterEndSession_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for IsUERunning with one optional bool.
    /// </summary>
    [Serializable]
    public class IsUERunning_result : TBase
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsUERunning_result(");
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
              // A Bool field 0 goes through the setter; other types are skipped.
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
        TStruct struc = new TStruct("IsUERunning_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Field 0 is written only when flagged.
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
    /// Empty reply for SetEnableHandTracker.
    /// </summary>
    [Serializable]
    public class SetEnableHandTracker_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableHandTracker_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips every field until Stop.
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

      /// <summary>
      /// Writes an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetEnableHandTracker_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply for GetLastPsySegError with an int in field 0.
    /// </summary>
    [Serializable]
    public class GetLastPsySegError_result : TBase
    {
      /// <summary>
      /// The default is 0, so the flag is what separates an unset reply from a reported 0.
      /// </summary>
      private int _success;

      [Serializable]
      public struct Isset
      {
        public bool success;
      }

      public int Success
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
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastPsySegError_result(");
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
              // Only wire type I32 is decoded at ID 0.
              if (field.Type == TType.I32) {
                Success = iprot.ReadI32();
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
        TStruct struc = new TStruct("GetLastPsySegError_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Gated on the flag only; no null check applies to an int.
        if (__isset.success) {
          field.Name = "success";
          field.Type = TType.I32;
          field.ID = 0;
          oprot.WriteFieldBegin(field);
          // Written as a signed 32-bit value, so negative codes round-trip unchanged.
          oprot.WriteI32(Success);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply for SetLastPsySegError; the Get counterpart above carries the int.
    /// </summary>
    [Serializable]
    public class SetLastPsySegError_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetLastPsySegError_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips all fields to Stop.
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

      /// <summary>
      /// Begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetLastPsySegError_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply that CancelEffectAnimation_Process writes after its handler returns.
    /// </summary>
    [Serializable]
    public class CancelEffectAnimation_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("CancelEffectAnimation_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// A caller reading this reply consumes the struct and keeps nothing.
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

      /// <summary>
      /// The whole reply payload is an empty struct, so the caller learns only that the call
      /// finished.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("CancelEffectAnimation_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply written by SetEnableMultiplePerson_Process.
    /// </summary>
    [Serializable]
    public class SetEnableMultiplePerson_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableMultiplePerson_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// All incoming fields are skipped.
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

      /// <summary>
      /// Writes begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetEnableMultiplePerson_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply written by SetEnableEyeTracking_Process.
    /// </summary>
    [Serializable]
    public class SetEnableEyeTracking_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableEyeTracking_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Every field is skipped until Stop.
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

      /// <summary>
      /// Writes an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetEnableEyeTracking_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply written by SetLogout_Process.
    /// </summary>
    [Serializable]
    public class SetLogout_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetLogout_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips any fields present.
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

      /// <summary>
      /// Begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetLogout_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Reply written by SetEnableAvatarCreator_Process, whose field 0 holds the handler's bool.
    /// </summary>
    [Serializable]
    public class SetEnableAvatarCreator_result : TBase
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
          // SetEnableAvatarCreator_Process assigns through this setter, which raises the flag so
          // Write includes the handler's answer.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableAvatarCreator_result(");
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
              // A Bool field 0 is stored; other types at ID 0 are skipped.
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
        TStruct struc = new TStruct("SetEnableAvatarCreator_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Example: a handler returning false still produces a Bool field 0 with false, because the
        // processor's assignment flagged it.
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
    /// Reply written by SetRealIdImage_Process, carrying the handler's bool in field 0.
    /// </summary>
    [Serializable]
    public class SetRealIdImage_result : TBase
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
          // The processor sets this from the handler's return value, so the flag is up by the time
          // Write runs.
          __isset.success = true;
          this._success = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRealIdImage_result(");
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
              // Only a Bool-typed field 0 is accepted.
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
        TStruct struc = new TStruct("SetRealIdImage_result");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Field 0 appears only when flagged; otherwise the reply is an empty struct.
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
    /// Empty reply written by SetAvatarLockState_Process.
    /// </summary>
    [Serializable]
    public class SetAvatarLockState_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAvatarLockState_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Skips every field until Stop.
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

      /// <summary>
      /// Writes an empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetAvatarLockState_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty reply written by SetCustomAvatarPath_Process.
    /// </summary>
    [Serializable]
    public class SetCustomAvatarPath_result : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetCustomAvatarPath_result(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// All incoming fields are skipped.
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

      /// <summary>
      /// Begin, Stop, end: the caller receives only the fact that the call completed.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetCustomAvatarPath_result");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }
  }
}
