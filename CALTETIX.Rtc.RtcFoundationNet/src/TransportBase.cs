/*
 * Puts an MCU library wrapper and a TCP socket client behind one object whose virtual callbacks
 * subclasses override. McuSend forwards to the wrapper until it returns the send-queue upper-limit
 * code; in Normal mode sending then pauses, and later messages are written through
 * TransportDataManage. When OnMcuSendReady arrives, a background thread started in the constructor
 * reads stored entries one at a time and resends them. Once the store is empty, direct sending
 * resumes. McuSend, SocketSend and that thread all lock this, which guards _canMcuSend and the
 * store. Dispose stops the thread before disposing the store, the wrapper and the socket.
 */
using System;
using CALTETIX.Rtc.RtcLoggingNet;

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// トランスポート基底クラス
    /// </summary>
    public class TransportBase : McuCallbackInterface, IDisposable
    {
        //MCU管理クラス
        public McuWrapper _mcuWrapper;
        /// <summary>
        /// デバッグクラス
        /// </summary>
        private LoggingNet _loggingNet;

        /// <summary>
        /// ログ出力レベルを設定する
        /// </summary>
        public virtual int LogLevel
        {
            // There is no getter; one assignment sets the level on this class's logger, the
            // wrapper and the data manager together. ServerTransport overrides this and calls
            // base, so all four loggers stay in step.
            set
            {
                _loggingNet.SetoutLevel(value);
                _mcuWrapper.LogLevel = value;
                _transportDataManage.LogLevel = value;
            }
        }

        /// <summary>
        /// ログ出力機能名を設定する
        /// </summary>
        public virtual string LogFunctionName
        {
            // Fans the function name out to the same three loggers as LogLevel.
            set
            {
                _loggingNet.SetfunctionName(value);
                _mcuWrapper.LogFunctionName = value;
                _transportDataManage.LogFunctionName = value;
            }
        }

        /// <summary>
        /// Socket通信用クラス
        /// </summary>
        private TcpClientCS tcpClientCS;
        /// <summary>
        /// MCU送信モード
        /// </summary>
        private MCUSendMode _mcuSendMode;
        /// <summary>
        /// 送信データファイル管理クラス
        /// </summary>
        private TransportDataManage _transportDataManage;
        /// <summary>
        /// 送信データファイル保存先フォルダ
        /// </summary>
        public string SendSaveFolder 
        {
            // Passes through to the data manager, which holds messages McuSend cannot hand to the
            // wrapper while sending is paused.
            get 
            { 
                return _transportDataManage.SaveFolder; 
            }
            set
            {
                _transportDataManage.SaveFolder = value;
            }
        }

        /// <summary>
        /// 送信データファイル名
        /// </summary>
        public string SendSaveFileName
        {
            get
            {
                return _transportDataManage.SaveFileName;
            }
            set
            {
                _transportDataManage.SaveFileName = value;
            }
        }

        /// <summary>
        /// 数MB送信データ分割List
        /// </summary>
        private System.Collections.Generic.List<byte[]> _divisionDataList = new System.Collections.Generic.List<byte[]>();
        /// <summary>
        /// MCUへの送信可否(true：可)
        /// </summary>
        private bool _canMcuSend = true;
        /// <summary>
        /// 再送信イベント
        /// </summary>
        private System.Threading.ManualResetEvent _reSendEvent;
        /// <summary>
        /// MCU送信スレッド
        /// </summary>
        private System.Threading.Thread _thread;
        /// <summary>
        /// MCU送信スレッド終了フラグ
        /// </summary>
        private bool _isThreadEnd;
        /// <summary>
        /// MCU再送信スレッドの送信処理状態
        /// </summary>
        private int _reSendStatus;

        //エラーコード -266985185 (0xF016211F) ：MCU_MCUSEND_SENDQUEUE_UPPERLIMIT
        private const int _MCU_ERROR_CODE = -266985185;

        /// <summary>
        /// socket転送サイズのデフォルト値(16KB)
        /// </summary>
        private int SOCKET_SEND_SIZE = 16000;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TransportBase(string logFileName, MCUSendMode mcuSendMode)
        {
            // The logger is created first because the constructor logs through it if wrapper
            // creation fails.
            _loggingNet = new LoggingNet(logFileName);
            _loggingNet.SetfunctionName("RtcFoundationNet");
            _loggingNet.SetfileName("TransportBase.cs");
            // The wrapper gets this object as its callback target, so MCU events arrive at the
            // virtual On* methods below or their overrides.
            _mcuWrapper = new McuWrapper(this, logFileName);

            if (_mcuWrapper == null)
            {
                // Four-argument layout: 0x130, 0x03, 0, 0x0C pack to 0x0130300C, logged as eight
                // hex digits.
                int rtcErrorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_FOUNDATION,
                                                          RtcError.TYPE_COMMUNICATION_ERROR, 0,
                                                          RtcError.EFOUNDATION_CREATE_OBJECT);

                _loggingNet.Error("TransportBase " 
                                                 + String.Format("([0x{0:X8}]MCUラッパオブジェクトを生成できませんでした)",
                                                                 rtcErrorCode));
            }
            // Decides in McuSend whether the queue-full code pauses direct sending (Normal) or is
            // returned to the caller unchanged.
            _mcuSendMode = mcuSendMode;
            //データ管理クラス生成
            _transportDataManage = new TransportDataManage(logFileName);
            //再送信スレッドの生成
            _reSendEvent = new System.Threading.ManualResetEvent(false);

            // The resend thread starts at once but blocks on _reSendEvent, created unsignalled
            // just above, until OnMcuSendReady or Dispose sets it. As a background thread it does
            // not keep the process alive.
            _thread = new System.Threading.Thread(new System.Threading.ThreadStart(McuSendThread));
            _thread.IsBackground = true;
            _thread.Start();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        public virtual void Dispose()
        {
            // The null check makes a second Dispose skip thread shutdown. The end flag is set
            // before Set, so the thread sees it on waking and leaves its loop.
            if (_reSendEvent != null)
            {
                // 送信スレッドにスレッド終了のシグナルを送り、終了を待つ
                _isThreadEnd = true;
                _reSendEvent.Set();

                // Join waits, including through a resend in progress under the lock, so the thread
                // no longer uses the data manager or wrapper disposed below. If the thread has
                // already ended after a failure, Join returns at once.
                _thread.Join();

                // The event is closed only after Join, so the thread never waits on a closed
                // handle.
                _reSendEvent.Close();
                _reSendEvent = null;
            }

        
            //再送データ管理クラスをdispose
            _transportDataManage.Dispose();
        
            //MCUラッパをdispose
            ExitMCUWrapper();
            //Socketをクローズ
            ExitSocket();
        }

        /// <summary>
        /// MCUラッパをdispose
        /// </summary>
        public void ExitMCUWrapper()
        {
            // _mcuWrapper is not set to null here, so calling ExitMCUWrapper twice disposes the
            // wrapper twice.
            if (_mcuWrapper != null)
            {
                _mcuWrapper.Dispose();
            }
        }
        
        /// <summary>
        /// Socketをクローズ
        /// </summary>
        public void ExitSocket()
        {
            // Setting tcpClientCS to null afterwards makes repeated calls skip the close;
            // SocketClose itself has no null check.
            if (tcpClientCS != null)
            {
                this.SocketClose();
                tcpClientCS = null;
            }
        }

        /// <summary>
        /// Socket通信接続
        /// </summary>
        /// <param name="hostAddress">接続ホスト名</param>
        /// <param name="hostPort">接続ホストポート</param>
        /// <param name="minPort">ポートバインディング範囲の最小値</param>
        /// <param name="maxPort">ポートバインディング範囲の最大値</param>
        /// <returns>接続成功・失敗フラグ</returns>
        public bool SocketConnect(string hostAddress, int hostPort, int minPort, int maxPort)
        {
            bool result = false;

            // Each call creates a new client and replaces the field. Handlers are attached before
            // Connect, so events raised during connection reach the virtual tcpClientCS_ methods.
            tcpClientCS = new TcpClientCS();

            tcpClientCS.Connected += new EventHandler(tcpClientCS_Connected);
            tcpClientCS.Disconnected += new EventHandler(tcpClientCS_Disconnected);
            tcpClientCS.ReceivedCommand += new ReceivedDataEventHandler(tcpClientCS_ReceivedCommand);

            string errorStr = tcpClientCS.Connect(hostAddress, hostPort, minPort, maxPort);
            // Connect signals success with an empty string; any other text is an error message and
            // is logged as such.
            if (errorStr == "")
            {
                _loggingNet.Information("SocketConnect OK" + String.Format("(IN hostAddress = {0}), (hostPort = {1})", hostAddress, hostPort));
                result = true;
            }
            else
            {
                _loggingNet.Error("SocketConnect NG" + String.Format("(IN hostAddress={0}, hostPort={1}, Message={2})", hostAddress, hostPort, errorStr));
            }
            return result;
        }

        /// <summary>
        /// Socket通信のクローズ
        /// </summary>
        public void SocketClose()
        {
            // Requires SocketConnect to have created the client; ExitSocket checks for null before
            // calling this.
            tcpClientCS.Close();
        }

        /// <summary>
        /// Socket送信
        /// ※数MBサイズのデータ転送可能
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataSize"></param>
        public void SocketSend(byte[] data, uint dataSize)
        {
            // Locking this serialises socket sends with each other and also with McuSend and the
            // resend thread, which take the same lock. A long chunked send therefore delays MCU
            // sends.
            lock (this)
            {
                //送信データサイズが分割単位(SOCKET_SEND_SIZE)以下かチェック
                if (dataSize <= SOCKET_SEND_SIZE)
                {
                    // The whole array is passed; dataSize only selects this path.
                    tcpClientCS.Send(data);
                }
                else
                {
                    //分割用送信データバッファ
                    byte[] divisionData = null;
                    //セグメント(分割)数
                    int segMaxNum = Convert.ToInt32(dataSize) / SOCKET_SEND_SIZE;
                    //送信データサイズ
                    int rDataSize = Convert.ToInt32(dataSize);

                    //分割（Copy）
                    for (int i = 0; i < segMaxNum; i++)
                    {
                        // Example with dataSize 40000, where segMaxNum is 2. At i=0 bytes 0 to
                        // 15999 are copied and 24000 remain. At i=1 bytes 16000 to 31999 are
                        // copied and 8000 remain, so the tail block takes bytes 32000 to 39999,
                        // giving 3 chunks. With 32000 the tail branch fires at i=0 and gives 2
                        // chunks of 16000. dataSize must not exceed data.Length, or BlockCopy
                        // throws.
                        divisionData = new byte[SOCKET_SEND_SIZE];
                        Buffer.BlockCopy(data, SOCKET_SEND_SIZE * i, divisionData, 0, SOCKET_SEND_SIZE);
                        _divisionDataList.Add(divisionData);

                        //送信データサイズ減算
                        rDataSize -= SOCKET_SEND_SIZE;

                        //残りデータが分割単位以下の場合は残りをまとめて分割
                        if (rDataSize <= SOCKET_SEND_SIZE)
                        {
                            // The extra i++ moves the copy offset to the tail. It also pushes i
                            // past segMaxNum, because the tail is always the last chunk, so the
                            // for loop ends.
                            divisionData = new byte[rDataSize];
                            i++;
                            Buffer.BlockCopy(data, SOCKET_SEND_SIZE * i, divisionData, 0, rDataSize);
                            _divisionDataList.Add(divisionData);
                        }
                    }

                    // The chunks go out on a separate thread, but Join blocks the caller until all
                    // are sent. The list is shared through the field, so it is filled before Start
                    // and cleared only after Join. The lock keeps another SocketSend from touching
                    // it meanwhile.
                    System.Threading.Thread divisionThread = new System.Threading.Thread(new System.Threading.ThreadStart(SocketSendDivision));
                    divisionThread.Start();
                    divisionThread.Join();

                    //Listクリア
                    _divisionDataList.Clear();
                    divisionThread = null;
                }
            }
        }
    
        /// <summary>
        /// 分割データのSocket送信
        /// </summary>
        public void SocketSendDivision()
        {
            try
            {
                this._loggingNet.Debug("SocketSendDivision(threadstart)");
                // An exception from any chunk is caught below, so the remaining chunks are skipped
                // and SocketSend returns normally with no error signalled.
                for (int i = 0; i < _divisionDataList.Count; i++)
                {
                    tcpClientCS.SendData(_divisionDataList[i]);
                }
            }
            catch (System.Exception e)
            {
                // TargetSite can be null, in which case the log line carries no method name.
                string functionName = "";
                System.Reflection.MethodBase m = e.TargetSite;
                if (m != null)
                {
                    functionName = m.Name;
                }
                this._loggingNet.Error("SocketSendDivision(予期しない例外を取得)" + functionName + e.ToString());
            }
        }

        #region event
        /// <summary>
        /// 接続コールバック 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void tcpClientCS_Connected(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 切断コールバック 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void tcpClientCS_Disconnected(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 受信コールバック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void tcpClientCS_ReceivedCommand(object sender, ReceivedDataEventArgs e) 
        {
        }
        #endregion

        #region McuWrapper


        /// <summary>
        /// 接続タイムアウト設定I/F
        /// </summary>
        /// <param name="descriptor"></param>
        /// <param name="timeout">msec単位で指定</param>
        /// <returns></returns>
        public int McuSetConnectionTimeout(uint descriptor, uint timeout)
        {
            // This method and the other MCU forwards below return the wrapper's result unchanged.
            int result = this._mcuWrapper.McuSetConnectionTimeout(descriptor, timeout);
            return result;
        }

        /// <summary>
        /// Proxy情報等セットI/F
        /// </summary>
        /// <param name="descriptor"></param>
        /// <param name="proxySetting"></param>
        /// <param name="proxyServer"></param>
        /// <param name="bypassList"></param>
        /// <returns></returns>
        public int McuSetProxy(uint descriptor, int proxySetting, string proxyServer, string bypassList)
        {
            int result = this._mcuWrapper.McuSetProxy(descriptor, proxySetting, proxyServer, bypassList);
            return result;
        }

        /// <summary>
        /// 接続先アドレス設定I/F
        /// </summary>
        /// <param name="descriptor"></param>
        /// <param name="localAddress"></param>
        /// <param name="localPortMin"></param>
        /// <param name="localPortMax"></param>
        /// <param name="address"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public int McuSetConnectionAddress(uint descriptor, string localAddress, uint localPortMin, uint localPortMax, string address, uint port)
        {
            int result = this._mcuWrapper.McuSetConnectionAddress(descriptor, localAddress, localPortMin, localPortMax, address, port);
            return result;
        }

        /// <summary>
        /// コネクション生成I/F
        /// </summary>
        /// <param name="descriptor"></param>
        /// <param name="reconnectCount"></param>
        /// <param name="bNotify"></param>
        /// <param name="disconnectOnReconnectCount"></param>
        /// <returns></returns>
        public IntPtr McuCreateConnection(uint descriptor, uint reconnectCount, bool bNotify, uint disconnectOnReconnectCount)
        {
            IntPtr result = this._mcuWrapper.McuCreateConnection(descriptor, reconnectCount, bNotify, disconnectOnReconnectCount);
            return result;
        }

        /// <summary>
        /// コネクション切断I/F
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public int McuCloseConnection(IntPtr connection, uint timeout)
        {
            int result = 0;
            // McuCloseConnection is the only forward that checks for a missing wrapper; it returns
            // 0 in that case.
            if (_mcuWrapper != null) 
            { 
                result = _mcuWrapper.McuCloseConnection(connection, timeout);
            }
            return result;
        }

        /// <summary>
        /// 使用プロトコル取得I/F
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        public uint McuGetUsingProtocol(IntPtr connection)
        {
            uint result = this._mcuWrapper.McuGetUsingProtocol(connection);
            return result;
        }

        /// <summary>
        /// MCU送信I/F
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="to"></param>
        /// <param name="except"></param>
        /// <param name="dataSize"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public int McuSend(IntPtr channel, string[] to, string[] except, uint dataSize, byte[] data)
        {
            //再送信に失敗している場合は送信しない
            if (this._reSendStatus == -1)
            {
                // Once the resend thread has failed and set _reSendStatus to -1, every later call
                // returns -1 without touching the wrapper or the store; nothing here resets it.
                this._loggingNet.Error("McuSend (reMcuSend error.)");
                return -1;
            }

            int result = 0;
            // The lock makes reading _canMcuSend and then sending or storing one step against the
            // resend thread. Without it, a message could be stored just after the thread found the
            // store empty and resumed direct sending, and it would then wait there until the next
            // pause.
            lock (this)
            {
                if (_canMcuSend)
                {
                    //MCUライブラリ連携送信
                    this._loggingNet.Debug("McuSend (★電文送信)");
                    // Direct path: taken while not paused.
                    result = _mcuWrapper.McuSend(channel, to, except, dataSize, data);

                    //送信しようとしてまだ送っていないメッセージが多すぎる場合、
                    //その送信データの送信・再送信処理を継続するために、_canMcuSend = false とする
                    if (result == _MCU_ERROR_CODE)
                    {
                        this._loggingNet.Information("McuSend (MCU_MCUSEND_SENDQUEUE_UPPERLIMIT)");

                        // Only Normal mode turns the queue-full code into a pause plus a 0 result;
                        // in other modes the raw code is returned and is not logged as an error,
                        // since the else branch is skipped.
                        if(_mcuSendMode == MCUSendMode.Normal)
                        {
                            // From now on McuSend stores messages instead of sending them, until
                            // the resend thread empties the store.
                            this._canMcuSend = false;
                            result = 0;
                        }
                    }
                    else if (result != 0) //送信エラーの場合は、再送信出来ないのでこれまでどおりにする
                    {
                        // Any other non-zero code is logged and returned to the caller unchanged.
                        this._loggingNet.Error("McuSend" + String.Format("([0x{0:X8}]MCU送信に失敗しました)",
                                                                            result));
                    }
                }
                else
                {
                    //MCUに送信できないので、今回送信データはファイル書き出し対応
                    if (!_transportDataManage.TransportDataSave(channel, to, except, dataSize, data))
                    {
                        //ファイルの保存に失敗したことを明確に
                        this._loggingNet.Error("McuSend" + String.Format("(ファイル保存に失敗しました)",
                                                                            result));
                        // A storage failure returns -1; a successful store keeps the initial
                        // result of 0.
                        result = -1;
                    }
                }  
            }
            // 0 means sent or stored. -1 means an earlier resend failure or a failed store.
            // Anything else is the wrapper's own code.
            return result;
        }

        /// <summary>
        /// MCU送信スレッド     
        /// </summary>
        private void McuSendThread()
        {
            TransportData transportData = null;
            this._loggingNet.Debug("I_McuSendThread");
            while (!_isThreadEnd)
            {
                // WaitOne returns at once while the event stays set, so each pass of the loop
                // handles one stored entry. It blocks again only after a Reset.
                _reSendEvent.WaitOne();
                // Checked again after waking, so the Set from Dispose ends the loop without
                // reading the store.
                if (_isThreadEnd)
                {
                    break;
                }

                try
                {
                    lock (this)
                    {
                        // Read under the same lock as McuSend, so no message is stored between
                        // this read and the state change below.
                        transportData = _transportDataManage.TransportDataRead();

                        if (transportData == null)
                        {
                            _loggingNet.Information("McuSendThread (transportData == null)");
                            // An empty store ends the resend run: the thread waits again and
                            // direct sending resumes. Both happen under the lock, so McuSend sees
                            // them together.
                            _reSendEvent.Reset();
                            _canMcuSend = true;
                        }
                        else
                        {
                            //保存済みデータを送信してみる
                            int  ret = _mcuWrapper.McuSend(transportData.channel, transportData.address,
                                                      transportData.except, transportData.dataSize,
                                                      transportData.sendData);
                            // The entry is deleted before ret is examined, so each stored entry is
                            // passed to the wrapper once, whatever the outcome.
                            _transportDataManage.DeleteTransportData();


                            // The queue is full again: the thread waits for the next
                            // OnMcuSendReady. _canMcuSend stays false, so new messages keep
                            // queuing in the store behind the older ones.
                            if (_MCU_ERROR_CODE == ret)
                            {
                                //再送中もMCU送信キューにメッセージが残っている状態
                                this._loggingNet.Information("McuSendThread (MCU_MCUSEND_SENDQUEUE_UPPERLIMIT)");
                                _reSendEvent.Reset();
                            }
                            else if (0 != ret)
                            {
                                //送信失敗
                                this._loggingNet.Error("McuSendThread (【MCU送信失敗】)");
                                // Setting -1 makes McuSend refuse all further messages. The return
                                // ends the thread for good, and Dispose's Join still finishes
                                // because the thread has already exited.
                                this._reSendStatus = -1;
                                return;
                            }
                        }
                    }
                }
            
                catch (System.Exception e)
                {
                    string functionName = "";
                    
                    System.Reflection.MethodBase m = e.TargetSite;
                    if (m != null)
                    {
                        functionName = m.Name;
                    }
                    this._loggingNet.Fatal("McuSendThread ( file read error)" + functionName + e.ToString());

                    // An exception from reading, sending or deleting has the same lasting effect
                    // as a send failure.
                    this._reSendStatus = -1;
                    break;
                }
            }
            // Logged when the loop exits through the end flag or an exception, but not after the
            // return on a send failure.
            _loggingNet.Debug("O_McuSendThread (【送信スレッド終了】)");
        }

        /// <summary>
        /// 受信帯域幅設定
        /// </summary>
        /// <param name="bandwidth"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public int McuSetRecvSessionBandwidth(int bandwidth, IntPtr channel)
        {
            // Returns the wrapper's result unchanged.
            int result = this._mcuWrapper.McuSetRecvSessionBandwidth(bandwidth, channel);
            return result;
        }

        /// <summary>
        /// チャネル帯域幅設定
        /// </summary>
        /// <param name="bandwidth"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public int McuSetChannelBandwidth(int bandwidth, IntPtr channel)
        {
            int result = this._mcuWrapper.McuSetChannelBandwidth(bandwidth, channel);
            return result;
        }

        /// <summary>
        /// チャネル優先度設定
        /// </summary>
        /// <param name="priority"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public int McuSetChannelPriority(uint priority, IntPtr channel)
        {
            int result = this._mcuWrapper.McuSetChannelPriority(priority, channel);
            return result;
        }

        /// <summary>
        /// MCUロガー開始
        /// </summary>
        /// <param name="logFileName"></param>
        /// <param name="outLevel"></param>
        /// <param name="expire"></param>
        /// <param name="fileSizeMax"></param>
        /// <param name="lineNoMax"></param>
        /// <param name="logMode"></param>
        /// <param name="queueSizeMax"></param>
        /// <param name="retryMax"></param>
        /// <returns></returns>
        public int McuStartLogger(string logFileName, int outLevel, int expire, int fileSizeMax, 
                                   int lineNoMax, bool logMode, int queueSizeMax, int retryMax)
        {
            int result = this._mcuWrapper.McuStartLogger(logFileName, outLevel, expire, fileSizeMax,
                                                                    lineNoMax, logMode, queueSizeMax, retryMax);
            return result;
        }

        /// <summary>
        /// MCU初期化
        /// </summary>
        /// <returns></returns>
        public int McuInitialize()
        {
            // Returns the wrapper's result unchanged.
            int result = _mcuWrapper.McuInitialize();

            return result;
        }

        /// <summary>
        /// MCU終了処理
        /// </summary>
        /// <returns></returns>
        public int McuFinalize()
        {
            int result = _mcuWrapper.McuFinalize();

            return result;
        }

        #endregion

        #region MCUコールバック

        /// <summary>
        /// MCU接続コールバック 
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="status"></param>
        /// <param name="descriptor"></param>
        /// <param name="errorcode"></param>
        public virtual void OnMcuCreateConnection(IntPtr connection, int status, uint descriptor, int errorcode) 
        {
        }

        /// <summary>
        /// MCU切断コールバック 
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public virtual void OnMcuCloseConnection(IntPtr connection, int status, int errorcode)
        {
        }

        /// <summary>
        /// MCU再接続コールバック 
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public virtual void OnMcuReconnectStatus(IntPtr connection, int status, int errorcode) 
        {
        }

        /// <summary>
        /// MCU受信コールバック  
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="buffer"></param>
        /// <param name="size"></param>
        /// <param name="errorcode"></param>
        public virtual void OnMcuReceive(string userID, byte[] buffer, uint size, int errorcode) 
        {
        }

        /// <summary>
        /// MCU送信コールバック
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public virtual void OnMcuSend(IntPtr channel, int status, int errorcode) 
        {
        }

        /// <summary>
        /// MCU送信可能通知コールバック
        /// </summary>
        public virtual void OnMcuSendReady()
        {
            // Acts only while sending is paused; the flag is read without the lock. Overrides must
            // call base, as ServerTransport does, or stored messages are never resent.
            if (!this._canMcuSend)
            {
                //再送信開始
                this._loggingNet.Information("OnMcuSendReady");
                // Wakes the resend thread, which keeps draining the store until it is empty or the
                // queue fills again.
                _reSendEvent.Set();
            }
        }

        /// <summary>
        /// 接続コールバック
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public virtual void OnMcuLogin(IntPtr channel, int status, int errorcode) 
        {

        }

        /// <summary>
        /// 切断コールバック
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public virtual void OnMcuLogout(IntPtr channel, int status, int errorcode) 
        {
            
        }

        /// <summary>
        /// Listenコールバック
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public virtual void OnMcuListen(IntPtr channel, int status, int errorcode) 
        {
            
        }
 
        /// <summary>
        /// ログイン要求コールバック
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="userID"></param>
        /// <param name="circuitID"></param>
        /// <param name="onetimePasswd"></param>
        /// <param name="errorcode"></param>
        public virtual void OnMcuLoginRequest(IntPtr channel, string userID, string circuitID, 
                                                                string onetimePasswd, int errorcode) 
        {

        }
        
        /// <summary>
        /// ログアウト通知コールバック
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="userID"></param>
        /// <param name="circuitID"></param>
        /// <param name="status"></param>
        /// <param name="errorcode"></param>
        public virtual void OnMcuLogoutNotification(IntPtr channel, string userID, string circuitID, 
                                                                                  int status, int errorcode) 
        {

        }
        #endregion
     }
}
