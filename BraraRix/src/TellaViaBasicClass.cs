/*
 * Declares a managed wrapper for a COM object so .NET code can create it and call its login,
 * call-handling and state-query operations. The class is a COM import, so none of its extern
 * methods has a managed body. Creating an instance makes the runtime create the underlying object
 * from the class GUID, and each call is routed to that object. Strings go across as BSTRs, results
 * come back through out parameters and an int return, and the events interface listed on the class
 * lets callers subscribe to notifications the object raises.
 */
namespace BraraRix
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The CoClass TellaViaBasicClass.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(_ITellaViaBasicEvents))]
    [Guid("7D680B14-F7B7-4A7D-ADAF-8418C83FF24A")]
    [TypeLibType(2)]
    [ComImport]
    public partial class TellaViaBasicClass : TellaViaBasic, ITellaViaBasic, _ITellaViaBasicEvents_Event
    {
        /// <summary>
        /// Each DispId here must match the identifier the COM type library gives the member,
        /// because late-bound dispatch calls by that number rather than by name. Renumbering one
        /// would make callers invoke a different operation without any compile-time error.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Initialize([In] int showWarningE911);
        
        /// <summary>
        /// All four strings are marshaled as BSTRs, and a null managed string is passed as a null
        /// BSTR. How the COM side treats a null or empty value is decided there, not here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern int LoginBySoftPhone([In, MarshalAs(UnmanagedType.BStr)] string id, [In, MarshalAs(UnmanagedType.BStr)] string password, [In, MarshalAs(UnmanagedType.BStr)] string extensionNumber, [In, MarshalAs(UnmanagedType.BStr)] string macAddress);
        
        /// <summary>
        /// The four BSTR parameters are in a different order from LoginBySoftPhone: device name
        /// comes first and the MAC address last. Swapping arguments between the two still compiles
        /// but sends values to the wrong slots.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int LoginByCti([In, MarshalAs(UnmanagedType.BStr)] string deviceName, [In, MarshalAs(UnmanagedType.BStr)] string id, [In, MarshalAs(UnmanagedType.BStr)] string password, [In, MarshalAs(UnmanagedType.BStr)] string macAddress);
        
        /// <summary>
        /// requestId is an out parameter, so the caller passes no initial value and the COM object
        /// writes it. It is separate from the int return value, which the caller has to check on
        /// its own.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int MakeCall([In, MarshalAs(UnmanagedType.BStr)] string dialNumber, [In] int keyNumber, out int requestId);
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int LoginOverride([In] int overrideType);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Logout();
        
        /// <summary>
        /// Unlike MakeCall, this takes no keyNumber, so the only inputs are the number as a BSTR
        /// and the out requestId.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Dial([In, MarshalAs(UnmanagedType.BStr)] string dialNumber, out int requestId);
        
        /// <summary>
        /// Putting MethodImpl before or after DispId makes no difference; attribute order does not
        /// affect dispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern int Drop([In] int keyNumber, out int requestId);
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Hold(out int requestId);
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Unhold([In] int keyNumber, out int requestId);
        
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Answer([In] int keyNumber, out int requestId);
        
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetupTransfer([In] int keyNumber, out int requestId);
        
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int CompleteTransfer([In] int transferMode, out int requestId);
        
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Redirect([In, MarshalAs(UnmanagedType.BStr)] string number, [In] int keyNumber, out int requestId);
        
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SwapHold(out int requestId);
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int PrepareAddToConference([In] int keyNumber, out int requestId);
        
        [DispId(22)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int AddToConference(out int requestId);
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetupConference([In] int keyNumber, out int requestId);
        
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int BlindTransfer([In, MarshalAs(UnmanagedType.BStr)] string number, out int requestId);
        
        /// <summary>
        /// Each object argument is marshaled as a VARIANT, so any value the COM side can read from
        /// a VARIANT can be passed. numEntries is sent separately as a plain int, and nothing on
        /// the managed side checks it against what those VARIANTs hold.
        /// </summary>
        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Forward(
            [In] int numEntries, 
            [In, MarshalAs(UnmanagedType.Struct)] object forwardMode, 
            [In, MarshalAs(UnmanagedType.Struct)] object setMode, 
            [In, MarshalAs(UnmanagedType.Struct)] object destNumber, 
            [In] int numRingsNoAnswer, 
            out int requestId);
        
        /// <summary>
        /// Park and Unpark both take a parkNumber as a plain int, so the caller has to supply the
        /// same value to both.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(26)]
        public virtual extern int Park([In] int parkNumber, out int requestId);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(27)]
        public virtual extern int Unpark([In] int parkNumber, out int requestId);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(28)]
        public virtual extern int Pickup([In, MarshalAs(UnmanagedType.BStr)] string number, [In, MarshalAs(UnmanagedType.BStr)] string groupNumber, out int requestId);
        
        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SecureCall(out int requestId);
        
        /// <summary>
        /// The method writes two outputs: completionId is an int of the same kind that
        /// UncompleteCall takes as input, so the caller can keep it for that call. requestId is
        /// filled as in the other request methods.
        /// </summary>
        [DispId(30)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int CompleteCall([In] int completionMode, out int completionId, out int requestId);
        
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int UncompleteCall([In] int completionId, out int requestId);
        
        /// <summary>
        /// For each out BSTR, the runtime turns the returned BSTR into a managed string and frees
        /// the native one, so the caller owns ordinary strings. The five int outputs are written by
        /// the COM object.
        /// </summary>
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetDeviceInfo(
            [MarshalAs(UnmanagedType.BStr)] out string deviceName, 
            [MarshalAs(UnmanagedType.BStr)] out string deviceExtName, 
            out int phoneModel, 
            out int phoneUiSpec, 
            out int totalPKey, 
            out int totalLineKey, 
            out int totalDssKey);
        
        /// <summary>
        /// The keyNumber and callKind pair chosen here is the same pair every GetCallInfoState
        /// query below takes, so those queries all report on the call this pair selects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(33)]
        public virtual extern int GetCallState([In] int keyNumber, [In] int callKind, out int callState);
        
        [DispId(34)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetCallInfoStateBearerMode([In] int keyNumber, [In] int callKind, out int bearerMode);
        
        /// <summary>
        /// This returns three values with one shape, an id string, an int of flags and a name
        /// string. The CallerId, RedirectingId, ConnectedId and RedirectionId queries use the same
        /// shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(35)]
        public virtual extern int GetCallInfoStateCalledId(
            [In] int keyNumber, 
            [In] int callKind, 
            [MarshalAs(UnmanagedType.BStr)] out string calledId, 
            out int calledIdFlags, 
            [MarshalAs(UnmanagedType.BStr)] out string calledName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(36)]
        public virtual extern int GetCallInfoStateCallerId(
            [In] int keyNumber, 
            [In] int callKind, 
            [MarshalAs(UnmanagedType.BStr)] out string callerId, 
            out int callerIdFlags, 
            [MarshalAs(UnmanagedType.BStr)] out string callerName);
        
        [DispId(37)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetCallInfoStateRedirectingId(
            [In] int keyNumber, 
            [In] int callKind, 
            [MarshalAs(UnmanagedType.BStr)] out string redirectingId, 
            out int redirectingIdFlags, 
            [MarshalAs(UnmanagedType.BStr)] out string redirectingName);
        
        [DispId(38)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetCallInfoStateOrigin([In] int keyNumber, [In] int callKind, out int origin);
        
        [DispId(39)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetCallInfoStateReason([In] int keyNumber, [In] int callKind, out int reason);
        
        [DispId(40)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetCallInfoStateConnectedId(
            [In] int keyNumber, 
            [In] int callKind, 
            [MarshalAs(UnmanagedType.BStr)] out string connectedId, 
            out int connectedIdFlags, 
            [MarshalAs(UnmanagedType.BStr)] out string connectedName);
        
        [DispId(41)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetCallInfoStateTrunk([In] int keyNumber, [In] int callKind, out int trunkNo);
        
        /// <summary>
        /// The parameter named type is an ordinary int passed by value, placed between the BSTR
        /// number and the keyNumber.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(42)]
        public virtual extern int BreakIn([In, MarshalAs(UnmanagedType.BStr)] string number, [In] int type, [In] int keyNumber, out int requestId);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(43)]
        public virtual extern int GetCallInfoStateRedirectionId(
            [In] int keyNumber, 
            [In] int callKind, 
            [MarshalAs(UnmanagedType.BStr)] out string redirectionId, 
            out int redirectionIdFlags, 
            [MarshalAs(UnmanagedType.BStr)] out string redirectionName);
        
        [DispId(44)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetLoginOption([In] int loginOptionCode);
        
        [DispId(45)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int PhoneOperateHook([In] int hookState);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(46)]
        public virtual extern int GetPhoneOperateHookAvailability(out int hookAvailability);
        
        /// <summary>
        /// All three inputs are plain ints passed by value, and the method writes no out value, so
        /// its int return is its only result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(47)]
        public virtual extern int PhoneOperateKey([In] int keyKind, [In] int keyNumber, [In] int buttonStatus);
        
        [DispId(48)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetDisplayPageDesiless(out int pageNumber);
        
        /// <summary>
        /// Ten out values come back by position: an int, then eight BSTR addresses in internal and
        /// external pairs for four conditions, then an int ring count. Reordering them here would
        /// misassign every following value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(49)]
        public virtual extern int GetForwardInfo(
            out int dndSet, 
            [MarshalAs(UnmanagedType.BStr)] out string addressOfUncondInternal, 
            [MarshalAs(UnmanagedType.BStr)] out string addressOfUncondExternal, 
            [MarshalAs(UnmanagedType.BStr)] out string addressOfBusyInternal, 
            [MarshalAs(UnmanagedType.BStr)] out string addressOfBusyExternal, 
            [MarshalAs(UnmanagedType.BStr)] out string addressOfNoAnswInternal, 
            [MarshalAs(UnmanagedType.BStr)] out string addressOfNoAnswExternal, 
            [MarshalAs(UnmanagedType.BStr)] out string addressOfDualRingInternal, 
            [MarshalAs(UnmanagedType.BStr)] out string addressOfDualRingExternal, 
            out int numRingsNoAnswer);
        
        /// <summary>
        /// origin and trunkNo are the same kinds of value that GetCallInfoStateOrigin and
        /// GetCallInfoStateTrunk return for a selected key. The caller ID comes back as a BSTR
        /// converted to a managed string.
        /// </summary>
        [DispId(50)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetStateIncomingCall(out int origin, out int trunkNo, [MarshalAs(UnmanagedType.BStr)] out string callerId);
        
        [DispId(51)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetSipRegistExtensionNumber([MarshalAs(UnmanagedType.BStr)] out string extensionNumber);
    }
}
