/*
 * Wraps a shared DataSet holder and two background engines behind methods that return long status
 * codes from XmlSubsetETicketXLib_state_defins. The constructor starts the holder's own thread and
 * subscribes to the read and search engines' events. Each data method fetches the DataSetClass
 * from dataSetThreadObject and checks that a current XML path is set. It then either edits the
 * data in place or hands the DataSet to a new worker thread, whose results come back through
 * events relayed by the nested FireNotifyEventClass. Separate file methods create, delete and lock
 * XML files, where a lock is a sibling file with the same base name and a .lock extension.
 */
using System;
using System.Runtime.CompilerServices;
using System.Data;
using System.IO;
using System.Threading;

namespace XmlSubsetNamesSpace
{
    /// <summary>
    /// Until SetXMLFileMethod has set a current path, the read, search, add, modify, item-delete
    /// and save methods return NO_ORGNAL_DATA (or the engine-null code), because each of them
    /// checks CurrentXmlPathGet before touching the data.
    /// </summary>
    public class XmlSubsetClass
    {
        /// <summary>
        /// Owns the DataSetClass that every data method fetches through DataSetObjectGet, and each
        /// method treats a null here as the engine-null error. Its ThreadRunner is started once, by
        /// the constructor.
        /// </summary>
        public XmlSubsetDataSetNameSpace.DataSetThreadClass dataSetThreadObject;

        /// <summary>
        /// Single publisher instance created in the constructor. The four receiver methods below
        /// raise their notifications through it, so callers subscribe to its events to get read and
        /// search results.
        /// </summary>
        public FireNotifyEventClass m_NotifyEventObject;
        
        /// <summary>
        /// Read engine whose events are subscribed once in the constructor. Its buffer is refreshed
        /// and its DataSet replaced on each accepted read request.
        /// </summary>
        private XmlSubsetReadXmlAllDataNameSpace.ReadXmlAllDataThreadClass m_ReadXmlAllDataThreadObject;
        /// <summary>
        /// Holds only the most recently started read thread, because a new Thread is created for
        /// every accepted request.
        /// </summary>
        private Thread m_ReadXMLAllEngineThread;
        /// <summary>
        /// Busy flag for the read engine: 0 means idle and a new request may start, 1 means a read
        /// is running. It is set to 1 by ReadXMLAllDataRequestMethod and back to 0 only by
        /// ReadFinishedReceiver.
        /// </summary>
        private long m_ReadXMLAllEngineThread_State;

        /// <summary>
        /// Search engine, its latest thread and its busy flag follow the same rules as the read
        /// fields above. The search flag is set by SearchXmlElementDataRequestMethod and cleared
        /// only by SearchFinishedReceiver.
        /// </summary>
        private SearchXmlElementDataThreadName.SearchXmlElementDataThreadClass m_SearchXmlElementDataThreadObject;
        private Thread m_SearchXmlEngineThread;
        private long m_SearchXmlEngineThread_State;
        
        /// <summary>
        /// Starts the DataSet holder thread first, then wires both engines' events, so the
        /// subscriptions are in place before any request method can start an engine thread. The
        /// holder's Thread object is kept only in a local variable.
        /// </summary>
        public XmlSubsetClass()
        {
            this.dataSetThreadObject = new XmlSubsetDataSetNameSpace.DataSetThreadClass();
            Thread vXMLDataSetBackGroundProc_cs = new Thread(dataSetThreadObject.ThreadRunner);
            vXMLDataSetBackGroundProc_cs.Start();

            //イベントハンドラのインスタンスを作成する
            FireNotifyEventClass vFireNotifyEventObject = new FireNotifyEventClass();
            this.m_NotifyEventObject = vFireNotifyEventObject;
        
            //連絡先readスレッドで生成するイベントハンドラを取得していますね
            this.m_ReadXmlAllDataThreadObject = new XmlSubsetReadXmlAllDataNameSpace.ReadXmlAllDataThreadClass();

            XmlSubsetReadXmlAllDataNameSpace.ReadEventClass vReadEventClassObject = this.m_ReadXmlAllDataThreadObject.ReadEventClassGet();
            // Each engine exposes its own event object. Hooking it here routes every item and
            // every completion to the private receivers further down.
            vReadEventClassObject.Readed += ReadedContactItemReceiver; // 目的の引数で作成される
            vReadEventClassObject.ReadFinished += ReadFinishedReceiver;

            // Both engines start idle, so the first read or search request is accepted.
            this.m_ReadXMLAllEngineThread_State = 0;
            
            this.m_SearchXmlElementDataThreadObject = new SearchXmlElementDataThreadName.SearchXmlElementDataThreadClass();

            SearchXmlElementDataThreadName.SearchEventClass vSearchEventClassObject = this.m_SearchXmlElementDataThreadObject.SearchEventClassGet();
            vSearchEventClassObject.Searched += SearchedContactItemReceiver; // 目的の引数で作成される
            vSearchEventClassObject.SearchFinished += SearchFinishedReceiver;
            
            this.m_SearchXmlEngineThread_State = 0;
            
        }

        /// <summary>
        /// Switches the file the shared DataSet works on. The file must exist, and this is checked
        /// before the DataSetClass is fetched. Worked cases: when the current path is null (first
        /// use), only the path is set. When current is A and the new path is B, the data is saved,
        /// refreshed, then B is set. When current is A and the new path is A, nothing is saved but
        /// success is still reported. Every successful branch returns the literal 20 rather than a
        /// named code.
        /// </summary>
        public long SetXMLFileMethod(String path)
        {
            long result_state = XmlSubsetETicketXLib_state_defins.API_ERR_CODE_XML_ENGINE_IS_NULL;
            if(null == dataSetThreadObject)
            {
                return result_state;
            }
            if (!File.Exists(path))
            {
                // xmlファイルの情報が取得できなかった場合はエラー返却
                result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_PATH;
                return result_state;
            }
            
            XmlSubsetDataSetNameSpace.DataSetClass vDataSetObject = dataSetThreadObject.DataSetObjectGet();
            if(null == vDataSetObject)
            {
                // DataSetオブジェクトのポインタが取得できなかった場合はエラー返却
                result_state = XmlSubsetETicketXLib_state_defins.API_ERR_CODE_XML_ENGINE_IS_NULL;
                return result_state;
            }
            
            // The != test is an ordinal string compare, so the same file written with different
            // case or separators counts as a different path and triggers a save and refresh.
            string vCurrentFilePath = vDataSetObject.CurrentXmlPathGet();
            if(null != vCurrentFilePath)
            {
                // 切り替え元のファイル情報が取得できたら
                if(path != vCurrentFilePath)
                {
                    // 切り替え対象先のpathと、現在DataSetに読み込んでいるファイルのpathが異なる場合は保存,更新,システムパス切り替えをする
                    // DataSetオブジェクトをファイルへ保存
                    vDataSetObject.SaveXml();
                    // DataSetオブジェクトを更新
                    vDataSetObject.DataSetRefresh();
                    // DataSetオブジェクトを更新後に、このスレッドが認識するシステムパスを切り替え
                    vDataSetObject.CurrentXmlPathSet(path);
                }
                // 処理に成功
                result_state = 20;                
            }
            else
            {
                // 切り替え元のファイル情報が取得できなかったが、ポインタは取得できた時、
                // 初回の起動時はnullの可能性があるので、このパスでは保存,更新動作はせず、システムパスのみ切り替える
                vDataSetObject.CurrentXmlPathSet(path);
                result_state = 20;
            }

            return result_state;
        }

        /// <summary>
        /// Copies the current path into the ref argument only on success. On NO_ORGNAL_DATA or the
        /// engine-null code, the caller's variable is left as it was.
        /// </summary>
        public long GetCurrentXMLFileMethod(ref String currentXmlPath)
        {
            long result_state = XmlSubsetETicketXLib_state_defins.API_ERR_CODE_XML_ENGINE_IS_NULL;
            if(null == dataSetThreadObject)
            {
                return result_state;
            }
            
            XmlSubsetDataSetNameSpace.DataSetClass vDataSetObject = dataSetThreadObject.DataSetObjectGet();
            if(null != vDataSetObject)
            {
                string vCurrentFilePath = vDataSetObject.CurrentXmlPathGet();
                if(null != vCurrentFilePath)
                {
                    currentXmlPath = vCurrentFilePath;
                    result_state = XmlSubsetETicketXLib_state_defins.API_RETURN_CODE_DONE;                
                }
                else
                {
                    result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_NO_ORGNAL_DATA;
                }
            }
            return result_state;
        }

        /// <summary>
        /// Starts an asynchronous read of the whole current DataSet and returns at once. DONE only
        /// means the thread was started: items arrive later through NotifyReadedEvent, followed by
        /// one NotifyReadFinishedEvent. A second call while the flag is 1 returns BUSY without
        /// touching the running engine.
        /// </summary>
        public long ReadXMLAllDataRequestMethod()
        {
            long result_state = XmlSubsetETicketXLib_state_defins.API_ERR_CODE_XML_ENGINE_IS_NULL;
            if(null == dataSetThreadObject)
            {
                return result_state;
            }

            //　DataSetオブジェクトから, ロード先ファイルのパス情報を取得
            XmlSubsetDataSetNameSpace.DataSetClass vDataSetObject = dataSetThreadObject.DataSetObjectGet();
            if(null != vDataSetObject)
            {
                string vCurrentFilePath = vDataSetObject.CurrentXmlPathGet();
                if(null != vCurrentFilePath)
                {
                    // DataSetオブジェクトから取得したパス情報が, ファイルの情報として取得できたら, DataTableオブジェクトを取得
                    DataSet vDataSetInfoObject = new DataSet();
                    vDataSetInfoObject = vDataSetObject.DataSetGet();
                    // If DataSetGet returns null, the method falls through with the initial
                    // engine-null code, not NO_ORGNAL_DATA.
                    if(null != vDataSetInfoObject)
                    {
                        // 取得したオブジェクトのポインタがnullでなければ
                        if(0 == m_ReadXMLAllEngineThread_State)
                        {
                            // ReadXMLAllEngineスレッドのタスクが待機状態なら
                            // df dirty read/write thread share buffer at threads.
                            m_ReadXMLAllEngineThread_State = 1;
                            
                            // m_ReadXmlAllDataThreadObjectが持っている共有バッファをリフレッシュする
                            m_ReadXmlAllDataThreadObject.ReadXMLAllEngineRefresh();
                            
                            // m_ReadXmlAllDataThreadObjectにDataSetオブジェクトを追加する
                            m_ReadXmlAllDataThreadObject.DataSetObjectSet(vDataSetInfoObject);

                            // ReadXMLEngineスレッドをスタートさせる
                            m_ReadXMLAllEngineThread = new Thread(m_ReadXmlAllDataThreadObject.ReadXMLAllEngine);
                            // Start comes after the refresh and DataSetObjectSet calls, so the
                            // engine object is set up for this request before its thread begins
                            // running ReadXMLAllEngine.
                            m_ReadXMLAllEngineThread.Start();
                            result_state = XmlSubsetETicketXLib_state_defins.API_RETURN_CODE_DONE;
                        }
                        else
                        {
                            result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_BUSY;
                        }
                    }
                }
                else
                {
                    result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_NO_ORGNAL_DATA;
                }
            }
            return result_state;
        }

        /// <summary>
        /// Same flow as ReadXMLAllDataRequestMethod but with its own busy flag, so a read and a
        /// search can run at the same time. The element and search string are passed through
        /// unchanged. Results come back through NotifySearchedEvent and then
        /// NotifySearchFinishedEvent.
        /// </summary>
        public long SearchXmlElementDataRequestMethod(String  searchElement, String  searchStrings)
        {
            long result_state = XmlSubsetETicketXLib_state_defins.API_ERR_CODE_XML_ENGINE_IS_NULL;
            if(null == dataSetThreadObject)
            {
                return result_state;
            }

            //　DataSetオブジェクトから, ロード先ファイルのパス情報を取得
            XmlSubsetDataSetNameSpace.DataSetClass vDataSetObject = dataSetThreadObject.DataSetObjectGet();
            if(null != vDataSetObject)
            {
                string vCurrentFilePath = vDataSetObject.CurrentXmlPathGet();
                if(null != vCurrentFilePath)
                {
                    // DataSetオブジェクトから取得したパス情報が, ファイルの情報として取得できたら, DataTableオブジェクトを取得
                    DataSet vDataSetInfoObject = new DataSet();
                    vDataSetInfoObject = vDataSetObject.DataSetGet();
                    if(null != vDataSetInfoObject)
                    {
                        // 取得したオブジェクトのポインタがnullでなければ
                        if(0 == m_SearchXmlEngineThread_State)
                        {
                            // SearchXMLEngineスレッドのタスクが待機状態なら
                            // df dirty read/write thread share buffer at threads.
                            m_SearchXmlEngineThread_State = 1;
                            
                            // m_SearchXmlElementDataThreadObjectが持っている共有バッファをリフレッシュする
                            m_SearchXmlElementDataThreadObject.SearchXMLEngineRefresh();
                            
                            // m_SearchXmlElementDataThreadObjectにDataSetオブジェクトを追加する
                            m_SearchXmlElementDataThreadObject.DataSetObjectSet(vDataSetInfoObject);
                            // The search criteria are stored on the engine object, alongside the
                            // DataSet, before its thread starts.
                            m_SearchXmlElementDataThreadObject.SearchElementSet(searchElement);
                            m_SearchXmlElementDataThreadObject.SearchStringSet(searchStrings);
                            

                            // SearchXMLEngineスレッドをスタートさせる
                            m_SearchXmlEngineThread = new Thread(m_SearchXmlElementDataThreadObject.SearchXMLEngine);
                            m_SearchXmlEngineThread.Start();

                            result_state = XmlSubsetETicketXLib_state_defins.API_RETURN_CODE_DONE;
                        }
                        else
                        {
                            result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_BUSY;
                        }
                    }
                }
                else
                {
                    result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_NO_ORGNAL_DATA;
                }
            }
            return result_state;
        }

        /// <summary>
        /// Deletes one item by id from any table named ContactXMLItem. The first DONE from
        /// DeleteXml returns at once; any other result moves on to the next table. If the loop ends
        /// without DONE, the method returns NO_ORGNAL_DATA, discarding DeleteXml's own code.
        /// Example: with tables [A, ContactXMLItem] and an unknown id, DeleteXml's non-DONE result
        /// is overwritten by NO_ORGNAL_DATA.
        /// </summary>
        public long DeleteXMLDataMethod(long itemId)
        {
            long result_state = XmlSubsetETicketXLib_state_defins.API_ERR_CODE_XML_ENGINE_IS_NULL;
            if(null == dataSetThreadObject)
            {
                return result_state;
            }

            //　DataSetオブジェクトから, ロード先ファイルのパス情報を取得
            XmlSubsetDataSetNameSpace.DataSetClass vDataSetObject = dataSetThreadObject.DataSetObjectGet();
            if(null != vDataSetObject)
            {
                string vCurrentFilePath = vDataSetObject.CurrentXmlPathGet();
                if(null != vCurrentFilePath)
                {
                    // DataSetオブジェクトから取得したパス情報が, ファイルの情報として取得できたら, DataTableオブジェクトを取得
                    DataSet vDataSetInfoObject = new DataSet();
                    vDataSetInfoObject = vDataSetObject.DataSetGet();
                    if(null != vDataSetInfoObject)
                    {
                        DataTable vDataTableObject;
                        int vCount = vDataSetInfoObject.Tables.Count;
                        for (int vIndex = 0; vIndex < vCount; vIndex++)
                        {
                            vDataTableObject = vDataSetInfoObject.Tables[vIndex];
                            // tableSet changes which table the DataSetClass works on, so DeleteXml
                            // acts on the table just selected. After the loop, the DataSetClass
                            // stays pointed at the last table visited.
                            vDataSetObject.tableSet(vDataTableObject);
                            string vTableName = vDataSetObject.tableNameGet();
                            switch (vTableName)
                            {
                                case "ContactXMLItem":
                                    result_state = vDataSetObject.DeleteXml(itemId);
                                    if(XmlSubsetETicketXLib_state_defins.API_RETURN_CODE_DONE == result_state)
                                    {
                                        return result_state;
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_NO_ORGNAL_DATA;
            }
            return result_state;
        }
        
        /// <summary>
        /// Writes the in-memory data through SaveXml and reports DONE without inspecting any result
        /// from it. The DataSet fetch serves only as a null check.
        /// </summary>
        public long SaveXMLDataMethod()
        {
            long result_state = XmlSubsetETicketXLib_state_defins.API_ERR_CODE_XML_ENGINE_IS_NULL;
            if(null == dataSetThreadObject)
            {
                return result_state;
            }

            //　DataSetオブジェクトから, ロード先ファイルのパス情報を取得
            XmlSubsetDataSetNameSpace.DataSetClass vDataSetObject = dataSetThreadObject.DataSetObjectGet();
            if(null != vDataSetObject)
            {
                string vCurrentFilePath = vDataSetObject.CurrentXmlPathGet();
                if(null != vCurrentFilePath)
                {
                    // DataSetオブジェクトから取得したパス情報が, ファイルの情報として取得できたら, DataTableオブジェクトを取得
                    DataSet vDataSetInfoObject = new DataSet();
                    vDataSetInfoObject = vDataSetObject.DataSetGet();
                    if(null != vDataSetInfoObject)
                    {
                        vDataSetObject.SaveXml();
                        result_state = XmlSubsetETicketXLib_state_defins.API_RETURN_CODE_DONE;
                        return result_state;
                    }
                }
                result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_NO_ORGNAL_DATA;
            }
            return result_state;
        }

        /// <summary>
        /// Copies a template into a new file by loading it into a fresh DataSet and writing it out,
        /// independent of dataSetThreadObject and of the current path. No exception is caught, so a
        /// missing template or an unwritable target throws to the caller instead of returning a
        /// code. Otherwise DONE is always returned.
        /// </summary>
        public long CreateXMLFileMethod(String createFilePath, String templateFilePath)
        {
            long result_state = XmlSubsetETicketXLib_state_defins.API_ERR_CODE_XML_ENGINE_IS_NULL;
            
            //tempolatefileの情報を新規fileへsave
            DataSet vDataSetInfoObject = new DataSet();
            vDataSetInfoObject.ReadXml(templateFilePath);
            vDataSetInfoObject.WriteXml(createFilePath);
            result_state = XmlSubsetETicketXLib_state_defins.API_RETURN_CODE_DONE;         
            
            return result_state;
        }
        
        /// <summary>
        /// Deletes an XML file that is not the current one. Outcomes: a missing holder or
        /// DataSetClass returns 109, and a missing target returns PATH. A target equal to the
        /// current path returns 109, and a .lock file beside the current file returns 90. Otherwise
        /// the file is deleted and DONE is returned. The lock looked up is derived from the current
        /// path, not from deleteFilePath.
        /// </summary>
        public long DeleteXmlFileMethod(String deleteFilePath)
        {
            long result_state = 109;
            if(null == dataSetThreadObject)
            {
                return result_state;
            }

            XmlSubsetDataSetNameSpace.DataSetClass vDataSetObject = dataSetThreadObject.DataSetObjectGet();
            if(null != vDataSetObject)
            {
                if (!File.Exists(deleteFilePath))
                {
                    // xmlファイルの情報が取得できなかった場合はエラー返却
                    result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_PATH;
                    return result_state;
                }
                //データセットへ設定しているファイルパスに該当しているか?してれば削除しないで戻す.
                string dCurrentXmlPath = vDataSetObject.CurrentXmlPathGet();
                // Paths are compared as exact strings, so this refusal only catches the current
                // file when it is passed in the same spelling.
                if(deleteFilePath != dCurrentXmlPath)
                {
                    string directoryPath = Path.GetDirectoryName(dCurrentXmlPath);
                    try
                    {
                        string fileName = Path.GetFileNameWithoutExtension(dCurrentXmlPath);
                        try
                        {
                            // Example: a current path of C:\data\book.xml gives C:\data\book.lock,
                            // since the extension is dropped before .lock is added.
                            string lockFilePath = directoryPath + @"\" + fileName + ".lock";
                            if(!File.Exists(lockFilePath))
                            {
                                // Any exception from File.Delete or the path helpers is swallowed
                                // by the outer catch blocks, and the initial 109 is returned.
                                File.Delete(deleteFilePath);
                                try
                                {
                                    result_state = XmlSubsetETicketXLib_state_defins.API_RETURN_CODE_DONE; 
                                }
                                catch
                                {
                                    result_state = 109;                     
                                }
                            }
                            else
                            {
                                //locked
                                result_state = 90;                                    
                            }
                        }
                        catch
                        {         
                        }
                    }
                    catch
                    {         
                    }
                }
                else
                {
                    // xmlファイルの情報が取得できた場合は削除しないでエラー返却
                    result_state = 109;
                }
            }
            return result_state;
        }
        
        /// <summary>
        /// Marks a file as locked by creating its sibling .lock file holding one empty line.
        /// File.WriteAllLines overwrites an existing lock file, so locking twice still returns
        /// LOCK. A missing target returns LOCK_PER, and an I/O error while writing is swallowed,
        /// leaving the initial PATH code.
        /// </summary>
        public long LockXmlFileMethod(String lockTargetFilePath)
        {
            long result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_PATH;
    
            if(File.Exists(lockTargetFilePath))
            {
                string directoryPath = Path.GetDirectoryName(lockTargetFilePath);
                try
                {
                    string fileName = Path.GetFileNameWithoutExtension(lockTargetFilePath);
                    try
                    {
                        string lockFilePath = directoryPath + @"\" + fileName + ".lock";
                        // Only the lock file's presence matters to the other methods; its content
                        // is never read in this class.
                        string[] vTextLines = {"" };

                        File.WriteAllLines(lockFilePath, vTextLines);
                        try
                        {
                            result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_LOCK;
                        }
                        catch
                        {         
                            result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_LOCK_PER;                     
                        }
                    }
                    catch
                    {         
                    }

                }
                catch
                {         
                }
            }
            else
            {
                result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_LOCK_PER;
            }
    
            return result_state;
        }
        
        /// <summary>
        /// Removes the sibling .lock file, and only an existing lock that is deleted yields UNLOCK.
        /// If the target exists but has no lock file, the initial PATH code is returned. A missing
        /// target returns UNLOCK_PER, and delete failures are swallowed and also leave PATH.
        /// </summary>
        public long UnLockXmlFileMethod(String unLockFilePath)
        {
            long result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_PATH;
    
            if(File.Exists(unLockFilePath))
            {
                string directoryPath = Path.GetDirectoryName(unLockFilePath);
                try
                {
                    string fileName = Path.GetFileNameWithoutExtension(unLockFilePath);
                    try
                    {
                        string lockFilePath = directoryPath + @"\" + fileName + ".lock";

                        if(File.Exists(lockFilePath))
                        {
                            File.Delete(lockFilePath);
                            try
                            {
                                result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_UNLOCK;
                            }
                            catch
                            {         
                                result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_UNLOCK_PER;                     
                            }
                        }
                    }
                    catch
                    {         
                    }

                }
                catch
                {         
                }
            }
            else
            {
                result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_UNLOCK_PER;
            }
    
            return result_state;
        }

    
        /// <summary>
        /// Reports LOCK or UNLOCK depending on whether the sibling .lock file exists, using the
        /// same path rule as the lock methods. A missing target returns UNLOCK_PER rather than
        /// PATH.
        /// </summary>
        public long IsLockModeXmlFileMethod(String isExistFilePath)
        {
            long result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_PATH;
    
            if(File.Exists(isExistFilePath))
            {
                string directoryPath = Path.GetDirectoryName(isExistFilePath);
                try
                {
                    string fileName = Path.GetFileNameWithoutExtension(isExistFilePath);
                    try
                    {
                        string lockFilePath = directoryPath + @"\" + fileName + ".lock";

                        if(File.Exists(lockFilePath))
                        {
                            result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_LOCK;
                        }
                        else
                        {
                            result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_UNLOCK;
                        }
                    }
                    catch
                    {         
                    }

                }
                catch
                {         
                }
            }
            else
            {
                result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_UNLOCK_PER;
            }
    
            return result_state;
        }
        
        /// <summary>
        /// Runs on whichever thread raises Readed, not the thread that made the request. It echoes
        /// the item text to the console and then passes the text and id on to NotifyReadedEvent
        /// subscribers.
        /// </summary>
        private void ReadedContactItemReceiver(object sender, XmlSubsetReadXmlAllDataNameSpace.ReadEventArgs e)
        {
            String vResult = e.Message;
            long vId = e.id;
            Console.WriteLine("Reading data is {0}.", vResult);
            FireNotifyEventPropertyGet().FireNotifyReaded(vResult, vId);
        }
        
        /// <summary>
        /// Clears the read busy flag before notifying, so a subscriber that calls
        /// ReadXMLAllDataRequestMethod from inside NotifyReadFinishedEvent is accepted rather than
        /// told BUSY.
        /// </summary>
        private void ReadFinishedReceiver(object sender, XmlSubsetReadXmlAllDataNameSpace.ReadFinishEventArgs e)
        {
            // finish
            m_ReadXMLAllEngineThread_State = 0;
            long totalRead = e.totalReadedCount;
            FireNotifyEventPropertyGet().FireNotifyReadFinished(totalRead);
        }
        
        /// <summary>
        /// Runs on whichever thread raises Searched, and forwards each hit's text and id to
        /// NotifySearchedEvent subscribers after echoing the text to the console.
        /// </summary>
        private void SearchedContactItemReceiver(object sender, SearchXmlElementDataThreadName.SearchEventArgs e)
        {
            String vResult = e.Message;
            long vId = e.id;
            Console.WriteLine("Searched data is {0}.", vResult);
            FireNotifyEventPropertyGet().FireNotifySearched(vResult, vId);
        }
        
        /// <summary>
        /// Clears the search busy flag before notifying, so a new search can be requested from
        /// within the NotifySearchFinishedEvent handler.
        /// </summary>
        private void SearchFinishedReceiver(object sender, SearchXmlElementDataThreadName.SearchFinishEventArgs e)
        {
            // finish
            m_SearchXmlEngineThread_State = 0;
            // The searched total is carried onward in the field named totalReadedCount of
            // FireNotifySearchFinishEventArgs.
            long totalRead = e.totalSearchedCount;
            FireNotifyEventPropertyGet().FireNotifySearchFinished(totalRead);
        }
        
        /// <summary>
        /// Applies ModifyXml to every table named ContactXMLItem and ignores its outcome. DONE is
        /// returned whenever the DataSet exists, even when no such table is present or no item
        /// matches.
        /// </summary>
        public long ModifyXMLDataMethod(long ItemId, String contactItem)
        {
            long result_state = XmlSubsetETicketXLib_state_defins.API_ERR_CODE_XML_ENGINE_IS_NULL;
            if(null == dataSetThreadObject)
            {
                return result_state;
            }

            //　DataSetオブジェクトから, ロード先ファイルのパス情報を取得
            XmlSubsetDataSetNameSpace.DataSetClass vDataSetObject = dataSetThreadObject.DataSetObjectGet();
            if(null != vDataSetObject)
            {
                string vCurrentFilePath = vDataSetObject.CurrentXmlPathGet();
                if(null != vCurrentFilePath)
                {
                    // DataSetオブジェクトから取得したパス情報が, ファイルの情報として取得できたら, DataTableオブジェクトを取得
                    DataSet vDataSetInfoObject = new DataSet();
                    vDataSetInfoObject = vDataSetObject.DataSetGet();
                    if(null != vDataSetInfoObject)
                    {
                        DataTable vDataTableObject;
                        int vCount = vDataSetInfoObject.Tables.Count;
                        for (int vIndex = 0; vIndex < vCount; vIndex++)
                        {
                            vDataTableObject = vDataSetInfoObject.Tables[vIndex];
                            vDataSetObject.tableSet(vDataTableObject);
                            string vTableName = vDataSetObject.tableNameGet();
                            switch (vTableName)
                            {
                                case "ContactXMLItem":
                                    vDataSetObject.ModifyXml(ItemId, contactItem);
                                    break;
                                default:
                                    break;
                            }
                        }
                        result_state = XmlSubsetETicketXLib_state_defins.API_RETURN_CODE_DONE;
                        return result_state;
                    }
                }
                result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_NO_ORGNAL_DATA;
            }
            return result_state;
        }
        
        /// <summary>
        /// Hands the item text to AddXml without choosing a table here, and reports DONE without
        /// checking any result from it.
        /// </summary>
        public long AddXMLDataMethod(String contactItem)
        {
            long result_state = XmlSubsetETicketXLib_state_defins.API_ERR_CODE_XML_ENGINE_IS_NULL;
            if(null == dataSetThreadObject)
            {
                return result_state;
            }

            //　DataSetオブジェクトから, ロード先ファイルのパス情報を取得
            XmlSubsetDataSetNameSpace.DataSetClass vDataSetObject = dataSetThreadObject.DataSetObjectGet();
            if(null != vDataSetObject)
            {
                string vCurrentFilePath = vDataSetObject.CurrentXmlPathGet();
                if(null != vCurrentFilePath)
                {
                    // DataSetオブジェクトから取得したパス情報が, ファイルの情報として取得できたら, DataTableオブジェクトを取得
                    DataSet vDataSetInfoObject = new DataSet();
                    vDataSetInfoObject = vDataSetObject.DataSetGet();
                    if(null != vDataSetInfoObject)
                    {
                        vDataSetObject.AddXml(contactItem);
                        result_state = XmlSubsetETicketXLib_state_defins.API_RETURN_CODE_DONE; 
                        return result_state;
                    }
                }
                result_state = XmlSubsetETicketXLib_state_defins.XMLSUBSET_ETICKETXLIB_STATE_NO_ORGNAL_DATA;
            }
            return result_state;
        }

        /// <summary>
        /// Returns the same publisher instance on every call. The receivers use it to raise
        /// notifications, and callers use it to subscribe.
        /// </summary>
        public FireNotifyEventClass FireNotifyEventPropertyGet()
        {
            return this.m_NotifyEventObject;
        }
        
        /// <summary>
        /// Payload for one read item: Message is the text from the read engine, and id is the item
        /// id passed alongside it.
        /// </summary>
        public class FireNotifyReadEventArgs : EventArgs
        {
            public String Message;
            public long id;
            
        }
        
        /// <summary>
        /// Total count reported once when a read finishes.
        /// </summary>
        public class FireNotifyReadFinishEventArgs : EventArgs
        {
            public long totalReadedCount;
        }
        
        /// <summary>
        /// Payload for one search hit, shaped like the read-item payload.
        /// </summary>
        public class FireNotifySearchEventArgs : EventArgs
        {
            public String Message;
            public long id;
            
        }
        
        /// <summary>
        /// Search completion payload, where totalReadedCount holds the searched total passed by
        /// SearchFinishedReceiver.
        /// </summary>
        public class FireNotifySearchFinishEventArgs : EventArgs
        {
            public long totalReadedCount;
        }
        
        // Publisher
        public class FireNotifyEventClass
        {
            // Declare the delegate (if using non-generic pattern).
            public delegate void NotifyReadedEventHandler(object sender, FireNotifyReadEventArgs e);
            public delegate void NotifyReadFinishedEventHandler(object sender, FireNotifyReadFinishEventArgs e);
            
            public delegate void NotifySearchedEventHandler(object sender, FireNotifySearchEventArgs e);
            public delegate void NotifySearchFinishedEventHandler(object sender, FireNotifySearchFinishEventArgs e);
            
            /// <summary>
            /// Handlers run synchronously on the thread that calls the matching Fire method, which
            /// here is the thread that entered the receiver.
            /// </summary>
            public event NotifyReadedEventHandler NotifyReadedEvent;
            public event NotifyReadFinishedEventHandler NotifyReadFinishedEvent;
            
            public event NotifySearchedEventHandler NotifySearchedEvent;
            public event NotifySearchFinishedEventHandler NotifySearchFinishedEvent;
            
            /// <summary>
            /// Each Fire method packs its arguments into a new args object and hands it to the
            /// matching protected On method, which a derived class can override to change how the
            /// event is raised.
            /// </summary>
            public void FireNotifyReaded(String packet, long id)
            {
                // declare eventArgs
                FireNotifyReadEventArgs eArgs = new FireNotifyReadEventArgs();

                eArgs.Message = packet;
                eArgs.id = id;

                // call method and exec event
                OnFireNotifyReaded(eArgs);
            }
            
            public void FireNotifyReadFinished(long totalReadedCount)
            {
                // declare eventArgs
                FireNotifyReadFinishEventArgs eArgs = new FireNotifyReadFinishEventArgs();

                eArgs.totalReadedCount = totalReadedCount;

                // call method and exec event
                OnFireNotifyReadFinished(eArgs);
            }
            
            public void FireNotifySearched(String packet, long id)
            {
                // declare eventArgs
                FireNotifySearchEventArgs eArgs = new FireNotifySearchEventArgs();

                eArgs.Message = packet;
                eArgs.id = id;

                // call method and exec event
                OnFireNotifySearched(eArgs);
            }
            
            public void FireNotifySearchFinished(long totalReadedCount)
            {
                // declare eventArgs
                FireNotifySearchFinishEventArgs eArgs = new FireNotifySearchFinishEventArgs();

                eArgs.totalReadedCount = totalReadedCount;

                // call method and exec event
                OnFireNotifySearchFinished(eArgs);
            }
            
            /// <summary>
            /// The handler list is copied into a local before the null check, so an unsubscribe on
            /// another thread between the check and the call cannot leave a null delegate to
            /// invoke. With no subscribers, the notification is dropped.
            /// </summary>
            protected virtual void OnFireNotifyReaded(FireNotifyReadEventArgs e)
            {
                //Event defined null
                NotifyReadedEventHandler Handler = NotifyReadedEvent;
                
                if (Handler != null)
                {
                    Handler(this, e);  
                }
            }
            
            /// <summary>
            /// Same copy-then-check pattern as OnFireNotifyReaded, applied to the read completion
            /// event.
            /// </summary>
            protected virtual void OnFireNotifyReadFinished(FireNotifyReadFinishEventArgs e)
            {
                //Event defined null
                NotifyReadFinishedEventHandler Handler = NotifyReadFinishedEvent;
                
                if (Handler != null)
                {
                    Handler(this, e);  
                }
            }
            
            /// <summary>
            /// Same copy-then-check pattern, applied to per-hit search notifications.
            /// </summary>
            protected virtual void OnFireNotifySearched(FireNotifySearchEventArgs e)
            {
                //Event defined null
                NotifySearchedEventHandler Handler = NotifySearchedEvent;
                
                if (Handler != null)
                {
                    Handler(this, e);  
                }
            }
            
            /// <summary>
            /// Same copy-then-check pattern, applied to the search completion event.
            /// </summary>
            protected virtual void OnFireNotifySearchFinished(FireNotifySearchFinishEventArgs e)
            {
                //Event defined null
                NotifySearchFinishedEventHandler Handler = NotifySearchFinishedEvent;
                
                if (Handler != null)
                {
                    Handler(this, e);  
                }
            }
        }
    }
}
