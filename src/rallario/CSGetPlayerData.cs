/*
 * protobuf-net contracts for requesting player data by type and receiving it as id and number
 * pairs. The request holds a repeated DataType enum, whose only defined value is EnmHonor = 1. The
 * response holds a required return code and a repeated list of Data entries. Both lists are
 * readonly and created with the object, so callers add to them rather than assign them.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using scg = global::System.Collections.Generic;
namespace rallario {
  #region Messages
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetPlayerDataReq")]
  public class CSGetPlayerDataReq : global::ProtoBuf.IExtensible {
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// ProtoEnum fixes the wire value at 1, so renaming the member does not change what is sent.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"DataType")]
    public enum DataType
    {
      [global::ProtoBuf.ProtoEnum(Name = @"EnmHonor", Value = 1)]
      EnmHonor = 1
    }

    /// <summary>
    /// Capacity 0 starts the list empty without reserving space. Since the field is not packed,
    /// each added DataType is written as its own field-1 varint.
    /// </summary>
    private readonly global::System.Collections.Generic.List<DataType> _data_type = new global::System.Collections.Generic.List<DataType>(0);
      
    [global::ProtoBuf.ProtoMember(1, Name=@"data_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<DataType> data_type {
      get { return _data_type; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSGetPlayerDataRes")]
  public class CSGetPlayerDataRes : global::ProtoBuf.IExtensible
  {
    private int _RetCode;
    private readonly global::System.Collections.Generic.List<Data> _data_list = new global::System.Collections.Generic.List<Data>();
    private global::ProtoBuf.IExtension extensionObject;

    /// <summary>
    /// Nested message with two required ints, so DataID and DataNum are always written, 0 included.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Data")]
    public class Data : global::ProtoBuf.IExtensible
    {
      private int _DataID;
      private int _DataNum;
      private global::ProtoBuf.IExtension extensionObject;

      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"DataID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int DataID
      {
        get { return _DataID; }
        set { _DataID = value; }
      }
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"DataNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int DataNum
      {
        get { return _DataNum; }
        set { _DataNum = value; }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int RetCode
    {
      get { return _RetCode; }
      set { _RetCode = value; }
    }
    /// <summary>
    /// Field 2 repeats: each Data is a length-delimited sub-message, an empty list writes nothing,
    /// and entries that are read are appended to the existing list.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name = @"data_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Data> data_list
    {
      get { return _data_list; }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }

}

#endregion
