// Stand-in for the SkyPDF file library's COM interop (SkyPDFFileLibLib), which 061
// DocumentToSwf uses to count a PDF's pages. The SkyPDF product is a host program that is not
// installed here, and Mono has no COM, so creating the object answers as Windows does without
// it: a COMException "class not registered", which the converter reports as SkyPDF missing.
using System.Runtime.InteropServices;

namespace SkyPDFFileLibLib
{
    public class PDFFileClass
    {
        public PDFFileClass()
        {
            throw new COMException("SkyPDF is not installed on this machine (class not registered).", unchecked((int)0x80040154));
        }

        public void Open(string fileName) { }

        public int PDFinfoPage { get { return 0; } }

        public void Close() { }
    }
}
