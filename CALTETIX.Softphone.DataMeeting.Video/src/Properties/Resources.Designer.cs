namespace CALTETIX.Softphone.DataMeeting.Video.Properties {
    
    /// <summary>
    /// The video control's frame, header and separator images (Resources.resx).
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CALTETIX.Softphone.DataMeeting.Video.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap Header1 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Header1", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap Header2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Header2", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap Header3 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Header3", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap I_midasi {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("I_midasi", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap V_T_base1 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("V_T_base1", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap V_T_base2 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("V_T_base2", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap V_T_base3 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("V_T_base3", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap V_T_base4 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("V_T_base4", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap V_T_base5 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("V_T_base5", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap V_T_base6 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("V_T_base6", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap V_T_base7 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("V_T_base7", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap V_T_base8 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("V_T_base8", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap V_T_base9 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("V_T_base9", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap separater1 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("separater1", resourceCulture)));
            }
        }
    }
}
