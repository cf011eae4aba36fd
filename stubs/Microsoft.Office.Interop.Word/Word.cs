// Stand-in for the Word interop assembly: the members that 061 OfficeToPDF calls. Word is a
// host program that cannot run here, and Mono has no COM, so creating the application answers
// as Windows does when Word is not installed: a COMException "class not registered", which the
// converter reports as Office missing.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public enum WdStatistic { wdStatisticWords = 0, wdStatisticLines = 1, wdStatisticPages = 2, wdStatisticCharacters = 3 }

    public enum WdViewType { wdNormalView = 1, wdOutlineView = 2, wdPrintView = 3, wdPrintPreview = 4, wdMasterView = 5, wdWebView = 6, wdReadingView = 7 }

    public interface View { WdViewType Type { get; set; } }

    public interface Window { View View { get; } }

    public interface _Document
    {
        int ComputeStatistics(WdStatistic Statistic, ref object IncludeFootnotesAndEndnotes);
        Window ActiveWindow { get; }
        void PrintOut(ref object Background, ref object Append, ref object Range, ref object OutputFileName, ref object From, ref object To, ref object Item, ref object Copies, ref object Pages, ref object PageType, ref object PrintToFile, ref object Collate, ref object ActivePrinterMacGX, ref object ManualDuplexPrint, ref object PrintZoomColumn, ref object PrintZoomRow, ref object PrintZoomPaperWidth, ref object PrintZoomPaperHeight);
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface Documents
    {
        _Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog);
    }

    public interface _Application
    {
        string Version { get; }
        object WordBasic { get; }
        Documents Documents { get; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class ApplicationClass : _Application
    {
        public ApplicationClass()
        {
            throw new COMException("Word is not installed on this machine (class not registered).", unchecked((int)0x80040154));
        }

        public string Version { get { return null; } }
        public object WordBasic { get { return null; } }
        public Documents Documents { get { return null; } }
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { }
    }
}
