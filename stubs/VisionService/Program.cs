// Start of the ACD MIS server stand-in (see VisionServer.cs):
//   mono VisionService.exe [--port 8080] [--type tcp|http] [--data VisionService.data.xml]
// Point the client's ACD server address at 127.0.0.1 and its port at this one.
using System;
using System.IO;
using System.Threading;

namespace VisionService
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port = 8080;
			string type = "tcp";
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VisionService.data.xml");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--port") port = int.Parse(args[i + 1]);
				else if (args[i] == "--type") type = args[i + 1];
				else if (args[i] == "--data") data = args[i + 1];
			}
			VisionServer.Serve(new VisionServer(data), type, port);
			Console.WriteLine("VisionService on {0}://127.0.0.1:{1}/VisionService", type, port);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
