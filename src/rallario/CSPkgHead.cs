/*
 * protobuf-net contract for a package header with four required fields (command id, os, game
 * version, channel) and three optional ones (timestamp, device id, uid). Each optional field has a
 * nullable backing field, where null means absent. Its getter returns a default, its Specified
 * property reads and toggles presence, and ShouldSerialize and Reset let protobuf-net skip or
 * clear it.
 */
using System;
using System.ComponentModel;
using ProtoBuf;
using scg = global::System.Collections.Generic;
namespace rallario {
  #region Messages
  [global::System.Serializable]
  [global::ProtoBuf.ProtoContract(Name=@"CSPkgHead")]
  public class CSPkgHead : global::ProtoBuf.IExtensible {
    private uint _CmdID;
    private string _os;
    private string _gameversion;
    private int _chan_merchant;
    private uint? _timestamp;
    private string _device_id;
    private uint? _uid;
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// CmdID is a uint with TwosComplement, so it is written as a plain varint; because it is
    /// required, it is sent even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"CmdID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    
    public uint CmdID {
      get { return _CmdID; }
      set { _CmdID = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"os", DataFormat = global::ProtoBuf.DataFormat.Default)]
    
    public string os {
      get { return _os; }
      set { _os = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"gameversion", DataFormat = global::ProtoBuf.DataFormat.Default)]
    
    public string gameversion {
      get { return _gameversion; }
      set { _gameversion = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"chan_merchant", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    
    public int chan_merchant {
      get { return _chan_merchant; }
      set { _chan_merchant = value; }
    }
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    
    public uint timestamp {
      // Returns 0 when no timestamp was set; only timestampSpecified can tell that apart from a
      // real 0.
      get { return _timestamp ?? default(uint); }
      set { _timestamp = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool timestampSpecified {
      get { return _timestamp != null; }
      set {
        // Changes presence only when asked for the opposite state: true on an absent field stores
        // 0, false on a present one clears it to null.
        if (value == (_timestamp == null))
          _timestamp = value ? timestamp : (uint?)null;
      }
    }
    private bool ShouldSerializetimestamp() { return timestampSpecified; }
    private void Resettimestamp() { timestampSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"device_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string device_id {
      // An absent device_id reads as empty text. Assigning null makes it absent again, while any
      // non-null assignment, even empty text, makes it present and it gets written.
      get { return _device_id ?? ""; }
      set { _device_id = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool device_idSpecified {
      get { return _device_id != null; }
      set {
        // Setting true on an absent device_id stores the getter's empty result, so the field
        // becomes present with no text.
        if (value == (_device_id == null))
          _device_id = value ? device_id : (string)null;
      }
    }
    private bool ShouldSerializedevice_id() { return device_idSpecified; }
    private void Resetdevice_id() { device_idSpecified = false; }
    
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public uint uid {
      // Same pattern as timestamp: reads 0 when absent, so check uidSpecified.
      get { return _uid ?? default(uint); }
      set { _uid = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool uidSpecified {
      get { return _uid != null; }
      set {
        if (value == (_uid == null))
          _uid = value ? uid : (uint?)null;
      }
    }
    /// <summary>
    /// protobuf-net writes field 7 only while uidSpecified is true; Reset makes it absent.
    /// </summary>
    private bool ShouldSerializeuid() { return uidSpecified; }
    private void Resetuid() { uidSpecified = false; }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

}

#endregion
