/*
 * Holds one product's description for serialization: its name, executable and installer file
 * names, a four-part version kept as separate strings, and flags for update status. Every property
 * reads and writes its backing field directly, with no checks. VersionString is the only derived
 * member: it joins the four parts on get and splits them on set. ToString returns the name.
 */
using System;

namespace UpdaterCommon {
   /// <summary>
   /// For serializing individual products that might get updated.
   /// </summary>
   [Serializable]
   public class Product {
      /// <summary>
      /// All string fields start empty rather than null, so a new Product reports VersionString as
      /// three dots and ToString as an empty string.
      /// </summary>
      private string     _Build         = string.Empty;
      private bool       _CanUpdate     = false;
      private bool       _Downloaded    = false;
      private string     _Executable    = string.Empty;
      private bool       _InstalledApp  = false;
      private string     _Installer     = string.Empty;
      private string     _Major         = string.Empty;
      private string     _Minor         = string.Empty;
      private string     _Name          = string.Empty;
      private string     _OldInstaller  = string.Empty;
      private string     _Revision      = string.Empty;
      private bool       _Updated       = false;

      public string Build {
        get {
            return _Build;
        }
        set {
            _Build = value;
        }
      }
      public bool CanUpdate {
         get {
            return _CanUpdate;
         }
         set {
            _CanUpdate = value;
         }
      }
      public bool Downloaded {
        get {
            return _Downloaded;
        }
        set {
            _Downloaded = value;
        }
      }
      public string Executable {
        get {
            return _Executable;
        }
        set {
            _Executable = value;
        }
      }
      public bool InstalledApp {
         get {
            return _InstalledApp;
         }
         set {
            _InstalledApp = value;
         }
      }
      public string Installer {
        get {
            return _Installer;
        }
        set {
            _Installer = value;
        }
      }
      public string Major {
        get {
            return _Major;
        }
        set {
            _Major = value;
        }
      }
      public string Minor {
        get {
            return _Minor ;
        }
        set {
            _Minor = value;
        }
      }
      public string Name {
        get {
            return _Name;
        }
        set {
            _Name = value;
        }
      }
      public string OldInstaller {
        get {
            return _OldInstaller;
        }
        set {
            _OldInstaller = value;
        }
      }
      public string Revision {
        get {
            return _Revision;
        }
        set {
            _Revision = value;
        }
      }
      public bool Updated {
        get {
            return _Updated;
        }
        set {
            _Updated = value;
        }
      }
      public string VersionString {
        get {
            return string.Format( "{0}.{1}.{2}.{3}", _Major, _Minor, _Build, _Revision );
        }
        set {
            // Parts are neither checked for being numeric nor trimmed. An empty value splits into
            // one empty part, so Major becomes empty while the other three stay 0.
            string [ ] parts = value.Split( '.' );
            // Resetting all four parts first means missing parts become 0, so setting 3.5 gives
            // 3.5.0.0. Parts past the fourth are dropped, so 1.2.3.4.5 gives 1.2.3.4.
            _Major = "0";
            _Minor = "0";
            _Build = "0";
            _Revision = "0";
            if( parts.Length > 0 ) { _Major    = parts [ 0 ]; }
            if( parts.Length > 1 ) { _Minor    = parts [ 1 ]; }
            if( parts.Length > 2 ) { _Build    = parts [ 2 ]; }
            if( parts.Length > 3 ) { _Revision = parts [ 3 ]; }
         }
      }

      public override string ToString() {
         return _Name;
      }
   } // end class
} // end namespace
