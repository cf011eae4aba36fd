#pragma warning disable 1591

namespace CALTETIX.Softphone.DataMeeting.Whiteboard {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0." +
        "0.0")]
    public sealed partial class WhiteboardClientSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static WhiteboardClientSettings defaultInstance = ((WhiteboardClientSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WhiteboardClientSettings())));
        
        public static WhiteboardClientSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValueAttribute("ClientCache")]
        public string ClientCacheFolder {
            get {
                return ((string)(this["ClientCacheFolder"]));
            }
            set {
                this["ClientCacheFolder"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSetting()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PrintQuality {
            get {
                return ((bool)(this["PrintQuality"]));
            }
            set {
                this["PrintQuality"] = value;
            }
        }
    }
}

#pragma warning restore 1591
