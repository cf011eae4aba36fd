/*
 * Keeps the list of license keys in memory and exposes them to other processes as a remoting
 * singleton. Register publishes the service and calls Initialize, which creates the shared
 * LicenseMgr and loads saved keys from the registry. All state is static, so the single remoted
 * instance and the static helpers see the same key list and manager. Every mutation that succeeds
 * (adding a key, adding or releasing a client, removing a license) writes the whole list back to
 * the registry with a CRC. AddRemoteMAC lets callers add a host's ARP-resolved MAC to the
 * manager's accepted hardware IDs.
 */
using System;
using System.Collections;
using System.Net;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using Microsoft.Win32;
using TorvoTix.UdpEvent;
using ElriNia;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Licensing
{
    public class LicenseService : MarshalByRefObject, ILicenseService
    {
        /// <summary>
        /// Stored under HKLM. The Data value holds the binary-serialized key list, and TickCount
        /// holds the CRC of those bytes, not a tick count.
        /// </summary>
        private const string KEY_NAME = "Software\\TorvoTix\\Licensing\\Service";
        private const string KEY_DATA = "Data";
        private const string KEY_CHECK = "TickCount";

        /// <summary>
        /// Synchronized wrapper, so single calls such as Add and Remove are thread-safe;
        /// enumeration still needs the lock taken in Keys.
        /// </summary>
        private static ArrayList keyList = ArrayList.Synchronized(new ArrayList());
        private static bool initComplete = false;
        private static LicenseMgr mgr = null;
        private static string appName = null;

        /// <summary>
        /// Resolves a destination IPv4 address to a hardware address, writing the MAC into the
        /// buffer behind pMacAddr. On success it returns 0.
        /// </summary>
        [DllImport("Iphlpapi.dll", EntryPoint = "SendARP", SetLastError = true)]
        private static extern uint SendARP(uint DestIP, uint SrcIP, ref uint pMacAddr, ref uint PhyAddrLen);

        public static string ApplicationName
        {
            get { return appName; }
        }

        public static LicenseMgr LicenseManager
        {
            get { return mgr; }
        }

        /// <summary>
        /// Requires Initialize to have run; with mgr still null the access throws and the empty
        /// catch hides it. For "00-18-F3-26-85-03", both that string and "0018F3268503" join
        /// IdList, and HardwareID becomes "0018F3268503".
        /// </summary>
        public static void AddRemoteMAC(string host)
        {
            try
            {
                LogUtil.Log("Fetch MAC Address for " + host);
                string mac = SendArp(host);
                if (mac != null && mac.Length > 0)
                {
                    //can be of type 00-18-F3-26-85-03
                    string sMac = null;
                    // SendArp returns the hyphenated form from BitConverter.ToString. The
                    // hyphenated form is kept as-is, and the hyphen-free form is used for
                    // HardwareID.
                    if (mac.IndexOf('-') > 0)
                    {
                        sMac = mac;
                        mac = mac.Replace("-", "");
                        if (!mgr.IdList.Contains(sMac))
                        {
                            LogUtil.Log("Adding Remote MAC of " + sMac);
                            mgr.IdList.Add(sMac);
                        }
                    }

                    // Case-insensitive, so a HardwareID differing only in letter case is left as
                    // it is.
                    if (string.Compare(mac, mgr.HardwareID, true) != 0)
                    {
                        LogUtil.Log("Setting default Hardware ID to " + mac);
                        mgr.HardwareID = mac;
                    }

                    if (!mgr.IdList.Contains(mac))
                    {
                        LogUtil.Log("Adding Remote MAC of " + mac);
                        mgr.IdList.Add(mac);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the list into a new array under the lock, so callers can iterate it while other
        /// threads change keyList.
        /// </summary>
        public static LicenseKey[] Keys
        {
            get
            {
                LicenseKey[] array = new LicenseKey[keyList.Count];
                lock (keyList)
                {
                    int i = 0;
                    foreach (LicenseKey key in keyList)
                    {
                        array[i] = key;
                        i++;
                    }
                }
                return array;
            }
        }

        /// <summary>
        /// Publishes this type under the URI "LicenseService" in Singleton mode, so every remote
        /// client shares one instance. appName is set before the log line that uses it.
        /// </summary>
        public static void Register(string app)
        {
            appName = app;
            LogUtil.Log("Register License Service for " + appName);
            RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(LicenseService),
                "LicenseService",
                WellKnownObjectMode.Singleton);
            Initialize();
        }

        /// <summary>
        /// Guarded by initComplete, so the manager is created and the registry read only once. Each
        /// instance method calls it first, so a remote call works even before Register.
        /// </summary>
        public static void Initialize()
        {
            if (!initComplete)
            {
                mgr = new LicenseMgr();
                Load();
                initComplete = true;
            }
        }

        /// <summary>
        /// Empties the list first, so the list never holds stale keys. Nothing is loaded unless the
        /// key exists, both values are present, the stored CRC is nonzero and it matches the data.
        /// </summary>
        public static void Load()
        {
            keyList.Clear();
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(KEY_NAME);
            if (rk != null)
            {
                byte[] data = (byte[])rk.GetValue(KEY_DATA, null);
                uint hash = Convert.ToUInt32(rk.GetValue(KEY_CHECK, 0));

                if (data != null && hash != 0)
                {
                    if (hash == LicenseMgr.CRC(data))
                    {
                        MemoryStream stream = new MemoryStream(data);
                        BinaryFormatter formatter = new BinaryFormatter();
                        ArrayList al = (ArrayList)formatter.Deserialize(stream);
                        foreach (object o in al)
                        {
                            LicenseKey key = (LicenseKey)o;
                            // Both branches add the key; the hardware-ID check only changes the
                            // log message.
                            if (mgr.IdList.Contains(key.HardwareId))
                            {
                                keyList.Add(key);
                                LogUtil.Log("LicenseService Add Key " + key);
                            }
                            else
                            {
                                LogUtil.Log("No matching hardware id for key " + key);
                                keyList.Add(key);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the list is empty. Otherwise it serializes the whole ArrayList and
        /// stores the bytes together with their CRC, so Load can verify them.
        /// </summary>
        public static void Save()
        {
            if (keyList.Count > 0)
            {
                RegistryKey rk = Registry.LocalMachine.CreateSubKey(KEY_NAME);
                if (rk != null)
                {
                    MemoryStream stream = new MemoryStream();
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(stream, keyList);
                    byte[] data = stream.GetBuffer();
                    uint hash = LicenseMgr.CRC(data);
                    rk.SetValue(KEY_DATA, data);
                    rk.SetValue(KEY_CHECK, hash);
                    rk.Close();
                }
            }
        }

        public LicenseService()
        {
            Console.WriteLine("Service Created");
        }

        public string GetHardwareId()
        {
            Initialize();
            return mgr.HardwareID;
        }

        /// <summary>
        /// Builds a key from the arguments. An existing key that Equals it returns Success without
        /// being added again; otherwise the key is stored only when hwId is one of the manager's
        /// IDs, and if not the result is InvalidKey.
        /// </summary>
        public RegisterResponses RegisterKey(
            string hwId,
            string serial,
            string part,
            string prodCode,
            uint actCode)
        {
            RegisterResponses ret = RegisterResponses.InvalidKey;

            Initialize();

            LicenseKey key = new LicenseKey();
            key.HardwareId = hwId;
            key.SerialNumber = serial;
            key.PartNumber = part;
            key.ProductCode = prodCode;
            key.ActivationCode = actCode;

            foreach (LicenseKey saved in keyList)
            {
                if (saved.Equals(key))
                {
                    ret = RegisterResponses.Success;
                    return ret;
                }
            }

            // IdList lookup is an exact match, unlike the case-insensitive HardwareID comparison
            // in AddRemoteMAC.
            if (mgr.IdList.IndexOf(hwId) >= 0)
            {
                keyList.Add(key);
                LogUtil.Log("LicenseService Add License Key " + key);
                Save();
                ret = RegisterResponses.Success;
            }

            return ret;
        }

        /// <summary>
        /// The client's ServerId must be a known hardware ID, or the result is InvalidServer. The
        /// key must then match on activation code, hardware ID, serial, product code and part
        /// number, using exact case-sensitive comparisons. No full match leaves the result as
        /// InvalidKey.
        /// </summary>
        public RegisterResponses ValidateKey(ClientKey key)
        {
            RegisterResponses ret = RegisterResponses.InvalidKey;

            Initialize();

            if (mgr.IdList.Contains(key.ServerId))
            {
                LogUtil.Log("LicenseService.Validate Key for " + key.ServerId);

                foreach (LicenseKey current in keyList)
                {
                    if (key.ActivationCode == current.ActivationCode)
                    {
                        if (current.HardwareId.Equals(key.ServerId))
                        {
                            if (current.SerialNumber.Equals(key.SerialNumber))
                            {
                                if (current.ProductCode.Equals(key.ProductCode))
                                {
                                    if (current.PartNumber.Equals(key.PartNumber))
                                    {
                                        // A client already on the key returns Success without
                                        // saving. Otherwise a seat is claimed through AddClient:
                                        // true gives Success and is saved, false gives NoSeats.
                                        if (current.HasClient(key))
                                        {
                                            ret = RegisterResponses.Success;
                                        }
                                        else
                                        {
                                            if (current.AddClient(key))
                                            {
                                                LogUtil.Log("LicenseService Add Client Key " + key);
                                                ret = RegisterResponses.Success;
                                                Save();
                                            }
                                            else
                                            {
                                                ret = RegisterResponses.NoSeats;
                                            }
                                        }
                                        // Stops at the first key that matches on every field, so
                                        // at most one key is checked for seats.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                LogUtil.Log("Server does not have HW Key for " + key.ServerId);
                ret = RegisterResponses.InvalidServer;
            }

            return ret;
        }

        /// <summary>
        /// Matches on activation code plus case-insensitive serial; the lookup helpers below use
        /// the same rule.
        /// </summary>
        public virtual bool HasLicense(string serial, uint actCode)
        {
            bool ret = false;
            Initialize();
            for (int i = 0; i < keyList.Count; i++)
            {
                LicenseKey k = (LicenseKey)keyList[i];
                if (k.ActivationCode == actCode && string.Compare(k.SerialNumber, serial, true) == 0)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Only the first matching key is checked; false means no matching key or that key lacks
        /// clientId.
        /// </summary>
        public virtual bool HasClient(string serial, uint actCode, string clientId)
        {
            bool ret = false;
            Initialize();
            for (int i = 0; i < keyList.Count; i++)
            {
                LicenseKey k = (LicenseKey)keyList[i];
                if (k.ActivationCode == actCode && string.Compare(k.SerialNumber, serial, true) == 0)
                {
                    ret = k.HasClient(clientId);
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Removes the first matching key and persists the list. Breaking right after Remove keeps
        /// the loop from moving on to a shifted index.
        /// </summary>
        public virtual bool RemoveLicense(string serial, uint actCode)
        {
            bool ret = false;
            Initialize();
            for (int i = 0; i < keyList.Count; i++)
            {
                LicenseKey k = (LicenseKey)keyList[i];
                if (k.ActivationCode == actCode && string.Compare(k.SerialNumber, serial, true) == 0)
                {
                    LogUtil.Log("LicenseService Remove License " + k);
                    keyList.Remove(k);
                    Save();
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true only if the first matching key held the client. Later keys with the same
        /// serial and code are never checked.
        /// </summary>
        public virtual bool RemoveClient(string serial, uint actCode, ClientKey client)
        {
            bool ret = false;
            Initialize();
            for (int i = 0; i < keyList.Count; i++)
            {
                LicenseKey k = (LicenseKey)keyList[i];
                if (k.ActivationCode == actCode && string.Compare(k.SerialNumber, serial, true) == 0)
                {
                    if (k.HasClient(client))
                    {
                        LogUtil.Log("LicenseService Remove Client " + client.ClientName + " from " + k);
                        k.ReleaseClient(client);
                        Save();
                        ret = true;
                    }
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns a snapshot array, so remote callers cannot change keyList through it.
        /// </summary>
        public LicenseKey[] GetLicenses()
        {
            Initialize();
            return Keys;
        }

        /// <summary> 
        /// Get MAC Address of Destination IP Address 
        /// </summary> 
        /// <param name="ip">The IP Address of Destination</param> 
        /// <returns></returns> 
        public static string SendArp(string ip)
        {
            try
            {
                uint ret;

                uint dest;
                uint[] mac;

                // Takes the IPv4 address bytes in network order and reinterprets them as a uint in
                // machine byte order, the layout SendARP expects.
                dest = BitConverter.ToUInt32(System.Net.IPAddress.Parse(ip).GetAddressBytes(), 0);

                uint source = 0;
                // Two uints give an 8-byte buffer for a 6-byte MAC, and the length argument tells
                // SendARP how much room there is. A source of 0 leaves the choice of interface to
                // the system.
                mac = new uint[2];
                mac[0] = 255;
                mac[1] = 255;
                uint macPtr = 6;

                ret = SendARP(dest, source, ref mac[0], ref macPtr);
                // A nonzero result is logged in hex and turned into an empty string, which
                // AddRemoteMAC treats as nothing to add.
                if (ret != 0)
                {
                    //return the Erro Code
                    LogUtil.Log(
                    "LicenseService.SendArp Error Code: " +
                    Convert.ToString(ret, 16)
                    );

                    return "";
                }

                // Unpacks the buffer low byte first: mac[0] = 0x2603F318 and mac[1] = 0x0385 give
                // bytes 18 F3 03 26 85 03, in buffer order.
                byte[] dat = new byte[6];
                dat[3] = (byte)((mac[0] >> 24) & 0xFF);
                dat[2] = (byte)((mac[0] >> 16) & 0xFF);
                dat[1] = (byte)((mac[0] >> 8) & 0xFF);
                dat[0] = (byte)(mac[0] & 0xFF);
                dat[5] = (byte)((mac[1] >> 8) & 0xFF);
                dat[4] = (byte)(mac[1] >> 0 & 0xFF);

                // Produces uppercase hex pairs joined by hyphens, such as "18-F3-03-26-85-03".
                string strTem = BitConverter.ToString(dat);

                return strTem;
            }
            catch (Exception e)
            {
                LogUtil.Log("LicenseService.SendArp Error: " + e.Message);
                return "";
            }
        }
    }
}
