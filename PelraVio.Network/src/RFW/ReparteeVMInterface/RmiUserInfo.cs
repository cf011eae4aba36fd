/*
 * Decodes a user record from an RpcBytestream. The constructor reads an RmiEntityInfo block, two
 * 16-bit settings, a nested e-mail user block and two 32-bit flag words, in that order. Any read
 * failure, including one inside a nested type, is rethrown as ReparteeVmException with the
 * original as its inner exception, so callers handle a single exception type. Objects are
 * read-only after construction and can only be created inside this assembly.
 */
using System;
using System.Reflection;
using PelraVio.Network.RFW.ReparteeRPC;
using NLog;

namespace PelraVio.Network.RFW.ReparteeVMInterface
{
	public class RmiUserInfo
	{
		#region Logging Variable
		private static Logger _log = LogManager.GetCurrentClassLogger();
		#endregion

		#region Public Sub-classes

		/// <summary>
		/// Reads three strings of width 25, then six one-byte flags in the order the fields are
		/// declared below.
		/// </summary>
		public class RmiEmailUser
		{
			#region Logging Variable
			private static Logger _log = LogManager.GetCurrentClassLogger();
			#endregion

			private string _postOfficeName;
			private string _name;
			private string _password;
			private bool _usesEmail;
			private bool _noEmailCount;
			private bool _forcePassword;
			private bool _autoforwardVoice;
			private bool _autoforwardFax;
			private bool _crossNotify;

			public RmiEmailUser( RpcBytestream emailUserStream )
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
				}
				emailUserStream.Read( out _postOfficeName, 25, true );
				emailUserStream.Read( out _name, 25, true );
				emailUserStream.Read( out _password, 25, true );
				ReadByteIntoBool( emailUserStream, out _usesEmail );
				ReadByteIntoBool( emailUserStream, out _noEmailCount );
				ReadByteIntoBool( emailUserStream, out _forcePassword );
				ReadByteIntoBool( emailUserStream, out _autoforwardVoice );
				ReadByteIntoBool( emailUserStream, out _autoforwardFax );
				ReadByteIntoBool( emailUserStream, out _crossNotify );
				if (_log.IsDebugEnabled)
				{
					_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
				}
			}
			
			/// <summary>
			/// Any non-zero byte counts as true; for example, 0x01 and 0x02 both give true, and
			/// only 0 gives false.
			/// </summary>
			private void ReadByteIntoBool( RpcBytestream stream, out bool booleanValue )
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
				}
				byte oneByte;
				stream.Read( out oneByte );
				if (oneByte != 0)
				{
					booleanValue = true;
				}
				else
				{
					booleanValue = false;
				}
				if (_log.IsDebugEnabled)
				{
					_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
				}
			}

			public string PostOfficeName
			{
				get
				{
					return _postOfficeName;
				}
			}
			
			public string Name
			{
				get
				{
					return _name;
				}
			}
			
			public string Password
			{
				get
				{
					return _password;
				}
			}
			
			public bool UsesEmail
			{
				get
				{
					return _usesEmail;
				}
			}
			
			public bool NoEmailCount
			{
				get
				{
					return _noEmailCount;
				}
			}
			
			public bool ForcePassword
			{
				get
				{
					return _forcePassword;
				}
			}
			
			public bool AutoforwardVoice
			{
				get
				{
					return _autoforwardVoice;
				}
			}
			
			public bool AutoforwardFax
			{
				get
				{
					return _autoforwardFax;
				}
			}
			
			public bool CrossNotify
			{
				get
				{
					return _crossNotify;
				}
			}
		}

		#endregion

		private RmiEntityInfo _entityInfo;
		private short _archiveDays;
		private short _maxMessageLengthInSeconds;
		private RmiEmailUser _emailUser;
		private uint _flags1;
		private uint _flags2;

		internal RmiUserInfo( RpcBytestream userInfoStream )
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Entry method : " + MethodBase.GetCurrentMethod().Name);
			}
			if (userInfoStream == null)
			{
				throw new ArgumentNullException();
			}
			try
			{
				// This read must come first, because the entity block starts at the stream's
				// current position and ends where the user-specific fields begin.
				_entityInfo = new RmiEntityInfo( userInfoStream );
				userInfoStream.Read( out _archiveDays );
				userInfoStream.Read( out _maxMessageLengthInSeconds );
				_emailUser = new RmiEmailUser( userInfoStream );
				userInfoStream.Read( out _flags1 );
				userInfoStream.Read( out _flags2 );
			}
			catch (Exception ex)
			{
				throw new ReparteeVmException( "Error reading RMI user info data", ex );
			}
			if (_log.IsDebugEnabled)
			{
				_log.Debug ("Exit method : " + MethodBase.GetCurrentMethod().Name);
			}
		}

		#region Internal Properties

		/// <summary>
		/// Internal because RmiEntityInfo is an internal type, and a public property exposing it
		/// would not compile.
		/// </summary>
		internal RmiEntityInfo EntityInfo
		{
			get
			{
				return _entityInfo;
			}
		}

		#endregion

		#region Public Properties

		public short ArchiveDays
		{
			get
			{
				return _archiveDays;
			}
		}

		public short MaxMessageLengthInSeconds
		{
			get
			{
				return _maxMessageLengthInSeconds;
			}
		}
		
		public RmiEmailUser EmailUser
		{
			get
			{
				return _emailUser;
			}
		}

		public uint Flags1
		{
			get
			{
				return _flags1;
			}
		}
		
		public uint Flags2
		{
			get
			{
				return _flags2;
			}
		}

		#endregion
	}
}
