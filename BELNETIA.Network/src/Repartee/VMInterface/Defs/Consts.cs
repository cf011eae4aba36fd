/*
 * Holds the numeric codes used across the Repartee VM interface as compile-time constants on one
 * class. These cover message and notification codes, version numbers, size limits, error codes,
 * object types, flag bit masks and call-state numbers. Nothing here runs. Every member is a const,
 * so its value is copied into each place that uses it, and a changed public value reaches other
 * assemblies only once they are rebuilt. Several groups are built as a base plus an offset, so the
 * base sets the whole range, and groups that overlap can only be told apart by where a code came
 * from. Flag groups give each value its own bit, so flags combine with | and are tested with &.
 */
using System;

namespace BELNETIA.Network.Repartee.VMInterface.Defs
{
  /// <summary>
  /// Carries only const members and no state, so members are read as Consts.NAME and no instance is
  /// ever needed.
  /// </summary>
  public class Consts
  {
    /// <summary>
    /// The two fixed notification ids take 1 and 2, just under NOTIFICATION_ID_BASE = 3, so an id
    /// numbered from the base upward cannot equal either fixed id.
    /// </summary>
    internal const ushort RCI_NOTIFICATION_ID   = 1;
    internal const ushort RMI_NOTIFICATION_ID   = 2;
    internal const ushort NOTIFICATION_ID_BASE  = 3;

    /// <summary>
    /// Private, unlike the RMI and RCHAN offsets, so code outside the class sees only the finished
    /// RCI codes. Each code is the offset plus a small index, e.g. RCI_STATE = 1024 + 1 = 1025.
    /// Each sum is a constant expression of type int and compiles into ushort only because it fits;
    /// a sum past 65535 would no longer compile.
    /// </summary>
    private const ushort RCI_MSG_OFFSET          = 1024;
    internal const ushort RCI_STATE              = (RCI_MSG_OFFSET + 1);
    internal const ushort RCI_SHUTDOWN           = (RCI_MSG_OFFSET + 2);
    internal const ushort RCI_CMD_RESULT         = (RCI_MSG_OFFSET + 3);
    internal const ushort RCI_ENT_KILL           = (RCI_MSG_OFFSET + 4);
    internal const ushort RCI_NOTIFY_TIMEOUT     = (RCI_MSG_OFFSET + 5);

    /// <summary>
    /// Uses the same base, 1024, as the RCI and RCHAN groups, so the numbers overlap: RCI_STATE,
    /// RMI_MSG_DELETED and RCHAN_PLAYCOMPLETE are all 1025. A received code can only be read
    /// correctly together with the interface it arrived on.
    /// </summary>
    internal const ushort RMI_MSG_OFFSET        = 1024;
    internal const ushort RMI_MSG_DELETED       = (RMI_MSG_OFFSET + 1);
    internal const ushort RMI_MSG_ADDED         = (RMI_MSG_OFFSET + 2);
    internal const ushort RMI_ENT_DELETED       = (RMI_MSG_OFFSET + 3);
    internal const ushort RMI_ENT_ADDED         = (RMI_MSG_OFFSET + 4);
    internal const ushort RMI_MSG_MODIFIED    = (RMI_MSG_OFFSET + 5);
    internal const ushort RMI_ENT_MODIFIED    = (RMI_MSG_OFFSET + 6);
    /// <summary>
    /// RMI_PING (1031) and RMI_SHUTDOWN (1032) sit in the same run as the add, delete and modify
    /// events, so one switch over the RMI codes sees all of them in a single value space.
    /// </summary>
    internal const ushort RMI_PING              = (RMI_MSG_OFFSET + 7);
    internal const ushort RMI_SHUTDOWN          = (RMI_MSG_OFFSET + 8);
    internal const ushort RMI_ENT_SIGNIN      = (RMI_MSG_OFFSET + 9);
    internal const ushort RMI_ENT_SIGNOUT     = (RMI_MSG_OFFSET + 10);
    /// <summary>
    /// These two carry RCI names but sit inside the RMI run: RCI_MSG_OFFSET + 11 = 1035 and + 12 =
    /// 1036, the slots between RMI_ENT_SIGNOUT (1034) and RMI_ENT_KILL (1037) that no RMI_ name
    /// here takes.
    /// </summary>
    internal const ushort RCI_ENT_SIGNIN      = (RCI_MSG_OFFSET + 11);
    internal const ushort RCI_ENT_SIGNOUT     = (RCI_MSG_OFFSET + 12);
    internal const ushort RMI_ENT_KILL        = (RMI_MSG_OFFSET + 13);
    internal const ushort RMI_NOTIFY_TIMEOUT  = (RMI_MSG_OFFSET + 14);
    internal const ushort RMI_FAXLIB_DELETED  = (RMI_MSG_OFFSET + 15);
    internal const ushort RMI_FAXLIB_ADDED    = (RMI_MSG_OFFSET + 16);
    internal const ushort RMI_FAXLIB_MODIFIED = (RMI_MSG_OFFSET + 17);

    /// <summary>
    /// Channel codes run 1025 to 1031 from the shared 1024 base. Play and record events for the
    /// same step differ only by index, e.g. PLAYBUFFERCOMPLETE is 1028 and RECORDBUFFERCOMPLETE is
    /// 1029.
    /// </summary>
    internal const ushort RCHAN_MSG_OFFSET        = 1024;
    internal const ushort RCHAN_PLAYCOMPLETE     = (RCHAN_MSG_OFFSET + 1);
    internal const ushort RCHAN_RECCOMPLETE      = (RCHAN_MSG_OFFSET + 2);
    internal const ushort RCHAN_STOPCOMPLETE     = (RCHAN_MSG_OFFSET + 3);
    internal const ushort RCHAN_PLAYBUFFERCOMPLETE = (RCHAN_MSG_OFFSET + 4);
    internal const ushort RCHAN_RECORDBUFFERCOMPLETE = (RCHAN_MSG_OFFSET + 5);
    internal const ushort RCHAN_PLAYBUFFERSTARTED = (RCHAN_MSG_OFFSET + 6);
    internal const ushort RCHAN_RECORDBUFFERSTARTED = (RCHAN_MSG_OFFSET + 7);

    /// <summary>
    /// Versions are kept per interface as short values. Both check values are 4, but the majors
    /// differ (1 for RMI, 3 for RCI), so a version from one set is not comparable with the other
    /// set.
    /// </summary>
    internal const short RmiVersionCheck    = 4;
    internal const short RmiVersionMajor    = 1;
    internal const short RmiVersionMinor    = 40;
    internal const short RmiQ               = 86;  /* 'V'  versions  */

    internal const short RciVersionCheck    = 4;
    internal const short RciVersionMajor    = 3;
    internal const short RciVersionMinor    = 0;
    internal const short RciQ               = 0;   /*  on hold  */

    /// <summary>
    /// ForwardSearch 0 and BackwardSearch 1 are uint, while DIRECTION_BACKWARDS further down is an
    /// int 1, so the values match even though the types differ.
    /// </summary>
    internal const ushort RmiBookmarkSortDefault = 0;
    internal const uint ForwardSearch = 0;
    internal const uint BackwardSearch = 1;

    /// <summary>
    /// SYSTEM_MAX_PATH is 256, while RCI_MAX_PATH and RMI_MAX_PATH are both 128, so a path within
    /// the system limit can still exceed either interface limit.
    /// </summary>
    internal const ushort SYSTEM_MAX_PATH          = 256;
    internal const ushort DBM_NAMESIZE             = 30;

    /// <summary>
    /// The RCI name (128), phone (64), ID (11), account (64) and path (128) sizes equal the
    /// matching RMI_ sizes below, so a value that fits one set fits the other.
    /// </summary>
    internal const int RCI_NAMESIZE = 128;
    internal const int RCI_PHONESIZE = 64;
    internal const int RCI_IDSIZE = 11;
    internal const int RCI_ACCTSIZE = 64;
    internal const int RCI_MAX_PATH = 128;
    internal const int RCI_LANG_SHORTNAMESIZE = 10;
    internal const int RCI_LANG_LONGNAMESIZE = 80;

    /// <summary>
    /// RCI error codes use 0 for success and skip 6 and 16. The same name does not always carry the
    /// same number in the RMIERR set. NEWSUBSCRIBER (17) and OBJECTLOCKED (15) match, but
    /// BADVERSION is 13 here and 16 there, EXCEEDEDKEYLIMIT 14 versus 18, and HOTELGUEST 18 versus
    /// 26. Translating between the sets must therefore go by name, not by value.
    /// </summary>
    internal const short RCIERR_OK = 0;
    internal const short RCIERR_INVALSESHANDLE = 1;
    internal const short RCIERR_NOMEM = 2;
    internal const short RCIERR_INVALPARAM = 3;
    internal const short RCIERR_OPERATIONFAILED = 4;
    internal const short RCIERR_OPERATIONUNAVAIL = 5;
    internal const short RCIERR_DBACCESSERROR = 7;
    internal const short RCIERR_NOTFOUND = 8;
    internal const short RCIERR_NOCONNECT = 9;
    internal const short RCIERR_INVALPASSWORD = 10;
    internal const short RCIERR_NOMONITOR = 11;
    internal const short RCIERR_NOCONTROL = 12;
    internal const short RCIERR_BADVERSION = 13;
    internal const short RCIERR_EXCEEDEDKEYLIMIT = 14;
    internal const short RCIERR_OBJECTLOCKED = 15;
    internal const short RCIERR_NEWSUBSCRIBER = 17;
    internal const short RCIERR_HOTELGUEST = 18;

    /// <summary>
    /// Greeting values are single bits that can be OR-ed together. The low group takes 1 to 64
    /// (bits 0 to 6) and the high group 65536 to 262144 (bits 16 to 18). For example, DAY_GREETING
    /// | PERSONAL_GREETING = 131073, and both parts can still be read back with &amp;.
    /// </summary>
    internal const uint DAY_GREETING = 1;
    internal const uint NIGHT_GREETING = 2;
    internal const uint ALT_GREETING = 4;
    internal const uint VIEWCALL_GREETING = 8;
    internal const uint DEFAULT_GREETING = 16;
    internal const uint NOT_AVAILABLE_GREETING = 32;
    internal const uint BUSY_GREETING = 64;
    internal const uint SYSTEM_GREETING = 65536;
    internal const uint PERSONAL_GREETING = 131072;
    internal const uint BOX_GREETING = 262144;

	//TYPE_INTBOX and TYPE_TXBOX are now obsolete.  Use
	//TYPE_MESSAGEBOX, TYPE_FAXBOX, and TYPE_MESSAGE (as an OR) instead.
    internal const short TYPE_INTBOX = 1;                /* obsolete */
    internal const short TYPE_TXBOX  = 2;                /* obsolete */
	/// <summary>
	/// Type values 3 to 14 are plain sequential numbers, not bits, so they are compared with ==
	/// rather than tested with &amp;. For example, TYPE_GROUP (3) equals TYPE_INTBOX | TYPE_TXBOX.
	/// </summary>
	internal const short TYPE_GROUP  = 3;
    internal const short TYPE_FAXDOC = 4;
    internal const short TYPE_MESSAGEBOX = 5;           /* RmiBoxGet */
    internal const short TYPE_FAXBOX     = 6;           /* RmiFaxBoxGet */
	internal const short TYPE_GUEST		 = 7;
	internal const short TYPE_NETNODE    = 8;
	internal const short TYPE_SUBSCRIBER = 9;
	internal const short TYPE_FAXLIBRARY = 10;
	internal const short TYPE_SYSTEM	 = 11;
	internal const short TYPE_DIRECTORYMENU = 12;
	internal const short TYPE_LANG_BOX = 13;             /* OBSOLETE */
	internal const short TYPE_OPENING_LINE_BOX = 14;     /* OBSOLETE: RCI 1.2 */
    /// <summary>
    /// TYPE_MESSAGE is 256, above every other type value here (the highest is 14), so it can be
    /// OR-ed onto a type without clashing. For example, TYPE_MESSAGEBOX | TYPE_MESSAGE = 5 | 256 =
    /// 261, and 261 &amp; 0xFF gives back 5.
    /// </summary>
    internal const short TYPE_MESSAGE = 256;

    internal const short RMIERR_OK = 0;                       /*  No Error            */
    internal const short RMIERR_INVALSESHANDLE = 1;           /* Session handle is invalid   */
    internal const short RMIERR_NOMEM = 2;                    /* Memory Allocation Failed    */
    internal const short RMIERR_INVALPARAM = 3;               /* parameter is invalid        */
    internal const short RMIERR_OPERATIONFAILED = 4;          /* operation failed            */
    internal const short RMIERR_OPERATIONUNAVAIL = 5;         /* operation unavailable       */
    internal const short RMIERR_UNUSED = 6;                   /* no longer in use            */
    internal const short RMIERR_DBACCESSERROR = 7;            /* database access error       */
    internal const short RMIERR_NOTFOUND = 8;                 /* not found                   */
    internal const short RMIERR_NOCONNECT = 9;                /* no connect for session      */
    internal const short RMIERR_INVALPASSWORD = 10;           /* invalid RMI password        */
    internal const short RMIERR_INVALENTITY = 11;             /* search entity is invalid    */
    /// <summary>
    /// The three lock errors 12 to 14 and RMIERR_OBJECTLOCKED (15) are consecutive, so the range 12
    /// to 15 covers every lock-named RMI error in this set.
    /// </summary>
    internal const short RMIERR_MSGLOCKED = 12;               /* message locked              */
    internal const short RMIERR_PAIRLOCKED = 13;              /* pair locked                 */
    internal const short RMIERR_IDLOCKED = 14;                /* ID locked                   */
    internal const short RMIERR_OBJECTLOCKED = 15;            /* RCI has an exclusive lock   */
    internal const short RMIERR_BADVERSION = 16;              /* RmiSesInit version != RMI   */
    internal const short RMIERR_NEWSUBSCRIBER = 17;           /* subscriber is in new state  */
    internal const short RMIERR_EXCEEDEDKEYLIMIT = 18;        /* Low Key::Exceeded key limit */
    internal const short RMIERR_NO_FAX_BOX = 19;              /* tried to send to non-fax    */
    internal const short RMIERR_BAD_PHONE_NUMBER = 20;        /* Phone number is invalid     */
    internal const short RMIERR_CANNOT_DELIVER_FAX = 21;      /* lineservice down, etc       */
    internal const short RMIERR_BAD_FAX_FILE_NAME = 22;       /* file name doesnt exist      */
    /// <summary>
    /// RMIERR_BAD_PARAMETER (23) has the same comment text as RMIERR_INVALPARAM (3) but is a
    /// distinct value, so a check against one does not catch the other.
    /// </summary>
    internal const short RMIERR_BAD_PARAMETER = 23;           /* parameter is invalid        */
    internal const short RMIERR_CANNOT_CONVERT = 24;          /* cant convert queued fax     */
    internal const short RMIERR_CANNOT_DEL_FAX_IN_PROGRESS = 25; /* cant del faxdoc, proc    */
    internal const short RMIERR_HOTELGUEST = 26;              /* operation not allowed on hotel guest */

    /// <summary>
    /// Network result codes form their own set from 0 to 7 and overlap the RMIERR numbers. For
    /// example, 1 is RMINETERR_BADBOX here and RMIERR_INVALSESHANDLE there, so a value must be read
    /// against the set it came from.
    /// </summary>
    internal const short RMINETERR_NOERR = 0;
    internal const short RMINETERR_BADBOX = 1;
    internal const short RMINETERR_TOOLONG = 2;
    internal const short RMINETERR_BOXFULL = 3;
    internal const short RMINETERR_BOXCLOSED = 4;
    internal const short RMINETERR_NODEOUT = 5;
    internal const short RMINETERR_NODELIV = 6;
    internal const short RMINETERR_OTHER = 7;

    internal const int RMI_MAX_PATH = 128;
    internal const int RMI_ATT_DEFAULT_FILENAME_SIZE = 32;
    internal const int RMI_PHONESIZE = 64;
    internal const int RMI_NAMESIZE = 128;
    internal const int RMI_IDSIZE = 11;
    internal const int RMI_SUBJECT_SIZE = 128;
    internal const int RMI_ACCTSIZE = 64;
    internal const int RMI_LREXTSIZE = 40;

    internal const int RMI_FAX_ID_SIZE = 6;
    internal const int RMI_FAX_NAME_SIZE = 41;
    internal const int RMI_FAX_CSID_SIZE = 20;
    internal const int RMI_MAX_FAXES = 20;
    internal const int RMI_MAX_EMAIL_PO_SIZE = 25;
    internal const int RMI_MAX_EMAIL_NAME_SIZE = 25;
    internal const int RMI_MAX_EMAIL_PASSWORD_SIZE = 25;
    /// <summary>
    /// Three tag and version pairs. The three tags are distinct from one another, and every version
    /// is 1.
    /// </summary>
    internal const uint FAX_INFO_TAG = 925206796;
    internal const uint FAX_INFO_VERSION = 1;
    internal const uint FAXES_TAG = 2110226458;
    internal const uint FAXES_VERSION = 1;
    internal const uint FAX_LIB_INFO_TAG = 902467360;
    internal const uint FAX_LIB_INFO_VERSION = 1;

    /// <summary>
    /// Attachment kinds are numbered 1 to 5 as plain values, not bits, and 0 is not assigned to any
    /// kind.
    /// </summary>
    internal const ushort RMIATT_AUDIO     = 1;
    internal const ushort RMIATT_FAX       = 2;
    internal const ushort RMIATT_TEXT      = 3;
    internal const ushort RMIATT_FILE      = 4;
    internal const ushort RMIATT_MESSAGE   = 5;

    /// <summary>
    /// Unlike the kinds above, 0 here is a real mode (RMI_F_ATTACH_REMOTE), so a zero-initialised
    /// field reads as that mode rather than as unset.
    /// </summary>
    internal const ushort RMI_F_ATTACH_REMOTE = 0;
    internal const ushort RMI_F_ATTACH_BY_REF = 1;
    internal const ushort RMI_F_ATTACH_COPY = 2;
    internal const ushort RMI_F_ATTACH_COPY_REMOTE = 3;

    /// <summary>
    /// Status bits skip 128, 0x400 and 0x800, and SS_ISREMOTE through SS_ISHOTELGUEST take bits 12
    /// to 16. SS_MAY_SND_FAX (32), SS_MAY_RCV_FAX (64), SS_MAY_SND_EMAIL (256) and SS_MAY_RCV_EMAIL
    /// (512) share their values with the SF2_ flags of the same names, but these are uint and those
    /// are int.
    /// </summary>
    internal const uint SS_NO_FLAGS = 0;
    internal const uint SS_INVIEWMAIL = 1;
    internal const uint SS_INREPARTEE = 2;
    internal const uint SS_INVIEWCALL = 4;
    internal const uint SS_OWNEDGROUP = 8;
    internal const uint SS_PUBLICGROUP = 16;
    internal const uint SS_MAY_SND_FAX = 32;
    internal const uint SS_MAY_RCV_FAX = 64;
    internal const uint SS_MAY_SND_EMAIL = 256;
    internal const uint SS_MAY_RCV_EMAIL = 512;
    internal const uint SS_ISREMOTE = 0x1000;
    internal const uint SS_NODEFAILED = 0x2000;
    internal const uint SS_PLUSNET = 0x4000;
    internal const uint SS_AMIS = 0x8000;
    internal const uint SS_ISHOTELGUEST = 0x10000;

    /// <summary>
    /// SF flags fill bits 0 to 24 in order. The top value, 0x01000000, still fits in a positive
    /// int, so the set could grow up to 0x40000000 before a new flag would need the sign bit.
    /// </summary>
    internal const int SF_NO_FLAGS    = 0;
    internal const int SF_URG_MSG     = 0x00000001;
    internal const int SF_PRV_MSG     = 0x00000002;
    internal const int SF_FUT_MSG     = 0x00000004;
    internal const int SF_RCT_REQ     = 0x00000008;
    internal const int SF_ALWAYS_RET_RCT = 0x00000010;
    internal const int SF_DO_LAMPS    = 0x00000020;
    internal const int SF_ADVANCED    = 0x00000040;
    internal const int SF_REVIEW      = 0x00000080;
    internal const int SF_SEND_MSGS   = 0x00000100;
    internal const int SF_GREETING    = 0x00000200;
    internal const int SF_MSG_LEN     = 0x00000400;
    internal const int SF_GST_ONLY    = 0x00000800;
    internal const int SF_NOT_IN_DIR  = 0x00001000;
    internal const int SF_CALL_PUB    = 0x00002000;
    internal const int SF_BY_EXT		   = 0x00004000;
    internal const int SF_REDIRECT		   = 0x00008000;
    internal const int SF_NO_CONFIRM	   = 0x00010000;
    internal const int SF_NO_SYS_GRP	   = 0x00020000;
    internal const int SF_H_GST			   = 0x00040000;
    internal const int SF_SYS_MGR		   = 0x00080000;
    internal const int SF_GETS_PUB		   = 0x00100000;
    internal const int SF_CALL_RCT		   = 0x00200000;
    internal const int SF_NO_LONG_DISTANCE = 0x00400000;
    internal const int SF_REMOTE_MESSAGES = 0x00800000;
    internal const int SF_REMOTE_URGENT   = 0x01000000;

    /// <summary>
    /// A second flag word numbered from bit 0 again. SF2_FAX_MAIL_KEY and SF_URG_MSG are both 1, so
    /// an SF2 value has meaning only when tested against the SF2 word.
    /// </summary>
    internal const int SF2_FAX_MAIL_KEY	 	= 0x00000001;
    internal const int SF2_FAX_LIB_KEY	 	= 0x00000002;
    internal const int SF2_VIEW_FAX_KEY	 	= 0x00000004;
    internal const int SF2_EMAIL_KEY	 	= 0x00000008;
    internal const int SF2_FAX_RUNNING	 	= 0x00000010;
    internal const int SF2_MAY_SND_FAX	 	= 0x00000020;
    internal const int SF2_MAY_RCV_FAX	 	= 0x00000040;
    internal const int SF2_EMAIL_RUNNING	= 0x00000080;
    internal const int SF2_MAY_SND_EMAIL	= 0x00000100;
    internal const int SF2_MAY_RCV_EMAIL	= 0x00000200;
    internal const int SF2_ENT_HAS_PFB      = 0x00000400;
    internal const int SF2_MAY_LIVE_RECORD  = 0x00000800;

    /// <summary>
    /// Group flags take one bit each from 1 to 16. GF_LOCK (16) and FLDF_LOCK (1) differ, so each
    /// lock bit must be checked against its own flag field.
    /// </summary>
    internal const int GF_PUBLIC = 1;
    internal const int GF_MSG_GROUP = 2;
    internal const int GF_DIR_GROUP = 4;
    internal const int GF_DISPATCH = 8;
    internal const int GF_LOCK = 16;

    /// <summary>
    /// DESTROY_EVEN_IF_NOT_EMPTY, FLDF_LOCK and DIRECTION_BACKWARDS are all int 1, and each stands
    /// alone as the only named value in its group.
    /// </summary>
    internal const int DESTROY_EVEN_IF_NOT_EMPTY = 1;

    internal const int FLDF_LOCK = 1;
    internal const int DIRECTION_BACKWARDS = 1;

    /// <summary>
    /// Property ids run 1 to 9 with no gaps and are whole numbers, not bits.
    /// </summary>
    internal const ushort PROP_SZ_NAME                 = 1;
    internal const ushort PROP_SEC_VOICE_NAME          = 2;
    internal const ushort PROP_MSEC_VOICE_NAME         = 3;
    internal const ushort PROP_SZPATH_VOICE_NAME       = 4;
    internal const ushort PROP_ENTINFO_ADMINISTRATOR   = 5;
    internal const ushort PROP_FLAGS_GROUP             = 6;
    internal const ushort PROP_TABLE_SUBFOLDER         = 7;
    internal const ushort PROP_TABLE_FOLDERED_MSGS     = 8;
    internal const ushort PROP_DAY_KEEP                = 9;

    /// <summary>
    /// RmiPermanantIdSize is 8, smaller than RMI_IDSIZE (11), so the two sizes are not
    /// interchangeable.
    /// </summary>
    internal const int RmiPermanantIdSize = 8;

    /// <summary>
    /// Caller-info bits come in blocks of four. SPNAME, PHONE and ACCT each take one nibble, as
    /// base, CID, DB and TTS in that order; the PHONE block, for example, is 0x10, 0x20, 0x40 and
    /// 0x80, so value &amp; 0xF0 extracts every phone bit. The ASKED and VOICENAME bits fill the
    /// fourth nibble, 0x1000 to 0x8000.
    /// </summary>
    internal const uint CALLER_SPNAME                  = 0x00000001;
    internal const uint CALLER_SPNAME_CID              = 0x00000002;
    internal const uint CALLER_SPNAME_DB               = 0x00000004;
    internal const uint CALLER_SPNAME_TTS              = 0x00000008;
    internal const uint CALLER_PHONE                   = 0x00000010;
    internal const uint CALLER_PHONE_CID               = 0x00000020;
    internal const uint CALLER_PHONE_DB                = 0x00000040;
    internal const uint CALLER_PHONE_TTS               = 0x00000080;
    internal const uint CALLER_ACCT                    = 0x00000100;
    internal const uint CALLER_ACCT_CID                = 0x00000200;
    internal const uint CALLER_ACCT_DB                 = 0x00000400;
    internal const uint CALLER_ACCT_TTS                = 0x00000800;
    internal const uint CALLER_ASKED_PHONE             = 0x00001000;
    internal const uint CALLER_ASKED_ACCT              = 0x00002000;
    internal const uint CALLER_VOICENAME               = 0x00004000;
    internal const uint CALLER_ASKED_VOICENAME         = 0x00008000;


    /// <summary>
    /// Zero is the value held as the invalid session id, so a live session id must be nonzero for a
    /// comparison against this constant to tell the two apart.
    /// </summary>
    internal const int _InvalidSessionID = 0;

    /// <summary>
    /// Relation values 0 to 4 form their own set and overlap the state numbers below.
    /// BXS_NO_RELATION and BXS_A_NO_STATE are both 0, and BXS_BEFORE_ACCEPTANCE and BXS_ERR_STATE
    /// are both 1.
    /// </summary>
    public const ushort BXS_NO_RELATION = 0;
    public const ushort BXS_BEFORE_ACCEPTANCE = 1;
    public const ushort BXS_ACCEPT = 2;
    public const ushort BXS_NO_ARGS = 3;
    public const ushort BXS_COMMITTED = 4;

    /// <summary>
    /// Base call states are spaced in steps of 5 or 10, so related steps share a decade; for
    /// example, the transfer outcomes CONNECT to OPINT are 120 to 125. Every value stays below
    /// BXS_A_MAX (1000), which keeps the offset ranges further down apart.
    /// </summary>
    public const ushort BXS_A_NO_STATE = 0;
    public const ushort BXS_ERR_STATE = 1;
    public const ushort BXS_A_INIT = 5;
    public const ushort BXS_A_XFER_BUILD_XF_NUM = 10;
    public const ushort BXS_A_GATHER = 20;
    public const ushort BXS_A_GATHER_VNAME = 21;
    public const ushort BXS_A_GATHER_PH_NUM = 22;
    public const ushort BXS_A_GATHER_ACCT = 23;
    public const ushort BXS_A_NOTIFY_VIEWCALL = 30;
    public const ushort BXS_A_NO_XFER_EAT_TONE = 35;
    public const ushort BXS_A_XFER_SAY = 40;
    public const ushort BXS_A_XFER_START_ACTION = 41;
    public const ushort BXS_A_XFER_DTD = 45;
    public const ushort BXS_A_XFER_LC_CHECK = 50;
    public const ushort BXS_A_XFER_LC_CHECK_DONE = 51;
    public const ushort BXS_A_XFER_NO_CALL_PROG = 60;
    public const ushort BXS_A_COMXFER_GET_DTMF = 70;
    public const ushort BXS_A_COMXFER_INITIAL_WAIT = 71;
    public const ushort BXS_A_COMXFER_DIAL = 72;
    public const ushort BXS_A_XFER_PREDIAL = 90;
    public const ushort BXS_A_XFER_DIAL_NO_CALLP = 91;
    public const ushort BXS_A_XFER_GO_OFF_HOOK = 95;
    public const ushort BXS_A_XFER_DIAL_W_CALLP = 96;
    public const ushort BXS_A_XFER_CHK_DIGITRAP = 100;
    public const ushort BXS_A_XFER_CONNECT = 120;
    public const ushort BXS_A_XFER_BUSY = 121;
    public const ushort BXS_A_XFER_DND = 122;
    public const ushort BXS_A_XFER_NOAN = 123;
    public const ushort BXS_A_XFER_NORNG = 124;
    public const ushort BXS_A_XFER_OPINT = 125;
    public const ushort BXS_A_XFER_ANNOUNCE = 150;
    public const ushort BXS_A_XFER_CONFIRM_NO = 160;
    public const ushort BXS_A_XFER_CONFIRM_YES =170;
    public const ushort BXS_A_XFER_RETURN_SEQ = 180;
    public const ushort BXS_A_XFER_END_SEQ = 185;
    public const ushort BXS_A_XFER_COMPLETE = 190;
    public const ushort BXS_A_XFER_OVERRIDE = 225;
    public const ushort BXS_A_HOLD_INIT = 250;
    public const ushort BXS_A_HOLD_CANT_HOLD = 251;
    public const ushort BXS_A_HOLD_SAY_TRY_XFER = 252;
    public const ushort BXS_A_HOLD_RESUME = 253;
    public const ushort BXS_A_HOLD_SAY_NOAN = 260;
    /// <summary>
    /// These are numbered hold series: ASK n = 300 + n, OPTS n = 310 + n and MUSIC n = 320 + n. The
    /// tenth slot (310, 320 and 330) stands for 10 and above, and MUSIC has no first entry, so 321
    /// is unassigned. For example, BXS_A_HOLD_OPTS_3 = 313.
    /// </summary>
    public const ushort BXS_A_HOLD_OPTS_ASK_1 = 301;
    public const ushort BXS_A_HOLD_OPTS_ASK_2 = 302;
    public const ushort BXS_A_HOLD_OPTS_ASK_3 = 303;
    public const ushort BXS_A_HOLD_OPTS_ASK_4 = 304;
    public const ushort BXS_A_HOLD_OPTS_ASK_5 = 305;
    public const ushort BXS_A_HOLD_OPTS_ASK_6 = 306;
    public const ushort BXS_A_HOLD_OPTS_ASK_7 = 307;
    public const ushort BXS_A_HOLD_OPTS_ASK_8 = 308;
    public const ushort BXS_A_HOLD_OPTS_ASK_9 = 309;
    public const ushort BXS_A_HOLD_OPTS_ASK_10PLUS = 310;
    public const ushort BXS_A_HOLD_OPTS_1 = 311;
    public const ushort BXS_A_HOLD_OPTS_2 = 312;
    public const ushort BXS_A_HOLD_OPTS_3 = 313;
    public const ushort BXS_A_HOLD_OPTS_4 = 314;
    public const ushort BXS_A_HOLD_OPTS_5 = 315;
    public const ushort BXS_A_HOLD_OPTS_6 = 316;
    public const ushort BXS_A_HOLD_OPTS_7 = 317;
    public const ushort BXS_A_HOLD_OPTS_8 = 318;
    public const ushort BXS_A_HOLD_OPTS_9 = 319;
    public const ushort BXS_A_HOLD_OPTS_10PLUS = 320;
    public const ushort BXS_A_HOLD_MUSIC_2 = 322;
    public const ushort BXS_A_HOLD_MUSIC_3 = 323;
    public const ushort BXS_A_HOLD_MUSIC_4 = 324;
    public const ushort BXS_A_HOLD_MUSIC_5 = 325;
    public const ushort BXS_A_HOLD_MUSIC_6 = 326;
    public const ushort BXS_A_HOLD_MUSIC_7 = 327;
    public const ushort BXS_A_HOLD_MUSIC_8 = 328;
    public const ushort BXS_A_HOLD_MUSIC_9 = 329;
    public const ushort BXS_A_HOLD_MUSIC_10PLUS = 330;
    public const ushort BXS_A_HOLD_CHOSE_LV_MSG = 350;
    public const ushort BXS_A_HOLD_CHOSE_EXT = 351;
    public const ushort BXS_A_HOLD_NO_RESPONSE = 352;

    public const ushort BXS_A_GREET_COPY_SCREEN = 400;
    public const ushort BXS_A_GREET = 410;         /* leave msg state */
    public const ushort BXS_A_RECORD_MSG = 420;    /* get msg state   */
    public const ushort BXS_A_RECORD_OFFER_EDIT = 430;
    public const ushort BXS_A_RECORD_HEAR_MSG = 440;
    public const ushort BXS_A_ASK_URGENT = 450;
    public const ushort BXS_A_SAY_MSG_SENT = 460;  /* msg left   */

    public const ushort BXS_A_MSG_LEFT = 465;

    public const ushort BXS_A_SAY_BYE = 490;       /* success */

    public const ushort BXS_A_ROUTED_SELF = 500;
    public const ushort BXS_A_ROUTED_BY_SYS = 550;

    public const ushort BXS_A_CALL_ABANDONED = 600;

    /// <summary>
    /// BXS_A_MAX is 1000, above every BXS_A_ value here, so any base state lies in 0 to 999 when an
    /// offset is added to it.
    /// </summary>
    public const ushort BXS_A_MAX = 1000;




    /// <summary>
    /// BXS_H_ codes add 4096 (0x1000) to a base state, e.g. BXS_H_XFER_SAY = 4096 + 40 = 4136.
    /// Because base states stay below 1000, an H code lies in 4096 to 5095, and code - BXS_H_OFFSET
    /// gives the base state back.
    /// </summary>
    public const ushort BXS_H_OFFSET = 4096;

    public const ushort BXS_H_XFER_SAY = BXS_H_OFFSET + BXS_A_XFER_SAY;
    public const ushort BXS_H_XFER_START_ACTION = BXS_H_OFFSET + BXS_A_XFER_START_ACTION;
    public const ushort BXS_H_XFER_DTD = BXS_H_OFFSET + BXS_A_XFER_DTD;
    public const ushort BXS_H_XFER_LC_CHECK = BXS_H_OFFSET + BXS_A_XFER_LC_CHECK;
    public const ushort BXS_H_XFER_LC_CHECK_DONE = BXS_H_OFFSET + BXS_A_XFER_LC_CHECK_DONE;
    public const ushort BXS_H_COMXFER_GET_DTMF = BXS_H_OFFSET + BXS_A_COMXFER_GET_DTMF;
    public const ushort BXS_H_COMXFER_INITIAL_WAIT = BXS_H_OFFSET + BXS_A_COMXFER_INITIAL_WAIT;
    public const ushort BXS_H_COMXFER_DIAL = BXS_H_OFFSET + BXS_A_COMXFER_DIAL;
    public const ushort BXS_H_XFER_PREDIAL = BXS_H_OFFSET + BXS_A_XFER_PREDIAL;
    public const ushort BXS_H_XFER_GO_OFF_HOOK = BXS_H_OFFSET + BXS_A_XFER_GO_OFF_HOOK;
    public const ushort BXS_H_XFER_DIAL_W_CALLP = BXS_H_OFFSET + BXS_A_XFER_DIAL_W_CALLP;
    public const ushort BXS_H_XFER_CHK_DIGITRAP = BXS_H_OFFSET + BXS_A_XFER_CHK_DIGITRAP;
    public const ushort BXS_H_XFER_CONNECT = BXS_H_OFFSET + BXS_A_XFER_CONNECT;
    public const ushort BXS_H_XFER_BUSY = BXS_H_OFFSET + BXS_A_XFER_BUSY;
    public const ushort BXS_H_XFER_DND = BXS_H_OFFSET + BXS_A_XFER_DND;
    public const ushort BXS_H_XFER_NOAN = BXS_H_OFFSET + BXS_A_XFER_NOAN;
    public const ushort BXS_H_XFER_ANNOUNCE = BXS_H_OFFSET + BXS_A_XFER_ANNOUNCE;
    public const ushort BXS_H_XFER_CONFIRM_NO = BXS_H_OFFSET + BXS_A_XFER_CONFIRM_NO;
    public const ushort BXS_H_XFER_CONFIRM_YES = BXS_H_OFFSET + BXS_A_XFER_CONFIRM_YES;
    public const ushort BXS_H_XFER_RETURN_SEQ = BXS_H_OFFSET + BXS_A_XFER_RETURN_SEQ;
    public const ushort BXS_H_XFER_END_SEQ = BXS_H_OFFSET + BXS_A_XFER_END_SEQ;
    public const ushort BXS_H_XFER_OVERRIDE = BXS_H_OFFSET + BXS_A_XFER_OVERRIDE;




    /// <summary>
    /// BXS_V_ codes add 8192 (0x2000) either to a base state or to a V-only number; for example,
    /// BXS_V_XFER_SAY = 8192 + 40 = 8232. V-only numbers start at 1010, past BXS_A_MAX, so
    /// BXS_V_OFFER_XFER1 = 9202 cannot equal any V code built from a base state (8192 to 9191). The
    /// highest value, 9732, stays well inside ushort.
    /// </summary>
    public const ushort BXS_V_OFFSET = 8192;

    public const ushort BXS_V_OFFER_XFER1 = BXS_V_OFFSET + 1010;
    public const ushort BXS_V_OFFER_XFER2 = BXS_V_OFFSET + 1020;
    public const ushort BXS_V_NOW_AVAIL = BXS_V_OFFSET + 1030;
    public const ushort BXS_V_XFER_SAY = BXS_V_OFFSET + BXS_A_XFER_SAY;
    public const ushort BXS_V_XFER_START_ACTION = BXS_V_OFFSET + BXS_A_XFER_START_ACTION;
    public const ushort BXS_V_XFER_DTD = BXS_V_OFFSET + BXS_A_XFER_DTD;
    public const ushort BXS_V_XFER_LC_CHECK = BXS_V_OFFSET + BXS_A_XFER_LC_CHECK;
    public const ushort BXS_V_XFER_LC_CHECK_DONE = BXS_V_OFFSET + BXS_A_XFER_LC_CHECK_DONE;
    public const ushort BXS_V_COMXFER_GET_DTMF = BXS_V_OFFSET + BXS_A_COMXFER_GET_DTMF;
    public const ushort BXS_V_COMXFER_INITIAL_WAIT = BXS_V_OFFSET + BXS_A_COMXFER_INITIAL_WAIT;
    public const ushort BXS_V_COMXFER_DIAL = BXS_V_OFFSET + BXS_A_COMXFER_DIAL;
    public const ushort BXS_V_XFER_PREDIAL = BXS_V_OFFSET + BXS_A_XFER_PREDIAL;
    public const ushort BXS_V_XFER_GO_OFF_HOOK = BXS_V_OFFSET + BXS_A_XFER_GO_OFF_HOOK;
    public const ushort BXS_V_XFER_DIAL_W_CALLP = BXS_V_OFFSET + BXS_A_XFER_DIAL_W_CALLP;
    public const ushort BXS_V_XFER_CHK_DIGITRAP = BXS_V_OFFSET + BXS_A_XFER_CHK_DIGITRAP;
    public const ushort BXS_V_XFER_CONNECT = BXS_V_OFFSET + BXS_A_XFER_CONNECT;
    public const ushort BXS_V_XFER_BUSY = BXS_V_OFFSET + BXS_A_XFER_BUSY;
    public const ushort BXS_V_XFER_DND = BXS_V_OFFSET + BXS_A_XFER_DND;
    public const ushort BXS_V_XFER_NOAN = BXS_V_OFFSET + BXS_A_XFER_NOAN;
    public const ushort BXS_V_XFER_ANNOUNCE = BXS_V_OFFSET + BXS_A_XFER_ANNOUNCE;
    public const ushort BXS_V_XFER_CONFIRM_NO = BXS_V_OFFSET + BXS_A_XFER_CONFIRM_NO;
    public const ushort BXS_V_XFER_CONFIRM_YES = BXS_V_OFFSET + BXS_A_XFER_CONFIRM_YES;
    public const ushort BXS_V_XFER_RETURN_SEQ = BXS_V_OFFSET + BXS_A_XFER_RETURN_SEQ;
    public const ushort BXS_V_XFER_END_SEQ = BXS_V_OFFSET + BXS_A_XFER_END_SEQ;
    public const ushort BXS_V_XFER_OVERRIDE = BXS_V_OFFSET + BXS_A_XFER_OVERRIDE;

    /// <summary>
    /// BXS_V_WEASEL uses the V-only number 1110, giving 9302, so it sits between the transfer
    /// offers (9202 to 9222) and the hold offers (9402 and 9412).
    /// </summary>
    public const ushort BXS_V_WEASEL  = BXS_V_OFFSET + 1110;

    public const ushort BXS_V_GREET_COPY_SCREEN = BXS_V_OFFSET + BXS_A_GREET_COPY_SCREEN;
    public const ushort BXS_V_GREET = BXS_V_OFFSET + BXS_A_GREET;
    public const ushort BXS_V_RECORD_MSG = BXS_V_OFFSET + BXS_A_RECORD_MSG;
    public const ushort BXS_V_RECORD_OFFER_EDIT = BXS_V_OFFSET + BXS_A_RECORD_OFFER_EDIT;
    public const ushort BXS_V_RECORD_HEAR_MSG = BXS_V_OFFSET + BXS_A_RECORD_HEAR_MSG;
    public const ushort BXS_V_ASK_URGENT = BXS_V_OFFSET + BXS_A_ASK_URGENT;
    public const ushort BXS_V_SAY_MSG_SENT = BXS_V_OFFSET + BXS_A_SAY_MSG_SENT;

    /// <summary>
    /// The hold offers use the V-only numbers 1210 and 1220, giving 9402 and 9412, clear of every V
    /// code built from a base state.
    /// </summary>
    public const ushort BXS_V_OFFER_HOLD1 = BXS_V_OFFSET + 1210;
    public const ushort BXS_V_OFFER_HOLD2 = BXS_V_OFFSET + 1220;
    public const ushort BXS_V_HOLD_INIT = BXS_V_OFFSET + BXS_A_HOLD_INIT;
    public const ushort BXS_V_HOLD_CANT_HOLD = BXS_V_OFFSET + BXS_A_HOLD_CANT_HOLD;
    public const ushort BXS_V_HOLD_SAY_NOAN = BXS_V_OFFSET + BXS_A_HOLD_SAY_NOAN;
    /// <summary>
    /// BXS_V_HOLD_OPTS and BXS_V_HOLD_MUSIC map only onto the 10PLUS entries, 8192 + 320 = 8512 and
    /// 8192 + 330 = 8522. The numbered base entries 311 to 319 and 322 to 329 have no V counterpart
    /// here.
    /// </summary>
    public const ushort BXS_V_HOLD_OPTS = BXS_V_OFFSET + BXS_A_HOLD_OPTS_10PLUS;
    public const ushort BXS_V_HOLD_MUSIC = BXS_V_OFFSET + BXS_A_HOLD_MUSIC_10PLUS;
    public const ushort BXS_V_HOLD_CHOSE_LV_MSG = BXS_V_OFFSET + BXS_A_HOLD_CHOSE_LV_MSG;
    public const ushort BXS_V_HOLD_CHOSE_EXT = BXS_V_OFFSET + BXS_A_HOLD_CHOSE_EXT;
    public const ushort BXS_V_HOLD_NO_RESPONSE = BXS_V_OFFSET + BXS_A_HOLD_NO_RESPONSE;

    /// <summary>
    /// Route offers and results use the V-only numbers 1510 to 1540, giving 9702 to 9732, the top
    /// of the V range.
    /// </summary>
    public const ushort BXS_V_OFFER_ROUTE1 = BXS_V_OFFSET + 1510;
    public const ushort BXS_V_OFFER_ROUTE2 = BXS_V_OFFSET + 1520;
    public const ushort BXS_V_SAY_ROUTED = BXS_V_OFFSET + 1530;
    public const ushort BXS_V_ROUTED_BY_CLIENT = BXS_V_OFFSET + 1540;


    /// <summary>
    /// LINE_CALLSTATE (4098 = 0x1002) and LINE_REPLY (4110 = 0x100E) fall inside the numeric span
    /// of the BXS_H_ codes, though no H code here uses either value, so a received value is told
    /// apart by context, not by range.
    /// </summary>
    internal const ushort LINE_CALLSTATE = 4098;
    internal const ushort LINE_REPLY = 4110;
    internal const uint	LINEMEDIAMODE_INTERPELRAVIO = 4;

    #region LINECALLFEATURES

    /// <summary>
    /// Call feature flags take one bit each, from 0x1 to 0x08000000, 28 in all. A feature word is
    /// tested with &amp;; for example, features &amp; LINECALLFEATURE_HOLD is nonzero when bit 10
    /// (0x400) is set.
    /// </summary>
    public const uint LINECALLFEATURE_SETTERMINAL =            0x00000001;
    public const uint LINECALLFEATURE_SETTIMEOUT =             0x00000002;
    public const uint LINECALLFEATURE_ANSWER =                 0x00000004;
    public const uint LINECALLFEATURE_DROP =                   0x00000008;
    public const uint LINECALLFEATURE_SETUPCALL =              0x00000010;
    public const uint LINECALLFEATURE_DIAL =                   0x00000020;
    public const uint LINECALLFEATURE_GENERATEDIGITS =         0x00000040;
    public const uint LINECALLFEATURE_GENERATETONE =           0x00000080;
    public const uint LINECALLFEATURE_REDIRECT =               0x00000100;
    public const uint LINECALLFEATURE_REJECT =                 0x00000200;
    public const uint LINECALLFEATURE_HOLD =                   0x00000400;
    public const uint LINECALLFEATURE_UNHOLD =                 0x00000800;
    public const uint LINECALLFEATURE_SETUPTRANSFER =          0x00001000;
    public const uint LINECALLFEATURE_COMPLETETRANSF =         0x00002000;
    public const uint LINECALLFEATURE_SETUPCONF =              0x00004000;
    public const uint LINECALLFEATURE_ADDTOCONF =              0x00008000;
    public const uint LINECALLFEATURE_REMOVEFROMCONF =         0x00010000;
    public const uint LINECALLFEATURE_PARK =                   0x00020000;
    public const uint LINECALLFEATURE_PICKUP =                 0x00040000;
    public const uint LINECALLFEATURE_RINGAIN =                0x00080000;
    public const uint LINECALLFEATURE_FORWARD =                0x00100000;
    public const uint LINECALLFEATURE_DEVSPEC =                0x00200000;
    public const uint LINECALLFEATURE_DEVSPECFEATURE =         0x00400000;
    public const uint LINECALLFEATURE_MONITORDIGITS =          0x00800000;
    public const uint LINECALLFEATURE_MONITORMEDIA =           0x01000000;
    public const uint LINECALLFEATURE_MONITORTONE =            0x02000000;
    public const uint LINECALLFEATURE_SETCALLPROG	=            0x04000000;
    public const uint LINECALLFEATURE_SETMEDIACTRL =           0x08000000;


    #endregion // LINECALLFEATURES
    #region VOXMIMETYPES

    /// <summary>
    /// Audio format bits run 0x1 to 0x400. ADPCM takes two rates, then MULAW, ALAW and LINEAR take
    /// three rates each, in the order 6, 8 and 11 kHz, so several formats can be OR-ed into one
    /// uint mask and read back with &amp;.
    /// </summary>
    public const uint ADPCM_4BIT_6KHZ =                        0x00000001;
    public const uint ADPCM_4BIT_8KHZ =                        0x00000002;
    public const uint PCM_8BIT_MULAW_6KHZ =                    0x00000004;
    public const uint PCM_8BIT_MULAW_8KHZ =                    0x00000008;
    public const uint PCM_8BIT_MULAW_11KHZ =                   0x00000010;
    public const uint PCM_8BIT_ALAW_6KHZ =                     0x00000020;
    public const uint PCM_8BIT_ALAW_8KHZ =                     0x00000040;
    public const uint PCM_8BIT_ALAW_11KHZ =                    0x00000080;
    public const uint PCM_8BIT_LINEAR_6KHZ =                   0x00000100;
    public const uint PCM_8BIT_LINEAR_8KHZ =                   0x00000200;
    public const uint PCM_8BIT_LINEAR_11KHZ =                  0x00000400;
    #endregion // VOXMIMETYPES

  }
}
