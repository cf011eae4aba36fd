using PresenceClient.My;

namespace PresenceClient.My
{
	
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0"), global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
	internal sealed class MySettings : global::System.Configuration.ApplicationSettingsBase {
		
		private static MySettings defaultInstance = ((MySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));
		
		#region " Constructors "
		[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
		public MySettings() {
		}
		#endregion
		
		public static MySettings Default {
			get {
				return defaultInstance;
			}
		}
	}

	[global::Microsoft.VisualBasic.HideModuleNameAttribute(), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal sealed class MySettingsProperty {
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Added by VB.NET to enabled Settings in Debug.")]
		[global::System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
		internal static global::PresenceClient.My.MySettings Settings {
			get {
				return global::PresenceClient.My.MySettings.Default;
			}
		}
	}
}
