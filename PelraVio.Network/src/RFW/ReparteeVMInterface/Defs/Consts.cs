/*
 * Holds the numeric codes for the RCI and RMI sides of the interface: notification and message
 * identifiers, version fields, size limits, bit flags for status, feature and caller-info words,
 * BXS_ call-flow states and call-state codes. No code runs here; callers compare or combine these
 * values with what crosses the interface. Most members are internal, and the BXS_ state codes are
 * the public ones.
 */
namespace PelraVio.Network.RFW.ReparteeVMInterface.Defs
{
    /// <summary>
    /// Consts is a public, non-static class that holds only constants, so outside this assembly
    /// only its public BXS_ members can be reached.
    /// </summary>
    public class Consts
    {
        /// <summary>
        /// RCI and RMI message codes below reuse the same numbers (1027 is both RCI_CMD_RESULT and
        /// RMI_ENT_DELETED), so a code alone does not say which set it belongs to; these two
        /// notification ids are distinct from each other.
        /// </summary>
        internal const ushort RCI_NOTIFICATION_ID = 1;
        internal const ushort RMI_NOTIFICATION_ID = 2;
        /// <summary>
        /// Message codes are an offset plus a small step, and both offsets are 1024: RCI_STATE is
        /// 1024 + 1 and RCI_ENT_KILL2 is 1024 + 13.
        /// </summary>
        private const ushort RCI_MSG_OFFSET = 1024;
        internal const ushort RCI_STATE = 1025;
        internal const ushort RCI_SHUTDOWN = 1026;
        internal const ushort RCI_CMD_RESULT = 1027;
        internal const ushort RCI_ENT_KILL = 1028;
        internal const ushort RCI_NOTIFY_TIMEOUT = 1029;
        internal const ushort RMI_MSG_OFFSET = 1024;
        internal const ushort RMI_ENT_DELETED = 1027;
        internal const ushort RMI_ENT_ADDED = 1028;
        internal const ushort RMI_ENT_MODIFIED = 1030;
        internal const ushort RMI_ENT_SIGNIN = 1033;
        internal const ushort RMI_ENT_SIGNOUT = 1034;
        /// <summary>
        /// The RCI sign-in, sign-out and second kill codes sit at 1035 to 1037, past every RMI
        /// code, so they collide with neither another RCI code nor an RMI code.
        /// </summary>
        internal const ushort RCI_ENT_SIGNIN = 1035;
        internal const ushort RCI_ENT_SIGNOUT = 1036;
        internal const ushort RCI_ENT_KILL2 = 1037;
        /// <summary>
        /// Each side has four short version fields: a check value, major, minor and a Q value; both
        /// use 4 as the check value and differ in the other three.
        /// </summary>
        internal const short RmiVersionCheck = 4;
        internal const short RmiVersionMajor = 1;
        internal const short RmiVersionMinor = 40;
        internal const short RmiQ = 86;
        internal const short RciVersionCheck = 4;
        internal const short RciVersionMajor = 3;
        internal const short RciVersionMinor = 0;
        internal const short RciQ = 0;
        /// <summary>
        /// These are whole selector values, not bits: ForwardSearch 0 and BackwardSearch 1 are
        /// alternatives, and OR-ing them would just give BackwardSearch.
        /// </summary>
        internal const ushort RmiBookmarkSortDefault = 0;
        internal const uint ForwardSearch = 0U;
        internal const uint BackwardSearch = 1U;
        /// <summary>
        /// Where both sides define the same limit the values match: name 128, phone 64, id 11, path
        /// 128; the language-name limits exist only on the RCI side and the e-mail limits only on
        /// the RMI side.
        /// </summary>
        internal const int RCI_NAMESIZE = 128;
        internal const int RCI_PHONESIZE = 64;
        internal const int RCI_IDSIZE = 11;
        internal const int RCI_ACCTSIZE = 64;
        internal const int RCI_MAX_PATH = 128;
        internal const int RCI_LANG_SHORTNAMESIZE = 10;
        internal const int RCI_LANG_LONGNAMESIZE = 80;
        /// <summary>
        /// Type codes 3, 7 and 9 are not single bits, so these are whole values to compare, not
        /// flags; RMIERR_NOTFOUND also uses 8, the same number as TYPE_NETNODE, so a type and an
        /// error code must not share a variable.
        /// </summary>
        internal const short TYPE_GROUP = 3;
        internal const short TYPE_GUEST = 7;
        internal const short TYPE_NETNODE = 8;
        internal const short TYPE_SUBSCRIBER = 9;
        internal const short RMIERR_NOTFOUND = 8;
        internal const int RMI_MAX_PATH = 128;
        internal const int RMI_PHONESIZE = 64;
        internal const int RMI_NAMESIZE = 128;
        internal const int RMI_IDSIZE = 11;
        internal const int RMI_MAX_EMAIL_PO_SIZE = 25;
        internal const int RMI_MAX_EMAIL_NAME_SIZE = 25;
        internal const int RMI_MAX_EMAIL_PASSWORD_SIZE = 25;
        /// <summary>
        /// Each SS_ value is one bit of a 32-bit status word, so flags combine with OR and are
        /// tested with AND: SS_ISREMOTE | SS_PLUSNET is 4096 + 16384 = 20480, and SS_NO_FLAGS is
        /// the empty word. The SS_MAY_ fax and e-mail bits hold the same values as their SF2_
        /// counterparts.
        /// </summary>
        internal const uint SS_NO_FLAGS = 0U;
        internal const uint SS_INVIEWMAIL = 1U;
        internal const uint SS_INREPARTEE = 2U;
        internal const uint SS_INVIEWCALL = 4U;
        internal const uint SS_OWNEDGROUP = 8U;
        internal const uint SS_PUBLICGROUP = 16U;
        internal const uint SS_MAY_SND_FAX = 32U;
        internal const uint SS_MAY_RCV_FAX = 64U;
        internal const uint SS_MAY_SND_EMAIL = 256U;
        internal const uint SS_MAY_RCV_EMAIL = 512U;
        internal const uint SS_ISREMOTE = 4096U;
        internal const uint SS_NODEFAILED = 8192U;
        internal const uint SS_PLUSNET = 16384U;
        internal const uint SS_AMIS = 32768U;
        internal const uint SS_ISHOTELGUEST = 65536U;
        /// <summary>
        /// SF_ flags are single bits in a signed int; the highest, SF_REMOTE_URGENT at 16777216, is
        /// bit 24, well below the sign bit, so any combination stays positive.
        /// </summary>
        internal const int SF_NO_FLAGS = 0;
        internal const int SF_URG_MSG = 1;
        internal const int SF_PRV_MSG = 2;
        internal const int SF_FUT_MSG = 4;
        internal const int SF_RCT_REQ = 8;
        internal const int SF_ALWAYS_RET_RCT = 16;
        internal const int SF_DO_LAMPS = 32;
        internal const int SF_ADVANCED = 64;
        internal const int SF_REVIEW = 128;
        internal const int SF_SEND_MSGS = 256;
        internal const int SF_GREETING = 512;
        internal const int SF_MSG_LEN = 1024;
        internal const int SF_GST_ONLY = 2048;
        internal const int SF_NOT_IN_DIR = 4096;
        internal const int SF_CALL_PUB = 8192;
        internal const int SF_BY_EXT = 16384;
        internal const int SF_REDIRECT = 32768;
        internal const int SF_NO_CONFIRM = 65536;
        internal const int SF_NO_SYS_GRP = 131072;
        internal const int SF_H_GST = 262144;
        internal const int SF_SYS_MGR = 524288;
        internal const int SF_GETS_PUB = 1048576;
        internal const int SF_CALL_RCT = 2097152;
        internal const int SF_NO_LONG_DISTANCE = 4194304;
        internal const int SF_REMOTE_MESSAGES = 8388608;
        internal const int SF_REMOTE_URGENT = 16777216;
        /// <summary>
        /// SF2_ flags form a second word whose values overlap the SF_ set (SF2_FAX_MAIL_KEY and
        /// SF_URG_MSG are both 1), so an SF2_ bit is meaningful only when tested against that
        /// second word.
        /// </summary>
        internal const int SF2_FAX_MAIL_KEY = 1;
        internal const int SF2_FAX_LIB_KEY = 2;
        internal const int SF2_VIEW_FAX_KEY = 4;
        internal const int SF2_EMAIL_KEY = 8;
        internal const int SF2_FAX_RUNNING = 16;
        internal const int SF2_MAY_SND_FAX = 32;
        internal const int SF2_MAY_RCV_FAX = 64;
        internal const int SF2_EMAIL_RUNNING = 128;
        internal const int SF2_MAY_SND_EMAIL = 256;
        internal const int SF2_MAY_RCV_EMAIL = 512;
        internal const int SF2_ENT_HAS_PFB = 1024;
        internal const int SF2_MAY_LIVE_RECORD = 2048;
        internal const int RmiPermanantIdSize = 8;
        /// <summary>
        /// CALLER_ flags form three four-bit groups, each ordered base, CID, DB, TTS: name in bits
        /// 0 to 3, phone in 4 to 7 and account in 8 to 11. Each phone flag is its name counterpart
        /// shifted left by 4, so CALLER_SPNAME_DB 4 &lt;&lt; 4 gives CALLER_PHONE_DB 64. Bits 12 to
        /// 15 hold the asked and voice-name flags.
        /// </summary>
        internal const uint CALLER_SPNAME = 1U;
        internal const uint CALLER_SPNAME_CID = 2U;
        internal const uint CALLER_SPNAME_DB = 4U;
        internal const uint CALLER_SPNAME_TTS = 8U;
        internal const uint CALLER_PHONE = 16U;
        internal const uint CALLER_PHONE_CID = 32U;
        internal const uint CALLER_PHONE_DB = 64U;
        internal const uint CALLER_PHONE_TTS = 128U;
        internal const uint CALLER_ACCT = 256U;
        internal const uint CALLER_ACCT_CID = 512U;
        internal const uint CALLER_ACCT_DB = 1024U;
        internal const uint CALLER_ACCT_TTS = 2048U;
        internal const uint CALLER_ASKED_PHONE = 4096U;
        internal const uint CALLER_ASKED_ACCT = 8192U;
        internal const uint CALLER_VOICENAME = 16384U;
        internal const uint CALLER_ASKED_VOICENAME = 32768U;
        internal const int _InvalidSessionId = 0;
        /// <summary>
        /// These five values, 0 to 4, reuse the numbers of BXS_A_NO_STATE and BXS_ERR_STATE, so 0
        /// or 1 means different things depending on which set a field holds.
        /// </summary>
        public const ushort BXS_NO_RELATION = 0;
        public const ushort BXS_BEFORE_ACCEPTANCE = 1;
        public const ushort BXS_ACCEPT = 2;
        public const ushort BXS_NO_ARGS = 3;
        public const ushort BXS_COMMITTED = 4;
        public const ushort BXS_A_NO_STATE = 0;
        public const ushort BXS_ERR_STATE = 1;
        /// <summary>
        /// BXS_A_ states run from 5 up to BXS_A_MAX at 1000: values 10 to 225 cover gathering and
        /// transfer, 250 to 352 hold, 400 to 490 greeting and recording, and 500 to 600 routing and
        /// abandonment.
        /// </summary>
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
        public const ushort BXS_A_XFER_CONFIRM_YES = 170;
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
        /// The last digit of a hold option state is its count: ASK_n is 300 + n, OPTS_n is 310 + n
        /// and MUSIC_n is 320 + n, so n = 4 gives 304, 314 and 324. The 10PLUS entries sit at 310,
        /// 320 and 330, right after each group's 9 value.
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
        public const ushort BXS_A_GREET = 410;
        public const ushort BXS_A_RECORD_MSG = 420;
        public const ushort BXS_A_RECORD_OFFER_EDIT = 430;
        public const ushort BXS_A_RECORD_HEAR_MSG = 440;
        public const ushort BXS_A_ASK_URGENT = 450;
        public const ushort BXS_A_SAY_MSG_SENT = 460;
        public const ushort BXS_A_MSG_LEFT = 465;
        public const ushort BXS_A_SAY_BYE = 490;
        public const ushort BXS_A_ROUTED_SELF = 500;
        public const ushort BXS_A_ROUTED_BY_SYS = 550;
        public const ushort BXS_A_CALL_ABANDONED = 600;
        public const ushort BXS_A_MAX = 1000;
        /// <summary>
        /// Each BXS_H_ code is BXS_H_OFFSET plus the matching BXS_A_ code: BXS_H_XFER_SAY is 4096 +
        /// 40 = 4136 and BXS_H_XFER_OVERRIDE is 4096 + 225 = 4321. Since BXS_A_MAX is 1000, H codes
        /// stay between 4096 and 5096, and a new H state is its A value plus 4096.
        /// </summary>
        public const ushort BXS_H_OFFSET = 4096;
        public const ushort BXS_H_XFER_SAY = 4136;
        public const ushort BXS_H_XFER_START_ACTION = 4137;
        public const ushort BXS_H_XFER_DTD = 4141;
        public const ushort BXS_H_XFER_LC_CHECK = 4146;
        public const ushort BXS_H_XFER_LC_CHECK_DONE = 4147;
        public const ushort BXS_H_COMXFER_GET_DTMF = 4166;
        public const ushort BXS_H_COMXFER_INITIAL_WAIT = 4167;
        public const ushort BXS_H_COMXFER_DIAL = 4168;
        public const ushort BXS_H_XFER_PREDIAL = 4186;
        public const ushort BXS_H_XFER_GO_OFF_HOOK = 4191;
        public const ushort BXS_H_XFER_DIAL_W_CALLP = 4192;
        public const ushort BXS_H_XFER_CHK_DIGITRAP = 4196;
        public const ushort BXS_H_XFER_CONNECT = 4216;
        public const ushort BXS_H_XFER_BUSY = 4217;
        public const ushort BXS_H_XFER_DND = 4218;
        public const ushort BXS_H_XFER_NOAN = 4219;
        public const ushort BXS_H_XFER_ANNOUNCE = 4246;
        public const ushort BXS_H_XFER_CONFIRM_NO = 4256;
        public const ushort BXS_H_XFER_CONFIRM_YES = 4266;
        public const ushort BXS_H_XFER_RETURN_SEQ = 4276;
        public const ushort BXS_H_XFER_END_SEQ = 4281;
        public const ushort BXS_H_XFER_OVERRIDE = 4321;
        /// <summary>
        /// BXS_V_ codes follow the same rule with an 8192 offset (BXS_V_GREET is 8192 + 410 =
        /// 8602). BXS_V_HOLD_OPTS and BXS_V_HOLD_MUSIC map onto the 10PLUS values 320 and 330.
        /// BXS_V_OFFER_XFER1 at 9202 is 8192 + 1010, past BXS_A_MAX, so it has no BXS_A_
        /// counterpart.
        /// </summary>
        public const ushort BXS_V_OFFSET = 8192;
        /// <summary>
        /// The V-only codes above 9192 step by 10 inside blocks of 100: 9202 to 9222 for transfer
        /// offers, 9302, 9402 and 9412 for hold offers, and 9502 to 9532 for routing.
        /// </summary>
        public const ushort BXS_V_OFFER_XFER1 = 9202;
        public const ushort BXS_V_OFFER_XFER2 = 9212;
        public const ushort BXS_V_NOW_AVAIL = 9222;
        public const ushort BXS_V_XFER_SAY = 8232;
        public const ushort BXS_V_XFER_START_ACTION = 8233;
        public const ushort BXS_V_XFER_DTD = 8237;
        public const ushort BXS_V_XFER_LC_CHECK = 8242;
        public const ushort BXS_V_XFER_LC_CHECK_DONE = 8243;
        public const ushort BXS_V_COMXFER_GET_DTMF = 8262;
        public const ushort BXS_V_COMXFER_INITIAL_WAIT = 8263;
        public const ushort BXS_V_COMXFER_DIAL = 8264;
        public const ushort BXS_V_XFER_PREDIAL = 8282;
        public const ushort BXS_V_XFER_GO_OFF_HOOK = 8287;
        public const ushort BXS_V_XFER_DIAL_W_CALLP = 8288;
        public const ushort BXS_V_XFER_CHK_DIGITRAP = 8292;
        public const ushort BXS_V_XFER_CONNECT = 8312;
        public const ushort BXS_V_XFER_BUSY = 8313;
        public const ushort BXS_V_XFER_DND = 8314;
        public const ushort BXS_V_XFER_NOAN = 8315;
        public const ushort BXS_V_XFER_ANNOUNCE = 8342;
        public const ushort BXS_V_XFER_CONFIRM_NO = 8352;
        public const ushort BXS_V_XFER_CONFIRM_YES = 8362;
        public const ushort BXS_V_XFER_RETURN_SEQ = 8372;
        public const ushort BXS_V_XFER_END_SEQ = 8377;
        public const ushort BXS_V_XFER_OVERRIDE = 8417;
        public const ushort BXS_V_WEASEL = 9302;
        public const ushort BXS_V_GREET_COPY_SCREEN = 8592;
        public const ushort BXS_V_GREET = 8602;
        public const ushort BXS_V_RECORD_MSG = 8612;
        public const ushort BXS_V_RECORD_OFFER_EDIT = 8622;
        public const ushort BXS_V_RECORD_HEAR_MSG = 8632;
        public const ushort BXS_V_ASK_URGENT = 8642;
        public const ushort BXS_V_SAY_MSG_SENT = 8652;
        public const ushort BXS_V_OFFER_HOLD1 = 9402;
        public const ushort BXS_V_OFFER_HOLD2 = 9412;
        public const ushort BXS_V_HOLD_INIT = 8442;
        public const ushort BXS_V_HOLD_CANT_HOLD = 8443;
        public const ushort BXS_V_HOLD_SAY_NOAN = 8452;
        public const ushort BXS_V_HOLD_OPTS = 8512;
        public const ushort BXS_V_HOLD_MUSIC = 8522;
        public const ushort BXS_V_HOLD_CHOSE_LV_MSG = 8542;
        public const ushort BXS_V_HOLD_CHOSE_EXT = 8543;
        public const ushort BXS_V_HOLD_NO_RESPONSE = 8544;
        public const ushort BXS_V_OFFER_ROUTE1 = 9502;
        public const ushort BXS_V_OFFER_ROUTE2 = 9512;
        public const ushort BXS_V_SAY_ROUTED = 9522;
        public const ushort BXS_V_ROUTED_BY_CLIENT = 9532;
        /// <summary>
        /// LINE_CALLSTATE and LINE_REPLY are whole codes, not bits. Each LINECALLSTATE_ value is a
        /// distinct single bit, so one AND can test a state word against several states; the list
        /// is not in value order, since ONHOLDPENDCONF at 4096 follows ONHOLDPENDTRANS at 8192.
        /// </summary>
        internal const ushort LINE_CALLSTATE = 4098;
        internal const ushort LINE_REPLY = 4110;
        /// <summary>
        /// This media-mode value belongs to a different word from the call states, even though 4
        /// also equals LINECALLSTATE_ACCEPTED.
        /// </summary>
        internal const uint LINEMEDIAMODE_INTERPELRAVIO = 4U;
        internal const uint LINECALLSTATE_IDLE = 1U;
        internal const uint LINECALLSTATE_OFFERING = 2U;
        internal const uint LINECALLSTATE_ACCEPTED = 4U;
        internal const uint LINECALLSTATE_DIALTONE = 8U;
        internal const uint LINECALLSTATE_DIALING = 16U;
        internal const uint LINECALLSTATE_BUSY = 64U;
        internal const uint LINECALLSTATE_CONNECTED = 256U;
        internal const uint LINECALLSTATE_ONHOLDPENDTRANS = 8192U;
        internal const uint LINECALLSTATE_ONHOLDPENDCONF = 4096U;
        /// <summary>
        /// At 16384, DISCONNECTED is the highest call-state bit defined here.
        /// </summary>
        internal const uint LINECALLSTATE_DISCONNECTED = 16384U;
    }
}
