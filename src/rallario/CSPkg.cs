/*
 * Wraps a CSPkgHead and a string body into one protobuf-net message as fields 1 and 2. Both fields
 * are marked required, so both are written on every serialization, including when the body is
 * empty.
 */
namespace rallario
{
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSPkg")]
	public class CSPkg : global::ProtoBuf.IExtensible
	{
		public CSPkg() {}
		
		private CSPkgHead _Head;
		private string _Body;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"Head", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public CSPkgHead Head
		{
			get { return _Head; }
			set { _Head = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"Body", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string Body
		{
			get { return _Body; }
			set { _Body = value; }
		}
		/// <summary>
		/// Holds wire fields this contract does not declare, so they are kept when an instance is
		/// read and then written again; GetExtensionObject creates it only when createIfMissing is
		/// true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
}
