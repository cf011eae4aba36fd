using CALTETIX.Softphone.DataMeeting.Common;

namespace CALTETIX.Softphone.DataMeeting.Whiteboard
{
	/// <summary>
	/// オブジェクト重ね順
	/// </summary>
	public enum MoveType
    {
		/// <summary>
        /// 最上位へ
        /// </summary>
        Top,

        /// <summary>
        /// 一つ上へ
        /// </summary>
        Upper,

        /// <summary>
        /// 一つ下へ
        /// </summary>
        Lower,

        /// <summary>
        /// 最下位へ
        /// </summary>
        Bottom
    }
}
