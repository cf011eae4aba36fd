/*
 * Holds a phone system's client configuration: voice mail, dialing rules, paging zone counts,
 * feature access codes, busy-lamp groups, device descriptors and a country code list. The
 * constructors fill defaults, and the feature code table depends on the PBX type. A file written
 * by SaveSettings through XmlSerializer is read back by the static Load. Any other layout goes
 * through an element-by-element parser, startElement, which changes only the fields whose
 * attributes are present. The country code list comes from an embedded resource and is left out of
 * saved files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ElriNia
{
  [Serializable]
  public class ConfigSettings
  {
    #region XML Token Strings

    /// <summary>
    /// Element and attribute names the element-by-element parser compares with a case-sensitive
    /// String.Equals, so "feature" would not match FEATURE_TAG. ENABLED_TAG and VMAIL_ENABLED_TAG
    /// share the same text and are told apart only by the element that carries them.
    /// </summary>
    private const string CONFIG_TAG		= "TapiConfig";
    private const string HEADSET_TAG	= "HeadsetKey";
    private const string DEV_LIST_TAG	= "DeviceList";
    private const string DEVICE_TAG		= "Device";
    private const string ENABLED_TAG	= "Enabled";
    private const string DISPLAY_TAG    = "HasDisplay";
    private const string LOCAL_TAG		= "Local";
    private const string EXTENDED_TAG	= "Extended";
    private const string BLF_GROUP_TAG	= "BlfGroup";
    private const string LAMP_TAG		= "Lamp";
    private const string NAME_TAG		= "Name";
    private const string ID_TAG			= "ID";
    private const string NUMBER_TAG		= "Number";
    private const string EXTENSION_TAG	= "Extension";
    private const string BELNETIA_ADDRESS_TAG   = "BelnetiaAddress";
    private const string BELNETIA_PORT_TAG      = "BelnetiaPort";
    private const string ICM_TAG		= "ICM";
    private const string LABEL_TAG		= "Label";
    private const string DIRECTORY_TAG	= "Directory";
    private const string TYPE_TAG		= "Type";
    private const string LOCATION_TAG	= "Location";
    private const string CDATA_TOKEN	= "CDATA";
    private const string EMPTY_STRING   = "";
    private const string VOICE_MAIL_TAG = "VoiceMail";
    private const string VMAIL_ENABLED_TAG = "Enabled";
    private const string TERMINATOR_TAG    = "Terminator";
    private const string DIAL_TERM_TAG     = "DialTerminator";
    private const string SPEED_DIAL_TAG    = "SpeedDial";
    private const string EMERGENCY_NUMBER  = "EmergencyNumber";
    private const string DIAL_RULE         = "DialingRule";
    private const string PLAN_LENGTH       = "PlanLength";
    private const string FEATURE_TAG       = "Feature";
    private const string ALLOW_COMMAS      = "AllowCommas";
    private const string USE_PARK          = "UseParkForHold";
    private const string MASK_LIST         = "PhoneMasks";
    private const string PHONE_MSG_TAG     = "PhoneMessaging";
    private const string RING_MSG          = "RingOnMsg";
    private const string PAGING_ZONES_TAG  = "PagingZones";
    private const string INT_ZONE          = "Internal";
    private const string EXT_ZONE          = "External";
    private const string COMBINED_ZONE     = "Combined";

    /// <summary>
    /// Kept as a string because BelnetiaPort is stored and saved as text.
    /// </summary>
    private const string DEFAULT_BELNETIA_PORT = "1024";
    #endregion

    #region Member Variables
    /// <summary>
    /// Voice mail state set by the VoiceMail element's attributes in startElement, or by the public
    /// properties when XmlSerializer reads a saved file.
    /// </summary>
    internal bool     m_vmailEnabled;
    internal String   m_vmailPilot;
    /// <summary>
    /// Has no public property, so XmlSerializer does not write it; it changes from "7" only through
    /// the Terminator attribute in the element parser.
    /// </summary>
    internal String   m_vmailTerm = "7";
    internal String   m_belnetiaAddress;
    /// <summary>
    /// Stored as text and not checked as a number anywhere in this class, so any string from the
    /// BelnetiaPort attribute is kept as given.
    /// </summary>
    internal String   m_belnetiaPort;
    internal String   m_areaCode = null;
    /// <summary>
    /// Field initializer default; neither constructor changes it, and LocalTrunkAccess is the only
    /// way shown to replace it.
    /// </summary>
    internal String   m_localAccess      = "9";
    internal String   m_longDistAccess   = "8";
    internal String   m_emgNumber        = "911";
    /// <summary>
    /// Set to 3 by both constructors and replaced by the PlanLength element's Number attribute when
    /// that parses as an integer.
    /// </summary>
    internal int      m_dialPlanLen;

    /// <summary>
    /// String form of the dialing rules, which is what XmlSerializer saves through DialingRules;
    /// m_dialRuleList holds one parsed DialRule for each entry, in the same order.
    /// </summary>
    internal String[] m_dialRules = new String[0];
    /// <summary>
    /// Left out of runtime serialization; the parsed list is rebuilt from m_dialRules by the
    /// DialingRules setter, or added to entry by entry in startElement.
    /// </summary>
    [NonSerialized]
    internal List<DialRule> m_dialRuleList = new List<DialRule>();
    /// <summary>
    /// Empty until assigned through ForwardModeList; nothing else in this class fills it.
    /// </summary>
    internal ForwardingMode[] m_fwdModeList = new ForwardingMode[0];
    internal ForwardingMode m_dndMode    = new ForwardingMode( ForwardModes.Unconditional );

    /// <summary>
    /// Table of feature access codes. The constructors replace it through InitializeFeatures,
    /// Feature elements change the codes in place, and GetCode and GetFeatureCode search it in
    /// order.
    /// </summary>
    internal FeatureCode[] m_featureCodeList = new FeatureCode[0];

    /// <summary>
    /// Group that Lamp elements are added to while the element parser runs; it is still set after
    /// its BlfGroup element ends, so later Lamp elements go to the last group read.
    /// </summary>
    internal BlfGroup    curGroup;
    /// <summary>
    /// Groups keyed by UniqueID; UpdateBlfGroup and the BlfGroup element handler each look a group
    /// up before adding one, so a known ID does not add a second entry.
    /// </summary>
    internal BlfGroupList m_allBlfGroups = new BlfGroupList();
    /// <summary>
    /// Device descriptors looked up by name; Device elements create an entry on first sight and
    /// then only change it.
    /// </summary>
    internal DeviceDescriptorList m_devCache = new DeviceDescriptorList();

    /// <summary>
    /// Paging zone counts. The constructors set 64 or 9 internal, 9 external and 8 combined, and
    /// the PagingZones element can replace them.
    /// </summary>
    internal int m_intPageZones;
    internal int m_extPageZones;
    internal int m_combPageZones;

    /// <summary>
    /// Options read from attributes on the PlanLength and PhoneMessaging elements.
    /// </summary>
    internal bool m_allowCommas;
    internal bool m_usePark;
    internal bool m_ringMsg;

    /// <summary>
    /// These start true through their initializers; neither constructor nor the element parser
    /// changes them, so only their properties or XmlSerializer can.
    /// </summary>
    internal bool m_beepRecord    = true;
    internal bool m_useBlind      = true;
    internal bool m_showAllInbound = true;

    /// <summary>
    /// Filled by LoadCountryCodes. SaveSettings sets it to null for the duration of a save so that
    /// it stays out of the written file.
    /// </summary>
    internal CountryCodeList m_ccList;

    /// <summary>
    /// Mask text taken as given from the PhoneMasks attribute; it is not split or checked here.
    /// </summary>
    internal string m_maskList;
    #endregion

    #region Constructors

    /// <summary>
    /// Parameterless constructor, also the one XmlSerializer uses. Passing isJapan true makes
    /// InitializeFeatures pick PbxType.Japan, so a new instance starts with the Japan access codes,
    /// e.g. "918" for BackgroundMusic, before any file values overwrite them.
    /// </summary>
    public ConfigSettings()
       : this( true, false )
    {
    }

    /// <summary>
    /// Sets defaults for the given PBX type, builds its feature code table and loads the embedded
    /// country codes. Unlike the bool constructor, it picks the internal zone count from the type.
    /// </summary>
    public ConfigSettings( PbxType pbx )
    {
      m_vmailEnabled = false;
      m_vmailPilot   = String.Empty;
      m_belnetiaAddress  = String.Empty;
      m_belnetiaPort     = DEFAULT_BELNETIA_PORT;
      m_dialPlanLen  = 3;

      // Depends on the declaration order of PbxType. Any type whose underlying value is below
      // Europe gets 64 internal zones, and Europe and every later type get 9. Reordering the enum
      // changes this result.
      if ( (int)pbx < (int)PbxType.Europe )
      {
        this.m_intPageZones  = 64;
      }
      else
      {
        this.m_intPageZones  = 9;
      }
      
      this.m_extPageZones  = 9;
      this.m_combPageZones = 8;

      this.m_allowCommas   = false;
      this.m_usePark       = false;
      this.m_ringMsg       = true;

      this.m_maskList      = String.Empty;

      // apply default CTI feature code values
      InitializeFeatures( pbx );
      // Runs last so that the country list is in place however the feature table was built; any
      // failure inside it is logged there and does not stop construction.
      LoadCountryCodes();
    }

    /// <summary>
    /// Same defaults as the PbxType constructor, except that the internal zone count is always 9
    /// here, and the PBX type comes from the two flags.
    /// </summary>
    public ConfigSettings( bool isJapan, bool isAspire )
    {
      m_vmailEnabled = false;
      m_vmailPilot   = String.Empty;
      m_belnetiaAddress  = String.Empty;
      m_belnetiaPort     = DEFAULT_BELNETIA_PORT;
      m_dialPlanLen  = 3;
      this.m_intPageZones  = 9;
      this.m_extPageZones  = 9;
      this.m_combPageZones = 8;

      this.m_allowCommas   = false;
      this.m_usePark       = false;
      this.m_ringMsg       = true;

      this.m_maskList      = string.Empty;

      // apply default CTI feature code values
      InitializeFeatures( isJapan, isAspire );
      LoadCountryCodes();
    }

    /// <summary>
    /// Turns the two flags into a PbxType: isJapan wins when both are true, isAspire alone gives
    /// UX5000, and with neither flag set it uses SV8100.
    /// </summary>
    public void InitializeFeatures( bool isJapan, bool isAspire )
    {
      PbxType pbx = PbxType.SV8100;
      if ( isJapan == true )
      {
        pbx = PbxType.Japan;
      }
      else if ( isAspire == true )
      {
        pbx = PbxType.UX5000;
      }
      InitializeFeatures( pbx );
    }

    /// <summary>
    /// Builds a new feature table for the given PBX type and replaces m_featureCodeList with it,
    /// which discards any codes set earlier from a file. Entries are created in a fixed order. Each
    /// one's description string is the key that Feature elements in startElement match on, so
    /// changing a description stops older files from updating that entry.
    /// </summary>
    public void InitializeFeatures( PbxType pbx )
    {
      // Entries are collected in a growable list because some features are included only for
      // certain PBX types, so the final count is known only at the end.
      ArrayList temp = new ArrayList();
      FeatureCode fc;

      // Worked example of the pattern used below: for UX5000, Europe, SL_Europe or SL_Other the
      // code is "825", for Japan "918", and for any other type, such as SV8100, the default branch
      // gives "725".
      fc = new FeatureCode( FeatureCodes.BackgroundMusic, "BackgroundMusic", true );
      switch ( pbx )
      {
        case PbxType.UX5000:
        case PbxType.Europe:
        case PbxType.SL_Europe:
        case PbxType.SL_Other:  fc.AccessCode = "825"; break;
        case PbxType.Japan:     fc.AccessCode = "918"; break;
        default:                fc.AccessCode = "725"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.BargeIn, "Barge In", true );
      switch ( pbx )
      {
        case PbxType.UX5000:
        case PbxType.Europe:
        case PbxType.SL_Europe:
        case PbxType.SL_Other:  fc.AccessCode = "810"; break;
        case PbxType.Japan:     fc.AccessCode = "808"; break;
        default:                fc.AccessCode = "710"; break;
      }
      temp.Add( fc );
      
      // Call Forwarding and Call Forward Off Premise are added only for UX5000, so for every other
      // type GetCode returns null for these two features.
      if ( pbx == PbxType.UX5000 )
      {
        fc = new FeatureCode( FeatureCodes.CallForward, "Call Forwarding", true );
        fc.AccessCode = "*2";
        temp.Add( fc );

        fc = new FeatureCode( FeatureCodes.FwdOffPremise, "Call Forward Off Premise", true );
        fc.AccessCode = "*4";
        temp.Add( fc );
      }

      fc = new FeatureCode( FeatureCodes.CallForwardAll, "CallForwardAll", true );
      // Japan is tested before the switch, and UX5000 is not listed in it, so UX5000 falls to the
      // default "741".
      if ( pbx == PbxType.Japan )
        fc.AccessCode = "901";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "848"; break;
        default               : fc.AccessCode = "741"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.CallForwardBusy, "CallForwardBusy", true );
      // SL_Europe and SL_Other share the "#1" code; Europe has its own "843", and UX5000 and the
      // rest get "742".
      if ( pbx == PbxType.Japan )             fc.AccessCode = "902";
      else if ( pbx == PbxType.Europe )       fc.AccessCode = "843";
      else if ( pbx == PbxType.SL_Europe || 
                pbx == PbxType.SL_Other   )   fc.AccessCode = "#1";
      else                                    fc.AccessCode = "742";
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.CallForwardNoAns, "CallForwardNoAnswer", true );
      if ( pbx == PbxType.Japan )
        fc.AccessCode = "903";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "845"; break;
        default               : fc.AccessCode = "743"; break;
      }        
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.CallForwardBNA, "CallForwardBusyNoAnswer", true );
      if ( pbx == PbxType.Japan )
        fc.AccessCode = "904";
      else switch ( pbx )
      {   
        case PbxType.Europe                   : 
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "844"; break;
        default               : fc.AccessCode = "744"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.CallForwardRing, "CallForwardBothRinging", true );
      if ( pbx == PbxType.Japan )
        fc.AccessCode = "905";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "842"; break;
        default               : fc.AccessCode = "745"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.CampOn, "Camp On", true );
      // UX5000 is tested on its own, but it gets the same "850" as the Europe group in the switch;
      // only the default branch gives "750".
      if ( pbx == PbxType.Japan )             fc.AccessCode = "804";
      else if ( pbx == PbxType.UX5000 )       fc.AccessCode = "850";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "850"; break;
        default               : fc.AccessCode = "750"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.CampOnCancel, "Camp On Cancel", true );
      if ( pbx == PbxType.Japan )
        fc.AccessCode = "805";
      else switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "870"; break;
        default               : fc.AccessCode = "770"; break;
      }
      temp.Add( fc );

      // A shared default is set first and then replaced only for Japan ("829") and Europe ("715"),
      // so every other type, UX5000 included, keeps "**".
      fc = new FeatureCode( FeatureCodes.DirectedCallPickup, "Directed Call Pickup", true, true, true );
      fc.AccessCode = "**";
      if ( pbx == PbxType.Japan )             fc.AccessCode = "829";
      else if ( pbx == PbxType.Europe )       fc.AccessCode = "715";
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.DoNotDisturb, "Do Not Disturb", true );
      if ( pbx == PbxType.Japan )
        fc.AccessCode = "908";
      else switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "847"; break;
        default               : fc.AccessCode = "747"; break;
      }        
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.DoorBox, "Door Box", true );
      switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "802"; break;
        case PbxType.Japan                    : fc.AccessCode = "836"; break;
        default               : fc.AccessCode = "702"; break;
      }
      temp.Add( fc );

      // Australia and SL_Europe get "#0"; SL_Other and UX5000 are not named, so they get the final
      // "#9".
      fc = new FeatureCode( FeatureCodes.TrunkAccess, "Trunk Access", true );
      if ( pbx == PbxType.Japan )                 fc.AccessCode = "815";
      else if ( pbx == PbxType.Europe )           fc.AccessCode = "805";
      else if ( pbx == PbxType.Australia ||
                pbx == PbxType.SL_Europe )        fc.AccessCode = "#0";
      else                                        fc.AccessCode = "#9";

      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.ForceTrunkDisconnect, "Force Trunk Disconnect", true );
      if ( pbx == PbxType.UX5000 )                fc.AccessCode = "*3";
      else if ( pbx == PbxType.Japan )            fc.AccessCode = "*26";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "724"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.GeneralMessage, "General Message", true );
      if ( pbx == PbxType.UX5000 )                fc.AccessCode = "112";
      else if ( pbx == PbxType.Japan )            fc.AccessCode = "*22";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "712"; break;
        default               : fc.AccessCode = "612"; break;
      }
      temp.Add( fc );

      // Same default-then-override pattern as Directed Call Pickup: "*#" unless the type is Japan
      // ("827") or Europe ("867").
      fc = new FeatureCode( FeatureCodes.CallPickup, "Group Call Pickup", true, true, false );
      fc.AccessCode = "*#";
      if ( pbx == PbxType.Japan )             fc.AccessCode = "827";
      else if ( pbx == PbxType.Europe )       fc.AccessCode = "867";
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.GroupCallPickup, "Pickup Other Group", true, true, false );
      // The Japan case sits inside the default branch, so for Japan the result is "828", for the
      // four listed types "869", and for any other type "769".
      switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "869"; break;
        default               : if ( pbx == PbxType.Japan )
                                  fc.AccessCode = "828";
                                else
                                  fc.AccessCode = "769"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.GroupPickupSpecified, "Call Pickup Specific Group", true, true, true );
      switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "868"; break;
        default               : if ( pbx == PbxType.Japan )
                                  fc.AccessCode = "826";
                                else
                                  fc.AccessCode = "768"; break;
      }
      temp.Add( fc );

      // Each type is checked in the order written, so UX5000 gets "815" and does not reach the
      // Europe or Australia test.
      fc = new FeatureCode( FeatureCodes.LastNumberRedial, "Last Number Redial", true );
      if ( pbx == PbxType.UX5000 )                fc.AccessCode = "815";
      else if ( pbx == PbxType.Japan )            fc.AccessCode = "812";
      else if ( pbx == PbxType.Europe ||
                pbx == PbxType.Australia )        fc.AccessCode = "816";
      else                                        fc.AccessCode = "#5";
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.MeetMePageJoinExternal, "External Meet Me Page Join", true );
      switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   :
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "865"; break;
        default               : if ( pbx == PbxType.Japan )
                                  fc.AccessCode = "822";
                                else
                                  fc.AccessCode = "765"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.MeetMePageJoinInternal, "Internal Meet Me Page Join", true );
      switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   :
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "864"; break;
        default               : if ( pbx == PbxType.Japan )
                                  fc.AccessCode = "821";
                                else
                                  fc.AccessCode = "764"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.MessageWaitingSet, "Message Waiting Set", true );
      if ( pbx == PbxType.UX5000 )                fc.AccessCode = "716";
      else if ( pbx == PbxType.Japan )            fc.AccessCode = "*16";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "726"; break;
        default               : fc.AccessCode = "626"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.MessageWaitingReset, "Message Waiting Reset", true );
      switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   : 
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "871"; break;
        default               : if ( pbx == PbxType.Japan )
                                  fc.AccessCode = "911";
                                else
                                  fc.AccessCode = "771"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.NightService, "Night Service", true );
      if ( pbx == PbxType.UX5000 )                fc.AccessCode = "818";
      else if ( pbx == PbxType.Japan )            fc.AccessCode = "*01";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "818"; break;
        default               : fc.AccessCode = "718"; break;
      }        
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.OffHookSignaling, "Offhook Signaling", true );
      if ( pbx == PbxType.UX5000 )                fc.AccessCode = "809";
      else if ( pbx == PbxType.Japan )            fc.AccessCode = "803";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "809"; break;
        default               : fc.AccessCode = "709"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.PagingExternal, "External Page", true );
      switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   :
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "803"; break;
        default               : if ( pbx == PbxType.Japan )
                                  fc.AccessCode = "820";
                                else
                                  fc.AccessCode = "703"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.PagingInternal, "Internal Page", true );
      switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   :
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "801"; break;
        default               : if ( pbx == PbxType.Japan )
                                  fc.AccessCode = "819";
                                else
                                  fc.AccessCode = "701"; break;
      }
      temp.Add( fc );

      // "*1" is kept for every type except Japan ("824") and Europe ("751").
      fc = new FeatureCode( FeatureCodes.PagingCombined, "Combined Page", true );
      fc.AccessCode = "*1";
      if ( pbx == PbxType.Japan )             fc.AccessCode = "824";
      else if ( pbx == PbxType.Europe )       fc.AccessCode = "751";
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.CustomMessage, "Select Custom Message", true );
      if ( pbx == PbxType.Japan )
        fc.AccessCode = "914";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "836"; break;
      }        
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.RingTone, "Select Ring Tone", true );
      switch ( pbx )
      {
        case PbxType.UX5000                   :
        case PbxType.Europe                   :
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "820"; break;
        default               : if ( pbx == PbxType.Japan )
                                  fc.AccessCode = "920";
                                else
                                  fc.AccessCode = "720"; break;
      }
      temp.Add( fc );

      // The UX5000 test and the final else both give "*8", so only Japan ("839") and Europe
      // ("717") differ.
      fc = new FeatureCode( FeatureCodes.VoiceMailLocal, "Voice Mail", true );
      if ( pbx == PbxType.UX5000 )                fc.AccessCode = "*8";
      else if ( pbx == PbxType.Japan )            fc.AccessCode = "839";
      else if ( pbx == PbxType.Europe )           fc.AccessCode = "717";
      else                                        fc.AccessCode = "*8";
      temp.Add( fc );

      // Japan gets no Voice Mail Transfer entry at all, so GetCode(FeatureCodes.VoiceMailTransfer)
      // returns null for a Japan table. Europe and Australia get an entry with an empty code.
      if ( pbx != PbxType.Japan )
      {
        fc = new FeatureCode( FeatureCodes.VoiceMailTransfer, "Voice Mail Transfer", true );
        if ( pbx == PbxType.Europe || 
		         pbx == PbxType.Australia )           fc.AccessCode = "";
        else if ( pbx == PbxType.SL_Europe ||
                  pbx == PbxType.SL_Other )          fc.AccessCode = "5";
        else                                         fc.AccessCode = "8";
        temp.Add( fc );
      }

      fc = new FeatureCode( FeatureCodes.VoiceOver, "Voice Over", true );
      if      ( pbx == PbxType.UX5000  )    fc.AccessCode = "890";
      else if ( pbx == PbxType.Japan    )   fc.AccessCode = "841";
      else switch ( pbx )
      {
        case PbxType.Europe                   : 
        case PbxType.Australia                :
        case PbxType.SL_Europe:
        case PbxType.SL_Other : fc.AccessCode = "890"; break;
        default               : fc.AccessCode = "690"; break;
      }
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.VoiceOverOneDigit, "1-Digit Voice Over", true );
      // Like the paging zone test in the constructor, this relies on enum order: UX5000, Europe
      // and every type declared after Europe get "6", and the rest get an empty string.
      if ( pbx == PbxType.UX5000  || pbx >= PbxType.Europe ) 
                                            fc.AccessCode = "6";
      else                                  fc.AccessCode = "";
      temp.Add( fc );
        
      fc = new FeatureCode( FeatureCodes.SwitchVoiceSignaling, "Switch Voice Signaling", true );
      if ( pbx == PbxType.UX5000 || pbx >= PbxType.Europe )  
                                            fc.AccessCode = "1";
      temp.Add( fc );

      // "#6" unless the type is Japan or Europe, which both get "831".
      fc = new FeatureCode( FeatureCodes.Park, "Park", true );
      fc.AccessCode = "#6";
      if ( pbx == PbxType.Japan )             fc.AccessCode = "831";
      else if ( pbx == PbxType.Europe )       fc.AccessCode = "831";
      temp.Add( fc );

      fc = new FeatureCode( FeatureCodes.Unpark, "Unpark", true );
      fc.AccessCode = "*6";
      if ( pbx == PbxType.Japan )             fc.AccessCode = "832";
      else if ( pbx == PbxType.Europe )       fc.AccessCode = "861";
      temp.Add( fc );
	  
      // Copies the collected entries into a new array of exactly the right size, keeping their
      // creation order, which is the order lookups search.
      m_featureCodeList = new FeatureCode[temp.Count];
      for ( int i = 0; i < temp.Count; i++ )
      {
        m_featureCodeList[i] = (FeatureCode)temp[i];
      }
    }

    /// <summary>
    /// Starts from an empty list, so m_ccList is not null after this call even when the resource is
    /// missing or cannot be read.
    /// </summary>
    internal virtual void LoadCountryCodes()
    {
      m_ccList = new CountryCodeList();
      try
      {
        System.Reflection.Assembly assm = System.Reflection.Assembly.GetExecutingAssembly();
        // Embedded resources are named by default namespace plus file name, so this name changes
        // if the file is moved or the namespace is renamed.
        Stream istrm = assm.GetManifestResourceStream( "ElriNia.CountryCodes.xml" );
        // A missing resource gives a null stream; the empty list is then kept without logging
        // anything.
        if ( istrm != null )
        {
          System.Xml.Serialization.XmlSerializer ccSer = new System.Xml.Serialization.XmlSerializer( m_ccList.GetType() );
          m_ccList = (CountryCodeList) ccSer.Deserialize( istrm );
        }
      }
      catch ( Exception ex )
      {
          // m_ccList is replaced only after Deserialize returns, so on failure the empty list
          // created above stays in place.
          TorvoTix.UdpEvent.LogUtil.Log( "LoadCountryCodes Error: " + ex.Message );
      }
    }

    #endregion

    #region Member Properties

    /// <summary>
    /// XmlSerializer writes the public read/write properties of this class, so the ones from here
    /// down make up the saved file, and their setters run again when the file is read back.
    /// </summary>
    public virtual bool VoiceMailEnabled
    {
      get
      {
        return m_vmailEnabled;
      }
      set
      {
        m_vmailEnabled = value;
      }
    }

    public virtual String VoiceMailPilot
    {
      get
      {
        return m_vmailPilot;
      }
      set
      {
        m_vmailPilot = value;
      }
    }

    public virtual String BelnetiaAddress
    {
      get
      {
        return m_belnetiaAddress;
      }
      set
      {
        m_belnetiaAddress = value;
      }
    }

    public virtual String BelnetiaPort
    {
      get
      {
        return m_belnetiaPort;
      }
      set
      {
        m_belnetiaPort = value;
      }
    }

    /// <summary>
    /// Accept any integer; no range check is made against the constructor defaults of 64, 9 and 8.
    /// </summary>
    public virtual int InternalPagingZones { get { return m_intPageZones; } 
                                             set { m_intPageZones = value; } }
    public virtual int ExternalPagingZones { get { return m_extPageZones; } 
                                             set { m_extPageZones = value; } }
    public virtual int CombinedPagingZones { get { return m_combPageZones; } 
                                             set { m_combPageZones = value; } }

    public virtual String PhoneNumberMasks
    {
        get
        {
            return m_maskList;
        }
        set
        {
            m_maskList = value;
        }
    }

    /// <summary>
    /// The setter keeps the two rule lists in step by rebuilding the parsed list from the new
    /// array. A null value is stored, and then reading its Length throws after the parsed list has
    /// already been cleared.
    /// </summary>
    public virtual String[] DialingRules
    {
        get
        {
            return m_dialRules;
        }
        set
        {
            m_dialRules = value;
            m_dialRuleList.Clear();
            for ( int i = 0; i < m_dialRules.Length; i++ )
            {
                // One DialRule per string, in order, so index i in DialRuleList matches index i in
                // DialingRules.
                m_dialRuleList.Add( new DialRule( m_dialRules[i] ) );   
            }
        }
    }

    /// <summary>
    /// Returns the live list, not a copy. Changes made through it do not reach m_dialRules, which
    /// is the form that gets saved.
    /// </summary>
    public virtual List<DialRule> DialRuleList
    {
        get
        {
            return m_dialRuleList;
        }
    }


    public virtual String EmergencyNumber
    {
      get
      {
        return m_emgNumber;
      }
      set
      {
        m_emgNumber = value;
      }
    }

    /// <summary>
    /// A PlanLength element updates this only when its Number attribute parses; otherwise the old
    /// value stays and the error is logged.
    /// </summary>
    public virtual int DialPlanLength
    {
      get
      {
        return m_dialPlanLen;
      }
      set
      {
        m_dialPlanLen = value;
      }
    }

    public virtual String LocalTrunkAccess
    {
      get
      {
        return m_localAccess;
      }
      set
      {
        m_localAccess = value;
      }
    }
    public virtual bool AllowCommas
    {
      get
      {
          return m_allowCommas;
      }
      set
      {
          m_allowCommas = value;
      }
    }

    public virtual bool UseParkForHold
    {
        get
        {
            return m_usePark;
        }
        set
        {
            m_usePark = value;
        }
    }

    public virtual bool RingOnMsg
    {
        get
        {
            return m_ringMsg;
        }
        set
        {
            m_ringMsg = value;
        }
    }

    public virtual bool RecordConfirmTone
    {
        get
        {
            return m_beepRecord;
        }
        set
        {
            m_beepRecord = value;
        }
    }

    public virtual bool UseBlindTransfer
    {
        get
        {
            return m_useBlind;
        }
        set
        {
            m_useBlind = value;
        }
    }

    public virtual bool ShowAllInbound
    {
        get
        {
            return m_showAllInbound;
        }
        set
        {
            m_showAllInbound = value;
        }
    }

    public virtual ForwardingMode[] ForwardModeList
    {
        get
        {
            return m_fwdModeList;
        }
        set
        {
            m_fwdModeList = value;
        }
    }

    /// <summary>
    /// Setting this replaces the whole table; later Feature elements and both lookups then work on
    /// the new array.
    /// </summary>
    public virtual FeatureCode[] AllFeatureCodes
    {
      get
      {
        return m_featureCodeList;
      }
      set
      {
        m_featureCodeList = value;
      }
    }

    /// <summary>
    /// Linear search that returns the first entry whose Feature matches, or null if none does, e.g.
    /// Voice Mail Transfer on a Japan table. A null array or entry makes it throw, unlike
    /// GetFeatureCode.
    /// </summary>
    public FeatureCode GetCode( FeatureCodes feature )
    {
      for ( int i = 0; i < m_featureCodeList.Length; i++ )
      {
        if ( m_featureCodeList[i].Feature == feature )
          return m_featureCodeList[i];
      }
      return null;
    }

    /// <summary>
    /// Null while SaveSettings is running, and again whenever a caller assigns null.
    /// </summary>
    public virtual CountryCodeList CountryCodes
    {
      get
      {
        return m_ccList;
      }
      set
      {
        m_ccList = value;
      }
    }

    /// <summary>
    /// Replacing the list does not reset curGroup, which the element parser keeps using for Lamp
    /// elements.
    /// </summary>
    public virtual BlfGroupList BlfGroups
    {
      get
      {
        return m_allBlfGroups;
      }
      set
      {
        m_allBlfGroups = value;
      }
    }

    /// <summary>
    /// Device elements read by the element parser add to or change entries in whatever list this
    /// holds at that time.
    /// </summary>
    public virtual DeviceDescriptorList DefinedDevices
    {
      get
      {
        return m_devCache;
      }
      set
      {
        m_devCache = value;
      }
    }
    #endregion

    #region Member Methods

    /// <summary>
    /// Matches groups by UniqueID. An unknown ID adds the given object itself; a known ID keeps the
    /// stored object and copies only DeviceNames and Name into it.
    /// </summary>
    public virtual void UpdateBlfGroup( BlfGroup group )
    {
        BlfGroup bg = m_allBlfGroups.Find( group.UniqueID );
        if ( bg == null )
        {
            m_allBlfGroups.Add( group );
        }
        else
        {   // existing group - update it
            // Other members of the incoming group are not carried over in this branch.
            bg.DeviceNames = group.DeviceNames;
            bg.Name = group.Name;
        }
    }

    /// <summary>
    /// An unknown ID is a no-op; only the first group Find returns is removed.
    /// </summary>
    public virtual void RemoveBlfGroup( string groupID )
    {
        BlfGroup bg = m_allBlfGroups.Find( groupID );
        if ( bg != null )
        {
            m_allBlfGroups.Remove( bg );
        }
    }

    /// <summary>
    /// Goes through UpdateBlfGroup, so adding a group whose ID is already stored updates that group
    /// instead of adding a duplicate.
    /// </summary>
    public virtual void AddBlfGroup( BlfGroup group )
    {
        UpdateBlfGroup( group );
    }

    public virtual void SetBlfAllowed( string deviceName, bool enabled )
    {

    }

    /// <summary>
    /// Same search as GetCode, but any exception during the loop, such as from a null array or
    /// entry, is swallowed and null is returned.
    /// </summary>
    public FeatureCode GetFeatureCode( FeatureCodes code )
    {
      FeatureCode fc = null;
      try
      {
        for ( int i = 0; i < m_featureCodeList.Length; i++ )
        {
          if ( m_featureCodeList[i].Feature == code )
          {
            fc = m_featureCodeList[i];
            break;
          }
        }        
      }
      catch {}
      return fc;
    }

    /// <summary>
    /// Builds an instance from a file. A file whose root element XmlSerializer accepts is
    /// deserialized: the parameterless constructor runs first and saved properties overwrite its
    /// defaults. Any other root starts from defaults and goes through the element parser. On any
    /// exception, such as a missing file or malformed XML, the error is logged and a fresh default
    /// instance is returned.
    /// </summary>
    public static ConfigSettings Load( String configFile )
    {
        ConfigSettings cs = null;
        try
        {
          FileStream fs           = File.OpenRead( configFile );
          StreamReader sr         = new StreamReader( fs );
          System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer( typeof( ConfigSettings ) );
          XmlTextReader factory   = new XmlTextReader( sr );
          // Turns off resolution of external resources the document points to, such as DTDs or
          // entities.
          factory.XmlResolver     = null;
          // Checks only whether the root element matches what the serializer expects for
          // ConfigSettings; it does not check the rest of the document.
          if ( ser.CanDeserialize( factory ) )
          {
                cs = ser.Deserialize( factory ) as ConfigSettings;
          }
          else
          {
                // Files with a different root are applied over the defaults of the parameterless
                // constructor, so anything the file leaves out keeps the Japan feature codes and
                // constructor values.
                cs = new ConfigSettings();
                cs.Load( factory );
          }
          factory.Close();
          sr.Close();
          fs.Close();
        }
        catch ( Exception ex )
        {
            TorvoTix.UdpEvent.LogUtil.Log( "Config Parse Exception: {0}", ex.Message );
            // Parse errors thrown by startElement, e.g. a Boolean.Parse failure, end up here too,
            // and then every value read before the error is thrown away.
            cs = new ConfigSettings();
        }

        return cs;
    }
   
    
    /// <summary>
    /// Streams through every node and passes only start elements to startElement; end elements and
    /// text are skipped, which is why curGroup stays set after a BlfGroup element closes.
    /// </summary>
    public virtual void Load( XmlTextReader factory )
    {
        while ( factory.Read() )
        {
            if ( factory.NodeType == XmlNodeType.Element )
            {
                startElement( factory );
            }
        }
    }

    /// <summary>
    /// Applies a file on top of the current values instead of building a new instance; a missing
    /// file changes nothing.
    /// </summary>
    public virtual void LoadSettings( String configFile )
    {
        if ( File.Exists( configFile ) )
        {
            try
            {
              FileStream fs           = File.OpenRead( configFile );
              StreamReader sr         = new StreamReader( fs );
              XmlTextReader factory   = new XmlTextReader( sr );
              factory.XmlResolver     = null;
              this.Load( factory );
              factory.Close();
              sr.Close();
              fs.Close();
            }
            catch ( Exception ex )
            {
              // Values applied before the exception stay on this instance, so a bad attribute can
              // leave the settings partly updated.
              TorvoTix.UdpEvent.LogUtil.Log( "Config Parse Exception: {0}", ex.Message );
            }
        }                    
    }
    
    /// <summary>
    /// Handles one start element by name, reading only its attributes; an unknown element name is
    /// ignored. Fields whose attribute is absent keep their current value, so calling the parser
    /// several times builds up settings instead of resetting them.
    /// </summary>
    private void startElement( XmlTextReader reader )
    {
      String addr  = null;
      String name  = null;
      String label = null;
      String dflt  = null;
      String xmlname = reader.Name;
      String xmlAttr;

      // Every VoiceMail attribute is optional and handled on its own, so a file can set just the
      // Belnetia address without touching the voice mail flags.
      if ( xmlname.Equals( VOICE_MAIL_TAG ) )
      {
        xmlAttr = reader.GetAttribute( VMAIL_ENABLED_TAG );
        if ( xmlAttr != null )
        {
          // Boolean.Parse accepts only "true" or "false", in any case; any other text throws, and
          // the exception is not caught here but goes up to the caller of Load.
          this.m_vmailEnabled = Boolean.Parse( xmlAttr );
        }
        xmlAttr = reader.GetAttribute( EXTENSION_TAG );
        if ( xmlAttr != null )
        {
          this.m_vmailPilot = xmlAttr;
        }
        xmlAttr = reader.GetAttribute( TERMINATOR_TAG );
        if ( xmlAttr != null )
        {
          this.m_vmailTerm = xmlAttr;
        }
        xmlAttr = reader.GetAttribute( BELNETIA_ADDRESS_TAG );
        if ( xmlAttr != null )
        {
          this.m_belnetiaAddress = xmlAttr;
        }
        xmlAttr = reader.GetAttribute( BELNETIA_PORT_TAG );
        if ( xmlAttr != null )
        {
          this.m_belnetiaPort = xmlAttr;
        }
      }
      else
      if ( xmlname.Equals( FEATURE_TAG ) )
      {
        // Number becomes the access code and Label picks the entry; both must be present or the
        // element is ignored.
        addr  = reader.GetAttribute( NUMBER_TAG );
        dflt  = reader.GetAttribute( LABEL_TAG  );

        if ( dflt != null && addr != null )
        {
          for ( int i = 0; i < m_featureCodeList.Length; i++ )
          {
            // Matched against the description given in InitializeFeatures, e.g. Label="Park"
            // Number="#7" changes the Park entry to "#7". The first match wins, and an unknown
            // label changes nothing.
            if ( m_featureCodeList[i].Description.Equals( dflt ) )
            {
              m_featureCodeList[i].AccessCode = addr;
              break;
            }
          }
        }        
      }
      else
      if ( xmlname.Equals( PLAN_LENGTH ) )
      {
        // Despite its name, this element also carries the comma, park-for-hold and phone mask
        // options, each read on its own.
        addr  = reader.GetAttribute( NUMBER_TAG );
        if ( addr != null )
        {
          try
          {
            // A failed parse is logged and m_dialPlanLen keeps its previous value; the remaining
            // attributes are still read.
            m_dialPlanLen = int.Parse( addr );
          }
          catch ( Exception ex )
          {
            TorvoTix.UdpEvent.LogUtil.Log( DateTime.Now.ToLongTimeString() + " Dial Plan Exception: " + ex.Message );
          }
        }
        xmlAttr = reader.GetAttribute( ALLOW_COMMAS );
        if ( xmlAttr != null )
        {
          try
          {
            // Bad boolean text for this and UseParkForHold is dropped silently, keeping the
            // current value.
            m_allowCommas = bool.Parse( xmlAttr );
          }
          catch { }
        }
        xmlAttr = reader.GetAttribute( USE_PARK );
        if ( xmlAttr != null )
        {
          try
          {
            m_usePark = bool.Parse( xmlAttr );
          }
          catch { }
        }
        xmlAttr = reader.GetAttribute( MASK_LIST );
        if ( xmlAttr != null )
        {
            m_maskList = xmlAttr;
        }
      }
      else
      if ( xmlname.Equals( PHONE_MSG_TAG ) )
      {
        xmlAttr = reader.GetAttribute( RING_MSG );
        if ( xmlAttr != null )
        {
          // Not guarded, so a value other than true or false throws out of the whole parse.
          m_ringMsg = bool.Parse( xmlAttr );
        }
      }
      else
      if ( xmlname.Equals( PAGING_ZONES_TAG ) )
      {
        // One try covers all three counts, so the first bad value stops the rest. For
        // Internal="12" External="x" Combined="4", the internal count becomes 12 and the external
        // and combined counts keep their old values.
        try
        {
          addr = reader.GetAttribute( INT_ZONE );
          if ( addr != null )
          {
            m_intPageZones = Int32.Parse( addr );
          }

          addr = reader.GetAttribute( EXT_ZONE );
          if ( addr != null )
          {
            m_extPageZones = Int32.Parse( addr );
          }

          addr = reader.GetAttribute( COMBINED_ZONE );
          if ( addr != null )
          {
            m_combPageZones = Int32.Parse( addr );
          }
        }
        catch {}
      }
      else
      if ( xmlname.Equals( EMERGENCY_NUMBER ) )
      {
        // Any text is taken as the emergency number; it is not checked as digits.
        addr = reader.GetAttribute( NUMBER_TAG );
        if ( addr != null )
        {
          m_emgNumber = addr;
        }
      }
      else
      if ( xmlname.Equals( DIAL_RULE ) )
      {
        // Rules are appended to both DialRuleList and the DialingRules string array. Repeated
        // rules are kept as duplicates.
        addr = reader.GetAttribute( NUMBER_TAG );
        if ( addr != null )
        {
          DialRule rule = new DialRule( addr );
          m_dialRuleList.Add( rule );
          // The array grows by one slot per rule, and rules already loaded are not cleared first,
          // so loading the same file twice through LoadSettings doubles the list.
          Array.Resize( ref m_dialRules, m_dialRules.Length + 1 );
          m_dialRules[m_dialRules.Length - 1] = addr;
        }
      }
      else
      if ( xmlname.Equals( DEVICE_TAG ) )
      {
        // Name is required. Label and the two flags change only the descriptor's current values,
        // so a Device element without attributes just makes sure the entry exists.
        name = reader.GetAttribute( NAME_TAG );
        label = reader.GetAttribute( LABEL_TAG );
        xmlAttr = reader.GetAttribute( ENABLED_TAG );
        if ( name != null )
        {          
          // The new descriptor is added before its name is set, so the same descriptor object is
          // in the cache either way.
          DeviceDescriptor dd = m_devCache.Find( name );
          if ( dd == null )
          {
              dd = new DeviceDescriptor();
              m_devCache.Add( dd );
              dd.Name = name;
          }
          if ( label != null )
            dd.BlfLabel = label;
          if ( xmlAttr != null )
          {
                // Only a case-insensitive "False" has an effect and clears the flag; "true" or any
                // other text leaves the current value, so this element cannot turn the flag back
                // on once it is cleared.
                if ( string.Compare( Boolean.FalseString, xmlAttr, true ) == 0 )
                {
                    dd.BlfEnabled = false;                    
                }
          }
          xmlAttr = reader.GetAttribute( DISPLAY_TAG );
          if ( xmlAttr != null )
          {
            if ( string.Compare( Boolean.FalseString, xmlAttr, true ) == 0 )
            {
                dd.HasDisplay = false;
            }
          }
        }
      }
      else
      if ( xmlname.Equals( BLF_GROUP_TAG ) )
      {
        // Looks the group up by its ID attribute and creates it if not found. The Label attribute
        // becomes the name even when it is absent, so the name can be set to null.
        label = reader.GetAttribute( LABEL_TAG );
        name = reader.GetAttribute( ID_TAG );
        curGroup = m_allBlfGroups.Find( name );
        if ( curGroup == null )
        {
            curGroup = new BlfGroup();
            curGroup.UniqueID = name;
            m_allBlfGroups.Add( curGroup );
        }

        curGroup.Name = label;
        // Clears the member list so that the Lamp elements that follow replace the group's old
        // membership instead of adding to it.
        curGroup.DeviceNames.Clear();
      }
      else
      if ( xmlname.Equals( LAMP_TAG ) )
      {
        // Each Lamp names a device by its Label attribute. A Lamp before any BlfGroup element is
        // ignored because curGroup is still null.
        name = reader.GetAttribute( LABEL_TAG );
        if ( name != null && curGroup != null )
        {
            bool bFound = false;
            // Case-insensitive check, so "Desk1" and "desk1" count as the same device and only the
            // first spelling is kept.
            foreach ( string s in curGroup.DeviceNames )
            {
                if ( string.Compare( s, name, true ) == 0 )
                {
                    bFound = true;
                }
            }
            if ( !bFound )
            {
                curGroup.DeviceNames.Add( name );
            }
        }        
      }
    }
    
    /// <summary>
    /// Writes every public read/write property as XML through XmlSerializer, replacing any existing
    /// file. Errors are logged and not rethrown, so a caller cannot tell from this method whether
    /// the save worked.
    /// </summary>
    public virtual void SaveSettings( String configFile )
    {
      CountryCodeList save = m_ccList;
      // XmlSerializer leaves out reference properties that are null, so clearing the field keeps
      // the country list, which the constructors reload from the resource, out of the file.
      m_ccList = null;

      try
      {
        StreamWriter sw = File.CreateText( configFile );
        XmlTextWriter factory = new XmlTextWriter( sw );
        System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer( this.GetType() );
        // Serialized with the runtime type, so a derived class is written with its own members and
        // root element name.
        ser.Serialize( sw, this );
        sw.Flush();
        sw.Close();
        m_ccList = save;
      }
      catch ( Exception ex )
      {
          TorvoTix.UdpEvent.LogUtil.Log( "Exception saving settings = " + ex.Message );
          TorvoTix.UdpEvent.LogUtil.Log( ex.StackTrace );
      }
      // Restores the country list on the failure path as well; after a successful save it has
      // already been restored, and this assigns the same value again.
      m_ccList = save;
    }
    #endregion
  }
}
