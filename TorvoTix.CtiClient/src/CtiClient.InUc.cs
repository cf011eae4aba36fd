using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ElriNia;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// InUC mode (Config.ini [Features] InUCMode; the start calls SetInUcMode): once its device is
	/// open the client signs in to the UniCorn UC server on the PBX, and the handler's quick-message
	/// client, directory, device list, call log and presence client stand for the Shared Services ones.
	/// </summary>
	public partial class CtiClient
	{
		private InUcHandler m_inUcHandler;

		/// <summary>
		/// Signs in with the settings' user, password and the open device's extension. A refused
		/// sign-in is said so, and the client goes on without the UC services.
		/// </summary>
		private bool StartInUc()
		{
			InUcHandler handler = new InUcHandler(m_cygSettings.ServerIP, m_cygSettings.XmlPort, m_device, this);
			if (!handler.Initialize())
			{
				Log("CtiClient.StartInUc: No UC server at " + m_cygSettings.ServerIP);
				return false;
			}
			// The IM peer listener takes a port that is free here; the UC server hands it to the buddies.
			TcpListener free = new TcpListener(IPAddress.Any, 0);
			free.Start();
			int imPort = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			if (!handler.Login(m_cygSettings.UserName, m_cygSettings.Password, m_devDesc.Number, imPort))
			{
				Log("CtiClient.StartInUc: UC sign-in refused for " + m_cygSettings.UserName);
				handler.Logout();
				MessageBox.Show(Constants.Strings.GetString("LoginError"), Constants.Strings.GetString("WindowTitle_US"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			m_inUcHandler = handler;
			m_qmclient = handler;
			m_logProvider = handler.CallLogProvider;
			m_devList = null;
			handler.DeviceChange += DeviceChange;
			// The user's own entry is among its buddies, so that its presence set here reaches the server.
			DeviceDescriptor self = handler.Devices.Find(m_cygSettings.UserName);
			if (self != null && handler.GetBuddyDevices().Find(m_cygSettings.UserName) == null)
				handler.AddBuddyDevice(self);
			if (handler.CanChat)
			{
				m_chatClient = new ChatClient(this, handler);
				m_chatClient.IMUserLoggedIn += m_chatClient_IMUserLoggedIn;
				m_chatClient.IMUserLoggedOut += m_chatClient_IMUserLoggedOut;
			}
			return true;
		}

		private void StopInUc()
		{
			if (m_inUcHandler == null)
				return;
			if (m_chatClient != null)
			{
				m_chatClient.Release();
				m_chatClient = null;
			}
			m_inUcHandler.Logout();
			m_inUcHandler = null;
		}

		public void PromptPresenceChange(bool leaving)
		{
			InUcPresClient presence = myPresenceClient as InUcPresClient;
			if (presence != null)
				presence.PromptPresenceChange(leaving);
		}
	}
}
