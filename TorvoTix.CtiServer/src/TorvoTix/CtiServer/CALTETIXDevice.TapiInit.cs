/*
 * Opens and maintains one telephony device: it opens a TAPI line and, when a phone descriptor is
 * given, a phone, and it builds the device's button list from the line's addresses. Open(lineDesc,
 * phoneDesc) stores both descriptors and then calls Open(), which sets primaryName and the elite
 * flag before initializeTapi runs under lock(this); lamp loading happens only inside a successful
 * line open, and phone setup only after it. CheckCalls prunes dead calls from m_Calls and clears
 * the special-call references that point outside it. SendDeviceStatus drops a silent owner,
 * removes stale UDP listeners, releases an idle display and reprograms phone monitoring when
 * CtiManager.monitorPhones changes. ReleaseLicense returns licenses and re-reads what the license
 * server still assigns.
 */
using System;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Diagnostics;
using BraviRia;
using System.Xml.Serialization;
using TorvoTix.UdpEvent;
using ElriNia;
using MimeVio;
using Microsoft.Win32;

using Localization;

namespace TorvoTix.CtiServer
{
    public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail
    {
        /// <summary>
        /// Contacts the license client only when the request overlaps m_acquiredLicenses. For
        /// example, holding A|B and asking to release C skips the call and returns A|B. After a
        /// release, m_acquiredLicenses is re-read from the client rather than computed locally, so
        /// the result is whatever the server still assigns to this number.
        /// </summary>
        public LicenseMode ReleaseLicense(LicenseMode licenses)
        {
            if ((m_acquiredLicenses & licenses) != LicenseMode.None)
            {
                PbxLicenseClient theClient = CtiManager.LicenseClient;
                LicenseMode returned = theClient.ReleaseLicenses(m_desc.Number, licenses);
                log(string.Format("ReleaseLicenses({0}) result {1}", m_acquiredLicenses, returned));
                m_acquiredLicenses = theClient.GetAssignedLicenses(m_desc.Number);
            }

            return m_acquiredLicenses;
        }

        /// <summary>
        /// Remoting lease for this MarshalByRefObject. Only a lease still in its Initial state gets
        /// the 168-hour (one week) initial time, sponsorship timeout and renew-on-call time. A
        /// lease past that state is returned unchanged.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            ILease lease = (ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == LeaseState.Initial)
            {
                lease.InitialLeaseTime = System.TimeSpan.FromHours(168);
                lease.SponsorshipTimeout = System.TimeSpan.FromHours(168);
                lease.RenewOnCallTime = System.TimeSpan.FromHours(168);
            }
            return lease;
        }

        /// <summary>
        /// Builds m_KeyDefs and m_btnDefs from the line's addresses. Address 0 supplies
        /// primaryName. An address named "ANS" (any case) records answerAddress and sets isAps.
        /// Addresses before it become line keys indexed by their absolute address. Addresses after
        /// it become soft keys numbered relative to ANS and are counted in buttonCount. Only elite
        /// devices call this, from initializeTapi, which logs and swallows any exception thrown
        /// here.
        /// </summary>
        internal virtual void loadLampDefinitions()
        {
            int funcKeyNum = 0;
            int incount = 0;
            bool isAps = false;
            ILineCapabilities lannCap = tapiLine.getDeviceCapabilities(m_desc.ID, m_desc.ApiVersion, m_desc.ExtendedVersion);
            linePermID = lannCap.PermanentLineID;
            // Sized two below the address count, leaving out address 0 and one ANS address. Each
            // other non-null address takes the next slot in order.
            m_KeyDefs = new string[lannCap.NumAddresses - 2];
            m_btnDefs = new ButtonList();
            // Filled with empty strings so slots that get no address are never null.
            for (int i = 0; i < m_KeyDefs.Length; i++)
            {
                m_KeyDefs[i] = "";
            }

            for (int i = 0; i < lannCap.NumAddresses; i++)
            {
                ILineAddressCaps addrCap = tapiLine.getAddressCaps(m_desc.ID, i, m_desc.ApiVersion, m_desc.ExtendedVersion);
                if (addrCap != null)
                {
                    String applicationName = addrCap.Address;
                    log("Address " + i + ": " + applicationName, true);
                    if (i == 0)
                    {
                        primaryName = applicationName;
                        dumpAddressCaps(addrCap, i);
                    }
                    else if (!applicationName.ToUpper().Equals("ANS"))
                    {

                        // funcKeyNum is incremented before the headset test, so headsetKey is
                        // compared as a 1-based position among function keys.
                        incount++;
                        m_KeyDefs[funcKeyNum] = applicationName;
                        funcKeyNum++;
                        // Only addresses after ANS add to buttonCount; line keys before it do not.
                        if (isAps)
                        {
                            buttonCount++;
                        }
                        if (!isAps)
                        {
                            // Line keys keep the absolute address index i, unlike soft keys, which
                            // are rebased on answerAddress.
                            ButtonDef bd = new ElriNia.ButtonDef(KeyTypes.LineKey, i);
                            if (funcKeyNum == headsetKey)
                            {
                                bd.IsHeadset = true;
                            }
                            bd.CurrentDefinition = applicationName;
                            // The prefix tests run in order and the first match wins. A name
                            // starting with a digit becomes DirectDial only if no earlier prefix
                            // matched, and anything else becomes Other. These tests and
                            // applicationName[0] assume a non-empty address string.
                            if (applicationName.StartsWith("CO"))
                            {
                                // The colon is added only when none is present, so "CO3" becomes
                                // "CO3:" and "CO3:x" is left as it is.
                                if (applicationName.IndexOf(":") < 0)
                                {
                                    bd.CurrentDefinition = applicationName + ":"; // NECV008 says PBX requires the ':'
                                }
                                bd.ButtonType = ButtonTypes.CO;
                            }
                            else if (applicationName.StartsWith("SPD"))
                            {
                                bd.ButtonType = ButtonTypes.Speed;
                            }
                            else if (applicationName.StartsWith("CAP"))
                            {
                                bd.ButtonType = ButtonTypes.CAP;
                            }
                            else if (applicationName.StartsWith("RA"))
                            {
                                bd.ButtonType = ButtonTypes.RingAgain;
                            }
                            else if (applicationName.StartsWith("LG"))
                            {
                                bd.ButtonType = ButtonTypes.Login;
                            }
                            else if (applicationName.StartsWith("SIE"))
                            {
                                bd.ButtonType = ButtonTypes.SIE_CAR;
                            }
                            else if (char.IsDigit(applicationName[0]))
                            {
                                bd.ButtonType = ButtonTypes.DirectDial;
                            }
                            else
                            {
                                bd.ButtonType = ButtonTypes.Other;
                            }
                            m_btnDefs.Add(bd);
                            // ActualDefinition starts equal to CurrentDefinition, including any
                            // colon added above.
                            bd.ActualDefinition = bd.CurrentDefinition;
                        }
                        else
                        {
                            ButtonDef theDef;
                            // Soft-key numbers count from the ANS address. With ANS at address 5,
                            // address 7 becomes soft key 2.
                            theDef = new ButtonDef(KeyTypes.SoftKey, i - answerAddress);
                            theDef.CurrentDefinition = applicationName;
                            if (applicationName.StartsWith("SPD"))
                            {
                                theDef.ButtonType = ButtonTypes.Speed;
                            }
                            else if (char.IsDigit(applicationName[0]))
                            {
                                theDef.ButtonType = ButtonTypes.DirectDial;
                            }
                            else
                            {
                                theDef.ButtonType = ButtonTypes.Other;
                            }
                            m_btnDefs.Add(theDef);
                            theDef.ActualDefinition = theDef.CurrentDefinition;
                        }
                    }
                    else
                    {
                        // The ANS address itself gets no button and no m_KeyDefs slot. It only
                        // switches the rest of the loop to soft keys.
                        isAps = true;
                        answerAddress = i;
                    }
                }
                else
                {
                    // A null capability is skipped without taking a key slot, but its index still
                    // counts when soft keys are rebased on answerAddress.
                    log("getAddressCaps for " + i + " returned null!", true);
                }
            }
            // Soft-key counts are rounded up. Up to 8 becomes 8, and up to MAX_FUNC_LEDS becomes
            // MAX_FUNC_LEDS. A count above MAX_FUNC_LEDS is left as it is.
            if (buttonCount <= 8)
            {
                buttonCount = 8;
            }
            else if (buttonCount <= MAX_FUNC_LEDS)
            {
                buttonCount = MAX_FUNC_LEDS;
            }
            log(m_btnDefs.ToString());
        }

        /// <summary>
        /// Writes one address's capabilities to the log, numeric fields in hexadecimal.
        /// loadLampDefinitions calls it only for address 0.
        /// </summary>
        internal virtual void dumpAddressCaps(ILineAddressCaps caps, int addr)
        {
            log("----------------");
            log("AddressCaps for " + addr);
            log("DeviceID: " + caps.LineDeviceID);
            log("Address: " + caps.Address);
            log("AddressSharing: " + Convert.ToString(caps.AddressSharing, 16));
            log("AddressStates: " + Convert.ToString(caps.AddressStates, 16));
            log("CallInfoStates: " + Convert.ToString(caps.CallInfoStates, 16));
            log("CallerIDFlags: " + Convert.ToString(caps.CallerIDFlags, 16));
            log("CalledIDFlags: " + Convert.ToString(caps.CalledIDFlags, 16));
            log("ConnectedIDFlags: " + Convert.ToString(caps.ConnectedIDFlags, 16));
            log("RedirectingIDFlags: " + Convert.ToString(caps.RedirectingIDFlags, 16));
            log("RedirectionIDFlags: " + Convert.ToString(caps.RedirectionIDFlags, 16));
            log("CallStates: " + Convert.ToString(caps.CallStates, 16));
            log("DialToneModes: " + Convert.ToString(caps.DialToneModes, 16));
            log("BusyModes: " + Convert.ToString(caps.BusyModes, 16));
            log("SpecialInfo: " + Convert.ToString(caps.SpecialInfo, 16));
            log("DisconnectModes: " + Convert.ToString(caps.DisconnectModes, 16));
            log("MaxActive: " + Convert.ToString(caps.MaxNumActiveCalls, 16));
            log("MaxHold: " + Convert.ToString(caps.MaxNumOnHoldCalls, 16));
            log("MaxHoldPending: " + Convert.ToString(caps.MaxNumOnHoldPendingCalls, 16));
            log("MaxNumConf: " + Convert.ToString(caps.MaxNumConference, 16));
            log("MaxNumTransConf: " + Convert.ToString(caps.MaxNumTransConf, 16));
            log("AddrCapFlags: " + Convert.ToString(caps.AddrCapFlags, 16));
            log("CallFeatures: " + Convert.ToString(caps.CallFeatures, 16));
            log("RemoveConfCaps: " + Convert.ToString(caps.RemoveFromConfCaps, 16));
            log("RemoceConfState: " + Convert.ToString(caps.RemoveFromConfState, 16));
            log("TransferModes: " + Convert.ToString(caps.TransferModes, 16));
            log("ParkModes: " + Convert.ToString(caps.ParkModes, 16));
            log("ForwardModes: " + Convert.ToString(caps.ForwardModes, 16));
            log("MaxFwdEntries: " + Convert.ToString(caps.MaxForwardEntries, 16));
            log("MaxSpecEntries: " + Convert.ToString(caps.MaxSpecificEntries, 16));
            log("MinFwdRings: " + Convert.ToString(caps.MinFwdNumRings, 16));
            log("MaxFwdRings: " + Convert.ToString(caps.MaxFwdNumRings, 16));
            log("MaxCompletions: " + Convert.ToString(caps.MaxCallCompletions, 16));
            log("CompletionConds: " + Convert.ToString(caps.CallCompletionConds, 16));
            log("CompletionModes: " + Convert.ToString(caps.CallCompletionModes, 16));
            log("NumCompMsgs: " + Convert.ToString(caps.NumCompletionMessages, 16));
            log("CompMsgText: " + caps.CompletionMsgText);
            log("CompMsgTextEntrySize: " + Convert.ToString(caps.CompletionMsgTextEntrySize, 16));
            log("--------------");
        }

        /// <summary>
        /// The descriptors must be stored before Open() runs, because it reads m_desc and
        /// initializeTapi reads both. A null phoneDesc makes initializeTapi open the line only.
        /// </summary>
        public int Open(ElriNia.DeviceDescriptor lineDesc, ElriNia.DeviceDescriptor phoneDesc)
        {
            m_desc = lineDesc;
            m_phoneDesc = phoneDesc;
            return Open();
        }

        // Opens the device.
        public int Open()
        {
            // Names starting "CALTETIX" mark an elite set, whose lamps are loaded and whose primaryName
            // comes from address 0. Other names take primaryName from the first space-separated
            // word starting with a digit, so "Desk 2041 A" gives "2041". With no such word,
            // primaryName is left unchanged. m_isElite is only set to true here.
            if (m_desc.Name.StartsWith("CALTETIX"))
            {
                m_isElite = true;
            }
            else
            {
                String name = m_desc.Name;
                // Splitting on single spaces yields empty entries where spaces repeat, which is
                // why the loop checks Length > 0 before indexing.
                String[] nameSplit = name.Split(new char[] { ' ' });
                for (int i = 0; i < nameSplit.Length; i++)
                {
                    if (nameSplit[i].Length > 0 && char.IsDigit(nameSplit[i][0]))
                    {
                        primaryName = nameSplit[i];
                        break;
                    }
                }
            }
            // Greetings are fetched for every device type before TAPI is initialized, and whatever
            // the line open then returns.
            GetGreetings();
            // The elite flag doubles as the loadLamps argument, so it decides whether button
            // definitions are built.
            return initializeTapi(m_isElite);
        }

        // Disconnects the application from tapi.
        public void Close()
        {
            // Delegates to shutdown.
            shutdown();
        }

        // Initializes the driver.
        internal virtual int initializeTapi(bool loadLamps)
        {
            // Holding the device's lock keeps two initializations, or an initialization and other
            // code that locks the device, from interleaving. The handles are nulled first so a
            // failed open leaves no handle from an earlier open.
            lock (this)
            {
                m_Phone = null;
                m_Line = null;
                int err = 0;

                // The line and phone factories and the transfer wait time are shared from
                // CtiManager, so every device opens through the same TAPI objects.
                tapiLine = CtiManager.tapiLine;
                tapiPhone = CtiManager.tapiPhone;
                completeTransferWaitTime = CtiManager.completeTransferWaitTime;

                if (err == 0)
                {
                    try
                    {
                        // refreshing is set before lineOpen and cleared here only on failure.
                        // After a successful open it is still true when this method returns.
                        refreshing = true;
                        int privilege = 2;
                        m_Line = tapiLine.lineOpen(m_desc.ID, m_desc.ApiVersion, m_desc.ExtendedVersion, privilege);
                        if (m_Line == null)
                        {
                            refreshing = false;
                            err = 2;
                            // For APP-type devices a failed open is not logged. err is still set
                            // to 2.
                            if (m_desc.DeviceType != ElriNia.DeviceTypes.APP)
                            {
                                // LastOpenResult is logged twice, as the LineErrReturn name and as
                                // raw hex, so values the enum lacks remain readable.
                                LineErrReturn lr = (LineErrReturn)tapiLine.LastOpenResult;
                                LogUtil.Log("{0} LineOpen failed: {1}(0x{2})", m_desc.Name, lr, Convert.ToString(tapiLine.LastOpenResult, 16));
                            }
                        }
                        else
                        {
                            LogUtil.Log("{0} LineOpen OK: API Version {1} Ext Version {2}", m_desc.Number, Convert.ToString(m_desc.ApiVersion, 16), Convert.ToString(m_desc.ExtendedVersion, 16));
                            // The listener is attached before monitoring is enabled, so line
                            // events reach this object as soon as setMonitorStates runs.
                            m_Line.Listener = this;
                            m_desc.CurrentState = DeviceStates.Idle;
                            err = 0;
                            m_Line.setMonitorStates(0x1fffff, 0x1ff);
                            // Lamp loading has its own try so that a lamp failure does not turn an
                            // opened line into err = 2.
                            try
                            {
                                if (loadLamps)
                                {
                                    loadLampDefinitions();
                                }
                            }
                            catch (System.Exception a)
                            {
                                log("Exception Loading Lamps: " + a.Message, true);
                            }
                        }
                    }
                    catch (System.Exception a)
                    {
                        refreshing = false;
                        err = 2;
                        LogUtil.Log("Line Init Exception: " + a.Message);
                    }
                }
                else
                {
                    log("TapiLine.initialize: " + Convert.ToString(err, 16));
                }
                // The phone is opened only after the line has opened. A phone failure is logged
                // but never changes err, so the return value reports the line alone: 0 when it
                // opened, 2 when lineOpen returned null or line setup threw.
                if (err == 0 && m_phoneDesc != null && m_Line != null)
                {
                    try
                    {
                        int privilege = 2;
                        m_Phone = tapiPhone.phoneOpen(m_phoneDesc.ID, m_phoneDesc.Number, m_phoneDesc.ApiVersion, m_phoneDesc.ExtendedVersion, privilege); ;
                        // err stays 0 even when phoneOpen returns null or phone setup throws, as
                        // the catch below only logs.
                        err = 0;
                        if (m_Phone == null)
                        {
                            LogUtil.Log(m_phoneDesc.Name + " PhoneOpen failed: " + Convert.ToString(tapiPhone.LastOpenResult, 16));
                        }
                        else
                        {
                            m_Phone.Listener = this;
                            IPhoneCapabilities pcap = tapiPhone.getDeviceCapabilities(m_phoneDesc.ID, m_phoneDesc.ApiVersion, m_phoneDesc.ExtendedVersion);
                            // The display width is replaced only when the capabilities report a
                            // positive column count. Otherwise the earlier value is kept.
                            if (pcap.DisplayNumColumns > 0)
                            {
                                m_displayWidth = pcap.DisplayNumColumns;
                            }

                            // PHONE_STATES_OTHER replaces PHONE_STATES_NORMAL rather than adding
                            // to it. m_buttonStates is cleared only when monitoring is off.
                            if (CtiManager.monitorPhones)
                            {
                                m_phoneStates = PHONE_STATES_NORMAL;
                                if (CtiManager.monitorPhoneOther)
                                {
                                    m_phoneStates = PHONE_STATES_OTHER;
                                }
                            }
                            else
                            {
                                m_phoneStates = 0;
                                m_buttonStates = 0;
                            }

                            if (m_phoneStates != 0)
                            {
                                PhoneStates ps1 = (PhoneStates)m_phoneStates;
                                LogUtil.Log("{0} PhoneOpen OK with states monitor = {1}", m_desc.Number, ps1);
                                // A negative result is a failure and is only logged. Otherwise the
                                // result is kept in keyPending and waitForKeyPress is called.
                                // SendDeviceStatus repeats this sequence.
                                keyPending = m_Phone.setStatusMessages(m_phoneStates, 6, 2);
                                int statusErr = keyPending;
                                if (statusErr < 0)
                                {
                                    log("setStatusMessages Failed: " + Convert.ToString(statusErr, 16));
                                }
                                else
                                {
                                    waitForKeyPress();
                                }
                            }
                            else
                            {
                                LogUtil.Log("{0} PhoneOpen OK without states monitor", m_desc.Number);
                            }

                            // An empty or null display leaves lastDisplay unchanged, and the
                            // night-mode check runs only when display text was read.
                            String temp = m_Phone.getDisplay();
                            if (!String.IsNullOrEmpty(temp))
                            {
                                lastDisplay = temp;
                                if (CtiManager.curNightMode == NightServiceModes.Night)
                                {
                                    CheckNightMode();
                                }
                            }
                            // Extensions look for DND/forward keys, while ACD devices check
                            // DND/forward state. Other device types do neither.
                            if (m_desc.DeviceType == DeviceTypes.Extension)
                            {
                                FindDndForwardKeys();
                            }
                            else if (m_desc.DeviceType == DeviceTypes.ACD)
                            {
                                CheckDndForward();
                            }
                            // start thread if logged in
                            if (loginKey > 0)
                            {
                                // CheckAcd is queued on the thread pool and not awaited, so it may
                                // start while this method still holds the lock.
                                ThreadPool.QueueUserWorkItem(new WaitCallback(CheckAcd), null);
                            }
                        }
                    }
                    catch (System.Exception a)
                    {
                        LogUtil.Log("Phone Init Exception: " + a.Message);
                    }
                }
                if (err == 0)
                {
                    // LastUIActivity is refreshed from CtiManager's logout time only after a
                    // successful line open.
                    m_desc.LastUIActivity = CtiManager.GetLogoutTime(m_desc.Number);
                }

                return err;
            }
        }

        /// <summary>
        /// Checks every call in m_Calls against its current TAPI status. Calls with no status,
        /// calls in the Idle state and calls whose status check throws are removed. Live calls
        /// older than one hour since their last change are only logged. The result is null when
        /// m_Calls is empty or the outer block throws; otherwise it is a new list of the calls that
        /// remain.
        /// </summary>
        internal List<ICall> CheckCalls()
        {
            List<ICall> checkedCalls = null;
            CallDescriptor oldestCall = null;
            try
            {
                if (m_Calls.Count > 0)
                {
                    // Iterating a copy lets removeCall change m_Calls without disturbing the loop.
                    ICall[] safeCalls = m_Calls.ToArray(typeof(ICall)) as ICall[];
                    for (int x = 0; x < safeCalls.Length; x++)
                    {
                        try
                        {
                            ILineCallStatus lcs = safeCalls[x].getCallStatus();
                            if (lcs == null)
                            {
                                log(string.Format("CaltetixDevice.CheckCalls: Removal of phantom call {0}", safeCalls[x].Descriptor), true);
                                removeCall(safeCalls[x]);
                            }
                            else if (lcs.CallState == (int)CallStates.Idle)
                            {
                                log(string.Format("CaltetixDevice.CheckCalls: Removal of idle call {0}", safeCalls[x].Descriptor), true);
                                ICall call = safeCalls[x];
                                // The descriptor is marked Idle before removal, so anything
                                // holding it sees the final state.
                                call.Descriptor.State = ElriNia.CallStates.Idle;
                                removeCall(call);
                            }
                            else
                            {
                                // A call whose state last changed 90 minutes ago has TotalHours
                                // 1.5 and is logged, but it stays in the list.
                                TimeSpan callAge = DateTime.Now.Subtract(safeCalls[x].LastChangeTime);
                                if (callAge.TotalHours > 1)
                                {
                                    log(string.Format("CaltetixDevice.CheckCalls: Long call state for call {0}", safeCalls[x].Descriptor), true);
                                }
                                // The call with the earliest creation time is tracked only for the
                                // log line below.
                                if (oldestCall == null || oldestCall.CreateTime > safeCalls[x].CreationTime)
                                {
                                    oldestCall = safeCalls[x].Descriptor;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            log(string.Format("CaltetixDevice.CheckCalls: Error for {0}: {1}", safeCalls[x].Descriptor, ex.Message), true);
                            // A call whose status check throws is treated as dead and removed.
                            removeCall(safeCalls[x]);
                        }
                    }
                    try
                    {
                        // confirm the special calls are still in the calls list so the program doesn't break
                        if (m_ConsultCall != null && !m_Calls.Contains(m_ConsultCall))
                        {
                            log(string.Format("CaltetixDevice.CheckCalls: Consult call {0} is orphan", m_ConsultCall.Descriptor));
                            m_ConsultCall = null;
                        }
                        if (m_ConfCall != null && !m_Calls.Contains(m_ConfCall))
                        {
                            log(string.Format("CaltetixDevice.CheckCalls: Conference call {0} is orphan", m_ConfCall.Descriptor));
                            m_ConfCall = null;
                        }
                        if (m_CurrentCall != null && !m_Calls.Contains(m_CurrentCall))
                        {
                            log(string.Format("CaltetixDevice.CheckCalls: Current call {0} is orphan", m_CurrentCall.Descriptor));
                            m_CurrentCall = null;
                        }
                        if (m_ActiveCall != null && !m_Calls.Contains(m_ActiveCall))
                        {
                            log(string.Format("CaltetixDevice.CheckCalls: Active call {0} is orphan", m_ActiveCall.Descriptor));
                            m_ActiveCall = null;
                        }
                        if (m_XfrCall != null && !m_Calls.Contains(m_XfrCall))
                        {
                            log(string.Format("CaltetixDevice.CheckCalls: Transfer call {0} is orphan", m_XfrCall.Descriptor));
                            m_XfrCall = null;
                        }
                        if (pendingCall != null && !m_Calls.Contains(pendingCall))
                        {
                            log(string.Format("CaltetixDevice.CheckCalls: Pending call {0} is orphan", pendingCall.Descriptor));
                            pendingCall = null;
                        }
                        if (saveCurrent != null && !m_Calls.Contains(saveCurrent))
                        {
                            log(string.Format("CaltetixDevice.CheckCalls: Save Current call {0} is orphan", saveCurrent.Descriptor));
                            saveCurrent = null;
                        }
                        if (internalHold != null && !m_Calls.Contains(internalHold))
                        {
                            log(string.Format("CaltetixDevice.CheckCalls: internal hold call {0} is orphan", internalHold.Descriptor));
                            internalHold = null;
                        }

                    }
                    catch (Exception ex)
                    {
                        log("CaltetixDevice.CheckCalls Error(2): " + ex.Message, true);
                    }
                    // A fresh snapshot is taken so the returned list reflects the removals above.
                    safeCalls = m_Calls.ToArray(typeof(ICall)) as ICall[];
                    if (safeCalls != null)
                    {
                        checkedCalls = new List<ICall>(safeCalls);
                    }
                    if (oldestCall != null)
                    {
                        log(string.Format("CaltetixDevice.CheckCalls: Oldest call = {0}", oldestCall));
                    }
                }
            }
            catch (Exception ex)
            {
                log("CaltetixDevice.CheckCalls Error: " + ex.Message);
                log(ex.StackTrace);
            }
            return checkedCalls;
        }

        /// <summary>
        /// Sends one of two device-specific strings, chosen by all. Returns true only when
        /// SendDevSpecific gives a positive id and waitForReply(900) reports a reply. The id is
        /// stored in replyPending, the shared field that the reply wait uses.
        /// </summary>
        internal bool MaintMsgStart(bool all)
        {
            bool valid = false;
            string sMessage = "ME:10";
            if (all)
            {
                sMessage = "ME:11";
            }
            log("MaintMsgStart: " + sMessage, true);
            replyPending = m_Line.SendDevSpecific(sMessage);
            if (replyPending > 0)
            {
                valid = waitForReply(900);
            }
            return valid;
        }

        /// <summary>
        /// The state argument is ignored; the signature only fits a callback. An owner is dropped
        /// when lastContact is over 300 s old, or, while the UC state is not Out, when m_lastUC is
        /// over 300 s old. For example, contact 200 s ago with the UC state In and the last UC
        /// update 400 s ago still drops the owner.
        /// </summary>
        internal void SendDeviceStatus(System.Object state)
        {
            try
            {
                if (m_desc != null)
                {
                    TimeSpan tSpan;
                    ArrayList removeList = new ArrayList();
                    if (!String.IsNullOrEmpty(m_desc.Owner))
                    {
                        bool remOwner = false;
                        tSpan = DateTime.Now.Subtract(lastContact);
                        if (tSpan.TotalSeconds > 300.0)
                        {
                            log(string.Format("CaltetixDevice.SendDeviceStatus: LastContact time exceeded {0}; Removing owner {1} ", tSpan.TotalSeconds, m_desc.Owner), true);
                            remOwner = true;
                        }
                        else if (m_desc.UcState != UcClientStates.Out)
                        {
                            tSpan = DateTime.Now.Subtract(m_lastUC);
                            if (tSpan.TotalSeconds > 300.0)
                            {
                                log(string.Format("CaltetixDevice.SendDeviceStatus: LastUC time exceeded {0}; Removing owner {1} ", tSpan.TotalSeconds, m_desc.Owner), true);
                                remOwner = true;
                            }
                        }
                        // Dropping an owner sets the UC state to Out, clears all owners, marks the
                        // device closed and releases its licenses.
                        if (remOwner)
                        {
                            if (m_desc.UcState != UcClientStates.Out)
                            {
                                log("SendDeviceStatus: Set UC State to Out");
                                SetClientState(UcClientStates.Out, DateTime.Now);
                            }
                            m_owners.Clear();
                            m_desc.Owner = string.Empty;
                            IsOpen = false;
                            ReleaseLicenses();
                        }
                        // Device listeners are checked only while an owner is set, but BLF
                        // listeners below are always checked. A listener is removed only with more
                        // than one pending event and either a fetch over 150 s ago or IsOrphan
                        // set. One with zero or one pending event stays even when orphaned.
                        foreach (UdpEventSource monitor in m_monitors)
                        {
                            if (monitor.PendingCount > 1)
                            {
                                tSpan = DateTime.Now.Subtract(monitor.LastFetchTime);
                                if (tSpan.TotalSeconds > 150.0 || monitor.IsOrphan)
                                {
                                    log(string.Format("Removing orphan Device Listener for {0} with last fetch {1} and event count {2}", monitor.Receiver.Address.ToString(), monitor.LastFetchTime.ToLongTimeString(), monitor.PendingCount), true);
                                    removeList.Add(monitor);
                                }
                            }
                        }
                        // Removal happens after the loop because removing from the collection
                        // inside foreach would break enumeration. Each removed source is also
                        // taken off the shared EventSender.
                        for (int i = 0; i < removeList.Count; i++)
                        {
                            m_monitors.Remove(removeList[i]);
                            CtiManager.EventSender.RemoveSource((UdpEventSource)(removeList[i]));
                        }
                    }
                    // The list is reused for BLF listeners, so it must be emptied first.
                    removeList.Clear();
                    foreach (UdpEventSource monitor in m_blfMonitors)
                    {
                        if (monitor.PendingCount > 1)
                        {
                            tSpan = DateTime.Now.Subtract(monitor.LastFetchTime);
                            if (tSpan.TotalSeconds > 150.0 || monitor.IsOrphan)
                            {
                                removeList.Add(monitor);
                            }
                        }
                    }
                    for (int i = 0; i < removeList.Count; i++)
                    {
                        m_blfMonitors.Remove(removeList[i]);
                        CtiManager.EventSender.RemoveSource((UdpEventSource)(removeList[i]));
                    }
                }
                // Release display if no activity
                if (m_allocRows != DisplayRows.None && CtiManager.DisplayTimeout > 0)
                {
                    TimeSpan tSpan = DateTime.Now.Subtract(m_writeTime);
                    if (tSpan.TotalMinutes > CtiManager.DisplayTimeout)
                    {
                        log(string.Format("Release Display due to inactivity time of {0}", tSpan), true);
                        ReleaseSoftKeys();
                        ReleaseDisplay();
                    }
                }
                if (m_Phone != null)
                {
                    bool change = false;
                    // Reprogramming happens only when monitorPhones disagrees with whether
                    // m_phoneStates is non-zero. Changing monitorPhoneOther alone, while
                    // monitoring stays on, does not trigger it.
                    if (CtiManager.monitorPhones && m_phoneStates == 0)
                    {
                        change = true;
                    }
                    else if (!CtiManager.monitorPhones && m_phoneStates != 0)
                    {
                        change = true;
                    }
                    if (change)
                    {
                        // Update the device programming
                        if (CtiManager.monitorPhones)
                        {
                            m_phoneStates = PHONE_STATES_NORMAL;
                            if (CtiManager.monitorPhoneOther)
                            {
                                m_phoneStates = PHONE_STATES_OTHER;
                            }
                        }
                        else
                        {
                            m_phoneStates = 0;
                            m_buttonStates = 0;
                        }
                        LogUtil.Log("{0} SendDeviceStatus change phone states monitor = {1}", m_desc.Number, ((PhoneStates)m_phoneStates).ToString());
                        int buttonStates = 0;
                        int buttonSize = 0;
                        // With monitoring off, the button size and state arguments are sent as 0;
                        // with it on, they match initializeTapi's 6 and 2.
                        if (m_phoneStates != 0)
                        {
                            buttonSize = 6;
                            buttonStates = 2;
                        }
                        keyPending = m_Phone.setStatusMessages(m_phoneStates, buttonSize, buttonStates);
                        int err = keyPending;
                        if (err < 0)
                        {
                            log("setStatusMessages Failed: " + Convert.ToString(err, 16));
                        }
                        else
                        {
                            waitForKeyPress();
                        }
                    }
                }

            }
            catch
            {
                // nothing substantial
            }
        }
    }
}
