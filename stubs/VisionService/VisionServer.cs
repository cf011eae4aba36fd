// Stand-in for the ACD MIS server ("VisionService"), which is not here. It serves 016's
// AcdClient.IVisionService by .NET remoting (SOAP over tcp or http) at
// {tcp|http}://127.0.0.1:<port>/VisionService, the URL AcdConnection.Connect builds from the
// ACD server address and port settings. It keeps the tables the client asks for in a DataSet
// file ("Agent State", "Queue State", and the filter tables "Agent Details"/"Group Details"),
// re-reads the file when it changes, and reports each agent's time in state as the seconds since
// its state was last seen to change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using AcdClient;

namespace VisionService
{
	public class VisionServer : MarshalByRefObject, IVisionService
	{
		const string AgentTable = "Agent State", StateCol = "State", TimeCol = "Time", IdCol = "ID";
		readonly string file;
		readonly object sync = new object();
		readonly HashSet<string> clients = new HashSet<string>();
		readonly Dictionary<string, KeyValuePair<string, DateTime>> since = new Dictionary<string, KeyValuePair<string, DateTime>>();
		DataSet data;
		DateTime loaded;

		public VisionServer(string file)
		{
			this.file = file;
			Load();
		}

		void Load()
		{
			DateTime stamp = File.GetLastWriteTimeUtc(file);
			if (data != null && stamp == loaded)
				return;
			DataSet ds = new DataSet();
			ds.ReadXml(file);
			data = ds;
			loaded = stamp;
		}

		public int CurrentClientCount
		{
			get { lock (sync) return clients.Count; }
		}

		public DataTable[] GetDataTables(string clientId, string[] tableNames)
		{
			lock (sync)
			{
				clients.Add(clientId ?? string.Empty);
				Load();
				List<DataTable> result = new List<DataTable>();
				foreach (string name in tableNames)
				{
					// "Filters/Agent Details" names the table "Agent Details".
					string table = name.Substring(name.LastIndexOf('/') + 1);
					if (!data.Tables.Contains(table))
						continue;
					DataTable copy = data.Tables[table].Copy();
					if (table == AgentTable)
						StampTimes(copy);
					result.Add(copy);
				}
				return result.ToArray();
			}
		}

		// Time in state: seconds since the agent's state was first served with its current value.
		void StampTimes(DataTable agents)
		{
			if (!agents.Columns.Contains(TimeCol) || !agents.Columns.Contains(StateCol) || !agents.Columns.Contains(IdCol))
				return;
			DateTime now = DateTime.UtcNow;
			foreach (DataRow row in agents.Rows)
			{
				string id = row[IdCol].ToString(), state = row[StateCol].ToString();
				KeyValuePair<string, DateTime> seen;
				if (!since.TryGetValue(id, out seen) || seen.Key != state)
					since[id] = seen = new KeyValuePair<string, DateTime>(state, now);
				row[TimeCol] = Convert.ChangeType((int)(now - seen.Value).TotalSeconds, agents.Columns[TimeCol].DataType);
			}
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}

		/// <summary>Registers the channel on 127.0.0.1 and publishes the service; returns the channel.</summary>
		public static IChannel Serve(VisionServer server, string type, int port)
		{
			Hashtable props = new Hashtable { { "port", port }, { "name", "VisionService" }, { "bindTo", "127.0.0.1" } };
			SoapServerFormatterSinkProvider sink = new SoapServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Low };
			IChannel channel = type == "http"
				? (IChannel)new HttpChannel(props, new SoapClientFormatterSinkProvider(), sink)
				: new TcpChannel(props, new SoapClientFormatterSinkProvider(), sink);
			ChannelServices.RegisterChannel(channel, false);
			RemotingServices.Marshal(server, "VisionService");
			return channel;
		}
	}
}
