/*
 * Holds one participant's phone number, user name, attendee type, phone status, data-meeting
 * status, owner flag and IP address as plain read/write properties over private fields, with no
 * validation or change notification.
 */
using System;

namespace CALTETIX.Softphone.DataMeeting.Video
{
    public class UserInfo
    {
        private string phoneNumber;     //電話番号
        private string userName;        //ユーザ名
        private AttendeeType attendeeType;//資料会議参加者種別
        private PhoneStatus phoneStatus;//電話状態
        private DataMeetingStatus dataMeetingStatus;//資料会議状態
        private bool owner;             //資料会議側
        private string ipAddress;       //ローカル側IPアドレス

        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { phoneNumber = value; }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public AttendeeType AttendeeType
        {
            get { return attendeeType; }
            set { attendeeType = value; }
        }

        public PhoneStatus PhoneStatus
        {
            get { return phoneStatus; }
            set { phoneStatus = value; }
        }


        public DataMeetingStatus DataMeetingStatus
        {
            get { return dataMeetingStatus; }
            set { dataMeetingStatus = value; }
        }

        public bool Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        public string IPAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }

        /// <summary>
        /// A new instance starts with empty strings rather than null, Guest, Call,
        /// EnableDataMeeting and owner false. A setter can still store null, so code reading these
        /// strings must not assume the constructor's empty values survive.
        /// </summary>
        public UserInfo()
        {
            this.phoneNumber = String.Empty;
            this.userName = String.Empty;
            this.attendeeType = AttendeeType.Guest;
            this.phoneStatus = PhoneStatus.Call;
            this.dataMeetingStatus = DataMeetingStatus.EnableDataMeeting;
            this.owner = false;
            this.ipAddress = String.Empty;
        }
    }
}
