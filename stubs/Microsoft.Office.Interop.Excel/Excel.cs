// Stand-in for the Excel interop assembly: the members that 061 OfficeToPDF calls. Excel is a
// host program that cannot run here, and Mono has no COM, so creating the application answers
// as Windows does when Excel is not installed: a COMException "class not registered", which the
// converter reports as Office missing.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public interface PageSetup { void set_PrintQuality(object Index, object RHS); }

    public interface Chart { PageSetup PageSetup { get; } }

    public interface Worksheet { PageSetup PageSetup { get; } }

    public interface Sheets
    {
        int Count { get; }
        object this[object Index] { get; }
    }

    public interface Workbook
    {
        Sheets Sheets { get; }
        void PrintOut(object From, object To, object Copies, object Preview, object ActivePrinter, object PrintToFile, object Collate, object PrToFileName);
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public interface Workbooks
    {
        Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad);
    }

    public interface _Application
    {
        string Version { get; }
        bool Visible { get; set; }
        Workbooks Workbooks { get; }
        void Quit();
    }

    public class ApplicationClass : _Application
    {
        public ApplicationClass()
        {
            throw new COMException("Excel is not installed on this machine (class not registered).", unchecked((int)0x80040154));
        }

        public string Version { get { return null; } }
        public bool Visible { get; set; }
        public Workbooks Workbooks { get { return null; } }
        public void Quit() { }
    }
}
