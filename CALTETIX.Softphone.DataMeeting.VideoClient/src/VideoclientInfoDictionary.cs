/*
 * Keeps VideoClientInfo entries by phone number and fills them in piece by piece under a lock on
 * the dictionary. Every entry's MySSRC is stamped from the dictionary-wide value each time it is
 * updated. SetVideoInfo returns the entry only once it is complete, so a caller can pass it
 * straight on to AddReceiver.
 */
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    /// <summary>
    /// 送受信用受信者情報
    /// </summary>
    class VideoClientInfoDictionary : Dictionary<string, VideoClientInfo>
    {
        /// <summary>
        /// Shared SSRC copied into each entry by SetVideoInfo; uint.MaxValue means unset.
        /// </summary>
        private uint _mySSRC = uint.MaxValue;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VideoClientInfoDictionary()
        {

        }

        /// <summary>
        /// Destを指定するときに使用するMySSRCの値
        /// </summary>
        public uint MySSRC
        {
            get { return _mySSRC; }
            set { _mySSRC = value; }
        }

        /// <summary>
        /// Destを指定するときに使用するMySSRCの値をクリアする。
        /// </summary>
        public void ResetMySSRC()
        {
            // Entries already stored keep their old MySSRC until SetVideoInfo touches them again.
            _mySSRC = uint.MaxValue;
        }

        /// <summary>
        /// リストへの追加・更新を排他制御する。
        /// </summary>
        /// <param name="phoneNo"></param>
        /// <param name="ipAddress"></param>
        /// <param name="control"></param>
        /// <param name="videoInfo"></param>
        internal VideoClientInfo SetVideoInfo(string phoneNo, string ipAddress, Control control, VideoInfo videoInfo)
        {
            VideoClientInfo info = null;
            // Locks the dictionary itself, so concurrent SetVideoInfo calls cannot both add the
            // same phone number.
            lock (this)
            {
                info = null;
                if (ContainsKey(phoneNo))
                {
                    info = this[phoneNo];
                    // On update, only the non-null arguments overwrite fields; an invalid address
                    // string makes IPAddress.Parse throw, and the lock is released as the
                    // exception leaves.
                    if (ipAddress != null)
                    {
                        info.IpAddress = IPAddress.Parse(ipAddress);
                    }
                    if (control != null)
                    {
                        info.Control = control;
                    }
                    if (videoInfo != null)
                    {
                        info.VideoInfo = videoInfo;
                    }
                    // MySSRC is overwritten on every update, even when no other argument changed.
                    info.MySSRC = _mySSRC;
                }
                else
                {
                    info = new VideoClientInfo();
                    if (ipAddress != null)
                    {
                        info.IpAddress = IPAddress.Parse(ipAddress);
                    }
                    // A new entry takes control and videoInfo as given, null included, and is
                    // added whether or not it is complete yet.
                    info.Control = control;
                    info.VideoInfo = videoInfo;
                    info.MySSRC = _mySSRC;
                    Add(phoneNo, info);
                }
                // Example: a first call without a control stores the entry and returns null; a
                // later call that supplies the control returns the now-complete entry, provided
                // MySSRC is set.
                if (info.IsValidate())
                {
                    return info;
                }
                return null;
            }
        }

    }
}
