/*
 * Helpers for saving whiteboard documents through a Windows Forms SaveFileDialog.
 * SetSaveFileFilter proposes a name via GetSaveFileName, stores the document in the dialog's Tag,
 * and picks the default extension and filter from the document's attribute and type.
 * GetSaveFileName appends ".ppt" when the name has no dot and shortens the name so the full path
 * stays below 260 characters. CheckSaveFiles rejects a batch in which any target equals its
 * document's base document. SaveDocumentInfo bundles a document, its target path and the cache
 * entries to write.
 */
using System;
using CALTETIX.Softphone.DataMeeting.Common;
using System.Windows.Forms;
using System.IO;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// ファイル保存時に使用する便利メソッドを提供します。
    /// </summary>
    public static class SaveFileUtil
    {
        /// <summary>
        /// PowerPoint用のエクステンション
        /// </summary>
        public const string SAVEEXTENSION_POWERPOINT = ".ppt";
        
        /// <summary>
        /// SaveFileDialogで使用するフォーマット
        /// </summary>
        private const string SAVEFILE_FILTER_FORMAT = "{0}(*{1})|*{1}||";

        /// <summary>
        /// パスの最大文字数
        /// </summary>
        private const int MAX_PATH = 260;
       
        /// <summary>
        /// キャッシュ上の資料ベースとなっているファイルに、
        /// 保存したいファイルが上書きされていないかどうかの確認を行います。
        /// </summary>
        /// <param name="saveInfos">保存情報</param>
        /// <returns>ベースとなっているファイルへの上書きが存在しないならtrue、している場合はfalse</returns>
        public static bool CheckSaveFiles(SaveDocumentInfo[] saveInfos)
        {
            // Stops at the first match using exact, case-sensitive string equality. An empty array
            // returns true.
            foreach( SaveDocumentInfo info in saveInfos)
            {
                if (info.FileName.Equals(info.SaveDocInfo.BaseDocument))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 保存するファイルのフィルタを設定する。
        /// </summary>
        /// <param name="docInfo">フィルタを作る資料</param>
        /// <param name="saveFileDialog">フィルタを設定するファイルダイアログ</param>
        public static void SetSaveFileFilter( DocumentInfo docInfo, ref SaveFileDialog saveFileDialog )
        {
            // initialDirectoryも既に設定されている前提！
            string gettedFileName = GetSaveFileName(saveFileDialog.InitialDirectory, docInfo.DocName);
            saveFileDialog.FileName = gettedFileName;
            // Tag holds the document so that code handling the dialog can get it back.
            saveFileDialog.Tag = docInfo;

            // ファイル名から拡張子(.付き)を取得するためのもの
            FileInfo fileInfo = new FileInfo(Path.Combine(saveFileDialog.InitialDirectory, gettedFileName));
            // The extension is taken without its dot; for example "report.doc" gives "doc".
            string extension = fileInfo.Extension.Trim('.');

            // Whiteboard documents are always offered as .ppt; PowerPoint and Word documents keep
            // their own extension, and any other type throws.
            if( DocumentAttribute.WHITEBOARD.Equals(docInfo.Attribute) )
            {
                saveFileDialog.DefaultExt = SAVEEXTENSION_POWERPOINT;
                // With a label L this gives the filter "L(*.ppt)|*.ppt||".
                saveFileDialog.Filter = string.Format( SAVEFILE_FILTER_FORMAT, 
                    MessageUtil.GetMessageString("2_3_8_0_Whiteboard_Register_PPT"), SAVEEXTENSION_POWERPOINT );
            }
            else if (DocumentType.PowerPoint.Equals(docInfo.Type))
            {
                saveFileDialog.DefaultExt = extension;
                saveFileDialog.Filter = string.Format(SAVEFILE_FILTER_FORMAT,
                    MessageUtil.GetMessageString("2_3_8_0_Whiteboard_Register_PPT"), extension);
            }
            else if (DocumentType.Word.Equals(docInfo.Type))
            {
                saveFileDialog.DefaultExt = extension;
                saveFileDialog.Filter = string.Format(SAVEFILE_FILTER_FORMAT,
                    MessageUtil.GetMessageString("2_3_8_0_Whiteboard_Register_Word"), extension);
            }
            else
            {
                throw new InvalidOperationException("Invalid document to save selected.");
            }
        }

        /// <summary>
        /// 保存ファイルを取得する。
        /// </summary>
        /// <param name="directory">資料が存在するフォルダ</param>
        /// <param name="file">保存するファイル名</param>
        /// <returns>保存ファイル名</returns>
        public static string GetSaveFileName( string directory, string file )
        {
            string ret = file;

            // Any dot counts as an extension. For example, "memo" becomes "memo.ppt", but "v1.2"
            // is left unchanged.
            int index = file.LastIndexOf('.');
            if( index < 0)
            {
                // エクステンションがない
                ret = file + SAVEEXTENSION_POWERPOINT;
            }

            // Path全体の最大数は260文字
            string fileName = Path.Combine(directory, ret);
            // Example: a 250-character directory plus "report.doc" makes 261 characters. The last
            // '\' is at 250 and ext is ".doc", so length = 260-251-4-1 = 4 and the result is
            // "repo.doc". If the directory leaves no room, length goes negative and Substring
            // throws.
            if (fileName.Length >= MAX_PATH)
            {
                // ディレクトリ部分の長さ
                int fileNameLength = fileName.LastIndexOf('\\');
                // 拡張子
                string ext = fileName.Substring(fileName.LastIndexOf('.'));

                // 拡張子以外の文字でとれるのは「最大文字数 - ディレクトリ部分の長さ - 拡張子の長さ - 1(\のスペース)」
                int length = (MAX_PATH - (fileNameLength + 1) - ext.Length - 1);


                ret = file.Substring(0, length) + ext;
            }
           
            return ret;
        }
    }

    /// <summary>
    /// 保存資料情報
    /// </summary>
    public class SaveDocumentInfo
    {
        /// <summary>
        /// 保存資料情報
        /// </summary>
        public DocumentInfo SaveDocInfo;

        /// <summary>
        /// 資料の保存先パス
        /// </summary>
        public string FileName = string.Empty;

        /// <summary>
        /// 保存対象キャッシュリスト
        /// </summary>
        public CacheInfo[] CacheList = new CacheInfo[0];

        /// <summary>
        /// ファイル名を出力する。
        /// </summary>
        /// <returns>ファイル名</returns>
        public override string ToString()
        {
            // FullName resolves a relative FileName against the current directory; an empty
            // FileName makes the FileInfo constructor throw.
            FileInfo info = new FileInfo(FileName);
            return info.FullName;
        }
    } 
}
