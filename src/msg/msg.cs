/*
 * Protocol Buffers message contracts for protobuf-net. Each one is a plain class whose properties
 * map to numbered wire fields. The client-to-server requests (c2s_) start with player_id and
 * session, and the server-to-client replies (s2c_) start with state. The contracts cover removing
 * an enemy, starting and ending idle mode, buying coin and spending coin, plus the reply to adding
 * an enemy. Every class implements IExtensible, so fields it does not declare are kept in an
 * extension object and not dropped. The field numbers and formats in the attributes must match the
 * peer's schema, because the wire uses the numbers and not the property names.
 */
using System;

namespace msg
{
	/// <summary>
	/// Reply to an add-enemy request: state, followed by the added enemy as an embedded
	/// cw_ladder_player message.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name=@"s2c_add_enemy")]
	[global::System.Serializable]
	public class s2c_add_enemy : global::ProtoBuf.IExtensible
	{
		private int _state;
		private cw_ladder_player _enemy;
		/// <summary>
		/// This stores fields read from the wire that no property maps to. It stays null until the
		/// extension object is requested with createIfMissing true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;

		/// <summary>
		/// protobuf-net creates instances through this parameterless constructor when decoding.
		/// </summary>
		public s2c_add_enemy() {}

		/// <summary>
		/// TwosComplement writes the int as a plain varint. Small non-negative states take one
		/// byte, and any negative value takes ten.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int state
		{
			get { return _state; }
			set { _state = value; }
		}
		/// <summary>
		/// The Default format on a message-typed member means a length-prefixed embedded message
		/// under tag 2.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"enemy", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public cw_ladder_player enemy
		{
			get { return _enemy; }
			set { _enemy = value; }
		}

		/// <summary>
		/// This is an explicit interface implementation, so the store is reachable only through
		/// IExtensible. Extensible.GetExtensionObject fills extensionObject by ref when asked to
		/// create it.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

  /// <summary>
  /// Request to remove an enemy. enemy_id names the enemy and travels as field 3, after the
  /// player's id and session.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"c2s_remove_enemy")]
  [global::System.Serializable]
  public class c2s_remove_enemy : global::ProtoBuf.IExtensible
  {
    private int _player_id;
    private string _session;
    private int _enemy_id;
    private global::ProtoBuf.IExtension extensionObject;

    public c2s_remove_enemy() { }

    /// <summary>
    /// Numbers 1 to 3 are the wire identity. Renaming a property or the Name text leaves the
    /// encoding unchanged, but renumbering breaks it against the peer.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int player_id
    {
      get { return _player_id; }
      set { _player_id = value; }
    }
    /// <summary>
    /// Strings use the Default format, which is UTF-8 bytes with a length prefix.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"session", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string session
    {
      get { return _session; }
      set { _session = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"enemy_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int enemy_id
    {
      get { return _enemy_id; }
      set { _enemy_id = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Reply to a remove request. It echoes enemy_id, and the item controller removes exactly that
  /// id.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"s2c_remove_enemy")]
  [global::System.Serializable]
  public class s2c_remove_enemy : global::ProtoBuf.IExtensible
  {
    private int _state;
    private int _enemy_id;
    private global::ProtoBuf.IExtension extensionObject;

    public s2c_remove_enemy() { }

    /// <summary>
    /// state leads every reply. The shown callers treat only 1 as success.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int state
    {
      get { return _state; }
      set { _state = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"enemy_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int enemy_id
    {
      get { return _enemy_id; }
      set { _enemy_id = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Request to start idle mode. It carries only the player's id and session.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"c2s_start_idle_mode")]
  [global::System.Serializable]
  public class c2s_start_idle_mode : global::ProtoBuf.IExtensible
  {
    private int _player_id;
    private string _session;
    private global::ProtoBuf.IExtension extensionObject;

    public c2s_start_idle_mode() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int player_id
    {
      get { return _player_id; }
      set { _player_id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"session", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string session
    {
      get { return _session; }
      set { _session = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Reply to starting idle mode. The server supplies start_time.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"s2c_start_idle_mode")]
  [global::System.Serializable]
  public class s2c_start_idle_mode : global::ProtoBuf.IExtensible
  {
    private int _state;
    private long _start_time;
    private global::ProtoBuf.IExtension extensionObject;

    public s2c_start_idle_mode() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int state
    {
      get { return _state; }
      set { _state = value; }
    }
    /// <summary>
    /// A long under TwosComplement is an int64 varint and takes up to ten bytes, depending on its
    /// size.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long start_time
    {
      get { return _start_time; }
      set { _start_time = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Request to end idle mode. It sends start_time back as field 3, alongside the id and session.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"c2s_end_idle_mode")]
  [global::System.Serializable]
  public class c2s_end_idle_mode : global::ProtoBuf.IExtensible
  {
    private int _player_id;
    private string _session;
    private long _start_time;
    private global::ProtoBuf.IExtension extensionObject;

    public c2s_end_idle_mode() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int player_id
    {
      get { return _player_id; }
      set { _player_id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"session", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string session
    {
      get { return _session; }
      set { _session = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long start_time
    {
      get { return _start_time; }
      set { _start_time = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Reply to ending idle mode. It returns both start_time and end_time as longs at fields 2 and 3.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"s2c_end_idle_mode")]
  [global::System.Serializable]
  public class s2c_end_idle_mode : global::ProtoBuf.IExtensible
  {
    private int _state;
    private long _start_time;
    private long _end_time;
    private global::ProtoBuf.IExtension extensionObject;

    public s2c_end_idle_mode() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int state
    {
      get { return _state; }
      set { _state = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"start_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long start_time
    {
      get { return _start_time; }
      set { _start_time = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"end_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long end_time
    {
      get { return _end_time; }
      set { _end_time = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Coin purchase report with ten required fields and one optional receipt. The product,
  /// transaction, device, channel and currency values travel as strings.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"c2s_buy_coin")]
  [global::System.Serializable]
  public class c2s_buy_coin : global::ProtoBuf.IExtensible
  {
    private int _player_id;
    private string _session;
    private string _product_id;
    private float _money;
    private int _coin;
    private string _transaction_id;
    private string _device_type;
    private string _channel;
    private string _currency_code;
    private int _all_coin;
    /// <summary>
    /// The receipt starts at the same value as its DefaultValue attribute. A fresh message and a
    /// decoded message that lacks field 11 therefore hold the same receipt.
    /// </summary>
    private string _receipt = string.Empty;
    private global::ProtoBuf.IExtension extensionObject;

    public c2s_buy_coin() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int player_id
    {
      get { return _player_id; }
      set { _player_id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"session", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string session
    {
      get { return _session; }
      set { _session = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"product_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string product_id
    {
      get { return _product_id; }
      set { _product_id = value; }
    }
    /// <summary>
    /// FixedSize stores the float as four bytes instead of a varint, the usual encoding for a
    /// protobuf float.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"money", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    public float money
    {
      get { return _money; }
      set { _money = value; }
    }
    /// <summary>
    /// coin is field 5, while all_coin sits at 10 after the string fields. The numbers, not the
    /// declaration order, decide which value lands where.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int coin
    {
      get { return _coin; }
      set { _coin = value; }
    }
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"transaction_id", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string transaction_id
    {
      get { return _transaction_id; }
      set { _transaction_id = value; }
    }
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"device_type", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string device_type
    {
      get { return _device_type; }
      set { _device_type = value; }
    }
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"channel", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string channel
    {
      get { return _channel; }
      set { _channel = value; }
    }
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"currency_code", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string currency_code
    {
      get { return _currency_code; }
      set { _currency_code = value; }
    }
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"all_coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int all_coin
    {
      get { return _all_coin; }
      set { _all_coin = value; }
    }
    /// <summary>
    /// This is the only optional member here. protobuf-net skips writing it while it equals the
    /// DefaultValue, so field 11 appears on the wire only when a different receipt is set.
    /// </summary>
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"receipt", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string receipt
    {
      get { return _receipt; }
      set { _receipt = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Reply to a coin purchase. coin and add_coin come back as separate ints at fields 2 and 3.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"s2c_buy_coin")]
  [global::System.Serializable]
  public class s2c_buy_coin : global::ProtoBuf.IExtensible
  {
    private int _state;
    private int _coin;
    private int _add_coin;
    private global::ProtoBuf.IExtension extensionObject;

    public s2c_buy_coin() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int state
    {
      get { return _state; }
      set { _state = value; }
    }
    /// <summary>
    /// Like every reply here, this reads any field the contract does not declare into the extension
    /// store, not into coin or add_coin.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int coin
    {
      get { return _coin; }
      set { _coin = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"add_coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int add_coin
    {
      get { return _add_coin; }
      set { _add_coin = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Request to spend coin. It carries use_coin, all_coin and a reason string at fields 3 to 5,
  /// after the id and session.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"c2s_use_coin")]
  [global::System.Serializable]
  public class c2s_use_coin : global::ProtoBuf.IExtensible
  {
    private int _player_id;
    private string _session;
    private int _use_coin;
    private int _all_coin;
    private string _reason;
    private global::ProtoBuf.IExtension extensionObject;

    public c2s_use_coin() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int player_id
    {
      get { return _player_id; }
      set { _player_id = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"session", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string session
    {
      get { return _session; }
      set { _session = value; }
    }
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"use_coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int use_coin
    {
      get { return _use_coin; }
      set { _use_coin = value; }
    }
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"all_coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int all_coin
    {
      get { return _all_coin; }
      set { _all_coin = value; }
    }
    /// <summary>
    /// reason is required like the rest, so it is part of every use-coin request.
    /// </summary>
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"reason", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string reason
    {
      get { return _reason; }
      set { _reason = value; }
    }

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  /// <summary>
  /// Reply to a spend request, returning use_coin at field 2 and coin at field 3. These numbers
  /// differ from the request, where use_coin is field 3.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"s2c_use_coin")]
  [global::System.Serializable]
  public class s2c_use_coin : global::ProtoBuf.IExtensible
  {
    private int _state;
    private int _use_coin;
    private int _coin;
    private global::ProtoBuf.IExtension extensionObject;

    public s2c_use_coin() { }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int state
    {
      get { return _state; }
      set { _state = value; }
    }
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"use_coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int use_coin
    {
      get { return _use_coin; }
      set { _use_coin = value; }
    }
    /// <summary>
    /// coin shares its field number, 3, with the request's use_coin, but the two contracts are
    /// decoded separately, so the numbers do not clash.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int coin
    {
      get { return _coin; }
      set { _coin = value; }
    }

    /// <summary>
    /// The same extension handling as every other contract here. It keeps fields this class does
    /// not declare.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
