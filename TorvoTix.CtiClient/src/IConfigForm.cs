/*
 * Declares what a settings form exposes to callers: the settings being edited, whether they
 * changed, the audio device lists and several feature toggles.
 */
namespace TorvoTix.CtiClient
{
	public interface IConfigForm
	{
		ElriNia.CygSettings CurrentSettings {get;set;}
		bool HasChanged {get;}
		void SetAudioList(string[] names);
		void SetSpecialAudioList(string[] list);
		string CurrentAudioDevice { get; }
		bool AllowCtiOnly {get;set;}
		bool AllowRemoteTapi {get;set;}
		bool UseXmlPro {get;set;}
		bool AllowTermType {get;set;}
	}
}
