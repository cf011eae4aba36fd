/*
 * Opens the TAPI line and, when a phone descriptor is given, the matching TAPI phone for one CTI
 * device, then reads their capabilities into key definitions, lamp records and forward/DND state.
 * Open(lineDesc, phoneDesc) stores the descriptors and calls Open(), which sets m_isElite or
 * primaryName and runs initializeTapi. That method opens the line, loads lamp definitions for
 * Elite devices only, then opens the phone and runs FindDndForwardKeys and CheckDndForward.
 * SendDeviceStatus is run repeatedly to drop stale owners and listeners, release idle display rows
 * and bring phone status messages back in line with CtiManager.monitorPhones. The TAPI objects
 * come from CtiManager and are shared with it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using ElriNia;
using MimeVio;
using BraviRia;
using AcdCommon;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiServer
{
	/// <summary>
	/// The TAPI line and phone object paired to a physical CTI device (extension)
	/// </summary>
	public partial class CALTETIXDevice : MarshalByRefObject, SelteLioDevice, DeviceEventHandler, BlfHandler, ILineListener, IPhoneListener, IVoiceMail
	{
        /// <summary>
        /// Builds m_KeyDefs and m_btnDefs from the line's addresses. Address 0 gives primaryName.
        /// Addresses before the "ANS" marker become device keys, and those after it become ACD
        /// keys. Called only from initializeTapi when loadLamps is true, which Open sets only for
        /// names starting with "CALTETIX". Any exception here is caught and logged by
        /// initializeTapi, so the line stays open.
        /// </summary>
        internal virtual void loadLampDefinitions()
		{
            // Turns true once the "ANS" address is seen. From then on every later address is built
            // as an ACD key, numbered relative to answerAddress.
            bool processAskKeys = false;
            ILineCapabilities caps;
			
            caps = tapiLine.getDeviceCapabilities(m_desc.ID, m_desc.ApiVersion, m_desc.ExtendedVersion);
			
            // Initialize arrays and definition list
			linePermID = caps.PermanentLineID;
            // Two slots fewer than addresses, because address 0 and the "ANS" marker are not
            // stored. For example, 12 addresses give 10 slots. The size assumes exactly one "ANS"
            // address is present.
            m_KeyDefs = new String[caps.NumAddresses - 2];
            m_btnDefs = new ButtonList();
            // Fills every slot with an empty string, so a slot left unfilled because its address
            // caps came back null reads as "" rather than null.
            for (int i = 0; i < m_KeyDefs.Length; i++)
			{
				m_KeyDefs[i] = "";
			}
            // j is the next free slot in m_KeyDefs. After it is incremented, it is the 1-based
            // position of the key just stored, and that position is what gets compared with
            // headsetKey.
            int j = 0;
            ButtonDef btnDef;  // traversing variable

			for(int addr = 0; addr < caps.NumAddresses; addr ++)
			{
				// A null result is logged below and skipped, so that address adds nothing to
				// m_KeyDefs or m_btnDefs.
				ILineAddressCaps acaps = tapiLine.getAddressCaps(m_desc.ID, addr, m_desc.ApiVersion, m_desc.ExtendedVersion);
				if(acaps != null)
				{
					String keyDef = acaps.Address;
					log("Address " + addr + ": " + keyDef, true);

                    // Address 0 is an internal number -- handle this as the primary name
                    // Virtual Extensions are not handled this way
					if (addr == 0)
					{
						// Only address 0 sets primaryName here. On Elite devices Open() leaves
						// primaryName alone, so this is where it gets its value.
						primaryName = keyDef;
                        dumpAddressCaps(acaps, addr);
					}
					// Elite ACD has special address to indicate the start of the "ASK" procedures
					// these keys do not represent true definitions 
					// What's worse, these generate key addresses in strange ways
                    // Therefore we need to ignore them

                    else if (!keyDef.ToUpper().Equals("ANS"))
					{
						// Both device keys and ACD keys are stored in m_KeyDefs in address order,
						// skipping address 0 and "ANS".
						m_KeyDefs[j] = keyDef;
						j++;
				
						if(!processAskKeys)
						{
   							// Device keys keep the raw TAPI address as their key number.
   							btnDef = new ButtonDef(KeyTypes.DeviceKey, addr);
                            // headsetKey is a phone button index set by FindDndForwardKeys, which
                            // initializeTapi runs after this method, so here it holds whatever an
                            // earlier run left. The comparison is against the 1-based key position
                            // j.
                            if (j == headsetKey)
                                btnDef.IsHeadset = true;
							// The prefix checks below run in order and the first match wins; "CO"
							// is tested first. A leading digit makes a Primary key, and anything
							// else is Internal. An empty address string makes Char.IsDigit throw,
							// which ends the whole loop.
							btnDef.CurrentDefinition = keyDef;
							// handle special cases - primary extension
                            if (keyDef.StartsWith("CO"))
                            {
                                // A "CO" line key without a colon gets one appended, so "CO5"
                                // becomes "CO5:" while "CO5:2" is kept as it is.
                                if (keyDef.IndexOf(":") < 0)
                                {
                                    btnDef.CurrentDefinition = keyDef + ":";
                                }
                                btnDef.ButtonType = ButtonTypes.Line;
                            }
                            else if (keyDef.StartsWith("SPD"))
								btnDef.ButtonType = ButtonTypes.Speed;
							else if (keyDef.StartsWith("CAP"))
								btnDef.ButtonType = ButtonTypes.Conference;
							else if (keyDef.StartsWith("RA"))
								btnDef.ButtonType = ButtonTypes.RingBack;
							else if (keyDef.StartsWith("LG"))
								btnDef.ButtonType = ButtonTypes.LinkOng;
							else if (keyDef.StartsWith("SIE"))
								btnDef.ButtonType = ButtonTypes.Sie;
							else if (Char.IsDigit(keyDef, 0))
								btnDef.ButtonType = ButtonTypes.Primary;
							else
								btnDef.ButtonType = ButtonTypes.Internal;
							m_btnDefs.Add(btnDef);
							// ActualDefinition starts out equal to the definition read from TAPI.
							btnDef.ActualDefinition = btnDef.CurrentDefinition;
						}
						else
						{
							// ACD keys are numbered from the "ANS" address. For example, with
							// answerAddress 9, address 11 becomes ACD key 2. These keys only tell
							// apart Speed, Primary (leading digit) and Internal.
							btnDef = new ButtonDef(KeyTypes.AcdKey, addr - answerAddress);
							btnDef.CurrentDefinition = keyDef;
							// handle special cases
							if (keyDef.StartsWith("SPD"))
								btnDef.ButtonType = ButtonTypes.Speed;
							else if (Char.IsDigit(keyDef, 0))
								btnDef.ButtonType = ButtonTypes.Primary;
							else
								btnDef.ButtonType = ButtonTypes.Internal;
							m_btnDefs.Add(btnDef);
							btnDef.ActualDefinition = btnDef.CurrentDefinition;
						}
					}
					else // found end of the administration keys
					{
						// The "ANS" address is matched case-insensitively through ToUpper. It is
						// recorded in answerAddress, is not stored as a key, and switches every
						// later address to ACD handling.
						processAskKeys = true;
						answerAddress = addr;
					}	
				}
				else
				{
                    // The missing address leaves its m_KeyDefs slot as "".
                    log("getAddressCaps for " + addr + " returned null!", true);
				}
			}

            // Rounds buttonCount up to a fixed size: 8 or less becomes 8, up to MAX_FUNC_LEDS
            // becomes MAX_FUNC_LEDS, and anything larger is left as is. For example, 5 becomes 8.
            // This method does not otherwise set buttonCount.
            if (buttonCount <= 8)
                buttonCount = 8;
            else if (buttonCount <= MAX_FUNC_LEDS)
                buttonCount = MAX_FUNC_LEDS;
            // Uses the one-argument log, so the button list appears only when the device is open
            // or verbose or forced logging is on.
            log(m_btnDefs.ToString());
		}

        /// <summary>
        /// Writes every address capability field to the log, called only for address 0. Each line
        /// goes through log(msg), so it shows only when IsOpen, CtiManager.verbose or ForceLogging
        /// is true.
        /// </summary>
        internal virtual void dumpAddressCaps(ILineAddressCaps caps, int addr)
		{
            log("----------------");
            log("AddressCaps for " + addr);
            log("DeviceID: " + caps.LineDeviceID);
            log("Address: " + caps.Address);
            // Convert.ToString(value, 16) prints lowercase hex with no prefix, so 255 prints as
            // "ff" and -1 as "ffffffff".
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
            // The completion message text is logged as a string rather than in hex.
            log("CompMsgText: " + caps.CompletionMsgText);
            log("CompMsgTextEntrySize: " + Convert.ToString(caps.CompletionMsgTextEntrySize, 16));
            log("--------------");
		}

        /// <summary>
        /// phoneDesc may be null. In that case initializeTapi opens only the line and skips all
        /// phone, lamp and DND/forward setup.
        /// </summary>
        public int Open(DeviceDescriptor lineDesc, DeviceDescriptor phoneDesc)
		{
            m_desc = lineDesc;
            m_phoneDesc = phoneDesc;
			return Open();
		}
        /// <summary>
        /// Names starting with "CALTETIX" mark an Elite device, and only those load lamp definitions.
        /// For any other name, the first space-separated token that starts with a digit becomes
        /// primaryName. If there is none, primaryName keeps its earlier value.
        /// </summary>
        public int Open()
        {
            if (m_desc.Name.StartsWith("CALTETIX"))
                m_isElite = true;
            else
            {
                // Splitting on single spaces leaves empty tokens where spaces repeat, which is why
                // the length check comes first. For example, "Desk  4711 A" picks "4711".
                string[] tokens = m_desc.Name.Split(' ');
                for (int i = 0; i < tokens.Length; i++)
                {
                    if (tokens[i].Length > 0 && Char.IsDigit(tokens[i][0]))
                    {
                        primaryName = tokens[i];
                        break;
                    }
                }
            }
            // Greetings are loaded before TAPI is opened, whether or not the open later succeeds.
            GetGreetings();
            // Returns 2 when lineOpen returns null and 0 otherwise. A phone open failure does not
            // change the result.
            return initializeTapi(m_isElite);
        }

        public void Close()
        {
            // Close() only delegates to shutdown(); reopening goes through Open(), which clears
            // m_Line and m_Phone first.
            shutdown();
        }

		/// <summary>
		/// Opens the line and then the phone while holding the lock on this object. The phone is
		/// tried only when a phone descriptor exists and the line opened. The loadLamps flag
		/// decides whether loadLampDefinitions runs. Exceptions in each phase are logged and
		/// swallowed, so the method itself does not throw from them.
		/// </summary>
		internal virtual int initializeTapi(bool loadLamps)
		{
            int num = 0;
            int numRows;
            int result;
            LineErrReturn lineOpenResult;
            IPhoneCapabilities capabilities;
            string curDisplay;
			
			lock(this)
			{
                // Both handles are cleared first, so a failed reopen leaves null handles instead
                // of objects from an earlier open.
                m_Phone = null;
                m_Line = null;
                result = 0;
                // The TAPI line and phone services and the transfer wait time are taken from
                // CtiManager on every initialization.
                tapiLine = CtiManager.tapiLine;
                tapiPhone = CtiManager.tapiPhone;
                completeTransferWaitTime = CtiManager.completeTransferWaitTime;

                // Initialize and open the line device

				if(result == 0)
				{
                    try
                    {
                        // refreshing is set before lineOpen, and within this method it is cleared
                        // only when the open fails.
                        refreshing = true;
                        // numRows holds a privilege flag here, not a row count: monitor privilege
                        // for the line, and later owner privilege for the phone.
                        numRows = TAPI32.LINECALLPRIVILEGE.LINECALLPRIVILEGE_MONITOR;
                        m_Line = tapiLine.lineOpen(m_desc.ID, m_desc.ApiVersion, m_desc.ExtendedVersion, numRows);
                        if (m_Line == null)
                        {
		                    refreshing = false;
		                    result = 2;
                            // For hot-desk devices a failed open is not logged, though it still
                            // returns 2.
                            if (m_desc.DeviceType != DeviceTypes.HotDesk)
                            {
                                lineOpenResult = (LineErrReturn)tapiLine.LastOpenResult;
                                LogUtil.Log("{0} LineOpen failed: {1}(0x{2})", m_desc.Name, 
                                    lineOpenResult, Convert.ToString(tapiLine.LastOpenResult, 16));
                            }
                        }
                        else
                        {
                            LogUtil.Log("{0} LineOpen OK: API Version {1} Ext Version {2}", m_desc.Number, Convert.ToString(m_desc.ApiVersion, 16), Convert.ToString(m_desc.ExtendedVersion,16));

                            // The listener is attached before monitoring is enabled, so line
                            // events raised from this point reach this object.
                            m_Line.Listener = this;
                            result = 0;
                            m_desc.CurrentState = DeviceStates.Idle;
                            // Windows XP 64 bit cannot handle the highest value
                            m_Line.setMonitorStates(0x1FFFFF, 511);
                            // Lamp loading has its own try so that a failure there still leaves
                            // the line open and lets phone setup continue.
                            try
                            {
                                if (loadLamps)
                                    loadLampDefinitions();
                            }
                            catch (Exception ex)
                            {
                                log("Exception Loading Lamps: " + ex.Message, true);
                            }
                        }
                    }                
                    catch (Exception e1)
                    {
                        // An exception thrown after lineOpen succeeded leaves m_Line set, so the
                        // phone phase below still runs.
                        LogUtil.Log("Line Init Exception: " + e1.Message);
                    }
                }
                else 
    				log("TapiLine.initialize: " + Convert.ToString(result, 16));

                
                if (m_phoneDesc != null && m_Line != null)
				{
					try
					{
						// Open the associated Phone object
						numRows = TAPI32.PHONEPRIVILEGE.PHONEPRIVILEGE_OWNER;
  						m_Phone = tapiPhone.phoneOpen(m_phoneDesc.ID, m_phoneDesc.Number, m_phoneDesc.ApiVersion, m_phoneDesc.ExtendedVersion, numRows);
						// result is reset to 0 for the phone phase, so a phone that fails to open
						// never fails initialization.
						result = 0;
						if(m_Phone == null)
						{
                            LogUtil.Log(m_phoneDesc.Name + " PhoneOpen failed: " + Convert.ToString(tapiPhone.LastOpenResult, 16));
						}
						else
						{
							m_Phone.Listener = this;
							capabilities = tapiPhone.getDeviceCapabilities(m_phoneDesc.ID, m_phoneDesc.ApiVersion, m_phoneDesc.ExtendedVersion);
							// A phone reporting zero display columns leaves m_displayWidth at its
							// existing value.
							if (capabilities.DisplayNumColumns > 0)
								m_displayWidth = capabilities.DisplayNumColumns;
							// Only attempt to change the phone states if allowed to
                            if (CtiManager.monitorPhones)
                            {
                                // With monitoring on, the mask is PHONE_STATES_NORMAL, or
                                // PHONE_STATES_OTHER when monitorPhoneOther is set. With
                                // monitoring off, both state masks are zeroed and no status
                                // messages are requested.
                                m_phoneStates = PHONE_STATES_NORMAL;
                                if (CtiManager.monitorPhoneOther)
                                    m_phoneStates = PHONE_STATES_OTHER;
                            }
                            else
                            {
                                m_phoneStates = 0;
                                m_buttonStates = 0;
                            }
							if (m_phoneStates != 0)
							{
                                LogUtil.Log("{0} PhoneOpen OK with states monitor = {1}", m_desc.Number, (PhoneStates)m_phoneStates);
                                // Asks for call and feature button-down messages together with the
                                // state mask. The return value is kept in keyPending: a negative
                                // value is logged as a failure, and otherwise waitForKeyPress is
                                // called.
                                keyPending = m_Phone.setStatusMessages(m_phoneStates, 
									TAPI32.PHONEBUTTONMODE.PHONEBUTTONMODE_CALL | TAPI32.PHONEBUTTONMODE.PHONEBUTTONMODE_FEATURE, 
									TAPI32.PHONEBUTTONSTATE.PHONEBUTTONSTATE_DOWN);
								num = keyPending;
								if (num < 0)
								{
	                                log("setStatusMessages Failed: " + Convert.ToString(num, 16));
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
							// The current display seeds lastDisplay. The night mode check runs
							// only when the display is non-empty and the night service mode is
							// DisplayMode.
							curDisplay = m_Phone.getDisplay();
							if (!String.IsNullOrEmpty(curDisplay))
							{
								lastDisplay = curDisplay;
								if (CtiManager.curNightMode == NightServiceModes.DisplayMode)
									CheckNightMode();
							}
							else
								log("Current Display is Empty!", true);

							// Key discovery and the DND/forward check run only after the phone
							// opened, so a line-only device never gets its forward state derived
							// here.
							FindDndForwardKeys();
							CheckDndForward();

						}
					}
					catch (Exception e2)
					{
                        LogUtil.Log("Phone Init Exception: " + e2.Message);
					}
				}
			}
			return result;
		}
        
        // Used to clear out phantom calls...
        internal void CheckCalls()
        {
            // Works on a snapshot, so removeCall can change m_Calls while the loop runs.
            ICall[] calls = this.m_Calls.ToArray() as ICall[];
            ILineCallStatus lcs;

            for (int i = 0; i < calls.Length; i++)
            {
                try
                {
                    // A call whose status comes back null, or whose status read throws, is treated
                    // as a phantom and removed.
                    lcs = calls[i].getCallStatus();
                    if (lcs == null)
                    {
                        log(String.Format("CaltetixDevice.CheckCalls for removal of phantom call {0}", calls[i].Descriptor), true);
                        removeCall(calls[i]);
                    }
                }
                catch(Exception e)
                {
                    log(String.Format("CaltetixDevice.CheckCalls Error for {0}: {1}", calls[i].Descriptor, e.Message), true);
                    removeCall(calls[i]);
                }
            }
        }

        // Pattern for checking - we need to call these procedures at intervals or in response to internal
        // events.   It's probably a good idea to keep these distinct because it's entirely possible that
        // one or the other will be disabled
        internal void SendDeviceStatus(object state)
        {
            // The whole pass sits in a try with an empty catch, so any failure silently ends this
            // run and leaves the remaining checks for the next call.
            try
            {
                TimeSpan ts;
                if (m_desc != null)
                {
                    // Stale sources are collected first and removed after each foreach, because
                    // removing inside the loop would break enumeration of the collection.
                    ArrayList removeList = new ArrayList();
                    if (!String.IsNullOrEmpty(m_desc.Owner))
                    {
                        // The owner is dropped once more than 150 seconds have passed since
                        // lastContact. Setting IsOpen false also mutes non-forced log calls,
                        // because log checks IsOpen.
                        ts = DateTime.Now.Subtract(lastContact);
                        if (ts.TotalSeconds > 150)
                        {
                            log(String.Format("CaltetixDevice.SendDeviceStatus: LastContact time exceeded {0}; Removing owner {1} ",
                                ts.TotalSeconds, m_desc.Owner), true);
                            m_desc.Owner = String.Empty;
                            IsOpen = false;
                        }

                        // Device listeners are checked only while the device has an owner. BLF
                        // listeners below are checked regardless of owner.
                        foreach (TorvoTix.UdpEvent.UdpEventSource src in m_monitors)
                        {
                            // A listener with at most one pending event is never removed, however
                            // old its last fetch. For example, 3 pending events and a last fetch
                            // 200 seconds ago cause removal, as does IsOrphan with 2 pending.
                            if (src.PendingCount > 1)
                            {
                                ts = DateTime.Now.Subtract(src.LastFetchTime);
                                if (ts.TotalSeconds > 150 || src.IsOrphan)
                                {
                                    log(String.Format("Removing orphan Device Listener for {0} with last fetch {1} and event count {2}",
                                        src.Receiver.Address.ToString(), src.LastFetchTime.ToLongTimeString(), src.PendingCount), true);
                                    removeList.Add(src);
                                }
                            }
                        }
                        for (int i = 0; i < removeList.Count; i++)
                        {
                            m_monitors.Remove(removeList[i]);
                            // Each removed source is also unregistered from the shared
                            // CtiManager.EventSender, not only from this device's list.
                            CtiManager.EventSender.RemoveSource((TorvoTix.UdpEvent.UdpEventSource)removeList[i]);
                        }
                    }

                    // The same list is reused for BLF listeners, which follow the same removal
                    // rule but are removed without a log entry.
                    removeList.Clear();
                    foreach (TorvoTix.UdpEvent.UdpEventSource src in m_blfMonitors)
                    {
                        if (src.PendingCount > 1)
                        {
                            ts = DateTime.Now.Subtract(src.LastFetchTime);
                            if (ts.TotalSeconds > 150 || src.IsOrphan)
                            {
                                removeList.Add(src);
                            }
                        }
                    }
                    for (int i = 0; i < removeList.Count; i++)
                    {
                        m_blfMonitors.Remove(removeList[i]);
                        CtiManager.EventSender.RemoveSource((TorvoTix.UdpEvent.UdpEventSource)removeList[i]);
                    }
                }

                // Remove unused display rows
                if(m_allocRows != ElriNia.DisplayRows.None)
                {
                    // Allocated display rows are released after more than two minutes without a
                    // write to m_writeTime, with soft keys released before the display.
                    ts = DateTime.Now.Subtract(m_writeTime);
                    if (ts.TotalMinutes > 2.0)
                    {
                        log("Release Display due to inactivity", true);
                        ReleaseSoftKeys();
                        ReleaseDisplay();
                    }
                }

                // A change in the CtiService starting state could require a change status message request
                if (m_Phone != null)
                {
                    // Status messages are re-requested only when monitoring flips between on and
                    // off. Toggling monitorPhoneOther alone while monitoring stays on does not
                    // trigger a change.
                    bool changeStates = false;
                    int dwButtonMode;
                    int dwButtonStates;
                    if (CtiManager.monitorPhones && m_phoneStates == 0)
                        changeStates = true;
                    else if (!CtiManager.monitorPhones && m_phoneStates != 0)
                        changeStates = true;
                    if (changeStates)
                    {
                        if (CtiManager.monitorPhones)
                        {
                            m_phoneStates = PHONE_STATES_NORMAL;
                            if (CtiManager.monitorPhoneOther)
                                m_phoneStates = PHONE_STATES_OTHER;
                        }
                        else
                        {
                            m_phoneStates = 0;
                            m_buttonStates = 0;
                        }
                        LogUtil.Log("{0} SendDeviceStatus change phone states monitor = {1}", m_desc.Number, ((PhoneStates)m_phoneStates).ToString());
                        // When monitoring is turned off, button mode and button states go out as
                        // zero along with the zero state mask.
                        dwButtonMode = 0;
                        dwButtonStates = 0;
                        if (m_phoneStates != 0)
                        {
                            dwButtonMode = TAPI32.PHONEBUTTONMODE.PHONEBUTTONMODE_CALL | TAPI32.PHONEBUTTONMODE.PHONEBUTTONMODE_FEATURE;
                            dwButtonStates = TAPI32.PHONEBUTTONSTATE.PHONEBUTTONSTATE_DOWN;
                        }
                        keyPending = m_Phone.setStatusMessages(m_phoneStates, dwButtonMode, dwButtonStates);
                        int rc = keyPending;
                        if (rc < 0)
                        {
                            log("setStatusMessages Failed: " + Convert.ToString(rc, 16));
                        }
                        else
                        {
                            // As in initializeTapi, a non-negative result stays in keyPending and
                            // is followed by waitForKeyPress.
                            waitForKeyPress();
                        }
                    }
                }
            }
            catch
            { }
        }

        // Locate the keys (if present) with known function
        internal virtual void FindDndForwardKeys()
        {
            // Rebuilds m_localLamps with one entry per phone button and finds the DND, forward,
            // headset, park and ACD keys by button function or by button text. It then derives the
            // ACD agent state from the lamps that are already lit. Every key index starts at -1,
            // so a key that is not found stays at -1.
            try
            {
                string sinfo, dev;
                int keyLampOption;
                IPhoneCapabilities caps = tapiPhone.getDeviceCapabilities(m_phoneDesc.ID, m_phoneDesc.ApiVersion, m_phoneDesc.ExtendedVersion);
                IButtonInfo info;
                int nKeys = caps.NumButtonLamps;
                dndKey = -1;
                fwdKey = -1;
                headsetKey = -1;
                loginKey = -1;
                restKey = -1;
                wrapKey = -1;
                emgKey = -1;
                m_acdCommands = AcdButtons.None;
                // The list is rebuilt on every run, and entry i has KeyNumber i, so later code can
                // index m_localLamps directly by key number.
                m_localLamps = new List<KeyLamp>(nKeys);
                log("Button Count = " + nKeys, true);
                for (int keyNr = 0; keyNr < nKeys; keyNr++)
                {
                    KeyLamp kl = new KeyLamp();
                    kl.KeyNumber = keyNr;
                    m_localLamps.Add(kl);
                    // When button info is null, the lamp entry stays at its defaults and the key
                    // is not classified.
                    info = m_Phone.getButtonInfo(keyNr);
                    if (info != null)
                    {
                        ButtonFunctions function = (ButtonFunctions)info.ButtonFunction;
                        sinfo = String.Empty;
                        // Text is read only when TextSize is positive. Otherwise sinfo stays empty
                        // and none of the text comparisons below can match.
                        if (info.TextSize > 0)
                            sinfo = info.Text.Trim();
                        kl.Description = sinfo;

                        // id is used only in log messages and is computed as 49 + keyNr - 28. For
                        // example, key 28 gives 49 and key 0 gives 21.
                        ButtonIds id = (ButtonIds)(49 + (keyNr - 28));
                        // Special Case DSS
                        if (function == ButtonFunctions.VirtualExtension)
                        {
                            // For virtual extension and DSS keys, the device-specific string
                            // replaces the button text as the lamp description.
                            if (info.DevSpecificSize > 0)
                                kl.Description = info.DevSpecific;
                            kl.KeyType = DeviceTypes.VirtualExtension;
                            LogUtil.Log("{0} Button {1} is Virtual Extension {2}", m_desc.Number, id, kl.Description);
                        }
                        else if (function == ButtonFunctions.Dss)
                        {
                            if (info.DevSpecificSize > 0)
                                kl.Description = info.DevSpecific;
                            kl.KeyType = DeviceTypes.Extension;
                            LogUtil.Log("{0} Button {1} is DSS {2}", m_desc.Number, id, kl.Description);
                        }
                        // hack in a functions for DSS buttons on the console
                        else if (function == ButtonFunctions.MessageIndicator)
                        {
                            kl.KeyType = DeviceTypes.HotDesk;
                        }

                        // This chain is separate from the key type chain above. Function codes are
                        // checked before button text, so a key with the DND or Forward function is
                        // taken as such whatever its text says.
                        if (function == ButtonFunctions.DoNotDisturb)
                        {
                            dndKey = keyNr;
                            LogUtil.Log(m_desc.Number + " DND Lamp = " + id);
                        }
                        else if (function == ButtonFunctions.Forward)
                        {
                            fwdKey = keyNr;
                            LogUtil.Log(m_desc.Number + " Forward Lamp = " + id);
                        }
                        else if (String.Compare(sinfo, DNDKEY, true) == 0)
                        {
                            dndKey = keyNr;
                            LogUtil.Log(m_desc.Number + " DND Lamp = " + id + " with function " + function);
                        }
                        else if (String.Compare(sinfo, CALLFORWARD, true) == 0)
                        {
                            fwdKey = keyNr;
                            LogUtil.Log(m_desc.Number + " Forward Lamp = " + id + " with function " + function);
                        }
                        else if (String.Compare(sinfo, HEADSET, true) == 0)
                        {
                            headsetKey = keyNr;
                            LogUtil.Log("{0} HeadsetKey = {1}", m_desc.Number, id);

                            // The headset key is dropped when the device's registry key holds a
                            // CallMode other than 2. A missing registry key or value counts as 2
                            // and keeps the key. The subkey is opened for writing, so a denied
                            // open throws and ends the whole scan in the catch below.
                            string subkey = "Software\\CALTETIX\\N2IPCTI\\N2IPTSP\\3rdParty\\Device" + m_desc.ID.ToString();
                            Microsoft.Win32.RegistryKey nVKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subkey, true);
                            if (nVKey != null)
                            {
                                int callmode = Convert.ToInt32(nVKey.GetValue("CallMode", 2));
                                if (callmode != 2)
                                {
                                    log("Reset Headset Key due to TSP Auto Headset mode", true);
                                    headsetKey = -1;
                                }
                                nVKey.Close();
                            }
                        }
                        else if (String.Compare(sinfo, "PARKHOLD", true) == 0)
                        {
                            // Park keys are only logged and are not recorded in any field.
                            dev = info.DevSpecific;
                            LogUtil.Log("{0} ParkKey {1} Orbit {2}", m_desc.Number, id, dev);
                        }
                        else if (String.Compare(sinfo, ACDLOGIN, true) == 0)
                        {
                            // m_acdCommands collects a flag for each ACD function key found, so
                            // the set of ACD commands the phone supports can be read from it.
                            m_acdCommands |= AcdButtons.Login;
                            loginKey = keyNr;
                            LogUtil.Log("{0} ACD Login Key = {1}/{2}", m_desc.Number, keyNr, id);
                        }
                        else if (String.Compare(sinfo, ACDOFFDUTY, true) == 0)
                        {
                            m_acdCommands |= AcdButtons.OffDuty;
                            LogUtil.Log("{0} ACD Off Duty Key = {1}/{2}", m_desc.Number, keyNr , id);
                            restKey = keyNr;
                        }
                        else if (String.Compare(sinfo, ACDWRAPUP, true) == 0)
                        {
                            m_acdCommands |= AcdButtons.Wrapup;
                            LogUtil.Log("{0} ACD Wrapup Key = {1}/{2}", m_desc.Number, keyNr , id);
                            wrapKey = keyNr;
                        }
                        else if (String.Compare(sinfo, ACDEMERGENCYCALL, true) == 0)
                        {
                            m_acdCommands |= AcdButtons.Emergency;
                            LogUtil.Log("{0} ACD Emergency Key = {1}/{2}", m_desc.Number, keyNr, id);
                            emgKey = keyNr;
                        }
                        else if (sinfo.StartsWith("ACD"))
                        {
                            LogUtil.Log("{0} ACD Related Key {1}/{2} is {3}", m_desc.Number, keyNr, id, sinfo);
                        }
                    }
                }
                // If an ACD key is already lit, try to calculate the buttons
                if (loginKey > 0)
                {
                    // Runs only when the login lamp flutters fast; key number 0 never qualifies
                    // because the check is > 0. The wrap, rest and emergency checks then each
                    // overwrite m_acdState, so the last lit one wins. For example, with both wrap
                    // and rest fluttering the state ends as OffDuty.
                    keyLampOption = (int)getLamp(loginKey);
                    if (keyLampOption == (int)LampModes.FlutterFast)
                    {
                        m_acdState = AcdAgentStates.NotReady;
                        m_localLamps[loginKey].Pattern = LampPattern.Flash;
                        m_localLamps[loginKey].Color = LampColor.Red;
                        if (wrapKey > 0)
                        {
                            keyLampOption = (int)getLamp(wrapKey);
                            if (keyLampOption == (int)LampModes.FlutterFast)
                            {
                                m_acdState = AcdAgentStates.WrapUp;
                                m_localLamps[wrapKey].Pattern = LampPattern.Flash;
                                m_localLamps[wrapKey].Color = LampColor.Red;
                            }
                        }
                        if (restKey > 0)
                        {
                            keyLampOption = (int)getLamp(restKey);
                            if (keyLampOption == (int)LampModes.FlutterFast)
                            {
                                m_acdState = AcdAgentStates.OffDuty;
                                m_localLamps[restKey].Pattern = LampPattern.Flash;
                                m_localLamps[restKey].Color = LampColor.Red;
                            }
                        }
                        if (emgKey > 0)
                        {
                            keyLampOption = (int)getLamp(emgKey);
                            if (keyLampOption == (int)LampModes.FlutterFast)
                            {
                                m_acdState = AcdAgentStates.Emergency;
                                m_localLamps[emgKey].Pattern = LampPattern.Flash;
                                m_localLamps[emgKey].Color = LampColor.Red;
                            }
                        }
                    }
                }
            }
            catch (Exception e2)
            {
                // The log uses the phone descriptor's number, because this method needs
                // m_phoneDesc to read capabilities.
                LogUtil.Log(m_phoneDesc.Number + " Exception reading phone capabilities: " + e2.Message);
            }
        }
        /// <summary>
        /// Linear search by KeyNumber that returns null when no lamp has that number, including
        /// before FindDndForwardKeys has run.
        /// </summary>
        internal KeyLamp FindLamp(int key)
        {
            KeyLamp result = null;
            for (int i = 0; i < m_localLamps.Count; i++)
            {
                if (m_localLamps[i].KeyNumber == key)
                {
                    result = m_localLamps[i];
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Derives forward and DND state from the forwarding entries of line address 0. An
        /// Immediate entry with an empty destination means DND (On) and stops the scan. An
        /// Immediate entry with a destination means forwarding (Normal). NoAnswer and Busy
        /// destinations are only recorded. When the status is null or the device is a virtual
        /// extension, m_fwdState keeps its previous value.
        /// </summary>
        internal virtual void CheckDndForward()
        {
            try
            {
                ILineAddressStatus status = m_Line.getAddressStatus(0);
                ForwardStates saveState = m_fwdState;
                ForwardModes forMode = ForwardModes.Immediate;
                string forwardNumber = null;
                string busyNumber = null;
                string noAnswerNumber = null;
                if (status != null && m_desc.DeviceType != DeviceTypes.VirtualExtension)
                {
                    log("CheckDndForward", true);
                    // Starts from Off each time, so forwarding that has been removed on the switch
                    // clears the state here.
                    m_fwdState = ForwardStates.Off;
                    if (status.ForwardNumEntries > 0)
                    {
                        for (int i = 0; i < status.ForwardNumEntries; i++)
                        {
                            ILineForward fwd = status.GetForwardEntry(i);
                            if (fwd != null)
                            {
                                string dest = String.Empty;
                                if (fwd.DestAddressSize > 0)
                                    dest = fwd.DestAddress;
                                forMode = (ForwardModes)fwd.ForwardMode;
                                if (forMode == ForwardModes.Immediate)
                                {
                                    if (String.IsNullOrEmpty(dest))
                                    {
                                        log("Set DND", true);
                                        m_fwdState = ForwardStates.On;
                                        break;
                                    }
                                    forwardNumber = dest;
                                    log("Forward Immediate is set to " + dest, true);
                                    m_fwdState = ForwardStates.Normal;
                                }
                                else
                                {
                                    log(String.Format("Forward Mode = {0} to {1}", forMode, dest), true);
                                    if (forMode == ForwardModes.NoAnswer)
                                    {
                                        noAnswerNumber = dest;
                                    }
                                    else if (forMode == ForwardModes.Busy)
                                    {
                                        busyNumber = dest;
                                    }
                                }
                            }
                        }
                        // Workaround for "All calls to X" on telecaster, where some forwarding state
                        // is not reported
                        if (forwardNumber != null && busyNumber != null && noAnswerNumber != null &&
                            noAnswerNumber.Equals(forwardNumber) && forwardNumber.StartsWith(busyNumber) &&
                            forwardNumber.EndsWith(busyNumber) && forwardNumber.Length == 2 * busyNumber.Length)

                        {
                            // Reached when no-answer and immediate forwarding share a destination
                            // that is the busy destination written twice. For example, busy "12"
                            // with immediate and no-answer "1212" is treated as DND.
                            m_fwdState = ForwardStates.On;
                        }
                    }
                }


                if (saveState != m_fwdState)
                {
                    log("Change Forward State from " + saveState.ToString() + " to " + m_fwdState.ToString(), true);
                }

                // Offline and phantom-offline devices keep their current state. Otherwise the
                // forward state maps to Forward (with a formatted redirect number), DND or Idle.
                if (m_desc.CurrentState != DeviceStates.Offline && m_desc.CurrentState != DeviceStates.OffInPhantom)
                {
                    string redirect = String.Empty;
                    DeviceStates saveStates = m_desc.CurrentState;

                    // Do not want to fire forward and DND states if we are in CFNA! (offline)
                    if (m_fwdState == ForwardStates.Normal)
                    {
                        m_desc.CurrentState = DeviceStates.Forward;
                        if (forwardNumber != null)
                            redirect = CtiManager.formatPhoneNumber(forwardNumber, false, false, m_desc.Number);
                    }
                    else if (m_fwdState == ForwardStates.On)
                    {
                        m_desc.CurrentState = DeviceStates.DND;
                    }
                    else
                    {
                        m_desc.CurrentState = DeviceStates.Idle;
                    }
                    if (saveStates != m_desc.CurrentState)
                    {
                        // An event is queued only when the device state actually changed, so
                        // repeated checks with the same forwarding do not flood listeners.
                        QueueEvent(new DevEventArgs(this, DevEventType.DeviceStateChange,
                            new DeviceChangeArgs(m_desc.ID, m_desc.CurrentState, redirect, m_desc.CurrentCall)));
                    }
                }

            }
            catch (Exception e2)
            {
                log("CheckDndForward Error: " + e2.Message, true);
                log(e2.StackTrace, true);
            }
        }
        
        /// <summary>
        /// emit a log with intro text identifying the lan tCTI device
        /// </summary>
        /// <param name="msg">format string with additional information</param>
        public virtual void log(string msg)
        {
            // Verbose mode or ForceLogging makes the message log even when the device is not open.
            bool force = CtiManager.verbose || ForceLogging;
            log(msg, force);
        }
        /// <summary>
        ///  emit a log with intro text identifying the lan tCTI device
        /// </summary>
        /// <param name="msg">format string with additional information</param>
        /// <param name="force">log regardless of verbose setting</param>
        public virtual void log(string msg, bool force)
        {
            // Skips the message unless the device is open or force is set, and prefixes it with
            // the device number when a descriptor is present.
            if (IsOpen || force)
            {
                if (m_desc != null)
                    LogUtil.Log(m_desc.Number + " " + msg);
                else
                    LogUtil.Log(msg);
            }
        }
	}
}
