// Start of the PBX XML interface stand-in (see PbxXmlServer.cs):
//   mono PbxXml.exe --user NAME --password WORD [--port 80] [--db PbxXml.data.xml]
// Point the program's PBX address (and XmlPort) setting at 127.0.0.1 and this port.
using System;
using System.IO;
using System.Threading;

namespace PbxXml
{
	static class Program
	{
		static int Main(string[] args)
		{
			int port = 80;
			string user = null, password = null;
			string db = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PbxXml.data.xml");
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--port": port = int.Parse(args[i + 1]); break;
					case "--user": user = args[i + 1]; break;
					case "--password": password = args[i + 1]; break;
					case "--db": db = args[i + 1]; break;
				}
			}
			if (user == null || password == null)
			{
				Console.Error.WriteLine("usage: PbxXml --user NAME --password WORD [--port N] [--db FILE]");
				return 2;
			}
			using (var server = new PbxXmlServer(port, user, password, new PbxDatabase(db)))
			{
				Console.WriteLine("PBX XML interface on http://127.0.0.1:{0}/dbms.xml and /app.xml, data in {1}", server.Port, db);
				Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}
	}
}
