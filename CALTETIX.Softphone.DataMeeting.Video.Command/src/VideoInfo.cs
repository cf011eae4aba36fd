/*
 * Holds one user's phone number, port and SSRC. A value of uint.MaxValue in either numeric field
 * means that field has not been set.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    [Serializable()]
    public class VideoInfo
    {
        /// <summary>
        /// Both numeric fields start at uint.MaxValue, so a real port or SSRC of that value would
        /// read as unset.
        /// </summary>
        private uint _port = uint.MaxValue;
        private uint _ssrc = uint.MaxValue;
        private string _phoneNo;
        public uint SSRC
        {
            set
            {
                this._ssrc = value;
            }
            get
            {
                return this._ssrc;
            }
        }
        public uint Port
        {
            set
            {
                this._port = value;
            }
            get
            {
                return this._port;
            }
        }
        public string PhoneNo
        {
            set 
            {
                this._phoneNo = value;
            }
            get
            {
                return this._phoneNo;
            }
        }
        /// <summary>
        /// True only when all three fields are set. For example, port 5000 with SSRC still at
        /// uint.MaxValue gives false.
        /// </summary>
        public bool IsValidate()
        {
            if (_phoneNo != null &&
                _port != uint.MaxValue &&
               _ssrc != uint.MaxValue)
                return true;
            return false;
        }
    }
}
