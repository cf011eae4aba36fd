/*
 * Declares a COM-imported class whose methods are all implemented by an external COM object rather
 * than in managed code. Because of the ComImport and Guid attributes, constructing this class
 * creates the registered COM object with that class identifier. Each call is forwarded through
 * interop with its DispId, and strings cross the boundary as BSTRs. Events come from the
 * _ICygCmnEvents source interface, exposed through _ICygCmnEvents_Event. Most settings have a Set
 * and Get pair that pass the same values as in and out parameters.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BraraRix
{
	// CygCmnClass
	[Guid("C539954D-849B-44A6-B1D4-A6B49645BEB8")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(_ICygCmnEvents))]
	[ComImport]
	public class CygCmnClass : ICygCmn, CygCmn, _ICygCmnEvents_Event
	{
		/// <summary>
		/// Takes the mode as a plain integer; the value is passed to the COM object unchanged and
		/// its int result is returned directly.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern int Initialize([In] int mode);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern int Shutdown();

		/// <summary>
		/// Sends the address as a BSTR along with two port numbers; GetServerInfo below returns the
		/// same three values through out parameters.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern int SetServerInfo([In] [MarshalAs(UnmanagedType.BStr)] string ipAddress, [In] int sipPortNumber, [In] int ctiPortNumber);

		/// <summary>
		/// The marshaler converts the returned BSTR into a managed string and frees the native
		/// copy.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(4)]
		public virtual extern int GetServerInfo([MarshalAs(UnmanagedType.BStr)] out string ipAddress, out int sipPortNumber, out int ctiPortNumber);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(5)]
		public virtual extern int SetSystemMode([In] int systemMode);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(6)]
		public virtual extern int GetSystemMode(out int systemMode);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(12)]
		public virtual extern int SetNatUse([In] int useNatIs);

		/// <summary>
		/// Sets two dialog strings in one call; GetE911DialogWording returns them in the same
		/// order.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(13)]
		public virtual extern int SetE911DialogWording([In] [MarshalAs(UnmanagedType.BStr)] string mainDialogString, [In] [MarshalAs(UnmanagedType.BStr)] string moreInfoDialogString);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(14)]
		public virtual extern int GetE911DialogWording([MarshalAs(UnmanagedType.BStr)] out string mainDialogString, [MarshalAs(UnmanagedType.BStr)] out string moreInfoDialogString);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(15)]
		public virtual extern int SetPhoneUiSpec([In] [MarshalAs(UnmanagedType.BStr)] string phoneUiType);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(16)]
		public virtual extern int SetLocalIpAddress([In] [MarshalAs(UnmanagedType.BStr)] string localIpAddress);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(18)]
		public virtual extern int GetLocalIpAddress([MarshalAs(UnmanagedType.BStr)] out string localIpAddress);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		public virtual extern int SetWaveFilePath([In] [MarshalAs(UnmanagedType.BStr)] string path);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(20)]
		public virtual extern int SetIniFilePath([In] [MarshalAs(UnmanagedType.BStr)] string path);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(21)]
		public virtual extern int GetWaveFilePath([MarshalAs(UnmanagedType.BStr)] out string path);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(22)]
		public virtual extern int GetIniFilePath([MarshalAs(UnmanagedType.BStr)] out string path);

		/// <summary>
		/// The flag and the password are both passed to the COM object as given; no checks happen
		/// on the managed side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(23)]
		public virtual extern int SetLicenseFree([In] int useLicenseFree, [In] [MarshalAs(UnmanagedType.BStr)] string password);

		/// <summary>
		/// Takes a different set of ports from SetServerInfo: a CTI port and a terminal license
		/// port instead of a SIP port.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(24)]
		public virtual extern int SetServerInfoOnlyTapi([In] [MarshalAs(UnmanagedType.BStr)] string ipAddress, [In] int ctiPortNumber, [In] int termLicensePortNumber);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		public virtual extern int GetServerInfoOnlyTapi([MarshalAs(UnmanagedType.BStr)] out string ipAddress, out int ctiPortNumber, out int termLicensePortNumber);

		/// <summary>
		/// Sets a port range as a minimum and a maximum; any check on their order is left to the
		/// COM object.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		public virtual extern int SetLocalSipRecvPort([In] int minport, [In] int maxport);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(27)]
		public virtual extern int GetLocalSipRecvPort(out int minport, out int maxport);

		/// <summary>
		/// Works the same way as the SIP range above, but for the RTP receive ports.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(28)]
		public virtual extern int SetLocalRtpRecvPort([In] int minport, [In] int maxport);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(29)]
		public virtual extern int GetLocalRtpRecvPort(out int minport, out int maxport);

		/// <summary>
		/// Unlike the other members, SetAudioOption and GetAudioOption have no DispId attribute.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int SetAudioOption([In] int audioOption);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern int GetAudioOption(out int audioOption);
	}
}
