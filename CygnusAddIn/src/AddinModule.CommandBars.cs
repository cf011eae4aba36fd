/*
 * Gives Outlook contacts call-control actions. A WinForms popup menu lists a selected contact's
 * phone numbers and dials, transfers or conferences through m_client. Copies of the add-in's own
 * command-bar popups are also placed on Outlook's "Context Menu" bar, where ProcessClick parses
 * the button tags. SetSelectedItem keeps curExpItem pointing at the single selected contact and
 * resets the ignoreClick latch; OnCommandBarsUpdate, AddContextMenu and the speed-dial handler all
 * work from that item. ShowPopup must run before its menu items are clicked, because it stores the
 * chosen CallAction in m_action, which mnuItem_Click reads.
 */
using AddinExpress.MSO;
using ElriNia;
using System.Diagnostics;
using TorvoTix.UdpEvent;

using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;
using Constants;
using Localization;

using PresenceClient;
using PresenceCommon;
using TorvoTix.Directory;


namespace CygnusAddIn
{
    public partial class AddinModule : ADXAddinModule
    {
        #region Popup Method
        /// <summary>
        /// Builds a WinForms ContextMenu with one entry for each non-empty phone field of the
        /// contact, in the order primary, business, home, mobile, business 2, home 2, car, other,
        /// followed by a separator and End Call. Every number entry goes to mnuItem_Click, and
        /// Ctrl.Tag decides, through m_action, whether that click dials, transfers or conferences.
        /// Null arguments and any exception are logged and nothing is shown.
        /// </summary>
        internal void ShowPopup(ADXCommandBarButton Ctrl, Outlook.ContactItem item)
        {
            try
            {
                if (Ctrl == null)
                {
                    Log("ShowPopup:  Control is null");
                    return;
                }
                if (item == null)
                {
                    Log("ShowPopup:  Contact Item is null");
                    return;
                }

                // Popup Dialing Menu

                if (curExplorer != null)
                    LogUtil.Log("ShowPopup:  Current Window Pos = ({0}, {1})", curExplorer.Left, curExplorer.Top);
                Point loc = new Point(Ctrl.Left, Ctrl.Top);

                POINT p;

                // GetCursorPos fills p by reference and replaces the control's Left/Top position.
                // A result of (0, 0) is treated as no answer, so a cursor truly at the screen's
                // top-left corner keeps the control position. A thrown exception is logged and the
                // fallback stays.
                try
                {
                    p = new POINT();
                    GetCursorPos(ref p);
                    if (p.X != 0 || p.Y != 0)
                    {
                        loc.X = p.X;
                        loc.Y = p.Y;
                    }
                }
                catch (System.Exception ex)
                {
                    LogUtil.Log("ShowPopup GetCursorPos Error: {0}", ex.Message);
                }

                LogUtil.Log("Show Popup At ({0}, {1}) for {2})", loc.X, loc.Y, item.FullNameAndCompany);
                ContextMenu mnu = new ContextMenu();
                MenuItem mitem;
                // An entry is added only for a non-null, non-empty number. Its caption is the
                // localized label formatted with the number. Its Tag is DIAL_PREFIX plus the
                // number, so mnuItem_Click can cut the number back out after the first colon. It
                // is enabled only if m_client.CanDial holds at the moment the menu is built. The
                // same pattern repeats for each field below.
                if (item.PrimaryTelephoneNumber != null && item.PrimaryTelephoneNumber.Length > 0)
                {
                    mitem = mnu.MenuItems.Add(Strings.Format(Strings.GetString("Primary_Number"), item.PrimaryTelephoneNumber));
                    mitem.Click += new System.EventHandler(mnuItem_Click);
                    mitem.Tag = DIAL_PREFIX + item.PrimaryTelephoneNumber;
                    mitem.Enabled = m_client.CanDial;
                }
                if (item.BusinessTelephoneNumber != null && item.BusinessTelephoneNumber.Length > 0)
                {
                    mitem = mnu.MenuItems.Add(Strings.Format(Strings.GetString("OutlookBusiness"), item.BusinessTelephoneNumber));
                    mitem.Click += new System.EventHandler(mnuItem_Click);
                    mitem.Tag = DIAL_PREFIX + item.BusinessTelephoneNumber;
                    mitem.Enabled = m_client.CanDial;
                }
                if (item.HomeTelephoneNumber != null && item.HomeTelephoneNumber.Length > 0)
                {
                    mitem = mnu.MenuItems.Add(Strings.Format(Strings.GetString("OutlookHome"), item.HomeTelephoneNumber));
                    mitem.Click += new System.EventHandler(mnuItem_Click);
                    mitem.Tag = DIAL_PREFIX + item.HomeTelephoneNumber;
                    mitem.Enabled = m_client.CanDial;
                }
                if (item.MobileTelephoneNumber != null && item.MobileTelephoneNumber.Length > 0)
                {
                    mitem = mnu.MenuItems.Add(Strings.Format(Strings.GetString("OutlookMobile"), item.MobileTelephoneNumber));
                    mitem.Click += new System.EventHandler(mnuItem_Click);
                    mitem.Tag = DIAL_PREFIX + item.MobileTelephoneNumber;
                    mitem.Enabled = m_client.CanDial;
                }
                if (item.Business2TelephoneNumber != null && item.Business2TelephoneNumber.Length > 0)
                {
                    mitem = mnu.MenuItems.Add(Strings.Format(Strings.GetString("OutlookBusiness2"), item.Business2TelephoneNumber));
                    mitem.Click += new System.EventHandler(mnuItem_Click);
                    mitem.Tag = DIAL_PREFIX + item.Business2TelephoneNumber;
                    mitem.Enabled = m_client.CanDial;
                }
                if (item.Home2TelephoneNumber != null && item.Home2TelephoneNumber.Length > 0)
                {
                    mitem = mnu.MenuItems.Add(Strings.Format(Strings.GetString("OutlookHome2"), item.Home2TelephoneNumber));
                    mitem.Click += new System.EventHandler(mnuItem_Click);
                    mitem.Tag = DIAL_PREFIX + item.Home2TelephoneNumber;
                    mitem.Enabled = m_client.CanDial;
                }
                if (item.CarTelephoneNumber != null && item.CarTelephoneNumber.Length > 0)
                {
                    mitem = mnu.MenuItems.Add(Strings.Format(Strings.GetString("OutlookCar"), item.CarTelephoneNumber));
                    mitem.Click += new System.EventHandler(mnuItem_Click);
                    mitem.Tag = DIAL_PREFIX + item.CarTelephoneNumber;
                    mitem.Enabled = m_client.CanDial;
                }
                if (item.OtherTelephoneNumber != null && item.OtherTelephoneNumber.Length > 0)
                {
                    mitem = mnu.MenuItems.Add(Strings.Format(Strings.GetString("OutlookOther"), item.OtherTelephoneNumber));
                    mitem.Click += new System.EventHandler(mnuItem_Click);
                    mitem.Tag = DIAL_PREFIX + item.OtherTelephoneNumber;
                    mitem.Enabled = m_client.CanDial;
                }
                // A Text of "-" makes WinForms draw a separator. The separator and End Call are
                // added whatever numbers exist, so a contact with no phones still gets a menu
                // holding only End Call, enabled from m_client.CanDrop.
                mitem = mnu.MenuItems.Add("-");
                mitem = mnu.MenuItems.Add(Strings.GetString("EndCall"));
                mitem.Click += new System.EventHandler(EndCall_Click);
                mitem.Enabled = m_client.CanDrop;
                // Ctrl.Tag selects the action stored in m_action for the coming click: empty gives
                // Dial, "1" gives Transfer, "2" gives Conference and any other integer gives Dial.
                // A non-numeric tag makes Convert.ToInt32 throw; the outer catch logs it, so no
                // menu is shown.
                if (string.IsNullOrEmpty(Ctrl.Tag))
                {
                    m_action = CallAction.Dial;
                }
                else
                {
                    int action = Convert.ToInt32(Ctrl.Tag);  
                    if (action == 2)
                    {
                        m_action = CallAction.Conference;
                    }
                    else if (action == 1)
                    {
                        m_action = CallAction.Transfer;
                    }
                    else
                    {
                        m_action = CallAction.Dial;
                    }
                }

                if (mnu.MenuItems.Count > 0)
                {
                    // popForm is shown and moved to the chosen point first, so showing the menu at
                    // (0, 0) relative to that form places it at the cursor, or at the control's
                    // position. popForm_LostFocus and the click handlers hide the form again.
                    popForm.Show();
                    popForm.Left = loc.X;
                    popForm.Top = loc.Y;
                    mnu.Show(popForm, new Point(0, 0));
                }
                
            }
            catch (System.Exception exc)
            {
                Log("Error Creating Popup: " + exc.Message);
            }
        }
        #endregion

        #region PopupActions
        /// <summary>
        /// Handles a click on any phone entry of the popup. The form is hidden first, then the
        /// number is taken from the Tag: everything up to and including the first colon is dropped
        /// and the rest trimmed. A tag such as "abc: 555-0100" yields "555-0100", while a colon at
        /// position zero leaves the tag untouched. The number goes to Conference, Transfer or Dial
        /// according to m_action as ShowPopup last set it, and exceptions are logged.
        /// </summary>
        void mnuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                popForm.Hide();
                MenuItem mnu = (MenuItem)sender;
                if (mnu.Tag != null)
                {
                    string phone = Convert.ToString(mnu.Tag);
                    Log("Menu Click on " + phone);
                    int index = phone.IndexOf(":");
                    if (index > 0)
                        phone = phone.Substring(index + 1).Trim();
                    if (m_action == CallAction.Conference)
                    {
                        Log("Menu Conference " + phone);
                        Conference(phone);
                    }
                    else if(m_action == CallAction.Transfer)
                    {
                        Log("Menu Transfer " + phone);
                        Transfer(phone);
                    }
                    else
                    {
                        Log("Menu Dial " + phone);
                        Dial(phone);
                    }
                }
                else
                {
                    // A null Tag only logs the entry's caption; no call is placed.
                    Log("Menu Dial Click, but no number for " + mnu.Text);
                }
            }
            catch (System.Exception ex)
            {
                Log("Phone Number Click/Dial Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Places a call only when m_client exists, holds call control and reports CanDial. Each
        /// refusal is logged with the number and returns without throwing, so callers need no
        /// checks of their own.
        /// </summary>
        internal void Dial(string phone)
        {
            if (m_client != null && m_client.HasCallControl)
            {
                if (m_client.CanDial)
                    m_client.Dial(phone);
                else
                {
                    Log("AddIn Invalid state for dial "+phone);
                }
            }
            else
            {
                Log("AddIn Unable to dial " + phone);
            }
           
        }
        /// <summary>
        /// Uses the same guards as Dial, but the transfer is handed to m_client.EnableDestination
        /// with DestinationStates.Transfer. ProcessClick's transfer buttons call InitiateTransfer
        /// directly instead.
        /// </summary>
        internal void Transfer(string phone)
        {
            if (m_client != null && m_client.HasCallControl)
            {
                if (m_client.CanTransfer)
                    m_client.EnableDestination(DestinationStates.Transfer, phone);
                else
                {
                    Log("AddIn Invalid state for transfer " + phone);
                }
            }
            else
            {
                Log("AddIn Unable to transfer " + phone);
            }
        }
        /// <summary>
        /// Uses the same guards as Dial. With CanConference true the number goes to
        /// m_client.InitiateConference, the same call ProcessClick uses for its conference buttons.
        /// </summary>
        internal void Conference(string phone)
        {
            if (m_client != null && m_client.HasCallControl)
            {
                if (m_client.CanConference)
                    m_client.InitiateConference(phone);
                else
                {
                    Log("AddIn Invalid state for conference " + phone);
                }
            }
            else
            {
                Log("AddIn Unable to conference " + phone);
            }
        }
        /// <summary>
        /// Hides the popup form and drops the call when m_client holds call control. CanDrop is not
        /// checked again here; it only decided whether the End Call entry was enabled when
        /// ShowPopup built the menu.
        /// </summary>
        void EndCall_Click(object sender, System.EventArgs e)
        {
            try
            {
                Log("End Call Click");
                popForm.Hide();
                if (m_client != null && m_client.HasCallControl)
                {
                    m_client.Drop();
                }
            }
            catch (System.Exception ex)
            {
                Log("EndCall Error: " + ex.Message);
            }
        }
        #endregion


        /// <summary>
        /// Hides the popup's host form when it loses focus, so it does not stay on screen after the
        /// menu is dismissed without a choice. Checking Visible first skips logging and hiding a
        /// form that is already hidden.
        /// </summary>
        private void popForm_LostFocus(object sender, EventArgs e)
        {
            if (popForm.Visible)
            {
                Log("Hiding Popup Form");
                popForm.Hide();
            }
        }

        // Structure that defines screen position
        public struct POINT
        {
            /// <summary>
            /// Two sequential 32-bit ints, the layout of the Win32 POINT that GetCursorPos writes
            /// through the ref argument in ShowPopup.
            /// </summary>
            public int X;
            public int Y;
         };

        /// <summary>
        /// Resolve handler for assembly loads that fail normally; returning null tells the runtime
        /// the name is still unresolved. Satellite resource assemblies are looked up on disk under
        /// appPath by culture. Every other recognized name is answered with an assembly this add-in
        /// already references, matched by lower-case substring in a fixed order where the first
        /// match wins.
        /// </summary>
        System.Reflection.Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            System.Reflection.Assembly ret = null;

            try
            {
                Log("ResolveAssembly " + args.Name);
                // Lowering the name makes the substring tests below case-insensitive; the
                // "Culture=" test inside the loop still uses the original casing.
                string lowerName = args.Name.ToLower();
                if (lowerName.IndexOf(".resources") > 0)
                {
                    string[] nameparts;
                    string assemblyname;
                    int i, index;
                    string cultureName;
                    string currentAppPath;
                    string tryPath;

                    // For a name like "Localization.resources, Culture=de-DE", part zero is
                    // "Localization.resources" and the loop finds "de-DE". That gives the path
                    // appPath\de-DE\Localization.resources.dll.
                    nameparts = args.Name.Split(new char[] { ',' });
                    assemblyname = nameparts[0];

                    // Search for the resource assembly for the specified culture

                    for (i = 1; i < nameparts.Length; i++)
                    {
                        if (nameparts[i].IndexOf("Culture=") >= 0)
                        {
                            index = nameparts[i].IndexOf('=');
                            index++;
                            cultureName = nameparts[i].Substring(index).Trim();

                            // A missing culture folder or missing DLL breaks out of the loop with
                            // ret still null, so the request stays unresolved. Only the first
                            // Culture= part is ever tried.
                            currentAppPath = Path.Combine(appPath, cultureName);
                            if (!Directory.Exists(currentAppPath))
                                break;

                            tryPath = Path.Combine(currentAppPath, assemblyname + ".dll");
                            if (!File.Exists(tryPath))
                                break;

                            // LoadFile loads from that exact path, without the normal probing.
                            ret = System.Reflection.Assembly.LoadFile(tryPath);
                            Log("Loaded Assembly " + tryPath);
                            break;
                        }
                    }
                }
                else if (lowerName.IndexOf("elrinia") >= 0)
                {
                    // Each branch hands back the assembly that defines a type this code is
                    // compiled against. A request whose name contains the substring therefore gets
                    // that same assembly instead of a new load.
                    ret = typeof(ElriNia.DeviceDescriptor).Assembly;
                }
                else if (lowerName.IndexOf("cygnusaddin") >= 0)
                {
                    ret = this.GetType().Assembly;
                }
                else if (lowerName.IndexOf("udpevent") > 0)
                {
                    ret = typeof(TorvoTix.UdpEvent.LogUtil).Assembly;
                }
                else if (lowerName.IndexOf("constants") >= 0)
                {
                    ret = typeof(Strings).Assembly;
                }
                else if (lowerName.IndexOf("localization") >= 0)
                {
                    ret = typeof(Localizer).Assembly;
                }
                else if (lowerName.IndexOf("presenceclient") >= 0)
                {
                    ret = typeof(PresenceClient.PresenceClient).Assembly;
                }
                else if (lowerName.IndexOf("presencecommon") >= 0)
                {
                    ret = typeof(PresenceCommon.PresenceScheduleItem).Assembly;
                }
                else if (lowerName.IndexOf("torvotix.directory") >= 0)
                {
                    ret = typeof(TorvoTix.Directory.ContactItem).Assembly;
                }

                if (ret == null)
                {
                    Log("ResolveAssembly:  Ignore assembly " + args.Name);
                }
                else
                {
                    Log("Using assembly: " + ret.CodeBase);
                }
            }
            catch (System.Exception exc)
            {
                // A failure anywhere is logged with the requested name, and ret is returned as it
                // stands.
                Log(string.Format("ResolveAssembly:  {0}\r\n    Unable to load assembly {1}", 
                    exc.Message, args.Name));
            }
            return ret;
        }

        /// <summary>
        /// Makes curExpItem follow the explorer selection. It returns true only when a single
        /// contact is selected that differs by EntryID from the previous curExpItem, or when there
        /// was none. Any other selection, including none, several items, a non-contact item or a
        /// non-contact folder, clears curExpItem. It also resets the click latch, so btn_Click will
        /// act on the next click.
        /// </summary>
        internal bool SetSelectedItem()
        {
            Outlook.Selection objSel = null;
            Outlook.ContactItem newItem = null;

            ignoreClick = false;
            ignoreCount = 0;
            bool ret = false;
            // release stays true unless a contact item is found, and at the end it decides whether
            // curExpItem is cleared. Reselecting the same contact sets it false while returning
            // false, which keeps the old item.
            bool release = true;

            if (curExplorer == null)
            {
                if (curExpItem != null)
                {
                    curExpItem = null;
                }
                return ret;
            }

            Outlook.MAPIFolder curFolder = curExplorer.CurrentFolder;
            if (curFolder != null)
            {
                if (curFolder.DefaultItemType == Outlook.OlItemType.olContactItem)
                {
                    objSel = curExplorer.Selection;
                    // Only a selection of exactly one item that is a ContactItem is used; anything
                    // else leaves release true.
                    if (objSel.Count == 1)
                    {
                        object o = objSel.Item(1);
                        if (o is Outlook.ContactItem)
                        {
                            release = false;
                            ret = true;
                            newItem = o as Outlook.ContactItem;
                            if (curExpItem != null)
                            {
                                // A matching EntryID means the same contact is still selected: ret
                                // becomes false and curExpItem keeps its existing object rather
                                // than the new wrapper. Example: select A (returns true), click A
                                // again (returns false, curExpItem unchanged), select B (returns
                                // true and logs the change).
                                if (curExpItem.EntryID.Equals(newItem.EntryID))
                                {
                                    ret = false;
                                }
                                else
                                {
                                    Log(string.Format("SetSelectedItem Changed from {0}/{1} to {2}/{3}",
                                        curExpItem.FullName, curExpItem.EntryID, newItem.FullName, newItem.EntryID));
                                }
                            }
                            else
                            {
                                Log("SetSelectedItem:  Current Item is null");
                            }
                            if (ret)
                            {
                                curExpItem = newItem;
                                Log("SetSelectedItem to " + curExpItem.FullName);
                            }
                        }
                    }
                    // The Selection wrapper is released once read; the contact taken from it is
                    // kept in curExpItem and is not released here.
                    ReleaseObject(objSel);
                }
                else if (curFolder.DefaultItemType == Outlook.OlItemType.olAppointmentItem)
                {
                    // In a calendar folder a single selected appointment is attached to
                    // expItemEvents, dropping any earlier connection first so only one item is
                    // watched. curExpItem is then cleared by the release check below.
                    objSel = curExplorer.Selection;
                    if (objSel.Count == 1)
                    {
                        object o = objSel.Item(1);
                        if (o is Outlook.AppointmentItem)
                        {
                            if (expItemEvents != null)
                            {
                                if (expItemEvents.IsConnected)
                                    expItemEvents.RemoveConnection();
                                expItemEvents.ConnectItem(o);
                            }
                        }
                    }
                    ReleaseObject(objSel);
                }
                // curFolder came from CurrentFolder and is released after both branches.
                ReleaseObject(curFolder);
            }
            if (release && curExpItem != null)
            {
                Log("SetSelectedItem:  Release current explorer contact item");
                curExpItem = null;
            }
            
            return ret;
        }
        #region Context Menu Popup
        /// <summary>
        /// Refreshes the add-in entries on the explorer's "Context Menu" command bar, and does
        /// nothing unless a contact is current. Any failure while finding the bar is swallowed,
        /// leaving _ctxBar null, which is logged as "No ContextMenu found".
        /// </summary>
        internal void OnCommandBarsUpdate()
        {
            if (LogUtil.Verbose)
            {
                Log("OnCommandBarsUpdate");
            }
            Office.CommandBar _ctxBar = null;
            if (curExpItem == null)
                return;
            
            try
            {
                try
                {
                Outlook.Explorer ex = curExplorer;
                if (ex != null)
                {
                    Office.CommandBars ctxBars = ex.CommandBars;
                    _ctxBar = ctxBars["Context Menu"];
                    // The CommandBars collection is released at once; the bar itself stays
                    // referenced until AddContextMenu has finished with it.
                    ReleaseObject(ctxBars);
                }
                }
                catch { }
                if (_ctxBar != null)
                {
                    AddContextMenu(_ctxBar);
                    ReleaseObject(_ctxBar);
                }
                else
                {
                    Log("No ContextMenu found");
                }
            }
            catch (System.Exception exc)
            {
                Log("CommandBars Update Error: " + exc.Message);
            }
        }
        #endregion

        /// <summary>
        /// Outlook before 2007: puts the Dial, Transfer and Conference popups and the speed dial
        /// button on Outlook's own context menu, with the numbers LoadCM gave the add-in's
        /// context menu. Earlier copies are deleted first, so repeated updates leave one set.
        /// </summary>
        internal void AddContextMenu(Office.CommandBar bar)
        {
            LoadCM(curExpItem);
            m_popDial = AddPopup(bar.Controls, bar, adxCMDial, "CygnusDial");
            m_popTransfer = AddPopup(bar.Controls, bar, adxCMTransfer, "CygnusTransfer");
            m_popConf = AddPopup(bar.Controls, bar, adxCMConf, "CygnusConf");
            // Like the popups, the speed-dial button is removed by tag and re-added as a temporary
            // control (last Add argument true), copying caption and enabled state from
            // adxBtnSpeed. It is kept in btnSpeed, so the object wired to btnSpeed_Click stays
            // referenced after this returns.
            DeleteControl(bar, Office.MsoControlType.msoControlButton, "CygnusSpeed");
            btnSpeed = (Office.CommandBarButton)bar.Controls.Add(Office.MsoControlType.msoControlButton, missing, missing, missing, true);
            btnSpeed.Caption = adxBtnSpeed.Caption;
            btnSpeed.Tag = "CygnusSpeed";
            btnSpeed.Enabled = adxBtnSpeed.Enabled;
            btnSpeed.Click += new Office._CommandBarButtonEvents_ClickEventHandler(btnSpeed_Click);
        }

        /// <summary>
        /// Copies an ADX popup into an Office popup under controls, recursing into nested popups.
        /// Only the top-level call passes a bar, so only there is an earlier popup with the same
        /// tag deleted; nested popups are created inside the new parent. Nested popups are copied
        /// whatever their visibility and tagged with ControlTag. Buttons are copied only when
        /// visible with a non-empty Tag, and they keep that Tag because btn_Click passes it to
        /// ProcessClick as the dial string.
        /// </summary>
        private Office.CommandBarPopup AddPopup(Office.CommandBarControls controls, Office.CommandBar bar, ADXCommandBarPopup source, string tag)
        {
            if (bar != null)
                DeleteControl(bar, Office.MsoControlType.msoControlPopup, tag);
            Office.CommandBarPopup pop = (Office.CommandBarPopup)controls.Add(Office.MsoControlType.msoControlPopup, missing, missing, missing, true);
            pop.Caption = source.Caption;
            pop.Tag = tag;
            pop.Enabled = source.Enabled;
            for (int i = 0; i < source.Controls.Count; i++)
            {
                ADXCommandBarControl ctl = source.Controls[i];
                if (ctl is ADXCommandBarPopup)
                {
                    AddPopup(pop.Controls, null, ctl.AsPopup, ctl.ControlTag);
                }
                else if (ctl.Visible && !string.IsNullOrEmpty(ctl.Tag))
                {
                    Office.CommandBarButton b = (Office.CommandBarButton)pop.Controls.Add(Office.MsoControlType.msoControlButton, missing, missing, missing, true);
                    b.Caption = ctl.Caption;
                    b.Tag = ctl.Tag;
                    b.Click += new Office._CommandBarButtonEvents_ClickEventHandler(btn_Click);
                }
            }
            return pop;
        }

        #region Addcontrol
        /// <summary>
        /// Creates or recreates an ADX control with the given ControlTag in a command bar, popup or
        /// control collection. Any other container, or a null controlTag, returns null after
        /// logging. An existing control with that tag first has eventHandler detached and is then
        /// removed, so repeated calls end with a single control carrying one copy of the handler.
        /// </summary>
        internal ADXCommandBarControl AddControl(object container, 
            Type ctrlType, 
            string caption,
            string controlTag,
            int before,
            bool beginGroup,
            object eventHandler)
        {
            ADXCommandBarControl ctrl = null;
            ADXBaseControlCollection ctl = null;
            string barName = null;
            if (container is ADXCommandBar)
            {
                ctl = (container as ADXCommandBar).Controls;
                barName = (container as ADXCommandBar).CommandBarName;
            }
            else if (container is ADXCommandBarPopup)
            {
                ctl = (container as ADXCommandBarPopup).Controls;
                barName = (container as ADXCommandBarPopup).Caption;
            }
            else if (container is ADXCommandBarControlCollection)
            {
                ctl = (container as ADXCommandBarControlCollection);
                barName = "Collection";
            }
            Log("AddControl " + caption + " with ControlTag = " + controlTag + " to " + barName);
            if (ctl == null)
                return null;
            if (controlTag == null)
                return null;
            try
            {
                ctrl = ctl.GetControlByControlTag(controlTag,false);
                if (ctrl != null)
                {
                    if (eventHandler != null)
                    {
                        try
                        {
                            // The detach step picks the event by ctrlType.Name. A failure there is
                            // logged and the existing control is still removed.
                            switch (ctrlType.Name)
                            {
                                case "ADXCommandBarButton":
                                    ctrl.AsButton.Click -= eventHandler as ADXClick_EventHandler;
                                    break;
                                case "ADXCommandBarEdit":
                                    ctrl.AsEdit.Change -= eventHandler as ADXChange_EventHandler;
                                    break;
                                case "ADXCommandBarComboBox":
                                    ctrl.AsComboBox.Change -= eventHandler as ADXChange_EventHandler;
                                    break;
                                case "ADXCommandBarDropDownList":
                                    ctrl.AsDropDownList.Change -= eventHandler as ADXChange_EventHandler;
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                           Log("AddControl:  Unable to remove existing event handler: " + ex.Message);
                        }
                    }
                    ctl.Remove(ctrl);
                    ctrl = null;
                }

                if (ctrl == null)
                {
                    ctrl = ctl.Add(ctrlType,
                        controlTag,
                        1,
                        before,
                        true);

                    if (ctrl == null)
                    {
                        Log("AddControl:  Unable to add control to collection");
                        return null;
                    }
                }

                // BeginGroup and Caption are set for every type, and buttons also get a
                // caption-only style. Only the four listed non-popup types get eventHandler
                // attached; a popup or any unlisted type gets none.
                ctrl.BeginGroup = beginGroup;
                ctrl.Caption = caption;
                switch (ctrlType.Name)
                {
                    case "ADXCommandBarPopup":
                        {
                            break;
                        }
                    case "ADXCommandBarButton":
                        {
                            ctrl.AsButton.Style = ADXMsoButtonStyle.msoButtonCaption;
                            if (eventHandler != null)
                            {
                                ctrl.AsButton.Click += eventHandler as ADXClick_EventHandler;
                            }
                            break;
                        }
                    case "ADXCommandBarEdit":
                        {
                            if (eventHandler != null)
                            {
                                ctrl.AsEdit.Change += eventHandler as ADXChange_EventHandler;
                            }
                            break;
                        }
                    case "ADXCommandBarComboBox":
                        {
                            if (eventHandler != null)
                            {
                                ctrl.AsComboBox.Change += eventHandler as ADXChange_EventHandler;
                            }
                            break;
                        }
                    case "ADXCommandBarDropDownList":
                        {
                            if (eventHandler != null)
                            {
                                ctrl.AsDropDownList.Change += eventHandler as ADXChange_EventHandler;
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // On an exception the method returns whatever ctrl holds: null if removal or
                // creation failed, or a control that was added but only partly configured.
                Log("AddControl Error: " + ex.Message);
                Log(ex.StackTrace);
            }
            return ctrl;
        }
        #endregion Toolbars

        #region Commandbar Methods
        /// <summary>
        /// Removes every control on bar, including the contents of nested popups, by deleting item
        /// 1 (Office collections start at 1) until Count reaches zero. Each control is hidden
        /// before deletion and its wrapper released. The first exception is logged and ends the
        /// loop, since a control that cannot be deleted would keep Count from falling.
        /// </summary>
        internal void DeleteControls(Office.CommandBar bar)
        {
             while (bar.Controls.Count > 0)
             {
                try
                {
                    Office.CommandBarControl ctrl = bar.Controls[1];
                    if (ctrl != null)
                    {
                        ctrl.Visible = false;
                        if (ctrl is Office.CommandBarPopup)
                        {
                            Office.CommandBarPopup popup = ctrl as Office.CommandBarPopup;
                            DeleteControls(popup.CommandBar);
                        }
                        ctrl.Delete(false);
                        ReleaseObject(ctrl);
                        ctrl = null;
                    }
                }
                catch (Exception ex)
                {
                    Log("DeleteControls Error: " + ex.Message);
                    break;
                }
            }
        }
        /// <summary>
        /// Call with restore false before editing a bar and with restore true afterwards. The first
        /// call saves ignoreChanges into oldIgnore and sets it true, then saves whether
        /// msoBarNoCustomize was on into oldProtect and clears it; the second call puts both back.
        /// The saved values live in single fields, so calls must pair and not nest: a second false
        /// call before restoring would overwrite oldIgnore with true.
        /// </summary>
        private void ChangingBar(Office.CommandBar bar, bool restore)
        {
            if (restore)
            {
                ignoreChanges = oldIgnore;
                if (oldProtect)
                {
                    // Turn protection back on
                    bar.Protection = bar.Protection | Office.MsoBarProtection.msoBarNoCustomize;
                }
            }
            else
            {
                // Disable updating
                oldIgnore = ignoreChanges;
                ignoreChanges = true;

                // Enable customizing
                oldProtect = (bar.Protection & Office.MsoBarProtection.msoBarNoCustomize) != 0;
                if (oldProtect)
                {
                    // XOR only clears the bit here because it is known to be set; for example,
                    // NoCustomize plus NoMove becomes NoMove alone.
                    bar.Protection ^= Office.MsoBarProtection.msoBarNoCustomize;
                }
            }
        }

        /// <summary>
        /// Click handler for the Office context-menu buttons made by AddPopup; CancelDefault is set
        /// so Office runs no built-in action. After the first click ignoreClick stays true, and
        /// later clicks are counted and dropped until SetSelectedItem resets the latch, so one
        /// selection yields at most one action.
        /// </summary>
        void btn_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            CancelDefault = true;
            if (ignoreClick)
            {
                ignoreCount++;
                Log("Ignore Click " + ignoreCount.ToString() + " on " + Ctrl.Caption);
                return;
            }
            ignoreClick = true;
            string tag = Ctrl.Tag;
            ProcessClick(tag);
        }
        
        /// <summary>
        /// Turns a button tag into a call action. The number is the trimmed text after the first
        /// colon, or the whole tag if there is none or it sits at position zero. Prefixes are
        /// tested against the untrimmed tag in the order TRANSFER_PREFIX, CONF_PREFIX,
        /// BLIND_PREFIX, and any other tag is dialed. Each action runs only when CanTransfer,
        /// CanConference or CanDial allows it; otherwise the refusal is logged. An empty or null
        /// tag does nothing.
        /// </summary>
        internal void ProcessClick(string tag)
        {
            if (!string.IsNullOrEmpty(tag))
            {
                Log("Click Event for " + tag);
                string phone = tag.Trim();
                int index = phone.IndexOf(":");
                if (index > 0)
                    phone = phone.Substring(index + 1).Trim();
                if (tag.StartsWith(AddinModule.TRANSFER_PREFIX))
                {
                    if (CanTransfer)
                    {
                        Log("AddIn Button click transfer " + phone);
                        m_client.InitiateTransfer(phone, false);
                    }
                    else
                    {
                        Log("btn_Click Cannot Transfer " + phone);
                    }
                }
                else if (tag.StartsWith(AddinModule.CONF_PREFIX))
                {
                    if (CanConference)
                    {
                        Log("AddIn Button click conference " + phone);
                        m_client.InitiateConference(phone);
                    }
                    else
                    {
                        Log("btn_Click Cannot Conference " + phone);
                    }
                }
                else if (tag.StartsWith(AddinModule.BLIND_PREFIX))
                {
                    if (CanTransfer)
                    {
                        Log("AddIn Button click blind transfer to " + phone);
                        m_client.BlindTransfer(phone);
                    }
                    else
                    {
                        Log("btn_Click Cannot Blind Transfer " + phone);
                    }
                }
                else
                {
                    if (CanDial)
                    {
                        Log("AddIn Button click dial " + phone);
                        m_client.Dial(phone);
                    }
                    else
                    {
                        Log("btn_Click Cannot Dial " + phone);
                    }
                }
            }
        }

        /// <summary>
        /// Routes the Office speed-dial button to DoSpeedClick; CancelDefault is left as Office
        /// passed it.
        /// </summary>
        void btnSpeed_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            DoSpeedClick(Ctrl);
        }

        /// <summary>
        /// Copies curExpItem into a directory ContactItem and passes it to m_client.AddToSpeedDial;
        /// nothing happens without a current contact and client. First and last names are used when
        /// either is present, otherwise FileAs becomes the last name. The main Number is the first
        /// non-empty of primary, business, home, mobile, car and other, and each later non-empty
        /// one becomes a labelled alternate.
        /// </summary>
        void DoSpeedClick(object sender)
        {
            try
            {
                if (curExpItem != null && m_client != null)
                {
                    ContactItem item = new ContactItem();
                    bool PersonalName = false;
                    if (!string.IsNullOrEmpty(curExpItem.FirstName))
                    {
                        item.Name.First = curExpItem.FirstName;
                        PersonalName = true;
                    }
                    if (!string.IsNullOrEmpty(curExpItem.LastName))
                    {
                        item.Name.Last = curExpItem.LastName;
                        PersonalName = true;
                    }
                    if (!PersonalName && !string.IsNullOrEmpty(curExpItem.FileAs))
                    {
                        item.Name.Last = curExpItem.FileAs;
                    }
                    item.UniqueID = curExpItem.EntryID;
                    // Example: with primary empty, business "555-0100" and home "555-0200", Number
                    // becomes the business number and home is added as an alternate with the
                    // Home_Phone label. Duplicates are not removed, so a primary number equal to
                    // the business number appears twice.
                    if (!string.IsNullOrEmpty(curExpItem.PrimaryTelephoneNumber))
                    {
                        item.Number = curExpItem.PrimaryTelephoneNumber;
                    }
                    // label is reused for each alternate and only holds the localized text of the
                    // entry being added.
                    string label = string.Empty;
                    // The assistant number is copied only when an assistant name is present.
                    if (!string.IsNullOrEmpty(curExpItem.AssistantName))
                    {
                        item.AssistantName = curExpItem.AssistantName;
                        if (!string.IsNullOrEmpty(curExpItem.AssistantTelephoneNumber))
                        {
                            item.AssistantNumber = curExpItem.AssistantTelephoneNumber;
                        }
                    }
                    if (!string.IsNullOrEmpty(curExpItem.ManagerName))
                    {
                        item.SupervisorName = curExpItem.ManagerName;
                    }
                    // The business address is used when its street is set, otherwise the home
                    // address. City, state, postal code and country come from the same set even
                    // when they are empty.
                    if (!string.IsNullOrEmpty(curExpItem.BusinessAddressStreet))
                    {
                        item.StreetAddress = curExpItem.BusinessAddressStreet;
                        item.City = curExpItem.BusinessAddressCity;
                        item.StateProvince = curExpItem.BusinessAddressState;
                        item.PostalCode = curExpItem.BusinessAddressPostalCode;
                        item.Country = curExpItem.BusinessAddressCountry;
                    }
                    else if (!string.IsNullOrEmpty(curExpItem.HomeAddressStreet))
                    {
                        item.StreetAddress = curExpItem.HomeAddressStreet;
                        item.City = curExpItem.HomeAddressCity;
                        item.StateProvince = curExpItem.HomeAddressState;
                        item.PostalCode = curExpItem.HomeAddressPostalCode;
                        item.Country = curExpItem.HomeAddressCountry;
                    }
                    if (!string.IsNullOrEmpty(curExpItem.BusinessTelephoneNumber))
                    {
                        if (string.IsNullOrEmpty(item.Number))
                        {
                            item.Number = curExpItem.BusinessTelephoneNumber;
                        }
                        else
                        {
                            label = Strings.GetString("Business_Phone");
                            item.AlternateNumbers.Add(new AlternateNumber(label, curExpItem.BusinessTelephoneNumber));
                        }
                    }
                    // Business 2 and home 2 never become the main Number. When present they are
                    // always added as alternates, even if Number is still empty.
                    if (!string.IsNullOrEmpty(curExpItem.Business2TelephoneNumber))
                    {
                        label = Strings.GetString("Business_Phone");
                        item.AlternateNumbers.Add(new AlternateNumber(label, curExpItem.Business2TelephoneNumber));
                    }
                    if (!string.IsNullOrEmpty(curExpItem.HomeTelephoneNumber))
                    {
                        if (string.IsNullOrEmpty(item.Number))
                        {
                            item.Number = curExpItem.HomeTelephoneNumber;
                        }
                        else
                        {
                            label = Strings.GetString("Home_Phone");
                            item.AlternateNumbers.Add(new AlternateNumber(label, curExpItem.HomeTelephoneNumber));
                        }
                    }
                    if (!string.IsNullOrEmpty(curExpItem.Home2TelephoneNumber))
                    {
                        label = Strings.GetString("Home_Phone");
                        item.AlternateNumbers.Add(new AlternateNumber(label, curExpItem.Home2TelephoneNumber));
                    }
                    if (!string.IsNullOrEmpty(curExpItem.MobileTelephoneNumber))
                    {
                        if (string.IsNullOrEmpty(item.Number))
                        {
                            item.Number = curExpItem.MobileTelephoneNumber;
                        }
                        else
                        {
                            label = Strings.GetString("Mobile_Phone");
                            item.AlternateNumbers.Add(new AlternateNumber(label, curExpItem.MobileTelephoneNumber));
                        }
                    }
                    if (!string.IsNullOrEmpty(curExpItem.CarTelephoneNumber))
                    {
                        if (string.IsNullOrEmpty(item.Number))
                        {
                            item.Number = curExpItem.CarTelephoneNumber;
                        }
                        else
                        {
                            label = Strings.GetString("Car_Phone");
                            item.AlternateNumbers.Add(new AlternateNumber(label, curExpItem.CarTelephoneNumber));
                        }
                    }
                    if (!string.IsNullOrEmpty(curExpItem.OtherTelephoneNumber))
                    {
                        if (string.IsNullOrEmpty(item.Number))
                        {
                            item.Number = curExpItem.OtherTelephoneNumber;
                        }
                        else
                        {
                            label = Strings.GetString("Temporary_Phone");
                            item.AlternateNumbers.Add(new AlternateNumber(label, curExpItem.OtherTelephoneNumber));
                        }
                    }
                    m_client.AddToSpeedDial(item);
                }
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("btnSpeed_Click Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Deletes the first control on bar matching type and tag, as returned by FindControl, and
        /// releases its wrapper; a missing control is ignored. Each call removes at most one copy.
        /// </summary>
        internal void DeleteControl(Office.CommandBar bar, Office.MsoControlType type, string tag)
        {
            Office.CommandBarControl ctrl = bar.FindControl(type, missing, tag, missing, missing );
            if (ctrl != null)
            {
                ctrl.Delete(false);
                ReleaseObject(ctrl);
                ctrl = null;
            }
        }

        #endregion

        /// <summary>
        /// Releases a COM wrapper. If ReleaseComObject leaves the count above zero,
        /// FinalReleaseComObject drops it to zero, so every other managed reference to the same
        /// wrapper becomes unusable; only pass objects that no other code still uses. Null is
        /// ignored, and errors such as passing a non-COM object are logged.
        /// </summary>
        internal void ReleaseObject(object o)
        {
            try
            {
                if (o != null)
                {
                    int refcnt = Marshal.ReleaseComObject(o);
                    if (refcnt > 0)
                    {
                        Log("ReleaseObject RefCount = " + refcnt.ToString());
                        // Keep releasing my friend
                        Marshal.FinalReleaseComObject(o);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log("ReleaseObject Error: " + ex.Message);
            }
        }

        /// <summary>
        /// WaitCallback-shaped entry point that may run off the UI thread. There it waits 250 ms on
        /// the calling thread and re-enters itself through popForm.Invoke, which blocks until the
        /// UI thread finishes. On the UI thread it runs SelectionChange for curExplorer. Nothing
        /// happens until popForm exists.
        /// </summary>
        internal void CheckSelected(object state)
        {
            try
            {
                if (popForm == null)
                    return;
                if (popForm.InvokeRequired)
                {
                    // Wait an extra 250 ms before checking our popup
                    Thread.Sleep(250);
                    popForm.Invoke(new WaitCallback(CheckSelected), new object[] { state });
                    return;
                }
                Log("CheckSelected from thread");
                SelectionChange(this, curExplorer);
            }
            catch (System.Exception ex)
            {
                Log("CheckSelected Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Stores state in m_nextLookup before sending MSG_LOOKUP through SendMessage; each call
        /// overwrites the previous value.
        /// </summary>
        internal void PerformLookup(object state)
        {
            m_nextLookup = state;
            SendMessage(MSG_LOOKUP, System.IntPtr.Zero, System.IntPtr.Zero);
        }

        /// <summary>
        /// Diagnostic only: logs the new contact's name and type with the time and thread, and
        /// notes when curExpItem has a different UniqueID. It then waits 50 ms and logs
        /// curExpItem's runtime type name. It changes no state, and any exception, including one
        /// from a null state, is logged.
        /// </summary>
        void finishSelect(object state)
        {
            try
            {
                Outlook.ContactItem newItem = state as Outlook.ContactItem;
                string search = newItem.FullName;
                LogUtil.Log(string.Format("Update Start for {0}({1}) at {2} from {3}",
                    search, newItem.GetType().ToString(),
                    DateTime.Now.ToString("hh:mm:ss.fff"),
                    Thread.CurrentThread.ManagedThreadId));
                Outlook.ContactItem curItem = curExpItem;
                if (curItem != null)
                {
                    if (!curItem.UniqueID.Equals(newItem.UniqueID))
                    {
                        LogUtil.Log("Current Selection is not updated: {0}", curItem.FullName);
                    }
                }
                Thread.Sleep(50);
                if (curItem.GetType().FullName.Equals("COMObject"))
                {
                    LogUtil.Log("Current ContactItem is now COMObject");
                }
                else
                {
                    LogUtil.Log("Current Selection is no longer COMObject: {0}", curItem.FullName);
                }
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("finishSelect Error: {0}", ex.Message);
            }
        }
    }
}
