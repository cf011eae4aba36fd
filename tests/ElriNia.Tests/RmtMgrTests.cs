using System.Diagnostics;
using System.Runtime.Remoting;
using Microsoft.Win32;
using Xunit;

namespace ElriNia.Tests
{
	/// <summary>
	/// The remoting manager of the GUI process, registered as the phone program registers it and
	/// reached by a client through its port setting.
	/// </summary>
	public class RmtMgrTests
	{
		[Fact]
		public void ClientGetsTheManagerAndRegisters()
		{
			int port = Loopback.Port;
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(RmtMgr), "RmtMgr", WellKnownObjectMode.Singleton);
			object saved;
			using (var key = Registry.CurrentUser.CreateSubKey(RmtMgr.APP_KEY))
			{
				saved = key.GetValue("Port");
				key.SetValue("Port", port.ToString());
			}
			try
			{
				RmtMgr remote = RmtMgr.GetRemote();
				Assert.True(RemotingServices.IsTransparentProxy(remote));
				int before = RmtMgr.ClientCount;
				Assert.Equal(before + 1, remote.Register("client-a", Process.GetCurrentProcess().Id));
				Assert.Equal(before + 1, remote.Register("client-a"));      // once per id
				Assert.Equal(before + 2, remote.Register("client-b"));
				Assert.Equal(before + 2, remote.KeepAlive("client-b"));
				remote.Release("client-a");
				Assert.Equal(before + 1, RmtMgr.ClientCount);
				remote.Release("client-b");
				Assert.Equal(before, RmtMgr.ClientCount);
			}
			finally
			{
				using (var key = Registry.CurrentUser.CreateSubKey(RmtMgr.APP_KEY))
				{
					if (saved != null) key.SetValue("Port", saved);
					else key.DeleteValue("Port", false);
				}
			}
		}
	}
}
