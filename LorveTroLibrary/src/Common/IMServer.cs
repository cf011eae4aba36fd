/*
 * Listens for IM connections, reads one JSON message per connection, answers with an id:from:to:OK
 * line and raises ReceiveEvent with the decoded message. Start creates the listener and runs
 * listen on the task pool; listen accepts clients in a loop and hands each one to Receiver on its
 * own task. Stop closes the listener and nulls the shared field, which ends the loop. The
 * finalizer calls Stop so a listener left running is closed when the object is collected.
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
    /// IM消息服务端
    /// </summary>
    class IMServer
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        public static readonly LogOperator Uc600Log = new LogOperator(Caller.UC600);

        /// <summary>
        /// 服务侦听服务器
        /// </summary>
        private TcpListener listener;

        /// <summary>
        /// 提供给客户端的IP
        /// </summary>
        public readonly string ip;

        /// <summary>
        /// 提供给客户端的端口
        /// </summary>
        public readonly int port;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="ip">IP</param>
        /// <param name="port">端口</param>
        public IMServer(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
        }

        /// <summary>
        /// 析构
        /// </summary>
		~IMServer()
		{
		    Stop();
		}

        /// <summary>
		/// 开启侦听
		/// </summary>
        public void Start()
        {
            Uc600Log.Info("IMServer-Start Begin");
            Thread.Sleep(200);
            listener = new TcpListener(IPAddress.Parse(ip), port);
            listener.Start();
            // listen rechecks the listener field on every iteration, so Start must assign it
            // before starting the task.
            Task.Factory.StartNew(listen);
            Uc600Log.Info("IMServer-Start End");
        }

        /// <summary>
        /// 关闭侦听
        /// </summary>
        public void Stop()
        {
            Uc600Log.Info("IMServer-Stop Begin");
            if (listener != null)
            {
                // Closing the socket makes a blocked AcceptTcpClient throw; the loop logs that,
                // then finds the field null and exits.
                listener.Server.Close();
                listener.Stop();
                listener = null;
            }
            Uc600Log.Info("IMServer-Stop End");
        }

        /// <summary>
        /// 侦听线程
        /// </summary>
        private void listen()
        {
            Uc600Log.Info("IMServer-listen Begin");
            while (listener != null)
            {
                try
                {
                    // Blocks until a client connects; each accepted client is then owned and
                    // closed by its Receiver task.
                    TcpClient client = listener.AcceptTcpClient();
                    Task.Factory.StartNew(() => Receiver(client));
                }
                catch (Exception ex)
                {
                    Uc600Log.Info("IMServer-listen Exception:" + ex.StackTrace);
                }
            }
            Uc600Log.Info("IMServer-listen End");
        }

        /// <summary>
        /// 消息接受方法
        /// </summary>
        private void Receiver(TcpClient client)
        {
            Uc600Log.Info("IMServer-Receiver Begin");
            try
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream);
                string message = reader.ReadLine();
                IMMessage request = IMUtils.decode<IMMessage>(message);

                // decode returns null for JSON it cannot parse, and such a connection is closed
                // without any reply.
                if (request == null)
                {
                    client.Close();
                    return;
                }

                StreamWriter writer = new StreamWriter(stream);
                // This format must match the four-part split in IMClient.ReceiverEventReached, so
                // an id or user name containing ':' would yield more than four parts there and be
                // reported as an error.
                writer.WriteLine(request.Id + ":" + request.FromUser + ":" + request.ToUser + ":OK");
                // Closing the writer also closes the underlying stream, so the reply is flushed
                // before the event is raised.
                writer.Close();

                // The event fires only after the reply has been written; any exception from a
                // handler is swallowed by the catch below.
                if (ReceiveEvent != null)
                {
                    ReceiveEvent(new IMResult() { Id = request.Id, FromUser = request.FromUser, ToUser = request.ToUser, Code = IMResult.SUCCESS, Info = request });
                }

            }
            catch
            {
            }
            finally
            {
                client.Close();
            }
            Uc600Log.Info("IMServer-Receiver End");
        }

        /// <summary>
        /// 消息接受委托
        /// </summary>
        public delegate void ReceiveDelegate(IMResult result);

        /// <summary>
        /// IM消息接收事件
        /// </summary>
        public event ReceiveDelegate ReceiveEvent;
    }
}
