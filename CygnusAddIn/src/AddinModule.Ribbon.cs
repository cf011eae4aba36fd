/*
 * Adds telephony menus for Outlook contacts and fills them with the selected contact's phone
 * numbers. DoCommandBarsUpdate inserts Dial, Transfer (Blind and Supervised), Conference and Speed
 * Dial popups into the explorer's "Context Menu" command bar, with ten pre-made buttons per action
 * wired to DoClick. LoadCM, LoadInspectorRibbon and LoadMainRibbon each gather the contact's
 * non-empty numbers in a fixed order. They show one button per number in every action group and
 * hide the rest. Command bar buttons carry "action prefix + number" in their Tag, while ribbon
 * buttons carry an index into m_tagList or m_inspTagList. DoClick reads a Tag, takes the number
 * and dispatches to m_client by prefix.
 */
using System;
using System.Collections.Specialized;

using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;

using System.Runtime.InteropServices;
using System.Runtime.Remoting;

using System.Text;
using System.Windows;
using System.Windows.Forms;

using AddinExpress.MSO;
using TorvoTix;


using Constants;

namespace CygnusAddIn
{
	public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Rebuilds the contact context menu for the current explorer. It does nothing unless a
        /// selected item is found, points CommandBarsObj at the explorer's command bars while
        /// working, then inserts the popups after the existing call-contact control. All exceptions
        /// are swallowed, except those raised while adding controls, which are shown in a message
        /// box.
        /// </summary>
        internal void DoCommandBarsUpdate()
        {
            // COM references are declared outside the try blocks so the cleanup at the end of the
            // method can reach them.
            Outlook.Explorer ce = null;
            ADXCommandBarPopup popActionBlind = null;
            ADXCommandBarPopup popActionCall = null;
            ADXCommandBarPopup popActionConference = null;
            ADXCommandBarPopup popActionBlindTransfer = null;
            ADXCommandBarPopup popActionSuper = null;

            try
            {
                // IndexOf(...) == 0 means the host version string starts with "9.", for example
                // "9.0.0.1234"; no menu is built for that host.
                if (HostVersion.IndexOf("9.") == 0)
                {
                    return;
                }

                try
                {
                    // SetSelectedItem runs first so curExpItem reflects the current selection;
                    // when it is null the whole build is skipped.
                    SetSelectedItem();
                    if (curExpItem != null)
                    {
                        Office.CommandBar cb = null;
                        ce = curExplorer;
                        // CommandBarsObj is only valid for the duration of this build and is reset
                        // to null after cb is released below.
                        this.CommandBarsObj = ((Outlook._Explorer)ce).CommandBars;
                        Log("DoCommandBarsUpdate");

                        try
                        {
                            // A missing bar or a bar with no controls is left untouched.
                            cb = FindCommandBarObj("Context Menu") as Office.CommandBar;
                            if ((cb != null) && (cb.Controls.Count > 0))
                            {
                                ADXCommandBarButton btn = null;
                                try
                                {
                                    // idx stays 0 unless the call-contact control is found and is
                                    // not the last one. Example: found at Index 3 of 8 controls
                                    // gives idx 4, so the new popups follow it. Found at Index 8
                                    // of 8 leaves idx at 0. Lookup errors are ignored and also
                                    // leave idx at 0.
                                    int idx = 0;
                                    Office.CommandBarControl ctl;
                                    try
                                    {
                                        ctl = cb.FindControl(missing, CALL_CONTACT_ID, missing, missing, false);
                                        if (ctl != null)
                                        {
                                            if (ctl.Index < cb.Controls.Count)
                                            {
                                                idx = ctl.Index + 1;
                                            }
                                            // The COM reference to the found control is released
                                            // as soon as its Index has been read.
                                            ReleaseObject(ctl);
                                        }
                                    }
                                    catch { }

                                    // m_menu is created once and reused; each call rebinds it to
                                    // the freshly found bar through CommandBarObj and
                                    // UpdateCommandBarObj before controls are added.
                                    if (m_menu == null)
                                    {
                                        m_menu = new ADXCommandBar();
                                        m_menu.CommandBarName = "Context Menu";
                                        m_menu.Protection = global::AddinExpress.MSO.ADXMsoBarProtection.adxMsoBarNoProtection;
                                    }
                                    m_menu.CommandBarObj = cb;
                                    m_menu.UpdateCommandBarObj(this);

            	                    m_menu.Controls.Add(adxCMCaltetix);

                                    // The Dial popup starts a new group only when no anchor
                                    // control was found (idx 0).
                                    Boolean bBeginGroup = (idx == 0);

                                    // Each action popup receives ten buttons, captioned with an
                                    // index 0 to 9 and all routed to DoClick, with the
                                    // call-contact face and icon-and-caption style.
                                    popActionCall = AddControl(m_menu, typeof(ADXCommandBarPopup), Strings.GetString("OutlookCall"), "Dial", idx, bBeginGroup, null) as ADXCommandBarPopup;
                                    for (int iter = 0; iter < 10; iter++)
                                    {
                                        btn = AddControl(popActionCall, typeof(ADXCommandBarButton), "Dial " + iter.ToString(), "Dial" + iter.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                                        btn.FaceID = CALL_CONTACT_ID;
                                        btn.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                                    }

                                    // Each following popup is placed right after the previous
                                    // one's Index, keeping the order Dial, Transfer, Conference,
                                    // Speed Dial. Example: Dial at Index 4 puts Transfer at 5.
                                    idx = popActionCall.Index + 1;
                                    popActionBlindTransfer = AddControl(m_menu, typeof(ADXCommandBarPopup), Strings.GetString("OutlookTransfer"), "Transfer", idx, false, null) as ADXCommandBarPopup;
                                    // Transfer holds two nested popups, Blind and Supervised.
                                    // Their button captions and fourth argument use BLIND_PREFIX
                                    // and TRANSFER_PREFIX, the same prefixes DoClick dispatches
                                    // on.
                                    popActionBlind = AddControl(popActionBlindTransfer, typeof(ADXCommandBarPopup), Strings.GetString("Blind"), "BlindPopup", 0, false, null) as ADXCommandBarPopup;
                                    for (int iter = 0; iter < 10; iter++)
                                    {
                                        btn = AddControl(popActionBlind, typeof(ADXCommandBarButton), BLIND_PREFIX + iter.ToString(), BLIND_PREFIX + iter.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                                        btn.FaceID = CALL_CONTACT_ID;
                                        btn.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                                    }

                                    popActionSuper = AddControl(popActionBlindTransfer, typeof(ADXCommandBarPopup), Strings.GetString("Supervised"), "SupervisedPopup", 0, false, null) as ADXCommandBarPopup;
                                    for (int iter = 0; iter < 10; iter++)
                                    {
                                        btn = AddControl(popActionSuper, typeof(ADXCommandBarButton), TRANSFER_PREFIX + iter.ToString(), TRANSFER_PREFIX + iter.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                                        btn.FaceID = CALL_CONTACT_ID;
                                        btn.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                                    }
                                    // Besides the two sub-popups, Transfer also gets standalone
                                    // Blind and Supervised buttons routed to DoClick.
                                    btn = AddControl(popActionBlindTransfer, typeof(ADXCommandBarButton), Strings.GetString("Blind"), "BlindButton", 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                                    btn.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                                    btn.FaceID = CALL_CONTACT_ID;
                                    btn = AddControl(popActionBlindTransfer, typeof(ADXCommandBarButton), Strings.GetString("Supervised"), "SupervisedButton", 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                                    btn.FaceID = CALL_CONTACT_ID;
                                    btn.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;

                                    idx = popActionBlindTransfer.Index + 1;
                                    // The Conference popup is inserted after the Transfer popup
                                    // and gets ten CONF_PREFIX buttons in the same way.
                                    popActionConference = AddControl(m_menu, typeof(ADXCommandBarPopup), Strings.GetString("OutlookConference"), "Conference", idx, false, null) as ADXCommandBarPopup;
                                    for (int iter = 0; iter < 10; iter++)
                                    {
                                        btn = AddControl(popActionConference, typeof(ADXCommandBarButton), CONF_PREFIX + iter.ToString(), CONF_PREFIX + iter.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                                        btn.FaceID = CALL_CONTACT_ID;
                                        btn.Style = ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                                    }
                                    idx = popActionConference.Index + 1;
                                    // Speed Dial is a single button handled by DoSpeedClick rather
                                    // than DoClick.
                                    btn = AddControl(m_menu, typeof(ADXCommandBarButton), Strings.GetString("OutlookSpeedDial"), "SpeedDial", idx, false, new ADXClick_EventHandler(DoSpeedClick)) as ADXCommandBarButton;
                                }
                                catch (Exception ex)
                                {
                                    // Any failure while adding controls is shown to the user with
                                    // the exception's message and source as the caption.
                                    System.Windows.Forms.MessageBox.Show(ex.Message, ex.Source);
                                }
                            }
                        }
                        catch { }

                        // Runs after the inner try whether or not building succeeded, releasing
                        // the bar and clearing CommandBarsObj.
                        if (cb != null) ReleaseObject(cb);
                        this.CommandBarsObj = null;
                    }
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// Shared click handler for the numbered menu buttons. The action is chosen from the Tag's
        /// prefix. The number is the trimmed text after the first colon when one follows position
        /// 0, otherwise the whole trimmed Tag. An action is silently skipped when its capability
        /// flag is false.
        /// </summary>
        private void DoClick(object sender)
        {
            // Senders that are not Add-in Express controls are logged by type name and ignored.
            if (!(sender is ADXCommandBarControl))
            {
                Log("DoClick:  Sender is not AddinExpress Control: " + sender.GetType().Name);
                return;
            }

            // The caption is read only for buttons and is used solely in the log line when a
            // control has no Tag.
            string caption = String.Empty;
            ADXCommandBarControl ctl = sender as ADXCommandBarControl;
            if (ctl is ADXCommandBarButton)
            {
                caption = ctl.AsButton.Caption;
            }

            string s = ctl.Tag;
            if (s != null)
            {
                Log("DoClick Tag = " + s);
                // Example: a Tag "abc: 555-0100" yields the number "555-0100". A colon at index 0
                // fails the idx > 0 test, so the colon stays in the number.
                string number = s.Trim();
                int idx = number.IndexOf(":");
                if (idx > 0)
                {
                    number = number.Substring(idx + 1).Trim();
                }

                // Prefixes are tested on the untrimmed Tag in the order transfer, conference,
                // blind. If one prefix began with another, the earlier test would win. Any Tag
                // matching none of them, including DIAL_PREFIX tags, falls through to dialing.
                if (s.StartsWith(TRANSFER_PREFIX))
                {
                    if (CanTransfer)
                    {
                        Log("AddIn Button click transfer " + number);
                        // The second argument is passed as false for transfers started from the
                        // supervised list.
                        m_client.InitiateTransfer(number, false);
                    }

                }
                else if (s.StartsWith(CONF_PREFIX))
                {
                    if (CanConference)
                    {
                        Log("AddIn Button click conference " + number);
                        m_client.InitiateConference(number);
                    }
                }
                else if (s.StartsWith(BLIND_PREFIX))
                {
                    if (CanTransfer)
                    {
                        Log("AddIn Button click blind transfer to " + number);
                        // Blind transfers go through a separate client call that takes only the
                        // number.
                        m_client.BlindTransfer(number);
                    }
                }
                else
                {
                    if (CanDial)
                    {
                        Log("AddIn Button click dial " + number);
                        // The default branch dials the number when CanDial allows it.
                        m_client.Dial(number);
                    }
                }
            }
            else
            {
                Log("DoClick:  No tag for button " + caption);
            }
        }

        /// <summary>
        /// Fills the command bar context menu (adxCM*) and its ribbon counterparts (adxRCM*) for
        /// one contact and returns how many numbers were found. nameStrings and numberStrings are
        /// parallel, so the same index gives the caption and the raw number. Numbers are taken in
        /// the order Primary, Business, Home, Mobile, Business2, Home2, Car, Other, and empty
        /// fields are skipped.
        /// </summary>
        internal int LoadCM(Outlook.ContactItem item)
        {
            ADXCommandBarControl ctrl;
            ADXRibbonButton ribbonBtn;
            StringCollection nameStrings = new StringCollection();
            StringCollection numberStrings = new StringCollection();

            try
            {
                if (!(String.IsNullOrEmpty(item.PrimaryTelephoneNumber)))
                {
                    // The caption is a localized label formatted with the number; the raw number
                    // is stored separately for tags and descriptions.
                    nameStrings.Add(Strings.Format(Strings.GetString("Primary_Number"), item.PrimaryTelephoneNumber));
                    numberStrings.Add(item.PrimaryTelephoneNumber);
                }
                if (!(String.IsNullOrEmpty(item.BusinessTelephoneNumber)))
                {
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookBusiness"), item.BusinessTelephoneNumber));
                    numberStrings.Add(item.BusinessTelephoneNumber);
                }

                if (!(String.IsNullOrEmpty(item.HomeTelephoneNumber)))
                {
                    numberStrings.Add(item.HomeTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookHome"), item.HomeTelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.MobileTelephoneNumber)))
                {
                    numberStrings.Add(item.MobileTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookMobile"), item.MobileTelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.Business2TelephoneNumber)))
                {
                    numberStrings.Add(item.Business2TelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookBusiness2"), item.Business2TelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.Home2TelephoneNumber)))
                {
                    numberStrings.Add(item.Home2TelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookHome2"), item.Home2TelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.CarTelephoneNumber)))
                {
                    numberStrings.Add(item.CarTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookCar"), item.CarTelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.OtherTelephoneNumber)))
                {
                    numberStrings.Add(item.OtherTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookOther"), item.OtherTelephoneNumber));
                }


                // With no numbers, all three action popups are disabled. Otherwise each follows
                // its capability flag. Example: two numbers with CanTransfer false leaves Transfer
                // disabled.
                if (numberStrings.Count == 0)
                {
                    Log("No numbers for item " + item.FullNameAndCompany);
                    adxCMDial.Enabled = false;
                    adxCMTransfer.Enabled = false;
                    adxCMConf.Enabled = false;
                }
                else
                {
                    adxCMDial.Enabled = CanDial;
                    adxCMTransfer.Enabled = CanTransfer;
                    adxCMConf.Enabled = CanConference;
                }

                // The speed dial button may be null and is enabled only when both HasRemote and
                // IsOnline are true.
                if (adxBtnSpeed != null)
                {
                    adxBtnSpeed.Enabled = HasRemote && IsOnline;
                }

                // The loop runs over adxCMConf's controls but also indexes adxRCMConf with the
                // same iter, so the ribbon group must have at least as many controls as the menu.
                for (int iter = 0; iter < adxCMConf.Controls.Count; iter++)
                {
                    ribbonBtn = this.adxRCMConf.Controls[iter].AsRibbonButton;

                    // Example: three numbers and ten buttons show buttons 0 to 2 tagged
                    // CONF_PREFIX plus each number and hide buttons 3 to 9. Numbers beyond the
                    // button count are not shown.
                    if (iter < numberStrings.Count)
                    {
                        ctrl = adxCMConf.Controls[iter];
                        ctrl.Tag = CONF_PREFIX + numberStrings[iter];
                        ctrl.Caption = nameStrings[iter];
                        ctrl.Visible = true;

                        // The ribbon button keeps the raw number in Description and copies the
                        // formatted caption from the menu button.
                        ribbonBtn.Description = numberStrings[iter];
                        ribbonBtn.Caption = ctrl.Caption;
                        ribbonBtn.Visible = true;
                    }
                    else
                    {
                        adxCMConf.Controls[iter].Visible = false;
                        ribbonBtn.Visible = false;
                    }
                }

                // Same fill pattern for the Dial menu, tagging with DIAL_PREFIX; each shown number
                // is also logged.
                for (int iter = 0; iter < adxCMDial.Controls.Count; iter++)
                {
                    ribbonBtn = this.adxRCMDial.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        ctrl = adxCMDial.Controls[iter];
                        ctrl.Tag = DIAL_PREFIX + numberStrings[iter];
                        ctrl.Caption = nameStrings[iter];
                        ctrl.Visible = true;

                        ribbonBtn.Description = numberStrings[iter];
                        ribbonBtn.Caption = ctrl.Caption;
                        ribbonBtn.Visible = true;

                        Log("LoadCM:  Add number " + nameStrings[iter]);
                    }
                    else
                    {
                        this.adxCMDial.Controls[iter].Visible = false;
                        ribbonBtn.Visible = false;
                    }
                }

                // Supervised transfer buttons are tagged with TRANSFER_PREFIX, the prefix DoClick
                // sends to InitiateTransfer.
                for (int iter = 0; iter < adxCMSuper.Controls.Count; iter++)
                {
                    ribbonBtn = this.adxRCMSuper.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        ctrl = adxCMSuper.Controls[iter];
                        ctrl.Tag = TRANSFER_PREFIX + numberStrings[iter];
                        ctrl.Caption = nameStrings[iter];
                        ctrl.Visible = true;

                        ribbonBtn.Description = numberStrings[iter];
                        ribbonBtn.Caption = ctrl.Caption;
                        ribbonBtn.Visible = true;
                    }
                    else
                    {
                        adxCMSuper.Controls[iter].Visible = false;
                        ribbonBtn.Visible = false;
                    }
                }

                // Blind transfer buttons are tagged with BLIND_PREFIX, the prefix DoClick sends to
                // BlindTransfer.
                for (int iter = 0; iter < this.adxCMBlind.Controls.Count; iter++)
                {
                    ribbonBtn = this.adxRCMBlind.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        ctrl = adxCMBlind.Controls[iter];
                        ctrl.Tag = BLIND_PREFIX + numberStrings[iter];
                        ctrl.Caption = nameStrings[iter];
                        ctrl.Visible = true;

                        ribbonBtn.Description = numberStrings[iter];
                        ribbonBtn.Caption = ctrl.Caption;
                        ribbonBtn.Visible = true;
                    }
                    else
                    {
                        adxCMBlind.Controls[iter].Visible = false;
                        ribbonBtn.Visible = false;
                    }
                }

            }

            catch (System.Runtime.InteropServices.COMException ce)
            {
                // A COMException, for example while reading a contact property, is logged and the
                // list is cleared so the method returns 0. Buttons already updated before the
                // error keep their new state, and other exception types propagate.
                Log("LoadNumbers COMException: " + ce.Message);
                numberStrings.Clear();
            }

            return numberStrings.Count;
        }

        /// <summary>
        /// Fills the contact inspector's ribbon groups from the same ordered number list and
        /// returns the count. Unlike LoadCM, the three groups are enabled whenever at least one
        /// number exists, regardless of CanDial, CanTransfer or CanConference. Ribbon Tags are
        /// indices into m_inspTagList, which is cleared first so indices start at 0 on every load.
        /// </summary>
        internal int LoadInspectorRibbon(Outlook.ContactItem item)
        {
            ADXRibbonButton ribbonBtn;
            StringCollection nameStrings = new StringCollection();
            StringCollection numberStrings = new StringCollection();

            m_inspTagList.Clear();

            try
            {
                if (!(String.IsNullOrEmpty(item.PrimaryTelephoneNumber)))
                {
                    nameStrings.Add(Strings.Format(Strings.GetString("Primary_Number"), item.PrimaryTelephoneNumber));
                    numberStrings.Add(item.PrimaryTelephoneNumber);
                }
                if (!(String.IsNullOrEmpty(item.BusinessTelephoneNumber)))
                {
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookBusiness"), item.BusinessTelephoneNumber));
                    numberStrings.Add(item.BusinessTelephoneNumber);
                }

                if (!(String.IsNullOrEmpty(item.HomeTelephoneNumber)))
                {
                    numberStrings.Add(item.HomeTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookHome"), item.HomeTelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.MobileTelephoneNumber)))
                {
                    numberStrings.Add(item.MobileTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookMobile"), item.MobileTelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.Business2TelephoneNumber)))
                {
                    numberStrings.Add(item.Business2TelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookBusiness2"), item.Business2TelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.Home2TelephoneNumber)))
                {
                    numberStrings.Add(item.Home2TelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookHome2"), item.Home2TelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.CarTelephoneNumber)))
                {
                    numberStrings.Add(item.CarTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookCar"), item.CarTelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.OtherTelephoneNumber)))
                {
                    numberStrings.Add(item.OtherTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookOther"), item.OtherTelephoneNumber));
                }


                // Only the presence of numbers decides enabling here.
                if (numberStrings.Count == 0)
                {
                    Log("No numbers for item " + item.FullNameAndCompany);
                    this.adxRMContactDial.Enabled = false;
                    this.adxRMContactTransfer.Enabled = false;
                    this.adxRMContactConf.Enabled = false;
                }
                else
                {
                    this.adxRMContactDial.Enabled = true;
                    this.adxRMContactTransfer.Enabled = true;
                    this.adxRMContactConf.Enabled = true;
                }

                // The loop stops at Count - 1, so the last control of adxRMContactDial is never
                // changed by this method. Example: 9 controls gives iter 0 to 8 exclusive.
                for (int iter = 0; iter < this.adxRMContactDial.Controls.Count - 1; iter++)
                {
                    ribbonBtn = this.adxRMContactDial.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        // Tag is the list count before Add, so it equals the index of the entry
                        // added next. The list is shared by all four groups, so indices continue
                        // across them. Example: with two numbers, Dial tags are 0 and 1, Super 2
                        // and 3, Blind 4 and 5, Conf 6 and 7.
                        ribbonBtn.Tag = m_inspTagList.Count;
                        m_inspTagList.Add(DIAL_PREFIX + numberStrings[iter]);
                        ribbonBtn.Caption = nameStrings[iter];
                        ribbonBtn.Visible = true;

                        Log("LoadCM:  Add number " + nameStrings[iter]);
                    }
                    else
                    {
                        ribbonBtn.Visible = false;
                    }
                }

                // Supervised transfer entries are stored in m_inspTagList with TRANSFER_PREFIX;
                // unlike Dial, every control in the group is visited.
                for (int iter = 0; iter < this.adxRMContactSuper.Controls.Count; iter++)
                {
                    ribbonBtn = this.adxRMContactSuper.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        ribbonBtn.Tag = m_inspTagList.Count;
                        m_inspTagList.Add(TRANSFER_PREFIX + numberStrings[iter]);
                        ribbonBtn.Caption = nameStrings[iter];
                        ribbonBtn.Visible = true;
                    }
                    else
                    {
                        ribbonBtn.Visible = false;
                    }
                }

                // Blind transfer entries use BLIND_PREFIX and keep extending the same index
                // sequence.
                for (int iter = 0; iter < this.adxRMContactBlind.Controls.Count; iter++)
                {
                    ribbonBtn = this.adxRMContactBlind.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        ribbonBtn.Tag = m_inspTagList.Count;
                        m_inspTagList.Add(BLIND_PREFIX + numberStrings[iter]);
                        ribbonBtn.Caption = nameStrings[iter];
                        ribbonBtn.Visible = true;
                    }
                    else
                    {
                        ribbonBtn.Visible = false;
                    }
                }

                // Conference entries come last, so their Tag indices follow all Dial, Super and
                // Blind entries.
                for (int iter = 0; iter < this.adxRMContactConf.Controls.Count; iter++)
                {
                    ribbonBtn = this.adxRMContactConf.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        ribbonBtn.Tag = m_inspTagList.Count;
                        m_inspTagList.Add(CONF_PREFIX + numberStrings[iter]);
                        ribbonBtn.Caption = nameStrings[iter];
                        ribbonBtn.Visible = true;
                    }
                    else
                    {
                        ribbonBtn.Visible = false;
                    }
                }

            }

            catch (System.Runtime.InteropServices.COMException ce)
            {
                // On a COMException the count returned is 0, but m_inspTagList and the Tags
                // already assigned keep whatever was added before the error.
                Log("LoadInspectorRibbonCOMException: " + ce.Message);
                numberStrings.Clear();
            }

            return numberStrings.Count;
        }

        /// <summary>
        /// Main-ribbon version of LoadInspectorRibbon: the same number order and shared index
        /// scheme, but stored in m_tagList. Only Dial and Transfer are enabled or disabled here;
        /// adxRMConf is filled but its Enabled state is not touched by this method.
        /// </summary>
        internal int LoadMainRibbon(Outlook.ContactItem item)
        {
            ADXRibbonButton ribbonBtn;
            StringCollection nameStrings = new StringCollection();
            StringCollection numberStrings = new StringCollection();

            m_tagList.Clear();

            try
            {
                if (!(String.IsNullOrEmpty(item.PrimaryTelephoneNumber)))
                {
                    nameStrings.Add(Strings.Format(Strings.GetString("Primary_Number"), item.PrimaryTelephoneNumber));
                    numberStrings.Add(item.PrimaryTelephoneNumber);
                }
                if (!(String.IsNullOrEmpty(item.BusinessTelephoneNumber)))
                {
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookBusiness"), item.BusinessTelephoneNumber));
                    numberStrings.Add(item.BusinessTelephoneNumber);
                }

                if (!(String.IsNullOrEmpty(item.HomeTelephoneNumber)))
                {
                    numberStrings.Add(item.HomeTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookHome"), item.HomeTelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.MobileTelephoneNumber)))
                {
                    numberStrings.Add(item.MobileTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookMobile"), item.MobileTelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.Business2TelephoneNumber)))
                {
                    numberStrings.Add(item.Business2TelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookBusiness2"), item.Business2TelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.Home2TelephoneNumber)))
                {
                    numberStrings.Add(item.Home2TelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookHome2"), item.Home2TelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.CarTelephoneNumber)))
                {
                    numberStrings.Add(item.CarTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookCar"), item.CarTelephoneNumber));
                }

                if (!(String.IsNullOrEmpty(item.OtherTelephoneNumber)))
                {
                    numberStrings.Add(item.OtherTelephoneNumber);
                    nameStrings.Add(Strings.Format(Strings.GetString("OutlookOther"), item.OtherTelephoneNumber));
                }


                // Enabling ignores the capability flags and depends only on whether the contact
                // has any number.
                if (numberStrings.Count == 0)
                {
                    Log("No numbers for item " + item.FullNameAndCompany);
                    this.adxRMDial.Enabled = false;
                    this.adxRMTransfer.Enabled = false;
                }
                else
                {
                    this.adxRMDial.Enabled = true;
                    this.adxRMTransfer.Enabled = true;
                }

                // As in the inspector, the last control of adxRMDial is excluded by the Count - 1
                // bound.
                for (int iter = 0; iter < this.adxRMDial.Controls.Count - 1; iter++)
                {
                    ribbonBtn = this.adxRMDial.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        // Tag holds the index of the m_tagList entry added on the next line, not
                        // the number itself.
                        ribbonBtn.Tag = m_tagList.Count;
                        m_tagList.Add(DIAL_PREFIX + numberStrings[iter]);
                        ribbonBtn.Caption = nameStrings[iter];
                        ribbonBtn.Visible = true;

                        Log("LoadCM:  Add number " + nameStrings[iter]);
                    }
                    else
                    {
                        ribbonBtn.Visible = false;
                    }
                }

                // Supervised transfer entries follow the Dial entries in m_tagList.
                for (int iter = 0; iter < this.adxRMSuper.Controls.Count; iter++)
                {
                    ribbonBtn = this.adxRMSuper.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        ribbonBtn.Tag = m_tagList.Count;
                        m_tagList.Add(TRANSFER_PREFIX + numberStrings[iter]);
                        ribbonBtn.Caption = nameStrings[iter];
                        ribbonBtn.Visible = true;
                    }
                    else
                    {
                        ribbonBtn.Visible = false;
                    }
                }

                // Blind transfer entries follow the supervised ones, continuing the shared index
                // sequence.
                for (int iter = 0; iter < this.adxRMBlind.Controls.Count; iter++)
                {
                    ribbonBtn = this.adxRMBlind.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        ribbonBtn.Tag = m_tagList.Count;
                        m_tagList.Add(BLIND_PREFIX + numberStrings[iter]);
                        ribbonBtn.Caption = nameStrings[iter];
                        ribbonBtn.Visible = true;
                    }
                    else
                    {
                        ribbonBtn.Visible = false;
                    }
                }

                // Conference buttons are filled and tagged even though this method never changes
                // adxRMConf's Enabled state.
                for (int iter = 0; iter < this.adxRMConf.Controls.Count; iter++)
                {
                    ribbonBtn = this.adxRMConf.Controls[iter].AsRibbonButton;

                    if (iter < numberStrings.Count)
                    {
                        ribbonBtn.Tag = m_tagList.Count;
                        m_tagList.Add(CONF_PREFIX + numberStrings[iter]);
                        ribbonBtn.Caption = nameStrings[iter];
                        ribbonBtn.Visible = true;
                    }
                    else
                    {
                        ribbonBtn.Visible = false;
                    }
                }

            }

            catch (System.Runtime.InteropServices.COMException ce)
            {
                // The error is logged and 0 is returned; entries already added to m_tagList
                // remain.
                Log("LoadMainRibbonCOMException: " + ce.Message);
                numberStrings.Clear();
            }

            return numberStrings.Count;
        }
    }
}
