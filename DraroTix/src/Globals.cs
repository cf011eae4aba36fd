/*
 * Holds the process-wide state of the service as static fields that other code reads and assigns
 * directly. These cover the paths, the port, the telephony provider, the hosted servers and the
 * handlers subscribed to directory and user events. InitGlobals must run before the path, port and
 * provider fields are used, because they stay null or zero until it sets them. It also creates the
 * backup folder and points the log utility at the work folder.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using ElriNia;
using Microsoft.Win32;
using TorvoTix.Directory;
using TorvoTix.QuickMessage;
using TorvoTix.UdpEvent;

namespace DraroTix
{
    /// <summary>
    /// The service's shared state: its folders, port and provider, the servers it hosts and the
    /// handlers it has hooked.
    /// </summary>
    internal static class Globals
    {
        internal const string SERVICE_KEY = @"Software\TorvoTix\CtiService";

        /// <summary>
        /// Stays null when the event source could not be opened, so anything writing to it has to
        /// check for null first.
        /// </summary>
        internal static EventLog EventLog1;
        internal static ServiceController SC;

        internal static string AppDataPath;
        internal static string ProgFilesPath;
        internal static string WorkPath;
        internal static string BackupPath;
        internal static string BackupIniFile;

        internal static int remoteServerPort;
        internal static bool UseMachineName;
        internal static string TapiProvider;

        internal static ICtiManager elriniaManager;
        internal static DeviceDescriptorList devListCached;
        internal static QMsgServiceImpl QMsgProvider;
        internal static PresenceServer.PresenceServer myPresenceServer;
        internal static ProfilesManager.ProfilesServer myProfilesServer;
        internal static CtiClientCommon.VoicemailHandler myVmHandler;
        /// <summary>
        /// Wrapped with Hashtable.Synchronized, so single adds and removes from different threads
        /// are serialized; enumerating it still requires locking its SyncRoot.
        /// </summary>
        internal static Hashtable OpenMailboxes = Hashtable.Synchronized(new Hashtable());

        internal static bool myPresenceReady;
        internal static bool ServerShutdownComplete = true;
        internal static bool ProfilesServerShutdownComplete = true;
        internal static bool vmHandlerShutdownComplete = true;

        internal static readonly object FwdLock = new object();

        internal static EntryChangedEvent dirEntryChangedHandler;
        internal static EntriesMergedEvent dirMergedHandler;
        internal static ExtensionNamesEvent ExtNamesHandler;
        internal static CtiUserEvent UserAddedHandler;
        internal static CtiUserEvent UserChangedHandler;
        internal static CtiUserEvent UserDeletedHandler;

        /// <summary>
        /// Sets up the folders, the event log, the service port (HKLM\Software\TorvoTix\CtiService
        /// "Port", which the presence and profiles servers read too) and the telephony provider.
        /// Returns 0.
        /// </summary>
        internal static int InitGlobals()
        {
            AppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            ProgFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            WorkPath = Path.Combine(AppDataPath, "LorvoNix", "Shared Services");
            BackupPath = Path.Combine(WorkPath, "Backups");
            // This file is read from the program's own folder, unlike the backups themselves,
            // which go under the common application data folder.
            BackupIniFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backups.ini");
            // Creating BackupPath also creates WorkPath above it, and the call does nothing when
            // the folder already exists.
            System.IO.Directory.CreateDirectory(BackupPath);
            LogUtil.WorkingFolder = WorkPath;
            LogUtil.LogPath = Path.Combine(WorkPath, "logfiles");

            // The null check stops a second call from replacing an existing log; a failure to open
            // the log is ignored and the field stays null.
            if (EventLog1 == null)
            {
                try
                {
                    EventLog1 = new EventLog("Application", ".", "SELTELIO");
                }
                catch (Exception)
                {
                }
            }

            // 8888 is the fallback when the key or its Port value is missing; Convert.ToInt32
            // accepts the value whether it is stored as a number or as a numeric string.
            remoteServerPort = 8888;
            RegistryKey key = Registry.LocalMachine.OpenSubKey(SERVICE_KEY);
            if (key != null)
            {
                remoteServerPort = Convert.ToInt32(key.GetValue("Port", remoteServerPort));
                key.Close();
            }

            // The TAPI provider serves every PBX but Cisco's, whose devices come through its own.
            TapiProvider = Utils.CurrentPbx() == PbxType.Cisco ? "Cisco" : "TAPI";
            // Always 0; no failure is reported through the return value.
            return 0;
        }
    }
}
