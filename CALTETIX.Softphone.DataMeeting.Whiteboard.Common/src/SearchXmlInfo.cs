namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	/// <summary>
	/// Xmlから情報を取得するときの構造体
	/// </summary>
	public struct SearchXmlInfo
	{
		/// <summary>
		/// 表示順
		/// </summary>
		public int Sequence;

		/// <summary>
		/// ユーザ識別ID
		/// </summary>
		public string UserId;

		/// <summary>
		/// 資料中での一意のオブジェクトID
		/// </summary>
		public uint DrawId;

		/// <summary>
		/// 描画区分
		/// </summary>
		public int Mode;
    }
}
