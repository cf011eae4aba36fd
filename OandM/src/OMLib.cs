/*
 * Wraps the native CygnusOM library so managed callers can read and change settings named for
 * extensions, trunks, keys, ACD groups and forwarding. Each public Get or Set method calls a
 * DllImport entry point with one of the delegate fields built in the constructor, and returns the
 * library's immediate code. When the library calls that delegate, the matching handler reads count
 * fixed-width records from the pointer it is given, decodes them into managed arrays and raises
 * the matching event. Set methods that take arrays pack records into one AllocHGlobal block, pass
 * its address and count, then free it. Every Set completion returns through SetResultProc.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace OandM
{
    /// <summary>
    /// One instance owns the callback delegates and the events they raise. A request made through
    /// an instance reports back only to that instance's listeners, because it hands its own
    /// delegate fields to the library.
    /// </summary>
    public class OMLib
    {
        //#######################
        //# Class Constants
        //#######################
        public const int OM_OK                                  = 0x00000001;

        public const int OM_PORT_DEFAULT                        = 0;

        /// <summary>
        /// Apart from OM_MAX_EXTNO, none of the Get or Set methods compares an argument or a
        /// returned count with these bounds, so out-of-range values go to the library as given.
        /// </summary>
        public const int OM_MAX_FUNCKEY = 48;
        public const int OM_MAX_TEXTNO                          = 20;
        public const int OM_MAX_DSSCONSOLENO                    = 32;
        public const int OM_MAX_DSSKEY                          = 60;
        public const int OM_MAX_ACDOPRMODE                      = 8;
        public const int OM_MAX_ACDGRPNO                        = 64;
        public const int OM_MAX_OPRMODE                         = 8;
        public const int OM_MAX_OPRGRPNO                        = 32;
        /// <summary>
        /// SetFollowMe and FollowMeProc also use this value as the byte width of each follow-me
        /// number slot. Changing it changes that buffer layout on both sides; at 512, slot 2 starts
        /// at offset 1024.
        /// </summary>
        public const int OM_MAX_EXTNO                           = 512;
        public const int OM_MAX_TRANSMODE                       = 5;
        public const int OM_MAX_FOLLOWMENO                      = 511;
        public const int OM_MAX_TRUNKNO                         = 200;
        public const int OM_MAX_VIRTUALEXTNO                    = 256;
        public const int OM_MAX_INCOMIGGRP                      = 100;
        public const int OM_MAX_PER_GREETINGMSG                 = 8;
        public const int OM_MAX_SYSABRV_BINNO                   = 1999;
        public const int OM_MAX_TRUNKGRPNO                      = 100;
        public const int OM_MAX_STABRV_BINNO                    = 20;
        public const int OM_MAX_TELBOOKGRPNO                    = 20;
        public const int OM_MAX_TELBOOKNO = 100;
        public const int OM_MAX_TELBOOKMEMORY = 300;

        /// <summary>
        /// Several of these byte counts feed SizeConst in the interop structs below. Changing one
        /// changes Marshal.SizeOf for those structs, and with it every record stride computed from
        /// that size.
        /// </summary>
        public const int OM_STR_FUNCNO                          = 4;
        public const int OM_STR_FUNCEXDATA                      = 25;
        public const int OM_STR_FUNCNAME                        = 128;
        public const int OM_STR_PROGNO                          = 9;
        public const int OM_STR_SERVICECODE                     = 9;
        public const int OM_STR_TXTDATA                         = 193;
        public const int OM_STR_CYGNUS_USERID                   = 11;
        public const int OM_STR_CYGNUS_PASSWORD                 = 9;
        public const int OM_STR_TRUNKNO                         = 4;
        /// <summary>
        /// Besides sizing every extension-number field, this is the literal step that
        /// ExtensionsProc and VirtualExtProc use between slots, so it has to equal the library's
        /// slot width.
        /// </summary>
        public const int OM_STR_EXTNO                           = 9;
        public const int OM_STR_EXTNAME                         = 49;
        public const int OM_STR_EXTMBNAME                       = 49;
        public const int OM_STR_IPADDR                          = 64;
        public const int OM_STR_PORTNO                          = 64;
        public const int OM_STR_ABRV_DIALDATA                   = 37;
        public const int OM_STR_ABRV_DIALNAME                   = 13;
        public const int OM_STR_ABRV_DISTNO                     = 37;
        public const int OM_STR_TELBOOK_DIALDATA                = 37;
        public const int OM_STR_TELBOOK_DIALNAME                = 13;
        public const int OM_STR_TELBOOKNAME                     = 7;
        public const int OM_STR_TELBOOKGRPNAME                  = 13;
        public const int OM_STR_SOFTVER                         = 6;
        public const int OM_STR_SOFTRLDATE                      = 21;

        /// <summary>
        /// Most features have a Get value whose decimal form ends in 1 and a Set value one higher,
        /// with features spaced ten apart. For example, OM_GETCALLFORWARD is 0x8D (141) and
        /// OM_SETCALLFORWARD is 0x8E (142).
        /// </summary>
        public const int OM_REGISTCYGNUSDATA                    = 0x0000000B;
        public const int OM_GETSERVICECODELIST                  = 0x00000015;
        public const int OM_GETTRUNKNODEVCAPS                   = 0x0000001F;
        public const int OM_GETEXTNODEVCAPS                     = 0x00000029;
        public const int OM_GETVIRTUALEXTNODEVCAPS              = 0x00000033;
        public const int OM_GETEXTENSIONNAME                    = 0x0000003D;
        public const int OM_SETEXTENSIONNAME                    = 0x0000003E;
        public const int OM_GETPROGRAMMABLEFUNCTIONKEY          = 0x00000047;
        public const int OM_SETPROGRAMMABLEFUNCTIONKEY          = 0x00000048;
        public const int OM_GETTEXTMESSAGESSETUP                = 0x00000051;
        public const int OM_SETTEXTMESSAGESSETUP                = 0x00000052;
        public const int OM_GETDSSKEYASSIGNMENT                 = 0x0000005B;
        public const int OM_SETDSSKEYASSIGNMENT                 = 0x0000005C;
        public const int OM_GETACDAGENTEXTFORACDGRP             = 0x00000065;
        public const int OM_SETACDAGENTEXTFORACDGRP             = 0x00000066;
        public const int OM_GETINCOMINGGRPFORACDGRP             = 0x0000006F;
        public const int OM_SETINCOMINGGRPFORACDGRP             = 0x00000070;
        public const int OM_GETPERSONALGREETINGMESSAGE          = 0x00000079;
        public const int OM_SETPERSONALGREETINGMESSAGE          = 0x0000007A;
        public const int OM_GETNIGHTMODESWITCHING               = 0x00000083;
        public const int OM_SETNIGHTMODESWITCHING               = 0x00000084;
        public const int OM_GETCALLFORWARD                      = 0x0000008D;
        public const int OM_SETCALLFORWARD                      = 0x0000008E;
        public const int OM_GETFOLLOWME                         = 0x00000097;
        public const int OM_SETFOLLOWME                         = 0x00000098;
        public const int OM_GETDONOTDISTURB                     = 0x000000A1;
        public const int OM_SETDONOTDISTURB                     = 0x000000A2;
        public const int OM_GETMYTEXTMESSAGES                   = 0x000000AB;
        public const int OM_SETMYTEXTMESSAGES                   = 0x000000AC;
        public const int OM_SETEXTGRPPILOTNO                    = 0x000000B6;
        public const int OM_SETDISPLAYLANGUAGE                  = 0x000000C0;
        public const int OM_GETEXTGRPASSIGNMENTLIST             = 0x000000C9;
        public const int OM_SETEXTGRPASSIGNMENT                 = 0x000000CA;
        public const int OM_GETCALLFORWARDSD                    = 0x000000D3;
        public const int OM_SETCALLFORWARDSD                    = 0x000000D4;
        public const int OM_GETTRUNKACCESSCODE                  = 0x000000DD;
        public const int OM_GETCCISOFFICECODE                   = 0x000000E7;
        public const int OM_GETALLEXTENSIONNAME                 = 0x000000F1;
        public const int OM_GETALLACDAGENTEXTFORACDGRP          = 0x000000FB;
        public const int OM_GETEXTERNALTCPPORT                  = 0x00000105;
        public const int OM_SETEXTERNALTCPPORT                  = 0x00000106;
        public const int OM_GETDUPLICATETERMIPPRMITGRP          = 0x0000010F;
        public const int OM_SETDUPLICATETERMIPPRMITGRP          = 0x00000110;
        public const int OM_GETPBRECVTERMTYPE                   = 0x00000119;
        public const int OM_SETPBRECVTERMTYPE                   = 0x0000011A;
        public const int OM_GETSIPTRKDTMFRELAYMODE              = 0x00000123;
        public const int OM_SETSIPTRKDTMFRELAYMODE              = 0x00000124;
        public const int OM_GETSIPEXTDTMFRELAYMODE              = 0x0000012D;
        public const int OM_SETSIPEXTDTMFRELAYMODE              = 0x0000012E;
        public const int OM_GETEXTGRPDATA                       = 0x00000137;
        public const int OM_SETEXTGRPDATA                       = 0x00000138;
        public const int OM_GETMLTSYSTEMOPTION                  = 0x00000141;
        public const int OM_SETMLTSYSTEMOPTION                  = 0x00000142;
        public const int OM_GETEXTSERVICECLASS                  = 0x0000014B;
        public const int OM_SETEXTSERVICECLASS                  = 0x0000014C;
        public const int OM_GETOUTGOINGCALLSERVICE              = 0x00000155;
        public const int OM_SETOUTGOINGCALLSERVICE              = 0x00000156;
        public const int OM_GETSUPPLEMENTARYSERVICE             = 0x0000015F;
        public const int OM_SETSUPPLEMENTARYSERVICE             = 0x00000160;
        public const int OM_GETCCPUIPADDR                       = 0x00000169;
        public const int OM_GETRTPIPADDR                        = 0x00000173;
        public const int OM_GETMAINSOFTVERSION                  = 0x0000017D;
        public const int OM_GETTERMTYPE                         = 0x00000187;
        public const int OM_GETALLTERMTYPE                      = 0x00000191;

        //#######################
        //# Events
        //#######################
        public event SvcCodeEvent OnServiceCodeResult;
        public event TrunkEvent OnTrunkResult;
        public event ExtensionEvent OnExtensionResult;
        public event VirtualExtEvent OnVirtualExtResult;
        public event AllExtNameEvent OnAllExtensionNameResult;
        public event ExtNameEvent OnExtensionNameResult;
        public event ProgKeyEvent OnProgramKeyResult;
        public event TextMsgEvent OnTextMsgResult;
        public event DssKeyEvent OnDssKeyResult;
        /// <summary>
        /// Raised for Register and for every Set method, because all of them pass mySetCallback. A
        /// listener can tell which request finished only from the funcId argument.
        /// </summary>
        public event SetResultEvent OnSetResult;
        /// <summary>
        /// These two events carry different shapes. OnAllAgentGroupResult carries one AllAcdModeDef
        /// per extension with its raw flag words, while OnAgentGroupResult carries mode and group
        /// pairs for one extension.
        /// </summary>
        public event AllAcdAgentForGrpEvent OnAllAgentGroupResult;
        public event AcdAgentForGrpEvent OnAgentGroupResult;
        public event AcdIncomingForGrpEvent OnIncomingRingGrpResult;
        public event PersonalGreetEvent OnPersonalGreetingResult;
        public event NightModeEvent OnNightModeResult;
        public event ForwardEvent OnForwardResult;
        public event FollowMeEvent OnFollowMeResult;
        public event DndEvent OnDndResult;
        /// <summary>
        /// Every Get result and every Set result is delivered through these events, on whatever
        /// thread the native library uses to call back.
        /// </summary>
        public event MyTextMsgEvent OnMyTextMsgResult;
        /// <summary>
        /// Raised by TermTypeProc with the native uint cast to OMTerminalType.
        /// </summary>
        public event GetTermTypeEvent OnGetTermTypeResult;

        // Callback Functions
        private SetCallback mySetCallback;
        private SvcCodeCallback mySvcCodeCallback;
        private TrunkCallback myTrunkCallback;
        private ExtensionCallback myExtCallback;
        private VirtualExtCallback myVirtualCallback;
        private AllExtNameCallback myAllExtNameCallback;
        private ExtNameCallback myExtNameCallback;
        private ProgKeyCallback myProgKeyCallback;
        private TextMsgCallback myGetTextCallback;
        private DssKeyCallback myDssCallback;
        private AllAcdAgentForGrpCallback myAllAcdGroupCallback;
        private AcdAgentForGrpCallback myAcdGroupCallback;
        private AcdIncomingForGrpCallback myAcdIncomingCallback;
        private MyTextMsgCallback myGetMyTextCallback;
        private DndCallback myDndCallback;
        private FollowMeCallback myFollowMeCallback;
        private ForwardCallback myFwdCallback;
        private NightModeCallback myNightCallback;
        private PersonalGreetCallback myGreetCallback;
        private GetTermTypeCallback myGetTermTypeCallback;

        //#######################
        //# DllImports
        //#######################
        [DllImport("CygnusOM")]
        public static extern int OM_RegistCygnusData( SetCallback cbFunc, string IPaddress, string PortNo, bool IPv6flag, uint Destination, string UserID, string Password );

        /// <summary>
        /// Every import here uses default P/Invoke marshalling: strings go as zero-terminated ANSI
        /// text, a bool such as Register's IPv6flag goes as a 4-byte value, and each delegate goes
        /// as a native function pointer. The library is located on first call, which is when
        /// DllNotFoundException or EntryPointNotFoundException can appear.
        /// </summary>
        [DllImport("CygnusOM")]
        public static extern int OM_GetServiceCodeList( SvcCodeCallback cbFunc );

        [DllImport("CygnusOM")]
        public static extern int OM_GetTrunkNoDevCaps( TrunkCallback cbFunc );

        [DllImport("CygnusOM")]
        public static extern int OM_GetExtNoDevCaps( ExtensionCallback cbFunc );

        [DllImport("CygnusOM")]
        public static extern int OM_GetVirtualExtNoDevCaps( VirtualExtCallback cbFunc );

        [DllImport("CygnusOM")]
        public static extern int OM_SetDisplayLanguage( SetCallback cbFunc, string ExtNo, uint LanguageType );

        [DllImport("CygnusOM")]
        public static extern int OM_GetAllExtensionName( AllExtNameCallback cbFunc );

        [DllImport("CygnusOM")]
        public static extern int OM_GetExtensionName( ExtNameCallback cbFunc, string ExtNo );

        [DllImport("CygnusOM")]
        public static extern int OM_SetExtensionName( SetCallback cbFunc, string ExtNo, string Name, string NameFullChar );

        [DllImport("CygnusOM")]
        public static extern int OM_GetProgrammableFunctionKey( ProgKeyCallback cbFunc, string ExtNo );

        /// <summary>
        /// aryFunctionItem points at ItemNum back-to-back FunctionItem records written by
        /// SetProgrammableKeys.
        /// </summary>
        [DllImport("CygnusOM")]
        public static extern int OM_SetProgrammableFunctionKey( SetCallback cbFunc, string ExtNo, IntPtr aryFunctionItem, uint ItemNum );

        [DllImport("CygnusOM")]
        public static extern int OM_GetTextMessagesSetup( TextMsgCallback cbFunc );

        [DllImport("CygnusOM")]
        public static extern int OM_SetTextMessagesSetup( SetCallback cbFunc, IntPtr aryTxtMsgItem, uint ItemNum );

        [DllImport("CygnusOM")]
        public static extern int OM_GetDSSKeyAssignment( DssKeyCallback cbFunc, uint DSSConsoleNo);

        /// <summary>
        /// DSSConsoleNo travels as a uint, which is why GetDssKeys and SetDssKeys convert their int
        /// argument first.
        /// </summary>
        [DllImport("CygnusOM")]
        public static extern int OM_SetDSSKeyAssignment( SetCallback cbFunc, uint DSSConsoleNo, IntPtr aryDSSKeyItem, uint ItemNum );

        [DllImport("CygnusOM")]
        public static extern int OM_GetAllACDAgentExtForACDGrp( AllAcdAgentForGrpCallback cbFunc );

        [DllImport("CygnusOM")]
        public static extern int OM_GetACDAgentExtForACDGrp( AcdAgentForGrpCallback cbFunc, string ExtNo );

        [DllImport("CygnusOM")]
        public static extern int OM_SetACDAgentExtForACDGrp( SetCallback cbFunc, string ExtNo, IntPtr aryMyACDOperationModeItem, uint ItemNum );

        [DllImport("CygnusOM")]
        public static extern int OM_GetIncomingGrpForACDGrp( AcdIncomingForGrpCallback cbFunc, uint IncomingRingGroupNo );

        [DllImport("CygnusOM")]
        public static extern int OM_SetIncomingGrpForACDGrp( SetCallback cbFunc, uint IncomingRingGroupNo, IntPtr aryACDOperationModeItem, uint ItemNum );

        [DllImport("CygnusOM")]
        public static extern int OM_GetPersonalGreetingMessage( PersonalGreetCallback cbFunc, string ExtNo );

        [DllImport("CygnusOM")]
        public static extern int OM_SetPersonalGreetingMessage( SetCallback cbFunc, string ExtNo, uint Msg );

        [DllImport("CygnusOM")]
        public static extern int OM_GetNightModeSwitching( NightModeCallback cbFunc);

        /// <summary>
        /// aryOperationModeGroupItem holds 8-byte OprModeGroupItem records built by
        /// SetNightModeSwitching.
        /// </summary>
        [DllImport("CygnusOM")]
        public static extern int OM_SetNightModeSwitching( SetCallback cbFunc, IntPtr aryOperationModeGroupItem, uint ItemNum );

        [DllImport("CygnusOM")]
        public static extern int OM_GetCallForward( ForwardCallback cbFunc, string ExtNo );

        /// <summary>
        /// aryForwardItem holds ForwardItem records placed Marshal.SizeOf(ForwardItem) bytes apart.
        /// </summary>
        [DllImport("CygnusOM")]
        public static extern int OM_SetCallForward( SetCallback cbFunc, string ExtNo, IntPtr aryForwardItem, uint ItemNum );

        [DllImport("CygnusOM")]
        public static extern int OM_GetFollowMe( FollowMeCallback cbFunc, string ExtNo );

        /// <summary>
        /// OnOff is sent as 1 or 0. aryFollowMeNo holds ItemNum slots that are OM_MAX_EXTNO bytes
        /// wide, not records the size of ExtString.
        /// </summary>
        [DllImport("CygnusOM")]
        public static extern int OM_SetFollowMe( SetCallback cbFunc, string ExtNo, uint OnOff, IntPtr aryFollowMeNo, uint ItemNum );

        [DllImport("CygnusOM")]
        public static extern int OM_GetDoNotDisturb( DndCallback cbFunc, string ExtNo );

        [DllImport("CygnusOM")]
        public static extern int OM_SetDoNotDisturb( SetCallback cbFunc, string ExtNo, uint DisturbMode );

        [DllImport("CygnusOM")]
        public static extern int OM_GetMyTextMessages( MyTextMsgCallback cbFunc, string ExtNo );

        /// <summary>
        /// AddData is a managed string that P/Invoke marshals as ANSI text, whereas the array Set
        /// methods encode their byte fields as UTF-8.
        /// </summary>
        [DllImport("CygnusOM")]
        public static extern int OM_SetMyTextMessages( SetCallback cbFunc, string ExtNo, uint MsgNo, string AddData );

        /// <summary>
        /// Its result arrives in TermTypeProc through myGetTermTypeCallback.
        /// </summary>
        [DllImport("CygnusOM")]
        public static extern int OM_GetTermType( GetTermTypeCallback cbFunc, string ExtNo );

        //#######################
        //# Class to Manage Interop Structures
        //#######################

        #region CLASS MANAGEMENT

        public enum OMDestination
        {
            /// <summary>
            /// Register takes dest as a raw uint, so a caller using this enum casts it; for
            /// example, (uint)OMDestination.General sends 3.
            /// </summary>
            Japan = 1,
            NorthAmerica = 2,
            General = 3,
            IPK2 = 4,
            Australia = 5,
            Philips = 6,
            Asia = 7,
        };

        /// <summary>
        /// Each callback delegate is created once and kept in a field for the life of this object,
        /// so the garbage collector cannot collect it while native code may still call it. Passing
        /// a new delegate per call would risk a crash when the library calls back later.
        /// </summary>
        public OMLib()
        {
            // Each delegate wraps an instance handler of this object. A callback therefore raises
            // the events of the OMLib whose field was passed to the library.
            mySetCallback = new SetCallback( SetResultProc );
            mySvcCodeCallback = new SvcCodeCallback( SvcCodesProc );
            myTrunkCallback = new TrunkCallback( TrunksProc );
            myExtCallback = new ExtensionCallback( ExtensionsProc );
            myVirtualCallback = new VirtualExtCallback( VirtualExtProc );
            myAllExtNameCallback = new AllExtNameCallback(AllExtNameProc);
            myExtNameCallback = new ExtNameCallback(ExtNameProc);
            myProgKeyCallback = new ProgKeyCallback(ProgKeyProc);
            myGetTextCallback  = new TextMsgCallback( TextMsgProc );
            myDssCallback = new DssKeyCallback( DssKeyProc );
            myAllAcdGroupCallback = new AllAcdAgentForGrpCallback( AllAcdAgentForGrpProc );
            myAcdGroupCallback = new AcdAgentForGrpCallback( AcdAgentForGrpProc );
            myAcdIncomingCallback = new AcdIncomingForGrpCallback( AcdIncomingForGrpProc );
            myGetMyTextCallback  = new MyTextMsgCallback( MyTextMsgProc );
            myDndCallback = new DndCallback( DndProc );
            myFollowMeCallback = new FollowMeCallback( FollowMeProc );
            myFwdCallback = new ForwardCallback( ForwardProc );
            myNightCallback = new NightModeCallback( NightModeProc );
            myGreetCallback  = new PersonalGreetCallback( PersonalGreetProc );
            myGetTermTypeCallback = new GetTermTypeCallback( TermTypeProc );

        }

        #endregion

        #region SERVICE CODES

        /// <summary>
        /// dest is passed through unchanged as uint, and the OMDestination enum is not applied. A
        /// return value of OM_OK (1) means the request was accepted, and the completion arrives
        /// through OnSetResult.
        /// </summary>
        public int Register(string IPAddress, string port, bool ipV6, uint dest, string user, string password)
        {
            try
            {
                // ipV6 is sent as a 4-byte boolean and dest unchanged. The completion of this
                // request comes to SetResultProc, not to an event of its own.
                return OM_RegistCygnusData(mySetCallback, IPAddress, port, ipV6, dest, user, password);
            }
            catch (System.Exception e)
            {
                // Logging is the only trace of the exception, and the caller sees just the 900
                // code.
                Log("Register Error: " + e.Message);
            }
            // This is only reached when the P/Invoke throws, for example DllNotFoundException or
            // EntryPointNotFoundException. Failures reported by the library itself come back
            // through the return value.
            return 900;
        }

        /// <summary>
        /// Only starts the request. The decoded list reaches callers later, through
        /// OnServiceCodeResult raised by SvcCodesProc.
        /// </summary>
        public int GetServiceCodes()
        {
            try
            {
                return OM_GetServiceCodeList(mySvcCodeCallback);
            }
            catch (System.Exception e)
            {
                Log("GetServiceCodes Error: " + e.Message);
            }
            return 900;
        }

        /// <summary>
        /// This and the other one-line wrappers have no try/catch. A missing library or entry point
        /// therefore throws to the caller instead of returning 900 as Register and GetServiceCodes
        /// do.
        /// </summary>
        public int GetTrunkDefinitions()
        {
            return OM_GetTrunkNoDevCaps(myTrunkCallback);
        }

        /// <summary>
        /// Results come to ExtensionsProc, which raises OnExtensionResult.
        /// </summary>
        public int GetExtensionDefinitions()
        {
            return OM_GetExtNoDevCaps(myExtCallback);
        }

        /// <summary>
        /// VirtualExtProc receives the reply and raises OnVirtualExtResult.
        /// </summary>
        public int GetVirtualExtensions()
        {
            return OM_GetVirtualExtNoDevCaps(myVirtualCallback);
        }

        /// <summary>
        /// AllExtNameProc receives the reply and raises OnAllExtensionNameResult with one
        /// AllExtNamesDef per record.
        /// </summary>
        public int GetAllExtensionName()
        {
            return OM_GetAllExtensionName(myAllExtNameCallback);
        }

        /// <summary>
        /// ExtNameProc receives the strings directly from the library rather than a block of
        /// records, so this request involves no struct decoding.
        /// </summary>
        public int GetExtensionName(string ext)
        {
            return OM_GetExtensionName(myExtNameCallback, ext);
        }

        /// <summary>
        /// Sends the name truncated to six UTF-16 characters, together with an empty full-character
        /// name. The outcome comes later through OnSetResult.
        /// </summary>
        public int SetExtensionName(string extNo, string name)
        {
            // 900 is returned when an exception is caught, matching Register and GetServiceCodes.
            // SetTextMessages returns 0 in that case instead.
            int retv = 900;

            try
            {
                //limit ACD group names to 6 characters
                if (name.Length > 6)
                {
                    // Substring counts UTF-16 code units, so 'Reception' (9) becomes 'Recept'. A
                    // null name throws NullReferenceException at the length check; the catch logs
                    // it and retv stays 900.
                    name = name.Substring(0, 6);
                }
                // These two HGlobal buffers are allocated and freed but never passed on. The
                // native call marshals the managed strings name and string.Empty itself.
                IntPtr Name = Marshal.StringToHGlobalAnsi(name);
                IntPtr NameFullChar = Marshal.StringToHGlobalUni(string.Empty);
                // NameFullChar is always sent empty, so only the short name is set.
                retv = OM_SetExtensionName(mySetCallback, extNo, name, string.Empty);
                // The frees run only when the native call returns normally. If it throws, control
                // goes straight to the catch.
                Marshal.FreeHGlobal(Name);
                Marshal.FreeHGlobal(NameFullChar);
            }
            catch (System.Exception e)
            {
                Log("SetExtensionName Error: " + e.Message);
            }
            return retv;
        }

        public int GetProgrammableKeys(string extNo)
        {
            return OM_GetProgrammableFunctionKey(myProgKeyCallback, extNo);
        }

        /// <summary>
        /// Packs each ButtonDef into a FunctionItem record, back to back in one unmanaged block,
        /// and hands the block to the library. Nothing here is caught, so encoding errors and
        /// native exceptions reach the caller.
        /// </summary>
        public int SetProgrammableKeys(string extNo, ButtonDef[] keys)
        {
            FunctionItem item = new FunctionItem();
            // size is the marshalled record size and also the write stride. For three keys the
            // block is 3 × size bytes, and key index 2 starts at ptr + 2 × size.
            int size = Marshal.SizeOf(item);
            // When keys is empty, this allocates zero bytes and the native call receives ItemNum
            // 0. If keys is null, the method throws before anything is allocated.
            IntPtr ptr = Marshal.AllocHGlobal(size * keys.Length);
            // ptr keeps the start of the block for the native call and for FreeHGlobal; only
            // buffer advances.
            IntPtr buffer = ptr;
            // An array length is never negative, so this conversion cannot throw.
            uint count = Convert.ToUInt32(keys.Length);
            // Each array is created at exactly its field's SizeConst length and reused for every
            // key, which is why the loop clears all three.
            item.ExpansionData = new byte[OM_STR_FUNCEXDATA];
            item.FunctionName = new byte[OM_STR_FUNCNAME];
            item.FunctionNo = new byte[OM_STR_FUNCNO];
            for (int n = 0; n < keys.Length; n++)
            {
                // ButtonNo is copied as given; nothing compares it with OM_MAX_FUNCKEY (48).
                item.ButtonNo = keys[n].ButtonNo;
                // Without these clears, a shorter value would keep the tail of the previous key's
                // bytes. For example, 'Hold' written after 'Transfer' would go out as 'Holdsfer'.
                Array.Clear(item.FunctionName, 0, item.FunctionName.Length);
                Array.Clear(item.ExpansionData, 0, item.ExpansionData.Length);
                Array.Clear(item.FunctionNo, 0, item.FunctionNo.Length);
                // A null or empty FunctionName leaves the field all zeros, which GetString later
                // reads back as an empty string.
                if (!string.IsNullOrEmpty(keys[n].FunctionName))
                {
                    // CopyTo throws ArgumentException when the encoded text is longer than the
                    // field (128, 25 or 4 bytes). That exception is not caught here. If the text
                    // exactly fills the field, no zero terminator remains.
                    byte[] temp = System.Text.Encoding.UTF8.GetBytes(keys[n].FunctionName);
                    temp.CopyTo(item.FunctionName, 0);
                }
                // ExpansionData follows the same rule, with a 25-byte field.
                if (!string.IsNullOrEmpty(keys[n].ExpansionData))
                {
                    byte[] temp = System.Text.Encoding.UTF8.GetBytes(keys[n].ExpansionData);
                    temp.CopyTo(item.ExpansionData, 0);
                }
                if (!string.IsNullOrEmpty(keys[n].FunctionNo))
                {
                    byte[] temp = System.Text.Encoding.UTF8.GetBytes(keys[n].FunctionNo);
                    temp.CopyTo(item.FunctionNo, 0);
                }
                // fDeleteOld is true on memory from AllocHGlobal that was never initialised. For
                // these structs, which hold only blittable ByValArray fields, the runtime has
                // nothing to free.
                Marshal.StructureToPtr(item, buffer, true);
                // Pointer arithmetic goes through ToInt32, so this code assumes the process is
                // 32-bit. In a 64-bit process an address above 2 GB throws OverflowException.
                buffer = new IntPtr(buffer.ToInt64() + size);
            }

            // The buffer is freed as soon as the call returns, so the library must copy the items
            // before returning. The outcome arrives later through SetResultProc as OnSetResult.
            int result = OM_SetProgrammableFunctionKey(mySetCallback, extNo, ptr, count);
            // This line is skipped if the native call throws, because nothing here is wrapped in
            // try/finally.
            Marshal.FreeHGlobal(ptr);
            // This is the library's acceptance code for the request, not the outcome of the
            // change, which arrives through OnSetResult.
            return result;
        }

        public int GetTextMessages()
        {
            return OM_GetTextMessagesSetup(myGetTextCallback);
        }

        /// <summary>
        /// Packs each TextMsgDef into a TxtMsgItem and sends them all in one block. Unlike the key
        /// setters, this method logs and swallows every exception.
        /// </summary>
        public int SetTextMessages(TextMsgDef[] msgs)
        {
            int retv = 0;
            try
            {
                TxtMsgItem item = new TxtMsgItem();
                // The write stride is the plain Marshal.SizeOf value, so message index 2 starts at
                // ptr + 2 × size.
                int size = Marshal.SizeOf(item);
                // A null msgs array throws here, inside the try, so it is logged and 0 is
                // returned.
                IntPtr ptr = Marshal.AllocHGlobal(size * msgs.Length);
                IntPtr buffer = ptr;
                uint count = Convert.ToUInt32(msgs.Length);
                for (int n = 0; n < msgs.Length; n++)
                {
                    // TxtNo is sent as given; nothing checks it against OM_MAX_TEXTNO (20).
                    item.TxtNo = msgs[n].TxtNo;
                    // A fresh zero-filled array is made for each message, so the Array.Clear call
                    // that follows has no effect.
                    item.TxtData = new byte[OM_STR_TXTDATA];
                    Array.Clear(item.TxtData, 0, item.TxtData.Length);
                    // TxtData must not be null, because GetBytes throws on null. A text longer
                    // than 193 bytes, or one whose UTF-8 encoding is longer, makes CopyTo throw.
                    // That exception is caught below, and the buffer allocated above is then never
                    // freed.
                    byte[] temp = System.Text.Encoding.UTF8.GetBytes(msgs[n].TxtData);
                    temp.CopyTo(item.TxtData, 0);
                    Marshal.StructureToPtr(item, buffer, true);
                    buffer = new IntPtr(buffer.ToInt64() + size);
                }
                retv = OM_SetTextMessagesSetup(mySetCallback, ptr, count);
                Marshal.FreeHGlobal(ptr);
            }
            catch (System.Exception e)
            {
                Log("SetTextMessages Error: " + e.Message);
            }
            return retv;
        }

        public int GetDssKeys(int dssNo)
        {
            // A negative dssNo such as -1 makes Convert.ToUInt32 throw OverflowException, and
            // nothing here catches it.
            uint key = Convert.ToUInt32(dssNo);
            return OM_GetDSSKeyAssignment(myDssCallback, key);
        }

        /// <summary>
        /// Builds records exactly as SetProgrammableKeys does, with KeyNo taking the button number.
        /// The console number is converted only after all records are written.
        /// </summary>
        public int SetDssKeys(int dssNo, ButtonDef[] keys)
        {
            DSSKeyItem item = new DSSKeyItem();
            int size = Marshal.SizeOf(item);
            // size × keys.Length bytes are reserved, so a null keys array throws here before
            // anything else happens.
            IntPtr ptr = Marshal.AllocHGlobal(size * keys.Length);
            IntPtr buffer = ptr;
            uint count = Convert.ToUInt32(keys.Length);
            item.ExpansionData = new byte[OM_STR_FUNCEXDATA];
            item.FunctionName = new byte[OM_STR_FUNCNAME];
            item.FunctionNo = new byte[OM_STR_FUNCNO];
            for (int n = 0; n < keys.Length; n++)
            {
                item.KeyNo = keys[n].ButtonNo;
                // These clears are needed for the same reuse reason as in SetProgrammableKeys.
                Array.Clear(item.FunctionName, 0, item.FunctionName.Length);
                Array.Clear(item.ExpansionData, 0, item.ExpansionData.Length);
                Array.Clear(item.FunctionNo, 0, item.FunctionNo.Length);
                if (!string.IsNullOrEmpty(keys[n].FunctionName))
                {
                    byte[] temp = System.Text.Encoding.UTF8.GetBytes(keys[n].FunctionName);
                    temp.CopyTo(item.FunctionName, 0);
                }
                if (!string.IsNullOrEmpty(keys[n].ExpansionData))
                {
                    byte[] temp = System.Text.Encoding.UTF8.GetBytes(keys[n].ExpansionData);
                    temp.CopyTo(item.ExpansionData, 0);
                }
                if (!string.IsNullOrEmpty(keys[n].FunctionNo))
                {
                    byte[] temp = System.Text.Encoding.UTF8.GetBytes(keys[n].FunctionNo);
                    temp.CopyTo(item.FunctionNo, 0);
                }
                Marshal.StructureToPtr(item, buffer, true);
                buffer = new IntPtr(buffer.ToInt64() + size);
            }
            // Overflow from a negative dssNo surfaces here, after the loop, and propagates to the
            // caller.
            uint key = Convert.ToUInt32(dssNo);
            int result = OM_SetDSSKeyAssignment(mySetCallback, key, ptr, count);
            Marshal.FreeHGlobal(ptr);
            return result;
        }

        /// <summary>
        /// Results come to AllAcdAgentForGrpProc as one ExtACDOprModeItem per extension.
        /// </summary>
        public int GetAllAcdGroupAssignments()
        {
            return OM_GetAllACDAgentExtForACDGrp(myAllAcdGroupCallback);
        }

        public int GetAcdGroupAssignments(string ext)
        {
            return OM_GetACDAgentExtForACDGrp(myAcdGroupCallback, ext);
        }

        /// <summary>
        /// Sends the ACD mode and group pairs for one extension as 8-byte records.
        /// </summary>
        public int SetAcdGroupAssignments(string ext, AcdModeDef[] modes)
        {
            ACDOprModeItem item = new ACDOprModeItem();
            int size = Marshal.SizeOf(item);
            // A null modes array throws before allocation. Each record is two uints, Mode then
            // ACDGroupNo, 8 bytes.
            IntPtr ptr = Marshal.AllocHGlobal(size * modes.Length);
            IntPtr buffer = ptr;
            uint count = Convert.ToUInt32(modes.Length);
            for (int n = 0; n < modes.Length; n++)
            {
                // Both fields are overwritten on every pass, so the reused item needs no clearing.
                item.ACDGroupNo = modes[n].ACDGroupNo;
                item.Mode = modes[n].Mode;
                Marshal.StructureToPtr(item, buffer, true);
                buffer = new IntPtr(buffer.ToInt64() + size);
            }
            int result = OM_SetACDAgentExtForACDGrp(mySetCallback, ext, ptr, count);
            Marshal.FreeHGlobal(ptr);
            return result;
        }

        /// <summary>
        /// A negative ring group number throws OverflowException in the conversion, before any
        /// native call is made.
        /// </summary>
        public int GetIncomingRingAssignments(int ringGroup)
        {
            return OM_GetIncomingGrpForACDGrp(myAcdIncomingCallback, Convert.ToUInt32(ringGroup));
        }

        public int SetIncomingRingAssignments(int ringGroup, IncomingRingGroupDef[] modes)
        {
            // Each record is four uints, 16 bytes, in the order Mode, ACDGroupNo,
            // NightAnnouncement, PriorityData.
            IncACDOprModeItem item = new IncACDOprModeItem();
            int size = Marshal.SizeOf(item);
            IntPtr ptr = Marshal.AllocHGlobal(size * modes.Length);
            IntPtr buffer = ptr;
            uint count = Convert.ToUInt32(modes.Length);
            for (int n = 0; n < modes.Length; n++)
            {
                // All four fields are reassigned on each pass, so no value carries over from the
                // previous entry.
                item.ACDGroupNo = modes[n].ACDGroupNo;
                item.Mode = modes[n].Mode;
                item.NightAnnouncement = modes[n].NightAnnouncement;
                item.PriorityData = modes[n].PriorityData;
                Marshal.StructureToPtr(item, buffer, true);
                buffer = new IntPtr(buffer.ToInt64() + size);
            }
            // The ring group is converted only after the records are built, so a negative value
            // throws at this point.
            uint ringNo = Convert.ToUInt32(ringGroup);
            int result = OM_SetIncomingGrpForACDGrp(mySetCallback, ringNo, ptr, count);
            Marshal.FreeHGlobal(ptr);
            return result;
        }

        public int GetPersonalGreetingMessage(string ext)
        {
            return OM_GetPersonalGreetingMessage(myGreetCallback, ext);
        }

        /// <summary>
        /// msgNo goes to the library unchanged; nothing checks it against OM_MAX_PER_GREETINGMSG
        /// (8).
        /// </summary>
        public int SetPersonalGreetingMessage(string ext, uint msgNo)
        {
            return OM_SetPersonalGreetingMessage(mySetCallback, ext, msgNo);
        }

        public int GetNightModeSwitching()
        {
            return OM_GetNightModeSwitching(myNightCallback);
        }

        public int SetNightModeSwitching(OpModeDef[] modes)
        {
            // Each record is OprMode then OprGrpNo, 8 bytes. OpModeDef's GroupNo and Mode are
            // mapped the other way round here, and NightModeProc maps them back.
            OprModeGroupItem item = new OprModeGroupItem();
            int size = Marshal.SizeOf(item);
            IntPtr ptr = Marshal.AllocHGlobal(size * modes.Length);
            IntPtr buffer = ptr;
            uint count = Convert.ToUInt32(modes.Length);
            for (int n = 0; n < modes.Length; n++)
            {
                item.OprMode = modes[n].Mode;
                item.OprGrpNo = modes[n].GroupNo;
                Marshal.StructureToPtr(item, buffer, true);
                buffer = new IntPtr(buffer.ToInt64() + size);
            }
            int result = OM_SetNightModeSwitching(mySetCallback, ptr, count);
            Marshal.FreeHGlobal(ptr);
            return result;
        }

        public int GetCallForward(string ext)
        {
            return OM_GetCallForward(myFwdCallback, ext);
        }

        /// <summary>
        /// Packs each ForwardDef into a ForwardItem record and sends them in one block. No
        /// exception is caught, so encoding errors reach the caller.
        /// </summary>
        public int SetCallForward(string ext, ForwardDef[] modes)
        {
            ForwardItem item = new ForwardItem();
            int size = Marshal.SizeOf(item);
            IntPtr ptr = Marshal.AllocHGlobal(size * modes.Length);
            IntPtr buffer = ptr;
            uint count = Convert.ToUInt32(modes.Length);
            // TransNo is allocated once and cleared for each item, because StructureToPtr copies
            // the array contents into each record.
            item.TransNo = new byte[OM_STR_EXTNO];
            for (int n = 0; n < modes.Length; n++)
            {
                // Condition is sent unchanged as TransContents, and ForwardProc maps it back to
                // Condition.
                item.TransContents = modes[n].Condition;
                // Clearing all 9 bytes matters because the array is reused. Without it, '200'
                // written after '12345' would go out as '20045'.
                Array.Clear(item.TransNo, 0, OM_STR_EXTNO);
                // Number must not be null. Its UTF-8 encoding must fit in 9 bytes, or CopyTo
                // throws. ContentSwitch carries the mode's on/off flag.
                item.ContentSwitch = modes[n].On ? 1u : 0u;
                byte[] temp = System.Text.Encoding.UTF8.GetBytes(modes[n].Number);
                temp.CopyTo(item.TransNo, 0);
                Marshal.StructureToPtr(item, buffer, true);
                buffer = new IntPtr(buffer.ToInt64() + size);
            }
            int result = OM_SetCallForward(mySetCallback, ext, ptr, count);
            Marshal.FreeHGlobal(ptr);
            return result;
        }

        public int GetFollowMe(string ext)
        {
            return OM_GetFollowMe(myFollowMeCallback, ext);
        }

        /// <summary>
        /// Sends the enable flag and a list of numbers in fixed slots OM_MAX_EXTNO bytes wide.
        /// FollowMeProc reads replies with the same slot width.
        /// </summary>
        public int SetFollowMe(string ext, bool enable, string[] numbers)
        {
            IntPtr buffer;
            IntPtr ptr;
            // Each follow-me slot is OM_MAX_EXTNO (512) bytes wide. ExtString marshals only
            // OM_STR_EXTNO (9) bytes, so StructureToPtr fills the first 9 bytes of each slot, and
            // 3 numbers take 1536 bytes.
            int size = OM_MAX_EXTNO;
            // An empty numbers array still makes the call with ItemNum 0. The enable flag is sent
            // as 1 or 0.
            ptr = Marshal.AllocHGlobal(size * numbers.Length);
            ExtString item = new ExtString();
            item.Data = new byte[OM_MAX_EXTNO];
            buffer = ptr;
            // The bool becomes 1 or 0 because the native parameter is a uint, and OMState uses the
            // same two values.
            uint enabled = 0;
            if (enable)
            {
                enabled = 1;
            }
            uint count = Convert.ToUInt32(numbers.Length);
            for (int n = 0; n < numbers.Length; n++)
            {
                // Clearing the whole 512-byte array keeps the bytes of a longer earlier number out
                // of a shorter later one.
                Array.Clear(item.Data, 0, item.Data.Length);
                // The UTF-8 bytes are copied into a 512-byte array, but only the first 9 bytes
                // reach native memory. A number must fit in 8 bytes to keep a trailing zero in the
                // marshalled field.
                byte[] temp = System.Text.Encoding.UTF8.GetBytes(numbers[n]);
                // A number longer than 512 UTF-8 bytes makes CopyTo throw, and a null entry throws
                // in GetBytes. Neither is caught.
                temp.CopyTo(item.Data, 0);
                Marshal.StructureToPtr(item, buffer, true);
                // Advancing by a full slot puts number n at ptr + 512 × n, so the third number
                // starts at ptr + 1024.
                buffer = new IntPtr(buffer.ToInt64() + size);
            }
            int result = OM_SetFollowMe(mySetCallback, ext, enabled, ptr, count);
            Marshal.FreeHGlobal(ptr);
            return result;
        }

        /// <summary>
        /// DndProc converts the reply's int mode to OMDnDMode before raising OnDndResult.
        /// </summary>
        public int GetDoNotDisturb(string ext)
        {
            return OM_GetDoNotDisturb(myDndCallback, ext);
        }

        /// <summary>
        /// dndMode goes to the library unchanged as a raw uint, while replies are delivered as
        /// OMDnDMode.
        /// </summary>
        public int SetDoNotDisturb(string ext, uint dndMode)
        {
            return OM_SetDoNotDisturb(mySetCallback, ext, dndMode);
        }

        /// <summary>
        /// Results come to MyTextMsgProc, with msgNo and addData as the library delivers them.
        /// </summary>
        public int GetMyTextMessage(string ext)
        {
            return OM_GetMyTextMessages(myGetMyTextCallback, ext);
        }

        /// <summary>
        /// P/Invoke marshals addData as ANSI text; it is not encoded as UTF-8 like the byte fields
        /// the array setters build.
        /// </summary>
        public int SetMyTextMessage(string ext, uint msgNo, string addData)
        {
            return OM_SetMyTextMessages(mySetCallback, ext, msgNo, addData);
        }

        /// <summary>
        /// LanguageType is passed through unchecked, and completion comes through OnSetResult as
        /// for every other Set.
        /// </summary>
        public int SetDisplayLanguage(string ext, uint LanguageType)
        {
            return OM_SetDisplayLanguage(mySetCallback, ext, LanguageType);
        }

        #endregion

        #region UTIL

        /// <summary>
        /// This decodes fixed-width fields as UTF-8, matching how the Set methods encode them.
        /// </summary>
        private String GetString(byte[] data)
        {
            // Starts empty, so an all-zero field returns string.Empty rather than null.
            string nameString = string.Empty;
            // A null data array would throw NullReferenceException here. Every caller in this
            // class passes a field filled by PtrToStructure.
            int cnt = data.Length;
            // Trailing zero bytes are trimmed so that padding in fixed-width fields is not
            // decoded. An all-zero field gives string.Empty, and zero bytes in the middle of a
            // field are kept.
            while ((cnt > 0) && (data[cnt - 1] == 0))
            {
                // Example: the bytes 31 30 31 00 00 00 00 00 00 stop at cnt 3 and decode to '101'.
                cnt--;
            }
            if (cnt > 0)
            {
                // Only the first cnt bytes are decoded. A field with no zero byte at all, such as
                // 4 non-zero bytes in a 4-byte field, still decodes whole.
                nameString = System.Text.Encoding.UTF8.GetString(data, 0, cnt);
            }
            return nameString;
        }

        #endregion

        #region CALLBACK FUNCTIONS

        /// <summary>
        /// SetCallback receives only the result code and FunctionId; unlike the other callbacks, it
        /// carries no data.
        /// </summary>
        public delegate void SetCallback(Int32 ResultCode, Int32 FunctionId);

        /// <summary>
        /// Callbacks that deliver lists pass a pointer to count consecutive records. Each handler
        /// here reads every record before returning and keeps no copy of the pointer.
        /// </summary>
        public delegate void SvcCodeCallback(Int32 ResultCode, IntPtr codes, uint count);

        public delegate void TrunkCallback(Int32 ResultCode, IntPtr trunks, uint count);

        public delegate void ExtensionCallback(Int32 ResultCode, IntPtr extNo, uint count);

        public delegate void VirtualExtCallback(Int32 ResultCode, IntPtr extNo, uint count);

        public delegate void AllExtNameCallback(Int32 ResultCode, IntPtr items, uint count);

        /// <summary>
        /// The library hands strings here, and default delegate marshalling turns them into managed
        /// strings from ANSI text.
        /// </summary>
        public delegate void ExtNameCallback(Int32 ResultCode, string extNo, string name, string nameWide);

        public delegate void ProgKeyCallback(Int32 ResultCode, string extNo, IntPtr keys, uint count);

        public delegate void TextMsgCallback(Int32 ResultCode, IntPtr items, uint count);

        public delegate void DssKeyCallback(Int32 ResultCode, uint dssNo, IntPtr items, uint count);

        public delegate void AllAcdAgentForGrpCallback(Int32 ResultCode, IntPtr items, uint count);

        public delegate void AcdAgentForGrpCallback(Int32 ResultCode, string ext, IntPtr items, uint count);

        public delegate void AcdIncomingForGrpCallback(Int32 ResultCode, uint ringGrp, IntPtr items, uint count);

        /// <summary>
        /// msgNo is an int here but a uint in SetMyTextMessage.
        /// </summary>
        public delegate void MyTextMsgCallback(Int32 ResultCode, string ext, int msgNo, string addData);

        public delegate void DndCallback(Int32 ResultCode, string ext, int mode);

        public delegate void FollowMeCallback(Int32 ResultCode, string ext, IntPtr numbers, uint count);

        public delegate void ForwardCallback(Int32 ResultCode, string ext, IntPtr fwdItems, uint count);

        public delegate void NightModeCallback(Int32 ResultCode, IntPtr modes, uint count);

        public delegate void PersonalGreetCallback(Int32 ResultCode, string ext, int msg);

        public delegate void GetTermTypeCallback(Int32 ResultCode, string ext, uint termType);

        #endregion

        #region EVENT HANDLING

        void SetResultProc( Int32 rc, Int32 funcId )
        {
            try
            {
                // All exceptions from listeners are swallowed here, and nothing is logged. The
                // other handlers log them and do not rethrow. Letting an exception escape into the
                // native caller would end the process.
                if (OnSetResult != null)
                {
                    // rc is passed on without being compared to OM_OK, and funcId reaches
                    // listeners as the raw int the library supplied.
                    OnSetResult(rc, funcId);
                }
            }
            catch { };
        }

        /// <summary>
        /// Decodes ServiceCodeListItem records into ServiceCodeDef pairs and raises
        /// OnServiceCodeResult.
        /// </summary>
        void SvcCodesProc( Int32 rc, IntPtr items, uint count )
        {
            // Created before the try, so it is still empty when rc signals failure.
            List<ServiceCodeDef> def = new List<ServiceCodeDef>();
            try
            {
                // The result is success only when rc equals OM_OK, which is 1, not 0.
                if (rc == OM_OK)
                {
                    ServiceCodeListItem item = new ServiceCodeListItem();
                    IntPtr buffer = items;
                    // This 18-byte size is also the stride, so record index 2 starts at items +
                    // 36.
                    int size = Marshal.SizeOf(item);
                    for (int n = 0; n < count; n++)
                    {
                        // Each record is 9+9 = 18 bytes with no padding, because it contains only
                        // byte arrays.
                        item = (ServiceCodeListItem)Marshal.PtrToStructure(buffer, typeof(ServiceCodeListItem));
                        byte[] progNo = item.ProgNo;
                        byte[] scode = item.ServiceCode;
                        // Both fields are decoded as UTF-8 with their trailing zero padding
                        // removed.
                        string prog = GetString(progNo);
                        string svc = GetString(scode);
                        ServiceCodeDef sdef = new ServiceCodeDef();
                        sdef.ProgNo = prog;
                        sdef.ServiceCode = svc;
                        def.Add(sdef);
                        buffer = new System.IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    // Convert.ToString(rc, 16) prints hexadecimal without a prefix: 26 gives '1a'
                    // and -1 gives 'ffffffff'.
                    Log("GetServiceCodes Result = " + Convert.ToString(rc, 16));
                }
                // Listeners are raised on success and on failure alike. On failure they get an
                // empty list, with rc showing the cause.
                if (OnServiceCodeResult != null)
                {
                    OnServiceCodeResult(rc, def.ToArray());
                }
            }
            catch (Exception e)
            {
                // When decoding throws, the event is not raised at all, so a listener waiting for
                // this reply receives nothing.
                Log("SvcCode Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void TrunksProc( Int32 rc, IntPtr trunks, uint count )
        {
            // The array is sized from count before rc is checked. On failure, listeners therefore
            // receive count zeros rather than an empty array.
            int[] trnks = new int[count];
            int temp = 0;
            // Array.Initialize has no effect on an int[], which new has already filled with zeros.
            trnks.Initialize();
            try
            {
                if (rc == OM_OK)
                {
                    IntPtr buffer = trunks;
                    for (int n = 0; n < count; n++)
                    {
                        // Each ReadInt32 reads 4 bytes at the cursor. For count 3 the reads are at
                        // trunks, trunks + 4 and trunks + 8.
                        temp = Marshal.ReadInt32(buffer);
                        trnks[n] = temp;
                        // Trunk numbers are read as packed 32-bit integers, 4 bytes each.
                        buffer = new System.IntPtr(buffer.ToInt64() + 4);
                    }
                }
                else
                {
                    Log("GetTrunkDefs Result = " + Convert.ToString(rc, 16));
                }
                if (OnTrunkResult != null)
                {
                    // Listeners receive the array whether or not rc is OM_OK.
                    OnTrunkResult(rc, trnks);
                }
            }
            catch (Exception e)
            {
                Log("Trunks Result Error: " + e.Message);
                Log(e.StackTrace);
            }

        }

        void ExtensionsProc( Int32 rc, IntPtr extNo, uint count )
        {
            List<string> extensions = new List<string>();
            try
            {
                if (rc == OM_OK)
                {
                    IntPtr buffer = extNo;
                    string ext;
                    for (int n = 0; n < count; n++)
                    {
                        // PtrToStringAnsi decodes with the system ANSI code page, while
                        // VirtualExtProc decodes the same 9-byte slots as UTF-8 through GetString.
                        // For ASCII digits both give the same text.
                        ext = Marshal.PtrToStringAnsi(buffer);
                        if (!string.IsNullOrEmpty(ext))
                        {
                            // Example: slots '101', empty and '102' with count 3 yield { '101',
                            // '102' }.
                            extensions.Add(ext);
                        }
                        // Extension numbers arrive as fixed 9-byte (OM_STR_EXTNO) slots. Each slot
                        // is read only up to its first zero byte, and empty slots are dropped, so
                        // the array can be shorter than count.
                        buffer = new System.IntPtr(buffer.ToInt64() + OM_STR_EXTNO);
                    }
                }
                else
                {
                    Log("GetExtensions Result = " + Convert.ToString(rc, 16));
                }
                if (OnExtensionResult != null)
                {
                    OnExtensionResult(rc, extensions.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("GetExtensions Result Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void VirtualExtProc( Int32 rc, IntPtr extNo, uint count )
        {
            List<string> extensions = new List<string>();
            try
            {
                if (rc == OM_OK)
                {
                    string ext;
                    ExtString item;
                    IntPtr buffer = extNo;
                    for (int n = 0; n < count; n++)
                    {
                        // Each PtrToStructure copies one 9-byte slot into a new Data array before
                        // it is decoded.
                        item = (ExtString)Marshal.PtrToStructure(buffer, typeof(ExtString));
                        ext = GetString(item.Data);
                        if (!string.IsNullOrEmpty(ext))
                        {
                            extensions.Add(ext);
                        }
                        // The step equals Marshal.SizeOf(ExtString), which is 9 bytes, so each
                        // read covers exactly one slot.
                        buffer = new System.IntPtr(buffer.ToInt64() + OM_STR_EXTNO);
                    }
                }
                else
                {
                    Log("GetVirtualExtensions Result = " + Convert.ToString(rc, 16));
                }
                if (OnVirtualExtResult != null)
                {
                    OnVirtualExtResult(rc, extensions.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("GetVirtualExtensions Result Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void AllExtNameProc( Int32 rc, IntPtr items, uint count )
        {
            List<AllExtNamesDef> def = new List<AllExtNamesDef>();
            try
            {
                if (rc == OM_OK)
                {
                    ExtNameItem item = new ExtNameItem();
                    IntPtr buffer = items;
                    // The stride is the marshalled ExtNameItem size, so the third record starts at
                    // items + 214.
                    int size = Marshal.SizeOf(item);
                    for (int n = 0; n < count; n++)
                    {
                        item = (ExtNameItem)Marshal.PtrToStructure(buffer, typeof(ExtNameItem));
                        AllExtNamesDef sdef = new AllExtNamesDef();
                        sdef.ExtNo = GetString(item.ExtNo);
                        sdef.Name = GetString(item.Name);
                        // NameFullChar is decoded by the same UTF-8 rule as the short name.
                        sdef.NameFullChar = GetString(item.NameFullChar);
                        def.Add(sdef);
                        buffer = new System.IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    Log("GetAllExtName Result = " + Convert.ToString(rc, 16));
                }
                if (OnAllExtensionNameResult != null)
                {
                    OnAllExtensionNameResult(rc, def.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("GetExtName Result Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        /// <summary>
        /// nameWide is received but not forwarded. Listeners get only the number and short name,
        /// even on failure.
        /// </summary>
        void ExtNameProc( Int32 rc, string extNo, string extName, string nameWide )
        {
            try
            {
                // Unlike the handlers that decode records, this one logs nothing for a failing rc.
                if (OnExtensionNameResult != null)
                {
                    OnExtensionNameResult(rc, extNo, extName);
                }
            }
            catch (Exception e)
            {
                Log("GetExtName Result Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        /// <summary>
        /// Decodes FunctionItem records for one extension's programmable keys into ButtonDef
        /// values.
        /// </summary>
        void ProgKeyProc( Int32 rc, string ext, IntPtr items, uint count )
        {
            List<ButtonDef> def = new List<ButtonDef>();
            try
            {
                if (rc == OM_OK)
                {
                    FunctionItem item = new FunctionItem();
                    IntPtr buffer = items;
                    int size = Marshal.SizeOf(item);
                    // Marshal.SizeOf(FunctionItem) is 4+4+25+128 = 161 bytes; this rounds the
                    // stride up to 164 so each record read back lines up on a 4-byte boundary.
                    // SetProgrammableKeys writes records at the unrounded 161-byte stride.
                    for (; size % 4 != 0; size++);
                    for (int n = 0; n < count; n++)
                    {
                        item = (FunctionItem)Marshal.PtrToStructure(buffer, typeof(FunctionItem));
                        uint btnNo = item.ButtonNo;
                        byte[] name = item.FunctionName;
                        byte[] data = item.ExpansionData;
                        byte[] funcNo = item.FunctionNo;
                        ButtonDef bdef = new ButtonDef();
                        bdef.ButtonNo = btnNo;
                        bdef.FunctionName = GetString(name);
                        bdef.FunctionNo = GetString(funcNo);
                        bdef.ExpansionData = GetString(data);
                        def.Add(bdef);
                        buffer = new System.IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    Log("GetProgKeys Result = " + Convert.ToString(rc, 16));
                }
                if (OnProgramKeyResult != null)
                {
                    // ext is forwarded whatever rc is, and def is empty when rc is not OM_OK.
                    OnProgramKeyResult(rc, ext, def.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("GetProgKey Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void TextMsgProc( Int32 rc, IntPtr items, uint count )
        {
            List<TextMsgDef> def = new List<TextMsgDef>();
            try
            {
                if (rc == OM_OK)
                {
                    TxtMsgItem item = new TxtMsgItem();
                    IntPtr buffer = items;
                    int size = Marshal.SizeOf(item);
                    // TxtMsgItem is 4+193 = 197 bytes, so the read stride is rounded up to 200.
                    // SetTextMessages packs records at 197 bytes apart.
                    for (; size % 4 != 0; size++);
                    for (int n = 0; n < count; n++)
                    {
                        item = (TxtMsgItem)Marshal.PtrToStructure(buffer, typeof(TxtMsgItem));
                        uint txtNo = item.TxtNo;
                        byte[] txt = item.TxtData;
                        TextMsgDef tdef = new TextMsgDef();
                        tdef.TxtNo = txtNo;
                        // GetString removes the trailing zero padding from the 193-byte text.
                        tdef.TxtData = GetString(txt);
                        def.Add(tdef);
                        buffer = new System.IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    Log("GetTextMessages Result = " + Convert.ToString(rc, 16));
                }
                if (OnTextMsgResult != null)
                {
                    OnTextMsgResult(rc, def.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("GetTextMessasges Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void DssKeyProc( Int32 rc, uint dssNo, IntPtr items, uint count )
        {
            List<ButtonDef> def = new List<ButtonDef>();
            try
            {
                if (rc == OM_OK)
                {
                    DSSKeyItem item = new DSSKeyItem();
                    IntPtr buffer = items;
                    int size = Marshal.SizeOf(item);
                    // No rounding is applied here, so records are read at the plain Marshal.SizeOf
                    // stride of 161 bytes. ProgKeyProc reads the same layout at 164.
                    for (int n = 0; n < count; n++)
                    {
                        item = (DSSKeyItem)Marshal.PtrToStructure(buffer, typeof(DSSKeyItem));
                        // KeyNo is stored in ButtonNo, so OnDssKeyResult carries the same
                        // ButtonDef type that SetDssKeys accepts.
                        uint btnNo = item.KeyNo;
                        byte[] name = item.FunctionName;
                        byte[] data = item.ExpansionData;
                        byte[] funcNo = item.FunctionNo;
                        ButtonDef bdef = new ButtonDef();
                        bdef.ButtonNo = btnNo;
                        bdef.FunctionName = GetString(name);
                        bdef.FunctionNo = GetString(funcNo);
                        bdef.ExpansionData = GetString(data);
                        def.Add(bdef);
                        buffer = new System.IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    Log("GetDssKeys Result = " + Convert.ToString(rc, 16));
                }
                if (OnDssKeyResult != null)
                {
                    // dssNo is the console number the library reports in the callback, passed on
                    // unchanged.
                    OnDssKeyResult(rc, dssNo, def.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("GetDssKey Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void AllAcdAgentForGrpProc( Int32 rc, IntPtr items, uint count )
        {
            List<AllAcdModeDef> def = new List<AllAcdModeDef>();
            try
            {
                if (rc == OM_OK)
                {
                    ExtACDOprModeItem item = new ExtACDOprModeItem();
                    IntPtr buffer = items;
                    // Record n starts at items + 76 × n, so the second record starts at items +
                    // 76.
                    int size = Marshal.SizeOf(item);
                    for (int n = 0; n < count; n++)
                    {
                        item = (ExtACDOprModeItem)Marshal.PtrToStructure(buffer, typeof(ExtACDOprModeItem));
                        AllAcdModeDef sdef = new AllAcdModeDef();
                        sdef.ExtNo = GetString(item.ExtNo);
                        // Each PtrToStructure call supplies a new flags array, so every
                        // AllAcdModeDef holds its own 16-word array.
                        sdef.flags = item.flags;
                        def.Add(sdef);
                        buffer = new System.IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    Log("AllAcdAgentsForGroup Result = " + Convert.ToString(rc, 16));
                }
                if (OnAllAgentGroupResult != null)
                {
                    OnAllAgentGroupResult(rc, def.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("AllAcdAgentForGroup Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void AcdAgentForGrpProc( Int32 rc, string extNo, IntPtr items, uint count )
        {
            List<AcdModeDef> def = new List<AcdModeDef>();
            string retExt = string.Empty;
            try
            {
                // The extension number is passed on whatever rc is, unlike PersonalGreetProc,
                // which sends string.Empty on failure.
                retExt = extNo;
                if (rc == OM_OK)
                {
                    ACDOprModeItem item = new ACDOprModeItem();
                    IntPtr buffer = items;
                    int size = Marshal.SizeOf(item);
                    for (int n = 0; n < count; n++)
                    {
                        item = (ACDOprModeItem)Marshal.PtrToStructure(buffer, typeof(ACDOprModeItem));
                        AcdModeDef sdef = new AcdModeDef();
                        // Mode and ACDGroupNo are copied straight across, matching the 8-byte
                        // order that SetAcdGroupAssignments writes.
                        sdef.ACDGroupNo = item.ACDGroupNo;
                        sdef.Mode = item.Mode;
                        def.Add(sdef);
                        buffer = new System.IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    Log("AcdAgentsForGroup Result = " + Convert.ToString(rc, 16));
                }
                if (OnAgentGroupResult != null)
                {
                    OnAgentGroupResult(rc, retExt, def.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("AcdAgentForGroup Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void AcdIncomingForGrpProc( Int32 rc, uint ringGrp, IntPtr items, uint count )
        {
            List<IncomingRingGroupDef> def = new List<IncomingRingGroupDef>();
            try
            {
                if (rc == OM_OK)
                {
                    IncACDOprModeItem item = new IncACDOprModeItem();
                    IntPtr buffer = items;
                    // Records are 16 bytes apart, so the third starts at items + 32.
                    int size = Marshal.SizeOf(item);
                    for (int n = 0; n < count; n++)
                    {
                        item = (IncACDOprModeItem)Marshal.PtrToStructure(buffer, typeof(IncACDOprModeItem));
                        IncomingRingGroupDef sdef = new IncomingRingGroupDef();
                        sdef.ACDGroupNo = item.ACDGroupNo;
                        sdef.Mode = item.Mode;
                        sdef.NightAnnouncement = item.NightAnnouncement;
                        sdef.PriorityData = item.PriorityData;
                        def.Add(sdef);
                        buffer = new System.IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    Log("AcdIncomingForGroup Result = " + Convert.ToString(rc, 16));
                }
                if (OnIncomingRingGrpResult != null)
                {
                    // ringGrp comes from the callback itself and is passed through unchanged.
                    OnIncomingRingGrpResult(rc, ringGrp, def.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("AcdIncomingForGroup Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        /// <summary>
        /// Raises OnPersonalGreetingResult with the greeting number; this reply has no records to
        /// decode.
        /// </summary>
        void PersonalGreetProc( Int32 rc, string extNo, int msg )
        {
            string ext = string.Empty;
            try
            {
                if (rc == OM_OK)
                {
                    // On failure, listeners get string.Empty instead of the extension, while msg
                    // is still passed through.
                    ext = extNo;
                }
                else
                {
                    Log("Personal Greeting Result = " + Convert.ToString(rc, 16));
                }
                if (OnPersonalGreetingResult != null)
                {
                    // msg is passed on as the library's int, even when ext has been left empty.
                    OnPersonalGreetingResult(rc, ext, msg);
                }
            }
            catch (Exception e)
            {
                Log("PersonalGreeting Result Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void NightModeProc( Int32 rc, IntPtr modes, uint count )
        {
            List<OpModeDef> def = new List<OpModeDef>();
            try
            {
                if (rc == OM_OK)
                {
                    OprModeGroupItem item = new OprModeGroupItem();
                    IntPtr buffer = modes;
                    // Each OprModeGroupItem is 8 bytes, so pair n starts at modes + 8 × n.
                    int size = Marshal.SizeOf(item);
                    for (int n = 0; n < count; n++)
                    {
                        item = (OprModeGroupItem)Marshal.PtrToStructure(buffer, typeof(OprModeGroupItem));
                        OpModeDef sdef = new OpModeDef();
                        sdef.GroupNo = item.OprGrpNo;
                        sdef.Mode = item.OprMode;
                        def.Add(sdef);
                        buffer = new System.IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    Log("NightMode Result = " + Convert.ToString(rc, 16));
                }
                if (OnNightModeResult != null)
                {
                    OnNightModeResult(rc, def.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("NightMode Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void ForwardProc( Int32 rc, string ext, IntPtr fwdItems, uint count )
        {
            List<ForwardDef> def = new List<ForwardDef>();
            try
            {
                if (rc == OM_OK)
                {
                    ForwardItem item = new ForwardItem();
                    IntPtr buffer = fwdItems;
                    int size = Marshal.SizeOf(item);
                    for (int n = 0; n < count; n++)
                    {
                        item = (ForwardItem)Marshal.PtrToStructure(buffer, typeof(ForwardItem));
                        ForwardDef sdef = new ForwardDef();
                        sdef.Condition = item.TransContents;
                        // Trailing zeros are dropped, so a number stored as '123' followed by six
                        // zero bytes comes back as '123'.
                        sdef.Number = GetString(item.TransNo);
                        // Any nonzero ContentSwitch counts as on.
                        sdef.On = (item.ContentSwitch != 0);
                        def.Add(sdef);
                        buffer = new System.IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    Log("Forward Result = " + Convert.ToString(rc, 16));
                }
                if (OnForwardResult != null)
                {
                    OnForwardResult(rc, ext, def.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("Forward Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void FollowMeProc( Int32 rc, string extNo, IntPtr numbers, uint count )
        {
            List<string> nums = new List<string>();
            try
            {
                // ext is forwarded on failure as well, unlike in PersonalGreetProc.
                string ext = extNo;
                if (rc == OM_OK)
                {
                    // The numbers arrive in OM_MAX_EXTNO (512) byte slots of single-byte
                    // characters, as SetFollowMe sends them; each is read up to its first zero byte.
                    int size = OM_MAX_EXTNO;
                    IntPtr buffer = numbers;
                    for (int n = 0; n < count; n++)
                    {
                        // Empty slots decode to string.Empty and are kept, so on success nums has
                        // count entries, unlike ExtensionsProc, which drops empty slots.
                        string num = Marshal.PtrToStringAnsi(buffer);
                        nums.Add(num);
                        buffer = new IntPtr(buffer.ToInt64() + size);
                    }
                }
                else
                {
                    Log("FollowMe Result = " + Convert.ToString(rc, 16));
                }
                if (OnFollowMeResult != null)
                {
                    OnFollowMeResult(rc, ext, nums.ToArray());
                }
            }
            catch (Exception e)
            {
                Log("FollowMe Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void DndProc( Int32 rc, string ext, int mode )
        {
            try
            {
                // Only a failing rc is logged, and listeners are raised in both cases.
                if (rc != OM_OK)
                {
                    Log("Dnd Result = " + Convert.ToString(rc, 16));
                }
                if (OnDndResult != null)
                {
                    // The int mode is cast without range checking, so values outside the OMDnDMode
                    // members reach listeners unchanged. The same applies to the OMTerminalType
                    // cast in TermTypeProc.
                    OMDnDMode dnd = (OMDnDMode)mode;
                    OnDndResult(rc, ext, dnd);
                }
            }
            catch (Exception e)
            {
                Log("Dnd Result Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void MyTextMsgProc( Int32 rc, String extNo, Int32 msgNo, String addData )
        {
            try
            {
                if (rc != OM_OK)
                {
                    Log("MyTestMsg Result = " + Convert.ToString(rc, 16));
                }
                if (OnMyTextMsgResult != null)
                {
                    // msgNo and addData are passed on exactly as the callback delivered them.
                    OnMyTextMsgResult(rc, extNo, msgNo, addData);
                }
            }
            catch (Exception e)
            {
                Log("MyTextMsg Result Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        void TermTypeProc( int rc, string extNo, uint type)
        {
            try
            {
                if (rc != OM_OK)
                {
                    // Unlike the other handlers, this logs the code in decimal, not hexadecimal.
                    Log("GetTermType Result = " + Convert.ToString(rc));
                }
                if (OnGetTermTypeResult != null)
                {
                    // The uint is cast straight to OMTerminalType and handed on together with
                    // extNo.
                    OnGetTermTypeResult(rc, extNo, (OMTerminalType)type);
                }
            }
            catch (Exception e)
            {
                Log("GetTermType Result Error: " + e.Message);
                Log(e.StackTrace);
            }
        }

        /// <summary>
        /// Everything is logged to standard output only.
        /// </summary>
        private void Log(string msg)
        {
            // Called from request methods on the caller's thread and from handlers on the
            // library's callback thread.
            Console.WriteLine(msg);
        }

        #endregion

        #region COMMON ENUMERATORS

        /// <summary>
        /// Off = 0 and On = 1 match the 0/1 values that SetFollowMe and SetCallForward send for
        /// their on/off flags.
        /// </summary>
        public enum OMState
        {
            Off = 0,
            On = 1,
        }


        #endregion


        #region INTEROP STRUCTURES

        /// <summary>
        /// The two 9-byte fields give 18 bytes per record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ServiceCodeListItem
        {
            /// <summary>
            /// These 9s are literals equal to OM_STR_PROGNO and OM_STR_SERVICECODE, so changing
            /// those constants does not resize these fields.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public byte[] ProgNo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public byte[] ServiceCode;
        }

        /// <summary>
        /// CharSet.Ansi has no effect on byte[] fields; it governs only string or char fields, and
        /// these structs have none.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct TxtMsgItem
        {
            /// <summary>
            /// TxtNo comes first, so the 193 text bytes start at offset 4.
            /// </summary>
            public uint TxtNo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_TXTDATA)]
            public byte[] TxtData;
        }

        /// <summary>
        /// Field order and sizes must match the native record: 4+4+25+128 = 161 bytes before any
        /// padding, since only uint and byte arrays appear.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct FunctionItem
        {
            /// <summary>
            /// StructureToPtr and PtrToStructure follow this declaration order, not the order in
            /// which the Set methods fill the fields. ButtonNo, FunctionNo, ExpansionData and
            /// FunctionName therefore sit at offsets 0, 4, 8 and 33.
            /// </summary>
            public uint ButtonNo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_FUNCNO)]
            public byte[] FunctionNo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_FUNCEXDATA)]
            public byte[] ExpansionData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_FUNCNAME)]
            public byte[] FunctionName;
        }

        /// <summary>
        /// Same layout as FunctionItem, with KeyNo in place of ButtonNo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct DSSKeyItem
        {
            /// <summary>
            /// SetDssKeys and DssKeyProc are the only users of this layout in this class.
            /// </summary>
            public uint KeyNo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_FUNCNO)]
            public byte[] FunctionNo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_FUNCEXDATA)]
            public byte[] ExpansionData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_FUNCNAME)]
            public byte[] FunctionName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ACDOprModeItem
        {
            /// <summary>
            /// Both words are uints, so the record has no padding and is exactly 8 bytes.
            /// </summary>
            public uint Mode;
            public uint ACDGroupNo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ExtACDOprModeItem
        {
            /// <summary>
            /// ExtNo occupies offsets 0 to 8, and offsets 9 to 11 are alignment padding.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_EXTNO)]
            public byte[] ExtNo;
            /// <summary>
            /// The 16 flag words follow a 9-byte ExtNo. Sequential layout pads after ExtNo to a
            /// 4-byte boundary, so the record is 12+64 = 76 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public uint[] flags;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct IncACDOprModeItem
        {
            /// <summary>
            /// Four uints with no padding. AcdIncomingForGrpProc maps each field to the
            /// IncomingRingGroupDef member of the same name.
            /// </summary>
            public uint Mode;
            public uint ACDGroupNo;
            public uint NightAnnouncement;
            public uint PriorityData;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct OprModeGroupItem
        {
            /// <summary>
            /// OprMode sits at offset 0 and OprGrpNo at offset 4.
            /// </summary>
            public uint OprMode;
            public uint OprGrpNo;
        }

        /// <summary>
        /// TransContents (4) + TransNo (9) + 3 padding bytes + ContentSwitch (4) give 20 bytes per
        /// record, which is the stride ForwardProc uses.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ForwardItem
        {
            public uint TransContents;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_EXTNO)]
            public byte[] TransNo;
            public uint ContentSwitch;
        }

        /// <summary>
        /// One fixed 9-byte extension number. The bytes after the text are zero, and GetString
        /// trims them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ExtString
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_EXTNO)]
            public byte[] Data;
        }

        /// <summary>
        /// TermType is private, so this struct's type code can only be read through marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct TermInfo
        {
            /// <summary>
            /// ExtNo fills offsets 0 to 8, then 3 padding bytes put TermType at offset 12, for 16
            /// bytes in all.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_EXTNO)]
            public byte[] ExtNo;
            uint TermType;
        }

        /// <summary>
        /// Three fixed fields of 9, 49 and 49 bytes, 107 in total, with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct ExtNameItem
        {
            /// <summary>
            /// All three fields are byte arrays, so they start at offsets 0, 9 and 58.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_EXTNO)]
            public byte[] ExtNo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_EXTNAME)]
            public byte[] Name;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_EXTMBNAME)]
            public byte[] NameFullChar;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct MainSoftVerInfo
        {
            /// <summary>
            /// VersionNo (6 bytes) and ReleaseDate (21 bytes) give a 27-byte record with no
            /// padding.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_SOFTVER)]
            public byte[] VersionNo;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = OM_STR_SOFTRLDATE)]
            public byte[] ReleaseDate;
        }


        #endregion
    }
}
