namespace BELNETIA.Network.Repartee.VMInterface.Defs {
	///<summary>Declares enumerations grouped by class.</summary>
	public class Enums {
        /// <summary>
        /// The stored numeric values are exchanged with the server. Do not renumber them.
        /// </summary>
        public enum AttachmentMethod {
            Remote = 0,                     // remote -> no copy, user specifies a storage device reference
            ByReference = 1,                // reference -> copy just the file, user specifies a full path
            Copy = 2,                       // copy -> copy it from the VM to the specified file
            CopyRemote = 3                  // place remote copy -> copy to a remote storage device specified here
        }

        public enum AttachmentType {
            Audio   = 1,                        /* audio attachment */
            Fax     = 2,                        /* fax attachment */
            Text    = 3,                        /* text attachment */
            File    = 4,                        /* any other type of file attachment */
            Message = 5	                        /* a message attachment */
        }

        /// <summary>
        /// These values share a number space with ObjectType, where Guest is 7 and NetNode is 8.
        /// </summary>
        internal enum BookmarkType {
            Subfolder    = 7,
            Message      = 8
        }

		/// <summary>
		/// The values must match the server's command codes.
		/// </summary>
		public enum CommandCode {
			VC_CMD_TAKE_CALL = 1,
			VC_CMD_REQ_HOLD = 2,
			VC_CMD_TAKE_MSG = 3,
			VC_CMD_ASK_WHO = 4,
			VC_CMD_SAY_WHO = 5,
			VC_CMD_ROUTE = 6
		}

		public enum CommandResultCode {
			VC_SUCCESS = 0,
			VC_CALLER_REFUSED = 1,
			VC_REJECTED = 2,
			VC_NOMSG = 3,
			VC_DIDNT_ANSWER_RNA = 4,
			VC_DIDNT_ANSWER_DND = 5,
			VC_DIDNT_ANSWER_BUSY = 6,
			VC_SUPERSEDED = 7,
			VC_MAX_LINES_HOLDING = 8
		}

		public enum ConnectionEndedReason {
			ServerShutdown = 0,
			ReceivedKillMessage = 1,
			TimedOut = 2
		}

		/// <summary>
		/// These are single-bit flags, so states can be tested with bitwise masks. The values do
		/// not run in bit order.
		/// </summary>
		public enum LineCallState {
			LINECALLSTATE_IDLE              = 0x00000001,
			LINECALLSTATE_OFFERING          = 0x00000002,
			LINECALLSTATE_ACCEPTED          = 0x00000004,
			LINECALLSTATE_DIALTONE          = 0x00000008,
			LINECALLSTATE_DIALING           = 0x00000010,
			LINECALLSTATE_BUSY              = 0x00000040,
			LINECALLSTATE_CONNECTED         = 0x00000100,
			LINECALLSTATE_ONHOLDPENDTRANS   = 0x00002000,
			LINECALLSTATE_ONHOLDPENDCONF    = 0x00001000,
			LINECALLSTATE_DISCONNECTED      = 0x00004000
		}

		///<summary>Describes the status of an MakeCall operation.</summary>
		public enum MakeCallStatus {
			///<summary>Waiting to call subscriber/NetNode.</summary>
			CallingSubscriber = 0,
			///<summary>Call is in progress. Will move into callTargetInProgress if makeCallCall is successful.</summary>
			CallingTarget = 1,
			///<summary>Call completed successfully.</summary>
			CompletedSuccessfully = 2,
			///<summary>The makeCall was aborted.</summary>
			Aborted = 3
		}

		/// <summary>
		/// The values are not sequential, and Message is 256. Keep the explicit numbers when adding
		/// members.
		/// </summary>
		public enum ObjectType {
            Subscriber      = 9,
            Group           = 3,
            Guest           = 7,
            InterviewBox    = 1,
            TxBox           = 2,
            MessageBox      = 5,
            FaxBox          = 6,
            FaxLibrary      = 10,
            FaxDocument     = 4,
            NetNode         = 8,
            Message         = 256,
            System          = 11,
            DirectoryMenu   = 12,
            LangBox         = 13,
            OpeningLineBox  = 14
		}

        /// <summary>
        /// The values are implicit and run from 0 to 7, so inserting a member shifts every later
        /// code.
        /// </summary>
        public enum RmiNetError {
            NoError = 0,			// op completed successfully
            ExtensionDoesNotExist,	// no such extension
            MessageTooLong,		    // message exceeds box max message length
            MessageBoxFull,		    // message box has its maximum number of messages
            MessageBoxClosed,		// TX box has a non-operating schedule
            NeworkNodeOutOfService,	// VMNetErrorNetworkNodeOutOfService
            NoDelivery,			    // VMNetErrorNoDelivery
            UndefinedError			// all other errors
        }
	
        /// <summary>TAPI messages that the server's VM-TAPI callback carries (LINE_* of Consts).</summary>
        public enum TapiMessage : ushort {
            LINE_CALLINFO = Consts.LINE_CALLSTATE - 1,
            LINE_CALLSTATE = Consts.LINE_CALLSTATE,
            LINE_REPLY = Consts.LINE_REPLY
        }
	}
}
