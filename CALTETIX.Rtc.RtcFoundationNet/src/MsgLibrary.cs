/*
 * Builds and parses the framed messages exchanged between server and client. Each message has a
 * 14-byte header followed by the body: a 4-byte big-endian total length, a 1-byte service relay
 * flag, a 5-byte ID stored one byte per character, and a 4-byte big-endian command ID.
 * GenerateMessage and InterpretMessage do all the byte work; the Unicode and Shift_JIS variants
 * only convert between strings and body bytes around them. Failures go into the static _errorCode,
 * which GenerateMessage, InterpretMessage and GetMessageSize reset at the start of each call, so
 * the last error is shared by all instances.
 */
using System;
using System.Net;

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// リアルタイムコミュニケーション専用 メッセージ定型化ライブラリ クラス
    /// </summary>
    public class MsgLibrary
    {
        /// <summary>
        /// サーバ側から発行する電文のサービスリレーフラグ
        /// </summary>
        public const char SVCLFLAG_SERVER = 'S';

        /// <summary>
        /// クライアント側から発行する電文のサービスリレーフラグ
        /// </summary>
        public const char SVCLFLAG_CLIENT = 'C';

        /// <summary>
        /// ServerAP&Client間での通信で使用する通信相手を特定するIDの長さ
        /// </summary>
        public const int SLAPID_LENGTH = 5;

        /// <summary>
        /// uint型のsizeof
        /// </summary>
        public const int UINT_SIZE = 4;

        /// <summary>
        /// byte型のsizeof
        /// </summary>
        public const int BYTE_SIZE = 1;

        /// <summary>
        /// 電文データ最小長
        /// </summary>
        public const int MESSAGE_MINIMUN_LENGTH = 14;

        /// <summary>
        /// 正常
        /// </summary>
        private const int ERROR_MINORCODE = 0;

        /// <summary>
        /// Dataサイズ指定パラメタ不正
        /// </summary>
        private const int EMSGLIB_PARAM_SIZE = 0;

        /// <summary>
        /// SLAPID指定パラメタ不正
        /// </summary>
        private const int EMSGLIB_PARAM_SLAPID = 1;

        /// <summary>
        /// Dataポインタ指定パラメタ不正
        /// </summary>
        private const int EMSGLIB_PARAM_BUFF = 2;

        /// <summary>
        /// Dataサイズ指定パラメタ不正
        /// </summary>
        private const int EMSGLIB_PARAM_SIZE_HEAD = 3;

        /// <summary>
        /// 確保に失敗
        /// </summary>
        private const int EMSGLIB_ALLOC = 4;

        /// <summary>
        /// Public and static, so all MsgLibrary instances and threads read and overwrite one value.
        /// A call on one instance replaces the code left by another before GetMsgLibraryLastError
        /// is read.
        /// </summary>
        public static int _errorCode = 0;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MsgLibrary()
        {
        }

        #region 送信用メソッド定義

        /// <summary>
        /// 電文生成関数
        /// </summary>
        /// <param name="svclFlag">サービスリレーフラグ</param>
        /// <param name="slapID">通信相手を特定するID</param>
        /// <param name="commandID">コマンドID</param>
        /// <param name="dataSize">伝文本体のサイズ</param>
        /// <param name="data">伝文本体</param>
        /// <returns>生成した伝文</returns>
        public byte[] GenerateMessage(byte svclFlag, string slapID, uint commandID, uint dataSize, byte[] data)
        {
            byte[] message = null;

            // Cleared first so that a successful build reports 0 even after an earlier failure.
            _errorCode = 0;

            // Total length is header plus body, so a dataSize of 6 gives 20. Convert.ToInt32
            // throws OverflowException when dataSize exceeds int.MaxValue.
            int messageSize = MESSAGE_MINIMUN_LENGTH + System.Convert.ToInt32(dataSize);

            // Catches a sum that wrapped around. In the default unchecked context, 14 plus a
            // dataSize of 2147483640 becomes -2147483642, which is below 14, so the size error is
            // recorded and null is returned.
            if (messageSize < MESSAGE_MINIMUN_LENGTH)
            {
                _errorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_MSG_LIBRARY, RtcError.TYPE_PARAMETER_ERROR, ERROR_MINORCODE, EMSGLIB_PARAM_SIZE);
                return null;
            }
            try
            {
                // The new array is zero-filled, so any body bytes that data does not cover stay 0.
                // An exception while allocating is reported as the memory error code with a null
                // result.
                message = new byte[messageSize];
            }
            catch (Exception)
            {
                _errorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_MSG_LIBRARY, RtcError.TYPE_MEMORY_ERROR, ERROR_MINORCODE, EMSGLIB_ALLOC);
                return null;
            }

            byte[] buffer = message;

            // HostToNetworkOrder followed by GetBytes yields big-endian bytes on any host: a total
            // of 20 is written as 00 00 00 14 in bytes 0 to 3.
            messageSize = IPAddress.HostToNetworkOrder(messageSize);
            buffer = BitConverter.GetBytes(messageSize);
            int index = 0;
            for (int i = 0; i < buffer.Length; i++)
            {
                message[index + i] = buffer[i];
            }
            index = index + UINT_SIZE;
            // Byte 4 holds the relay flag as given, for example SVCLFLAG_CLIENT ('C') cast to a
            // byte.
            message[index] = svclFlag;
            ++index;

            int slapIDLaneth = slapID.Length;
            // The ID must be exactly SLAPID_LENGTH (5) characters. The check runs after the length
            // and flag have been written; on failure the partly filled array is dropped and null
            // is returned.
            if (slapIDLaneth != SLAPID_LENGTH)
            {
                _errorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_MSG_LIBRARY, RtcError.TYPE_PARAMETER_ERROR, ERROR_MINORCODE, EMSGLIB_PARAM_SLAPID);
                return null;
            }

            char[] slapIDArray = slapID.ToCharArray(0, slapID.Length);
            byte[][] bchar = new byte[slapID.Length][];
            for (int i = 0; i < slapIDLaneth; i++)
            {
                // GetBytes(char) returns two bytes in host order and only element [0] is kept. On
                // a little-endian host that is the low byte: 'A' (0x0041) is stored as 0x41, and
                // any higher byte of a character is dropped.
                bchar[i] = BitConverter.GetBytes(slapIDArray[i]);
                message[index + i] = bchar[i][0];
            }
            index = index + slapIDLaneth;

            // Convert.ToInt32 throws OverflowException for command IDs above int.MaxValue.
            int cmdId = System.Convert.ToInt32(commandID);
            // Converted to big-endian and written into bytes 10 to 13, the same way as the length
            // field.
            cmdId = IPAddress.HostToNetworkOrder(cmdId);
            buffer = BitConverter.GetBytes(cmdId);
            for (int i = 0; i < buffer.Length; i++)
            {
                message[index + i] = buffer[i];
            }
            index = index + UINT_SIZE;

            // The body starts at byte 14 and is copied at data's own length. data must not be
            // longer than dataSize or the copy runs past the array; shorter data leaves the tail
            // zero.
            for (int i = 0; i < data.Length; i++)
            {
                message[index + i] = data[i];
            }

            return message;
        }

        /// <summary>
        /// 電文生成関数
        /// </summary>
        /// <param name="svclFlag">サービスリレーフラグ(SVCLFLAG_SERVER,SVCLFLAG_CLIENT)</param>
        /// <param name="slapID">通信相手を特定するID(SLAPID_LENGTH・・5byteを設定)</param>
        /// <param name="commandID">コマンドID</param>
        /// <param name="data">伝文本体</param>
        /// <returns>生成した伝文</returns>
        public byte[] UnicodeGenerateMessage(byte svclFlag, string slapID, uint commandID, string data)
        {
            // UTF-16 little-endian, two bytes per character, so "abc" becomes 6 bytes.
            byte[] messageData = System.Text.Encoding.Unicode.GetBytes(data);

            // The declared body size is one more than the encoded bytes. "abc" therefore produces
            // a 21-byte message whose last byte stays 0 from the array's zero fill.
            byte[] message = GenerateMessage(svclFlag, slapID, commandID, System.Convert.ToUInt32(messageData.Length) + 1, messageData);

            return message;
        }

        /// <summary>
        /// 電文生成関数
        /// </summary>
        /// <param name="svclFlag">サービスリレーフラグ(SVCLFLAG_SERVER,SVCLFLAG_CLIENT)</param>
        /// <param name="slapID">通信相手を特定するID(SLAPID_LENGTH・・5byteを設定)</param>
        /// <param name="commandID">コマンドID</param>
        /// <param name="data">伝文本体</param>
        /// <returns>生成した伝文</returns>
        public byte[] ShiftJISGenerateMessage(byte svclFlag, string slapID, uint commandID, string data)
        {
            // The encoding is looked up by name on every call.
            System.Text.Encoding encSjis = System.Text.Encoding.GetEncoding("Shift_JIS");

            byte[] messageData = encSjis.GetBytes(data);

            // As in the Unicode variant, the body is declared one byte longer than the encoded
            // text, and that extra byte stays 0.
            byte[] message = GenerateMessage(svclFlag, slapID, commandID, System.Convert.ToUInt32(messageData.Length) + 1, messageData);

            return message;
        }
        #endregion

        #region 受信用メソッド定義
        /// <summary>
        /// 電文解析関数
        /// </summary>
        /// <param name="message">解析対象の電文</param>
        /// <param name="receivedSize">受信データサイズ</param>
        /// <param name="svclFlag">サービスリレーフラグ</param>
        /// <param name="slapID">通信相手を特定するID</param>
        /// <param name="commandID">コマンドID</param>
        /// <param name="dataSize">伝文本体のサイズ</param>
        /// <param name="data">伝文本体</param>
        /// <returns>エラーコード</returns>
        public int InterpretMessage(
                                byte[] message,
                                uint receivedSize,
                                ref byte svclFlag,
                                ref string slapID,
                                ref uint commandID,
                                ref uint dataSize,
                                ref byte[] data)
        {
            // Resets the shared code so that a successful parse returns 0.
            _errorCode = 0;
            if (message == null)
            {
                _errorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_MSG_LIBRARY, RtcError.TYPE_PARAMETER_ERROR, ERROR_MINORCODE, EMSGLIB_PARAM_BUFF);
                return _errorCode;
            }
            // A buffer shorter than the 14-byte header cannot hold the fields read below, so it is
            // rejected before any index is touched.
            if (message.Length < MESSAGE_MINIMUN_LENGTH)
            {
                _errorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_MSG_LIBRARY, RtcError.TYPE_PARAMETER_ERROR, ERROR_MINORCODE, EMSGLIB_PARAM_SIZE_HEAD);
                return _errorCode;
            }
            uint messageSize = 0;
            // The return value is not needed here: the buffer already has at least 4 bytes, so
            // GetMessageSize fills messageSize.
            GetMessageSize(message, ref messageSize);

            // The declared length must fit both in the received size and in the array. Bytes past
            // the declared length are ignored, so a buffer holding more than one message yields
            // only the first.
            if (receivedSize < messageSize || (uint)message.Length < messageSize)
            {
                _errorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_MSG_LIBRARY, RtcError.TYPE_PARAMETER_ERROR, ERROR_MINORCODE, EMSGLIB_PARAM_SIZE);
                return _errorCode;
            }

            uint messageLength = MESSAGE_MINIMUN_LENGTH;
            // A declared length below 14, for example 10, would make the body size negative, so it
            // is reported as a header-size error.
            if (messageSize < messageLength)
            {
                _errorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_MSG_LIBRARY, RtcError.TYPE_PARAMETER_ERROR, ERROR_MINORCODE, EMSGLIB_PARAM_SIZE_HEAD);
                return _errorCode;
            }
            // Body length comes from the header: a declared length of 20 gives a dataSize of 6,
            // read from bytes 14 to 19.
            dataSize = messageSize - messageLength;
            int index = UINT_SIZE;
            svclFlag = message[index];
            ++index;

            char[] slapIDArray = new char[SLAPID_LENGTH];
            for (int i = 0; i < SLAPID_LENGTH; i++)
            {
                // Each byte becomes the char with the same code (0 to 255), the inverse of how
                // GenerateMessage stores the ID.
                slapIDArray[i] = System.Convert.ToChar(message[index + i]);
            }
            slapID = new string(slapIDArray);
            index = index + SLAPID_LENGTH;

            int convertCmdId = System.BitConverter.ToInt32(message, index);
            // HostToNetworkOrder swaps bytes the same way in both directions, so it turns the
            // big-endian field back into host order. The unchecked cast keeps IDs above
            // int.MaxValue.
            commandID = unchecked((uint)IPAddress.HostToNetworkOrder(convertCmdId));
            index = index + UINT_SIZE;

            // An empty body leaves data null rather than a zero-length array; the string wrappers
            // turn that into string.Empty.
            if (dataSize > 0)
            {
                try
                {
                    // If this allocation throws, the memory error code is returned and data is
                    // left as it was.
                    data = new byte[dataSize];
                }
                catch (Exception)
                {
                    _errorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_MSG_LIBRARY, RtcError.TYPE_MEMORY_ERROR, ERROR_MINORCODE, EMSGLIB_ALLOC);
                    return _errorCode;
                }
                for (int i = 0; i < dataSize; i++)
                {
                    data[i] = message[index + i];
                }
            }
            else
            {
                data = null;
            }

            return _errorCode;
        }

        /// <summary>
        /// 電文解析関数
        /// </summary>
        /// <param name="message">解析対象の電文</param>
        /// <param name="receivedSize">受信データサイズ</param>
        /// <param name="svclFlag">サービスリレーフラグ</param>
        /// <param name="slapID">通信相手を特定するID</param>
        /// <param name="commandID">コマンドID</param>
        /// <param name="data">伝文本体</param>
        /// <returns>エラーコード</returns>
        public int UnicodeInterpretMessage(
                                        byte[] message,
                                        uint receivedSize,
                                        ref byte svclFlag,
                                        ref string slapID,
                                        ref uint commandID,
                                        ref string data)
        {
            uint dataSize = 0;
            byte[] servData = null;

            _errorCode = InterpretMessage(message, receivedSize, ref svclFlag, ref slapID, ref commandID, ref dataSize, ref servData);
            // Masking with ~1 drops a trailing odd byte. The 7-byte body of an "abc" message
            // decodes from its first 6 bytes back to "abc". On any error servData stays null, so
            // data becomes string.Empty.
            data = servData != null ? System.Text.Encoding.Unicode.GetString(servData, 0, servData.Length & ~1) : string.Empty;

            return _errorCode;
        }

        /// <summary>
        /// 電文解析関数
        /// </summary>
        /// <param name="message">解析対象の電文</param>
        /// <param name="receivedSize">受信データサイズ</param>
        /// <param name="svclFlag">サービスリレーフラグ</param>
        /// <param name="slapID">通信相手を特定するID</param>
        /// <param name="commandID">コマンドID</param>
        /// <param name="data">伝文本体</param>
        /// <returns>エラーコード</returns>
        public int ShiftJISInterpretMessage(
                                        byte[] message,
                                        uint receivedSize,
                                        ref byte svclFlag,
                                        ref string slapID,
                                        ref uint commandID,
                                        ref string data)
        {
            uint dataSize = 0;
            byte[] servData = null;

            _errorCode = InterpretMessage(message, receivedSize, ref svclFlag, ref slapID, ref commandID, ref dataSize, ref servData);
            System.Text.Encoding encSjis = System.Text.Encoding.GetEncoding("Shift_JIS");
            // Decodes the whole body with Shift_JIS. When InterpretMessage failed or the body was
            // empty, servData is null and data becomes string.Empty.
            data = servData != null ? encSjis.GetString(servData) : string.Empty;
            return _errorCode;
        }
        #endregion

        /// <summary>
        /// 電文サイズ取得関数
        /// </summary>
        /// <param name="message">解析対象の電文</param>
        /// <param name="messageSize">messageSize</param>
        /// <returns>エラーコード</returns>
        public int GetMessageSize(byte[] message, ref uint messageSize)
        {
            _errorCode = 0;
            // Reads bytes 0 to 3 as the big-endian total length; messageSize is left unchanged
            // when the buffer is null or shorter than 4 bytes.
            if (message != null && message.Length >= UINT_SIZE)
            {
                int tmpSize = System.BitConverter.ToInt32(message, 0);
                // On a little-endian host, bytes 00 00 00 14 first read as 0x14000000, and the
                // swap turns that back into 20.
                messageSize = unchecked((uint)IPAddress.HostToNetworkOrder(tmpSize));
            }
            else if (message != null)
            {
                // The buffer exists but is too short to hold the length field, so the header-size
                // error is recorded.
                _errorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_MSG_LIBRARY, RtcError.TYPE_PARAMETER_ERROR, ERROR_MINORCODE, EMSGLIB_PARAM_SIZE_HEAD);
            }
            else
            {
                _errorCode = RtcError.MakeErrorCode(RtcError.RTC_MODULE_CODE_MSG_LIBRARY, RtcError.TYPE_PARAMETER_ERROR, ERROR_MINORCODE, EMSGLIB_PARAM_BUFF);
            }
            return _errorCode;
        }

        /// <summary>
        /// 直近のMSGLIB内でエラーが発生した場合の理由となったエラーコードを取得する。
        /// </summary>
        /// <returns>MSGLIB処理エラーコード</returns>
        public int GetMsgLibraryLastError()
        {
            // Returns what the most recent GenerateMessage, InterpretMessage or GetMessageSize
            // call on any instance left behind, which is 0 after a success.
            return _errorCode;
        }
    }
}
