/*
 * Holds the ACD configuration: agent, group, terminal and trunk lists, an auto attendant, and
 * scalar settings such as codes and timeouts, and moves them to and from two file forms. In the
 * XML form, Save writes one Configuration element with a section per list, and Load sends each
 * section element to a Read* method that walks the section's children by depth. In the text form,
 * SaveConfig writes keyword lines and LoadConfig sends each line by its leading keyword to a
 * Parse* method that splits it with GetToken. Both loaders merge into the existing lists: entries
 * are looked up by ID, number or DN, and the factory creates one only when none is found. Before
 * reading, LoadConfig disables groups and agents, clears terminals, resets trunk routes and clears
 * the auto attendant; afterwards it relinks overflow targets and agent terminals and sorts agents
 * and groups.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;

namespace AcdCommon
{
	/// <summary>
	/// Provides facilities to configure the "knowledge base" of the ACD
	/// </summary>
	public class AcdConfig
	{
		public const string ACD_PLUS_CONFIG_FILENAME = "config.txt";
		private const int MAX_TRUNKS = 64;

		private AgentList m_agents;
		private TrunkList m_trunks;
		private GroupList m_groups;
		private TerminalList m_phones;
		private AcdAutoAttendant m_aa;
		/// <summary>
		/// Creates every agent, group, descriptor, CAR, trunk, terminal and auto attendant that
		/// Init and the loaders add, so passing a different factory to the constructor changes
		/// which objects end up in the lists.
		/// </summary>
		private AcdFactory m_factory;

		// RP database API stuff
		private string m_elriniaAddress;
		private int m_elriniaPort;

		private int m_interDigitWait;
		private string m_operatorDN;
		private string m_seizureCode;
		private string m_pickupCode;
		private int m_holdTime;
		private bool m_immXfer;
		private int m_planLength;
		private int m_agentWait;
		/// <summary>
		/// Ten flags. LoadConfig sets entry n for each "DN n" line with n from 1 to 9, and
		/// SaveConfig writes a DN line for each true entry from index 1 upward, so neither method
		/// touches index 0.
		/// </summary>
		private bool[] m_DNValid;

		#region Properties
		public AgentList Agents
		{
			get { return m_agents; }
			set { m_agents = value; }
		}

		public GroupList Groups
		{
			get { return m_groups; }
			set { m_groups = value; }
		}

		public TerminalList Terminals
		{
			get { return m_phones; }
			set { m_phones = value; }
		}

		public TrunkList Trunks
		{
			get { return m_trunks; }
			set { m_trunks = value; }
		}

		public AcdAutoAttendant AutoAttendant
		{
			get { return m_aa; }
			set { m_aa = value; }
		}

		public string SeizureCode
		{
			get { return m_seizureCode; }
			set { m_seizureCode = value; }
		}

		public string PickupCode
		{
			get { return m_pickupCode; }
			set { m_pickupCode = value; }
		}

		public int InterdigitTimeout
		{
			get { return m_interDigitWait; }
			set { m_interDigitWait = value; }
		}

		public int HoldTime
		{
			get { return m_holdTime; }
			set { m_holdTime = value; }
		}

		public bool ImmediateTransfer
		{
			get { return m_immXfer; }
			set { m_immXfer = value; }
		}

		/// <summary>
		/// Returns the array itself, so a caller that changes an element changes this
		/// configuration's flags.
		/// </summary>
		public bool[] ValidDNDigit
		{
			get { return m_DNValid; }
			set { m_DNValid = value; }
		}

		public int DialPlanLength
		{
			get { return m_planLength; }
			set { m_planLength = value; }
		}

		public string OperatorNumber
		{
			get { return m_operatorDN; }
			set { m_operatorDN = value; }
		}

		public int AgentWait
		{
			get { return m_agentWait; }
			set { m_agentWait = value; }
		}

		public string ElriNiaAddress
		{
			get { return m_elriniaAddress; }
			set { m_elriniaAddress = value; }
		}

		public int ElriNiaPort
		{
			get { return m_elriniaPort; }
			set { m_elriniaPort = value; }
		}

		public AcdFactory Factory
		{
			get { return m_factory; }
			set { m_factory = value; }
		}
		#endregion

		/// <summary>
		/// Restores defaults. The four lists and the auto attendant are replaced with new objects,
		/// the scalar settings are reset and every DN flag is cleared. It reads m_factory and
		/// m_DNValid, so both constructors assign those first.
		/// </summary>
		private void Init()
		{
			this.m_aa = this.m_factory.CreateAutoAttendant();
			this.m_phones = new TerminalList();
			this.m_trunks = new TrunkList();
			this.m_groups = new GroupList();
			this.m_agents = new AgentList();

			// RP database stuff
			this.m_elriniaAddress = "127.0.0.1";
			this.m_elriniaPort = 9744;

			this.m_interDigitWait = 5;
			this.m_operatorDN = "0";
			this.m_seizureCode = "61";
			this.m_pickupCode = "67";
			this.m_holdTime = 30;
			this.m_immXfer = true;
			this.m_agentWait = 30;
			this.m_planLength = 3;
			if (this.m_factory == null)
				this.m_factory = new AcdFactory();

			// first element would always be false for this array
			for (int i = 0; i <= this.m_DNValid.Length-1; i++)
				this.m_DNValid[i] = false;
		}

		/// <summary>
		/// Init puts new list objects in place, so any list a caller fetched earlier no longer
		/// belongs to this configuration.
		/// </summary>
		public void Reset()
		{
			Init();
		}

		/// <summary>
		/// A missing or zero-length file leaves the configuration as it is. Any exception thrown
		/// while reading ends the load quietly, and entries merged before it stay.
		/// </summary>
		public void Load(string fileName)
		{
			if (File.Exists(fileName))
			{
				System.IO.FileInfo inf = new System.IO.FileInfo(fileName);
				if (inf.Length == 0)
					return;
				try
				{
					System.IO.TextReader txtReader = new System.IO.StreamReader(fileName);
					XmlTextReader xmlReader = new XmlTextReader(txtReader);
					// With no resolver, the reader does not fetch external resources such as a
					// referenced DTD.
					xmlReader.XmlResolver = null;

					Load(xmlReader);

					xmlReader.Close();
					txtReader.Close();

					xmlReader = null;
					txtReader = null;
					GC.Collect();
				}
				catch (Exception e)
				{}
			}
		}

		/// <summary>
		/// Reads to the end of the document. Each known section element hands the reader to its
		/// Read* method, which consumes the section up to its end tag and returns, so the next Read
		/// here continues after the section. Unknown elements are not skipped as a whole, so a
		/// known section name nested inside one is still processed.
		/// </summary>
		public void Load(XmlTextReader reader)
		{
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("Configuration")) continue; // root element

					if (reader.Name.Equals("AutoAttendant"))
					{
						ReadAutoAttendant(reader);
					}
					else if (reader.Name.Equals("Groups"))
					{
						ReadGroups(reader);
					}
					else if (reader.Name.Equals("Agents"))
					{
						ReadAgents(reader);
					}
					else if (reader.Name.Equals("Trunks"))
					{
						ReadTrunks(reader);
					}
					else if (reader.Name.Equals("Terminals"))
					{
						ReadTerminals(reader);
					}
				} // element
			} // while
		}

		/// <summary>
		/// Read Auto Attendant
		/// The current node is AutoAttendant and the reader is on this node
		/// </summary>
		/// <param name="reader"></param>
		private void ReadAutoAttendant(XmlTextReader reader)
		{
			string s, sx;
			int idx;
			int typeNodeDepth;

			// The section's name and depth are kept so the loop below stops once the reader
			// reaches the section's end tag or leaves its depth.
			string rootName = reader.Name;
			typeNodeDepth = reader.Depth;

			// read attributes
			sx = reader.GetAttribute("DirectDial");
			// A DirectDial value that bool.Parse rejects is ignored, and DirectDialEnabled keeps
			// its current value.
			try
			{
				if (sx !=null && sx.Length > 0)
					this.m_aa.DirectDialEnabled = bool.Parse(sx);
			}
			catch (Exception e)
			{
			}

			// read option selections
			if (reader.IsEmptyElement || !reader.Read())
				return;
			// Visits every node deeper than the section. Example: Option Selection="3"
			// Destination="200" stores "200" in Destinations[3]. Selection 0, selections at or
			// past the array length and empty destinations are ignored.
			while (reader.Depth > typeNodeDepth)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("Option"))
					{
						sx = reader.GetAttribute("Selection");
						// Non-numeric Selection text is skipped before int.Parse sees it.
						if (sx != null && sx.Length>0 && Microsoft.VisualBasic.Information.IsNumeric(sx))
						{
							idx = int.Parse(sx);
							s = reader.GetAttribute("Destination");
							if (s !=null && s.Length > 0 && (idx > 0 && idx < this.m_aa.Destinations.Length))
								this.m_aa.Destinations[idx] = s;
						}
					}
					// else skip it
				}
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					// at the end of AutoAttendant definitions
					if (reader.Name.Equals(rootName))
						break;
				}
				// Advancing at the end of each pass, not the start, keeps the first child read
				// above from being skipped.
				reader.Read();
			}
		}

		/// <summary>
		/// Merges Group elements into m_groups by ID: a group that exists is updated in place,
		/// otherwise a factory-made group with that ID is added. A CAR element applies to the last
		/// Group with a non-empty ID seen in this section and creates that group's CAR on first
		/// use. CAR elements that come before any such Group are ignored.
		/// </summary>
		private void ReadGroups(XmlTextReader reader)
		{
			string s;
			int typeNodeDepth, idx;
			AcdGroup grp = null;

			string rootName = reader.Name;
			typeNodeDepth = reader.Depth;
			// For an empty Groups element, Read moves to a node that is not deeper than the
			// section, so the loop body never runs.
			if (!reader.Read())
				return;
			while (reader.Depth > typeNodeDepth)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("Group"))
					{
						// try and find the group that matches the definition
						s = reader.GetAttribute("ID");
						if (s != null && s.Length > 0)
						{
							grp = this.m_groups.Find(s);
							if (grp == null)
							{
								grp = this.m_factory.CreateGroup();
								grp.ID = s;
								this.m_groups.Add(grp);
							}
							ReadGroupAttributes(reader, grp);
						}
					}
					else if (reader.Name.Equals("CAR"))
					{
						if (grp != null)
						{
							if (grp.CAR == null)
								grp.CAR = this.m_factory.CreateCAR();
							s = reader.GetAttribute("DN");
							if (s !=null && s.Length > 0)
								grp.CAR.DN = s;
							s = reader.GetAttribute("LedChannel");
							// Val reads the leading number and gives 0 when there is no leading
							// number, so a missing LedChannel or LedNumber sets the value to 0
							// rather than keeping it. Example: "12abc" gives 12.
							idx = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
							grp.CAR.Channel = idx;
							s = reader.GetAttribute("LedNumber");
							idx = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
							grp.CAR.LampNumber = idx;
						}
					}
				} // element
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					// at the end of Group definitions
					if (reader.Name.Equals(rootName))
						break;
				}
				reader.Read();
			} // while
		}

		/// <summary>
		/// Merges Agent elements by ID. Name, LoginID and Password are overwritten only when they
		/// are present. Group elements in the section attach descriptors to the last agent with a
		/// non-empty ID. The Groups wrapper that WriteAgents puts around them matches no branch,
		/// and the reader passes through it to its Group children.
		/// </summary>
		private void ReadAgents(XmlTextReader reader)
		{
			string s;
			int typeNodeDepth;
			AcdAgent agt = null;
			GroupDescriptor descriptor;

			string rootName = reader.Name;
			typeNodeDepth = reader.Depth;
			if (!reader.Read())
				return;
			while (reader.Depth > typeNodeDepth)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("Agent"))
					{
						// try and find the agent that matches the definition
						s = reader.GetAttribute("ID");
						if (s != null && s.Length > 0)
						{
							agt = this.m_agents.Find(s);
							if (agt == null)
							{
								agt = this.m_factory.CreateAgent();
								agt.ID = s;
								this.m_agents.Add(agt);
							}
							s = reader.GetAttribute("Name");
							if (s !=null && s.Length > 0)
								agt.Name = s;
							s = reader.GetAttribute("LoginID");
							if (s !=null && s.Length > 0)
								agt.LoginID = s;
							s = reader.GetAttribute("Password");
							if (s !=null && s.Length > 0)
								agt.Password = s;
						}
					}
					else if (reader.Name.Equals("Group"))
					{
						if (agt != null)
						{
							s = reader.GetAttribute("ID");
							if (s != null && s.Length > 0)
							{
								// Descriptors are keyed by the group ID within each agent, so a
								// repeated Group element updates the same descriptor.
								descriptor = agt.GroupDescriptors.Find(s);
								if (descriptor == null)
								{
									descriptor = this.m_factory.CreateGroupDescriptor();
									descriptor.ID = s;
									agt.GroupDescriptors.Add(descriptor);
								}

								// read group descriptions
								s = reader.GetAttribute("Supervisor");
								// Conversions.ToBoolean accepts True/False in any case or numeric
								// text, where non-zero means true.
								descriptor.CanBeSupervisor = Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(s);
								s = reader.GetAttribute("AutoWrap");
								descriptor.AutoWrap = Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(s);
								s = reader.GetAttribute("AutoWrapTimeout");
								// A missing AutoWrapTimeout, PreferenceLevel or SkillLevel becomes
								// 0 through Val.
								descriptor.AutoWrapTime = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
								s = reader.GetAttribute("NoAnswerAction");
								if (s !=null && s.Length > 0)
								{
									// Only the exact enum names Break and Logout are recognised.
									// Any other non-empty text gives None, and a missing attribute
									// keeps the current value.
									if (s.Equals(NoAnswerActions.Break.ToString()))
										descriptor.NoAnswerAction = NoAnswerActions.Break;
									else if (s.Equals(NoAnswerActions.Logout.ToString()))
										descriptor.NoAnswerAction = NoAnswerActions.Logout;
									else
										descriptor.NoAnswerAction = NoAnswerActions.None;
								}
								s = reader.GetAttribute("PreferenceLevel");
								descriptor.PreferenceLevel = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
								s = reader.GetAttribute("SkillLevel");
								descriptor.SkillLevel = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
							}
						}
					}
				} // element
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					// at the end of our type element
					if (reader.Name.Equals(rootName))
						break;
				}
				reader.Read();
			} // while
		}

		/// <summary>
		/// Trunks are keyed by the integer from the Number attribute. LedChannel, LedNumber and
		/// AnswerRings are always overwritten, with 0 when missing. DefaultDestination and Route
		/// change only when present.
		/// </summary>
		private void ReadTrunks(XmlTextReader reader)
		{
			string s;
			int typeNodeDepth;

			string rootName = reader.Name;
			typeNodeDepth = reader.Depth;
			if (!reader.Read())
				return;
			while (reader.Depth > typeNodeDepth)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("Trunk"))
					{
						// try and find the trunk that matches the definition
						s = reader.GetAttribute("Number");
						if (s != null && s.Length > 0)
						{
							AcdTrunk trunk;
							int trnNo;
							// Example: Number="07" and Number="7" both give 7 and so refer to the
							// same trunk.
							trnNo = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
							trunk = this.m_trunks.Find(trnNo);
							if (trunk == null)
							{
								trunk = this.m_factory.CreateTrunk();
								trunk.TrunkNumber = trnNo;
								this.m_trunks.Add(trunk);
							}
							s = reader.GetAttribute("LedChannel");
							trunk.Channel = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
							s = reader.GetAttribute("LedNumber");
							trunk.LineKeyNumber = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
							s = reader.GetAttribute("AnswerRings");
							trunk.AnswerRingCount = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
							s = reader.GetAttribute("DefaultDestination");
							if (s !=null && s.Length > 0)
								trunk.DefaultDestination = s;
							s = reader.GetAttribute("Route");
							if (s !=null && s.Length > 0)
							{
								trunk.TrunkRoute = s; // for AA, we peek this for reload
								// The group lookup only matters when a group's ID is itself
								// "AutoAttendant". In that case the trunk is not added to the auto
								// attendant's list.
								AcdGroup group = this.m_groups.Find(s);
								if (group == null && s.Equals("AutoAttendant"))
								{
									// add the trunk to the AA list too 
									// for BLF use - to see "incoming call" messages'
									if (this.m_aa.Trunks.Find(trunk.TrunkNumber) == null)
										this.m_aa.Trunks.Add(trunk);
									else if (!this.m_aa.Trunks.Contains(trunk))
									{
										AcdTrunk trnkremove = this.m_aa.Trunks.Find(trunk.TrunkNumber);
										this.m_aa.Trunks.Remove(trnkremove);
										this.m_aa.Trunks.Add(trunk);
									}
								}
							}
						}
					}
				} // element
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					// at the end of our type element
					if (reader.Name.Equals(rootName))
						break;
				}
				reader.Read();
			} // while
		}

		/// <summary>
		/// Terminals are keyed by DN. BlfPort and BlfNumber always overwrite Channel and
		/// OneTouchLamp, with 0 when missing. LoginKey changes only when present.
		/// </summary>
		private void ReadTerminals(XmlTextReader reader)
		{
			string s;
			int typeNodeDepth;

			string rootName = reader.Name;
			typeNodeDepth = reader.Depth;
			if (!reader.Read())
				return;
			while (reader.Depth > typeNodeDepth)
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					if (reader.Name.Equals("Terminal"))
					{
						// try and find the terminal that matches the definition
						s = reader.GetAttribute("DN");
						if (s !=null && s.Length > 0)
						{
							AcdTerminal terminal;
							terminal = this.m_phones.Find(s);
							if (terminal == null)
							{
								terminal = this.m_factory.CreateTerminal();
								terminal.DN = s;
								this.m_phones.Add(terminal);
							}
							s = reader.GetAttribute("BlfPort");
							terminal.Channel = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
							s = reader.GetAttribute("BlfNumber");
							terminal.OneTouchLamp = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
							s = reader.GetAttribute("LoginKey");
							if (s !=null && s.Length > 0)
								terminal.LoginKey = s;
						}
					}
				} // element
				else if (reader.NodeType == XmlNodeType.EndElement)
				{
					// at the end of our type element
					if (reader.Name.Equals(rootName))
						break;
				}
				reader.Read();
			} // while
		}

		/// <summary>
		/// Read Group Attributes
		/// The current node is "Group" and the reader is on the node
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="group"></param>
		private void ReadGroupAttributes(XmlTextReader reader, AcdGroup group)
		{
			string s;
			// A single try covers every attribute, so the first value that bool.Parse or ToBoolean
			// rejects stops reading, and every attribute after it keeps its previous value. The
			// catch lets ReadGroups go on with the next node.
			try
			{
				s = reader.GetAttribute("Name");
				if (s !=null && s.Length > 0)
					group.Name = s;
				s = reader.GetAttribute("DirectDial");
				if (s !=null && s.Length > 0)
					group.DirectDialEnabled = bool.Parse(s);
				s = reader.GetAttribute("AgentWaitTime");
				// AgentWaitTime, AutoWrapTimeout and OverflowValue always change, with 0 when
				// missing. HoldTime changes only when present.
				group.AgentWaitTime = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
				s = reader.GetAttribute("HoldTime");
				if (s !=null && s.Length > 0)
					group.HoldTime = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
				s = reader.GetAttribute("Distribution");
				if (s != null && s.Length>0)
				{
					// Only the exact text Preferred gives Preferred. Any other non-empty value
					// gives Idle.
					if (s.Equals(DistributionTypes.Preferred.ToString()))
						group.Distribution = DistributionTypes.Preferred;
					else
						group.Distribution = DistributionTypes.Idle;
				}
				s = reader.GetAttribute("ForceGreeting");
				if (s !=null && s.Length > 0)
					group.ForceGreeting = bool.Parse(s);
				s = reader.GetAttribute("AutoWrap");
				if (s !=null && s.Length > 0)
					group.AutoWrap = bool.Parse(s);
				s = reader.GetAttribute("AutoWrapTimeout");
				group.AutoWrapTime = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
				s = reader.GetAttribute("NoAnswerAction");
				if (s !=null && s.Length > 0)
				{
					if (s.Equals(NoAnswerActions.Break.ToString()))
						group.NoAnswerAction = NoAnswerActions.Break;
					else if (s.Equals(NoAnswerActions.Logout.ToString()))
						group.NoAnswerAction = NoAnswerActions.Logout;
					else
						group.NoAnswerAction = NoAnswerActions.None;
				}
				s = reader.GetAttribute("OverflowDestination");
				if (s !=null && s.Length > 0)
					group.OverflowDest = s;
				s = reader.GetAttribute("OverflowType");
				if (s != null && s.Length>0)
				{
					// Only the exact text Calls gives Calls. Any other non-empty value gives
					// TimeInQueue, so the XML form never sets OverflowTypes.None here.
					if (s.Equals(OverflowTypes.Calls.ToString()))
						group.OverflowType = OverflowTypes.Calls;
					else
						group.OverflowType = OverflowTypes.TimeInQueue;
				}
				s = reader.GetAttribute("OverflowValue");
				group.OverflowValue = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(s));
				s = reader.GetAttribute("HeaderMsg");
				group.HeaderMsgEnabled = Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(s);
				s = reader.GetAttribute("HoldMsg");
				group.HoldMsgEnabled = Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(s);
				s = reader.GetAttribute("NightDestination");
				if (s !=null && s.Length > 0)
					group.NightDestination = s;
				s = reader.GetAttribute("NightDial");
				group.NightDialEnabled = Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(s);
				s = reader.GetAttribute("NightGlobal");
				group.NightGlobalEnabled = Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(s);
				s = reader.GetAttribute("NightMsg");
				group.NightMsgEnabled = Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(s);
				s = reader.GetAttribute("RefreshMsg1");
				group.RefreshMsg1Enabled = Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(s);
				s = reader.GetAttribute("RefreshMsg2");
				group.RefreshMsg2Enabled = Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(s);
				s = reader.GetAttribute("TrailerMsg");
				group.TrailerMsgEnabled = Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(s);
			}
			catch(Exception e)
			{}
		}

		/// <summary>
		/// StreamWriter overwrites an existing file. Closing the XmlTextWriter also closes the text
		/// writer under it, which flushes the output. Unlike the loaders, this method passes
		/// exceptions on to the caller.
		/// </summary>
		public void Save(string fileName)
		{
			try
			{
				System.IO.TextWriter txtWtr = new System.IO.StreamWriter(fileName);
				XmlTextWriter xmlWriter = new XmlTextWriter(txtWtr);

				Save(xmlWriter);

				xmlWriter.Close();

				xmlWriter = null;
				txtWtr = null;
			}
			catch (Exception e)
			{
				// A bare throw rethrows with the original stack trace.
				throw;
			}

			GC.Collect();
		}

		/// <summary>
		/// Writes the single root element and then the sections in this order: AutoAttendant,
		/// Groups, Agents, Terminals, Trunks. A section whose list is empty is left out, and Load
		/// then leaves that list unchanged.
		/// </summary>
		public void Save(XmlTextWriter writer)
		{
			writer.WriteStartElement("Configuration");
			writer.WriteAttributeString("InterDigitWait", this.m_interDigitWait.ToString());
			writer.WriteAttributeString("Operator", this.m_operatorDN);
			writer.WriteAttributeString("ElriniaServiceAddress", this.m_elriniaAddress);
			writer.WriteAttributeString("ElriniaServicePort", this.m_elriniaPort.ToString());

			WriteAutoAttendant(writer);
			WriteGroups(writer);
			WriteAgents(writer);
			WriteTerminals(writer);
			WriteTrunks(writer);
			writer.WriteEndElement();
		}

		private void WriteAutoAttendant(XmlTextWriter writer)
		{
			if (m_aa !=null)
			{
				int idx;
				writer.WriteStartElement("AutoAttendant");
				writer.WriteAttributeString("DirectDial", m_aa.DirectDialEnabled.ToString());
				// Index 0 and empty destinations are skipped, which matches the range of
				// selections ReadAutoAttendant accepts.
				for (idx = 1; idx <= this.m_aa.Destinations.Length-1; idx++)
				{
					if (this.m_aa.Destinations[idx] !=null &&  this.m_aa.Destinations[idx].Length > 0)
					{
						writer.WriteStartElement("Option");
						writer.WriteAttributeString("Selection", idx.ToString());
						writer.WriteAttributeString("Destination", this.m_aa.Destinations[idx]);
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
			}
		}

		private void WriteAgents(XmlTextWriter writer)
		{
			if (this.m_agents == null)
				return;
			AcdAgent agt;
			GroupDescriptor descr;

			if (this.m_agents.Count > 0)
			{
				writer.WriteStartElement("Agents");
				foreach (AcdAgent tempLoopVar_agt in this.m_agents)
				{
					agt = tempLoopVar_agt;
					writer.WriteStartElement("Agent");
					writer.WriteAttributeString("ID", agt.ID);
					writer.WriteAttributeString("Name", agt.Name);
					writer.WriteAttributeString("LoginID", agt.LoginID);
					writer.WriteAttributeString("Password", agt.Password);
					if (agt.GroupDescriptors.Count > 0)
					{
						writer.WriteStartElement("Groups");
						foreach (GroupDescriptor tempLoopVar_descr in agt.GroupDescriptors)
						{
							descr = tempLoopVar_descr;
							writer.WriteStartElement("Group");
							writer.WriteAttributeString("ID", descr.ID);
							// Conversions.ToString of a bool gives True or False, which
							// ReadAgents' ToBoolean accepts.
							writer.WriteAttributeString("Supervisor", Microsoft.VisualBasic.CompilerServices.Conversions.ToString(descr.CanBeSupervisor));
							writer.WriteAttributeString("AutoWrap", descr.AutoWrap.ToString());
							writer.WriteAttributeString("AutoWrapTimeout", descr.AutoWrapTime.ToString());
							writer.WriteAttributeString("NoAnswerAction", descr.NoAnswerAction.ToString());
							writer.WriteAttributeString("PreferenceLevel", descr.PreferenceLevel.ToString());
							writer.WriteAttributeString("SkillLevel", descr.SkillLevel.ToString());
							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}
		}

		private void WriteGroups(XmlTextWriter writer)
		{
			if (this.m_groups == null)
				return;
			AcdGroup grp;

			if (this.m_groups.Count > 0)
			{
				writer.WriteStartElement("Groups");
				foreach (AcdGroup tempLoopVar_grp in this.m_groups)
				{
					grp = tempLoopVar_grp;
					writer.WriteStartElement("Group");
					writer.WriteAttributeString("ID", grp.ID);
					writer.WriteAttributeString("Name", grp.Name);
					writer.WriteAttributeString("DirectDial", grp.DirectDialEnabled.ToString());
					writer.WriteAttributeString("AgentWaitTime", grp.AgentWaitTime.ToString());
					writer.WriteAttributeString("HoldTime", grp.HoldTime.ToString());
					writer.WriteAttributeString("Distribution", grp.Distribution.ToString());
					writer.WriteAttributeString("ForceGreeting", grp.ForceGreeting.ToString());
					writer.WriteAttributeString("AutoWrap", grp.AutoWrap.ToString());
					writer.WriteAttributeString("AutoWrapTimeout", grp.AutoWrapTime.ToString());
					writer.WriteAttributeString("NoAnswerAction", grp.NoAnswerAction.ToString());
					writer.WriteAttributeString("HeaderMsg", grp.HeaderMsgEnabled.ToString());
					writer.WriteAttributeString("HoldMsg", grp.HoldMsgEnabled.ToString());
					writer.WriteAttributeString("NightDestination", grp.NightDestination.ToString());
					writer.WriteAttributeString("NightDial", grp.NightDialEnabled.ToString());
					writer.WriteAttributeString("NightGlobal", grp.NightGlobalEnabled.ToString());
					writer.WriteAttributeString("NightMsg", grp.NightMsgEnabled.ToString());
					writer.WriteAttributeString("OverflowDestination", grp.OverflowDest);
					writer.WriteAttributeString("OverflowType", grp.OverflowType.ToString());
					writer.WriteAttributeString("OverflowValue", grp.OverflowValue.ToString());
					writer.WriteAttributeString("RefreshMsg1", grp.RefreshMsg1Enabled.ToString());
					writer.WriteAttributeString("RefreshMsg2", grp.RefreshMsg2Enabled.ToString());
					writer.WriteAttributeString("TrailerMsg", grp.TrailerMsgEnabled.ToString());
					// CAR is written as a child of its Group, so ReadGroups attaches it to the
					// group it has just read.
					if (grp.CAR != null)
					{
						writer.WriteStartElement("CAR");
						writer.WriteAttributeString("DN", grp.CAR.DN);
						writer.WriteAttributeString("LedChannel", grp.CAR.Channel.ToString());
						writer.WriteAttributeString("LedNumber", grp.CAR.LampNumber.ToString());
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		private void WriteTerminals(XmlTextWriter writer)
		{
			if (this.m_phones == null)
				return;
			AcdTerminal t;
			if (this.m_phones.Count > 0)
			{
				writer.WriteStartElement("Terminals");
				foreach (AcdTerminal tempLoopVar_t in this.m_phones)
				{
					t = tempLoopVar_t;
					writer.WriteStartElement("Terminal");
					writer.WriteAttributeString("DN", t.DN);
					writer.WriteAttributeString("LoginKey", t.LoginKey);
					writer.WriteAttributeString("BlfPort", t.Channel.ToString());
					writer.WriteAttributeString("BlfNumber", t.OneTouchLamp.ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		private void WriteTrunks(XmlTextWriter writer)
		{
			if (this.m_trunks == null)
				return;
			AcdTrunk trunk;
			if (this.m_trunks.Count > 0)
			{
				writer.WriteStartElement("Trunks");
				foreach (AcdTrunk tempLoopVar_trunk in this.m_trunks)
				{
					trunk = tempLoopVar_trunk;
					writer.WriteStartElement("Trunk");
					writer.WriteAttributeString("Number", trunk.TrunkNumber.ToString());
					writer.WriteAttributeString("LedChannel", trunk.Channel.ToString());
					writer.WriteAttributeString("LedNumber", trunk.LineKeyNumber.ToString());
					writer.WriteAttributeString("AnswerRings", trunk.AnswerRingCount.ToString());
					writer.WriteAttributeString("DefaultDestination", trunk.DefaultDestination);
					writer.WriteAttributeString("Route", trunk.TrunkRoute);
					writer.WriteEndElement();
				}

				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// The DN flag array has to exist before Init, which clears it. Ten entries cover index 0
		/// plus the digits 1 to 9 that LoadConfig accepts.
		/// </summary>
		public AcdConfig()
		{
			this.m_DNValid = new bool[10];
			this.m_factory = new AcdFactory();
			Init();
		}

		public AcdConfig(AcdFactory factory)
		{
			this.m_DNValid = new bool[10];
			// The given factory creates the auto attendant in Init and every object the loaders
			// add later.
			this.m_factory = factory;
			Init();
		}

		/// <summary>
		/// Writes the text form: group, trunk, agent and terminal lines first, then one keyword
		/// line per setting, each after a REM line. Boolean settings are written as 1 or 0. An
		/// exception is reported on the console and ends the output, so lines written before it
		/// stay in the writer.
		/// </summary>
		public void SaveConfig(System.IO.TextWriter writer)
		{
			int i;
			AcdAgent agent;
			bool first;
			try
			{
				SaveGroups(writer);
				SaveTrunks(writer);
				SaveAgents(writer);
				SaveTerminals(writer);

				writer.WriteLine("REM access seizure_code");
				writer.Write("access ");
				writer.WriteLine(this.SeizureCode);

				writer.WriteLine("REM call_pickup code");
				writer.Write("call_pickup ");
				writer.WriteLine(this.PickupCode);

				writer.WriteLine("REM AA selection destination");
				// Example: Destinations[2] = "300" gives the line "AA 2 300". Strings.Len counts a
				// null destination as length 0, so it is skipped.
				for (i = 1; i <= this.AutoAttendant.Destinations.Length-1; i++)
				{
					if (Microsoft.VisualBasic.Strings.Len(this.AutoAttendant.Destinations[i]) > 0)
					{
						writer.Write("AA ");
						writer.Write(i);
						writer.Write(" ");
						writer.WriteLine(this.AutoAttendant.Destinations[i]);
					}
				}
				writer.WriteLine("REM plan size");
				writer.Write("plan ");
				writer.WriteLine(this.DialPlanLength);

				writer.WriteLine("REM DN number");
				// Example: ValidDNDigit[4] true gives the line "DN 4".
				for (i = 1; i <= this.ValidDNDigit.Length-1; i++)
				{
					if (this.ValidDNDigit[i])
					{
						writer.Write("DN ");
						writer.WriteLine(i);
					}
				}

				writer.WriteLine("REM operator number");
				writer.Write("operator ");
				writer.WriteLine(this.OperatorNumber);

				writer.WriteLine("REM hold_time time");
				writer.Write("hold_time ");
				writer.WriteLine(this.HoldTime);

				writer.WriteLine("REM agent_wait time");
				writer.Write("agent_wait ");
				writer.WriteLine(this.AgentWait);

				writer.WriteLine("REM interdigit time");
				writer.Write("interdigit ");
				writer.WriteLine(this.InterdigitTimeout);

				writer.WriteLine("REM aa_direct_dial");
				writer.Write("aa_direct_dial ");
				if (this.AutoAttendant.DirectDialEnabled)
					writer.WriteLine("1");
				else
					writer.WriteLine("0");

				writer.WriteLine("REM immediate_xfr");
				writer.Write("immediate_xfr ");
				if (this.ImmediateTransfer)
					writer.WriteLine("1");
				else
					writer.WriteLine("0");

				// MONITOR ALLOWED
				first = true;
				// The keyword and its REM line are written with the first agent that allows
				// monitoring, and every ID is followed by a space. Example: agents 5 and 9 give
				// "monitors 5 9 " with a trailing space. If no agent allows monitoring, no line is
				// written.
				foreach (AcdAgent tempLoopVar_agent in this.Agents)
				{
					agent = tempLoopVar_agent;
					if (agent.AllowMonitor)
					{
						if (first)
						{
							first = false;
							writer.WriteLine("REM monitors <agentID> <agentID>...");
							writer.Write("monitors ");
						}
						writer.Write(agent.ID);
						writer.Write(" ");
					}
				}
				// The line is ended only if it was started, so no blank line appears when no agent
				// allows monitoring.
				if (first == false)
					writer.WriteLine();

				writer.Flush();
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception saving config: " + exc.Message);
			}
		}

		/// <summary>
		/// Opens the file for overwrite and closes it after SaveConfig, which has already flushed.
		/// Errors are reported on the console and are not rethrown.
		/// </summary>
		public void SaveACDPlusConfig(string fileName)
		{
			try
			{
				System.IO.TextWriter textWtr = new System.IO.StreamWriter(fileName);
				SaveConfig(textWtr);
				textWtr.Close();
			}
			catch (Exception exc)
			{
				System.Console.WriteLine("Exception saving config: " + exc.Message);
			}
		}

		private void SaveGroups(System.IO.TextWriter fwriter)
		{
			fwriter.WriteLine("REM group number name nite_global nite_dest nite_dial direct_dial ov_type ov_value ov_dest logout car distribution refresh_msg1 refresh_msg2 header_msg trailer_msg hold_msg nightmode_msg imm_xfer ov_dest_name");
			foreach (AcdGroup grp in this.Groups)
			{
				System.IO.StringWriter writer = new System.IO.StringWriter();
				writer.Write("group ");
				writer.Write(grp.ID);
				writer.Write(" ");
				writer.Write(HttpUtility.UrlEncode(grp.Name));
				writer.Write(" ");
				if (grp.NightGlobalEnabled)
					writer.Write("1 ");
				else
					writer.Write("0 ");
				if (Microsoft.VisualBasic.Strings.Len(grp.NightDestination) == 0)
					writer.Write("<none>");
				else
					writer.Write(grp.NightDestination);
				writer.Write(" ");
				if (grp.NightDialEnabled)
					writer.Write("1 ");
				else
					writer.Write("0 ");
				if (grp.DirectDialEnabled)
					writer.Write("1 ");
				else
					writer.Write("0 ");
				// The overflow type is written only when an overflow destination exists. Otherwise
				// "none" is written, and ParseGroup maps it to OverflowTypes.None.
				if (Microsoft.VisualBasic.Strings.Len(grp.OverflowDest) > 0)
				{
					if (grp.OverflowType == OverflowTypes.Calls)
						writer.Write("calls ");
					else if (grp.OverflowType == OverflowTypes.TimeInQueue)
						writer.Write("seconds ");
					else
						writer.Write("none ");
				}
				else
				{
					writer.Write("none ");
				}
				writer.Write(grp.OverflowValue);
				writer.Write(" ");
				// When OverflowDestID names an existing group, this group's OverflowDest and
				// OverflowDestName are first overwritten with that group's CAR DN and name. The
				// saved line therefore follows the target group's current values, and the change
				// also stays in memory.
				if (Microsoft.VisualBasic.Strings.Len(grp.OverflowDestID) > 0)
				{
					AcdGroup ovDestGroup = this.Groups.Find(grp.OverflowDestID);
					if (ovDestGroup != null)
					{
						grp.OverflowDest = ovDestGroup.CAR.DN;
						grp.OverflowDestName = ovDestGroup.Name;
					}
				}
				if (Microsoft.VisualBasic.Strings.Len(grp.OverflowDest) > 0)
					writer.Write(grp.OverflowDest);
				else
					writer.Write("<none>");

				writer.Write(" ");
				// Written as the enum's integer value; ParseGroup casts the integer back.
				writer.Write((int)grp.NoAnswerAction);
				writer.Write(" ");
				writer.Write(grp.CAR.DN);
				writer.Write(" ");
				if (grp.Distribution == DistributionTypes.Idle)
					writer.Write("idle ");
				else
					writer.Write("preferred ");
				if (grp.RefreshMsg1Enabled)
					writer.Write("1 ");
				else
					writer.Write("0 ");
				if (grp.RefreshMsg2Enabled)
					writer.Write("1 ");
				else
					writer.Write("0 ");
				if (grp.HeaderMsgEnabled)
					writer.Write("1 ");
				else
					writer.Write("0 ");
				if (grp.TrailerMsgEnabled)
					writer.Write("1 ");
				else
					writer.Write("0 ");
				if (grp.HoldMsgEnabled)
					writer.Write("1 ");
				else
					writer.Write("0 ");
				if (grp.NightMsgEnabled)
					writer.Write("1 ");
				else
					writer.Write("0 ");
				// Written inverted: ForceGreeting true gives 0, and ParseGroup sets ForceGreeting
				// when it reads 0.
				if (grp.ForceGreeting)
					writer.Write("0 ");
				else
					writer.Write("1 ");
				// ParseGroup reads this field only when it is numeric. When it is missing, the
				// group is enabled and the next token is taken as the overflow destination name.
				if (grp.Enabled)
					writer.Write("1 ");
				else
					writer.Write("0 ");
				if (Microsoft.VisualBasic.Strings.Len(grp.OverflowDestName) > 0)
					writer.Write(grp.OverflowDestName);
				else
					writer.Write("<none>");

				string str = writer.ToString();
				fwriter.WriteLine(str);
			}
		}

		private void SaveTrunks(System.IO.TextWriter writer)
		{
			writer.WriteLine("REM trunk number route rings_before_answer destination direct_dial");
			try
			{
				foreach (AcdTrunk trunk in Trunks)
				{
					// Trunks routed to the auto attendant are left out, and so are trunks whose
					// route converts to a negative number, such as the -1 LoadConfig gives every
					// trunk before reading. A non-numeric route makes ToInteger throw, and the
					// catch below then ends the trunk lines.
					if (!string.Equals(trunk.TrunkRoute, "AutoAttendant", StringComparison.Ordinal)
						&& Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(trunk.TrunkRoute) >= 0)
					{
						writer.Write("trunk ");
						writer.Write(trunk.TrunkNumber);
						writer.Write(" ");
						// The route is written as its text, so ParseTrunk stores exactly this
						// value again.
						writer.Write(trunk.TrunkRoute); // route is the trunk group number
						writer.Write(" ");
						writer.Write(trunk.AnswerRingCount);
						writer.Write(" ");
						// An empty default destination is written as "." to keep the token count.
						// ParseTrunk stores that "." as the destination.
						if (Microsoft.VisualBasic.Strings.Len(trunk.DefaultDestination) > 0)
							writer.Write(trunk.DefaultDestination);
						else
							writer.Write(".");
						writer.WriteLine();
					}
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("AcdConfig.SaveTrunks Error: {0}", e.Message);
			}
		}

		/// <summary>
		/// Each line holds the login ID, password and agent ID, then ten pairs for group IDs 1 to
		/// 10: "1 level" when the agent has a descriptor with that ID, "0 0" otherwise. The
		/// supervisor flag and the URL-encoded name follow. Example: an agent only in group 2 at
		/// level 3 writes "0 0 1 3 0 0 ..." for the pairs.
		/// </summary>
		private void SaveAgents(System.IO.TextWriter writer)
		{
			writer.WriteLine("REM agent id password number q1 level q2 level q3 level q4 level type name");
			foreach (AcdAgent agent in this.Agents)
			{
				writer.Write("agent ");
				writer.Write(agent.LoginID);
				writer.Write(" ");
				writer.Write(agent.Password);
				writer.Write(" ");
				writer.Write(agent.ID);
				writer.Write(" ");
				for (int i = 1; i <= 10; i++)
				{
					GroupDescriptor gd = agent.GroupDescriptors.Find(i.ToString());
					if (gd == null)
					{
						writer.Write("0 0 ");
					}
					else
					{
						writer.Write("1 ");
						writer.Write(gd.PreferenceLevel);
						writer.Write(" ");
					}
				} // for (int i...)
				if (agent.CanBeSupervisor)
					writer.Write("1 ");
				else
					writer.Write("0 ");

				writer.WriteLine(HttpUtility.UrlEncode(agent.Name));
			} // foreach
		}

		/// <summary>
		/// Example: DN 201 on channel 2, lamp 5 gives "terminal 201 2 5", read back by
		/// ParseTerminal.
		/// </summary>
		private void SaveTerminals(System.IO.TextWriter writer)
		{
			writer.WriteLine("REM terminal dn blf_port blf_number");
			foreach (AcdTerminal term in this.Terminals)
			{
				writer.Write("terminal ");
				writer.Write(term.DN);
				writer.Write(" ");
				writer.Write(term.Channel);
				writer.Write(" ");
				writer.WriteLine(term.OneTouchLamp);
			}
		}

		/// <summary>
		/// Merges the text form into the existing lists. Everything is reset first, and the parse
		/// methods then enable or refill what the file names. Groups and agents the file leaves out
		/// stay in their lists but disabled. Trunks it leaves out keep route -1, so SaveTrunks
		/// writes them no more.
		/// </summary>
		public void LoadConfig(System.IO.TextReader reader)
		{
			int idx;
			AcdAgent agt;
			string s;
			AcdGroup grp, ovDestGroup;
			AcdTerminal term;
			string name;
			int tempVal;
			AcdTrunk trnk;

			try
			{
				// mark goups disabled
				foreach (AcdGroup tempLoopVar_grp in this.Groups)
				{
					grp = tempLoopVar_grp;
					grp.Enabled = false;
				}

				// mark agents disabled
				foreach (AcdAgent tempLoopVar_agt in this.Agents)
				{
					agt = tempLoopVar_agt;
					agt.Enabled = false;
				}

				// set Agents groups AllowMonitor = false
				foreach (AcdAgent tempLoopVar_agt in this.Agents)
				{
					agt = tempLoopVar_agt;
					agt.AllowMonitor = false;
				}
				// clear terminal list
				this.m_phones.Clear();
				// clear trunk list
				for (idx = 0; idx <= this.m_trunks.Count-1; idx++)
				{
					trnk = this.m_trunks[idx];
					// A route of "-1" converts to a negative number, and SaveTrunks skips such
					// trunks. LED channel and line key stay -1 because the text form has no fields
					// for them.
					trnk.TrunkRoute = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(-1);
					trnk.Channel = -1;
					trnk.LineKeyNumber = -1;
				}
				// clear AA
				for (idx = 0; idx <= this.AutoAttendant.Destinations.Length-1; idx++)
				{
					// Every destination is emptied, index 0 included.
					this.AutoAttendant.Destinations[idx] = string.Empty;
					this.AutoAttendant.Trunks.Clear();
				}

				// Lines are tested by prefix in this order, and the first match wins. The space in
				// "agent " keeps agent_wait lines out of ParseAgent, and the case-sensitive "AA"
				// does not catch aa_direct_dial. REM lines and unknown lines match nothing and are
				// skipped.
				for (s = reader.ReadLine(); s != null; s = reader.ReadLine())
				{
					if (s.StartsWith("agent "))
					{
						ParseAgent(s);
					}
					else if (s.StartsWith("group"))
					{
						ParseGroup(s);
					}
					else if (s.StartsWith("trunk"))
					{
						ParseTrunk(ref s);
					}
					else if (s.StartsWith("terminal"))
					{
						ParseTerminal(ref s);
					}
					else if (s.StartsWith("access"))
					{
						// The value starts after the first space. Example: for "access 61", idx
						// becomes 7 and GetToken returns "61".
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						this.SeizureCode = name;
					}
					else if (s.StartsWith("call_pickup"))
					{
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						this.PickupCode = name;
					}
					else if (s.StartsWith("AA"))
					{
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
						name = GetToken(ref s, ref idx);
						// Only selections 1 to 9 are stored; "AA 0 x" and "AA 10 x" are ignored.
						if (tempVal > 0 & tempVal <= 9)
							this.AutoAttendant.Destinations[tempVal] = name;
					}
					else if (s.StartsWith("DN"))
					{
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
						// Digits outside 1 to 9 are ignored. A flag set by an earlier load stays
						// set, because flags are only turned on here.
						if (tempVal > 0 & tempVal <= 9)
							this.ValidDNDigit[tempVal] = true;
					}
					else if (s.StartsWith("plan"))
					{
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
						this.DialPlanLength = tempVal;
					}
					else if (s.StartsWith("operator"))
					{
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						this.OperatorNumber = name;
					}
					else if (s.StartsWith("hold_time"))
					{
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
						this.HoldTime = tempVal;
					}
					else if (s.StartsWith("interdigit"))
					{
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
						this.InterdigitTimeout = tempVal;
					}
					else if (s.StartsWith("agent_wait"))
					{
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
						this.AgentWait = tempVal;
					}
					else if (s.StartsWith("aa_direct_dial"))
					{
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
						// Any value above 0 enables direct dial; 0, a negative number or
						// non-numeric text disables it.
						this.AutoAttendant.DirectDialEnabled = tempVal > 0;
					}
					else if (s.StartsWith("immediate_xfr"))
					{
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
						this.ImmediateTransfer = tempVal > 0;
					}
					else if (s.StartsWith("monitors"))
					{
						// monitor allowed
						idx = s.IndexOf(" ") + 1;
						name = GetToken(ref s, ref idx);
						// The loop ends on the first empty token. After the last ID, GetToken sets
						// idx to 0 when no space follows, which ends the loop through the check
						// below. With SaveConfig's trailing space it returns an empty string
						// instead. IDs of unknown agents are skipped.
						while (Microsoft.VisualBasic.Strings.Len(name) > 0)
						{
							agt = this.Agents.Find(name);
							if (agt != null)
								agt.AllowMonitor = true;
							if (idx > 0)
								name = GetToken(ref s, ref idx);
							else
								name = string.Empty;
						}
					}
				}

				// Overflow targets are relinked by name. A group with both an overflow destination
				// and a destination name gets OverflowDestID set to the ID of the group with that
				// name, which SaveGroups later uses to refresh the destination.
				foreach (AcdGroup tempLoopVar_grp in this.Groups)
				{
					grp = tempLoopVar_grp;
					if ((Microsoft.VisualBasic.Strings.Len(grp.OverflowDest) > 0) && (Microsoft.VisualBasic.Strings.Len(grp.OverflowDestName) > 0))
					{
						ovDestGroup = this.Groups.FindByName(grp.OverflowDestName);
						if (ovDestGroup != null)
							grp.OverflowDestID = ovDestGroup.ID;
					}
				}

				// Create agent and terminal links
				foreach (AcdAgent tempLoopVar_agt in this.Agents)
				{
					agt = tempLoopVar_agt;
					// The terminals were replaced above, so an agent that still holds a terminal
					// is pointed at the new terminal with the same DN, and that terminal gets the
					// agent back. Agents whose DN is no longer listed keep the old object.
					if (agt.CurrentTerminal != null)
					{
						s = agt.CurrentTerminal.DN;
						term = Terminals.Find(s);
						if (term != null)
						{
							agt.CurrentTerminal = term;
							term.CurrentAgent = agt;
						}
					}
				}
			}
			catch(Exception exc)
			{
				System.Console.WriteLine("Exception loading config: " + exc.Message);
			}

			// Sorting runs even after an exception, and it puts new list objects in m_agents and
			// m_groups.
			SortAgents();
			SortGroups();
		}

		public void SortAgents()
		{
			m_agents = SortAgentList(m_agents, false);
		}

		/// <summary>
		/// Sorts groups by lower-cased name, then by ID. Each key has the form name:?:ID; the keys
		/// are sorted and each group is found again by the ID after the separator. Example: "Sales"
		/// with ID 2 and "billing" with ID 7 give "sales:?:2" and "billing:?:7", so billing comes
		/// first. The ID part goes through ToInteger and back to text, so IDs must be numeric, and
		/// "07" is looked up as "7".
		/// </summary>
		public void SortGroups()
		{
			AcdGroup grp;
			string[] sort_grps;
			int ctr, idx;

			sort_grps = new string[m_groups.Count-1+1];
			for (ctr = 0; ctr <= m_groups.Count-1; ctr++)
				sort_grps[ctr] = m_groups[ctr].Name.ToLower() + ":?:" + m_groups[ctr].ID;
			Array.Sort(sort_grps); // alpha sort
			GroupList sortedGrps = new GroupList();
			for (ctr = 0; ctr <= sort_grps.Length-1; ctr++)
			{
				idx = sort_grps[ctr].IndexOf(":?:");
				if (idx >=0)
				{
					int value = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(sort_grps[ctr].Substring(idx+3));
					grp = m_groups.Find(value.ToString());
					if (grp != null)
						sortedGrps.Add(grp);
				}
			}
			m_groups = sortedGrps;
		}

		/// <summary>
		/// Sort Agent List
		/// </summary>
		/// <param name="agList"></param>
		/// <param name="useLogin">Set to TRUE when using AgentLogIn call ID for sort</param>
		private AgentList SortAgentList(AgentList agList, bool useLogin)
		{
			// Uses the same key scheme as SortGroups, but the ID after the separator is used as
			// text. SortAgents passes false, which sorts by lower-cased name; true sorts by login
			// ID as it stands. The input list is only read, and a new list is returned.
			AcdAgent agt;
			string[] sortAgts;
			int j, idx;

			sortAgts = new string[agList.Count-1+1];
			for (j = 0; j <= agList.Count-1; j++)
			{
				if (useLogin)
					sortAgts[j] = agList[j].LoginID + ":?:" + agList[j].ID;
				else
					sortAgts[j] = agList[j].Name.ToLower() + ":?:" + agList[j].ID;
			}
			Array.Sort(sortAgts);
			AgentList sortedAgents = new AgentList();
			for (j = 0; j <= sortAgts.Length-1; j++)
			{
				idx = sortAgts[j].IndexOf(":?:");
				if (idx >= 0)
				{
					agt = agList.Find(sortAgts[j].Substring(idx+3));
					if (agt != null)
						sortedAgents.Add(agt);
				}
			}
			return sortedAgents;
		}

		/// <summary>
		/// A missing or empty file leaves the configuration as it is, so the resets at the start of
		/// LoadConfig happen only when there is content to read.
		/// </summary>
		public void LoadACDPlusConfig(string fileName)
		{
			if (File.Exists(fileName))
			{
				System.IO.FileInfo inf = new System.IO.FileInfo(fileName);
				if (inf.Length == 0)
					return;
				try
				{
					System.IO.StreamReader textRdr = new System.IO.StreamReader(fileName);
					LoadConfig(textRdr);
					textRdr.Close();
				}
				catch(Exception exc)
				{
					System.Console.WriteLine("Exception loading config: " + exc.Message);
				}
			}
		}

		/// <summary>
		/// Get Token
		/// </summary>
		/// <param name="buf">The parsed string</param>
		/// <param name="idx">Current offset into the parsed string</param>
		/// <returns></returns>
		private string GetToken(ref string buf, ref int idx)
		{
			// Returns the text from idx up to the next space and moves idx just past that space.
			// Example: for "trunk 3 1 4 200" with idx 6, it returns "3" and sets idx to 8. With no
			// space left, it returns the rest of the line and sets idx to 0. Two adjacent spaces
			// give an empty token. Once idx reaches the line's length, it returns an empty string.
			// After idx has been reset to 0, another call starts again at the beginning of the
			// line.
			int i;
			string s = string.Empty;

			if (idx < buf.Length)
			{
				i = buf.IndexOf(" ", idx);
				if (i > idx)
					s = buf.Substring(idx, i - idx);
				else if (i < idx)
					s = buf.Substring(idx);
				idx = i + 1;
			}
			return s;
		}

		private void ParseGroup(string buf)
		{
			int tempIdx, tempVal;
			AcdGroup grp;
			string name;

			// Tokens start after the keyword. The group is found or created by ID and then enabled
			// before its fields are read in SaveGroups' order.
			tempIdx = buf.IndexOf(" ");
			tempIdx++;
			name = GetToken(ref buf, ref tempIdx);
			grp = this.Groups.Find(name);
			if (grp == null)
			{
				grp = this.Factory.CreateGroup();
				grp.ID = name;
				this.Groups.Add(grp);
			}
			grp.Enabled = true;
			name = GetToken(ref buf, ref tempIdx);
			grp.Name = HttpUtility.UrlDecode(name);

			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.NightGlobalEnabled = tempVal > 0;
			name = GetToken(ref buf, ref tempIdx);
			if (name.ToLower().Equals("<none>"))
				grp.NightDestination = string.Empty;
			else
				grp.NightDestination = name;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.NightDialEnabled = tempVal > 0;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.DirectDialEnabled = tempVal > 0;

			name = GetToken(ref buf, ref tempIdx);
			name = name.ToLower();
			// Matched by prefix after lower-casing, so "calls" and "seconds" as SaveGroups writes
			// them, as well as "call" or "sec", are recognised.
			if (name.StartsWith("call"))
				grp.OverflowType = OverflowTypes.Calls;
			else if (name.StartsWith("sec"))
				grp.OverflowType = OverflowTypes.TimeInQueue;
			else
				grp.OverflowType = OverflowTypes.None;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.OverflowValue = tempVal;
			name = GetToken(ref buf, ref tempIdx);
			if (name.Equals("<none>"))
				grp.OverflowDest = string.Empty;
			else
				grp.OverflowDest = name;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.NoAnswerAction = (NoAnswerActions)tempVal;
			name = GetToken(ref buf, ref tempIdx);
			// The CAR is created on first use and always gets the DN token, even an empty one.
			if (grp.CAR == null)
				grp.CAR = this.Factory.CreateCAR();
			grp.CAR.DN = name;
			name = GetToken(ref buf, ref tempIdx);
			name = name.ToLower();
			if (name.Equals("idle"))
				grp.Distribution = DistributionTypes.Idle;
			else
				grp.Distribution = DistributionTypes.Preferred;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.RefreshMsg1Enabled = tempVal > 0;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.RefreshMsg2Enabled = tempVal > 0;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.HeaderMsgEnabled = tempVal > 0;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.TrailerMsgEnabled = tempVal > 0;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.HoldMsgEnabled = tempVal > 0;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			grp.NightMsgEnabled = tempVal > 0;
			name = GetToken(ref buf, ref tempIdx);
			// ForceGreeting changes only when the token is numeric: 0 sets it, any other number
			// clears it.
			if (Microsoft.VisualBasic.Information.IsNumeric(name))
			{
				tempVal = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(name);
				grp.ForceGreeting = tempVal == 0;
			}
			name = GetToken(ref buf, ref tempIdx);
			// Example: a line ending "0 1 Support" sets ForceGreeting, keeps the group enabled and
			// reads "Support" as the overflow name. A line ending "0 Support" finds "Support" not
			// numeric, enables the group and takes "Support" as the name without reading another
			// token.
			if (Microsoft.VisualBasic.Information.IsNumeric(name))
			{
				tempVal = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(name);
				if (tempVal == 0)
					grp.Enabled = false;
				else
					grp.Enabled = true;
				name = GetToken(ref buf, ref tempIdx);
			}
			else
			{
				grp.Enabled = true; // turned on if imm xfer is missing
			}

			if (name.Equals("<none>"))
				grp.OverflowDestName = string.Empty;
			else
				grp.OverflowDestName = name;
		}

		/// <summary>
		/// Parse Agent
		/// This method may also create and add a "Group" to the AcdConfig.Groups
		/// </summary>
		/// <param name="buf"></param>
		private void ParseAgent(string buf)
		{
			int tempIdx;
			AcdAgent agt;
			string strLogin;
			GroupDescriptor gd;
			AcdGroup grp;
			string name;
			int tempVal;
			string tempPassword;
			string tempLoginID;
			int maxGroupCount;
			int i;

			// The order is login ID, password, then agent ID, as SaveAgents writes them.
			tempIdx = buf.IndexOf(" ");
			tempIdx++;

			// login ID first
			tempLoginID = GetToken(ref buf, ref tempIdx);
			// then password
			tempPassword = GetToken(ref buf, ref tempIdx);
			// then agent ID
			strLogin = GetToken(ref buf, ref tempIdx);
			// A line without an agent ID is ignored and changes no agent.
			if (Microsoft.VisualBasic.Strings.Len(strLogin) == 0)
				return;
			// read/create agent
			agt = this.Agents.Find(strLogin);
			if (agt == null)
			{
				agt = this.Factory.CreateAgent();
				agt.ID = strLogin;
				this.Agents.Add(agt);
			}
			agt.Password = tempPassword;
			agt.LoginID = tempLoginID;

			// Ten enabled/level pairs follow, one for each group ID 1 to 10, matching SaveAgents.
			maxGroupCount = 10;
			// read group descriptor answers
			for (i = 1; i <= maxGroupCount; i++)
			{
				// Skill Group Enabled
				name = GetToken(ref buf, ref tempIdx);
				tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
				// For an enabled pair, the descriptor with ID i is created or reused and gets the
				// level. If group i exists, the agent joins its members once and the descriptor
				// copies the group's name and key. For that link the group line must come before
				// the agent line, as in the order SaveConfig writes.
				if (tempVal > 0)
				{
					gd = agt.GroupDescriptors.Find(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(i));
					if (gd == null)
					{
						gd = this.Factory.CreateGroupDescriptor();
						gd.ID = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(i);
						agt.GroupDescriptors.Add(gd);
					}

					// Skill Group Level
					name = GetToken(ref buf, ref tempIdx);
					tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
					gd.PreferenceLevel = tempVal;

					grp = this.Groups.Find(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(i));
					if (grp != null)
					{
						if (grp.Members.Find(agt.ID) == null)
							grp.Members.Add(agt);
						gd.Name = grp.Name;
						gd.Key = grp.Key;
					}
				} // Skill Group Enabled
				else
				{
					// Remove Skill Group Definition from Agent record
					gd = agt.GroupDescriptors.Find(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(i));
					// A disabled pair removes descriptor i and the agent's membership in group i.
					// The level token is still read below, so the following pairs stay aligned.
					if (gd != null)
					{
						agt.GroupDescriptors.Remove(gd);
						// Remove Agent from Skill Group Membership
						grp = this.Groups.Find(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(i));
						if (grp != null)
							grp.Members.Remove(agt);
					}

					name = GetToken(ref buf, ref tempIdx);
				}
			} // for (int i..

			// supervisor enabled?
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			// The agent's supervisor flag is copied to every descriptor it still has.
			agt.CanBeSupervisor = tempVal > 0;
			foreach (GroupDescriptor tempLoopVar_gd in agt.GroupDescriptors)
			{
				gd = tempLoopVar_gd;
				gd.CanBeSupervisor = agt.CanBeSupervisor;
			}

			// Read name
			name = GetToken(ref buf, ref tempIdx);
			// An empty name token falls back to the login ID.
			if (Microsoft.VisualBasic.Strings.Len(name) > 0)
				agt.Name = HttpUtility.UrlDecode(name);
			else
				agt.Name = agt.LoginID;
			agt.Enabled = true; // turned on if it exists in config
		}

		/// <summary>
		/// Finds or creates the trunk by number, then sets route, ring count and default
		/// destination in the order SaveTrunks writes them. The route is kept as text, so a later
		/// numeric route replaces the -1 that LoadConfig assigned.
		/// </summary>
		private void ParseTrunk(ref string buf)
		{
			int tempIdx;
			AcdTrunk trk;
			string name;
			int tempVal, trnk;

			tempIdx = buf.IndexOf(" ");
			tempIdx++;
			name = GetToken(ref buf, ref tempIdx);
			trnk = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			trk = this.Trunks.Find(trnk);
			if (trk == null)
			{
				trk = this.Factory.CreateTrunk();
				trk.TrunkNumber = trnk;
				this.Trunks.Add(trk);
			}
			name = GetToken(ref buf, ref tempIdx);
			trk.TrunkRoute = name;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			trk.AnswerRingCount = tempVal;
			name = GetToken(ref buf, ref tempIdx);
			trk.DefaultDestination = name;
		}

		/// <summary>
		/// LoadConfig clears the terminal list first, so each DN normally creates a new terminal,
		/// and a repeated DN updates the terminal made earlier for it. The BLF port and number
		/// tokens go to Channel and OneTouchLamp, with 0 for non-numeric text.
		/// </summary>
		private void ParseTerminal(ref string buf)
		{
			int tempIdx;
			AcdTerminal term;
			string name;
			int tempVal;

			tempIdx = buf.IndexOf(" ");
			tempIdx++;
			name = GetToken(ref buf, ref tempIdx);
			term = this.Terminals.Find(name);
			if (term == null)
			{
				term = this.Factory.CreateTerminal();
				term.DN = name;
				this.Terminals.Add(term);
			}
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			term.Channel = tempVal;
			name = GetToken(ref buf, ref tempIdx);
			tempVal = (int)System.Math.Round(Microsoft.VisualBasic.Conversion.Val(name));
			term.OneTouchLamp = tempVal;
		}
	} // AcdConfig
}
