#pragma warning disable 1591
#define LOGGER
using System;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;

namespace Uninstaller
{
    public class Uninstaller
    {
        public enum Errors : int
        {
            E_OK = 0,
            E_EXCEPTION,
            E_GET_INSTALLED_DIRECTORY,
            E_GET_UNINSTALL_KEY,
            E_MANGLE_PRODUCT_CODE,
            E_NEWER_VERSION
        };

        public sealed class RegHive
        {
            private RegHive() { }
            public static UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
            public static UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
        }

        public enum RegSAM
        {
            QueryValue = 0x00000001,
            SetValue = 0x00000002,
            CreateSubKey = 0x00000004,
            EnumerateSubKeys = 0x00000008,
            Notify = 0x00000010,
            CreateLink = 0x00000020,
            WOW64_32Key = 0x00000200,
            WOW64_64Key = 0x00000100,
            WOW64_Res = 0x00000300,
            Read = 0x00020019,
            Write = 0x00020006,
            Execute = 0x00020019,
            AllAccess = 0x000f003f
        }

        public sealed class RegistryWOW6432
        {
            [System.Runtime.InteropServices.DllImport("Advapi32.dll")]
            static extern uint RegOpenKeyEx(UIntPtr hKey, string lpSubKey, uint ulOptions, int samDesired, ref int phkResult);

            [System.Runtime.InteropServices.DllImport("Advapi32.dll")]
            static extern uint RegCloseKey(int hKey);

            [System.Runtime.InteropServices.DllImport("advapi32.dll")]
            public static extern int RegQueryValueEx(
                int hKey, string lpValueName, int lpReserved,
                ref uint lpType, System.Text.StringBuilder lpData, ref uint lpcbData);

            private RegistryWOW6432() { }

            public static string GetRegKey64(UIntPtr inHive, String inKeyName, string inPropertyName)
            {
                return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_64Key, inPropertyName);
            }

            public static string GetRegKey32(UIntPtr inHive, String inKeyName, string inPropertyName)
            {
                return GetRegKey64(inHive, inKeyName, RegSAM.WOW64_32Key, inPropertyName);
            }

            public static string GetRegKey64(UIntPtr inHive, String inKeyName, RegSAM in32or64key, string inPropertyName)
            {
                string functionReturnValue = null;
                int hkey = 0;
                try
                {
                    uint lResult = RegOpenKeyEx(inHive, inKeyName, 0, (int)RegSAM.QueryValue | (int)in32or64key, ref (hkey));
                    if (0 != lResult)
                        return functionReturnValue;
                    uint lpType = 0;
                    uint lpcbData = 1024;
                    System.Text.StringBuilder AgeBuffer = new System.Text.StringBuilder(1024);
                    int r = RegQueryValueEx(hkey, inPropertyName, 0, ref (lpType), AgeBuffer, ref (lpcbData));
                    string Age = AgeBuffer.ToString();
                    functionReturnValue = Age;
                }
                finally
                {
                    if (0 != hkey)
                        RegCloseKey(hkey);
                }
                return functionReturnValue;
            }
        }

        private const int NO_VERSION_CHECK = -1;

        private RegistryKey _HKLM;
        private string _InstalledDirectory;
        private int _InstalledVersion;
        private string _InstalledVersionString;
#if LOGGER
        private AppLogger.Logger Logger;
#endif
        private string _MangledProductCode;
        private string _Message;
        private string _UninstallKey;
        private string _UninstallString;

        private OS_Info.OS_Info _Info;
        private string SETTINGS_SUBPATH;

        public Uninstaller()
        {
            _HKLM = null;
            _InstalledDirectory = string.Empty;
            _InstalledVersion = NO_VERSION_CHECK;
            _InstalledVersionString = string.Empty;
#if LOGGER
            Logger = null;
#endif
            _MangledProductCode = string.Empty;
            _Message = string.Empty;
            _UninstallKey = string.Empty;
            _UninstallString = string.Empty;
            _Info = null;
            SETTINGS_SUBPATH = @"\Sample Vendor";
        }

        public string InstalledDirectory
        {
            get { return _InstalledDirectory; }
        }

        public int InstalledVersion
        {
            get { return _InstalledVersion; }
        }

        public string InstalledVersionString
        {
            get { return _InstalledVersionString; }
        }

        public bool Is64Bit
        {
            get
            {
                if (_Info == null)
                    return IntPtr.Size == 8;
                return _Info.Is64Bit;
            }
        }

        public string MangledProductCode
        {
            get { return _MangledProductCode; }
        }

        public string Message
        {
            get { return _Message; }
        }

        public string SettingsSubpath
        {
            set
            {
                if (!value.StartsWith(@"\"))
                    SETTINGS_SUBPATH = @"\" + value;
                else
                    SETTINGS_SUBPATH = value;
                return;
            }
            get { return SETTINGS_SUBPATH; }
        }

        public string UninstallKey
        {
            get { return _UninstallKey; }
        }

        public string UninstallString
        {
            get { return _UninstallString; }
        }

        public Errors run(string application)
        {
            Errors functionReturnValue;
            try
            {
                return run(application, NO_VERSION_CHECK, true);
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                functionReturnValue = Errors.E_EXCEPTION;
            }
            return functionReturnValue;
        }

        public Errors run(string application, bool uninstall)
        {
            Errors functionReturnValue;
            try
            {
                return run(application, NO_VERSION_CHECK, uninstall);
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                functionReturnValue = Errors.E_EXCEPTION;
            }
            return functionReturnValue;
        }

        public Errors run(string application, int version)
        {
            Errors functionReturnValue;
            try
            {
                return run(application, version, true);
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                functionReturnValue = Errors.E_EXCEPTION;
            }
            return functionReturnValue;
        }

        public Errors run(string application, string version)
        {
            Errors functionReturnValue;
            try
            {
                return run(application, VersionStringToNumber(version), true);
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                functionReturnValue = Errors.E_EXCEPTION;
            }
            return functionReturnValue;
        }

        public Errors run(string application, string version, bool uninstall)
        {
            Errors functionReturnValue;
            try
            {
                return run(application, VersionStringToNumber(version), uninstall);
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                functionReturnValue = Errors.E_EXCEPTION;
            }
            return functionReturnValue;
        }

        public Errors run(string application, int version, bool uninstall)
        {
            Errors result = Errors.E_OK;
            try
            {
                _Info = new OS_Info.OS_Info();
                _InstalledDirectory = string.Empty;
                _InstalledVersion = NO_VERSION_CHECK;
                _MangledProductCode = string.Empty;
                _Message = string.Empty;
                _UninstallKey = string.Empty;
                _UninstallString = string.Empty;
                string logFilename = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + SETTINGS_SUBPATH;
                if (!System.IO.Directory.Exists(logFilename))
                    System.IO.Directory.CreateDirectory(logFilename);
                Logger = new AppLogger.Logger("Uninstaller", logFilename);
                Log("run " + application + " version " + version.ToString() + " uninstall= " + uninstall.ToString());
                Log("IntPtr.Size = " + IntPtr.Size.ToString());
                Log("_Info.Is64Bit = " + _Info.Is64Bit.ToString());
                Log("Is64BitOperatingSystem = " + Environment.Is64BitOperatingSystem.ToString());
                result = run(application, version, uninstall, false);
                if (result != Errors.E_OK)
                    result = run(application, version, uninstall, true);
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                Log("run: " + _Message);
                result = Errors.E_EXCEPTION;
            }
            Log("run: " + result.ToString());
            Logger.Close();
            if (_HKLM != null)
                _HKLM.Close();
            return result;
        }

        public Errors run(string application, int version, bool uninstall, bool _64bitHive)
        {
            Errors result = Errors.E_OK;
            try
            {
                if (_HKLM != null)
                    _HKLM.Close();
                _HKLM = GetBaseKey(_64bitHive);
                result = GetUninstallKey(application, version);
                Log("run: GetUninstallKey() = " + result.ToString());
                if (result != Errors.E_OK)
                    return result;
                result = MangleProductCode();
                Log("run: MangleProductCode() = " + result.ToString());
                if (result != Errors.E_OK)
                    return result;
                if (string.Compare(_InstalledDirectory, string.Empty) == 0)
                {
                    if (_HKLM != null)
                        _HKLM.Close();
                    _HKLM = GetBaseKey(Environment.Is64BitOperatingSystem);
                    result = GetInstalledDirectory(application);
                    Log("run: GetInstalledDirectory() = " + result.ToString());
                }
                if (result != Errors.E_OK)
                    return result;
                if (uninstall)
                {
                    Guid productCode;
                    if (Guid.TryParse(_UninstallKey, out productCode))
                    {
                        Microsoft.VisualBasic.Interaction.Shell("MsiExec.exe /q/x" + _UninstallKey,
                                     Microsoft.VisualBasic.AppWinStyle.NormalFocus, true, -1);
                    }
                    else
                    {
                        _Message = "Invalid product code " + _UninstallKey;
                        result = Errors.E_GET_UNINSTALL_KEY;
                    }
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                Log("run: " + _Message);
                result = Errors.E_EXCEPTION;
            }
            Log("run: " + result.ToString());
            return result;
        }

        private Errors GetInstalledDirectory(string application)
        {
            Errors functionReturnValue = Errors.E_GET_INSTALLED_DIRECTORY;
            try
            {
                RegistryKey FoundProductKey;
                int i;
                string[] PCNames;
                int j;
                string InstalledDirectory;
                RegistryKey UDKey;
                string UserDataKeyName;
                RegistryKey UserDataSubKey;
                int k;
                string[] USKNames;
                InstalledDirectory = string.Empty;
                UserDataKeyName = string.Empty;
                UserDataKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData";
                UDKey = _HKLM.OpenSubKey(UserDataKeyName);
                if (UDKey == null)
                {
                    _Message = "Failed to open " + UserDataKeyName;
                    Log("GetInstalledDirectory: " + _Message);
                    return Errors.E_GET_INSTALLED_DIRECTORY;
                }
                USKNames = UDKey.GetSubKeyNames();
                if (USKNames == null)
                {
                    _Message = "No UserData subkey names found.";
                    Log("GetInstalledDirectory: " + _Message);
                    return Errors.E_GET_INSTALLED_DIRECTORY;
                }
                int loopTo = UDKey.SubKeyCount - 1;
                for (k = 0; k <= loopTo; k++)
                {
                    UserDataSubKey = _HKLM.OpenSubKey(UserDataKeyName + @"\" + USKNames[k]);
                    if (UserDataSubKey == null)
                    {
                        _Message = @"Failed to open UserData\" + USKNames[k];
                        Log("GetInstalledDirectory: " + _Message);
                        return Errors.E_GET_INSTALLED_DIRECTORY;
                    }
                    RegistryKey Components = _HKLM.OpenSubKey(UserDataKeyName + @"\" + USKNames[k] + @"\Components");
                    if (Components == null)
                    {
                        _Message = @"Failed to open UserData\" + USKNames[k] + @"\Components";
                        Log("GetInstalledDirectory: " + _Message);
                        return Errors.E_GET_INSTALLED_DIRECTORY;
                    }
                    PCNames = Components.GetSubKeyNames();
                    if (PCNames == null)
                    {
                        _Message = "No Components subkey names found.";
                        Log("GetInstalledDirectory: " + _Message);
                        return Errors.E_GET_INSTALLED_DIRECTORY;
                    }
                    j = Array.IndexOf(PCNames, _MangledProductCode);
                    if (j >= 0)
                    {
                        FoundProductKey = _HKLM.OpenSubKey(UserDataKeyName + @"\" + USKNames[k] + @"\Components\" + PCNames[j]);
                        if (FoundProductKey == null)
                        {
                            _Message = "Failed to open " + USKNames[k] + @"\Components\" + PCNames[j];
                            Log("GetInstalledDirectory: " + _Message);
                            return Errors.E_GET_INSTALLED_DIRECTORY;
                        }
                        InstalledDirectory = Conversions.ToString(FoundProductKey.GetValue(_MangledProductCode, string.Empty));
                        if (string.Compare(InstalledDirectory, string.Empty) != 0)
                        {
                            j = InstalledDirectory.IndexOf(application);
                            if (j >= 0)
                            {
                                j = InstalledDirectory.IndexOf(@"\", j);
                                if (j >= 0)
                                {
                                    _InstalledDirectory = InstalledDirectory.Substring(0, j + 1);
                                    return Errors.E_OK;
                                }
                            }
                            else
                            {
                                _InstalledDirectory = InstalledDirectory;
                                return Errors.E_OK;
                            }
                        }
                    }
                    var loopTo1 = Components.SubKeyCount - 1;
                    for (i = 0; i <= loopTo1; i++)
                    {
                        FoundProductKey = _HKLM.OpenSubKey(UserDataKeyName + @"\" + USKNames[k] + @"\Components\" + PCNames[i]);
                        if (FoundProductKey == null)
                        {
                            _Message = "Failed to open " + USKNames[k] + @"\Components\" + PCNames[i];
                            Log("GetInstalledDirectory: " + _Message);
                            return Errors.E_GET_INSTALLED_DIRECTORY;
                        }
                        InstalledDirectory = Conversions.ToString(FoundProductKey.GetValue(_MangledProductCode, string.Empty));
                        if (string.Compare(InstalledDirectory, string.Empty) != 0)
                        {
                            j = InstalledDirectory.IndexOf(application);
                            if (j >= 0)
                            {
                                j = InstalledDirectory.IndexOf(@"\", j);
                                if (j >= 0)
                                {
                                    _InstalledDirectory = InstalledDirectory.Substring(0, j + 1);
                                    return Errors.E_OK;
                                }
                            }
                            else
                            {
                                _InstalledDirectory = InstalledDirectory;
                                return Errors.E_OK;
                            }
                        }
                    }
                }
                _Message = application + " not found.";
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                Log("GetInstalledDirectory: " + _Message);
                functionReturnValue = Errors.E_EXCEPTION;
            }
            return functionReturnValue;
        }

        private Errors GetUninstallKey(string productName, int version)
        {
            Errors result = Errors.E_OK;
            try
            {
                result = GetUninstallKey(productName, version, true);
                if (result != Errors.E_OK)
                {
                    Log("GetUninstallKey(productName, version, True) returned " + result.ToString());
                    result = GetUninstallKey(productName, version, false);
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                Log("GetUninstallKey: " + _Message);
                result = Errors.E_EXCEPTION;
            }
            return result;
        }

        private Errors GetUninstallKey(string productName, int version, bool CheckForProductCode)
        {
            int foundVersion = default;
            Errors result;
            Errors functionReturnValue = Errors.E_GET_UNINSTALL_KEY;
            try
            {
                int i;
                string[] names;
                RegistryKey subKey;
                string UninstallKeyName;
                string value;
                UninstallKeyName = string.Empty;
                value = string.Empty;
                UninstallKeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                RegistryKey UninstallKey = _HKLM.OpenSubKey(UninstallKeyName);
                if (UninstallKey == null)
                {
                    _Message = "Failed to open " + UninstallKeyName;
                    Log("GetUninstallKey: " + _Message);
                    return Errors.E_GET_UNINSTALL_KEY;
                }
                if (UninstallKey.SubKeyCount < 1)
                {
                    _Message = "No subkeys found.";
                    Log("GetUninstallKey: " + _Message);
                    return Errors.E_GET_UNINSTALL_KEY;
                }
                string[] UninstallNames = UninstallKey.GetSubKeyNames();
                if (UninstallNames == null)
                {
                    _Message = "No subkey names found.";
                    Log("GetUninstallKey: " + _Message);
                    return Errors.E_GET_UNINSTALL_KEY;
                }
                int loopTo = UninstallKey.SubKeyCount - 1;
                for (i = 0; i <= loopTo; i++)
                {
                    subKey = _HKLM.OpenSubKey(UninstallKeyName + @"\" + UninstallNames[i]);
                    if (subKey == null)
                    {
                        _Message = "Failed to open subkey " + UninstallNames[i];
                        Log("GetUninstallKey: " + _Message);
                        return Errors.E_GET_UNINSTALL_KEY;
                    }
                    value = Conversions.ToString(subKey.GetValue("DisplayName", string.Empty));
                    if (string.Compare(value, productName) == 0)
                    {
                        if (!CheckForProductCode || LooksLikeProductCode(UninstallNames[i]))
                        {
                            value = Conversions.ToString(subKey.GetValue("DisplayVersion", string.Empty));
                            if (value.Length > 0)
                            {
                                _InstalledVersionString = value;
                                foundVersion = VersionStringToNumber(value);
                                _InstalledVersion = foundVersion;
                            }
                            if (version > NO_VERSION_CHECK)
                            {
                                if (value.Length > 0)
                                {
                                    if (foundVersion >= version)
                                    {
                                        _Message = "Installed version newer than specified.";
                                        Log("GetUninstallKey: " + _Message);
                                        return Errors.E_NEWER_VERSION;
                                    }
                                }
                                else
                                {
                                    _Message = "DisplayVersion not found.";
                                    Log("GetUninstallKey: " + _Message);
                                    return Errors.E_GET_UNINSTALL_KEY;
                                }
                            }
                            _UninstallKey = UninstallNames[i];
                            value = Conversions.ToString(subKey.GetValue("UninstallString", string.Empty));
                            if (value.Length > 0)
                            {
                                _UninstallString = value;
                                _InstalledDirectory = Conversions.ToString(subKey.GetValue("InstallLocation", string.Empty));
                            }
                            else
                            {
                                _Message = "UninstallString not found.";
                                Log("GetUninstallKey: " + _Message);
                                return Errors.E_GET_UNINSTALL_KEY;
                            }
                            result = Errors.E_OK;
                            return result;
                        }
                    }
                }
                if (i == UninstallKey.SubKeyCount)
                {
                    _Message = productName + " not found.";
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                Log("GetUninstallKey: " + _Message);
                functionReturnValue = Errors.E_EXCEPTION;
            }
            return functionReturnValue;
        }

        private void Log(string s)
        {
            try
            {
                Logger.Log(s);
            }
            catch (Exception)
            {
            }
        }

        private bool LooksLikeProductCode(string s)
        {
            try
            {
                if (s.Length == 38)
                {
                    if (string.Compare(Conversions.ToString(s[0]), "{") == 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("LooksLikeProductCode: " + ex.Message);
            }
            return false;
        }

        private Errors MangleProductCode()
        {
            Errors result = Errors.E_MANGLE_PRODUCT_CODE;
            try
            {
                if (_UninstallKey.Length == 38)
                {
                    //        0    5         0    5         0    5         0    5         0    5         0    5
                    // Input {XXXXXXXX-YYYY-YYYY-YYYY-YYYYYYYYYYYY}
                    // Output XXXXXXXXYYYYYYYYYYYYYYYYYYYYYYYY
                    StringBuilder sb = new StringBuilder(string.Empty);
                    sb.Append(_UninstallKey.Substring(8, 1));
                    sb.Append(_UninstallKey.Substring(7, 1));
                    sb.Append(_UninstallKey.Substring(6, 1));
                    sb.Append(_UninstallKey.Substring(5, 1));
                    sb.Append(_UninstallKey.Substring(4, 1));
                    sb.Append(_UninstallKey.Substring(3, 1));
                    sb.Append(_UninstallKey.Substring(2, 1));
                    sb.Append(_UninstallKey.Substring(1, 1));

                    sb.Append(_UninstallKey.Substring(13, 1));
                    sb.Append(_UninstallKey.Substring(12, 1));
                    sb.Append(_UninstallKey.Substring(11, 1));
                    sb.Append(_UninstallKey.Substring(10, 1));

                    sb.Append(_UninstallKey.Substring(18, 1));
                    sb.Append(_UninstallKey.Substring(17, 1));
                    sb.Append(_UninstallKey.Substring(16, 1));
                    sb.Append(_UninstallKey.Substring(15, 1));

                    sb.Append(_UninstallKey.Substring(21, 1));
                    sb.Append(_UninstallKey.Substring(20, 1));
                    sb.Append(_UninstallKey.Substring(23, 1));
                    sb.Append(_UninstallKey.Substring(22, 1));

                    sb.Append(_UninstallKey.Substring(26, 1));
                    sb.Append(_UninstallKey.Substring(25, 1));
                    sb.Append(_UninstallKey.Substring(28, 1));
                    sb.Append(_UninstallKey.Substring(27, 1));

                    sb.Append(_UninstallKey.Substring(30, 1));
                    sb.Append(_UninstallKey.Substring(29, 1));
                    sb.Append(_UninstallKey.Substring(32, 1));
                    sb.Append(_UninstallKey.Substring(31, 1));

                    sb.Append(_UninstallKey.Substring(34, 1));
                    sb.Append(_UninstallKey.Substring(33, 1));
                    sb.Append(_UninstallKey.Substring(36, 1));
                    sb.Append(_UninstallKey.Substring(35, 1));
                    _MangledProductCode = sb.ToString();
                    result = Errors.E_OK;
                }
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                Log("MangleProductCode: " + _Message);
                result = Errors.E_EXCEPTION;
            }
            return result;
        }

        private int VersionStringToNumber(string input)
        {
            int partCount;
            int functionReturnValue;
            int sum = 0;
            int part = 0;
            int sign = 1;
            partCount = 0;
            try
            {
                int i = 0;
                if (input.Length > 1)
                {
                    if (string.Compare(Conversions.ToString(input[i]), "-") == 0)
                    {
                        sign = -1;
                        i = i + 1;
                    }
                }
                // Major and minor version take three decimal places each, so 6.10 follows 6.2.
                while (i < input.Length && partCount < 2)
                {
                    if (char.IsDigit(input[i]))
                    {
                        part = part * 10;
                        part = part + (int)Conversion.Val(input[i]);
                    }
                    else if (string.Compare(Conversions.ToString(input[i]), ".") != 0)
                    {
                        return 0;
                    }
                    i = i + 1;
                    if (i == input.Length || input[i - 1] == '.')
                    {
                        sum = sum * 1000 + part;
                        part = 0;
                        partCount = partCount + 1;
                    }
                }
                for (; partCount < 2; partCount++)
                    sum = sum * 1000;
            }
            catch (Exception ex)
            {
                _Message = ex.Message;
                Log("VersionStringToNumber: " + _Message);
                return -1;
            }
            return sum * sign;
        }

        private RegistryKey GetBaseKey(bool _64)
        {
            RegistryKey result = null;
            try
            {
                if (_64)
                    result = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                else
                    result = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }
            catch (Exception ex)
            {
                Log("GetBaseKey: " + ex.Message);
            }
            return result;
        }
    }

}
