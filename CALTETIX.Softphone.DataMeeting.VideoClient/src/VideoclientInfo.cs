/*
 * Describes one remote participant: the IP address, the control to show video in, the video info
 * and the SSRC used when a destination is specified. VideoReceiver.AddReceiver accepts it only
 * when IsValidate passes.
 */
using System.Net;
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// 受信者情報
    /// </summary>
    class VideoClientInfo
    {
        /// <summary>
        /// uint.MaxValue means no SSRC has been assigned; IsValidate treats it as incomplete.
        /// </summary>
        private uint _mySSRC = uint.MaxValue;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VideoClientInfo()
        {
        }

        /// <summary>
        /// IPアドレス
        /// </summary>
        public IPAddress IpAddress
        {
            get { return _ipAddress; }
            set { _ipAddress = value; }
        }
        /// <summary>
        /// 表示先コントロール
        /// </summary>
        public Control Control
        {
            get { return _control; }
            set { _control = value; }
        }
        /// <summary>
        /// 映像情報
        /// </summary>
        public VideoInfo VideoInfo
        {
            get { return _videoInfo; }
            set { _videoInfo = value; }
        }
        /// <summary>
        /// Destを指定する方用のSSRC
        /// </summary>
        public uint MySSRC
        {
            get { return _mySSRC; }
            set { _mySSRC = value; }
        }
        /// <summary>
        /// 追加フラグ
        /// </summary>
        public bool Appended
        {
            get { return _Appended; }
            set { _Appended = value; }
        }

        /// <summary>
        /// Valid only when the address, video info and control are all non-null and MySSRC has been
        /// set. Appended is not checked.
        /// </summary>
        public bool IsValidate()
        {
            if((_ipAddress != null) && (_videoInfo != null) && (_control != null)  && (_mySSRC != uint.MaxValue))
            {
                return true;
            }
            return false;
        }
        #region メンバ変数
        IPAddress _ipAddress;
        Control _control;
        VideoInfo _videoInfo;
        bool _Appended;
        #endregion
    }
}
