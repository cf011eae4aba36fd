namespace CALTETIX.Softphone.DataMeeting {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    internal sealed partial class DataMeetingSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static DataMeetingSettings defaultInstance = ((DataMeetingSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new DataMeetingSettings())));
        
        public static DataMeetingSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Drawing.Point DataMeetingForm_Location {
            get {
                return ((global::System.Drawing.Point)(this["DataMeetingForm_Location"]));
            }
            set {
                this["DataMeetingForm_Location"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int DataMeetingForm_Width {
            get {
                return ((int)(this["DataMeetingForm_Width"]));
            }
            set {
                this["DataMeetingForm_Width"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("768")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int DataMeetingForm_Height {
            get {
                return ((int)(this["DataMeetingForm_Height"]));
            }
            set {
                this["DataMeetingForm_Height"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Normal")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Windows.Forms.FormWindowState DataMeetingForm_WindowStatus {
            get {
                return ((global::System.Windows.Forms.FormWindowState)(this["DataMeetingForm_WindowStatus"]));
            }
            set {
                this["DataMeetingForm_WindowStatus"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string DataMeeting_TemporaryFolder {
            get {
                return ((string)(this["DataMeeting_TemporaryFolder"]));
            }
            set {
                this["DataMeeting_TemporaryFolder"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int DataMeeting_CheckMemorySize {
            get {
                return ((int)(this["DataMeeting_CheckMemorySize"]));
            }
            set {
                this["DataMeeting_CheckMemorySize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15000")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int DataMeeting_CheckMemoryInterval {
            get {
                return ((int)(this["DataMeeting_CheckMemoryInterval"]));
            }
            set {
                this["DataMeeting_CheckMemoryInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double DataMeetingForm_TopPainHeight {
            get {
                return ((double)(this["DataMeetingForm_TopPainHeight"]));
            }
            set {
                this["DataMeetingForm_TopPainHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public double DataMeetingForm_LeftPainWidth {
            get {
                return ((double)(this["DataMeetingForm_LeftPainWidth"]));
            }
            set {
                this["DataMeetingForm_LeftPainWidth"] = value;
            }
        }
    }
}
