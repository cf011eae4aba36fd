using System;
using System.Text;
using CALTETIX.Rtc.RtcFoundationNet;
using CALTETIX.Rtc.RtcLoggingNet;

namespace CALTETIX.Rtc.RtcApSdk
{
    public delegate void ClientBootEventHandler(object sender, EventArgs e);

    public delegate void ClientErrorEventHandler(object sender, ClientErrorEventArgs e);

    public class ClientErrorEventArgs : EventArgs
    {
        private readonly int errorCode;

        public ClientErrorEventArgs(int errorCode)
        {
            this.errorCode = errorCode;
        }

        /// <summary>The MCU status or error code that ended or refused the session.</summary>
        public int ErrorCode
        {
            get { return errorCode; }
        }
    }

    public enum MCUSendStatus
    {
        SUCCESS = 0,
        NOT_LOGGED_IN = 1,
        FAILURE = 2
    }

    /// <summary>
    /// Base of each meeting tool's client (chat, file transfer, whiteboard, video). Start logs
    /// the user into the meeting's group on the tool's channel through ClientTransport; Boot is
    /// raised once the login is accepted, Error when it is refused or the session is lost. Each
    /// message is framed by MsgLibrary with the tool's SLAPID (its channel as five digits) and a
    /// command ID; a received one reaches Receive in the derived client.
    /// </summary>
    public class RtcApSdkClient : ClientCallbackInterface, IDisposable
    {
        private const uint DESCRIPTOR = 1;

        private readonly ClientTransport transport;
        private readonly MsgLibrary msgLibrary = new MsgLibrary();
        protected readonly LoggingNet logger;
        private IntPtr channel = IntPtr.Zero;
        private string slapID = "00000";
        private string userID = string.Empty;
        private string serverID = string.Empty;
        private string groupID = string.Empty;
        private bool bootCompleted;

        public event ClientBootEventHandler Boot;
        public event ClientErrorEventHandler Error;

        public RtcApSdkClient(string logPath)
        {
            this.logger = new LoggingNet(logPath);
            this.logger.SetfileName("RtcApSdkClient.cs");
            this.transport = new ClientTransport(this, logPath, MCUSendMode.NoFileSave);
        }

        public string UserID { get { return userID; } }
        public string ServerID { get { return serverID; } }
        public string GroupID { get { return groupID; } }
        public string SlapID { get { return slapID; } }
        public bool BootCompleted { get { return bootCompleted; } }

        /// <summary>The user whose message Receive is handling.</summary>
        protected string ReceivedFrom { get; private set; }

        public int LogLevel
        {
            set
            {
                logger.SetoutLevel(value);
                transport.LogLevel = value;
            }
        }

        public string LogFunctionName
        {
            set
            {
                logger.SetfunctionName(value);
                transport.LogFunctionName = value;
            }
        }

        /// <summary>
        /// Connects to the meeting server at address:port and logs userID into groupID on the
        /// tool's channel. Returns MCU_OK when the request went out; Boot or Error follows.
        /// </summary>
        public int Start(string address, uint port, string userID, string serverID, string groupID,
                         string onetimePassword, uint channelID)
        {
            this.userID = userID;
            this.serverID = serverID;
            this.groupID = groupID;
            this.slapID = channelID.ToString("D5");
            transport.McuSetConnectionAddress(DESCRIPTOR, null, 0, 0, address, port);
            return transport.McuWrappedLogin(DESCRIPTOR, userID, onetimePassword, serverID, groupID, channelID, "data", 0);
        }

        /// <summary>Logs out of the meeting; Error is not raised for it.</summary>
        public int Stop()
        {
            bootCompleted = false;
            return transport.McuWrappedLogout(0);
        }

        /// <summary>
        /// Sends a command to the users in to (every other member when to is null), except those
        /// in except.
        /// </summary>
        public MCUSendStatus Send(string[] to, string[] except, int commandID, byte[] data)
        {
            if (!bootCompleted)
            {
                return MCUSendStatus.NOT_LOGGED_IN;
            }
            data = data ?? new byte[0];
            byte[] message = msgLibrary.GenerateMessage((byte)MsgLibrary.SVCLFLAG_CLIENT, slapID, (uint)commandID, (uint)data.Length, data);
            if (message == null)
            {
                return MCUSendStatus.FAILURE;
            }
            int result = transport.McuSend(channel, to, except, (uint)message.Length, message);
            return result == RTCTransportAPIDefines.MCU_OK ? MCUSendStatus.SUCCESS : MCUSendStatus.FAILURE;
        }

        /// <summary>A command from another member (ReceivedFrom names it).</summary>
        protected virtual void Receive(int commandID, byte[] receiveData)
        {
        }

        protected virtual void OnError(int errorCode)
        {
            if (Error != null)
            {
                Error(this, new ClientErrorEventArgs(errorCode));
            }
        }

        public virtual void Dispose()
        {
            if (bootCompleted)
            {
                Stop();
            }
            transport.Dispose();
        }

        #region ClientCallbackInterface
        public void OnMcuCreateConnection(IntPtr connection, int status, uint descriptor, int errorcode)
        {
            if (status != RTCTransportAPIDefines.MCU_OK)
            {
                OnError(errorcode);
            }
        }

        public void OnMcuCloseConnection(IntPtr connection, int status, int errorcode)
        {
        }

        public void OnMcuReconnectStatus(IntPtr connection, int status, int errorcode)
        {
        }

        public void OnMcuReceive(string userID, byte[] buffer, uint size, int errorcode)
        {
            byte svcl = 0;
            string slap = null;
            uint commandID = 0, dataSize = 0;
            byte[] data = null;
            if (msgLibrary.InterpretMessage(buffer, size, ref svcl, ref slap, ref commandID, ref dataSize, ref data) != 0)
            {
                logger.Error("OnMcuReceive: bad message from " + userID);
                return;
            }
            if (slap != slapID)
            {
                return;
            }
            ReceivedFrom = userID;
            try
            {
                Receive((int)commandID, data ?? new byte[0]);
            }
            catch (Exception ex)
            {
                logger.Error("Receive " + ex);
            }
        }

        public void OnMcuSend(IntPtr channel, int status, int errorcode)
        {
        }

        public void OnMcuSendReady()
        {
        }

        public void OnMcuLogin(IntPtr channel, int status, int errorcode)
        {
            if (status == RTCTransportAPIDefines.MCU_LOGIN_OK)
            {
                this.channel = channel;
                bootCompleted = true;
                if (Boot != null)
                {
                    Boot(this, EventArgs.Empty);
                }
            }
            else
            {
                OnError(status);
            }
        }

        public void OnMcuLogout(IntPtr channel, int status, int errorcode)
        {
            bool wasBooted = bootCompleted;
            bootCompleted = false;
            if (status != RTCTransportAPIDefines.MCU_LOGOUT_ONLOGOUT && wasBooted)
            {
                OnError(status);
            }
        }
        #endregion
    }
}
