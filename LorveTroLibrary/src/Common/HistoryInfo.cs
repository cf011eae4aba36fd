/*
 * Bindable record of one call-history entry: direction, inside or outside line, time, number,
 * caller name, group and three answer flags. Every property setter stores the value and then
 * raises PropertyChanged through BaseEntity with the property's own name, so any attached handler
 * is told after each assignment. The class is marked serializable, as is its base, and a default
 * instance has null strings, zero bytes and DateTime.MinValue.
 */
using System;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// 历史通话记录信息
    /// </summary>
    [Serializable]
    public class HistoryInfo : BaseEntity
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        private string userID;

        /// <summary>
        /// 历史记录类型:0问来电,1为拨打
        /// </summary>
        private Byte callType;

        /// <summary>
        /// 是内线还是外线
        /// </summary>
        private Byte isInnerCall;

        /// <summary>
        /// 呼叫时间
        /// </summary>
        private DateTime callTime;

        /// <summary>
        /// 电话号码
        /// </summary>
        private string phoneNumber;

        /// <summary>
        /// 呼叫用户名
        /// </summary>
        private string callerName;

        /// <summary>
        /// 呼叫组名
        /// </summary>
        private string outsideGroup;


        /// <summary>
        /// 呼叫方系统ID
        /// </summary>
        private byte callerSystemID;

        /// <summary>
        /// 呼叫方话机分机号
        /// </summary>
        private string callerExtension;
        /// <summary>
        /// 是否应答该路来电：0-应答，1-未应答
        /// </summary>
        private byte answerIncomingFlag;

        /// <summary>
        /// 未应答该路来电:0-然后应答，1-始终不应答
        /// </summary>
        private byte notAnswerIncomingFlag;

        /// <summary>
        /// 通话中未应答:0-然后应答，1-始终不应答
        /// </summary>
        private byte talkingNotAnswerFlag;

        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserID
        {
            get { return userID; }
            set
            {
                // The event is raised unconditionally, even when the new value equals the stored
                // one.
                userID = value;
                // The string passed must equal the property name exactly, because it is the only
                // thing that identifies the changed property in PropertyChangedEventArgs.
                OnPropertyChanged(this, "UserID");
            }
        }

        /// <summary>
        /// 历史记录类型:0问来电,1为拨打
        /// </summary>
        public Byte CallType
        {
            get { return callType; }
            set
            {
                // No check limits the value to the documented 0 or 1; any byte is stored and
                // reported.
                callType = value;
                OnPropertyChanged(this, "CallType");
            }
        }

        /// <summary>
        /// 是内线还是外线
        /// </summary>
        public Byte IsInnerCall
        {
            get { return isInnerCall; }
            set
            {
                isInnerCall = value;
                OnPropertyChanged(this, "IsInnerCall");
            }
        }

        /// <summary>
        /// 呼叫时间
        /// </summary>
        public DateTime CallTime
        {
            get { return callTime; }
            set
            {
                // DateTime is a value type, so the stored time cannot be altered later through the
                // caller's variable.
                callTime = value;
                OnPropertyChanged(this, "CallTime");
            }
        }

        /// <summary>
        /// 电话号码
        /// </summary>
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set
            {
                // A null or empty number is accepted as is.
                phoneNumber = value;
                OnPropertyChanged(this, "PhoneNumber");
            }
        }

        /// <summary>
        /// 呼叫用户名
        /// </summary>
        public string CallerName
        {
            get { return callerName; }
            set
            {
                callerName = value;
                OnPropertyChanged(this, "CallerName");
            }
        }

        /// <summary>
        /// 呼叫组名
        /// </summary>
        public string OutsideGroup
        {
            get { return outsideGroup; }
            set
            {
                outsideGroup = value;
                OnPropertyChanged(this, "OutsideGroup");
            }
        }

        /// <summary>
        /// 呼叫方系统ID
        /// </summary>
        public byte CallerSystemID
        {
            get { return callerSystemID; }
            set
            {
                // Held as a single byte, so system IDs range from 0 to 255.
                callerSystemID = value;
                OnPropertyChanged(this, "CallerSystemID");
            }
        }

        /// <summary>
        /// 呼叫方话机分机号
        /// </summary>
        public string CallerExtension
        {
            get { return callerExtension; }
            set
            {
                callerExtension = value;
                OnPropertyChanged(this, "CallerExtension");
            }
        }

        /// <summary>
        /// 是否应答该路来电：０－应答，１－未应答
        /// </summary>
        public byte AnswerIncomingFlag
        {
            get { return answerIncomingFlag; }
            set
            {
                // Per the field notes, 0 means answered and 1 means not answered; the setter
                // accepts any byte.
                answerIncomingFlag = value;
                OnPropertyChanged(this, "AnswerIncomingFlag");
            }
        }

        /// <summary>
        /// 未应答该路来电:　０－然后应答，１－始终不应答
        /// </summary>
        public byte NotAnswerIncomingFlag
        {
            get { return notAnswerIncomingFlag; }
            set
            {
                // Per the field notes, 0 means answered later and 1 means never answered; no other
                // value is rejected.
                notAnswerIncomingFlag = value;
                OnPropertyChanged(this, "NotAnswerIncomingFlag");
            }
        }

        /// <summary>
        /// 通话中未应答
        /// </summary>
        public byte TalkingNotAnswerFlag
        {
            get { return talkingNotAnswerFlag; }
            set
            {
                // Follows the same 0/1 convention as NotAnswerIncomingFlag, without validation.
                talkingNotAnswerFlag = value;
                OnPropertyChanged(this, "TalkingNotAnswerFlag");
            }
        }
    }
}
