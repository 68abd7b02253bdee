/*
 * Protocol Buffers messages that the client and the server trade, each class written to bytes and
 * read back by protobuf-net from its ProtoContract and ProtoMember attributes. Requests (c2s_)
 * open with player_id at tag 1 and session at tag 2. Replies (s2c_) open with an int state at tag
 * 1, whose values ErrorState and ErrorCode in ID.cs name. The ID table gives each request its id,
 * and the reply id is one higher. cw_ladder_player, short_record and redeem_gift appear as list
 * items or a field inside replies, and each class keeps an extension object so that tags it does
 * not declare are held rather than lost.
 */
using System.Collections.Generic;

namespace msg
{
    /// <summary>
    /// One player in the city ladder or an enemy list.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"cw_ladder_player")]
    [global::System.Serializable]
    public class cw_ladder_player : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Backing fields only; the ProtoMember attributes sit on the properties, so protobuf-net
        /// reads and writes through the getters and setters, and any check added to a setter also
        /// runs during deserialization.
        /// </summary>
        private int _player_id;
        private int _avatar_id;
        private string _name;
        private double _all_cost;
        private int _ranking;
        /// <summary>
        /// Store for fields whose tags this class does not declare, so bytes from a newer schema
        /// are kept; it stays null until protobuf-net needs it.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// protobuf-net builds the object through this parameterless constructor and then fills the
        /// properties, so a constructor with arguments would need this one kept alongside it.
        /// </summary>
        public cw_ladder_player() { }

        /// <summary>
        /// The tag, not the property or its Name, is what the bytes carry: a field's key is (tag
        /// &lt;&lt; 3) | wire type, so tag 1 as a varint starts with 0x08. Renaming the C# property
        /// leaves the bytes unchanged, while renumbering a tag breaks agreement with the server.
        /// IsRequired makes protobuf-net write the value even when it is the default 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int player_id
        {
            get { return _player_id; }
            set { _player_id = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"avatar_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int avatar_id
        {
            get { return _avatar_id; }
            set { _avatar_id = value; }
        }
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// all_cost is a double rather than an int, so values past int.MaxValue (2,147,483,647)
        /// still fit, with whole-number exactness lost only above 2^53.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"all_cost", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double all_cost
        {
            get { return _all_cost; }
            set { _all_cost = value; }
        }
        /// <summary>
        /// The ranking of this entry; s2c_get_cw_ladder carries the player's own ranking separately
        /// at its tag 4.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"ranking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ranking
        {
            get { return _ranking; }
            set { _ranking = value; }
        }

        /// <summary>
        /// Explicit IExtensible implementation that protobuf-net calls;
        /// Extensible.GetExtensionObject creates the store on demand only when createIfMissing is
        /// true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One short: who shorted whose store, the stake, the outcome and the angel changes.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"short_record")]
    [global::System.Serializable]
    public class short_record : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// from_ and to_ fields come in pairs (id, name, avatar id, angel change), each pair
        /// holding the same kind of value for the two sides of one short.
        /// </summary>
        private int _id;
        private int _from_id;
        private int _to_id;
        private string _from_name;
        private string _to_name;
        private int _from_avatar_id;
        private int _to_avatar_id;
        private int _field_id;
        private int _store_id;
        /// <summary>
        /// use_angle and the two angel changes are doubles, so fractional amounts survive the round
        /// trip.
        /// </summary>
        private double _use_angle;
        private bool _result;
        /// <summary>
        /// from_angle_change and to_angle_change are separate fields, and nothing here ties one to
        /// the other, so the two sides' changes need not be equal or opposite.
        /// </summary>
        private double _from_angle_change;
        private double _to_angle_change;
        private double _add_money;
        /// <summary>
        /// time is a long; as a varint a positive long takes up to nine bytes, and a negative one
        /// takes ten.
        /// </summary>
        private long _time;
        private bool _read;
        private global::ProtoBuf.IExtension extensionObject;

        public short_record() { }

        /// <summary>
        /// The class has sixteen tags. Tags 1 to 15 each take one key byte, but read at tag 16
        /// needs two, because its key (16 &lt;&lt; 3) | 0 = 128 no longer fits in a single varint
        /// byte.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"from_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int from_id
        {
            get { return _from_id; }
            set { _from_id = value; }
        }
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"to_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int to_id
        {
            get { return _to_id; }
            set { _to_id = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"from_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string from_name
        {
            get { return _from_name; }
            set { _from_name = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"to_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string to_name
        {
            get { return _to_name; }
            set { _to_name = value; }
        }
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"from_avatar_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int from_avatar_id
        {
            get { return _from_avatar_id; }
            set { _from_avatar_id = value; }
        }
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"to_avatar_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int to_avatar_id
        {
            get { return _to_avatar_id; }
            set { _to_avatar_id = value; }
        }
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"field_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int field_id
        {
            get { return _field_id; }
            set { _field_id = value; }
        }
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"store_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int store_id
        {
            get { return _store_id; }
            set { _store_id = value; }
        }
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"use_angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double use_angle
        {
            get { return _use_angle; }
            set { _use_angle = value; }
        }
        /// <summary>
        /// result is a bool sent as a varint 0 or 1; DataFormat.Default is the plain encoding for
        /// bool and string fields.
        /// </summary>
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"result", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool result
        {
            get { return _result; }
            set { _result = value; }
        }
        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"from_angle_change", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double from_angle_change
        {
            get { return _from_angle_change; }
            set { _from_angle_change = value; }
        }
        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"to_angle_change", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double to_angle_change
        {
            get { return _to_angle_change; }
            set { _to_angle_change = value; }
        }
        [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"add_money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double add_money
        {
            get { return _add_money; }
            set { _add_money = value; }
        }
        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = @"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long time
        {
            get { return _time; }
            set { _time = value; }
        }
        [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = @"read", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool read
        {
            get { return _read; }
            set { _read = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One gift of a redeemed code; type 1 is gold.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"redeem_gift")]
    [global::System.Serializable]
    public class redeem_gift : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both fields are ints; a gift with count 0 is still written, since IsRequired puts
        /// defaults on the wire.
        /// </summary>
        private int _type;
        private int _count;
        private global::ProtoBuf.IExtension extensionObject;

        public redeem_gift() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// Extension data lives per item, so each gift in the s2c_redeem_code list keeps its own
        /// unknown fields.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request to set the nickname and avatar; also reports gold and angels.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_update_player_info")]
    [global::System.Serializable]
    public class c2s_update_player_info : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The player_id and session pair that opens every request comes first, then nickname and
        /// avatar_id, then the coin and angle values.
        /// </summary>
        private int _player_id;
        private string _session;
        private string _nickname;
        private int _avatar_id;
        private int _coin;
        private double _angle;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_update_player_info() { }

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
        /// <summary>
        /// ECE_NICKNAME_REPEATED (-10) and ECE_NICKNAME_ILLEGAL (-11) in ErrorCode are the reply
        /// states that turn down a nickname sent here.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"avatar_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int avatar_id
        {
            get { return _avatar_id; }
            set { _avatar_id = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"coin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int coin
        {
            get { return _coin; }
            set { _coin = value; }
        }
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to c2s_update_player_info; state is an ErrorCode.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_update_player_info")]
    [global::System.Serializable]
    public class s2c_update_player_info : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// state here is read against ErrorCode, not ErrorState; both use 1 for success, so a check
        /// for 1 works with either.
        /// </summary>
        private int _state;
        private string _nickname;
        private int _avatar_id;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_update_player_info() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        /// <summary>
        /// The reply repeats nickname and avatar_id at tags 2 and 3, not at the request's 3 and 4;
        /// tags are numbered per message, so each class must follow its own numbering.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"nickname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"avatar_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int avatar_id
        {
            get { return _avatar_id; }
            set { _avatar_id = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request to add the angels gained by an investment restart.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_add_angle")]
    [global::System.Serializable]
    public class c2s_add_angle : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// angle here is a long, while s2c_add_angle returns add_angle as a double, so this request
        /// can carry only whole amounts.
        /// </summary>
        private int _player_id;
        private string _session;
        private long _angle;
        private double _cash;
        private long _st;
        private int _s_angle;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_add_angle() { }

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
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"cash", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double cash
        {
            get { return _cash; }
            set { _cash = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"st", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long st
        {
            get { return _st; }
            set { _st = value; }
        }
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"s_angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int s_angle
        {
            get { return _s_angle; }
            set { _s_angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to c2s_add_angle with the angels added.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_add_angle")]
    [global::System.Serializable]
    public class s2c_add_angle : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A state of 1 (INFOR_CORRECT) is success; ErrorState's summary gives -1 for a bad
        /// session.
        /// </summary>
        private int _state;
        private double _add_angle;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_add_angle() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"add_angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double add_angle
        {
            get { return _add_angle; }
            set { _add_angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request to spend angels on a manager or an upgrade (param1) of id param2.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_use_angle")]
    [global::System.Serializable]
    public class c2s_use_angle : global::ProtoBuf.IExtensible
    {
        private int _player_id;
        private string _session;
        private double _angle;
        private double _owned_angle;
        private int _param1;
        private int _param2;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_use_angle() { }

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
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"owned_angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double owned_angle
        {
            get { return _owned_angle; }
            set { _owned_angle = value; }
        }
        /// <summary>
        /// param1 selects what is paid for: c2s_use_angle_param1.BUY_MANAGER is 2, and upgrades
        /// send 1 by that enum's summary. param2 then carries the id.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"param1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int param1
        {
            get { return _param1; }
            set { _param1 = value; }
        }
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"param2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int param2
        {
            get { return _param2; }
            set { _param2 = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to c2s_use_angle with the new angel balance.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_use_angle")]
    [global::System.Serializable]
    public class s2c_use_angle : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ErrorState.ANGLE_NOT_ENOUGH is -3. As a plain int32 varint, a negative state is
        /// sign-extended and takes ten bytes, while 1 takes one.
        /// </summary>
        private int _state;
        private double _angle;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_use_angle() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request to short the store on a rival's field with a stake of angels.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_short")]
    [global::System.Serializable]
    public class c2s_short : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// to_player names the rival and field_id the field on that rival's map; the sender's own
        /// id stays at tag 1.
        /// </summary>
        private int _player_id;
        private string _session;
        private int _to_player;
        private int _field_id;
        private double _use_angle;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_short() { }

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
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"to_player", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int to_player
        {
            get { return _to_player; }
            set { _to_player = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"field_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int field_id
        {
            get { return _field_id; }
            set { _field_id = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"use_angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double use_angle
        {
            get { return _use_angle; }
            set { _use_angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to c2s_short: the attacker's angels, the record and the store's new state.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_short")]
    [global::System.Serializable]
    public class s2c_short : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The reply carries the attacker's new angel total, the full short_record, and the store
        /// state with its timing, all in one message.
        /// </summary>
        private int _state;
        private double _angle;
        private short_record _record;
        private int _building_state;
        private long _state_time;
        private long _state_duration;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_short() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
        /// <summary>
        /// record is a nested message written length-prefixed; short_record's own tags 1 to 16 live
        /// in their own space and do not clash with this class's 1 to 6.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"record", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public short_record record
        {
            get { return _record; }
            set { _record = value; }
        }
        /// <summary>
        /// building_state is an int whose values line up with CWFieldBuildingState (0 Idle, 1
        /// LimitUp, 2 Safe, 3 Bankrupt). Casting a number outside that range gives an unnamed enum
        /// value rather than an error.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"building_state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int building_state
        {
            get { return _building_state; }
            set { _building_state = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"state_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long state_time
        {
            get { return _state_time; }
            set { _state_time = value; }
        }
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"state_duration", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long state_duration
        {
            get { return _state_duration; }
            set { _state_duration = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request to unlock a city field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_add_field")]
    [global::System.Serializable]
    public class c2s_add_field : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// angle at tag 4 and use_angle at tag 5 are separate doubles; the same pair closes
        /// c2s_create_build and c2s_upgrade_build as their last two tags.
        /// </summary>
        private int _player_id;
        private string _session;
        private int _field_id;
        private double _angle;
        private double _use_angle;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_add_field() { }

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
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"field_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int field_id
        {
            get { return _field_id; }
            set { _field_id = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"use_angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double use_angle
        {
            get { return _use_angle; }
            set { _use_angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to c2s_add_field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_add_field")]
    [global::System.Serializable]
    public class s2c_add_field : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Only a state comes back; unlike s2c_create_build and s2c_upgrade_build, no angle total
        /// is returned.
        /// </summary>
        private int _state;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_add_field() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request to build a store on an unlocked field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_create_build")]
    [global::System.Serializable]
    public class c2s_create_build : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Compared with c2s_add_field, this request adds build_id at tag 4 and moves angle and
        /// use_angle to tags 5 and 6.
        /// </summary>
        private int _player_id;
        private string _session;
        private int _field_id;
        private int _build_id;
        private double _angle;
        private double _use_angle;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_create_build() { }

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
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"field_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int field_id
        {
            get { return _field_id; }
            set { _field_id = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"build_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int build_id
        {
            get { return _build_id; }
            set { _build_id = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"use_angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double use_angle
        {
            get { return _use_angle; }
            set { _use_angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to c2s_create_build with the new angel balance.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_create_build")]
    [global::System.Serializable]
    public class s2c_create_build : global::ProtoBuf.IExtensible
    {
        private int _state;
        private double _angle;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_create_build() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request to raise a store to its next level.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_upgrade_build")]
    [global::System.Serializable]
    public class c2s_upgrade_build : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// from_build_id and to_build_id send both ends of the upgrade, which pushes the angle pair
        /// to tags 6 and 7.
        /// </summary>
        private int _player_id;
        private string _session;
        private int _field_id;
        private int _from_build_id;
        private int _to_build_id;
        private double _angle;
        private double _use_angle;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_upgrade_build() { }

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
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"field_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int field_id
        {
            get { return _field_id; }
            set { _field_id = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"from_build_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int from_build_id
        {
            get { return _from_build_id; }
            set { _from_build_id = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"to_build_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int to_build_id
        {
            get { return _to_build_id; }
            set { _to_build_id = value; }
        }
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"use_angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double use_angle
        {
            get { return _use_angle; }
            set { _use_angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to c2s_upgrade_build with the new angel balance.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_upgrade_build")]
    [global::System.Serializable]
    public class s2c_upgrade_build : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The layout matches s2c_create_build and s2c_use_angle, with state at 1 and angle at 2,
        /// so one shape of reading code fits all three.
        /// </summary>
        private int _state;
        private double _angle;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_upgrade_build() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request to pull down the store on a field.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_destroy_build")]
    [global::System.Serializable]
    public class c2s_destroy_build : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Unlike the other field requests, only angle follows build_id; there is no use_angle tag.
        /// </summary>
        private int _player_id;
        private string _session;
        private int _field_id;
        private int _build_id;
        private double _angle;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_destroy_build() { }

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
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"field_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int field_id
        {
            get { return _field_id; }
            set { _field_id = value; }
        }
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"build_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int build_id
        {
            get { return _build_id; }
            set { _build_id = value; }
        }
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to c2s_destroy_build.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_destroy_build")]
    [global::System.Serializable]
    public class s2c_destroy_build : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// A bare state, as in s2c_add_field.
        /// </summary>
        private int _state;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_destroy_build() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request for the player's own city.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_get_cw_info")]
    [global::System.Serializable]
    public class c2s_get_cw_info : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Nothing beyond the player_id and session pair; c2s_get_cw_ladder, c2s_get_short_record
        /// and c2s_get_enemy_list have the same two-field layout.
        /// </summary>
        private int _player_id;
        private string _session;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_get_cw_info() { }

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
    /// Reply to c2s_get_cw_info: ranking, angels, the fields JSON and the count of unread records.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_get_cw_info")]
    [global::System.Serializable]
    public class s2c_get_cw_info : global::ProtoBuf.IExtensible
    {
        private int _state;
        private int _ranking;
        private double _angle;
        private string _cw;
        private int _new_record_count;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_get_cw_info() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"ranking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ranking
        {
            get { return _ranking; }
            set { _ranking = value; }
        }
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"angle", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public double angle
        {
            get { return _angle; }
            set { _angle = value; }
        }
        /// <summary>
        /// cw is one JSON string rather than nested messages, so protobuf-net sees only text and
        /// the fields must be parsed afterwards. By CWFieldState, a field the data does not name
        /// counts as Lock (0).
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"cw", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string cw
        {
            get { return _cw; }
            set { _cw = value; }
        }
        /// <summary>
        /// The records counted here are of the kind s2c_get_short_record returns as short_record
        /// items.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"new_record_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int new_record_count
        {
            get { return _new_record_count; }
            set { _new_record_count = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request for another player's city.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_get_enemy_cw_info")]
    [global::System.Serializable]
    public class c2s_get_enemy_cw_info : global::ProtoBuf.IExtensible
    {
        private int _player_id;
        private string _session;
        private int _enemy_player_id;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_get_enemy_cw_info() { }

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
        /// <summary>
        /// enemy_player_id at tag 3 picks whose city comes back; ID_c2s_get_enemy_cw_info is 1092,
        /// so by the ID table its reply comes under 1093.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"enemy_player_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int enemy_player_id
        {
            get { return _enemy_player_id; }
            set { _enemy_player_id = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to c2s_get_enemy_cw_info with that player's fields JSON.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_get_enemy_cw_info")]
    [global::System.Serializable]
    public class s2c_get_enemy_cw_info : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Only state and cw come back: no ranking, angle or record count, unlike s2c_get_cw_info.
        /// </summary>
        private int _state;
        private string _cw;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_get_enemy_cw_info() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"cw", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string cw
        {
            get { return _cw; }
            set { _cw = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request for the city ladder.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_get_cw_ladder")]
    [global::System.Serializable]
    public class c2s_get_cw_ladder : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Sent under 1100 by the ID table, so the reply s2c_get_cw_ladder arrives under 1101.
        /// </summary>
        private int _player_id;
        private string _session;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_get_cw_ladder() { }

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
    /// Reply to c2s_get_cw_ladder: the top players, the player's enemies and own ranking.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_get_cw_ladder")]
    [global::System.Serializable]
    public class s2c_get_cw_ladder : global::ProtoBuf.IExtensible
    {
        private int _state;
        /// <summary>
        /// Repeated fields are readonly lists with no setter. protobuf-net adds each decoded entry
        /// to the list already here, so a reply with no top entries leaves an empty list, never
        /// null. Merging a second reply into the same instance appends its entries after the first
        /// batch.
        /// </summary>
        private readonly List<cw_ladder_player> _top = new List<cw_ladder_player>();
        /// <summary>
        /// Both lists start empty at construction and are never replaced, so a reference taken to
        /// one stays valid across later reads into the same object.
        /// </summary>
        private readonly List<cw_ladder_player> _enemy = new List<cw_ladder_player>();
        private int _ranking;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_get_cw_ladder() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        /// <summary>
        /// The lists have no IsRequired, because repeated fields have no default to force; each
        /// entry is written as its own tag 2 (or tag 3) record, in list order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = @"top", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<cw_ladder_player> top
        {
            get { return _top; }
        }
        [global::ProtoBuf.ProtoMember(3, Name = @"enemy", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<cw_ladder_player> enemy
        {
            get { return _enemy; }
        }
        /// <summary>
        /// The player's own ranking, kept apart from the ranking inside each cw_ladder_player
        /// entry.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"ranking", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ranking
        {
            get { return _ranking; }
            set { _ranking = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request for the shorts against the player not seen yet.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_get_short_record")]
    [global::System.Serializable]
    public class c2s_get_short_record : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// ID_c2s_get_short_record is 1110, so its reply comes under 1111.
        /// </summary>
        private int _player_id;
        private string _session;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_get_short_record() { }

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
    /// Reply to c2s_get_short_record.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_get_short_record")]
    [global::System.Serializable]
    public class s2c_get_short_record : global::ProtoBuf.IExtensible
    {
        private int _state;
        /// <summary>
        /// Filled the same way as the ladder lists: items are appended to this existing list as
        /// they are read, so it is empty rather than null when no records come.
        /// </summary>
        private readonly List<short_record> _records = new List<short_record>();
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_get_short_record() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::ProtoBuf.ProtoMember(2, Name = @"records", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<short_record> records
        {
            get { return _records; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request for the player's enemy list.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_get_enemy_list")]
    [global::System.Serializable]
    public class c2s_get_enemy_list : global::ProtoBuf.IExtensible
    {
        private int _player_id;
        private string _session;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_get_enemy_list() { }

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
    /// Reply to c2s_get_enemy_list.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_get_enemy_list")]
    [global::System.Serializable]
    public class s2c_get_enemy_list : global::ProtoBuf.IExtensible
    {
        private int _state;
        /// <summary>
        /// enemys holds cw_ladder_player items, the same type s2c_get_cw_ladder uses for its enemy
        /// list at tag 3; here they come at tag 2.
        /// </summary>
        private readonly List<cw_ladder_player> _enemys = new List<cw_ladder_player>();
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_get_enemy_list() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::ProtoBuf.ProtoMember(2, Name = @"enemys", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<cw_ladder_player> enemys
        {
            get { return _enemys; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Request to add a player to the enemy list.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_add_enemy")]
    [global::System.Serializable]
    public class c2s_add_enemy : global::ProtoBuf.IExtensible
    {
        private int _player_id;
        private string _session;
        private int _enemy_id;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_add_enemy() { }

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
        /// <summary>
        /// ID_c2s_add_enemy is 1123, so the reply id is 1124, and ID_c2s_remove_enemy follows at
        /// 1125.
        /// </summary>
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
    /// Request to redeem a gift code.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"c2s_redeem_code")]
    [global::System.Serializable]
    public class c2s_redeem_code : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Sent under 1210, the value held by both ID.ID_c2s_redeem_code and eCODE.C2S_REDEEM_CODE,
        /// so the reply comes under 1211.
        /// </summary>
        private int _player_id;
        private string _session;
        private string _code;
        private global::ProtoBuf.IExtension extensionObject;

        public c2s_redeem_code() { }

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
        /// <summary>
        /// code is a length-prefixed UTF-8 string; the prefix counts bytes, so a code with
        /// non-ASCII characters takes more bytes than it has characters.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"code", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string code
        {
            get { return _code; }
            set { _code = value; }
        }

        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Reply to c2s_redeem_code: the gifts and a message to show.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"s2c_redeem_code")]
    [global::System.Serializable]
    public class s2c_redeem_code : global::ProtoBuf.IExtensible
    {
        private int _state;
        /// <summary>
        /// gifts is a list of redeem_gift items appended as they are read, so it is empty, not
        /// null, when the reply holds none.
        /// </summary>
        private readonly List<redeem_gift> _gifts = new List<redeem_gift>();
        private string _msg;
        private global::ProtoBuf.IExtension extensionObject;

        public s2c_redeem_code() { }

        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }
        [global::ProtoBuf.ProtoMember(2, Name = @"gifts", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<redeem_gift> gifts
        {
            get { return _gifts; }
        }
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        /// <summary>
        /// As in every class here, the unknown-field store is reached only through the explicit
        /// IExtensible interface, so it does not appear among the class's public members.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
