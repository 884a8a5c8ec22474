/*
 * protobuf-net contracts for role operations: a random-name request and reply, a create-role
 * request and reply, and the RoleInfo message that carries a created role's uid and name. Requests
 * send a required sex or name. Replies send a required return code plus an optional payload,
 * either a name string tracked by null or a RoleInfo sub-message that stays null when absent.
 * Every class keeps unknown fields through IExtensible.
 */
using System.ComponentModel;
using System;
using ProtoBuf;
using scg = global::System.Collections.Generic;
namespace rallario
{
    #region Messages
    /// <summary>
    /// Both fields are required, so a RoleInfo always writes Uid and Name.
    /// </summary>
    [global::System.Serializable, ProtoContract(Name = @"RoleInfo")]
    public class RoleInfo : global::ProtoBuf.IExtensible
    {
        private uint _Uid;
        private string _Name;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public uint Uid
        {
            get { return _Uid; }
            set { _Uid = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [global::System.Serializable, ProtoContract(Name = @"CSRandNameReq")]
    public class CSRandNameReq : global::ProtoBuf.IExtensible
    {
        private int _Sex;
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Field 1 is required, so Sex is always written, 0 included.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"Sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int Sex
        {
            get { return _Sex; }
            set { _Sex = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [global::System.Serializable, ProtoContract(Name = @"CSRandNameRes")]
    public class CSRandNameRes : global::ProtoBuf.IExtensible
    {
        private int _RetCode;
        private string _Name;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RetCode
        {
            get { return _RetCode; }
            set { _RetCode = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            // An absent Name reads as empty text; use NameSpecified to tell a missing name from an
            // empty one that was sent.
            get { return _Name ?? ""; }
            set { _Name = value; }
        }
        [global::System.Xml.Serialization.XmlIgnore]
        [global::System.ComponentModel.Browsable(false)]
        public bool NameSpecified
        {
            get { return _Name != null; }
            set
            {
                // Changes only on a presence mismatch: true on an absent Name stores the getter's
                // empty text, false on a present one clears it to null.
                if (value == (_Name == null))
                    _Name = value ? Name : (string)null;
            }
        }
        /// <summary>
        /// protobuf-net calls ShouldSerializeName to decide whether field 2 is written, and
        /// ResetName makes it absent.
        /// </summary>
        private bool ShouldSerializeName() { return NameSpecified; }
        private void ResetName() { NameSpecified = false; }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [global::System.Serializable, ProtoContract(Name = @"CSCreateRoleReq")]
    public class CSCreateRoleReq : global::ProtoBuf.IExtensible
    {
        private string _Name;
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Name uses tag 2 and this request has no field 1, so the wire number must match the
        /// peer's definition, not the member order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"Name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [global::System.Serializable, ProtoContract(Name = @"CSCreateRoleRes")]
    public class CSCreateRoleRes : global::ProtoBuf.IExtensible
    {
        private int _RetCode;
        private RoleInfo _RoleData;
        private global::ProtoBuf.IExtension extensionObject;

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int RetCode
        {
            get { return _RetCode; }
            set { _RetCode = value; }
        }
        /// <summary>
        /// Optional with DefaultValue(null): a null RoleData is skipped when writing and stays null
        /// when reading unless field 2 is present, so callers must check it before use.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"RoleData", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public RoleInfo RoleData
        {
            get { return _RoleData; }
            set { _RoleData = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}

#endregion
