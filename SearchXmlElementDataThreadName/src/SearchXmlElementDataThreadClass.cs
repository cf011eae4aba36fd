/*
 * Searches a contact DataSet loaded from XML for contacts whose chosen element matches a search
 * string, and hands each matching contact to the UI as a text packet through a SearchEventClass
 * object. SearchXMLEngine finds the ContactXMLItem table, and a first phase follows its child
 * relations down through a group table (PersonName, Address, Occupation, Phone, Email or
 * Extension) to that group's item table. There it selects rows by "=" or LIKE and climbs back
 * through the parent tables to the owning ContactXMLItem_Id, collecting distinct IDs in
 * m_SearchTargets. A second phase reads each collected contact in full with a separate
 * ReadXmlAllDataThreadClass reader, sends it as a packet and then reports the count. The Search*
 * methods pass the current key, relation and group IDs through fields rather than parameters, so
 * each setter has to run just before the call that reads it. Callers set the element, the string
 * and the DataSet, and call SearchXMLEngineRefresh before SearchXMLEngine.
 */
using System;
using System.Data;
using XmlSubsetReadXmlAllDataNameSpace;

using XmlSubsetDataSetNameSpace;
using ExtensionTypeNameSpace;

namespace SearchXmlElementDataThreadName
{
	/// <summary>
	/// データベース（XML形式）を検索する。ワイルドカードは「*」をつける。
	/// </summary>
	public class SearchXmlElementDataThreadClass:ReadXmlAllDataThreadClass
	{
		/// <summary>
		/// Only "*" switches a filter from "=" to LIKE. DataTable.Select accepts a wildcard only at
		/// the start or end of the pattern, so "*abc*" is valid while "a*c" makes Select throw.
		/// </summary>
		private const string wildCardOperator="*";

		/// <summary>
		/// Element name chosen by the caller. The IsExecuteSearch* checks use it to pick the one
		/// group that is searched. SearchOccupationItem uses it to pick the column, and
		/// SearchExtensionItem compares it with the row's "name" value.
		/// </summary>
		private string m_element;
		/// <summary>
		/// Text to match. If it contains "*", the item searches use LIKE; otherwise they use "=".
		/// Every item search dereferences it, so it must be set before any group is searched.
		/// </summary>
		private string m_searchString;

		//検索対象IDを管理する。
		public struct TargetData
		{
			/// <summary>
			/// ContactXMLItem_Id of one matched contact, as read by SearchContactXMLItemId. The
			/// value -1 means "not found" and is never stored.
			/// </summary>
			public Int32 contactXMLItemId;
		};
		/// <summary>
		/// Matched contact IDs, in the order they were found. Each contact is stored once, and a
		/// lookup that finds no parent (-1) is not stored.
		/// </summary>
		private TargetData[] m_SearchTargets;

		/// <summary>
		/// Holds the caller's DataSet reference, or the empty DataSet made by the constructor.
		/// SearchXMLEngine walks its tables.
		/// </summary>
		private DataSet m_LocalDataSetObject;
		/// <summary>
		/// The record that ConvertFromContactXMLToPacket turns into a packet. Phase one writes the
		/// current contact's ItemId into it, and phase two replaces it with each record that the
		/// reader builds.
		/// </summary>
		private DataSetClass.ContactItem m_contactItem;
		private DataSetClass.ContactItem[] m_ContactItems;
		/// <summary>
		/// Counts the packets sent since construction or the last SearchXMLEngineRefresh.
		/// </summary>
		private long m_SendedPacketCount;

		/// <summary>
		/// ContactXMLItem_Id of the contact row that is driving phase one. The group searches read
		/// it back, numerically or through PrimaryKeyGetter("string"), to select that contact's
		/// group rows.
		/// </summary>
		private long		m_keyItemId;
		/// <summary>
		/// Table currently being examined by SearchXMLEngine. SearchContactXMLItem reads it back
		/// through tableGetter.
		/// </summary>
		private DataTable	m_table;
		/// <summary>
		/// A single slot shared by every Search* method. Each method reads it on entry, so it must
		/// be set just before each call; nested calls overwrite it.
		/// </summary>
		private DataRelation	m_currentReley;

		/// <summary>
		/// ID of the current group row, written by SearchPersonName just before the item search
		/// runs.
		/// </summary>
		private string m_PersonNameId;
		/// <summary>
		/// Address_Id of the current Address row. SearchAddressItem uses this value in its filter,
		/// so SearchAddress must store it before that call.
		/// </summary>
		private string m_AddressId;
		private string m_AddressItemId;
		/// <summary>
		/// Occupation_Id of the current Occupation row, written by SearchOccupation before
		/// SearchOccupationItem runs.
		/// </summary>
		private string m_OccupationId;
		private string m_PhoneId;
		private string m_EmailId;
		private string m_ExtensionId;

		/// <summary>
		/// Event object created once per instance. Packets and the finish count are raised through
		/// it, so a listener obtained via SearchEventClassGet stays valid across searches.
		/// </summary>
		private SearchEventClass m_searchEventIF;

		/// <summary>
		/// Creates the event object that the UI reaches through SearchEventClassGet. Until
		/// DataSetObjectSet is called, the search runs against an empty DataSet.
		/// </summary>
		public SearchXmlElementDataThreadClass():base()
		{
			// An empty DataSet has no tables, so SearchXMLEngine finds no ContactXMLItem table and
			// does nothing until DataSetObjectSet supplies real data.
			m_LocalDataSetObject=new DataSet();

			SearchEventClass aSearchEventIF=new SearchEventClass();
			m_searchEventIF=aSearchEventIF;
			m_SendedPacketCount=0;

			// Starting from a zero-length array rather than null lets SearchTargetParentIdSet read
			// Length and run its duplicate scan before any hit is stored.
			m_SearchTargets=new TargetData[0];
		}


		/// <summary>
		/// Call this before each new search. SearchXMLEngine never clears m_SearchTargets itself,
		/// so without it the earlier hits are read and sent again.
		/// </summary>
		public void SearchXMLEngineRefresh()
		{
			// Resets the packet count together with the targets, so the count covers only the
			// packets of the next search.
			m_SendedPacketCount=0;

			m_SearchTargets=new TargetData[0];
		}
		
		/// <summary>
		/// Stores the reference, so later changes to the DataSet show up in the next search.
		/// </summary>
		public void DataSetObjectSet(DataSet currentDataSet)
		{
			// A null argument is stored as given, and SearchXMLEngine then fails when it reads the
			// table count.
			m_LocalDataSetObject=currentDataSet;
		}

		/// <summary>
		///検索	
		/// </summary>
		public void SearchXMLEngine()
		{
			// The finish notice is raised inside SearchContactXMLItem, so a DataSet without a
			// table named "ContactXMLItem" produces neither packets nor a finish notice.
			Int32 numberOfTable=m_LocalDataSetObject.Tables.Count;

			for(Int32 index=0;index<numberOfTable;index++)
			{
				DataTable currentTable=m_LocalDataSetObject.Tables[index];
				// SearchContactXMLItem takes its table from m_table, so this setter must run
				// before that call.
				tableSetter(currentTable);
				String tableName=tableNameGetter();

				// The table name is compared exactly and case-sensitively, so only a table named
				// exactly "ContactXMLItem" starts a search. Every other table is passed over.
				switch(tableName)
				{
				case "ContactXMLItem":
					SearchContactXMLItem();
					break;
				}
			}
		}

		/// <summary>
		/// Runs in two phases. The first collects the IDs of matching contacts. The second reads
		/// each contact's full record and sends it as a packet, then reports the number of targets.
		/// </summary>
		private void SearchContactXMLItem()
		{
			DataSet currentDataSet=DataSetGetter();

			DataTable currentTable=tableGetter();

			// With zero rows, phase one does nothing, and phase two still runs over whatever
			// targets are already held before it reports their count.
			int numberOfRow=currentTable.Rows.Count;
			Int64 workPrimaryKeyValue;
			DataSetClass.ContactItem[] contactItems=new DataSetClass.ContactItem[numberOfRow];
			DataRow currentRow;
			// Every row drives the first phase. The *Item searches below match their text against
			// every row of their own table, and a repeated hit is stored only once.
			for(int rowIndex=0;rowIndex<numberOfRow;rowIndex++)
			{
				currentRow=currentTable.Rows[rowIndex];

				// The key column is found by comparing Caption. A DataColumn's Caption defaults to
				// its ColumnName unless it is set separately.
				int numberOfColumns=currentTable.Columns.Count;
				for(int index=0;index<numberOfColumns;index++)
				{
					DataColumn currentColumn=currentTable.Columns[index];
					if("ContactXMLItem_Id"==currentColumn.Caption)
					{
						// Seeds m_contactItem from a newly allocated array slot before the ID is
						// written into it.
						ContactItemSetter(contactItems[0]);

						// The cast needs the column to hold an int; any other stored type throws
						// here.
						workPrimaryKeyValue=LongConverter((int)currentRow[index]);

						ContactItemItemIdSetter(workPrimaryKeyValue);

						// The child searches read this key back through PrimaryKeyGetter to pick
						// their rows.
						PrimaryKeySetter(workPrimaryKeyValue);

						// The child relations are walked in the order the DataSet holds them. For
						// a given element, only the relation that passes its IsExecuteSearch*
						// check reaches a Search* method.
						DataRelationCollection currentRelays=currentTable.ChildRelations;
						int numberOfRelays=currentRelays.Count;
						for(int searchCounter=0;searchCounter<numberOfRelays;searchCounter++)
						{
							DataRelation currentRelay;
							currentRelay=currentRelays[searchCounter];
							// Must be set before the matching Search* call, which reads the
							// relation from this field.
							CurrentRelaySetter(currentRelay);

							// The relation is chosen by its exact RelationName. For example,
							// "ContactXMLItem_Phone" with the element "Fax" leads to SearchPhone.
							String relayName=currentRelays[searchCounter].RelationName;
						
							switch(relayName)
							{
							case "ContactXMLItem_PersonName":

								// Here "continue" moves on to the next relation. It skips this
								// branch when the chosen element belongs to another group, so only
								// one group's item table is searched.
								if(!IsExecuteSearchPersonName()){continue;}
								SearchPersonName();
								break;
							case "ContactXMLItem_Address":

								if(!IsExecuteSearchAddress()){continue;}
								SearchAddress();
								break;
							case "ContactXMLItem_Occupation":

								if(!IsExecuteSearchOccupation()){continue;}
								SearchOccupation();
								break;
							case "ContactXMLItem_Phone":
								if(!IsExecuteSearchPhone()){continue;}
								SearchPhone();
								break;
							case "ContactXMLItem_Email":

								if(!IsExecuteSearchEmail()){continue;}
								SearchEmail();
								break;
							case "ContactXMLItem_Extension":

								if(!IsExecuteSearchExtension()){continue;}
								SearchExtension();
								break;
							default:
								// Any other child relation of the contact table is logged to the
								// console and skipped.
								Console.WriteLine("default:relayName*");
								break;
							}
						}
					}
				}
			}

			// Holds one entry per matched contact, so each contact is read and sent once.
			TargetData[] targetDatas=SearchTargetParentIdGet();
			// Sized to the number of distinct targets. For example, hits on contacts 7, 7 and 9
			// give two targets and two slots.
			contactItems=new DataSetClass.ContactItem[targetDatas.Length];

			// One reader is reused for every target, with its key and relation reset on each pass.
			ReadXmlAllDataThreadClass aReadXmlAllDataThreadClass=new ReadXmlAllDataThreadClass();

			for(int c=0;c<targetDatas.Length;c++)
			{					
				String contactItemId=targetDatas[c].contactXMLItemId.ToString();
				String rowFilter="ContactXMLItem_Id = '"+contactItemId+"'";
			
				// Each entry is a contact ID found in the first phase.
				workPrimaryKeyValue=LongConverter(targetDatas[c].contactXMLItemId);

				aReadXmlAllDataThreadClass.ContactItemItemIdSetter(workPrimaryKeyValue);

				aReadXmlAllDataThreadClass.PrimaryKeySetter(workPrimaryKeyValue);

				DataRelationCollection currentRelays=currentTable.ChildRelations;
				int numberOfRelays=currentRelays.Count;
				for(int searchCounter=0;searchCounter<numberOfRelays;searchCounter++)
				{
					DataRelation currentRelay=currentRelays[searchCounter];
					// These setter calls and the Read* calls below go to the reader object's own
					// members, not to this class's private members of the same names.
					aReadXmlAllDataThreadClass.CurrentRelaySetter(currentRelay);

					String relayName=currentRelays[searchCounter].RelationName;
						
					switch(relayName)
					{
					case "ContactXMLItem_PersonName":
						// Each Read* call picks the rows of its group through the relation and key
						// just set on the reader, and fills the reader's current contact record.
						aReadXmlAllDataThreadClass.ReadPersonName();
						break;
					case "ContactXMLItem_Address":
						aReadXmlAllDataThreadClass.ReadAddress();
						break;
					case "ContactXMLItem_Occupation":
						aReadXmlAllDataThreadClass.ReadOccupation();
						break;
					case "ContactXMLItem_Phone":
						aReadXmlAllDataThreadClass.ReadPhone();
						break;
					case "ContactXMLItem_Email":
						aReadXmlAllDataThreadClass.ReadEmail();
						break;
					case "ContactXMLItem_Extension":
						aReadXmlAllDataThreadClass.ReadExtension();
						break;
					default:
						Console.WriteLine("default:relayName*");
						break;
					}
				}
				//ここまでで、ターゲットが発見される。以下で、データを取得する。				
				contactItems[c]=aReadXmlAllDataThreadClass.ContactItemGetter();
				m_contactItem=aReadXmlAllDataThreadClass.ContactItemGetter();
				// m_contactItem must be set first, because the packet is built from that field.
				ConvertFromContactXMLToPacket();
			}

		
			//UIに終了を通知
			m_searchEventIF.NotifySearchFinish(targetDatas.Length);

		}
		private void SearchPersonName()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;
			// The key is read as a number here, while the other group searches use
			// PrimaryKeyGetter("string"). Both give the same digits in the filter.
			Int64 primaryKey=PrimaryKeyGetter();

			// The filter quotes the numeric key as text, and DataTable.Select converts it to the
			// column's type for the comparison.
			String RowFilter="ContactXMLItem_Id = '"+primaryKey.ToString()+"'";
			// Selects the PersonName rows of the current contact only. For example, key 12 gives
			// "ContactXMLItem_Id = '12'".
			DataRow[] dataRows=currentTable.Select(RowFilter);

			foreach(DataRow aDataRow in dataRows)
			{
				int numberOfColumns=currentTable.Columns.Count;
				for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
				{
					DataColumn currentColumn=currentTable.Columns[columnCounter];
					// For each PersonName row, the item search runs once for every child relation
					// named "PersonName_PersonNameItem".
					if("PersonName_Id"==currentColumn.Caption)
					{
						String personNameId=aDataRow[columnCounter].ToString();
						// Stored for consistency with the other groups. The item search below does
						// not filter by this ID.
						PersonNameIdSetter(personNameId);
						DataRelationCollection currentRelays=currentTable.ChildRelations;
						int numberOfRelays=currentRelays.Count;
						for(int searchCounter=0;searchCounter<numberOfRelays;searchCounter++)
						{
							DataRelation childRelay=currentRelays[searchCounter];
							// Overwrites the shared relation slot with the child relation, so
							// SearchPersonNameItem reads the PersonNameItem table from it.
							CurrentRelaySetter(childRelay);

							String relayName=currentRelays[searchCounter].RelationName;
						
							switch(relayName)
							{
							case "PersonName_PersonNameItem":
								SearchPersonNameItem();
								break;
							default:
								Console.WriteLine("default:PersonName_PersonNameItem");
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns 0 when Select throws on a bad pattern, such as a "*" in the middle, and 1
		/// otherwise. No caller reads the value. The other item searches return on that exception
		/// too, so a bad pattern finds nothing and the search still reports its finish.
		/// </summary>
		private Int64 SearchPersonNameItem()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;

			string RowFilter;
			
			// The element is read only to hand it on to SearchTargetParentIdSet with each hit.
			String searchElement=SearchElementGet();
			String searchString=SearchStringGet();

			// A null search string throws here, before EscapeFilterValue is reached.
			if(searchString.Contains(wildCardOperator))
			{
				// Whether "=" and LIKE ignore case follows the DataTable.CaseSensitive setting.
				RowFilter="FullName LIKE '"+EscapeFilterValue(searchString)+"'";
			}
			else
			{
				RowFilter="FullName = '"+EscapeFilterValue(searchString)+"'";
			}

			DataRow[] dataRows;

			try
			{
				// Any exception from Select, not only a pattern error, ends this item search with
				// 0 and no hits.
				dataRows=currentTable.Select(RowFilter);
			}
			catch
			{
				return 0;
			}
			// Select returns an empty array, not null, when nothing matches. In that case the loop
			// body does not run and no target is added.
			if(dataRows!=null)
			{
				foreach(DataRow aDataRow in dataRows)
				{
					int numberOfColumns=currentTable.Columns.Count;
					for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
					{
						DataColumn currentColumn=currentTable.Columns[columnCounter];
						if("PersonName_Id"==currentColumn.Caption)
						{
							// The PersonName_Id of the matched item row, as text. It is used as
							// the key for the lookup one level up.
							String targetColumnValue=aDataRow[columnCounter].ToString();

							int parentRelayCount;
						
							// Only a parent relation whose parent table is named "PersonName" is
							// followed. Other parent relations are ignored.
							DataRelationCollection parentRelays=currentTable.ParentRelations;
							parentRelayCount=parentRelays.Count;

							int SearchContactXMLItemIdValue=-1;
							for(int searchCounter=0;searchCounter<parentRelayCount;searchCounter++)
							{
								DataTable currentParentTable=parentRelays[searchCounter].ParentTable;
								//前のデータテーブルを探索
								String currentTableName=currentParentTable.TableName;
								switch(currentTableName)
								{
								case "PersonName":
									// Goes one level up: the PersonName row with this
									// PersonName_Id gives the owning ContactXMLItem_Id.
									SearchContactXMLItemIdValue=SearchContactXMLItemId("PersonName_Id",targetColumnValue,currentParentTable);
									// Adds the contact unless the lookup gave -1 or the contact is
									// already held.
									SearchTargetParentIdSet(searchElement,SearchContactXMLItemIdValue);
									break;
								}
							}
						}
					}
				}
			}
			return 1;
		}
		private void SearchAddress()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;
			// The key as text. For example, key 12 gives the filter "ContactXMLItem_Id = '12'".
			String primaryKey=PrimaryKeyGetter("string");

			String rowFilter="ContactXMLItem_Id = '"+primaryKey+"'";
			DataRow[] dataRows=currentTable.Select(rowFilter);

			foreach(DataRow aDataRow in dataRows)
			{
				int numberOfColumns=currentTable.Columns.Count;
				for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
				{
					DataColumn currentColumn=currentTable.Columns[columnCounter];
					if("Address_Id"==currentColumn.Caption)
					{
						// The Address_Id is stored before the child relations are walked, because
						// SearchAddressItem reads it back as its filter value.
						String addressId=aDataRow[columnCounter].ToString();
						AddressIdSetter(addressId);

						DataRelationCollection currentRelays=currentTable.ChildRelations;
						int numberOfRelays=currentRelays.Count;
						for(int searchCounter=0;searchCounter<numberOfRelays;searchCounter++)
						{
							DataRelation childRelay=currentRelays[searchCounter];
							CurrentRelaySetter(childRelay);

							String relayName=currentRelays[searchCounter].RelationName;
						
							switch(relayName)
							{
							case "Address_AddressItem":
								SearchAddressItem();
								break;
							default:
								Console.WriteLine("default:Address_AddressItem");
								break;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Selects the AddressItem rows of the address ID that SearchAddress stored just before
		/// this call.
		/// </summary>
		private void SearchAddressItem()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;

			String idValue=AddressIdIdGetter();

			//親のIDを検索対象とする
			String rowFilter="Address_Id = '"+idValue+"'";
			// Only this address's AddressItem rows are taken. For example, Address_Id 2 gives
			// "Address_Id = '2'".
			DataRow[] dataRows=currentTable.Select(rowFilter);

			foreach(DataRow aDataRow in dataRows)
			{
				int numberOfColumns=currentTable.Columns.Count;
				for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
				{
					DataColumn currentColumn=currentTable.Columns[columnCounter];
					if("AddressItem_Id"==currentColumn.Caption)
					{
						// Stored for each AddressItem row, then both text tables below are
						// searched once per row.
						String addressItemId=aDataRow[columnCounter].ToString();
						AddressItemIdSetter(addressItemId);

						DataRelationCollection currentRelays=currentTable.ChildRelations;
						int numberOfRelays=currentRelays.Count;
						for(int searchCounter=0;searchCounter<numberOfRelays;searchCounter++)
						{
							DataRelation childRelay=currentRelays[searchCounter];
							CurrentRelaySetter(childRelay);

							String relayName=currentRelays[searchCounter].RelationName;
						
							switch(relayName)
							{
							// Each AddressItem row runs both the AddressCode and FullAddress
							// searches when both relations exist, whichever of the two elements
							// was chosen.
							case "AddressItem_AddressCode":
								SearchAddressCode();
									break;
							case "AddressItem_FullAddress":
								SearchFullAddress();
									break;
							default:
								Console.WriteLine("default:AddressItem_*");
								break;
							}
						}
					}
				}
			}
		}
		private void SearchAddressCode()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;

			string RowFilter;
			
			String searchElement=SearchElementGet();
			String searchString=SearchStringGet();

			// Both the AddressCode and FullAddress elements reach this method and
			// SearchFullAddress, so each text column is matched whichever of the two was chosen.
			if(searchString.Contains(wildCardOperator))
			{
				// The filter targets the AddressCode_Text column of the table that the current
				// relation points to.
				RowFilter="AddressCode_Text LIKE '"+EscapeFilterValue(searchString)+"'";
			}
			else
			{
				RowFilter="AddressCode_Text = '"+EscapeFilterValue(searchString)+"'";
			}

			DataRow[] dataRows;
			// On a Select exception, this search returns with no hits, and the caller moves on to
			// the next relation.
			try{dataRows=currentTable.Select(RowFilter);}catch{return;}
			if(dataRows!=null)
			{
				foreach(DataRow desiredInformationFragment in dataRows)
				{
					int numberOfColumns=currentTable.Columns.Count;
					for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
					{
						DataColumn currentColumn=currentTable.Columns[columnCounter];

						// column name
						if("AddressItem_Id"==currentColumn.Caption)
						{
							// The matched row's AddressItem_Id. Two lookups lead from here to the
							// contact.
							String targetColumnValue=desiredInformationFragment[columnCounter].ToString();

							int parentRelayCount;
						
							DataRelationCollection parentRelays=currentTable.ParentRelations;
							parentRelayCount=parentRelays.Count;

							int SearchContactXMLItemIdValue=-1;
							// Example chain: an AddressCode row with AddressItem_Id 4, AddressItem
							// row 4 holding Address_Id 2, and Address row 2 holding
							// ContactXMLItem_Id 7 store target 7.
							int SearchAddressIdIdValue=-1;

							for(int searchCounter=0;searchCounter<parentRelayCount;searchCounter++)
							{
								//前のデータテーブルを探索
								DataTable currentParentTable=parentRelays[searchCounter].ParentTable;
								String currentTableName=currentParentTable.TableName;
								switch(currentTableName)
								{
								case "AddressItem":
									// Must come first, because it moves currentParentTable up to
									// the Address table. The next lookup searches "Address_Id" in
									// that table.
									SearchAddressIdIdValue=SearchAddressId("AddressItem_Id",targetColumnValue,ref currentParentTable);
									// If no address is found, -1 is passed on as "-1" and the
									// lookup returns -1.
									SearchContactXMLItemIdValue=SearchContactXMLItemId("Address_Id",SearchAddressIdIdValue.ToString(),currentParentTable);
									// The contact is stored unless the chain gave -1 or the
									// contact is already held.
									SearchTargetParentIdSet(searchElement,SearchContactXMLItemIdValue);
									break;
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Works like SearchAddressCode, but matches FullAddress_Text and follows the same
		/// AddressItem and Address chain to the contact.
		/// </summary>
		private void SearchFullAddress()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;

			string RowFilter;

			String searchElement=SearchElementGet();
			String searchString=SearchStringGet();

			if(searchString.Contains(wildCardOperator))
			{
				// The wildcard rule is the same as in the other item searches: any "*" turns the
				// comparison into LIKE.
				RowFilter="FullAddress_Text LIKE '"+EscapeFilterValue(searchString)+"'";
			}
			else
			{
				RowFilter="FullAddress_Text = '"+EscapeFilterValue(searchString)+"'";
			}
			DataRow[] dataRows;
			try{dataRows=currentTable.Select(RowFilter);}catch{return;}

			if(dataRows!=null)
			{
				foreach(DataRow desiredInformationFragment in dataRows)
				{
					int numberOfColumns=currentTable.Columns.Count;

					for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
					{
						DataColumn currentColumn=currentTable.Columns[columnCounter];

						// column name
						if("AddressItem_Id"==currentColumn.Caption)
						{
							String targetColumnValue=desiredInformationFragment[columnCounter].ToString();

							int parentRelayCount;
						
							DataRelationCollection parentRelays=currentTable.ParentRelations;
							parentRelayCount=parentRelays.Count;

							int SearchContactXMLItemIdValue=-1;
							int SearchAddressIdIdValue=-1;

							for(int searchCounter=0;searchCounter<parentRelayCount;searchCounter++)
							{
								//前のデータテーブルを探索
								DataTable currentParentTable=parentRelays[searchCounter].ParentTable;
								String currentTableName=currentParentTable.TableName;
								switch(currentTableName)
								{
								case "AddressItem":
									// SearchAddressId moves currentParentTable from AddressItem to
									// Address when it finds a row, so the next lookup searches the
									// Address table.
									SearchAddressIdIdValue=SearchAddressId("AddressItem_Id",targetColumnValue,ref currentParentTable);
									SearchContactXMLItemIdValue=SearchContactXMLItemId("Address_Id",SearchAddressIdIdValue.ToString(),currentParentTable);

									// Because targets are deduplicated, a contact matched by both
									// AddressCode and FullAddress is stored once.
									SearchTargetParentIdSet(searchElement,SearchContactXMLItemIdValue);
									break;
								}
							}
						}
					}
				}
			}
		}
		private void SearchOccupation()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;
			String primaryKey=PrimaryKeyGetter("string");

			// Selects the Occupation rows of the current contact. For example, key 12 gives
			// "ContactXMLItem_Id = '12'".
			String rowFilter="ContactXMLItem_Id = '"+primaryKey+"'";
			DataRow[] dataRows=currentTable.Select(rowFilter);

			foreach(DataRow aDataRow in dataRows)
			{
				int numberOfColumns=currentTable.Columns.Count;
				for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
				{
					DataColumn currentColumn=currentTable.Columns[columnCounter];
					if("Occupation_Id"==currentColumn.Caption)
					{
						String occupationId=aDataRow[columnCounter].ToString();
						// Stored before the child relations are walked, so SearchOccupationItem
						// can read it.
						OccupationIdSetter(occupationId);

						DataRelationCollection currentRelays=currentTable.ChildRelations;
						int numberOfRelays=currentRelays.Count;
						for(int searchCounter=0;searchCounter<numberOfRelays;searchCounter++)
						{
							DataRelation childRelay=currentRelays[searchCounter];
							CurrentRelaySetter(childRelay);

							String relayName=currentRelays[searchCounter].RelationName;
						
							switch(relayName)
							{
							case "Occupation_OccupationItem":
								SearchOccupationItem();
									break;
							default:
								Console.WriteLine("default:Occupation_*");
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The element picks the column. The default empty filter would select every row, but
		/// IsExecuteSearchOccupation lets only these three names reach this point.
		/// </summary>
		private void SearchOccupationItem()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;

			String parentIdValue=OccupationIdGetter();
			string RowFilter;
			
			String searchElement=SearchElementGet();
			String searchString=SearchStringGet();

			// The element picks the column that the text is matched against. For example,
			// "Department" with "Sales*" gives "Department LIKE 'Sales*'".
			switch(searchElement)
			{
			case "OrganizationName":
				if(searchString.Contains(wildCardOperator))
				{
					RowFilter="OrganizationName LIKE '"+EscapeFilterValue(searchString)+"'";
				}
				else
				{
					RowFilter="OrganizationName = '"+EscapeFilterValue(searchString)+"'";
				}
				break;

			case "Department":
				if(searchString.Contains(wildCardOperator))
				{
					RowFilter="Department LIKE '"+EscapeFilterValue(searchString)+"'";
				}
				else
				{
					RowFilter="Department = '"+EscapeFilterValue(searchString)+"'";
				}
				break;

			case "JobTitle":
				if(searchString.Contains(wildCardOperator))
				{
					RowFilter="JobTitle LIKE '"+EscapeFilterValue(searchString)+"'";
				}
				else
				{
					RowFilter="JobTitle = '"+EscapeFilterValue(searchString)+"'";
				}
				break;

			default:
				RowFilter="";
				break;
			}

			// A filter of "" makes Select return all rows.
			DataRow[] dataRows;
			try{dataRows=currentTable.Select(RowFilter);}catch{return;}

			if(dataRows!=null)
			{
				foreach(DataRow desiredInformationFragment in dataRows)
				{
					int numberOfColumns=currentTable.Columns.Count;
					for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
					{
						DataColumn currentColumn=currentTable.Columns[columnCounter];

						// column name
						if("Occupation_Id"==currentColumn.Caption)
						{
							// The Occupation_Id of the matched row. It leads to the Occupation
							// parent row and from there to its contact.
							String targetColumnValue=desiredInformationFragment[columnCounter].ToString();

							int parentRelayCount;
						
							DataRelationCollection parentRelays=currentTable.ParentRelations;
							parentRelayCount=parentRelays.Count;

							int SearchContactXMLItemIdValue=-1;

							for(int searchCounter=0;searchCounter<parentRelayCount;searchCounter++)
							{
								//前のデータテーブルを探索
								DataTable currentParentTable=parentRelays[searchCounter].ParentTable;
								String currentTableName=currentParentTable.TableName;
								switch(currentTableName)
								{
								case "Occupation":
									// Looks up the Occupation row with this Occupation_Id and
									// returns its ContactXMLItem_Id, or -1 if there is none.
									SearchContactXMLItemIdValue=SearchContactXMLItemId("Occupation_Id",targetColumnValue,currentParentTable);
									SearchTargetParentIdSet(searchElement,SearchContactXMLItemIdValue);
									break;
								}
							}
						}
					}
				}
			}
		}
		private void SearchPhone()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;
			String primaryKey=PrimaryKeyGetter("string");

			String rowFilter="ContactXMLItem_Id = '"+primaryKey+"'";
			// Selects the Phone rows of the current contact by its key.
			DataRow[] dataRows=currentTable.Select(rowFilter);

			foreach(DataRow aDataRow in dataRows)
			{
				int numberOfColumns=currentTable.Columns.Count;
				for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
				{
					DataColumn currentColumn=currentTable.Columns[columnCounter];
					if("Phone_Id"==currentColumn.Caption)
					{
						String phoneId=aDataRow[columnCounter].ToString();
						// Stored before the child relations are walked. The phone item search
						// itself matches text across the whole item table.
						PhoneIdSetter(phoneId);

						DataRelationCollection currentRelays=currentTable.ChildRelations;
						int numberOfRelays=currentRelays.Count;
						for(int searchCounter=0;searchCounter<numberOfRelays;searchCounter++)
						{
							DataRelation childRelay=currentRelays[searchCounter];
							CurrentRelaySetter(childRelay);

							String relayName=currentRelays[searchCounter].RelationName;
						
							switch(relayName)
							{
							case "Phone_PhoneItem":
								SearchPhoneItem();
								break;
							default:
								Console.WriteLine("default:Phone_*");
								break;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Matches on the text column only. A number is found whichever of Fax, Cellular, Phone1 or
		/// Phone2 was chosen.
		/// </summary>
		private void SearchPhoneItem()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;

			string RowFilter;
			
			String targetAttribute=SearchElementGet();
			String searchString=SearchStringGet();

			if(searchString.Contains(wildCardOperator))
			{
				RowFilter="PhoneItem_Text LIKE '"+EscapeFilterValue(searchString)+"'";
			}
			else
			{
				RowFilter="PhoneItem_Text = '"+EscapeFilterValue(searchString)+"'";
			}

			DataRow[] dataRows;
			// On a Select exception, this search returns with no hits.
			try{dataRows=currentTable.Select(RowFilter);}catch{return;}

			if(dataRows!=null)
			{
				foreach(DataRow desiredInformationFragment in dataRows)
				{
					// Reads the column by name. If the table has no "Phone_Id" column, this
					// throws.
					String targetColumnValue=desiredInformationFragment["Phone_Id"].ToString();

					int parentRelayCount;
						
					DataRelationCollection parentRelays=currentTable.ParentRelations;
					parentRelayCount=parentRelays.Count;

					int SearchContactXMLItemIdValue=-1;

					for(int searchCounter=0;searchCounter<parentRelayCount;searchCounter++)
					{
						//前のデータテーブルを探索
						DataTable currentParentTable=parentRelays[searchCounter].ParentTable;
						String currentTableName=currentParentTable.TableName;
						switch(currentTableName)
						{
						case "Phone":
							// Climbs from the Phone_Id of the matched item to the Phone row and
							// returns its ContactXMLItem_Id.
							SearchContactXMLItemIdValue=SearchContactXMLItemId("Phone_Id",targetColumnValue,currentParentTable);
							SearchTargetParentIdSet(targetAttribute,SearchContactXMLItemIdValue);
							break;
						}
					}
				}
			}
		}
		private void SearchEmail()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;
			String primaryKey=PrimaryKeyGetter("string");

			String rowFilter="ContactXMLItem_Id = '"+primaryKey+"'";
			// Selects the Email rows of the current contact by its key.
			DataRow[] dataRows=currentTable.Select(rowFilter);

			foreach(DataRow aDataRow in dataRows)
			{
				int numberOfColumns=currentTable.Columns.Count;
				for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
				{
					DataColumn currentColumn=currentTable.Columns[columnCounter];
					if("Email_Id"==currentColumn.Caption)
					{
						String emailId=aDataRow[columnCounter].ToString();
						// Stored for the current Email row before its child relations are walked.
						EmailIdSetter(emailId);

						DataRelationCollection currentRelays=currentTable.ChildRelations;
						int numberOfRelays=currentRelays.Count;
						for(int searchCounter=0;searchCounter<numberOfRelays;searchCounter++)
						{
							DataRelation childRelay=currentRelays[searchCounter];
							CurrentRelaySetter(childRelay);

							String relayName=currentRelays[searchCounter].RelationName;
						
							switch(relayName)
							{
							case "Email_EmailItem":
								SearchEmailItem();
								break;
							default:
								Console.WriteLine("default:Email_*");
								break;
							}
						}
					}
				}
			}
		}
		private void SearchEmailItem()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;

			string RowFilter;
			
			String targetAttribute=SearchElementGet();
			String searchString=SearchStringGet();

			if(searchString.Contains(wildCardOperator))
			{
				// Only "Email" reaches this search, so the element check does not change the
				// column, which is always EmailItem_Text.
				RowFilter="EmailItem_Text LIKE '"+EscapeFilterValue(searchString)+"'";
			}
			else
			{
				RowFilter="EmailItem_Text = '"+EscapeFilterValue(searchString)+"'";
			}

			DataRow[] dataRows;
			try{dataRows=currentTable.Select(RowFilter);}catch{return;}
			if(dataRows!=null)
			{
				foreach(DataRow desiredInformationFragment in dataRows)
				{
					int numberOfColumns=currentTable.Columns.Count;
					for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
					{
						DataColumn currentColumn=currentTable.Columns[columnCounter];

						// column name
						if("Email_Id"==currentColumn.Caption)
						{
							// The Email_Id of the matched row. It leads to the Email parent row
							// and from there to its contact.
							String targetColumnValue=desiredInformationFragment[columnCounter].ToString();

							int parentRelayCount;
						
							DataRelationCollection parentRelays=currentTable.ParentRelations;
							parentRelayCount=parentRelays.Count;

							int SearchContactXMLItemIdValue=-1;

							for(int searchCounter=0;searchCounter<parentRelayCount;searchCounter++)
							{
								//前のデータテーブルを探索
								DataTable currentParentTable=parentRelays[searchCounter].ParentTable;
								String currentTableName=currentParentTable.TableName;
								switch(currentTableName)
								{
								case "Email":
									SearchContactXMLItemIdValue=SearchContactXMLItemId("Email_Id",targetColumnValue,currentParentTable);
									SearchTargetParentIdSet(targetAttribute,SearchContactXMLItemIdValue);
									break;
								}
							}
						}
					}
				}
			}
		}
		private void SearchExtension()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;
			String primaryKey=PrimaryKeyGetter("string");

			String rowFilter="ContactXMLItem_Id = '"+primaryKey+"'";
			// Selects the Extension rows of the current contact by its key.
			DataRow[] dataRows=currentTable.Select(rowFilter);

			foreach(DataRow aDataRow in dataRows)
			{
				int numberOfColumns=currentTable.Columns.Count;
				for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
				{
					DataColumn currentColumn=currentTable.Columns[columnCounter];
					if("Extension_Id"==currentColumn.Caption)
					{
						String extensionId=aDataRow[columnCounter].ToString();
						// Stored for the current Extension row before its child relations are
						// walked.
						ExtensionIdSetter(extensionId);

						DataRelationCollection currentRelays=currentTable.ChildRelations;
						int numberOfRelays=currentRelays.Count;
						for(int searchCounter=0;searchCounter<numberOfRelays;searchCounter++)
						{
							DataRelation childRelay=currentRelays[searchCounter];
							CurrentRelaySetter(childRelay);

							String relayName=currentRelays[searchCounter].RelationName;
						
							switch(relayName)
							{
							case "Extension_ExtensionItem":
								SearchExtensionItem();
								break;
							default:
								Console.WriteLine("default:Extension_*");
								break;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// A matching row counts only when its "name" column equals the chosen element. For
		/// example, "NickName" hits only rows named "NickName".
		/// </summary>
		private void SearchExtensionItem()
		{
			DataRelation currentRelay=CurrentRelayGetter();
			DataTable currentTable=currentRelay.ChildTable;

			string RowFilter;
			
			String targetAttribute=SearchElementGet();
			String searchString=SearchStringGet();

			if(searchString.Contains(wildCardOperator))
			{
				// The text column is shared by all extension elements. The "name" check below
				// tells them apart.
				RowFilter="ExtensionItem_Text LIKE '"+EscapeFilterValue(searchString)+"'";
			}
			else
			{
				RowFilter="ExtensionItem_Text = '"+EscapeFilterValue(searchString)+"'";
			}

			DataRow[] dataRows;
			try{dataRows=currentTable.Select(RowFilter);}catch{return;}
			if(dataRows!=null)
			{
				foreach(DataRow desiredInformationFragment in dataRows)
				{
					// The direct cast throws when "name" is DBNull.
					String workName=(String)desiredInformationFragment["name"];

					// The comparison is ordinal and case-sensitive. For example, the element
					// "NickName" does not match a row named "nickname".
					if(targetAttribute==workName)
					{
						// column name
						String targetColumnValue=desiredInformationFragment["Extension_Id"].ToString();

						int parentRelayCount;
						
						DataRelationCollection parentRelays=currentTable.ParentRelations;
						parentRelayCount=parentRelays.Count;

						int SearchContactXMLItemIdValue=-1;

						for(int searchCounter=0;searchCounter<parentRelayCount;searchCounter++)
						{
							//前のデータテーブルを探索
							DataTable currentParentTable=parentRelays[searchCounter].ParentTable;
							String currentTableName=currentParentTable.TableName;
							switch(currentTableName)
							{
							case "Extension":
								// Climbs from the Extension_Id to the Extension row and returns
								// its ContactXMLItem_Id, or -1 if there is none.
								SearchContactXMLItemIdValue=SearchContactXMLItemId("Extension_Id",targetColumnValue,currentParentTable);
								SearchTargetParentIdSet(targetAttribute,SearchContactXMLItemIdValue);
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Each of the IsExecuteSearch* checks maps element names to a group. An element listed in
		/// none of them makes the whole search find nothing.
		/// </summary>
		private Boolean IsExecuteSearchPersonName()
		{
			String searchElement=SearchElementGet();
			// A switch on a null string matches no case, so a null element makes every
			// IsExecuteSearch* check return false.
			switch(searchElement)
			{
			case "FullName":
				return true;
			}
			return false;
		}
		private Boolean IsExecuteSearchAddress()
		{
			String searchElement=SearchElementGet();
			// Either address element enables the Address group. Both text columns are then
			// searched, as SearchAddressCode and SearchFullAddress show.
			switch(searchElement)
			{
				case "AddressCode":
				return true;
				case "FullAddress":
				return true;
			}
			return false;
		}
		private Boolean IsExecuteSearchOccupation()
		{
			String searchElement=SearchElementGet();
			switch(searchElement)
			{
				case "OrganizationName":
				return true;
				case "Department":
				return true;
				case "JobTitle":
				return true;
			}
			return false;
		}
		private Boolean IsExecuteSearchPhone()
		{
			String searchElement=SearchElementGet();
			// Any of the four phone elements enables the Phone group. SearchPhoneItem then matches
			// the same text column for each of them.
			switch(searchElement)
			{
				case "Fax":
				return true;
				case "Cellular":
				return true;
				case "Phone1":
				return true;
				case "Phone2":
				return true;
			}
			return false;
		}
		private Boolean IsExecuteSearchEmail()
		{
			String searchElement=SearchElementGet();
			switch(searchElement)
			{
			case "Email":
				return true;
			}
			return false;
		}
		private Boolean IsExecuteSearchExtension()
		{
			String searchElement=SearchElementGet();
			// Thirteen names enable the Extension group. SearchExtensionItem then keeps only the
			// rows whose "name" equals the element.
			switch(searchElement)
			{
			case "CallingPartyName1":
				return true;
			case "CallingPartyName2":
				return true;
			case "NickName":
				return true;
			case "ExtensionNumber1":
				return true;
			case "ExtensionNumber2":
				return true;
			case "ExtensionNumber3":
				return true;
			case "ExtensionName1":
				return true;
			case "ExtensionName2":
				return true;
			case "ExtensionName3":
				return true;
			case "UserMemo":
				return true;
			case "PimMemo":
				return true;
			case "FrequencyRank":
				return true;
			case "Directory":
				return true;
			}
			return false;
		}
		/// <summary>
		/// 最上位親を検索
		/// </summary>
		/// <param name="tag">カラム名</param>
		/// <returns>最上位の親ID</returns>
		private Int32 SearchContactXMLItemId(String tag,String id,DataTable table)
		{
			// Stays -1 when no row matches or the matched rows lack a ContactXMLItem_Id column.
			Int32 SearchContactXMLItemIdValue=-1;

			DataRow[] desiredInformationFragment;

			// Neither tag nor id is escaped. Both come from column names and stored IDs.
			String RowFilter=""+tag+" ='"+id+"'";

			// For example, tag "Email_Id" and id "3" select the Email rows with Email_Id 3.
			desiredInformationFragment=table.Select(RowFilter);

			if(desiredInformationFragment!=null)
			{
				foreach(DataRow relayTargetRows in desiredInformationFragment)
				{
					int numberOfColumns=table.Columns.Count;
					for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
					{
						DataColumn currentColumn=table.Columns[columnCounter];
						// The first matching row that has a ContactXMLItem_Id column decides the
						// result. Any later rows are not examined.
						if("ContactXMLItem_Id"==currentColumn.Caption)
						{
							// The direct cast needs the stored value to be an int. DBNull or any
							// other type throws here.
							SearchContactXMLItemIdValue=(Int32)relayTargetRows[currentColumn];
							return SearchContactXMLItemIdValue;
						}
					}
				}
			}

			return SearchContactXMLItemIdValue;//見つからない場合

		}
		/// <summary>
		/// 検索対象テーブルをアドレス該当に変更
		/// </summary>
		/// <param name="tag">カラム名</param>
		/// <param name="table">検索対象テーブル</param>
		/// <returns>アドレスＩＤ</returns>
		private Int32 SearchAddressId(String tag,String id,ref DataTable table)
		{
			// The result stays -1, and the caller's table is left unchanged, when no row matches
			// or the table has no Address_Id column.
			Int32 searchResult=-1;

			DataRow[] dataRows;

			String RowFilter=""+tag+" ='"+id+"'";

			dataRows=table.Select(RowFilter);

			if(dataRows!=null)
			{
				foreach(DataRow dataRow in dataRows)
				{
					int numberOfColumns=table.Columns.Count;
					for(int columnCounter=0;columnCounter<numberOfColumns;columnCounter++)
					{
						DataColumn currentColumn=table.Columns[columnCounter];
						if("Address_Id"==currentColumn.Caption)
						{
							// This walks the AddressItem table's parent relations to find the one
							// whose parent table is named "Address".
							DataRelationCollection parentRelay=table.ParentRelations;

							int parentRelayCounter=parentRelay.Count;
							for(int counter=0;counter<parentRelayCounter;counter++)
							{
								//前のデータテーブルを探索
								DataTable currentParentTable=parentRelay[counter].ParentTable;
								String tableName=currentParentTable.TableName;
								switch(tableName)
								{
									case "Address":
										// The caller sees this change only because table is passed
										// by ref.
										table=currentParentTable;
									break;
								}
							}
							
							// The cast needs an int in Address_Id; DBNull throws. Only the first
							// matching row is used.
							searchResult=(Int32)dataRow[currentColumn];

							return searchResult;
						}
					}
				}
			}

			return searchResult;//見つからない場合
		}
		/// <summary>
		/// 検索文字列中の引用符をエスケープする
		/// </summary>
		private static String EscapeFilterValue(String value)
		{
			if(value==null){return value;}
			// Doubles each single quote so that it stays inside the quoted filter literal. For
			// example, "O'Neil" becomes "O''Neil".
			return value.Replace("'","''");
		}
		/// <summary>
		/// ターゲット登録
		/// </summary>
		/// <param name="searchElement">例：FullName</param>
		/// <param name="contactXMLItemId">人を祖先とするID</param>
		private void SearchTargetParentIdSet(String searchElement,Int32 contactXMLItemId)
		{
			// Reads the held array. Array.Resize creates a new array, so the result reaches
			// m_SearchTargets only through SearchTargetSet.
			TargetData[] current=SearchTargetGet();

			// The -1 returned by a failed lookup is dropped, so a hit with no owning contact adds
			// nothing.
			if(contactXMLItemId==-1){return;}
			// Linear duplicate scan. For example, with [5] held, adding 5 changes nothing and
			// adding 9 gives [5, 9].
			foreach(TargetData aTarget in current)
			{
				if(aTarget.contactXMLItemId==contactXMLItemId){return;}
			}

			int oldLen=current.Length;
			Array.Resize(ref current,current.Length+1);

			// TargetData is a struct, so the field is written directly into the array element in
			// the new slot.
			current[oldLen].contactXMLItemId=contactXMLItemId;

			SearchTargetSet(current);
		}
		// ---------- Attributor ----------

		private DataSet DataSetGetter()
		{
			return m_LocalDataSetObject;
		}

		private DataTable tableGetter()
		{
			return m_table; 
		}

		private void tableSetter(DataTable table)
		{
			m_table=table;
		}
		private String tableNameGetter()
		{   
			return tableGetter().TableName;
		}

		private void PrimaryKeySetter(Int64 keyItemId)
		{
			m_keyItemId=keyItemId;
		}
		private Int64 PrimaryKeyGetter()
		{
			return m_keyItemId;
		}

		/// <summary>
		/// Only the request "string" returns the key; any other request returns "unUse".
		/// </summary>
		private String PrimaryKeyGetter(String request)
		{
			// For example, key 12 with the request "string" gives "12"; any other request gives
			// "unUse".
			String returnValue="unUse";
			if("string"==request){returnValue=m_keyItemId.ToString();}
			return returnValue;
		}

		private void CurrentRelaySetter(DataRelation childRelay)
		{
			m_currentReley=childRelay;
		}
		/// <summary>
		/// Returns whichever relation was stored last. A nested call made in between leaves its own
		/// relation in the slot.
		/// </summary>
		private DataRelation CurrentRelayGetter()
		{
			return m_currentReley;
		}

		private void PersonNameIdSetter(String PersonNameId)
		{
			m_PersonNameId=PersonNameId;
		}
		private String PersonNameIdGetter()
		{
			return m_PersonNameId;
		}


		private void ContactItemSetter(DataSetClass.ContactItem contactItem)
		{
			m_contactItem=contactItem;
		}
		private DataSetClass.ContactItem ContactItemGetter()
		{
			return m_contactItem;
		}


		private void AddressIdSetter(String addressId)
		{
			m_AddressId=addressId;
		}
		private String AddressIdIdGetter()
		{
			return m_AddressId;
		}


		private void AddressItemIdSetter(String addressItemId)
		{
			m_AddressItemId=addressItemId;
		}
		private String AddressItemIdGetter()
		{
			return m_AddressItemId;
		}


		private void OccupationIdSetter(String occupationId)
		{
			m_OccupationId=occupationId;
		}
		private String OccupationIdGetter()
		{
			return m_OccupationId;
		}


		private void PhoneIdSetter(String phoneId)
		{
			m_PhoneId=phoneId;
		}
		private String PhoneIdGetter()
		{
			return m_PhoneId;
		}


		private void EmailIdSetter(String emailId)
		{
			m_EmailId=emailId;
		}
		private String EmailIdGetter()
		{
			return m_EmailId;
		}


		private void ExtensionIdSetter(String extensionId)
		{
			m_ExtensionId=extensionId;
		}
		private String ExtensionIdGetter()
		{
			return m_ExtensionId;
		}


		// ---------- PersonNameItemAttributeSetter ----------
		private void ContactItemItemIdSetter(Int64 itemId)
		{
			// Each ContactItem setter reads the current item, changes one field and stores the
			// item back. Keep the store step, so the field stays right if ContactItem is a value
			// type.
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			// Only ItemId changes. For example, key 12 gives a record whose ItemId is 12, with its
			// other fields kept.
			currentContactItem.ItemId=itemId;
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemFullNameSetter(String fullName)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.FullName=fullName;
			ContactItemSetter(currentContactItem);
		}

		// ---------- AddressItemAttributeSetter ----------
		private void ContactItemAddressCodeSetter(String addressCode_Text)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.AddressCode=addressCode_Text;
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemFullAddressSetter(String fullAddress_Text)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();

			currentContactItem.FullAddress=fullAddress_Text;
			ContactItemSetter(currentContactItem);
		}

		// ---------- OccupationItemAttributeSetter ----------

		private void ContactItemOrganizationNameSetter(String organizationName)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.OrganizationName=organizationName;
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemDepartmentSetter(String department)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.Department=department;
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemJobTitleSetter(String jobTitle)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.JobTitle=jobTitle;
			ContactItemSetter(currentContactItem);
		}

		// ---------- ContactItem.PhoneItem ----------

		private void ContactItemPhoneItemUsageSetter(String usage)
		{
			// The usage argument is not stored; this only writes back the current item.
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemPhoneItemPhoneSetter(String phone1Temporary,String phone2Temporary)
		{
			// Both phone numbers are set in one call, so a caller passes the current value for the
			// one it does not change.
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.Phone1=phone1Temporary;			
			currentContactItem.Phone2=phone2Temporary;			
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemPhoneItemFaxSetter(String phoneTextTemporary)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.Fax=phoneTextTemporary;			
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemPhoneItemCellularSetter(String phoneTextTemporary)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.Cellular=phoneTextTemporary;			
			ContactItemSetter(currentContactItem);
		}

		// ---------- ContactItem.EmailItem ----------
		private void ContactItemEmailItemTextSetter(String emailItem_Text)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.Email=emailItem_Text;			
			ContactItemSetter(currentContactItem);
		}


		// ---------- ExtensionItemAttributeSetter ----------
		private void ContactItemExtensionItemSetter(ExtensionTypeClass.ExtensionTypeSet type,String extensionItem_Text)
		{
			// Types without a case here, such as the extension numbers and names, change nothing
			// and are logged.
			ExtensionTypeClass.ExtensionTypeSet detectValue=type;
			// The type value decides which record field receives the text. For example, NICK_NAME
			// writes to NickName.
			switch(detectValue)
			{
			case ExtensionTypeClass.ExtensionTypeSet.NICK_NAME:

				ContactItemExtensionItemNickNameSetter(extensionItem_Text);
				break;
		
			case ExtensionTypeClass.ExtensionTypeSet.CALLING_PARTY_NAME_1:

				ContactItemExtensionItemCallingPartyName1Setter(extensionItem_Text);
				break;

			case ExtensionTypeClass.ExtensionTypeSet.CALLING_PARTY_NAME_2:
			
				ContactItemExtensionItemCallingPartyName2Setter(extensionItem_Text);
				break;

			case ExtensionTypeClass.ExtensionTypeSet.USER_MEMO:

				ContactItemExtensionItemUserMemoSetter(extensionItem_Text);
				break;
		
			case ExtensionTypeClass.ExtensionTypeSet.PIM_MEMO:

				ContactItemExtensionItemPimMemoSetter(extensionItem_Text);
				break;

			case ExtensionTypeClass.ExtensionTypeSet.FREQUENCY_RANK:
			
				ContactItemExtensionItemFrequencyRankSetter(extensionItem_Text);
				break;

			case ExtensionTypeClass.ExtensionTypeSet.DIRECTORY:

				ContactItemExtensionItemDirectorySetter(extensionItem_Text);
				break;
			// Unlisted types reach this branch and leave the record unchanged.
			default:

				Console.WriteLine("default:UNKOWN_TYPE");
				break;
			}
		}
		
		private void ContactItemExtensionItemNickNameSetter(String extensionItem_Text)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.NickName=extensionItem_Text;
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemExtensionItemCallingPartyName1Setter(String extensionItem_Text)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.CallingPartyName1=extensionItem_Text;
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemExtensionItemCallingPartyName2Setter(String extensionItem_Text)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.CallingPartyName2=extensionItem_Text;
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemExtensionItemUserMemoSetter(String extensionItem_Text)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.UserMemo=extensionItem_Text;
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemExtensionItemPimMemoSetter(String extensionItem_Text)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.PimMemo=extensionItem_Text;
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemExtensionItemFrequencyRankSetter(String extensionItem_Text)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();
			currentContactItem.FrequencyRank=extensionItem_Text;
			ContactItemSetter(currentContactItem);
		}

		private void ContactItemExtensionItemDirectorySetter(String extensionItem_Text)
		{
			DataSetClass.ContactItem currentContactItem=ContactItemGetter();

			currentContactItem.Directory=extensionItem_Text;
			ContactItemSetter(currentContactItem);
		}
		//---------------- ContactItems ----------------
		/// <returns>TargetData[]</returns>
		private TargetData[] SearchTargetParentIdGet()
		{
			TargetData[] returnValue=SearchTargetGet();
			return returnValue;
		}
		/// <returns>TargetData[]</returns>
		private TargetData[] SearchTargetGet()
		{
			// Returns the field's array reference, not a copy.
			TargetData[] returnValue=m_SearchTargets;
			return returnValue;
		}

		private void SearchTargetSet(TargetData[] targetDatas)
		{
			// Replaces the held array, so the next SearchTargetGet returns the new one.
			m_SearchTargets=targetDatas;
		}
	
		//検索条件
		public void SearchElementSet(String element)
		{
			// Call before SearchXMLEngine. The value is read afresh by every IsExecuteSearch*
			// check and every item search.
			m_element=element;
		}
		public String SearchElementGet()
		{
			return m_element;
		}

		//検索条件
		public void SearchStringSet(String searchString)
		{
			// Call before SearchXMLEngine. A value containing "*" selects LIKE matching.
			m_searchString=searchString;
		}
		public String SearchStringGet()
		{
			return m_searchString;
		}

		/// <summary>
		/// Builds a "key=value;" text in fixed field order, such as
		/// "FullName=Taro;Phone1=012;...;Directory=;". Every key appears even when its value is
		/// empty, and values are added as they are. Each call sends one packet and adds one to
		/// m_SendedPacketCount.
		/// </summary>
		public void ConvertFromContactXMLToPacket()
		{
			// The item ID travels beside the text rather than inside it.
			Int64 itemId=m_contactItem.ItemId;
			// Concatenating a null string gives an empty string in C#, so a null field yields
			// "FullName=;" rather than throwing.
			String convertedPacket="FullName="+ m_contactItem.FullName+";";

			convertedPacket=convertedPacket+"Phone1="+m_contactItem.Phone1+";";
			convertedPacket=convertedPacket+"Phone2="+m_contactItem.Phone2+";";
			convertedPacket=convertedPacket+"AddressCode="+m_contactItem.AddressCode+";";
			convertedPacket=convertedPacket+"FullAddress="+m_contactItem.FullAddress+";";
			convertedPacket=convertedPacket+"OrganizationName="+m_contactItem.OrganizationName+";";

			convertedPacket=convertedPacket+"Department="+m_contactItem.Department+";";
			convertedPacket=convertedPacket+"JobTitle="+m_contactItem.JobTitle+";";
			convertedPacket=convertedPacket+"CallingPartyName1="+ m_contactItem.CallingPartyName1+";";
			convertedPacket=convertedPacket+"CallingPartyName2="+ m_contactItem.CallingPartyName2+";";
			convertedPacket=convertedPacket+"Fax="+m_contactItem.Fax+";";

			convertedPacket=convertedPacket+"Cellular="+m_contactItem.Cellular+";";
			convertedPacket=convertedPacket+"Email="+m_contactItem.Email+";";
			convertedPacket=convertedPacket+"NickName="+m_contactItem.NickName+";";
			convertedPacket=convertedPacket+"ExtensionNumber1="+m_contactItem.ExtensionNumber1+";";
			convertedPacket=convertedPacket+"ExtensionNumber2="+m_contactItem.ExtensionNumber2+";";
			convertedPacket=convertedPacket+"ExtensionNumber3="+m_contactItem.ExtensionNumber3+";";

			convertedPacket=convertedPacket+"ExtensionName1="+ m_contactItem.ExtensionName1+";";
			convertedPacket=convertedPacket+"ExtensionName2="+m_contactItem.ExtensionName2+";";
			convertedPacket=convertedPacket+"ExtensionName3="+m_contactItem.ExtensionName3+";";

			convertedPacket=convertedPacket+"UserMemo="+ m_contactItem.UserMemo+";";
			convertedPacket=convertedPacket+"PimMemo="+ m_contactItem.PimMemo+";";
			convertedPacket=convertedPacket+"FrequencyRank="+m_contactItem.FrequencyRank+";";
			convertedPacket=convertedPacket+"Directory="+m_contactItem.Directory+";";

			//作られたパケットをイベントを使用してUIに引き渡す
			m_searchEventIF.NotifySearched(convertedPacket,itemId);

			m_SendedPacketCount=m_SendedPacketCount+1;
		}

		/// <returns>SearchEventイベント引渡し</returns>
		public SearchEventClass SearchEventClassGet()
		{
			// Returns the same object for the life of this instance, so a listener can be attached
			// before the first search.
			return m_searchEventIF;
		}


	}//end class
	
}//end namespace
