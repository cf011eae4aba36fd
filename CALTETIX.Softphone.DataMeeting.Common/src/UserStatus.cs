/*
 * Describes a user's meeting state as four properties, serializable through SerializableData. The
 * parameterless constructor, which XmlSerializer needs, chains to the full one with every flag
 * false and SpeekingStatusStop, matching the field initialisers.
 */
namespace CALTETIX.Softphone.DataMeeting.Common
{
	public class UserStatus : SerializableData
	{
		/// <summary>
		/// ユーザ録音利用時のステータス状態列挙型
		/// </summary>
		public enum UserSpeekingStatus
		{
			/// <summary>
			/// Numbering starts at 1, so 0 is not a named member; XmlSerializer writes these values
			/// by member name.
			/// </summary>
			SpeekingStatusCall = 1,                      //話し中
			SpeekingStatusStop = 2,                      //話し終わった
			SpeekingStatusHold = 3                       //保留
		}

		private bool enableDataMeeting = false;

		private bool usingDataMeeting = false;

		/// <summary>
		/// An explicit initial value is needed because the enum's zero default matches no member.
		/// </summary>
		private UserSpeekingStatus speekingStatus = UserSpeekingStatus.SpeekingStatusStop;

		private bool isMeetingMaster = false;

		public bool EnableDataMeeting {
			get {
				return this.enableDataMeeting;
			}
			set {
				this.enableDataMeeting = value;
			}
		}

		public bool UsingDataMeeting{
			get {
				return this.usingDataMeeting;
			}
			set {
				this.usingDataMeeting = value;
			}
		}

		public UserSpeekingStatus SpeekingStatus{
			get{
				return this.speekingStatus;
			}
			set {
				this.speekingStatus = value;
			}
		}

		public bool IsMeetingMaster {
			get{
				return this.isMeetingMaster;
			}
			set {
				this.isMeetingMaster = value;
			}
		}

		public UserStatus():this(false, false, UserSpeekingStatus.SpeekingStatusStop, false)
		{
		}

		public UserStatus(
			bool enableDataMeeting,				//データ会議有効状態
			bool usingDataMeeting,				//データ会議状態
			UserSpeekingStatus speekingStatus,	//話中状態
			bool isMeetingMaster				//オペレータ状態
			)
		{
			this.EnableDataMeeting = enableDataMeeting;
			this.UsingDataMeeting = usingDataMeeting;
			this.SpeekingStatus = speekingStatus;
			this.IsMeetingMaster = isMeetingMaster;
		}
	}
}
