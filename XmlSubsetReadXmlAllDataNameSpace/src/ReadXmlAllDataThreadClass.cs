/*
 * Walks a DataSet filled from contact XML and turns each ContactXMLItem row into one contact
 * record and one text packet. ReadXMLAllEngine picks out the ContactXMLItem table.
 * ReadContactXMLItem takes each row's id and, for each child relation, calls a Read* method. That
 * method selects the child rows matching the id, stores the child's own id in a field, and goes
 * one level deeper, ending in setters that each change one field of the shared m_contactItem. The
 * current relation, the key and the ids all live in fields, so each reader depends on its caller
 * having set them just before the call. After each row the record is written out as a key=value
 * string and passed to ReadEventClass, and a last notice carries the row count.
 */
using System;
using System.Data;
using System.IO; //debug
using System.Diagnostics; //debug


//Access to XmlSubset
using XmlSubsetDataSetNameSpace;
using PhoneDeviceKindNameSpace;
using ExtensionTypeNameSpace;

namespace XmlSubsetReadXmlAllDataNameSpace
{
    /// <summary>
    /// Description of ReadXMLAllData.
    /// </summary>
    public class ReadXmlAllDataThreadClass : DataSetClass
    {
        /// <summary>
        /// Source of the tables to read. It starts as an empty DataSet, so the engine finds nothing
        /// until DataSetObjectSet supplies one.
        /// </summary>
        private DataSet m_LocalDataSetObject;
        /// <summary>
        /// Record for the contact row being read. Every ContactItem*Setter reads it, changes one
        /// field and stores it back, and ConvertFromContactXMLToPacket builds the packet from it.
        /// </summary>
        private DataSetClass.ContactItem m_contactItem;
        /// <summary>
        /// Records from the latest ReadContactXMLItem pass, one slot per row. The whole array is
        /// replaced at the end of each pass.
        /// </summary>
        private DataSetClass.ContactItem[] m_ContactItems;
        /// <summary>
        /// Packets sent since construction or since the last ReadXMLAllEngineRefresh. It grows by
        /// one for each packet handed to NotifyReaded.
        /// </summary>
        private long m_SendedPacketCount;
        /// <summary>
        /// ContactXMLItem_Id of the row being read. The first-level readers quote it into their
        /// Select filter to find that contact's child rows.
        /// </summary>
        private long m_keyItemId;
        /// <summary>
        /// Table chosen by ReadXMLAllEngine. tableNameGetter and ReadContactXMLItem read it instead
        /// of taking the table as a parameter.
        /// </summary>
        private DataTable m_table;
        /// <summary>
        /// Relation the next Read* call works on. Nested readers overwrite it with their own child
        /// relations, so every dispatch loop sets it again right before each call.
        /// </summary>
        private DataRelation m_currentReley;
        /// <summary>
        /// PersonName_Id of the PersonName row being read, stored as text. ReadPersonNameItem uses
        /// it as its filter value.
        /// </summary>
        private string m_PersonNameId;
        /// <summary>
        /// Address_Id of the current Address row, which ReadAddressItem quotes into its filter.
        /// </summary>
        private string m_AddressId;
        /// <summary>
        /// AddressItem_Id of the current address item. ReadAddressCode and ReadFullAddress both
        /// filter by it.
        /// </summary>
        private string m_AddressItemId;
        /// <summary>
        /// Occupation_Id of the current Occupation row, used by ReadOccupationItem to find its
        /// organization, department and job title.
        /// </summary>
        private string m_OccupationId;
        /// <summary>
        /// Phone_Id of the current Phone row, used by ReadPhoneItem to select that phone's items.
        /// </summary>
        private string m_PhoneId;
        /// <summary>
        /// Email_Id of the current Email row, used by ReadEmailItem to select the address text.
        /// </summary>
        private string m_EmailId;
        /// <summary>
        /// Extension_Id of the current Extension row, used by ReadExtensionItem to select that
        /// extension's name and text pairs.
        /// </summary>
        private string m_ExtensionId;
        /// <summary>
        /// Receives each contact packet and the final read notice. It is created once in the
        /// constructor and never replaced.
        /// </summary>
        private ReadEventClass m_readEventIF;

        //constructor
        public ReadXmlAllDataThreadClass()
        {
            // An empty set has no tables, so ReadXMLAllEngine called before DataSetObjectSet
            // returns at once without sending anything.
            m_LocalDataSetObject = new DataSet();
            ReadEventClass readEventIF = new ReadEventClass();
            m_readEventIF = readEventIF;
            // The count starts at zero here and goes back to zero only through
            // ReadXMLAllEngineRefresh.
            m_SendedPacketCount = 0;
        }

        public void DataSetObjectSet(DataSet currentDataSet)
        { 
            // Keeps a reference to the caller's DataSet, not a copy. Rows the caller adds later
            // are seen on the next ReadXMLAllEngine call.
            m_LocalDataSetObject = currentDataSet;
        }

        public void ReadXMLAllEngineRefresh()
        {
            // Only the packet count is reset. The stored records, key and ids stay until the next
            // read overwrites them.
            m_SendedPacketCount = 0;
        }

        public void ReadXMLAllEngine()
        {

            // The table count is taken once, before the first pass of the loop.
            for (int tableCount = m_LocalDataSetObject.Tables.Count, tableIndex = 0; tableIndex < tableCount; tableIndex++)
            {
                DataTable currentTable = m_LocalDataSetObject.Tables[tableIndex];
                // m_table must be set first, because tableNameGetter and ReadContactXMLItem read
                // the field rather than taking the table as a parameter.
                tableSetter(currentTable);
                string localTableName = tableNameGetter();
                switch (localTableName)
                { 
                    // Only ContactXMLItem is treated as a root. Its child tables are also in the
                    // set, but they are reached through relations, so meeting them here as plain
                    // tables does nothing.
                    case "ContactXMLItem":
                        ReadContactXMLItem();
                        break;
                    default:
                        break;
                }
            }
        }

        private void ReadContactXMLItem()
        {            
            DataSet localDataSetObject = DataSetGetter();
            //initialize
            DataTable currentTable = tableGetter();
            // Each row yields one record and one packet. With zero rows no packet is sent and
            // NotifyReadFinish still runs, with 0.
            int maxRow = currentTable.Rows.Count;
            DataSetClass.ContactItem[] localContactItems = new DataSetClass.ContactItem[maxRow];

            for (int mainRowIndex = 0; mainRowIndex < maxRow; mainRowIndex++)
            {
                DataRow currentRow = currentTable.Rows[mainRowIndex];
                // Every column is checked against the id caption, so the child relations are
                // followed once for each column that carries that caption.
                for (int mainColumnCount = currentTable.Columns.Count, mainColumnIndex = 0; mainColumnIndex < mainColumnCount; mainColumnIndex++)
                {
                    DataColumn currentColumn = currentTable.Columns[mainColumnIndex];
                    // In ADO.NET, Caption falls back to the column name when none is set, so this
                    // normally matches a column named ContactXMLItem_Id.
                    if ("ContactXMLItem_Id" == currentColumn.Caption)
                    {
                        // Starts the record from the fresh array slot's default value, not from
                        // the previous row's record.
                        ContactItemSetter(localContactItems[mainRowIndex]);
                        // The unboxing cast needs the cell to hold an Int32. A DBNull or any other
                        // numeric type throws InvalidCastException out of the whole read.
                        long keyItemId = LongConverter((int)currentRow[mainColumnIndex]);
                        // The id goes into the record, where it travels beside the packet, and
                        // into m_keyItemId, which the child readers use to build their filters.
                        ContactItemItemIdSetter(keyItemId); //第一使用
                        PrimaryKeySetter(keyItemId);        //第２使用
                        //subrelations
                        DataRelationCollection relayCollection = currentTable.ChildRelations;
                        // Every child relation of ContactXMLItem is visited for each row, in
                        // collection order. Each reader filters its child table by the key just
                        // stored.
                        for (int relayCount = relayCollection.Count, relayIndex = 0; relayIndex < relayCount; relayIndex++)
                        {
                            DataRelation SubRelay = relayCollection[relayIndex] as DataRelation;
                            CurrentRelaySetter(SubRelay);        //sub table must call this                         
                            // Dispatch is by relation name, in Parent_Child form. A relation not
                            // listed below is only printed, and the row still yields a packet.
                            string localRelayName = relayCollection[relayIndex].RelationName;
                            switch (localRelayName)
                            {
                                case "ContactXMLItem_PersonName":
                                    ReadPersonName();
                                    break;
                                case "ContactXMLItem_Address":
                                    ReadAddress();
                                    break;
                                case "ContactXMLItem_Occupation":
                                    ReadOccupation();
                                    break;
                                case "ContactXMLItem_Phone":
                                    ReadPhone();
                                    break;
                                case "ContactXMLItem_Email":
                                    ReadEmail();
                                    break;
                                case "ContactXMLItem_Extension":
                                    ReadExtension();
                                    break;
                                default:
                                    Console.WriteLine("default:relayName*");
                                    break;
                            }
                        }
                    }
                }
                //if finding contactItem, send packets
                localContactItems[mainRowIndex] = m_contactItem;
                // Sends the finished record before the next row starts, so packets go out one by
                // one during the read rather than all at the end.
                ConvertFromContactXMLToPacket();

             }
            //save the entire getting data
            m_ContactItems = localContactItems;
            //notify last notification
            m_readEventIF.NotifyReadFinish(maxRow);
        }

        //
        // sub filters from here///////////////////////////////////////////////////
        //
        public void ReadPersonName()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            // The relation was stored by the dispatch loop just before this call. Calling this
            // method any other way needs CurrentRelaySetter and PrimaryKeySetter called first.
            DataTable ChildTable = localRelay.ChildTable;
            long primaryKeyLong = PrimaryKeyGetter();
            string primaryKey = primaryKeyLong.ToString();
            // Example: key 12 gives ContactXMLItem_Id = '12'. DataTable.Select converts the quoted
            // text to the column's type when it compares.
            string criteria = "ContactXMLItem_Id = '" + primaryKey + "'";  //for ReadPersonName
            // If no row matches, the PersonName fields of the record stay as they were.
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    // The PersonName_Id is turned into text so that the next level can quote it
                    // into its own filter.
                    if ("PersonName_Id" == column.Caption)
                    {
                        string temporarydata = row[columnIndex].ToString();
                        PersonNameIdSetter(temporarydata);
                        //subrelations
                        DataRelationCollection relayCollection = ChildTable.ChildRelations;
                        // The relations of PersonName are followed once per matching PersonName
                        // row. Each PersonName_Id is read down to its items before the next one
                        // replaces it.
                        for (int relayCount = relayCollection.Count, relayIndex = 0; relayIndex < relayCount; relayIndex++)
                        {
                            DataRelation SubRelay = relayCollection[relayIndex] as DataRelation;
                            CurrentRelaySetter(SubRelay);
                            string localRelayName = relayCollection[relayIndex].RelationName;
                            switch (localRelayName)
                            {
                                case "PersonName_PersonNameItem":
                                    ReadPersonNameItem();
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

        private void ReadPersonNameItem()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            // The child table here is PersonNameItem, reached through the relation stored by
            // ReadPersonName's loop.
            DataTable ChildTable = localRelay.ChildTable;
            string primaryKey = PersonNameIdGetter();
            // Filters by the PersonName_Id just stored by ReadPersonName. Example: '0' gives
            // PersonName_Id = '0'.
            string criteria = "PersonName_Id = '" + primaryKey + "'";  //for ReadPersonNameItem
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    // When several rows match, the last FullName wins, because each one overwrites
                    // the same record field.
                    if ("FullName" == column.Caption)
                    {
                        // This cast has no try around it, unlike the address readers, so a DBNull
                        // FullName throws InvalidCastException out of the read.
                        string temporarydata = (string)row[columnIndex];
                        ContactItemFullNameSetter(temporarydata);   
                    }
                }
            }
        }

        public void ReadAddress()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            // Same key as ReadPersonName, fetched as text through the string overload. Any request
            // word other than "string" would give "unUse".
            string primaryKey = PrimaryKeyGetter("string");
            string criteria = "ContactXMLItem_Id = '" + primaryKey + "'";  //for ReadAddress
            // Several Address rows for one contact are each followed in turn, and their items
            // write to the same record fields.
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    // Each Address row stores its Address_Id before its relations are followed, so
                    // ReadAddressItem filters by the address that is current at that moment.
                    if ("Address_Id" == column.Caption)
                    {
                        string temporarydata = row[columnIndex].ToString();
                        AddressIdSetter(temporarydata);
                        //subrelations
                        DataRelationCollection relayCollection = ChildTable.ChildRelations;
                        // Address's child relations are visited once per Address row. Each call
                        // resets the shared relation field before ReadAddressItem reads it.
                        for (int relayCount = relayCollection.Count, relayIndex = 0; relayIndex < relayCount; relayIndex++)
                        {
                            DataRelation SubRelay = relayCollection[relayIndex] as DataRelation;
                            CurrentRelaySetter(SubRelay);
                            string localRelayName = relayCollection[relayIndex].RelationName;
                            switch (localRelayName)
                            {
                                case "Address_AddressItem":
                                    ReadAddressItem();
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

        //
        //
        private void ReadAddressItem()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            // Filters by the Address_Id stored by the enclosing ReadAddress call just before this
            // one.
            string primaryKey = AddressIdIdGetter();
            string criteria = "Address_Id = '" + primaryKey + "'";  //for ReadAddressItem
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    if ("AddressItem_Id" == column.Caption)
                    {
                        string temporarydata = row[columnIndex].ToString();
                        // Stored before the loop below because ReadAddressCode and ReadFullAddress
                        // take no arguments and find the item through this field.
                        AddressItemIdSetter(temporarydata);
                        //subrelations
                        DataRelationCollection relayCollection = ChildTable.ChildRelations;
                        for (int relayCount = relayCollection.Count, relayIndex = 0; relayIndex < relayCount; relayIndex++)
                        {
                            DataRelation SubRelay = relayCollection[relayIndex] as DataRelation;
                            CurrentRelaySetter(SubRelay);
                            string localRelayName = relayCollection[relayIndex].RelationName;
                            switch (localRelayName)
                            {
                                // AddressCode and FullAddress are separate child tables of
                                // AddressItem. Each is read by its own method under the same item
                                // id, in relation order.
                                case "AddressItem_AddressCode":
                                    ReadAddressCode();
                                    break;
                                case "AddressItem_FullAddress":
                                    ReadFullAddress();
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

        private void ReadAddressCode()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            string primaryKey = AddressItemIdGetter();
            // Example: AddressItem_Id 3 gives AddressItem_Id = '3'.
            string criteria = "AddressItem_Id = '" + primaryKey + "'";  //for ReadAddressCode
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    if ("AddressCode_Text" == column.Caption)
                    {
                        // A DBNull cell makes the string cast throw InvalidCastException. The
                        // empty catch then keeps whatever AddressCode the record already had.
                        try
                        {
                            string temporarydata = (string)row[columnIndex];
                            ContactItemAddressCodeSetter(temporarydata);
                        }
                        catch (Exception)
                        {
                            //NULL
                        }
                    }
                }
            }
         }

        private void ReadFullAddress()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            // Uses the same item id as ReadAddressCode. Which of the two runs first depends only
            // on the order of AddressItem's relations.
            string primaryKey = AddressItemIdGetter();
            string criteria = "AddressItem_Id = '" + primaryKey + "'";  //for ReadFullAddress
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    if ("FullAddress_Text" == column.Caption)
                    {
                        // With several FullAddress rows for one item, the last readable text stays
                        // in the record. DBNull rows are passed over by the catch.
                        try
                        {
                            string temporarydata = (string)row[columnIndex];
                            ContactItemFullAddressSetter(temporarydata);
                        }
                        catch (Exception)
                        {
                            //NULL
                        }
                    }
                }
            }
        }

        //
        //
        public void ReadOccupation()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            // Occupation rows are matched to the contact by the same key text that the other
            // first-level readers use.
            string primaryKey = PrimaryKeyGetter("string");
            string criteria = "ContactXMLItem_Id = '" + primaryKey + "'";  //for ReadOccupation
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    if ("Occupation_Id" == column.Caption)
                    {
                        string temporarydata = row[columnIndex].ToString();
                        // Several Occupation rows overwrite the Occupation_Id in turn, but each is
                        // read in full before the next one replaces it.
                        OccupationIdSetter(temporarydata);
                        //subrelations
                        DataRelationCollection relayCollection = ChildTable.ChildRelations;
                        for (int relayCount = relayCollection.Count, relayIndex = 0; relayIndex < relayCount; relayIndex++)
                        {
                            DataRelation SubRelay = relayCollection[relayIndex] as DataRelation;
                            CurrentRelaySetter(SubRelay);
                            string localRelayName = relayCollection[relayIndex].RelationName;
                            switch (localRelayName)
                            {
                                case "Occupation_OccupationItem":
                                    ReadOccupationItem();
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

        private void ReadOccupationItem()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            string primaryKey = OccupationIdGetter();
            // Filters by the Occupation_Id stored by ReadOccupation just before this call.
            string criteria = "Occupation_Id = '" + primaryKey + "'";  //for ReadCurrentOccupationItemValue
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    string localColumnName = column.Caption;
                    // Columns are matched by caption. Any other caption, including the
                    // Occupation_Id link column, is passed over.
                    switch (localColumnName)
                    {
                        case "OrganizationName":
                            // Each field has its own try, so a DBNull organization name does not
                            // stop the department and job title from being read.
                            try
                            {
                                string temporarydata = (string)row[columnIndex];
                                ContactItemOrganizationNameSetter(temporarydata);
                            }
                            catch (Exception)
                            {
                                //NULL
                            }
                            break;
                        case "Department":
                            try
                            {
                                string temporarydata = (string)row[columnIndex];
                                // A later matching row with a readable department replaces this
                                // one. A DBNull department leaves the earlier value.
                                ContactItemDepartmentSetter(temporarydata);
                            }
                            catch (Exception)
                            {
                                //NULL
                            }
                            break;
                        case "JobTitle":
                            try
                            {
                                string temporarydata = (string)row[columnIndex];
                                ContactItemJobTitleSetter(temporarydata);
                            }
                            catch (Exception)
                            {
                                //NULL
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Stores Phone_Id and follows Phone_PhoneItem. ReadPhoneItem is entered once per Phone
        /// row, so its local home numbers start from those already stored on the contact.
        /// </summary>
        public void ReadPhone()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            // Phone rows are matched to the contact by the key text, just as in the other
            // first-level readers.
            string primaryKey = PrimaryKeyGetter("string");
            string criteria = "ContactXMLItem_Id = '" + primaryKey + "'";  //for ReadPhone
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    // Phone_Id is stored before Phone_PhoneItem is followed, because ReadPhoneItem
                    // builds its filter from the field.
                    if ("Phone_Id" == column.Caption)
                    {
                        string temporarydata = row[columnIndex].ToString();
                        PhoneIdSetter(temporarydata);
                        //subrelations
                        DataRelationCollection relayCollection = ChildTable.ChildRelations;
                        for (int relayCount = relayCollection.Count, relayIndex = 0; relayIndex < relayCount; relayIndex++)
                        {
                            DataRelation SubRelay = relayCollection[relayIndex] as DataRelation;
                            CurrentRelaySetter(SubRelay);
                            string localRelayName = relayCollection[relayIndex].RelationName;
                            switch (localRelayName)
                            {
                                case "Phone_PhoneItem":
                                    ReadPhoneItem();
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

        private void ReadPhoneItem()
        {
            // UNKOWN_DEVICE stands for "no device read yet", and it matches none of the three branches
            // below.
            PhoneDeviceKindClass.PhoneDeviceKindSet localPhoneDeviceKindSet = PhoneDeviceKindClass.PhoneDeviceKindSet.UNKOWN_DEVICE;
            // Holds the last PhoneItem_Text read in this call. It is not cleared between rows, so
            // a row without readable text reuses the previous row's number.
            string temporaryPhone = null;
            // telHome and telCell start from the record, so a number stored by an earlier Phone
            // row is kept when this call adds more.
            string telHome = ContactItemGetter().Phone1;
            string telCell = ContactItemGetter().Phone2;
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            string primaryKey = PhoneIdGetter();
            // Example: Phone_Id 2 gives Phone_Id = '2'.
            string criteria = "Phone_Id = '" + primaryKey + "'";  //for ReadPhoneItem
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    string localColumnName = column.Caption;
                    switch (localColumnName)
                    {
                        // phoneDevice is cast without a try, so a DBNull there throws. The kind it
                        // finds stays set for later rows in this call that lack the column.
                        case "phoneDevice":
                            {//read phoneDevice
                                string temporarydata = (string)row[columnIndex];
                                localPhoneDeviceKindSet = PhoneDeviceKindGet(temporarydata);
                            }
                            break;
                        case "usage":
                            try
                            {
                                string temporarydata = (string)row[columnIndex];
                                ContactItemPhoneItemUsageSetter(temporarydata);
                            }
                            catch (Exception)
                            {
                                //NULL
                            }
                            break;
                        case "PhoneItem_Text":
                            try
                            {
                                string temporarydata = (string)row[columnIndex];
                                temporaryPhone = temporarydata;
                            }
                            catch (Exception)
                            {
                                //NULL
                            }
                            break;
                        case "Phone_Id":
                            // The link column shows up on every item row and is only echoed to the
                            // console.
                            Console.WriteLine("Phone_Id");
                            break;
                        default:
                            Console.WriteLine("default:ReadPhoneItem");
                            break;
                    }
                }
                //switch
                if (PhoneDeviceKindClass.PhoneDeviceKindSet.PHONE == localPhoneDeviceKindSet)
                {
                    // The first home number fills Phone1, and every later one goes to Phone2.
                    // Example: home rows 111, 222 and 333 give Phone1 = 111 and Phone2 = 333.
                    if (telHome == null) 
                    { 
                        telHome = temporaryPhone; 
                    }
                    else 
                    { 
                        telCell = temporaryPhone; 
                    }
                    // Both numbers are written each time. When Phone1 is filled, Phone2 is written
                    // back with the value it already held.
                    ContactItemPhoneItemPhoneSetter(telHome, telCell);
                }
                if (PhoneDeviceKindClass.PhoneDeviceKindSet.FAX == localPhoneDeviceKindSet)
                {
                    // Fax and Cellular hold one number each, so a later row of the same kind
                    // replaces the earlier one.
                    ContactItemPhoneItemFaxSetter(temporaryPhone);
                }
                if (PhoneDeviceKindClass.PhoneDeviceKindSet.CELLULAR == localPhoneDeviceKindSet)
                {
                    // Example: a Cellular row with text 999 sets Cellular to 999 and leaves Phone1
                    // and Phone2 as they were.
                    ContactItemPhoneItemCellularSetter(temporaryPhone);
                }
            }
        }

        /// <summary>
        /// Maps the XML phoneDevice text to the device kind. The match is case-sensitive, and any
        /// other text gives UNKOWN_DEVICE, so the number is dropped.
        /// </summary>
        public PhoneDeviceKindClass.PhoneDeviceKindSet PhoneDeviceKindGet(string phoneDevice)
        {
            PhoneDeviceKindClass.PhoneDeviceKindSet local;
            //gettype is not able concatenate InvokeMember, so call Phone_Device directory
            switch (phoneDevice)
            {
                case "Phone":
                    local = PhoneDeviceKindClass.PhoneDeviceKindSet.PHONE;
                    break;
                case "Fax":
                    local = PhoneDeviceKindClass.PhoneDeviceKindSet.FAX;
                    break;
                case "Cellular":
                    local = PhoneDeviceKindClass.PhoneDeviceKindSet.CELLULAR;
                    break;
                default:
                    // A null phoneDevice also ends up here, since a switch on a null string
                    // matches none of the string cases.
                    Console.WriteLine("default:UNKOWN_DEVICE");
                    local = PhoneDeviceKindClass.PhoneDeviceKindSet.UNKOWN_DEVICE;
                    break;
            }
            return local;
        }

        public void ReadEmail()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            // Email rows are matched to the contact by the same key text.
            string primaryKey = PrimaryKeyGetter("string");
            string criteria = "ContactXMLItem_Id = '" + primaryKey + "'";  //for ReadEmail
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    // Email_Id is stored before the relation loop because ReadEmailItem takes it
                    // from the field, not as an argument.
                    if ("Email_Id" == column.Caption)
                    {
                        string temporarydata = row[columnIndex].ToString();
                        EmailIdSetter(temporarydata);
                        //subrelations
                        DataRelationCollection relayCollection = ChildTable.ChildRelations;
                        for (int relayCount = relayCollection.Count, relayIndex = 0; relayIndex < relayCount; relayIndex++)
                        {
                            DataRelation SubRelay = relayCollection[relayIndex] as DataRelation;
                            CurrentRelaySetter(SubRelay);
                            string localRelayName = relayCollection[relayIndex].RelationName;
                            switch (localRelayName)
                            {
                                case "Email_EmailItem":
                                    ReadEmailItem();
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

        private void ReadEmailItem()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            string primaryKey = EmailIdGetter();
            // Example: Email_Id 0 gives Email_Id = '0'.
            string criteria = "Email_Id = '" + primaryKey + "'";  //for ReadEmailItem
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    string localColumnName = column.Caption;
                    switch (localColumnName)
                    {
                        // emailDevice, usage and the link column are read past. Only the address
                        // text reaches the record.
                        case "emailDevice":
                            break;
                        case "usage":
                            break;
                        case "Email_Id":
                            break;
                        // With several addresses under one contact, each one overwrites Email, so
                        // the record keeps the last readable one.
                        case "EmailItem_Text":
                            try
                            {
                                string temporarydata = (string)row[columnIndex];
                                ContactItemEmailItemTextSetter(temporarydata);
                            }
                            catch (Exception)
                            {
                                //NULL
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public void ReadExtension()
        {
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            // Extension rows are matched to the contact by the key text, like the other
            // first-level readers.
            string primaryKey = PrimaryKeyGetter("string");
            string criteria = "ContactXMLItem_Id = '" + primaryKey + "'";  //for ReadExtension
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    // Each Extension row sets the Extension_Id, and its items are read before the
                    // next row replaces it.
                    if ("Extension_Id" == column.Caption)
                    {
                        string temporarydata = row[columnIndex].ToString();
                        ExtensionIdSetter(temporarydata);
                        //subrelations
                        DataRelationCollection relayCollection = ChildTable.ChildRelations;
                        for (int relayCount = relayCollection.Count, relayIndex = 0; relayIndex < relayCount; relayIndex++)
                        {
                            DataRelation SubRelay = relayCollection[relayIndex] as DataRelation;
                            CurrentRelaySetter(SubRelay);
                            string localRelayName = relayCollection[relayIndex].RelationName;
                            switch (localRelayName)
                            {
                                case "Extension_ExtensionItem":
                                    ReadExtensionItem();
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

        private void ReadExtensionItem()
        {
            // Neither the type nor the text is reset between rows. A row that lacks the name or
            // text column reuses the value from the previous row of this call.
            ExtensionTypeClass.ExtensionTypeSet localExtensionTypeSet = ExtensionTypeClass.ExtensionTypeSet.UNKOWN_TYPE;
            string temporaryExtension = null;
            //new data set
            DataRelation localRelay = CurrentRelayGetter();
            DataTable ChildTable = localRelay.ChildTable;
            string primaryKey = ExtensionIdGetter();
            string criteria = "Extension_Id = '" + primaryKey + "'";  //for ReadExtensionItem
            DataRow[] rows = ChildTable.Select(criteria);
            foreach (DataRow row in rows)
            {
                for (int columnCount = ChildTable.Columns.Count, columnIndex = 0; columnIndex < columnCount; columnIndex++)
                {
                    DataColumn column = ChildTable.Columns[columnIndex];
                    string localColumnName = column.Caption;
                    switch (localColumnName)
                    {
                        case "extensionType":
                            break;
                        case "Email_Id":
                            break;
                        // The type comes from the name column, not from extensionType. The cast
                        // has no try, so a DBNull name throws out of the read.
                        case "name":
                            {
                                string temporarydata = (string)row[columnIndex];
                                localExtensionTypeSet = ExtensionTypeGetter(temporarydata);
                            }
                            break;
                        case "ExtensionItem_Text":
                            try
                            {
                                // On DBNull the catch keeps the previous text, which is then
                                // stored under this row's type.
                                temporaryExtension = (string)row[columnIndex];
                            }
                            catch (Exception)
                            {
                                //NULL
                            }
                            break;
                        default:
                            break;
                    }
                }
                //excute under foreach
                ContactItemExtensionItemSetter(localExtensionTypeSet, temporaryExtension);
            }
        }

        /////////PRIVATE/////////////////////////////////////////////////////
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
            m_table = table;
        }

        private string tableNameGetter()
        {
            // Reads the table set by tableSetter, so it depends on ReadXMLAllEngine having chosen
            // a table first.
            return tableGetter().TableName;
        }

        /// <summary>
        /// The first-level readers take their key from here. A direct call to ReadPersonName,
        /// ReadAddress, ReadOccupation, ReadPhone, ReadEmail or ReadExtension needs this and
        /// CurrentRelaySetter called first.
        /// </summary>
        public void PrimaryKeySetter(long keyItemId)
        {
            m_keyItemId = keyItemId;
        }

        private long PrimaryKeyGetter()
        {
            // Returns the number itself. ReadPersonName turns it into text, while the other
            // first-level readers use the string overload.
            return m_keyItemId;
        }

        private string PrimaryKeyGetter(string request)
        {
            // Example: key 7 with "string" gives "7". Any other request word gives "unUse".
            string local = "unUse";
            if ("string" == request)
            {
                long keyItemId = m_keyItemId;
                local = keyItemId.ToString();
                
            }
            return local;
        }

        public void CurrentRelaySetter(DataRelation childRelay)
        {
            // The readers take no relation argument, so whatever is stored here is the relation
            // the next reader works on.
            m_currentReley = childRelay;
        }

        private DataRelation CurrentRelayGetter()
        {
            return m_currentReley;
        }        
        //
        private void PersonNameIdSetter(string PersonNameId)
        {
            m_PersonNameId = PersonNameId;
        }
  
        private string PersonNameIdGetter()
        {
            return m_PersonNameId;
        }
   
        //
        private void ContactItemSetter(DataSetClass.ContactItem contactItem)
        {
            m_contactItem = contactItem;
        }

        public DataSetClass.ContactItem ContactItemGetter()
        {
            // Returns the record being filled. If ContactItem is a value type this is a copy,
            // which is why every setter writes its change back.
            return m_contactItem;
        }

   
        private void AddressIdSetter(string addressId)
        {
            m_AddressId = addressId;
        }

       private string AddressIdIdGetter()
        {
            // Returns the Address_Id stored by ReadAddress, or null before any Address row has
            // been read.
            return m_AddressId;
        }

        private void AddressItemIdSetter(string addressItemId)
        {
            m_AddressItemId = addressItemId;
        }

        private string AddressItemIdGetter()
        {
            // Shared by ReadAddressCode and ReadFullAddress, and valid until the next AddressItem
            // row replaces it.
            return m_AddressItemId;
        }

        //
        private void OccupationIdSetter(string occupationId)
        {
            m_OccupationId = occupationId;
        }

        private string OccupationIdGetter()
        {
            // Returns the Occupation_Id of the row ReadOccupation is following.
            return m_OccupationId;
        }

        //
        private void PhoneIdSetter(string phoneId)
        {
            m_PhoneId = phoneId;
        }

        private string PhoneIdGetter()
        {
            // Returns the Phone_Id of the row ReadPhone is following.
            return m_PhoneId;
        }

        //
        private void EmailIdSetter(string emailId)
        {
            m_EmailId = emailId;
        }

        private string EmailIdGetter()
        {
            // Returns the Email_Id of the row ReadEmail is following.
            return m_EmailId;
        }

        //
        private void ExtensionIdSetter(string extensionId)
        {
            m_ExtensionId = extensionId;
        }

        private string ExtensionIdGetter()
        {
            // Returns the Extension_Id of the row ReadExtension is following.
            return m_ExtensionId;
        }


        /// <summary>
        /// ReadContactXMLItem calls this once per row, before any child reader runs, so the id is
        /// in place when the packet is built.
        /// </summary>
        public void ContactItemItemIdSetter(long itemId)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            localContactItem.ItemId = itemId;
            // Writing back is what keeps the change if ContactItem is a value type. The other
            // field setters below follow the same read, change and store steps.
            ContactItemSetter(localContactItem);
        }

        private void ContactItemFullNameSetter(string fullName)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // Overwrites any earlier name, so with several PersonNameItem rows the last one wins.
            localContactItem.FullName = fullName;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemAddressCodeSetter(string addressCode_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // Overwrites the address code with the latest readable AddressCode_Text.
            localContactItem.AddressCode = addressCode_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemFullAddressSetter(string fullAddress_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // Overwrites the address with the latest readable FullAddress_Text.
            localContactItem.FullAddress = fullAddress_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemOrganizationNameSetter(string organizationName)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            localContactItem.OrganizationName = organizationName;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemDepartmentSetter(string department)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            localContactItem.Department = department;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemJobTitleSetter(string jobTitle)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            localContactItem.JobTitle = jobTitle;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemPhoneItemUsageSetter(string usage)
        {

            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            ContactItemSetter(localContactItem);
        }

        private void ContactItemPhoneItemPhoneSetter(string phone1Temporary, string phone2Temporary)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // Both numbers are assigned together, so a caller must pass the current Phone2 to keep
            // it, as ReadPhoneItem does.
            localContactItem.Phone1 = phone1Temporary;
            localContactItem.Phone2 = phone2Temporary;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemPhoneItemFaxSetter(string phoneTextTemporary)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // Replaces any earlier fax number with this one, null included.
            localContactItem.Fax = phoneTextTemporary;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemPhoneItemCellularSetter(string phoneTextTemporary)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // Replaces any earlier cellular number with this one, null included.
            localContactItem.Cellular = phoneTextTemporary;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemEmailItemTextSetter(string emailItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // Replaces any earlier email address with this one.
            localContactItem.Email = emailItem_Text;
            ContactItemSetter(localContactItem);
        }

        /// <summary>
        /// Maps the extension name text to its type. The match is case-sensitive, and unknown names
        /// give UNKOWN_TYPE, which ContactItemExtensionItemSetter ignores.
        /// </summary>
        public ExtensionTypeClass.ExtensionTypeSet ExtensionTypeGetter(string name)
        {
            ExtensionTypeClass.ExtensionTypeSet local;
            // Example: "UserMemo" gives USER_MEMO, while "usermemo" falls through to the default
            // case.
            switch (name)
            {
                case "NickName":
                    local = ExtensionTypeClass.ExtensionTypeSet.NICK_NAME;
                    break;
                case "CallingPartyName1":
                    local = ExtensionTypeClass.ExtensionTypeSet.CALLING_PARTY_NAME_1;
                    break;
                case "CallingPartyName2":
                    local = ExtensionTypeClass.ExtensionTypeSet.CALLING_PARTY_NAME_2;
                    break;
                case "ExtensionName1":
                    local = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_1;
                    break;
                case "ExtensionName2":
                    local = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_2;
                    break;
                case "ExtensionName3":
                    local = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_3;
                    break;
                case "ExtensionNumber1":
                    local = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_1;
                    break;
                case "ExtensionNumber2":
                    local = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_2;
                    break;
                case "ExtensionNumber3":
                    local = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_3;
                    break;
                case "UserMemo":
                    local = ExtensionTypeClass.ExtensionTypeSet.USER_MEMO;
                    break;
                case "PimMemo":
                    local = ExtensionTypeClass.ExtensionTypeSet.PIM_MEMO;
                    break;
                case "FrequencyRank":
                    local = ExtensionTypeClass.ExtensionTypeSet.FREQUENCY_RANK;
                    break;
                case "Directory":
                    local = ExtensionTypeClass.ExtensionTypeSet.DIRECTORY;
                    break;
                default:
                    // A null name also ends up here, since it matches none of the string cases.
                    Console.WriteLine("default:UNKOWN_TYPE");
                    local = ExtensionTypeClass.ExtensionTypeSet.UNKOWN_TYPE;
                    break;
            }
            return local;
        }
        /// <summary>
        /// Stores the text in the field chosen by type. UNKOWN_TYPE and any other type not listed
        /// are reported on the console and dropped.
        /// </summary>
        private void ContactItemExtensionItemSetter(ExtensionTypeClass.ExtensionTypeSet type, string extensionItem_Text)
        {

            // Thirteen types map one-to-one onto thirteen record fields. A null text still
            // overwrites the chosen field.
            switch (type)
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
                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_1:
                    ContactItemExtensionItemExtensionName1Setter(extensionItem_Text);
                    break;
                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_2:
                    ContactItemExtensionItemExtensionName2Setter(extensionItem_Text);
                    break;
                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_3:
                    ContactItemExtensionItemExtensionName3Setter(extensionItem_Text);
                    break;
                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_1:
                    ContactItemExtensionItemExtensionNumber1Setter(extensionItem_Text);
                    break;
                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_2:
                    ContactItemExtensionItemExtensionNumber2Setter(extensionItem_Text);
                    break;
                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_3:
                    ContactItemExtensionItemExtensionNumber3Setter(extensionItem_Text);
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
                default:
                    Console.WriteLine("default:UNKOWN_TYPE");
                    break;
            }
        }

        private void ContactItemExtensionItemNickNameSetter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // Each extension setter assigns its text directly. A later item of the same type
            // replaces the earlier one.
            localContactItem.NickName = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemCallingPartyName1Setter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // CALLING_PARTY_NAME_1 and CALLING_PARTY_NAME_2 go to separate fields, so the two
            // names never overwrite each other.
            localContactItem.CallingPartyName1 = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemCallingPartyName2Setter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            localContactItem.CallingPartyName2 = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemExtensionName1Setter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // The three extension names fill three separate fields, chosen only by the suffix in
            // the name column.
            localContactItem.ExtensionName1 = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemExtensionName2Setter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            localContactItem.ExtensionName2 = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemExtensionName3Setter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            localContactItem.ExtensionName3 = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemExtensionNumber1Setter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // Extension numbers are kept as text exactly as read. No number parsing takes place.
            localContactItem.ExtensionNumber1 = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemExtensionNumber2Setter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            localContactItem.ExtensionNumber2 = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemExtensionNumber3Setter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            localContactItem.ExtensionNumber3 = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemUserMemoSetter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // UserMemo and PimMemo are separate fields, picked by the names "UserMemo" and
            // "PimMemo".
            localContactItem.UserMemo = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemPimMemoSetter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            localContactItem.PimMemo = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemFrequencyRankSetter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // FrequencyRank is kept as text exactly as read, with no conversion to a number.
            localContactItem.FrequencyRank = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }

        private void ContactItemExtensionItemDirectorySetter(string extensionItem_Text)
        {
            //extend set
            DataSetClass.ContactItem localContactItem = ContactItemGetter();
            // Directory is the last field the packet writes.
            localContactItem.Directory = extensionItem_Text;
            ContactItemSetter(localContactItem);
        }
        //conversion methodz
        public void ConvertFromContactXMLToPacket()
        {
            //sending
            long itemId = m_contactItem.ItemId;
            // Builds 24 key=value pairs in a fixed order, each ended by ';'. A null field adds
            // nothing after '='. Example: FullName Ann and no phones gives
            // FullName=Ann;Phone1=;Phone2=;...
            string sendToPacket = "FullName=" + m_contactItem.FullName + ";";
            sendToPacket += "Phone1=" + m_contactItem.Phone1 + ";";
            sendToPacket += "Phone2=" + m_contactItem.Phone2 + ";";
            sendToPacket += "AddressCode=" + m_contactItem.AddressCode + ";";
            sendToPacket += "FullAddress=" + m_contactItem.FullAddress + ";";
            sendToPacket += "OrganizationName=" + m_contactItem.OrganizationName + ";";
            sendToPacket += "Department=" + m_contactItem.Department + ";";
            sendToPacket += "JobTitle=" + m_contactItem.JobTitle + ";";
            sendToPacket += "CallingPartyName1=" + m_contactItem.CallingPartyName1 + ";";
            sendToPacket += "CallingPartyName2=" + m_contactItem.CallingPartyName2 + ";";
            sendToPacket += "Fax=" + m_contactItem.Fax + ";";
            sendToPacket += "Cellular=" + m_contactItem.Cellular + ";";
            sendToPacket += "Email=" + m_contactItem.Email + ";";
            sendToPacket += "NickName=" + m_contactItem.NickName + ";";
            sendToPacket += "ExtensionNumber1=" + m_contactItem.ExtensionNumber1 + ";";
            sendToPacket += "ExtensionNumber2=" + m_contactItem.ExtensionNumber2 + ";";
            sendToPacket += "ExtensionNumber3=" + m_contactItem.ExtensionNumber3 + ";";
            sendToPacket += "ExtensionName1=" + m_contactItem.ExtensionName1 + ";";
            sendToPacket += "ExtensionName2=" + m_contactItem.ExtensionName2 + ";";
            sendToPacket += "ExtensionName3=" + m_contactItem.ExtensionName3 + ";";
            sendToPacket += "UserMemo=" + m_contactItem.UserMemo + ";";
            sendToPacket += "PimMemo=" + m_contactItem.PimMemo + ";";
            sendToPacket += "FrequencyRank=" + m_contactItem.FrequencyRank + ";";
            // Directory ends the string. ItemId is not part of the text and is passed beside it as
            // the second argument.
            sendToPacket += "Directory=" + m_contactItem.Directory + ";";

            //send to PocketStaion
            m_readEventIF.NotifyReaded(sendToPacket, itemId);

            // Counted only after NotifyReaded returns, so a packet whose notification throws is
            // not counted.
            m_SendedPacketCount += 1;
        }

        public ReadEventClass ReadEventClassGet()
        { 
            // Returns the instance created in the constructor, the same one that receives
            // NotifyReaded and NotifyReadFinish.
            return m_readEventIF;
        }


    }
}//namespace XmlSubsetReadXmlAllDataNameSpace
