/*
 * Wraps one native drawing-XML instance from DrawXmlAPI.dll: the constructor asks the library for
 * an instance number and keeps it in id, and each public method forwards that number plus its own
 * arguments to the matching export. Loading, updating, searching, merging, reordering and deleting
 * all act on that single native instance, so each call sees the effects of earlier ones. Methods
 * that return text first ask the library for the current XML length, which sizes a StringBuilder
 * the library fills. The bool results of the native calls are dropped, so a failed load, save or
 * update gives the caller no sign.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard 
{
    /// <summary>
    /// 図形xml操作クラス
    /// </summary>
    public class DrawXmlControl : IDisposable
    {
        /// <summary>
        /// Returns the number that identifies the new native instance; every other export takes it
        /// as its first argument.
        /// </summary>
        [DllImport("DrawXmlAPI.dll")]
        private static extern int CreateDrawXmlControl();

        [DllImport("DrawXmlAPI.dll")]
        private static extern bool DestroyDrawXmlControl(int id);

        [DllImport("DrawXmlAPI.dll")]
        private static extern bool Load(int id, string path);

        [DllImport("DrawXmlAPI.dll")]
        private static extern bool LoadXml(int id, string xml);

        [DllImport("DrawXmlAPI.dll")]
        private static extern bool Save(int id, string path);
        
        [DllImport("DrawXmlAPI.dll")]
        private static extern int GetXmlLength(int id);

        [DllImport("DrawXmlAPI.dll")]
        private static extern void GetXml(int id, ref StringBuilder xml);

        [DllImport("DrawXmlAPI.dll")]
        private static extern bool UpdateDrawElement(int id, string path, bool replaceElement);

        [DllImport("DrawXmlAPI.dll")]
        private static extern bool UpdateDrawElementXml(int id, string xml, bool replaceElement);
        
        [DllImport("DrawXmlAPI.dll")]
        private static extern bool DeleteDrawElement(int id, SearchXmlInfo info);

        [DllImport("DrawXmlAPI.dll")]
        private static extern int GetDrawElementCount(int id, SearchXmlInfo info);

        [DllImport("DrawXmlAPI.dll")]
        private static extern bool SearchDrawElement(int id, SearchXmlInfo info, ref StringBuilder xml);

        [DllImport("DrawXmlAPI.dll")]
        private static extern bool DeleteAllElement(int id);

        [DllImport("DrawXmlAPI.dll")]
        private static extern bool MargeDrawElement(int id, string append, string userid, ref StringBuilder result);

        [DllImport("DrawXmlAPI.dll")]
        private static extern bool MoveDrawElement(int id, string xml, MoveType type);

        /// <summary>
        /// Instance number from CreateDrawXmlControl, set only in the constructor and passed to
        /// every native call.
        /// </summary>
        private int id;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DrawXmlControl()
        {
            id = CreateDrawXmlControl();
        }

        /// <summary>
        /// デストラクタです。
        /// </summary>
        ~DrawXmlControl()
        {
            // Runs only when Dispose was never called, because Dispose suppresses finalization.
            Dispose();
        }

        /// <summary>
        /// パスからxmlファイルをロードします。
        /// </summary>
        /// <param name="path">xmlファイルへのパス</param>
        public void Load(string path)
        {
            // The int first argument selects the extern overload, so this is a native call and not
            // recursion into this method.
            Load(id, path);
        }

        /// <summary>
        /// テキストからxmlファイルをロードします。
        /// </summary>
        /// <param name="xml">xmlテキスト</param>
        public void LoadXml(string xml)
        {
            LoadXml(id, xml);
        }

        /// <summary>
        /// 図形を保存します。
        /// </summary>
        /// <param name="path">保存するパス</param>
        public void Save(string path)
        {
            Save(id, path);
        }

        /// <summary>
        /// xmlをかえします。
        /// </summary>
        /// <returns>xml</returns>
        public string GetXml()
        {
            // Capacity comes from the library's own length count; for example, a 1200-character
            // document gives a 1200-character buffer for GetXml to fill.
            int length = GetXmlLength(id);
            StringBuilder xml = new StringBuilder(length);
            GetXml(id, ref xml);
            return xml.ToString();
        }

        /// <summary>
        /// 描き情報情報が入ったXmlファイルの上書きを行います。
        /// </summary>
        /// <param name="path">上書きに使用したいXMLファイルのパス</param>
        public void UpdateDrawElement(string path)
        {
            // The single-argument overloads pass true for replaceElement.
            UpdateDrawElement(path, true);
        }

        /// <summary>
        /// 描き情報情報が入ったXmlファイルの上書きを行います。
        /// </summary>
        /// <param name="path">上書きに使用したいXMLファイルのパス</param>
        public void UpdateDrawElement(string path, bool replaceElement)
        {
            UpdateDrawElement(id, path, replaceElement);
        }

        /// <summary>
        /// 描き情報情報が入ったXmlテキストで上書きを行います。
        /// </summary>
        /// <param name="xml">上書きに使用したいXMLテキスト</param>
        public void UpdateDrawElementXml(string xml)
        {
            UpdateDrawElementXml(xml, true);
        }

        /// <summary>
        /// 描き情報情報が入ったXmlテキストで上書きを行います。
        /// </summary>
        /// <param name="xml">上書きに使用したいXMLテキスト</param>
        public void UpdateDrawElementXml(string xml, bool replaceElement)
        {
            UpdateDrawElementXml(id, xml, replaceElement);
        }

        /// <summary>
        /// 条件に合う描き情報を削除します。
        /// </summary>
        /// <param name="info">検索条件</param>
        public void RemoveDrawEleemnt(SearchXmlInfo info)
        {
            DeleteDrawElement(id, info);
        }

        /// <summary>
        /// 条件に合う描き情報の数を返します。
        /// </summary>
        /// <param name="info">検索条件</param>
        public int GetDrawElementCount(SearchXmlInfo info)
        {
            return GetDrawElementCount(id, info);
        }

        /// <summary>
        /// 条件に合う描き情報を検索します。
        /// </summary>
        /// <param name="info">検索条件</param>
        public string SearchDrawElement(SearchXmlInfo info)
        {
            // The buffer capacity is the whole document's XML length, not a size derived from the
            // search condition.
            int length = GetXmlLength(id);
            StringBuilder result = new StringBuilder(length);
            SearchDrawElement(id, info, ref result);
            return result.ToString();
        }

        /// <summary>
        /// 描き情報情報を全クリア
        /// </summary>
        public void RemoveAllElement()
        {
            DeleteAllElement(id);
        }

        /// <summary>
        /// マージを行います。
        /// </summary>
        /// <param name="append">次登録する描画要素</param>
        /// <returns>xml</returns>
        public string MargeDrawElement(string append)
        {
            // Merges with an empty user ID.
            return MargeDrawElement(append, string.Empty);
        }

        /// <summary>
        /// マージを行います。
        /// </summary>
        /// <param name="append">次登録する描画要素</param>
        /// <param name="userid">ユーザーID</param>
        /// <returns>xml</returns>
        public string MargeDrawElement(string append, string userid)
        {
            // Capacity allows for the current document plus the appended text; for example, 1200 +
            // 300 gives a 1500-character buffer for the merged result.
            int length = GetXmlLength(id) + append.Length;
            StringBuilder result = new StringBuilder(length);
            MargeDrawElement(id, append, userid, ref result);
            return result.ToString();
        }

        /// <summary>
        /// 要素の重なり順を移動させます。
        /// </summary>
        /// <param name="xml">移動させる要素</param>
        /// <param name="type">移動させる方向</param>
        public void MoveDrawElement(string xml, MoveType type)
        {
            MoveDrawElement(id, xml, type);
        }


        #region IDisposable メンバ

        /// <summary>
        /// 廃棄します。
        /// </summary>
        public void Dispose()
        {
            // Releases the native instance, then suppresses finalization so the finalizer does not
            // call Dispose a second time for this object.
            DestroyDrawXmlControl(id);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
