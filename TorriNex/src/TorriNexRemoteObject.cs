using System;

namespace TorriNexRemoteObject
{
	/// <summary>
	/// The object TorriNex publishes as "TorriNexRemoteBus" on port 8002 (local requests only).
	/// Written from its one caller: once RemoteObjectServer has exited, TorriNex calls EndQosSetting
	/// on it to end the QoS setting kept for the softphone client. No QoS setting is made anywhere
	/// in the sources, so ending it reports the end on the console.
	/// </summary>
	public class TorriNexRemoteObjectClass : MarshalByRefObject
	{
		public void EndQosSetting(ref int iWindowsMessageReadTimeout)
		{
			Console.WriteLine("TorriNex: QoS setting ended (message read timeout {0})", iWindowsMessageReadTimeout);
		}
	}
}
