/*
 * Holds one user's client preferences as public fields. Each nested settings section is created
 * inline, so a fresh instance has no null sections until a caller or a deserializer replaces one.
 * Window and dialog positions sit beside the call options, the recent-number lists, the
 * accelerator keys and the panel layouts. The enhanced-voicemail options and the dialled-number
 * pop section are defined in this file too.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using ElriNia;
using TorvoTix.Directory;

namespace CtiClientCommon
{
	[Serializable]
	public class UserSettings
	{
		public int X, Y, Width, Height;
        public bool Maximized;
		public bool RingOnCall;
		public bool PopupOnCall;
        public bool MakeTopOnCall;
		public bool AutoHide;

		public NameDisplayModes SpeedListSort;
		public bool UseSemiColonOnCSV;
		public bool UseHeadset;
		public int GradientStart;
		public int GradientEnd;
		public int GradientAngle;
		public bool ExpansionModule;
        /// <summary>
        /// Creating each section here lets code read, for example, RecordSettings.Enabled on a new
        /// instance without checking for null first.
        /// </summary>
        public VideoSettings VideoSettings = new VideoSettings();

		public PopSettings ScreenPopSettings = new PopSettings();
		public RecordSettings RecordSettings = new RecordSettings();
		public GreetingSettings GreetSettings = new GreetingSettings();
		public QMsgSettings QuickMsgSettings = new QMsgSettings();
		public NotifySettings NotifySettings = new NotifySettings();
	    public BlfSettings BlfSettings = new BlfSettings();

		public string[] RingParties;

		/// <summary>
		/// Each recent-number and speed or BLF list starts as an empty StringCollection.
		/// </summary>
		public StringCollection SpeedList = new StringCollection(), BlfList = new StringCollection();
		public StringCollection DidList = new StringCollection();
		public StringCollection DialMru = new StringCollection();
		public StringCollection TransferMru = new StringCollection();
		public StringCollection ConferenceMru = new StringCollection();
		public StringCollection BargeMru = new StringCollection();
		public StringCollection PickupMru = new StringCollection();
        public StringCollection ForwardMru = new StringCollection();
        public StringCollection SharedMru = new StringCollection();

		public List<AcceleratorKey> Accelerators = new List<AcceleratorKey>();

        public PanelLayoutCollection PanelLayouts = new PanelLayoutCollection();

		public string CurrentEdge = string.Empty;

        public EnhancedParkSettings EnhancedParkSettings = new EnhancedParkSettings();
        public EnhancedVMSettings EnhancedVMSettings = new EnhancedVMSettings();

        public IMSettings InstantMsgSettings = new IMSettings();
        public ElriNia.BelnetiaVmSettings BelnetiaVmSettings = new ElriNia.BelnetiaVmSettings();

        public AlertSettings AlertSettings = new AlertSettings();

		public bool ConfirmExit = true;
		public bool EMailEnabled = true;
        public int ImageSize = 1;
        public bool ChatEnterSend = true;
        public int PhoneVolume = 5;
        public bool EnableHighlightedDial = true;
        public bool EnableAutomaticDial = true;

		public AcceleratorKey HighlightedDialHotkey = new AcceleratorKey();
        /// <summary>
        /// The custom window settings built here have null function and group-name lists; their
        /// Reset must run, or the lists must be assigned, before functions are added.
        /// </summary>
        public CustomWindowSettings CustomWindowSettings = new CustomWindowSettings();
        public AcdSettings AcdSettings = new AcdSettings();

        /// <summary>
        /// Each of these four dialog positions starts at (-1, -1) rather than the Point default of
        /// (0, 0).
        /// </summary>
        public System.Drawing.Point PrefsLocation = new System.Drawing.Point(-1, -1);
        public System.Drawing.Point AgentMonLocation = new System.Drawing.Point(-1, -1);
        public System.Drawing.Point QueueMonLocation = new System.Drawing.Point(-1, -1);
        public System.Drawing.Point DialpadLocation = new System.Drawing.Point(-1, -1);

        public DidPop DidMapping = new DidPop();

		public UserSettings()
		{
			// Fills all seven entries with empty strings so that code reading RingParties meets no
			// null entries.
			RingParties = new string[7];
			for (int i = 0; i < RingParties.Length; i++)
			{
				RingParties[i] = string.Empty;
			}
		}	
	}

    [Serializable()]
    public class EnhancedVMSettings
    {
        #region Members
        public bool EnableAccess;
        public bool PasswordRequired;
        /// <summary>
        /// The password starts empty and is stored as plain text in this field.
        /// </summary>
        public string Password = string.Empty;
        #endregion
    }

    /// <summary>
    /// Settings section of the screen pop on a dialled-in number (UserSettings.DidMapping); no
    /// value of it is read or written by the code.
    /// </summary>
    [Serializable()]
    public class DidPop
    {
    }
}
