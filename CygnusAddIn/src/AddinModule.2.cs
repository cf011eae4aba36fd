/*
 * Handles the Outlook add-in's responses to host events (explorer and inspector activation,
 * inspector close, command bar refresh, startup and quit) and sets up and tears down the phone
 * client. Startup reads the host version into m_is2007 and m_is2010, which later decide whether
 * explorers are released, whether CommandBarsUpdate does any work and which buttons show. Explorer
 * activation calls InitHandler if no client exists yet, then reattaches the Tools and Standard
 * command bars and enables the dial, transfer and conference buttons from the client's state.
 * Inspector activation and close share curInspector, currentAppt, curScheduleItem and the
 * m_apptXref cache: activation finds or creates a presence schedule item for each appointment
 * inspector, and close copies appointment details into it and drops the cache entry. Quit runs
 * UninitHandler, which stops the connection thread, shuts down the client and mapper, and releases
 * held Outlook objects while holding a lock on the module.
 */
namespace CygnusAddIn {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading;
    using System.Diagnostics;
    using Outlook = Microsoft.Office.Interop.Outlook;
    using Office = Microsoft.Office.Interop.Office;
    using AddinExpress.MSO;
    using ElriNia;
    using System.Drawing;
    using PresenceCommon;

    /// <summary>
    /// Summary description for AddinModule.
    /// 
    /// This class is the entry point for the add-in when loaded by the Outlook
    /// host application. It handles ribbon and toolbar commands and maintain
    /// synchronization with the PBX,
    /// 
    /// curExpItem - tracks the current selected contact from the explorer
    /// 
    /// </summary>
    /// <seealso class='IDTExtensibility2' />
    public partial class AddinModule : ADXAddinModule {

        #region OutlookEvents Handlers

        /// <summary>
        /// Activate handler for Outlook explorer window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="explorer"></param>
        private void adxOutlookEvents_ExplorerActivate(object sender, object explorer) {
            Log("ExplorerActivate");
            try {
                // The client is not created at load but lazily here; while m_client is still null,
                // every explorer activation tries InitHandler again.
                if (m_client == null) {
                    Log("ExplorerActivate -- attempt to initialize client");
                    InitHandler();
                }
                // curExplorer is refreshed from ActiveExplorer whenever the event's explorer
                // differs from the held one; the old reference is released first only when
                // m_is2007 is false, and otherwise simply overwritten.
                if (this.curExplorer != explorer) {
                    if (!this.m_is2007 && this.curExplorer != null) {
                        ReleaseObject(curExplorer);
                    }
                    this.curExplorer = this.OutlookApp.ActiveExplorer();
                }
                // When the Tools bar wrapper is not attached, the explorer's CommandBars is
                // exposed through CommandBarsObj for FindCommandBarObj, the found bar is assigned
                // to the wrapper, and CommandBarsObj is cleared again afterwards.
                if (!adxCmdBarTools.IsConnected) {
                    Log("Tools Command Bar is not connected");
                    // Returning here skips the menu check and every button update below, so
                    // buttons keep their previous state.
                    if (this.curExplorer == null) {
                        return;
                    }
                    this.CommandBarsObj = ((Outlook._Explorer)curExplorer).CommandBars;
                    object tools = FindCommandBarObj("Tools");
                    if (tools != null) {
                        this.adxCmdBarTools.CommandBarObj = tools;
                        if (adxCmdBarTools.IsConnected) {
                            Log("Tools Command Bar now connected");
                        } else {
                            Log("Unable to connect Tools Command Bar");
                        }
                    } else {
                        Log("Unable to locate Tools Command Bar");
                    }

                    // Cleared even when the lookup failed, so CommandBarsObj only points at this
                    // explorer's bars during the lookup above.
                    this.CommandBarsObj = null;
                }
                // One time verification of command bar connection
                if ((first) || (m_client == null)) {
                    Log("Verify commands are connected...");
                    // DumpMenus returns true once the add-in's Tools entry is in place, so first
                    // stays true and the check repeats on each activation until it succeeds; a
                    // null client also forces the check.
                    first = !DumpMenus();
                    if (first) {
                        Log("AddinModule Unable to connect Configure menu to Tools Command Bar");
                    }
                }

                // Make sure global dialing buttons are appropriately disabled.
                if (m_client == null) {
                    // adxBtnMainDial is not changed in this branch; with a client, dial follows
                    // IsOnline while transfer and conference follow the client's CanTransfer and
                    // CanConference.
                    this.adxBtnMainTransfer.Enabled = false;
                    this.adxBtnMainConf.Enabled = false;
                    this.adxRMDial.Enabled = false;
                    this.adxRMConf.Enabled = false;
                    this.adxRMTransfer.Enabled = false;

                } else {
                    this.adxBtnMainDial.Enabled = IsOnline;
                    this.adxBtnMainTransfer.Enabled = this.m_client.CanTransfer;
                    this.adxBtnMainConf.Enabled = this.m_client.CanConference;
                    this.adxRMTransfer.Enabled = this.m_client.CanTransfer;
                    this.adxRMConf.Enabled = this.m_client.CanConference;
                    this.adxRMDial.Enabled = IsOnline;
                }
                // Visibility is set on every activation whether or not a client exists: the
                // Caltetix button shows only with m_is2010, transfer and conference only with
                // m_v2, and m_isJapan swaps the Configure button for the Cygnus command bar.
                this.adxBtnMainCaltetix.Enabled = true;
                this.adxBtnMainCaltetix.Visible = m_is2010;
                this.adxBtnMainTransfer.Visible = m_v2;
                this.adxBtnMainConf.Visible = m_v2;
                this.adxBtnConfig.Visible = !this.m_isJapan;
                this.adxCmdBarCygnus.Visible = this.m_isJapan;
            } catch (System.Exception issue) {

                // Failures are only logged; buttons stay in whatever state was reached before the
                // exception.
                Log("ExplorerActivate Error: " + issue.Message);
            }
        }

        /// <summary>
        /// Activate handler for Outlook inspector window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="inspector"></param>
        /// <param name="folderName"></param>
        private void adxOutlookEvents_InspectorActivate(object sender, object inspector, string folderName) {
            // flag records whether the item is a contact or an appointment, the two kinds that get
            // the Standard command bar buttons at the end; for any other item it stays false and
            // the item is released instead.
            bool flag = false;
            try {
                // Non-inspector objects and a disabled CTI setting both return before any button,
                // field or cache state changes.
                if (!(inspector is Outlook.Inspector)) {
                    return;
                }
                if (!mySettings.CtiEnabled) {
                    return; // If CTI integration is disabled return
                }
                Outlook.Inspector myInspector = (Outlook.Inspector)inspector;
                if (curInspector != null && !curInspector.Equals(myInspector)) {
                    Log("Switching curInspector from " + curInspector.Caption + " to " + myInspector.Caption);
                    curInspector = myInspector;
                } else {
                    Log("InspectorActivate " + myInspector.Caption);
                }
                //Get and test the current selecte item				
                object myItem = myInspector.CurrentItem;
                // curInspItem is reset before the type test so it only holds the current
                // inspector's contact; for appointments and other items it stays null.
                curInspItem = null;

                // Now take action on the selected item
                if (myItem is Outlook.ContactItem) { // A Contact item
                    flag = true;
                    curInspItem = (Outlook.ContactItem)myItem;
                    Log("Inspector Selected item = " + curInspItem.FullNameAndCompany);

                    //Inspector window so enable Inspector buttons                    
                    adxBtnInspectorDial.Visible = true;
                    // The dial button shows for every contact but is enabled only while IsOnline;
                    // transfer and conference need a client and follow its CanTransfer and
                    // CanConference.
                    adxBtnInspectorDial.Enabled = IsOnline;

                    if (m_client != null) {
                        adxBtnInspectorTransfer.Enabled = this.m_client.CanTransfer;
                        this.adxBtnInspectorConf.Enabled = this.m_client.CanConference;
                    } else {
                        adxBtnInspectorTransfer.Enabled = false;
                        adxBtnInspectorConf.Enabled = false;
                    }
                    adxBtnInspectorTransfer.Visible = m_v2;
                    adxBtnInspectorConf.Visible = m_v2;
                } else { //Not a contact item disable buttons inspector buttons
                    // For any non-contact item all three inspector call buttons are disabled
                    // before the appointment check, so an appointment inspector never offers
                    // dialing.
                    this.adxBtnInspectorDial.Enabled = false;
                    this.adxBtnInspectorConf.Enabled = false;
                    this.adxBtnInspectorTransfer.Enabled = false;
                    if (myItem is Outlook.AppointmentItem) { //Appointment item...
                        flag = true;
                        adxRTPresence.Visible = true;
                        // Presence buttons are enabled only when the client reports presence as
                        // available; otherwise the else branch shows the offline caption with an
                        // empty tooltip and both buttons disabled.
                        if (m_client.PresenceAvailable) {
                            Log("InspectorActivate: " + Convert.ToString(inspector.GetHashCode(), 16));
                            Log("MyInspector Caption = " + myInspector.Caption);                            
                            this.btnPresenceState.Enabled = true;
                            this.btnSetPresence.Enabled = true;
                            System.Windows.Forms.ImageList icons = this.m_client.PresenceIcons;
                            // ilPresence is cleared and refilled from the client's PresenceIcons
                            // on each activation, so it mirrors the client's icon list in the same
                            // order.
                            this.ilPresence.Images.Clear();
                            for (int i = 0; i < icons.Images.Count; i++) {
                                this.ilPresence.Images.Add(icons.Images[i]);
                            }

                            currentAppt = myItem as Outlook.AppointmentItem;
                            string foreignId = currentAppt.EntryID;
                            curScheduleItem = null;
                            // Lookup order: an m_apptXref entry keyed by this inspector object
                            // wins, then the client's FindScheduledItem by the appointment's
                            // EntryID; an appointment whose EntryID is null or empty gets no item.
                            if (m_apptXref.ContainsKey(inspector)) {
                                curScheduleItem = m_apptXref[inspector] as PresenceScheduleItem;
                                Log("InspectorActivate:  Set current schedule item from cache");
                            } else if (!string.IsNullOrEmpty(foreignId)) {
                                if (curScheduleItem == null) {
                                    curScheduleItem = this.m_client.FindScheduledItem(foreignId);
                                }
                            } else {
                                Log("InspectorActivate:  Current appointment has no ID");
                                curScheduleItem = null;
                            }
                            // With no match, the offline state is shown and a blank
                            // PresenceScheduleItem is cached for this inspector, so later
                            // activations of the same window reuse it instead of asking the client
                            // again; InspectorClose decides later whether it is saved.
                            if (curScheduleItem == null) {
                                Log("InspectorActivate:  No schedule item for appointment " + currentAppt.Subject);
                                btnPresenceState.Image = 13;
                                btnPresenceState.Caption = m_client.GetPresenceStateString(PresenceStates.psOffline);
                                curScheduleItem = new PresenceScheduleItem();
                                Log("InspectorActivate:  Add empty schedule item for inspector");
                                m_apptXref.Add(inspector, curScheduleItem);
                            } else {
                                Log("InspectorActivate:  Found presence item for appointment: " + curScheduleItem.Title);
                                btnPresenceState.Image = (int)curScheduleItem.Status;
                                btnPresenceState.Caption = m_client.GetPresenceStateString(curScheduleItem.Status);
                                // The tooltip is set only for the two forwarding modes. Call
                                // forwarding with a number shows the contact method's ToString
                                // when its Name is non-empty and differs from the Number,
                                // otherwise only the number (e.g. Name "100", Number "100" shows
                                // "100"). DND shows the do-not-disturb text, and other modes keep
                                // the earlier tooltip.
                                if (curScheduleItem.ForwardMode == PresenceForwardMode.pfmForwardCall) {
                                    if (curScheduleItem.ContactMethod != null && !string.IsNullOrEmpty(curScheduleItem.ContactMethod.Number)) {
                                        if (!string.IsNullOrEmpty(curScheduleItem.ContactMethod.Name) && !curScheduleItem.ContactMethod.Name.Equals(curScheduleItem.ContactMethod.Number)) {
                                            btnPresenceState.TooltipText = Constants.Strings.Format(Constants.Strings.GetString("PresenceFwdTo"), curScheduleItem.ContactMethod.ToString());
                                        } else {
                                            btnPresenceState.TooltipText = Constants.Strings.Format(Constants.Strings.GetString("PresenceFwdTo"), curScheduleItem.ContactMethod.Number);
                                        }
                                    }
                                } else if (curScheduleItem.ForwardMode == PresenceForwardMode.pfmForwardDND) {
                                    btnPresenceState.TooltipText = Constants.Strings.GetString("DoNotDisturb");
                                }

                                // An item taken from the cache is written back under the same key,
                                // while one found through FindScheduledItem is added. ContainsKey
                                // is checked because Add throws on an existing key.
                                if (m_apptXref.ContainsKey(inspector)) {
                                    m_apptXref[inspector] = curScheduleItem;
                                } else {
                                    m_apptXref.Add(inspector, curScheduleItem);
                                    Log("InspectorActivate:  Add inspector cross ref.  Count = " + m_apptXref.Count);
                                }
                            }
                            btnSetPresence.Enabled = true;
                            Log("InspectorActivate:  Enable Set Presence");
                        } else {	// Disable the presence buttons
                            Log("InspectorActivate:  Disable Set Presence");
                            this.btnPresenceState.Enabled = false;
                            this.btnSetPresence.Enabled = false;
                            btnPresenceState.Image = 13;
                            btnPresenceState.Caption = this.m_client.GetPresenceStateString(PresenceStates.psOffline);
                            btnPresenceState.TooltipText = string.Empty;
                        }

                        // Watch appointment startup and close events.
                        if (itemEvents != null) {
                            // The item event sink is moved to this appointment, and any earlier
                            // connection is dropped first so only one item is watched at a time.
                            if (this.itemEvents.IsConnected) {
                                this.itemEvents.RemoveConnection();
                            }
                            this.itemEvents.ConnectItem(myItem);
                        }

                        // Update the ribbon buttons.
                        this.RBtnPresenceState.Image = this.btnPresenceState.Image;
                        this.RBtnPresenceState.Caption = this.btnPresenceState.Caption;
                        this.RBtnPresenceState.ScreenTip = this.btnPresenceState.TooltipText;
                        // The ribbon copies the command bar buttons' state, so both UIs show the
                        // same presence state whichever branch above set it.
                        this.RBtnPresenceState.Enabled = this.btnPresenceState.Enabled;
                        this.RBtnSetPresence.Enabled = this.btnSetPresence.Enabled;
                    } else {
                        Log("InspectorActivate:  Ignore item");
                    }
                }
                // Transfer and conference visibility follows m_v2 for every item type, even where
                // the buttons were disabled above.
                this.adxBtnInspectorConf.Visible = m_v2;
                this.adxBtnInspectorTransfer.Visible = m_v2;

                // See if this is a contact or appointment, because only they get toolbars.
                if (flag) {
                    // Add our menu item in the inspector folder
                    if (!this.adxOlInspectorStandard.IsConnected) {
                        Log("Inspector Standard Command Bar is not connected");
                        // As in ExplorerActivate, the inspector's CommandBars is exposed through
                        // CommandBarsObj only while the Standard bar is found and attached, and is
                        // cleared afterwards.
                        this.CommandBarsObj = myInspector.CommandBars;
                        object standard = this.FindCommandBarObj("Standard");
                        if (standard != null) {
                            this.adxOlInspectorStandard.CommandBarObj = standard;
                            if (this.adxOlInspectorStandard.IsConnected) {
                                Log("Inspector Standard Command Bar now connected");
                            } else {
                                Log("Unable to connect Inspector Standard Command Bar");
                            }
                        } else {
                            Log("Unable to locate Inspector Standard Command Bar");
                        }

                        Log("Ensure Inspector Main Dial is present");
                        // If the dial button is missing from the Standard bar, bar protection is
                        // lifted and dial, transfer and conference are added together; the dial
                        // button's presence stands for all three.
                        if (!this.adxOlInspectorStandard.Controls.Contains(this.adxBtnInspectorDial)) {
                            Log("InspectorActivate:  Adding dial button back to standard command bar");
                            this.adxOlInspectorStandard.Protection = AddinExpress.MSO.ADXMsoBarProtection.msoBarNoProtection;
                            this.adxOlInspectorStandard.Controls.Add(this.adxBtnInspectorDial);
                            this.adxOlInspectorStandard.Controls.Add(this.adxBtnInspectorTransfer);
                            this.adxOlInspectorStandard.Controls.Add(this.adxBtnInspectorConf);
                        } else {
                            Log("InspectorActivate:  Dial button present on command bar");
                        }

                        this.CommandBarsObj = null;
                    }
                } else if (myItem != null) {
                    // Items that are neither contacts nor appointments are released here; contacts
                    // and appointments stay referenced through curInspItem and currentAppt.
                    this.ReleaseObject(myItem);
                }
            } catch (System.Exception issue) {
                Log("InspectorActivate Error: " + issue.Message);
            }
        }

        /// <summary>
        /// Clean up on inspector close.
        /// <param name="sender"></param>
        /// <param name="inspector"></param>
        /// <param name="folderName"></param>
        /// </summary>
        private void adxOutlookEvents_InspectorClose(object sender, object inspector, string folderName) {
            try {
                // The item event sink is detached for any closing inspector, not only the one
                // whose appointment is being watched.
                if ((this.itemEvents != null) && (this.itemEvents.IsConnected)) {
                    this.itemEvents.RemoveConnection();
                }
                // curInspector is cleared only when the closing inspector is that same object.
                if ((this.curInspector != null) && (this.curInspector.Equals(inspector))) {
                    Log("InspectorClose:  clear current inspector");
                    this.curInspector = null;
                }
                Outlook.Inspector myInspector = inspector as Outlook.Inspector;
                Log(string.Format("InspectorClose: {0}/{1}", myInspector.Caption, Convert.ToString(inspector.GetHashCode(), 16)));
                // currentAppt and curScheduleItem hold whatever the latest appointment activation
                // with presence available left in them.
                if (this.currentAppt != null) {
                    Log("InspectorClose:  Current Appointment = " + currentAppt.Subject);
                    if (this.currentAppt.EntryID != null) {
                        // Saving happens only for a schedule item not yet linked to an appointment
                        // (empty ForeignID) whose Status is other than psOffline. For example, a
                        // blank item cached at activation whose status has since changed from
                        // offline gets the appointment's EntryID, start, end, subject, body and
                        // location and is sent to the client. An item that already has a ForeignID
                        // is left unchanged.
                        if (this.curScheduleItem != null && string.IsNullOrEmpty(curScheduleItem.ForeignID) && curScheduleItem.Status != PresenceStates.psOffline) {
                            Log(string.Format("InspectorClose Saved Appointment {0}", this.currentAppt.EntryID));
                            if (curScheduleItem != null) {
                                curScheduleItem.ForeignID = this.currentAppt.EntryID;
                                curScheduleItem.StartTime = this.currentAppt.Start;
                                curScheduleItem.ReturnTime = this.currentAppt.End;
                                curScheduleItem.Title = this.currentAppt.Subject;
                                curScheduleItem.Note = this.currentAppt.Body;
                                curScheduleItem.Location = this.currentAppt.Location;
                                this.m_client.UpdateScheduledItem(curScheduleItem);
                            }
                        } else {
                            Log("InspectorClose:  no presence item for appointment");
                        }
                    } else {
                        Log("InspectorClose:  no EntryID for appointment");
                    }
                } else {
                    Log("InspectorClose:  no appointment");
                }
                // The cache entry for this inspector is removed whether or not anything was saved,
                // so a reopened appointment starts with a fresh lookup.
                if (m_apptXref.ContainsKey(inspector)) {
                    Log("InspectorClose:  Remove schedule item for inspector " + Convert.ToString(inspector.GetHashCode(), 16));
                    m_apptXref.Remove(inspector);
                    Log("InspectorClose:  Remaining cross ref count = " + m_apptXref.Count);
                }
            } catch (System.Exception issue) {
                Log("AddInModule.InspectorClose Error: " + issue.Message);
            }

            // These fields are reset outside the try block, so they are cleared even if logging or
            // saving threw.
            this.currentAppt = null;
            this.curScheduleItem = null;
        }

        /// <summary>
        /// CommandBarUpdate handler for Outlook.  Make sure that the controls are in
        /// the right state based on user selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void adxOutlookEvents_CommandBarsUpdate(object sender, System.EventArgs e) {
            try {
                // Only runs when m_is2007 is false, which Startup sets for host major versions of
                // 11 or lower; on other hosts this handler does nothing.
                if (!this.m_is2007) {
                    SetSelectedItem();
                    this.OnCommandBarsUpdate();
                }
            } catch (System.Exception issue) {
                Log("CommandBarUpdate Error: " + issue.Message);
                Log(issue.StackTrace);
            }
        }

        /// <summary>
        /// Shutdown Add in when Outlook terminates.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void adxOutlookEvents_Quit(object sender, EventArgs e) {
            try {
                Log("Outlook Quit called");
                // Passing true also allows UninitHandler to release the Outlook application object
                // on hosts whose version starts with "11"; a full garbage collection is then
                // forced.
                UninitHandler(true);
                System.GC.Collect();
            } catch (System.Exception issue) {
                Log("Outlook Shutdown error: " + issue.Message);
            }
        }

        private void adxOutlookEvents_Startup(object sender, EventArgs e) {
            // The text of HostVersion before the first dot is parsed as the major version: "12.0"
            // gives 12, so m_is2007 is true and m_is2010 false; "14.0" sets both; "11.0" sets
            // neither. With no dot, or a dot at index 0, both flags keep their previous values,
            // and a prefix that does not parse clears both.
            string version = this.HostVersion;
            int index = version.IndexOf('.');
            if (index > 0) {
                version = version.Substring(0, index);
                int ver = 9;
                if (int.TryParse(version, out ver)) {
                    this.m_is2007 = (ver > 11);
                    this.m_is2010 = (ver >= 14);
                } else {
                    this.m_is2007 = false;
                    this.m_is2010 = false;
                }
            }
            // When m_is2007 is false, the Caltetix context menu is hidden and its explorer item
            // types are reset to the enum's zero value.
            if (!this.m_is2007) {
                this.adxCMCaltetix.Visible = false;
                this.adxCMCaltetix.OlExplorerItemTypes = default(AddinExpress.MSO.ADXOlExplorerItemTypes);
            }
        }

        /// <summary>
        /// Logs every control on the Tools bar, then makes sure the add-in's own entry is present,
        /// and returns true only if that entry's AddControl call returned a control.
        /// </summary>
        internal bool DumpMenus() {
            bool rtn = false;
            try {
                this.adxCmdBarTools.Protection = ADXMsoBarProtection.msoBarNoProtection;
                for (int j = 0; j < adxCmdBarTools.Controls.Count; j++) {
                    Log("Outlook Tools " + adxCmdBarTools.Controls[j].Caption + " with Tag " + adxCmdBarTools.Controls[j].ControlTag);
                }

                // With m_isJapan, a popup captioned after adxCmdBarCygnus is added to Tools and
                // the Screen Pop button goes inside it; otherwise the Configure button goes
                // straight onto Tools. Both buttons are wired to adxBtnPops_Click.
                if (m_isJapan) {
                    Log("Ensure Menu Vantor Desktop Present");
                    ADXCommandBarControl caltetix = this.AddControl(this.adxCmdBarTools, typeof(AddinExpress.MSO.ADXCommandBarPopup), this.adxCmdBarCygnus.Caption, this.adxCmdBarCygnus.ControlTag, 0, false, null);
                    Log("Ensure Menu Screen Pop Present");
                    if (this.AddControl(
                            caltetix
                        , typeof(AddinExpress.MSO.ADXCommandBarButton)
                        , this.adxBtnPops.Caption
                        , this.adxBtnPops.ControlTag
                        , 0
                        , false
                        , new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnPops_Click)) != null) {
                        rtn = true;
                    }
                } else {
                    Log("Ensure Menu Vantor Configure Present");
                    if (this.AddControl(
                            this.adxCmdBarTools
                        , typeof(AddinExpress.MSO.ADXCommandBarButton)
                        , this.adxBtnConfig.Caption
                        , this.adxBtnConfig.ControlTag
                        , 0
                        , false
                        , new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnPops_Click)) != null) {
                        rtn = true;
                    }
                }

                // The Explorer Standard bar is attached only when m_isJapan is false, and the dial
                // check below runs even when no explorer was held to attach it.
                if (!this.adxOlExplorerStandard.IsConnected && !m_isJapan) {
                    Log("Explorer Standard Command Bar is not connected");
                    if (this.curExplorer != null) {
                        this.CommandBarsObj = ((Outlook._Explorer)this.curExplorer).CommandBars;
                        object standard = FindCommandBarObj("Standard");
                        if (standard != null) {
                            this.adxOlExplorerStandard.CommandBarObj = standard;
                            if (adxOlExplorerStandard.IsConnected) {
                                Log("Explorer Standard Command Bar now connected");
                            } else {
                                Log("Unable to connect Explorer Standard Command Bar");
                            }
                        } else {
                            Log("Unable to locate Explorer Standard Command Bar");
                        }
                    }
                    Log("Ensure Explorer Main Dial is present");
                    // If the dial button is missing, protection is lifted and dial, conference and
                    // transfer are added together, matching the inspector bar handling.
                    if (!this.adxOlExplorerStandard.Controls.Contains(adxBtnMainDial)) {
                        Log("ExplorerActivate:  Add dial button to command bar");
                        this.adxOlExplorerStandard.Protection = AddinExpress.MSO.ADXMsoBarProtection.msoBarNoProtection;
                        this.adxOlExplorerStandard.Controls.Add(adxBtnMainDial);
                        this.adxOlExplorerStandard.Controls.Add(adxBtnMainConf);
                        this.adxOlExplorerStandard.Controls.Add(adxBtnMainTransfer);
                    } else {
                        Log("ExplorerActivate:  Dial button present on command bar");
                    }

                    this.CommandBarsObj = null;
                }
            } catch (System.Exception issue) {
                Log("Dump Tools menu error: " + issue.Message);
            }
            // rtn reflects only the Tools entry: an exception before that entry is added leaves it
            // false, while one in the Standard bar section keeps an earlier true.
            return rtn;
        }

        #endregion

        #region Init and Shutdown

        /// <summary>
        /// Initialize the add-in
        /// </summary>
        internal void InitHandler() {
            try {
                // App name and toolbar caption are chosen by PhoneType prefix, with "AJ" tested
                // first: "AJ" selects the _JP strings and sets m_isJapan, "B" selects the _B
                // strings, and anything else the US ones. For example, PhoneType "B200" gives
                // ToolbarTitle_B and AppName_B with m_isJapan false.
                this.m_appName = Constants.Strings.GetString("AppName_US");
                this.m_isJapan = false;
                if (this.m_settings.PhoneType.StartsWith("AJ")) {
                    this.adxCmdBarCygnus.Caption = Constants.Strings.GetString("ToolbarTitle_JP");
                    this.m_appName = Constants.Strings.GetString("AppName_JP");
                    this.m_isJapan = true;
                } else if (this.m_settings.PhoneType.StartsWith("B")) {
                    this.adxCmdBarCygnus.Caption = Constants.Strings.GetString("ToolbarTitle_B");
                    this.m_appName = Constants.Strings.GetString("AppName_B");
                } else {
                    this.adxCmdBarCygnus.Caption = Constants.Strings.GetString("ToolbarTitle_US");
                }
                // Each inspector tooltip is a format string filled with m_appName, and the main
                // explorer buttons copy the same text, so these must run after the name is chosen
                // above.
                this.adxBtnInspectorDial.TooltipText = Constants.Strings.Format(Constants.Strings.GetString("InspectorDial"), this.m_appName);
                this.adxBtnInspectorConf.TooltipText = Constants.Strings.Format(Constants.Strings.GetString("InspectorConf"), this.m_appName);
                this.adxBtnInspectorTransfer.TooltipText = Constants.Strings.Format(Constants.Strings.GetString("InspectorTransfer"), this.m_appName);
                this.adxBtnMainDial.TooltipText = adxBtnInspectorDial.TooltipText;
                this.adxBtnMainConf.TooltipText = adxBtnInspectorConf.TooltipText;
                this.adxBtnMainTransfer.TooltipText = adxBtnInspectorTransfer.TooltipText;
                this.adxBtnPops.Caption = Constants.Strings.GetString("Screen Pop");
                this.adxBtnConfig.Caption = Constants.Strings.Format(Constants.Strings.GetString("PopPrefsTitle"), m_appName);
                this.adxBtnConfig.Visible = !this.m_isJapan;
                this.adxCmdBarCygnus.Visible = this.m_isJapan;

                // Create a Form control to use as parent
                this.popForm = new System.Windows.Forms.Form();
                // The form is 20 by 20, borderless, fully transparent and kept out of the taskbar,
                // so the user does not see it; its LostFocus goes to popForm_LostFocus.
                this.popForm.Width = 20;
                this.popForm.Height = 20;
                this.popForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.popForm.ShowInTaskbar = false;
                this.popForm.Opacity = 0;
                this.popForm.LostFocus += new System.EventHandler(popForm_LostFocus);

                // Create the device client
                this.m_client = new AddInClient();
                // Client events are wired before LoadSettings and before any connection starts, so
                // notifications raised from then on reach EnableButtons and PresenceReady.
                this.m_client.CommandUpdate += new EnableCommandsEvent(EnableButtons);
                this.m_client.PresenceReady += new PresenceClient.PresenceClient.ReadyEventEventHandler(PresenceReady);
                // LoadSettings runs before m_popEnabled, mySettings, UseSoap and m_connectEnabled
                // are read below.
                LoadSettings();

                if (m_popEnabled) {
                    // Create the outlook event cache
                    this.m_mapper = new OutlookMapper(this.OutlookApp);
                    // A configured ContactFolder replaces the mapper's folder only when it is
                    // non-empty; Initialize is called after that, and the mapper then becomes the
                    // client's CurrentCrm.
                    if (!string.IsNullOrEmpty(mySettings.ContactFolder)) {
                        this.m_mapper.ContactFolder = mySettings.ContactFolder;
                    }
                    this.m_mapper.Initialize();
                    this.m_client.CurrentCrm = m_mapper;
                }

                // Establish connection in a separate thread to minimize startup time
                this.m_client.CygnusSettings = m_settings;
                m_client.UseSoap = UseSoap;

                if (m_connectEnabled) {
                    // The thread is created only when m_connectEnabled is set. As a background
                    // thread it does not keep the process alive on exit, and UninitHandler aborts
                    // it.
                    connThread = new System.Threading.Thread(ConnectMonitor);
                    connThread.Name = "CTI Connection Monitor";
                    connThread.IsBackground = true;
                    connThread.Start();
                    Log("ConnectMonitor Thread Started");
                }

                // Each image is copied into a Bitmap, magenta is made transparent on the copy, and
                // the copy is stored back at the same index.
                for (int index = 0; index < imageList1.Images.Count; index++) {
                    Bitmap btn = new Bitmap(imageList1.Images[index]);
                    btn.MakeTransparent(System.Drawing.Color.Magenta);
                    imageList1.Images[index] = btn;
                }
            } catch (System.Exception issue) {
                // Logs the full exception text rather than only the message; whatever was set up
                // before the failure stays in place.
                Log("InitHandler Error: " + issue);

            }

        }

        /// <summary>
        /// Tears down what InitHandler and the event handlers set up; quitting is passed as true
        /// only by the Quit handler here, and it also allows the Outlook application object to be
        /// released.
        /// </summary>
        internal void UninitHandler(bool quitting) {
            // Wait for the current iteration to complete and block execution of a new one
            System.Threading.Monitor.Enter(this);
            try {
                try {
                    Log("AddInModule.UnInitHandler Called");
                    // The connection thread is stopped before the client shuts down, and m_signal
                    // is closed with any error ignored.
                    if (connThread != null) {
                        Log("UninitHandler:  Stop connection thread");
                        connThread.Abort();
                        connThread = null;
                    }
                    try {
                        m_signal.Close();
                    } catch { }
                    m_status = StatusCodes.UnknownError;
                    if (m_client != null) {
                        this.m_client.Shutdown();
                        this.m_client = null;
                    }
                    // Settings are saved after the client has shut down and before the mapper
                    // stops.
                    this.SaveSettings();
                    if (this.m_mapper != null) {
                        Log("UninitHandler:  Stop Outlook Mapper");
                        this.m_mapper.Shutdown();
                        this.m_mapper = null;
                    }
                    if (this.popForm != null) {
                        this.popForm.Dispose();
                        this.popForm = null;
                    }
                    // Each held Outlook object is released through ReleaseObject and its field set
                    // to null, so no field keeps a released object.
                    if (curExpItem != null) {
                        Log("UninitHandler:  Release Explorer Item");
                        this.ReleaseObject(curExpItem);
                        this.curExpItem = null;
                    }
                    if (curInspItem != null) {
                        Log("UninitHandler:  Release Inspector Item");
                        this.ReleaseObject(curInspItem);
                        this.curInspItem = null;
                    }
                    if (currentAppt != null) {
                        Log("UninitHandler:  Release Appointment");
                        this.ReleaseObject(currentAppt);
                        this.currentAppt = null;
                    }
                    if (curInspector != null) {
                        Log("UninitHandler:  Release current inspector");
                        this.ReleaseObject(curInspector);
                        this.curInspector = null;
                    }
                    if (curExplorer != null) {
                        Log("UninitHandler:  Release current explorer");
                        this.ReleaseObject(curExplorer);
                        this.curExplorer = null;
                    }
                    if (itemEvents != null) {
                        Log("UninitHandler:  Remove Inspector Item Events");
                        this.itemEvents.RemoveConnection();
                        this.itemEvents.Dispose();
                    }
                    if (expItemEvents != null) {
                        Log("UninitHandler:  Remove Explorer Item Events");
                        this.expItemEvents.RemoveConnection();
                        this.expItemEvents.Dispose();
                    }

                    // Release presence specific controls
                    if (m_menu != null) {
                        this.m_menu = null;
                    }
                    if (m_popDial != null) {
                        Log("UninitHandler:  Release menu dial");
                        this.ReleaseObject(m_popDial);
                        this.m_popDial = null;
                    }
                    if (m_popConf != null) {
                        Log("UninitHandler:  Release menu conference");
                        this.ReleaseObject(m_popConf);
                        this.m_popConf = null;
                    }
                    if (m_popTransfer != null) {
                        Log("UninitHandler:  Release menu transfer");
                        this.ReleaseObject(m_popTransfer);
                        this.m_popTransfer = null;
                    }
                    if (btnSpeed != null) {
                        Log("UninitHandler:  Release menu speed dial");
                        this.ReleaseObject(this.btnSpeed);
                        this.btnSpeed = null;
                    }
                    // OutlookApp is released only on a real quit and only when HostVersion starts
                    // with "11"; on other hosts, or on a plain uninit, it is left alone.
                    if (quitting && this.HostVersion.StartsWith("11")) {
                        if (OutlookApp != null) {
                            Log("UninitHandler:  Release Outlook App object");
                            ReleaseObject(OutlookApp);
                        }
                    }
                } catch (System.Exception issue) {
                    Log("Shutdown Error: " + issue.Message);
                }

                // A full collection runs even if teardown threw, and it happens before the lock is
                // released in the finally block.
                System.GC.Collect();
                Log("UnInitHandler Complete");
            } finally {
                // Allow other threads to proceed if we had been blocked
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Waits ten seconds, logs, waits another 100 ms, then calls Application.Exit and kills the
        /// current process outright; any exception, including an interrupted sleep, is swallowed.
        /// </summary>
        private void StopProcess() {
            try {
                System.Threading.Thread.Sleep(10000);
                Log("Forcing hard shutdown");
                System.Threading.Thread.Sleep(100);
                // Force a shutdown
                System.Windows.Forms.Application.Exit();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            } catch {
                // Way past the time.
            }
        }
        #endregion
    }
}
