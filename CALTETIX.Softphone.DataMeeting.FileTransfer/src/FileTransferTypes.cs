using System;
using System.Collections.Generic;
#if DOTNET1
#else
using System.Linq;
#endif
using CALTETIX.Softphone.DataMeeting.Common;
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.FileTransfer
{
    public struct FileExtension
    {
        public FileExtension(string[] extensions, string filterText)
        {
            this.Extensions = extensions;
            this.FilterText = filterText;
        }
        public string[] Extensions;
        public string FilterText;
    }

    public class FileExtensionList
    {
        private List<FileExtension> fileExtList;

        public FileExtensionList(FileExtension[] fileExtension)
        {
            this.fileExtList = new List<FileExtension>(fileExtension);
        }

        public int Count
        {
            get { return fileExtList.Count;}
        }

        public FileExtension this[int index]
        {
            get { return fileExtList[index];}
        }

        public string[] GetExtensionList()
        {
            List<string> extensions = new List<string>();

            foreach (FileExtension fileExt in fileExtList)
            {
                foreach (string ext in fileExt.Extensions)
                {
                    extensions.Add(ext);
                }
            }

            return extensions.ToArray();
        }

        public int FindExtension(string extensionName)
        {
            for (int i = 0; i < fileExtList.Count; i++)
            {
                FileExtension fileExt = fileExtList[i];
                foreach (string ext in fileExt.Extensions)
                {
                    if (ext.ToLower() == extensionName.ToLower())
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }

    //ファイル送信開始を知らせるデリゲート
    public delegate void FileTransferToSphone_SendStart(
        long transID,
        string[] address);

    //ファイル送信をすべて終了したことを知らせるデリゲート
    public delegate void FileTransferToSphone_SendCompleted(
        long transID,
        string[] address,
        string[] filePath);

    //送信したファイルをキャンセルしたことを知らせるデリゲート
    public delegate void FileTransferToSphone_SendCanceled(
        long transID,
        string[] address);

    //ファイル受信開始を知らせるデリゲート
    public delegate void FileTransferToSphone_ReceiveStart(
        string senderAddr,
        long transID);

    //ファイル受信をすべて終了したことを知らせるデリゲート
    public delegate void FileTransferToSphone_ReceiveCompleted(
        string senderAddr,
        long transID,
        string[] fileName);

    //受信したファイルをキャンセルしたことを知らせるデリゲート
    public delegate void FileTransferToSphone_ReceiveCanceled(
        string senderAddr,
        long transID);

    //ファイル送信開始を知らせるデリゲート
    public delegate void FileTransferToSphone_MemberSendStart(
  string senderAddr,
  long transID);

    //ファイル送信をすべて終了したことを知らせるデリゲート
    public delegate void FileTransferToSphone_MemberSendEnd(
        string senderAddr,
        long transID);

    //保存時のファイル名が変更された場合に「受信通知ダイアログ」から情報を渡すためのデータ保持クラス
    public struct RecvNoticeDlgResult
    {
        public FileTransferInfo TransInfo;          //ファイル送受信情報を格納するオブジェクト
        public bool SaveFileFlag;        //ファイル保存するならtrue
        public bool OpenSavedFlag;       //ファイル開くならtrue
        public string SaveFolderPath;
        public string[] SaveFileNames;
        public string[] RecvFileNames;
        public string[] RecvFailureFileNames;
    }

    //「受信通知ダイアログ」に渡すデータ保持クラス
    public struct RecvNoticeDlgParam
    {
        public FileTransferInfo TransInfo;          // ファイル送受信情報を格納するオブジェクト
        public string SenderName;    //送信者の表示名
        public string[] SuccessFiles;    //受信に成功したファイル
        public string[] FailureFiles;  //受信に失敗したファイル
        public string DefSaveFolder;  //ファイル保存を行うデフォルトフォルダ
    }

    //ファイル受信通知ダイアログ内のファイル保存ボタンをクリックしたことを知らせるデリゲート
    public delegate void RecvNoticeDlg_SaveReceivedFiles(RecvNoticeDlgResult result);

    //ファイル受信通知ダイアログ内のファイルを開くボタンをクリックしたことを知らせるデリゲート
    public delegate void RecvNoticeDlg_ThrowReceivedFiles(RecvNoticeDlgResult result);

    /// <summary>
    /// 保存後メッセージダイアログの開く・閉じるが返っていることを知らせるデリゲート
    /// </summary>
    public delegate void RecvSavedDlg_OpenSavedFiles(string[] savedFilesList);

}
