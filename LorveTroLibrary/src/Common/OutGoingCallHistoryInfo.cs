/*
 * Bindable record of an outgoing call's number and group number. Each setter stores the value and
 * raises PropertyChanged through BaseEntity with the property's name, so handlers see every
 * assignment, even one that repeats the current value.
 */
using System;

namespace LorveTroLibrary.Common
{
    /// <summary>
    /// for out going history info
    /// </summary>
    [Serializable]
    public class OutGoingCallHistoryInfo : BaseEntity
    {
        /// <summary>
        /// 对方IP-PHONE电话号或非IP-PHONE的外线电话号
        /// </summary>
        private string phoneNumber;

        /// <summary>
        /// 呼叫组号
        /// </summary>
        private string groupNumber;

        /// <summary>
        /// 对方IP-PHONE电话号或非IP-PHONE的外线电话号
        /// </summary>
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set
            {
                phoneNumber = value;
                OnPropertyChanged(this, "PhoneNumber");
            }
        }

        /// <summary>
        /// 呼叫组号
        /// </summary>
        public string GroupNumber
        {
            get { return groupNumber; }
            set
            {
                // No format check is made; any string, including null, is stored and reported.
                groupNumber = value;
                OnPropertyChanged(this, "GroupNumber");
            }
        }
    }
}
