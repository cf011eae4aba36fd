/*
 * Opens a web page for a caller by filling a URL template with the caller's number and launching
 * the user's default browser. The template is held in the static UriTemplate and shared by all
 * instances. Initialize reports false while it is empty, although Available is true from
 * construction. ShowContact substitutes the number and passes the URL to LaunchBrowser, which
 * reads the browser command from the registry; FindContact and Shutdown do nothing.
 */
using System;
using System.Text;

using Microsoft.Win32;

using TorvoTix.UdpEvent;
using ElriNia;

using CtiClientCommon;

namespace CrmIntegration
{
	class WebMapper : ContactMapper
	{
		/// <summary>
		/// Static, so setting UriTemplate affects every instance.
		/// </summary>
		static string webUrl = string.Empty;
		int m_num;
		bool m_avail;

		CallEntryList m_entryList;

		public WebMapper(int idx)
		{
			m_num = idx;
			m_avail = true;
		}

		public static string UriTemplate
		{
			get
			{
				return webUrl;
			}
			set
			{
				webUrl = value;
			}
		}
		#region ContactMapper Members

		public string Name
		{
			get
			{
				return "WebPop";
			}
		}

		public bool Available 
		{
			get
			{
				return m_avail;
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
		public bool Initialize()
		{
			bool status = true;
			if(string.IsNullOrEmpty(webUrl))
			{
				status = false;
			}
			return status;
		}
		public void Shutdown()
		{
		}
		#endregion
		/// <summary>
		/// Substitutes only when %ID occurs after the first character, because IndexOf must be
		/// above 0. Digits, # and * are kept, so +1 (555) 123-4567 becomes 15551234567 and replaces
		/// every %ID. Returns true only when a browser process was started.
		/// </summary>
		public bool ShowContact(string number, CallTableEntry entry)
		{
			bool didIt = false;
			if(!string.IsNullOrEmpty(webUrl))
			{
				if(webUrl.IndexOf("%ID") > 0)
				{
					// pull out non-numerics first...
					System.Text.StringBuilder sb = new StringBuilder();
					for(int i=0; i<number.Length; i++)
					{
						if(Char.IsDigit(number[i]))
						{
							sb.Append(number[i]);
						}
						else if(number[i] == '#')
						{
							sb.Append(number[i]);
						}
						else if(number[i] == '*')
						{
							sb.Append(number[i]);
						}
					}
					String numString = sb.ToString();
					string url = webUrl.Replace("%ID", numString);
					didIt = this.LaunchBrowser(url);
				}
			}
			return didIt;
		}

		public bool FindContact(string number, CallTableEntry entry)
		{
			// No action.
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
		/// Takes the open command of the per-user .html ProgId first, then the per-user http
		/// handler, then the machine-wide http handler. Returns true only when Process.Start yields
		/// a process; any exception is logged and returns false.
		/// </summary>
		internal bool LaunchBrowser(string url)
		{
			bool status = false;
			try
			{
				string progCmd = null;
				RegistryKey tkey = null;

				tkey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.html\UserChoice", false);
				if(tkey != null)
				{
					string Progid = tkey.GetValue("Progid", null) as string;
					tkey.Close();
					if(!string.IsNullOrEmpty(Progid))
					{
						string subKey = string.Format(@"{0}\shell\open\command", Progid);
						tkey = Registry.ClassesRoot.OpenSubKey(subKey, false);
						if(tkey != null)
						{
							progCmd = tkey.GetValue(null) as string;
							tkey.Close();
						}
					}
				}
				if(progCmd == null)
				{
					tkey = Registry.CurrentUser.OpenSubKey(@"Software\Classes\http\shell\open\command", false);
					if(tkey != null)
					{
						object regVal = tkey.GetValue(null);
						if(regVal != null)
						{
							progCmd = regVal.ToString();
						}
						tkey.Close();
					}
				}
				if(progCmd == null)
				{
					tkey = Registry.LocalMachine.OpenSubKey(@"Software\Classes\http\shell\open\command", false);
					if(tkey != null)
					{
						object regVal = tkey.GetValue(null);
						if(regVal != null)
						{
							progCmd = regVal.ToString();
						}
						tkey.Close();
					}
				}
				if(progCmd != null)
				{
					LogUtil.Log("WebMapper.LaunchBrowser:  Shell command = {0}", progCmd);

                    int endSpace = 0;	// exe/path still possibly in quotes
					System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
					// A quoted command takes the program path up to the closing quote; otherwise
					// it ends at the first space, and an unquoted command with no space makes
					// Substring throw into the catch.
					if(progCmd[0] == '\"')
					{
						endSpace = progCmd.IndexOf('\"',1);
						info.FileName = progCmd.Substring(1, endSpace-1);
					}
					else
					{
						endSpace = progCmd.IndexOf(' ');
						info.FileName = progCmd.Substring(0, endSpace);
					}
					endSpace++;

					string arguments = progCmd.Substring(endSpace).Trim();
					// Without a %1 placeholder the URL is appended after a space; otherwise every
					// %1 is replaced with it.
					if(arguments.IndexOf("%1") < 0)
					{
						LogUtil.Log("WebMapper.LaunchBrowser:  Unable to locate URL parm (%1) in shell command");
						arguments += " ";
						arguments += url;
					}
					else
					{
						arguments = arguments.Replace("%1", url);
					}
					info.Arguments = arguments;

					LogUtil.Log("WebMapper.LaunchBrowser command line = {0} {1}", info.FileName, info.Arguments);
					System.Diagnostics.Process p = System.Diagnostics.Process.Start(info);
					if(p != null)
					{
						status = true;
					}
				}
			}
			catch(Exception ex)
			{
				LogUtil.Log("WebMapper.LaunchBrowser Error: {0}", ex.Message);
			}
			return status;
		}
	}
}
