/*
 * protobuf-net contracts for uploading role data. UploadRoleReq wraps one required CheatInfo
 * sub-message holding four unsigned totals for gold and diamonds held and consumed. UploadRoleRes
 * answers with a required return code. Each class keeps unknown fields through IExtensible.
 */
using System;
using ProtoBuf;
using scg = global::System.Collections.Generic;
namespace rallario {
  #region Messages
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CheatInfo")]
  public class CheatInfo : global::ProtoBuf.IExtensible {
    private uint _gold;
    private uint _diamonds;
    private uint _consume_gold;
    private uint _consume_diamond;
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// A uint with TwosComplement is written as a plain varint. Every CheatInfo field is required,
    /// so all four counts are always written, 0 included.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    
    public uint gold {
      get { return _gold; }
      set { _gold = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"diamonds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    
    public uint diamonds {
      get { return _diamonds; }
      set { _diamonds = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"consume_gold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    
    public uint consume_gold {
      get { return _consume_gold; }
      set { _consume_gold = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"consume_diamond", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    
    public uint consume_diamond {
      get { return _consume_diamond; }
      set { _consume_diamond = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UploadRoleReq")]
  public class UploadRoleReq : global::ProtoBuf.IExtensible {
    /// <summary>
    /// Starts null and nothing here creates a CheatInfo, so the caller must assign one.
    /// </summary>
    private CheatInfo _cheat_info = null;
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Field 1 is a length-delimited sub-message that holds CheatInfo's four fields.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"cheat_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    
    public CheatInfo cheat_info {
      get { return _cheat_info; }
      set { _cheat_info = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UploadRoleRes")]
  public class UploadRoleRes : global::ProtoBuf.IExtensible {
    private int _RetCode;
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Required, so the reply always carries a return code, even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    
    public int RetCode {
      get { return _RetCode; }
      set { _RetCode = value; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

}

#endregion
