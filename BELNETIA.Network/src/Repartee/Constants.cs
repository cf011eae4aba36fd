/*
 * Gives the protocol numbers used by the RPC, RMI and file-client code their names, mostly as
 * aliases of the RpcConsts and VmConsts constants imported above. Each value is a compile-time
 * constant copied from its source at build time, so a change in either Consts class takes effect
 * here only after a rebuild. Nested static classes group the numbers by use: remote function ids,
 * result codes, entity types, buffer sizes and versions. The enums let the same numbers be used as
 * typed values. A few values are plain literals and are kept in step by hand.
 */
using RpcConsts = BELNETIA.Network.Repartee.RPC.Defs.Consts;
using VmConsts = BELNETIA.Network.Repartee.VMInterface.Defs.Consts;

namespace BELNETIA.Network.Repartee
{
    /// <summary>
    /// Names under which the RPC, RMI and file-client code reads the protocol numbers. Where the
    /// number is already in RPC/Defs/Consts.cs or VMInterface/Defs/Consts.cs, it is taken from there.
    /// </summary>
    internal static class Constants
    {
        /// <summary>
        /// The header constants are short and WM_USER is int. Each source constant must convert to
        /// its declared type at compile time, or the build fails.
        /// </summary>
        internal const short RH_CALL = RpcConsts.RH_CALL;
        internal const short RH_RETURN = RpcConsts.RH_RETURN;
        internal const short RH_IDENTIFY = RpcConsts.RH_IDENTIFY;
        internal const short RH_IDENTRESP = RpcConsts.RH_IDENTRESP;
        internal const short RH_CALL_NORETURN = RpcConsts.RH_CALL_NORETURN;
        internal const short RH_NODEADDRESS = RpcConsts.RH_NODEADDRESS;
        internal const int WM_USER = RpcConsts.WM_USER;

        internal static class ResultCode
        {
            internal const short RmiResOk = VmConsts.RMIERR_OK;
            /// <summary>
            /// A first/next entity query signals its end with the same code as not found. A test
            /// against RmiResQryNoMoreEntities therefore also matches any not-found result.
            /// </summary>
            internal const short RmiResQryNoMoreEntities = VmConsts.RMIERR_NOTFOUND;
        }

        /// <summary>
        /// The names here differ from the FN_ names they alias. For example, GetRecordExts is
        /// FN_RmiSesGetLRExtensions. Search by the constant on the right when tracing a call.
        /// </summary>
        internal static class RemoteFunction
        {
            internal const ushort Mailbox_Open = RpcConsts.FN_RmiSesOpen;
            internal const ushort Mailbox_Close = RpcConsts.FN_RmiSesClose;
            internal const ushort Mailbox_ServerNotify = RpcConsts.FN_RmiSesNotify;
            internal const ushort Mailbox_GetUserInfo = RpcConsts.FN_RmiSesUserInfo;
            internal const ushort CreateMessage = RpcConsts.FN_RmiMsgCreate;
            internal const ushort GetFirstMessage = RpcConsts.FN_RmiMsgFirst;
            internal const ushort GetNextMessage = RpcConsts.FN_RmiMsgNext;
            internal const ushort GetMessageWithID = RpcConsts.FN_RmiMsgGet;
            internal const ushort GetMessageCount = RpcConsts.FN_RmiMsgGetCount;
            internal const ushort GetFirstEntity = RpcConsts.FN_RmiEntFirst;
            internal const ushort GetNextEntity = RpcConsts.FN_RmiEntNext;
            internal const ushort GetEntity = RpcConsts.FN_RmiEntGet;
            internal const ushort GetFirstMessages = RpcConsts.FN_RmiMsgFirstN;
            internal const ushort GetNextMessages = RpcConsts.FN_RmiMsgNextN;
            internal const ushort GetFirstNEntities = RpcConsts.FN_RmiEntFirstN;
            internal const ushort GetNextNEntities = RpcConsts.FN_RmiEntNextN;
            internal const ushort DeleteGeneralReceipts = RpcConsts.FN_RmiDelGeneralReceipts;
            internal const ushort CreateGroup = RpcConsts.FN_RmiGroupCreate;
            internal const ushort GenerateUniqueAttachmentFilename = RpcConsts.FN_RmiUniqueAttachmentFile;
            internal const ushort CreateBookmark = RpcConsts.FN_RmiMemToGroupBookmarkInit;
            /// <summary>
            /// One function id serves both the first and the next step of the group listing. Unlike
            /// entities and messages, it has no separate First and Next ids.
            /// </summary>
            internal const ushort GetGroupsFirstAndNext = RpcConsts.FN_RmiMemberGetGroups;
            internal const ushort MapAlphanumericToDTMFs = RpcConsts.FN_RmiMapLettersToDTMFs;
            internal const ushort GetRecordExts = RpcConsts.FN_RmiSesGetLRExtensions;
            internal const ushort GetRecordMaxSecs = RpcConsts.FN_RmiSesGetLRTime;
            internal const ushort CreateFolder = RpcConsts.FN_RmiFolderCreatePersonal;
            internal const ushort GetFirstFaxLib = RpcConsts.FN_RmiGetFirstFaxLib;
            internal const ushort GetNextFaxLib = RpcConsts.FN_RmiGetNextFaxLib;
            internal const ushort CloseFirstNextFaxLib = RpcConsts.FN_RmiCloseFirstNextFaxLib;
            internal const ushort CreateFaxLib = RpcConsts.FN_RmiFaxLibCreate;
            internal const ushort GetUserGreeting = RpcConsts.FN_RmiUserGetGreeting;
            internal const ushort SetUserGreeting = RpcConsts.FN_RmiUserSetGreeting;
        }

        internal static class EntityType
        {
            internal const short Group = VmConsts.TYPE_GROUP;
            internal const short Guest = VmConsts.TYPE_GUEST;
            internal const short Subscriber = VmConsts.TYPE_SUBSCRIBER;
        }

        internal static class Size
        {
            /// <summary>
            /// These are buffer lengths for fixed-width fields. Password takes the id size, not the
            /// name size. Group and folder creation share RMI_NAMESIZE, so changing that constant
            /// resizes both.
            /// </summary>
            internal static class EntityName
            {
                internal const int Password = VmConsts.RMI_IDSIZE;
                internal const int RmiCreateGroup = VmConsts.RMI_NAMESIZE;
                internal const int RmiCreateFolder = VmConsts.RMI_NAMESIZE;
            }

            internal static class FileName
            {
                internal const int GenerateUniqueAttachmentFilename = VmConsts.RMI_MAX_PATH;
            }

            /// <summary>
            /// The parts add up to 128+64+128+11+6+6+8+4 = 355 bytes per entity. A changed field
            /// width must be changed both in this sum and in the code that reads the fields.
            /// </summary>
            internal static class EntityInfo
            {
                /// <summary>Wire size of one EntityInfo: name, phone, voicemail, id, two object ids, permanent id, flags.</summary>
                internal const int NetViewerFolderEntityInfo = 128 + 64 + 128 + 11 + 6 + 6 + 8 + 4;
                /// <summary>Entities asked for per page.</summary>
                internal const short RmiNetViewerFirstEntities = 20;
            }
        }

        /// <summary>
        /// RmiMinClientVersion and RpcConstants.RMI.Ver40.Client_Version_Opening both take
        /// VmConsts.RmiVersionCheck. They are two names for one number, and changing the source
        /// changes both.
        /// </summary>
        internal static class RmiVersion
        {
            internal const short RmiMinClientVersion = VmConsts.RmiVersionCheck;
        }

        internal static class MessageOpenType
        {
            /// <summary>
            /// This is a literal rather than an alias of a Consts value, so nothing keeps it in
            /// step with the other side.
            /// </summary>
            internal const short OpenFilterMessages = 1;
        }
    }

    internal static class RpcConstants
    {
        internal static class RMI
        {
            internal static class Ver40
            {
                internal const short Client_Version_Opening = VmConsts.RmiVersionCheck;
            }
        }
    }

    /// <summary>RMI message and bookmark function ids (FN_RmiMsg* of RPC/Defs/Consts.cs).</summary>
    internal static class RPCFunctionDefs
    {
        /// <summary>
        /// The ushort base matches the type of the RemoteFunction ids, so a member casts to a
        /// function id without a range change.
        /// </summary>
        internal enum RmiID : ushort
        {
            MSG_LOCK_MESSAGE = RpcConsts.FN_RmiMsgLock,
            MSG_UNLOCK_MESSAGE = RpcConsts.FN_RmiMsgUnlock,
            MSG_DELETE_MESSAGE = RpcConsts.FN_RmiMsgDel,
            MSG_PUT_MESSAGE = RpcConsts.FN_RmiMsgPut,
            MSG_ALLOW_EDITS = RpcConsts.FN_RmiMsgAllowEdits,
            MSG_DELIVER_FAX = RpcConsts.FN_RmiMsgDeliverFax,
            MSG_GET_FAX_FAIL_PHONE_NUMBER = RpcConsts.FN_RmiMsgGetFaxFailPhone,
            MSG_GET_ATTACHMENTS = RpcConsts.FN_RmiMsgGetAttachments,
            MSG_ADD_ATTACHMENTS = RpcConsts.FN_RmiMsgAddAttachments,
            MSG_REMOVE_ATTACHMENT = RpcConsts.FN_RmiMsgRemoveAttachment,
            MSG_PUT_ONE_ATTACHMENT = RpcConsts.FN_RmiMsgPutOneAttachment,
            MSG_RENUMBER_ATTACHMENT = RpcConsts.FN_RmiMsgRenumberAttachment,
            MSG_GET_NETWORK_ERROR = RpcConsts.FN_RmiMsgGetNetError,
            MSG_GET_FAX_CSID = RpcConsts.FN_RmiMsgGetFaxCSID,
            /// <summary>
            /// This bookmark id is FN_RmiMsgFoldersBookmarkInit. RemoteFunction.CreateBookmark is a
            /// different id, FN_RmiMemToGroupBookmarkInit, so the two are not interchangeable.
            /// </summary>
            BKM_CREATE_BOOKMARK = RpcConsts.FN_RmiMsgFoldersBookmarkInit
        }
    }

    /// <summary>RCI session return codes (the RCIERR_* numbers of VMInterface/Defs/Consts.cs).</summary>
    internal enum ReturnCodes : short
    {
        /// <summary>
        /// The short base must hold every RCIERR value. The names differ from their sources:
        /// RS_ALREADY_SIGNED_IN is RCIERR_OBJECTLOCKED, and RS_NO_MORE_SESSIONS is
        /// RCIERR_EXCEEDEDKEYLIMIT.
        /// </summary>
        RS_OK = VmConsts.RCIERR_OK,
        RS_INVALID_SUB = VmConsts.RCIERR_NOTFOUND,
        RS_CONNERR = VmConsts.RCIERR_NOCONNECT,
        RS_NOPASSWD = VmConsts.RCIERR_INVALPASSWORD,
        RS_VERSION_MISMATCH = VmConsts.RCIERR_BADVERSION,
        RS_NO_MORE_SESSIONS = VmConsts.RCIERR_EXCEEDEDKEYLIMIT,
        RS_ALREADY_SIGNED_IN = VmConsts.RCIERR_OBJECTLOCKED,
        RS_NO_SELF_ENROLL = VmConsts.RCIERR_NEWSUBSCRIBER,
        RS_GUEST_CANT_SIGN_IN = VmConsts.RCIERR_HOTELGUEST
    }

    /// <summary>Caller-info flag masks (CALLER_*) and field sizes (RCI_*) of VMInterface/Defs/Consts.cs.</summary>
    internal static class RapitalkMailboxInfo
    {
        /// <summary>
        /// The masks are uint so that they combine with caller-info flag words without sign issues.
        /// </summary>
        internal const uint NAMEEXISTSMASK = VmConsts.CALLER_SPNAME;
        internal const uint NAMEFROMCALLERIDMASK = VmConsts.CALLER_SPNAME_CID;
        internal const uint NAMEFROMDBMASK = VmConsts.CALLER_SPNAME_DB;
        internal const uint NAMEFROMTTSMASK = VmConsts.CALLER_SPNAME_TTS;
        internal const uint PHONEEXISTSMASK = VmConsts.CALLER_PHONE;
        internal const uint PHONEFROMCALLERIDMASK = VmConsts.CALLER_PHONE_CID;
        internal const uint PHONEFROMDBMASK = VmConsts.CALLER_PHONE_DB;
        internal const uint PHONEFROMTTSMASK = VmConsts.CALLER_PHONE_TTS;
        internal const uint ACCOUNTEXISTSMASK = VmConsts.CALLER_ACCT;
        internal const uint ACCOUNTFROMCIDMASK = VmConsts.CALLER_ACCT_CID;
        internal const uint ACCOUNTFROMDBMASK = VmConsts.CALLER_ACCT_DB;
        internal const uint ACCOUNTFROMTTSMASK = VmConsts.CALLER_ACCT_TTS;
        internal const uint ASKEDFORPHONEMASK = VmConsts.CALLER_ASKED_PHONE;
        internal const uint ASKEDFORACCOUNTMASK = VmConsts.CALLER_ASKED_ACCT;
        internal const uint VOICENAMEEXISTSMASK = VmConsts.CALLER_VOICENAME;
        internal const uint ASKEDFORVOICENAMEMASK = VmConsts.CALLER_ASKED_VOICENAME;
        /// <summary>
        /// The sizes from here down are ints, used as field and buffer lengths rather than as
        /// flags.
        /// </summary>
        internal const int CALLERNAMESIZE = VmConsts.RCI_NAMESIZE;
        internal const int CALLERPHONENUMBERSIZE = VmConsts.RCI_PHONESIZE;
        internal const int CALLERACCOUNTSIZE = VmConsts.RCI_ACCTSIZE;
        internal const int FILEPATHLENGTH = VmConsts.RCI_MAX_PATH;
        internal const int LANGUAGESHORTNAMESIZE = VmConsts.RCI_LANG_SHORTNAMESIZE;
        internal const int LANGUAGELONGNAMESIZE = VmConsts.RCI_LANG_LONGNAMESIZE;
    }

    /// <summary>VM-TAPI and channel function ids (FN_line*, FN_RChanFromCall of RPC/Defs/Consts.cs).</summary>
    internal enum RpcFunctionVmIds : ushort
    {
        /// <summary>
        /// vmInterface_tapiCall is FN_lineMakeCall, and VM_ChannelForCall is a channel lookup
        /// rather than a line function. The other members follow the FN_line* names.
        /// </summary>
        vmInterface_tapiOpenLine = RpcConsts.FN_lineOpen,
        vmInterface_tapiCloseLine = RpcConsts.FN_lineClose,
        vmInterface_tapiCompleteTransfer = RpcConsts.FN_lineCompleteTransfer,
        vmInterface_tapiSetupTransfer = RpcConsts.FN_lineSetupTransfer,
        vmInterface_tapiDial = RpcConsts.FN_lineDial,
        vmInterface_tapiCall = RpcConsts.FN_lineMakeCall,
        vmInterface_tapiDropCall = RpcConsts.FN_lineDrop,
        vmInterface_tapiGetCallStatus = RpcConsts.FN_lineGetCallStatus,
        vmInterface_tapiBargeIn = RpcConsts.FN_lineBargeIn,
        VM_ChannelForCall = RpcConsts.FN_RChanFromCall
    }

    /// <summary>The id under which the server calls back into the VM-TAPI client.</summary>
    internal enum RpcInterfaceVmIds : ushort
    {
        /// <summary>
        /// This enum has one member, the callback function id, kept as an enum so it is typed apart
        /// from the line function ids.
        /// </summary>
        vmInterface_ID = RpcConsts.FN_execCallback
    }

    /// <summary>Remote file functions (FN_RFile* of RPC/Defs/Consts.cs) and their success value.</summary>
    internal enum ServerRMIs : ushort
    {
        _ServerRMI_FileDelete = RpcConsts.FN_RFileDelete,
        /// <summary>
        /// Directory creation uses FN_RDirCreate, not an FN_RFile id, although it sits with the
        /// file functions.
        /// </summary>
        _ServerRMI_MakeDir = RpcConsts.FN_RDirCreate,
        _ServerRMI_RenameFile = RpcConsts.FN_RFileRename
    }

    internal enum ServerRMIRetValMap : short
    {
        /// <summary>
        /// The success value is the literal 0, and no other return value is named. A caller can
        /// compare only against this one value to tell success from failure.
        /// </summary>
        _ServerRMIRetVal_Success = 0
    }
}
