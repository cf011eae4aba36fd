namespace CALTETIX.Softphone.DataMeeting.Whiteboard {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "8.0.0.0")]
    public sealed partial class WhiteboardControlSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static WhiteboardControlSettings defaultInstance = ((WhiteboardControlSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new WhiteboardControlSettings())));
        
        public static WhiteboardControlSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("66,75,100,125,150,200,300,400")]
        public string ZoomScale {
            get {
                return ((string)(this["ZoomScale"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public int ZoomScaleDefault {
            get {
                return ((int)(this["ZoomScaleDefault"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int LineWidthMinimum {
            get {
                return ((int)(this["LineWidthMinimum"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255")]
        public int LineWidthMax {
            get {
                return ((int)(this["LineWidthMax"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int LineWidthDefault {
            get {
                return ((int)(this["LineWidthDefault"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AutoSaveFolder {
            get {
                return ((string)(this["AutoSaveFolder"]));
            }
            set {
                this["AutoSaveFolder"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultSaveFolder {
            get {
                return ((string)(this["DefaultSaveFolder"]));
            }
            set {
                this["DefaultSaveFolder"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AutoSave {
            get {
                return ((bool)(this["AutoSave"]));
            }
            set {
                this["AutoSave"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{1}{0}*.doc;*.docx;*.docm;*.ppt;*.pptx;*.pptm;*.xls;*.xlsx;*.xlsm;*.pdf;*.txt{0}{2}(*.doc;" +
            "*.docx;*.docm){0}*.doc;*.docx;*.docm{0}{3}(*.ppt;*.pptx;*.pptm){0}*.ppt;*.pptx;*.p" +
            "ptm{0}{4}(*.xls;*.xlsx;*.xlsm){0}*.xls;*.xlsx;*.xlsm{0}{5}(*.pdf){0}*.pdf{0}{6}(*.txt" +
            "){0}*.txt{0}{0}")]
        public string RegisterDocumentExtentionFilter {
            get {
                return ((string)(this["RegisterDocumentExtentionFilter"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30, 30")]
        public global::System.Drawing.Point SelectionAreaSize {
            get {
                return ((global::System.Drawing.Point)(this["SelectionAreaSize"]));
            }
        }
    }
}
