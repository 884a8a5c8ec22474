/*
 * Defines protobuf-net contracts for a server time request, which has no fields, and for its
 * response. The response carries required RetCode as field 1 and optional cur_timestamp_ins as
 * field 2, kept in a nullable backing field so an absent value differs from zero.
 */
using System;
namespace rallario
{

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetServerTimeReq")]
    public class GetServerTimeReq : global::ProtoBuf.IExtensible
    {
        public GetServerTimeReq() { }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"GetServerTimeRes")]
    public class GetServerTimeRes : global::ProtoBuf.IExtensible
    {
        public GetServerTimeRes() { }

        private int _RetCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RetCode
        {
            get { return _RetCode; }
            set { _RetCode = value; }
        }
        private uint? _cur_timestamp_ins;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"cur_timestamp_ins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint cur_timestamp_ins
        {
            // Reads as 0 when the field was never set.
            get { return _cur_timestamp_ins ?? default(uint); }
            set { _cur_timestamp_ins = value; }
        }
        [global::System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.Browsable(false)]
        public bool cur_timestamp_insSpecified
        {
            get { return _cur_timestamp_ins != null; }
            // Acts only when the requested state differs from the current one: true stores the
            // current reading, which is 0 if unset, and false clears it to null.
            set { if (value == (_cur_timestamp_ins == null)) _cur_timestamp_ins = value ? cur_timestamp_ins : (uint?)null; }
        }
        /// <summary>
        /// Protobuf-net calls these by name pattern to skip writing the field when it is unset and
        /// to clear it on reset.
        /// </summary>
        private bool ShouldSerializecur_timestamp_ins() { return cur_timestamp_insSpecified; }
        private void Resetcur_timestamp_ins() { cur_timestamp_insSpecified = false; }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
