using ElriNia;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Feature bits the call generator (CtiClient.AutoGen) tests against the current mask:
	/// AutoAnswer is set while a call is up that this side can drop.
	/// </summary>
	internal static class AutoMode
	{
		internal const TelephonyFeatures AutoAnswer = TelephonyFeatures.Drop;
	}
}
