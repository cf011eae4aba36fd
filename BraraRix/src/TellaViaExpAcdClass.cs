/*
 * Declares a managed wrapper for a second COM object covering its own login, logout, status,
 * emergency-call and monitoring operations. Like the basic class, it is a COM import, so the
 * runtime forwards each extern method to the object created from the class GUID, and its events
 * interface carries notifications back.
 */
namespace BraraRix
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The CoClass TellaViaExpAcdClass.
    /// </summary>
    [Guid("E9D38A46-A77F-4138-B8BA-B301DDFF8A50")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(2)]
    [ComImport]
    [ComSourceInterfaces(typeof(_ITellaViaExpAcdEvents))]
    public partial class TellaViaExpAcdClass : TellaViaExpAcd, ITellaViaExpAcd, _ITellaViaExpAcdEvents_Event
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int LoginAcd([In, MarshalAs(UnmanagedType.BStr)] string loginId, [In, MarshalAs(UnmanagedType.BStr)] string aicCode, out int requestId);
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int LogoutAcd(out int requestId);
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetAcdStatus([In] int state, out int requestId);
        
        /// <summary>
        /// controlMode is a plain int and information is a BSTR, and requestId is written by the
        /// COM object.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int AcdEmergencyCall([In] int controlMode, [In, MarshalAs(UnmanagedType.BStr)] string information, out int requestId);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int AcdMonitor([In, MarshalAs(UnmanagedType.BStr)] string number, out int requestId);
        
        /// <summary>
        /// This takes no parameters and writes no out value, so its int return is its only result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern int GetAcdStatus();
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int InitializeAcd();
    }
}
