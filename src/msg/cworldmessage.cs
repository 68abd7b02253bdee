/*
 * Defines protobuf-net message contracts in namespace msg for error, login and player-info
 * exchanges. Each class is a ProtoContract whose ProtoMember tag numbers, not declaration order,
 * set the wire layout. Changing a tag or a type therefore breaks compatibility with the peer. Each
 * class also implements IExtensible, so fields this contract does not declare are kept on read and
 * written back on re-serialization.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace msg
{
	[Serializable, ProtoContract(Name = @"s2c_err")]
	public  class s2c_err : IExtensible
	{
        private int _err;
	    /// <summary>
	    /// TwosComplement is the plain varint encoding, so negative values take ten bytes on the
	    /// wire.
	    /// </summary>
	    [ProtoMember(1, IsRequired = true, Name = @"err", DataFormat = DataFormat.TwosComplement)]
		public int err
		{
			get { return _err; }
			set { _err = value; }
		}
		/// <summary>
		/// Holds unknown fields read off the wire; GetExtensionObject creates it only when
		/// createIfMissing is true.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

	[Serializable, ProtoContract(Name = @"c2s_login")]
	public  class c2s_login : IExtensible
	{
        private string _name;
        private string _password;
        /// <summary>
        /// Starts equal to its DefaultValue(""), so an unchanged version is not written and a
        /// message without it reads back as empty.
        /// </summary>
        private string _version = string.Empty;
        private string _device_id;
        private string _dataeye_id;
        private string _device_type;
        
        /// <summary>
        /// Required members are always written, even when null or zero; tags 1–5 must be present
        /// when parsing.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"name", DataFormat = DataFormat.Default)]
		public string name
		{
			get { return _name; }
			set { _name = value; }
		}
		[ProtoMember(2, IsRequired = true, Name = @"password", DataFormat = DataFormat.Default)]
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}
		[ProtoMember(3, IsRequired = true, Name = @"device_id", DataFormat = DataFormat.Default)]
		public string device_id
		{
			get { return _device_id; }
			set { _device_id = value; }
		}
        [ProtoMember(4, IsRequired = true, Name = @"dataeye_id", DataFormat = DataFormat.Default)]
        public string dataeye_id
        {
            get { return _dataeye_id; }
            set { _dataeye_id = value; }
        }
        [ProtoMember(5, IsRequired = true, Name = @"device_type", DataFormat = DataFormat.Default)]
        public string device_type
        {
            get { return _device_type; }
            set { _device_type = value; }
        }
        /// <summary>
        /// Declared last but stored first among the fields; only the tag number 6 matters on the
        /// wire.
        /// </summary>
        [ProtoMember(6, IsRequired = false, Name = @"version", DataFormat = DataFormat.Default), DefaultValue("")]
		public string version
		{
			get { return _version; }
			set { _version = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

	[Serializable, ProtoContract(Name = @"s2c_login")]
	public  class s2c_login : IExtensible
	{
        /// <summary>
        /// The login reply returns server time, coin balance, session and player id in one message.
        /// </summary>
        private int _success;
        private long _server_time;
        private int _coin;
        private string _session;
        private int _player_id;
        
        [ProtoMember(1, IsRequired = true, Name = @"success", DataFormat = DataFormat.TwosComplement)]
		public int success
		{
			get { return _success; }
			set { _success = value; }
		}
		/// <summary>
		/// Uses long, so the value is read as a 64-bit varint.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = @"server_time", DataFormat = DataFormat.TwosComplement)]
		public long server_time
		{
			get { return _server_time; }
			set { _server_time = value; }
		}
		[ProtoMember(3, IsRequired = true, Name = @"coin", DataFormat = DataFormat.TwosComplement)]
		public int coin
		{
			get { return _coin; }
			set { _coin = value; }
		}
		[ProtoMember(4, IsRequired = true, Name = @"session", DataFormat = DataFormat.Default)]
		public string session
		{
			get { return _session; }
			set { _session = value; }
		}
		[ProtoMember(5, IsRequired = true, Name = @"player_id", DataFormat = DataFormat.TwosComplement)]
		public int player_id
		{
			get { return _player_id; }
			set { _player_id = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

	[Serializable, ProtoContract(Name = @"c2s_get_player_info")]
	public  class c2s_get_player_info : IExtensible
	{
        /// <summary>
        /// Player id and session are required, while coin and angle are optional with defaults of
        /// 0.
        /// </summary>
        private int _player_id;
        private string _session;
        private int _coin;
        private double _angle;
        
        [ProtoMember(1, IsRequired = true, Name = @"player_id", DataFormat = DataFormat.TwosComplement)]
		public int player_id
		{
			get { return _player_id; }
			set { _player_id = value; }
		}
		[ProtoMember(2, IsRequired = true, Name = @"session", DataFormat = DataFormat.Default)]
		public string session
		{
			get { return _session; }
			set { _session = value; }
		}
		/// <summary>
		/// Optional with default 0: a coin of 0 is not sent, and a missing field reads as 0.
		/// </summary>
		[ProtoMember(3, IsRequired = false, Name = @"coin", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
		public int coin
		{
			get { return _coin; }
			set { _coin = value; }
		}
		[ProtoMember(4, IsRequired = false, Name = @"angle", DataFormat = DataFormat.TwosComplement), DefaultValue(0d)]
		public double angle
		{
			get { return _angle; }
			set { _angle = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
