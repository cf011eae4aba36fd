/*
 * Declares a managed proxy for a COM coclass that holds SIP, CTI and RTP connection settings.
 * Creating it activates the native object by its class Guid, and each extern method forwards one
 * call to that object. Settings such as the server address and ports, system and audio modes,
 * local port ranges, dialog wording and file paths go in as arguments or come back through out
 * parameters. Strings cross the boundary as BSTRs. Every method returns the native int result
 * unchanged, so callers must check it themselves.
 */
namespace BraraRix
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FCanCreate lets new CygCmnClass() create the native object from the Guid. ClassInterface
    /// None means no class interface is generated, so callers reach the methods through the
    /// implemented interfaces. The ComSourceInterfaces string is a null-separated list of event
    /// source interface names, here holding one name and ending with a double null.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("BraraRix._ICygCmnEvents\0\0"), ClassInterface(ClassInterfaceType.None), Guid("C539954D-849B-44A6-B1D4-A6B49645BEB8")]
    public class CygCmnClass : ICygCmn, CygCmn, _ICygCmnEvents_Event
    {
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern int Initialize([In] int mode);
        /// <summary>
        /// Late-bound IDispatch callers find methods by DispId, not by source order. SetAudioOption
        /// is 30 and GetAudioOption (0x1f) is 31, even though they sit far apart here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
        public virtual extern int SetAudioOption([In] int audioOption);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        public virtual extern int Shutdown();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        public virtual extern int SetServerInfo([MarshalAs(UnmanagedType.BStr), In] string ipAddress, [In] int sipPortNumber, [In] int ctiPortNumber);
        /// <summary>
        /// Both out strings arrive as BSTRs, which the marshaler copies into managed strings and
        /// then frees.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        public virtual extern int GetServerInfo([MarshalAs(UnmanagedType.BStr)] out string ipAddress, out int sipPortNumber, out int ctiPortNumber);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        public virtual extern int SetSystemMode([In] int systemMode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        public virtual extern int GetSystemMode(out int systemMode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(12)]
        public virtual extern int SetNatUse([In] int useNatIs);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(13)]
        public virtual extern int SetE911DialogWording([MarshalAs(UnmanagedType.BStr), In] string mainDialogString, [MarshalAs(UnmanagedType.BStr), In] string moreInfoDialogString);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern int GetE911DialogWording([MarshalAs(UnmanagedType.BStr)] out string mainDialogString, [MarshalAs(UnmanagedType.BStr)] out string moreInfoDialogString);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern int SetPhoneUiSpec([MarshalAs(UnmanagedType.BStr), In] string phoneUiType);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern int SetLocalIpAddress([MarshalAs(UnmanagedType.BStr), In] string localIpAddress);
        [DispId(0x1f), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetAudioOption(out int audioOption);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x12)]
        public virtual extern int GetLocalIpAddress([MarshalAs(UnmanagedType.BStr)] out string localIpAddress);
        /// <summary>
        /// Reads back a port range as minport and maxport. Its setter is DispId 0x1c (28), one
        /// below this method's 0x1d (29), which matches the 0x1a/0x1b pair used for the SIP port
        /// range.
        /// </summary>
        [DispId(0x1d), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetLocalRtpRecvPort(out int minport, out int maxport);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)]
        public virtual extern int GetLocalSipRecvPort(out int minport, out int maxport);
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetServerInfoOnlyTapi([MarshalAs(UnmanagedType.BStr)] out string ipAddress, out int ctiPortNumber, out int termLicensePortNumber);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)]
        public virtual extern int GetWaveFilePath([MarshalAs(UnmanagedType.BStr)] out string path);
        [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int GetIniFilePath([MarshalAs(UnmanagedType.BStr)] out string path);
        /// <summary>
        /// The flag is passed as an int and the password is sent as a BSTR.
        /// </summary>
        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetLicenseFree([In] int useLicenseFree, [MarshalAs(UnmanagedType.BStr), In] string password);
        [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetServerInfoOnlyTapi([MarshalAs(UnmanagedType.BStr), In] string ipAddress, [In] int ctiPortNumber, [In] int termLicensePortNumber);
        /// <summary>
        /// minport and maxport are forwarded as given; nothing on the managed side checks that
        /// minport is not above maxport.
        /// </summary>
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetLocalSipRecvPort([In] int minport, [In] int maxport);
        [DispId(0x1c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetLocalRtpRecvPort([In] int minport, [In] int maxport);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        public virtual extern int SetWaveFilePath([MarshalAs(UnmanagedType.BStr), In] string path);
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int SetIniFilePath([MarshalAs(UnmanagedType.BStr), In] string path);
    }
}
