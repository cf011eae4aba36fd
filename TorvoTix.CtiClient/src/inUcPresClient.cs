/*
 * Exposes inUC presence through IPresenceClient. The constructor loads per-state icons from
 * embedded resources and builds one descriptor per presence state. It then overlays enable flags
 * and custom texts from the presence settings, indexes the handler's contacts by UniqueID and sets
 * Ready. Assigning UI_Control attaches a state menu to a status bar panel, split button, status
 * label or label, and picking a state opens the presence dialog through ShowSetPresence. A
 * confirmed change is applied to the contact and pushed to the server with the state value raised
 * by one; UpdateContact makes the same push without a dialog. Icons and descriptors are both
 * indexed by the state's integer value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using LorveTroLibrary;
using PresenceCommon;
using LorveTroLibrary.Common;
using ElriNia;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiClient
{
    /// <summary>
    /// A class to implement the IPresenceClient interface for use with inUC
    /// </summary>
    public class InUcPresClient : IPresenceClient
    {

        /// <summary>
        /// Records which kind of host SetUI accepted; None means the last object passed was not a
        /// supported control.
        /// </summary>
        private enum ControlType { None, StatusBarPanel, ToolStripSplitButton, ToolStripStatusLabel, Label };
        /// <summary>
        /// Prefix for the embedded icon resource names; it has to match the prefix the icons were
        /// embedded under or every lookup returns null.
        /// </summary>
        private const string NAMESPACE = "TorvoTix.CtiClient";

        #region Private members
        /// <summary>
        /// Server connection through which ShowSetPresence and UpdateContact send presence changes.
        /// </summary>
        private UniCornClient m_presence;
        /// <summary>
        /// Read once in the constructor for the presence settings that override descriptor flags
        /// and texts.
        /// </summary>
        private XmlProWrapper xpWrapper;
        private InUcHandler m_handler;
        /// <summary>
        /// Host control last accepted by SetUI, or null after an unsupported object was passed.
        /// </summary>
        private object m_ui;
        private ControlType m_uiType;
        /// <summary>
        /// Context menu shared by the status bar panel and label hosts; it is rebuilt, and the old
        /// one disposed, each time one of those hosts is set.
        /// </summary>
        private ContextMenuStrip m_cm;
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets if the Presence client can schedule.
        /// </summary>
        public bool CanSchedule { get { return false; } }

        /// <summary>
        /// Gets or sets the state descriptor array
        /// </summary>
        public PresenceStateDescriptor[] StateDescriptors { get; set; }

        /// <summary>
        /// Gets or sets the large state image list.
        /// </summary>
        public ImageList StateImagesLarge { get; set; }

        /// <summary>
        /// Gets or sets the medium state image list.
        /// </summary>
        public ImageList StateImagesMedium { get; set; }

        /// <summary>
        /// Gets or sets the small state image list.
        /// </summary>
        public ImageList StateImagesSmall { get; set; }

        /// <summary>
        /// Gets or sets if the presence client is ready
        /// </summary>
        public bool Ready { get; set; }

        /// <summary>
        /// Gets or sets the presence contacts.
        /// </summary>
        public Hashtable PresenceContactItems { get; set; }

        /// <summary>
        /// Gets or sets the current user.
        /// </summary>
        public PresenceContactItem CurrentUser { get; set; }
        
        /// <summary>
        /// Gets or sets the current user ID
        /// </summary>
        public string CurrentUserID {
            // An empty string, not null, stands for no current user.
            get {
                if(CurrentUser == null) {
                    return String.Empty;
                } else {
                    return CurrentUser.UniqueID;
                }
            }
            // An ID not found in PresenceContactItems leaves CurrentUser as it was instead of
            // clearing it.
            set {
                if(PresenceContactItems.ContainsKey(value)) {
                    CurrentUser = PresenceContactItems[value] as PresenceContactItem;
                }
            }
        }
  
        /// <summary>
        /// Gets or sets the voice mail extension.
        /// </summary>
        public string VoiceMail { get; set; }

        /// <summary>
        /// Gets or sets the voice mail greeting names.
        /// </summary>
        public List<string> GreetingNames { get; set; }

        /// <summary>
        /// Gets or sets if the presence ui should notify about greets.
        /// </summary>
        public bool EnableGreetings { get; set; }

        /// <summary>
        /// Gets or sets the UI control.
        /// </summary>
        public object UI_Control {
            get { return m_ui; }
            // Assigning a control wires menus and handlers at once through SetUI; assigning the
            // same object again does nothing.
            set { SetUI(value); }
        }
        
        public int IconSize { get; set; }

        /// <summary>
        /// Returns if the client supports scheduling.
        /// </summary>
        public bool SupportsScheduling { get { return false; } }
        #endregion

        #region Events

        //declare an event for contact changed.
        public event PresenceContactEvent ContactUpdatedEvent;

        //declare an event for ready.
        public event PresenceVoidEvent ReadyEvent;

        //declare an event for shutdown.
        public event PresenceVoidEvent ShutdownEvent;

        //declare an event for log
        public event PresenceTextEvent LogEvent;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InUcPresClient"/> class.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public InUcPresClient(InUcHandler handler) {
            // The handler's client, XML wrapper and contact list are all read here, so they must
            // be ready before construction. The small list keeps ImageList's default 16x16 size.
            m_handler = handler;
            m_presence = handler.InUcClient;
            xpWrapper = handler.XmlWrapper;
            StateImagesLarge = new ImageList();
            StateImagesMedium = new ImageList();
            StateImagesSmall = new ImageList();
            StateImagesLarge.ImageSize = new Size(32, 32);
            StateImagesMedium.ImageSize = new Size(24, 24);
            StateImagesLarge.ColorDepth = ColorDepth.Depth32Bit;
            StateImagesMedium.ColorDepth = ColorDepth.Depth32Bit;
            StateImagesSmall.ColorDepth = ColorDepth.Depth32Bit;
            // One slot per state below Unknown, so Unknown itself has no descriptor.
            StateDescriptors = new PresenceStateDescriptor[(int)PresenceStates.Unknown];
            Assembly assem = Assembly.GetExecutingAssembly();
            string imageName;
            System.IO.Stream imageStream;
            Bitmap bitmap;
            // Images are added in enum value order and later looked up by (int)state. Each state
            // needs a resource such as TorvoTix.CtiClient.images.Sick.png for later indexes to line
            // up.
            string[] iNames = Enum.GetNames(typeof(PresenceStates));
            foreach( string item in iNames ) {
                try {
                    imageName = NAMESPACE + ".images." + item + ".png";
                    // A missing resource yields a null stream, which is logged instead of
                    // throwing.
                    imageStream = assem.GetManifestResourceStream(imageName);
                    if(imageStream == null) {
                        Log("InUcPresenceClient: No image for state " + item);
                    } else {
                        // The same bitmap goes into all three lists, and each list renders it at
                        // its own ImageSize.
                        bitmap = new Bitmap(imageStream);
                        StateImagesLarge.Images.Add(bitmap);
                        StateImagesMedium.Images.Add(bitmap);
                        StateImagesSmall.Images.Add(bitmap);
                    }
                } catch ( Exception ex ) {
                    Log( String.Format( "Load Presence Icon Error: {0}", ex.Message ) );
                }
            }

            //build the state descriptor array using the maximum number of presence states
            for(PresenceStates iState = PresenceStates.InTheOffice; iState < PresenceStates.Unknown; iState++) {
                PresenceStateDescriptor desc = new PresenceStateDescriptor();
                desc.State = iState;
                // Built-in states start enabled, and the UserDefined states start disabled until
                // the settings enable them.
                desc.IsEnabled = (iState < PresenceStates.UserDefined1);
                desc.HasCustomImage = false;
                desc.Text = GetDefaultStateText(iState);
                StateDescriptors[(int)iState] = desc;
            }

            //Load presence settings.
            UcPresenceSettings settings = xpWrapper.GetPresenceSettings();

            //Update the state settings and text.
            if(settings != null) {
                // Settings entries map to descriptors by position.
                for(int index = 0; index < settings.Details.Length; index++) {
                    //use the state descriptor enabling system.
                    bool enabled = settings.Details[index].IsEnabled;
                    // The first nine entries only toggle enabling and keep their default text.
                    // Later entries also need AllowCustomPresence, take their text from
                    // Description, and are ignored past the array's end. Example: entry 10 marked
                    // enabled with AllowCustomPresence false ends up disabled but still renamed.
                    if(index < 9) {
                        StateDescriptors[index].IsEnabled = enabled;
                    } else {
                        if(StateDescriptors.Length > index) {
                            enabled = (enabled && settings.AllowCustomPresence);
                            StateDescriptors[index].IsEnabled = enabled;
                            StateDescriptors[index].Text = settings.Details[index].Description;
                        }
                    }
                }
            }

            //initialize the contacts.
            PresenceContactItems = new Hashtable();
            // Hashtable.Add throws on a duplicate key, so two contacts sharing a UniqueID abort
            // construction before Ready is set.
            foreach(PresenceContactItem item in m_handler.PresenceContacts) {
                PresenceContactItems.Add(item.UniqueID, item);
            }
            
            //Signal that we are ready.
            Ready = true;
        }

        /// <summary>
        /// Only clears Ready; menus, handlers and contacts stay in place.
        /// </summary>
        internal void Disable() {
            Ready = false;
        }


        /// <summary>
        /// Maps each state to its localized resource string. Any state without a case, Unknown
        /// included, gets the PresenceUnknown text, so the initial ToString value is always
        /// replaced.
        /// </summary>
        private string GetDefaultStateText(PresenceStates state) {
            string state_text = state.ToString();
            switch(state) {
                case PresenceStates.BusinessTravel:
                    state_text = Constants.Strings.GetString("PresenceBusinessTravel");
                    break;
                case PresenceStates.GoneForTheDay:
                    state_text = Constants.Strings.GetString("PresenceGoneForTheDay");
                    break;
                case PresenceStates.InMeeting:
                    state_text = Constants.Strings.GetString("PresenceInMeeting");
                    break;
                case PresenceStates.InTheOffice:
                    state_text = Constants.Strings.GetString("PresenceInTheOffice");
                    break;
                case PresenceStates.OnVacation:
                    state_text = Constants.Strings.GetString("PresenceOnVacation");
                    break;
                case PresenceStates.OutOfOffice:
                    state_text = Constants.Strings.GetString("PresenceOutOfOffice");
                    break;
                case PresenceStates.OutToLunch:
                    state_text = Constants.Strings.GetString("PresenceOutToLunch");
                    break;
                case PresenceStates.Sick:
                    state_text = Constants.Strings.GetString("PresenceSick");
                    break;
                case PresenceStates.UserDefined1:
                    state_text = Constants.Strings.GetString("PresenceUserDefined1");
                    break;
                case PresenceStates.UserDefined2:
                    state_text = Constants.Strings.GetString("PresenceUserDefined2");
                    break;
                case PresenceStates.UserDefined3:
                    state_text = Constants.Strings.GetString("PresenceUserDefined3");
                    break;
                case PresenceStates.UserDefined4:
                    state_text = Constants.Strings.GetString("PresenceUserDefined4");
                    break;
                case PresenceStates.Unavailable:
                    state_text = Constants.Strings.GetString("PresenceUnavailable");
                    break;
                default:
                    state_text = Constants.Strings.GetString("PresenceUnknown");
                    break;
            }
            return state_text;
        }

        #endregion

        #region Internal implementation


        /// <summary>
        /// Goes to LogEvent subscribers when there are any, otherwise to LogUtil. Messages written
        /// during construction therefore reach LogUtil, since no one can subscribe before the
        /// constructor returns.
        /// </summary>
        internal void Log( string text ) {
            if ( LogEvent != null ) {
                LogEvent(text);
            } else {
                LogUtil.Log( text );
            }
        }

        /// <summary>
        /// Exceptions thrown by subscribers are caught and logged, so they do not reach the code
        /// that reported the change.
        /// </summary>
        internal void RaiseContactChanged( PresenceContactItem contact ) {
            try {
                if ( ContactUpdatedEvent != null ) {
                    ContactUpdatedEvent(contact);
                }
            } catch ( Exception ex ) {
                LogUtil.Log( "InUcPresClient.RaiseContactChanged Error: {0}", ex.Message );
            }
        }

        /// <summary>
        /// Each supported host gets the handler that matches how it is clicked. The panel's parent
        /// status bar gets PanelClick, the split button gets its own drop-down items, and both
        /// label kinds get MouseDown, which opens m_cm.
        /// </summary>
        private void SetUI( object ui ) {
            if ( ui != m_ui ) {
                Log( "PresenceClient.SetUI" );
                if ( ui is StatusBarPanel ) {
                    m_uiType = ControlType.StatusBarPanel;
                    m_ui = ui;
                    StatusBarPanel panel = m_ui as StatusBarPanel;
                    // PanelClick is raised by the parent StatusBar, not by the panel, so the
                    // handler is attached there.
                    panel.Parent.PanelClick += new StatusBarPanelClickEventHandler( StatusBarPanelClick );
                    CreateContextMenu();
                } else if ( ui is ToolStripSplitButton ) {
                    m_uiType = ControlType.ToolStripSplitButton;
                    m_ui = ui;
                    ToolStripSplitButton split = ui as ToolStripSplitButton;
                    CreateDropDown( split.DropDown );
                } else if ( ui is ToolStripStatusLabel ) {
                    m_uiType = ControlType.ToolStripStatusLabel;
                    m_ui = ui;
                    ToolStripStatusLabel label = ui as ToolStripStatusLabel;
                    label.MouseDown += new MouseEventHandler( LabelMouseDown );
                    CreateContextMenu();
                } else if ( ui is Label ) {
                    m_uiType = ControlType.Label;
                    m_ui = ui;
                    Label label = ui as Label;
                    label.MouseDown += new MouseEventHandler( LabelMouseDown );
                    CreateContextMenu();
                } else {
                    m_uiType = ControlType.None;
                    m_ui = null;
                }
            }
        }

        #region Event handlers
        /// <summary>
        /// The item's Tag holds the PresenceStates value stored by CreateContextMenu or
        /// CreateDropDown. The dialog opens for CurrentUser with that state preselected, and any
        /// failure, such as a null CurrentUser, is logged.
        /// </summary>
        private void DropDownItemClick( object sender, EventArgs e ) {
            try {
                PresenceStates state = PresenceStates.Unknown;
                PresenceContactItem item = CurrentUser;
                ToolStripItem tsi = sender as ToolStripItem;
                int _state = Convert.ToInt32(tsi.Tag);
                // A negative tag value opens no dialog.
                if(_state >= 0) {
                    state = (PresenceStates)_state;
                    ShowSetPresence( item.UniqueID, state, null );
                }
            } catch ( Exception ex ) {
                Log( "InUcPresClient.DropDownItemClick Error: " + ex.Message );
            }
        }

        /// <summary>
        /// A ToolStripStatusLabel is not a Control, so the menu is shown on its owning strip with
        /// the click point shifted by the item's bounds. Example: an item at X=120, Y=2 clicked at
        /// (5, 3) shows the menu at (125, 5) on the owner.
        /// </summary>
        private void LabelMouseDown( object sender, MouseEventArgs e ) {
            Control c = sender as Control;
            Point p = e.Location;
            ToolStripItem tsi = sender as ToolStripItem;
            if ( tsi != null ) {
                c = tsi.Owner;
                p.Offset( tsi.Bounds.X, tsi.Bounds.Y );
            }
            m_cm.Show( c, p );
        }

        /// <summary>
        /// Opens m_cm at the click location on the panel's parent StatusBar.
        /// </summary>
        private void StatusBarPanelClick( object sender, StatusBarPanelClickEventArgs e ) {
            StatusBarPanel panel = e.StatusBarPanel;
            m_cm.Show( panel.Parent, e.Location );
        }

        /// <summary>
        /// Builds one item per enabled state except Unknown. Each item uses the small image at the
        /// state's index and stores the state in Tag for DropDownItemClick, and the item for the
        /// user's current state is selected. A null CurrentUser or a missing image index raises an
        /// exception that is logged, leaving the menu partly built.
        /// </summary>
        private void CreateContextMenu() {
            try {
                if ( m_cm != null && !m_cm.IsDisposed ) {
                    m_cm.Dispose();
                }
                m_cm = new ContextMenuStrip();
                m_cm.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                ToolStripItem item;
                foreach ( PresenceStateDescriptor desc in StateDescriptors ) {
                    if ( desc.IsEnabled && desc.State != PresenceStates.Unknown ) {
                        item = m_cm.Items.Add( PresenceStateString( desc.State ), StateImagesSmall.Images[(int)desc.State], DropDownItemClick );
                        item.ImageAlign = ContentAlignment.MiddleLeft;
                        item.ImageScaling = ToolStripItemImageScaling.None;
                        item.Tag = desc.State;
                        if ( CurrentUser.PresenceStatus == desc.State ) {
                            item.Select();
                        }
                    }
                }
                // A selection made at build time goes stale once the status changes, so
                // ContextMenuOpening selects the current state again each time the menu opens.
                m_cm.Opening += new System.ComponentModel.CancelEventHandler( ContextMenuOpening );
            } catch ( Exception ex ) {
                Log( "InUcPresClient.CreateContextMenu Error: " + ex.Message );
            }
        }

        /// <summary>
        /// Casting Tag back to PresenceStates relies on every item having been created by
        /// CreateContextMenu. With an Unknown status nothing is selected.
        /// </summary>
        private void ContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e) {
            try {
                if ( CurrentUser.PresenceStatus != PresenceStates.Unknown ) {
                    for( int i = 0; i<m_cm.Items.Count; i++ ) {
                        if ( (PresenceStates)m_cm.Items[i].Tag == CurrentUser.PresenceStatus ) {
                            m_cm.Items[i].Select();
                        }
                    }
                }
            } catch ( Exception ex ) {
                Log( "InUcPresClient.ContextMenuOpening Error: " + ex.Message );
            }
        }

        /// <summary>
        /// Builds the same items as CreateContextMenu, but into the split button's existing
        /// drop-down. That drop-down is cleared first, so a repeated call does not duplicate items.
        /// </summary>
        private void CreateDropDown( ToolStripDropDown dropDown ) {
            try {
                dropDown.Items.Clear();
                dropDown.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                ToolStripItem item;
                foreach ( PresenceStateDescriptor desc in StateDescriptors ) {
                    if ( desc.IsEnabled && desc.State != PresenceStates.Unknown ) {
                        item = dropDown.Items.Add( PresenceStateString( desc.State ), StateImagesSmall.Images[(int)desc.State], DropDownItemClick );
                        item.ImageAlign = ContentAlignment.MiddleLeft;
                        item.ImageScaling = ToolStripItemImageScaling.None;
                        item.Tag = desc.State;
                        if ( CurrentUser.PresenceStatus == desc.State ) {
                            item.Select();
                        }
                    }
                }
                dropDown.Opening += new System.ComponentModel.CancelEventHandler( DropDownOpening );
            } catch ( Exception ex ) {
                Log( "InUcPresClient.CreateDropDown Error: " + ex.Message );
            }
        }

        /// <summary>
        /// The sender is the drop-down itself, so its own items are scanned and the one tagged with
        /// the current status is selected.
        /// </summary>
        private void DropDownOpening( object sender, System.ComponentModel.CancelEventArgs e ) {
            try {
                if ( CurrentUser.PresenceStatus != PresenceStates.Unknown ) {
                    ToolStripDropDown dropDown = sender as ToolStripDropDown;
                    for(int i = 0; i<dropDown.Items.Count; i++) {
                        if ( (PresenceStates)dropDown.Items[i].Tag == CurrentUser.PresenceStatus ) {
                            dropDown.Items[i].Select();
                        }
                    }
                }
            } catch ( Exception ex ) {
                Log( "InUcPresClient.DropDownOpening Error: " + ex.Message );
            }
        }

        #endregion

        /// <summary>
        /// Shows the set presence. (show the GUI to select the presence state).
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="state">The state.</param>
        /// <param name="ivm">The ivm.</param>
        /// <returns></returns>
        internal DialogResult ShowSetPresence( string id, PresenceStates state, IVoiceMail ivm ) {
            // Cancel is returned when the ID is unknown, when the entry is not a
            // PresenceContactItem, or when an exception occurs before the dialog closes. Otherwise
            // the dialog's own result is returned.
            DialogResult result = DialogResult.Cancel;
            try {
                if ( PresenceContactItems.ContainsKey( id ) ) {
                    PresenceContactItem contact = PresenceContactItems[id] as PresenceContactItem;
                    if ( contact != null ) {
                        frmInUcPresence frm = new frmInUcPresence();
                        frm.Contact = contact;
                        frm.PresenceClient = this;
                        frm.IVM = ivm;
                        frm.LoadStates( StateDescriptors, StateImagesMedium, state );
                        result = frm.ShowDialog();
                        if ( result == DialogResult.OK ) {
                            // On OK the choice is applied in three steps. The contact is updated
                            // locally, the voicemail greeting changes when one was chosen, and the
                            // state goes to the server when the handler has a buddy for the
                            // contact.
                            PresenceScheduleItem item = new PresenceScheduleItem();
                            item.Status = frm.GetState();
                            item.Note = frm.Note;
                            item.ForwardMode = frm.ForwardMode;
                            // The destination is copied only for the two forwarding modes; for
                            // other modes ContactMethod keeps its default.
                            if(item.ForwardMode == PresenceForwardMode.ForwardImmediate || item.ForwardMode == PresenceForwardMode.ForwardBothRinging) {
                                item.ContactMethod = frm.ForwardDestination;
                            }
                            contact.SetPresence( item, true );
                            // A VmGreeting below zero means no greeting was picked; without an
                            // IVoiceMail the greeting is left alone.
                            if ( ivm != null && frm.VmGreeting >= 0 ) {
                                contact.SetVmGreeting( item.Status, frm.VmGreeting );
                                ivm.VmSetActiveGreeting( contact.CurrentVmGreeting );
                            }
                            PresenceBuddyInfo buddy = m_handler.FindBuddyForContact( contact.UniqueID );
                            if ( buddy != null ) {
                                Log( string.Format( "InUcPresClient.ShowSetPresence: Update presence for {0} to {1}", contact.Number, item.Status ) );
                                // The server numbers states one above the enum, so a status with
                                // value 0 is sent as 1. Convert.ToByte throws OverflowException
                                // for values above 255, and the catch below logs it.
                                byte sVal = Convert.ToByte(item.Status);
                                sVal++;

                                m_presence.SetPresence(buddy.UserID, buddy.TelPresence, sVal, item.Note, (ushort)buddy.IMPort);
                                m_handler.VerifyForward( buddy.Extension, item );
                            }
                        }
                    }
                }
            } catch ( Exception ex ) {
                Log( "InUcPresClient.ShowSetPresence Error: " + ex.Message );
                Log( ex.StackTrace );
            }
            return result;
        }
        #endregion

        #region IPresenceClient Members

        public DialogResult EditUI( string id, IVoiceMail ivm ) {
            // Opens the dialog with Unavailable preselected.
            return ShowSetPresence( id, PresenceStates.Unavailable, ivm );
        }

        public PresenceStateDescriptor[] GetStateDescriptors() {
            return StateDescriptors;
        }

        public string GetToolTipText( PresenceContactItem contact ) {
            // Lines are joined with CRLF: first the state text, then a forward line or a Do Not
            // Disturb line, then the note if there is one. The forward line appears only when a
            // forwarding mode has a destination. Example: InMeeting with DoNotDisturb and a note
            // gives three lines.
            string tipText = PresenceStateString( contact.PresenceStatus );
            if ( (contact.CurrentForwardMode == PresenceForwardMode.ForwardBothRinging || contact.CurrentForwardMode == PresenceForwardMode.ForwardImmediate)) {
                if ( !string.IsNullOrEmpty( contact.CurrentForwardDestination ) ) {
                    tipText += "\r\n";
                    tipText += Constants.Strings.Format( Constants.Strings.GetString( "PresenceFwdTo" ), contact.CurrentForwardDestination );
                }
            } else if ( contact.CurrentForwardMode == PresenceForwardMode.DoNotDisturb ) {
                tipText += "\r\n";
                tipText += Constants.Strings.GetString( "DoNotDisturb" );
            }
            if ( !string.IsNullOrEmpty( contact.CurrentNote ) ) {
                tipText += "\r\n";
                tipText += contact.CurrentNote;
            }
            return tipText;
        }

        public void ListFutureEvents( string id, IVoiceMail ivm ) {
            
        }

        /// <summary>
        /// Prefers the descriptor text, which the settings may have replaced, over the default
        /// text. Unknown yields an empty string. An index outside the descriptor array is logged
        /// and the default text returned.
        /// </summary>
        public string PresenceStateString( PresenceStates state ) {
            string state_string = GetDefaultStateText(state);
            try {
                if ( state != PresenceStates.Unknown ) {
                    PresenceStateDescriptor desc = StateDescriptors[(int)state];
                    if ( desc != null ) {
                        state_string = desc.Text;
                    }
                } else {
                    state_string = String.Empty;
                }
            } catch ( Exception ex ) {
                Log( "InUcPresClient.PresenceStateString Error: " + ex.Message );
            }
            return state_string;
        }

        public void PromptPresenceChange( bool leaving ) {
            
        }

        public void Shutdown() {
           
        }

        /// <summary>
        /// Pushes the contact's current status and note without a dialog, raising the state value
        /// by one as ShowSetPresence does. Returns true only when a buddy was found and both calls
        /// completed; a missing buddy or any exception gives false.
        /// </summary>
        public bool UpdateContact( PresenceContactItem contact ) {
            bool is_success = false;
            try {
                PresenceBuddyInfo buddy = m_handler.FindBuddyForContact( contact.UniqueID );
                if ( buddy != null ) {
                    //convert to the unified communication server's communications value.
                    byte sVal = Convert.ToByte(contact.PresenceStatus);
                    sVal++;
                    m_presence.SetPresence(buddy.UserID, buddy.TelPresence, sVal, contact.CurrentDetails.Note, (ushort)buddy.IMPort);
                    m_handler.VerifyForward( buddy.Extension, contact.CurrentDetails );
                    is_success = true;
                }
            } catch ( Exception ex ) {
                Log( "InUcPresClient.UpdateContact Error: " + ex.Message );
            }
            return is_success;
            
        }

        public bool VmConnected( string id ) {
            return false;
        }

        public bool VmConnectionEnded( string id ) {
            return false;
        }
        #endregion
    }
}
