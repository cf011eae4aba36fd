using TorvoTix.UdpEvent;
using System;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using ElriNia;
using PresenceCommon;

namespace CtiClientCommon
{
    //------------------------------------------------------------------------------ 
    // Various CTI-client control interface declarations
    //------------------------------------------------------------------------------ 
    public enum ButtonImages
    {
        Dial = 0,
        Drop,
        Answer
    }

    public enum CallImages
    {
        Active = 0,
        Held,
        Ringing,
        Parked,
        Message,
        /// <summary>
        /// Idle is 10, not 5, so values 5 to 9 have no name here. Code that converts these values
        /// from numbers must expect 10 for Idle.
        /// </summary>
        Idle = 10
    }

    public enum AboutEnum
    {
        Administrator = 0,
        Console,
        Directory
    }

    public enum BlfLabelModes
    {
        ExtOnly = 0,
        LabelOnly,
        Both
    }

    public enum BlfSortModes
    {
        /// <summary>
        /// There are no explicit values, so Extension is 0 and therefore also the default.
        /// </summary>
        Extension,
        FirstName,
        LastName,
        Manual
    }

    public enum DoubleClickActions
    {
        VoiceMail,
        VoiceOver,
        CampOn
    }

    /// <summary>
    /// These are the callback signatures shared between the console and its add-ins.
    /// </summary>
    public delegate void AddToDialedList(string dialedNumber);
    public delegate void BlfAddedEvent();
    public delegate void DeviceChangeEvent(DeviceDescriptor dev, DeviceStates state, string desc);
    public delegate void EnableCommandsEvent(TelephonyFeatures currentMask);
    public delegate void HighlightTextHandler(string data);

    /// <summary> 
    /// Interface for an ACD connection that is pluggable into the 
    /// CtiClient. 
    /// </summary>
    public interface IAcdConnection
    {
        /// <summary>
        /// The Can* properties report whether the matching command below can be used in the current
        /// agent state.
        /// </summary>
        bool CanEmergency { get; }
        bool CanLogin { get; }
        bool CanLogout { get; }
        bool CanReady { get; }
        bool CanRest { get; }
        bool CanWrap { get; }
        AcdAgentStates CurrentState { get; }
        bool IsLoggedIn { get; }
        bool IsAicMode { get; }
        bool IsEnabled { get; }
        bool IsConnected { get; }

        void Login();
        /// <summary>
        /// This overload takes explicit id and aic values, while the parameterless one takes none.
        /// </summary>
        void Login(string id, string aic);
        void Logout();
        void SetOffDuty();
        void SetWrapUp();
        void SetReady();
        void PushEmergency();

        void Start();
        void Stop();

        void ShowAgentMonitor();
        void ShowQueueMonitor();
        void CloseMonitors();
    }

    /// <summary> 
    /// This is the interface of the add-in assemblies.
    /// Each class inheriting from this Interface is added 
    /// to the console as a new tab page. 
    /// NOTE: Class names of the add-ins must be unique. 
    /// </summary>
    public interface IConsoleAddIn
    {
        Control UserInterface { get; }
        ContextMenuStrip AddinMenu { get; }

        IPreferences Preferences { get; }

        string AddInName { get; }
        string DisplayName { get; }
        bool Hidden { get; set; }

        ICtiClient CtiProvider { get; set; }

        /// <summary>
        /// Settings are exchanged as XML. LoadSettings and EndSetting both receive the reader, so
        /// an add-in reads its own section from it.
        /// </summary>
        void SaveSettings(XmlTextWriter writer);
        void LoadSettings(XmlTextReader reader);
        void EndSetting(XmlTextReader reader);
        void initialize();
    }

    /// <summary> 
    /// The interface of the console main form. 
    /// </summary> 
    public interface IConsoleForm
    {
        ICtiClient Client { get; set; }

        ToolStripSplitButton PresenceButton { get; }
        Label PresenceDropdownLabel { get; }
        ToolStripMenuItem PresenceMenuItem { get; }
        ToolStripStatusLabel PresenceStatusLabel { get; }

        void InitPresencePanel();
        void InitVmHandler();
        bool RegisterHighlightedDialHotKey(Keys hotkey);
        void ReloadPreferences(bool force);
        void ResizeBlfs();
        void SetFeatures(bool supportsPhoneMsg);
        void Shutdown();
        void ShowAbandonedCallsList();
        void ShowPinnedCallLog();
        void SaveLayouts();
        void SortLamps();
        void UpdatePresence(Hashtable items);
        /// <summary>
        /// The overloads accept either a single contact or a Hashtable of items, optionally forcing
        /// the update.
        /// </summary>
        void UpdatePresence(PresenceContactItem item);
        void UpdatePresence(Hashtable items, bool force);
        void LayoutBlfs();
        void LayoutBlfs(bool setPreferredTab);
        void DisplayForDID(string did);
        void LogToForm(string s);

        event EventHandler ColorSelectionChanged;
    }

    /// <summary> 
    /// The interface of a contact lookup provider. 
    /// </summary> 
    public interface ContactMapper
    {
        string Name { get; }
        bool Available { get; }
        int ProviderNumber { get; }
        bool CanUserPop { get; }

        bool Initialize();
        void Shutdown();
        bool ShowContact(string number, CallTableEntry entry);
        bool FindContact(string number, CallTableEntry entry);
        void CallStateChanged(CallDescriptor call);

        CallEntryList CallEntries { get; set; }
    }

    #region Structures

    /// <summary> 
    /// Declaration of the Destination states. This pseudo state-machine
    /// is used to determine the action taken when a number is dialed. 
    /// For example, dialing a down state will call Transfer, while 
    /// dialing with no destination will call Dial, etc. 
    /// </summary>
    public enum DestinationStates
    {
        /// <summary>
        /// NoDest is 0, so an uninitialized DestinationStates value means "no destination", and
        /// dialing then calls Dial.
        /// </summary>
        NoDest = 0,
        Transfer,
        Conference,
        Park,
        Unpark,
        Dial,
        Page,
        Answer,
        Hold,
        Unhold,
        Blind,
        Forward,
        Pickup,
        Barge,
        CustMsg,
        Redirect,
        Night,
        GroupPickup,
        Dnd,
        Redial,
        QMsg,
        PhMsg
    }

    /// <summary> 
    /// Declaration of the resize window edges 
    /// </summary> 
    public struct EdgeTypes
    {
        public const string Top = "Top";
        public const string Bottom = "Bottom";
        public const string Left = "Left";
        public const string Right = "Right";
        public const string Float = "Float";
    }

    /// <summary> 
    /// Valid Phone System Accelerator keys 
    /// </summary> 
    public enum Accelerators
    {
        /// <summary>
        /// Unspecified is 0, so a default value means no accelerator. The rest are numbered in
        /// order, so inserting a member shifts every later value wherever these are stored as
        /// numbers.
        /// </summary>
        Unspecified = 0,
        Answer,
        Hold,
        Transfer,
        Drop,
        Dial,
        Conference,
        Message,
        Record,
        Page,
        Park,
        Unpark,
        Night,
        Forward,
        Pickup,
        GroupPickup,
        DND,
        CustomMessage,
        Barge,
        BackgroundMusic,
        VoiceOver,
        CallbackRequest,
        AutoCallback,
        AutoRedial,
        LastNumberRedial,
        Redirect,
        VoiceMail,
        GroupPickupOther,
        Note,
        PhoneMsg,
        Video,
        Whiteboard,
        Sharing,
        Chat,
        FTP,
        SwitchLogin,
        PhoneImage,
        Headset,
        CustomWindow,
        XLMeeting,
        DataConference,
        SwitchVoiceSignaling,
        IM,
        VoiceAnnounce,
        DayNight
    }
    #endregion  // Structures
}
