/*
 * Event argument types for the data meeting form. The base type carries a result code, an error
 * code and a meeting id. Subclasses add details for exit, file transfer, saved files and closing
 * the settings dialog. Each subclass constructor passes the three shared values up to the base.
 * Most types also have a parameterless constructor that chains to a fuller one with zeros, empty
 * strings or nulls. All data sits in public fields, so a handler can read or overwrite any value.
 */
using System;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting {
	public class DataMeetingFormEventArgs : EventArgs {
		public int Result;
		public int ErrorCode;
		public string MeetingId;

		public DataMeetingFormEventArgs(int result, int errorCode, string meetingId) {
			this.Result = result;
			this.ErrorCode = errorCode;
			this.MeetingId = meetingId;
		}
		/// <summary>
		/// The default meeting id is an empty string, not null, so handlers can compare or
		/// concatenate it without a null check.
		/// </summary>
		public DataMeetingFormEventArgs() : this(0, 0, string.Empty){}
	}

	public class DataMeetingExitBegunEventArgs : DataMeetingFormEventArgs {
		public bool HasSaveData;
		public DataMeetingExitBegunEventArgs(int result, int errorCode, string meetingId, bool hasSaveData)
			: base(result, errorCode, meetingId) {
				this.HasSaveData = hasSaveData;
		}
		public DataMeetingExitBegunEventArgs() : this(0, 0, string.Empty, false) {}
	}

	public class FileTransferMemberSendEventArgs : DataMeetingFormEventArgs {
		public string SenderAddr;
		public long TransId;

		public FileTransferMemberSendEventArgs(int result, int errorCode, string meetingId,
		                                       string senderAddr, long transId)
			: base(result, errorCode, meetingId) {
			this.SenderAddr = senderAddr;
			this.TransId = transId;
		}
		public FileTransferMemberSendEventArgs() : this(0, 0, string.Empty, string.Empty, 0) {}
	}

	public class FileTransferSendEventArgs : DataMeetingFormEventArgs {
		public int TransId;
		public string[] Address;
		public string[] FilePath;

		public FileTransferSendEventArgs
			(int result, int errorCode, string meetingId, int transId, string[] address, string[] filePath)
			: base(result, errorCode, meetingId) {
			this.TransId = transId;
			this.Address = address;
			this.FilePath = filePath;
		}
		/// <summary>
		/// This overload leaves FilePath null, so a handler must check it before indexing.
		/// </summary>
		public FileTransferSendEventArgs(int result, int errorCode, string meetingId, int transId, string[] address)
			: this(result, errorCode, meetingId, transId, address, null) { }
		public FileTransferSendEventArgs() : this(0, 0, string.Empty, 0, null, null) { }
	}

	public class FileTransferReceiveEventArgs : DataMeetingFormEventArgs {
		public string SenderAddr;
		public int TransId;
		public string[] FilePath;
		public int CancelType;

		public FileTransferReceiveEventArgs
			(int result, int errorCode,
			string meetingId, string senderAddr, int transId, string[] filePath)
			: base(result, errorCode, meetingId) {
			this.SenderAddr = senderAddr;
			this.TransId = transId;
			this.FilePath = filePath;
		}
		public FileTransferReceiveEventArgs(int result, int errorCode, string meetingId, string senderAddr, int transId)
			: this(result, errorCode, meetingId, senderAddr, transId, null) { }

		/// <summary>
		/// This overload chains with a null FilePath and then sets CancelType. The other overloads
		/// leave CancelType at 0.
		/// </summary>
		public FileTransferReceiveEventArgs
			(int result, int errorCode,
			string meetingId, string senderAddr, int transId, int cancelType)
			: this(result, errorCode, meetingId, senderAddr, transId, null) {
			this.CancelType = cancelType;
		}
		/// <summary>
		/// The final literal 0 is an int, so it selects the cancelType overload rather than the
		/// string[] one. The result has CancelType 0 and FilePath null.
		/// </summary>
		public FileTransferReceiveEventArgs() : this(0, 0, string.Empty, string.Empty, 0, 0) { }
	}

	public class DataMeetingFormFileSavedEventArgs : FileSavedEventArgs {
		public string MeetingId;
		public int TransId;
		public string UserId = string.Empty;

		/// <summary>
		/// fsea is read in the base call, so it must not be null. Its three file fields are then
		/// copied over whatever the base constructor set. TransId stays 0 and UserId stays empty
		/// unless the four-argument overload is used.
		/// </summary>
		public DataMeetingFormFileSavedEventArgs(FileSavedEventArgs fsea, string meetingId)
			: base(fsea.FullName) {			
			this.FullName = fsea.FullName;
			this.Directory = fsea.Directory;
			this.FileName = fsea.FileName;
			this.MeetingId = meetingId;
		}

		public DataMeetingFormFileSavedEventArgs
			(FileSavedEventArgs fsea, string meetingId, string userId, int transId)
			: this(fsea, meetingId) {
			this.UserId = userId;
			this.TransId = transId;
		}
	}

	public class DataMeetingSettingsFormCloseEventArgs : EventArgs {
		public enum ButtonTypes { ButtonOK, ButtonCancel, ButtonClose };
		/// <summary>
		/// Both constructors assign ButtonType, so this initializer only documents the default,
		/// which is Cancel.
		/// </summary>
		public ButtonTypes ButtonType = ButtonTypes.ButtonCancel;

		public DataMeetingSettingsFormCloseEventArgs(ButtonTypes buttonType) {
			this.ButtonType = buttonType;
		}
		public DataMeetingSettingsFormCloseEventArgs() : this(ButtonTypes.ButtonCancel) { }
	}
}
