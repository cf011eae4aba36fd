/*
 * Keeps a contact list loaded from XML in a DataSet, applies add, change and delete requests to
 * it, and writes it back with SaveXml. Incoming "key=value;" text is parsed into a ContactItem. An
 * add request appends one row to each known table, linking each row to the newest row of its
 * parent table. A change or delete request walks the child relations under one ContactXMLItem id
 * and records each cell it reaches in a 24-entry slot array; ModifyExecute then writes the parsed
 * values into those cells, and DeleteExecute deletes their rows. The walk passes its state through
 * fields (current table, current relation, contact id, parent ids), so each Set call must run
 * before the step that reads it, and CurrentXmlPathSet and tableSet must run before any request.
 */
using System;
using System.Data;

using ExtensionTypeNameSpace;
using PhoneDeviceKindNameSpace;

namespace XmlSubsetDataSetNameSpace
{
    /// <summary>
    /// Reads, adds, changes and deletes contacts held in a DataSet loaded from an XML file whose
    /// tables are linked by relations, for example ContactXMLItem to PersonName to PersonNameItem.
    /// Every request walks those relations through shared fields, so one instance must handle only
    /// one request at a time.
    /// </summary>
    public class DataSetClass
    {
        /// <summary>
        /// One contact as sent in "key=value;" text. Any field whose key is missing or empty holds
        /// a single space, not null.
        /// </summary>
        public struct ContactItem
        {
            /// <summary>
            /// ContactItemParse never assigns ItemId, so it stays 0 in a parsed item; the contact
            /// id of a change or delete request is passed separately as the itemId argument.
            /// </summary>
            public long ItemId;
            /// <summary>
            /// On add, FullName goes into column 0 of the new PersonNameItem row; on change, it
            /// goes into the cell whose caption is FullName.
            /// </summary>
            public string FullName;
            /// <summary>
            /// Phone1 and Phone2 both go to PhoneItem rows whose device text is "Phone". Which of
            /// the two a row gets depends only on its order: the contact's first such row is
            /// Phone1.
            /// </summary>
            public string Phone1;
            public string Phone2;
            /// <summary>
            /// AddressCode and FullAddress are kept in two separate child tables of AddressItem,
            /// each in its own text column.
            /// </summary>
            public string AddressCode;
            public string FullAddress;
            /// <summary>
            /// OrganizationName, Department and JobTitle share one OccupationItem row, in columns
            /// 0, 1 and 2.
            /// </summary>
            public string OrganizationName;
            public string Department;
            public string JobTitle;
            /// <summary>
            /// CallingPartyName1 and 2, NickName, the three extension names and numbers, the two
            /// memos, FrequencyRank and Directory each become one ExtensionItem row, told apart by
            /// the name text in column 1.
            /// </summary>
            public string CallingPartyName1;
            public string CallingPartyName2;
            /// <summary>
            /// Fax and Cellular are PhoneItem rows whose device text is "Fax" and "Cellular",
            /// written after the two "Phone" rows.
            /// </summary>
            public string Fax;
            public string Cellular;
            /// <summary>
            /// Email is stored in the text column of an EmailItem row whose device text is "PC".
            /// </summary>
            public string Email;
            public string NickName;
            public string ExtensionNumber1;
            public string ExtensionNumber2;
            public string ExtensionNumber3;
            public string ExtensionName1;
            public string ExtensionName2;
            public string ExtensionName3;
            public string UserMemo;
            public string PimMemo;
            /// <summary>
            /// FrequencyRank is kept as text like every other field; nothing in this class reads it
            /// as a number.
            /// </summary>
            public string FrequencyRank;
            public string Directory;
        };

        /// <summary>
        /// MODIFY_TARGET_MAX sets how many fields one change or delete request can mark.
        /// </summary>
        public enum XmlMinMaxSet:int
        {
            /// <summary>
            /// 24 is exactly the number of distinct tags the walk can mark for a contact with one
            /// row of each kind: FullName 1, address 2, occupation 3, phone 4, email 1 and
            /// extension 13, which add up to 24. It is also the number of string fields in
            /// ContactItem.
            /// </summary>
            MODIFY_TARGET_MAX = 24,
            S_XML_UNKOWN_ERROR = 255
        };

        /// <summary>
        /// Values stored in TargetData.Searched. A slot that has never been used reads 0, which is
        /// the same as MODIFY_COULD_NOT_SEARCHED.
        /// </summary>
        public enum XmlFlagSet:int
        {
            /// <summary>
            /// A slot gets 1 only when ModifyTargetSet fills it, so 1 means a cell was found and
            /// recorded in this request.
            /// </summary>
            MODIFY_SEARCHED = 1,
            MODIFY_COULD_NOT_SEARCHED = 0,
            /// <summary>
            /// DeleteExecute sets a slot to 255 after deleting its row. Because 255 is neither 0
            /// nor 1, ModifyExecute does not count that slot as unsearched, and DeleteExecute does
            /// not delete its row a second time.
            /// </summary>
            S_XML_UNKOWN_ERROR = 255
        }

        /// <summary>
        /// One field marked by a change or delete request. Row and Column point at the cell to
        /// overwrite, and Tag says which ContactItem field goes there.
        /// </summary>
        public struct TargetData
        {
            /// <summary>
            /// Tag holds a ContactItem field name or a column caption such as "AddressCode_Text" or
            /// "PhoneItem_Text_Phone1"; ModifyWriteToDataSet maps each tag to one ContactItem
            /// field.
            /// </summary>
            public string Tag;
            /// <summary>
            /// A reference to the live row in the DataSet, so writing Row[Column] or calling
            /// Row.Delete changes the DataSet itself.
            /// </summary>
            public DataRow Row;
            /// <summary>
            /// An index into the columns of Row's table, found by matching the column caption
            /// during the walk.
            /// </summary>
            public int Column;
            public int Searched;   //未サーチ＝0　サーチ済＝1　255
        };

        /// <summary>
        /// Created empty by the constructor and replaced by DataSetRefresh or DataSetSet; every
        /// request reads its tables and relations from this set.
        /// </summary>
        private DataSet m_dataSet;
        /// <summary>
        /// Set only by CurrentXmlPathSet; SaveXml writes back to this same path.
        /// </summary>
        private string m_CurrentXmlPatn;    //現在のXMLFILEのパスが入る
        /// <summary>
        /// A null Tag means the slot is free. ModifyExecute and DeleteExecute free the slots at
        /// the end of each request, so no request writes or deletes the cells of an earlier one.
        /// </summary>
        private TargetData [] m_modifyTargets = new TargetData[(int)XmlMinMaxSet.MODIFY_TARGET_MAX];

        /// <summary>
        /// Filled by ContactItemParse for a "modify" request and read only by ModifyWriteToDataSet,
        /// so parsing must happen before the write.
        /// </summary>
        private ContactItem m_modifyRequestData;
        /// <summary>
        /// The contact id of the current change or delete request. Each Modify* step reads it back
        /// as text through PrimaryKeyGet("string").
        /// </summary>
        private long m_keyItemId;
        //当該テーブルの格納用
        private DataTable m_table;

        //より奥底にある子Tableを見つけるためのRelation
        private DataRelation m_currentReley;

        /// <summary>
        /// Ids of the parent rows the search passed through, kept as text so the next level can
        /// build its Select filter. Each one is overwritten at every match.
        /// </summary>
        private string m_PersonNameId;
        private string m_AddressId;
        /// <summary>
        /// ModifyAddressCode and ModifyFullAddress both read m_AddressItemId, so both run against
        /// the AddressItem row that ModifyAddressItem stored last.
        /// </summary>
        private string m_AddressItemId;
        private string m_OccupationId;
        private string m_PhoneId;
        private string m_EmailId;
        /// <summary>
        /// Each of these ids is set by a parent step just before it calls the child step that reads
        /// it back.
        /// </summary>
        private string m_ExtensionId;

        /// <summary>
        /// Filled by ContactItemParse for an "add" request and read by every Add* method during
        /// AddXml; it keeps its values until the next add request.
        /// </summary>
        private ContactItem m_AddContactItem;
        
        //Serializer からデータが飛んで来たら使用する。
        private void ContactItemParse(string contactItem,string request)
        {
            // Each key includes its trailing '=', so a key matches only a whole name followed by
            // '='. For example, "Phone1=" is not found in "Phone10=5;".
            string fullNameGet = "FullName=";
            string phone1Get = "Phone1=";
            string phone2Get = "Phone2=";

            string addressCodeGet = "AddressCode=";
            string fullAddressGet = "FullAddress=";

            string organizationNameGet = "OrganizationName=";
            string departmentGet = "Department=";
            string jobTitleGet = "JobTitle=";

            string callingPartyName1Get = "CallingPartyName1=";
            string callingPartyName2Get = "CallingPartyName2=";

            string faxGet = "Fax=";
            string cellularGet = "Cellular=";

            string emailGet = "Email=";

            string nickNameGet = "NickName=";

            string extensionNumber1Get = "ExtensionNumber1=";
            string extensionNumber2Get = "ExtensionNumber2=";
            string extensionNumber3Get = "ExtensionNumber3=";

            string extensionName1Get = "ExtensionName1=";
            string extensionName2Get = "ExtensionName2=";
            string extensionName3Get = "ExtensionName3=";

            string userMemoGet = "UserMemo=";
            string pimMemoGet = "PimMemo=";
            string frequencyRankGet = "FrequencyRank=";
            string directoryGet = "Directory=";

            // A new ContactItem starts with null strings and ItemId 0. Every string field is then
            // set from ContactItemParsing, which never returns null.
            ContactItem addContactItem = new ContactItem();

            addContactItem.FullName = ContactItemParsing(fullNameGet, contactItem);
            addContactItem.Phone1 = ContactItemParsing(phone1Get, contactItem);
            addContactItem.Phone2 = ContactItemParsing(phone2Get, contactItem);
            addContactItem.AddressCode = ContactItemParsing(addressCodeGet, contactItem);
            addContactItem.FullAddress = ContactItemParsing(fullAddressGet, contactItem);
            addContactItem.OrganizationName = ContactItemParsing(organizationNameGet, contactItem);
            addContactItem.Department = ContactItemParsing(departmentGet, contactItem);
            addContactItem.JobTitle = ContactItemParsing(jobTitleGet, contactItem);
            addContactItem.CallingPartyName1 = ContactItemParsing(callingPartyName1Get, contactItem);
            addContactItem.CallingPartyName2 = ContactItemParsing(callingPartyName2Get, contactItem);
            addContactItem.Fax = ContactItemParsing(faxGet, contactItem);
            addContactItem.Cellular = ContactItemParsing(cellularGet, contactItem);
            addContactItem.Email = ContactItemParsing(emailGet, contactItem);
            addContactItem.NickName = ContactItemParsing(nickNameGet, contactItem);
            addContactItem.ExtensionNumber1 = ContactItemParsing(extensionNumber1Get, contactItem);
            addContactItem.ExtensionNumber2 = ContactItemParsing(extensionNumber2Get, contactItem);
            addContactItem.ExtensionNumber3 = ContactItemParsing(extensionNumber3Get, contactItem);
            addContactItem.ExtensionName1 = ContactItemParsing(extensionName1Get, contactItem);
            addContactItem.ExtensionName2 = ContactItemParsing(extensionName2Get, contactItem);
            addContactItem.ExtensionName3 = ContactItemParsing(extensionName3Get, contactItem);
            addContactItem.UserMemo = ContactItemParsing(userMemoGet, contactItem);
            addContactItem.PimMemo = ContactItemParsing(pimMemoGet, contactItem);
            addContactItem.FrequencyRank = ContactItemParsing(frequencyRankGet, contactItem);
            addContactItem.Directory = ContactItemParsing(directoryGet, contactItem);

            // The parsed item is kept only for "add" or "modify". Any other request string drops
            // it and leaves both stored items unchanged.
            switch (request)
            {
                case "add":

                    // Replaces the whole stored item, so no field from an earlier add carries over
                    // into this one.
                    m_AddContactItem = addContactItem;

                    break;
                case "modify":

                    // Also replaces the whole stored item. A field absent from the text becomes "
                    // ", and if its cell is marked, the old value in that cell is overwritten with
                    // a single space.
                    m_modifyRequestData = addContactItem;
                
                    break;
                default:
                    
                    break;
            }
           
        }


        //
        //"Key=Value;" 形式のパーサー
        //
        private string ContactItemParsing(string parse,string contactItem)
        {
            //取りたい文字の先頭文字の位置を入れる
            //ex. "...FullName=testName;Phone1=1234;..."  で　FullName=の後ろ
            int parseFirst;

            //分割文字[;]の位置を入れる
            int parseTrue;

            //取りたい文字列の長さを入れて
            //Substring でその長さの文字列を返してもらう
            int parseLength;

            //分割文字である[;]
            char sepalator = ';';

            //取りたい文字が入る
            string contactItemParsed;

            //取りたい文字列が入っているか
            if ((contactItem.Contains(parse)))
            {
                //何番目にあるか
                parseFirst = contactItem.IndexOf(parse);

                //取りたい文字の位置は何処か
                parseFirst = parseFirst + parse.Length;

                //分割文字を見つけるには?
                parseTrue = contactItem.IndexOf(sepalator, parseFirst);

                //取りたい文字の長さは?
                parseLength = parseTrue - parseFirst;

                // A missing ';' after the key makes IndexOf return -1, so the length is negative.
                // That case, and an empty value, both give " ".
                if (parseLength > 0)
                {
                    //取りたい文字を取得したい
                    contactItemParsed = contactItem.Substring(parseFirst, parseLength);
                }
                else
                {
                    // A single space, not an empty string, so every field is non-null and a cell
                    // written from it is never empty.
                    contactItemParsed = " ";
                }
            }
            else
            {
                // Only the first place the key appears is used. For example, with
                // "FullName=Taro;Phone1=1234;" and the key "FullName=", parseFirst is 9, the ';'
                // is at 13, the length is 4, and the result is "Taro".
                contactItemParsed = " ";
            }

            // The result is never null: it is either the text between the key and the next ';', or
            // " ".
            return contactItemParsed;
        }

        //----------------------------------------------------------------------
        //File:DataSetClass::DataSetClass
        //Function:Constructor
        //Param:なし
        //---------------------------------------------------------------------
        //Last Update:2010/03/15
        //---------------------------------------------------------------------
        public DataSetClass()
        {
            // The set stays empty until CurrentXmlPathSet or DataSetSet supplies data. A request
            // also needs tableSet to have chosen a table; otherwise tableGet returns null and its
            // first use throws.
            m_dataSet = new DataSet();
        }

        #region "MODIFY_REQUEST"

        /// <summary>
        /// Marks every field of the contact with this id by walking its child tables, then writes
        /// the parsed values into the marked cells. It always returns 6, whether or not anything
        /// was written.
        /// </summary>
        public long ModifyXml(long itemId,string contactItem)
        {
            long err = 6;

            // Parsing first ensures m_modifyRequestData holds this request's values before
            // ModifyExecute writes them.
            ContactItemParse(contactItem, "modify");

            // Before this call, tableSet must have left the ContactXMLItem table in m_table,
            // because the id filter is run against tableGet().
            DataSetGet();

            // The table is whatever tableSet stored last; it is not looked up by name here.
            DataTable table = tableGet();

            // Must be set before any Modify* call, because each of them filters its child table by
            // this id.
            PrimaryKeySet(itemId);
    
            string itemIdStr = itemId.ToString();

            // The id is compared as quoted text. For example, 12 becomes "ContactXMLItem_Id =
            // '12'".
            string primaryKey = "ContactXMLItem_Id" + " = '" + itemIdStr + "'";

            // Select can return no rows. In that case no slot is marked, ModifyExecute finds slot
            // 0 still at 0, clears the slots, and nothing is written.
            DataRow[] primaryKeyRows = table.Select(primaryKey);

            // If several rows carry the same id, the whole walk repeats for each one and marks
            // more slots. The child steps filter by m_keyItemId, not by this row.
            foreach (DataRow primaryKeyRow in primaryKeyRows)
            {
                // The child relations of the ContactXMLItem table, one for each nested child table
                // such as PersonName or Phone.
                DataRelationCollection relationCollection = table.ChildRelations;

                int childRelationsCount = relationCollection.Count;

                for (int child = 0; child < childRelationsCount; child++)
                {
                    DataRelation childRelation = relationCollection[child];

                    // The called step finds its child table through this shared relation. It must
                    // be set before the switch below.
                    CurrentRelaySet(childRelation);

                    // Relation names have the form Parent_Child, so the switch picks the step by
                    // the child table's name.
                    string relationName = relationCollection[child].RelationName;
                    
                    switch (relationName)
                    {
                        case "ContactXMLItem_PersonName":
                            ModifyPersonName();
                            break;
                        case "ContactXMLItem_Address":
                            ModifyAddress();
                            break;
                        case "ContactXMLItem_Occupation":
                            ModifyOccupation();
                            break;
                        case "ContactXMLItem_Phone":
                            ModifyPhone();
                            break;
                        case "ContactXMLItem_Email":
                            ModifyEmail();
                            break;
                        case "ContactXMLItem_Extension":
                            ModifyExtension();
                            break;
                        
                        default:

                            // A relation without a case here is logged and skipped, and none of
                            // its cells are marked.
                            Console.WriteLine("default:" + "relayName*");

                            break;
                    }
                    
                }   //next


            }   //next

            // The write happens only if ModifyExecute finds no slot with Searched still 0.
            err = ModifyExecute();
           
            return err;
        }

        /// <summary>
        /// Finds the PersonName rows of this contact, keeps each PersonName_Id, and goes down to
        /// PersonNameItem.
        /// </summary>
        private void ModifyPersonName()
        {
            // The relation was stored by ModifyXml or DeleteXml just before this call.
            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // Reads the contact id back as text; for example, 12 becomes "12".
            string primaryKey = PrimaryKeyGet("string");

            string primaryKeyCondition = "ContactXMLItem_Id" + " = '" + primaryKey + "'";

            // These are the PersonName rows of this contact; each row found is walked in turn.
            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                // The columns are scanned by index so the id column can be found by caption; the
                // same index is then used to read the cell.
                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    // Columns are matched by Caption. With ReadXml the caption is the same as the
                    // column name.
                    if ("PersonName_Id" == columnRow.Caption)
                    {
                        // ToString turns the id into text for the quoted filter at the next level;
                        // for example, 3 becomes "3".
                        string personNameId = primaryKeyConditionRow[column].ToString();

                        // Stored in a shared field that is overwritten for every PersonName row,
                        // so ModifyPersonNameItem must run before the next row is read.
                        PersonNameIdSet(personNameId);

                        ////
                        DataRelationCollection relationCollection = table.ChildRelations;

                        int childRelationsCount = relationCollection.Count;

                        for (int child = 0; child < childRelationsCount; child++)
                        {
                            DataRelation childRelation = relationCollection[child];

                            // This overwrites the relation that ModifyXml stored, and the walk
                            // does not restore it. That is why ModifyXml sets the relation again
                            // before each of its own steps.
                            CurrentRelaySet(childRelation);

                            string relationName = relationCollection[child].RelationName;

                            switch (relationName)
                            {
                                case "PersonName_PersonNameItem":

                                    ModifyPersonNameItem();

                                    break;
                                default:

                                    // Any other relation under PersonName is logged and not
                                    // walked.
                                    Console.WriteLine("default:" + "PersonName_PersonNameItem");

                                    break;
                            }
                        }   //next
                        ////

                    }   //if
                }   //next

            }

        }

        /// <summary>
        /// Marks the FullName cell of every PersonNameItem row under the PersonName_Id that was
        /// stored last.
        /// </summary>
        private void ModifyPersonNameItem()
        {

            // ModifyPersonName sets this to the PersonName_PersonNameItem relation just before the
            // call.
            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            string personNameId = PersonNameIdGet();

            // For example, PersonName_Id 3 gives the filter "PersonName_Id = '3'".
            string primaryKeyCondition = "PersonName_Id" + " = '" + personNameId + "'";

            // Each PersonNameItem row found takes one slot.
            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    if ("FullName" == columnRow.Caption)
                    {
                        // The slot keeps this row and column so ModifyWriteToDataSet can write
                        // FullName there later.
                        ModifyTargetSet("FullName", primaryKeyConditionRow, column);

                        //ここに突入したら出る
                        break;

                    }//if

                }   //next
            }   
        }

        /// <summary>
        /// Finds the Address rows of this contact and goes down through AddressItem to the code and
        /// full address cells.
        /// </summary>
        private void ModifyAddress()
        {

            // ModifyXml or DeleteXml sets this to the ContactXMLItem_Address relation.
            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            string primaryKey = PrimaryKeyGet("string");

            string primaryKeyCondition = "ContactXMLItem_Id" + " = '" + primaryKey + "'";

            // These are the Address rows of this contact; each one leads to its own AddressItem
            // rows.
            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    if ("Address_Id" == columnRow.Caption)
                    {
                        // The Address_Id as text, which ModifyAddressItem uses in its filter.
                        string addressId = primaryKeyConditionRow[column].ToString();

                        // Overwritten for each Address row; the child walk below runs before the
                        // next row is read.
                        AddressIdSet(addressId);

                        ////
                        DataRelationCollection relationCollection = table.ChildRelations;

                        int childRelationsCount = relationCollection.Count;

                        for (int child = 0; child < childRelationsCount; child++)
                        {
                            DataRelation childRelation = relationCollection[child];

                            CurrentRelaySet(childRelation);

                            string relationName = relationCollection[child].RelationName;

                            switch (relationName)
                            {
                                case "Address_AddressItem":

                                    ModifyAddressItem();

                                    break;
                                default:

                                    Console.WriteLine("default:" + "Address_AddressItem");

                                    break;
                            }
                        }   //next
                        ////

                    }   //if
                }   //next

            }

        }

        /// <summary>
        /// Keeps the AddressItem_Id of each matching row, then handles both AddressCode and
        /// FullAddress under it.
        /// </summary>
        private void ModifyAddressItem()
        {

            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // The Address_Id that ModifyAddress stored for the row it is walking.
            string addressId = AddressIdIdGet();

            string primaryKeyCondition = "Address_Id" + " = '" + addressId + "'";

            // Each AddressItem row found stores its own id and then walks both of its child
            // tables.
            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    if ("AddressItem_Id" == columnRow.Caption)
                    {
                        string addressItemId = primaryKeyConditionRow[column].ToString();

                        // ModifyAddressCode and ModifyFullAddress both read this value, so it must
                        // be set before the relation loop below.
                        AddressItemIdSet(addressItemId);

                        ////
                        DataRelationCollection relationCollection = table.ChildRelations;

                        int childRelationsCount = relationCollection.Count;

                        for (int child = 0; child < childRelationsCount; child++)
                        {
                            DataRelation childRelation = relationCollection[child];

                            CurrentRelaySet(childRelation);

                            string relationName = relationCollection[child].RelationName;

                            // The DataSet's relation order decides which of the two steps runs
                            // first. Each one marks its own tag, so the order changes which slot
                            // is used but not what gets written.
                            switch (relationName)
                            {
                                case "AddressItem_AddressCode":

                                    ModifyAddressCode();

                                    break;
                                case "AddressItem_FullAddress":
                                    
                                    ModifyFullAddress();
                                   
                                    break;
                                default:

                                    Console.WriteLine("default:" + "AddressItem_*");

                                    break;
                            }
                        }   //next
                        ////

                    }   //if
                }   //next

            }

        }

        /// <summary>
        /// Marks the AddressCode_Text cell for each row under the current AddressItem_Id.
        /// </summary>
        private void ModifyAddressCode()
        {
            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // The AddressItem_Id stored by ModifyAddressItem for the row it is walking.
            string addressItemId = AddressItemIdGet();

            string primaryKeyCondition = "AddressItem_Id" + " = '" + addressItemId + "'";

            // For example, AddressItem_Id 4 gives "AddressItem_Id = '4'".
            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    if ("AddressCode_Text" == columnRow.Caption)
                    {
 
                        // Each AddressCode row under this AddressItem takes one slot, so two such
                        // rows take two of the 24 slots.
                        ModifyTargetSet("AddressCode_Text", primaryKeyConditionRow, column);
                    }//if
                }//next

            }//next

        }

        /// <summary>
        /// Marks the FullAddress_Text cell for each row under the current AddressItem_Id.
        /// </summary>
        private void ModifyFullAddress()
        {
            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // Reads the same stored AddressItem_Id as ModifyAddressCode, because both are called
            // for the same AddressItem row.
            string addressItemId = AddressItemIdGet();

            string primaryKeyCondition = "AddressItem_Id" + " = '" + addressItemId + "'";

            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    if ("FullAddress_Text" == columnRow.Caption)
                    {
                        // Each FullAddress row under this AddressItem takes one slot tagged
                        // "FullAddress_Text".
                        ModifyTargetSet("FullAddress_Text", primaryKeyConditionRow, column);
                        
                    }//if
                }//next

            }//next

        }

        /// <summary>
        /// Finds the Occupation rows of this contact and goes down to OccupationItem.
        /// </summary>
        private void ModifyOccupation()
        {
            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // The contact id set by PrimaryKeySet, read back as text for the filter.
            string primaryKey = PrimaryKeyGet("string");

            string primaryKeyCondition = "ContactXMLItem_Id" + " = '" + primaryKey + "'";

            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    if ("Occupation_Id" == columnRow.Caption)
                    {
                        // The Occupation_Id as text, which ModifyOccupationItem uses in its
                        // filter.
                        string occupationId = primaryKeyConditionRow[column].ToString();

                        // Overwritten for each Occupation row; its OccupationItem rows are walked
                        // before the next row is read.
                        OccupationIdSet(occupationId);

                        ////
                        DataRelationCollection relationCollection = table.ChildRelations;

                        int childRelationsCount = relationCollection.Count;

                        for (int child = 0; child < childRelationsCount; child++)
                        {
                            DataRelation childRelation = relationCollection[child];

                            CurrentRelaySet(childRelation);

                            string relationName = relationCollection[child].RelationName;

                            switch (relationName)
                            {
                                case "Occupation_OccupationItem":

                                    ModifyOccupationItem();

                                    break;
                                default:

                                    Console.WriteLine("default:" + "Occupation_*");

                                    break;
                            }
                        }   //next
                        ////

                    }   //if
                }   //next

            }

        }

        /// <summary>
        /// Marks up to three cells in each row: organization, department and job title. Each one
        /// uses its own slot.
        /// </summary>
        private void ModifyOccupationItem()
        {
            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // The Occupation_Id that ModifyOccupation stored for the row it is walking.
            string occupationId = OccupationIdGet();

            string primaryKeyCondition = "Occupation_Id" + " = '" + occupationId + "'";

            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    string columnCaption = columnRow.Caption;

                    // Only these three captions mark cells. Any other column, such as the language
                    // or the parent id, is passed over without being logged.
                    switch (columnCaption)
                    {
                        case "OrganizationName":

                            ModifyTargetSet("OrganizationName", primaryKeyConditionRow, column);

                            break;
                        case "Department":

                            ModifyTargetSet("Department", primaryKeyConditionRow, column);

                            break;
                        case "JobTitle":

                            ModifyTargetSet("JobTitle", primaryKeyConditionRow, column);

                            break;

                    }//switch
                }//next

            }

        }

        /// <summary>
        /// Finds the Phone rows of this contact and goes down to PhoneItem.
        /// </summary>
        private void ModifyPhone()
        {
            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // The contact id read back as text, the same as in the other first-level steps.
            string primaryKey = PrimaryKeyGet("string");

            string primaryKeyCondition = "ContactXMLItem_Id" + " = '" + primaryKey + "'";

            // These are the Phone rows of this contact. One contact can have several Phone groups,
            // and phone2Sample below is shared across all of them.
            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);
            // Stays null until the contact's first PHONE row has been seen, over all its Phone
            // groups. After that it is set, so every later PHONE row goes to Phone2.
            string phone2Sample = null;

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    if ("Phone_Id" == columnRow.Caption)
                    {
                        // The Phone_Id as text, which ModifyPhoneItem uses in its filter.
                        string phoneId = primaryKeyConditionRow[column].ToString();

                        // Overwritten for each Phone row; its PhoneItem rows are walked before the
                        // next row is read.
                        PhoneIdSet(phoneId);

                        ////
                        DataRelationCollection relationCollection = table.ChildRelations;

                        int childRelationsCount = relationCollection.Count;

                        for (int child = 0; child < childRelationsCount; child++)
                        {
                            DataRelation childRelation = relationCollection[child];

                            CurrentRelaySet(childRelation);

                            string relationName = relationCollection[child].RelationName;

                            switch (relationName)
                            {
                                case "Phone_PhoneItem":

                                    // phone2Sample is passed by reference, so what one Phone group
                                    // records stays visible to the PhoneItem rows of the next
                                    // group.
                                    ModifyPhoneItem(ref phone2Sample);

                                    break;
                                default:

                                    Console.WriteLine("default:" + "Phone_*");

                                    break;
                            }
                        }   //next
                        ////

                    }   //if
                }   //next

            }

        }

        /// <summary>
        /// Sorts each PhoneItem row by its phoneDevice text and marks its text cell as Phone1,
        /// Phone2, Fax or Cellular.
        /// </summary>
        private void ModifyPhoneItem(ref string phone2Sample)
        {
            // Keeps its value from one row to the next. A row without a phoneDevice column takes
            // the kind of the row before it.
            PhoneDeviceKindClass.PhoneDeviceKindSet phoneKind = PhoneDeviceKindClass.PhoneDeviceKindSet.UNKOWN_DEVICE;
            // Holds the text of the last PhoneItem_Text cell read and is used only to seed
            // phone2Sample. If a PHONE row has no such column before any other row, this stays
            // null, phone2Sample stays null, and the next PHONE row is also marked Phone1.
            string phone1Sample = null;
            // Starts at 0 for each Phone group.
            int column1Sample = 0;

            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // The Phone_Id that ModifyPhone stored for the group it is walking.
            string phoneId = PhoneIdGet();

            string primaryKeyCondition = "Phone_Id" + " = '" + phoneId + "'";

            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            // Each row is first scanned across all its columns, and its kind and text column are
            // used only after the scan, so their order within the row does not matter.
            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    string columnCaption= columnRow.Caption;

                    switch (columnCaption)
                    {
                        // usage and Phone_Id have their own empty cases so they do not fall into
                        // the logging default.
                        case "usage":
                        
                            break;

                        case "Phone_Id":
                        
                            break;

                        case "phoneDevice":
                        
                            // The cast assumes the cell is a string. A DBNull cell throws
                            // InvalidCastException.
                            string phoneDevice = (string)primaryKeyConditionRow[column];

                            // "Phone", "Fax" or "Cellular" picks the kind. Any other text gives
                            // UNKOWN_DEVICE, and that row marks no slot.
                            phoneKind = PhoneDeviceKindGet(phoneDevice);

                            break;
                        case "PhoneItem_Text":   

                            // Same cast as for phoneDevice. AddPhoneItem always writes a non-null
                            // string here, so rows it added read back as text.
                            string phoneItem = (string)primaryKeyConditionRow[column];

                            phone1Sample = phoneItem;
                            ////

                            column1Sample = column;

                            break;

                        default:

                            Console.WriteLine("default:" + "ReadPhoneItem");

                            break;

                    }//switch

                }//next
                
                //パソコンの方で待ち受ける番号を"セット"するのは PHONE である。
                if (PhoneDeviceKindClass.PhoneDeviceKindSet.PHONE == phoneKind)
                {
                    // Order decides the mapping: the first PHONE row becomes Phone1 and each later
                    // one becomes Phone2. AddPhoneItem writes Phone1 before Phone2 to match this.
                    if (phone2Sample == null)
                    {
                        // For example, with rows in the order AddPhoneItem writes them (Phone,
                        // Phone, Fax, Cellular), the first row sees phone2Sample null, becomes
                        // Phone1 and stores its text. The second becomes Phone2, and the last two
                        // become Fax and Cellular, for four slots in all.
                        phone2Sample = phone1Sample;

                        ModifyTargetSet("PhoneItem_Text_Phone1", primaryKeyConditionRow, column1Sample);

                    }
                    else
                    {
                        ModifyTargetSet("PhoneItem_Text_Phone2", primaryKeyConditionRow, column1Sample);

                    }

                }

                // column1Sample holds the last PhoneItem_Text column seen. A row without that
                // column keeps the column number of the row before it.
                if (PhoneDeviceKindClass.PhoneDeviceKindSet.FAX == phoneKind)
                {
                    // Each FAX row of the contact takes its own slot tagged "PhoneItem_Text_Fax".
                    ModifyTargetSet("PhoneItem_Text_Fax", primaryKeyConditionRow, column1Sample);

                }

                // phoneKind holds one value, so a row matches at most one of the three checks.
                if (PhoneDeviceKindClass.PhoneDeviceKindSet.CELLULAR == phoneKind)
                {
                    ModifyTargetSet("PhoneItem_Text_Cellular", primaryKeyConditionRow, column1Sample);

                }
            }            
                   
        }


        /// <summary>
        /// Finds the Email rows of this contact and goes down to EmailItem.
        /// </summary>
        private void ModifyEmail()
        {

            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // The contact id read back as text for the Email filter.
            string primaryKey = PrimaryKeyGet("string");

            string primaryKeyCondition = "ContactXMLItem_Id" + " = '" + primaryKey + "'";

            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    if ("Email_Id" == columnRow.Caption)
                    {
                        // The Email_Id as text, which ModifyEmailItem uses in its filter.
                        string emailId = primaryKeyConditionRow[column].ToString();

                        // Overwritten for each Email row; its EmailItem rows are walked before the
                        // next row is read.
                        EmailIdSet(emailId);

                        ////
                        DataRelationCollection relationCollection = table.ChildRelations;

                        int childRelationsCount = relationCollection.Count;

                        for (int child = 0; child < childRelationsCount; child++)
                        {
                            DataRelation childRelation = relationCollection[child];

                            CurrentRelaySet(childRelation);

                            string relationName = relationCollection[child].RelationName;

                            switch (relationName)
                            {
                                case "Email_EmailItem":

                                    ModifyEmailItem();

                                    break;
                                default:

                                    Console.WriteLine("default:" + "ModifyEmail");

                                    break;
                            }
                        }   //next
                        ////

                    }   //if
                }   //next

            }

        }

        /// <summary>
        /// Marks only the EmailItem_Text cell. Device and usage are left as they are.
        /// </summary>
        private void ModifyEmailItem()
        {
            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // The Email_Id that ModifyEmail stored for the row it is walking.
            string emailId = EmailIdGet();

            string primaryKeyCondition = "Email_Id" + " = '" + emailId + "'";

            // Each EmailItem row found takes one slot, so two addresses under one contact use two
            // slots.
            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    string columnCaption=columnRow.Caption;

                    // The three columns that are not written have their own cases so they skip the
                    // log; only unknown captions reach the default.
                    switch (columnCaption)
                    {
                        case "emailDevice":

                            break;
                        case "usage":

                            break;
                        case "Email_Id":

                            break;
                        case "EmailItem_Text":

                            ModifyTargetSet("EmailItem_Text", primaryKeyConditionRow, column);

                            break;

                        default:

                            Console.WriteLine("default:" + "ModifyEmailItem");

                            break;

                    }//switch

                }//next

            }

        }


        /// <summary>
        /// Finds the Extension rows of this contact and goes down to ExtensionItem.
        /// </summary>
        private void ModifyExtension()
        {
            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // The contact id read back as text for the Extension filter.
            string primaryKey = PrimaryKeyGet("string");

            string primaryKeyCondition = "ContactXMLItem_Id" + " = '" + primaryKey + "'";

            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {

                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    if ("Extension_Id" == columnRow.Caption)
                    {
                        // The Extension_Id as text, which ModifyExtensionItem uses in its filter.
                        string extensionId = primaryKeyConditionRow[column].ToString();

                        // Overwritten for each Extension row; its ExtensionItem rows are walked
                        // before the next row is read.
                        ExtensionIdSet(extensionId);

                        ////
                        DataRelationCollection relationCollection = table.ChildRelations;

                        int childRelationsCount = relationCollection.Count;

                        for (int child = 0; child < childRelationsCount; child++)
                        {
                            DataRelation childRelation = relationCollection[child];

                            CurrentRelaySet(childRelation);

                            string relationName = relationCollection[child].RelationName;

                            switch (relationName)
                            {
                                case "Extension_ExtensionItem":

                                    ModifyExtensionItem();

                                    break;
                                default:

                                    Console.WriteLine("default:" + "Extension_*");

                                    break;
                            }
                        }   //next
                        ////

                    }   //if
                }   //next

            }

        }

        /// <summary>
        /// Reads the "name" cell of each ExtensionItem row to decide which ContactItem field goes
        /// into its text cell.
        /// </summary>
        private void ModifyExtensionItem()
        {
            // Keeps its value from one row to the next, the same as phoneKind. A row without a
            // "name" column uses the type of the row before it.
            ExtensionTypeClass.ExtensionTypeSet type = ExtensionTypeClass.ExtensionTypeSet.UNKOWN_TYPE;

            // Starts at 0 for each Extension group and keeps the last ExtensionItem_Text column
            // seen, in the same way as in ModifyPhoneItem.
            int column1Sample = 0;

            DataRelation relay = CurrentRelayGet();

            DataTable table = relay.ChildTable;

            // The Extension_Id that ModifyExtension stored for the group it is walking.
            string extensionId = ExtensionIdGet();

            string primaryKeyCondition = "Extension_Id" + " = '" + extensionId + "'";

            DataRow[] primaryKeyConditionRows = table.Select(primaryKeyCondition);

            foreach (DataRow primaryKeyConditionRow in primaryKeyConditionRows)
            {


                int columns = table.Columns.Count;

                for (int column = 0; column < columns; column++)
                {
                    DataColumn columnRow = table.Columns[column];

                    string columnCaption=columnRow.Caption;

                    switch (columnCaption)
                    {
                        case "extensionType":

                            break;
                        case "Email_Id":

                            break;

                        case "name":
                        
                            // The cast assumes a string, so a DBNull name cell throws
                            // InvalidCastException.
                            string name = (string)primaryKeyConditionRow[column];

                            // The name strings must match the ones AddExtensionItem writes in
                            // column 1, or the row falls to the default and is left unmarked.
                            type = ExtensionTypeGetter(name);

                            break;

                        case "ExtensionItem_Text":
                        
                            string nickNameSample = (string)primaryKeyConditionRow[column];

                            // The slot records only this column index; the value written later
                            // comes from m_modifyRequestData.
                            column1Sample = column;

                            break;     

                        default:
                        
                            break;

                    }//switch

                }//next

                // Called once for each row after its columns are scanned. The thirteen rows
                // AddExtensionItem writes for a contact mark thirteen slots this way.
                ModifyExtensionItem(type, primaryKeyConditionRow, column1Sample);
            }

        }

        /// <summary>
        /// Maps an extension type to the tag that ModifyWriteToDataSet and DeleteExecute use. An
        /// unknown type marks nothing.
        /// </summary>
        private void ModifyExtensionItem(ExtensionTypeClass.ExtensionTypeSet type, DataRow row, int column)
        {
            // Each tag is the ContactItem field name whose value ModifyWriteToDataSet puts into
            // the cell.
            switch (type)
            {
                case ExtensionTypeClass.ExtensionTypeSet.NICK_NAME:

                    ModifyTargetSet("NickName", row, column);

                    break;

                case ExtensionTypeClass.ExtensionTypeSet.CALLING_PARTY_NAME_1:

                    ModifyTargetSet("CallingPartyName1", row, column);

                    break;

                case ExtensionTypeClass.ExtensionTypeSet.CALLING_PARTY_NAME_2:

                    ModifyTargetSet("CallingPartyName2", row, column);

                    
                    break;

                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_1:

                    ModifyTargetSet("ExtensionName1", row, column);

                    break;

                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_2:

                    ModifyTargetSet("ExtensionName2", row, column);

                    break;

                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_3:

                    ModifyTargetSet("ExtensionName3", row, column);

                    break;
                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_1:

                    ModifyTargetSet("ExtensionNumber1", row, column);

                    break;
                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_2:

                    ModifyTargetSet("ExtensionNumber2", row, column);

                    break;
                case ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_3:

                    ModifyTargetSet("ExtensionNumber3", row, column);

                    break;

                case ExtensionTypeClass.ExtensionTypeSet.USER_MEMO:

                    ModifyTargetSet("UserMemo", row, column);

                    break;

                case ExtensionTypeClass.ExtensionTypeSet.PIM_MEMO:

                    ModifyTargetSet("PimMemo", row, column);

                    break;
                case ExtensionTypeClass.ExtensionTypeSet.FREQUENCY_RANK:

                    ModifyTargetSet("FrequencyRank", row, column);

                    break;

                case ExtensionTypeClass.ExtensionTypeSet.DIRECTORY:

                    ModifyTargetSet("Directory", row, column);
                
                    break;

                default:
                    // UNKOWN_TYPE, which also covers a group whose rows have no name column, marks
                    // nothing.
                    Console.WriteLine("default:" + "UNKOWN_TYPE");

                    break;
            }//switch
        }

        /// <summary>
        /// Puts the target into the first slot whose Tag is null. When all 24 slots are taken, the
        /// target is dropped and nothing reports it.
        /// </summary>
        private void ModifyTargetSet(string tag,DataRow row,int column)
        {

            // ModifyTargetGet returns the array itself, so filling slotCheck[i] changes
            // m_modifyTargets in place even though TargetData is a struct.
            TargetData[] slotCheck = ModifyTargetGet();

            // For example, with slots 0 and 1 taken, the next mark goes into slot 2. The scan
            // starts at 0 each time, so a slot freed earlier in the array is reused first.
            for (int counter = (int)XmlMinMaxSet.MODIFY_TARGET_MAX, i = 0; i < counter; i++)
            {
                // A free slot has a null Tag. A slot emptied by DeleteExecute also has a null Tag
                // and is reused here.
                if (null == slotCheck[i].Tag)
                {

                    slotCheck[i].Tag = tag;
                    slotCheck[i].Row = row;
                    slotCheck[i].Column = column;
                    // This is the only place that sets Searched to 1, and ModifyExecute relies on
                    // it.
                    slotCheck[i].Searched = (int)XmlFlagSet.MODIFY_SEARCHED;

                    break;
                }//if
            }//next

            // The array is the same object as m_modifyTargets, so this assignment leaves the field
            // unchanged.
            ModifyTargetSet(slotCheck);

        }

        //検索終了のシグナルを出す
        public long ModifyExecute()
        {
            // The result is 6 on both return paths.
            long result = 6;

            TargetData[] slotCheck = ModifyTargetGet();

            // Checks all 24 slots. An unused slot reads 0, so the write below runs only when all
            // 24 were marked in this request, as happens for a contact with one row of each kind.
            for (int counter = (int)XmlMinMaxSet.MODIFY_TARGET_MAX, i = 0; i < counter; i++)
            {
                //サーチ未完のフィールドがあるか
                if ((int)XmlFlagSet.MODIFY_COULD_NOT_SEARCHED == slotCheck[i].Searched)
                {
                    // A fresh array gives every slot a null Tag and Searched 0, the same as in a
                    // new instance.
                    ModifyTargetSet(new TargetData[(int)XmlMinMaxSet.MODIFY_TARGET_MAX]);

                    // The same 6 is returned at the end, so the caller cannot tell from the result
                    // whether anything was written.
                    return result;

                }//if
            }//next

            // The write must come before the clear, because ModifyWriteToDataSet reads the slots
            // through ModifyTargetGet.
            ModifyWriteToDataSet();
            // Clearing here means the next request starts with 24 free slots and none of this
            // request's cells.
            ModifyTargetSet(new TargetData[(int)XmlMinMaxSet.MODIFY_TARGET_MAX]);

            return result;

        }

        //Telephone ModifyRequestによって来たData
        public void ModifyWriteToDataSet()
        {
            // The same array ModifyTargetSet filled, not a copy.
            TargetData[] modifyTargets = ModifyTargetGet();

            // Because this method is public, it can run on its own; it then writes whatever slots
            // are marked, using the last parsed change values.
            for (int counter = (int)XmlMinMaxSet.MODIFY_TARGET_MAX, i = 0; i < counter; i++)
            {
                // A free slot has a null Tag, which matches no case and goes to the default.
                switch (modifyTargets[i].Tag)
                {
                    case "FullName":

                        // The DataRow indexer sets the current value, so an unchanged row becomes
                        // Modified and SaveXml later writes the new value.
                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.FullName;

                        break;

                    case "AddressCode_Text":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.AddressCode;

                        break;

                    case "FullAddress_Text":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.FullAddress;

                        break;

                    case "OrganizationName":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.OrganizationName;

                        break;

                    case "Department":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.Department;

                        break;

                    case "JobTitle":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.JobTitle;

                        break;

                    // The slot from the first PHONE row gets Phone1, and every later PHONE row
                    // gets Phone2.
                    case "PhoneItem_Text_Phone1":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.Phone1;

                        break;

                    case "PhoneItem_Text_Phone2":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.Phone2;

                        break;

                    case "PhoneItem_Text_Cellular":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.Cellular;

                        break;

                    case "PhoneItem_Text_Fax":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.Fax;

                        break;


                    case "EmailItem_Text":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.Email;

                        break;



                    case "NickName":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.NickName;

                        break;

                    case "CallingPartyName1":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.CallingPartyName1;

                        break;

                    case "CallingPartyName2":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.CallingPartyName2;

                        break;

                    case "ExtensionName1":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.ExtensionName1;

                        break;

                    case "ExtensionName2":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.ExtensionName2;

                        break;

                    case "ExtensionName3":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.ExtensionName3;

                        break;

                    case "ExtensionNumber1":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.ExtensionNumber1;

                        break;

                    case "ExtensionNumber2":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.ExtensionNumber2;

                        break;

                    case "ExtensionNumber3":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.ExtensionNumber3;

                        break;

                    case "UserMemo":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.UserMemo;

                        break;

                    case "PimMemo":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.PimMemo;

                        break;

                    case "FrequencyRank":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.FrequencyRank;

                        break;

                    case "Directory":

                        modifyTargets[i].Row[modifyTargets[i].Column] = m_modifyRequestData.Directory;

                        break;

                    // Unknown tags and free slots leave their cells untouched.
                    default:

                        break;
                }//switch
            }//next

        }

        #endregion

        #region "ADD_REQUEST"

        //----------------------------------------------------------------------
        //File:DataSetClass::AddXml
        //Function:AddReguestがされた時の動作
        //Param:contactItem
        //---------------------------------------------------------------------
        //Last Update:2010/03/15
        //---------------------------------------------------------------------
        public long AddXml(string contactItem)
        {
            // Nothing assigns err later, so AddXml returns 0 whether or not any row was added.
            long err = 0;

            // Must run first, because every Add* method below reads m_AddContactItem.
            ContactItemParse(contactItem, "add");

            DataSet dataSet = DataSetGet();

            // Tables are handled in DataSet order. Each Add* method links to the last row of its
            // parent table, so a parent table must come before its children for the link to reach
            // the row just added; for example, ContactXMLItem, then PersonName, then
            // PersonNameItem.
            int tables = dataSet.Tables.Count;

            for (int table=0;table<tables;table++)
            {
                // Every table in the set is visited, but only the names in the switch get a new
                // row.
                DataTable dataTable = dataSet.Tables[table];

                // Every Add* method reads the table from m_table, so this must be set before the
                // switch.
                tableSet(dataTable);

                string tableName = tableNameGet();

                switch (tableName)
                {
                    case "ContactXMLItem":

                        // Adds the contact row with the next id. Every child row added later in
                        // this loop takes its link from this newest row.
                        AddContactXMLItem();

                        break;

                    case "PersonName":

                        AddPersonName();

                        break;
                    case "PersonNameItem":

                        AddPersonNameItem();

                        break;
                    
                    case "Address":

                        AddAddress();

                        break;
                    case "AddressItem":

                        AddAddressItem();

                        break;
                    case "AddressCode":

                        AddAddressCode();

                        break;
                    case "FullAddress":

                        AddFullAddress();

                        break;

                    case "Occupation":

                        AddOccupation();

                        break;
                    case "OccupationItem":

                        AddOccupationItem();

                        break;

                    case "Phone":

                        AddPhone();

                        break;
                    case "PhoneItem":

                        AddPhoneItem();

                        break;

                    case "Email":

                        AddEmail();

                        break;
                    case "EmailItem":

                        AddEmailItem();

                        break;

                    case "Extension":

                        AddExtension();

                        break;
                    case "ExtensionItem":

                        AddExtensionItem();

                        break;

                    default:
                        // Tables with other names get no row.
                        break;
                }//switch
            
            }//next

            return err;

        }


        /// <summary>
        /// The new id is the id of the last row plus 1. For example, a last row with id 7 gives a
        /// new row with id 8. The table must already hold at least one row, and the column must
        /// hold an int or the cast throws.
        /// </summary>
        private void AddContactXMLItem()
        {
            // The ContactXMLItem table, set by AddXml through tableSet just before this call.
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            // Rows.Count still includes rows marked deleted until their changes are accepted, so
            // the last row may be a deleted one.
            int currentRows = table.Rows.Count;
            int currentIdx = currentRows - 1;
            // At least one row is needed. With an empty table the index is -1 and this throws.
            DataRow currentRow = table.Rows[currentIdx];

            // A deleted last row keeps its id only in its original version.
            int id = (int)currentRow["ContactXMLItem_Id", currentRow.RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current];

            id++;

            // The new id is stored in column 0 as text.
            string tempIdStr = id.ToString();

            //IndexIdの作成
            row[0] = tempIdStr;

            //Index　LastUpdateのの作成
            DateTime timeTemp = DateTime.Now;
            // The column order is fixed by the schema: id, last update time, then parent link.
            row[1] = timeTemp.ToString();//DateTime

            // This value is the index of the last row in the parent table, not a key read from
            // that row.
            int parentId = parentIdGet();

            // For example, if the parent table holds 5 rows, parentIdGet returns 4 and this column
            // gets "4".
            row[2] = parentId.ToString();

            // Until Rows.Add the row is detached; after it, the child tables handled later in
            // AddXml find this row as their newest parent.
            table.Rows.Add(row);

        }


        /// <summary>
        /// A new PersonName row linked to the newest ContactXMLItem row. The table's last parent
        /// relation decides which table is the parent.
        /// </summary>
        private void AddPersonName()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            // The PersonName table's parent relations; the last one is taken as the link to
            // ContactXMLItem.
            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            // With a single parent relation, Count is 1 and the index is 0.
            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            // When AddXml handled ContactXMLItem first, this is the row AddContactXMLItem just
            // added.
            DataRow parentRow = parentTable.Rows[parentIdx];

            // The id must read as an int, or the cast throws.
            int parentId = (int)parentRow["ContactXMLItem_Id"];

            //子が親のIDを知る
            row[1] = parentId.ToString();

            table.Rows.Add(row);

        }


        /// <summary>
        /// A new PersonNameItem row that holds the full name and links to the newest PersonName
        /// row.
        /// </summary>
        private void AddPersonNameItem()
        {

            DataTable table = tableGet();

            DataRow row = table.NewRow();

            // Column 0 holds the full name, or " " when the request had none.
            row[0] = m_AddContactItem.FullName;

            // Column 1 always gets an empty string on add.
            row[1] = "";

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // Links to the PersonName row that AddPersonName just added.
            int parentId = (int)parentRow["PersonName_Id"];

            //子が親のIDを知る
            row[2] = parentId.ToString();

            table.Rows.Add(row);

        }


        /// <summary>
        /// A new Address row linked to the newest ContactXMLItem row.
        /// </summary>
        private void AddAddress()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // The newest ContactXMLItem row gives the parent id, as in AddPersonName.
            int parentId = (int)parentRow["ContactXMLItem_Id"];

            //子が親のIDを知る
            row[1] = parentId.ToString();

            table.Rows.Add(row);

        }


        /// <summary>
        /// A new AddressItem row with fixed text in columns 1 and 2, linked to the newest Address
        /// row.
        /// </summary>
        private void AddAddressItem()
        {

            DataTable table = tableGet();

            DataRow row = table.NewRow();

            // Columns 1 and 2 get fixed text for every added address; nothing from the request
            // goes into AddressItem itself.
            row[1] = "locationType";
            row[2] = "ja-JP";

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // Links to the newest Address row. AddAddressCode and AddFullAddress then both link to
            // this AddressItem row, because each reads AddressItem_Id from the last row.
            int parentId = (int)parentRow["Address_Id"];

            //子が親のIDを知る
            row[3] = parentId.ToString();

            table.Rows.Add(row);

        }

        /// <summary>
        /// A new AddressCode row that holds the code in column 1 and links to the newest
        /// AddressItem row.
        /// </summary>
        private void AddAddressCode()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            //新規追加
            row[0] = "";
            // Column 1 holds the code from the request, or " " if the key was missing.
            row[1] = m_AddContactItem.AddressCode;

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // Same parent row as AddFullAddress, because both read the last AddressItem row.
            int parentId = (int)parentRow["AddressItem_Id"];

            //子が親のIDを知る
            row[2] = parentId.ToString();

            table.Rows.Add(row);

        }

        /// <summary>
        /// A new FullAddress row that holds the address in column 1 and links to the newest
        /// AddressItem row.
        /// </summary>
        private void AddFullAddress()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            // Column 0 gets the language text here, while AddressItem keeps it in column 2; each
            // method writes the column positions of its own table.
            row[0] = "ja-JP";
            //新規追加
            row[1] = m_AddContactItem.FullAddress;

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // Links to the newest AddressItem row, the same row AddAddressCode linked to.
            int parentId = (int)parentRow["AddressItem_Id"];

            //子が親のIDを知る
            row[2] = parentId.ToString();

            table.Rows.Add(row);

        }

        /// <summary>
        /// A new Occupation row linked to the newest ContactXMLItem row.
        /// </summary>
        private void AddOccupation()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // The newest ContactXMLItem row gives the parent id.
            int parentId = (int)parentRow["ContactXMLItem_Id"];

            //子が親のIDを知る
            row[1] = parentId.ToString();

            table.Rows.Add(row);

        }

        /// <summary>
        /// A new OccupationItem row that holds organization, department and job title in columns 0
        /// to 2, linked to the newest Occupation row.
        /// </summary>
        private void AddOccupationItem()
        {
            
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            //新規に追加
            row[0] = m_AddContactItem.OrganizationName;
            // Department in column 1 and JobTitle in column 2; ModifyOccupationItem later finds
            // them by caption, not by position.
            row[1] = m_AddContactItem.Department;
            row[2] = m_AddContactItem.JobTitle;
            // Column 3 gets fixed language text.
            row[3] = "ja-JP";//言葉

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // Links to the Occupation row that AddOccupation just added.
            int parentId = (int)parentRow["Occupation_Id"];

            //子が親のIDを知る
            row[4] = parentId.ToString();

            table.Rows.Add(row);

        }

        /// <summary>
        /// A new Phone row linked to the newest ContactXMLItem row.
        /// </summary>
        private void AddPhone()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // The newest ContactXMLItem row gives the parent id.
            int parentId = (int)parentRow["ContactXMLItem_Id"];

            //子が親のIDを知る
            row[1] = parentId.ToString();

            table.Rows.Add(row);
        }

        /// <summary>
        /// Adds four PhoneItem rows under one Phone row: Phone, Phone, Fax and Cellular. Column 0
        /// must match the strings in PhoneDeviceKindGet. Phone1 must be added before Phone2,
        /// because ModifyPhoneItem takes the first PHONE row as Phone1.
        /// </summary>
        private void AddPhoneItem()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            // "Phone" must match the case in PhoneDeviceKindGet exactly, or later change requests
            // will not recognize the row.
            row[0] = "Phone";
            row[1] = "usage";
            row[2] = m_AddContactItem.Phone1;

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // Read once here and reused for all four rows, so all four hang under the same Phone
            // row.
            int parentId = (int)parentRow["Phone_Id"];

            //子が親のIDを知る
            row[3] = parentId.ToString();

            table.Rows.Add(row);

            // NewRow is called again for each row; the variable is reused, but each Rows.Add
            // receives a distinct row.
            row = table.NewRow();

            row[0] = "Phone";
            row[1] = "usage";
            row[2] = m_AddContactItem.Phone2;

            //子が親のIDを知る
            row[3] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            // "Fax" maps to FAX in PhoneDeviceKindGet.
            row[0] = "Fax";
            row[1] = "usage";
            row[2] = m_AddContactItem.Fax;

            //子が親のIDを知る
            row[3] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            // "Cellular" maps to CELLULAR in PhoneDeviceKindGet.
            row[0] = "Cellular";
            row[1] = "usage";
            row[2] = m_AddContactItem.Cellular;

            //子が親のIDを知る
            row[3] = parentId.ToString();
            table.Rows.Add(row);
        }

        /// <summary>
        /// A new Email row linked to the newest ContactXMLItem row.
        /// </summary>
        private void AddEmail()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // The newest ContactXMLItem row gives the parent id.
            int parentId = (int)parentRow["ContactXMLItem_Id"];

            //子が親のIDを知る
            row[1] = parentId.ToString();

            table.Rows.Add(row);


        }

        /// <summary>
        /// A new EmailItem row that holds the address in column 2, linked to the newest Email row.
        /// </summary>
        private void AddEmailItem()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            // ModifyEmailItem passes over the emailDevice column, so this device text is never
            // changed by a later change request.
            row[0] = "PC";//アドレスのタイプ
            row[1] = "usage";

            // Column 2 holds the address, or " " if the key was missing.
            row[2] = m_AddContactItem.Email;

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // Links to the Email row that AddEmail just added.
            int parentId = (int)parentRow["Email_Id"];

            //子が親のIDを知る
            row[3] = parentId.ToString();

            table.Rows.Add(row);
        }

        /// <summary>
        /// A new Extension row linked to the newest ContactXMLItem row.
        /// </summary>
        private void AddExtension()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // The newest ContactXMLItem row gives the parent id.
            int parentId = (int)parentRow["ContactXMLItem_Id"];

            //子が親のIDを知る
            row[1] = parentId.ToString();

            table.Rows.Add(row);


        }

        /// <summary>
        /// Adds twelve ExtensionItem rows under one Extension row. Each name in column 1 must match
        /// a case in ExtensionTypeGetter so that later change requests can find it. All twelve use
        /// the same parentId.
        /// </summary>
        private void AddExtensionItem()
        {
            DataTable table = tableGet();

            DataRow row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            // Column 1 holds the name that ExtensionTypeGetter later maps back to a type; column 3
            // holds the value.
            row[1] = "NickName";
            row[2] = "ja-JP";
            // Each value from the request is " " when its key was missing, so no ExtensionItem
            // text cell is written as null.
            row[3] = m_AddContactItem.NickName;

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            int parentIdx = parentRows - 1;

            DataRow parentRow = parentTable.Rows[parentIdx];

            // Read once and reused for all thirteen rows, so every one of them hangs under the
            // same Extension row.
            int parentId = (int)parentRow["Extension_Id"];

            //子が親のIDを知る
            row[4] = parentId.ToString();

            table.Rows.Add(row);

            // From here on, each new row repeats the same pattern with a different name and value.
            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "CallingPartyName1";
            row[2] = "ja-JP";
            row[3] = m_AddContactItem.CallingPartyName1;
            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);

            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "CallingPartyName2";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.CallingPartyName2;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "ExtensionName1";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.ExtensionName1;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "ExtensionName2";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.ExtensionName2;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "ExtensionName3";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.ExtensionName3;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "ExtensionNumber1";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.ExtensionNumber1;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "ExtensionNumber2";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.ExtensionNumber2;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "ExtensionNumber3";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.ExtensionNumber3;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "UserMemo";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.UserMemo;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "PimMemo";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.PimMemo;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            row[1] = "FrequencyRank";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.FrequencyRank;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            table.Rows.Add(row);


            row = table.NewRow();

            //新規追加
            row[0] = "Extended";
            // Directory is the thirteenth and last row written for the contact.
            row[1] = "Directory";
            row[2] = "ja-JP";

            row[3] = m_AddContactItem.Directory;

            //子が親のIDを知る
            row[4] = parentId.ToString();
            // After this, the Extension group holds thirteen rows, one for each name
            // ExtensionTypeGetter knows.
            table.Rows.Add(row);

        }
        #endregion

        #region "DELETE_REQUEST"

        //----------------------------------------------------------------------
        //File:DataSetClass::DeleteXml
        //Function:DeleteReguestがされた時の動作
        //Param:itemId
        //---------------------------------------------------------------------
        //Last Update:2010/03/15
        //---------------------------------------------------------------------
        public long DeleteXml(long itemId)
        {
            // The result comes from DeleteExecute below.
            long err = 6;

            // The return value is not used; the table comes from tableGet, set by an earlier
            // tableSet.
            DataSetGet();

            DataTable table = tableGet();

            // Set before the walk so that each Modify* step filters its child table by this
            // contact.
            PrimaryKeySet(itemId);

            string itemIdStr = itemId.ToString();

            string primaryKey = "ContactXMLItem_Id" + " = '" + itemIdStr + "'";

            // An id with no row marks nothing, and DeleteExecute then returns 6.
            DataRow[] primaryKeyRows = table.Select(primaryKey);

            // If several rows carry this id, each one is walked and deleted.
            foreach (DataRow primaryKeyRow in primaryKeyRows)
            {

                DataRelationCollection relationCollection = table.ChildRelations;

                int childRelationsCount = relationCollection.Count;

                for (int child = 0; child < childRelationsCount; child++)
                {
                    DataRelation childRelation = relationCollection[child];

                    // Set before each step, because the step before it left m_currentReley
                    // pointing at a deeper relation.
                    CurrentRelaySet(childRelation);

                    string relationName = relationCollection[child].RelationName;

                    switch (relationName)
                    {
                        case "ContactXMLItem_PersonName":
                            // These are the same Modify* steps a change request uses; here their
                            // marks choose rows to delete instead of cells to write.
                            ModifyPersonName();
                            break;
                        case "ContactXMLItem_Address":
                            ModifyAddress();
                            break;
                        case "ContactXMLItem_Occupation":
                            ModifyOccupation();
                            break;
                        case "ContactXMLItem_Phone":
                            ModifyPhone();
                            break;
                        case "ContactXMLItem_Email":
                            ModifyEmail();
                            break;
                        case "ContactXMLItem_Extension":
                            ModifyExtension();
                            break;

                        // A relation without a case is logged, and its rows are not marked.
                        default:

                            Console.WriteLine("default:" + "relayName*");

                            break;
                    }

                    // Runs inside the loop over child relations, once for each relation. Later
                    // child steps read their ids from shared fields, not from this row.
                    primaryKeyRow.Delete();

                }   //next
            }   //next

            // The rows reached by the walk are deleted only here, after the whole walk has marked
            // them.
            err = DeleteExecute();

            // 0 when at least one marked row was deleted, otherwise 6.
            return err;
        }

        //検索終了のシグナルを出す
        public long DeleteExecute()
        {
            long result = 6;

            // The same slot array the walk filled.
            TargetData[] slotCheck = ModifyTargetGet();

            // result is already 6, so this first pass leaves it at 6 whether or not an unused slot
            // is found.
            for (int counter = (int)XmlMinMaxSet.MODIFY_TARGET_MAX, i = 0; i < counter; i++)
            {
                //サーチ未完のフィールドがあるか
                if ((int)XmlFlagSet.MODIFY_COULD_NOT_SEARCHED == slotCheck[i].Searched)
                {

                    result = 6;
                }//if
            }//next

            // Unlike ModifyExecute, this pass acts on the marked slots even when some slots were
            // never used.
            for (int counter = (int)XmlMinMaxSet.MODIFY_TARGET_MAX, i = 0; i < counter; i++)
            {
                //サーチ済みであるか
                if ((int)XmlFlagSet.MODIFY_SEARCHED == slotCheck[i].Searched)
                {
                    // Deleting a row whose Tag is set more than once, such as an OccupationItem
                    // row, means reaching the same row through several slots.
                    slotCheck[i].Row.Delete();

                    slotCheck[i].Row = null;
                    slotCheck[i].Tag = null;
                    slotCheck[i].Column = 0;
                    // 255 keeps the slot out of both checks later, while its null Tag leaves it
                    // free for ModifyTargetSet.
                    slotCheck[i].Searched = (int)XmlFlagSet.S_XML_UNKOWN_ERROR;

                    // result becomes 0 as soon as any marked row is deleted.
                    result = 0;

                }//if

            }//next

            // The array is not replaced here, unlike in ModifyExecute; slots that were never
            // marked stay as they were.
            return result;

        }

        /// <summary>
        /// Returns 50 once WriteXml has finished. An exception from WriteXml is thrown before the
        /// try block, so it reaches the caller.
        /// </summary>
        public long SaveXml()
        {
            // 6 is returned only if the assignment inside the try block is skipped.
            long result = 6;

            // Writes the DataSet to the path given to CurrentXmlPathSet. Rows in the Deleted state
            // have no current version and are not written.
            m_dataSet.WriteXml(m_CurrentXmlPatn);

            try
            {
                result = 50;
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("Exception of type {0} occurred.", ex.GetType());
            }

            // 50 after a completed write.
            return result;
        }


        #endregion

        public void ConvertFromPacketToContactXML()
        {

        }

        //----------------------------------------------------------------------
        //File:DataSetClass::DataSetGet
        //Function:Class_变数DataSetの提供
        //Param:変数DataSet
        //---------------------------------------------------------------------
        //Last Update:2010/03/15
        //---------------------------------------------------------------------
        public DataSet DataSetGet()
        {
            // Returns the set itself, not a copy, so changes made through it reach this instance.
            return m_dataSet;
        }

        //----------------------------------------------------------------------
        //File:DataSetClass::DataSetRefresh
        //Function:Class_变数DataSetの初期化して新くする
        //Param:ClassのDataSet変数
        //---------------------------------------------------------------------
        //Last Update:2010/03/25
        //---------------------------------------------------------------------
        public void DataSetRefresh()
        {
            // Only the DataSet is replaced. m_table, the path and any marked slots are left as
            // they were and still point into the old set.
            m_dataSet = new DataSet();
        }

        //----------------------------------------------------------------------
        //File:DataSetClass::DataSetSet
        //Function:Class_变数DataSetにデータを渡す
        //Param:dataSet
        //---------------------------------------------------------------------
        //Last Update:2010/03/15
        //---------------------------------------------------------------------
        public void DataSetSet(DataSet dataSet)
        {
            // Stores the given reference; later requests read and change that same set.
            m_dataSet = dataSet;
        }

        //----------------------------------------------------------------------
        //File:DataSetClass::CurrentXmlPathSet
        //Function:ConXMLパスを設定し、DataSetに読み込みます
        //Param:FileName
        //---------------------------------------------------------------------
        public void CurrentXmlPathSet(string FileName)
        {
            // The path is stored first so that SaveXml writes back to the same file.
            m_CurrentXmlPatn = FileName;

            // ReadXml loads into the current DataSet and adds to whatever it already holds;
            // calling DataSetRefresh first gives a set holding only this file.
            m_dataSet.ReadXml(m_CurrentXmlPatn);

        }

        //----------------------------------------------------------------------
        //File:DataSetClass::CurrentXmlPathGet
        //Function:バッファされたConXMLパスを返します
        //Param:なし
        //---------------------------------------------------------------------
        //Last Update:2010/03/15
        //---------------------------------------------------------------------
        public string CurrentXmlPathGet()
        {
            return m_CurrentXmlPatn;
        }

        //----------------------------------------------------------------------
        //File:DataSetClass::tableSet
        //Function:Add Itemに使用する
        //Param:table
        //---------------------------------------------------------------------
        //Last Update:2010/03/15
        //---------------------------------------------------------------------
        public void tableSet(DataTable table)
        {
            // AddXml calls this for each table in turn; ModifyXml and DeleteXml expect the
            // ContactXMLItem table to be here.
            m_table = table;
        }

        public DataTable tableGet()
        {
            // null until tableSet has run.
            return m_table;
        }

        public string tableNameGet()
        {
            string str;
            DataTable table = tableGet();
            // Throws NullReferenceException if no table has been set.
            str = table.TableName;

            return str;
        }

        /// <summary>
        /// Returns the index of the last row in the table's last parent table, so an empty parent
        /// table gives -1. Throws if the table has no parent relation.
        /// </summary>
        private int parentIdGet()
        {
            DataTable table = tableGet();

            DataRelationCollection relations = table.ParentRelations;

            int relationsCount = relations.Count;

            // With one parent relation, Count is 1 and the index is 0.
            int relationIdx = relationsCount - 1;

            DataRelation relation = relations[relationIdx];

            DataTable parentTable = relation.ParentTable;

            int parentRows = parentTable.Rows.Count;

            // For example, a parent table with 5 rows gives 4.
            int parentIdx = parentRows - 1;

            return parentIdx;
        }

        /// <summary>
        /// Maps the phoneDevice text, which is case-sensitive, to its kind. Any other text gives
        /// UNKOWN_DEVICE.
        /// </summary>
        private PhoneDeviceKindClass.PhoneDeviceKindSet PhoneDeviceKindGet(string phoneDevice)
        {
            PhoneDeviceKindClass.PhoneDeviceKindSet kind = PhoneDeviceKindClass.PhoneDeviceKindSet.UNKOWN_DEVICE;

            // The match is exact and case-sensitive, so "phone" gives UNKOWN_DEVICE.
            switch (phoneDevice)
            {
                case "Phone":

                    kind = PhoneDeviceKindClass.PhoneDeviceKindSet.PHONE;
                    break;

                case "Fax":

                    kind = PhoneDeviceKindClass.PhoneDeviceKindSet.FAX;
                    break;

                case "Cellular":

                    kind = PhoneDeviceKindClass.PhoneDeviceKindSet.CELLULAR;
                    break;

                default:
                    Console.WriteLine("default:" + "UNKOWN_DEVICE");

                    break;
            }

            return kind;
        }

        /// <summary>
        /// Maps the ExtensionItem name text to its type. Any other text gives
        /// UNKOWN_TYPE.
        /// </summary>
        private ExtensionTypeClass.ExtensionTypeSet ExtensionTypeGetter(string name)
        {
            ExtensionTypeClass.ExtensionTypeSet type = ExtensionTypeClass.ExtensionTypeSet.UNKOWN_TYPE;

            // The strings match the names AddExtensionItem writes in column 1, one case for each
            // of its thirteen rows.
            switch (name)
            {
                case "NickName":

                    type = ExtensionTypeClass.ExtensionTypeSet.NICK_NAME;
                    break;

                case "CallingPartyName1":

                    type = ExtensionTypeClass.ExtensionTypeSet.CALLING_PARTY_NAME_1;
                    break;

                case "CallingPartyName2":

                    type = ExtensionTypeClass.ExtensionTypeSet.CALLING_PARTY_NAME_2;
                    break;

                case "ExtensionName1":

                    type = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_1;
                    break;

                case "ExtensionName2":

                    type = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_2;
                    break;

                case "ExtensionName3":

                    type = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NAME_3;
                    break;

                case "ExtensionNumber1":

                    type = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_1;
                    break;

                case "ExtensionNumber2":

                    type = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_2;
                    break;

                case "ExtensionNumber3":

                    type = ExtensionTypeClass.ExtensionTypeSet.EXTENSION_NUMBER_3;
                    break;

                case "UserMemo":

                    type = ExtensionTypeClass.ExtensionTypeSet.USER_MEMO;
                    break;

                case "PimMemo":

                    type = ExtensionTypeClass.ExtensionTypeSet.PIM_MEMO;
                    break;

                case "FrequencyRank":

                    type = ExtensionTypeClass.ExtensionTypeSet.FREQUENCY_RANK;
                    break;

                case "Directory":

                    type = ExtensionTypeClass.ExtensionTypeSet.DIRECTORY;
                    break;

                default:
                    Console.WriteLine("default:" + "UNKOWN_TYPE");

                    break;
            }

            return type;

        }

        //----------------------------------------------------------------------
        //File:DataSetClass::LongConverter
        //---------------------------------------------------------------------
        //Last Update:2010/02/24
        //--------------------------------------------------------------------- 
        public long LongConverter(int temp)
        {
            long ret;

            // Every int fits in a long, so this conversion never overflows.
            ret = Convert.ToInt64(temp);

            return ret;
        }


        private void CurrentRelaySet(DataRelation childRelay)
        {
            // Each walk step overwrites this before calling a child step, and the child reads it
            // back at once with CurrentRelayGet.
            m_currentReley = childRelay;
        }

        private DataRelation CurrentRelayGet()
        {
            return m_currentReley;
        }


        private void PrimaryKeySet(long keyItemId)
        {
            m_keyItemId = keyItemId;
        }

        private long PrimaryKeyGet()
        {
            // The id set by PrimaryKeySet for the current change or delete request.
            return m_keyItemId;
        }

        /// <summary>
        /// Only the request "string" returns the id as text. Any other request returns "unUse".
        /// </summary>
        private string PrimaryKeyGet(string request)
        {
            string primaryKey="unUse";

            // The == on strings is an ordinal comparison, so "String" does not match and gives
            // "unUse".
            if ("string" == request)
            {
                long keyItemId=PrimaryKeyGet();
                primaryKey = keyItemId.ToString();
            }
            return primaryKey;
        }

        private void PersonNameIdSet(string PersonNameId)
        {
            m_PersonNameId = PersonNameId;
        }

        private string PersonNameIdGet()
        {
            return m_PersonNameId;
        }

        private TargetData [] ModifyTargetGet()
        {
            // Returns the array itself, so callers change slots in place.
            return m_modifyTargets;
        }

        private void ModifyTargetSet(TargetData [] targetDatas)
        {
                // Replacing the whole array is how ModifyExecute frees all slots at once.
                m_modifyTargets = targetDatas;
        }
        
        private void AddressIdSet(string addressId)
        {
            m_AddressId = addressId;
        }

        private string AddressIdIdGet()
        {
            // Returns the Address_Id that ModifyAddress stored last.
            return m_AddressId;
        }
        
        private void AddressItemIdSet(string addressItemId)
        {
            m_AddressItemId = addressItemId;
        }
        
        private string AddressItemIdGet()
        {
            // Returns the AddressItem_Id that ModifyAddressItem stored last.
            return m_AddressItemId;
        }
        
        private void OccupationIdSet(string occupationId)
        {
            m_OccupationId = occupationId;
        }
        
        private string OccupationIdGet()
        {
            return m_OccupationId;
        }
        
        private void PhoneIdSet(string phoneId)
        {
            m_PhoneId = phoneId;
        }

        private string PhoneIdGet()
        {
            // Returns the Phone_Id that ModifyPhone stored last.
            return m_PhoneId;
        }
        
        private void EmailIdSet(string emailId)
        {
            m_EmailId = emailId;
        }
        
        private string EmailIdGet()
        {
            return m_EmailId;
        }
        
        private void ExtensionIdSet(string extensionId)
        {
            m_ExtensionId = extensionId;
        }
        
        private string ExtensionIdGet()
        {
            return m_ExtensionId;
        }
        
    }
}
