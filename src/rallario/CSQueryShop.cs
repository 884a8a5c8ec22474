/*
 * protobuf-net contracts for querying shop packages. The request can name one package id; a
 * nullable backing field tracks it, so an unset id is left off the wire. The response returns a
 * required return code and a repeated list of PackgeInfo entries, each with five required ints for
 * id, goods, count, type and price. All three classes keep unknown fields in an extension object
 * through IExtensible.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using ProtoBuf;
using scg = global::System.Collections.Generic;
namespace rallario
{
    #region Messages
    /// <summary>
    /// Declared at namespace level rather than nested, so the response list refers to it as
    /// global::rallario.PackgeInfo.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"PackgeInfo")]
    public class PackgeInfo : global::ProtoBuf.IExtensible
    {
        private int _id;
        private int _goods_id;
        private int _goods_num;
        private int _goods_type;
        private int _price;
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// All five fields are required, so each PackgeInfo always writes fields 1 to 5, zeros
        /// included.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"goods_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int goods_id
        {
            get { return _goods_id; }
            set { _goods_id = value; }
        }
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"goods_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int goods_num
        {
            get { return _goods_num; }
            set { _goods_num = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"goods_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int goods_type
        {
            get { return _goods_type; }
            set { _goods_type = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"price", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int price
        {
            get { return _price; }
            set { _price = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [global::System.Serializable, ProtoContract(Name = @"CSQueryShopReq")]
    public class CSQueryShopReq : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Nullable so the request can leave out the package id entirely; null means absent.
        /// </summary>
        private int? _packge_id;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"packge_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int packge_id
        {
            // Reads 0 when absent, so a caller that must tell 0 from "no id" has to check
            // packge_idSpecified.
            get { return _packge_id ?? default(int); }
            set { _packge_id = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool packge_idSpecified
        {
            get { return _packge_id != null; }
            set
            {
                // Changes only when the request differs from the current presence. For example,
                // packge_idSpecified = true on an absent id stores an explicit 0 that is then
                // written, while false on a present id drops it.
                if (value == (_packge_id == null))
                    _packge_id = value ? packge_id : (int?)null;
            }
        }
        /// <summary>
        /// Through protobuf-net's ShouldSerialize and Reset naming rule, field 1 is written only
        /// while it is specified, and Reset makes it absent.
        /// </summary>
        private bool ShouldSerializepackge_id() { return packge_idSpecified; }
        private void Resetpackge_id() { packge_idSpecified = false; }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [global::System.Serializable, ProtoContract(Name = @"CSQueryShopRes")]
    public class CSQueryShopRes : global::ProtoBuf.IExtensible
    {
        private int _RetCode;

        /// <summary>
        /// Readonly and created eagerly, so packge_list is never null and deserialized entries are
        /// appended to it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<global::rallario.PackgeInfo> _packge_list = new global::System.Collections.Generic.List<PackgeInfo>();
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RetCode
        {
            get { return _RetCode; }
            set { _RetCode = value; }
        }

        /// <summary>
        /// An empty list writes no field 2 at all, so a reply with no packages carries only the
        /// return code.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"packge_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<global::rallario.PackgeInfo> packge_list
        {
            get { return _packge_list; }
        }
        /// <summary>
        /// The response's own extension store, separate from the ones inside each PackgeInfo.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}

#endregion
