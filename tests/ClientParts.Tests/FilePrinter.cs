using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace ClientParts.Tests
{
    /// <summary>A file printer for the print tests: a private CUPS server (Debian's cups-daemon and
    /// cups-core-drivers) on a free 127.0.0.1 port with one PostScript queue whose device is a file.
    /// Mono's printing (through libcups) is pointed at it on the calling thread while it runs.</summary>
    sealed class FilePrinter : IDisposable
    {
        [DllImport("libcups")]
        static extern void cupsSetServer(string server);

        readonly string folder = Path.Combine(Path.GetTempPath(), "cups-" + Guid.NewGuid().ToString("N"));
        readonly Process cupsd;
        string Output { get { return Path.Combine(folder, "out.ps"); } }

        public FilePrinter()
        {
            foreach (string d in new[] { "ppd", "spool", "tmp", "cache", "state" })
                System.IO.Directory.CreateDirectory(Path.Combine(folder, d));
            int port = OpenApiTests.FreePort();
            File.WriteAllText(Path.Combine(folder, "cupsd.conf"), "Listen 127.0.0.1:" + port + "\nBrowsing No\n");
            File.WriteAllText(Path.Combine(folder, "cups-files.conf"), string.Format(
                "FileDevice Yes\nRequestRoot {0}/spool\nTempDir {0}/tmp\nCacheDir {0}/cache\nStateDir {0}/state\nErrorLog {0}/error_log\n", folder));
            File.WriteAllText(Path.Combine(folder, "printers.conf"),
                "<DefaultPrinter Grid>\nDeviceURI file://" + Output + "\nState Idle\nAccepting Yes\n</DefaultPrinter>\n");
            File.WriteAllText(Path.Combine(folder, "ppd/Grid.ppd"), "*PPD-Adobe: \"4.3\"\n*ModelName: \"Grid\"\n*NickName: \"Grid\"\n" +
                "*OpenUI *PageSize: PickOne\n*DefaultPageSize: A4\n*PageSize A4: \"<</PageSize[595 842]>>setpagedevice\"\n*CloseUI: *PageSize\n" +
                "*DefaultImageableArea: A4\n*ImageableArea A4: \"18 18 577 824\"\n*DefaultPaperDimension: A4\n*PaperDimension A4: \"595 842\"\n");
            cupsd = Process.Start(new ProcessStartInfo("/usr/sbin/cupsd", string.Format("-f -c {0}/cupsd.conf -s {0}/cups-files.conf", folder)) { UseShellExecute = false });
            for (DateTime until = DateTime.Now.AddSeconds(10); ; Thread.Sleep(100))
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) { if (DateTime.Now > until) throw; }
            }
            cupsSetServer("127.0.0.1:" + port);
        }

        /// <summary>The pages of the print file once the queue has finished it; the file is then taken away.</summary>
        public int PrintedPages()
        {
            for (DateTime until = DateTime.Now.AddSeconds(10); DateTime.Now < until; Thread.Sleep(100))
            {
                string ps = File.Exists(Output) ? File.ReadAllText(Output) : "";
                if (ps.Contains("%%EOF"))
                {
                    File.Delete(Output);
                    return ps.Split(new[] { "\n%%Page:" }, StringSplitOptions.None).Length - 1;
                }
            }
            return 0;
        }

        public void Dispose()
        {
            cupsSetServer(null);
            // Mono keeps the default printer's name once it has found one; with the queue gone, every new
            // PrinterSettings (and with it every directory window) would fail on it.
            typeof(PrinterSettings).Assembly.GetType("System.Drawing.Printing.PrintingServicesUnix")
                .GetField("default_printer", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "");
            cupsd.Kill();
            cupsd.WaitForExit(5000);
            cupsd.Dispose();
            System.IO.Directory.Delete(folder, true);
        }
    }
}
