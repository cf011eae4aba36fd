/*
 * Holds the notification window and alert switches, plus the activity-monitoring options with a
 * timeout that defaults to 15 and monitoring turned off.
 */
using System;

namespace CtiClientCommon
{
	[Serializable]
	public class NotifySettings
	{
		public bool AutoShow = true;
		public bool AutoFade = true;
		public bool AlertMissing = true;
		public bool AlertVoiceMail = true;
		public bool IgnoreMissedVirtuals = false;
		public int ActivityTimeout = 15;
		public bool MonitorActivity = false;
		public bool PromptOpen = false;
		public bool PromptExit = false;
	}
}
