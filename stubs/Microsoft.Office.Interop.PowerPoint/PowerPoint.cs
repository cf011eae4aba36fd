// Stand-in for the PowerPoint interop assembly: the members that 061 OfficeToPDF calls.
// PowerPoint is a host program that cannot run here, and Mono has no COM, so creating the
// application answers as Windows does when PowerPoint is not installed: a COMException "class
// not registered", which the converter reports as Office missing.
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface PageSetup
    {
        float SlideWidth { get; }
        float SlideHeight { get; }
    }

    public interface Slides { int Count { get; } }

    public interface PrintOptions { string ActivePrinter { get; set; } }

    public interface Presentation
    {
        PageSetup PageSetup { get; }
        Slides Slides { get; }
        PrintOptions PrintOptions { get; }
        void PrintOut(int From, int To, string PrintToFile, int Copies, MsoTriState Collate);
        void Close();
    }

    public interface Presentations
    {
        int Count { get; }
        Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow);
    }

    public interface _Application
    {
        string Version { get; }
        Presentations Presentations { get; }
        void Quit();
    }

    public class ApplicationClass : _Application
    {
        public ApplicationClass()
        {
            throw new COMException("PowerPoint is not installed on this machine (class not registered).", unchecked((int)0x80040154));
        }

        public string Version { get { return null; } }
        public Presentations Presentations { get { return null; } }
        public void Quit() { }
    }
}
