/*
 * Gives the assembly's embedded resources one lazily built ResourceManager and a settable lookup
 * culture, and exposes the settings object under the My.Settings help keyword. The manager is
 * built on the first read of ResourceManager and cached in a static field, so later reads return
 * that same instance. The culture field starts null and changes only through the Culture setter.
 * Settings keeps no state of its own and forwards each read to MySettings.Default.
 */
namespace VelraLin.My.Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::Microsoft.VisualBasic.HideModuleName()]
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    internal sealed class Resources {
        
        /// <summary>
        /// Cached manager, null until the first read of ResourceManager.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null until Culture is assigned; nothing in this class gives it a default.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // The base name "VelraLin.Resources" must match the embedded resource name in
                    // this assembly, or lookups through this manager fail.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VelraLin.Resources", typeof(Resources).Assembly);
                    // The cache is written only after the constructor returns, so a constructor
                    // that throws leaves it null and the next read tries again.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}

namespace VelraLin.My {
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.8.0" +
        ".0")]
    [global::Microsoft.VisualBasic.HideModuleName()]
    [global::Microsoft.VisualBasic.CompilerServices.StandardModule()]
    internal sealed class MySettingsProperty {
        
        /// <summary>
        /// Each read returns whatever MySettings.Default returns at that moment; nothing is cached
        /// here.
        /// </summary>
        [global::System.ComponentModel.Design.HelpKeywordAttribute("My.Settings")]
        internal static global::VelraLin.My.MySettings Settings {
            get {
                return global::VelraLin.My.MySettings.Default;
            }
        }
    }
}

#pragma warning restore 1591
