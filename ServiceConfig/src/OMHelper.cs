using System;
using System.IO;
using System.Threading;
using ElriNia;
using OandM;
using TorvoTix.UdpEvent;

namespace ServiceConfig
{
    /// <summary>
    /// Fetches the PBX's service (feature access) codes over O&M through OandM.OMLib, as the CTI
    /// server does: register with the O&M login, ask for the service code list, and set each
    /// feature whose programming number matches. The result is kept in DataPath, and the time of
    /// that file is the last fetch.
    /// </summary>
    internal static class OMHelper
    {
        private const string OM_FILE = "OMSettings.xml";
        private const int REGISTER_WAIT = 10000;
        private const int CODES_WAIT = 60000;

        private static OMLib om;
        private static ConfigSettings current;
        private static int result;
        private static ServiceCodeDef[] codes;
        private static AutoResetEvent answered = new AutoResetEvent(false);

        /// <summary>
        /// The folder for the fetched settings; Program sets it at start.
        /// </summary>
        internal static string DataPath = string.Empty;

        private static string FilePath
        {
            get { return Path.Combine(DataPath, OM_FILE); }
        }

        /// <summary>
        /// The codes of the last fetch, or the defaults when there was none.
        /// </summary>
        internal static ConfigSettings CurrentSettings
        {
            get
            {
                if (current == null)
                {
                    current = File.Exists(FilePath) ? ConfigSettings.Load(FilePath) : new ConfigSettings();
                }
                return current;
            }
        }

        /// <summary>
        /// DateTime.MinValue when nothing was fetched yet.
        /// </summary>
        internal static DateTime LastFetchTime
        {
            get { return File.Exists(FilePath) ? File.GetLastWriteTime(FilePath) : DateTime.MinValue; }
        }

        internal static bool FetchOMInfo(string ip, int port, string user, string password)
        {
            if (om == null)
            {
                om = new OMLib();
                om.OnSetResult += delegate(int rc, int funcId) { result = rc; answered.Set(); };
                om.OnServiceCodeResult += delegate(int rc, ServiceCodeDef[] list) { result = rc; codes = list; answered.Set(); };
            }
            lock (om)
            {
                // Destination 4 first; a PBX that answers "invalid destination" is tried on 1 to 7.
                int rc = Request(delegate { return om.Register(ip, port.ToString(), false, 4, user, password); }, REGISTER_WAIT);
                for (uint dest = 1; rc == (int)OMErrorCodes.Destination && dest < 8; dest++)
                {
                    rc = Request(delegate { return om.Register(ip, port.ToString(), false, dest, user, password); }, REGISTER_WAIT);
                }
                if (rc != OMLib.OM_OK)
                {
                    LogUtil.Log("OMHelper: O&M register to {0}:{1} failed with {2}", ip, port, rc);
                    return false;
                }
                codes = null;
                rc = Request(om.GetServiceCodes, CODES_WAIT);
                if (rc != OMLib.OM_OK || codes == null)
                {
                    LogUtil.Log("OMHelper: GetServiceCodes failed with {0}", rc);
                    return false;
                }
                ConfigSettings settings = CurrentSettings;
                foreach (FeatureCode fc in settings.AllFeatureCodes)
                {
                    string progNo = Convert.ToInt32(fc.Feature).ToString();
                    foreach (ServiceCodeDef code in codes)
                    {
                        if (code.ProgNo == progNo)
                        {
                            fc.AccessCode = code.ServiceCode;
                        }
                    }
                }
                settings.SaveSettings(FilePath);
                LogUtil.Log("OMHelper: {0} service codes fetched from {1}", codes.Length, ip);
                return true;
            }
        }

        /// <summary>
        /// Sends one request and waits for its answer; the call's own error, or a timeout, is
        /// returned as is.
        /// </summary>
        private static int Request(Func<int> call, int wait)
        {
            answered.Reset();
            int rc = call();
            if (rc != OMLib.OM_OK)
            {
                return rc;
            }
            return answered.WaitOne(wait) ? result : (int)OMErrorCodes.Timeout;
        }
    }
}
