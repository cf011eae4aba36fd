/*
 * Builds five check boxes, loads them from the owner's NotifySettings in Initialize, and reads
 * them back through properties. Without an owner or settings, Initialize leaves the boxes as they
 * are.
 */
using System.Windows.Forms;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Notification page: the pop-up alerts for missed calls and voice mail and how they show.
	/// </summary>
	public class NotifyPrefs : PrefsPage
	{
		private readonly CheckBox chkMissed, chkVoiceMail, chkAutoShow, chkAutoFade, chkIgnoreVirtuals;

		public NotifyPrefs() : base("Notification")
		{
			chkMissed = AddCheck(GetString("AlertMissed"));
			chkVoiceMail = AddCheck(GetString("AlertVoiceMail"));
			chkAutoShow = AddCheck(GetString("AutoShow"));
			chkAutoFade = AddCheck(GetString("AutoFade"));
			chkIgnoreVirtuals = AddCheck(GetString("IgnoreMissedVirtuals"));
		}

		public override void Initialize()
		{
			if (m_owner == null || m_owner.CurSettings == null)
				return;
			NotifySettings s = m_owner.CurSettings.NotifySettings;
			// The setting is named AlertMissing; the page exposes it as AlertMissed.
			chkMissed.Checked = s.AlertMissing;
			chkVoiceMail.Checked = s.AlertVoiceMail;
			chkAutoShow.Checked = s.AutoShow;
			chkAutoFade.Checked = s.AutoFade;
			chkIgnoreVirtuals.Checked = s.IgnoreMissedVirtuals;
		}

		public bool AlertMissed { get { return chkMissed.Checked; } }
		public bool AlertVoiceMail { get { return chkVoiceMail.Checked; } }
		public bool AutoShow { get { return chkAutoShow.Checked; } }
		public bool AutoFade { get { return chkAutoFade.Checked; } }
		public bool IgnoreMissedVirtuals { get { return chkIgnoreVirtuals.Checked; } }
	}
}
