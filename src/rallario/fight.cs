/*
 * Declares protobuf-net message contracts for matching, entering and ending a fight, claiming and
 * querying score rewards, reading rank lists and uploading scores. The classes hold data only and
 * have no behaviour beyond their accessors, and protobuf-net maps each property by its ProtoMember
 * number, so those numbers, not the property names, fix the wire format. Required scalars live in
 * plain backing fields. Optional ones use a nullable backing field, where null means absent, plus
 * a Specified property and ShouldSerialize/Reset hooks that the serializer calls to decide whether
 * to emit the field. Message-typed members and lists nest AIData, GoodsInfo and RankInfo as
 * length-prefixed sub-messages.
 */
namespace rallario
{
	/// <summary>
	/// All eight fields are required, so each is written even when it is zero. The ints use
	/// TwosComplement, which is a plain varint: small non-negative values take one or two bytes,
	/// while any negative value takes ten.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AIData")]
	public class AIData : global::ProtoBuf.IExtensible
	{
		public AIData() {}
		
		private string _name;
		private int _score;
		private int _hp;
		private int _damage;
		private int _level;
		private int _ai_id;
		private int _gun_id;
		private int _model_id;
		/// <summary>
		/// Field 1 is a length-delimited UTF-8 string; renumbering any member here breaks reading
		/// data written with the old numbers.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int score
		{
			get { return _score; }
			set { _score = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int hp
		{
			get { return _hp; }
			set { _hp = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"damage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int damage
		{
			get { return _damage; }
			set { _damage = value; }
		}
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		[global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"ai_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int ai_id
		{
			get { return _ai_id; }
			set { _ai_id = value; }
		}
		[global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"gun_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int gun_id
		{
			get { return _gun_id; }
			set { _gun_id = value; }
		}
		[global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"model_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int model_id
		{
			get { return _model_id; }
			set { _model_id = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Only match_type is required; the two optional ints are omitted from the wire while their
	/// backing fields are null.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSMatchReq")]
	public class CSMatchReq : global::ProtoBuf.IExtensible
	{
		public CSMatchReq() {}
		
		private int _match_type;
		/// <summary>
		/// Null marks field 2 as absent; it stays null until the setter or role_attackSpecified
		/// assigns it.
		/// </summary>
		private int? _role_attack;
		private int? _role_hp;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"match_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int match_type
		{
			get { return _match_type; }
			set { _match_type = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"role_attack", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int role_attack
		{
			// Reads 0 when unset, so an absent value and an explicit 0 look the same here; check
			// role_attackSpecified to tell them apart.
			get { return _role_attack ?? default(int); }
			set { _role_attack = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool role_attackSpecified
		{
			get { return _role_attack != null; }
			// Changes state only when the flag differs from the current state. For example, with
			// _role_attack null, setting true stores the getter's 0, so the field becomes present
			// as 0. With _role_attack 5, setting true leaves 5, and setting false clears it to
			// null.
			set { if (value == (_role_attack == null)) _role_attack = value ? this.role_attack : (int?)null; }
		}
		/// <summary>
		/// protobuf-net finds ShouldSerialize{Property} and Reset{Property} by name, so these must
		/// keep matching the property name for the null-means-absent rule to reach the wire.
		/// </summary>
		private bool ShouldSerializerole_attack() { return role_attackSpecified; }
		/// <summary>
		/// Clears the field to null through the Specified setter, which returns role_attack to the
		/// unset state.
		/// </summary>
		private void Resetrole_attack() { role_attackSpecified = false; }
		
		/// <summary>
		/// Field 3 follows the same nullable pattern as role_attack, with its own Specified flag
		/// and hooks.
		/// </summary>
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"role_hp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int role_hp
		{
			get { return _role_hp ?? default(int); }
			set { _role_hp = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool role_hpSpecified
		{
			get { return _role_hp != null; }
			// Setting true on an unset role_hp stores 0; setting false discards any stored value.
			set { if (value == (_role_hp == null)) _role_hp = value ? this.role_hp : (int?)null; }
		}
		private bool ShouldSerializerole_hp() { return role_hpSpecified; }
		private void Resetrole_hp() { role_hpSpecified = false; }
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// RetCode and match_type are always written, role_camp only when set, and each list
	/// contributes one sub-message per element.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSMatchRes")]
	public class CSMatchRes : global::ProtoBuf.IExtensible
	{
		public CSMatchRes() {}
		
		private int _RetCode;
		private int _match_type;
		/// <summary>
		/// Null means field 3 is absent; role_camp then reads 0 and role_campSpecified reads false.
		/// </summary>
		private int? _role_camp;
		/// <summary>
		/// Readonly and created with the object; since the property has no setter, the serializer
		/// adds decoded AIData entries into this same list, and an empty list writes nothing for
		/// field 4.
		/// </summary>
		private readonly global::System.Collections.Generic.List<AIData> _police_ai_data_list = new global::System.Collections.Generic.List<AIData>();
		/// <summary>
		/// Same handling as the police list but for field 5; the two lists are independent
		/// instances.
		/// </summary>
		private readonly global::System.Collections.Generic.List<AIData> _bandit_ai_data_list = new global::System.Collections.Generic.List<AIData>();
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RetCode
		{
			get { return _RetCode; }
			set { _RetCode = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"match_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int match_type
		{
			get { return _match_type; }
			set { _match_type = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"role_camp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int role_camp
		{
			get { return _role_camp ?? default(int); }
			set { _role_camp = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool role_campSpecified
		{
			get { return _role_camp != null; }
			// Setting true when unset stores 0 via the getter; setting false clears the camp, so
			// ShouldSerializerole_camp then skips field 3.
			set { if (value == (_role_camp == null)) _role_camp = value ? this.role_camp : (int?)null; }
		}
		private bool ShouldSerializerole_camp() { return role_campSpecified; }
		private void Resetrole_camp() { role_campSpecified = false; }
		
		/// <summary>
		/// Each element is written as its own length-prefixed field-4 entry, in list order.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, Name=@"police_ai_data_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<AIData> police_ai_data_list
		{
			get { return _police_ai_data_list; }
		}
		  
		[global::ProtoBuf.ProtoMember(5, Name=@"bandit_ai_data_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<AIData> bandit_ai_data_list
		{
			get { return _bandit_ai_data_list; }
		}
		  private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Has no declared fields, so it encodes as an empty message unless unknown fields were
	/// captured in its extension object.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSEnterFightReq")]
	public class CSEnterFightReq : global::ProtoBuf.IExtensible
	{
		public CSEnterFightReq() {}
		/// <summary>
		/// Created only when GetExtensionObject is called with createIfMissing true, so an instance
		/// with no unknown data carries no extension object.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Carries one required RetCode, which is written even when it is 0.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSEnterFightRes")]
	public class CSEnterFightRes : global::ProtoBuf.IExtensible
	{
		public CSEnterFightRes() {}
		
		private int _RetCode;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RetCode
		{
			get { return _RetCode; }
			set { _RetCode = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// All three fields are required. is_victory uses the default bool encoding, a varint of 0 or
	/// 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSEndFightReq")]
	public class CSEndFightReq : global::ProtoBuf.IExtensible
	{
		public CSEndFightReq() {}
		
		private bool _is_victory;
		/// <summary>
		/// kill_num and die_num are plain varints, so a negative count would take ten bytes on the
		/// wire.
		/// </summary>
		private int _kill_num;
		private int _die_num;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"is_victory", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool is_victory
		{
			get { return _is_victory; }
			set { _is_victory = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"kill_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int kill_num
		{
			get { return _kill_num; }
			set { _kill_num = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"die_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int die_num
		{
			get { return _die_num; }
			set { _die_num = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// RetCode and is_victory are always written; score and total_score appear only when set.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSEndFightRes")]
	public class CSEndFightRes : global::ProtoBuf.IExtensible
	{
		public CSEndFightRes() {}
		
		private int _RetCode;
		private bool _is_victory;
		/// <summary>
		/// Null means field 3 is absent; score then reads 0.
		/// </summary>
		private int? _score;
		private int? _total_score;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RetCode
		{
			get { return _RetCode; }
			set { _RetCode = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"is_victory", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool is_victory
		{
			get { return _is_victory; }
			set { _is_victory = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int score
		{
			get { return _score ?? default(int); }
			set { _score = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool scoreSpecified
		{
			get { return _score != null; }
			// With _score null, setting true stores 0; with _score 12, setting true leaves 12 and
			// setting false clears it to null.
			set { if (value == (_score == null)) _score = value ? this.score : (int?)null; }
		}
		/// <summary>
		/// Lets the serializer skip field 3 while _score is null, so an unset score does not appear
		/// as a written 0.
		/// </summary>
		private bool ShouldSerializescore() { return scoreSpecified; }
		private void Resetscore() { scoreSpecified = false; }
		
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"total_score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int total_score
		{
			get { return _total_score ?? default(int); }
			set { _total_score = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool total_scoreSpecified
		{
			get { return _total_score != null; }
			// Same rule as scoreSpecified, applied to field 4 independently, so a message can
			// carry total_score without score or the reverse.
			set { if (value == (_total_score == null)) _total_score = value ? this.total_score : (int?)null; }
		}
		private bool ShouldSerializetotal_score() { return total_scoreSpecified; }
		private void Resettotal_score() { total_scoreSpecified = false; }
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Has no declared fields, so it serializes to nothing beyond any captured extension data.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetScoreRewardReq")]
	public class CSGetScoreRewardReq : global::ProtoBuf.IExtensible
	{
		public CSGetScoreRewardReq() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Always writes RetCode, followed by one field-2 sub-message per GoodsInfo in the list.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSGetScoreRewardRes")]
	public class CSGetScoreRewardRes : global::ProtoBuf.IExtensible
	{
		public CSGetScoreRewardRes() {}
		
		private int _RetCode;
		/// <summary>
		/// Readonly and never replaced; deserialization appends GoodsInfo entries to it, and an
		/// empty list writes no field 2.
		/// </summary>
		private readonly global::System.Collections.Generic.List<CSGetScoreRewardRes.GoodsInfo> _goods_info_list = new global::System.Collections.Generic.List<CSGetScoreRewardRes.GoodsInfo>();
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RetCode
		{
			get { return _RetCode; }
			set { _RetCode = value; }
		}
		[global::ProtoBuf.ProtoMember(2, Name=@"goods_info_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<CSGetScoreRewardRes.GoodsInfo> goods_info_list
		{
			get { return _goods_info_list; }
		}
		
		/// <summary>
		/// A nested contract whose three required ints are each written even when 0; it keeps its
		/// own extension object, separate from the outer message's.
		/// </summary>
		[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GoodsInfo")]
		public class GoodsInfo : global::ProtoBuf.IExtensible
		{
			public GoodsInfo() {}
			
			private int _goods_id;
			private int _goods_type;
			private int _goods_num;
			[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"goods_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public int goods_id
			{
				get { return _goods_id; }
				set { _goods_id = value; }
			}
			[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"goods_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public int goods_type
			{
				get { return _goods_type; }
				set { _goods_type = value; }
			}
			[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"goods_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
			public int goods_num
			{
				get { return _goods_num; }
				set { _goods_num = value; }
			}
			/// <summary>
			/// Holds unknown fields for this GoodsInfo only, not for the enclosing message.
			/// </summary>
			private global::ProtoBuf.IExtension extensionObject;
			global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
				=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
		
		  /// <summary>
		  /// Holds unknown fields of the outer message only; unknown data inside each GoodsInfo
		  /// goes to that item's own extension object.
		  /// </summary>
		  private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Has no declared fields and encodes as an empty message unless extension data was captured.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSQueryRewardStateReq")]
	public class CSQueryRewardStateReq : global::ProtoBuf.IExtensible
	{
		public CSQueryRewardStateReq() {}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// Only RetCode is required; is_receive and receive_timestamp are each omitted while unset.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSQueryRewardStateRes")]
	public class CSQueryRewardStateRes : global::ProtoBuf.IExtensible
	{
		public CSQueryRewardStateRes() {}
		
		private int _RetCode;
		/// <summary>
		/// Null means field 2 is absent, which is different from an explicit false: the getter
		/// reads false in both cases, but is_receiveSpecified reads false only when absent.
		/// </summary>
		private bool? _is_receive;
		private int? _receive_timestamp;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RetCode
		{
			get { return _RetCode; }
			set { _RetCode = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"is_receive", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public bool is_receive
		{
			get { return _is_receive ?? default(bool); }
			set { _is_receive = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool is_receiveSpecified
		{
			get { return _is_receive != null; }
			// Setting true on an unset is_receive stores false, making the field present with
			// value false; setting false clears it to null.
			set { if (value == (_is_receive == null)) _is_receive = value ? this.is_receive : (bool?)null; }
		}
		private bool ShouldSerializeis_receive() { return is_receiveSpecified; }
		private void Resetis_receive() { is_receiveSpecified = false; }
		
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"receive_timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int receive_timestamp
		{
			// A 32-bit int that reads 0 when unset, so an absent timestamp looks like 0 unless
			// receive_timestampSpecified is checked.
			get { return _receive_timestamp ?? default(int); }
			set { _receive_timestamp = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool receive_timestampSpecified
		{
			get { return _receive_timestamp != null; }
			// Setting true while unset stores 0; setting false clears it to null.
			set { if (value == (_receive_timestamp == null)) _receive_timestamp = value ? this.receive_timestamp : (int?)null; }
		}
		private bool ShouldSerializereceive_timestamp() { return receive_timestampSpecified; }
		private void Resetreceive_timestamp() { receive_timestampSpecified = false; }
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// name, rank and score are always written; wave_num is written only when set.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RankInfo")]
	public class RankInfo : global::ProtoBuf.IExtensible
	{
		public RankInfo() {}
		
		private string _name;
		private int _rank;
		private int _score;
		/// <summary>
		/// Null means field 4 is absent; wave_num then reads 0.
		/// </summary>
		private int? _wave_num;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank
		{
			get { return _rank; }
			set { _rank = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int score
		{
			get { return _score; }
			set { _score = value; }
		}
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"wave_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int wave_num
		{
			get { return _wave_num ?? default(int); }
			set { _wave_num = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool wave_numSpecified
		{
			get { return _wave_num != null; }
			// Setting true on an unset wave_num stores 0; setting false clears it to null so field
			// 4 is skipped.
			set { if (value == (_wave_num == null)) _wave_num = value ? this.wave_num : (int?)null; }
		}
		private bool ShouldSerializewave_num() { return wave_numSpecified; }
		private void Resetwave_num() { wave_numSpecified = false; }
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// All three ints are required and are written even when 0, so a request with start and end
	/// both 0 still carries fields 2 and 3.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSQueryRankReq")]
	public class CSQueryRankReq : global::ProtoBuf.IExtensible
	{
		public CSQueryRankReq() {}
		
		private int _rank_type;
		private int _start;
		private int _end;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rank_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank_type
		{
			get { return _rank_type; }
			set { _rank_type = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"start", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int start
		{
			get { return _start; }
			set { _start = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"end", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int end
		{
			get { return _end; }
			set { _end = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// RetCode and rank_type are always written. rank_name and my_rank are optional, and
	/// query_rank_list writes one field-5 entry per element.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSQueryRankRes")]
	public class CSQueryRankRes : global::ProtoBuf.IExtensible
	{
		public CSQueryRankRes() {}
		
		private int _RetCode;
		private int _rank_type;
		/// <summary>
		/// Null means field 3 is absent; an empty string, by contrast, is present and is written.
		/// </summary>
		private string _rank_name;
		private RankInfo _my_rank;
		private readonly global::System.Collections.Generic.List<RankInfo> _query_rank_list = new global::System.Collections.Generic.List<RankInfo>();
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"RetCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int RetCode
		{
			get { return _RetCode; }
			set { _RetCode = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"rank_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank_type
		{
			get { return _rank_type; }
			set { _rank_type = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"rank_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public string rank_name
		{
			// Reads "" when unset, so an absent name and an empty name look the same here;
			// rank_nameSpecified tells them apart.
			get { return _rank_name ?? ""; }
			set { _rank_name = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool rank_nameSpecified
		{
			get { return _rank_name != null; }
			// Setting true while null stores "" from the getter, making field 3 present and empty;
			// setting false sets it to null. Assigning rank_name = null through its own setter
			// also clears it.
			set { if (value == (_rank_name == null)) _rank_name = value ? this.rank_name : (string)null; }
		}
		private bool ShouldSerializerank_name() { return rank_nameSpecified; }
		private void Resetrank_name() { rank_nameSpecified = false; }
		
		/// <summary>
		/// A nested RankInfo sub-message that is omitted while null and stays null after reading a
		/// message without field 4.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"my_rank", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue((string)null)]
		public RankInfo my_rank
		{
			get { return _my_rank; }
			set { _my_rank = value; }
		}
		[global::ProtoBuf.ProtoMember(5, Name=@"query_rank_list", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<RankInfo> query_rank_list
		{
			// Readonly list with no setter; decoded RankInfo entries are appended here in wire
			// order.
			get { return _query_rank_list; }
		}
		  private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
	/// <summary>
	/// rank_type and score are always written; wave_num only when set.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CSUploadScoreReq")]
	public class CSUploadScoreReq : global::ProtoBuf.IExtensible
	{
		public CSUploadScoreReq() {}
		
		private int _rank_type;
		private int _score;
		/// <summary>
		/// Null means field 3 is absent; wave_num then reads 0.
		/// </summary>
		private int? _wave_num;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rank_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int rank_type
		{
			get { return _rank_type; }
			set { _rank_type = value; }
		}
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int score
		{
			get { return _score; }
			set { _score = value; }
		}
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"wave_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int wave_num
		{
			get { return _wave_num ?? default(int); }
			set { _wave_num = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool wave_numSpecified
		{
			get { return _wave_num != null; }
			// Setting true on an unset wave_num stores 0; setting false clears it, and
			// ShouldSerializewave_num then skips field 3.
			set { if (value == (_wave_num == null)) _wave_num = value ? this.wave_num : (int?)null; }
		}
		private bool ShouldSerializewave_num() { return wave_numSpecified; }
		private void Resetwave_num() { wave_numSpecified = false; }
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			=> global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
	}
	
}
