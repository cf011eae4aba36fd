/*
 * Connects the CTI server to the phone system's O&M interface and writes finished calls to the
 * SQLite call log. Each O&M request follows one pattern: set the shared static omPending flag,
 * send the request through the static om object, then sleep in short steps until a result callback
 * clears the flag or a try count runs out. The callbacks store what they receive in shared state:
 * omResult, feature codes, text messages, and the DND and forward state of device descriptors.
 * InitOM attaches the handlers for service codes, DND, forwarding, text messages and extension
 * names only after registration succeeds. Call logging turns call descriptors into LogEntry
 * objects for the single CallLogManager created by InitCallLog.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;

using ElriNia;
using Vision.Data;
using BraviRia;
using OandM;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
    public partial class CtiManager : MarshalByRefObject, ICtiManager, ElriNiaManager, IPhoneMsgServer, IProfilesManager
    {

        #region Static Members

        /// <summary>
        /// Remove users with the same name but different ID's
        /// </summary>
        internal static bool RemoveDuplicateUsers()
        {
            bool retVal = false;
            // Walking from the end means RemoveAt does not shift entries still to be visited. Each
            // entry is compared with what userList.Find returns for its name, and an entry that is
            // not that same object is removed and logged with both IDs. The loop stops at index 1,
            // so entry 0 is never removed here.
            for (int x = userList.Count - 1; x > 0; x--)
            {
                CtiUser u1 = userList[x];
                CtiUser u2 = userList.Find(u1.Name);
                if (u2 != u1)
                {
                    LogUtil.Log("CtiManager.RemoveDuplicateUsers:  Remove {0}/{1} with duplicate ID {2}", u1.Name, u1.UniqueID, u2.UniqueID);
                    userList.RemoveAt(x);
                    retVal = true;
                }
            }
            return retVal;
        }

        internal static void LoadOMProc()
        {
            try
            {
                // The om object also serves as the lock. InitOM and LoadOM lock it again, which
                // Monitor allows on the same thread. Exceptions from either call are only logged.
                if (om == null) om = new OMLib();
                lock (om)
                {
                    if (OmInit == false)
                    {
                        InitOM();
                    }
                    if (OmInit)
                    {
                        LoadOM();
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("LoadOMProc Exception: " + e.Message);
            }
        }

        public static string GetSelectableTextMessage(int msgNo)
        {
            string retVal = null;
            uint m = Convert.ToUInt32(msgNo);
            // A linear search of the table that OnTextMsgResult stores; it returns null when no
            // TxtNo matches. Convert.ToUInt32 throws for a negative msgNo, and the table must
            // already be filled.
            for (int x = 0; x < OMTextMessages.Length; x++)
            {
                if (OMTextMessages[x].TxtNo == m)
                {
                    retVal = OMTextMessages[x].TxtData;
                    break;
                }
            }
            return retVal;
        }

        #region Helpers

        /// <summary>
        /// Takes the user, password and port from cygnusSettings. An empty O&amp;M user name gives
        /// false without any registration attempt.
        /// </summary>
        private static bool InitOM()
        {
            // If this Beta version has no user name, assume phone supports O&M and bypass init
            if (String.IsNullOrEmpty(cygnusSettings.OMUser))
            {
                LogUtil.Log("InitOM:  No user specified");
                return false;
            }
            return InitOM(cygnusSettings.OMUser, cygnusSettings.OMPassword, cygnusSettings.OMPort);
        }


        private static bool InitOM(string user, string password, int port)
        {
            int rc = 400;
            // Waits up to 50 × 100 ms = 5 s for a running O&M request before taking the lock, then
            // goes ahead whether or not the flag has cleared.
            if (omPending == true)
            {
                int tries = 50;
                while (omPending && tries > 0)
                {
                    Thread.Sleep(100);
                    tries--;
                }
            }
            if (om == null) om = new OMLib();
            lock (om)
            {
                try
                {
                    log(String.Format("CtiManager.InitOM({0}, {1}, {2})", user, "****", port));
                    if (OmInit == true)
                    {
                        rc = 1;
                    }
                    else
                    {
                        // Destination 4 is used for any phone type that does not start with AJ or
                        // B.
                        uint destination = 4;
                        if (cygnusSettings.PhoneType.StartsWith("AJ"))
                        {
                            // Select AJF as destination
                            destination = 1;
                        }
                        else if (cygnusSettings.PhoneType.StartsWith("B"))
                        {
                            // Select BC as destination
                            destination = 2;
                        }
                        // OnSetResult is the callback that clears omPending and stores omResult,
                        // so it must be attached before Register. omResult is preset to 1: if no
                        // callback arrives within the wait, a Register return of 1 alone counts as
                        // success.
                        om.OnSetResult += new SetResultEvent(om_OnSetResult);
                        omPending = true;
                        omResult = 1;
                        LogUtil.Log("InitOM Register to {0} {1}", cygnusSettings.ServerIP, port);
                        LogUtil.Log("    User {0} Password {1}", user, "****");
                        // A return of 1 only means the request was accepted. The outcome arrives
                        // through om_OnSetResult, which is waited for up to 100 × 100 ms = 10 s.
                        rc = om.Register(cygnusSettings.ServerIP, port.ToString(), false, destination, user, password);
                        if (rc == 1)
                        {
                            int tries = 100;
                            while (omPending && tries > 0)
                            {
                                tries--;
                                Thread.Sleep(100);
                            }
                        }
                        if ((rc == 205) || (omResult == 205))
                        {
                            // Invalid destination, loop through all possibilities to find the match
                            LogUtil.Log("CtiManager.LoadOM Invalid Destination.  Trying all destinations");
                            // Each attempt waits up to 10 s for the callback, and the search stops
                            // at the first destination whose callback reports 1. When Register
                            // itself returns something other than 1, that code is kept and the
                            // next destination is tried. If destination 7 also fails, the final
                            // check below fails.
                            for (destination = 1; destination < 8; destination++)
                            {
                                omPending = true;
                                rc = om.Register(cygnusSettings.ServerIP, port.ToString(), false, destination, user, password);
                                if (rc == 1)
                                {
                                    int tries = 100;
                                    while (omPending && tries > 0)
                                    {
                                        tries--;
                                        Thread.Sleep(100);
                                    }
                                    if (omResult == 1)
                                    {
                                        LogUtil.Log("CtiManager.LoadOM Register for destination: {0}", destination);
                                        break;
                                    }
                                    // Got the ack but the registration failed - force the search loop to try the next destination.
                                    rc = -1;
                                }
                            }
                        }
                        // Success needs both an accepted request and a result of 1. Only then are
                        // the other result handlers attached. On failure the OnSetResult handler
                        // is detached, so a later attempt does not attach it a second time.
                        if (rc == 1 && omResult == 1)
                        {
                            LogUtil.Log("InitOM Succeeded");
                            OmInit = true;
                            om.OnServiceCodeResult += new SvcCodeEvent(OnServiceCodeResult);
                            om.OnDndResult += OnDndResult;
                            om.OnForwardResult += OnForwardResult;
                            om.OnTextMsgResult += OnTextMsgResult;
                            om.OnExtensionNameResult += OnExtensionNameResult;
                            om.OnAllExtensionNameResult += OnAllExtensionNameResult;
                        }
                        else
                        {
                            LogUtil.Log("InitOM Failed with Code {0} and OMResult {1}", rc, omResult);
                            om.OnSetResult -= om_OnSetResult;

                        }
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("InitOM Error: {0}", e.Message);
                }
            }
            log("InitOM Result = " + OmInit.ToString());
            // Cleared on every exit, including after an exception or a wait that timed out, so the
            // next O&M caller does not block on a stale flag.
            omPending = false;
            return OmInit;
        }

        static void OnAllExtensionNameResult(int ResultCode, AllExtNamesDef[] items)
        {
            // SDK request to get extension names complete, items contains the result
            DeviceDescriptorList temp = new DeviceDescriptorList();
            try
            {
                // On success each returned item becomes a new DeviceDescriptor with only Number
                // and BlfLabel set, and the whole list is passed to the al handler;
                // devDescriptorList is not changed. Other codes are logged by their OMErrorCodes
                // name.
                if (ResultCode == 1)
                {
                    LogUtil.Log("OnAllExtensionNameResult Returned {0} items", items.Length);

                    DeviceDescriptor descriptorItem;
                    for (int x = 0; x < items.Length; x++)
                    {
                        descriptorItem = new DeviceDescriptor();
                        descriptorItem.Number = items[x].ExtNo;
                        descriptorItem.BlfLabel = items[x].Name;
                        temp.Add(descriptorItem);
                    }

                    if (al != null)
                    {
                        // Raise the event
                        LogUtil.Log("OnAllExtensionNameResult:  Raise OnExtensionNamesFetched event");
                        al(temp);
                    }
                    else
                    {
                        LogUtil.Log("OnAllExtensionNameResult:  No handler to raise event");
                    }
                }
                else
                {
                    OMErrorCodes err = (OMErrorCodes)ResultCode;
                    LogUtil.Log("CtiManager.OnAllExtensionNameResult: {0}", err);
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("CtiManager.OnAllExtensionNameResult Error: {0}", e.Message);
            }
            // Clearing the flag ends the wait in LoadExtNames, including after a failure code or
            // an exception.
            omPending = false;
        }


        static void OnTextMsgResult(int ResultCode, TextMsgDef[] items)
        {
            try
            {
                if (ResultCode == 1)
                {
                    // Replaces the whole table used by GetSelectableTextMessage. A failure code
                    // keeps the previous table.
                    OMTextMessages = items;
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("CtiManager.OnTextMsgResult Error: {0}", e.Message);
            }
            // Ends the text message wait in LoadOM.
            omPending = false;
        }


        static void OnDndResult(int rc, string ext, OMDnDMode mode)
        {
            if (rc == 1)
            {
                DeviceDescriptor dev = devDescriptorList.FindByNumber(ext);
                if (dev != null)
                {
                    LogUtil.Log("OnDndResult:  Dnd Mode {0} for {1}", mode, ext);
                    // Only Busy and Bus_HotLine set DndOn. Other modes leave CurrentState as it
                    // was, so this handler does not switch DndOn off.
                    if (mode == OMDnDMode.Busy || mode == OMDnDMode.Bus_HotLine)
                    {
                        dev.CurrentState = DeviceStates.DndOn;
                    }
                }
            }
            else
            {
                LogUtil.Log("OnDndResult Failed: {0} for {1}", rc, ext);
            }
            // Cleared on success and failure alike, which ends the wait in CheckDnd.
            omPending = false;
        }


        /// <summary>
        /// Process call forwarding response from OM
        /// </summary>
        static void OnForwardResult(int rc, string ext, ForwardDef[] fwdItems)
        {
            if (rc == 1)
            {
                DeviceDescriptor dev = devDescriptorList.FindByNumber(ext);
                if (dev != null)
                {
                    OMForwardMode mode;
                    // Only a forward-all-calls item that is on sets DivertOn. Other conditions are
                    // logged and ignored, and this handler does not switch DivertOn off. For
                    // example, an all-calls item that is off, next to another condition that is
                    // on, leaves the state unchanged.
                    for (int x = 0; x < fwdItems.Length; x++)
                    {
                        mode = (OMForwardMode)fwdItems[x].Condition;
                        LogUtil.Log("OnForwardResult:  Forward Mode {0} for {1}", mode, ext);
                        if (mode == OMForwardMode.CallFwdAllCalls)
                        {
                            if (fwdItems[x].On)
                            {
                                dev.CurrentState = DeviceStates.DivertOn;
                            }
                        }
                    }
                }
            }
            else
            {
                LogUtil.Log("OnForwardResult Failed: {0} for {1}", rc, ext);
            }
            // Ends the wait in CheckForward.
            omPending = false;
        }

        // Load extension names from the phone system
        static void LoadExtNames(Object state)
        {
            // This is intended to work on Cygnus phones, Executone phones use a different query mechanism
            try
            {
                LogUtil.Log("CtiManager.LoadExtNames with omPending = {0}", omPending);
                // Nothing happens unless settings exist and an O&M user is set.
                if (cygnusSettings != null && cygnusSettings.OMUser != null)
                {
                    // InitOM returns true at once when registration already succeeded, so repeated
                    // runs register only the first time.
                    if (InitOM() == true)
                    {
                        int rc;
                        int tries;
                        // Everything below holds the om lock, including LoadOM and the long wait
                        // for names. LoadOMProc and InitOM block on the same lock until this
                        // finishes.
                        lock (om)
                        {
                            // Wait to see if another Om operation is still in progress, if so, wait for it
                            if (omPending == true)
                            {
                                tries = 50;
                                while (omPending && tries > 0)
                                {
                                    Thread.Sleep(100);
                                    tries--;
                                }
                            }
                            // Service codes and text messages are reloaded first, each with its
                            // own wait inside LoadOM. LoadOM clears omPending as it exits, so the
                            // flag is set again for the name request.
                            LoadOM();
                            omPending = true;
                            rc = om.GetAllExtensionName();
                            LogUtil.Log("CtiManager.LoadExtNames returned: {0}", rc);
                            if (rc == 1)
                            {
                                tries = 0;
                                // Polls every 100 ms, stopping when OnAllExtensionNameResult
                                // clears the flag or after 6000 polls.
                                while (omPending == true)
                                {
                                    Thread.Sleep(100);
                                    tries++;
                                    if (tries > 6000)
                                    {
                                        // Timeout after 10 minutes
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        LogUtil.Log("CtiManager.LoadExtNames:  Unable to Init O&M");
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("CtiManager.LoadExtNames Error: {0}", e.Message);
            }
            omPending = false;
        }

        // Update extension name cache with result from GetExtensionName
        static void OnExtensionNameResult(int ResultCode, string extNo, string name)
        {
            // Only a descriptor that already exists has its BlfLabel changed, and only when the
            // name differs; an unknown extension is logged and not added.
            if (ResultCode == 1)
            {
                LogUtil.Log("CtiManager.OnExtensionNameResult Success");
                DeviceDescriptor descriptor = devDescriptorList.FindByNumber(extNo);
                if (descriptor != null)
                {
                    if (descriptor.BlfLabel != name)
                    {
                        LogUtil.Log("CtiManager.OnExtensionNameResult:  Update name {0} for {1}", name, descriptor.Number);
                        descriptor.BlfLabel = name;
                    }
                }
                else
                {
                    LogUtil.Log("CtiManager.OnExtensionNameResult:  No device for extension {0}", extNo);
                }
            }
            else
            {
                LogUtil.Log("CtiManager.OnExtensionNameResult Returned {0}", (OMErrorCodes)ResultCode);
            }
            omPending = false;
        }

        // Event called when the OM pending operation completes
        static void om_OnSetResult(int ResultCode, int FunctionId)
        {
            // InitOM reads omResult after its wait ends to decide whether registration succeeded.
            omPending = false;
            omResult = ResultCode;
            LogUtil.Log("O&M.OnSetResult {0} for function {1}", ResultCode, FunctionId);
        }


        /// <summary>
        /// Load data for O&M on behalf of the phone server
        /// </summary>
        public static bool LoadOM()
        {
            // Returns true only when the service code request was accepted and answered within 600
            // × 100 ms = 60 s. The text message request then gets a 60 s wait of its own, but its
            // outcome does not change the result.
            bool retVal = false;
            try
            {
                if (om != null)
                {
                    int tries;
                    // Waits up to 5 s for another request before taking the lock, then goes ahead
                    // either way.
                    if (omPending == true)
                    {
                        log("LoadOM: omPending...");
                        tries = 50;
                        while (omPending && tries > 0)
                        {
                            Thread.Sleep(100);
                            tries--;
                        }
                    }
                    int rc;
                    lock (om)
                    {
                        omPending = true;
                        // OnServiceCodeResult receives the reply and clears omPending.
                        rc = om.GetServiceCodes();
                        log("LoadOM:  GetServiceCodes return = " + rc);
                        if (rc == 1)
                        {
                            tries = 600;
                            while (omPending && tries > 0) { Thread.Sleep(100); tries--; }
                            if (omPending == true)
                            {
                                LogUtil.Log("CtiManager.LoadOM:  No response");
                            }
                            else
                            {
                                // The feature names are stored in the caller, queue a text message query...
                                omPending = true;
                                // The return code of this request is not checked; the loop below
                                // ends when OnTextMsgResult clears the flag or after 60 s.
                                om.GetTextMessages();
                                tries = 600;
                                while (omPending && tries > 0) { Thread.Sleep(100); tries--; }
                                retVal = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("LoadO&M Error: " + e.Message);
            }
            // Cleared on every path, so a timed-out request does not leave later callers waiting.
            omPending = false;
            return retVal;
        }


        // Raised when the service codes are received from the O&M process
        // Process list of codes data to verify that mappings are correct
        static void OnServiceCodeResult(int ResultCode, ServiceCodeDef[] codes)
        {
            try
            {
                if (ResultCode == 1)
                {
                    int x;
                    string cStr;

                    // List of all codes
                    List<ElriNia.FeatureCode> allCodes = new List<ElriNia.FeatureCode>();
                    Dictionary<string, ElriNia.FeatureCode> codeTable = new Dictionary<string, ElriNia.FeatureCode>();
                    // The FeatureCode objects in codeTable and allCodes are the same objects held
                    // in temp, so AccessCode changes made below also appear in temp.
                    ElriNia.FeatureCode[] temp = settings.AllFeatureCodes;
                    bool change = false; // Flag to log if the features list changes

                    // Builds a lookup keyed by each feature's enum value written as text, so a
                    // feature with value 12 gets the key "12", matching the ProgNo sent by the
                    // switch. A duplicate key keeps the first feature and logs the rest. allCodes
                    // starts with every kept feature.
                    for (x = 0; x < temp.Length; x++)
                    {
                        cStr = Convert.ToInt32(temp[x].Feature).ToString();
                        if (codeTable.ContainsKey(cStr) == false)
                        {
                            codeTable.Add(cStr, temp[x]);
                            allCodes.Add(temp[x]);
                        }
                        else
                            LogUtil.Log("Duplicate key {0} for {1} of {2}", cStr, temp[x].Feature, codeTable[cStr].Feature);
                    }

                    LogUtil.Log("OnServiceCodeResult:  Process Service Codes");
                    
                    string key;
                    ElriNia.FeatureCodes mapToUse;

                    // A ProgNo that matches a feature replaces its AccessCode when the two differ
                    // ignoring case, and removes that feature from allCodes, so the features still
                    // left in allCodes are those the switch did not report.
                    for (x = 0; x < codes.Length; x++)
                    {
                        if (codeTable.ContainsKey(codes[x].ProgNo) == true)
                        {
                            if (String.Compare(codeTable[codes[x].ProgNo].AccessCode, codes[x].ServiceCode, true) != 0)
                            {
                                LogUtil.Log("Update feature {0} with service code {1}", codeTable[codes[x].ProgNo].Feature, codes[x].ServiceCode);
                                codeTable[codes[x].ProgNo].AccessCode = codes[x].ServiceCode;
                                change = true;
                            }
                            allCodes.Remove(codeTable[codes[x].ProgNo]);
                        }
                        else if (String.IsNullOrEmpty(codes[x].ServiceCode) == false)
                        {
                            ElriNia.FeatureCode f1;
                            int iCode = 0;
                            mapToUse = ElriNia.FeatureCodes.Unknown;
                            key = null;
                            if (Int32.TryParse(codes[x].ProgNo, out iCode) == true)
                            {
                                // Customize for switches without all of the codes defined for the phone
                                if (iCode == (int)ElriNia.FeatureCodes.DNDDeactivate)
                                {
                                    key = Convert.ToInt32(ElriNia.FeatureCodes.DoNotDisturb).ToString();
                                    mapToUse = ElriNia.FeatureCodes.DNDDeactivate;
                                }
                                else if (iCode == (int)ElriNia.FeatureCodes.CancelForward)
                                {
                                    key = Convert.ToInt32(ElriNia.FeatureCodes.Forwarding).ToString();
                                    mapToUse = ElriNia.FeatureCodes.CancelForward;
                                }
                                else if (iCode == (int)ElriNia.FeatureCodes.RestoreMessage)
                                {
                                    key = Convert.ToInt32(ElriNia.FeatureCodes.SetMessage).ToString();
                                    mapToUse = ElriNia.FeatureCodes.RestoreMessage;
                                }
                                if (String.IsNullOrEmpty(key) == false && codeTable.ContainsKey(key) == true)
                                {
                                    f1 = codeTable[key];
                                    if (f1 == null)
                                    {
                                        // Error, no source
                                    }
                                    else if (String.IsNullOrEmpty(f1.AccessCode) == true)
                                    {
                                        // Current entry has no assigned code, update with this value
                                        f1.AccessCode = codes[x].ServiceCode;
                                        change = true;
                                        LogUtil.Log("CtiManager.OnServiceCodeResult:  Use {0} code of {1} for {2}", mapToUse, f1.AccessCode, f1.Feature);
                                    }
                                }
                            }
                        }
                    } // for x

                    if (allCodes.Count > 0)
                    {
                        // There should not be any remaining codes, some service codes are leftover that we can't use
                        // Probably not an issue, since if the phone doesn't use them anyway it won't matter.
                        change = true;
                        // Features left unreported also count as a change, so settings are saved
                        // whenever any remain.
                        foreach (ElriNia.FeatureCode f2 in allCodes)
                        {
                            LogUtil.Log("OnServiceCodeResult:  No MB found for feature {0}", f2.Feature);
                        }
                        allCodes.Clear();
                    }

                    // Copy back so the caller knows that it changed
                    settings.AllFeatureCodes = temp;

                    // Save the update config data if the list of feature codes has changed
                    if (change == true)
                    {
                        LogUtil.Log("CtiManager.OnServiceCodeResult: Feature codes have changed");
                        saveSettings();
                    }
                    else
                    {
                        LogUtil.Log("CtiManager.OnServiceCodeResult: Feature codes unchanged");
                    }
                }
                else
                {
                    LogUtil.Log("O&M OnServiceCodeResult: {0}", ResultCode);
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("CtiManager.OnServiceCodeResult Error: " + e.Message);
            }
            // Cleared even when the result failed or threw, which ends the first wait in LoadOM.
            omPending = false;
        }

        /// <summary>
        /// Obtain the dnd state from O&M
        /// </summary>
        public static void CheckDnd(DeviceDescriptor dev)
        {
            if (OmInit)
            {
                // Before its own request, waits up to 40 × 50 ms = 2 s for any other request to
                // finish; if one is still pending, the check is skipped and logged.
                int count = 40;
                while (omPending && count > 0)
                {
                    count--;
                    Thread.Sleep(50);
                }
                if (omPending == false)
                {
                    omPending = true;
                    int rc = om.GetDoNotDisturb(dev.Number);
                    if (rc == 1)
                    {
                        // Waits up to 400 × 10 ms = 4 s for OnDndResult, which sets the
                        // descriptor's state; the flag is then cleared whether or not the reply
                        // came.
                        count = 400;
                        while (omPending && count > 0)
                        {
                            count--;
                            Thread.Sleep(10);
                        }
                    }
                    else
                    {
                        LogUtil.Log("CheckDnd of {0} failed: {1}", dev.Number, rc);
                    }
                    omPending = false;
                }
                else
                {
                    LogUtil.Log("CtiManager.CheckDnd:  O&M in use");
                }
            }
        }

        /// <summary>
        /// Obtain the forward state from O&M
        /// </summary>
        public static void CheckForward(DeviceDescriptor dev)
        {
            if (OmInit)
            {
                // The same 2 s wait for a free O&M slot as in CheckDnd.
                int count = 40;
                while (omPending && count > 0)
                {
                    count--;
                    Thread.Sleep(50);
                }
                if (omPending == false)
                {
                    omPending = true;
                    int rc = om.GetCallForward(dev.Number);

                    if (rc == 1)
                    {
                        // Waits up to 4 s for OnForwardResult, which can set DivertOn on the
                        // descriptor.
                        count = 400;
                        while (omPending && count > 0)
                        {
                            count--;
                            Thread.Sleep(10);
                        }
                    }
                    else
                    {
                        LogUtil.Log("CheckForward of {0} failed: {1}", dev.Number, rc);
                    }
                    omPending = false;
                }
                else
                {
                    LogUtil.Log("CtiManager.CheckDnd:  O&M in use");
                }
            }
        }

        /// <summary>
        /// Obtain the DND and Forward state for each local device
        /// </summary>
        internal static void CheckDndForward(Object state)
        {
            try
            {
                if (state != null)
                {
                    // When state is given, it is a delay in milliseconds: 5000 sleeps 5 s before
                    // checking. A value that does not convert throws and is logged by the catch
                    // below.
                    int waitInterval = Convert.ToInt32(state);
                    if (waitInterval > 0)
                    {
                        Thread.Sleep(waitInterval);
                    }
                }
                log("CtiManager.CheckDndForward");
                // Runs only when the single device is a CygnusDevice, registering with O&M first
                // if needed.
                if (devList.Count == 1 && (devList[0] is CygnusDevice))
                {
                    if (OmInit == false)
                    {
                        InitOM();
                    }
                    if (OmInit)
                    {
                        foreach (DeviceDescriptor dev in devDescriptorList)
                        {
                            // Only extensions whose number fits the dial plan length are queried.
                            // With dialPlanLen 3, "201" is checked and "2010" is not.
                            if (dev.DeviceType == DeviceTypes.Extension
                              && dev.Number.Length <= dialPlanLen)
                            {
                                CheckDnd(dev);
                                // Forwarding is not queried for a device already in DND, so DndOn
                                // takes precedence over DivertOn.
                                if (dev.CurrentState != DeviceStates.DndOn)
                                {
                                    CheckForward(dev);
                                }
                                // Only DndOn or DivertOn is reported, as a DeviceChange event
                                // queued on the Cygnus device and carrying the descriptor's ID.
                                if (dev.CurrentState == DeviceStates.DndOn || dev.CurrentState == DeviceStates.DivertOn)
                                {
                                    ((CygnusDevice)devList[0]).QueueEvent(new DevEventArgs(
                                      devList[0],
                                      DevEventType.DeviceChange,
                                      new DeviceChangeArgs(dev.ID, dev.CurrentState, String.Empty)
                                    ));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log("CtiManager.CheckDndForward Error: " + e.Message);
            }
        }


        // Update DND state at start-up to report current state
        public static void CheckForDnd()
        {
            // The hook doesn't support per-device messages
            // Eventually update the object in DeviceChangeArgs to include the device descriptor with messages
            if (devList.Count == 1 && (devList[0] is CygnusDevice))
            {
                // Each extension marked DivertOn is checked; when the device is in CTI mode, every
                // extension is checked.
                CygnusDevice cdev = devList[0] as CygnusDevice;
                foreach (DeviceDescriptor dev in devDescriptorList)
                {
                    if (dev.DeviceType == DeviceTypes.Extension)
                    {
                        //Report the state change through the event system
                        if (dev.CurrentState == DeviceStates.DivertOn || cdev.m_ctiMode == true)
                        {
                            cdev.CheckDnd(dev);
                        }
                    }
                }
            }
        }


        #endregion


        #region Call Logging

        /// <summary>
        /// Get calls from the log database for the specified device
        /// </summary>
        public ICallLog GetCallLog(string ext)
        {
            // CallLogger stays null until InitCallLog succeeds, so the result is null before then.
            ICallLog retVal = null;
            try
            {
                if (CallLogger != null)
                {
                    retVal = CallLogger.GetCallLog(ext);
                }
            }
            catch (Exception e)
            {
                log("CtiManager.GetCallLog Error: " + e.Message);
            }
            return retVal;
        }


        /// <summary>
        /// Initialize the call log database
        /// </summary>
        internal static bool InitCallLog()
        {
            bool retVal = false;
            try
            {
                // The database file is placed in LogUtil.WorkingFolder. MaxCalls becomes the read
                // cap, where 0 means 100 rows per query.
                string file = Path.Combine(LogUtil.WorkingFolder, CALLLOG_DB);
                CallLogger = new CallLogManager();
                CallLogger.MaximumCallCount = MaxCalls;
                if (CallLogger.Initialize(file) == true)
                {
                    retVal = true;
                    // TotalCallCount runs a count query used only for this log line.
                    int count = CallLogger.TotalCallCount;
                    log("CtiManager.InitCallLog:  Total row count = " + count.ToString());
                }
                else
                {
                    log("CtiManager.InitCallLog: Unable to initialize database");
                    // Without a manager, GetCallLog returns null. In LogCall, AddEntry on the null
                    // manager throws, and LogCall's catch logs the error.
                    CallLogger = null;
                }
            }
            catch (Exception e)
            {
                log("CtiManager.InitCallLog Error: " + e.Message);
            }
            return retVal;
        }


        /// <summary>
        /// Write the current call to the call log database
        /// </summary>
        /// <param name="device">Extension number of the call</param>
        /// <param name="theCall">CallDescriptor containing call info</param>
        /// <param name="isVirtual">True if this is a virtual call, else False</param>
        internal static void LogCall(string device, CallDescriptor theCall, bool isVirtual)
        {
            string s;
            bool ignoreCall = false;
            try
            {
                // Invalid descriptors, consult legs and conference legs are not written.
                if (theCall.IsValid == true && theCall.IsConsultCall == false && theCall.IsConferenceCall == false)
                {
                    // If the call state is unknown, don't make entries unless the call was answered previously
                    if (theCall.State == CallState.Unknown)
                    {
                        if (theCall.HasBeenConnected == false)
                        {
                            LogUtil.Log("CtiManager.LogCall:  Ignore call {0} due to unknown state", theCall);
                            return;
                        }
                        else
                        {
                            LogUtil.Log("LogCall:  Don't ignore {0} due to previous connection", theCall);
                        }
                    }

                    LogEntry entry = new LogEntry();
                    entry.Date = theCall.CreateTime;
                    entry.User = device;
                    // Inbound calls record the caller's ID and name, outbound calls the called
                    // party's. Empty values leave Number and Name null, which the nullable columns
                    // store as NULL. An inbound name made only of spaces is dropped; an outbound
                    // one is kept.
                    if (theCall.Inbound == true)
                    {
                        entry.Outbound = false;
                        s = theCall.CallerID;
                        if (s == null) s = String.Empty;
                        if (s.Length > 0) entry.Number = s;
                        if (theCall.CallerName != null && theCall.CallerName.Trim().Length > 0) entry.Name = theCall.CallerName;
                    }
                    else
                    {
                        entry.Outbound = true;
                        s = theCall.CalledID;
                        if (String.IsNullOrEmpty(s) == false) entry.Number = s;
                        if (String.IsNullOrEmpty(theCall.CalledName) == false) entry.Name = theCall.CalledName;
                    }
                    // Outbound trunk might be 0 or less
                    if (theCall.Trunk > 0)
                    {
                        // A trunk of 0 or less leaves Line null.
                        entry.Line = Convert.ToString(theCall.Trunk);
                    }
                    else
                    {
                        int trunk = theCall.Trunk;
                        if (trunk > 0) entry.Line = Convert.ToString(trunk);
                    }

                    int dur = 0;
                    // If the call was never connected, write the duration as zero
                    if (theCall.ConnectTime >= theCall.CreateTime)
                    {
                        // The duration runs from connect time to the moment this line runs: a call
                        // connected 150.4 s earlier gives 150, because Convert.ToInt32 rounds to
                        // the nearest second.
                        TimeSpan callDuration = DateTime.Now.Subtract(theCall.ConnectTime);
                        dur = Convert.ToInt32(callDuration.TotalSeconds);
                    }
                    entry.Duration = dur;

                    if (ignoreCall == true)
                    {
                        LogUtil.Log("CtiManager.LogCall:  Ignore missed call {0}", theCall);
                    }
                    else
                    {
                        if (LogUtil.Verbose) LogUtil.Log("CtiManager.LogCall {0}", theCall);
                        // CallLogger must already be set by InitCallLog. Errors from the insert
                        // are caught and logged below.
                        CallLogger.AddEntry(entry);
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("CtiManager.LogCall Error: " + e.Message);
            }
        }

        #endregion

        #endregion Static Members

        /// <summary>
        /// Implements the ICTI Server IPC protocol for the TAPI server
        /// </summary>
        private object userLock = new object();     // Lock for the user list
        private object prefsLock = new object();    // Lock for the preferences list

        public CtiManager() : base()
        { }

        public CtiManager(string provider, UdpEventSender sender)
        {
            // Setup runs only while currentProvider is empty. After it has been set, construction
            // skips the path, config and sender setup.
            if (String.IsNullOrEmpty(currentProvider))
            {
                currentProvider = provider;
                // The app path is the log working folder when one is set, otherwise the folder
                // that holds the running assembly.
                if (String.IsNullOrEmpty(LogUtil.WorkingFolder))
                {
                    Assembly a = Assembly.GetExecutingAssembly();
                    FileInfo me = new FileInfo(a.Location);
                    string path = me.Directory.FullName;
                    appPath = path;
                }
                else
                {
                    appPath = LogUtil.WorkingFolder;
                }
                // PreInitialize runs before the config file is loaded from appPath.
                PreInitialize(provider);

                cfg = new FileInfo(Path.Combine(appPath, CONFIG_FILE_NAME));
                loadConfig(cfg);

                udpSender = sender;
            }
        }
        public virtual event CtiUserEvent OnCtiUserAdded
        {
            add
            {
                // Handlers are kept in the _CtiUserAdded collection through its Add and Remove.
                // The other events below use the same pattern, each with its own collection.
                _CtiUserAdded.Add(value);
            }
            remove
            {
                _CtiUserAdded.Remove(value);
            }
        }

        public virtual event CtiUserEvent OnCtiUserDeleted
        {
            add
            {
                _CtiUserDeleted.Add(value);
            }
            remove
            {
                _CtiUserDeleted.Remove(value);
            }
        }


        public virtual event CtiUserEvent OnCtiUserUpdated
        {
            add
            {
                _CtiUserUpdated.Add(value);
            }
            remove
            {
                _CtiUserUpdated.Remove(value);
            }
        }

        public virtual event MobilityChangedEvent OnMobilityChanged
        {
            add
            {
                _MobilityChanged.Add(value);
            }
            remove
            {
                _MobilityChanged.Remove(value);
            }
        }


        public virtual event PhoneStateChangedEvent OnPhoneState
        {
            add
            {
                _PhoneStateChanged.Add(value);
            }
            remove
            {
                _PhoneStateChanged.Remove(value);
            }
        }


		public  int Initialize()
		{
			int retVal = 0;
			// Full initialization runs when there are no devices yet, or when cygnusCommon exists
			// but commonInit is false. Otherwise the current device count is returned without
			// initializing again.
			if (devList == null || devList.Count == 0)
			{
                retVal = Initialize(currentProvider);
			}
            else
            {
                if (cygnusCommon != null && commonInit == false)
                {
                    retVal = Initialize(currentProvider);
                }
                else
                    retVal = devList.Count;
            }
			return retVal;
		}

        public override object InitializeLifetimeService()
        {
            // Lease times can be set only while the lease is still Initial. Here all three are set
            // to 168 hours, one week, which keeps a remote client's reference to this object alive
            // between calls.
            ILease lease = (ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == LeaseState.Initial)
            {
                lease.InitialLeaseTime = TimeSpan.FromHours(168);
                lease.SponsorshipTimeout = TimeSpan.FromHours(168);
                lease.RenewOnCallTime = TimeSpan.FromHours(168);
            }
            return lease;
        }


        public virtual bool MonitorDevice(int deviceID, RPBLFListener listener)
        {
            // Hands the device with this ID to the listener and returns true; returns false when
            // devList has no such device.
            SelteLioDevice dev = devList.Find(deviceID);
            if (dev != null)
            {
                listener.MonitorDevice(dev);
                return true;
            }
            return false;
        }

        public virtual bool MonitorDevice(int deviceID, RPDeviceListener listener)
        {
            // The same lookup, for a device listener instead of a BLF listener.
            SelteLioDevice dev = devList.Find(deviceID);
            if (dev != null)
            {
                listener.MonitorDevice(dev);
                return true;
            }
            return false;
        }

        public virtual DeviceDescriptorList ListDevices()
        {
            // Returns devDescriptorList itself, the list whose descriptors the DND, forward and
            // name callbacks update.
            return devDescriptorList;
        }

        public virtual PhoneDescriptorList ListPhones()
        {
            return phoneDescList;
        }
    }
}
