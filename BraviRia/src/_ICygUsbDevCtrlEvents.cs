/*
 * Imports a COM event interface, identified by its GUID, through which device control reports
 * events as one integer ID.
 */
namespace BraviRia {
    
    
    /// <summary>
    /// ICygUsbDevCtrlEvents
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeLibType(((short)(4096)))]
    [System.Runtime.InteropServices.Guid("165F2153-1362-470E-B736-3B705203412D")]
    [System.Runtime.InteropServices.InterfaceType(((short)(2)))]
    public interface _ICygUsbDevCtrlEvents {
        
        /// <summary>
        /// With InterfaceType 2 (IDispatch), callers reach this event by DispId 1 rather than by
        /// its name.
        /// </summary>
        [System.Runtime.InteropServices.DispId(1)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void OnDeviceEvent([System.Runtime.InteropServices.In()] int eventId);
    }
}
