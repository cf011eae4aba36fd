/*
 * Declares a COM interface, identified by its GUID, whose only member Init passes a printer name
 * to the COM object as a BSTR.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SkyPDFWriterLibLib
{
    [ComImport, Guid("92F31025-9520-418E-AE8E-2C292C881461"), TypeLibType(4160)]
    public interface IPDFRegistry
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(7)]
        void Init([In, MarshalAs(UnmanagedType.BStr)] string setPrinterName);
    }
}
