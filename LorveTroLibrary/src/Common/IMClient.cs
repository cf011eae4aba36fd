/*
 * Sends one IM message per TCP connection and reports both the send and the server's
 * acknowledgement through events. Send queues SendAsync on the task pool and returns at once.
 * SendAsync opens a connection; in the connect callback it starts ReceiverEventReached on the same
 * TcpClient, writes the message as one JSON line and raises SendResultEvent with success.
 * ReceiverEventReached reads one reply line, expects id:from:to:OK, raises SendReachedEvent and
 * closes the connection. Failures on the send path raise SendResultEvent with the error code and
 * the exception message instead.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Threading;

using LogLibrary;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// IM消息客户端
    /// </summary>
    class IMClient
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        public static readonly LogOperator Uc600Log = new LogOperator(Caller.UC600);

        /// <summary>
        /// 服务端IP
        /// </summary>
        private System.Net.IPAddress ip;

        /// <summary>
        /// 服务端端口
        /// </summary>
        private int port;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ip">IP</param>
        /// <param name="port">端口</param>
        public IMClient(string ip, int port)
        {
            this.ip = System.Net.IPAddress.Parse(ip);
            this.port = port;
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="message">消息实体</param>
        public void Send(IMMessage message)
        {
            // Returns immediately; exceptions are turned into events inside SendAsync, so the
            // caller learns the outcome only through SendResultEvent.
            Task.Factory.StartNew(() => SendAsync(message));
        }

        /// <summary>
        /// 异步发送消息
        /// </summary>
        /// <param name="message">消息实体</param>
        private void SendAsync(IMMessage message)
        {
            Uc600Log.Info("IMClient-SendAsync Start");
            try
            {
                // Set by the connect callback in its finally block, so the wait below resumes
                // whether the callback succeeded or threw.
                var TimeoutObject = new ManualResetEvent(false);
                // Written on the callback thread and read here after the wait, carrying any
                // callback failure back to the catch block of this method.
                Exception socketexception = null;

                TcpClient client = new TcpClient();
                // Timeouts are in milliseconds: 30 s for writes and 20 s for reads.
                client.SendTimeout = 30000;
                client.ReceiveTimeout = 20000;

                client.BeginConnect(ip, port, (IAsyncResult asyncresult) =>
                {
                    TcpClient t = null;
                    try
                    {
                        t = asyncresult.AsyncState as TcpClient;

                        // A null Client means no usable socket remains, so the callback logs and
                        // returns without sending or raising a result.
                        if (t.Client == null)
                        {
                            Uc600Log.Info("IMClient-SendAsync End");
                            return;
                        }

                        // The reader is started before the write so it is already waiting when the
                        // acknowledgement arrives; it is the one that closes the client.
                        Task.Factory.StartNew(() => ReceiverEventReached(t));
                        NetworkStream stream = t.GetStream();
                        StreamWriter writer = new StreamWriter(stream);
                        // WriteLine appends the line terminator that the server's ReadLine waits
                        // for, so the encoded message must not itself contain a raw newline.
                        writer.WriteLine(IMUtils.encode(message));
                        writer.Flush();

                        // Success here means only that the line was flushed; delivery is reported
                        // separately by SendReachedEvent.
                        if (SendResultEvent != null)
                        {
                            SendResultEvent(new IMResult() { Id = message.Id, FromUser = message.FromUser, ToUser = message.ToUser, Code = IMResult.SUCCESS, Info = message });
                        }
                    }
                    catch (Exception ex)
                    {
                        socketexception = ex;
                    }
                    finally
                    {
                        TimeoutObject.Set();
                        if (null != t)
                        {
                            try
                            {
                                t.EndConnect(asyncresult);
                            }
                            catch(Exception ex)
                            {
                                socketexception = ex;
                            }
                        }
                    }
                }, client);

                // Waits up to 60 s for the callback. On timeout, the client is closed and the
                // TimeoutException is reported by the catch below as an error result.
                if (!TimeoutObject.WaitOne(60000, false))
                {
                    client.Close();
                    throw new TimeoutException();
                }
                
                // Rethrown so the single catch below reports callback failures the same way as a
                // connect timeout.
                if (socketexception != null)
                {
                    throw socketexception;
                }

            }
            catch (Exception e)
            {
                Uc600Log.Trace("IMClient-SendAsync Exception:" + e.Message);
                if (SendResultEvent != null)
                {
                    SendResultEvent(new IMResult() { Id = message.Id, FromUser = message.FromUser, ToUser = message.ToUser, Code = IMResult.ERROR, Info = message, Msg = e.Message });
                }
            }
            Uc600Log.Info("IMClient-SendAsync End");
        }

        /// <summary>
        /// 消息到达监听方法
        /// </summary>
        /// <param name="client">连接</param>
        private void ReceiverEventReached(TcpClient client)
        {
            Uc600Log.Info("IMClient-ReceiverEventReached Begin");
            string msgid = string.Empty;
            try
            {
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    string message = reader.ReadLine();
                    // A valid reply splits into exactly four parts; for example, "7:a:b:OK" gives
                    // id 7, from a and to b. If the stream ends first, ReadLine returns null and
                    // Split throws, which the catch reports with an empty id.
                    string[] temp = message.Split(':');
                    // The id is taken before validation so even a malformed reply is reported
                    // against its message id.
                    msgid = temp[0];

                    if (temp == null || temp.Length != 4 || temp[3] != "OK")
                    {
                        if (SendReachedEvent != null)
                        {
                            SendReachedEvent(new IMResult() { Id = msgid, Code = IMResult.ERROR });
                        }
                        return;
                    }
                    else
                    {
                        if (SendReachedEvent != null)
                        {
                            // Info is a fresh empty IMMessage, not the message that was sent.
                            SendReachedEvent(new IMResult() { Id = msgid, FromUser = temp[1], ToUser = temp[2], Code = IMResult.SUCCESS, Info = new IMMessage() });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (SendReachedEvent != null)
                {
                    SendReachedEvent(new IMResult() { Id = msgid, Code = IMResult.ERROR, Msg = e.Message });
                }
            }
            finally
            {
                // Runs on every path, including the early return for a rejected reply.
                client.Close();
            }
            Uc600Log.Info("IMClient-ReceiverEventReached End");
        }

        /// <summary>
        /// 消息发送委托
        /// </summary>
        public delegate void SendResultDelegate(IMResult result);

        /// <summary>
        /// 消息发送委托
        /// </summary>
        public delegate void SendReachedDelegate(IMResult result);

        /// <summary>
        /// IM消息发送后触发的事件
        /// </summary>
        public event SendResultDelegate SendResultEvent;

        /// <summary>
        /// IM消息到达后触发的事件
        /// </summary>
        public event SendReachedDelegate SendReachedEvent;
    }
}
