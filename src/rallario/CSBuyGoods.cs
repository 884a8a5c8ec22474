/*
 * protobuf-net contracts for a buy-goods request and its response. The request carries one
 * required package id. The response carries a return code, a repeated list of GoodsInfo entries
 * and an optional remaining honor count, and a null backing field records whether that count was
 * sent. Every class implements IExtensible, so fields unknown to these contracts are kept in an
 * extension object instead of being dropped.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;
using scg = global::System.Collections.Generic;
namespace rallario {
  
  #region Messages
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSBuyGoodsReq")]
  public class CSBuyGoodsReq : global::ProtoBuf.IExtensible {
    private int _packge_id;
    private global::ProtoBuf.IExtension extensionObject;
    
    /// <summary>
    /// Field 1 is required, so it is always written, even when it is zero.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"packge_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int packge_id {
      get { return _packge_id; }
      set { _packge_id = value; }
    }
    /// <summary>
    /// Creates the extension store only when createIfMissing is true, and shares the
    /// extensionObject field through ref.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSBuyGoodsRes")]
  public class CSBuyGoodsRes : global::ProtoBuf.IExtensible {
    private int _RetCode;
    
    /// <summary>
    /// Readonly and created eagerly, so the getter never returns null; because the property has no
    /// setter, protobuf-net fills it by adding items.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GoodsInfo> _goods_info_list = new global::System.Collections.Generic.List<GoodsInfo>();
    private int? _remaining_honor_num;
    private global::ProtoBuf.IExtension extensionObject;
    
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RetCode {
      get { return _RetCode; }
      set { _RetCode = value; }
    }

    /// <summary>
    /// Nested message whose three fields are all required, so each entry always writes its id, type
    /// and count, zeros included.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GoodsInfo")]
    public class GoodsInfo : global::ProtoBuf.IExtensible
    {
      private int _goods_id;
      private int _goods_type;
      private int _goods_num;
      private global::ProtoBuf.IExtension extensionObject;

      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"goods_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int goods_id
      {
        get { return _goods_id; }
        set { _goods_id = value; }
      }
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"goods_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int goods_type
      {
        get { return _goods_type; }
        set { _goods_type = value; }
      }
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"goods_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int goods_num
      {
        get { return _goods_num; }
        set { _goods_num = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }

    /// <summary>
    /// DataFormat.Default writes each GoodsInfo as a length-delimited sub-message under field 2; an
    /// empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"goods_info_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GoodsInfo> goods_info_list {
      get { return _goods_info_list; }
    }
  
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"remaining_honor_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int remaining_honor_num {
      // Returns 0 when the field was never set or received, so check remaining_honor_numSpecified
      // to tell a real 0 from an absent value.
      get { return _remaining_honor_num ?? default(int); }
      set { _remaining_honor_num = value; }
    }
    [global::System.Xml.Serialization.XmlIgnore]
    [global::System.ComponentModel.Browsable(false)]
    public bool remaining_honor_numSpecified {
      get { return _remaining_honor_num != null; }
      set {
        // Acts only when the requested state differs from the current one. Setting true on an
        // unset field stores 0; setting false after remaining_honor_num = 5 drops the value to
        // null.
        if (value == (_remaining_honor_num == null))
          _remaining_honor_num = value ? remaining_honor_num : (int?)null;
      }
    }
    /// <summary>
    /// protobuf-net finds these by name: ShouldSerialize decides whether field 3 is written, and
    /// Reset returns it to absent.
    /// </summary>
    private bool ShouldSerializeremaining_honor_num() { return remaining_honor_numSpecified; }
    private void Resetremaining_honor_num() { remaining_honor_numSpecified = false; }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

}

#endregion
