/*
 * Drives one remote channel over RPC: each command builds an argument stream that begins with the
 * channel handle, adds its own parameters, and calls a numbered remote procedure through
 * RpcHelper. A null reply or a non-zero status makes the command throw VmException, after a
 * warning is logged. Completion notices come back asynchronously through the shared Rpc instance's
 * OnServerMessage event. HandleServerMessage keeps only the notices tagged with this channel's
 * notification ID and raises the matching public event. The constructor takes the ID and
 * subscribes; Free unsubscribes and releases the ID, so the shared Rpc holds this channel through
 * its handler until Free runs.
 */
using System;
using NLog;

using BELNETIA.Network.Repartee.FileClient;
using BELNETIA.Network.Repartee.RPC;


namespace BELNETIA.Network.Repartee.VMInterface
{
	/// <summary>
	/// Owns a notification ID and an RpcHelper; the connection and the Rpc singleton are only
	/// referenced and are dropped on Free.
	/// </summary>
	public class Channel : BELNETIA.Network.Common.Disposable
	{
		#region Constructor and Destructor
		
		/// <summary>
		/// The channel handle is written first into every argument stream, and the notification ID
		/// is sent with play, record and stop calls so that server notices can be routed back here.
		/// </summary>
		internal Channel(ushort reparteeChannelHandle, RpcConnection connection)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.Channel");
			}
			
			// The null check comes before any field is set or any subscription is made, so a
			// rejected connection leaves nothing registered.
			if (connection == null)
			{
				throw new ArgumentNullException();
			}

			_reparteeChannelHandle = reparteeChannelHandle;
			// Each channel takes its own ID so that HandleServerMessage can tell its notices apart
			// from those of other channels sharing the same Rpc event.
			_notificationID = NotificationIDManager.GetID();

			_rpcConnection = connection;
			_rpc = Rpc.Instance;
			_rpcHelper = new RpcHelper(_rpcConnection);
			
			// Subscribing last means the handler is attached only after every field it reads has
			// been set.
			_rpc.OnServerMessage += new Rpc.ServerMessageDelegate(HandleServerMessage);
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.Channel");
			}
		}
		
		/// <summary>
		/// Runs for both user disposal and finalization; only the RpcHelper disposal depends on
		/// disposedByUser.
		/// </summary>
		protected override void Free(bool disposedByUser)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.Free");
			}
			
			if (_rpc != null)
			{
				// A fresh delegate still unsubscribes the handler attached in the constructor,
				// because delegates compare equal by target and method.
				_rpc.OnServerMessage -= new Rpc.ServerMessageDelegate(HandleServerMessage);
			}
			
			// The ID is released on both disposal paths so it can be reused by
			// NotificationIDManager.
			NotificationIDManager.ReleaseID(_notificationID);
			
			if (disposedByUser)
			{
				if (_rpcHelper != null)
				{
					_rpcHelper.Dispose();
				}
			}
			
			// The references are cleared after the optional dispose, so Free never disposes a
			// helper that has already been nulled.
			_rpcHelper = null;
			_rpcConnection = null;
			_rpc = null;

			base.Free(disposedByUser);

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.Free");
			}
		}
		
		#endregion
		
		#region Methods
		
		public void Stop()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.Stop");
			}

			// Arguments are the channel handle, the notification ID and the connection bytes.
			// Success means only that the remote side accepted the stop; completion arrives later
			// as OnStopComplete.
			RpcBytestream argsStream = CreateArgsStream();

			argsStream.Write(_notificationID);
			argsStream.Write(_rpcConnection.Bytes);

			RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanStop, argsStream);

			if (replyStream != null)
			{
				short status = StreamUtils.GetReturnValueFrom(replyStream);
				
				// A non-zero status is folded into the null-reply path, so both failures reach the
				// same warning and exception.
				if (status != 0)
				{
					replyStream	= null;
				}
			}
			
			if (replyStream == null)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error stopping channel : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				
				throw new VmException("Error stopping channel");
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.Stop");
			}
		}
		
		public void LiveRecord(RemoteFile file)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.LiveRecord");
			}
			
			if (file == null)
			{
				throw new ArgumentNullException();
			}
			
			// The file must already be open because its handle is sent as the first argument after
			// the channel handle.
			if (!file.IsOpen)
			{
				throw new VmException("File must be already open when starting LiveRecord");
			}
			
			RpcBytestream argsStream = CreateArgsStream();
			
			argsStream.Write(file.ReparteeFileHandle);
			argsStream.Write(_notificationID);
			// A constant zero uint is sent between the notification ID and the connection bytes.
			argsStream.Write((uint)0);
			argsStream.Write(_rpcConnection.Bytes);

			RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanLiveRecord, argsStream);
			
			if (replyStream != null)
			{
				short status = StreamUtils.GetReturnValueFrom(replyStream);
				
				if (status != 0)
				{
					replyStream	= null;
				}
			}
			
			if (replyStream == null)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error starting LiveRecord : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				
				throw new VmException("Error starting LiveRecord");
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.LiveRecord");
			}
		}
		
		public void LiveRecordBuffer(byte[] buffer, short bufferID)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.LiveRecordBuffer");
			}
			
			if (buffer == null)
			{
				throw new ArgumentNullException();
			}
			
			// The whole buffer length is cast to short, so lengths above 32767 wrap; for example,
			// 40000 becomes -25536.
			LiveRecordBuffer(buffer, (short)buffer.Length, bufferID);
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.LiveRecordBuffer");
			}
		}
		
		public void LiveRecordBuffer(byte[] buffer, short numBytesToRecord, short bufferID)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.LiveRecordBuffer");
			}
			
			if (buffer == null)
			{
				throw new ArgumentNullException();
			}

			// The call is passed to RecordBuffer, so the remote procedure used is
			// FN_RChanRecordBuffer. The buffer contents themselves are not sent, only the count
			// and the ID.
			RecordBuffer(buffer, numBytesToRecord, bufferID);
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.LiveRecordBuffer");
			}
		}
		
		/// <summary>
		/// Starts playing a whole open file with FN_RChanPlay. Unlike the overload with a byte
		/// count, it sends no count and no last-buffer flag.
		/// </summary>
		public void PlayFile(RemoteFile file)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.PlayFile");
			}
			
			if (file == null)
			{
				throw new ArgumentNullException();
			}
			
			if (!file.IsOpen)
			{
				throw new VmException("File must be already open when starting a play");
			}
			
			RpcBytestream argsStream = CreateArgsStream();
			
			argsStream.Write(file.ReparteeFileHandle);
			argsStream.Write(_notificationID);
			argsStream.Write(_rpcConnection.Bytes);

			RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanPlay, argsStream);

			if (replyStream != null)
			{
				short status = StreamUtils.GetReturnValueFrom(replyStream);
				
				if (status != 0)
				{
					replyStream	= null;
				}
			}
			
			if (replyStream == null)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error starting file play : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				
				throw new VmException("Error starting file play");
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.PlayFile");
			}
		}
		
		public void PlayFile(RemoteFile file, short numBytesToPlay, bool isLastBuffer)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.PlayFile");
			}
			
			if (file == null)
			{
				throw new ArgumentNullException();
			}

			// Passes a null buffer, so PlayBufferOrFile sends this file's handle and no payload
			// bytes, through FN_RChanPlayBuffer rather than FN_RChanPlay.
			PlayBufferOrFile(file, null, numBytesToPlay, isLastBuffer);
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.PlayFile");
			}
		}
		
		public void PlayBuffer(byte[] buffer, bool isLastBuffer)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.PlayBuffer");
			}
			
			if (buffer == null)
			{
				throw new ArgumentNullException();
			}
			
			// As with RecordBuffer, the length is cast to short, so buffers longer than 32767
			// bytes wrap to a negative count.
			PlayBufferOrFile(null, buffer, (short)buffer.Length, isLastBuffer);
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.PlayBuffer");
			}
		}
		
		public void PlayBuffer(byte[] buffer, short numBytesToPlay, bool isLastBuffer)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.PlayBuffer");
			}
			
			if (buffer == null)
			{
				throw new ArgumentNullException();
			}
			
			// The requested count is clamped to the buffer length. For a 100-byte buffer and a
			// request of 160, 100 bytes are written and announced.
			PlayBufferOrFile(null, buffer, Math.Min(numBytesToPlay, (short)buffer.Length), isLastBuffer);
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.PlayBuffer");
			}
		}
		
		/// <summary>
		/// Same argument layout as PlayFile (file handle, notification ID, connection bytes), sent
		/// to FN_RChanRecord.
		/// </summary>
		public void RecordFile(RemoteFile file)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.RecordFile");
			}
			
			if (file == null)
			{
				throw new ArgumentNullException();
			}
			
			if (!file.IsOpen)
			{
				throw new VmException("File must be already open when starting to record");
			}
			
			RpcBytestream argsStream = CreateArgsStream();
			
			argsStream.Write(file.ReparteeFileHandle);
			argsStream.Write(_notificationID);
			argsStream.Write(_rpcConnection.Bytes);

			RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanRecord, argsStream);
			
			if (replyStream != null)
			{
				short status = StreamUtils.GetReturnValueFrom(replyStream);
				
				if (status != 0)
				{
					replyStream	= null;
				}
			}
			
			if (replyStream == null)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error starting file record : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				
				throw new VmException("Error starting file record");
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.RecordFile");
			}
		}
		
		public void RecordBuffer(byte[] buffer, short bufferID)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.RecordBuffer");
			}
			 
			if (buffer == null)
			{
				throw new ArgumentNullException();
			}
			
			RecordBuffer(buffer, (short)buffer.Length, bufferID);
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.RecordBuffer");
			}
		}
		
		/// <summary>
		/// Asks the server to record into the buffer identified by bufferID. Only the count and the
		/// ID travel, not the array, and the null check only guards the argument. Recorded bytes
		/// are fetched later with GetRecordBuffer after OnRecordBufferComplete reports them.
		/// </summary>
		public void RecordBuffer(byte[] buffer, short numBytesToRecord, short bufferID)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.RecordBuffer");
			}
			
			if (buffer == null)
			{
				throw new ArgumentNullException();
			}
			
			RpcBytestream argsStream = CreateArgsStream();
			
			argsStream.Write(_notificationID);
			argsStream.Write(_rpcConnection.Bytes);
			argsStream.Write(numBytesToRecord);
			argsStream.Write(bufferID);

			RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanRecordBuffer, argsStream);
			
			if (replyStream != null)
			{
				short status = StreamUtils.GetReturnValueFrom(replyStream);
				
				if (status != 0)
				{
					replyStream	= null;
				}
			}
			
			if (replyStream == null)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error starting buffer record : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				
				throw new VmException("Error starting buffer record");
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.RecordBuffer");
			}
		}
		
		/// <summary>
		/// Fetches recorded bytes into outputBuffer and returns how many were copied. The request
		/// size is the array length, and the reply is read as a count followed by that many bytes.
		/// </summary>
		public ushort GetRecordBuffer(RemoteFile file, ushort recordBufferID, ref byte[] outputBuffer)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.GetRecordBuffer");
			}
			
			ushort numBytesRead = 0;
			// A null file sends handle 0 instead of a file handle.
			int reparteeFileHandle = (file != null) ? file.ReparteeFileHandle : 0;
			// outputBuffer must be non-null here, since its length is read before any call. Like
			// the other lengths, it is cast to short.
			short maxNumBytesToRead = (short)outputBuffer.Length;
			
			RpcBytestream argsStream = CreateArgsStream();
			
			argsStream.Write(reparteeFileHandle);
			argsStream.Write(maxNumBytesToRead);
			argsStream.Write(recordBufferID);
			
			RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanGetRecordBuffer, argsStream);

			if (replyStream != null)
			{
				// The reply is read from its start: the first value is taken as the byte count and
				// no status is checked, unlike the other calls.
				replyStream.ResetPosition();
				
				replyStream.Read(out numBytesRead);
				// The count returned by Read replaces the count announced in the reply, so the
				// result reflects the bytes actually copied into outputBuffer.
				numBytesRead = (ushort)replyStream.Read(ref outputBuffer, numBytesRead);
			}
			
			if (replyStream == null)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error getting record buffer : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				
				throw new VmException("Error getting record buffer");
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.GetRecordBuffer");
			}
			
			return numBytesRead;
		}
		
		#endregion

		#region Properties
		
		/// <summary>
		/// Each get and set is a blocking remote call. Reading Speed twice makes two calls and may
		/// return different values.
		/// </summary>
		public short Speed
		{
			get
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : Channel.Speed:get");
				}
				
				short channelSpeed = 0;
				RpcBytestream argsStream = CreateArgsStream();
				
				// The getter sends only the channel handle and the connection bytes, with no
				// notification ID, since no asynchronous notice is expected.
				argsStream.Write(_rpcConnection.Bytes);
				RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanGetSpeed, argsStream);
				
				if (replyStream != null)
				{
					short status = StreamUtils.GetReturnValueFrom(replyStream);
					
					// The speed is read only after a zero status. On failure the property throws
					// and does not return the default of 0.
					if (status == 0)
					{
						replyStream.Read(out channelSpeed);
					}
					else
					{
						replyStream	= null;
					}
				}
				
				if (replyStream == null)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error getting channel speed : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
					
					throw new VmException("Error getting channel speed");
				}
				
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : Channel.Speed:get");
				}
				
				return channelSpeed;
			}
			
			set
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : Channel.Speed:set");
				}
				
				RpcBytestream argsStream = CreateArgsStream();
				
				// The new value is written before the connection bytes, which is the reverse of
				// the getter's single argument.
				argsStream.Write(value);
				argsStream.Write(_rpcConnection.Bytes);
				
				RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanSetSpeed, argsStream);
				
				if (replyStream != null)
				{
					short status = StreamUtils.GetReturnValueFrom(replyStream);
					
					if (status != 0)
					{
						replyStream	= null;
					}
				}
				
				if (replyStream == null)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error setting channel speed : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
					
					throw new VmException("Error setting channel speed");
				}
				
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : Channel.Speed:set");
				}
			}
		}
		
		/// <summary>
		/// Follows the same pattern as Speed, using FN_RChanGetVolume and FN_RChanSetVolume.
		/// </summary>
		public short Volume
		{
			get
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : Channel.Volume:get");
				}
				
				short channelVolume = 0;
				RpcBytestream argsStream = CreateArgsStream();
				
				argsStream.Write(_rpcConnection.Bytes);

				RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanGetVolume, argsStream);
				
				if (replyStream != null)
				{
					short status = StreamUtils.GetReturnValueFrom(replyStream);
					
					// The volume is read from the reply only on a zero status; any other status
					// ends in VmException.
					if (status == 0)
					{
						replyStream.Read(out channelVolume);
					}
					else
					{
						replyStream	= null;
					}
				}
				
				if (replyStream == null)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error getting channel volume : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
					
					throw new VmException("Error getting channel volume");
				}
				
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : Channel.Volume:get");
				}
				
				return channelVolume;
			}
			
			set
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : Channel.Volume:set");
				}
				
				RpcBytestream argsStream = CreateArgsStream();
				
				// As with Speed, the value comes before the connection bytes in the argument
				// stream.
				argsStream.Write(value);
				argsStream.Write(_rpcConnection.Bytes);
				
				RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanSetVolume, argsStream);
				
				if (replyStream != null)
				{
					short status = StreamUtils.GetReturnValueFrom(replyStream);
					
					if (status != 0)
					{
						replyStream	= null;
					}
				}
				
				if (replyStream == null)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error setting channel volume : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
					
					throw new VmException("Error setting channel volume");
				}
				
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : Channel.Volume:set");
				}
			}
		}

		/// <summary>
		/// Read-only. Each read calls the server, and the capabilities come back as a uint.
		/// </summary>
		public uint DeviceCapabilities
		{
			get
			{
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Entry method : Channel.DeviceCapabilities:get");
				}
				
				uint capabilities = 0;
				// Only the channel handle is sent; unlike the other calls, no connection bytes
				// follow it.
				RpcBytestream argsStream = CreateArgsStream();
				
				RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanGetDevCaps, argsStream);
				
				if (replyStream != null)
				{
					short status = StreamUtils.GetReturnValueFrom(replyStream);
					
					if (status == 0)
					{
						replyStream.Read(out capabilities);
					}
					else
					{
						replyStream	= null;
					}
				}
				
				if (replyStream == null)
				{
					if (_log.IsWarnEnabled)
					{
						_log.Warn("Error getting device capabilities : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
					}
					
					throw new VmException("Error getting device capabilities");
				}
				
				if (_log.IsDebugEnabled)
				{
					_log.Debug("Exit method : Channel.DeviceCapabilities:get");
				}
				
				return capabilities;
			}
		}

		#endregion
		
		#region Events
		
		/// <summary>
		/// Each public event forwards add and remove to a private event field. The matching Fire
		/// method invokes that field when HandleServerMessage receives the corresponding notice.
		/// </summary>
		public event PlayCompleteDelegate OnPlayComplete
		{
			add
			{
				_onPlayComplete += value;
			}
			
			remove
			{
				_onPlayComplete -= value;
			}
		}
		
		public event RecordCompleteDelegate OnRecordComplete
		{
			add
			{
				_onRecordComplete += value;
			}
			
			remove
			{
				_onRecordComplete -= value;
			}
		}
		
		public event StopCompleteDelegate OnStopComplete
		{
			add
			{
				_onStopComplete += value;
			}
			
			remove
			{
				_onStopComplete -= value;
			}
		}
		
		/// <summary>
		/// The handler receives the buffer ID carried in the notice's wParam.
		/// </summary>
		public event PlayBufferCompleteDelegate OnPlayBufferComplete
		{
			add
			{
				_onPlayBufferComplete += value;
			}
			
			remove
			{
				_onPlayBufferComplete -= value;
			}
		}
		
		/// <summary>
		/// The handler receives the buffer ID from wParam and the number of recorded bytes from
		/// lParam.
		/// </summary>
		public event RecordBufferCompleteDelegate OnRecordBufferComplete
		{
			add
			{
				_onRecordBufferComplete += value;
			}
			
			remove
			{
				_onRecordBufferComplete -= value;
			}
		}
		
		public event PlayBufferStartedDelegate OnPlayBufferStarted
		{
			add
			{
				_onPlayBufferStarted += value;
			}
			
			remove
			{
				_onPlayBufferStarted -= value;
			}
		}
		
		public event RecordBufferStartedDelegate OnRecordBufferStarted
		{
			add
			{
				_onRecordBufferStarted += value;
			}
			
			remove
			{
				_onRecordBufferStarted -= value;
			}
		}
		
		#endregion
		
		#region Private stuff
		
		/// <summary>
		/// Every argument stream starts with the channel handle, so callers append their own
		/// arguments after it. A new stream is built for each call.
		/// </summary>
		private RpcBytestream CreateArgsStream()
		{
			RpcBytestream argsStream = new RpcBytestream();
			
			argsStream.Write(_reparteeChannelHandle);
			
			return argsStream;
		}
		
		private void PlayBufferOrFile(RemoteFile file, byte[] buffer, short numBytesToPlay, bool isLastBuffer)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.PlayBufferOrFile");
			}
			
			// The XOR is true only when exactly one argument is null. Both null or both set throws
			// VmException before any remote call.
			if (!((file == null) ^ (buffer == null)))
			{
				throw new VmException("One, and only one, of file or buffer must be null");
			}
			
			if ((file != null) && (!file.IsOpen))
			{
				throw new VmException("File must be already open when starting a play");
			}
			
			// When only a buffer is given, -1 is sent in place of a file handle. A file handle is
			// narrowed to short here, while GetRecordBuffer sends it as an int.
			short reparteeFileHandle = (short)((file != null) ? file.ReparteeFileHandle : -1);
			// The last-buffer flag is sent as a short: 1 for true and 0 for false.
			short lastBuffer = (short)(isLastBuffer ? 1 : 0);
			
			RpcBytestream argsStream = CreateArgsStream();
			
			argsStream.Write(reparteeFileHandle);
			argsStream.Write(_notificationID);
			argsStream.Write(_rpcConnection.Bytes);
			argsStream.Write(numBytesToPlay);
			argsStream.Write(lastBuffer);
			
			// Payload bytes follow the fixed arguments only for buffer play. A file play sends the
			// count and the flag with no data.
			if (buffer != null)
			{
				argsStream.Write(buffer, numBytesToPlay);
			}
			
			RpcBytestream replyStream = _rpcHelper.CallRemoteProcedure(RPC.Defs.Consts.FN_RChanPlayBuffer, argsStream);
			
			if (replyStream != null)
			{
				short status = StreamUtils.GetReturnValueFrom(replyStream);
				
				if (status != 0)
				{
					replyStream	= null;
				}
			}
			
			if (replyStream == null)
			{
				if (_log.IsWarnEnabled)
				{
					_log.Warn("Error starting buffer play : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				
				throw new VmException("Error starting buffer play");
			}

			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.PlayBufferOrFile");
			}
		}

		/// <summary>
		/// Called for every server message on the shared Rpc, including those meant for other
		/// channels; messages whose ID does not match this channel's are ignored.
		/// </summary>
		private void HandleServerMessage(ushort notificationID, ushort messageEvent, ushort wParam, int lParam)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.HandleServerMessage");
			}
			
			if (notificationID == _notificationID)
			{
				switch (messageEvent)
				{
					// For the three whole-operation notices, a wParam of 0 is reported as success
					// and any other value as failure.
					case Defs.Consts.RCHAN_PLAYCOMPLETE:
						FireOnPlayComplete(wParam == 0);
						break;
					
					case Defs.Consts.RCHAN_RECCOMPLETE:
						FireOnRecordComplete(wParam == 0);
						break;
					
					case Defs.Consts.RCHAN_STOPCOMPLETE:
						FireOnStopComplete(wParam == 0);
						break;
					
					// Here wParam carries a buffer ID and is cast to short, so values above 32767
					// arrive negative.
					case Defs.Consts.RCHAN_PLAYBUFFERCOMPLETE:
						FireOnPlayBufferComplete((short)wParam);
						break;
					
					case Defs.Consts.RCHAN_RECORDBUFFERCOMPLETE:
						// lParam carries the recorded byte count and is reinterpreted as uint, so
						// a negative int becomes a large count.
						FireOnRecordBufferComplete((short)wParam, (uint)lParam);
						break;
					
					case Defs.Consts.RCHAN_PLAYBUFFERSTARTED:
						FireOnPlayBufferStarted();
						break;
					
					case Defs.Consts.RCHAN_RECORDBUFFERSTARTED:
						FireOnRecordBufferStarted();
						break;
					
					// An unrecognised event for this channel throws VmException from inside the
					// handler, which propagates to whatever raised OnServerMessage.
					default:
						if (_log.IsWarnEnabled)
						{
							_log.Warn("Received message from server with unknown event : " + Convert.ToString(messageEvent) + " : " + System.Reflection.MethodBase.GetCurrentMethod().Name);
						}
						
						throw new VmException("VM interface received unknown message from server");
				}
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.HandleServerMessage");
			}
		}
		
		private void FireOnPlayComplete(bool success)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.FireOnPlayComplete");
			}

			// The null check skips the call when no handler is attached. The same pattern is used
			// in every Fire method.
			if (_onPlayComplete != null)
			{
				_onPlayComplete(success);
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.FireOnPlayComplete");
			}
		}
		
		private void FireOnRecordComplete(bool success)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.FireOnRecordComplete");
			}
			
			if (_onRecordComplete != null)
			{
				_onRecordComplete(success);
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.FireOnRecordComplete");
			}
		}
		
		private void FireOnStopComplete(bool success)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.FireOnStopComplete");
			}
			
			if (_onStopComplete != null)
			{
				_onStopComplete(success);
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.FireOnStopComplete");
			}
		}
		
		private void FireOnPlayBufferComplete(short bufferID)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.FireOnPlayBufferComplete");
			}
			
			if (_onPlayBufferComplete != null)
			{
				_onPlayBufferComplete(bufferID);
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.FireOnPlayBufferComplete");
			}
		}
		
		/// <summary>
		/// Passes on the buffer ID and byte count decoded by HandleServerMessage. Handlers would
		/// typically call GetRecordBuffer next to fetch the bytes.
		/// </summary>
		private void FireOnRecordBufferComplete(short bufferID, uint numBytesRecorded)
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.FireOnRecordBufferComplete");
			}
			
			if (_onRecordBufferComplete != null)
			{
				_onRecordBufferComplete(bufferID, numBytesRecorded);
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.FireOnRecordBufferComplete");
			}
		}
		
		private void FireOnPlayBufferStarted()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.FireOnPlayBufferStarted");
			}
			
			if (_onPlayBufferStarted != null)
			{
				_onPlayBufferStarted();
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.FireOnPlayBufferStarted");
			}
		}
		
		private void FireOnRecordBufferStarted()
		{
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Entry method : Channel.FireOnRecordBufferStarted");
			}
			
			if (_onRecordBufferStarted != null)
			{
				_onRecordBufferStarted();
			}
			
			if (_log.IsDebugEnabled)
			{
				_log.Debug("Exit method : Channel.FireOnRecordBufferStarted");
			}
		}
		
		#endregion
		
		#region Members
		public delegate void PlayBufferCompleteDelegate(short bufferID);

		public delegate void PlayBufferStartedDelegate();

		public delegate void PlayCompleteDelegate(bool success);

		public delegate void RecordBufferCompleteDelegate(short bufferID, uint numBytesRecorded);

		public delegate void RecordBufferStartedDelegate();

		public delegate void RecordCompleteDelegate(bool success);

		public delegate void StopCompleteDelegate(bool success);

		/// <summary>
		/// A single static logger shared by all channels. Every method checks whether a level is
		/// enabled before building its message.
		/// </summary>
		private static Logger _log = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Backing fields for the public events. They are read only by the Fire methods and default
		/// to null, meaning no subscribers.
		/// </summary>
		private event PlayCompleteDelegate _onPlayComplete = null;

		private event RecordCompleteDelegate _onRecordComplete = null;

		private event StopCompleteDelegate _onStopComplete = null;

		private event PlayBufferCompleteDelegate _onPlayBufferComplete = null;

		private event RecordBufferCompleteDelegate _onRecordBufferComplete = null;

		private event PlayBufferStartedDelegate _onPlayBufferStarted = null;

		private event RecordBufferStartedDelegate _onRecordBufferStarted = null;
		
		/// <summary>
		/// Set once in the constructor and written first into every argument stream by
		/// CreateArgsStream.
		/// </summary>
		private ushort _reparteeChannelHandle = new ushort();
		private RpcConnection _rpcConnection;
		private Rpc _rpc;
		/// <summary>
		/// Created per channel from the connection, used for every remote call, and disposed only
		/// when Free runs with disposedByUser true.
		/// </summary>
		private RpcHelper _rpcHelper;
		/// <summary>
		/// Taken from NotificationIDManager in the constructor and released in Free; it is compared
		/// against each incoming server message to select this channel's notices.
		/// </summary>
		private ushort _notificationID;
		
		#endregion
	}
}
