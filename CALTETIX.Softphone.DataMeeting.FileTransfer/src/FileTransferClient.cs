/*
 * Sends files to meeting members and receives files from them over RtcApSdkClient commands.
 * SendFile announces the transfer, then streams it on a background thread. CancelSend and that
 * thread share state through sendState and the volatile cancelSend flag. Receive dispatches on the
 * command ID and keeps one Incoming entry per sender and transfer in a locked dictionary: REQUEST
 * adds the entry, DATA appends to temporary files, and END or CANCEL removes it. Every
 * notification to the UI passes through ToControl or Control_Invoke, which marshal the call onto
 * Control's thread when one is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CALTETIX.Rtc.RtcApSdk;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
	public delegate void FileTransferClient_SendStart( FileTransferInfo transInfo, string[] userID );
	public delegate void FileTransferClient_SendCanceled( FileTransferInfo transInfo );
	public delegate void FileTransferClient_SendCompleted( FileTransferInfo transInfo );
	public delegate void FileTransferClient_SendBusy();
	public delegate void FileTransferClient_SendReady();
	public delegate bool FileTransferClient_ReceiveRequested( FileTransferInfo transInfo );
	public delegate void FileTransferClient_ReceiveStart( FileTransferInfo transInfo );
	public delegate void FileTransferClient_ReceiveCanceled( FileTransferInfo transInfo );
	public delegate void FileTransferClient_ReceiveCompleted( FileTransferInfo transInfo );
	public delegate void FileTransferClient_MemberSendStart( string senderID, long transID );
	public delegate void FileTransferClient_MemberSendEnd( string senderID, long transID );

	/// <summary>
	/// State is Disable until StartAccept. SendFile runs only in Ready, and both the sending thread
	/// and CancelSend return the state to Ready.
	/// </summary>
	public enum FTClientSendState { Disable, Ready, Sending }

	public enum FTClientRecvState { Disable, Ready }

	/// <summary>
	/// The file transfer settings the client works with (read from FileTransferControlSettings).
	/// </summary>
	public class FTClientInfo
	{
		public string TempFolderPath;
		public string SaveFolderPath;
		/// <summary>
		/// TempFileExt is appended to each temporary file name built on REQUEST.
		/// </summary>
		public string TempFileExt;
		/// <summary>
		/// A value of 0 or less puts no limit on the number of files per request.
		/// </summary>
		public int ReceiveFileMax;
		/// <summary>
		/// A value of 0 or less makes SendFiles use pieces of 32768 bytes.
		/// </summary>
		public int PacketDataSize;
		/// <summary>
		/// SendFile uses TransferID + 1 as each new transfer's ID.
		/// </summary>
		public long TransferID;
		public long SendFileMax;
	}

	/// <summary>
	/// One transfer: its ID, the sender, the files' names and sizes, and (on the receiving side)
	/// the temporary files they are written to.
	/// </summary>
	public class FileTransferInfo : IDisposable
	{
		/// <summary>
		/// FileName[i], FileSize[i] and TempName[i] describe the same file. The arrays start empty,
		/// never null.
		/// </summary>
		public long TransID;
		public string UserID;
		public string[] FileName = new string[0];
		public long[] FileSize = new long[0];
		public string[] TempName = new string[0];

		/// <summary>
		/// The three arrays are copied, so a handler can change the copy's elements without
		/// touching the client's own record.
		/// </summary>
		public FileTransferInfo Clone()
		{
			FileTransferInfo c = (FileTransferInfo)MemberwiseClone();
			c.FileName = (string[])FileName.Clone();
			c.FileSize = (long[])FileSize.Clone();
			c.TempName = (string[])TempName.Clone();
			return c;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>A file that could not be sent, and why.</summary>
	public class SendErrorInfo
	{
		public string FilePath;
		public string Reason;

		public SendErrorInfo( string filePath, string reason )
		{
			this.FilePath = filePath;
			this.Reason = reason;
		}
	}

	public class FileTransferFileSavedEventArgs : FileSavedEventArgs
	{
		public string UserID;
		public long TransID;

		public FileTransferFileSavedEventArgs()
		{
		}

		public FileTransferFileSavedEventArgs( string fullName ) : base( fullName )
		{
		}
	}

	/// <summary>
	/// The meeting's file transfer client. SendFile announces the files to the receivers
	/// (REQUEST: transfer ID and each file's name and size), then sends them in PacketDataSize
	/// pieces (DATA: transfer ID, file index, bytes) and ends with END; CANCEL stops a transfer
	/// from either side. A receiver that accepts the request writes the pieces to temporary
	/// files in TempFolderPath and tells its control when the transfer ends. The control's events
	/// are raised on the control's thread.
	/// </summary>
	public class FileTransferClient : RtcApSdkClient
	{
		public const int COMMAND_REQUEST = 1;
		public const int COMMAND_DATA = 2;
		public const int COMMAND_END = 3;
		public const int COMMAND_CANCEL = 4;
		public const int COMMAND_CANCEL_RECEIVE = 5;

		/// <summary>
		/// Receiving state for one transfer. Stream is the open temporary file for file number
		/// StreamIndex; -1 means no file has been opened yet.
		/// </summary>
		private class Incoming
		{
			public FileTransferInfo Info;
			public bool Accepted;
			public FileStream Stream;
			public int StreamIndex = -1;
		}

		private readonly FTClientInfo clientInfo;
		/// <summary>
		/// Keyed by Key(transID, sender). Every access locks the dictionary itself.
		/// </summary>
		private readonly Dictionary<string, Incoming> incoming = new Dictionary<string, Incoming>();
		private readonly List<SendErrorInfo> sendErrors = new List<SendErrorInfo>();
		private FTClientSendState sendState = FTClientSendState.Disable;
		private FTClientRecvState receiveState = FTClientRecvState.Disable;
		/// <summary>
		/// Set by CancelSend and read by the sending thread between pieces, so volatile keeps the
		/// change visible to that thread.
		/// </summary>
		private volatile bool cancelSend;
		private long sendingTransID;
		private string[] sendingUsers;

		public Control Control;
		public string MasterAddress;

		public event FileTransferClient_SendStart ToControlSendStart;
		public event FileTransferClient_SendCanceled ToControlSendCanceled;
		public event FileTransferClient_SendCompleted ToControlSendCompleted;
		public event FileTransferClient_SendBusy ToControlSendBusy;
		public event FileTransferClient_SendReady ToControlSendReady;
		public event FileTransferClient_ReceiveRequested ToControlReceiveRequested;
		public event FileTransferClient_ReceiveStart ToControlReceiveStart;
		public event FileTransferClient_ReceiveCanceled ToControlReceiveCanceled;
		public event FileTransferClient_ReceiveCompleted ToControlReceiveCompleted;
		public event FileTransferClient_MemberSendStart ToControlMemberSendStart;
		public event FileTransferClient_MemberSendEnd ToControlMemberSendEnd;

		public FileTransferClient( string myUserID, FTClientInfo clientInfo, string logPath ) : base( logPath )
		{
			this.clientInfo = clientInfo;
		}

		public FTClientInfo ClientInfo { get { return clientInfo; } }
		public FTClientSendState SendState { get { return sendState; } }
		public FTClientRecvState ReceiveState { get { return receiveState; } }
		/// <summary>
		/// Returns a copy of the list taken under the lock.
		/// </summary>
		public SendErrorInfo[] SendErrorList { get { lock( sendErrors ) { return sendErrors.ToArray(); } } }

		/// <summary>Transfers that other members are sending to this user.</summary>
		public int SendingMemberCount { get { lock( incoming ) { return incoming.Count; } } }

		/// <summary>Sending and receiving are possible from now on (after Boot).</summary>
		public void StartAccept()
		{
			sendState = FTClientSendState.Ready;
			receiveState = FTClientRecvState.Ready;
		}

		private void ToControl( Delegate d, params object[] args )
		{
			if( d == null ){
				return;
			}
			// Invoke blocks until the handler has run on the control's thread. Without a handle,
			// or when already on that thread, the handler runs on the current thread.
			if( Control != null && Control.IsHandleCreated && Control.InvokeRequired ){
				Control.Invoke( d, args );
			}
			else{
				d.DynamicInvoke( args );
			}
		}

		/// <summary>
		/// Starts sending files to users; returns the transfer's ID (0 when it cannot start).
		/// </summary>
		public long SendFile( string[] users, string[] files )
		{
			// Returns 0 while another send is in progress, before StartAccept, or when there are
			// no users or no files.
			if( sendState != FTClientSendState.Ready || users == null || users.Length == 0 || files == null || files.Length == 0 ){
				return 0;
			}
			FileTransferInfo info = new FileTransferInfo();
			info.TransID = clientInfo.TransferID + 1;
			info.UserID = this.UserID;
			info.FileName = new string[files.Length];
			info.FileSize = new long[files.Length];
			for( int i = 0; i < files.Length; i++ ){
				info.FileName[i] = Path.GetFileName( files[i] );
				// A missing file is announced with size -1. Opening it later fails in SendFiles,
				// and that failure is recorded in sendErrors.
				info.FileSize[i] = File.Exists( files[i] ) ? new FileInfo( files[i] ).Length : -1;
			}
			// If the REQUEST cannot be sent, the state stays Ready and nothing else happens.
			if( Send( users, null, COMMAND_REQUEST, WriteRequest( info ) ) != MCUSendStatus.SUCCESS ){
				return 0;
			}
			// Errors from the previous send are cleared only once this send is sure to start.
			lock( sendErrors ){
				sendErrors.Clear();
			}
			sendState = FTClientSendState.Sending;
			sendingTransID = info.TransID;
			sendingUsers = (string[])users.Clone();
			cancelSend = false;
			// The control gets copies; the thread works on the original info and the caller's
			// arrays.
			ToControl( ToControlSendStart, info.Clone(), (string[])users.Clone() );
			Thread t = new Thread( delegate() { SendFiles( info, users, files ); } );
			t.IsBackground = true;
			t.Start();
			return info.TransID;
		}

		private void SendFiles( FileTransferInfo info, string[] users, string[] files )
		{
			int packet = clientInfo.PacketDataSize > 0 ? clientInfo.PacketDataSize : 32768;
			for( int i = 0; i < files.Length && !cancelSend; i++ ){
				try {
					using( FileStream fs = File.OpenRead( files[i] ) ){
						// Each file is read in pieces of the packet size. Example: with 32768, a
						// 70000-byte file is sent as 32768, 32768 and 4464 bytes.
						byte[] buffer = new byte[packet];
						int n;
						while( !cancelSend && ( n = fs.Read( buffer, 0, buffer.Length ) ) > 0 ){
							MemoryStream ms = new MemoryStream();
							BinaryWriter w = new BinaryWriter( ms );
							// A DATA payload holds an 8-byte transfer ID, a 4-byte file index and
							// then the bytes, which is why the receiver takes the length minus 12.
							w.Write( info.TransID );
							w.Write( i );
							w.Write( buffer, 0, n );
							// The thrown exception is caught below, so a failed send ends only
							// this file and the loop goes on to the next one.
							if( Send( users, null, COMMAND_DATA, ms.ToArray() ) != MCUSendStatus.SUCCESS ){
								throw new IOException( "send failed" );
							}
						}
					}
				}
				catch( Exception ex ){
					// Open, read and send failures are recorded per file with their message; the
					// remaining files are still sent.
					lock( sendErrors ){
						sendErrors.Add( new SendErrorInfo( files[i], ex.Message ) );
					}
				}
			}
			// The state returns to Ready before END is sent. Completion is reported even when some
			// files failed, and those failures are read from SendErrorList.
			sendState = FTClientSendState.Ready;
			// After a cancel, CancelSend has already sent CANCEL, so neither END nor the completed
			// event follows.
			if( cancelSend ){
				return;
			}
			Send( users, null, COMMAND_END, BitConverter.GetBytes( info.TransID ) );
			ToControl( ToControlSendCompleted, info );
		}

		/// <summary>Stops the transfer being sent; notify tells the control of it.</summary>
		public void CancelSend( string[] users, long transID, bool notify )
		{
			// Ignored when nothing is being sent or when the ID belongs to another transfer.
			if( sendState != FTClientSendState.Sending || transID != sendingTransID ){
				return;
			}
			// The thread stops after its current piece. The state is set to Ready here without
			// waiting for the thread to finish.
			cancelSend = true;
			sendState = FTClientSendState.Ready;
			// A null users list falls back to the receivers given to SendFile.
			Send( users ?? sendingUsers, null, COMMAND_CANCEL, BitConverter.GetBytes( transID ) );
			if( notify ){
				// The control gets a new record holding only the ID and the user, with no file
				// names.
				FileTransferInfo info = new FileTransferInfo();
				info.TransID = transID;
				info.UserID = this.UserID;
				ToControl( ToControlSendCanceled, info );
			}
		}

		public FileTransferInfo[] GetRecvTransaction()
		{
			List<FileTransferInfo> list = new List<FileTransferInfo>();
			lock( incoming ){
				foreach( Incoming item in incoming.Values ){
					list.Add( item.Info.Clone() );
				}
			}
			return list.ToArray();
		}

		/// <summary>Stops receiving a transfer, throws away what came, and tells the sender.</summary>
		public void CancelReceive( long transID, string userID )
		{
			// The entry is removed first, so later DATA, END or CANCEL from that sender for this
			// transfer find nothing and are dropped.
			Incoming item = Take( transID, userID );
			if( item == null ){
				return;
			}
			CloseStream( item );
			// Temporary files are deleted even for a declined transfer, because their names were
			// assigned on REQUEST.
			ThrowReceivedFiles( item.Info );
			Send( new string[] { userID }, null, COMMAND_CANCEL_RECEIVE, BitConverter.GetBytes( transID ) );
			// The control is told only about transfers it had accepted.
			if( item.Accepted ){
				ToControl( ToControlReceiveCanceled, item.Info );
			}
		}

		/// <summary>Splits the received files into those that arrived whole and the rest.</summary>
		public void VerifyReceivedFiles( FileTransferInfo transInfo, out string[] successFiles, out string[] failureFiles )
		{
			List<string> ok = new List<string>(), ng = new List<string>();
			for( int i = 0; i < transInfo.FileName.Length; i++ ){
				string temp = Path.Combine( clientInfo.TempFolderPath, transInfo.TempName[i] );
				// A file counts as whole when its temporary file exists and has exactly the
				// announced size. Example: announced 1000 bytes with 600 on disk goes to
				// failureFiles; an announced size of -1 never matches.
				bool whole = File.Exists( temp ) && new FileInfo( temp ).Length == transInfo.FileSize[i];
				( whole ? ok : ng ).Add( transInfo.FileName[i] );
			}
			successFiles = ok.ToArray();
			failureFiles = ng.ToArray();
		}

		/// <summary>Deletes the transfer's temporary files.</summary>
		public void ThrowReceivedFiles( FileTransferInfo transInfo )
		{
			foreach( string name in transInfo.TempName ){
				try {
					// Only IOException is ignored, for example a file still in use; other
					// exceptions propagate.
					File.Delete( Path.Combine( clientInfo.TempFolderPath, name ) );
				}
				catch( IOException ){
				}
			}
		}

		/// <summary>
		/// Stops this client's own send without notifying the control, and cancels every receive
		/// (deleting temporary files and telling each sender) before the base is disposed.
		/// </summary>
		public override void Dispose()
		{
			if( sendState == FTClientSendState.Sending ){
				CancelSend( sendingUsers, sendingTransID, false );
			}
			foreach( FileTransferInfo info in GetRecvTransaction() ){
				CancelReceive( info.TransID, info.UserID );
			}
			base.Dispose();
		}

		/// <summary>
		/// Example: user "u1" with transfer 7 gives "u1/7", so the same ID coming from two senders
		/// is kept apart.
		/// </summary>
		private static string Key( long transID, string userID ) { return userID + "/" + transID; }

		private Incoming Take( long transID, string userID )
		{
			lock( incoming ){
				Incoming item;
				if( incoming.TryGetValue( Key( transID, userID ), out item ) ){
					incoming.Remove( Key( transID, userID ) );
				}
				return item;
			}
		}

		private static void CloseStream( Incoming item )
		{
			if( item.Stream != null ){
				item.Stream.Close();
				item.Stream = null;
			}
		}

		/// <summary>
		/// Layout: Int64 ID, length-prefixed UTF-8 user ID, Int32 file count, then for each file a
		/// string name and an Int64 size. ReadRequest reads the fields in the same order.
		/// </summary>
		public static byte[] WriteRequest( FileTransferInfo info )
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter( ms, Encoding.UTF8 );
			w.Write( info.TransID );
			w.Write( info.UserID ?? string.Empty );
			w.Write( info.FileName.Length );
			for( int i = 0; i < info.FileName.Length; i++ ){
				w.Write( info.FileName[i] );
				w.Write( info.FileSize[i] );
			}
			w.Flush();
			return ms.ToArray();
		}

		public static FileTransferInfo ReadRequest( byte[] data )
		{
			BinaryReader r = new BinaryReader( new MemoryStream( data ), Encoding.UTF8 );
			FileTransferInfo info = new FileTransferInfo();
			info.TransID = r.ReadInt64();
			info.UserID = r.ReadString();
			int n = r.ReadInt32();
			info.FileName = new string[n];
			info.FileSize = new long[n];
			for( int i = 0; i < n; i++ ){
				// only the name is taken, so a sender cannot place a file outside the folder
				info.FileName[i] = Path.GetFileName( r.ReadString() );
				info.FileSize[i] = r.ReadInt64();
			}
			return info;
		}

		protected override void Receive( int commandID, byte[] receiveData )
		{
			switch( commandID ){
				case COMMAND_REQUEST: {
					FileTransferInfo info = ReadRequest( receiveData );
					// The user ID written by the sender is replaced with ReceivedFrom, which is
					// also the key that DATA, END and CANCEL are looked up by.
					info.UserID = ReceivedFrom;
					info.TempName = new string[info.FileName.Length];
					for( int i = 0; i < info.TempName.Length; i++ ){
						// Example: user "u1", transfer 7, file 2 and extension ".tmp" give
						// "u1_7_2.tmp".
						info.TempName[i] = string.Format( "{0}_{1}_{2}{3}", info.UserID, info.TransID, i, clientInfo.TempFileExt );
					}
					Incoming item = new Incoming();
					item.Info = info;
					// Raised for every request, whether or not it is accepted.
					ToControl( ToControlMemberSendStart, info.UserID, info.TransID );
					// Accepted only when receiving is Ready and the file count is within
					// ReceiveFileMax. The control's handler can still refuse by returning false;
					// with several handlers, the last one's result is used.
					bool accept = receiveState == FTClientRecvState.Ready
						&& ( clientInfo.ReceiveFileMax <= 0 || info.FileName.Length <= clientInfo.ReceiveFileMax );
					if( accept && ToControlReceiveRequested != null ){
						accept = (bool)Control_Invoke( ToControlReceiveRequested, info.Clone() );
					}
					item.Accepted = accept;
					// Declined requests are stored too, so END or CANCEL still removes them and
					// raises MemberSendEnd. A repeated request with the same key replaces the
					// earlier entry.
					lock( incoming ){
						incoming[Key( info.TransID, info.UserID )] = item;
					}
					if( accept ){
						// DATA appends to the temporary files, so leftovers with the same names
						// are deleted first.
						ThrowReceivedFiles( info );
						ToControl( ToControlReceiveStart, info.Clone() );
					}
					break;
				}
				case COMMAND_DATA: {
					BinaryReader r = new BinaryReader( new MemoryStream( receiveData ) );
					long transID = r.ReadInt64();
					int index = r.ReadInt32();
					byte[] bytes = r.ReadBytes( receiveData.Length - 12 );
					// Looked up by ID and the member currently being heard.
					Incoming item = Find( transID );
					// Pieces are dropped for unknown or declined transfers and for out-of-range
					// file indexes.
					if( item == null || !item.Accepted || index < 0 || index >= item.Info.TempName.Length ){
						break;
					}
					// The stream stays open while pieces belong to the same file. When the index
					// changes, the previous file is closed and the next one is opened for
					// appending.
					if( item.StreamIndex != index ){
						CloseStream( item );
						item.Stream = new FileStream( Path.Combine( clientInfo.TempFolderPath, item.Info.TempName[index] ), FileMode.Append );
						item.StreamIndex = index;
					}
					item.Stream.Write( bytes, 0, bytes.Length );
					break;
				}
				case COMMAND_END: {
					// The payload is the 8-byte ID written by BitConverter on the sending side.
					Incoming item = Find( BitConverter.ToInt64( receiveData, 0 ) );
					if( item == null ){
						break;
					}
					// The entry is removed before notifying, so SendingMemberCount already
					// excludes it inside the handlers.
					Take( item.Info.TransID, item.Info.UserID );
					CloseStream( item );
					ToControl( ToControlMemberSendEnd, item.Info.UserID, item.Info.TransID );
					if( item.Accepted ){
						// The record keeps its TempName entries, so the control can pass it to
						// VerifyReceivedFiles.
						ToControl( ToControlReceiveCompleted, item.Info );
					}
					break;
				}
				case COMMAND_CANCEL: {
					Incoming item = Find( BitConverter.ToInt64( receiveData, 0 ) );
					if( item == null ){
						break;
					}
					Take( item.Info.TransID, item.Info.UserID );
					CloseStream( item );
					// A sender's cancel deletes the partly written temporary files.
					ThrowReceivedFiles( item.Info );
					ToControl( ToControlMemberSendEnd, item.Info.UserID, item.Info.TransID );
					if( item.Accepted ){
						ToControl( ToControlReceiveCanceled, item.Info );
					}
					break;
				}
			}
		}

		/// <summary>
		/// Works like ToControl but returns the handler's result, and it requires d to be non-null.
		/// </summary>
		private object Control_Invoke( Delegate d, params object[] args )
		{
			if( Control != null && Control.IsHandleCreated && Control.InvokeRequired ){
				return Control.Invoke( d, args );
			}
			return d.DynamicInvoke( args );
		}

		/// <summary>The incoming transfer with this ID from the member being heard.</summary>
		private Incoming Find( long transID )
		{
			lock( incoming ){
				Incoming item;
				return incoming.TryGetValue( Key( transID, ReceivedFrom ), out item ) ? item : null;
			}
		}
	}
}
