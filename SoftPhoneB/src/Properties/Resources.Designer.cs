namespace SoftPhoneB.Properties {
    // The faceplate images that frmPhoneB reads; Resources.resx holds them.
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SoftPhoneB.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap B_close_on {
            get {
                object obj = ResourceManager.GetObject("B_close_on", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap PhoneB_16 {
            get {
                object obj = ResourceManager.GetObject("PhoneB_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap PhoneB_16_60 {
            get {
                object obj = ResourceManager.GetObject("PhoneB_16_60", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap PhoneB_60 {
            get {
                object obj = ResourceManager.GetObject("PhoneB_60", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap PhoneB_Base {
            get {
                object obj = ResourceManager.GetObject("PhoneB_Base", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
