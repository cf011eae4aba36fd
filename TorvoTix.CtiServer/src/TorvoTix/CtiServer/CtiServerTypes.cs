using System;
using Microsoft.Win32;

namespace TorvoTix.CtiServer
{
    // Small types the CTI server's files use and no file declares: result codes compared with the
    // int results of the TSP and of the softphone engine, and the OS facts CtiManager reads.

    /// <summary>Result of the softphone engine's calls; 0 is success.</summary>
    public static class CygnusError
    {
        public const int TERR_NONE = 0;
    }

    /// <summary>Call kind of a softphone engine call (CallDescriptor.Kind); the engine's own kinds
    /// are BraviRia.CTI_SERVICE_CALL_KIND, the conference call follows them.</summary>
    public static class CallKind
    {
        public const int Conference = 3;
    }

    /// <summary>Status the TSP reports with a failed call request.</summary>
    public enum CallErrReturn
    {
        NONE = 0,
        TRUNK_UNAVAILABLE = 1,
    }

    /// <summary>Origin detail handed with a call state when the origin is not known.</summary>
    public enum CallOriginations
    {
        ORIG_UNKNOWN = 0,
    }

    public enum SpeedDialStatus
    {
        SpeedDial_Success = 0,
        SpeedDial_InvalidType = 1,
    }

    public enum OneTouchStatus
    {
        OneTouch_Success = 0,
        OneTouch_Failed = 1,
    }

    /// <summary>The call privilege needed to end a call: owner (LINECALLPRIVILEGE_OWNER).</summary>
    public enum PrivilegeTypes
    {
        Terminate = 4,
    }

    /// <summary>Call completion modes (LINECALLCOMPLMODE_*).</summary>
    public enum CompleteCallTypes
    {
        Camp = 1,
        Callback = 2,
        CallbackRequest = 8,
    }

    /// <summary>Softphone engine licence types.</summary>
    public enum LicenseType
    {
        TYPE_CYGUSER_NML_CONSOLE = 0,
    }

    /// <summary>Facts about the operating system (as 014's OS_Info).</summary>
    public static class OSVersionInfo
    {
        public enum SoftwareArchitecture { Unknown = 0, X86 = 1, X64 = 2 }

        public static int MajorVersion
        {
            get { return Environment.OSVersion.Version.Major; }
        }

        public static SoftwareArchitecture OSBits
        {
            get { return Environment.Is64BitOperatingSystem ? SoftwareArchitecture.X64 : SoftwareArchitecture.X86; }
        }

        /// <summary>Windows release name (6.0 "Windows Vista", 6.1 "Windows 7"); other systems give their platform. Read by 075 frmConfig.</summary>
        public static string Name
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                if (os.Platform != PlatformID.Win32NT)
                    return os.Platform.ToString();
                if (os.Version.Major == 6 && os.Version.Minor == 0)
                    return "Windows Vista";
                if (os.Version.Major == 6 && os.Version.Minor == 1)
                    return "Windows 7";
                return "Windows NT " + os.Version.Major + "." + os.Version.Minor;
            }
        }
    }

    /// <summary>Registry hives, as in 014's Uninstaller.RegHive.</summary>
    public sealed class RegHive
    {
        private RegHive() { }
        public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
        public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
    }

    /// <summary>
    /// Reads a string value from the 64-bit view of the registry, as 014's RegistryWOW6432 does,
    /// through RegistryKey.OpenBaseKey; null when the key or value is missing.
    /// </summary>
    public static class RegistryWow64
    {
        public static string GetRegKey64(UIntPtr inHive, string inKeyName, string inPropertyName)
        {
            RegistryHive hive = inHive == RegHive.HKEY_CURRENT_USER ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            using (RegistryKey key = baseKey.OpenSubKey(inKeyName))
            {
                object value = key == null ? null : key.GetValue(inPropertyName);
                return value == null ? null : value.ToString();
            }
        }
    }
}
