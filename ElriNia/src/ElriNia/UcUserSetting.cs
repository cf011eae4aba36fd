/*
 * Holds one user's account, extension and permission settings, and offers reflection-based
 * comparison and copying, a mapping to CtiUser, debug text and XML output. Clone and
 * PropertiesEquals walk every public instance property, so a new property takes part in them
 * automatically. The constructor, ToCtiUser, ToDetails and ToXml list properties by hand, and each
 * must be extended separately. Clone relies on the constructor's defaults, because properties
 * whose value is null are skipped and keep those defaults.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.IO;
using System.Xml;

namespace ElriNia
{
	[Serializable]
	public class UcUserSetting
	{
		#region Attributes
		private int		index;
		private string	userID;
		private string	password;
		private bool	allowClient = false;
		private bool	allowWeb = false;
		private string	desksetExt;
		private string	softphoneExt;
		private bool	allowIM = false;
		private bool	allowSharedEdit = false;
		private bool	allowPresenceChange = false;
		private bool	allowPhoneMsg = false;
		private bool	allowPhoneMonitor = false;
		private bool	allowMonitorBlock = false;
		private bool	allowServerConnect = false;
		private bool	loginDeskset = false;
		private bool	enhancementBundle = false;
		private bool	trialMode = false;
		private bool	enableVM = false;
		private bool	agentMode = false;
		private bool	abandonedCallback = false;
		private bool	isAttendant = false;
		private bool	allowCrm = false;
        private bool    allowReports = false;
        private bool advancedFeatures = false;
        private bool    isSupervisor = false;

        private UcLicenseLevel	licenseLevel;
		#endregion

		#region Properties
		public int Index
		{
			get{return this.index;}
			set{this.index = value;}
		}
		public string UserID
		{
			get{return this.userID;}
			set{this.userID = value;}
		}
		public string Password
		{
			get{return this.password;}
			set{this.password = value;}
		}
		public bool AllowClient
		{
			get{return this.allowClient;}
			set{this.allowClient = value;}
		}
		public bool AllowWeb
		{
			get{return this.allowWeb;}
			set{this.allowWeb = value;}
		}
		public string	DesksetExt
		{
			get{return this.desksetExt;}
			set{this.desksetExt = value;}
		}
		public string SoftphoneExt
		{
			get{return this.softphoneExt;}
			set{this.softphoneExt = value;}
		}
		public bool AllowIM
		{
			get{return this.allowIM;}
			set{this.allowIM = value;}
		}
		public bool AllowSharedEdit
		{
			get{return this.allowSharedEdit;}
			set{this.allowSharedEdit = value;}
		}
		public bool AllowPresenceChange
		{
			get{return this.allowPresenceChange;}
			set{this.allowPresenceChange = value;}
		}
		public bool AllowPhoneMsg
		{
			get{return this.allowPhoneMsg;}
			set{this.allowPhoneMsg = value;}
		}
		public bool AllowPhoneMonitor
		{
			get{return this.allowPhoneMonitor;}
			set{this.allowPhoneMonitor = value;}
		}
		public bool AllowMonitorBlock
		{
			get{return this.allowMonitorBlock;}
			set{this.allowMonitorBlock = value;}
		}
		public bool AllowServerConnect
		{
			get{return this.allowServerConnect;}
			set{this.allowServerConnect = value;}
		}
		public UcLicenseLevel LicenseLevel
		{
			get{return this.licenseLevel;}
			set{this.licenseLevel = value;}
		}
		public bool LoginDeskset
		{
			get{return this.loginDeskset;}
			set{this.loginDeskset = value;}
		}
		public bool EnhancementBundle
		{
			get{return this.enhancementBundle;}
			set{this.enhancementBundle = value;}
		}
		public bool TrialMode
		{
			get{return this.trialMode;}
			set{this.trialMode = value;}
		}
		public bool EnableVM
		{
			get{return this.enableVM;}
			set{this.enableVM = value;}
		}
		public bool AgentMode
		{
			get{return this.agentMode;}
			set{this.agentMode = value;}
		}
		public bool AbandonedCallback
		{
			get{return this.abandonedCallback;}
			set{this.abandonedCallback = value;}
		}
		public bool IsAttendant
		{
			get{return this.isAttendant;}
			set{this.isAttendant = value;}
		}
		public bool AllowCrm
		{
			get{return this.allowCrm;}
			set{this.allowCrm = value;}
		}
		public bool AllowReports
		{
			get{return this.allowReports;}
			set{this.allowReports = value;}
        }
        public bool AdvancedFeatures
        {
            get { return this.advancedFeatures; }
            set { this.advancedFeatures = value; }
        }
        public bool IsSupervisor
        {
            get { return this.isSupervisor; }
            set { this.isSupervisor = value; }
        }
		#endregion

		#region Constructor & Destructor

		// Add new properties to the empty constructor!!!!
		public UcUserSetting() : this(0)
		{
		}

		// Add new properties to the idx constructor!!!
		public UcUserSetting(int idx)
		{
			// Every property gets an explicit start value, so no string starts null. AllowReports
			// starts true while every other flag starts false, and LicenseLevel starts at
			// Softphone.
			Index				= idx;
			UserID				= string.Empty;
			Password			= string.Empty;
			AllowClient			= false;
			AllowWeb			= false;
			DesksetExt			= string.Empty;
			SoftphoneExt		= string.Empty;
			AllowIM				= false;
			AllowSharedEdit		= false;
			AllowPresenceChange	= false;
			AllowPhoneMsg		= false;
			AllowPhoneMonitor	= false;
			AllowMonitorBlock	= false;
			AllowServerConnect	= false;
			LicenseLevel		= UcLicenseLevel.Softphone;
			LoginDeskset		= false;
			EnhancementBundle	= false;
			TrialMode			= false;
			EnableVM			= false;
			AgentMode			= false;
			AbandonedCallback	= false;
			IsAttendant			= false;
			AllowCrm			= false;
			AllowReports		= true;
			AdvancedFeatures	= false;
            IsSupervisor		= false;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Compares every public property, with nothing ignored.
		/// </summary>
		public bool PropertiesEquals(UcUserSetting copy) { return PropertiesEquals(copy, new string[]{}); }

		/// <summary>
		/// Returns false when to is null, because this instance is not null and object equality
		/// then fails. Otherwise each public instance property whose name is not in ignore is read
		/// from both objects. The first mismatch returns false. Names in ignore must match property
		/// names exactly, including case, since List.Contains compares strings ordinally.
		/// </summary>
		public bool PropertiesEquals(UcUserSetting to, params string[] ignore)
		{
			if (to == null)
				return ((object)this).Equals(to);
			
			Type thisType	= GetType();
			List<string> ign = new List<string>(ignore);
			
			foreach(PropertyInfo pi in thisType.GetProperties(BindingFlags.Public | BindingFlags.Instance)) 
			{
				if (!ign.Contains(pi.Name))
				{
					// Values come back boxed, so bools and the enum are separate objects on each
					// side even when equal, and the reference test alone never matches them.
					object thisProp	= thisType.GetProperty(pi.Name).GetValue(this, null);
					object pprop	= thisType.GetProperty(pi.Name).GetValue(to, null);
                    // if not same (not both null and/or have same nulls)
					if (thisProp != pprop && (thisProp == null || !thisProp.Equals(pprop)) )
					{
						// Reached when the references differ and either this side is null or
						// Equals says no. Boxed true against boxed true passes through Equals, and
						// two strings with the same text pass. Null against null passes by
						// reference, but null against an empty string returns false here.
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Copies by reflection onto a new default instance: each public instance property with a
		/// non-null value is read from this object and set on the clone. A null string on this side
		/// leaves the clone with the constructor's empty string, so such a clone fails
		/// PropertiesEquals against its source.
		/// </summary>
		public UcUserSetting Clone()
		{
			UcUserSetting clone = new UcUserSetting();
			Type cType			= GetType();

			// The SetProperty flag does not limit the list to writable properties. Every public
			// property here has a setter, but a get-only public property would make SetValue
			// throw.
			foreach(PropertyInfo pi in cType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty)) 
			{
				object pivalue = pi.GetValue(this, null);
				if (pivalue != null)
				{
					pi.SetValue(clone,pivalue,null);
				}
			}
			return clone;
		}

		#endregion

		#region Conversions
		/// <summary>
		/// Produces the 1 or 0 text used for every flag in ToXml.
		/// </summary>
		private string BoolToString(bool test)
		{
			string val = "0";
			if(test)
				val = "1";
			return val;
		}

		/// <summary>
		/// Builds a fresh CtiUser on each call by assigning its properties from this setting. Some
		/// values are derived rather than copied. Both block options follow AllowMonitorBlock, and
		/// contact and directory editing need AllowSharedEdit and IsAttendant together.
		/// LicenseLevel is cast to its integer, and UniqueID is Index in decimal, so index 7 gives
		/// 7. TrialMode and AbandonedCallback are not assigned.
		/// </summary>
		public CtiUser ToCtiUser()
		{
			CtiUser user			= new CtiUser();
			user.CanBlockDetails	= AllowMonitorBlock;
			// Reads CanBlockDetails, set on the line above, so these two lines must keep this
			// order.
			user.BlockBlfDetails	= user.CanBlockDetails;
			user.CanChat			= AllowIM;
			// A user with AllowSharedEdit but not IsAttendant gets false for both edit rights.
			user.CanEditContacts	= AllowSharedEdit && IsAttendant;
			user.CanEditDirectory	= AllowSharedEdit && IsAttendant;
			user.CanEditPresence	= AllowPresenceChange;
			user.CanMobileAccess	= AllowWeb;
			user.CanSeeBlfDetails	= AllowPhoneMonitor;
			user.IsAgent			= AgentMode;
			user.IsAttendant		= IsAttendant;
			user.MobileLoginID		= UserID;
			user.MobilePassword		= Password;
			// Name prefers the deskset extension and falls back to the softphone one when
			// DesksetExt is null or empty. With both empty, Name takes whatever SoftphoneExt
			// holds.
			if (string.IsNullOrEmpty(DesksetExt))
				user.Name			= SoftphoneExt;
			else
				user.Name			= DesksetExt;
			user.DesksetExtension	= DesksetExt;
			user.SoftphoneExtension	= SoftphoneExt;
			user.AllowClient		= AllowClient;
			user.AllowWeb			= AllowWeb;
			user.LicenseLevel		= (int)LicenseLevel;
			user.AllowPhoneMsg		= AllowPhoneMsg;
			user.LoginDeskset		= LoginDeskset;
			user.EnhancementBundle	= EnhancementBundle;
			user.EnableVoiceMail	= EnableVM;
			user.EnableSharedServices = AllowServerConnect;
			user.RequiresCrm		= AllowCrm;
			user.AllowReports		= AllowReports;
			user.AdvancedFeatures	= AdvancedFeatures;
            user.IsSupervisor       = IsSupervisor;
			user.Index				= Index;
			// Reads user.Index, just set from Index, so this line must stay after that assignment.
			user.UniqueID			= user.Index.ToString();
			return user;
		}
		#endregion

		#region Debug
		public override string ToString()
		{
			return string.Format("[Row {0}] User: {1}\tDeskset: {2}\tSoftphone: {3} ", Index, UserID, DesksetExt, SoftphoneExt);
		}

		/// <summary>
		/// Starts with the ToString line, then adds the password and the flags three per line, each
		/// indented by a tab. AllowCrm, AllowReports, AdvancedFeatures and IsSupervisor are not
		/// included.
		/// </summary>
		public string ToDetails()
		{
			StringBuilder strb = new StringBuilder();
			strb.AppendLine(ToString());
			strb.Append("\tPassword: ");
			strb.AppendLine(Password);
			strb.AppendLine(string.Format("\tAllowClient: {0}\tAllowWeb: {1}\tAllowPhoneMonitor: {2}", AllowClient, AllowWeb, AllowPhoneMonitor));
			strb.AppendLine(string.Format("\tAllowIM: {0}\tAllowSharedEdit: {1}\tAllowPresenceChange: {2}", AllowIM, AllowSharedEdit, AllowPresenceChange));
			strb.AppendLine(string.Format("\tAllowPhoneMsg: {0}\tAllowMonitorBlock: {1}\tAllowServerConnect: {2}", AllowPhoneMsg, AllowMonitorBlock, AllowServerConnect));
			strb.AppendLine(string.Format("\tLicenseLevel: {0}\tLoginDeskset: {1}\tEnhancementBundle: {2}", LicenseLevel, LoginDeskset, EnhancementBundle ));
			strb.AppendLine(string.Format("\tTrialMode: {0}\tEnableVM: {1}\tAgentMode: {2}", TrialMode, EnableVM, AgentMode));
			strb.AppendLine(string.Format("\tAbandonedCallback: {0}\tIsAttendant: {1}",AbandonedCallback, IsAttendant));
			return strb.ToString();
		}
        #endregion

        #region XmlSetting
        /// <summary>
        /// Writes a nested i, then j, then k structure. The outer i carries Index, a single j has
        /// ordinal 0, and 21 k elements inside it hold ordinals 0 to 20. Values are identified only
        /// by ordinal, so the pairing of ordinal and property lives in the order of these calls,
        /// and reordering them changes what each ordinal holds.
        /// </summary>
        public string ToXml()
        {
            string retval = string.Empty;

            StringWriter strWriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(strWriter);
            writer.WriteStartElement("i");
                writer.WriteAttributeString("i", Index.ToString());
                writer.WriteStartElement("j");
                    writer.WriteAttributeString("j", "0");
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "0");
                        // UserID and Password at ordinals 0 and 1, and the two extensions at 4 and
                        // 5, are written as plain text. Flags go through BoolToString.
                        writer.WriteString(UserID);
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "1");
                        writer.WriteString(Password);
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "2");
                        writer.WriteString(BoolToString(AllowClient));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "3");
                        writer.WriteString(BoolToString(AllowWeb));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "4");
                        writer.WriteString(DesksetExt);
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "5");
                        writer.WriteString(SoftphoneExt);
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "6");
                        writer.WriteString(BoolToString(AllowIM));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "7");
                        writer.WriteString(BoolToString(AllowSharedEdit));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "8");
                        writer.WriteString(BoolToString(AllowPresenceChange));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "9");
                        writer.WriteString(BoolToString(AllowPhoneMsg));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "10");
                        writer.WriteString(BoolToString(AllowPhoneMonitor));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "11");
                        writer.WriteString(BoolToString(AllowMonitorBlock));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "12");
                        writer.WriteString(BoolToString(AllowServerConnect));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "13");
                        // LicenseLevel is written as its underlying integer, so the default
                        // Softphone appears as that member's number, not its name.
                        writer.WriteString(Convert.ToInt32(LicenseLevel).ToString());
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "14");
                        writer.WriteString(BoolToString(LoginDeskset));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "15");
                        // Ordinal 15 holds IsAttendant, which sits between LoginDeskset and
                        // TrialMode here, unlike its place in the property list.
                        writer.WriteString(BoolToString(IsAttendant));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "16");
                        writer.WriteString(BoolToString(TrialMode));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "17");
                        writer.WriteString(BoolToString(EnableVM));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "18");
                        writer.WriteString(BoolToString(AgentMode));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "19");
                        writer.WriteString(BoolToString(AbandonedCallback));
                    writer.WriteEndElement();
                    writer.WriteStartElement("k");
                        writer.WriteAttributeString("k", "20");
                        // AllowCrm closes the list at ordinal 20. EnhancementBundle, AllowReports,
                        // AdvancedFeatures and IsSupervisor get no element in this output.
                        writer.WriteString(BoolToString(AllowCrm));
                    writer.WriteEndElement();
                writer.WriteEndElement();
            writer.WriteEndElement();
            // Flush before reading strWriter, so the closing elements are included in the returned
            // text.
            writer.Flush();
            retval = strWriter.ToString();
            return retval;
        }
        #endregion
    }
}
