/*
 * Carries commands from the softphone to DataMeeting, and replies back, over one local named pipe
 * on which DataMeeting is the server. Initialize creates the pipe and starts a background thread.
 * That thread waits for the single client, then reads length-prefixed XML messages in a loop,
 * deserializes each into a SphoneSendData and raises SoftphoneDataReceived on that thread. Replies
 * go out through SendCallbackData, which writes a serialized GuiCallbackData under a lock, so
 * Initialize must have run before any reply is sent. CloseConnection ends both directions, and the
 * remaining classes are the XML payload shapes for both directions and the session manager's
 * RtcData answer.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.SoftphoneConnector
{
    /// <summary>
    /// Receives the softphone's commands (SphoneSendData) and raises SoftphoneDataReceived on its
    /// own thread.
    /// </summary>
    public delegate void SoftphoneDataReceivedEvent(SphoneSendData ssd);

    /// <summary>
    /// The pipe between the softphone and DataMeeting. DataMeeting holds the pipe's server end
    /// (one instance per machine, as the start mutex allows); the softphone connects to it. Each
    /// message is a 4-byte big-endian length and the XML of a SphoneSendData (softphone to
    /// DataMeeting) or a GuiCallbackData (DataMeeting to softphone).
    /// </summary>
    public class SoftphoneConnector
    {
        #region 定数
        /// <summary>パイプ名</summary>
        public const string PIPE_NAME = "CALTETIX.Softphone.DataMeeting";

        // ソフトフォン → DataMeeting
        public const int DM_GUI_BEGIN = 0x0101;
        public const int DM_GUI_CLOSE_END = 0x0102;
        public const int DM_MEETING_CREATE_BEGIN = 0x0103;
        public const int DM_MEETING_CLOSE_END = 0x0104;
        public const int DM_MEETING_ADD_USER_BEGIN = 0x0105;
        public const int DM_MEETING_DEL_USER_BEGIN = 0x0106;
        public const int DM_MEETING_JOIN_BEGIN = 0x0107;
        public const int DM_MEETING_EXIT_BEGIN = 0x0108;
        public const int DM_GUI_LEVEL_CHANGE_BEGIN = 0x0109;
        public const int DM_GUI_OPERATE_BEGIN = 0x010A;
        public const int DM_GUI_OPERATE_USER_INFORMATION_BEGIN = 0x010B;
        public const int DM_GUI_CANCEL_SAVING_BEGIN = 0x010C;
        public const int DM_PREPARE_FILE_SEND_BEGIN = 0x010D;
        public const int DM_FILE_SEND_BEGIN = 0x010E;
        public const int DM_FILE_SEND_STOP = 0x010F;

        // DataMeeting → ソフトフォン
        public const int DM_GUI_BEGIN_END = 0x0201;
        public const int DM_GUI_CLOSE_END_END = 0x0202;
        public const int DM_MEETING_CREATE_END = 0x0203;
        public const int DM_MEETING_CLOSE_BEGIN_END = 0x0204;
        public const int DM_MEETING_CLOSE_END_END = 0x0205;
        public const int DM_MEETING_ADD_USER_END = 0x0206;
        public const int DM_MEETING_DEL_USER_END = 0x0207;
        public const int DM_MEETING_JOIN_BEGIN_END = 0x0208;
        public const int DM_MEETING_EXIT_INFORM = 0x0209;
        public const int DM_MEETING_EXIT_BEGIN_INFORM = 0x020A;
        public const int DM_MEETING_EXIT_END_INFORM = 0x020B;
        public const int DM_MEETING_USER_LOGIN = 0x020C;
        public const int DM_MEETING_USER_LOGOUT = 0x020D;
        public const int DM_MEETING_LIST_INFORM = 0x020E;
        public const int DM_MEETING_ABNORMALY_INFROM = 0x020F;
        public const int DM_GUI_LEVEL_CHANGE_END = 0x0210;
        public const int DM_GUI_OPERATE_END = 0x0211;
        public const int DM_GUI_OPERATE_USER_INFORMATION_END = 0x0212;
        public const int DM_GUI_OPERATE_ALL_VISIBLE_TOOL_COMPONENT_END = 0x0213;
        public const int DM_GUI_SAVE_DATA_INFORM = 0x0214;
        public const int DM_PREPARE_FILE_SEND_END = 0x0215;
        public const int DM_FILE_SEND_BEGIN_END = 0x0216;
        public const int DM_FILE_SEND_END = 0x0217;
        public const int DM_FILE_SEND_STOP_END = 0x0218;
        public const int DM_FILE_RECEIVE_START_INFORM = 0x0219;
        public const int DM_FILE_RECEIVE_END_INFORM = 0x021A;
        public const int DM_FILE_RECEIVE_CANCEL_INFORM = 0x021B;
        public const int DM_TRANSPORT_DATA_BEGIN = 0x021C;
        public const int DM_TRANSPORT_DATA_END = 0x021D;

        // GUI操作種別
        public const int OEP_TYPE_ADD_USER = 1;
        public const int OEP_TYPE_UPDATE_USER = 2;
        public const int OEP_TYPE_DELETE_USER = 3;

        // ツール種別（MainForm.DATAMEETING_TOOL_* と同じビット）
        public const uint DM_TOOL_UNKOWN = 0x00000000;
        /// <summary>
        /// Single-bit values, so several tools can be combined with bitwise OR into one uint;
        /// DM_TOOL_UNKOWN, being zero, means no bit is set.
        /// </summary>
        public const uint DM_TOOL_CHAT = 0x00000004;
        public const uint DM_TOOL_FILE_TRANSFER = 0x00000008;
        public const uint DM_TOOL_WHITEBOARD = 0x00000010;
        #endregion 定数

        /// <summary>
        /// Null before Initialize and again after CloseConnection; SendCallbackData uses it
        /// directly.
        /// </summary>
        private NamedPipeServerStream pipe;
        /// <summary>
        /// WriteMessage sends the header and the body as two separate writes, so without this lock
        /// two threads replying at once could put one message's header before another's body and
        /// break the framing for the reader.
        /// </summary>
        private readonly object writeLock = new object();

        /// <summary>ソフトフォンからのデータ受信</summary>
        public event SoftphoneDataReceivedEvent SoftphoneDataReceived;

        /// <summary>
        /// Opens the pipe and waits, on a background thread, for the softphone to connect.
        /// </summary>
        public void Initialize()
        {
            // InOut lets the same stream carry commands in and replies out; the last argument
            // allows at most one server instance with this name, so only one client is ever
            // served.
            this.pipe = new NamedPipeServerStream(PIPE_NAME, PipeDirection.InOut, 1);
            Thread thread = new Thread(ReceiveThread);
            // Background, so a thread still blocked in WaitForConnection or Read does not keep the
            // process alive at exit.
            thread.IsBackground = true;
            thread.Name = "SoftphoneConnector";
            // The pipe is handed over as the thread argument rather than read from the field, so
            // the thread keeps its own reference after CloseConnection clears the field.
            thread.Start(this.pipe);
        }

        private void ReceiveThread(object param)
        {
            NamedPipeServerStream stream = (NamedPipeServerStream)param;
            // Any exception ends the loop and the thread without being reported, whether it comes
            // from a broken or closed pipe, from XML that fails to deserialize or from an event
            // handler; nothing further is read after it.
            try
            {
                // Blocks until the softphone connects; no message is read before that.
                stream.WaitForConnection();
                string xml;
                // Stops when ReadMessage returns null, which happens when the client closes its
                // end or the stream ends in the middle of a message.
                while ((xml = ReadMessage(stream)) != null)
                {
                    // Messages are handled strictly in arrival order: the next one is not read
                    // until every handler of this one has returned.
                    SphoneSendData ssd = (SphoneSendData)SerializableData.Desirialize(xml, typeof(SphoneSendData));
                    // With no subscriber the message is still read and deserialized, then dropped.
                    if (SoftphoneDataReceived != null)
                    {
                        SoftphoneDataReceived(ssd);
                    }
                }
            }
            catch (Exception)
            {
                // 切断
            }
        }

        /// <summary>
        /// Sends one answer or notice to the softphone.
        /// </summary>
        public void SendCallbackData(GuiCallbackData gcd)
        {
            lock (this.writeLock)
            {
                // Serialize supplies the XML text and WriteMessage adds the 4-byte length in front
                // of it.
                WriteMessage(this.pipe, gcd.Serialize());
            }
        }

        /// <summary>
        /// Closes the pipe; the receive thread ends.
        /// </summary>
        public void CloseConnection()
        {
            // The null check makes a second call, or a call before Initialize, do nothing.
            if (this.pipe != null)
            {
                // Closing makes the receive thread's Read fail or return no data, either of which
                // ends its loop.
                this.pipe.Close();
                this.pipe = null;
            }
        }

        /// <summary>Writes one message (4-byte big-endian length, UTF-8 XML).</summary>
        public static void WriteMessage(Stream stream, string xml)
        {
            // The length sent is the byte count of the UTF-8 form, not xml.Length; a character
            // such as あ takes three bytes.
            byte[] body = Encoding.UTF8.GetBytes(xml);
            // HostToNetworkOrder swaps to big-endian on little-endian hosts before GetBytes lays
            // the int out in memory order, so a 300-byte body gets the header 00 00 01 2C.
            byte[] head = BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(body.Length));
            stream.Write(head, 0, 4);
            stream.Write(body, 0, body.Length);
            // Flushing sends the whole message now instead of leaving part of it in a buffer.
            stream.Flush();
        }

        /// <summary>Reads one message; null at the end of the stream.</summary>
        public static string ReadMessage(Stream stream)
        {
            // A stream that ends before all four header bytes arrive counts as the end of input,
            // not as an error.
            byte[] head = ReadFully(stream, 4);
            if (head == null)
            {
                return null;
            }
            // Reverses the writer's conversion: header bytes 00 00 01 2C give a length of 300,
            // which is then read as the body.
            int length = System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(head, 0));
            byte[] body = ReadFully(stream, length);
            // A body cut short also yields null, so a partial message is dropped and the caller
            // stops reading; a zero length gives an empty string.
            return body == null ? null : Encoding.UTF8.GetString(body);
        }

        private static byte[] ReadFully(Stream stream, int length)
        {
            byte[] buffer = new byte[length];
            int read = 0;
            // Stream.Read may return fewer bytes than asked, especially on a pipe, so reading
            // continues into the rest of the buffer until length bytes are in.
            while (read < length)
            {
                int n = stream.Read(buffer, read, length - read);
                // A zero return means the stream has ended; the partly filled buffer is discarded.
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }
    }

    /// <summary>ソフトフォンから受信するデータ</summary>
    public class SphoneSendData : SerializableData
    {
        public int MethodType;
        public string UserId;
        public uint SoftphoneProcessId;
        public StartupGuiParameters StartupGuiParams;
        public string Gid;
        public uint ToolList;
        /// <summary>
        /// Starts as an empty array rather than null, so code handling a new instance can loop over
        /// it without a null check; the same holds for ToolComponentStatusList.
        /// </summary>
        public TelephoneUserInformation[] UserList = new TelephoneUserInformation[0];
        public int XCoordinate;
        public int YCoordinate;
        public bool IsDisplayPreparingDialog;
        public OneTimePassword UserOneTimePassword;
        public string IpAddress;
        public int PortNumber;
        /// <summary>
        /// Unlike the list fields around it, this has no initializer and is null until set.
        /// </summary>
        public string[] FileList;
        public int CommandId;
        public ToolComponentStatus[] ToolComponentStatusList = new ToolComponentStatus[0];
        public int OperateId;
        public OperateGuiInformation OperateGuiInfo;
    }

    /// <summary>GUI起動パラメータ（DM_GUI_BEGIN）</summary>
    public class StartupGuiParameters
    {
        public string NicIpAddress;
        public TraceLogInformation TraceLogInfo;
        public LanguageInformation LanguageInfo;
        public NetworkInformation NetworkInfo;
        public string HelpFile;
    }

    /// <summary>ソフトフォンのトレースログ設定</summary>
    public class TraceLogInformation
    {
        public uint IsSaveTraceLog;
        public int GuiLogLevel;
        public int ContainerLogLevel;
        public int MaxLengthLogFile;
        public int MaxCountSmallLogFile;
        public int MaxCountMediumLogFile;
        public int MaxCountLargeLogFile;
        public string TraceLogFolder;
    }

    /// <summary>表示言語の文字列テーブル</summary>
    public class LanguageInformation
    {
        public string DefaultStringTable;
        public string SelectedStringTable;
    }

    /// <summary>ネットワーク設定</summary>
    public class NetworkInformation
    {
        public uint GroupCommunicationPortMin;
        public uint GroupCommunicationPortMax;
        public uint VideoSendPortMin;
        public uint VideoSendPortMax;
        public uint VideoRecvPortMin;
        public uint VideoRecvPortMax;
        public uint VideoTos;
    }

    /// <summary>会議参加者（電話番号がユーザーID）</summary>
    public class TelephoneUserInformation
    {
        public string TelephoneNumber;
        public string UserName;
        public string IpAddress;
        /// <summary>
        /// Each user gets its own UserStatus object, so Status is never null on a new instance.
        /// </summary>
        public UserStatus Status = new UserStatus();
    }

    /// <summary>ソフトフォン側の参加者状態（SpeekingStatus 1:発話中 2:発話待ちでない 3:発話待ち）</summary>
    public class UserStatus
    {
        public bool EnableDataMeeting;
        public bool UsingDataMeeting;
        public int SpeekingStatus;
        public bool IsMeetingMaster;
    }

    /// <summary>ワンタイムパスワード（通信鍵）</summary>
    public class OneTimePassword
    {
        public string UserId;
        public string Otp;
    }

    /// <summary>ツールの表示状態</summary>
    public class ToolComponentStatus
    {
        public uint ToolComponentId;
        public bool Visible;
    }

    /// <summary>GUI操作（参加者の追加・更新・削除）</summary>
    public class OperateGuiInformation
    {
        public int OperateType;
        /// <summary>
        /// Empty rather than null on a new instance, as in SphoneSendData.
        /// </summary>
        public TelephoneUserInformation[] UserList = new TelephoneUserInformation[0];
    }

    /// <summary>データ転送情報</summary>
    public class TransportDataInformation
    {
        public string SendUserId;
        public uint TransportId;
        public uint ToolComponentId;
    }

    /// <summary>異常終了の種別</summary>
    public class AbnormalyStatus
    {
        public const int ERROR_EXIT = 1;
    }

    /// <summary>ソフトフォンへ返すエラーコード</summary>
    public class SoftphoneResult
    {
        public const int COMMON_SUCCESS = 0;
        public const int CREATE_MEETING_NO_RESPONSE = 0x0301;
        public const int CREATE_MEETING_FAIL = 0x0302;
        public const int END_MEETING_NO_RESPONSE = 0x0303;
        public const int ADD_USER_NO_RESPONSE = 0x0304;
        public const int ADD_USER_FAIL = 0x0305;
        public const int DEL_USER_NO_RESPONSE = 0x0306;
        public const int DEL_USER_FAIL = 0x0307;
    }

    /// <summary>ソフトフォンへ返すデータ</summary>
    public class GuiCallbackData : SerializableData
    {
        public int MessageType;
        public int Result;
        public int ErrorCode;
        public int GroupCommunicationModulePortNumber;
        public string Gid;
        public string UserId;
        public OneTimePassword[] OtpList;
        public int CommandId;
        public string[] TransportPartnerUserIdList;
        public string[] FileList;
        public DateTime Time;
        public int CancelType;
        public TransportDataInformation TransportDataInfo;
        public ToolComponentStatus[] ToolComponentStatusList;
        public int OperateGuiId;
        public OperateGuiInformation OperateGuiInfo;
        public bool HasSavingData;
        public uint ToolComponentType;
        public int AbnormalyStatus;
        public TelephoneUserInformation[] UserList;
    }

    /// <summary>
    /// The session manager's answer (RtcData XML): a result table, the meeting's GID table and
    /// one communication key per user.
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class RtcData : SerializableData
    {
        /// <summary>
        /// Each XML element name maps to one class. On reading, Items receives one object per
        /// ResultTable, GIDTable or CommunicationKeyRegist element, in document order. On writing,
        /// the element name is chosen from each item's runtime type, so Items may only hold these
        /// three types.
        /// </summary>
        [XmlElement("ResultTable", typeof(RtcDataResultTable))]
        [XmlElement("GIDTable", typeof(RtcDataGIDTable))]
        [XmlElement("CommunicationKeyRegist", typeof(RtcDataCommunicationKeyRegist))]
        public object[] Items = new object[0];

        /// <summary>
        /// A parameterless constructor is required by XmlSerializer to create instances while
        /// reading.
        /// </summary>
        public RtcData() { }

        public RtcData(string result)
        {
            RtcDataResultTable table = new RtcDataResultTable();
            table.Result = result;
            // Replaces the empty default, so a result-only answer holds exactly one item.
            this.Items = new object[] { table };
        }

        public RtcData(string result, string gId) : this(result)
        {
            RtcDataGIDTable gidTable = new RtcDataGIDTable();
            gidTable.GID = gId;
            // The chained constructor has already put the result table at Items[0]; rebuilding the
            // array keeps it first and appends the GID table, giving exactly two items.
            this.Items = new object[] { this.Items[0], gidTable };
        }
    }

    public class RtcDataResultTable
    {
        public string Result;
    }

    public class RtcDataGIDTable
    {
        public string GID;
    }

    public class RtcDataCommunicationKeyRegist
    {
        public string USERID;
        public string CommunicationKey;
    }
}
