/*
 * Connects the telephony client to a CRM desktop object by passing XML command strings to its
 * ExecuteCommand method through reflection, and looks up callers either live or from an in-memory
 * phone cache. Initialize queues StartGoldmine on the thread pool when the constructor's registry
 * check passed. ShowContact and FindContact queue PerformLookup, which calls LookupContact;
 * LookupContact hands off to SeekContact when the static UseCache flag is set. LoadCache walks the
 * contact records through CreateCache, MoveCursor and ReadContact into three temporary
 * phone-to-record maps, swaps them into m_cache, m_cache2 and m_cache3, saves them as XML through
 * SaveNVC, and rearms a timer that reruns it every RefreshInterval hours. The dialer window
 * handlers raise and clear the stub's IgnoreDrop flag, and Shutdown clears it.
 */
using System;
using System.Collections.Specialized;
using Microsoft.Win32;
using System.Runtime.InteropServices ; 
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using System.IO;
using TorvoTix.UdpEvent;
using ElriNia;
using CtiClientCommon;

namespace CrmIntegration
{
	public partial class GoldmineMapper : ContactMapper
	{	
		/// <summary>
		/// Registry key looked up under HKEY_CLASSES_ROOT; whether it exists is the only thing that
		/// decides if the mapper reports itself available.
		/// </summary>
		private const string KEY_NAME = "Gmw.UI";
		
		private bool m_avail ;
		/// <summary>
		/// CRM UI object, driven only through late-bound ExecuteCommand calls; while it is null,
		/// LookupContact returns false and sends no command.
		/// </summary>
		private GoldMine.UI m_gmw ; 
		private CallEntryList m_entryList ;
		internal TspStub m_tsp;
		private string[] formatMasks = new string[] { "(###)###-####", "(###) ###-####", "###-###-####", "(###)-###-####", 
			"###-####" };
		private string preferredFormat = String.Empty;
		internal bool m_loading = false;
		/// <summary>
		/// Static, so the choice applies to every instance; when true, lookups answer from the
		/// in-memory maps instead of sending the live CallerID command.
		/// </summary>
		internal static bool m_useCache = false;
		/// <summary>
		/// Cache refresh period in hours, passed to TimeSpan.FromHours for both the first delay and
		/// the repeat period of m_tmrRefresh.
		/// </summary>
		internal static int m_refresh = 4;
		internal System.Threading.Timer m_tmrRefresh;

		/// <summary>
		/// Temporary maps that ReadContact fills during a cache load, keyed by the digits-only
		/// PHONE1, PHONE2 and PHONE3 values, with the record id as value; LoadCache sets them to
		/// null when it finishes.
		/// </summary>
		internal NameValueCollection phoneList;
		internal NameValueCollection phone2List;
		internal NameValueCollection phone3List;

		/// <summary>
		/// Live caches read by SeekContact; LoadCache replaces them by reference assignment instead
		/// of clearing and refilling them.
		/// </summary>
		internal NameValueCollection m_cache = new NameValueCollection();
		internal NameValueCollection m_cache2 = new NameValueCollection();
		internal NameValueCollection m_cache3 = new NameValueCollection();
		
		/// <summary>
		/// The constructor overwrites this default with its idx argument, and ProviderNumber
		/// reports it.
		/// </summary>
		private int m_num = 2 ;
		private IntPtr gmwHwnd = IntPtr.Zero;

		/// <summary>
		/// If the registry probe throws, the empty catch leaves m_avail false; the stub is stored
		/// only when the key exists, so otherwise m_tsp stays null.
		/// </summary>
		public GoldmineMapper(int idx, TspStub stub)
		{
			RegistryKey rk = null;;
			m_num = idx;
            
			try 
			{
				rk = Registry.ClassesRoot.OpenSubKey(KEY_NAME, false);
				if(rk != null) 
				{
					m_avail = true;
					rk.Close();
					m_tsp = stub;
				}
				else
				{
					m_avail = false;
					LogUtil.Log("Goldmine integration is not available");
				}
			}
			catch {}
		}

		#region ContactMapper interface implementation

		public string Name 
		{
			get{ return "Goldmine";}
		}
		
		public bool Available 
		{
			get{return m_avail;}
		}

		public int ProviderNumber
		{
			get{ return m_num ; }
		}

		public bool CanUserPop
		{
			get { return true ; }
		}	
		
		public static bool UseCache 
		{
			get
			{
				return m_useCache;
			}
			set
			{
				m_useCache = value;
				LogUtil.Log("GoldmineMapper.UseCache = {0}", m_useCache);
			}
		}		

		public static int RefreshInterval
		{
			get
			{
				return m_refresh;
			}
			set
			{
				m_refresh = value;
			}

		}

		[DllImport("user32.dll", EntryPoint="SetForegroundWindow")] 
		private static extern bool SetForegroundWindow(IntPtr hWnd);
		[DllImport("user32.dll", EntryPoint="ShowWindowAsync")] 
		private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
		[DllImport("user32.dll", EntryPoint="IsIconic")] 
		private static extern bool IsIconic(IntPtr hWnd);
		[DllImport("user32.dll", EntryPoint="OpenIcon")] 
		private static extern bool OpenIcon(IntPtr hWnd);

		/// <summary>
		/// ShowWindow command values for use with the window APIs imported above.
		/// </summary>
		private const int SW_HIDE = 0;
		private const int SW_SHOWNORMAL = 1;
		private const int SW_SHOWMINIMIZED = 2;
		private const int SW_SHOWMAXIMIZED = 3;
		private const int SW_SHOWNOACTIVATE = 4;
		private const int SW_SHOW = 5;
		private const int SW_MINIMIZE = 6;
		private const int SW_SHOWMINNOACTIVE = 7;
		private const int SW_SHOWNA = 8;
		private const int SW_RESTORE = 9;
		private const int SW_SHOWDEFAULT = 10;
		private const int SW_FORCEMINIMIZE = 11;

		/// <summary>
		/// Returns m_avail straight away; StartGoldmine runs later on a thread-pool thread, and the
		/// return value does not wait for that work to finish.
		/// </summary>
		public bool Initialize()
		{		
			try
			{
				if(m_avail)
				{
					ThreadPool.QueueUserWorkItem(new WaitCallback(StartGoldmine), string.Empty);
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("Error Connecting to Goldmine " + ex.Message);
			}
			return m_avail;
		}

		/// <summary>
		/// Serves both as a direct entry point and as the timer callback; the state argument is
		/// ignored.
		/// </summary>
		internal void LoadCache(object state)
		{
			try 
			{
				phoneList = new NameValueCollection();
				phone2List = new NameValueCollection();
				phone3List = new NameValueCollection();
				CreateCache();
			}
			catch(Exception ex) 
			{
				LogUtil.Log("GoldmineMapper.LoadCache Error: " + ex.Message);
			}
			// Only a non-empty PHONE1 map replaces the live caches, so a failed or empty read
			// keeps the previous cache in memory; the PHONE2 and PHONE3 maps follow the same
			// decision.
			if(phoneList.Count > 0)
			{
				try 
				{
					m_cache = phoneList;
					m_cache2 = phone2List;
					m_cache3 = phone3List;
					LogUtil.Log("GoldmineMapper.LoadCache Loaded Phone1 Count " + m_cache.Count );
					LogUtil.Log("GoldmineMapper.LoadCache Loaded Phone2 Count " + m_cache2.Count);
					LogUtil.Log("GoldmineMapper.LoadCache Loaded Phone3 Count " + m_cache3.Count);
					// Files go into a two-level subfolder under CommonApplicationData and are
					// overwritten on each load that reaches this point.
					string myDocs = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
					myDocs = Path.Combine(myDocs, "LorvoNix");
					myDocs = Path.Combine(myDocs, "PC Phone");
					
					if(!Directory.Exists(myDocs))
					{
						try
						{
							Directory.CreateDirectory(myDocs);
						}
						catch (Exception existcp)
						{
							LogUtil.Log("GoldmineMapper.LoadCache:  Create directory error: " + existcp.Message);
						}
					}
					string listpath = Path.Combine(myDocs, "PhoneList.xml");
					SaveNVC(m_cache, listpath);
					listpath = Path.Combine(myDocs, "Phone2List.xml");
					SaveNVC(m_cache2, listpath);
					listpath = Path.Combine(myDocs, "Phone3List.xml");
					SaveNVC(m_cache3, listpath);
				}
				catch(Exception ex) 
				{
					LogUtil.Log("GoldmineMapper.LoadCache Save Error: {0}", ex.Message);
				}
			} 
			// Dropping these references leaves the live caches as the only copies between loads.
			phoneList = null;
			phone2List = null;
			phone3List = null;
			// The first run creates the timer; later runs, including those the timer itself fires,
			// call Change. The next refresh is therefore m_refresh hours after this load ends.
			// With m_refresh = 4, the next load runs four hours later and then every four hours.
			if(m_tmrRefresh == null)
			{
				m_tmrRefresh = new System.Threading.Timer(new TimerCallback(LoadCache), string.Empty,  TimeSpan.FromHours(m_refresh),  TimeSpan.FromHours(m_refresh));
			}
			else
			{
				m_tmrRefresh.Change(TimeSpan.FromHours(m_refresh), TimeSpan.FromHours(m_refresh));
			}
			// Cleared only at the very end, after the swap and the file writes.
			m_loading = false;
		}

		/// <summary>
		/// Releases the CRM object reference so later lookups return false, and lowers IgnoreDrop
		/// in case a dialer window was left up.
		/// </summary>
		public void Shutdown()
		{
			m_gmw = null ;
			if(m_tsp != null) m_tsp.IgnoreDrop = false;	
		}

		public TspStub TSP
		{
			get { return m_tsp ; }
			set { m_tsp = value ; }
		}

		/// <summary>
		/// Fills the mask's '#' slots from the right with raw's characters, also taken from the
		/// right, and keeps the literal mask characters. Example: raw "5551234567" with
		/// "(###)###-####" gives "(555)123-4567". Raw "1234567" with the same mask runs out for the
		/// first three slots and gives "()123-4567". Characters left over beyond the slots are
		/// dropped.
		/// </summary>
		private string FormatNumber(string raw, string mask)
		{
			string res = string.Empty;
			int j;
			int cnt = raw.Length;
			for(j = mask.Length - 1; j >= 0; j--)
			{
				if(mask[j] == '#')
				{
					cnt--;
					if(cnt >= 0) res = raw[cnt] + res;
				}
				else
				{
					res = mask[j] + res;
				}
			}
			
			return res;
		}			

		/// <summary>
		/// mode 1 looks up silently and mode 2 also asks the CRM to show the contact, matching the
		/// settings PerformLookup passes. The result is true only when the reply holds an element
		/// whose code attribute is "1".
		/// </summary>
		private bool LookupContact(string number, int mode)
		{
			bool found = false;

            bool show = mode == 2 ;
            LogUtil.Log("Goldmine Lookup of {0} with Show = {1}", number, show);

			if ( m_gmw == null )
            {            
                LogUtil.Log("Goldmine Unavailable");
                return false; 
            }
			// Cache mode skips the live CallerID command entirely and answers from the three
			// in-memory maps.
			if(m_useCache)  return SeekContact(number, show);

			try 
			{
				// Escape stops characters such as '&' or '<' in the number from breaking the XML;
				// mode goes in as the DisplayDialog value.
				string cmd = @"<GMAPI call=""CallerID"">
<data name=""Phone"">" + System.Security.SecurityElement.Escape(number) + @"</data>
<data name=""Description"">Incoming Caller</data>
<data name=""DisplayDialog"">" + mode.ToString() + @"</data>
<data name=""All"">1</data>
<data name=""UPhone"">1</data>
</GMAPI>";
	  
				object[] objParms = new object[1];
				objParms[0] = cmd;
				Object result = null;

				result = m_gmw.GetType().InvokeMember("ExecuteCommand", 
					BindingFlags.InvokeMethod, 
					null, 
					m_gmw, 
					objParms);

				if(result != null)
				{
					StringReader sr = new StringReader(result.ToString());
					XmlTextReader xtr = new XmlTextReader(sr);

					// Every element in the reply is checked, so code="1" on any element, not only
					// the root, counts as a match.
					while(xtr.Read()) 
					{
						if(xtr.NodeType == XmlNodeType.Element) 
						{
							string code = xtr.GetAttribute("code");
							if (code != null && code.Equals("1"))
							{
								found = true;
								LogUtil.Log("Goldmine found entry for " + number);
							}
						}
					}
					if(!found)
					{
						LogUtil.Log("Goldmine Lookup Failed: " + result.ToString());
					}
				}
			}
			catch(Exception e) 
			{
				LogUtil.Log("Goldmine.LookupContact Error: " + e.Message);
			}
           
 
			// Lets the message loop process pending messages after the ExecuteCommand call,
			// whether it succeeded or not.
			Application.DoEvents();
					
			return found ;
		}

		/// <summary>
		/// Strips everything but digits, so "(555) 123-4567" becomes "5551234567", then checks the
		/// PHONE1, PHONE2 and PHONE3 caches in that order and uses the first hit. A hit sets found
		/// before any display command is sent, so the result stays true even if the seek fails.
		/// Input with no digits returns false without logging.
		/// </summary>
		private bool SeekContact(string phone, bool show)
		{
			bool found = false;
			StringBuilder tmp = new StringBuilder(phone.Length);
			for (int j=0; j<phone.Length; j++)
			{
				if (Char.IsDigit(phone[j]))
				{
					tmp.Append(phone[j]);
				}
			}
			phone = tmp.ToString();
			if(phone.Length > 0)
			{
				string id = String.Empty;
				if(m_cache[phone] != null)
				{
					id = m_cache[phone];
				}
				else if(m_cache2[phone] != null)
				{
					id = m_cache2[phone];
				}
				else if(m_cache3[phone] != null)
				{
					id = m_cache3[phone];
				}
				// id stays empty when no cache holds the number; a cached empty value is treated
				// the same as a miss.
				if(id.Length > 0)
				{
					found = true;
					if(show)
					{
						LogUtil.Log("GoldmineMapper.SeekContact:  Show contact for {0} found in cache", phone);

						try 
						{
							// The first command sets the record order to the record-id index, so
							// the Seek that follows can position on the cached id.
							StringWriter sw = new StringWriter();
							XmlTextWriter xw = new XmlTextWriter(sw);
							xw.Formatting = Formatting.Indented;
							xw.WriteStartElement("GMAPI");
							xw.WriteAttributeString("call", "RecordObj");
							xw.WriteStartElement("data");
							xw.WriteAttributeString("name", "Command");
							xw.WriteString("SetOrder");
							xw.WriteEndElement();
							xw.WriteStartElement("data");
							xw.WriteAttributeString("name", "Argument");
							xw.WriteString("Cn1Recid");
							xw.WriteEndElement();
							xw.WriteEndElement();
							string cmd = sw.ToString();
							object[] objParms = new object[1];
							objParms[0] = cmd;
							Object result = null;

							result = m_gmw.GetType().InvokeMember("ExecuteCommand", 
								BindingFlags.InvokeMethod, 
								null, 
								m_gmw, 
								objParms);

							// A fresh writer is needed because the previous one has already closed
							// its root element.
							sw = new StringWriter();
							xw = new XmlTextWriter(sw);
							xw.WriteStartElement("GMAPI");
							xw.WriteAttributeString("call", "RecordObj");
							xw.WriteStartElement("data");
							xw.WriteAttributeString("name", "Command");
							xw.WriteString("Seek");
							xw.WriteEndElement();
							xw.WriteStartElement("data");
							xw.WriteAttributeString("name", "Argument");
							xw.WriteString(id);
							xw.WriteEndElement();
							xw.WriteEndElement();
							cmd = sw.ToString();
							objParms[0] = cmd;
							result = null;

							result = m_gmw.GetType().InvokeMember("ExecuteCommand", 
								BindingFlags.InvokeMethod, 
								null, 
								m_gmw, 
								objParms);

							if(result != null)
							{
								StringReader sr = new StringReader(result.ToString());
								XmlTextReader xtr = new XmlTextReader(sr);

								while(xtr.Read()) 
								{
									if(xtr.NodeType == XmlNodeType.Element) 
									{
										string code = xtr.GetAttribute("code");
										if (code != null && code.Equals("1"))
										{
											found = true;
											LogUtil.Log("SeekContact:  Goldmine found entry for " + phone);
										}
									}
								}
							}
						}
						catch(Exception e) 
						{
							LogUtil.Log("GoldmineMapper.SeekContact Error: " + e.Message);
						}
					}
					else
					{
						LogUtil.Log("GoldmineMapper.SeekContact:  Found entry in cache for {0}", phone);
					}
				}
				else
				{
					LogUtil.Log("GoldmineMapper.SeekContact:  No entry for number " + phone);
				}
			}
			return found;
		}

		/// <summary>
		/// Runs on a thread-pool thread with a LookupArgs state; Popup selects setting 2 so the
		/// contact is shown. Any exception, including a bad cast or an empty caller id, is
		/// swallowed, and LookupComplete may already be set when that happens.
		/// </summary>
		private void PerformLookup(object state)
		{
			bool found = false;				

			try {
				LogUtil.Log("GoldmineMapper.PerformLookup Start");
				LookupArgs args = (LookupArgs)state;
				string number = args.CallerID;
				CallTableEntry entry = args.Entry;
				int setting = 1;
				string phone = string.Empty;
				string name = String.Empty ;
 			
				if(args.Popup) setting = 2;

				// Marked complete before the lookup starts, so this flag cannot be used to wait
				// for the result.
				entry.LookupComplete = true;
				if(m_gmw != null)
				{
						// Runs only when popping up and a window handle is known; restores a
						// minimised window with OpenIcon, and otherwise brings the window to the
						// front.
						if(gmwHwnd != IntPtr.Zero && args.Popup)	// Bring to foreground
						{
							if (IsIconic(gmwHwnd))
							{
								OpenIcon(gmwHwnd);
							}
							else
							{
								SetForegroundWindow(gmwHwnd);
							}
						}
					// A preset contact name means a contact was already picked, so its stored
					// number is looked up as it is and the caller id is ignored.
					if(entry.ContactName != null && entry.ContactName.Length > 0)
					{
						// Caller's highlighted a name and selected Goldmine
						if(LookupContact(entry.ContactNumber, setting)) found = true;
					}
					else
					{
						phone = number;
						// A value starting with '+' is first tried verbatim; on a miss, the part
						// after the first space becomes the number. Example: "+100 555-0100" has
						// its space at index 4, so name is "100" and phone is "555-0100". With no
						// space, IndexOf gives -1, the increment makes it 0, and the whole string
						// is kept.
						if(number[0]  == '+')
						{	// See if a "+<number> Airport:Heathrow" styled string will produce a hit
							if(LookupContact(phone, setting))
							{ 
								entry.ContactName = number;
								entry.ContactNumber = phone;
								found = true;
							}
							else
							{
								int spaceIndex = number.IndexOf(' ');
								if (spaceIndex > 1)
								{
									name = number.Substring(1, (spaceIndex-1));
								}
								spaceIndex ++ ; 
								phone = number.Substring(spaceIndex);
							}
						}
						if(!found)
						{
							// Keeps only digits, '#' and '*', so "555-0100" becomes "5550100". On
							// a match, the original caller id goes into ContactName and the
							// cleaned number into ContactNumber.
							StringBuilder tmp = new StringBuilder();
							for (int j=0; j<phone.Length; j++)
							{
								if (Char.IsDigit(phone[j]) || phone[j] == '#' || phone[j] == '*')
								{
									tmp.Append(phone[j]);
								}
							}
							phone = tmp.ToString();
								if(LookupContact(phone, setting))
								{
								entry.ContactName = number;
								entry.ContactNumber = phone;
									found = true;
							}
						}
					}
				}
					// Only a popup lookup can mark the entry displayed; a silent find always
					// leaves it false.
					entry.entryDisplayed = (args.Popup) ? found : false ;
			}
			catch{}

			LogUtil.Log("GoldmineMapper.PerformLookup Exit");
		}
		
		/// <summary>
		/// Sets entryDisplayed at once, and PerformLookup later overwrites it with the real
		/// outcome; always returns true because the lookup runs afterwards.
		/// </summary>
		public bool ShowContact(string number, CallTableEntry entry)
		{
			entry.entryDisplayed = true ;

			LookupArgs args = new LookupArgs(entry, number, true);
			LogUtil.Log("GoldmineMapper.ShowContact for " + number);
			entry.LookupComplete = true;
			ThreadPool.QueueUserWorkItem(new WaitCallback(PerformLookup), args);

			LogUtil.Log("GoldmineMapper.ShowContact Exit");

			return true;
		}

		/// <summary>
		/// Queues the same lookup as ShowContact but without display, and returns true before any
		/// result exists.
		/// </summary>
		public bool FindContact(string number, CallTableEntry entry)
		{
			LookupArgs args = new LookupArgs(entry, number, false);
			LogUtil.Log("GoldmineMapper.FindContact for " + number);
			entry.LookupComplete = true;
			ThreadPool.QueueUserWorkItem(new WaitCallback(PerformLookup), args);

			LogUtil.Log("GoldmineMapper.FindContact Exit");

			return true ;
		}

		public void CallStateChanged(CallDescriptor call)
		{
		}

		public CallEntryList CallEntries
		{
			get {return m_entryList ; }
			set {m_entryList = value ; }
		}

		#endregion 

		/// <summary>
		/// IgnoreDrop is set on the stub while a dialer window is up and cleared when the window
		/// goes down.
		/// </summary>
		private void WindowUpDown(string sName, bool bUp, int hWnd)
		{

			if(bUp)
			{	
				LogUtil.Log("GoldmineMapper Dialer Window Up: " + sName);
			}
			else
			{
				LogUtil.Log("GoldmineMapper Dialer Window Down: " + sName);
			}
			if(m_tsp != null) m_tsp.IgnoreDrop = bUp;
		}

		/// <summary>
		/// Every control command is treated as the cancel button and clears IgnoreDrop.
		/// </summary>
		private void NotifyControlCommand(string sWindowName, int ControlID, int CmdID, int hWnd)
		{
			
			if(m_tsp != null) 
			{
				LogUtil.Log("GoldmineMapper Set TspStub.IgnoreDrop = false");
				m_tsp.IgnoreDrop = false;
			}
			LogUtil.Log("GoldmineMapper: Dialer Cancel Button Clicked");
		}

		/// <summary>
		/// Opens the CONTACT1 file and takes the work-area handle from the reply's status element.
		/// It then reads each record from TOP onward with SKIP moves, stopping when a read returns
		/// no id or a move fails. The Close command is sent even when no area came back. Errors are
		/// logged and leave whatever was read in the temporary maps.
		/// </summary>
		private void CreateCache() 
		{
			LogUtil.Log("GoldmineMapper.CreateCache");
			string area = String.Empty;
			try 
			{
				string cmd = "<GMAPI call=\"Open\">\r\n";
				cmd += @"<data name=""Filename"">CONTACT1</data>
</GMAPI>";
				object[] objParms = new object[1];
				objParms[0] = cmd;
				Object result = null;

				result = m_gmw.GetType().InvokeMember("ExecuteCommand", 
					BindingFlags.InvokeMethod, 
					null, 
					m_gmw, 
					objParms);

				if(result != null) 
				{
					StringReader sr = new StringReader(result.ToString());
					XmlTextReader xtr = new XmlTextReader(sr);
               
					while(xtr.Read()) 
					{
						// The name match ignores case, so "Status" or "STATUS" also count; only
						// the first such element is read.
						if(xtr.IsStartElement() && String.Compare(xtr.Name, "status", true) == 0) 
						{
							area = xtr.ReadElementString();
							break;
						}
					}
					xtr.Close();
				}
				if (area.Length > 0 && MoveCursor(area, "TOP"))
				{
					while(ReadContact(area)) 
					{
						if (!MoveCursor(area, "SKIP"))
						{
							break;
						}
					}
				}
				StringBuilder sb = new StringBuilder();
				sb.Append("<GMAPI call=\"Close\">\r\n");
				sb.Append(@"<data name=""Area"">");	
				sb.Append(area);
				sb.Append(@"</data>
</GMAPI>");
				cmd = sb.ToString();
				objParms[0] = cmd;
				result = null;
				result = m_gmw.GetType().InvokeMember("ExecuteCommand", 
					BindingFlags.InvokeMethod, 
					null, 
					m_gmw, 
					objParms);
            }
			catch(Exception e) 
			{
				LogUtil.Log("GoldmineMapper.CreateCache Error: " + e.Message);
			}
			LogUtil.Log("GoldmineMapper.CreateCache Complete");
		}

		/// <summary>
		/// Sends a Move command for the given area and position, then reads the first status
		/// element of the reply.
		/// </summary>
		private bool MoveCursor(string area, string pos) 
		{
			string status = string.Empty;

			StringBuilder sb = new StringBuilder();
			sb.Append(@"<GMAPI call=""Move"">
");
			sb.Append(@"<data name=""Area"">");
			sb.Append(area);
			sb.Append(@"</data>
");
			sb.Append(@"<data name=""Command"">");
			sb.Append(pos);
			sb.Append(@"</data>
</GMAPI>");
			string cmd = sb.ToString();
			object[] objParms = new object[1];
			objParms[0] = cmd;
			Object result = null;

			result = m_gmw.GetType().InvokeMember("ExecuteCommand", 
				BindingFlags.InvokeMethod, 
				null, 
				m_gmw, 
				objParms);

			if(result != null) 
			{
				StringReader sr = new StringReader(result.ToString());
				XmlTextReader xtr = new XmlTextReader(sr);
               
				while(xtr.Read()) 
				{
					if(xtr.IsStartElement() && String.Compare(xtr.Name, "status", true) == 0) 
					{
						status = xtr.ReadElementString();
						break;
					}
				}
				xtr.Close();
			}
			// A missing reply or status element leaves status empty, which counts as failure and
			// ends CreateCache's loop.
			return status.Equals("1") || status.Equals("4");  // Cursor moved or skipped
		}
		
		/// <summary>
		/// Reads RecId first and returns false if it is empty, which is how CreateCache detects the
		/// end of the records. Otherwise it reads PHONE1, PHONE2 and PHONE3 and adds each
		/// digits-only value to its own temporary map, with the record id as value.
		/// </summary>
		private bool ReadContact(string area) 
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(@"<GMAPI call=""Read"">
");
			sb.Append(@"<data name=""Area"">");
			sb.Append(area);
			sb.Append(@"</data>
");
			sb.Append(@"<data name=""Field"">RecId</data>
");
			sb.Append(@"</GMAPI>");
			string cmd = sb.ToString();
			object[] objParms = new object[1];
			objParms[0] = cmd;
			string name = String.Empty;
			string phone = String.Empty;
			Object result = null;

			result = m_gmw.GetType().InvokeMember("ExecuteCommand", 
				BindingFlags.InvokeMethod, 
				null, 
				m_gmw, 
				objParms);

			if(result != null) 
			{
				StringReader sr = new StringReader(result.ToString());
				XmlTextReader xtr = new XmlTextReader(sr);
               
				while(xtr.Read()) 
				{
					if(xtr.IsStartElement() && String.Compare(xtr.Name, "status", true) == 0) 
					{
						name = xtr.ReadElementString();
						break;
					}
				}
				xtr.Close();
			}

			if(name != null && name.Length > 0) 
			{
				sb = new StringBuilder();
				sb.Append(@"<GMAPI call=""Read"">
");
				sb.Append(@"<data name=""Area"">");
				sb.Append(area);
				sb.Append(@"</data>
");
				sb.Append(@"<data name=""Field"">PHONE1</data>
");
				sb.Append(@"</GMAPI>");
				cmd = sb.ToString();
				objParms[0] = cmd;
				result = null;

				result = m_gmw.GetType().InvokeMember("ExecuteCommand", 
					BindingFlags.InvokeMethod, 
					null, 
					m_gmw, 
					objParms);

				if(result != null) 
				{
					StringReader sr = new StringReader(result.ToString());
					XmlTextReader xtr = new XmlTextReader(sr);
               
					while(xtr.Read()) 
					{
						if(xtr.IsStartElement() && String.Compare(xtr.Name, "status", true) == 0) 
						{
							phone = xtr.ReadElementString();
							break;
						}
					}
					xtr.Close();
				}
				if(phone.Length > 0) 
				{
					phone = phone.Trim();
					StringBuilder tmp = new StringBuilder(phone.Length);
					for (int j=0; j<phone.Length; j++)
					{
						if (Char.IsDigit(phone[j]))
						{
							tmp.Append(phone[j]);
						}
					}
					phone = tmp.ToString();

					if(phone.Length > 0)
					{
						// Keeps the first record seen for a number and logs the later ones, so
						// NameValueCollection.Add never merges two ids into one comma-joined
						// value.
						if(phoneList[phone] != null )
						{
							LogUtil.Log("GoldmineMapper.ReadContact:  Duplicate contact for number " + phone);
						}
						else
						{
							phoneList.Add(phone, name);
						}
					}
				}

				sb = new StringBuilder();
				sb.Append(@"<GMAPI call=""Read"">
");
				sb.Append(@"<data name=""Area"">");
				sb.Append(area);
				sb.Append(@"</data>
");
				sb.Append(@"<data name=""Field"">PHONE2</data>
");
				sb.Append(@"</GMAPI>");
				cmd = sb.ToString();
				objParms[0] = cmd;
				result = null;

				result = m_gmw.GetType().InvokeMember("ExecuteCommand", 
					BindingFlags.InvokeMethod, 
					null, 
					m_gmw, 
					objParms);

				if(result != null) 
				{
					StringReader sr = new StringReader(result.ToString());
					XmlTextReader xtr = new XmlTextReader(sr);
               
					while(xtr.Read()) 
					{
						if(xtr.IsStartElement() && String.Compare(xtr.Name, "status", true) == 0) 
						{
							phone = xtr.ReadElementString();
							break;
						}
					}
					xtr.Close();
				}
				if(phone.Length > 0) 
				{
					phone = phone.Trim();
					StringBuilder tmp = new StringBuilder(phone.Length);
					for (int j=0; j<phone.Length; j++)
					{
						if (Char.IsDigit(phone[j]))
						{
							tmp.Append(phone[j]);
						}
					}
					phone = tmp.ToString();

					if(phone.Length > 0)
					{
						if(phone2List[phone] != null )
						{
							LogUtil.Log("GoldmineMapper.ReadContact:  Duplicate Phone2 contact for number " + phone);
						}
						else
						{
							phone2List.Add(phone, name);
						}
					}
				}
				sb = new StringBuilder();
				sb.Append(@"<GMAPI call=""Read"">
");
				sb.Append(@"<data name=""Area"">");
				sb.Append(area);
				sb.Append(@"</data>
");
				sb.Append(@"<data name=""Field"">PHONE3</data>
");
				sb.Append(@"</GMAPI>");
				cmd = sb.ToString();
				objParms[0] = cmd;
				result = null;

				result = m_gmw.GetType().InvokeMember("ExecuteCommand", 
					BindingFlags.InvokeMethod, 
					null, 
					m_gmw, 
					objParms);

				if(result != null) 
				{
					StringReader sr = new StringReader(result.ToString());
					XmlTextReader xtr = new XmlTextReader(sr);
               
					while(xtr.Read()) 
					{
						if(xtr.IsStartElement() && String.Compare(xtr.Name, "status", true) == 0) 
						{
							phone = xtr.ReadElementString();
							break;
						}
					}
					xtr.Close();
				}
				if(phone.Length > 0) 
				{
					phone = phone.Trim();
					StringBuilder tmp = new StringBuilder(phone.Length);
					for (int j=0; j<phone.Length; j++)
					{
						if (Char.IsDigit(phone[j]))
						{
							tmp.Append(phone[j]);
						}
					}
					phone = tmp.ToString();

					if(phone.Length > 0)
					{
						if(phone3List[phone] != null )
						{
							LogUtil.Log("GoldmineMapper.ReadContact:  Duplicate Phone3 contact for number " + phone);
						}
						else
						{
							phone3List.Add(phone, name);
						}
					}
				}
			}
			return ( name != null && name.Length > 0 );
		}

		/// <summary>
		/// Writes the map as a PhoneList root with one Record element per key, carrying Key and
		/// Value attributes, and overwrites any existing file; errors are only logged.
		/// </summary>
		internal void SaveNVC(NameValueCollection nvc, string fname)
		{
			try
			{
				LogUtil.Log("GoldmineMapper.SaveNVC {0}",  fname);
				TextWriter tw = File.CreateText(fname);
				XmlTextWriter xw = new XmlTextWriter(tw);
				xw.Formatting = Formatting.Indented;
				xw.WriteStartElement("PhoneList");

				for(int i = 0; i < nvc.Count; i++)
				{
					string key = nvc.GetKey(i);
					string val = nvc[i];
					xw.WriteStartElement("Record");
					xw.WriteAttributeString("Key", key);
					xw.WriteAttributeString("Value", val);
					xw.WriteEndElement();
				}
				xw.WriteEndElement();

				xw.Flush();
				xw.Close();
			}
			catch(Exception e)
			{
				LogUtil.Log("GoldmineMapper.SaveNVC Error: {0} for {1}", e.Message, fname);
			}
		}

		/// <summary>
		/// Reads back the format SaveNVC writes, keeping Record elements that have both attributes,
		/// and refuses DTDs. On any error it returns the entries read so far, so a missing file
		/// gives an empty collection.
		/// </summary>
		internal NameValueCollection LoadNVC(string fname)
		{
			NameValueCollection res = new NameValueCollection();
			TextReader tr = null;
			try
			{
				LogUtil.Log("GoldmineMapper.LoadNVC {0}", fname);
				tr = File.OpenText(fname);
				XmlTextReader xr = new XmlTextReader(tr);
				xr.DtdProcessing = DtdProcessing.Prohibit;
				while(xr.Read())
				{
					if(xr.IsStartElement() && xr.Name.Equals("Record"))
					{
						string key = xr.GetAttribute("Key");
						string val = xr.GetAttribute("Value");
						if(key != null && val != null)
						{
							res.Add(key, val);
						}
					}
				}
			}
			catch(Exception e)
			{
				LogUtil.Log("GoldmineMapper.LoadNVC Error: {0} for {1}", e.Message, fname);
			}
			finally
			{
				// Closes the reader on both success and failure.
				if(tr != null) tr.Close();
			}
			return res;
		}
	}
}
