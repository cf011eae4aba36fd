using System.Collections.Generic;

namespace BELNETIA.Network.Repartee.RPC.Defs
{
    /// <summary>
    /// These are "internal" constants. Users (of the API) should never change
    /// the values in this class.
    /// DO NOT MODIFY WHEN ADDING/REMOVING ENTRIES.
    /// Run the Parse.exe program in the ParseCfm directory to synchronize these
    /// with the CFM definitions.
    /// </summary>
    public class Consts
    {
        /// <summary>
        /// Width in bytes of the size prefix that marks a packet's length; changing it changes the
        /// framing both ends must agree on.
        /// </summary>
        internal const int PacketSizeIndicatorBytes = 2;

        /// Remote Function Call message types.

        /// Remote Function Call.
        internal const short RH_CALL       = 1;
        /// Remote Function Return.
        internal const short RH_RETURN     = 2;
        /// Identify server.
        internal const short RH_IDENTIFY   = 3;
        /// Identify server response (i.e. i am the server).
        internal const short RH_IDENTRESP  = 4;
        /// Remote functions that do not return.
        internal const short RH_CALL_NORETURN = 5;
        // Node address.
        internal const short RH_NODEADDRESS = 6;

        /// In the CRpcThread::RpcGetLocalConnection() method, we use -1 flag to denote
        /// that the function has been called and no connection is currently available.
        internal const ushort NoConnection = 0xFFFF;

        /// The default server port.
        public const int ServerDefaultPort = 1024;
        /// Wait time for identify response.
        internal const int IdentifyResponseWaitTimeMs = 60000; // 60 seconds
        /// Wait time for the return message.
        internal const int ReturnValueWaitTimeMs = 60000;      // 60 seconds
        /// Time before a server thread will timeout and die.
        internal const int FunctionThreadTimeoutSecs = 120; // 2 minutes

        /// Internal defs for the RPC DLL that shouldn't be exposed to users.
        internal const short InvalidType = -1; // ftInvalid

        // FROM AvStubs.h
        /// Rpc Function Public Id's.

        /// 1024 is essentially "WM_USER", the starting point for Windows messages.
        public const int WM_USER   = 0x0400; // 1024

        /// Null Function for Testing.
        public const ushort FN_NULL   = 0;
        /// <summary>
        /// Remote file function public interface ID's.
        /// </summary>
        /// Open REmote text file
        public const ushort FN_RFileOpen = 1;  
        /// Close Remote file
        public const ushort FN_RFileClose = 2;  
        /// Read from Remote file
        public const ushort FN_RFileRead = 3;  
        /// Write to Remote file
        public const ushort FN_RFileWrite = 4;  
        /// Set Remote file position
        public const ushort FN_RFileSeek = 5;  
        /// Get Remote file position
        public const ushort FN_RFileTell = 6;  
        /// Set Remote file length
        public const ushort FN_RFileChSize = 7;  
        /// Open Remote file for appending
        public const ushort FN_RFileAppend = 8;  
        /// Write to Remote file, maintain virement read/write initial condition
        public const ushort FN_RFileVRead = 9;  
        /// Delete Remote file
        public const ushort FN_RFileDelete = 10;  
        /// Create Remote directory
        public const ushort FN_RDirCreate = 11;
        /// Rename a Remote file
        public const ushort FN_RFileRename = 12;  

        /// <summary>
        /// RmiSession API public functions.
        /// RMI: Raw Message Interface.
        /// </summary>

        /// Open RMI session.
        public const ushort FN_RmiSesOpen               = 50;
        /// Close RMI session.
        public const ushort FN_RmiSesClose              = 51;
        /// Return session notification levels.
        public const ushort FN_RmiSesNotify             = 52;
        /// Return login session information.
        public const ushort FN_RmiSesUserInfo           = 53;
        /// Lock a remote message.
        public const ushort FN_RmiMsgLock               = 54;
        /// Unlock a remote message.
        public const ushort FN_RmiMsgUnlock             = 55;
        /// Create a remote message.
        public const ushort FN_RmiMsgCreate             = 56;
        /// Delete a remote message
        public const ushort FN_RmiMsgDel                = 57;
        /// Access first message in list.
        public const ushort FN_RmiMsgFirst              = 58;
        /// Access next message in list.
        public const ushort FN_RmiMsgNext               = 59;
        /// Update message to empty message.
        public const ushort FN_RmiMsgPut                = 60;
        /// Get message to Message Header structure.
        public const ushort FN_RmiMsgGet                = 61;
        /// Retrive the number of messages for a particular mailbox.
        public const ushort FN_RmiMsgGetCount           = 62;
        /// Retrive if edits are allowed.
        public const ushort FN_RmiMsgAllowEdits         = 63;
        /// Request delivery of a message as a fax.
        public const ushort FN_RmiMsgDeliverFax         = 64;
        /// Retrive the phone number corresponding to a fax failure.
        public const ushort FN_RmiMsgGetFaxFailPhone    = 65;
        /// Access first entity in list.
        public const ushort FN_RmiEntFirst              = 66;
        /// Access next entity in list.
        public const ushort FN_RmiEntNext               = 67;
        /// Get entity properties.
        public const ushort FN_RmiEntGet                = 68;
        /// Access first N messages in list.
        public const ushort FN_RmiMsgFirstN             = 69;
        /// Access next N messages in list.
        public const ushort FN_RmiMsgNextN              = 70;
        /// Access first N entity in list.
        public const ushort FN_RmiEntFirstN             = 71;
        /// Access next N entity in list.
        public const ushort FN_RmiEntNextN              = 72;
        /// Return the date and time.
        public const ushort FN_RmiDateTime              = 73;
        /// Delete General Receipts on database.
        public const ushort FN_RmiDelGeneralReceipts    = 74;
        /// Get the Application version.
        public const ushort FN_RmiVersion               = 75;
        /// <summary>
        /// Opens a bookmark over groups; its partner below releases a bookmark. Both codes are
        /// fixed wire values shared with the server.
        /// </summary>
        public const ushort FN_RmiGroupBookmarkInit     = 76;
        /// <summary>
        /// Releases a bookmark made by one of the BookmarkInit calls. The value must stay in step
        /// with the server's table.
        /// </summary>
        public const ushort FN_RmiBookmarkDiscard       = 77;
        /// Create new message Group.
        public const ushort FN_RmiGroupCreate           = 78;
        /// Destroy message group.
        public const ushort FN_RmiGroupDestroy          = 79;
        /// Get Member List
        public const ushort FN_RmiGroupGetMembers       = 80;
        /// Get Group Properties
        public const ushort FN_RmiGroupGetProp          = 81;
        /// Put Group Properties
        public const ushort FN_RmiGroupPutProp          = 82;
        /// Add Members to the Group.
        public const ushort FN_RmiGroupAddMembers       = 83;
        /// Remove members from the Group
        public const ushort FN_RmiGroupRemoveMembers    = 84;
        /// Lock the group
        public const ushort FN_RmiGroupLock             = 85;
        /// Unlock the group
        public const ushort FN_RmiGroupUnlock           = 86;
        /// Get Attachement to this message.
        public const ushort FN_RmiMsgGetAttachments     = 87;
        /// Add attachement to this message.
        public const ushort FN_RmiMsgAddAttachments     = 88;
        /// Remove  attachment from this message.
        public const ushort FN_RmiMsgRemoveAttachment   = 89;
        /// Put One  Attachment to this message.
        public const ushort FN_RmiMsgPutOneAttachment   = 90;
        /// Re-Number an attachment
        public const ushort FN_RmiMsgRenumberAttachment = 91;
        /// Unique attchament file name.
        public const ushort FN_RmiUniqueAttachmentFile  = 92;
        /// Group from member under this mailbox
        public const ushort FN_RmiMemToGroupBookmarkInit = 93;
        /// Group from member under this mailbox
        public const ushort FN_RmiMemberGetGroups       = 94;
        /// Return an array of DTMF characters corresponding to a name
        public const ushort FN_RmiMapLettersToDTMFs     = 95;
        /// Forcibly terminate entity's session(s)
        public const ushort FN_RmiSesKillEntity         = 96;
        /// Return text of local number used to place call
        public const ushort FN_RmiSesGetLRExtensions    = 97;
        /// Return local time corresponding to received time
        public const ushort FN_RmiSesGetLRTime          = 98;

        /// <summary>
        /// lineXXX API public functions.
        /// </summary>

        /// Private function from line functions.  
        /// Uses RmiSession methods.
        public const ushort FN_lineOpen             = 100;  
        /// <summary>
        /// The lineXXX codes run in sequence from 100. Each value is a wire identifier, so
        /// inserting or reordering entries would send calls to the wrong server function.
        /// </summary>
        public const ushort FN_lineClose            = 101;  
        /// <summary>
        /// Completes a transfer begun with FN_lineSetupTransfer.
        /// </summary>
        public const ushort FN_lineCompleteTransfer = 102;  
        /// <summary>
        /// Starts a transfer; FN_lineCompleteTransfer finishes it.
        /// </summary>
        public const ushort FN_lineSetupTransfer    = 103;  
        /// <summary>
        /// Dials digits on an open line.
        /// </summary>
        public const ushort FN_lineDial             = 104;  
        /// <summary>
        /// Places a new call on an open line.
        /// </summary>
        public const ushort FN_lineMakeCall         = 105;  
        /// <summary>
        /// Drops the current call on an open line.
        /// </summary>
        public const ushort FN_lineDrop             = 106;  
        /// <summary>
        /// Queries the status of the current call.
        /// </summary>
        public const ushort FN_lineGetCallStatus    = 107;  
        /// <summary>
        /// Barges into a call in progress.
        /// </summary>
        public const ushort FN_lineBargeIn          = 108;  

        /// <summary>
        ///  Remote Channel Functions.
        /// </summary>

        /// <summary>
        /// Record Wave Voice data in the remote side.
        /// </summary>
        public const ushort FN_RChanRecord          = 150;  
        /// <summary>
        /// Play Wave in remote side.
        /// </summary>
        public const ushort FN_RChanPlay            = 151;  
        /// <summary>
        /// Stop the audio Play or Record.
        /// </summary>
        public const ushort FN_RChanStop            = 152;  
        /// <summary>
        /// Get Voice/Fax port directly from call.
        /// </summary>
        public const ushort FN_RChanFromCall        = 153;  
        /// <summary>
        /// Get the output volume level.
        /// </summary>
        public const ushort FN_RChanGetVolume       = 154;  
        /// <summary>
        /// Set the output volume level voice/fax port directly.
        /// </summary>
        public const ushort FN_RChanSetVolume       = 155;  
        /// <summary>
        /// Get the voice/fax channel playback speed.
        /// </summary>
        public const ushort FN_RChanGetSpeed        = 156;  
        /// <summary>
        /// Set the voice/fax channel playback speed.
        /// </summary>
        public const ushort FN_RChanSetSpeed        = 157;
        /// <summary>
        /// Play Wave Voice data from buffer to remote Channel.
        /// </summary>
        public const ushort FN_RChanPlayBuffer      = 158;  
        /// <summary>
        /// Record Wave Voice data into the buffer in the remote side.
        /// </summary>
        public const ushort FN_RChanRecordBuffer    = 159;  
        /// <summary>
        /// Get the buffer recorded.
        /// </summary>
        public const ushort FN_RChanGetRecordBuffer = 160;  
        /// <summary>
        /// Return the real time recorded data.
        /// </summary>
        public const ushort FN_RChanGetDevCaps      = 161;  
        /// <summary>
        /// Live recording codes follow the buffer functions; 162 and 163 must stay unique within
        /// the remote channel range 150-163.
        /// </summary>
        public const ushort FN_RChanLiveRecord      = 162;  
        /// <summary>
        /// Buffer variant of FN_RChanLiveRecord.
        /// </summary>
        public const ushort FN_RChanLiveRecordBuffer    = 163; 


        /// <summary>
        /// Public RPC methods.
        /// </summary>
        /// Callback message.
        public const ushort FN_RPC_CALLBACK       = 180;
        /// Server test.
        public const ushort FN_TestServer         = 181;
        /// Go execute a callback function now.
        public const ushort FN_execCallback       = 182;
        /// Tell the RPC server to post a message back to us.
        public const ushort FN_rpcPostMessage     = 183;
        /// Request next available connection key.
        public const ushort FN_rpcRequestKey      = 184;

        /// <summary>
        /// Start of Repartee Client Interface (RCI) methods.
        /// </summary>

        /// Open Rci session.
        public const ushort FN_RciSesOpen             = 200;
        /// Close Rci session.
        public const ushort FN_RciSesClose            = 201;
        /// Return session notification levels.
        public const ushort FN_RciSesNotify           = 202;
        /// Boxlink call.
        public const ushort FN_RciBoxlinkOpen         = 203;
        /// Drop boxlink call.
        public const ushort FN_RciBoxlinkClose        = 204;
        /// Get call information for boxlink account(Caller ID, credit card state... etc.
        public const ushort FN_RciCallGetInfo         = 205;
        /// Set callers first name.
        public const ushort FN_RciCallSetName         = 206;
        /// Set callers phone number.
        public const ushort FN_RciCallSetPhone        = 207;
        /// Set callers account number.
        public const ushort FN_RciCallSetAcct         = 208;
        /// Returns login session information.
        public const ushort FN_RciSesUserInfo         = 209;
        /// Set call command flow to start.
        public const ushort FN_RciCallGiveCommand     = 210;
        /// Boxlink set prompt policy for all or individual prompts.
        public const ushort FN_RciBoxlinkSetPromptPolicies   = 211;
        /// Returns the date and time.
        public const ushort FN_RciDateTime            = 212;
        /// Returns Application version info.
        public const ushort FN_RciVersion             = 213;
        /// Create a User Defined Greeting.
        public const ushort FN_RciGreetingGetFirst    = 214;
        /// Access next User Defined Greeting.
        public const ushort FN_RciGreetingGetNext     = 215;
        /// Set the DELAY_BETWEEN_TRANSFERS
        public const ushort FN_RciSetTransferDelay    = 216;
        /// Get first language in the system
        public const ushort FN_RciLangGetFirst        = 217;
        /// Get next language in the system
        public const ushort FN_RciLangGetNext         = 218;

        /// <summary>
        /// Private methods.
        /// </summary>

        public const ushort FN_RmiFolderBookmarkInit     = 250;
        /// <summary>
        /// Bookmark over the folders that hold a message. It shares the private range starting at
        /// 250 with the folder functions.
        /// </summary>
        public const ushort FN_RmiMsgFoldersBookmarkInit = 251;
        /// Create a folder
        public const ushort FN_RmiFolderCreatePersonal   = 252;
        /// Destroy message Folder.
        public const ushort FN_RmiFolderDestroy          = 253;
        /// Get Message List
        public const ushort FN_RmiFolderGetMessages      = 254;
        /// Get SubFolder List
        public const ushort FN_RmiFolderGetSubfolders    = 255;
        /// Get Folder Properties
        public const ushort FN_RmiFolderGetProp          = 256;
        /// Put Folder Properties
        public const ushort FN_RmiFolderPutProp          = 257;
        /// Add Messages to a Folder.
        public const ushort FN_RmiFolderAddMessages      = 258;
        /// Remove Messages From the Folder.
        public const ushort FN_RmiFolderRemoveMessages   = 259;
        /// Lock the Folder
        public const ushort FN_RmiFolderLock             = 260;
        /// Unock the Folder
        public const ushort FN_RmiFolderUnlock           = 261;
        /// Fax Library API Private X Interface.
        public const ushort FN_RmiGetFirstFaxLib         = 262;
        /// <summary>
        /// The fax library functions follow a first/next/close pattern. Each enumeration started
        /// with GetFirst is ended with the matching Close call.
        /// </summary>
        public const ushort FN_RmiGetNextFaxLib          = 263;
        /// <summary>
        /// Ends a GetFirst/GetNext walk over fax libraries.
        /// </summary>
        public const ushort FN_RmiCloseFirstNextFaxLib   = 264;
        /// <summary>
        /// Deletes a fax library.
        /// </summary>
        public const ushort FN_RmiDeleteFaxLib           = 265;
        /// <summary>
        /// Creates a fax library.
        /// </summary>
        public const ushort FN_RmiFaxLibCreate           = 266;
        /// <summary>
        /// Stores fax library properties.
        /// </summary>
        public const ushort FN_RmiPutFaxLib              = 267;
        /// <summary>
        /// Starts an enumeration of faxes; end it with FN_RmiCloseFirstNextFax.
        /// </summary>
        public const ushort FN_RmiGetFirstFax            = 268;
        /// <summary>
        /// Continues the enumeration begun by FN_RmiGetFirstFax.
        /// </summary>
        public const ushort FN_RmiGetNextFax             = 269;
        /// <summary>
        /// Ends a GetFirst/GetNext walk over faxes.
        /// </summary>
        public const ushort FN_RmiCloseFirstNextFax      = 270;
        /// <summary>
        /// Looks up a single fax.
        /// </summary>
        public const ushort FN_RmiFindFax                = 271;
        /// <summary>
        /// Deletes a fax.
        /// </summary>
        public const ushort FN_RmiDeleteFax              = 272;
        /// <summary>
        /// Creates a fax.
        /// </summary>
        public const ushort FN_RmiFaxCreate              = 273;
        /// <summary>
        /// Stores fax properties.
        /// </summary>
        public const ushort FN_RmiPutFax                 = 274;
        /// <summary>
        /// Sends a fax.
        /// </summary>
        public const ushort FN_RmiSendFax                = 275;

        /// Get information from Session.
        public const ushort FN_RmiSesInfo                = 276;
        /// Get information from Message.
        public const ushort FN_RmiMsgGetNetError         = 277;
        /// <summary>
        /// Returns the fax CSID recorded for a message.
        /// </summary>
        public const ushort FN_RmiMsgGetFaxCSID          = 278;
        /// <summary>
        /// Reads a user greeting.
        /// </summary>
        public const ushort FN_RmiUserGetGreeting        = 279;
        /// <summary>
        /// Writes a user greeting.
        /// </summary>
        public const ushort FN_RmiUserSetGreeting        = 280;

        /// <summary>
        /// Every function code above must stay below this bound. The highest one in use is 280.
        /// </summary>
        public const ushort MAX_REGISTERED_FNS       = 400;  // Arbitrary.
    }
}
