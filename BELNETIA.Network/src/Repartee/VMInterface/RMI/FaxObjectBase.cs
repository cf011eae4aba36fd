/*
 * Base for fax objects exchanged with the server, each serialized as a fax type-info header
 * followed by subclass data. The header comes either from a stream, through the stream constructor
 * or InitializeFromStream, or from InitTypeInfo; Bytes throws VmException until one of these has
 * run. CallRemoteFunction sends the session header plus Bytes to a remote procedure and, on a zero
 * return value, reloads the object from the reply through the virtual InitializeFromStream, so
 * subclasses that override it refresh their own fields too.
 */
using System;
using System.Reflection;
using NLog;
using BELNETIA.Network.Repartee.RPC;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
	public abstract class FaxObjectBase : SessionObjectBase, IStreamable
	{
		private static Logger _log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Null until a header is read or built, and again after Free.
		/// </summary>
		private FaxTypeInfo _typeInfo;

		/// <summary>
		/// Leaves the header unset; the subclass must call InitTypeInfo before Bytes is used.
		/// </summary>
		internal FaxObjectBase(RmiSession session, RpcHelper rpcHelper) : base(session, rpcHelper)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : FaxObjectBase");
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : FaxObjectBase");
			}
		}

		internal FaxObjectBase(RpcBytestream faxObjectStream, RmiSession session, RpcHelper rpcHelper) : base (session, rpcHelper)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : FaxObjectBase.FaxObjectBase");
			}
			
			if (faxObjectStream == null)
				throw new ArgumentNullException();

			// Read past the fax type info for this type
			_typeInfo = new FaxTypeInfo(faxObjectStream);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : FaxObjectBase.FaxObjectBase");
			}
		}

		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : FaxObjectBase.Free");
			}
			
			_typeInfo = null;

			base.Free (disposedByUser);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : FaxObjectBase.Free");
			}
		}

		/// <summary>
		/// Builds the type-info header from the given tag, version and parentSize.
		/// </summary>
		protected void InitTypeInfo(uint tag, uint version, uint parentSize)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : FaxObjectBase.InitTypeInfo");
			}
			
			_typeInfo = new FaxTypeInfo(tag, version, parentSize);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : FaxObjectBase.InitTypeInfo");
			}
		}

		/// <summary>
		/// Overrides must call this first, since the header precedes the subclass data in the
		/// stream.
		/// </summary>
		protected virtual void InitializeFromStream(RpcBytestream faxObjectStream)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : FaxObjectBase.InitializeFromStream");
			}
			
			if (faxObjectStream == null)
				throw new ArgumentNullException();

			// Read past the fax type info for this type.
			_typeInfo = new FaxTypeInfo(faxObjectStream);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : FaxObjectBase.InitializeFromStream");
			}
		}

		protected RpcBytestream CreateFaxObjectStream()
		{	
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : FaxObjectBase.CreateFaxObjectStream");
			}

			// Session header first, then the full serialized form through the virtual Bytes, so
			// subclass data is included.
			RpcBytestream stream = CreateSessionArgsStream();
			stream.Write(this.Bytes);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : FaxObjectBase.CreateFaxObjectStream");
			}

			return stream;
		}

		protected void CallRemoteFunction (ushort remoteFunctionID, string errorMessage)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : FaxObjectBase.CallRemoteFunction");
			}

			if (errorMessage == null)
				throw new ArgumentNullException();

			RpcBytestream argumentStream = CreateFaxObjectStream();
			RpcBytestream returnStream = RPCHelper.CallRemoteProcedure(remoteFunctionID, argumentStream);

			if (returnStream != null)
			{
				short returnValue = StreamUtils.GetReturnValueFrom(returnStream);
				// The reply is parsed from the same stream the return value came from; on failure
				// the object keeps its old state and VmException carries errorMessage.
				if (returnValue == 0)
					InitializeFromStream (returnStream);
				else
					returnStream = null;
			}
		
			if (returnStream == null)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn(errorMessage + MethodBase.GetCurrentMethod().Name); 
				}

				throw new VmException (errorMessage);
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : FaxObjectBase.CallRemoteFunction");
			}
		}

		public virtual byte[] Bytes
		{
			get
			{
				if (_typeInfo == null)
				{
					throw new VmException ("Fax type information not initialized");
				}

				RpcBytestream stream = new RpcBytestream();
				stream.Write(_typeInfo.Bytes);

				return stream.Bytes;
			}
		}
	}
}
