/*
 * Accumulates an outgoing whiteboard message as bytes: Add and AddFile append to one MemoryStream
 * in call order, Add through a BinaryWriter and AddFile by writing file bytes straight to the
 * stream. SendData returns a new array copy of everything written so far, and MemoryStream.ToArray
 * still works after Dispose has closed the stream.
 */
using System;
using System.IO;
using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard 
{
    /// <summary>
    /// ホワイトボード送信メッセージクラス
    /// </summary>
    public class WhiteboardMessage : IDisposable
    {
        /// <summary>
        /// 送信データ
        /// </summary>
        public byte[] SendData {get { return memoryStream.ToArray();}}

        /// <summary>
        /// ストリーム
        /// </summary>
        private MemoryStream 	memoryStream;
        
        /// <summary>
        /// バイナリライター
        /// </summary>
        private BinaryWriter 	binaryWriter;

        /// <summary>
        /// 送信バイトデータ
        /// </summary>
        private byte[] sendData = new byte[0];

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public WhiteboardMessage()
        {
            memoryStream = new MemoryStream ();
            binaryWriter = new BinaryWriter (memoryStream);
        }

        ~WhiteboardMessage()
        {
            this.Dispose();
        }

        /// <summary>
        /// 廃棄します。
        /// </summary>
        public void Dispose()
        {
            binaryWriter.Close();
            memoryStream.Close();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 送信データへ値を追加します。
        /// </summary>
        /// <param name="appends">追加する値(int、string、byte[])</param>
        public void Add(params object[] appends)
        {
            // Each int becomes 4 little-endian bytes, each string a length prefix followed by its
            // UTF-8 bytes, and each byte array its raw bytes without a length; values of any other
            // type, and null entries, are skipped silently.
            foreach (object obj in appends)
            {
                if (obj is int)
                {
                    binaryWriter.Write((int)obj);
                }
                else if (obj is string)
                {
                    binaryWriter.Write((string)obj);
                }
                else if (obj is byte[])
                {
                    byte[] data = (byte[])obj;
                    binaryWriter.Write(data, 0, data.Length);
                }
            }
        }

        /// <summary>
        /// ファイルの内容を送信データに追加します。
        /// </summary>
        /// <param name="filename">ファイルパス</param>
        public void AddFile(string filename)
        {
            // A missing file adds nothing and raises no error, so the message gives no sign that
            // the file was skipped.
            if (File.Exists(filename) == false) 
                return;

            using (FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read)) 
            {
                byte[] bytes = new byte[file.Length];
                file.Read(bytes, 0, (int)file.Length);

                // The whole file is written with no length prefix, so its size is not recorded in
                // the stream.
                memoryStream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
