using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
    /// <summary>
    /// ページ情報
    /// </summary>
    public class PageInfo : SerializableData
    {
        #region フィールド

        /// <summary>
        /// グループID
        /// </summary>
        public string GId = string.Empty;

        /// <summary>
        /// 資料ID
        /// </summary>
        public string DocId = string.Empty;

        /// <summary>
        /// ページ番号
        /// </summary>
        public int PageNum;

        #endregion

        #region メソッド

        /// <summary>
        ///コンストラクタ 
        /// </summary>
        public PageInfo()
            :this(string.Empty, string.Empty, 0)
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="gId">グループID</param>
        /// <param name="docId">資料ID</param>
        /// <param name="pageNum">ページ番号</param>
        public PageInfo(string gId, string docId, int pageNum)
        {
            // Values are stored as given; null IDs are not replaced with empty strings.
            GId = gId;
            DocId = docId;
            PageNum = pageNum;
        }

        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="pageInfo"></param>
        public PageInfo(PageInfo pageInfo)
        {
            // A null argument throws NullReferenceException. Strings are immutable, so sharing
            // them gives an independent copy.
            GId = pageInfo.GId;
            DocId = pageInfo.DocId;
            PageNum = pageInfo.PageNum;
        }

        /// <summary>
        /// 文字列化する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Group "5", document "7", page 3 gives "GID[5] DocID[7] PageNum[3]".
            return string.Format("GID[{0}] DocID[{1}] PageNum[{2}]", GId, DocId, PageNum);
        }

        #endregion
    }

}
