/*
 * Defines one Thrift struct per ElroRiaService call, named after the call with an _args suffix,
 * nested inside the partial ElroRiaService class; each carries that call's parameters and reads or
 * writes itself through a TProtocol. Every class follows one pattern: a private backing field per
 * parameter; a property setter that also raises the matching flag in a public Isset struct; a
 * Write that emits only flagged fields, where reference types must also be non-null, under fixed
 * numeric IDs; and a Read that loops over incoming fields until Stop, dispatching on ID and type
 * and skipping anything else. Classes with no parameters write an empty struct and read by
 * skipping every field. Field IDs and wire types, not property names, decide compatibility with
 * the peer.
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
    /// Holds one binary value under field ID 1 with the wire name url. Thrift carries binary data
    /// with the String field type. Read therefore pairs a String type check with ReadBinary, and
    /// Write pairs TType.String with WriteBinary; using ReadString instead would decode the bytes
    /// as text.
    /// </summary>
    [Serializable]
    public class SetBackgroundImage_args : TBase
    {
      /// <summary>
      /// Backing store for Url. It is only reached through the property, so every assignment also
      /// passes through the flag update.
      /// </summary>
      private byte[] _url;

      [Serializable]
      public struct Isset
      {
        public bool url;
      }

      public byte[] Url
      {
        get
        {
          return _url;
        }
        set
        {
          // The flag is raised before the value is stored and is never lowered by this class, so
          // once Url is assigned, even to null, the flag stays true.
          __isset.url = true;
          this._url = value;
        }
      }

      /// <summary>
      /// Public, mutable struct: a caller can clear __isset.url to make Write omit the bytes while
      /// Url still holds them.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetBackgroundImage_args(");
          __sb.Append("Url: ");
          // StringBuilder.Append(object) on a byte array writes the array's type name,
          // System.Byte[], not its contents. A null Url appends nothing.
          __sb.Append(this.Url);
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
          // Stop ends the loop. Fields before it may arrive in any order, and each is handled by
          // its ID.
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            case 1:
              // A field 1 of any other type is passed to Skip, which leaves Url and its flag as
              // they were before Read.
              if (field.Type == TType.String) {
                Url = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Called for every field, whether kept or skipped, so each ReadFieldBegin is matched.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetBackgroundImage_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Both conditions are required. A flagged but null Url writes nothing for ID 1, so the
        // output is an empty struct containing only the Stop marker.
        if (Url != null && __isset.url) {
          field.Name = "url";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Url);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Three parameters, each optional on the wire: binary url under ID 1, a WatermarkLocation enum
    /// under ID 2 carried as a 32-bit integer, and a double scale under ID 3.
    /// </summary>
    [Serializable]
    public class SetWatermarkImage_args : TBase
    {
      private byte[] _url;
      /// <summary>
      /// Enum backing field. Its default is the enum's zero value, which cannot be told apart from
      /// an explicit zero unless __isset.loc is checked.
      /// </summary>
      private ElroRia.WatermarkLocation _loc;
      private double _scale;

      [Serializable]
      public struct Isset
      {
        public bool url;
        public bool loc;
        /// <summary>
        /// Three independent flags. Example: a new instance with only Scale = 0.5 assigned has
        /// scale true and the other two false, so Write emits field 3 alone.
        /// </summary>
        public bool scale;
      }

      public byte[] Url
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

      public ElroRia.WatermarkLocation Loc
      {
        get
        {
          return _loc;
        }
        set
        {
          __isset.loc = true;
          this._loc = value;
        }
      }

      public double Scale
      {
        get
        {
          return _scale;
        }
        set
        {
          __isset.scale = true;
          this._scale = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetWatermarkImage_args(");
          __sb.Append("Url: ");
          __sb.Append(this.Url);
          __sb.Append(",Loc: ");
          // Enum formatting prints the member name, or the plain number when the value has no
          // named member.
          __sb.Append(this.Loc);
          __sb.Append(",Scale: ");
          __sb.Append(this.Scale);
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
            case 1:
              if (field.Type == TType.String) {
                // Field 1 carries binary data under the String wire type and is read with
                // ReadBinary, the same as the url field of SetBackgroundImage_args.
                Url = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // The integer is cast directly to WatermarkLocation with no range check, so a
                // value with no named member is kept as that number.
                Loc = (ElroRia.WatermarkLocation)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Double) {
                // Only a Double-typed field 3 is decoded. An I32 sent for ID 3 would be skipped
                // rather than converted.
                Scale = iprot.ReadDouble();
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
        TStruct struc = new TStruct("SetWatermarkImage_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The binary field needs a raised flag and a non-null array. The value-type fields below
        // need only their flags.
        if (Url != null && __isset.url) {
          field.Name = "url";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Url);
          oprot.WriteFieldEnd();
        }
        // Loc is sent only if its setter ran. An untouched Loc is never written, even though it
        // holds the enum's zero value.
        if (__isset.loc) {
          field.Name = "loc";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // Writes the enum's numeric value, so renumbering WatermarkLocation members changes what
          // the peer receives.
          oprot.WriteI32((int)Loc);
          oprot.WriteFieldEnd();
        }
        if (__isset.scale) {
          field.Name = "scale";
          field.Type = TType.Double;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Scale);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Defines no parameters: no backing fields, no Isset struct and no properties. Every instance
    /// writes the same empty struct, and Read only advances past one.
    /// </summary>
    [Serializable]
    public class shouldDisconnect_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          // Always produces the struct name followed by empty parentheses.
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("shouldDisconnect_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The begin and end calls bracket the loop, mirroring the WriteStructBegin and
        // WriteStructEnd pair on the sending side.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // With no recognised IDs, every field a peer sends lands here and is skipped by its
            // declared type, so unexpected parameters are tolerated and discarded.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("shouldDisconnect_args");
        oprot.WriteStructBegin(struc);
        // Stop is the only field marker written; it is what ends the receiving Read loop.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Carries one ElroRia.Filter value under field ID 1, encoded as a 32-bit integer holding the
    /// enum's numeric value.
    /// </summary>
    [Serializable]
    public class SetFilter_args : TBase
    {
      /// <summary>
      /// Defaults to the enum's zero value. Whether that value was sent deliberately is recorded
      /// only in __isset.fil.
      /// </summary>
      private ElroRia.Filter _fil;

      [Serializable]
      public struct Isset
      {
        public bool fil;
      }

      public ElroRia.Filter Fil
      {
        get
        {
          return _fil;
        }
        set
        {
          // The flag goes up on every assignment, including one that assigns the value Fil already
          // holds.
          __isset.fil = true;
          this._fil = value;
        }
      }

      /// <summary>
      /// Without this flag, a Filter whose numeric value is 0 could not be told apart from an
      /// absent field, since both read back as the zero value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetFilter_args(");
          __sb.Append("Fil: ");
          __sb.Append(this.Fil);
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
            case 1:
              // A field 1 of any type other than I32 is skipped, so Fil and its flag stay
              // unchanged and the object reports the field as absent.
              if (field.Type == TType.I32) {
                // The cast performs no validation; an integer with no named Filter member is
                // stored as that number.
                Fil = (ElroRia.Filter)iprot.ReadI32();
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
        TStruct struc = new TStruct("SetFilter_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag is checked, because Fil is a value type and cannot be null.
        if (__isset.fil) {
          field.Name = "fil";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // Sends the numeric value, so the peer must use the same numbering for Filter.
          oprot.WriteI32((int)Fil);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Parameterless struct. Writing emits only struct framing and the Stop marker; reading
    /// consumes one struct and discards any fields found in it.
    /// </summary>
    [Serializable]
    public class ClearAllEffects_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("ClearAllEffects_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Read expects a struct boundary even though no fields are kept, so the protocol is
        // positioned after this struct when Read returns.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Every incoming field reaches this branch. Skip uses the declared type to consume
            // nested data, so even a map or struct value is passed over whole.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Closes each field that ReadFieldBegin opened, including skipped ones.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("ClearAllEffects_args");
        oprot.WriteStructBegin(struc);
        // No field block precedes Stop, because this struct has no fields to write.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters. After a Write and a Read on the other side, the result cannot be told apart
    /// from a new instance, because there is no state to carry.
    /// </summary>
    [Serializable]
    public class GetShowUe_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          // Fixed text, because there are no values to show.
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetShowUe_args(");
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
          // The loop exits only on Stop; until then each field is skipped.
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // No cases are listed, so any field ID, whether a peer knows it or not, is skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetShowUe_args");
        oprot.WriteStructBegin(struc);
        // The output never depends on instance state.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters, so there is no Isset struct and there are no properties. The class only
    /// frames an empty struct on Write and drains fields on Read.
    /// </summary>
    [Serializable]
    public class GetShowBackground_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetShowBackground_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The struct begin and end are read even with nothing to keep, matching what Write
        // produces.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Fields are consumed by their declared type and dropped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Every field opened above is closed here, whether skipped or not.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetShowBackground_args");
        oprot.WriteStructBegin(struc);
        // Writes Stop immediately after the struct begin.
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Carries one boolean under field ID 1 with the wire name autoGE.
    /// </summary>
    [Serializable]
    public class SetAutoGE_args : TBase
    {
      /// <summary>
      /// Backing field. It is false both after an explicit false and when no value was ever set.
      /// </summary>
      private bool _autoGE;

      [Serializable]
      public struct Isset
      {
        public bool autoGE;
      }

      public bool AutoGE
      {
        get
        {
          return _autoGE;
        }
        set
        {
          // Every assignment raises the flag, so the property offers no way back to the unset
          // state.
          __isset.autoGE = true;
          this._autoGE = value;
        }
      }

      /// <summary>
      /// AutoGE reads false both when false was sent and when nothing was sent; check
      /// __isset.autoGE to tell the two apart.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAutoGE_args(");
          __sb.Append("AutoGE: ");
          __sb.Append(this.AutoGE);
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
            case 1:
              // Only a Bool-typed field 1 is accepted. Another type for that ID is skipped, and
              // AutoGE keeps its prior state.
              if (field.Type == TType.Bool) {
                // Assigned through the property, so the decoded value also raises the flag.
                AutoGE = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetAutoGE_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An explicit false is still written once the flag is up, so the peer receives false
        // rather than an absent field.
        if (__isset.autoGE) {
          field.Name = "autoGE";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(AutoGE);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Single boolean parameter, disable, under field ID 1.
    /// </summary>
    [Serializable]
    public class DisableChair_args : TBase
    {
      /// <summary>
      /// Written and read only through the Disable property.
      /// </summary>
      private bool _disable;

      [Serializable]
      public struct Isset
      {
        public bool disable;
      }

      public bool Disable
      {
        get
        {
          return _disable;
        }
        set
        {
          // The flag is raised first and the value stored second. Both happen on every assignment,
          // so the flag never reports a value that was not stored.
          __isset.disable = true;
          this._disable = value;
        }
      }

      /// <summary>
      /// All flags start false on construction, so a new instance writes an empty struct until
      /// Disable is assigned.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("DisableChair_args(");
          __sb.Append("Disable: ");
          __sb.Append(this.Disable);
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
            case 1:
              if (field.Type == TType.Bool) {
                // Decoding goes through the property, so a received value also marks
                // __isset.disable.
                Disable = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Closes the field whether it was decoded or skipped.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("DisableChair_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // When the setter never ran, the written struct has no fields at all.
        if (__isset.disable) {
          field.Name = "disable";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Disable);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty struct. No fields are defined, so both directions deal only with struct framing.
    /// </summary>
    [Serializable]
    public class GetHardwareAutoGESupported_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          // Prints the struct name with empty parentheses.
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetHardwareAutoGESupported_args(");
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
          // Stop ends the field list; an empty struct sends Stop straight away.
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Any field received here is unknown by definition and is skipped by its declared wire
            // type.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// No TField is created, because no field is ever emitted.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetHardwareAutoGESupported_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Parameterless struct. It contributes nothing beyond marking where the struct begins and
    /// ends.
    /// </summary>
    [Serializable]
    public class GetTierFeatures_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetTierFeatures_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Opens the struct read. The loop below runs until Stop, whatever fields come before it.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // All fields are discarded, so the instance is unchanged after Read.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// The output is identical for every instance: begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetTierFeatures_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Carries one map from PremiumFeatures to bool under field ID 1. It is sent as a Thrift map
    /// with I32 keys, holding the enum's numeric values, and Bool values.
    /// </summary>
    [Serializable]
    public class SetTierFeatures_args : TBase
    {
      /// <summary>
      /// Held by reference: the setter stores the caller's dictionary itself, not a copy, so later
      /// changes to that dictionary show up in what Write sends.
      /// </summary>
      private Dictionary<PremiumFeatures, bool> _features;

      [Serializable]
      public struct Isset
      {
        public bool features;
      }

      public Dictionary<PremiumFeatures, bool> Features
      {
        get
        {
          return _features;
        }
        set
        {
          // Only the reference assignment raises the flag. Later edits to the dictionary's
          // contents need no setter call to be seen by Write.
          __isset.features = true;
          this._features = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetTierFeatures_args(");
          __sb.Append("Features: ");
          // Dictionary does not override ToString, so this prints the type name rather than the
          // entries.
          __sb.Append(this.Features);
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
            case 1:
              if (field.Type == TType.Map) {
                {
                  // The map is rebuilt from scratch: a new dictionary replaces any previous one
                  // before entries are read, so nothing from an earlier value survives a Read.
                  Features = new Dictionary<PremiumFeatures, bool>();
                  // The map header supplies the key and value types and the entry count; the loop
                  // below trusts the count.
                  TMap _map0 = iprot.ReadMapBegin();
                  // A count of 0 still yields an empty, non-null dictionary with the flag set,
                  // which Write would send back as an empty map.
                  for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
                  {
                    PremiumFeatures _key2;
                    bool _val3;
                    // Keys and values are read in strict alternation, key then value, for each
                    // entry. The cast accepts any integer, including one with no named
                    // PremiumFeatures member.
                    _key2 = (PremiumFeatures)iprot.ReadI32();
                    _val3 = iprot.ReadBool();
                    // Indexer assignment means a repeated key overwrites the earlier entry instead
                    // of throwing. Entries (1, true) then (1, false) leave a single entry, 1 →
                    // false.
                    Features[_key2] = _val3;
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
        TStruct struc = new TStruct("SetTierFeatures_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null dictionary is not sent even when flagged; an empty, non-null one is sent as a map
        // with count 0.
        if (Features != null && __isset.features) {
          field.Name = "features";
          field.Type = TType.Map;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          {
            // The header's element types and count must match what follows: exactly Features.Count
            // pairs, each an I32 followed by a Bool.
            oprot.WriteMapBegin(new TMap(TType.I32, TType.Bool, Features.Count));
            // Iterating Keys and indexing back writes each pair once. The order follows the
            // dictionary's enumeration, which the reader does not depend on because it rebuilds by
            // key.
            foreach (PremiumFeatures _iter4 in Features.Keys)
            {
              oprot.WriteI32((int)_iter4);
              oprot.WriteBool(Features[_iter4]);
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
    /// One boolean, showUE, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetShowUe_args : TBase
    {
      /// <summary>
      /// Backing field for ShowUE; false until it is assigned or decoded.
      /// </summary>
      private bool _showUE;

      [Serializable]
      public struct Isset
      {
        public bool showUE;
      }

      public bool ShowUE
      {
        get
        {
          return _showUE;
        }
        set
        {
          // Raised on every assignment, so the flag tracks whether ShowUE was ever given a value,
          // not whether it is true.
          __isset.showUE = true;
          this._showUE = value;
        }
      }

      /// <summary>
      /// Flag and value together give a reader three states: absent, true or false.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetShowUe_args(");
          __sb.Append("ShowUE: ");
          __sb.Append(this.ShowUE);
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
            case 1:
              // A duplicate field 1 in the stream simply overwrites ShowUE; the last occurrence
              // wins.
              if (field.Type == TType.Bool) {
                ShowUE = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetShowUe_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag is checked, since a boolean cannot be null.
        if (__isset.showUE) {
          field.Name = "showUE";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // Written with the Bool type to match the check in Read.
          oprot.WriteBool(ShowUE);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, showBackground, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetShowBackground_args : TBase
    {
      private bool _showBackground;

      [Serializable]
      public struct Isset
      {
        public bool showBackground;
      }

      public bool ShowBackground
      {
        get
        {
          return _showBackground;
        }
        set
        {
          // Every assignment, including one that assigns false, marks the value as present.
          __isset.showBackground = true;
          this._showBackground = value;
        }
      }

      /// <summary>
      /// All flags start false, so a new instance writes an empty struct until ShowBackground is
      /// assigned.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetShowBackground_args(");
          __sb.Append("ShowBackground: ");
          __sb.Append(this.ShowBackground);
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
            case 1:
              // A type mismatch and an unknown ID both end in Skip, so bad input for this field
              // leaves the instance unchanged.
              if (field.Type == TType.Bool) {
                ShowBackground = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Closes the current field before the next ReadFieldBegin.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetShowBackground_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Writing false requires the setter to have run; default(bool) on its own is never sent.
        if (__isset.showBackground) {
          field.Name = "showBackground";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(ShowBackground);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One signed 32-bit integer, maxExposure, under field ID 1. No range is enforced on either
    /// side here, so zero and negative values pass through unchanged.
    /// </summary>
    [Serializable]
    public class SetMaxExposure_args : TBase
    {
      private int _maxExposure;

      [Serializable]
      public struct Isset
      {
        public bool maxExposure;
      }

      public int MaxExposure
      {
        get
        {
          return _maxExposure;
        }
        set
        {
          // Raised by every assignment, including MaxExposure = 0.
          __isset.maxExposure = true;
          this._maxExposure = value;
        }
      }

      /// <summary>
      /// Needed because 0 is both the default and a legal value: 0 with the flag up is sent, and 0
      /// without it is not.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetMaxExposure_args(");
          __sb.Append("MaxExposure: ");
          __sb.Append(this.MaxExposure);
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
            case 1:
              if (field.Type == TType.I32) {
                // ReadI32 returns the full signed range, and nothing clamps the value before it is
                // stored.
                MaxExposure = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetMaxExposure_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag is checked for this value-type field.
        if (__isset.maxExposure) {
          field.Name = "maxExposure";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // Written as assigned: MaxExposure = -1 goes out as -1.
          oprot.WriteI32(MaxExposure);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, cropBackground, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetCropBackground_args : TBase
    {
      private bool _cropBackground;

      [Serializable]
      public struct Isset
      {
        public bool cropBackground;
      }

      public bool CropBackground
      {
        get
        {
          return _cropBackground;
        }
        set
        {
          // Every assignment sets the flag, even assigning false to a new instance.
          __isset.cropBackground = true;
          this._cropBackground = value;
        }
      }

      /// <summary>
      /// Cleared only by writing to the struct directly; nothing in this class resets it.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetCropBackground_args(");
          __sb.Append("CropBackground: ");
          __sb.Append(this.CropBackground);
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
            case 1:
              // Only a Bool-typed field 1 is decoded; other types for ID 1 are skipped.
              if (field.Type == TType.Bool) {
                // Assigned via the property, so the flag reflects what was actually decoded.
                CropBackground = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetCropBackground_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Field 1 is emitted with type Bool only when the flag is up.
        if (__isset.cropBackground) {
          field.Name = "cropBackground";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(CropBackground);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, runAnimation, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetRunAnimation_args : TBase
    {
      private bool _runAnimation;

      [Serializable]
      public struct Isset
      {
        public bool runAnimation;
      }

      public bool RunAnimation
      {
        get
        {
          return _runAnimation;
        }
        set
        {
          // This setter always updates the flag and the value together.
          __isset.runAnimation = true;
          this._runAnimation = value;
        }
      }

      /// <summary>
      /// Public and writable: setting __isset.runAnimation = false after assigning RunAnimation
      /// keeps the value locally but drops it from the next Write.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRunAnimation_args(");
          __sb.Append("RunAnimation: ");
          __sb.Append(this.RunAnimation);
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
            case 1:
              // Only a Bool under ID 1 is kept; every other field goes to Skip.
              if (field.Type == TType.Bool) {
                RunAnimation = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetRunAnimation_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag is checked.
        if (__isset.runAnimation) {
          field.Name = "runAnimation";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // Read through the getter, so the value sent is whatever the backing field holds when
          // Write runs.
          oprot.WriteBool(RunAnimation);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, showColorBox, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetShowColorBox_args : TBase
    {
      private bool _showColorBox;

      [Serializable]
      public struct Isset
      {
        public bool showColorBox;
      }

      public bool ShowColorBox
      {
        get
        {
          return _showColorBox;
        }
        set
        {
          // Assignment marks the value present, whichever boolean is assigned.
          __isset.showColorBox = true;
          this._showColorBox = value;
        }
      }

      /// <summary>
      /// A value-type struct stored in a field: copying __isset into a local gives an independent
      /// snapshot that later assignments do not change.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetShowColorBox_args(");
          __sb.Append("ShowColorBox: ");
          __sb.Append(this.ShowColorBox);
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
            case 1:
              // Accepts only a Bool-typed field 1.
              if (field.Type == TType.Bool) {
                ShowColorBox = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Pairs with the ReadFieldBegin at the top of each pass.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetShowColorBox_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omitted entirely when unset, so the reader's matching flag stays false.
        if (__isset.showColorBox) {
          field.Name = "showColorBox";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(ShowColorBox);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Carries one boolean, isTwitchBotActive, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetTwitchBotActive_args : TBase
    {
      private bool _isTwitchBotActive;

      [Serializable]
      public struct Isset
      {
        public bool isTwitchBotActive;
      }

      public bool IsTwitchBotActive
      {
        get
        {
          return _isTwitchBotActive;
        }
        set
        {
          // Raised on every assignment; the property offers no separate way to mark the value
          // absent again.
          __isset.isTwitchBotActive = true;
          this._isTwitchBotActive = value;
        }
      }

      /// <summary>
      /// True only after IsTwitchBotActive has been assigned, either by a caller or by Read.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetTwitchBotActive_args(");
          __sb.Append("IsTwitchBotActive: ");
          __sb.Append(this.IsTwitchBotActive);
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
            case 1:
              // Guards against a peer that sends ID 1 with another type; such a value is skipped,
              // not converted.
              if (field.Type == TType.Bool) {
                IsTwitchBotActive = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetTwitchBotActive_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // The field name string is informational. Read on this side matches only the numeric ID 1.
        if (__isset.isTwitchBotActive) {
          field.Name = "isTwitchBotActive";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // Bool matches the type Read expects for ID 1.
          oprot.WriteBool(IsTwitchBotActive);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Boolean isChatBotActive under field ID 1. The layout is the same as SetTwitchBotActive_args,
    /// but it is written under its own struct name.
    /// </summary>
    [Serializable]
    public class SetChatBotActive_args : TBase
    {
      private bool _isChatBotActive;

      [Serializable]
      public struct Isset
      {
        public bool isChatBotActive;
      }

      public bool IsChatBotActive
      {
        get
        {
          return _isChatBotActive;
        }
        set
        {
          // Flag first, then value; the two always change together.
          __isset.isChatBotActive = true;
          this._isChatBotActive = value;
        }
      }

      /// <summary>
      /// Lets Write and a reader tell an explicit false from a value that was never supplied.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetChatBotActive_args(");
          __sb.Append("IsChatBotActive: ");
          __sb.Append(this.IsChatBotActive);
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
            case 1:
              if (field.Type == TType.Bool) {
                // Decoded through the setter, which keeps flag and value consistent.
                IsChatBotActive = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Closes every field, whether decoded or skipped.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetChatBotActive_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // No field is written for an instance whose property was never assigned.
        if (__isset.isChatBotActive) {
          field.Name = "isChatBotActive";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsChatBotActive);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters. Write emits an empty struct, and Read consumes one while ignoring any fields
    /// found in it.
    /// </summary>
    [Serializable]
    public class IsCameraConnected_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsCameraConnected_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The struct framing is read even though nothing inside it is kept.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // The default branch takes every field, so this struct accepts input from a peer that
            // sends parameters it does not define.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes begin, Stop and end in that fixed order; the Stop is what ends the reader's loop.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("IsCameraConnected_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty struct with no fields; it encodes as framing plus Stop.
    /// </summary>
    [Serializable]
    public class IsCameraOpened_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsCameraOpened_args(");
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
          // The loop exits only on Stop; until then each field is skipped and closed.
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Skip consumes the field's value by its declared type, so the next ReadFieldBegin
            // starts at the right place.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// No TField is needed, since nothing but Stop is written.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("IsCameraOpened_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters. Instances carry no state, so every instance writes the same bytes.
    /// </summary>
    [Serializable]
    public class GetProcessUsingCamera_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetProcessUsingCamera_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Opens the struct; the loop below reads and discards fields until Stop.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // All fields are discarded, so Read leaves the instance unchanged.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Same framing as the other parameterless structs; only the name passed to TStruct differs.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetProcessUsingCamera_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty struct. ToString returns the struct name followed by empty parentheses.
    /// </summary>
    [Serializable]
    public class IsObsAppConnected_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsObsAppConnected_args(");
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
          // An empty struct on the wire sends Stop first, which ends the loop at once.
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Whatever ID arrives, the value is skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Each field begin is matched by a field end, whether the field was skipped or not.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes only Stop between begin and end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("IsObsAppConnected_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; Read and Write touch only the struct framing.
    /// </summary>
    [Serializable]
    public class IsShowNoSupportTransparentWarning_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsShowNoSupportTransparentWarning_args(");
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
          // No cases are defined, so this switch only ever skips.
          switch (field.ID)
          {
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        // Closes the struct after Stop has been seen.
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// The output never depends on instance state.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("IsShowNoSupportTransparentWarning_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One string, cameraName, under field ID 1. Because it is a reference type, it is written only
    /// when it is both flagged and non-null.
    /// </summary>
    [Serializable]
    public class SetCamera_args : TBase
    {
      private string _cameraName;

      [Serializable]
      public struct Isset
      {
        public bool cameraName;
      }

      public string CameraName
      {
        get
        {
          return _cameraName;
        }
        set
        {
          // Raised even when null is assigned; Write compensates with its own null check.
          __isset.cameraName = true;
          this._cameraName = value;
        }
      }

      /// <summary>
      /// For this string, the flag alone does not decide output; Write also requires CameraName !=
      /// null.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetCamera_args(");
          __sb.Append("CameraName: ");
          __sb.Append(this.CameraName);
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
            case 1:
              if (field.Type == TType.String) {
                // ReadString decodes the wire bytes as text, and the result is stored through the
                // setter, so the flag is raised.
                CameraName = iprot.ReadString();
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
        TStruct struc = new TStruct("SetCamera_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Assigning CameraName = null sets the flag yet suppresses the field, so the reader sees
        // it as never sent rather than as null.
        if (CameraName != null && __isset.cameraName) {
          field.Name = "cameraName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(CameraName);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Three parameters: a bool under ID 1 and two doubles under IDs 2 and 3. Each is sent only if
    /// its own setter ran, so any subset can be sent.
    /// </summary>
    [Serializable]
    public class SetPresenterMode_args : TBase
    {
      private bool _enable;
      private double _offset;
      private double _scale;

      [Serializable]
      public struct Isset
      {
        public bool enable;
        public bool offset;
        public bool scale;
      }

      public bool Enable
      {
        get
        {
          return _enable;
        }
        set
        {
          __isset.enable = true;
          this._enable = value;
        }
      }

      public double Offset
      {
        get
        {
          return _offset;
        }
        set
        {
          __isset.offset = true;
          this._offset = value;
        }
      }

      public double Scale
      {
        get
        {
          return _scale;
        }
        set
        {
          __isset.scale = true;
          this._scale = value;
        }
      }

      /// <summary>
      /// Three independent flags. For example, setting Enable = true and Scale = 1.5 but not Offset
      /// writes fields 1 and 3 and leaves Offset out.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetPresenterMode_args(");
          __sb.Append("Enable: ");
          __sb.Append(this.Enable);
          __sb.Append(",Offset: ");
          // Append(double) formats with the current culture, so the decimal separator in this text
          // can differ between machines. The wire encoding is not affected.
          __sb.Append(this.Offset);
          __sb.Append(",Scale: ");
          __sb.Append(this.Scale);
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
            case 1:
              if (field.Type == TType.Bool) {
                Enable = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              // IDs 2 and 3 are both Double; the ID, not the order of arrival, decides which
              // property receives the value.
              if (field.Type == TType.Double) {
                Offset = iprot.ReadDouble();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Double) {
                Scale = iprot.ReadDouble();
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
        TStruct struc = new TStruct("SetPresenterMode_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Fields are written in ascending ID order. The reader dispatches by ID, so that order is
        // not needed for decoding.
        if (__isset.enable) {
          field.Name = "enable";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Enable);
          oprot.WriteFieldEnd();
        }
        if (__isset.offset) {
          field.Name = "offset";
          field.Type = TType.Double;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Offset);
          oprot.WriteFieldEnd();
        }
        if (__isset.scale) {
          field.Name = "scale";
          field.Type = TType.Double;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Scale);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Carries one string, configFileName, under field ID 1. The class only moves the text and does
    /// not check it.
    /// </summary>
    [Serializable]
    public class SetAnimationConfigFileName_args : TBase
    {
      private string _configFileName;

      [Serializable]
      public struct Isset
      {
        public bool configFileName;
      }

      public string ConfigFileName
      {
        get
        {
          return _configFileName;
        }
        set
        {
          // The string reference is stored as given. Strings are immutable, so sharing the
          // reference has no side effects.
          __isset.configFileName = true;
          this._configFileName = value;
        }
      }

      /// <summary>
      /// Works together with the null check in Write: a raised flag with a null value is treated as
      /// absent.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAnimationConfigFileName_args(");
          __sb.Append("ConfigFileName: ");
          __sb.Append(this.ConfigFileName);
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
            case 1:
              // Only a String-typed field 1 is decoded; other types for that ID are skipped.
              if (field.Type == TType.String) {
                ConfigFileName = iprot.ReadString();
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
        TStruct struc = new TStruct("SetAnimationConfigFileName_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Both conditions must hold for the field to be written; otherwise only Stop is emitted.
        if (ConfigFileName != null && __isset.configFileName) {
          field.Name = "configFileName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ConfigFileName);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One string, updateFileName, under field ID 1. It has the same shape as
    /// SetAnimationConfigFileName_args but a distinct struct name.
    /// </summary>
    [Serializable]
    public class SetAnimationUpdateFileName_args : TBase
    {
      private string _updateFileName;

      [Serializable]
      public struct Isset
      {
        public bool updateFileName;
      }

      public string UpdateFileName
      {
        get
        {
          return _updateFileName;
        }
        set
        {
          // Every assignment, null included, raises the flag before the reference is stored.
          __isset.updateFileName = true;
          this._updateFileName = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAnimationUpdateFileName_args(");
          __sb.Append("UpdateFileName: ");
          __sb.Append(this.UpdateFileName);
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
            case 1:
              if (field.Type == TType.String) {
                // The value is stored through the property, which raises the flag for the decoded
                // field.
                UpdateFileName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Closes the field, whether it was decoded or skipped.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetAnimationUpdateFileName_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null or unset UpdateFileName both produce a struct with no fields.
        if (UpdateFileName != null && __isset.updateFileName) {
          field.Name = "updateFileName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(UpdateFileName);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters, so there is nothing to set, flag or check.
    /// </summary>
    [Serializable]
    public class GetCamera_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCamera_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The struct framing is read even though no field is kept.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Every received field is skipped, and the class keeps no record of what was
            // discarded.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// The struct body is empty apart from Stop.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetCamera_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty struct; both directions handle only framing and the Stop marker.
    /// </summary>
    [Serializable]
    public class GetCallingExe_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCallingExe_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Opens the struct. Fields are then drained until Stop.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Unknown fields from a peer are consumed by their type, so the stream stays aligned
            // for whatever follows this struct.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Every instance writes the same bytes.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetCallingExe_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters are defined for this struct; ToString prints just the name and empty
    /// parentheses.
    /// </summary>
    [Serializable]
    public class GetUeFeedbackFlags_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetUeFeedbackFlags_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The struct framing is read whatever its content.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // A switch with only a default branch: any field ID goes straight to Skip.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Emits only framing and Stop.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetUeFeedbackFlags_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One 32-bit integer, fps, under field ID 1. No bounds are checked here, so 0 and negative
    /// values are stored and sent as given.
    /// </summary>
    [Serializable]
    public class SetFps_args : TBase
    {
      private int _fps;

      [Serializable]
      public struct Isset
      {
        public bool fps;
      }

      public int Fps
      {
        get
        {
          return _fps;
        }
        set
        {
          // Raised on every assignment, so Fps = 0 counts as supplied.
          __isset.fps = true;
          this._fps = value;
        }
      }

      /// <summary>
      /// Because Fps defaults to 0, the flag is what tells Write and the peer whether 0 was
      /// requested or nothing was.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetFps_args(");
          __sb.Append("Fps: ");
          __sb.Append(this.Fps);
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
            case 1:
              if (field.Type == TType.I32) {
                // ReadI32 is called only when the declared type is I32, which keeps the protocol
                // reading the right amount of data.
                Fps = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetFps_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Example: Fps = 30 sets the flag and writes field 1 as I32 30, while a new instance
        // writes no field.
        if (__isset.fps) {
          field.Name = "fps";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Fps);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Parameterless struct whose instances have no state.
    /// </summary>
    [Serializable]
    public class GetAvailableCameras_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetAvailableCameras_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      /// <summary>
      /// Read does not require the struct to be empty; it tolerates and discards fields until Stop.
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
            // Default-only switch, so every field is skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes an empty struct: begin, Stop, end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetAvailableCameras_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Two parameters: a string cameraName under ID 1 and an integer change under ID 2. The string
    /// needs both its flag and a non-null value to be written; the integer needs only its flag.
    /// </summary>
    [Serializable]
    public class EnumerateCameras_args : TBase
    {
      private string _cameraName;
      private int _change;

      [Serializable]
      public struct Isset
      {
        public bool cameraName;
        public bool change;
      }

      public string CameraName
      {
        get
        {
          return _cameraName;
        }
        set
        {
          // Raised even for a null name; Write's null check then keeps field 1 out.
          __isset.cameraName = true;
          this._cameraName = value;
        }
      }

      public int Change
      {
        get
        {
          return _change;
        }
        set
        {
          __isset.change = true;
          this._change = value;
        }
      }

      /// <summary>
      /// Two independent flags, so a caller can send Change alone: Change = 1 with CameraName unset
      /// writes just field 2.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("EnumerateCameras_args(");
          __sb.Append("CameraName: ");
          __sb.Append(this.CameraName);
          __sb.Append(",Change: ");
          __sb.Append(this.Change);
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
            case 1:
              // Field 1 must be String and field 2 must be I32. A mismatch in one skips only that
              // field and leaves the other unaffected.
              if (field.Type == TType.String) {
                CameraName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // Any I32 is accepted; the class does not restrict Change to particular values.
                Change = iprot.ReadI32();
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
        TStruct struc = new TStruct("EnumerateCameras_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Null or unset CameraName leaves ID 1 out; Change is decided separately below.
        if (CameraName != null && __isset.cameraName) {
          field.Name = "cameraName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(CameraName);
          oprot.WriteFieldEnd();
        }
        // Written after field 1 when both are present. Change = 0 is still sent once its setter
        // has run.
        if (__isset.change) {
          field.Name = "change";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Change);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Same two fields, types and IDs as EnumerateCameras_args; only the struct name given to
    /// TStruct and ToString differs.
    /// </summary>
    [Serializable]
    public class EnumerateCamerasAS_args : TBase
    {
      private string _cameraName;
      private int _change;

      [Serializable]
      public struct Isset
      {
        public bool cameraName;
        public bool change;
      }

      public string CameraName
      {
        get
        {
          return _cameraName;
        }
        set
        {
          // Raised on every assignment, null included.
          __isset.cameraName = true;
          this._cameraName = value;
        }
      }

      public int Change
      {
        get
        {
          return _change;
        }
        set
        {
          __isset.change = true;
          this._change = value;
        }
      }

      /// <summary>
      /// The flags for cameraName and change are raised independently by their setters.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("EnumerateCamerasAS_args(");
          __sb.Append("CameraName: ");
          __sb.Append(this.CameraName);
          __sb.Append(",Change: ");
          __sb.Append(this.Change);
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
            case 1:
              if (field.Type == TType.String) {
                // Decodes the string through the setter; a later field 1 in the same stream would
                // replace it.
                CameraName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // Stored unchanged; no range or meaning is checked here.
                Change = iprot.ReadI32();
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
        TStruct struc = new TStruct("EnumerateCamerasAS_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // CameraName = null with the flag set writes nothing for ID 1, so the reader sees the name
        // as absent.
        if (CameraName != null && __isset.cameraName) {
          field.Name = "cameraName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(CameraName);
          oprot.WriteFieldEnd();
        }
        // Gated only by its flag, whatever happened to field 1.
        if (__isset.change) {
          field.Name = "change";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Change);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Two parameters: a string effectName under ID 1 and a nested EffectInfo struct under ID 2,
    /// which encodes and decodes itself through its own Write and Read.
    /// </summary>
    [Serializable]
    public class AddEffectName_args : TBase
    {
      private string _effectName;
      /// <summary>
      /// Held by reference. Write serialises whatever state this EffectInfo has when it is called,
      /// including its own isset flags.
      /// </summary>
      private ElroRia.EffectInfo _info;

      [Serializable]
      public struct Isset
      {
        public bool effectName;
        public bool info;
      }

      public string EffectName
      {
        get
        {
          return _effectName;
        }
        set
        {
          // Raised for any assignment; Write's null check decides whether the name is actually
          // sent.
          __isset.effectName = true;
          this._effectName = value;
        }
      }

      public ElroRia.EffectInfo Info
      {
        get
        {
          return _info;
        }
        set
        {
          __isset.info = true;
          this._info = value;
        }
      }

      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("AddEffectName_args(");
          __sb.Append("EffectName: ");
          __sb.Append(this.EffectName);
          __sb.Append(",Info: ");
          // Append(object) calls EffectInfo.ToString, so the dump nests as Info: EffectInfo(Url:
          // ..., Msg: ...). A null Info appends nothing.
          __sb.Append(this.Info);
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
            case 1:
              if (field.Type == TType.String) {
                EffectName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              // The nested value must arrive with the Struct type; any other type for ID 2 is
              // skipped and Info keeps its prior object.
              if (field.Type == TType.Struct) {
                // A new EffectInfo is created for every field 2 read, so a repeated field replaces
                // the earlier object instead of merging into it.
                Info = new ElroRia.EffectInfo();
                // Control passes into the nested Read, which consumes the inner struct up to its
                // own Stop; the outer loop then resumes with ReadFieldEnd.
                Info.Read(iprot);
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
        TStruct struc = new TStruct("AddEffectName_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (EffectName != null && __isset.effectName) {
          field.Name = "effectName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(EffectName);
          oprot.WriteFieldEnd();
        }
        // Info must be non-null and flagged. The nested Write emits its own begin, fields, Stop
        // and end inside this field's begin and end.
        if (Info != null && __isset.info) {
          field.Name = "info";
          field.Type = TType.Struct;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // The inner struct may itself be empty if none of its own flags are set; it is still
          // framed as a field here.
          Info.Write(oprot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One string, effectName, under field ID 1, the same ID that the name uses in
    /// AddEffectName_args.
    /// </summary>
    [Serializable]
    public class RemoveEffectName_args : TBase
    {
      private string _effectName;

      [Serializable]
      public struct Isset
      {
        public bool effectName;
      }

      public string EffectName
      {
        get
        {
          return _effectName;
        }
        set
        {
          // Raised by any assignment to EffectName, including one made by Read.
          __isset.effectName = true;
          this._effectName = value;
        }
      }

      /// <summary>
      /// Works together with Write's null check to decide whether field 1 is sent.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("RemoveEffectName_args(");
          __sb.Append("EffectName: ");
          __sb.Append(this.EffectName);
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
            case 1:
              if (field.Type == TType.String) {
                // Only a String-typed field 1 is decoded.
                EffectName = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          // Closes each field before the next is read.
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("RemoveEffectName_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Needs a non-null, flagged name; otherwise the struct goes out empty.
        if (EffectName != null && __isset.effectName) {
          field.Name = "effectName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(EffectName);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters, so the struct is empty on the wire.
    /// </summary>
    [Serializable]
    public class FinishAddEffect_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("FinishAddEffect_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The struct framing is read whether or not any fields follow.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Whatever fields arrive are skipped and forgotten.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes framing plus Stop without consulting any state.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("FinishAddEffect_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Two strings: channel under ID 1 and oauth under ID 2, each written only when flagged and
    /// non-null.
    /// </summary>
    [Serializable]
    public class SetChannelOauth_args : TBase
    {
      private string _channel;
      private string _oauth;

      [Serializable]
      public struct Isset
      {
        public bool channel;
        public bool oauth;
      }

      public string Channel
      {
        get
        {
          return _channel;
        }
        set
        {
          // Raised for any assignment, null included.
          __isset.channel = true;
          this._channel = value;
        }
      }

      public string Oauth
      {
        get
        {
          return _oauth;
        }
        set
        {
          __isset.oauth = true;
          this._oauth = value;
        }
      }

      /// <summary>
      /// Separate flags let either string be sent without the other.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetChannelOauth_args(");
          __sb.Append("Channel: ");
          __sb.Append(this.Channel);
          __sb.Append(",Oauth: ");
          __sb.Append(this.Oauth);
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
            case 1:
              // IDs 1 and 2 are both String-typed. The ID decides the target property, so a peer
              // that swapped the IDs would swap the values here.
              if (field.Type == TType.String) {
                Channel = iprot.ReadString();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.String) {
                // Stored through the setter, which raises __isset.oauth.
                Oauth = iprot.ReadString();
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
        TStruct struc = new TStruct("SetChannelOauth_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Null or unset Channel leaves ID 1 out without affecting field 2.
        if (Channel != null && __isset.channel) {
          field.Name = "channel";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Channel);
          oprot.WriteFieldEnd();
        }
        // Checked independently of Channel: a null Channel does not stop Oauth from being written.
        if (Oauth != null && __isset.oauth) {
          field.Name = "oauth";
          field.Type = TType.String;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Oauth);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer, timer, under field ID 1; the number is stored and sent unchanged.
    /// </summary>
    [Serializable]
    public class SetEffectTimer_args : TBase
    {
      private int _timer;

      [Serializable]
      public struct Isset
      {
        public bool timer;
      }

      public int Timer
      {
        get
        {
          return _timer;
        }
        set
        {
          // Raised on every assignment, so Timer = 0 counts as supplied.
          __isset.timer = true;
          this._timer = value;
        }
      }

      /// <summary>
      /// Distinguishes Timer = 0 sent on purpose from a Timer that was never set.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEffectTimer_args(");
          __sb.Append("Timer: ");
          __sb.Append(this.Timer);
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
            case 1:
              // Only I32 is accepted; a peer sending a different integer type for ID 1 would have
              // the value skipped.
              if (field.Type == TType.I32) {
                Timer = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetEffectTimer_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag is checked, as for every value-type field in these structs.
        if (__isset.timer) {
          field.Name = "timer";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          // Written as a signed 32-bit value, exactly as held.
          oprot.WriteI32(Timer);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One string, configFileName, under field ID 1. The field name and ID are the same as in
    /// SetAnimationConfigFileName_args, but this is a separate struct.
    /// </summary>
    [Serializable]
    public class GetImgStatus_args : TBase
    {
      private string _configFileName;

      [Serializable]
      public struct Isset
      {
        public bool configFileName;
      }

      public string ConfigFileName
      {
        get
        {
          return _configFileName;
        }
        set
        {
          // Raised by every assignment to ConfigFileName.
          __isset.configFileName = true;
          this._configFileName = value;
        }
      }

      /// <summary>
      /// Raised only by assigning ConfigFileName; Write also checks the value for null.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetImgStatus_args(");
          __sb.Append("ConfigFileName: ");
          __sb.Append(this.ConfigFileName);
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
            case 1:
              // Decoded via the property, so the flag tracks the received field.
              if (field.Type == TType.String) {
                ConfigFileName = iprot.ReadString();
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
        TStruct struc = new TStruct("GetImgStatus_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null or unset name produces a struct with no fields.
        if (ConfigFileName != null && __isset.configFileName) {
          field.Name = "configFileName";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(ConfigFileName);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer, blurLevel, under field ID 1; the class does not bound it.
    /// </summary>
    [Serializable]
    public class SetBlurLevel_args : TBase
    {
      private int _blurLevel;

      [Serializable]
      public struct Isset
      {
        public bool blurLevel;
      }

      public int BlurLevel
      {
        get
        {
          return _blurLevel;
        }
        set
        {
          // Every assignment raises the flag, so BlurLevel = 0 is sendable.
          __isset.blurLevel = true;
          this._blurLevel = value;
        }
      }

      /// <summary>
      /// Needed because a level of 0 would otherwise look the same as the default.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetBlurLevel_args(");
          __sb.Append("BlurLevel: ");
          __sb.Append(this.BlurLevel);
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
            case 1:
              if (field.Type == TType.I32) {
                // Any I32 value is accepted and stored.
                BlurLevel = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetBlurLevel_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Example: BlurLevel = 0 after construction raises the flag, so field 1 is written with
        // value 0.
        if (__isset.blurLevel) {
          field.Name = "blurLevel";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(BlurLevel);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, flipBackground, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetFlipBackground_args : TBase
    {
      private bool _flipBackground;

      [Serializable]
      public struct Isset
      {
        public bool flipBackground;
      }

      public bool FlipBackground
      {
        get
        {
          return _flipBackground;
        }
        set
        {
          // Any assignment marks the value present, false included.
          __isset.flipBackground = true;
          this._flipBackground = value;
        }
      }

      /// <summary>
      /// Tells a receiver whether FlipBackground was actually supplied or just defaults to false.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetFlipBackground_args(");
          __sb.Append("FlipBackground: ");
          __sb.Append(this.FlipBackground);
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
            case 1:
              // A non-Bool field 1 is skipped, and FlipBackground and its flag stay as they were.
              if (field.Type == TType.Bool) {
                FlipBackground = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetFlipBackground_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Sent only when flagged.
        if (__isset.flipBackground) {
          field.Name = "flipBackground";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(FlipBackground);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer under field ID 1 with the wire name rotateAgle. That spelling is part of the
    /// name string Write sends, while Read here matches only the ID.
    /// </summary>
    [Serializable]
    public class SetRotateAngle_args : TBase
    {
      private int _rotateAgle;

      [Serializable]
      public struct Isset
      {
        public bool rotateAgle;
      }

      public int RotateAgle
      {
        get
        {
          return _rotateAgle;
        }
        set
        {
          // Raised on every assignment to RotateAgle.
          __isset.rotateAgle = true;
          this._rotateAgle = value;
        }
      }

      /// <summary>
      /// Lets a receiver tell RotateAgle = 0 sent on purpose from a value never set.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRotateAngle_args(");
          __sb.Append("RotateAgle: ");
          __sb.Append(this.RotateAgle);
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
            case 1:
              if (field.Type == TType.I32) {
                // No normalisation: values such as 450 or -90 are stored exactly as received.
                RotateAgle = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetRotateAngle_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written without conversion once the flag is up.
        if (__isset.rotateAgle) {
          field.Name = "rotateAgle";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(RotateAgle);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Two integers, blurErode under ID 1 and blurSize under ID 2; each is optional on its own.
    /// </summary>
    [Serializable]
    public class SetBlurAlphaParameters_args : TBase
    {
      private int _blurErode;
      private int _blurSize;

      [Serializable]
      public struct Isset
      {
        public bool blurErode;
        public bool blurSize;
      }

      public int BlurErode
      {
        get
        {
          return _blurErode;
        }
        set
        {
          // Raised for every assignment to BlurErode.
          __isset.blurErode = true;
          this._blurErode = value;
        }
      }

      public int BlurSize
      {
        get
        {
          return _blurSize;
        }
        set
        {
          __isset.blurSize = true;
          this._blurSize = value;
        }
      }

      /// <summary>
      /// Two flags: setting only BlurSize writes field 2 alone and leaves BlurErode at 0 without
      /// sending it.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetBlurAlphaParameters_args(");
          __sb.Append("BlurErode: ");
          __sb.Append(this.BlurErode);
          __sb.Append(",BlurSize: ");
          __sb.Append(this.BlurSize);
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
            case 1:
              // Field 1 is decoded only when typed I32.
              if (field.Type == TType.I32) {
                BlurErode = iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              // Both fields are I32, so only the ID routes a value to BlurErode or to BlurSize.
              if (field.Type == TType.I32) {
                BlurSize = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetBlurAlphaParameters_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Gated only by its own flag.
        if (__isset.blurErode) {
          field.Name = "blurErode";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(BlurErode);
          oprot.WriteFieldEnd();
        }
        // Independent of field 1's gate, so both, either or neither field may be written.
        if (__isset.blurSize) {
          field.Name = "blurSize";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(BlurSize);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer, quality, under field ID 1; the class does not restrict it to any set of values.
    /// </summary>
    [Serializable]
    public class SetPsySegQuality_args : TBase
    {
      private int _quality;

      [Serializable]
      public struct Isset
      {
        public bool quality;
      }

      public int Quality
      {
        get
        {
          return _quality;
        }
        set
        {
          // Raised on every assignment, so Quality = 0 is sendable.
          __isset.quality = true;
          this._quality = value;
        }
      }

      /// <summary>
      /// The flag separates a deliberate Quality = 0 from an unset field.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetPsySegQuality_args(");
          __sb.Append("Quality: ");
          __sb.Append(this.Quality);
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
            case 1:
              // Accepted only when typed I32; otherwise skipped.
              if (field.Type == TType.I32) {
                Quality = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetPsySegQuality_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only after Quality has been assigned.
        if (__isset.quality) {
          field.Name = "quality";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Quality);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer, resolution, under field ID 1, which this class stores and sends without
    /// interpreting it.
    /// </summary>
    [Serializable]
    public class SetOverrideResolution_args : TBase
    {
      private int _resolution;

      [Serializable]
      public struct Isset
      {
        public bool resolution;
      }

      public int Resolution
      {
        get
        {
          return _resolution;
        }
        set
        {
          // Raised only by the Resolution setter.
          __isset.resolution = true;
          this._resolution = value;
        }
      }

      /// <summary>
      /// Lets Resolution = 0 travel as a real value instead of looking unset.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetOverrideResolution_args(");
          __sb.Append("Resolution: ");
          __sb.Append(this.Resolution);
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
            case 1:
              // Stored through the property, so the flag follows the decoded field.
              if (field.Type == TType.I32) {
                Resolution = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetOverrideResolution_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag is checked; as a value type, Resolution has no null test.
        if (__isset.resolution) {
          field.Name = "resolution";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(Resolution);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer, frameToSkip, under field ID 1. The same name appears in
    /// SetEnablePsySegFrameSkip_args under ID 2, so the two structs do not share a field layout.
    /// </summary>
    [Serializable]
    public class SetPsySegFrameSkip_args : TBase
    {
      private int _frameToSkip;

      [Serializable]
      public struct Isset
      {
        public bool frameToSkip;
      }

      public int FrameToSkip
      {
        get
        {
          return _frameToSkip;
        }
        set
        {
          // Raised for every assignment, zero included.
          __isset.frameToSkip = true;
          this._frameToSkip = value;
        }
      }

      /// <summary>
      /// Marks FrameToSkip = 0 as sent rather than defaulted.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetPsySegFrameSkip_args(");
          __sb.Append("FrameToSkip: ");
          __sb.Append(this.FrameToSkip);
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
            case 1:
              // Any I32 value, negatives included, is stored unchanged.
              if (field.Type == TType.I32) {
                FrameToSkip = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetPsySegFrameSkip_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omitted when the setter never ran.
        if (__isset.frameToSkip) {
          field.Name = "frameToSkip";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(FrameToSkip);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Two parameters: a bool enable under ID 1 and an integer frameToSkip under ID 2, each sent
    /// only if set.
    /// </summary>
    [Serializable]
    public class SetEnablePsySegFrameSkip_args : TBase
    {
      private bool _enable;
      private int _frameToSkip;

      [Serializable]
      public struct Isset
      {
        public bool enable;
        public bool frameToSkip;
      }

      public bool Enable
      {
        get
        {
          return _enable;
        }
        set
        {
          __isset.enable = true;
          this._enable = value;
        }
      }

      public int FrameToSkip
      {
        get
        {
          return _frameToSkip;
        }
        set
        {
          __isset.frameToSkip = true;
          this._frameToSkip = value;
        }
      }

      /// <summary>
      /// Independent flags: Enable = false with FrameToSkip unset writes just field 1, holding
      /// false.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnablePsySegFrameSkip_args(");
          __sb.Append("Enable: ");
          __sb.Append(this.Enable);
          __sb.Append(",FrameToSkip: ");
          __sb.Append(this.FrameToSkip);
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
            case 1:
              // Field 1 must be Bool to be decoded into Enable.
              if (field.Type == TType.Bool) {
                Enable = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              // Here frameToSkip is ID 2. An I32 sent as field 1 would fail the Bool check for
              // Enable and be skipped.
              if (field.Type == TType.I32) {
                FrameToSkip = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetEnablePsySegFrameSkip_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // An explicit false is written once Enable has been assigned.
        if (__isset.enable) {
          field.Name = "enable";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Enable);
          oprot.WriteFieldEnd();
        }
        // Written after field 1 when both are present.
        if (__isset.frameToSkip) {
          field.Name = "frameToSkip";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(FrameToSkip);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One binary field under ID 1, named url on the wire, sent with Thrift's String type and read
    /// back with ReadBinary.
    /// </summary>
    [Serializable]
    public class SetBackgroundVideo_args : TBase
    {
      private byte[] _url;

      [Serializable]
      public struct Isset
      {
        public bool url;
      }

      public byte[] Url
      {
        get
        {
          return _url;
        }
        set
        {
          // Raised even for a null array; Write's null check then keeps the field out.
          __isset.url = true;
          this._url = value;
        }
      }

      /// <summary>
      /// Set by the Url setter; Write also requires Url to be non-null.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetBackgroundVideo_args(");
          __sb.Append("Url: ");
          // Prints the array's type name, not its bytes.
          __sb.Append(this.Url);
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
            case 1:
              // A field 1 of any type other than String is skipped.
              if (field.Type == TType.String) {
                // The bytes are read into an array that is stored as given; a zero-length binary
                // value yields a zero-length array with the flag set.
                Url = iprot.ReadBinary();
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
        TStruct struc = new TStruct("SetBackgroundVideo_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null Url or an unset flag omits the field, so only Stop is written.
        if (Url != null && __isset.url) {
          field.Name = "url";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Url);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Four parameters: bool enable (ID 1), VideoStatus status as I32 (ID 2), double position (ID
    /// 3) and bool loop (ID 4). Each is optional and has its own flag.
    /// </summary>
    [Serializable]
    public class SetVideoMode_args : TBase
    {
      private bool _enable;
      /// <summary>
      /// Enum backing field; its zero value is also what an unset Status reads as.
      /// </summary>
      private ElroRia.VideoStatus _status;
      private double _position;
      private bool _loop;

      [Serializable]
      public struct Isset
      {
        public bool enable;
        public bool status;
        public bool position;
        public bool loop;
      }

      public bool Enable
      {
        get
        {
          return _enable;
        }
        set
        {
          __isset.enable = true;
          this._enable = value;
        }
      }

      public ElroRia.VideoStatus Status
      {
        get
        {
          return _status;
        }
        set
        {
          __isset.status = true;
          this._status = value;
        }
      }

      public double Position
      {
        get
        {
          return _position;
        }
        set
        {
          __isset.position = true;
          this._position = value;
        }
      }

      public bool Loop
      {
        get
        {
          return _loop;
        }
        set
        {
          __isset.loop = true;
          this._loop = value;
        }
      }

      /// <summary>
      /// Four flags. For example, setting Status and Position only writes fields 2 and 3, leaving
      /// Enable and Loop unsent even though both read false.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetVideoMode_args(");
          __sb.Append("Enable: ");
          __sb.Append(this.Enable);
          __sb.Append(",Status: ");
          // Enum formatting prints the member name, or the number when the value has no named
          // member.
          __sb.Append(this.Status);
          __sb.Append(",Position: ");
          __sb.Append(this.Position);
          __sb.Append(",Loop: ");
          __sb.Append(this.Loop);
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
            case 1:
              // Field 1 is decoded only when typed Bool.
              if (field.Type == TType.Bool) {
                Enable = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // The integer is cast to VideoStatus without validation.
                Status = (ElroRia.VideoStatus)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Double) {
                // Double values, including NaN or infinities, are stored as received.
                Position = iprot.ReadDouble();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              // IDs 4 and 1 are both Bool, so only the ID separates Loop from Enable.
              if (field.Type == TType.Bool) {
                Loop = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetVideoMode_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Each of the four fields below is gated only by its own flag.
        if (__isset.enable) {
          field.Name = "enable";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Enable);
          oprot.WriteFieldEnd();
        }
        if (__isset.status) {
          field.Name = "status";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // Sends the enum's numeric value, so changing VideoStatus member values changes the wire
          // content.
          oprot.WriteI32((int)Status);
          oprot.WriteFieldEnd();
        }
        if (__isset.position) {
          field.Name = "position";
          field.Type = TType.Double;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Position);
          oprot.WriteFieldEnd();
        }
        if (__isset.loop) {
          field.Name = "loop";
          field.Type = TType.Bool;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Loop);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters. Write emits an empty struct, and Read skips every field.
    /// </summary>
    [Serializable]
    public class GetVideoStatus_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetVideoStatus_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The struct framing is read even though nothing is kept.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Nothing is assigned, so unexpected input has no effect on the instance.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Stop is the only field marker written.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetVideoStatus_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty struct with no fields or flags.
    /// </summary>
    [Serializable]
    public class GetVideoPosition_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetVideoPosition_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Opens the struct; fields are drained until Stop.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Every field is skipped by its declared type.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes only framing and Stop.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetVideoPosition_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Parameterless struct; ToString, Read and Write involve no instance state.
    /// </summary>
    [Serializable]
    public class GetVideoDuration_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetVideoDuration_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The begin and end reads mirror the begin and end that Write emits.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Any field is unknown here and is skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Always writes the same empty struct.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetVideoDuration_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters. The name passed to TStruct and ToString is IsVideoEoS_args as written.
    /// </summary>
    [Serializable]
    public class IsVideoEoS_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsVideoEoS_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads struct framing around a loop that keeps nothing.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Skips any field until Stop.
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
        TStruct struc = new TStruct("IsVideoEoS_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty argument struct with no fields.
    /// </summary>
    [Serializable]
    public class IsVideoError_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsVideoError_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The struct begin is read even when Stop follows immediately.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Skip consumes nested data by its declared type, so even a container field is passed
            // over whole.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes begin, Stop and end only.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("IsVideoError_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; both methods deal only with framing.
    /// </summary>
    [Serializable]
    public class GetPreviewPanelOnly_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPreviewPanelOnly_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Opens the struct; any fields that follow are dropped.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Fields are read and dropped.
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
        TStruct struc = new TStruct("GetPreviewPanelOnly_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean under field ID 1 whose name is stopUEVideoBackground, not the struct's name;
    /// Read matches on ID 1 regardless of the name.
    /// </summary>
    [Serializable]
    public class SetEnableRestoreVideobackground_args : TBase
    {
      private bool _stopUEVideoBackground;

      [Serializable]
      public struct Isset
      {
        public bool stopUEVideoBackground;
      }

      public bool StopUEVideoBackground
      {
        get
        {
          return _stopUEVideoBackground;
        }
        set
        {
          // Raised by every assignment, false included.
          __isset.stopUEVideoBackground = true;
          this._stopUEVideoBackground = value;
        }
      }

      /// <summary>
      /// Lets a reader tell an explicit false from a field that was never set.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableRestoreVideobackground_args(");
          __sb.Append("StopUEVideoBackground: ");
          __sb.Append(this.StopUEVideoBackground);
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
            case 1:
              // Only a Bool-typed field 1 is decoded into StopUEVideoBackground.
              if (field.Type == TType.Bool) {
                StopUEVideoBackground = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetEnableRestoreVideobackground_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when flagged.
        if (__isset.stopUEVideoBackground) {
          field.Name = "stopUEVideoBackground";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(StopUEVideoBackground);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; an empty struct in both directions.
    /// </summary>
    [Serializable]
    public class GetEnableRestoreVideobackground_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetEnableRestoreVideobackground_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The struct framing is read around a skip-only loop.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // All fields are skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// The output is the same for every instance.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetEnableRestoreVideobackground_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, videoloop, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetRestoreVideoLoop_args : TBase
    {
      private bool _videoloop;

      [Serializable]
      public struct Isset
      {
        public bool videoloop;
      }

      public bool Videoloop
      {
        get
        {
          return _videoloop;
        }
        set
        {
          // Every assignment marks Videoloop as supplied.
          __isset.videoloop = true;
          this._videoloop = value;
        }
      }

      /// <summary>
      /// Distinguishes a false that was sent from a value that was never set.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRestoreVideoLoop_args(");
          __sb.Append("Videoloop: ");
          __sb.Append(this.Videoloop);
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
            case 1:
              // Skips field 1 if it is not Bool-typed.
              if (field.Type == TType.Bool) {
                Videoloop = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetRestoreVideoLoop_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Field 1 is written only when the flag is up.
        if (__isset.videoloop) {
          field.Name = "videoloop";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Videoloop);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Parameterless; writes and reads an empty struct.
    /// </summary>
    [Serializable]
    public class GetRestoreVideoLoop_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRestoreVideoLoop_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the struct framing; there is nothing inside to keep.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Every field is skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes only framing and Stop.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetRestoreVideoLoop_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One double, videoposition, under field ID 1. There is no range check, so negative and
    /// non-finite values pass through.
    /// </summary>
    [Serializable]
    public class SetRestoreVideoPosition_args : TBase
    {
      private double _videoposition;

      [Serializable]
      public struct Isset
      {
        public bool videoposition;
      }

      public double Videoposition
      {
        get
        {
          return _videoposition;
        }
        set
        {
          // Raised by every assignment, so 0.0 counts as supplied.
          __isset.videoposition = true;
          this._videoposition = value;
        }
      }

      /// <summary>
      /// Needed because 0.0 is both the default and a legal position.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRestoreVideoPosition_args(");
          __sb.Append("Videoposition: ");
          __sb.Append(this.Videoposition);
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
            case 1:
              // Only a Double-typed field 1 is decoded; other types are skipped.
              if (field.Type == TType.Double) {
                Videoposition = iprot.ReadDouble();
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
        TStruct struc = new TStruct("SetRestoreVideoPosition_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Example: Videoposition = 12.5 writes field 1 as Double 12.5, while an unset value writes
        // nothing.
        if (__isset.videoposition) {
          field.Name = "videoposition";
          field.Type = TType.Double;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Videoposition);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; an empty struct.
    /// </summary>
    [Serializable]
    public class GetRestoreVideoPosition_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRestoreVideoPosition_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // The struct framing is consumed whatever fields appear.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // All fields are skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes begin, Stop and end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetRestoreVideoPosition_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One string, videouri, under field ID 1; the text is not parsed or checked here.
    /// </summary>
    [Serializable]
    public class SetRestoreVideoUri_args : TBase
    {
      private string _videouri;

      [Serializable]
      public struct Isset
      {
        public bool videouri;
      }

      public string Videouri
      {
        get
        {
          return _videouri;
        }
        set
        {
          // Raised even for null; Write checks for null separately.
          __isset.videouri = true;
          this._videouri = value;
        }
      }

      /// <summary>
      /// Together with the null check in Write, decides whether field 1 is sent.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRestoreVideoUri_args(");
          __sb.Append("Videouri: ");
          __sb.Append(this.Videouri);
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
            case 1:
              // Only a String-typed field 1 is decoded as text through the setter.
              if (field.Type == TType.String) {
                Videouri = iprot.ReadString();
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
        TStruct struc = new TStruct("SetRestoreVideoUri_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null or unset value leaves the field out.
        if (Videouri != null && __isset.videouri) {
          field.Name = "videouri";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Videouri);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; an empty struct on the wire.
    /// </summary>
    [Serializable]
    public class GetRestoreVideoUri_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRestoreVideoUri_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads struct framing only.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Skips every field.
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
        TStruct struc = new TStruct("GetRestoreVideoUri_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, isvideolimited, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetRestoreVideoLimited_args : TBase
    {
      private bool _isvideolimited;

      [Serializable]
      public struct Isset
      {
        public bool isvideolimited;
      }

      public bool Isvideolimited
      {
        get
        {
          return _isvideolimited;
        }
        set
        {
          // Raised on every assignment to Isvideolimited.
          __isset.isvideolimited = true;
          this._isvideolimited = value;
        }
      }

      /// <summary>
      /// Lets a reader tell an explicit false from an unset value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRestoreVideoLimited_args(");
          __sb.Append("Isvideolimited: ");
          __sb.Append(this.Isvideolimited);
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
            case 1:
              // Only a Bool-typed field 1 is accepted.
              if (field.Type == TType.Bool) {
                Isvideolimited = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetRestoreVideoLimited_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when flagged.
        if (__isset.isvideolimited) {
          field.Name = "isvideolimited";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(Isvideolimited);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Parameterless struct.
    /// </summary>
    [Serializable]
    public class GetRestoreVideoLimited_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRestoreVideoLimited_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Opens the struct; fields are drained until Stop.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // All fields are skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes only framing and Stop.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetRestoreVideoLimited_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; reads and writes an empty struct.
    /// </summary>
    [Serializable]
    public class GetIsNeedRestoreVideoFromConfig_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetIsNeedRestoreVideoFromConfig_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the struct framing around the skip loop.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Every field is skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// The output does not vary between instances.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetIsNeedRestoreVideoFromConfig_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer, timerInit, under field ID 1, passed through unchanged.
    /// </summary>
    [Serializable]
    public class SetVideoBackgroundTimer_args : TBase
    {
      private int _timerInit;

      [Serializable]
      public struct Isset
      {
        public bool timerInit;
      }

      public int TimerInit
      {
        get
        {
          return _timerInit;
        }
        set
        {
          // Raised on every assignment, zero included.
          __isset.timerInit = true;
          this._timerInit = value;
        }
      }

      /// <summary>
      /// The flag lets TimerInit = 0 be sent deliberately.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetVideoBackgroundTimer_args(");
          __sb.Append("TimerInit: ");
          __sb.Append(this.TimerInit);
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
            case 1:
              // Accepted only when typed I32.
              if (field.Type == TType.I32) {
                TimerInit = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetVideoBackgroundTimer_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag is checked before the value is written.
        if (__isset.timerInit) {
          field.Name = "timerInit";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(TimerInit);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, isReplace, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetReplaceInitBg_args : TBase
    {
      private bool _isReplace;

      [Serializable]
      public struct Isset
      {
        public bool isReplace;
      }

      public bool IsReplace
      {
        get
        {
          return _isReplace;
        }
        set
        {
          // Any assignment marks IsReplace as supplied.
          __isset.isReplace = true;
          this._isReplace = value;
        }
      }

      /// <summary>
      /// Records whether IsReplace was assigned, separately from its value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetReplaceInitBg_args(");
          __sb.Append("IsReplace: ");
          __sb.Append(this.IsReplace);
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
            case 1:
              // Decoded through the setter when typed Bool.
              if (field.Type == TType.Bool) {
                IsReplace = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetReplaceInitBg_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omitted when unset.
        if (__isset.isReplace) {
          field.Name = "isReplace";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsReplace);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; an empty struct.
    /// </summary>
    [Serializable]
    public class GetReplaceInitBg_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetReplaceInitBg_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the framing around a loop that keeps nothing.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // All fields are skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes begin, Stop and end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetReplaceInitBg_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One string, path, under field ID 1; the path is neither normalised nor checked here.
    /// </summary>
    [Serializable]
    public class SetSplashScreenPath_args : TBase
    {
      private string _path;

      [Serializable]
      public struct Isset
      {
        public bool path;
      }

      public string Path
      {
        get
        {
          return _path;
        }
        set
        {
          // Raised even when null is assigned.
          __isset.path = true;
          this._path = value;
        }
      }

      /// <summary>
      /// Raised by assigning Path; Write also requires Path to be non-null.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetSplashScreenPath_args(");
          __sb.Append("Path: ");
          __sb.Append(this.Path);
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
            case 1:
              // Only a String-typed field 1 is decoded.
              if (field.Type == TType.String) {
                Path = iprot.ReadString();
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
        TStruct struc = new TStruct("SetSplashScreenPath_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null or unset path means the struct is written empty.
        if (Path != null && __isset.path) {
          field.Name = "path";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(Path);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, showAvatar, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetShowAvatar_args : TBase
    {
      private bool _showAvatar;

      [Serializable]
      public struct Isset
      {
        public bool showAvatar;
      }

      public bool ShowAvatar
      {
        get
        {
          return _showAvatar;
        }
        set
        {
          // Raised on every assignment, including false.
          __isset.showAvatar = true;
          this._showAvatar = value;
        }
      }

      /// <summary>
      /// Separates an explicit false from an unset value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetShowAvatar_args(");
          __sb.Append("ShowAvatar: ");
          __sb.Append(this.ShowAvatar);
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
            case 1:
              // Decoded only when typed Bool.
              if (field.Type == TType.Bool) {
                ShowAvatar = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetShowAvatar_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when the flag is up.
        if (__isset.showAvatar) {
          field.Name = "showAvatar";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(ShowAvatar);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One string, avatarPath, under field ID 1, carried as text without checks.
    /// </summary>
    [Serializable]
    public class SetAvatarModel_args : TBase
    {
      private string _avatarPath;

      [Serializable]
      public struct Isset
      {
        public bool avatarPath;
      }

      public string AvatarPath
      {
        get
        {
          return _avatarPath;
        }
        set
        {
          // Raised by every assignment, null included.
          __isset.avatarPath = true;
          this._avatarPath = value;
        }
      }

      /// <summary>
      /// Set by the AvatarPath setter; Write also checks for null.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAvatarModel_args(");
          __sb.Append("AvatarPath: ");
          __sb.Append(this.AvatarPath);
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
            case 1:
              // Decoded through the setter when typed String.
              if (field.Type == TType.String) {
                AvatarPath = iprot.ReadString();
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
        TStruct struc = new TStruct("SetAvatarModel_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Needs a non-null, flagged path to be written.
        if (AvatarPath != null && __isset.avatarPath) {
          field.Name = "avatarPath";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(AvatarPath);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Three doubles, x, y and z, under IDs 1, 2 and 3, each optional on its own; nothing requires
    /// all three to be sent together.
    /// </summary>
    [Serializable]
    public class SetAvatarCameraPosition_args : TBase
    {
      private double _x;
      private double _y;
      private double _z;

      [Serializable]
      public struct Isset
      {
        public bool x;
        public bool y;
        public bool z;
      }

      public double X
      {
        get
        {
          return _x;
        }
        set
        {
          __isset.x = true;
          this._x = value;
        }
      }

      public double Y
      {
        get
        {
          return _y;
        }
        set
        {
          __isset.y = true;
          this._y = value;
        }
      }

      public double Z
      {
        get
        {
          return _z;
        }
        set
        {
          __isset.z = true;
          this._z = value;
        }
      }

      /// <summary>
      /// Three flags. For example, with X = 1.0 and Z = -2.0 set, fields 1 and 3 are written, while
      /// Y stays 0 and is not sent.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAvatarCameraPosition_args(");
          __sb.Append("X: ");
          // Append(double) uses the current culture's number format.
          __sb.Append(this.X);
          __sb.Append(",Y: ");
          __sb.Append(this.Y);
          __sb.Append(",Z: ");
          __sb.Append(this.Z);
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
            case 1:
              // All three IDs carry Double, so the ID alone routes each value to X, Y or Z.
              if (field.Type == TType.Double) {
                X = iprot.ReadDouble();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              // A non-Double field 2 is skipped, leaving Y and its flag unchanged.
              if (field.Type == TType.Double) {
                Y = iprot.ReadDouble();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Double) {
                Z = iprot.ReadDouble();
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
        TStruct struc = new TStruct("SetAvatarCameraPosition_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written in ID order 1, 2, 3, each behind its own flag.
        if (__isset.x) {
          field.Name = "x";
          field.Type = TType.Double;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(X);
          oprot.WriteFieldEnd();
        }
        if (__isset.y) {
          field.Name = "y";
          field.Type = TType.Double;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Y);
          oprot.WriteFieldEnd();
        }
        if (__isset.z) {
          field.Name = "z";
          field.Type = TType.Double;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Z);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer, micIndex, under field ID 1; this class does not check it against any list.
    /// </summary>
    [Serializable]
    public class SetLipSyncMicrophoneIndex_args : TBase
    {
      private int _micIndex;

      [Serializable]
      public struct Isset
      {
        public bool micIndex;
      }

      public int MicIndex
      {
        get
        {
          return _micIndex;
        }
        set
        {
          // Raised on every assignment, so index 0 counts as supplied.
          __isset.micIndex = true;
          this._micIndex = value;
        }
      }

      /// <summary>
      /// The flag makes index 0 sendable; without it, 0 would look like an unset field.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetLipSyncMicrophoneIndex_args(");
          __sb.Append("MicIndex: ");
          __sb.Append(this.MicIndex);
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
            case 1:
              // Any I32, negatives included, is stored.
              if (field.Type == TType.I32) {
                MicIndex = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetLipSyncMicrophoneIndex_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only after MicIndex is assigned.
        if (__isset.micIndex) {
          field.Name = "micIndex";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(MicIndex);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer, blendShapeIndex, under field ID 1, passed through as given.
    /// </summary>
    [Serializable]
    public class SetBlendShapeIndex_args : TBase
    {
      private int _blendShapeIndex;

      [Serializable]
      public struct Isset
      {
        public bool blendShapeIndex;
      }

      public int BlendShapeIndex
      {
        get
        {
          return _blendShapeIndex;
        }
        set
        {
          // Every assignment raises the flag.
          __isset.blendShapeIndex = true;
          this._blendShapeIndex = value;
        }
      }

      /// <summary>
      /// Flag for BlendShapeIndex; 0 is sent only when flagged.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetBlendShapeIndex_args(");
          __sb.Append("BlendShapeIndex: ");
          __sb.Append(this.BlendShapeIndex);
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
            case 1:
              // Accepted only when typed I32.
              if (field.Type == TType.I32) {
                BlendShapeIndex = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetBlendShapeIndex_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Field 1 is written only when the flag is up.
        if (__isset.blendShapeIndex) {
          field.Name = "blendShapeIndex";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(BlendShapeIndex);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; an empty struct in both directions.
    /// </summary>
    [Serializable]
    public class GetAvailableLipSyncMicrophones_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetAvailableLipSyncMicrophones_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the framing only.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Skips every field.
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
        TStruct struc = new TStruct("GetAvailableLipSyncMicrophones_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Parameterless struct with no state.
    /// </summary>
    [Serializable]
    public class GetHasVideoClient_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetHasVideoClient_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Opens the struct; any fields are drained.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // All fields are skipped by their declared type.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes only framing and Stop.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetHasVideoClient_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Defines no parameters, despite the Set prefix: it writes an empty struct and discards any
    /// fields it reads.
    /// </summary>
    [Serializable]
    public class SetAvatarCalibrateTrigger_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAvatarCalibrateTrigger_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the struct framing.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // No IDs are recognised, so every field is skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// The output is the same for every instance.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetAvatarCalibrateTrigger_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No fields are defined; Write emits only framing and Stop.
    /// </summary>
    [Serializable]
    public class SetSendAvatarDataToEditor_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetSendAvatarDataToEditor_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the framing around a skip-only loop.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Any field received is skipped.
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
        TStruct struc = new TStruct("SetSendAvatarDataToEditor_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Defines no parameters, so it carries no value, and the output is identical for every
    /// instance.
    /// </summary>
    [Serializable]
    public class SetAvatarServiceBatchMode_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAvatarServiceBatchMode_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Opens the struct; the loop keeps nothing.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Fields are skipped by their declared type.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes begin, Stop and end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetAvatarServiceBatchMode_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Empty struct with no parameters.
    /// </summary>
    [Serializable]
    public class SetAvatarSharedLandmarks_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAvatarSharedLandmarks_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the struct framing.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Every field is discarded.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes only Stop inside the framing.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("SetAvatarSharedLandmarks_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean under field ID 1. The field, flag and wire name all use the capitalised spelling
    /// IsForwardVideoToBackground.
    /// </summary>
    [Serializable]
    public class SetForwardVideoToBackground_args : TBase
    {
      private bool _IsForwardVideoToBackground;

      [Serializable]
      public struct Isset
      {
        public bool IsForwardVideoToBackground;
      }

      public bool IsForwardVideoToBackground
      {
        get
        {
          return _IsForwardVideoToBackground;
        }
        set
        {
          // Raised for every assignment, false included.
          __isset.IsForwardVideoToBackground = true;
          this._IsForwardVideoToBackground = value;
        }
      }

      /// <summary>
      /// Here the flag member shares the property's name: __isset.IsForwardVideoToBackground is the
      /// flag, and this.IsForwardVideoToBackground is the value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetForwardVideoToBackground_args(");
          __sb.Append("IsForwardVideoToBackground: ");
          __sb.Append(this.IsForwardVideoToBackground);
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
            case 1:
              // Decoded only when typed Bool.
              if (field.Type == TType.Bool) {
                IsForwardVideoToBackground = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetForwardVideoToBackground_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when flagged.
        if (__isset.IsForwardVideoToBackground) {
          field.Name = "IsForwardVideoToBackground";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsForwardVideoToBackground);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, isAggressive, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetAggressive_args : TBase
    {
      private bool _isAggressive;

      [Serializable]
      public struct Isset
      {
        public bool isAggressive;
      }

      public bool IsAggressive
      {
        get
        {
          return _isAggressive;
        }
        set
        {
          // Any assignment marks IsAggressive as supplied.
          __isset.isAggressive = true;
          this._isAggressive = value;
        }
      }

      /// <summary>
      /// Separates an explicit false from an unset value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAggressive_args(");
          __sb.Append("IsAggressive: ");
          __sb.Append(this.IsAggressive);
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
            case 1:
              // Decoded through the setter when typed Bool.
              if (field.Type == TType.Bool) {
                IsAggressive = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetAggressive_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omitted when unset.
        if (__isset.isAggressive) {
          field.Name = "isAggressive";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsAggressive);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One binary field named url under field ID 1, typed String on the wire and decoded with
    /// ReadBinary.
    /// </summary>
    [Serializable]
    public class CaptureSnapshot_args : TBase
    {
      private byte[] _url;

      [Serializable]
      public struct Isset
      {
        public bool url;
      }

      public byte[] Url
      {
        get
        {
          return _url;
        }
        set
        {
          // Raised even when a null array is assigned.
          __isset.url = true;
          this._url = value;
        }
      }

      /// <summary>
      /// The flag alone is not enough; Write also needs a non-null Url.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("CaptureSnapshot_args(");
          __sb.Append("Url: ");
          // Prints System.Byte[] rather than the contents.
          __sb.Append(this.Url);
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
            case 1:
              // A field 1 of any other type is skipped.
              if (field.Type == TType.String) {
                // Reads the bytes into a new array, stored through the setter.
                Url = iprot.ReadBinary();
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
        TStruct struc = new TStruct("CaptureSnapshot_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null or unset Url yields an empty struct.
        if (Url != null && __isset.url) {
          field.Name = "url";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Url);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; an empty struct in both directions.
    /// </summary>
    [Serializable]
    public class GetNeedPromptClosing3rdApp_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetNeedPromptClosing3rdApp_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the framing only.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Skips each field.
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
        TStruct struc = new TStruct("GetNeedPromptClosing3rdApp_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Parameterless; writes an empty struct.
    /// </summary>
    [Serializable]
    public class GetLastVideoIsStop_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastVideoIsStop_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Opens the struct; any fields are drained until Stop.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // All fields are skipped.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes only framing and Stop.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("GetLastVideoIsStop_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, previewingSnapshot, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetPreviewingSnapshot_args : TBase
    {
      private bool _previewingSnapshot;

      [Serializable]
      public struct Isset
      {
        public bool previewingSnapshot;
      }

      public bool PreviewingSnapshot
      {
        get
        {
          return _previewingSnapshot;
        }
        set
        {
          // Raised on every assignment.
          __isset.previewingSnapshot = true;
          this._previewingSnapshot = value;
        }
      }

      /// <summary>
      /// Records whether PreviewingSnapshot was assigned, separately from its value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetPreviewingSnapshot_args(");
          __sb.Append("PreviewingSnapshot: ");
          __sb.Append(this.PreviewingSnapshot);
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
            case 1:
              // Only a Bool-typed field 1 is decoded.
              if (field.Type == TType.Bool) {
                PreviewingSnapshot = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetPreviewingSnapshot_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when flagged.
        if (__isset.previewingSnapshot) {
          field.Name = "previewingSnapshot";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(PreviewingSnapshot);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, enableTypingPreset, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetEnableTypingPreset_args : TBase
    {
      private bool _enableTypingPreset;

      [Serializable]
      public struct Isset
      {
        public bool enableTypingPreset;
      }

      public bool EnableTypingPreset
      {
        get
        {
          return _enableTypingPreset;
        }
        set
        {
          // Every assignment, false included, raises the flag.
          __isset.enableTypingPreset = true;
          this._enableTypingPreset = value;
        }
      }

      /// <summary>
      /// Separates an explicit false from an unset value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableTypingPreset_args(");
          __sb.Append("EnableTypingPreset: ");
          __sb.Append(this.EnableTypingPreset);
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
            case 1:
              // Decoded through the setter.
              if (field.Type == TType.Bool) {
                EnableTypingPreset = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetEnableTypingPreset_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omitted when unset.
        if (__isset.enableTypingPreset) {
          field.Name = "enableTypingPreset";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(EnableTypingPreset);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, isTurnOff, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetTurnOffPanelAfterEndSession_args : TBase
    {
      private bool _isTurnOff;

      [Serializable]
      public struct Isset
      {
        public bool isTurnOff;
      }

      public bool IsTurnOff
      {
        get
        {
          return _isTurnOff;
        }
        set
        {
          // Raised for every assignment to IsTurnOff.
          __isset.isTurnOff = true;
          this._isTurnOff = value;
        }
      }

      /// <summary>
      /// Lets a reader tell an explicit false from a value never supplied.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetTurnOffPanelAfterEndSession_args(");
          __sb.Append("IsTurnOff: ");
          __sb.Append(this.IsTurnOff);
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
            case 1:
              // Only a Bool-typed field 1 is kept.
              if (field.Type == TType.Bool) {
                IsTurnOff = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetTurnOffPanelAfterEndSession_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when the flag is up.
        if (__isset.isTurnOff) {
          field.Name = "isTurnOff";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsTurnOff);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; an empty struct.
    /// </summary>
    [Serializable]
    public class IsUERunning_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsUERunning_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the struct framing.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Skips every field.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes begin, Stop and end.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("IsUERunning_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, isEnable, under field ID 1; the same field name and ID appear in several other
    /// single-flag structs here.
    /// </summary>
    [Serializable]
    public class SetEnableHandTracker_args : TBase
    {
      private bool _isEnable;

      [Serializable]
      public struct Isset
      {
        public bool isEnable;
      }

      public bool IsEnable
      {
        get
        {
          return _isEnable;
        }
        set
        {
          // Raised on every assignment to IsEnable.
          __isset.isEnable = true;
          this._isEnable = value;
        }
      }

      /// <summary>
      /// Separates an explicit false from an unset value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableHandTracker_args(");
          __sb.Append("IsEnable: ");
          __sb.Append(this.IsEnable);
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
            case 1:
              // Decoded through the setter when typed Bool.
              if (field.Type == TType.Bool) {
                IsEnable = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetEnableHandTracker_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omitted when unset.
        if (__isset.isEnable) {
          field.Name = "isEnable";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsEnable);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; an empty struct.
    /// </summary>
    [Serializable]
    public class GetLastPsySegError_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastPsySegError_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the framing around a skip-only loop.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // All fields are skipped.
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
        TStruct struc = new TStruct("GetLastPsySegError_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer, errCode, under field ID 1; the code is passed through without interpretation.
    /// </summary>
    [Serializable]
    public class SetLastPsySegError_args : TBase
    {
      private int _errCode;

      [Serializable]
      public struct Isset
      {
        public bool errCode;
      }

      public int ErrCode
      {
        get
        {
          return _errCode;
        }
        set
        {
          // Every assignment raises the flag, zero included.
          __isset.errCode = true;
          this._errCode = value;
        }
      }

      /// <summary>
      /// The flag makes ErrCode = 0 sendable.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetLastPsySegError_args(");
          __sb.Append("ErrCode: ");
          __sb.Append(this.ErrCode);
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
            case 1:
              // Accepted only when typed I32.
              if (field.Type == TType.I32) {
                ErrCode = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetLastPsySegError_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the flag is checked before writing.
        if (__isset.errCode) {
          field.Name = "errCode";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(ErrCode);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// No parameters; an empty struct.
    /// </summary>
    [Serializable]
    public class CancelEffectAnimation_args : TBase
    {
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("CancelEffectAnimation_args(");
          __sb.Append(")");
          return __sb.ToString();
      }

      #endregion

      public void Read (TProtocol iprot)
      {
        TField field;
        // Reads the struct framing.
        iprot.ReadStructBegin();
        while (true)
        {
          field = iprot.ReadFieldBegin();
          if (field.Type == TType.Stop) { 
            break;
          }
          switch (field.ID)
          {
            // Every field is discarded.
            default: 
              TProtocolUtil.Skip(iprot, field.Type);
              break;
          }
          iprot.ReadFieldEnd();
        }
        iprot.ReadStructEnd();
      }

      /// <summary>
      /// Writes only framing and Stop.
      /// </summary>
      public void Write(TProtocol oprot) {
        TStruct struc = new TStruct("CancelEffectAnimation_args");
        oprot.WriteStructBegin(struc);
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One binary field, animationState, under field ID 1, typed String on the wire; the bytes are
    /// opaque to this class.
    /// </summary>
    [Serializable]
    public class SetAnimationState_args : TBase
    {
      private byte[] _animationState;

      [Serializable]
      public struct Isset
      {
        public bool animationState;
      }

      public byte[] AnimationState
      {
        get
        {
          return _animationState;
        }
        set
        {
          // Raised even for a null array.
          __isset.animationState = true;
          this._animationState = value;
        }
      }

      /// <summary>
      /// The flag plus a non-null check decide whether the bytes are written.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAnimationState_args(");
          __sb.Append("AnimationState: ");
          // Prints the array's type name only.
          __sb.Append(this.AnimationState);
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
            case 1:
              // A field 1 of any other type is skipped.
              if (field.Type == TType.String) {
                // Read as binary, not as text, so no character decoding is applied.
                AnimationState = iprot.ReadBinary();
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
        TStruct struc = new TStruct("SetAnimationState_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null or unset value omits the field.
        if (AnimationState != null && __isset.animationState) {
          field.Name = "animationState";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(AnimationState);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One double, mouthSmoothing, under field ID 1; no range is enforced.
    /// </summary>
    [Serializable]
    public class SetAvatarMouthSmoothing_args : TBase
    {
      private double _mouthSmoothing;

      [Serializable]
      public struct Isset
      {
        public bool mouthSmoothing;
      }

      public double MouthSmoothing
      {
        get
        {
          return _mouthSmoothing;
        }
        set
        {
          // Raised on every assignment, 0.0 included.
          __isset.mouthSmoothing = true;
          this._mouthSmoothing = value;
        }
      }

      /// <summary>
      /// The flag allows 0.0 to be sent deliberately.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAvatarMouthSmoothing_args(");
          __sb.Append("MouthSmoothing: ");
          __sb.Append(this.MouthSmoothing);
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
            case 1:
              // Only a Double-typed field 1 is decoded.
              if (field.Type == TType.Double) {
                MouthSmoothing = iprot.ReadDouble();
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
        TStruct struc = new TStruct("SetAvatarMouthSmoothing_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when flagged.
        if (__isset.mouthSmoothing) {
          field.Name = "mouthSmoothing";
          field.Type = TType.Double;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(MouthSmoothing);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, isEnable, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetEnableMultiplePerson_args : TBase
    {
      private bool _isEnable;

      [Serializable]
      public struct Isset
      {
        public bool isEnable;
      }

      public bool IsEnable
      {
        get
        {
          return _isEnable;
        }
        set
        {
          // Any assignment marks IsEnable as supplied.
          __isset.isEnable = true;
          this._isEnable = value;
        }
      }

      /// <summary>
      /// Separates an explicit false from an unset value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableMultiplePerson_args(");
          __sb.Append("IsEnable: ");
          __sb.Append(this.IsEnable);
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
            case 1:
              // Decoded only when typed Bool.
              if (field.Type == TType.Bool) {
                IsEnable = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetEnableMultiplePerson_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omitted when unset.
        if (__isset.isEnable) {
          field.Name = "isEnable";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsEnable);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One binary field, idleState, under field ID 1, typed String on the wire and read with
    /// ReadBinary.
    /// </summary>
    [Serializable]
    public class SetDefaultIdleState_args : TBase
    {
      private byte[] _idleState;

      [Serializable]
      public struct Isset
      {
        public bool idleState;
      }

      public byte[] IdleState
      {
        get
        {
          return _idleState;
        }
        set
        {
          // Raised even when null is assigned.
          __isset.idleState = true;
          this._idleState = value;
        }
      }

      /// <summary>
      /// Raised by the IdleState setter; Write also needs a non-null array.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetDefaultIdleState_args(");
          __sb.Append("IdleState: ");
          // Prints the array's type name, not the bytes.
          __sb.Append(this.IdleState);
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
            case 1:
              // A field 1 of any other type is skipped.
              if (field.Type == TType.String) {
                // Decoded as raw bytes.
                IdleState = iprot.ReadBinary();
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
        TStruct struc = new TStruct("SetDefaultIdleState_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null or unset value gives an empty struct.
        if (IdleState != null && __isset.idleState) {
          field.Name = "idleState";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(IdleState);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Four parameters: bool isEnable (ID 1), WindDirection and WindFrequency enums as I32 (IDs 2
    /// and 3), and a double speed (ID 4), each independently optional.
    /// </summary>
    [Serializable]
    public class SetWindEffect_args : TBase
    {
      private bool _isEnable;
      /// <summary>
      /// Enum backing field; an unset Direction reads as the enum's zero value.
      /// </summary>
      private ElroRia.WindDirection _direction;
      private ElroRia.WindFrequency _frequency;
      private double _speed;

      [Serializable]
      public struct Isset
      {
        public bool isEnable;
        public bool direction;
        public bool frequency;
        public bool speed;
      }

      public bool IsEnable
      {
        get
        {
          return _isEnable;
        }
        set
        {
          __isset.isEnable = true;
          this._isEnable = value;
        }
      }

      public ElroRia.WindDirection Direction
      {
        get
        {
          return _direction;
        }
        set
        {
          __isset.direction = true;
          this._direction = value;
        }
      }

      public ElroRia.WindFrequency Frequency
      {
        get
        {
          return _frequency;
        }
        set
        {
          __isset.frequency = true;
          this._frequency = value;
        }
      }

      public double Speed
      {
        get
        {
          return _speed;
        }
        set
        {
          __isset.speed = true;
          this._speed = value;
        }
      }

      /// <summary>
      /// Four flags. For example, setting only Speed = 2.0 writes just field 4, while Direction and
      /// Frequency stay at their zero values and are not sent.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetWindEffect_args(");
          __sb.Append("IsEnable: ");
          __sb.Append(this.IsEnable);
          __sb.Append(",Direction: ");
          // Prints the member name, or the number if the value has no named member.
          __sb.Append(this.Direction);
          __sb.Append(",Frequency: ");
          __sb.Append(this.Frequency);
          __sb.Append(",Speed: ");
          __sb.Append(this.Speed);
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
            case 1:
              // Field 1 is decoded only when typed Bool.
              if (field.Type == TType.Bool) {
                IsEnable = iprot.ReadBool();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // IDs 2 and 3 are both I32, so only the ID decides whether the value becomes a
                // WindDirection or a WindFrequency. The cast is not range-checked.
                Direction = (ElroRia.WindDirection)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.I32) {
                // Same unchecked cast for WindFrequency.
                Frequency = (ElroRia.WindFrequency)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 4:
              if (field.Type == TType.Double) {
                // Only a Double-typed field 4 is decoded into Speed.
                Speed = iprot.ReadDouble();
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
        TStruct struc = new TStruct("SetWindEffect_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        if (__isset.isEnable) {
          field.Name = "isEnable";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsEnable);
          oprot.WriteFieldEnd();
        }
        if (__isset.direction) {
          field.Name = "direction";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          // Writes the enum's numeric value, so the peer must agree on WindDirection's numbering.
          oprot.WriteI32((int)Direction);
          oprot.WriteFieldEnd();
        }
        if (__isset.frequency) {
          field.Name = "frequency";
          field.Type = TType.I32;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Frequency);
          oprot.WriteFieldEnd();
        }
        // The last field written before Stop, when flagged.
        if (__isset.speed) {
          field.Name = "speed";
          field.Type = TType.Double;
          field.ID = 4;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Speed);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, isEnable, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetEnableEyeTracking_args : TBase
    {
      private bool _isEnable;

      [Serializable]
      public struct Isset
      {
        public bool isEnable;
      }

      public bool IsEnable
      {
        get
        {
          return _isEnable;
        }
        set
        {
          // Raised for every assignment.
          __isset.isEnable = true;
          this._isEnable = value;
        }
      }

      /// <summary>
      /// Records whether IsEnable was assigned.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableEyeTracking_args(");
          __sb.Append("IsEnable: ");
          __sb.Append(this.IsEnable);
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
            case 1:
              // Only a Bool-typed field 1 is kept.
              if (field.Type == TType.Bool) {
                IsEnable = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetEnableEyeTracking_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when flagged.
        if (__isset.isEnable) {
          field.Name = "isEnable";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsEnable);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One binary field, animationState, under field ID 1: the same layout as
    /// SetAnimationState_args, but written under its own struct name.
    /// </summary>
    [Serializable]
    public class SetStartupState_args : TBase
    {
      private byte[] _animationState;

      [Serializable]
      public struct Isset
      {
        public bool animationState;
      }

      public byte[] AnimationState
      {
        get
        {
          return _animationState;
        }
        set
        {
          // Raised even for a null array.
          __isset.animationState = true;
          this._animationState = value;
        }
      }

      /// <summary>
      /// The flag plus a non-null check decide whether the bytes go out.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetStartupState_args(");
          __sb.Append("AnimationState: ");
          __sb.Append(this.AnimationState);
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
            case 1:
              // A field 1 of any other type is skipped.
              if (field.Type == TType.String) {
                // Decoded as raw bytes through the setter.
                AnimationState = iprot.ReadBinary();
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
        TStruct struc = new TStruct("SetStartupState_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null or unset value omits the field.
        if (AnimationState != null && __isset.animationState) {
          field.Name = "animationState";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(AnimationState);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, isLogout, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetLogout_args : TBase
    {
      private bool _isLogout;

      [Serializable]
      public struct Isset
      {
        public bool isLogout;
      }

      public bool IsLogout
      {
        get
        {
          return _isLogout;
        }
        set
        {
          // Every assignment raises the flag.
          __isset.isLogout = true;
          this._isLogout = value;
        }
      }

      /// <summary>
      /// Separates an explicit false from an unset value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetLogout_args(");
          __sb.Append("IsLogout: ");
          __sb.Append(this.IsLogout);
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
            case 1:
              // Decoded only when typed Bool.
              if (field.Type == TType.Bool) {
                IsLogout = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetLogout_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omitted when unset.
        if (__isset.isLogout) {
          field.Name = "isLogout";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsLogout);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, isEnable, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetEnableAvatarCreator_args : TBase
    {
      private bool _isEnable;

      [Serializable]
      public struct Isset
      {
        public bool isEnable;
      }

      public bool IsEnable
      {
        get
        {
          return _isEnable;
        }
        set
        {
          // Raised on every assignment, false included.
          __isset.isEnable = true;
          this._isEnable = value;
        }
      }

      /// <summary>
      /// Raised by the IsEnable setter.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnableAvatarCreator_args(");
          __sb.Append("IsEnable: ");
          __sb.Append(this.IsEnable);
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
            case 1:
              // Decoded via the setter when typed Bool.
              if (field.Type == TType.Bool) {
                IsEnable = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetEnableAvatarCreator_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when the flag is up.
        if (__isset.isEnable) {
          field.Name = "isEnable";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsEnable);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// Same three fields, types and IDs as SetWatermarkImage_args: binary url (ID 1),
    /// WatermarkLocation loc as I32 (ID 2) and double scale (ID 3).
    /// </summary>
    [Serializable]
    public class SetRealIdImage_args : TBase
    {
      private byte[] _url;
      private ElroRia.WatermarkLocation _loc;
      private double _scale;

      [Serializable]
      public struct Isset
      {
        public bool url;
        public bool loc;
        public bool scale;
      }

      public byte[] Url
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

      public ElroRia.WatermarkLocation Loc
      {
        get
        {
          return _loc;
        }
        set
        {
          __isset.loc = true;
          this._loc = value;
        }
      }

      public double Scale
      {
        get
        {
          return _scale;
        }
        set
        {
          __isset.scale = true;
          this._scale = value;
        }
      }

      /// <summary>
      /// Three independent flags; Url additionally needs a non-null array to be written.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetRealIdImage_args(");
          __sb.Append("Url: ");
          __sb.Append(this.Url);
          __sb.Append(",Loc: ");
          __sb.Append(this.Loc);
          __sb.Append(",Scale: ");
          __sb.Append(this.Scale);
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
            case 1:
              if (field.Type == TType.String) {
                // Binary data under the String wire type, read with ReadBinary.
                Url = iprot.ReadBinary();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 2:
              if (field.Type == TType.I32) {
                // Enum cast without a range check.
                Loc = (ElroRia.WatermarkLocation)iprot.ReadI32();
              } else { 
                TProtocolUtil.Skip(iprot, field.Type);
              }
              break;
            case 3:
              if (field.Type == TType.Double) {
                // Only a Double-typed field 3 is decoded into Scale.
                Scale = iprot.ReadDouble();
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
        TStruct struc = new TStruct("SetRealIdImage_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Only the binary field checks for null; loc and scale depend on their flags alone.
        if (Url != null && __isset.url) {
          field.Name = "url";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBinary(Url);
          oprot.WriteFieldEnd();
        }
        // Sends the numeric enum value once Loc has been assigned.
        if (__isset.loc) {
          field.Name = "loc";
          field.Type = TType.I32;
          field.ID = 2;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32((int)Loc);
          oprot.WriteFieldEnd();
        }
        if (__isset.scale) {
          field.Name = "scale";
          field.Type = TType.Double;
          field.ID = 3;
          oprot.WriteFieldBegin(field);
          oprot.WriteDouble(Scale);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One boolean, isLocked, under field ID 1.
    /// </summary>
    [Serializable]
    public class SetAvatarLockState_args : TBase
    {
      private bool _isLocked;

      [Serializable]
      public struct Isset
      {
        public bool isLocked;
      }

      public bool IsLocked
      {
        get
        {
          return _isLocked;
        }
        set
        {
          // Every assignment marks IsLocked as supplied.
          __isset.isLocked = true;
          this._isLocked = value;
        }
      }

      /// <summary>
      /// Separates an explicit false from an unset value.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAvatarLockState_args(");
          __sb.Append("IsLocked: ");
          __sb.Append(this.IsLocked);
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
            case 1:
              // Only a Bool-typed field 1 is decoded.
              if (field.Type == TType.Bool) {
                IsLocked = iprot.ReadBool();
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
        TStruct struc = new TStruct("SetAvatarLockState_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Omitted when unset.
        if (__isset.isLocked) {
          field.Name = "isLocked";
          field.Type = TType.Bool;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteBool(IsLocked);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One string, customAvatarPath, under field ID 1, carried as text without checks.
    /// </summary>
    [Serializable]
    public class SetCustomAvatarPath_args : TBase
    {
      private string _customAvatarPath;

      [Serializable]
      public struct Isset
      {
        public bool customAvatarPath;
      }

      public string CustomAvatarPath
      {
        get
        {
          return _customAvatarPath;
        }
        set
        {
          // Raised even when null is assigned.
          __isset.customAvatarPath = true;
          this._customAvatarPath = value;
        }
      }

      /// <summary>
      /// Raised by assigning CustomAvatarPath; Write also checks for null.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetCustomAvatarPath_args(");
          __sb.Append("CustomAvatarPath: ");
          __sb.Append(this.CustomAvatarPath);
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
            case 1:
              // Decoded through the setter when typed String.
              if (field.Type == TType.String) {
                CustomAvatarPath = iprot.ReadString();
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
        TStruct struc = new TStruct("SetCustomAvatarPath_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // A null or unset path means the struct is written empty.
        if (CustomAvatarPath != null && __isset.customAvatarPath) {
          field.Name = "customAvatarPath";
          field.Type = TType.String;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteString(CustomAvatarPath);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }

    /// <summary>
    /// One integer, avatarMode, under field ID 1. It is a plain int, not an enum, so any 32-bit
    /// value is accepted.
    /// </summary>
    [Serializable]
    public class SetAvatarMode_args : TBase
    {
      private int _avatarMode;

      [Serializable]
      public struct Isset
      {
        public bool avatarMode;
      }

      public int AvatarMode
      {
        get
        {
          return _avatarMode;
        }
        set
        {
          // Raised on every assignment, zero included.
          __isset.avatarMode = true;
          this._avatarMode = value;
        }
      }

      /// <summary>
      /// The flag makes AvatarMode = 0 sendable.
      /// </summary>
      public Isset __isset;
      #region Standard Object Overrides

      public override string ToString()
      {
          System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetAvatarMode_args(");
          __sb.Append("AvatarMode: ");
          __sb.Append(this.AvatarMode);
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
            case 1:
              // Any I32 value is stored.
              if (field.Type == TType.I32) {
                AvatarMode = iprot.ReadI32();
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
        TStruct struc = new TStruct("SetAvatarMode_args");
        oprot.WriteStructBegin(struc);
        TField field = new TField();
        // Written only when flagged.
        if (__isset.avatarMode) {
          field.Name = "avatarMode";
          field.Type = TType.I32;
          field.ID = 1;
          oprot.WriteFieldBegin(field);
          oprot.WriteI32(AvatarMode);
          oprot.WriteFieldEnd();
        }
        oprot.WriteFieldStop();
        oprot.WriteStructEnd();
      }

    }
  }
}
