using System;
using BELNETIA.Network.Repartee.RPC;
using NLog;

namespace BELNETIA.Network.Repartee.VMInterface.RMI
{
	/// <summary>Contains all code to use Fax Library Objects on the VM.</summary>
	/// <remarks>
	/// This class contains all of the RPC network code needed 
	/// to send a Fax Library Object to or receive a Fax Library Object from
	/// the remote VM.
	/// </remarks>
	public class FaxLibInfo : FaxObjectBase
	{
		/// <summary>
		/// Hides the logger of FaxObjectBase so this class logs under its own name.
		/// </summary>
		private new static Logger _log = LogManager.GetCurrentClassLogger();

		#region Fields

		/// <summary>EntityInfo base class for our Fax Library Object.</summary>
		private EntityInfo _entityInfo;

		/// <summary>Phone that owns us.</summary>
		private string _phone;

		/// <summary>Fax Library cover sheet.</summary>
		private string _coverSheet;

		/// <summary>Fax Library Object field.</summary>
		private short _topTrimValue;

		/// <summary>Voice file for this Fax Library Object.</summary>
		private string _voiceFilename;

		/// <summary>Length of the voice file in deciseconds.</summary>
		private uint _voiceLengthDeciseconds;

		#endregion

		#region Constructors

		/// <summary>Construct from a stream</summary>
		internal FaxLibInfo(RpcBytestream faxLibStream, RmiSession session, RpcHelper rpcHelper) : base(faxLibStream, session, rpcHelper)
		{
			// The base constructor has already consumed its part of the stream, so this reads only
			// the fields specific to the fax library.
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.FaxLibInfo"); }

				// "raw" type-specific initialization from the stream
			InitializePrivateData(faxLibStream);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.FaxLibInfo"); }
		}

		/// <summary>Construct from session data.</summary>
		internal FaxLibInfo(RmiSession session, RpcHelper rpcHelper) : base(session, rpcHelper)
		{
			// Builds an empty local object, so the type info has to be set up here; the stream
			// constructor does not need this step.
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.FaxLibInfo"); }

				// create the entity info class that our internal methods reference
			_entityInfo = new EntityInfo(session, rpcHelper);

				// all other data has a default construction
			_phone = String.Empty;
			// Empty strings instead of null, so Bytes can write the fixed-width fields before any
			// data has been received.
			_coverSheet = String.Empty;
			_voiceFilename = String.Empty;

				// as we are creating what the client interface calls a faxInfo, we have to
				// setup the typeInfo, once the fields that its size serializes are set
			InitTypeInfo();

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.FaxLibInfo"); }
		}

		#endregion

		#region Free

		/// <summary>Frees local data - used only when disposed by the user.</summary>
		/// <remarks>
		/// The C++ managed interface performs cleanup like this in the destructor; 
		/// what we normally do in the C++ interface through deterministic disposal, 
		/// the .NET way is to reclaim the managed resources first, then
		/// allow the unmanaged resources (in this case the shmem values) to be
		/// freed by the GC.(us)
		/// </remarks>
		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.Free"); }

			// Only a user dispose releases the owned EntityInfo; when called from the finalizer
			// that object may already have been finalized, so it is only dropped.
			if (disposedByUser)
			{
					// free up the entityInfo
				if (_entityInfo != null) { _entityInfo.Dispose(); }
			}

				// free our local managed resources - even if just triggered by the finalizer
			_entityInfo = null;
			_phone = null;
			_coverSheet = null;
			_voiceFilename = null;

				// clean up with our base class instance
			base.Free(disposedByUser);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.Free"); }
		}
		#endregion

		#region Initialization

		/// <summary>Initialize ourselves from a stream.</summary>
		protected override void InitializeFromStream(RpcBytestream faxLibStream)
		{
			// The base fields come first in the stream, so the base class must read before this
			// class does.
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.InitializeFromStream"); }

				// initialize the base class
			base.InitializeFromStream(faxLibStream);

				// initialize the stuff in our derived class from this
				// bytestream
			InitializePrivateData(faxLibStream);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.InitializeFromStream"); }
		}

		/// <summary>Setup the FaxLibInfo's TypeInfo struct.</summary>
		private void InitTypeInfo()
		{
				// uses the type code of the FaxInfo; the header is set up before SizeInBytes
				// serializes it
			InitTypeInfo(902467360u, 1u, 0u);
			InitTypeInfo(902467360u, 1u, SizeInBytes);
		}

		/// <summary>Initialize the private data from a bytestream</summary>
		protected void InitializePrivateData(RpcBytestream faxLibStream)
		{
			// Replaces _entityInfo without disposing the old instance.
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.InitializePrivateData"); }

				// sanity check parameter
			if (faxLibStream == null) { throw new System.ArgumentNullException(); }

				// construct the entity info from the bytes
			_entityInfo = new EntityInfo(faxLibStream, Session, RPCHelper);

				// extract our private data
			faxLibStream.Read(out _phone, 64, true);
			// Field widths and order (64, 6, short, 128, uint) must stay identical to the Bytes
			// getter, because the server reads the record by position.
			faxLibStream.Read(out _coverSheet, 6, true);
			faxLibStream.Read(out _topTrimValue);
			faxLibStream.Read(out _voiceFilename, 128, true);
			faxLibStream.Read(out _voiceLengthDeciseconds);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.InitializePrivateData"); }
		}
		#endregion

		#region Remote Function Calls

		/// <summary>Delete the current fax library.</summary>
		public void Delete()
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.Delete"); }

			// The remote procedure number picks the server operation; these numbers have to match
			// the server.
			CallRemoteFunction(RPC.Defs.Consts.FN_RmiDeleteFaxLib,
				"Error deleting fax library");

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.Delete"); }
		}

		/// <summary>Put the current fax library.</summary>
		public void Put()
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.Put"); }

			CallRemoteFunction(RPC.Defs.Consts.FN_RmiPutFaxLib, 
				"Error putting fax library");

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.Put"); }
		}

		/// <summary>Request the Repartee VM creates this fax and return a handle to it.</summary>
		public FaxInfo CreateFax()
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.CreateFax"); }

				// create a fax for this object - this becomes part of the bytestream we send to the VM
			FaxInfo fax = new FaxInfo(Session, RPCHelper);

				// make the call and
				// if we get a response from the remote procedure call, check it for errors
			RpcBytestream outStream = CreateFaxObjectStream();
			// The request holds the fax object stream followed by a blank fax; on success the
			// reply carries this library updated, then the new fax.
			outStream.Write(fax.Bytes);
			RpcBytestream inStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiFaxCreate, outStream);
			if (inStream != null)
			{
					// check the return value
				short returnCode = StreamUtils.GetReturnValueFrom(inStream);
				// Any nonzero return code is turned into a null stream so that it falls into the
				// same VmException path as a missing reply.
				if (returnCode == 0)
				{
						// reintialize ourselves from the bytestream
					InitializeFromStream(inStream);

						// and create a new fax to return to the caller based on the returned updated input bytestream
					fax = new FaxInfo(inStream, Session, RPCHelper);
				}
				else
				{
					inStream = null;
				}
			}

				// handle errors
			if (inStream == null)
			{
				if (_log.IsWarnEnabled) { _log.Warn("Error creating fax : " + System.Reflection.MethodBase.GetCurrentMethod().Name); }
				throw (new VmException("Error creating fax"));
			}

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.CreateFax"); }

				// return the newly created fax
			return fax;
		}

		/// <summary>Retrieves a handle to the fax specified.</summary>
		public FaxInfo FindFax(string faxID)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.FindFax"); }

			if (faxID == null) { throw new System.ArgumentNullException(); }

			FaxInfo fax = new FaxInfo(faxID, Session, RPCHelper);
			// The library is sent along, so the reply also refreshes this object.
			GetFax(ref fax, RPC.Defs.Consts.FN_RmiFindFax, true);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.FindFax"); }

			return fax;
		}

		/// <summary>Get the "first" fax for this instance of a Fax Library Object.</summary>
		public FaxInfo GetFirstFax()
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.GetFirstFax"); }

			FaxInfo fax = new FaxInfo(Session, RPCHelper);
			// Starts a server-side enumeration; GetNextFax continues it, and CloseFirstNextFax
			// ends it.
			GetFax(ref fax, RPC.Defs.Consts.FN_RmiGetFirstFax, true);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.GetFirstFax"); }

			return fax;
		}

		/// <summary>Get the next fax - follows after a GetFirstFax.</summary>
		public FaxInfo GetNextFax()
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.GetNextFax"); }

			FaxInfo fax = new FaxInfo(Session, RPCHelper);
			// The library is not sent, so this object is not refreshed; the server is expected to
			// keep the position from GetFirstFax.
			GetFax(ref fax, RPC.Defs.Consts.FN_RmiGetNextFax, false);

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.GetNextFax"); }

			return fax;
		}

		/// <summary>
		/// Replaces the caller's reference with the fax returned by the server; any nonzero code or
		/// missing reply throws VmException.
		/// </summary>
		public void CloseFirstNextFax(ref FaxInfo faxInfo)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.CloseFirstNextFax"); }

				// validate
			if (faxInfo == null) { throw new ArgumentNullException(); }

				// send the fax to close
				// if we get a response from the remote procedure call, check it for errors
			RpcBytestream outStream = CreateSessionArgsStream();
			outStream.Write(faxInfo.Bytes);
			RpcBytestream inStream = RPCHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RmiCloseFirstNextFax, outStream);
			if (inStream != null)
			{
					// check the return value
				short returnCode = StreamUtils.GetReturnValueFrom(inStream);
				if (returnCode == 0)
				{
						// create an updated fax object for the user
					faxInfo = new FaxInfo(inStream, Session, RPCHelper);
				}
				else
				{
					inStream = null;
				}
			}

				// handle errors
			if (inStream == null)
			{
				if (_log.IsWarnEnabled) { _log.Warn("Error closing first/next fax : " + System.Reflection.MethodBase.GetCurrentMethod().Name); }
				throw (new VmException("Error closing first/next fax"));
			}

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.CloseFirstNextFax"); }
		}
		#endregion

		#region Properties

		public EntityInfo EntityInfo
		{
			get { return _entityInfo; }
		}

		public string Phone
		{
			get { return _phone; }
		}

		public string CoverSheet
		{
			get { return _coverSheet; }
		}

		public short TopTrimValue
		{
			get { return _topTrimValue; }
		}

		public string VoiceFilename
		{
			get { return _voiceFilename; }
		}

		public uint VoiceLengthDeciseconds
		{
			get { return _voiceLengthDeciseconds; }
		}

		#endregion

		#region IStreamable

		/// <summary>Retrieves the bytes for a FaxLibInfo instance.</summary>
		public override byte[] Bytes
		{
			get
			{
					// get all of the base class bytes
				RpcBytestream outStream = new RpcBytestream(base.Bytes);

					// now for our type's *private* items
				outStream.Write(_entityInfo.Bytes);
				// Must mirror InitializePrivateData; the entity info goes first because the reader
				// builds it before the strings.
				outStream.Write(_phone, 64, true);
				outStream.Write(_coverSheet, 6, true);
				outStream.Write(_topTrimValue);
				outStream.Write(_voiceFilename, 128, true);
				outStream.Write(_voiceLengthDeciseconds);

				return outStream.Bytes;
			}
		}
		#endregion

		#region Helper methods

		/// <summary>Request the Repartee VM returns a fax and update us, if necessary.</summary>
		private void GetFax(ref FaxInfo faxInfo, ushort remoteFunctionID, bool sendFaxLibInfo)
		{
			if (_log.IsDebugEnabled) { _log.Debug("Entry method : FaxLibInfo.GetFax"); }

				// we need a valid faxinfo
			if (faxInfo == null) { throw new System.ArgumentNullException(); }

			RpcBytestream outStream = CreateSessionArgsStream();
			// Because Bytes is serialized again here, SizeInBytes and this payload always agree.
			if (sendFaxLibInfo) { outStream.Write(Bytes); }
			outStream.Write(faxInfo.Bytes);

				// make the call and
				// if we get a response from the remote procedure call, check it for errors
			RpcBytestream inStream = RPCHelper.CallRemoteProcedure(remoteFunctionID, outStream);
			if (inStream != null)
			{
					// check the return value
				short returnCode = StreamUtils.GetReturnValueFrom(inStream);
				if (returnCode == 0)
				{
					// reintialize ourselves from the bytestream if we sent the FL info
					if (sendFaxLibInfo) { InitializeFromStream(inStream); }

						// and create a new fax to return to the caller based on the returned updated input bytestream
					faxInfo = new FaxInfo(inStream, Session, RPCHelper);
				}
				else
				{
					// A nonzero return code does not throw: the caller gets null back, for example
					// at the end of a first/next enumeration. Only a missing reply throws.
					faxInfo = null;
				}
			}

				// handle errors
			if (inStream == null)
			{
				if (_log.IsWarnEnabled) { _log.Warn("Error getting fax : " + System.Reflection.MethodBase.GetCurrentMethod().Name); }
				throw (new VmException("Error getting fax"));
			}

			if (_log.IsDebugEnabled) { _log.Debug("Exit method : FaxLibInfo.GetFax"); }
		}

		/// <summary>Retrieves the size in bytes of the fax lib object.</summary>
		internal uint SizeInBytes
		{
			// Serializes the whole object just to measure it.
			get { return (uint)Bytes.Length; }
		}

		#endregion
	}
}
