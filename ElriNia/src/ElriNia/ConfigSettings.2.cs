/*
 * Keeps the settings of a phone system client: voice mail and server address values, trunk access
 * and dialing plan values, paging zone counts, a table of feature access codes that differs by PBX
 * type, BLF groups and device descriptors, plus a country code list read from an embedded XML
 * resource. Each constructor picks a PBX type, fills the feature code table with that type's
 * defaults and then loads the country codes. The static Load first tries XmlSerializer, which
 * reads the format SaveSettings writes. Any other XML is walked element by element, and
 * startElement overwrites only the values whose attributes are present. LoadSettings applies that
 * tag format on top of an existing instance, and SaveSettings writes the public read/write
 * properties back out, leaving the country codes out.
 */
using System;
using System.IO;
using TorvoTix.UdpEvent;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

namespace ElriNia
{
	/// <summary>
	/// Two load paths fill the same fields: XmlSerializer goes through the public read/write
	/// properties, while the tag parser writes the internal fields directly. This means a value
	/// with no public setter can only come from the tag format.
	/// </summary>
	[Serializable()]
	public class ConfigSettings
	{
        #region Constants 

        /// <summary>
        /// Element and attribute names that startElement compares with string.Equals, so a tag in
        /// the XML must match these exactly, including case.
        /// </summary>
        private const string CONFIG_TAG = "TapiConfig";
		private const string HEADSET_TAG = "HeadsetKey";
		private const string DEV_LIST_TAG = "DeviceList";
		private const string DEVICE_TAG = "Device";
		private const string ENABLED_TAG = "Enabled";
		private const string DISPLAY_TAG = "HasDisplay";
		private const string LOCAL_TAG = "Local";
		private const string EXTENDED_TAG = "Extended";
		private const string BLF_GROUP_TAG = "BlfGroup";
		private const string LAMP_TAG = "Lamp";
		private const string NAME_TAG = "Name";
		private const string ID_TAG = "ID";
		private const string NUMBER_TAG = "Number";
		private const string EXTENSION_TAG = "Extension";
		private const string BELNETIA_ADDRESS_TAG = "BelnetiaAddress";
		private const string BELNETIA_PORT_TAG = "BelnetiaPort";
		private const string ICM_TAG = "ICM";
		private const string LABEL_TAG = "Label";
		private const string DIRECTORY_TAG = "Directory";
		private const string TYPE_TAG = "Type";
		private const string LOCATION_TAG = "Location";
		private const string CDATA_TOKEN = "CDATA";
		private const string EMPTY_STRING = "";
		// saved settings
		private const string VOICE_MAIL_TAG = "VoiceMail";
		/// <summary>
		/// Has the same text as ENABLED_TAG, but it is read only as an attribute of the VoiceMail
		/// element, while ENABLED_TAG is read on Device elements.
		/// </summary>
		private const string VMAIL_ENABLED_TAG = "Enabled";
		private const string TERMINATOR_TAG = "Terminator";
		private const string DIAL_TERM_TAG = "DialTerminator";
		private const string SPEED_DIAL_TAG = "SpeedDial";
		private const string EMERGENCY_NUMBER = "EmergencyNumber";
		private const string DIAL_RULE = "DialingRule";
		private const string PLAN_LENGTH = "PlanLength";
		private const string FEATURE_TAG = "Feature";
		private const string ALLOW_COMMAS = "AllowCommas";
		private const string USE_PARK = "UseParkForHold";
		private const string MASK_LIST = "PhoneMasks";
		private const string PHONE_MSG_TAG = "PhoneMessaging";
		private const string RING_MSG = "RingOnMsg";
		private const string PAGING_ZONES_TAG = "PagingZones";
		private const string INT_ZONE = "Internal";
		private const string EXT_ZONE = "External";
		private const string COMBINED_ZONE = "Combined";
		/// <summary>
		/// Kept as a string because BelnetiaPort is a string property and the VoiceMail attribute
		/// is copied without parsing.
		/// </summary>
		private const string DEFAULT_BELNETIA_PORT = "1024";

		/// <summary>
		/// The voice mail and Belnetia fields below are overwritten only by attributes of a
		/// VoiceMail element; an attribute that is left out keeps its default.
		/// </summary>
		internal bool m_vmailEnabled = false;
		internal string m_vmailPilot = string.Empty;
		internal string m_vmailTerm = "7";

		internal string m_belnetiaAddress = string.Empty;
		internal string m_belnetiaPort = DEFAULT_BELNETIA_PORT;

		internal string m_localAccess = "9";
		internal string m_longDistAccess = "8";
		internal int m_dialPlanLen = 3;

		internal string m_emgNumber = "911";
		internal string m_areaCode = null;
		/// <summary>
		/// Carries the most recent BlfGroup element from one startElement call to the next, so that
		/// later Lamp elements are added to that group.
		/// </summary>
		internal BlfGroup curGroup = null;

		/// <summary>
		/// Defaults that stand until a PagingZones element supplies Internal, External or Combined
		/// counts.
		/// </summary>
		internal int m_intPageZones = 9;
		internal int m_extPageZones = 9;
		internal int m_combPageZones = 8;

		internal bool m_allowCommas = false;
		internal bool m_usePark = false;
		internal bool m_ringMsg = true;
		
		/// <summary>
		/// Holds the raw rule strings, and m_dialRuleList holds one DialRule per string in the same
		/// order; both the DialingRules setter and the DialingRule tag keep the two in step.
		/// </summary>
		internal string[] m_dialRules = new string[0];
		/// <summary>
		/// Left out of runtime serialization, since the rule strings in m_dialRules are the stored
		/// form.
		/// </summary>
		[field: NonSerializedAttribute]
		internal List<DialRule> m_dialRuleList = new List<DialRule>();

		internal ForwardingMode[] m_fwdModeList = new ForwardingMode[0];
		internal ForwardingMode m_dndMode = new ForwardingMode(ForwardModes.Unconditional);

		internal FeatureCode[] m_featureCodeList = new FeatureCode[0];
		/// <summary>
		/// Stays null until LoadCountryCodes runs in the constructor, and SaveSettings sets it to
		/// null for the duration of a save.
		/// </summary>
		internal CountryCodeList  m_ccList = null;

		/// <summary>
		/// BLF groups are looked up by UniqueID and devices by name; the tag parser and
		/// UpdateBlfGroup reuse an existing entry instead of adding a second one.
		/// </summary>
		internal BlfGroupList m_allBlfGroups = new BlfGroupList();
		internal DeviceDescriptorList m_devCache = new DeviceDescriptorList();
		internal bool m_beepRecord = true;
		internal bool m_useBlind = true;
		internal bool m_showAllInbound = true;
		internal string m_maskList = string.Empty;

		#endregion

		#region Constructors

		/// <summary>
		/// Passes isJapan as true, so an instance made without arguments, including one made by
		/// XmlSerializer during Load, starts with the Japan feature codes. Deserialized values then
		/// replace them.
		/// </summary>
		public ConfigSettings() : this(true, false)
		{
		}
		public ConfigSettings(PbxType pbx)
		{
			InitializeFeatures(pbx);
			LoadCountryCodes();
		}
		/// <summary>
		/// isJapan takes priority over isAspire; see InitializeFeatures(bool, bool) for the mapping
		/// to a PBX type.
		/// </summary>
		public ConfigSettings(bool isJapan, bool isAspire)
		{
			InitializeFeatures(isJapan,isAspire);
			LoadCountryCodes();
		}

		/// <summary>
		/// Maps the two flags onto PbxType: isJapan gives Japan whatever isAspire is, isAspire
		/// alone gives UX5000, and neither gives SV8100.
		/// </summary>
		public void InitializeFeatures(bool isJapan, bool isAspire)
		{
			PbxType pbx = PbxType.SV8100;
			if ( isJapan)
			{
				pbx = PbxType.Japan;
			} 
			else if (isAspire)
			{
				pbx = PbxType.UX5000;
			}
			InitializeFeatures(pbx);
		}

		/// <summary>
		/// Rebuilds m_featureCodeList from scratch, so any access codes loaded earlier are lost.
		/// Each entry gets a description, which the Feature tag later matches on, and an access
		/// code chosen by pbx. The order of entries is fixed, but the count depends on pbx because
		/// some entries are added only for certain types.
		/// </summary>
		public void InitializeFeatures(PbxType pbx)
		{
			// Collects entries in an ArrayList first because the final count is known only after
			// the conditional entries are added.
			ArrayList list = new ArrayList();
			FeatureCode code = new FeatureCode(FeatureCodes.BackgroundMusic, "BackgroundMusic", true);
			// Each block follows the same pattern: create the entry, choose its code by testing
			// pbx against groups of types, then append it. For example, SV8100 matches none of the
			// tests here, so BackgroundMusic gets "725", while SL_Other gets "825".
			if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "825";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "918";
			else
				code.AccessCode = "725";
			list.Add(code);

			code = new FeatureCode(FeatureCodes.BargeIn, "Barge In", true);
			if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "810";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "808";
			else
				code.AccessCode = "710";
			list.Add(code);

			// Only UX5000 gets these two forwarding entries, so GetCode for them returns null for
			// every other PBX type.
			if ( pbx == PbxType.UX5000)
			{
				code = new FeatureCode(FeatureCodes.CallForward, "Call Forwarding", true);
				code.AccessCode = "*2";
				list.Add(code);

				code = new FeatureCode(FeatureCodes.FwdOffPremise, "Call Forward Off Premise", true);
				code.AccessCode = "*4";
				list.Add(code);
			}

			code = new FeatureCode(FeatureCodes.CallForwardAll, "CallForwardAll", true);
			if (pbx == PbxType.Japan)
				code.AccessCode = "901";
			else if ( pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "848";
			else
				code.AccessCode = "741";
			list.Add(code);
			
			// Unlike the neighbouring forwarding entries, Europe and the SL types differ here:
			// Europe gets "843", SL_Europe and SL_Other get "#1", and UX5000 falls through to
			// "742".
			code = new FeatureCode(FeatureCodes.CallForwardBusy, "CallForwardBusy", true);
			if (pbx == PbxType.Japan)
				code.AccessCode = "902";
			else if (pbx == PbxType.Europe)
				code.AccessCode = "843";
			else if ( pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other)
				code.AccessCode = "#1";
			else
				code.AccessCode = "742";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.CallForwardNoAns, "CallForwardNoAnswer", true);
			if (pbx == PbxType.Japan)
				code.AccessCode = "903";
			else if ( pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "845";
			else
				code.AccessCode = "743";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.CallForwardBNA, "CallForwardBusyNoAnswer", true);
			if (pbx == PbxType.Japan)
				code.AccessCode = "904";
			else if ( pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "844";
			else
				code.AccessCode = "744";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.CallForwardRing, "CallForwardBothRinging", true);
			if (pbx == PbxType.Japan)
				code.AccessCode = "905";
			else if ( pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "842";
			else
				code.AccessCode = "745";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.CampOn, "Camp On", true);
			if (pbx == PbxType.Japan)
				code.AccessCode = "804";
			else if ( pbx == PbxType.UX5000 )
				code.AccessCode = "850";
			else if ( pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "850";
			else
				code.AccessCode = "750";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.CampOnCancel, "Camp On Cancel", true);
			if (pbx == PbxType.Japan)
				code.AccessCode = "805";
			else if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "870";
			else
				code.AccessCode = "770";
			list.Add(code);
		
			// Sets a common code first and then overrides it only for Japan and Europe, so every
			// other type keeps "**".
			code = new FeatureCode(FeatureCodes.DirectedCallPickup, "Directed Call Pickup", true, true, true);
			code.AccessCode = "**";
			if ( pbx == PbxType.Japan )
				code.AccessCode = "829";
			else if ( pbx == PbxType.Europe )
				code.AccessCode = "715";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.DoNotDisturb, "Do Not Disturb", true);
			if (pbx == PbxType.Japan)
				code.AccessCode = "908";
			else if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "847";
			else
				code.AccessCode = "747";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.DoorBox, "Door Box", true);
			if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "802";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "836";
			else
				code.AccessCode = "702";
			list.Add(code);
		
			// Australia shares "#0" with SL_Europe here, while UX5000 and SL_Other fall through to
			// "#9".
			code = new FeatureCode(FeatureCodes.TrunkAccess, "Trunk Access", true);
			if (pbx == PbxType.Japan)
				code.AccessCode = "815";
			else if ( pbx == PbxType.Europe )
				code.AccessCode = "805";
			else if ( pbx == PbxType.Australia || pbx == PbxType.SL_Europe )
				code.AccessCode = "#0";
			else
				code.AccessCode = "#9";
			list.Add(code);
			
			// There is no final else, so for types not listed (such as SV8100 or Australia) the
			// access code stays at whatever the FeatureCode constructor sets.
			code = new FeatureCode(FeatureCodes.ForceTrunkDisconnect, "Force Trunk Disconnect", true);
			if (pbx == PbxType.UX5000)
				code.AccessCode = "*3";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "*26";
			else if ( pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "724";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.GeneralMessage, "General Message", true);
			if ( pbx == PbxType.UX5000 )
				code.AccessCode = "112";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "*22";
			else if ( pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "712";
			else
				code.AccessCode = "612";
			list.Add(code);

			code = new FeatureCode(FeatureCodes.CallPickup, "Group Call Pickup", true, true, false);
			code.AccessCode = "*#";
			if ( pbx == PbxType.Japan )
				code.AccessCode = "827";
			else if ( pbx == PbxType.Europe )
				code.AccessCode = "867";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.GroupCallPickup, "Pickup Other Group", true, true, false);
			if (pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "869";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "828";
			else
				code.AccessCode = "769";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.GroupPickupSpecified, "Call Pickup Specific Group", true, true, true);
			if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "868";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "826";
			else
				code.AccessCode = "768";
			list.Add(code);
		
			code = new FeatureCode(FeatureCodes.LastNumberRedial, "Last Number Redial", true);
			if ( pbx == PbxType.UX5000 )
				code.AccessCode = "815";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "812";
			else if ( pbx == PbxType.Europe || pbx == PbxType.Australia )
				code.AccessCode = "816";
			else
				code.AccessCode = "#5";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.MeetMePageJoinExternal, "External Meet Me Page Join", true);
			if (pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other)
				code.AccessCode = "865";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "822";
			else
				code.AccessCode = "765";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.MeetMePageJoinInternal, "Internal Meet Me Page Join", true);
			if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "864";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "821";
			else
				code.AccessCode = "764";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.MessageWaitingSet, "Message Waiting Set", true);
			if ( pbx == PbxType.UX5000 )
				code.AccessCode = "716";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "*16";
			else if ( pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "726";
			else
				code.AccessCode = "626";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.MessageWaitingReset, "Message Waiting Reset", true);
			if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "871";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "911";
			else
				code.AccessCode = "771";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.NightService, "Night Service", true);
			if ( pbx == PbxType.UX5000 )
				code.AccessCode = "818";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "*01";
			else if ( pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "818";
			else
				code.AccessCode = "718";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.OffHookSignaling, "Offhook Signaling", true);
			if ( pbx == PbxType.UX5000 )
				code.AccessCode = "809";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "803";
			else if ( pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "809";
			else
				code.AccessCode = "709";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.PagingExternal, "External Page", true);
			if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "803";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "820";
			else
				code.AccessCode = "703";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.PagingInternal, "Internal Page", true);
			if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "801";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "819";
			else
				code.AccessCode = "701";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.PagingCombined, "Combined Page", true);
			code.AccessCode = "*1";
			if (pbx == PbxType.Japan)
				code.AccessCode = "824";
			else if ( pbx == PbxType.Europe )
				code.AccessCode = "751";
			list.Add(code);

			// Also has no final else, so UX5000 and SV8100 keep the constructor's access code for
			// this entry.
			code = new FeatureCode(FeatureCodes.CustomMessage, "Select Custom Message", true);
			if (pbx == PbxType.Japan)
				code.AccessCode = "914";
			else if ( pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "836";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.RingTone, "Select Ring Tone", true);
			if ( pbx == PbxType.UX5000 || pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "820";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "920";
			else
				code.AccessCode = "720";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.VoiceMailLocal, "Voice Mail", true);
			if ( pbx == PbxType.UX5000 )
				code.AccessCode = "*8";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "839";
			else if ( pbx == PbxType.Europe )
				code.AccessCode = "717";
			else
				code.AccessCode = "*8";
			list.Add(code);
			
			// Japan gets no VoiceMailTransfer entry at all. Europe and Australia get one with an
			// empty access code.
			if ( pbx != PbxType.Japan )
			{
				code = new FeatureCode(FeatureCodes.VoiceMailTransfer, "Voice Mail Transfer", true);
				if ( pbx == PbxType.Europe || pbx == PbxType.Australia )
					code.AccessCode = "";
				else if ( pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
					code.AccessCode = "5";
				else
					code.AccessCode = "8";
				list.Add(code);				
			}
			
			code = new FeatureCode(FeatureCodes.VoiceOver, "Voice Over", true);
			if ( pbx == PbxType.UX5000 )
				code.AccessCode = "890";
			else if (pbx == PbxType.Japan)
				code.AccessCode = "841";
			else if ( pbx == PbxType.Europe || pbx == PbxType.Australia || pbx == PbxType.SL_Europe || pbx == PbxType.SL_Other )
				code.AccessCode = "890";
			else
				code.AccessCode = "690";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.VoiceOverOneDigit, "1-Digit Voice Over", true);
			// The >= test compares the underlying enum values, so Japan and every PbxType member
			// declared after it get "6". Reordering PbxType changes which types fall into this
			// branch.
			if ( pbx == PbxType.SL_Other || pbx >= PbxType.Japan )
				code.AccessCode = "6";
			else
				code.AccessCode = "";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.SwitchVoiceSignaling, "Switch Voice Signaling", true);
			// Other types keep the constructor's access code, because no else branch is given.
			if ( pbx == PbxType.SL_Other || pbx >= PbxType.Japan )
				code.AccessCode = "1";
			list.Add(code);

			// Japan and Europe both override the common "#6" with the same code.
			code = new FeatureCode(FeatureCodes.Park, "Park", true);
			code.AccessCode = "#6";
			if ( pbx == PbxType.Japan )
				code.AccessCode = "831";
			else if ( pbx == PbxType.Europe )
				code.AccessCode = "831";
			list.Add(code);
			
			code = new FeatureCode(FeatureCodes.Unpark, "Unpark", true);
			code.AccessCode = "*6";
			if ( pbx == PbxType.Japan )
				code.AccessCode = "832";
			else if ( pbx == PbxType.Europe )
				code.AccessCode = "861";
			list.Add(code);

			// Copies the collected entries into a typed array, which is what AllFeatureCodes
			// exposes and what GetCode and the Feature tag scan.
			m_featureCodeList = new FeatureCode[list.Count];
			for ( int i = 0 ; i < list.Count ; i++ )
			{
				m_featureCodeList[i] = (FeatureCode) list[i];
			}
		}
		/// <summary>
		/// Replaces m_ccList with an empty list first, so callers get a non-null list even when the
		/// resource is missing or cannot be read.
		/// </summary>
		internal virtual void LoadCountryCodes()
		{
			m_ccList = new CountryCodeList();
			try 
			{
				Assembly a = Assembly.GetExecutingAssembly();
				// The resource name is the default namespace plus the file name; if it does not
				// match an embedded resource, the stream is null and the empty list is kept.
				Stream s = a.GetManifestResourceStream("ElriNia.CountryCodes.xml");
				if (s != null)
				{
					XmlSerializer formatter = new XmlSerializer(m_ccList.GetType());
					m_ccList = (CountryCodeList)formatter.Deserialize(s);
				}
			}
			catch (Exception ex) 
			{
				// A deserialization error is only logged, and the empty list assigned above
				// remains.
				LogUtil.Log("LoadCountryCodes Error: " + ex.Message);
			}
		}
		#endregion

		#region Adapter accessor methods

		/// <summary>
		/// These public read/write properties are what XmlSerializer reads and writes in Load and
		/// SaveSettings. Values with no such property are not part of that format.
		/// </summary>
		public virtual bool VoiceMailEnabled
		{
			get{return m_vmailEnabled;}
			set{m_vmailEnabled = value;}
		}
		public virtual string VoiceMailPilot
		{
			get {return m_vmailPilot;}
			set {m_vmailPilot = value;}
		}

		public virtual string BelnetiaAddress
		{
			get { return m_belnetiaAddress; }
			set { m_belnetiaAddress = value; }
		}
		public virtual string BelnetiaPort
		{
			get { return m_belnetiaPort; }
			set { m_belnetiaPort = value; }
		}
		public virtual int InternalPagingZones
		{
			get { return m_intPageZones; }
			set { m_intPageZones = value; }
		}
		public virtual int ExternalPagingZones
		{
			get { return m_extPageZones; }
			set { m_extPageZones = value; }
		}
		public virtual int CombinedPagingZones
		{
			get { return m_combPageZones; }
			set { m_combPageZones = value; }
		}
		public virtual string PhoneNumberMasks
		{
			get { return m_maskList; }
			set { m_maskList = value; }
		}
		/// <summary>
		/// The setter replaces the strings and rebuilds m_dialRuleList from them. For example,
		/// assigning two strings leaves exactly two DialRule objects, whatever the list held
		/// before. A null array throws at m_dialRules.Length after m_dialRules has already been set
		/// to null.
		/// </summary>
		public virtual string[] DialingRules
		{
			get {return m_dialRules;}
			set 
			{
				m_dialRules = value;
				m_dialRuleList.Clear();
				for ( int i = 0 ; i < m_dialRules.Length ; i ++ )
				{
					m_dialRuleList.Add(new DialRule(m_dialRules[i]));
				}
			}
		}
		/// <summary>
		/// Returns the live list, so changes made by a caller are not reflected in DialingRules.
		/// </summary>
		public virtual List<DialRule> DialRuleList
		{
			get 
			{
				return m_dialRuleList;
			}
		}
		public virtual string EmergencyNumber
		{
			get {return m_emgNumber;}
			set {m_emgNumber = value;}
		}

		public virtual int DialPlanLength
		{
			get {return m_dialPlanLen;}
			set {m_dialPlanLen = value;}
		}
		public virtual string LocalTrunkAccess
		{
			get {return m_localAccess;}
			set {m_localAccess = value;}
		}
		public virtual bool AllowCommas
		{
			get { return m_allowCommas; }
			set { m_allowCommas = value; }
		}

		public virtual bool UseParkForHold
		{
			get { return m_usePark; }
			set { m_usePark = value; }
		}
		public virtual bool RingOnMsg
		{
			get { return m_ringMsg; }
			set { m_ringMsg = value; }
		}
		public virtual bool RecordConfirmTone
		{
			get { return m_beepRecord; }
			set { m_beepRecord = value; }
		}
		public virtual bool UseBlindTransfer
		{
			get { return m_useBlind; }
			set { m_useBlind = value; }
		}
		public virtual bool ShowAllInbound
		{
			get { return m_showAllInbound; }
			set { m_showAllInbound = value; }
		}
		public virtual ForwardingMode[] ForwardModeList
		{
			get{return m_fwdModeList;}
			set {m_fwdModeList = value;}
		}

		public virtual FeatureCode[] AllFeatureCodes
		{
			get {return m_featureCodeList;}
			set {m_featureCodeList = value;}
		}
		/// <summary>
		/// Linear scan that returns the first entry whose Feature matches, or null when none does,
		/// for example CallForward on any type other than UX5000.
		/// </summary>
		public FeatureCode GetCode(FeatureCodes feature)
		{
			for ( int i = 0 ; i < m_featureCodeList.Length ; i ++ )
			{
				if ( m_featureCodeList[i].Feature == feature)
					return m_featureCodeList[i];
			}
			return null;
		}

		public virtual CountryCodeList CountryCodes
		{
			get{return m_ccList;}
			set {m_ccList = value;}
		}
		public virtual BlfGroupList BlfGroups
		{
			get {return m_allBlfGroups;}
			set {m_allBlfGroups = value;}
		}
		public virtual DeviceDescriptorList DefinedDevices
		{
			get {return m_devCache;}
			set {m_devCache = value;}
		}
		/// <summary>
		/// Matches groups by UniqueID. An existing group is updated in place, taking the incoming
		/// DeviceNames collection by reference and the new Name, so code that holds the old group
		/// object sees the change. An unknown ID adds the given object itself.
		/// </summary>
		public virtual void UpdateBlfGroup(BlfGroup group)
		{
			BlfGroup aGroup = m_allBlfGroups.Find(group.UniqueID);
			if ( aGroup == null )
			{
				m_allBlfGroups.Add(group);
			}
			else
			{
				aGroup.DeviceNames = group.DeviceNames;
				aGroup.Name = group.Name;
			}
		}
		public virtual void RemoveBlfGroup(string groupID)
		{
			BlfGroup aGroup = m_allBlfGroups.Find(groupID);
			if ( aGroup != null )
			{
				m_allBlfGroups.Remove(aGroup);
			}
		}
		/// <summary>
		/// Goes through UpdateBlfGroup, so adding a group whose UniqueID already exists updates
		/// that group instead of adding a duplicate.
		/// </summary>
		public virtual void AddBlfGroup(BlfGroup group)
		{
			this.UpdateBlfGroup(group);
		}
		public virtual void SetBlfAllowed(string deviceName, bool enabled)
		{
			return;
		}
		/// <summary>
		/// Same first-match search as GetCode, but any exception during the scan, such as from a
		/// null entry, is swallowed, and the method returns null or the match found so far.
		/// </summary>
		public FeatureCode GetFeatureCode(FeatureCodes code)
		{
			FeatureCode ref_code = null;
			try
			{
				for ( int i = 0 ; i < m_featureCodeList.Length ; i ++ )
				{
					if (m_featureCodeList[i].Feature == code)
					{
						ref_code = m_featureCodeList[i];
						break;
					}
				}
			} 
			catch {}
			return ref_code;
		}
		#endregion

		#region Config Loading/Saving
		/// <summary>
		/// This is the static load method.  It will create an instance of this class and return
		/// a new configuration object.  If there is an error in the configuration a new one
		/// will be returned.
		/// </summary>
		/// <param name="configFile">full path to the configuration file</param>
		/// <returns></returns>
		public static ConfigSettings Load(string configFile)
		{
			// Resolves to one of three results: the deserialized object, a new default instance
			// filled by the tag parser, or a new default instance when anything throws.
			ConfigSettings ret_ref = null;
			try
			{
				FileStream stream  = File.OpenRead(configFile);
				StreamReader reader = new StreamReader(stream);
				XmlSerializer serializer = new XmlSerializer(typeof(ConfigSettings));
				XmlTextReader factory = new XmlTextReader(reader);
				// With no resolver, external resources such as DTDs are not fetched while the XML
				// is read.
				factory.XmlResolver = null;
				// CanDeserialize is true when the root element is the one XmlSerializer writes for
				// ConfigSettings, which is the case for files written by SaveSettings. Any other
				// root is handed to the tag parser.
				if (serializer.CanDeserialize(factory))
				{
					ret_ref = serializer.Deserialize(factory) as ConfigSettings;
				}
				else
				{
					// Starts from the defaults of the parameterless constructor, including the
					// Japan feature codes, and lets the tags overwrite individual values.
					ret_ref = new ConfigSettings();
					ret_ref.Load(factory);
				}
				factory.Close();
				reader.Close();
				stream.Close();
			}
			catch (Exception ex)
			{
				LogUtil.Log("Config Parse Exception: {0}", ex.Message);
				// Any partly loaded result is discarded, so a single bad attribute, such as a
				// non-boolean Enabled value on VoiceMail, yields all-default settings.
				ret_ref = new ConfigSettings();
			}
			return ret_ref;
		}
		/// <summary>
		/// This loads the specified XML stream.  It will throw Exceptions if any errors are encountered in
		/// the configuration
		/// </summary>
		/// <param name="factory"></param>
		public virtual void Load(XmlTextReader factory)
		{
			// Visits every element in document order, whatever its depth, so nesting is not
			// checked. A Lamp tag belongs to whichever BlfGroup tag came before it, not to its
			// parent element.
			while ( factory.Read() )
			{
				if ( factory.NodeType == XmlNodeType.Element)
					startElement(factory);
			}
		}
		/// <summary>
		/// Loads the specified configuration file into the existing class.
		/// </summary>
		/// <param name="configFile"></param>
		public virtual void LoadSettings(string configFile)
		{
			// A missing file leaves the instance unchanged. If parsing throws partway through, the
			// elements already applied stay applied and the error is only logged.
			if ( File.Exists(configFile))
			{
				try
				{
					FileStream stream = File.OpenRead(configFile);
					StreamReader reader = new StreamReader(stream);
					XmlTextReader factory = new XmlTextReader(reader);
					factory.XmlResolver = null;
					Load(factory);
					factory.Close();
					reader.Close();
					stream.Close();
				}
				catch (Exception ex)
				{
					LogUtil.Log("Config Parse Exception: {0}", ex.Message);
				}		
			} 
		}
		/// <summary>
		/// Handles one element at a time by its tag name; unrecognised tags are ignored.
		/// Boolean.Parse in the VoiceMail and PhoneMessaging branches throws on values other than
		/// true or false in any case, and that exception ends the whole Load.
		/// </summary>
		private void startElement(XmlTextReader reader)
		{
			string value = null;
			string deviceName = null;
			string deviceLabel = null;
			string tag_name = reader.Name;
			if ( tag_name.Equals(VOICE_MAIL_TAG))
			{
				value = reader.GetAttribute(VMAIL_ENABLED_TAG);
				if ( value != null)
					m_vmailEnabled = Boolean.Parse(value);

				value = reader.GetAttribute(EXTENSION_TAG);
				if ( value != null)
					m_vmailPilot = value;

				value = reader.GetAttribute(TERMINATOR_TAG);
				if ( value != null )
					m_vmailTerm = value;

				value = reader.GetAttribute(BELNETIA_ADDRESS_TAG);
				if ( value != null)
					m_belnetiaAddress = value;

				value = reader.GetAttribute(BELNETIA_PORT_TAG);
				if ( value != null)
					m_belnetiaPort = value;
			}
			else if ( tag_name.Equals(FEATURE_TAG))
			{
				value = reader.GetAttribute(NUMBER_TAG);
				string label = reader.GetAttribute(LABEL_TAG);
				// Both attributes must be present. The label is compared exactly against each
				// entry's description, and the first match gets the new code. For example, a
				// Feature tag with Label "Park" and Number "#7" sets Park's access code, while an
				// unknown label changes nothing.
				if ( label != null && value != null )
				{
					for ( int i = 0 ; i < m_featureCodeList.Length ; i ++ )
					{
						if (m_featureCodeList[i].Description.Equals(label))
						{
							m_featureCodeList[i].AccessCode = value;
							break;
						}
					}
				}
			}
			else if ( tag_name.Equals(PLAN_LENGTH))
			{
				// Each attribute of this element is parsed on its own, so a bad PlanLength Number
				// is logged and the remaining attributes are still read. A bad boolean is silently
				// ignored.
				value = reader.GetAttribute(NUMBER_TAG);
				if ( value != null )
				{
					try 
					{
						m_dialPlanLen = Int32.Parse(value);
					} 
					catch (Exception ex)
					{
						LogUtil.Log(DateTime.Now.ToLongTimeString() + " Dial Plan Exception: " + ex.Message);
					}
				}
				value = reader.GetAttribute(ALLOW_COMMAS);
				if ( value != null )
				{
					try
					{
						m_allowCommas = Boolean.Parse(value);
					}
					catch {}
				}
				value = reader.GetAttribute(USE_PARK);
				if ( value != null )
				{
					try
					{
						m_usePark = Boolean.Parse(value);
					}
					catch {}
				}
				value = reader.GetAttribute(MASK_LIST);
				if ( value != null )
					m_maskList = value;
			}
			else if ( tag_name.Equals(PHONE_MSG_TAG))
			{
				value = reader.GetAttribute(RING_MSG);
				if ( value != null )
					m_ringMsg = Boolean.Parse(value);
			}
			else if ( tag_name.Equals(PAGING_ZONES_TAG))
			{
				// One try covers all three counts, so an invalid Internal value also skips
				// External and Combined, which keep their previous values.
				try 
				{
					value = reader.GetAttribute(INT_ZONE);
					if ( value != null )
						m_intPageZones = Int32.Parse(value);
					value = reader.GetAttribute(EXT_ZONE);
					if ( value != null )
						m_extPageZones = Int32.Parse(value);
					value = reader.GetAttribute(COMBINED_ZONE);
					if ( value != null )
						m_combPageZones = Int32.Parse(value);
				}
				catch {}
			}
			else if ( tag_name.Equals(EMERGENCY_NUMBER))
			{
				value = reader.GetAttribute(NUMBER_TAG);
				if ( value != null)
					m_emgNumber = value;				
			}
			else if ( tag_name.Equals(DIAL_RULE))
			{
				value = reader.GetAttribute(NUMBER_TAG);
				if ( value != null)
				{
					DialRule rule = new DialRule(value);
					// Rules from the file are added after any rules already in the list and the
					// DialingRules array, so loading twice duplicates them.
					m_dialRuleList.Add(rule);
					Array.Resize(ref m_dialRules, m_dialRules.Length + 1);
					m_dialRules[m_dialRules.Length - 1] = value;
				}
			}
			else if ( tag_name.Equals(DEVICE_TAG))
			{
				// Finds the device by name or creates and registers it. Label, Enabled and
				// HasDisplay are then applied only when present.
				deviceName = reader.GetAttribute(NAME_TAG);
				deviceLabel = reader.GetAttribute(LABEL_TAG);
				value = reader.GetAttribute(ENABLED_TAG);
				if ( deviceName != null)
				{
					DeviceDescriptor device = m_devCache.Find(deviceName);
					if ( device == null )
					{
						device = new DeviceDescriptor();
						m_devCache.Add(device);
						device.Name = deviceName;
					}
					if ( deviceLabel != null )
						device.BlfLabel = deviceLabel;
					// Only a case-insensitive "false" (the text of XmlConvert.ToString(false))
					// changes the flag. For example, "False" disables BLF, while "true" or "no"
					// leaves BlfEnabled as it already was.
					if ( value != null && String.Compare(XmlConvert.ToString(false),value, true) == 0)
						device.BlfEnabled = false;
					value = reader.GetAttribute(DISPLAY_TAG);
					if ( value != null && String.Compare(XmlConvert.ToString(false),value, true) == 0)
						device.HasDisplay = false;
				}
			}
			else if ( tag_name.Equals(BLF_GROUP_TAG))
			{
				// Here the Label attribute becomes the group name and the ID attribute the
				// UniqueID used for lookup.
				deviceName = reader.GetAttribute(LABEL_TAG);
				deviceLabel = reader.GetAttribute(ID_TAG);
				curGroup = m_allBlfGroups.Find(deviceLabel);
				if ( curGroup == null )
				{
					curGroup = new BlfGroup();
					curGroup.UniqueID = deviceLabel;
					m_allBlfGroups.Add(curGroup);
				}
				curGroup.Name = deviceName;
				// Clears the member names of the group so that the Lamp tags that follow rebuild
				// its membership instead of adding to it.
				curGroup.DeviceNames.Clear();
			}
			else if ( tag_name.Equals(LAMP_TAG))
			{
				deviceLabel = reader.GetAttribute(LABEL_TAG);
				// A Lamp tag that comes before any BlfGroup tag, or has no Label, is ignored.
				if ( deviceLabel != null && curGroup != null )
				{
					bool found = false;
					// Skips names already in the group, comparing without regard to case, so
					// "Desk1" and "DESK1" count once.
					foreach (string str in curGroup.DeviceNames)
					{
						if ( String.Compare(str, deviceLabel, true) == 0)
						{
							found = true;
							break;
						}
					}
					if (!found)
						curGroup.DeviceNames.Add(deviceLabel);
				}
			}
		}

		/// <summary>
		/// Saves the current settings to the specified config file.
		/// </summary>
		/// <param name="configFile"></param>
		public virtual void SaveSettings(string configFile)
		{
			// Saves the country code list aside and sets the field to null, so XmlSerializer
			// leaves it out of the written settings. It is put back on both the success and the
			// failure path.
			CountryCodeList codes = m_ccList;
			m_ccList = null;
			try 
			{
				StreamWriter sw =File.CreateText(configFile);
				XmlTextWriter writer = new XmlTextWriter(sw);
				XmlSerializer x = new XmlSerializer(this.GetType());
				// Writes through the StreamWriter from File.CreateText, which replaces any
				// existing file content.
				x.Serialize(sw,this);
				sw.Flush();
				sw.Close();
				m_ccList = codes;
			}
			catch (Exception ex) 
			{
				LogUtil.Log("Exception saving settings = " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
			// Runs after the catch as well, so the country codes come back even when the save
			// threw.
			m_ccList = codes;
		}	
		#endregion
	}

}
