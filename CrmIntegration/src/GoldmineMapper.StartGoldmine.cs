using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using TorvoTix.UdpEvent;

namespace CrmIntegration
{
	public partial class GoldmineMapper
	{
		/// <summary>
		/// Runs on a pool thread from Initialize: creates the GoldMine UI object, hooks its dialer
		/// window events, finds GoldMine's main window for popping and, with UseCache on, loads the
		/// saved phone lists at once and rebuilds them from CONTACT1 (LoadCache).
		/// </summary>
		internal void StartGoldmine(object state)
		{
			try
			{
				GoldMine.UI gmw = new GoldMine.UI();
				gmw.WindowUpDown += new GoldMine.WindowUpDownEventHandler(WindowUpDown);
				gmw.NotifyControlCommand += new GoldMine.NotifyControlCommandEventHandler(NotifyControlCommand);
				m_gmw = gmw;
				foreach (Process p in Process.GetProcessesByName("gmw"))
				{
					if (p.MainWindowHandle != IntPtr.Zero)
					{
						gmwHwnd = p.MainWindowHandle;
						break;
					}
				}
				LogUtil.Log("GoldmineMapper connected to Goldmine");

				if (m_useCache && !m_loading)
				{
					string dir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "LorvoNix"), "PC Phone");
					string listpath = Path.Combine(dir, "PhoneList.xml");
					if (File.Exists(listpath))
					{
						m_cache = LoadNVC(listpath);
						m_cache2 = LoadNVC(Path.Combine(dir, "Phone2List.xml"));
						m_cache3 = LoadNVC(Path.Combine(dir, "Phone3List.xml"));
					}
					m_loading = true;
					LoadCache(state);
				}
			}
			catch (Exception ex)
			{
				m_gmw = null;
				LogUtil.Log("GoldmineMapper.StartGoldmine Error: {0}", ex.Message);
			}
		}
	}
}
