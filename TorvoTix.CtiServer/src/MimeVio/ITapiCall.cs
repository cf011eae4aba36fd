/*
 * Extends ICall with per-call operations. These cover a write-only application value, call
 * information, monitoring of digits, media and tones, call parameters, and sending or releasing
 * user-to-user information.
 */
namespace MimeVio
{
	using ElriNia;

	public interface ITapiCall : ICall
	{
		#region standard MSLine API functions
		int AppSpecific
		{
			set;
		}
		ILineCallInfo CallInfo { get; }
		void monitorDigits(int digitModes);
		void monitorMedia(int mediaModes);
		void monitorTones(int numEntries);
		int sendUserUserInfo(string userUserInfo, int infoSize);
		void setCallParams(int bearerMode, int minRate, int maxRate);
		void releaseUserUserInfo();
		#endregion standard MSLine API functions
	}
}
