/*
 * Holds one participant's id, name, address and UserStatus as XML-serializable data. XmlSerializer
 * uses the parameterless constructor, which leaves the strings empty and Status at the all-false
 * default from UserStatus.
 */
namespace CALTETIX.Softphone.DataMeeting.Common
{
	public class UserInfo : SerializableData
	{
		public UserInfo()
		{
		}

		public UserInfo(string id,string name, string ipAddress, UserStatus status)
		{
			this.Id			   = id;
			this.Name          = name;
			this.IpAddress     = ipAddress;
			this.Status        = status;
		}

		private string id = string.Empty;

		private string name = string.Empty;

		private string ipAddress = string.Empty;

		/// <summary>
		/// Building a UserInfo therefore also builds a UserStatus, which registers serializers for
		/// both types.
		/// </summary>
		private UserStatus status = new UserStatus();

		public string Id {
			get {
				return this.id;
			}
			set {
				this.id = value;
			}
		}

		public string Name {
			get {
				return this.name;
			}
			set {
				this.name = value;
			}
		}

		public string IpAddress {
			get {
				return this.ipAddress;
			}
			set {
				this.ipAddress = value;
			}
		}

		public UserStatus Status {
			get {
				return this.status;
			}
			set {
				this.status = value;
			}
		}
	}
}
