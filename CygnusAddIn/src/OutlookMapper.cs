/*
 * Resolves caller phone numbers to Outlook contact items and can open the matching contact.
 * Initialize must run first: it obtains the MAPI namespace and the default contacts folder, and if
 * ContactFolder holds a path it hands that path to SetFolder, which walks the folder tree by name.
 * The chosen folder, its Items collection and its path are shared state that Initialize, SetFolder
 * and MatchFolder overwrite and Shutdown releases. ShowContact and FindContact only pass a
 * LookupArgs to the owner module. PerformLookup runs FindByPhone, which tries several spellings of
 * the number against eight phone fields, and records the result on the call entry.
 */
using System;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using TorvoTix.UdpEvent;
using Constants;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Interop.Outlook;
namespace CygnusAddIn
{
	/// <summary>
	/// OutlookMapper handles mapping telephone number to outlook contact.  By default it
	/// will search the default Contacts folder for a contact, however the default can
	/// be overridden through the Options dialog.
	/// </summary>
	internal class OutlookMapper:ContactMapper
	{
		#region private consts
		/// <summary>
		/// Each prefix opens an Items.Find restriction on one contact phone field; FindByPhone
		/// appends the number text and END_FILTER, giving e.g. [MobileTelephoneNumber] = "(555)
		/// 1234567". The equality compares whole strings, so the text must match the stored
		/// formatting, which is why several spellings are tried.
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
		#endregion
		private AddinModule m_owner = null;
		private Outlook._Application oApp = null;
		private Outlook.NameSpace oNS = null;
		/// <summary>
		/// Starts as the store's default contacts folder; SetFolder and MatchFolder replace it when
		/// they find the configured folder.
		/// </summary>
		private Outlook.MAPIFolder oContacts = null;
		/// <summary>
		/// Items of oContacts; FindByPhone re-reads it from oContacts on every call before
		/// searching.
		/// </summary>
		private Outlook.Items oItems = null;
		/// <summary>
		/// Path in BuildFolderPath form; the setter only stores it, and it takes effect at the next
		/// Initialize, which passes it to SetFolder.
		/// </summary>
		private string m_contactPath = null;
		private CallEntryList m_entryList;
		internal System.Diagnostics.Process ProcOutlook;
		/// <summary>
		/// Field prefixes in search priority: FindByPhone tries every spelling of the number
		/// against one field before moving to the next, so a match in an earlier field wins.
		/// </summary>
		private string[] filters;
		/// <summary>
		/// Country code used when the number has no leading +; FindByPhone reformats long numbers
		/// only when this is not 1, and uses a (DD) DDDD-DDDD layout when it is 61.
		/// </summary>
		private int m_country = 1; 

		internal OutlookMapper( Outlook._Application app, AddinModule owner)
		{
            m_owner = owner;

			oApp = app;
            // array of possible filter formats for phone numbers in contacts
			filters = new string[8];
            filters[0] = BUS_PHONE;
            filters[1] = PRIMARY_PHONE;
            filters[2] = MOBILE_PHONE;
            filters[3] = HOME_PHONE;
            filters[4] = BUS2_PHONE;
            filters[5] = HOME2_PHONE;
            filters[6] = CAR_PHONE;
            filters[7] = OTHER_PHONE;
		}
		#region ContactCoreMapper.ContactMapper members
		public string Name
		{
			get
			{
				return "Outlook";
			}
		}

		public bool Available
		{
			get
			{
				// True as soon as an application object was supplied, even if Initialize has not
				// run or has failed; FindByPhone then falls into its catch when oContacts is null.
				return ( oApp != null);
			}
		}

		public bool Initialize()
		{
			try
			{
				if ( oApp != null)
				{
					LogUtil.Log("Screen Pop Initialize Version " + Application.ProductVersion);
					LogUtil.Log("Get MAPI Namespace");
					oNS = oApp.GetNamespace("mapi");
					LogUtil.Log("Get Default Contacts Folder");
					oContacts = 
						oNS.GetDefaultFolder( Outlook.OlDefaultFolders.olFolderContacts);
					// SetFolder replaces oContacts only when it finds a contact folder at that
					// path, so a missing or wrong folder leaves the default folder in use.
					if ( m_contactPath != null)
					{
						LogUtil.Log("Searching for Folder " + m_contactPath);
						SetFolder(m_contactPath);
					}
					if ( oContacts != null)
					{
						oItems = oContacts.Items;
					}
					else
					{
						LogUtil.Log("Unable to get contacts folder");
					}
				}
			}
			catch ( Exception ex )
			{
				// Errors here go to the console rather than the log; the method then reports
				// success only if oItems is set, which includes items kept from an earlier
				// successful call.
				Console.WriteLine( "Error Connecting to Outlook " + ex.Message);
			}
			return ((oItems != null) ? true : false);
		} // initialize

		public void Shutdown()
		{
			try
			{
				// Releases in reverse order of acquisition (items, folder, namespace) and nulls
				// each field so a repeated Shutdown skips it; oApp is not released, as it was
				// supplied by the caller.
				if ( oItems != null)
				{
					LogUtil.Log("OutlookMapper.Shutdown Release item list");
					ReleaseObject( oItems);
					oItems = null;
				}
				if ( oContacts != null)
				{
					LogUtil.Log("OutlookMapper.Shutdown Release contacts folder");
					ReleaseObject( oContacts);
					oContacts = null;
				}
				if ( oNS != null)
				{
					LogUtil.Log("OutlookMapper.Shutdown Release Namespace");
					ReleaseObject( oNS);
					oNS = null;
				}
				GC.Collect();
			}
			catch ( Exception ex)
			{
				LogUtil.Log("OutlookMapper Shutdown Error: " + ex.Message);
			}
		}

		public Outlook.Items Contacts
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
		/// Lets the user choose a folder but does not switch to it; the returned path, in
		/// BuildFolderPath form, can be passed to ContactFolder or SetFolder. Returns null when the
		/// dialog is cancelled, when a non-contact folder is chosen (after a warning box), or when
		/// oNS is still null because Initialize has not run.
		/// </summary>
		public string PickFolder()
		{
			string selPath = null;

			try
			{
				Outlook.MAPIFolder selFolder = 
					oNS.PickFolder();
				if ( selFolder != null)
				{
					if ( selFolder.DefaultItemType == Outlook.OlItemType.olContactItem)
					{
                        selPath = BuildFolderPath(selFolder);
					}
					else
					{
						MessageBox.Show(null, Strings.GetString("OutlookWrongType"), Strings.GetString("OutlookInvalidFolder"), 
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
			catch ( Exception ex)
			{
				LogUtil.Log("OutlookMapper.PickFolder error: " + ex.Message);
			}
			return selPath;
		}

		public void SetFolder( string fullPath)
		{
			if ( fullPath != null && fullPath.Length > 0)
			{
				try
				{
					LogUtil.Log("Searching for Folder " + fullPath);
					// Drops the two leading backslashes added by BuildFolderPath:
					// \\Mailbox\Contacts\Work becomes Mailbox\Contacts\Work and splits into
					// Mailbox, Contacts and Work. A one-character path throws here and is only
					// logged.
					string workPath = fullPath.Substring(2);
                    string search = workPath;
					// folder path is split at \\ delimeter
					string[] nodePath = search.Split( new char[] {'\\'});
					bool folderFound = false;
					int folderCount = 0;
					Outlook.Folders folders = oNS.Folders;
					// Each pass descends one level. It takes the first folder at this level whose
					// name equals the next segment, ignoring case, and accepts it if its whole
					// path equals fullPath and it holds contacts; otherwise it continues in that
					// folder's children. Same-named siblings after the first are not tried.
					while ( !folderFound )
					{
						Outlook.MAPIFolder currentFolder = null;
						LogUtil.Log("Match folder name " + nodePath[folderCount]);
						for ( int i = 0; i < folders.Count; i++)
						{
							// Outlook collections are 1-based, hence i + 1.
							Outlook.MAPIFolder tmpFolder = folders[i + 1];
							search = tmpFolder.Name;
							if ( search != null && String.Compare( search, nodePath[folderCount], true) == 0)
							{
								currentFolder = tmpFolder;
								break;
							}
						}
						// if no match found, we are done
						if ( currentFolder == null)
						{
							break;
						}
						// if match is on full path, return
						LogUtil.Log("Checking Folder Match for " + BuildFolderPath( currentFolder));
						// An intermediate folder whose name matches never ends the search, since
						// its full path is shorter than fullPath; a final folder holding other
						// item types leaves the current folder unchanged.
						if ( PathMatch( currentFolder, fullPath) && 
							currentFolder.DefaultItemType == Outlook.OlItemType.olContactItem)
						{
							oContacts = currentFolder;
							m_contactPath = fullPath;
							LogUtil.Log("Outlook Search Folder = " + fullPath);
							oItems = oContacts.Items;
							folderFound = true;
							break;
						}
						// not a match, drill into any child folders
						folders = currentFolder.Folders;
						folderCount++;
						// Stops after the last segment, so a three-segment path examines at most
						// three levels.
						if ( folderCount >= nodePath.Length)
							break;
						LogUtil.Log("Checking Child Folders...");
					}
					if ( !folderFound)
					{
						LogUtil.Log("Unable to set contact folder");
					}
				}
				catch ( Exception ex)
				{
					LogUtil.Log("Outlook SetFolder Error: " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Depth-first counterpart to SetFolder: checks every folder under root and its
		/// descendants. On the first contact folder whose path equals fullPath, it switches
		/// oContacts, oItems and m_contactPath as a side effect.
		/// </summary>
		internal Outlook.MAPIFolder MatchFolder( Outlook.Folders root, string fullPath)
		{
			Outlook.MAPIFolder match = null;

			try
			{
				for ( int i = 0; i < root.Count; i++)
				{
					Outlook.MAPIFolder testFolder = root[i + 1];
					if ( PathMatch( testFolder, fullPath) && testFolder.DefaultItemType == Outlook.OlItemType.olContactItem)
					{
						oContacts = testFolder;
						match = testFolder;
						m_contactPath = fullPath;
						LogUtil.Log("Outlook Search Folder = " + fullPath);
						oItems = oContacts.Items;
						break;
					}
					// not a match, drill into any child folders
					Outlook.Folders children = testFolder.Folders;
					if ( children != null && children.Count > 0)
					{
						match = MatchFolder(children, fullPath);
					}
				}
			}
			catch {}
			// The empty catch swallows errors at any depth and returns whatever match holds at
			// that point.
			return match;
		} // MatchFolder

		internal bool PathMatch( Outlook.MAPIFolder folder, string fullPath)
		{
			bool match = false;
			string keyPath;
            string testPath = BuildFolderPath(folder);

			LogUtil.Log("Compare Folder " + testPath + " to " + fullPath);
            // optimization:
            //  if the leaf folder name is not present in the full path, skip check
			if ( fullPath.EndsWith(folder.Name))
			{
                //  check if the full folder paths match
                keyPath = BuildFolderPath(folder);
                // Case-insensitive whole-path comparison, so \\mailbox\contacts matches
                // \\Mailbox\Contacts.
                match = (String.Compare(keyPath, fullPath, true) == 0);
			}   // end name in full path check
			return match;
		} // Path Match

		/// <summary>
		/// Builds \\Store\Parent\Folder by walking Parent upward until the parent is no longer a
		/// MAPIFolder, prepending each name; e.g. Work under Contacts in store Mailbox gives
		/// \\Mailbox\Contacts\Work.
		/// </summary>
		internal string BuildFolderPath( Outlook.MAPIFolder folder)
		{
			string path = folder.Name;
            path = folder.Name;
			Outlook.MAPIFolder current = folder;
			while ( current.Parent is Outlook.MAPIFolder)
			{
				current = (Outlook.MAPIFolder) current.Parent;
				path = current.Name + "\\" + path;
			}
			path = "\\\\" + path;
			return path;
		} // BuildFolderPath

		/// <summary>
		/// Compares digits only: each of the eight phone fields is stripped to its digits and
		/// matches if it equals digits, or cc followed by digits. For example, +1 (555) 123-4567
		/// becomes 15551234567 and matches cc 1 with digits 5551234567. Stops at the first matching
		/// field.
		/// </summary>
		internal bool IsMatch( Outlook.ContactItem contact, string cc, string digits)
		{
			bool contactMatch = false;
            string cleanNumber;
            StringBuilder sb;
			string testNumber = String.Empty;
			for ( int i = 0; i < 8; i++)
			{
				switch ( i)
				{
					case 0:
						testNumber = contact.BusinessTelephoneNumber;
						break;
					case 1:
						testNumber = contact.PrimaryTelephoneNumber;
						break;
					case 2:
						testNumber = contact.HomeTelephoneNumber;
						break;
					case 3:
						testNumber = contact.MobileTelephoneNumber;
						break;
					case 4:
						testNumber = contact.Business2TelephoneNumber;
						break;
					case 5:
						testNumber = contact.Home2TelephoneNumber;
						break;
					case 6:
						testNumber = contact.CarTelephoneNumber;
						break;
					case 7:
						testNumber = contact.OtherTelephoneNumber;
						break;
				}	// end NumberType switch
				// skip empty numbers
                sb = new StringBuilder();
				if ( testNumber != null && testNumber.Length > 0)
				{
					for ( int j = 0; j < testNumber.Length; j++)
		            {
		                if (Char.IsDigit(testNumber[j]))
		                {
		                    sb.Append(testNumber[j]);
		                }
		            }
				}
                cleanNumber = sb.ToString();

				// check for a match
				if ( cleanNumber.Equals( digits))
				{
					contactMatch = true;
					break;
				}
                if (cleanNumber.Equals(cc+digits))
                {
                    contactMatch = true;
                    break;
                }
			}	// end for phone types
			return contactMatch;
		} // IsMatch

		internal void ReleaseObject( Object  o)
		{
			try
			{
				if ( o != null)
				{
					// Decrements the runtime wrapper's reference count; failures are logged, not
					// thrown.
					System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
				}
			}
			catch ( Exception ex)
			{
				LogUtil.Log("ReleaseObject Error: " + ex.Message);
			}
		}

		/// <summary>
		/// Builds textual variants of the number and queries the folder with Items.Find. For each
		/// field in filters order, it tries variants 0 to numFormats in switch order; the first hit
		/// ends both loops. Returns null when nothing matches, when oContacts is not set, or when a
		/// step throws.
		/// </summary>
		public Outlook.ContactItem FindByPhone(string number)
		{
			Outlook.ContactItem contact = null;
			string filter;
            string fullnumber = String.Empty;
			string searchFormatLocal = null;
            string searchFormatIntl = null;
			// Replaced below when the number starts with + and a separator follows the code.
			string countrycode = m_country.ToString();
            string searchFormatBaseRaw = String.Empty;
            string searchFormatBase2 = String.Empty;
            string searchFormatNoZero = String.Empty;
			string searchFormatLocal2 = String.Empty;
            string searchFormatIntl2 = String.Empty;
            string search = String.Empty;
            string numberSubscriber = String.Empty;
			bool leadingZero = false;
            int pos, posEnd, numFormats = 4;
            string matchAreaCode = String.Empty;

			try
			{
				if ( Available == false)
				{
					return null;
				}

                // If Initialize never set oContacts, this throws and the catch returns null.
                oItems = oContacts.Items;
				LogUtil.Log("Searching [{0}] for number {1} with total contacts = {2}", 
					oContacts.Name, number, oItems.Count);

				if ( oItems != null)
				{
                    fullnumber = number;
                    // check for starting + for international code
                    if (number.IndexOf("+") > -1)
                    {
                        // Splits +CC from the rest, which starts at the first '(' or, failing
                        // that, after the first space past the +. For "+44 (20) 1234 5678" the
                        // rest is "(20) 1234 5678" and countrycode is 44; for "+61 2 1234 5678"
                        // they are "2 1234 5678" and 61. With no space, posEnd becomes 0, the
                        // whole text is kept and countrycode is unchanged.
                        pos = number.IndexOf('+');
                        // check if area code is specified
                        posEnd = number.IndexOf("(", 0);
                        pos++;
                        if (posEnd < 0)
                        {
                            // no area code, use space to separate number
                            posEnd = number.IndexOf(' ', pos);
                            posEnd++; // skip spacer 
                        }
                        fullnumber = number.Substring(posEnd);
                        // retrieve Country Code in number dialed
                        if (posEnd > 0 && posEnd > pos)
                        {
                            countrycode = number.Substring(pos, posEnd - pos).Trim();
                        }
                    }

					// strip away formatting and non-digits
                    for (pos = 0; pos < fullnumber.Length; pos++)
	            	{
	                	// Keeps digits only and notes whether the first digit is 0, e.g. "(020)
	                	// 1234 5678" gives 02012345678 with leadingZero set.
	                	if (Char.IsDigit(fullnumber[pos]))
		            	{
                            if (searchFormatBaseRaw.Length == 0 && fullnumber[pos] == '0')
                            {
                                leadingZero = true;
                            }
                            searchFormatBaseRaw += fullnumber.Substring(pos, 1);
	                	}
            		}
                    // check if we have a long number we need to format
                    if (searchFormatBaseRaw.Length > 8 && m_country != 1)
                    {
                        // Reached only with nine or more digits and m_country other than 1. The
                        // area code is the text inside leading parentheses, else the text before
                        // the first space, and the remainder becomes numberSubscriber, e.g. 020
                        // and "1234 5678".
                        if (searchFormatBaseRaw.Length > 7)
                        {
                            if (fullnumber[0] == '(')
                            {
                                posEnd = fullnumber.IndexOf(')');
                                if (posEnd > 1)
                                {
                                    matchAreaCode = fullnumber.Substring(1, posEnd - 1);
                                    posEnd++;
                                    if (posEnd < fullnumber.Length)
                                    {
                                        numberSubscriber = fullnumber.Substring(posEnd).Trim();
                                    }
                                }
                            }
                            else
                            {
                                pos = fullnumber.IndexOf(' ');
                                if (pos > 0)
                                {
                                    matchAreaCode = fullnumber.Substring(0, pos);
                                    pos++;
                                    if (pos < fullnumber.Length)
                                    {
                                        numberSubscriber = fullnumber.Substring(pos).Trim();
                                    }
                                }
                            }
                            if (leadingZero)
                            {
                                // Removes the first '0' character of the original text: "(020)
                                // 1234 5678" becomes "(20) 1234 5678".
                                pos = number.IndexOf('0');
                                if (pos >= 0 && pos < (number.Length - 1))
                                {
                                    // strip out leading zero of AreaCode
                                    if (pos == 0)
                                    {
                                        searchFormatNoZero = number.Substring(1);
                                    }
                                    else
                                    {
                                        searchFormatNoZero = number.Substring(0, pos) +
                                                      number.Substring(pos + 1);
                                    }
                                }
                            }
                        }   // end > 7 digits check

                        // A +1 number with ten digits becomes (AAA) NNNNNNN, e.g. 5551234567 gives
                        // (555) 1234567.
                        if (countrycode.Equals("1") && searchFormatBaseRaw.Length == 10)
                        {
                            fullnumber = "(" + searchFormatBaseRaw.Substring(0, 3) + ") " +
                                         searchFormatBaseRaw.Substring(3);
                        }
                        else if (m_country == 61 && countrycode.Equals("61"))
                        {
                            // With m_country and the code in use both 61, digits 0212345678 give
                            // (02) 1234-5678. When the first digit is 0, searchFormatLocal2
                            // becomes (2) 1234-5678. Nine or more digits keep these substrings in
                            // range.
                            fullnumber = "(" + searchFormatBaseRaw.Substring(0, 2) + ") " +
                                         searchFormatBaseRaw.Substring(2,4) + "-" +
                                         searchFormatBaseRaw.Substring(6);
                            if (leadingZero)
                            {
                                searchFormatLocal2 = "(" + searchFormatBaseRaw.Substring(1, 1) + ") " +
                                             searchFormatBaseRaw.Substring(2, 4) + "-" +
                                             searchFormatBaseRaw.Substring(6);
                            }
                        }
                        else
                        {
                            // Otherwise the area code defaults to the first two digits when none
                            // was read from the text.
                            if (String.IsNullOrEmpty(matchAreaCode))
                            {
                                matchAreaCode = searchFormatBaseRaw.Substring(0, 2);
                            }
                            if (searchFormatBaseRaw.Length < 9)
                            {
                                if (String.IsNullOrEmpty(numberSubscriber))
                                {
                                    numberSubscriber = searchFormatBaseRaw.Substring(matchAreaCode.Length);
                                }
                                fullnumber = "(" + matchAreaCode + ") " + numberSubscriber;
                                if (leadingZero && matchAreaCode.Length > 1)
                                {
                                    searchFormatLocal2 = "(" + matchAreaCode.Substring(1) + ") " + numberSubscriber;
                                }
                            }
                            else if (!String.IsNullOrEmpty(numberSubscriber))
                            {
                                // With subscriber text available, "(020) 1234 5678" stays as it is
                                // and the leading-zero form is "(20) 1234 5678".
                                fullnumber = "(" + matchAreaCode + ") " + numberSubscriber;
                                if (leadingZero)
                                {
                                    searchFormatLocal2 = "(" + matchAreaCode.Substring(1) + ") " + numberSubscriber;
                                }
                            }
                            else
                            {
                                // With no separators in the text, the layout is area code, a
                                // 3-digit group and the rest, e.g. 912345678 gives (91) 234 5678.
                                fullnumber = "(" + matchAreaCode + ") " +
                                             searchFormatBaseRaw.Substring(matchAreaCode.Length, 3) + " " +
                                             searchFormatBaseRaw.Substring(matchAreaCode.Length + 3);
                                if (leadingZero)
                                {
                                    searchFormatLocal2 = "(" + matchAreaCode.Substring(1) + ") " +
                                                 searchFormatBaseRaw.Substring(matchAreaCode.Length, 3) + " " +
                                                 searchFormatBaseRaw.Substring(matchAreaCode.Length + 3);
                                }
                            }
                        }
                    }

                    searchFormatIntl = "+" + countrycode + " " + fullnumber;
                    numFormats = 4;
					// verify that we have an area code specified
					// if not, we need to use the other search string formats
                    if (fullnumber.IndexOf('(') < 0 && fullnumber.IndexOf(' ') > 0)
                    {
                        // No parentheses but a space after the first token: that token is wrapped
                        // as an area code, so "555 1234567" also yields "(555) 1234567", and a
                        // sixth variant (j = 5) is tried.
                        numFormats = 5;
                        pos = fullnumber.IndexOf(' ');
                        searchFormatLocal = "(" + fullnumber.Substring(0, pos) + ") " +
							fullnumber.Substring(pos).Trim();

						LogUtil.Log("Search Number Formats {0}; {1}; {2}; {3}; {4}",number,fullnumber,searchFormatIntl,searchFormatBaseRaw,searchFormatLocal);
					}
					else
					{
						LogUtil.Log("Search Number Formats {0}; {1}; {2}; {3}",number,fullnumber,searchFormatIntl,searchFormatBaseRaw);						
					}

                    if (leadingZero)
                    {
                        // strip out first digit (1 or 0) from area code
                        searchFormatBase2 = searchFormatBaseRaw.Substring(1);
                        searchFormatIntl2 = "+" + countrycode + " " + searchFormatLocal2;
                        // With a leading zero, all ten variants (j = 0 to 9) are tried, whatever
                        // the branch above set; empty ones are skipped below.
                        numFormats = 5;
                        numFormats += 4;
                        LogUtil.Log("Additional Number Formats {0}; {1}; {2}; {3}",
                                    searchFormatNoZero, searchFormatLocal2, searchFormatIntl2,
                                    searchFormatBase2);
                    }

                    for (int i = 0; i < filters.Length; i++)
                    {
                        // numFormats is the last variant index, so 4 means five variants. For
                        // "(020) 1234 5678" with m_country 44, the texts tried are (020) 1234
                        // 5678, +44 (020) 1234 5678, 02012345678, +44 02012345678, (20) 1234 5678,
                        // +44 (20) 1234 5678, (20) 1234 5678 again, and 2012345678.
                        for (int j = 0; j < (numFormats+1); j++)
                        {
                            filter = String.Empty;
                            search = String.Empty;
                            switch (j)
                            {
                                case 0:
                                    search = number;
                                    break;
                                case 1:
                                    // Skipped when no reformatting happened, so the j = 0 query is
                                    // not repeated.
                                    if (!number.Equals(fullnumber))
                                    {
                                        search = fullnumber;
                                    }
                                    break;
                                case 2:
                                    search = searchFormatIntl;
                                    break;
                                case 3:
                                    search = searchFormatBaseRaw;
                                    break;
                                case 4:
                                    search = "+" + countrycode + " " + searchFormatBaseRaw;
                                    break;
                                case 5:
                                    if (!String.IsNullOrEmpty(searchFormatLocal))
                                    {
                                        search = searchFormatLocal;
                                    }
                                    break;
                                case 6:
                                    if (!String.IsNullOrEmpty(searchFormatNoZero))
                                    {
                                        search = searchFormatNoZero;
                                    }
                                    break;
                                case 7:
                                    if (!String.IsNullOrEmpty(searchFormatIntl2))
                                    {
                                        search = searchFormatIntl2;
                                    }
                                    break;
                                case 8:
                                    if (!String.IsNullOrEmpty(searchFormatLocal2))
                                    {
                                        search = searchFormatLocal2;
                                    }
                                    break;
                                case 9:
                                    if (!String.IsNullOrEmpty(searchFormatBase2))
                                    {
                                        search = searchFormatBase2;
                                    }
                                    break;
                            }   // end switch j

                            if (!String.IsNullOrEmpty(search))
                            {
                                filter = filters[i] + search + END_FILTER;
                                
                                LogUtil.Log("Search contact filter: {0}", filter);
                                // Find returns the first item matching the restriction, or null.
                                contact = (Outlook.ContactItem)oItems.Find(filter);
                                if (contact != null)
                                {
                                    LogUtil.Log("Found Contact for {0}", filter);
                                    break;
                                }
                            }
                        }       // end for j

                        if (contact != null)
                        {
                            break;
                        }
                    }       // end for i filters
				}
			}
			catch (Exception ex)
			{
				// The exception ends the search; null is returned unless a contact was already
				// assigned.
				LogUtil.Log("OutlookMapper.FindByPhone Error for " + number + " : " + ex.Message);
			}
			return contact;
		} // FindByPhone

		public bool ShowContact( string number, CallTableEntry entry)
		{
			// The popup flag is true here and false in FindContact; neither waits for the lookup,
			// and both return true regardless of its outcome.
			LookupArgs args = new LookupArgs(entry, number, true);
			LogUtil.Log("ShowContact:  Queue lookup via SendMessage");
			m_owner.PerformLookup(args);
			return true;
		}

		public bool FindContact( string number, CallTableEntry entry)
		{
			LookupArgs args = new LookupArgs(entry, number, false);
			LogUtil.Log("FindContact:  Queue lookup via SendMessage");
			m_owner.PerformLookup(args);
			return true;
		}

		public void CallStateChanged( ElriNia.CallDescriptor call)
		{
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
		#endregion

		/// <summary>
		/// PerformLookup is called on the main UI thread when there is a call to find a contact
		/// for a CallTableEntry.  When lookup is complete, Entry.LookupComplete is set to true and
		/// Entry.ContactName is set if a contact was found.
		/// </summary>
		/// <param name="state">LookupArgs containing the entry to look up and flag whether to display contact</param>
		internal void PerformLookup(object state)
		{
			// The cast sits outside the try, so a state that is not LookupArgs throws to the
			// caller.
			LookupArgs args = (LookupArgs)state;
			try
			{
				Outlook.ContactItem contact = FindByPhone( args.CallerID);
				// Set before the result is checked, so the entry is marked complete whether or not
				// a contact was found; FindByPhone catches its own errors.
				args.Entry.LookupComplete = true;
				if ( contact != null)
				{
					args.Entry.ContactName = contact.FullName;
					if ( args.Popup)
					{
						// ActiveExplorer returns null when Outlook has no open explorer; the
						// resulting exception is logged below and the contact is not shown. A
						// minimized explorer is activated first.
						if ( oApp.ActiveExplorer().WindowState == Outlook.OlWindowState.olMinimized)
						{
							oApp.ActiveExplorer().Activate();
						}
						// Set before Display(false), which opens the contact non-modally; if
						// Display throws, the entry stays marked as displayed.
						args.Entry.entryDisplayed = true;
						contact.Display( false);
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Outlook Lookup Error: " + ex.Message);
			}
		}
	} // end class OutlookMapper
} // end namespace
