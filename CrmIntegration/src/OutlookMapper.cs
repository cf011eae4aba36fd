/*
 * Looks up callers among Outlook contacts by phone number and can open the matching contact, as
 * one contact provider. The constructor starts Outlook through COM via Connect. Initialize must
 * then log on to the MAPI namespace and choose the default contacts folder, or the one named by
 * ContactFolder, leaving oItems as the collection that searches run against. ShowContact and
 * FindContact queue PerformLookup on the thread pool; it runs FindByPhone and writes the result
 * into the call entry. When the watched Outlook process exits, CheckRestart asks the user about a
 * restart and repeats Connect and Initialize.
 */
using System;
using System.Diagnostics;
using System.Threading;

using Microsoft.Office.Interop.Outlook;

using TorvoTix.UdpEvent;
using ElriNia;

using CtiClientCommon;
using Constants;

namespace CrmIntegration
{
	public class OutlookMapper : ContactMapper
	{
		/// <summary>
		/// Each prefix opens an Items.Find restriction on one phone field; FindByPhone appends a
		/// number and END_FILTER to close the quoted value, giving for example
		/// [MobileTelephoneNumber] = "555 1234".
		/// </summary>
		private const string BUS_PHONE = "[BusinessTelephoneNumber] = \"";
		private const string PRIMARY_PHONE = "[PrimaryTelephoneNumber] = \"";
		private const string MOBILE_PHONE = "[MobileTelephoneNumber] = \"";
		private const string HOME_PHONE = "[HomeTelephoneNumber] = \"";
		private const string BUS2_PHONE = "[Business2TelephoneNumber] = \"";
		private const string HOME2_PHONE = "[Home2TelephoneNumber] = \"";
		private const string CAR_PHONE = "[CarTelephoneNumber] = \"";
		private const string OTHER_PHONE = "[OtherTelephoneNumber] = \"";
		private const string END_FILTER = "\"";

		/// <summary>
		/// COM chain built in order: application, MAPI namespace, contacts folder, then its items;
		/// Shutdown clears them in reverse.
		/// </summary>
		ApplicationClass oApp;
		NameSpace oNS;
		MAPIFolder oContacts;
		Items oItems;

		string m_contactPath;

		internal static int DefaultIndex = 1;
		private int m_num = OutlookMapper.DefaultIndex;
		/// <summary>
		/// Local calling country code; FindByPhone uses it as the default code and to choose a
		/// reformatting rule, and 1 turns reformatting off.
		/// </summary>
		private int m_country = 1;

		CallEntryList m_entryList;

		/// <summary>
		/// Set by Initialize to the first running OUTLOOK process; its exit starts the restart
		/// prompt.
		/// </summary>
		internal System.Diagnostics.Process ProcOutlook;

		/// <summary>
		/// FindByPhone tries the phone fields in this array order and stops at the first field with
		/// a hit.
		/// </summary>
		private string[] filters;

		internal OutlookMapper() : this(DefaultIndex)
		{
		}
		public OutlookMapper(int idx)
		{
			m_num = idx;
			filters = new string[8];
			filters[0] = BUS_PHONE;
			filters[1] = PRIMARY_PHONE;
			filters[2] = MOBILE_PHONE;
			filters[3] = HOME_PHONE;
			filters[4] = BUS2_PHONE;
			filters[5] = HOME2_PHONE;
			filters[6] = CAR_PHONE;
			filters[7] = OTHER_PHONE;

			// Connecting here makes Available meaningful right after construction, but Initialize
			// is still needed before searching.
			Connect();
		}
		#region ContactMapper Members

		public string Name
		{
			get
			{
				return "Outlook";
			}
		}

		internal void Connect()
		{
			try
			{
				oApp = new ApplicationClass();	// Launches Outlook process
			}
			catch(System.Exception ex)
			{
				oApp = null;
				LogUtil.Log("Outlook Unavailable " + ex.Message);
			}
		}
		public bool Available
		{
			get
			{
				return (oApp != null);
			}
		}

		public int ProviderNumber
		{
			get
			{
				return m_num;
			}
		}
		public bool CanUserPop
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Returns true only when a searchable item collection was obtained; every exception is
		/// logged rather than thrown.
		/// </summary>
		public bool Initialize()
		{
			try
			{
				if(oApp != null)
				{
					LogUtil.Log("Get Outlook Namespace");
					oNS = oApp.GetNamespace("mapi");
					LogUtil.Log("Outlook Logon Start");
					// Logs on with the empty profile name, no logon dialog and a new session.
					oNS.Logon("", null, false, true);
					LogUtil.Log("Outlook Logon Complete");

					oContacts = oNS.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
					LogUtil.Log("Outlook Default Contacts Retrieved");

					// Runs after the default folder is set, so a configured path that cannot be
					// found leaves the default contacts folder active.
					if(m_contactPath != null)
					{
						SetFolder(m_contactPath);
					}

					if(oContacts != null)
					{
						oItems = oContacts.Items;
					}
					else
					{
						LogUtil.Log("No Contacts Folder Available");
					}

					// Only the first OUTLOOK process found is watched.
					Process[] processes = Process.GetProcessesByName("OUTLOOK");
					if(processes != null && processes.Length > 0)
					{
						ProcOutlook = processes[0];
						ProcOutlook.Exited += new EventHandler(ProcOutlook_Exited);
					}
				}
			}
			catch(System.Exception ex)
			{
				LogUtil.Log("Error Connecting to Outlook " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}

			if(oItems == null)
			{
				LogUtil.Log("Outlook Initialize Failed");
			}
			return (oItems != null);
		}
		public void Shutdown()
		{
			try
			{
				oItems = null;
				oContacts = null;
				if(oNS != null)
				{
					oNS.Logoff();
				}
				oNS = null;
				oApp = null;
			}
			catch(System.Exception ex)
			{
				LogUtil.Log("Outlook Shutdown Error: " + ex.Message);
			}
		}
		#endregion

		public Items Contacts
		{
			get
			{
				return oItems;
			}
		}
		public int CountryCode
		{
			get
			{
				return m_country;
			}
			set
			{
				m_country = value;
			}
		}

		public string ContactFolder
		{
			get
			{
				return m_contactPath;
			}
			set
			{
				m_contactPath = value;
			}
		}

		/// <summary>
		/// Returns a path in the BuildFolderPath form only when the user picks a folder that holds
		/// contacts; cancel, a wrong folder type, a missing namespace or an error all return null.
		/// It initializes first if Outlook runs but no logon happened yet, and it does not change
		/// the active folder itself.
		/// </summary>
		public string PickFolder()
		{
			string folderPath = null;
			try
			{
				if(oApp != null && oNS == null)
				{
					LogUtil.Log("OutlookMapper.PickFolder Attempting Initialize");
					this.Initialize();
				}

				if(oNS == null)
				{
					System.Windows.Forms.MessageBox.Show(
						null,
						Strings.GetString("OutlookUnavailable"), 
						Strings.GetString("OutlookConnectFailed"), 
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Exclamation
						);
					return folderPath;
				}

				MAPIFolder f = oNS.PickFolder();
				if(f != null)
				{
					if(f.DefaultItemType == OlItemType.olContactItem)
					{
						folderPath = BuildFolderPath(f);
						LogUtil.Log("OutlookMapper.PickFolder returned " + folderPath);
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(
							null, 
							Strings.GetString("OutlookWrongType"),
							Strings.GetString("OutlookInvalidFolder"),
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Exclamation
							);
					}
				}
			}
			catch(System.Exception ex)
			{
				LogUtil.Log("OutlookMapper.PickFolder error: " + ex.Message);
			}
			return folderPath;
		}

		/// <summary>
		/// Walks the path one level at a time from the stores down, matching each level by
		/// case-insensitive name. For the path \\Mailbox\Contacts\Sales it finds Mailbox under the
		/// stores, then Contacts, then Sales, whose full path matches and which holds contacts, so
		/// it becomes the search folder. The walk stops when a level has no matching child or the
		/// parts run out, leaving the previous folder in place.
		/// </summary>
		public void SetFolder(string fullPath)
		{
			if(fullPath != null && fullPath.Length > 0)
			{
				try
				{
					LogUtil.Log("Searching for Folder " + fullPath);

					// First two chars are slashes (\\)
					string folderPath = fullPath.Substring(2);
					string[] folderParts = folderPath.Split('\\');

					bool done = false;
					int idx = 0;
					Folders rootFolder = oNS.Folders;
					while(!done)
					{	
						MAPIFolder m = null;
						foreach(MAPIFolder mf in rootFolder)
						{
							string name = mf.Name;
							if(name != null && string.Compare(name, folderParts[idx], true) == 0)
							{
								m = mf;
								break;
							}
						}
						if(m == null)
						{
							break;
						}
						LogUtil.Log("Checking Folder Match for " + BuildFolderPath(m));
						if(PathMatch(m, fullPath))
						{
							if(m.DefaultItemType == OlItemType.olContactItem)
							{
								oContacts = m;
								m_contactPath = fullPath;
								LogUtil.Log("Outlook Search Folder = " + fullPath);
								oItems = oContacts.Items;
								done = true;
								break;
							}
						}

						rootFolder = m.Folders;

						idx++;
						if(idx >= folderParts.Length)
						{
							break;
						}
						LogUtil.Log("Checking Child Folders...");
					} 
					if(!done)
					{
						LogUtil.Log("Unable to set contact folder");
					}
				}
				catch(System.Exception ex)
				{
					LogUtil.Log("Outlook SetFolder Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Depth-first search of the whole tree below root, with the same side effects as SetFolder
		/// on a hit. Exceptions end the search silently and return whatever match holds.
		/// </summary>
		internal MAPIFolder MatchFolder(Folders root, string fullPath)
		{
			MAPIFolder match = null;
			try
			{
				foreach(MAPIFolder m in root)
				{
					if(this.PathMatch(m, fullPath))
					{
						if(m.DefaultItemType == OlItemType.olContactItem)
						{
							oContacts = m;
							match = m;
							m_contactPath = fullPath;
							LogUtil.Log("Outlook Search Folder = " + fullPath);
							oItems = oContacts.Items;
							break;
						}
					}
					Folders mchild = m.Folders;
					if(mchild != null && mchild.Count > 0)
					{
						match = MatchFolder(mchild, fullPath);
					}
				}
			}
			catch
			{
			}
			return match;
		}
		internal bool PathMatch(MAPIFolder folder, string fullPath)
		{
			bool match = false;
			// Cheap case-sensitive name test first; building the full path walks every parent, and
			// the final comparison ignores case.
			if(fullPath.EndsWith(folder.Name))
			{
				// The path matches to this point.
				string folderPath = BuildFolderPath(folder);
				match = string.Compare(folderPath, fullPath, true) == 0;
			}
			return match;
		}
		/// <summary>
		/// Prepends parent names while the parent is still a folder; a store's parent is not, so
		/// the walk ends at the store. For example, Sales under Contacts under Mailbox yields
		/// \\Mailbox\Contacts\Sales.
		/// </summary>
		internal string BuildFolderPath(MAPIFolder folder)
		{
			string fPath = folder.Name;
			fPath = folder.Name;
			MAPIFolder p = folder;
			while(p.Parent is MAPIFolder)
			{
				p = p.Parent as MAPIFolder;
				fPath = p.Name + @"\" + fPath;
			}
			fPath = @"\\" + fPath;
			return fPath;
		}
		/// <summary>
		/// Strips every non-digit from each of the eight phone fields and compares the result with
		/// digits alone or with cc plus digits. A field holding +1 (555) 123-4567 becomes
		/// 15551234567, which matches cc 1 with digits 5551234567.
		/// </summary>
		internal bool IsMatch(ContactItem contact, string cc, string digits)
		{
			bool match = false;
			string match2;
			string dg = cc + digits;

			string contactNumber = string.Empty;

			for(int i=0; i<8; i++)
			{
				switch(i)
				{
					case 0:
						contactNumber = contact.BusinessTelephoneNumber;
						break;
					case 1:
						contactNumber = contact.PrimaryTelephoneNumber;
						break;
					case 2:
						contactNumber = contact.HomeTelephoneNumber;
						break;
					case 3:
						contactNumber = contact.MobileTelephoneNumber;
						break;
					case 4:
						contactNumber = contact.Business2TelephoneNumber;
						break;
					case 5:
						contactNumber = contact.Home2TelephoneNumber;
						break;
					case 6:
						contactNumber = contact.CarTelephoneNumber;
						break;
					case 7:
						contactNumber = contact.OtherTelephoneNumber;
						break;
				}
			
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				if(contactNumber != null && contactNumber.Length > 0)
				{
					for(int j=0; j<contactNumber.Length; j++)
					{
						if(Char.IsDigit(contactNumber[j]))
						{
							sb.Append(contactNumber[j]);
						}
					}
				}
				match2 = sb.ToString();

				if(match2.Equals(digits))
				{
					match = true;
					break;
				}
				else if(match2.Equals(dg))
				{
					match = true;
					break;
				}
			}
			return match;
		}
		/// <summary>
		/// Items.Find compares field text exactly, so several spellings of the number are built and
		/// each is tried against each phone field. Returns the first contact found, or null when
		/// Outlook is unavailable, nothing matches, or an error occurs.
		/// </summary>
		public ContactItem FindByPhone(string number)
		{
			ContactItem ret = null;

			string filter;

			string checkNumber = string.Empty;
			string changedNumber = null;

			string cntryCode = m_country.ToString();

			string updNumber = string.Empty;

			try
			{
				if(!this.Available)
				{
					return ret;
				}
				// Drops the dead COM application and queues the restart prompt; since Available is
				// now false, this call returns null.
				if(ProcOutlook != null && ProcOutlook.HasExited)
				{
					// Outlook closed, dump connection
					oApp = null;
					ThreadPool.QueueUserWorkItem(new WaitCallback(CheckRestart));
					if(!this.Available)
					{
						return ret;
					}
				}

				if(oItems != null)
				{
					LogUtil.Log("Searching " + oContacts.Name + " for " + number);
					checkNumber = number;
					// For +61 (2) 9876 5432 the plus is at 0 and the parenthesis at 4, so
					// checkNumber becomes (2) 9876 5432 and cntryCode becomes 61. Without a
					// parenthesis, +44 20 7946 0000 splits after the first space into 44 and 20
					// 7946 0000. With neither, pos becomes 0, the whole number is kept and the
					// local code stays.
					if(number.IndexOf("+") > -1)
					{
						// Determine country code
						int pos1 = number.IndexOf("+");
						int pos = number.IndexOf("(", 0);		// Format (xy) (z-z-z) (xxxx)
						pos1++;
						if(pos < 0)
						{
							pos = number.IndexOf(' ', pos1);		// Format xy (x-x) (x-x) (x-x-x)
							pos++;
						}
						checkNumber = number.Substring(pos);

						if(pos > 0 && pos > pos1)
						{
							cntryCode = number.Substring(pos1, pos-pos1).Trim();
						}
					}

					for(int i=0; i<checkNumber.Length; i++)
					{
						if(Char.IsDigit(checkNumber[i]))
						{
							updNumber += checkNumber.Substring(i, 1);
						}
					}
					// Reformats only numbers of more than eight digits when the local country is
					// not 1. With local country 44, the digits 2079460000 take the last branch and
					// become (20) 79460000.
					if(updNumber.Length > 8)
					{
						if(m_country != 1)
						{
							// A 10-digit country-1 number such as 5551234567 becomes (555)
							// 1234567.
							if(cntryCode.Equals("1") && updNumber.Length == 10)
							{
								checkNumber = "(" + updNumber.Substring(0,3) + ") " + updNumber.Substring(3);
							}
							else if(m_country == 61 && cntryCode.Equals("61"))
							{
								checkNumber = "(" + updNumber.Substring(0,2) + ") " + updNumber.Substring(2,4) + "-" + updNumber.Substring(6);
							}
							else if(m_country == 81)
							{
								if(updNumber.Length > 10)
								{
									checkNumber = "(" + updNumber.Substring(0,3) + ")" + updNumber.Substring(3);
								}
								else
								{
									checkNumber = "(" + updNumber.Substring(0,2) + ")" + updNumber.Substring(2);
								}
							}
							else
							{
								checkNumber = "(" + updNumber.Substring(0,2) + ") " + updNumber.Substring(2);
							}
						}
					}
					// Continuing the example above this gives +44 (20) 79460000.
					changedNumber = "+" + cntryCode + " " + checkNumber;

					// The loop runs iterant+1 times, so cases 0 to 4 are always tried and case 5
					// only when checkNumber has a space but no parenthesis, turning 20 7946 0000
					// into (20) 7946 0000.
					int iterant = 4;	// 4 base search types plus, + changedNumber, + changedNumber w/o field characters
					string checkNumberWithParen = null;
					if(checkNumber.IndexOf('(') < 0 && checkNumber.IndexOf(' ') > 0)
					{
						iterant = 5;
						int idx = checkNumber.IndexOf(' ');
						checkNumberWithParen = "(" + checkNumber.Substring(0, idx) + ")" + checkNumber.Substring(idx);
					}

					LogUtil.Log("Search Numbe Formats {0}; {1}; {2}; {3}", number, checkNumber, changedNumber, updNumber);

					for(int j=0; j<filters.Length; j++)
					{
						filter = String.Empty;
						for(int i=0; i<iterant+1; i++)
						{
							switch(i)
							{
								case 0:
									filter = filters[j] + number + END_FILTER;
									break;
								case 1:
									filter = filters[j] + checkNumber + END_FILTER;
									break;
								case 2:
									filter = filters[j] + changedNumber + END_FILTER;
									break;
								case 3:		// No special formatting chars
									filter = filters[j] + updNumber + END_FILTER;
									break;
								case 4:
									filter = filters[j] + "+" + cntryCode + " " + updNumber + END_FILTER;
									break;
								case 5:
									if(checkNumberWithParen != null)
									{
										filter = filters[j] + checkNumberWithParen + END_FILTER;
									}
									break;
							}
							ret = (ContactItem)oItems.Find(filter);
							if(ret != null)
							{
								LogUtil.Log("Found Contact for {0}", filter);
								break;
							}
						}
						if(ret != null)
						{
							break;
						}
					}
				}
			}
			catch(System.Exception ex)
			{
				LogUtil.Log("OutlookMapper.FindByPhone Error for " + number + " : " + ex.Message);
			}
			return ret;
		}

		/// <summary>
		/// Returns true at once; the outcome reaches the caller only through the fields that
		/// PerformLookup sets on the entry.
		/// </summary>
		public bool ShowContact(string number, CallTableEntry entry)
		{
			LookupArgs args = new LookupArgs(entry, number, true);
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.PerformLookup), args);
			return true;
		}

		public bool FindContact(string number, CallTableEntry entry)
		{
			LookupArgs args = new LookupArgs(entry, number, false);
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.PerformLookup), args);
			return true;
		}

		public void CallStateChanged(CallDescriptor call)
		{
			// nothing to do
		}

		public CallEntryList CallEntries
		{
			get
			{
				return m_entryList;
			}
			set
			{
				m_entryList = value;
			}
		}
		/// <summary>
		/// Runs on a pool thread. LookupComplete is set even when no contact is found; for a popup,
		/// entryDisplayed is set before Display(false) opens the contact without blocking.
		/// </summary>
		private void PerformLookup(object state)
		{
			LookupArgs args = (LookupArgs)state;
			try
			{
				ContactItem contact = this.FindByPhone(args.CallerID);
				args.Entry.LookupComplete = true;
				if(contact != null)
				{
					args.Entry.ContactName = contact.FullName;
					if(args.Popup)
					{
						args.Entry.entryDisplayed = true;
						contact.Display(false);
					}
				}
			}
			catch(System.Exception ex)
			{
				LogUtil.Log("Outlook Lookup Error: " + ex.Message);
			}
		}

		private void ProcOutlook_Exited(object sender, EventArgs e)
		{
			CheckRestart(null);
		}
		/// <summary>
		/// Clearing ProcOutlook keeps FindByPhone from queuing more prompts. If it is already null,
		/// the unsubscribe line throws into the empty catch, so a second caller does nothing.
		/// </summary>
		private void CheckRestart(object state)
		{
			try
			{
				ProcOutlook.Exited -= new EventHandler(ProcOutlook_Exited);
				ProcOutlook = null;
				System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(
					null,
					"Outlook has been shutdown.  Would you like to restart?",
					"PC Assistant",
					System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Exclamation
					);
				if(result == System.Windows.Forms.DialogResult.Yes)
				{
					oApp = null;
					this.Connect();
					if(oApp != null)
					{
						// A failed Initialize clears oApp again so Available reports false.
						if(!this.Initialize())
						{
							oApp = null;
						}
					}
				}
			}
			catch
			{
			}
		}
	}
}
