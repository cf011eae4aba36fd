// Stand-in for the PBX's XML programming interface (what 069 ElriNia.XmlProWrapper and
// 065 XmlPro.XmlPro talk to). A small HTTP server on 127.0.0.1 that keeps the PBX database as
// blocks (mb) of cells addressed by row (i), sub-row (j) and column (k), and answers POSTed
// <get>, <put> and <list> requests on /dbms.xml (Basic authentication) and /app.xml (Digest
// authentication). Written from the requests and response parsers of those callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;

namespace PbxXml
{
	/// <summary>
	/// The PBX database and its XML request language.
	/// </summary>
	public class PbxDatabase
	{
		// XmlErrors numbers of the PBX (069 RpPhoneCodes.cs)
		const int Prologue = 100, BadAttribute = 106, BadAxis = 108, BadMethod = 109, InvalidBlock = 112, NoPermission = 113, InvalidValue = 301, AxisOutOfRange = 305;

		// The PBX's licence state (free mode 9055, demo days 1052) is not this stand-in's to give:
		// those blocks are never held, and a put to them is refused.
		static readonly string[] LicenceBlocks = { "9055", "1052" };

		readonly Dictionary<string, SortedDictionary<Tuple<int, int, int>, string>> blocks =
			new Dictionary<string, SortedDictionary<Tuple<int, int, int>, string>>();
		readonly string file;

		/// <summary>
		/// A database kept in the given file (a &lt;put&gt; of every block), or in memory only.
		/// </summary>
		public PbxDatabase(string file)
		{
			this.file = file;
			if (file != null && File.Exists(file))
				Process(File.ReadAllText(file));
		}

		class PbxError : Exception
		{
			public readonly int Code;
			public readonly string Block;
			public readonly Tuple<int, int, int> Cell;
			public PbxError(int code, string block, Tuple<int, int, int> cell = null) { Code = code; Block = block; Cell = cell; }
		}

		/// <summary>
		/// Answers one request document.
		/// </summary>
		public string Process(string request)
		{
			lock (blocks)
			{
				try
				{
					var doc = new XmlDocument { XmlResolver = null };
					try { doc.LoadXml(request); }
					catch (XmlException) { throw new PbxError(Prologue, null); }
					XmlElement root = doc.DocumentElement;
					switch (root.Name)
					{
						case "get": return Get(root);
						case "put": return Put(root);
						case "list": return List(root);
						default: throw new PbxError(BadMethod, null);
					}
				}
				catch (PbxError e)
				{
					string mb = e.Block == null ? "" : e.Cell == null ? string.Format("<mb mb='{0}'/>", SecurityElement.Escape(e.Block))
						: string.Format("<mb mb='{0}'><i i='{1}'><j j='{2}'><k k='{3}'/></j></i></mb>", SecurityElement.Escape(e.Block), e.Cell.Item1, e.Cell.Item2, e.Cell.Item3);
					return string.Format("<put><error error='{0}'>{1}</error></put>", e.Code, mb);
				}
			}
		}

		static IEnumerable<XmlElement> Children(XmlElement e, string name)
		{
			return e.ChildNodes.OfType<XmlElement>().Where(c => c.Name == name);
		}

		/// <summary>
		/// The index in the element's axis attribute, or null where the element has none.
		/// </summary>
		static int? Axis(XmlElement e, string block)
		{
			if (!e.HasAttribute(e.Name))
				return null;
			int n;
			if (!int.TryParse(e.GetAttribute(e.Name), out n))
				throw new PbxError(BadAttribute, block);
			if (n < 0)
				throw new PbxError(AxisOutOfRange, block);
			return n;
		}

		class Selector
		{
			public int? I, J, K;
			public string Value;
		}

		static readonly string[] Axes = { "i", "j", "k" };

		/// <summary>
		/// The innermost i, j and k elements below the block, each with the indexes of the axes
		/// above it (null where an axis has no index or no element).
		/// </summary>
		static IEnumerable<Selector> Selectors(XmlElement e, string block, Selector at, int level)
		{
			var subs = e.ChildNodes.OfType<XmlElement>().Where(c => Array.IndexOf(Axes, c.Name) >= level).ToList();
			if (subs.Count == 0)
			{
				at.Value = level > 0 ? Text(e) : null;
				yield return at;
				yield break;
			}
			foreach (XmlElement c in subs)
			{
				int axis = Array.IndexOf(Axes, c.Name);
				int? n = Axis(c, block);
				var next = new Selector { I = at.I, J = at.J, K = at.K };
				if (axis == 0) next.I = n; else if (axis == 1) next.J = n; else next.K = n;
				foreach (Selector leaf in Selectors(c, block, next, axis + 1))
					yield return leaf;
			}
		}

		static string Text(XmlElement e)
		{
			string text = string.Concat(e.ChildNodes.OfType<XmlNode>().Where(n => n is XmlText || n is XmlCDataSection).Select(n => n.Value));
			return text.Length == 0 ? null : text;
		}

		static bool Matches(Tuple<int, int, int> c, Selector s)
		{
			return (s.I == null || s.I == c.Item1) && (s.J == null || s.J == c.Item2) && (s.K == null || s.K == c.Item3);
		}

		string Get(XmlElement root)
		{
			// Format 2 is the short form: an axis that is the same for every cell shown (the one
			// asked for, or 0 throughout the block) is left out.
			bool compact = root.GetAttribute("format") == "2";
			var sb = new StringBuilder("<put>");
			foreach (XmlElement mb in Children(root, "mb"))
			{
				string block = mb.GetAttribute("mb");
				SortedDictionary<Tuple<int, int, int>, string> cells;
				if (!blocks.TryGetValue(block, out cells))
					throw new PbxError(InvalidBlock, block);
				var selectors = Selectors(mb, block, new Selector(), 0).ToList();
				var chosen = new SortedSet<Tuple<int, int, int>>();
				foreach (Selector s in selectors)
				{
					if (s.Value == null)
					{
						chosen.UnionWith(cells.Keys.Where(c => Matches(c, s)));
					}
					else
					{
						// a value asks for the cells that hold it
						chosen.UnionWith(cells.Where(c => Matches(c.Key, s) && c.Value == s.Value).Select(c => c.Key));
					}
				}
				bool showJ = !compact || !(selectors.All(s => s.J != null) || cells.Keys.All(c => c.Item2 == 0));
				bool showK = !compact || !(selectors.All(s => s.K != null) || cells.Keys.All(c => c.Item3 == 0));

				sb.AppendFormat("<mb mb='{0}'>", SecurityElement.Escape(block));
				foreach (var row in chosen.GroupBy(c => c.Item1))
				{
					sb.AppendFormat("<i i='{0}'>", row.Key);
					foreach (var sub in row.GroupBy(c => c.Item2))
					{
						if (showJ) sb.AppendFormat("<j j='{0}'>", sub.Key);
						foreach (var c in sub)
						{
							if (showK) sb.AppendFormat("<k k='{0}'>", c.Item3);
							sb.Append(SecurityElement.Escape(cells[c]));
							if (showK) sb.Append("</k>");
						}
						if (showJ) sb.Append("</j>");
					}
					sb.Append("</i>");
				}
				sb.Append("</mb>");
			}
			return sb.Append("</put>").ToString();
		}

		string Put(XmlElement root)
		{
			// Every value is checked before any is stored, so a put with an error changes nothing.
			var values = new List<Tuple<string, Tuple<int, int, int>, string>>();
			foreach (XmlElement mb in Children(root, "mb"))
			{
				string block = mb.GetAttribute("mb");
				if (block.Length == 0)
					throw new PbxError(InvalidBlock, block);
				if (Array.IndexOf(LicenceBlocks, block) >= 0)
					throw new PbxError(NoPermission, block);
				if (!mb.ChildNodes.OfType<XmlElement>().Any(c => Array.IndexOf(Axes, c.Name) >= 0))
					continue;
				// An axis whose element is left out is 0; one whose element has no index is wrong.
				foreach (Selector leaf in Selectors(mb, block, new Selector { I = 0, J = 0, K = 0 }, 0))
				{
					if (leaf.I == null || leaf.J == null || leaf.K == null)
						throw new PbxError(BadAxis, block);
					values.Add(Tuple.Create(block, Tuple.Create(leaf.I.Value, leaf.J.Value, leaf.K.Value), leaf.Value ?? ""));
				}
			}
			// A multi-ring group (2063: the pilot in k 0, its members in k 1 to 7) holds extension
			// numbers (1102) only.
			var extensions = new HashSet<string>(values.Where(v => v.Item1 == "1102").Select(v => v.Item3));
			SortedDictionary<Tuple<int, int, int>, string> known;
			if (blocks.TryGetValue("1102", out known))
				extensions.UnionWith(known.Values);
			var wrong = values.FirstOrDefault(v => v.Item1 == "2063" && v.Item3.Length > 0 && !extensions.Contains(v.Item3));
			if (wrong != null)
				throw new PbxError(InvalidValue, wrong.Item1, wrong.Item2);
			var sb = new StringBuilder("<put>");
			foreach (var v in values)
			{
				SortedDictionary<Tuple<int, int, int>, string> cells;
				if (!blocks.TryGetValue(v.Item1, out cells))
					blocks[v.Item1] = cells = new SortedDictionary<Tuple<int, int, int>, string>();
				cells[v.Item2] = v.Item3;
			}
			foreach (string block in values.Select(v => v.Item1).Distinct())
				sb.AppendFormat("<mb mb='{0}'/>", SecurityElement.Escape(block));
			if (values.Count > 0)
				Save();
			return sb.Append("</put>").ToString();
		}

		string List(XmlElement root)
		{
			var sb = new StringBuilder("<get>");
			var filters = Children(root, "mb").Select(m => m.GetAttribute("mb")).ToList();
			foreach (string block in blocks.Keys.OrderBy(b => b, StringComparer.Ordinal))
			{
				if (filters.Count == 0 || filters.Any(f => block.StartsWith(f, StringComparison.Ordinal)))
					sb.AppendFormat("<mb mb='{0}'/>", SecurityElement.Escape(block));
			}
			return sb.Append("</get>").ToString();
		}

		void Save()
		{
			if (file == null)
				return;
			var get = new XmlDocument();
			get.LoadXml("<get>" + string.Concat(blocks.Keys.Select(b => string.Format("<mb mb='{0}'/>", SecurityElement.Escape(b)))) + "</get>");
			File.WriteAllText(file, Get(get.DocumentElement));
		}
	}

	/// <summary>
	/// The HTTP side: POST /dbms.xml with Basic and POST /app.xml with Digest authentication.
	/// </summary>
	public class PbxXmlServer : IDisposable
	{
		const string Realm = "PBX";
		readonly TcpListener listener;
		readonly PbxDatabase db;
		readonly string user, password;
		readonly HashSet<string> nonces = new HashSet<string>();
		readonly Thread thread;
		volatile bool stopped;

		public PbxXmlServer(int port, string user, string password, PbxDatabase db)
		{
			this.user = user;
			this.password = password;
			this.db = db;
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			thread = new Thread(Accept) { IsBackground = true, Name = "PbxXml" };
			thread.Start();
		}

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		public void Dispose()
		{
			stopped = true;
			listener.Stop();
			thread.Join(2000);
		}

		void Accept()
		{
			while (!stopped)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (SocketException) { break; }
				catch (ObjectDisposedException) { break; }
				ThreadPool.QueueUserWorkItem(_ => Serve(client));
			}
		}

		static string ReadLine(Stream s)
		{
			var line = new StringBuilder();
			int b;
			while ((b = s.ReadByte()) >= 0 && b != '\n')
				if (b != '\r') line.Append((char)b);
			return b < 0 && line.Length == 0 ? null : line.ToString();
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream s = client.GetStream())
			{
				try
				{
					s.ReadTimeout = 10000;
					string[] request = (ReadLine(s) ?? "").Split(' ');
					var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					string line;
					while (!string.IsNullOrEmpty(line = ReadLine(s)))
					{
						int colon = line.IndexOf(':');
						if (colon > 0) headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
					}
					if (request.Length < 3)
						return;
					string value;
					if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
						Write(s, "HTTP/1.1 100 Continue\r\n\r\n");
					int length = headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0;
					byte[] body = new byte[length];
					for (int read = 0, n; read < length; read += n)
						if ((n = s.Read(body, read, length - read)) <= 0) return;

					string method = request[0], path = request[1];
					bool digest = path == "/app.xml";
					if (method != "POST" || (path != "/dbms.xml" && !digest))
					{
						Respond(s, "404 Not Found", null, "");
						return;
					}
					headers.TryGetValue("Authorization", out value);
					if (!(digest ? DigestValid(value, method) : BasicValid(value)))
					{
						string challenge = digest
							? string.Format("Digest realm=\"{0}\", nonce=\"{1}\", qop=\"auth\", algorithm=MD5", Realm, NewNonce())
							: string.Format("Basic realm=\"{0}\"", Realm);
						Respond(s, "401 Unauthorized", challenge, "");
						return;
					}
					Respond(s, "200 OK", null, db.Process(Encoding.UTF8.GetString(body)));
				}
				catch (IOException) { }
				catch (SocketException) { }
			}
		}

		static void Write(Stream s, string text)
		{
			byte[] b = Encoding.ASCII.GetBytes(text);
			s.Write(b, 0, b.Length);
		}

		static void Respond(Stream s, string status, string challenge, string xml)
		{
			byte[] body = Encoding.UTF8.GetBytes(xml);
			var head = new StringBuilder("HTTP/1.1 " + status + "\r\n");
			if (challenge != null) head.Append("WWW-Authenticate: " + challenge + "\r\n");
			head.Append("Content-Type: text/xml; charset=utf-8\r\n");
			head.Append("Content-Length: " + body.Length + "\r\nConnection: close" + "\r\n\r\n");
			Write(s, head.ToString());
			s.Write(body, 0, body.Length);
		}

		bool BasicValid(string auth)
		{
			if (auth == null || !auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
				return false;
			try
			{
				string pair = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6).Trim()));
				return pair == user + ":" + password;
			}
			catch (FormatException) { return false; }
		}

		string NewNonce()
		{
			byte[] b = new byte[16];
			using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(b);
			string nonce = BitConverter.ToString(b).Replace("-", "").ToLowerInvariant();
			lock (nonces) nonces.Add(nonce);
			return nonce;
		}

		static string Md5(string text)
		{
			using (var md5 = MD5.Create())
				return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLowerInvariant();
		}

		bool DigestValid(string auth, string method)
		{
			if (auth == null || !auth.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase))
				return false;
			var p = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string part in SplitParams(auth.Substring(7)))
			{
				int eq = part.IndexOf('=');
				if (eq > 0) p[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim().Trim('"');
			}
			string name, nonce, uri, response;
			if (!p.TryGetValue("username", out name) || !p.TryGetValue("nonce", out nonce) ||
				!p.TryGetValue("uri", out uri) || !p.TryGetValue("response", out response) || name != user)
				return false;
			lock (nonces)
				if (!nonces.Contains(nonce)) return false;
			string ha1 = Md5(user + ":" + Realm + ":" + password);
			string ha2 = Md5(method + ":" + uri);
			string qop, nc, cnonce;
			string expected = p.TryGetValue("qop", out qop) && p.TryGetValue("nc", out nc) && p.TryGetValue("cnonce", out cnonce)
				? Md5(ha1 + ":" + nonce + ":" + nc + ":" + cnonce + ":" + qop + ":" + ha2)
				: Md5(ha1 + ":" + nonce + ":" + ha2);
			return string.Equals(expected, response, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Splits name=value pairs at the commas outside quotes.
		/// </summary>
		static IEnumerable<string> SplitParams(string s)
		{
			var part = new StringBuilder();
			bool quoted = false;
			foreach (char c in s)
			{
				if (c == '"') quoted = !quoted;
				if (c == ',' && !quoted) { yield return part.ToString(); part.Clear(); }
				else part.Append(c);
			}
			if (part.Length > 0) yield return part.ToString();
		}
	}
}
