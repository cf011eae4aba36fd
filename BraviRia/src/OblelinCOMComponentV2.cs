/*
 * Declares COM interop types for record and presence events: a dispatch-only event interface that
 * the COM object calls, and delegate types that managed handlers use for presence, message and
 * license callbacks. Warning 1591 is silenced because these public members have no XML docs.
 */
#pragma warning disable 1591

namespace BraviRia
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;

    [ComVisible(false)]
    public delegate void _ICygPresenceEvents_OnPresenceResponceEventEventHandler([In] int result, [In] int cause, [In] int execId);

    /// <summary>
    /// InterfaceType(2) makes this an IDispatch-only interface, so each event is invoked by its
    /// DispId rather than by vtable slot.
    /// </summary>
    [TypeLibType(4096)]
    [Guid("41C256F5-0BF4-4D8C-8DF2-CF840655E4E9")]
    [InterfaceType(2)]
    [ComImport()]
    public interface _ICygRecordEvents
    {
        /// <summary>
        /// PreserveSig keeps the declared void signature, with no HRESULT-to-exception translation.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void OnFileMakedEvent([In] int result, [In] int recordingTrack, [MarshalAs(UnmanagedType.BStr), In] string fileName);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void OnMessageEvent([In] int result);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnLicenseActivateEvent([In] int result);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        void OnLicenseDeActivateEvent([In] int result);
    }

    /// <summary>
    /// ComVisible(false) hides these handler delegates from COM.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ICygRecordEvents_OnLicenseActivateEventEventHandler([In] int result);

    [ComVisible(false)]
    public delegate void _ICygRecordEvents_OnLicenseDeActivateEventEventHandler([In] int result);

    [ComVisible(false)]
    public delegate void _ICygRecordEvents_OnMessageEventEventHandler([In] int result);
}
#pragma warning restore 1591
