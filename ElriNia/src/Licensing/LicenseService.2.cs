/*
 * Keeps this machine's license keys in a static, process-wide list, persists that list to the
 * local-machine registry with a CRC check value, and serves it to other processes as a .NET
 * Remoting singleton. Register publishes the service and calls Initialize, which creates the
 * LicenseMgr and loads the stored keys once. Every instance method also calls Initialize, so the
 * first remote call works even without Register. A license is added only for a hardware id found
 * in the manager's IdList, and AddRemoteMAC can add a remote host's MAC address to that list
 * through an ARP lookup. Methods that change the list call Save straight away.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using TorvoTix.UdpEvent;

namespace Licensing
{
    public class LicenseService : MarshalByRefObject, ILicenseService
    {
        /// <summary>
        /// KEY_DATA holds the binary-serialized key list and KEY_CHECK holds its CRC, both under
        /// this HKLM subkey.
        /// </summary>
        const string KEY_NAME = @"Software\TorvoTix\Licensing\Service";
        const string KEY_DATA = "Data";
        const string KEY_CHECK = "TickCount";

        /// <summary>
        /// Shared by every instance and every remote call. The Synchronized wrapper guards single
        /// operations, and Keys also locks while it copies.
        /// </summary>
        static ArrayList keyList = ArrayList.Synchronized(new ArrayList());
        static bool initComplete = false;
        static LicenseMgr mgr = null;
        static string appName = null;

        [DllImport("Iphlpapi.dll", EntryPoint="SendARP", SetLastError=true)]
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
        /// Requires Initialize to have run first. While mgr is still null, the first use of it
        /// throws, and the empty catch means nothing is added and nothing is logged after the first
        /// line.
        /// </summary>
        public static void AddRemoteMAC(string host)
        {
            try
            {
                LogUtil.Log("Fetch MAC Address for " + host);

                string mac = SendArp(host);
                if (mac != null && mac.Length > 0)
                {
                    string tempId = null;
                    // A hyphenated MAC such as 11-22-33-44-55-66 is stored both as written and as
                    // 112233445566, and the bare form becomes the HardwareID, compared without
                    // regard to case.
                    if (mac.IndexOf('-') > 0)
                    {
                        tempId = mac;
                        mac = mac.Replace("-", "");

                        if (!mgr.IdList.Contains(tempId))
                        {
                            LogUtil.Log("Adding Remote MAC of " + tempId);
                            mgr.IdList.Add(tempId);
                        }
                    }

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
            catch { }
        }

        public static LicenseKey[] Keys
        {
            get
            {
                // Returns a copy, so callers and remote clients cannot add or remove entries of
                // keyList through the array.
                LicenseKey[] keys = new LicenseKey[keyList.Count];
                int i;

                lock (keyList)
                {
                    i = 0;
                    foreach (LicenseKey key in keyList)
                    {
                        keys[i] = key;
                        i++;
                    }
                }
                return keys;
            }
        }

        public static void Register(string app)
        {
            appName = app;
            LogUtil.Log("Register License Service for " + appName);
            // Publishes the type at the URI LicenseService in Singleton mode, so all remote
            // clients share one server object; its state lives in the static fields.
            RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(LicenseService),
                "LicenseService",
                WellKnownObjectMode.Singleton
                );

            Initialize();
        }

        public static void Initialize()
        {
            // Runs once per process. Later calls return at once, so Load is not repeated, and a
            // reload needs an explicit Load call.
            if (!initComplete)
            {
                mgr = new LicenseMgr();
                LicenseService.Load();
                initComplete = true;
            }
        }

        public static void Load()
        {
            keyList.Clear();

            RegistryKey root = Registry.LocalMachine.OpenSubKey(KEY_NAME);
            if (root != null)
            {
                byte[] temp = (byte[])root.GetValue(KEY_DATA, null);
                uint check = (uint) Convert.ToUInt32(root.GetValue(KEY_CHECK, 0));

                // The data is used only when the stored check is non-zero and equals
                // LicenseMgr.CRC of the bytes. A missing value, a zero or a mismatch leaves the
                // list empty.
                if ((null != temp) && (check != 0) && (check == LicenseMgr.CRC(temp)))
                {
                    MemoryStream stream = new MemoryStream(temp);
                    BinaryFormatter f = new BinaryFormatter();
                    ArrayList keys = (ArrayList)f.Deserialize(stream);

                    foreach (LicenseKey key in keys)
                    {
                        // Both branches add the key; the hardware id match only changes the log
                        // message.
                        if (mgr.IdList.Contains(key.HardwareId))
                        {
                            keyList.Add(key);
                            LogUtil.Log("LicenseService Add Key " + key.ToString());
                        }
                        else
                        {
                            LogUtil.Log("No matching hardware id for key " + key.ToString());
                            keyList.Add(key);
                        }
                    }
                }
            }
        }

        public static void Save()
        {
            // With an empty list nothing is written, and any values already in the registry stay
            // as they are.
            if (keyList.Count > 0)
            {
                RegistryKey root = Registry.LocalMachine.CreateSubKey(KEY_NAME);
                if (root != null)
                {
                    MemoryStream stream = new MemoryStream();
                    BinaryFormatter f = new BinaryFormatter();
                    f.Serialize(stream, keyList);
                    // The CRC is taken over the same byte array that is stored, so Load compares
                    // it against identical bytes.
                    byte[] temp = stream.GetBuffer();
                    uint check = LicenseMgr.CRC(temp);
                    root.SetValue(KEY_DATA, temp);
                    root.SetValue(KEY_CHECK, check);
                    root.Close();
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
            return (mgr.HardwareID);
        }

        // Create License
        public RegisterResponses RegisterKey(string hwId, string serial, string part, string prodCode, uint actCode)
        {
            RegisterResponses resp = RegisterResponses.InvalidKey;

            Initialize();

            LicenseKey newKey = new LicenseKey();
            newKey.HardwareId = hwId;
            newKey.SerialNumber = serial;
            newKey.PartNumber = part;
            newKey.ProductCode = prodCode;
            newKey.ActivationCode = actCode;

            // An identical key, as LicenseKey.Equals decides, counts as success without another
            // save.
            foreach (LicenseKey key in keyList)
            {
                if (key.Equals(newKey))
                {
                    return (RegisterResponses.Success);
                }
            }

            // IndexOf uses ordinal string equality, so the hardware id must match an IdList entry
            // exactly, including case; otherwise the result stays InvalidKey.
            if (mgr.IdList.IndexOf(hwId) >= 0)
            {
                keyList.Add(newKey);
                LogUtil.Log("LicenseService Add License Key " + newKey.ToString());

                // Save Registry Entry
                LicenseService.Save();
                resp = RegisterResponses.Success;
}



            return (resp);
        }

        // Create Client

        public RegisterResponses ValidateKey(ClientKey key)
        {
            RegisterResponses resp = RegisterResponses.InvalidKey;

            Initialize();

            // A server id that is not in IdList gives InvalidServer. A known id with no license
            // matching all five fields keeps the starting InvalidKey.
            if (mgr.IdList.Contains(key.ServerId))
            {
                LogUtil.Log("LicenseService.Validate Key for " + key.ServerId);

                foreach (LicenseKey lKey in keyList)
                {
                    // These fields are compared with case-sensitive string Equals, unlike the
                    // case-insensitive serial match in HasLicense and the methods after it.
                    if ((key.ActivationCode == lKey.ActivationCode) &&
                        (lKey.HardwareId.Equals(key.ServerId))  && (lKey.SerialNumber.Equals(key.SerialNumber)) &&
                        (lKey.ProductCode.Equals(key.ProductCode))  &&  (lKey.PartNumber.Equals(key.PartNumber)))
                    {
                        // The first matching license decides. An existing client gives Success, a
                        // newly added one gives Success and is saved, and a refused add gives
                        // NoSeats.
                        if (lKey.HasClient(key))
                        {
                            resp = RegisterResponses.Success;
                            break;
                        }
                        else if (lKey.AddClient(key))
                        {
                            LogUtil.Log("LicenseService Add Client Key " + key.ToString());
                            resp = RegisterResponses.Success;

                            // Save Registry Entry
                            LicenseService.Save();
                            break;
                        }
                        else
                        {
                            resp = RegisterResponses.NoSeats;
                            break;
                        }
                    }
                }
            }
            else
            {
                LogUtil.Log("Server does not have HW Key for " + key.ServerId);
                resp = RegisterResponses.InvalidServer;
            }



            return (resp);
        }

        public virtual bool HasLicense(string serial, uint actCode)
        {
            bool result = false;

            Initialize();

            // Serial numbers match without regard to case, and the first key with the same
            // activation code and serial decides.
            for (int i=0; i<keyList.Count; i++)
            {
                LicenseKey key = (LicenseKey)keyList[i];
                if ((key.ActivationCode == actCode) &&
                    (0 == string.Compare(key.SerialNumber, serial,true)))
                {
                    result = true;
                    break;
                }
            }

            return (result);
        }

        public virtual bool HasClient(string serial, uint actCode, string clientId)
        {
            bool result = false;

            Initialize();

            for (int i=0; i<keyList.Count; i++)
            {
                LicenseKey key = (LicenseKey)keyList[i];
                if ((key.ActivationCode == actCode) &&
                    (0 == string.Compare(key.SerialNumber, serial,true)))
                {
                    // Returns this key's answer even when it is false; a second key with the same
                    // serial and code is never checked.
                    result = key.HasClient(clientId);
                    break;
                }
            }

            return (result);
        }

        public virtual bool RemoveLicense(string serial, uint actCode)
        {
            bool result = false;

            Initialize();

            for (int i=0; i<keyList.Count; i++)
            {
                LicenseKey key = (LicenseKey)keyList[i];
                if ((key.ActivationCode == actCode) &&
                    (0 == string.Compare(key.SerialNumber, serial,true)))
                {
                    LogUtil.Log("LicenseService Remove License " + key.ToString());
                    // The loop breaks right after Remove, so the shifted indexes are never read.
                    keyList.Remove(key);

                    // Save Registry Entry
                    LicenseService.Save();
                    result = true;
                    break;
                }
            }

            return (result);
        }

        public virtual bool RemoveClient(string serial, uint actCode, ClientKey client)
        {
            bool result = false;

            Initialize();

            for (int i=0; i<keyList.Count; i++)
            {
                LicenseKey key = (LicenseKey)keyList[i];

                if ((key.ActivationCode == actCode) &&
                    (0 == string.Compare(key.SerialNumber, serial,true)))
                {
                    // If the key does not hold this client, the search ends, returning false with
                    // no save.
                    if (!key.HasClient(client)) break;

                    LogUtil.Log("LicenseService Remove Client " + client.ClientName + " from " + key.ToString());

                    key.ReleaseClient(client);

                    // Save Registry Entry
                    LicenseService.Save();
                    result = true;
                    break;
                }
            }

            return (result);
        }

        public LicenseKey[] GetLicenses()
        {
            Initialize();
            return (Keys);
        }

        public static string SendArp(string ip)
        {
            try
            {
                uint UL_ERROR, DestIP, SrcIP;
                uint[] MacAddr = new uint[2];
                uint PhyAddrLen;
                string str;

                // GetAddressBytes gives the bytes in network order, and BitConverter keeps them in
                // that order in memory on little-endian hardware, which is the form SendARP takes
                // for its address.
                DestIP = BitConverter.ToUInt32(System.Net.IPAddress.Parse(ip).GetAddressBytes(), 0);
                SrcIP = 0;
                // The MAC buffer is two uints, eight bytes, which is enough for the six-byte
                // address. PhyAddrLen passes in 6, and SendARP updates it with the length it
                // returns.
                MacAddr[0] = 0xFF;
                MacAddr[1] = 0xFF;

                PhyAddrLen = 6;

                UL_ERROR = SendARP(DestIP, SrcIP, ref MacAddr[0], ref PhyAddrLen);
                // Any non-zero result is logged in hex and returns an empty string, which
                // AddRemoteMAC treats as no address.
                if (UL_ERROR != 0)
                {
                    LogUtil.Log("LicenseService.SendArp Error Code: " + Convert.ToString(UL_ERROR, 16));
                    return ("");
                }

                byte[] abyMacAddr = new byte[6];
                // Unpacks little-endian bytes. If MacAddr[0] is 0x44332211 and MacAddr[1] is
                // 0x6655, the bytes are 11 22 33 44 55 66, and BitConverter.ToString returns
                // 11-22-33-44-55-66.
                abyMacAddr[3] = (byte)((MacAddr[0] >> 24));
                abyMacAddr[2] = (byte)((MacAddr[0] >> 16));
                abyMacAddr[1] = (byte)((MacAddr[0] >> 8));
                abyMacAddr[0] = (byte)(MacAddr[0]);
                abyMacAddr[5] = (byte)((MacAddr[1] >> 8));
                abyMacAddr[4] = (byte)(MacAddr[1]);

                str = BitConverter.ToString(abyMacAddr);
                return (str);
            }
            catch (Exception ex)
            {
                LogUtil.Log("LicenseService.SendArp Error: " + ex.Message);
                return ("");
            }
        }
    }
}
