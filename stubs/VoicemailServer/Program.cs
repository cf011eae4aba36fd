// Start of the voicemail server stand-in: mono VoicemailServer.exe [port (1024)] [mailbox folder (vmdata)].
using System;

namespace VoicemailServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1024;
            string folder = args.Length > 1 ? args[1] : "vmdata";
            VoicemailServer server = new VoicemailServer(new MailStore(folder));
            server.Start(port);
            Console.WriteLine("Voicemail server on 127.0.0.1:{0}, mailboxes in {1}", server.Port, System.IO.Path.GetFullPath(folder));
            Console.Out.Flush();
            // Runs until the process is stopped.
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
