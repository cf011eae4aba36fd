using System.Runtime.InteropServices;

namespace SkyPDFWriterLibLib
{
    /// <summary>
    /// Coclass interfaces and the event interface that the coclasses above name (tlbimp's usual
    /// shape): the events are reached through _IPDFPropertyEvents_EventProvider.
    /// </summary>
    [ComImport, Guid("8EBC2C8F-B827-46E7-A62C-F41DA04F2CC6"), CoClass(typeof(PDFPropertyClass))]
    public interface PDFProperty : IPDFProperty, _IPDFPropertyEvents_Event
    {
    }

    [ComImport, Guid("92F31025-9520-418E-AE8E-2C292C881461"), CoClass(typeof(PDFRegistryClass))]
    public interface PDFRegistry : IPDFRegistry
    {
    }

    [ComVisible(false), ComEventInterface(typeof(_IPDFPropertyEvents), typeof(_IPDFPropertyEvents_EventProvider))]
    public interface _IPDFPropertyEvents_Event
    {
        event _IPDFPropertyEvents_ProcessingEventHandler Processing;
        event _IPDFPropertyEvents_ErrorEventHandler Error;
    }
}
