/*
 * Keeps a first-in, first-out queue of pending send requests on disk. TransportDataSave writes
 * each TransportData to its own numbered .tmp file in SaveFolder and appends the full path to an
 * in-memory list. TransportDataRead loads the oldest file without removing it, and
 * DeleteTransportData drops the oldest entry and its file, so callers read, handle and then delete
 * to move on. All list and counter access is locked on the instance. ClearTransportData, which
 * Dispose also runs, deletes every listed file and empties the list.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;

using CALTETIX.Rtc.RtcLoggingNet;

namespace CALTETIX.Rtc.RtcFoundationNet
{
    /// <summary>
    /// トランスポートデータ
    /// </summary>
    [Serializable]
    public class TransportData
    {
        /// <summary>
        /// コネクション保持データ
        /// </summary>
        public IntPtr channel = IntPtr.Zero;

        /// <summary>
        /// 宛先ユーザー名リスト
        /// </summary>
        public string[] address;

        /// <summary>
        /// 除外ユーザー名リスト
        /// </summary>
        public string[] except;

        /// <summary>
        /// 電文送信データのバッファサイズ
        /// </summary>
        public uint dataSize;

        /// <summary>
        /// 送信データ
        /// </summary>
        public byte[] sendData;
    }

    /// <summary>
    /// トランスポートデータ管理クラス（ファイルキャッシュ使用版）
    /// </summary>
    public class TransportDataManage : IDisposable
    {
        /// <summary>
        /// リストの最大サイズ
        /// </summary>
        private const int LIST_MAX = 100000;

        /// <summary>
        /// トランスポートデータ格納リスト
        /// </summary>
        private LinkedList<string> transportDataList;

        /// <summary>
        /// 保管するトランスポートデータのファイルの通し番号
        /// </summary>
        private int transportDataCount;

        /// <summary>
        /// ログ出力オブジェクト
        /// </summary>
        private LoggingNet _loggingNet;

        /// <summary>
        /// 保管するトランスポートデータのフォルダ名
        /// </summary>
        private string saveFolder = ".\\TransportCache";

        /// <summary>
        /// 保管するトランスポートデータのファイル名
        /// </summary>
        private string saveFileName = "Transport";

        /// <summary>
        /// 保管するトランスポートデータのフォルダ名プロパティ
        /// </summary>
        public string SaveFolder
        {
            get
            {
                return this.saveFolder;
            }
            set
            {
                // Only affects files created after the change; entries already queued keep their
                // old folder because the list holds full paths.
                this.saveFolder = value;
            }
        }

        /// <summary>
        /// 保管するトランスポートデータのファイル名プロパティ
        /// </summary>
        public string SaveFileName
        {
            get
            {
                return this.saveFileName;
            }
            set
            {
                // Only affects files created after the change, for the same reason as SaveFolder.
                this.saveFileName = value;
            }
        }

        /// <summary>
        /// ログレベル設定
        /// </summary>
        public int LogLevel
        {
            set
            {
                // Changes only this class's own logger.
                this._loggingNet.SetoutLevel(value);
            }
        }

        /// <summary>
        /// ログ出力時の関数名設定
        /// </summary>
        public string LogFunctionName
        {
            set
            {
                this._loggingNet.SetfunctionName(value);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TransportDataManage(string logFileName)
        {
            // トランスポートデータの格納リストを作成する
            this.transportDataList = new LinkedList<string>();

            // ログ出力オブジェクトを作成する
            this._loggingNet = new LoggingNet(logFileName);
            // Tags log lines from this class; the LogFunctionName setter can replace the function
            // name later.
            this._loggingNet.SetfunctionName("RtcFoundationNet");
            this._loggingNet.SetfileName("TransportDataManage.cs");
        }

        /// <summary>
        /// オブジェクトを開放する
        /// </summary>
        public void Dispose()
        {
            // メモリ上のキャッシュを削除する
            this.ClearTransportData();
        }

        /// <summary>
        /// トランスポートデータを保管する
        /// </summary>
        /// <param name="channel">Login時と同じ値を設定する</param>
        /// <param name="address">宛先ユーザー名リスト</param>
        /// <param name="except">除外ユーザー名リスト</param>
        /// <param name="dataSize">送信データのバッファサイズ</param>
        /// <param name="sendData">送信データ</param>
        public bool TransportDataSave(
            IntPtr channel,
            string[] address,
            string[] except,
            uint dataSize,
            byte[] sendData)
        {
            // The arrays are stored by reference, but they are written to disk before this method
            // returns, so later changes by the caller do not alter the saved file.
            TransportData transport = new TransportData();
            transport.channel = channel;
            transport.address = address;
            transport.except = except;
            transport.dataSize = dataSize;
            transport.sendData = sendData;

            // 排他開始
            lock (this)
            {
                // 保存ファイルリスト最大数の場合
                if (this.transportDataCount == LIST_MAX)
                {
                    // チェンジファイル番号
                    this.transportDataCount = 0;
                }

                // Names are the prefix plus a five-digit counter. With the defaults the first save
                // goes to .\TransportCache\Transport00000.tmp, and after Transport99999.tmp the
                // counter resets to 0 at LIST_MAX, so the 100001st save reuses Transport00000.tmp.
                string data_file = Path.Combine(saveFolder, string.Format("{0}{1:d5}.tmp", saveFileName, this.transportDataCount));
                // ファイルを作成する
                this._loggingNet.Debug("TransportDataSave" + string.Format("(ファイル作成：{0})", data_file));
                try
                {
                    // The folder is created on demand, so a newly set SaveFolder works without any
                    // setup.
                    DirectoryInfo di = new DirectoryInfo(this.saveFolder);
                    if (!di.Exists)
                    {
                        this._loggingNet.Debug("TransportDataSave" + string.Format("(【フォルダ作成：{0}】)", this.saveFolder));
                        di.Create();
                    }
                    // FileMode.Create truncates an existing file of the same name.
                    using (FileStream fs = new FileStream(data_file, FileMode.Create, FileAccess.Write))
                    {
                        WriteTransportData(fs, transport);
                    }
                }
                catch (Exception e)
                {
                    // A failure to create the folder or write the file is logged with the name of
                    // the throwing method and reported as false. The list and counter stay as they
                    // were, so nothing is queued.
                    string memberName = "";
                    MethodBase mb = e.TargetSite;
                    if (mb != null)
                    {
                        memberName = mb.Name;
                    }
                    this._loggingNet.Error("TransportDataSave " + memberName + e.ToString());
                    return false;
                }

                // ファイルをリストに登録する
                this.transportDataList.AddLast(data_file);
                // The counter advances only after a successful write, so a failed save reuses the
                // same number next time.
                ++this.transportDataCount;
            }

            // 排他終了
            return true;
        }

        /// <summary>
        /// トランスポートデータを取得する
        /// </summary>
        public TransportData TransportDataRead()
        {
            // Exceptions from opening or reading the file are not caught in this method and reach
            // the caller.
            TransportData transport = null;

            // 排他開始
            lock (this)
            {
                // ファイルリストが空の場合
                if (this.transportDataList.Count == 0)
                {
                    // 指定インデックスの情報を渡却
                    return null;
                }

                // ファイルを開く
                this._loggingNet.Debug("TransportDataRead" + string.Format("(ファイル読み込み：{0})", this.transportDataList.First.Value));
                // Reads the oldest entry but leaves it in the list; repeated calls return the same
                // data until DeleteTransportData removes it.
                using (FileStream fs = new FileStream(this.transportDataList.First.Value, FileMode.Open, FileAccess.Read))
                {
                    transport = ReadTransportData(fs);
                }
            }

            // 排他終了
            return transport;
        }

        /// <summary>
        /// トランスポートデータを削除する
        /// </summary>
        public bool DeleteTransportData()
        {
            // Stays empty in the warning when the list is empty, because First is then null and
            // reading its Value throws before fileName is set.
            string fileName = string.Empty;
            try
            {
                // 排他開始
                lock (this)
                {
                    // The entry leaves the list before its file is deleted. If File.Delete throws,
                    // the file stays on disk but is no longer queued, and false is returned.
                    fileName = this.transportDataList.First.Value;

                    // ファイルをリストから削除する
                    this.transportDataList.RemoveFirst();

                    // ファイルをサーバローカルファイルから削除する
                    File.Delete(fileName);
                }

                // 排他終了
            }
            catch
            {
                // Reached both for an empty list and for a failed delete.
                this._loggingNet.Warning("DeleteTransportData" + string.Format("(ファイル削除失敗：{0})", fileName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// 保管済みトランスポートデータをクリアーする
        /// </summary>
        public void ClearTransportData()
        {
            // 排他開始
            lock (this)
            {
                // 保存ファイルを削除
                foreach (string fileName in this.transportDataList)
                {
                    // Each delete failure is ignored so the remaining files are still tried and
                    // the list is cleared either way.
                    try
                    {
                        // ファイルをサーバローカルファイルから削除する
                        File.Delete(fileName);
                    }
                    catch
                    {
                    }
                }

                // リストをクリアする
                this.transportDataList.Clear();
            }

            // 排他終了
        }

        /// <summary>
        /// トランスポートデータをストリームに書き込む
        /// </summary>
        private static void WriteTransportData(Stream stream, TransportData transport)
        {
            // The writer is not disposed here; the caller's using block closes the underlying
            // stream.
            BinaryWriter writer = new BinaryWriter(stream);
            // The record layout, read back in the same order by ReadTransportData, is: channel as
            // Int64, address array, except array, dataSize as UInt32, then the sendData length as
            // Int32 followed by its bytes.
            writer.Write(transport.channel.ToInt64());
            WriteStringArray(writer, transport.address);
            WriteStringArray(writer, transport.except);
            writer.Write(transport.dataSize);
            // A length of -1 marks a null sendData, so it reads back as null rather than as an
            // empty array. dataSize is stored separately and need not equal this length.
            writer.Write(transport.sendData != null ? transport.sendData.Length : -1);
            if (transport.sendData != null)
            {
                writer.Write(transport.sendData);
            }
            // Pushes everything written to the stream before the caller closes it.
            writer.Flush();
        }

        /// <summary>
        /// トランスポートデータをストリームから読み込む
        /// </summary>
        private static TransportData ReadTransportData(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            TransportData transport = new TransportData();
            // Restores the channel from the 64-bit value that WriteTransportData stored.
            transport.channel = new IntPtr(reader.ReadInt64());
            transport.address = ReadStringArray(reader);
            transport.except = ReadStringArray(reader);
            transport.dataSize = reader.ReadUInt32();
            int length = reader.ReadInt32();
            // A negative length restores null. BinaryReader.ReadBytes returns fewer bytes than
            // requested if the file ends early.
            transport.sendData = length >= 0 ? reader.ReadBytes(length) : null;
            return transport;
        }

        /// <summary>
        /// 文字列配列を書き込む
        /// </summary>
        private static void WriteStringArray(BinaryWriter writer, string[] values)
        {
            // A count of -1 stands for a null array. Each element then gets a presence flag so
            // null entries survive: {"a", null} is written as count 2, true, "a", false.
            writer.Write(values != null ? values.Length : -1);
            if (values == null)
            {
                return;
            }
            foreach (string value in values)
            {
                writer.Write(value != null);
                if (value != null)
                {
                    // BinaryWriter.Write(string) puts a 7-bit encoded length before the UTF-8
                    // bytes, which is the form ReadString expects.
                    writer.Write(value);
                }
            }
        }

        /// <summary>
        /// 文字列配列を読み込む
        /// </summary>
        private static string[] ReadStringArray(BinaryReader reader)
        {
            int length = reader.ReadInt32();
            // A negative count restores a null array, matching WriteStringArray.
            if (length < 0)
            {
                return null;
            }
            string[] values = new string[length];
            for (int i = 0; i < length; i++)
            {
                // A false flag restores a null element in that slot.
                values[i] = reader.ReadBoolean() ? reader.ReadString() : null;
            }
            return values;
        }
    }
}
