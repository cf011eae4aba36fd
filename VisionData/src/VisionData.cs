/*
 * Holds a whole display configuration in memory and writes it to and reads it from XML. The
 * configuration is a pool of messages plus the agents, groups, wallboards, flat panels, monitors,
 * physical displays and audio devices that show them. Displays keep references to messages rather
 * than full copies: BaseDisplay.DeserializeMessage resolves a message id against the pool by
 * UniqueID and reuses the pooled object. RemoveMessage walks every list to drop those references.
 * Save writes the pool before the display lists, and Load reads them back in that order; monitors
 * go to a separate file through SaveMonitors and LoadMonitors.
 */
namespace Vision.Data
{
	using System;
	using System.Text;
	using System.Xml;
	using System.Xml.Serialization;
	using System.IO;
	using System.Threading;

	/// <summary>
	/// Root of the configuration. The constructor makes every list empty and non-null, and the
	/// setters below let callers replace a whole list at once.
	/// </summary>
	[Serializable()] public class VisionData
	{
		protected AgentList m_agents;
		protected WallDisplayList m_wallboards;
		protected GroupList	m_groups;
		protected FlatPanelList m_flatPanels;
		/// <summary>
		/// Pool of message objects that displays refer to. RemoveMessage takes entries out of it,
		/// and Save groups its entries by type before writing them.
		/// </summary>
		protected MessageList m_msgPool;
		protected string m_extAgentSrc;
		protected bool m_hasExtAgts;
		protected bool m_autoRemove;
		protected string m_extRefresh;
		protected string m_nameFormat;
		/// <summary>
		/// Saved as a tick count and rebuilt from ticks on load. DateTime.MinValue has 0 ticks, so
		/// a value that was never set is written as LastRetrieval="0".
		/// </summary>
		protected DateTime m_lastFetch;
		protected MonitorList m_monitors;
		protected PhysicalDisplayList m_physDisplays;
		protected AudioDeviceList m_audioList;
		/// <summary>
		/// Not set in the constructor, so it starts false until Load finds a FlatPanelOn attribute.
		/// </summary>
		protected bool m_fpEnabled;

		public VisionData()
		{
			m_agents = new AgentList();
			m_wallboards = new WallDisplayList();
			m_groups = new GroupList();
			m_flatPanels = new FlatPanelList();
			m_msgPool = new MessageList();
			m_monitors = new MonitorList();
			m_physDisplays = new PhysicalDisplayList();
			m_audioList = new AudioDeviceList();

			m_extAgentSrc = null;
			m_hasExtAgts = false;
			m_autoRemove = false;
			// These defaults are plain strings that Save writes back unchanged as RetrieveRate and
			// NameFormat.
			m_extRefresh = "24 Hours";
			m_nameFormat = "FirstLast";

			m_lastFetch = DateTime.MinValue;
		}

		public string ExternalAgentSource
		{
			get{return m_extAgentSrc;}
			set{m_extAgentSrc = value;}
		}

		public bool HasExternalAgents
		{
			get{return m_hasExtAgts;}
			set{m_hasExtAgts = value;}
		}

		public bool ExternalAutoRemove
		{
			get{return m_autoRemove;}
			set{m_autoRemove = value;}
		}

		public string ExternalRefreshRate
		{
			get{return m_extRefresh;}
			set{m_extRefresh = value;}
		}

		public string AgentNameFormat
		{
			get{return m_nameFormat;}
			set{m_nameFormat = value;}
		}

		public DateTime LastAgentRetrieval
		{
			get{return m_lastFetch;}
			set{m_lastFetch = value;}
		}

		public bool FlatPanelEnabled
		{
			get{ return m_fpEnabled;}
			set{m_fpEnabled=value;}
		}

		/// <summary>
		/// If this is called with simulate = true, it will load a sample agent, group,
		/// wallboard and message
		/// </summary>
		public void Initialize(bool simulate)
		{
			// With simulate false nothing happens. With true the samples are appended to whatever
			// the lists already hold, so calling it twice adds two of each.
			if (simulate)
			{
				AgentDisplay a = new AgentDisplay();
				a.AgentID = "1234";
				a.Name="Fred";
				a.ClientEnabled=true;
				a.MessageEnabled=false;
				a.Group="Sales";
				m_agents.Add(a);

				GroupDisplay g = new GroupDisplay();
				g.Name = "Sales";
				m_groups.Add(g);

				WallDisplay d = new WallDisplay();
				d.Address = 1;
				d.Name = "Test Display";
				m_wallboards.Add(d);

				DisplayMessage msg = new DisplayMessage();
				msg.Text = "<html>Text Test Message</html>";
				m_msgPool.Add(msg);
			}
		}

		#region data retrieval interface

		public WallDisplayList WallDisplays
		{
			get{return m_wallboards;}
			set{m_wallboards = value;}
		}

		public AgentList Agents
		{
			get{return m_agents;}
			set{m_agents = value;}
		}

		public GroupList Groups
		{
			get{return m_groups;}
			set{m_groups = value;}
		}

		public FlatPanelList FlatPanels
		{
			get{return m_flatPanels;}
			set{m_flatPanels = value;}
		}

		public MessageList MessagePool
		{
			get{return m_msgPool;}
			set{m_msgPool = value;}
		}

		public MonitorList Monitors
		{
			get{return m_monitors;}
			set{m_monitors = value;}
		}

		public PhysicalDisplayList PhysicalDisplays
		{
			get {return m_physDisplays;}
			set {m_physDisplays = value;}
		}

		public AudioDeviceList AudioDevices
		{
			get {return m_audioList;}
			set {m_audioList = value;}
		}

		/// <summary>
		/// Merges devices into the current list, keyed by the pair Location and DeviceID: a match
		/// only gets its Name replaced, and anything else is appended. New devices land in the same
		/// list being searched, so a later input entry with the same key as an earlier one renames
		/// the earlier one instead of being added twice. A null list or other failure is logged,
		/// and devices merged before the failure stay merged.
		/// </summary>
		public void AddAudioDevices(AudioDeviceList list)
		{
			try
			{
				bool found;
				for (int i = 0; i < list.Count; i++)
				{
					found = false;
					AudioDevice d = list[i];
					for (int j = 0; j < m_audioList.Count; j++)
					{
						if (m_audioList[j].Location == d.Location &&
							m_audioList[j].DeviceID == d.DeviceID)
						{
							m_audioList[j].Name = d.Name;
							found = true;
							break;
						}
					}

					if (!found)
					{
						m_audioList.Add(d);
					}
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("VisionData.AddAudioDevices Exception: " + e.Message);
			}
		}
		/// <summary>
		/// Same merge as AddAudioDevices, keyed by Location and DisplayID, with only Name updated
		/// on a match.
		/// </summary>
		public void AddPhysicalDisplays(PhysicalDisplayList list)
		{
			try
			{
				bool found;
				for (int i = 0; i < list.Count; i++)
				{
					found = false;
					PhysicalDisplay d = list[i];
					for (int j = 0; j < m_physDisplays.Count; j++)
					{
						if (m_physDisplays[j].Location == d.Location &&
							m_physDisplays[j].DisplayID == d.DisplayID)
						{
							m_physDisplays[j].Name = d.Name;
							found = true;
							break;
						}
					}

					if (!found)
					{
						m_physDisplays.Add(d);
					}
				}
			}
			catch (Exception e)
			{
				LogUtil.Log("VisionData.AddPhysicalDisplays Exception: " + e.Message);
			}
		}

		/// <summary>
		/// Remove all references to this message from this VisionData
		/// </summary>
		/// <param name="msg"></param>
		public void RemoveMessage(IMessage msg)
		{
			// Strips every reference to the message from each display list, then deletes it and
			// the dependent messages collected in templist from the pool. A failure is logged with
			// its stack trace and ends the removal at that point.
			int i, j;
			// The cast requires msg to be a DisplayMessage. It sits before the try, so any other
			// IMessage throws out of the method instead of being logged.
			DisplayMessage theMsg = (DisplayMessage)msg;
			MessageList templist = new MessageList();
			// templist starts with msg itself and gains the scenes and external files found below.
			// Only these entries are removed from the pool at the end.
			templist.Add(msg);
			try
			{
				BaseDisplay disp;

				//remove from all wallboards
				for (i=0; i<m_wallboards.Count; i++)
				{
					disp = (BaseDisplay) m_wallboards[i];
					j = disp.Messages.IndexOf(msg);
					// Loops until IndexOf returns -1, so a message listed more than once on the
					// same display is removed every time.
					while (j >= 0)
					{
						disp.Messages.Remove(j);
						j = disp.Messages.IndexOf(msg);
					}
				}

				//remove from all agents
				for (i=0; i<m_agents.Count; i++)
				{
					disp = (BaseDisplay) m_agents[i];
					j = disp.Messages.IndexOf(msg);
					while (j >= 0)
					{
						disp.Messages.Remove(j);
						j = disp.Messages.IndexOf(msg);
					}
				}

				//remove from all groups
				for (i=0; i<m_groups.Count; i++)
				{
					disp = (BaseDisplay) m_groups[i];
					j = disp.Messages.IndexOf(msg);
					while (j >= 0)
					{
						disp.Messages.Remove(j);
						j = disp.Messages.IndexOf(msg);
					}
				}

				//remove from all flat pannels
				FlatPanelDisplay fp;
				for (i=0; i<m_flatPanels.Count; i++)
				{
					fp = m_flatPanels[i];
					// Flat panels keep ticker messages apart from their other messages, and msg is
					// cleared from both lists.
					j = fp.TickerMessages.IndexOf(msg);
					while (j >= 0)
					{
						fp.TickerMessages.RemoveAt(j);
						j = fp.TickerMessages.IndexOf(msg);
					}
					j = fp.Messages.IndexOf(msg);
					while (j >= 0)
					{
						fp.Messages.RemoveAt(j);
						j = fp.Messages.IndexOf(msg);
					}
				}

				//remove from all monitors
				for (i=0; i<m_monitors.Count; i++)
				{
					disp = (BaseDisplay) m_monitors[i];
					j = disp.Messages.IndexOf(msg);
					while (j >= 0)
					{
						disp.Messages.Remove(j);
						j = disp.Messages.IndexOf(msg);
					}
				}
				
				DisplayMessage tempData;
				DisplayMessage tempFiles;
				int x, y;
				// What else goes depends on the type of msg. A Data message is also pulled out of
				// the data regions of every Scene in the pool. A FilmStrip takes its scenes and
				// their external file messages with it, and a Scene takes its external file
				// messages with it.
				if (theMsg.MessageType == MessageTypes.Data)
				{
					//For each data message, remove message from any data regions.
					for (i=0; i<m_msgPool.Count; i++)
					{
						tempData = (DisplayMessage) m_msgPool[i];
						if (tempData.MessageType == MessageTypes.Scene)
						{
							tempFiles = tempData;
							foreach (DisplayRegion reg in tempFiles.DataRegions)
							{
								j = reg.Messages.IndexOf(msg);
								while (j >= 0)
								{
									reg.Messages.RemoveAt(j);
									j = reg.Messages.IndexOf(msg);
								}
							}
						}
					}
				}
				else if (theMsg.MessageType == MessageTypes.FilmStrip)
				{
					//For each scene message
					//  1. remove scene message from any data regions.
					//  2. For each scene external file, remove external file from any data regions.
					for (i=0; i<theMsg.Scenes.Count; i++)
					{
						tempData = (DisplayMessage) theMsg.Scenes[i];
						templist.Add(theMsg.Scenes[i]);//This scene message will need to be removed from message pool later

						tempFiles = tempData;
						foreach (DisplayRegion reg in tempFiles.DataRegions)
						{
							// Only ExternalFile messages inside a region are collected; other
							// message types in the region stay in the pool.
							for (x=0; x<reg.Messages.Count; x++)
							{
								if (((DisplayMessage)reg.Messages[x]).MessageType == MessageTypes.ExternalFile)
								{
									templist.Add(reg.Messages[x]);//This file message will need to be removed from message pool later
								}
							}
						}
					}
				}
				else if (theMsg.MessageType == MessageTypes.Scene)
				{
					//For the scene
					//  For each external file, remove external file from any data regions.
					foreach (DisplayRegion reg in theMsg.DataRegions)
					{
						for (y=0; y<reg.Messages.Count; y++)
						{
							if (((DisplayMessage)reg.Messages[y]).MessageType == MessageTypes.ExternalFile)
							{
								templist.Add(reg.Messages[y]);//This file message will need to be removed from message pool later
							}
						}
					}
				}

				//Remove all messages
				for (i=0; i<templist.Count; i++)
				{
					// An entry already gone from the pool, or collected twice, gives IndexOf -1
					// and is skipped.
					j = m_msgPool.IndexOf(templist[i]);
					if (j >= 0)
					{
						m_msgPool.Remove(j);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("VisionData.RemoveMessage Error: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}

		#endregion

		/// <summary>
		/// Keeps the previous file as fileName plus .bak, overwriting an older backup, then deletes
		/// the original and writes a fresh file. A failed backup is logged and the write still goes
		/// ahead; a failed write is logged as well.
		/// </summary>
		public void Save(string fileName)
		{
			StringBuilder buf;
			if (File.Exists(fileName))
			{
				try
				{
					buf = new StringBuilder(fileName);
					buf.Append(".bak");
					File.Copy(fileName, buf.ToString(), true);
					File.Delete(fileName);
				}
				catch(Exception e)
				{
					LogUtil.Log("VisionData.Save Backup Exception: " + e.Message);
				}
			}

			XmlTextWriter writer = null;
			StreamWriter stream = null;
			
			try
			{
				stream = File.CreateText(fileName);
				writer = new XmlTextWriter(stream);
				// Goes through Save(XmlTextWriter), so the file gets an XML declaration and a
				// single root element.
				Save(writer);
			}
			catch(Exception e)
			{
				LogUtil.Log("VisionData.Save Exception: " + e.Message);
				if (writer != null)
					writer.Close();
			}
			if (writer != null)
			{
				writer.Flush();
				writer.Close();
			}

			if (stream != null)
			{
				try
				{
					stream.Flush();
					stream.Close();
				}
				catch
				{
				}
			} 

			writer = null;
			stream = null;

			GC.Collect();
		}

		/// <summary>
		/// XmlSerializer can't serialize this class because it contains
		/// MessageBase classes which don't have a default constructor
		/// (can't instantiate an interface).  This method serializes
		/// this class.
		/// We don't want to serialize the messages in every agent, group,
		/// and wallboard, so we serialize message reference ids.
		///
		///	 <VisionData FlatPanelOn="[true/false]">
		///		<AgentSource HasExtAgents="True" Name="c:\ext_agents.xml" NameFormat="First Last" AutoRemove="False" RetrieveRate="24 Hours" LastRetrieval="0"/>
		///		<MessagePool>
		///		</MessagePool>
		///		<WallboardList>
		///		</WallboardList>
		///		<AgentList>
		///		</AgentList>
		///		<GroupList>
		///		</GroupList>
		///		<FlatPanelList>
		///		</FlatPanelList>
		///	</VisionData>
		/// </summary>
		/// <param name="writer"></param>
		/// 
		public void Save(XmlTextWriter writer)
		{
			Save(writer, true);
		}
		/// <summary>
		/// With standalone true the writer gets the XML declaration and the document is closed at
		/// the end. With false only the root element is written, so a caller can embed it inside
		/// its own document.
		/// </summary>
		public void Save(XmlTextWriter writer, bool standalone)
		{
			if (standalone)
			{
				writer.WriteStartDocument(true);
			}
			// The element is named after the runtime type, and Load searches for the same
			// GetType().Name, so a file is read back only by an object of the same type.
			writer.WriteStartElement(this.GetType().Name);
			writer.WriteAttributeString("FlatPanelOn", m_fpEnabled.ToString() );

			//General fields
			writer.WriteStartElement("AgentSource");
			if (m_extAgentSrc != null)
			{
				writer.WriteAttributeString("Name", m_extAgentSrc);
			}
			writer.WriteAttributeString("HasExtAgents", m_hasExtAgts.ToString());
			writer.WriteAttributeString("AutoRemove", Convert.ToString(m_autoRemove));
			writer.WriteAttributeString("NameFormat", m_nameFormat);
			writer.WriteAttributeString("RetrieveRate", m_extRefresh);
			// Ticks round-trip exactly, because Load rebuilds the date with new DateTime(ticks).
			writer.WriteAttributeString("LastRetrieval", Convert.ToString(m_lastFetch.Ticks));
			writer.WriteEndElement();

			//message pool
			if (m_msgPool.Count > 0)
			{
				// Pool entries are written in three groups: every type other than Scene and
				// FilmStrip first, then Scenes, then FilmStrips, keeping pool order within each
				// group. A reader going in order thus meets plain messages before the scenes whose
				// data regions list them, and scenes before the film strips that list them.
				// Example: a pool of FilmStrip, Text, Scene is written as Text, Scene, FilmStrip.
				MessageList textlist = new MessageList();
				MessageList htmllist = new MessageList();
				MessageList filelist = new MessageList();
				foreach(DisplayMessage msg in m_msgPool)
				{
					if (msg.MessageType == MessageTypes.FilmStrip)
					{
						filelist.Add(msg);
					}
					else if (msg.MessageType == MessageTypes.Scene)
					{
						htmllist.Add(msg);
					}
					else
					{
						textlist.Add(msg);
					}
				}

				for (int i=0; i<htmllist.Count; i++)
				{
					textlist.Add(htmllist[i]);
				}
				for (int i=0; i<filelist.Count; i++)
				{
					textlist.Add(filelist[i]);
				}

				textlist.Serialize(writer, "MessagePool");
			}

			// Each list is written only when it has entries, so an empty list leaves no element in
			// the file. Monitors are not written here; SaveMonitors puts them in a file of their
			// own.
			if (m_wallboards.Count > 0)
			{
				m_wallboards.Serialize(writer, "WallboardList");
			}
			if (m_agents.Count > 0)
			{
				m_agents.Serialize(writer, "AgentList");
			}
			if (m_groups.Count > 0)
			{
				m_groups.Serialize(writer, "GroupList");
			}
			if (m_flatPanels.Count > 0)
			{
				m_flatPanels.Serialize(writer, "FlatPanelList");
			}
			// Physical displays and audio devices go under DisplayList and AudioList, the names
			// Load dispatches on.
			if (m_physDisplays.Count > 0)
			{
				m_physDisplays.Serialize(writer, "DisplayList");
			}
			if (m_audioList.Count > 0)
			{
				m_audioList.Serialize(writer, "AudioList");
			}
			writer.WriteEndElement();

			if (standalone)
			{
				writer.WriteEndDocument();
			}
		}

		/// <summary>
		/// A missing or zero-length file leaves the current data untouched. Otherwise the file is
		/// copied to __CurrentVisionDefs.xml in the process's current directory, overwriting any
		/// earlier copy, and the copy is parsed instead of the named file. Errors are logged with
		/// the stack trace, not thrown.
		/// </summary>
		public void Load(string fileName)
		{
			if (File.Exists(fileName))
			{
				FileInfo fi = new FileInfo(fileName);
				if (fi.Length == 0)//This can happen if the previous save failed or had errors
				{
					return;
				}

				try
				{
					String name = System.Environment.CurrentDirectory + "\\__CurrentVisionDefs.xml";
					File.Copy(fileName, name, true);
					StreamReader stream = File.OpenText(name);
					XmlTextReader reader = new XmlTextReader(stream);
					// With no resolver, the reader fetches no external DTDs or entities that the
					// file refers to.
					reader.XmlResolver = null;
					Load(reader);
					reader.Close();
					stream.Close();
					reader = null;
					stream = null;
					GC.Collect();
				}
				catch(Exception e)
				{
					LogUtil.Log("Exception loading definitions: " + e.Message);
					LogUtil.Log(e.StackTrace);
				}
			}
		}

		/// <summary>
		/// Reload message references
		/// </summary>
		/// <param name="reader"></param>
		/// 
		public void Load(XmlTextReader reader)
		{
			// Clears the reloaded lists before reading anything, so a file without the root
			// element still leaves them empty. The audio list and the monitors keep their
			// contents.
			m_msgPool.Clear();
			m_agents.Clear();
			m_groups.Clear();
			m_wallboards.Clear();
			m_flatPanels.Clear();
			m_physDisplays.Clear();

			reader.WhitespaceHandling = WhitespaceHandling.None;
			string name = this.GetType().Name;
			string temp;
			bool loaded = false;
			bool more = true;

			// First pass: advance until an element named like this type is found. FlatPanelOn is
			// read from every element met on the way, including that one, and a value other than
			// True or False throws out of the method.
			while (!loaded && more)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					loaded = reader.Name.Equals(name);
					temp = reader.GetAttribute("FlatPanelOn");
					if (temp != null)
					{
						m_fpEnabled = Boolean.Parse(temp);
					}
				}
				// This read steps past the root start tag, so the second loop begins on its first
				// child. If the input ran out, more is false and nothing else is read.
				more = reader.Read();
			}

			//now that we're at our node, read it all
			while(more)
			{
				// Each known child element is handed to its list's Deserialize, and the loop stops
				// at the root's closing tag. Save writes MessagePool first, so the pool is already
				// filled when the display lists are read with this object as owner.
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("MessagePool"))
					{
						m_msgPool.Deserialize(reader, false, this);
					}
					else if (reader.Name.Equals("GroupList"))
					{
						m_groups.Deserialize(reader, this);
					}
					else if (reader.Name.Equals("AgentList"))
					{
						m_agents.Deserialize(reader, this);
					}
					else if (reader.Name.Equals("WallboardList"))
					{
						m_wallboards.Deserialize(reader, this);
					}
					else if (reader.Name.Equals("FlatPanelList"))
					{
						m_flatPanels.Deserialize(reader, this);
					}
					else if (reader.Name.Equals("DisplayList"))
					{
						m_physDisplays.Deserialize(reader);
					}
					else if (reader.Name.Equals("AudioList"))
					{
						m_audioList.Deserialize(reader);
					}
					else if (reader.Name.Equals("AgentSource"))
					{
						// Every AgentSource attribute is optional and keeps the current value when
						// missing. A bad boolean or tick count is also ignored and keeps the
						// current value.
						temp = reader.GetAttribute("Name");
						if (temp != null)
						{
							m_extAgentSrc = temp;
						}
						temp = reader.GetAttribute("HasExtAgents");
						if (temp != null)
						{
							try
							{
								m_hasExtAgts = Boolean.Parse(temp);
							}
							catch{}
						}
						temp = reader.GetAttribute("NameFormat");
						if (temp != null)
						{
							m_nameFormat = temp;
						}
						temp = reader.GetAttribute("AutoRemove");
						if (temp != null)
						{
							try
							{
								m_autoRemove = Convert.ToBoolean(temp);
							}
							catch {}
						}
						temp = reader.GetAttribute("RetrieveRate");
						if (temp != null)
						{
							m_extRefresh = temp;
						}
						temp = reader.GetAttribute("LastRetrieval");
						if (temp != null)
						{
							try
							{
								long ticks = Int64.Parse(temp);
								m_lastFetch = new DateTime(ticks);
							}
							catch{}
						}
					}
				} 
				else if (reader.NodeType == XmlNodeType.EndElement && name.Equals(reader.Name))
				{
					more = false;
				}
				if (more)
				{
					more = reader.Read();
				}
			}
		}

		/// <summary>
		/// Writes only the monitor list to its own file under a MonitorList root, with no XML
		/// declaration. A null list is logged and replaced by an empty one first. The lock on the
		/// list object is held only while writing, and failures are logged with the stack trace.
		/// </summary>
		public void SaveMonitors(string fileName)
		{
			XmlTextWriter writer = null;
			StreamWriter stream = null;
			
			if (m_monitors == null)
			{
				LogUtil.Log("VisionData.Monitors is null.");
				m_monitors = new MonitorList();
			}

			lock (m_monitors)
			{
				try
				{
					// The StreamWriter constructor overwrites an existing file, and unlike Save no
					// backup is made here.
					stream = new StreamWriter(fileName);
					writer = new XmlTextWriter(stream);
					Monitors.Serialize(writer, "MonitorList");
				}
				catch (Exception e)
				{
					LogUtil.Log("VisionData.SaveMonitors Exception: " + e.Message);
					LogUtil.Log(e.StackTrace, true);
					if (writer != null)
						writer.Close();
				}
			}
			if (writer != null)
			{
				try
				{
					writer.Flush();
					writer.Close();
				}
				catch 
				{}
			}

			writer = null;
			stream = null;
			GC.Collect();
		}

		/// <summary>
		/// A zero-length file is checked again up to 10 times at 100 ms intervals, about one second
		/// in all. If it is still empty, the current monitors are kept. Any error while reading is
		/// swallowed without logging.
		/// </summary>
		public void LoadMonitors(string fileName)
		{
			if (File.Exists(fileName))
			{
				FileInfo fi = new FileInfo(fileName);

				int iTries = 10;
				while((fi.Length == 0) && (iTries > 0))
				{
					Thread.Sleep(100);
					fi = new FileInfo(fileName);
					iTries--;
				}

				if (fi.Length == 0)//This can happen if the previous save failed or had errors
				{
					return;
				}

				try
				{
					TextReader reader = new StreamReader(fileName); 
					XmlTextReader tr = new XmlTextReader(reader);
					tr.XmlResolver = null;
					LoadMonitors(tr);
					tr.Close();
					reader.Close();
					tr = null;
					reader = null;
					GC.Collect();
				}
				catch 
				{
				}
			}
		}

		/// <summary>
		/// Clears the monitors, then scans forward and hands each MonitorList element to the list.
		/// It stops at the closing MonitorList tag or at the end of the input.
		/// </summary>
		public void LoadMonitors(XmlTextReader reader)
		{
			reader.WhitespaceHandling = WhitespaceHandling.None;
			string name = this.GetType().Name;
			bool more = true;
			Monitors.Clear();
			//read to our node
			while(more)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("MonitorList"))
					{
						Monitors.Deserialize(reader, null);
					}
				} 
				else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("MonitorList"))
				{
					more = false;
				}
				if (more)
				{
					more = reader.Read();
				}
			}
		}

	}


	#region text messages


	/// <summary>
	/// This class represents a text message.  It is the object that
	/// populates the message box in the client
	/// </summary>
	[Serializable()] public class TextMessage: IMessage
	{
		/// <summary>
		/// Values for the Type attribute. TYPE_TEXT is also the fallback when a read element has no
		/// Type.
		/// </summary>
		protected const string TYPE_TEXT = "Text";
		protected const string TYPE_QUICK = "Quick";

		/// <summary>
		/// Expiry used whenever there is no positive duration.
		/// </summary>
		private static DateTime FOREVER = new DateTime(2525, 12, 31);

		protected string m_type;
		protected string m_text;
		protected DateTime m_modTime;
		protected string m_name;
		protected string m_id;

		protected string m_from;
		protected DateTime m_startTime;
		protected int m_duration;
		protected int m_holdTime;
		protected DateTime m_expires;
		protected AgentList m_recips;
		protected bool m_user2user;
		protected string m_tone;

		/// <summary>
		/// Constructor
		/// </summary>
		public TextMessage()
		{
			m_type = TYPE_TEXT;
			m_name = "";
			// Each new message gets a fresh GUID, which Deserialize replaces when the element has
			// a UniqueID.
			m_id = Guid.NewGuid().ToString();
			m_modTime = DateTime.Now;
			m_text = null;

			m_from = null;
			m_startTime = DateTime.Now;
			m_duration = 0;
			m_holdTime = 10;
			m_expires = FOREVER;
			m_recips = new AgentList();
			m_tone = "None";
			m_user2user = false;
		}

		public bool User2User
		{
			get {return m_user2user;}
			set {m_user2user = value;}
		}

		/// <summary>
		/// When this message is to be displayed
		/// </summary>
		public DateTime StartTime
		{
			get{return m_startTime;}
			set{m_startTime = value;}
		}

		public string Tone
		{
			get{return m_tone;}
			set{m_tone=value;}
		}

		/// <summary>
		/// Duration of this message in seconds
		/// </summary>
		public int Duration
		{
			get{return m_duration;}
			// Expires is derived from the StartTime held when Duration is set, so StartTime must
			// be set first; changing StartTime later does not move Expires. Seconds are widened to
			// long before scaling to 100 ns ticks, because 10,000,000 per second overflows int
			// past about 214 seconds. Example: start at 12:00:00 with Duration = 90 gives
			// 900,000,000 ticks, an expiry of 12:01:30. Zero or negative gives FOREVER.
			set
			{
				m_duration = value; 
				if (m_duration > 0)
				{
					long d = m_duration;
					d *= 10000000;
					m_expires = new DateTime(m_startTime.Ticks + d);
				}
				else
				{
					m_expires = FOREVER;
				}
			}
		}

		/// <summary>
		/// When this message expires
		/// </summary>
		public DateTime Expires
		{
			// Read-only here; only the Duration setter changes it.
			get{return m_expires;}
		}

		/// <summary>
		/// How long this message will be displayed before rotating out of display
		/// </summary>
		public int DisplayTime
		{
			get{return m_holdTime;}
			set{m_holdTime = value;}
		}

		/// <summary>
		/// The message text
		/// </summary>
		public string Text
		{
			// A null text reads back as an empty string, though Serialize and ToHTML use the raw
			// field.
			get{if (m_text == null) return String.Empty;
				return m_text;}
			set{m_text = value;}
		}


		/// <summary>
		/// User (or other enitity) that sent this message
		/// </summary>
		public string From
		{
			get{return m_from;}
			set{m_from = value;}
		}

		/// <summary>
		/// Agents to which this message should be sent
		/// </summary>
		public AgentList Recipients
		{
			get{return m_recips;}
			set{m_recips = value;}
		}

		/// <summary>
		/// Called with the reader on the Recipients start tag, and reads until that element's end
		/// tag or the end of input. Agents are appended to the existing recipients, and an Agent
		/// without a UniqueID is skipped.
		/// </summary>
		protected void DeserializeRecipients(XmlReader reader)
		{
			string name = reader.Name;
			bool more = true;
			while (more)
			{
				if (!reader.Read())
				{
					return;
				}
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("Agent"))
					{
						string name1;
						string uniqueId;

						name1 = reader.GetAttribute("Name");
						uniqueId = reader.GetAttribute("UniqueID");
						if (uniqueId != null)
						{
							AgentDisplay ad = new AgentDisplay();
							ad.Name = name1;
							ad.UniqueID = uniqueId;
							m_recips.Add(ad);
						}
					}
				} 
				else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(name))
				{
					return;
				}
			}

		}

		/// <summary>
		/// Write this TextMessage as XML
		/// </summary>
		/// 
		public void Serialize(XmlWriter writer, bool includeRecips)
		{
			// The element is named after the runtime type. Recipients and Contents follow as
			// children, with Contents written last, which Deserialize uses to stop early.
			writer.WriteStartElement(this.GetType().Name);
			writer.WriteAttributeString("Name", m_name);
			writer.WriteAttributeString("Type", m_type);
			// Modified uses the current culture's default date format, and Deserialize reads it
			// back with DateTime.Parse in the current culture.
			writer.WriteAttributeString("Modified", Convert.ToString(m_modTime));
			writer.WriteAttributeString("UniqueID", m_id);
			writer.WriteAttributeString("Duration", Convert.ToString(m_duration));
			writer.WriteAttributeString("DisplayTime", Convert.ToString(m_holdTime));
			// The hh and tt pattern writes a 12-hour clock with an AM/PM designator in the current
			// culture; a culture without designators gets the 24-hour HH instead. Deserialize parses
			// either in the same culture, so a file read under a different culture may fail to parse.
			writer.WriteAttributeString("StartTime", m_startTime.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.PMDesignator.Length == 0 ? "MM/dd/yyyy HH:mm:ss tt" : "MM/dd/yyyy hh:mm:ss tt"));
			writer.WriteAttributeString("AlertTone", m_tone);
			writer.WriteAttributeString("user2user", Convert.ToString(m_user2user));

			// From is written only when non-empty, so an empty From reads back as null.
			if (m_from != null && m_from.Length > 0)
			{
				writer.WriteAttributeString("From", m_from);
			}

			if (includeRecips && 
				m_recips != null && m_recips.Count > 0)
			{
				writer.WriteStartElement("Recipients");
				AgentDisplay ad;
				for(int i = 0; i < m_recips.Count; i++)
				{
					ad = m_recips[i];
					writer.WriteStartElement("Agent");
					writer.WriteAttributeString("Name", ad.Name);
					writer.WriteAttributeString("UniqueID", ad.UniqueID);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			writer.WriteStartElement("Contents");
			writer.WriteCData(m_text);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}

		public string Type
		{
			get{return m_type;}
			set{m_type = value;}
		}

		public DateTime Modified
		{
			get{return m_modTime;}
			set{m_modTime = value;}
		}

		
		public string Name
		{
			get{return m_name;}
			set{m_name = value;}
		}

		public string UniqueID
		{
			get{return m_id;}
			set{m_id = value;}
		}

		/// <summary>
		/// Serialize to XML, including the recipients
		/// </summary>
		public void Serialize(XmlWriter writer)
		{
			// Recipients are included by default; the two-argument overload lets a caller leave
			// them out.
			Serialize(writer, true);
		}

		/// <summary>
		/// Deserialize from XML
		/// </summary>
		public void Deserialize(XmlReader reader)
		{
			// Skips forward to the first element, which may be the current node. Returns without
			// changes at the end of input.
			while (reader.NodeType != XmlNodeType.Element)
			{
				if (!reader.Read())
				{
					return;
				}
			}
			string temp;
			string name = reader.Name;
			if (reader.NodeType == XmlNodeType.Element)
			{
				// Name is taken as is and is null when the attribute is absent.
				m_name = reader.GetAttribute("Name");
				m_type = reader.GetAttribute("Type");
				if (m_type == null)
				{
					m_type = TYPE_TEXT;
				}
				// All attributes share one try block, so the first one that fails to parse is
				// logged and every attribute after it in this order keeps its current value.
				// StartTime is read before Duration so that the Duration setter computes Expires
				// from the loaded start time.
				try
				{
					temp = reader.GetAttribute("UniqueID");
					if (temp != null)
					{
						m_id = temp;
					}
				    temp = reader.GetAttribute("Modified");
					if (temp != null)
					{
						m_modTime = DateTime.Parse(temp);
					}
					temp = reader.GetAttribute("StartTime");
					if (temp != null)
					{
						m_startTime = DateTime.ParseExact(temp, 
							new string[] { "MM/dd/yyyy hh:mm:ss tt", "MM/dd/yyyy HH:mm:ss tt" }, 
							System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None);
					}
					temp = reader.GetAttribute("Duration");
					if (temp != null)
					{
						this.Duration = int.Parse(temp);
					}
					temp = reader.GetAttribute("DisplayTime");
					if (temp != null)
					{
						m_holdTime = int.Parse(temp);
					}
					temp = reader.GetAttribute("user2user");
					if (temp != null)
					{
						m_user2user = Boolean.Parse(temp);
					}
					temp = reader.GetAttribute("AlertTone");
					if (temp != null)
					{
						m_tone = temp;
					}
					temp = reader.GetAttribute("From");
					if (temp != null)
					{
						m_from = temp;
					}
				}
				catch (Exception e)
				{
					LogUtil.Log("TextMessage.Deserialize Exception: " + e.Message);
				}
				// depth is that of the message element; the loop walks its children until the
				// message's closing tag.
				int depth = reader.Depth;
				while (reader.NodeType != XmlNodeType.EndElement || !reader.Name.Equals(name))
				{
					if (!reader.Read())
					{
						return;
					}
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name.Equals("Contents"))
						{
							// ReadElementString reads the CDATA text and leaves the reader on the
							// node after </Contents>. Since Serialize writes Contents last, that
							// node is normally the message's end tag at the same depth.
							m_text = reader.ReadElementString();
							if (reader.Depth == depth)//we're at the same depth because we weren't an empty element...
							{
								return;
							}
						}
						else if (reader.Name.Equals("Recipients"))
						{
							DeserializeRecipients(reader);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the message text for HTML rendering
		/// </summary>
		/// <returns></returns>
		///
		public string ToHTML()
		{
			return m_text;
		}
	}

	/// <summary>
	/// Common base for displays: a name, an id and a modification time, plus message references.
	/// Reading the type-specific parts is left to derived classes.
	/// </summary>
	[Serializable()] public class BaseDisplay
	{
		//Message and Template references
		protected string m_name;
		protected string m_guid;
		protected DateTime m_modTime;
		/// <summary>
		/// Every referenced message in file order. m_textMsgs and m_dataMsgs are subsets, filled
		/// only when DeserializeMessage resolves against a pool.
		/// </summary>
		protected MessageList m_allMsgs;
		protected MessageList m_dataMsgs;
		protected MessageList m_textMsgs;
		public BaseDisplay ()
		{
			m_name = String.Empty;
			m_allMsgs = new MessageList();
			m_dataMsgs = new MessageList();
			m_textMsgs = new MessageList();
			m_guid = System.Guid.NewGuid().ToString();
			m_modTime = DateTime.Now;
		}

		public string Name
		{
			get{return m_name;}
			set{m_name=value;}
		}

		public string UniqueID
		{
			get{return m_guid;}
			set
			{
				if (value==null)
				{
					this.m_guid = new Guid().ToString();
				}
				else
				{
					this.m_guid = value;
				}
			}
		}

		public DateTime Modified
		{
			get{return m_modTime;}
			set{m_modTime=value;}
		}

		public MessageList Messages
		{
			get{return m_allMsgs;}
			set{m_allMsgs=value;}
		}

		/// <summary>
		/// Writes nothing when there are no messages. Otherwise it wraps the output of
		/// SerializeMessages, which writes its own MessageList element.
		/// </summary>
		public virtual void Serialize(XmlWriter writer)
		{
			if (m_allMsgs.Count > 0)
			{
				writer.WriteStartElement("MessageList");
				SerializeMessages(writer);
				writer.WriteEndElement();
			}
		}

		public virtual void Deserialize(XmlReader reader, VisionData owner)
		{
			//implemented in derived classes
		}

		/// <summary>
		/// Write the messages as an XML element
		/// <MessageList>
		///		<Message id="" name="" type="" />
		/// </MessageList>
		/// </summary>
		/// <param name="writer"></param>
		public virtual void SerializeMessages(XmlWriter writer)
		{
			// Each entry is cast to DisplayMessage and written as a reference through
			// SerializeReference, not in full.
			if (m_allMsgs.Count > 0)
			{
				writer.WriteStartElement("MessageList");
				for (int i=0; i < m_allMsgs.Count; i++)
				{
					DisplayMessage curr = (DisplayMessage)m_allMsgs[i];
					curr.SerializeReference(writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Compare message id to pool, so we work with unique 
		/// message objects.  Deserializes to message reference
		/// <MessageList>
		///		<Message id="" name=""/>
		/// </MessageList>
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="pool">Our parent's message
		/// templates we use to unify our message references
		/// to message objects</param>
		public virtual void DeserializeMessage(XmlReader reader, MessageList pool)
		{
			// With no pool, a placeholder DisplayMessage with the element's id, name and type is
			// added, and the method returns before the sorting below. With a pool, the first pool
			// entry with the same UniqueID is shared. When none matches, the placeholder goes both
			// here and into the pool, so a later reference to that id resolves to the same object.
			// The linear search costs about n times m comparisons for n references against m
			// pooled messages.
			string id = reader.GetAttribute("UniqueID");
			IMessage msg = null;
			if (pool == null)
			{
				msg = new DisplayMessage();
				msg.UniqueID = id;
				id = reader.GetAttribute("Name");
				msg.Name = id;
				id = reader.GetAttribute("Type");
				msg.Type = id;
				m_allMsgs.Add(msg);
				return;
			}
			else
			{
				bool good2go = true;
				for(int i = 0; i < pool.Count; i++)
				{
					msg = pool[i];
					if (msg.UniqueID.Equals(id))
					{
						m_allMsgs.Add(msg);
						good2go = false;
						break;
					}
				}

				if (good2go)
				{
					msg = new DisplayMessage();
					msg.UniqueID = id;
					id = reader.GetAttribute("Name");
					msg.Name = id;
					id = reader.GetAttribute("Type");
					msg.Type = id;
					m_allMsgs.Add(msg);
					pool.Add(msg);
				}
			}

			DisplayMessage dmsg = (DisplayMessage)msg;
			// Text and Quick messages go to the text list, and Data and Monitor messages to the
			// data list. Any other type, such as Scene, stays only in the full list.
			if (dmsg.MessageType == MessageTypes.Text ||
				dmsg.MessageType == MessageTypes.Quick)
			{
				m_textMsgs.Add(msg);
			}
			else if (dmsg.MessageType == MessageTypes.Data ||
				dmsg.MessageType == MessageTypes.Monitor)
			{
				m_dataMsgs.Add(msg);
			}
		}

	}

	#endregion

}
