/*
 * Routes telephony actions that start in Outlook's interface to the call client `m_client`: popup
 * menu items and command bar buttons carry a phone number in their tag. A type prefix is stripped
 * from that number before it goes to dial, transfer, conference or blind transfer, and each action
 * checks `HasCallControl` or the matching `Can*` property first. `SetSelectedItem` keeps
 * `curExpItem` pointing at the single selected Outlook contact, and both `DoCommandBarsUpdate` and
 * `DoSpeedClick` rely on that field being set. `DoCommandBarsUpdate` rebuilds Outlook's "Context
 * Menu" through `AddControl`, which replaces any control with the same tag so that repeated
 * rebuilds do not pile up controls or handlers. The rest maps requested assembly names to loaded
 * assemblies or culture folders, releases COM references, and moves selection checks onto the
 * popup form's thread.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using AddinExpress.MSO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Runtime;
using System.Text;

using Microsoft.Win32;
using System.Diagnostics;
using Office = Microsoft.Office.Core;
using CygnusAddIn.Properties;
using TorvoTix.UdpEvent;
using Constants;
using PresenceClient;
using PresenceCommon;
using Localization;
using TorvoTix.Directory;

namespace CygnusAddIn
{
    public partial class AddinModule 
    {
        /// <summary>
        /// Handles a click on a popup menu item whose `Tag` holds the number. The popup is hidden
        /// first, so it is closed even if the dial then fails. The current `m_action` decides
        /// whether the number is conferenced, transferred or dialled. Any exception is only logged,
        /// so a failed call never reaches the menu code.
        /// </summary>
        private void mnuItem_Click(Object sender, EventArgs e)
        {
            try
            {
                popForm.Hide();
                MenuItem item = (MenuItem)sender;
                // An item with no tag is logged by its caption and otherwise ignored.
                if (null != item.Tag)
                {
                    string call = Convert.ToString(item.Tag);
                    Log("Menu Click on " + call);
                    // Strip off phone type indicator T: C: B:
                    int index = call.IndexOf(":");
                    // Only a colon after position 0 counts. For example, "C: 555 1234" has index 1
                    // and becomes "555 1234". A string like ":123" has index 0 and passes through
                    // unchanged.
                    if (0 < index)
                    {
                        call = call.Substring(index + 1).Trim();
                    }
                    // Any `m_action` value other than Conference or Transfer falls through to a
                    // plain dial.
                    if (m_action == CallAction.Conference)
                    {
                        Log("Menu Conference " + call);
                        Conference(call);
                    }
                    else if (m_action == CallAction.Transfer)
                    {
                        Log("Menu Transfer " + call);
                        Transfer(call);
                    }
                    else
                    {
                        Log("Menu Dial " + call);
                        Dial(call);
                    }
                }
                else
                {
                    Log("Menu Dial Click, but no number for " + item.Text);
                }
            }
            catch (Exception ex)
            {
                Log("Phone Number Click/Dial Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Needs a client that holds call control and is in a dialable state. The two log messages
        /// tell apart "no client or no control" and "wrong call state". Nothing is returned, so
        /// callers cannot see a refusal.
        /// </summary>
        internal void Dial(string phone)
        {
            if ((null != m_client) && m_client.HasCallControl)
            {
                if (m_client.CanDial)
                {
                    m_client.Dial(phone);
                }
                else
                {
                    Log("AddIn Invalid state for dial " + phone);
                }
            }
            else
            {
                Log("AddIn Unable to dial " + phone);
            }
        }

        /// <summary>
        /// Unlike `ProcessClick`, this does not start the transfer directly. It hands the number to
        /// the client as the destination for the Transfer state, after the same control and state
        /// checks as `Dial`.
        /// </summary>
        internal void Transfer(string phone)
        {
            if ((null != m_client) && m_client.HasCallControl)
            {
                if (m_client.CanTransfer)
                {
                    m_client.EnableDestination(DestinationStates.Transfer, phone);
                }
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
        /// Uses the same two-level guard as `Dial`: client with call control, then `CanConference`.
        /// Only then is the conference started with the number.
        /// </summary>
        internal void Conference(string phone)
        {
            if ((null != m_client) && m_client.HasCallControl)
            {
                if (m_client.CanConference)
                {
                    m_client.InitiateConference(phone);
                }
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
        /// Hides the popup, then drops the current call. The drop only happens when a client with
        /// call control exists; there is no separate state check as for dialling.
        /// </summary>
        private void EndCall_Click(Object sender, EventArgs e)
        {
            try
            {
                Log("End Call Click");
                popForm.Hide();
                if ((null != m_client) && m_client.HasCallControl)
                {
                    m_client.Drop();
                }
            }
            catch (Exception ex)
            {
                Log("EndCall Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Closes the popup whenever it loses focus, so it does not stay open over other windows.
        /// </summary>
        private void popForm_LostFocus(object sender, EventArgs e)
        {
            if (popForm.Visible)
            {
                Log("Hiding Popup Form");
                popForm.Hide();
            }
        }

        /// <summary>
        /// Maps an assembly request to an assembly: a satellite resource file under a culture
        /// folder of `appPath`, or an already loaded assembly found through a type it contains. A
        /// null result means this method does not supply the assembly, and errors are logged and
        /// swallowed.
        /// </summary>
        private Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly result = null;

            try
            {
                Log("ResolveAssembly " + args.Name);
                // The lowercase copy is used only for matching. The split below uses the original
                // name, so the file name keeps its casing.
                string name = args.Name.ToLower();

                if (0 < name.IndexOf(".resources"))
                {
                    string[] values = args.Name.Split(',');
                    string assemblyName = values[0];
                    // Starts at 1 to skip the simple name and stops at the first part containing
                    // "Culture=", whether or not a file was found.
                    for (int index = 1; index < values.Length; index++)
                    {
                        if (-1 < values[index].IndexOf("Culture="))
                        {
                            // Moves past the '=' so only the culture value is kept, trimmed of the
                            // space that follows each comma.
                            int i = values[index].IndexOf('=');
                            i++;
                            string culture = values[index].Substring(i).Trim();
                            string dir = Path.Combine(appPath, culture);
                            // Without the culture folder or file, the loop ends with result still
                            // null and the request is left to other resolution.
                            if (!Directory.Exists(dir))
                            {
                                // No resource folder defined
                                break;
                            }
                            string file = Path.Combine(dir, assemblyName + ".dll");
                            if (!File.Exists(file))
                            {
                                // Not for Cygnus
                                break;
                            }
                            // `LoadFile` loads from this exact path rather than probing.
                            result = Assembly.LoadFile(file);
                            Log("Loaded Assembly " + file);
                            break;
                        }
                    }
                }
                else
                {
                    // Plain substring tests, checked in this order; the first match wins. Each
                    // returns the assembly that holds a type this module already references, so
                    // the copy already in use is handed back instead of being searched for.
                    if (-1 < name.IndexOf("elrinia"))
                    {
                        result = typeof(ElriNia.DeviceDescriptor).Assembly;
                    }
                    else if (-1 < name.IndexOf("cygnusaddin"))
                    {
                        result = this.GetType().Assembly;
                    }
                    else if (0 < name.IndexOf("udpevent"))
                    {
                        result = typeof(LogUtil).Assembly;
                    }
                    else if (-1 < name.IndexOf("constants"))
                    {
                        result = typeof(Strings).Assembly;
                    }
                    else if (-1 < name.IndexOf("localization"))
                    {
                        result = typeof(Localizer).Assembly;
                    }
                    else if (-1 < name.IndexOf("presenceclient"))
                    {
                        result = typeof(PresenceClient.PresenceClient).Assembly;
                    }
                    else if (-1 < name.IndexOf("presencecommon"))
                    {
                        result = typeof(PresenceScheduleItem).Assembly;
                    }
                    else if (-1 < name.IndexOf("torvotix.directory"))
                    {
                        result = typeof(ContactItem).Assembly;
                    }
                }
                // Both outcomes are logged, which makes load failures traceable in the add-in log.
                if (null == result)
                {
                    Log("ResolveAssembly:  Ignore assembly " + args.Name);
                }
                else
                {
                    Log("Using assembly: " + result.CodeBase);
                }
            }
            catch (Exception ex)
            {
                // On an exception, whatever result held at that point is returned.
                Log(string.Format("ResolveAssembly:  {0}\r\n    Unable to load assembly {1}", ex.Message, args.Name));
            }
            return result;
        }

        /// <returns>
        /// Returns true if this is a new selection.
        /// </returns>
        internal bool SetSelectedItem()
        {
            // Only one selected `ContactItem` in a folder whose default item type is contacts
            // keeps or sets `curExpItem`. Any other selection, folder or missing explorer clears
            // it. In appointment folders the single selected appointment is instead wired to
            // `expItemEvents`.
            Outlook.Selection selection = null;
            bool result = false;
            // Resets the click debounce set by `btn_Click`, so the first click after a selection
            // check is acted on again.
            ignoreClick = false;
            ignoreCount = 0;
            // Stays true unless a single contact is found. A true value clears `curExpItem` at the
            // end, so a stale contact never outlives its selection.
            bool release = true;

            // Without an explorer there can be no selection, so the held contact is dropped and
            // false is returned.
            if (null == curExplorer)
            {
                if (null != curExpItem)
                    curExpItem = null;
                return false;
            }

            Outlook.MAPIFolder folder = curExplorer.CurrentFolder;
            if (null != folder)
            {
                if (folder.DefaultItemType == Outlook.OlItemType.olContactItem)
                {
                    selection = curExplorer.Selection;
                    // Zero or several selected items leave release true, which clears the contact
                    // below.
                    if (1 == selection.Count)
                    {
                        object item = selection.Item(1);
                        if (item is Outlook.ContactItem)
                        {
                            release = false;
                            if (null != curExpItem)
                            {
                                // Selecting the same contact again returns false, so callers can
                                // tell a real change from a repeated event.
                                if (curExpItem.Equals(item))
                                {
                                    result = false;
                                }
                                else
                                {
                                    curExpItem = item as Outlook.ContactItem;
                                    Log("SetSelectedItem to " + curExpItem.FullName);
                                    result = true;
                                }
                            }
                            else
                            {
                                curExpItem = item as Outlook.ContactItem;
                                Log("SetSelectedItem to " + curExpItem.FullName);
                                result = true;
                            }
                        }
                    }
                    // Only the selection wrapper is released here; the contact item stays
                    // referenced through `curExpItem`.
                    ReleaseObject(selection);
                }
                else if (folder.DefaultItemType == Outlook.OlItemType.olAppointmentItem)
                {
                    selection = curExplorer.Selection;
                    if (1 == selection.Count)
                    {
                        object item = selection.Item(1);
                        if (item is Outlook.AppointmentItem)
                        {
                            // Drops any earlier item connection before connecting the new
                            // appointment, so events come from one item at a time. Release stays
                            // true in this branch, so a previously held contact is also cleared.
                            if (expItemEvents != null)
                            {
                                if (expItemEvents.IsConnected)
                                {
                                    expItemEvents.RemoveConnection();
                                }
                                expItemEvents.ConnectItem(item);
                            }
                        }
                    }
                    ReleaseObject(selection);
                }
                // The folder is released only when it was obtained; a null folder skips straight
                // to the release check.
                ReleaseObject(folder);
            }

            if (release && null != curExpItem)
            {
                Log("SetSelectedItem:  Release current explorer contact item");
                curExpItem = null;
            }

            return result;
        }

        /// <summary>
        /// Does nothing unless a contact is selected. It then takes the explorer's "Context Menu"
        /// bar and passes it to `AddContextMenu`, releasing the bar afterwards.
        /// </summary>
        internal void OnCommandBarsUpdate()
        {
            if (LogUtil.Verbose)
            {
                Log("OnCommandBarsUpdate");
            }
            Office.CommandBar myMenu = null;
            if (curExpItem == null)
                return;
            try
            {
                // A failure to reach the command bars is swallowed here. It ends up as the "No
                // ContextMenu found" log below rather than as an error.
                try
                {
                    Outlook.Explorer exploring = curExplorer;
                    if (null != exploring)
                    {
                        Office.CommandBars cbs = exploring.CommandBars;
                        myMenu = cbs["Context Menu"];
                        // The CommandBars collection is released as soon as the menu has been
                        // looked up; the menu itself is released after use.
                        ReleaseObject(cbs);
                    }
                }
                catch
                {
                }

                if (myMenu != null)
                {
                    AddContextMenu(myMenu);
                    ReleaseObject(myMenu);
                }
                else
                {
                    Log("No ContextMenu found");
                }
            }
            catch (Exception ex)
            {
                Log("CommandBars Update Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds a control of `ctrlType` under the given tag to an `ADXCommandBar`, an
        /// `ADXCommandBarPopup` or a control collection, and returns it. An unknown container, a
        /// null tag or a failed add returns null. An existing control with the same tag is detached
        /// from the handler and removed first, so repeated calls leave one control wired once.
        /// </summary>
        internal AddinExpress.MSO.ADXCommandBarControl AddControl(object container, Type ctrlType, string caption, string controlTag, int before, bool beginGroup, object eventHandler)
        {
            AddinExpress.MSO.ADXCommandBarControl result = null;
            AddinExpress.MSO.ADXBaseControlCollection collection = null;
            string objname = null;

            if (container is AddinExpress.MSO.ADXCommandBar)
            {
                collection = (container as AddinExpress.MSO.ADXCommandBar).Controls;
                objname = (container as AddinExpress.MSO.ADXCommandBar).CommandBarName;
            }
            else if (container is AddinExpress.MSO.ADXCommandBarPopup)
            {
                collection = (container as AddinExpress.MSO.ADXCommandBarPopup).Controls;
                objname = (container as AddinExpress.MSO.ADXCommandBarPopup).Caption;
            }
            else if (container is AddinExpress.MSO.ADXCommandBarControlCollection)
            {
                collection = container as AddinExpress.MSO.ADXCommandBarControlCollection;
                objname = "Collection";
            }

            // Logged before the null checks, so objname is null here for an unsupported container.
            Log("AddControl " + caption + " with ControlTag = " + controlTag + " to " + objname );

            if (collection == null)
            {
                return null;
            }

            if (controlTag == null)
            {
                return null;
            }

            try
            {
                result = collection.GetControlByControlTag(controlTag,false);
                if (result != null)
                {
                    if (eventHandler != null)
                    {
                        // Remove Event
                        try
                        {
                            // The handler is detached according to the requested type, not the
                            // found control's type. Popups have no case because they get no
                            // handler.
                            switch (ctrlType.Name)
                            {
                                case "ADXCommandBarButton":
                                    result.AsButton.Click -= eventHandler as ADXClick_EventHandler;
                                    break;
                                case "ADXCommandBarComboBox":
                                    result.AsComboBox.Change -= eventHandler as ADXChange_EventHandler;
                                    break;

                                case "ADXCommandBarDropDownList":
                                    result.AsDropDownList.Change -= eventHandler as ADXChange_EventHandler;
                                    break;

                                case "ADXCommandBarEdit":
                                    result.AsEdit.Change -= eventHandler as ADXChange_EventHandler;
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            Log("AddControl:  Unable to remove existing event handler: " + ex.Message);
                        }
                    }

                    // A found control is always removed and added again rather than reused, so it
                    // is recreated at the requested position with fresh settings.
                    collection.Remove(result);
                    result = null;
                }

                if (result == null)
                {
                    // `before` is passed through as the insert position. A null from `Add` is
                    // logged and ends the call.
                    result = collection.Add(ctrlType, controlTag, 1, before, true);
                    if (result == null)
                    {
                        Log("AddControl:  Unable to add control to collection");
                        return null;
                    }
                }
                // `BeginGroup` draws a separator before the control; the caption is set for every
                // type, popups included.
                result.BeginGroup = beginGroup;
                result.Caption = caption;
                switch (ctrlType.Name)
                {
                    case "ADXCommandBarPopup":
                        break;

                    case "ADXCommandBarButton":
                        // Buttons get a caption-only style here; `DoCommandBarsUpdate` later
                        // overrides it with icon and caption.
                        result.AsButton.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonCaption;
                        if (eventHandler != null)
                        {
                            result.AsButton.Click += eventHandler as ADXClick_EventHandler;
                        }   
                        break;

                    case "ADXCommandBarComboBox":
                        if (eventHandler != null)
                        {
                            result.AsComboBox.Change += eventHandler as ADXChange_EventHandler;
                        }
                        break;
                    case "ADXCommandBarDropDownList":
                        if (eventHandler != null)
                        {
                            result.AsDropDownList.Change += eventHandler as ADXChange_EventHandler;
                        }
                        break;
                    case "ADXCommandBarEdit":
                        if (eventHandler != null)
                        {
                            result.AsEdit.Change += eventHandler as ADXChange_EventHandler;
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // After an exception, result may be null or a control that was only partly set up,
                // and it is returned as is.
                Log("AddControl Error: " + ex.Message);
                Log(ex.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Empties a command bar by always deleting its first control (Office collections are
        /// 1-based) until the count is zero. Popups are emptied recursively before they are
        /// deleted.
        /// </summary>
        internal void DeleteControls(Office.CommandBar bar)
        {
            while (0 < bar.Controls.Count)
            {
                try
                {
                    Office.CommandBarControl ctrl = bar.Controls[1];
                    if (null != ctrl)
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
                    // Stops on the first error, because a control that cannot be deleted would
                    // keep the count from falling and the loop would never end.
                    break;
                }
            }
        }

        /// <summary>
        /// Call with restore false before editing a bar and with restore true afterwards. The first
        /// call saves `ignoreChanges` and whether customizing was blocked, sets `ignoreChanges`,
        /// and lifts the block; the second call puts both back. The saved state lives in the
        /// `oldIgnore` and `oldProtect` fields, so a second save before the restore overwrites it.
        /// </summary>
        private void ChangingBar(Office.CommandBar bar, bool restore)
        {
            if (restore)
            {
                ignoreChanges = oldIgnore;
                if (oldProtect)
                {
                    // OR sets only the no-customize bit again and leaves other protection flags as
                    // they are.
                    bar.Protection = bar.Protection | Microsoft.Office.Core.MsoBarProtection.msoBarNoCustomize;
                }
            }
            else
            {
                oldIgnore = ignoreChanges;
                ignoreChanges = true;
                // Tests only the no-customize bit. For example, a bar with NoCustomize and NoMove
                // yields true, and one with only NoMove yields false.
                oldProtect = ((int)bar.Protection & (int)Microsoft.Office.Core.MsoBarProtection.msoBarNoCustomize) != 0;
                if (oldProtect)
                {
                    // XOR toggles the bit, so it is applied only when the test above found it set,
                    // which clears it and leaves NoMove or any other flag untouched.
                    bar.Protection = bar.Protection ^ Microsoft.Office.Core.MsoBarProtection.msoBarNoCustomize;
                }
            }
        }

        #region Command Bar Handlers

        /// <summary>
        /// Cancels Office's default action for the button. After the first click it ignores further
        /// clicks and counts them, until `SetSelectedItem` clears `ignoreClick` again.
        /// </summary>
        private void btn_Click(
            Office.CommandBarButton Ctrl, ref bool CancelDefault)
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
        /// Strips the number from the tag in the same way as the popup menu items. The prefix tests
        /// run against the untrimmed original tag, in this order: supervised transfer, conference,
        /// blind transfer, and otherwise dial. A null or empty tag does nothing and logs nothing.
        /// </summary>
        internal void ProcessClick(string tag)
        {
            if (!String.IsNullOrEmpty(tag))
            {
                Log("Click Event for " + tag);
                string call = tag.Trim();
                int index = call.IndexOf(":");
                if (0 < index)
                {
                    call = call.Substring(index + 1).Trim();
                }

                if (tag.StartsWith(TRANSFER_PREFIX))
                {
                    // Supervised transfer starts through `InitiateTransfer` here, whereas the
                    // popup path in `Transfer` sets a destination instead.
                    if (CanTransfer)
                    {
                        Log("AddIn Button click transfer " + call);
                        m_client.InitiateTransfer(call, false);
                    }
                    else
                    {
                        Log("btn_Click Cannot Transfer " + call);
                    }
                }
                else if (tag.StartsWith(CONF_PREFIX))
                {
                    if (CanConference)
                    {
                        Log("AddIn Button click conference " + call);
                        m_client.InitiateConference(call);
                    }
                    else
                    {
                        Log("btn_Click Cannot Conference " + call);
                    }
                }
                else if (tag.StartsWith(BLIND_PREFIX))
                {
                    // Blind transfer uses the same `CanTransfer` check as supervised transfer.
                    if (CanTransfer)
                    {
                        Log("AddIn Button click blind transfer to " + call);
                        m_client.BlindTransfer(call);
                    }
                    else
                    {
                        Log("btn_Click Cannot Blind Transfer " + call);
                    }
                }
                else if (CanDial)
                {
                    Log("AddIn Button click dial " + call);
                    m_client.Dial(call);
                }
                else
                {
                    Log("btn_Click Cannot Dial " + call);
                }
            }
        }

        /// <summary>
        /// Forwards to `DoSpeedClick`. Unlike `btn_Click` it leaves `CancelDefault` unchanged and
        /// has no click debounce.
        /// </summary>
        private void btnSpeed_Click(
            Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            DoSpeedClick(Ctrl);
        }
        
        /// <summary>
        /// Copies the selected Outlook contact into a new directory contact and passes it to the
        /// client's speed dial. It needs both `curExpItem` and `m_client` and ignores the sender.
        /// Any error is logged and the contact is not added.
        /// </summary>
        private void DoSpeedClick(Object sender)
        {
            try
            {
                if ((null != curExpItem) && (null != m_client))
                {
                    TorvoTix.Directory.ContactItem contact = new TorvoTix.Directory.ContactItem();
                    bool hasName = false;
                    if (!String.IsNullOrEmpty(curExpItem.FirstName))
                    {
                        contact.Name.First = curExpItem.FirstName;
                        hasName = true;
                    }
                    if (!String.IsNullOrEmpty(curExpItem.LastName))
                    {
                        contact.Name.Last = curExpItem.LastName;
                        hasName = true;
                    }
                    // `FileAs` is used as the last name only when both first and last name are
                    // empty.
                    if (!hasName && !String.IsNullOrEmpty(curExpItem.FileAs))
                    {
                        contact.Name.Last = curExpItem.FileAs;
                    }

                    // The Outlook `EntryID` is carried as the unique id, which ties the speed-dial
                    // entry back to the Outlook item.
                    contact.UniqueID = curExpItem.EntryID;
                    if (!String.IsNullOrEmpty(curExpItem.PrimaryTelephoneNumber))
                    {
                        contact.Number = curExpItem.PrimaryTelephoneNumber;
                    }

                    // Reused for the localized label of each alternate number added below.
                    string strPhone = string.Empty;
                    if (!string.IsNullOrEmpty(curExpItem.AssistantName))
                    {
                        contact.AssistantName = curExpItem.AssistantName;
                        if (!string.IsNullOrEmpty(curExpItem.AssistantTelephoneNumber))
                        {
                            contact.AssistantNumber = curExpItem.AssistantTelephoneNumber;
                        }
                    }

                    if (!string.IsNullOrEmpty(curExpItem.ManagerName))
                    {
                        contact.SupervisorName = curExpItem.ManagerName;
                    }

                    // Business address wins when its street is set; otherwise home address is used
                    // when its street is set. The other fields are copied even when empty.
                    if (!string.IsNullOrEmpty(curExpItem.BusinessAddressStreet))
                    {
                        contact.StreetAddress = curExpItem.BusinessAddressStreet;
                        contact.City = curExpItem.BusinessAddressCity;
                        contact.StateProvince = curExpItem.BusinessAddressState;
                        contact.PostalCode = curExpItem.BusinessAddressPostalCode;
                        contact.Country = curExpItem.BusinessAddressCountry;
                    }
                    else if (!string.IsNullOrEmpty(curExpItem.HomeAddressStreet))
                    {
                        contact.StreetAddress = curExpItem.HomeAddressStreet;
                        contact.City = curExpItem.HomeAddressCity;
                        contact.StateProvince = curExpItem.HomeAddressState;
                        contact.PostalCode = curExpItem.HomeAddressPostalCode;
                        contact.Country = curExpItem.HomeAddressCountry;
                    }

                    // Each of business, home, mobile, car and other becomes the main number if
                    // none is set yet; otherwise it is added as a labelled alternate. For example,
                    // primary empty, business "100", home "200" gives Number "100" and one
                    // Home_Phone alternate "200". There is no check for duplicates, so a primary
                    // number equal to the business number also appears as an alternate.
                    if (!string.IsNullOrEmpty(curExpItem.BusinessTelephoneNumber))
                    {
                        if (string.IsNullOrEmpty(contact.Number))
                        {
                            contact.Number = curExpItem.BusinessTelephoneNumber;
                        }
                        else
                        {
                            strPhone = Strings.GetString("Business_Phone");
                            contact.AlternateNumbers.Add(new AlternateNumber(strPhone, curExpItem.BusinessTelephoneNumber));
                        }
                    }
                    // Second business and second home numbers are always alternates and never the
                    // main number.
                    if (!string.IsNullOrEmpty(curExpItem.Business2TelephoneNumber))
                    {
                        strPhone = Strings.GetString("Business_Phone");
                        contact.AlternateNumbers.Add(new AlternateNumber(strPhone, curExpItem.Business2TelephoneNumber));
                    }
                    if (!string.IsNullOrEmpty(curExpItem.HomeTelephoneNumber))
                    {
                        if (string.IsNullOrEmpty(contact.Number))
                        {
                            contact.Number = curExpItem.HomeTelephoneNumber;
                        }
                        else
                        {
                            strPhone = Strings.GetString("Home_Phone");
                            contact.AlternateNumbers.Add(new AlternateNumber(strPhone, curExpItem.HomeTelephoneNumber));
                        }
                    }
                    if (!string.IsNullOrEmpty(curExpItem.Home2TelephoneNumber))
                    {
                        strPhone = Strings.GetString("Home_Phone");
                        contact.AlternateNumbers.Add(new AlternateNumber(strPhone, curExpItem.Home2TelephoneNumber));
                    }
                    if (!string.IsNullOrEmpty(curExpItem.MobileTelephoneNumber))
                    {
                        if (string.IsNullOrEmpty(contact.Number))
                        {
                            contact.Number = curExpItem.MobileTelephoneNumber;
                        }
                        else
                        {
                            strPhone = Strings.GetString("Mobile_Phone");
                            contact.AlternateNumbers.Add(new AlternateNumber(strPhone, curExpItem.MobileTelephoneNumber));
                        }
                    }
                    if (!string.IsNullOrEmpty(curExpItem.CarTelephoneNumber))
                    {
                        if (string.IsNullOrEmpty(contact.Number))
                        {
                            contact.Number = curExpItem.CarTelephoneNumber;
                        }
                        else
                        {
                            strPhone = Strings.GetString("Car_Phone");
                            contact.AlternateNumbers.Add(new AlternateNumber(strPhone, curExpItem.CarTelephoneNumber));
                        }
                    }
                    if (!string.IsNullOrEmpty(curExpItem.OtherTelephoneNumber))
                    {
                        if (string.IsNullOrEmpty(contact.Number))
                        {
                            contact.Number = curExpItem.OtherTelephoneNumber;
                        }
                        else
                        {
                            // The other telephone number is labelled with the "Temporary_Phone"
                            // resource string.
                            strPhone = Strings.GetString("Temporary_Phone");
                            contact.AlternateNumbers.Add(new AlternateNumber(strPhone, curExpItem.OtherTelephoneNumber));
                        }
                    }

                    m_client.AddToSpeedDial(contact);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("btnSpeed_Click Error: {0}", ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Finds the first control of this type with this tag on the bar and deletes it. When
        /// nothing matches, nothing happens.
        /// </summary>
        internal void DeleteControl(Office.CommandBar bar, Microsoft.Office.Core.MsoControlType type, string tag)
        {
            Office.CommandBarControl ctrl = bar.FindControl(type, missing, tag, missing, missing);
            if (null != ctrl)
            {
                ctrl.Delete(false);
                ReleaseObject(ctrl);
                ctrl = null;
            }
        }

        /// <summary>
        /// `ReleaseComObject` returns the remaining reference count. If it is still above zero,
        /// `FinalReleaseComObject` drops all of them, so the wrapper becomes unusable for every
        /// holder in this process. Null is ignored, and errors such as passing a non-COM object are
        /// logged instead of thrown.
        /// </summary>
        internal void ReleaseObject(Object o)
        {
            try
            {
                if (null != o)
                {
                    int count = Marshal.ReleaseComObject(o);
                    if (0 < count)
                    {
                        Log("ReleaseObject RefCount = " + count.ToString());
                        Marshal.FinalReleaseComObject(o);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("ReleaseObject Error: " + ex.Message);
            }
        }

        #region UI Thread Invoke

        /// <summary>
        /// Has the `WaitCallback` shape so it can be started from another thread. Off the UI thread
        /// it waits 250 ms, then `Invoke` runs it again on the popup form's thread, where
        /// `InvokeRequired` is false and `SelectionChange` runs for the current explorer. The
        /// calling thread blocks until that finishes. A null form makes it return at once.
        /// </summary>
        internal void CheckSelected(object state)
        {
            try
            {
                if (null == popForm)
                {
                    return;
                }

                if (popForm.InvokeRequired)
                {
                    Thread.Sleep(250);
                    popForm.Invoke(new WaitCallback(CheckSelected), state);
                    return;
                }
                Log("CheckSelected from thread");
                SelectionChange(this, curExplorer);
            }
            catch (Exception ex)
            {
                Log("CheckSelected Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the add-in's entries in Outlook's "Context Menu" for the selected contact: a
        /// Dial popup, a Transfer popup holding Blind and Supervised sub-popups and buttons, a
        /// Conference popup and a Speed Dial button. Each popup gets ten tagged placeholder
        /// buttons. Because `AddControl` replaces controls by tag, running this again rebuilds the
        /// entries rather than duplicating them. All failures are swallowed, except the inner one,
        /// which shows a message box.
        /// </summary>
        internal void DoCommandBarsUpdate()
        {
            Outlook.Explorer exploring = null;

            AddinExpress.MSO.ADXCommandBarPopup adxNumberPopup = null;
            AddinExpress.MSO.ADXCommandBarPopup adxTransferPopup = null;
            AddinExpress.MSO.ADXCommandBarPopup adxBlindPopup = null;
            AddinExpress.MSO.ADXCommandBarPopup adxSupervisedPopup = null;
            AddinExpress.MSO.ADXCommandBarPopup adxConferencePopup = null;

            try
            {
                // Exits for a host version string starting with "9.".
                if (this.HostVersion.IndexOf("9.") == 0)
                {
                    return;
                }

                try
                {
                    // Refreshes `curExpItem` first; without a selected contact the menu is left
                    // untouched.
                    SetSelectedItem();
                    if (curExpItem != null)
                    {
                        Office.CommandBar myMenu = null;
                        exploring = curExplorer;
                        // Set for the duration of the lookup and cleared again at the end of this
                        // block.
                        this.CommandBarsObj = exploring.CommandBars;

                        Log("DoCommandBarsUpdate");

                        try
                        {
                            myMenu = FindCommandBarObj("Context Menu") as Office.CommandBar;
                            if (myMenu != null && myMenu.Controls.Count > 0)
                            {
                                AddinExpress.MSO.ADXCommandBarButton adxBtn = null;
                                try
                                {
                                    // First Get Index for Call Menu
                                    int position = 0;
                                    Office.CommandBarControl outlookCall = null;
                                    try
                                    {
                                        // Looks for the built-in control with id `CALL_CONTACT_ID`
                                        // so the new entries go right after it. For example, at
                                        // index 3 of 8 controls, position becomes 4. At the last
                                        // index, position stays 0 and the Dial popup starts a
                                        // group.
                                        outlookCall = myMenu.FindControl(missing, CALL_CONTACT_ID, missing, missing, false);
                                        if (null != outlookCall)
                                        {
                                            if (outlookCall.Index < myMenu.Controls.Count)
                                            {
                                                position = outlookCall.Index + 1;
                                            }
                                            ReleaseObject(outlookCall);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // Map to ADXCommandBar
                                    if (null == m_menu)
                                    {
                                        // `m_menu` is created once and reused; each run points it
                                        // at the current menu object.
                                        m_menu = new ADXCommandBar();
                                        m_menu.CommandBarName = "Context Menu";
                                        m_menu.Protection = ADXMsoBarProtection.adxMsoBarNoProtection;
                                    }
                                    m_menu.CommandBarObj = myMenu;
                                    m_menu.UpdateCommandBarObj(this);
                                    m_menu.Controls.Add(adxCMCaltetix);
                                    bool startsGroup = (position == 0);
                                    adxNumberPopup = AddControl(m_menu, typeof(AddinExpress.MSO.ADXCommandBarPopup), Strings.GetString("OutlookCall"), "Dial", position, startsGroup, null) as AddinExpress.MSO.ADXCommandBarPopup;
                                    // Tags "Dial0" to "Dial9" are unique within the popup, which
                                    // lets `AddControl` find and replace them on the next rebuild.
                                    for (int i = 0; i < 10; i++)
                                    {
                                        adxBtn = AddControl(adxNumberPopup, typeof(AddinExpress.MSO.ADXCommandBarButton), "Dial " + i.ToString(), "Dial" + i.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as AddinExpress.MSO.ADXCommandBarButton;
                                        adxBtn.FaceID = CALL_CONTACT_ID;
                                        adxBtn.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                                    }

                                    // Each following popup is placed right after the previous one,
                                    // using its current index plus one.
                                    position = adxNumberPopup.Index + 1;
                                    adxTransferPopup = AddControl(m_menu, typeof(AddinExpress.MSO.ADXCommandBarPopup), Strings.GetString("OutlookTransfer"), "Transfer", position, false, null) as AddinExpress.MSO.ADXCommandBarPopup;


                                    adxBlindPopup = AddControl(adxTransferPopup, typeof(AddinExpress.MSO.ADXCommandBarPopup), Strings.GetString("Blind"), "BlindPopup", 0, false, null) as AddinExpress.MSO.ADXCommandBarPopup;
                                    for (int i = 0; i < 10; i++)
                                    {
                                        adxBtn = AddControl(adxBlindPopup, typeof(AddinExpress.MSO.ADXCommandBarButton), BLIND_PREFIX + i.ToString(), BLIND_PREFIX + i.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as AddinExpress.MSO.ADXCommandBarButton;
                                        adxBtn.FaceID = CALL_CONTACT_ID;
                                        adxBtn.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                                    }

                                    // Supervised buttons use `TRANSFER_PREFIX` tags, which
                                    // `ProcessClick` routes to a supervised transfer.
                                    adxSupervisedPopup = AddControl(adxTransferPopup, typeof(AddinExpress.MSO.ADXCommandBarPopup), Strings.GetString("Supervised"), "SupervisedPopup", 0, false, null) as AddinExpress.MSO.ADXCommandBarPopup;
                                    for (int i = 0; i < 10; i++)
                                    {
                                        adxBtn = AddControl(adxSupervisedPopup, typeof(AddinExpress.MSO.ADXCommandBarButton), TRANSFER_PREFIX + i.ToString(), TRANSFER_PREFIX + i.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as AddinExpress.MSO.ADXCommandBarButton;
                                        adxBtn.FaceID = CALL_CONTACT_ID;
                                        adxBtn.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                                    }

                                    // No Popup Menu
                                    adxBtn = AddControl(adxTransferPopup, typeof(AddinExpress.MSO.ADXCommandBarButton), Strings.GetString("Blind"), "BlindButton", 0, false, new ADXClick_EventHandler(DoClick)) as AddinExpress.MSO.ADXCommandBarButton;
                                    adxBtn.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                                    adxBtn.FaceID = CALL_CONTACT_ID;
                                    adxBtn = AddControl(adxTransferPopup, typeof(AddinExpress.MSO.ADXCommandBarButton), Strings.GetString("Supervised"), "SupervisedButton", 0, false, new ADXClick_EventHandler(DoClick)) as AddinExpress.MSO.ADXCommandBarButton;
                                    adxBtn.FaceID = CALL_CONTACT_ID;
                                    adxBtn.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;

                                    // The Conference popup follows the Transfer popup; its buttons
                                    // carry `CONF_PREFIX` tags.
                                    position = adxTransferPopup.Index + 1;
                                    adxConferencePopup = AddControl(m_menu, typeof(AddinExpress.MSO.ADXCommandBarPopup), Strings.GetString("OutlookConference"), "Conference", position, false, null) as AddinExpress.MSO.ADXCommandBarPopup;
                                    for (int i = 0; i < 10; i++)
                                    {
                                        adxBtn = AddControl(adxConferencePopup, typeof(AddinExpress.MSO.ADXCommandBarButton), CONF_PREFIX + i.ToString(), CONF_PREFIX + i.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as AddinExpress.MSO.ADXCommandBarButton;
                                        adxBtn.FaceID = CALL_CONTACT_ID;
                                        adxBtn.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
                                    }

                                    position = adxConferencePopup.Index + 1;
                                    // Speed Dial is a single button placed last, after the
                                    // Conference popup.
                                    AddControl(m_menu, typeof(AddinExpress.MSO.ADXCommandBarButton), Strings.GetString("OutlookSpeedDial"), "SpeedDial", position, false, new ADXClick_EventHandler(DoSpeedClick));
                                }
                                catch (Exception ex)
                                {
                                    // Unlike the other failure paths, this one is shown to the
                                    // user in a message box.
                                    MessageBox.Show(ex.Message, ex.Source);
                                }
                            }
                        }
                        catch
                        {
                            // Menu controls not available.
                        }
                        // The menu object is released once the ADX wrappers have been set up, and
                        // the command bars reference is cleared so it is not held between updates.
                        if (null != myMenu)
                        {
                            ReleaseObject(myMenu);
                        }
                        this.CommandBarsObj = null;
                    }
                }
                catch
                {
                    // Unable to update menu controls
                }
            }
            catch
            {
                // Unable to get command bar object
            }

        }
        #endregion
    }
}
