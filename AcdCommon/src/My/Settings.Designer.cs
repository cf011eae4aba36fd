using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Configuration;

using System.Diagnostics;
namespace AcdCommon.My
{
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal sealed class MySettings : ApplicationSettingsBase
    {
        private static MySettings defaultInstance = (MySettings)Synchronized(new MySettings());

        public static MySettings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }

    [Microsoft.VisualBasic.HideModuleName()]
    [Microsoft.VisualBasic.CompilerServices.StandardModule()]
    [DebuggerNonUserCode()]
    internal sealed class MySettingsProperty
    {
        [System.ComponentModel.Design.HelpKeyword("My.Settings")]
        internal static global::AcdCommon.My.MySettings Settings
        {
            get
            {
                return global::AcdCommon.My.MySettings.Default;
            }
        }
    }
}
