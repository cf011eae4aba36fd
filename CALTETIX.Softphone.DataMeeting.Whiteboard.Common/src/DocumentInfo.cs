/*
 * Holds the descriptive fields of one whiteboard document, which can be filled in three ways: the
 * parameterless constructor chains to the full one with empty strings and a page count of 0, the
 * full constructor sets seven fields, and Copy overwrites this instance with all eight values of
 * another. ToString yields the document name.
 */
using System;
using CALTETIX.Softphone.DataMeeting.Common;


namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// 資料情報クラス
    /// </summary>
    public class DocumentInfo : SerializableData
    {
        /// <summary>
        /// GID
        /// </summary>
        public string GId = string.Empty;

        /// <summary>
        /// ドキュメントID
        /// </summary>
        public string DocId = string.Empty;

        /// <summary>
        /// ドキュメント名
        /// </summary>
        public string DocName = string.Empty;

        /// <summary>
        /// 資料属性
        /// </summary>
        public string Attribute = string.Empty;

        /// <summary>
        /// ファイルの総ページ数
        /// </summary>
        public int TotalPageNum;

        /// <summary>
        /// 登録者ID
        /// </summary>
        public string RegistUserId = string.Empty;

        /// <summary>
        /// ドキュメント種別
        /// </summary>
        public DocumentType Type;

        /// <summary>
        /// 元ドキュメント
        /// </summary>
        public string BaseDocument = string.Empty;

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public DocumentInfo()
            : this(string.Empty, string.Empty, string.Empty, string.Empty, 0, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// Sets every field except Type, which keeps the default value of DocumentType; use Copy or
        /// assign Type afterwards when it matters.
        /// </summary>
        public DocumentInfo(string gId, string docId, string docName, string attribute, int totalPageNum, string registUserId, string baseDocument)
        {
            this.GId = gId;
            this.DocId = docId;
            this.DocName = docName;
            this.Attribute = attribute;
            this.TotalPageNum = totalPageNum;
            this.RegistUserId = registUserId;
            this.BaseDocument = baseDocument;
        }

        /// <summary>
        /// DocumentInfoを格納する
        /// </summary>
        /// <param name="docInfo"></param>
        public void Copy(DocumentInfo docInfo)
        {
            // Copies field by field into the existing instance, so references already held to this
            // object see the new values; a null docInfo throws NullReferenceException at this
            // first access.
            this.GId = docInfo.GId;
            this.DocId = docInfo.DocId;
            this.Attribute = docInfo.Attribute;
            this.DocName = docInfo.DocName;
            this.RegistUserId = docInfo.RegistUserId;
            this.TotalPageNum = docInfo.TotalPageNum;
            this.Type = docInfo.Type;
            this.BaseDocument = docInfo.BaseDocument;
        }

        /// <summary>
        /// An empty DocName yields an empty string.
        /// </summary>
        public override string ToString()
        {
            return this.DocName;
        }
    }
}
