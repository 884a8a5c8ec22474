/*
 * Protobuf-net contract for the score upload response: RetCode is required field 1 with
 * two's-complement varint encoding, and the extension object holds fields not declared here when
 * deserialized, so they survive reserialization.
 */
using System;
namespace rallario
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"CSUploadScoreRes")]
    public class CSUploadScoreRes : global::ProtoBuf.IExtensible
    {
        public CSUploadScoreRes() { }

        private int _RetCode;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RetCode
        {
            get { return _RetCode; }
            set { _RetCode = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
