using System;
using System.Collections.Generic;
using System.Text;
using CtiClientCommon;
using ElriNia;
using Constants;
namespace CrmIntegration {
	public class CrmProviderInfo  {
		public string Name;			//		The connector name
		public string Description;	//		Text description for displays
		public bool   HasSettings;	//		true if the connector has specific settings
		public CrmProviderInfo( string name, string desc ) {
			Name = name;
			Description = desc;
			HasSettings = false;
		}
	}
	public static class CrmFactory {
		/// <summary>
		/// Order matters: CreateConnector maps each position to its mapper class, and
		/// ProviderNumber reports this index, so inserting or reordering names changes which mapper
		/// a saved setting builds.
		/// </summary>
		static string[] ConnectorList = new string[] { "ACT",	//		Supported Connectors
														"Goldmine",
														"TimeMatters",
														"TigerpawCrm",
														"WebPop" };

		private static List<CrmProviderInfo> ConnectorDescriptions = null;	//		Descriptions of supported connectors
		static TspStub theTsp = null;														//		Reference to the Tsp for use by the Goldmine interface

		public static TspStub Tsp {
			set { theTsp = value; }
			get { return theTsp; }
		}

		/// <summary>
		/// Builds the list once on first call and caches it; later calls return the same list
		/// object, so callers that modify it change it for everyone.
		/// </summary>
		public static List<CrmProviderInfo> GetConnectors() {
			if ( ConnectorDescriptions == null ) {						//	Create list if not yet defined
				ConnectorDescriptions = new List<CrmProviderInfo>();
				CrmProviderInfo cpi;
				string desc;

				for ( int i = 0; i < ConnectorList.Length; i++ ) {
					desc = Strings.GetString( ConnectorList[i] );		//	Create a description from the name (in the Strings class)
					cpi = new CrmProviderInfo( ConnectorList[i], desc );
					ConnectorDescriptions.Add( cpi );					//	Add description to the list
					// "Outlook" is not in ConnectorList, so this branch never matches; only
					// Goldmine, TimeMatters and WebPop get HasSettings.
					if ( String.Compare( ConnectorList[i], "Outlook", true ) == 0 )				//	Set the HasSettings flag for each provider with settings.
						cpi.HasSettings = true;
					else if ( String.Compare( ConnectorList[ i ], "Goldmine", true ) == 0 )
						cpi.HasSettings = true;
					else if ( String.Compare( ConnectorList[i], "TimeMatters", true ) == 0 )
						cpi.HasSettings = true;
                    else if (String.Compare(ConnectorList[i], "WebPop", true) == 0)
                        cpi.HasSettings = true;
				}
			}
			return ConnectorDescriptions;
		}
		/// <summary>
		/// Maintains the new settings for the CRM
		/// </summary>
		internal static PopSettings CrmSettings = null;
		/// <summary>
		/// Creates a mapper for the specified mapper ID. This ID is the value of the contactmgr property in the popsettings structure.
		/// </summary>
		/// <param name="owner">The owner of the mapper, which will be the application client</param>
		/// <param name="settings">The new settings for the CRM</param>
		/// <returns>The mapper, or null if the connector is unknown</returns>
		public static ContactMapper CreateConnector( ICtiClient owner, PopSettings settings ) {
			// Name matching is case-insensitive, so "goldmine" selects index 1; an unknown or null
			// name leaves idx at -1 and no case matches.
			int idx = -1;								//	Default negative index indicates not found error
			ContactMapper mapper = null;				//  Default to null for non-existent connector
			string contactMgr = settings.ContactMgr;	//	Get the selected connector name
			// Stored even when the connector is unknown, so CrmSettings always reflects the last
			// call.
			CrmSettings	= settings;						//	Save the settings for use by the connector

			for ( int i = 0; i < ConnectorList.Length; i++ ) {
				if ( String.Compare( contactMgr, ConnectorList[i], true ) == 0 ) {
					idx = i;
					break;
				}
			}

			switch ( idx ) {															//	Handle each provider specially
				case 0:		mapper = new ACTMapper( idx );				break;		//	Return instance of the ACT! mapper 
				case 1:		mapper = new GoldmineMapper( idx, theTsp );	break;		//	Return instance of the Goldmine mapper 
				// UseParens is static, so the flag applies to every TimeMatters instance, not just
				// this one.
				case 2:		mapper = new TimeMatters( idx );
							TimeMatters.UseParens = settings.UseParens;	break;		//	Return instance of the TimeMatters mapper 
				case 3:		mapper = new TigerPaw( idx );				break;		//	Return instance of the Tigerpaw CRM mapper
				case 4:		mapper = new WebMapper( idx );
							WebMapper.UriTemplate = settings.WebAddress;	break;		//	Return instance of the Web mapper
			}

			return mapper;
		}

		/// <summary>
		/// The enhanced and port arguments go straight to CRMMapper; the settings-based connector
		/// list is not consulted.
		/// </summary>
		public static ContactMapper CreateOpenApi( ICtiClient owner, bool enhanced, int port ) {
			ContactMapper mapper = new CRMMapper( owner, enhanced, port );		//	Use the Open API Contact mapper. Provides its own port number.
			return mapper;
		}
	}
}
