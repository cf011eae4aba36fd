/*
 * Builds a page of check boxes and a docking-edge list, loads them from the owner's UserSettings
 * and quick-message settings in Initialize, and returns the edited values through read-only
 * properties. The GuiMode passed to the constructor decides, once, whether edge and auto-hide can
 * be changed.
 */
using System;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// General page: window behaviour on calls, docking edge (toolbar mode), exit prompt,
	/// e-mail, quick messages and the ring on the PC speaker.
	/// </summary>
	public class GeneralPrefs : PrefsPage
	{
		private readonly CheckBox chkPopup, chkMakeTop, chkAutoHide, chkConfirmExit, chkEMail, chkQMsg, chkChime, chkRing;
		private readonly ComboBox cboEdge;

		public GeneralPrefs(GuiMode mode) : base("General")
		{
			chkPopup = AddCheck(GetString("PopupOnCall"));
			chkMakeTop = AddCheck(GetString("MakeTopOnCall"));
			chkAutoHide = AddCheck(GetString("AutoHide"));
			chkConfirmExit = AddCheck(GetString("ConfirmExit"));
			chkEMail = AddCheck(GetString("EMailEnabled"));
			chkQMsg = AddCheck(GetString("EnableQuickMessage"));
			chkChime = AddCheck(GetString("ChimeOnMessage"));
			chkRing = AddCheck(GetString("SpeakerRing"));
			cboEdge = AddField(GetString("Edge"), new ComboBox());
			cboEdge.DropDownStyle = ComboBoxStyle.DropDownList;
			cboEdge.Items.AddRange(new object[] { "Top", "Bottom", "Left", "Right" });
			// Defaults to Top, so Edge has a value even before Initialize.
			cboEdge.SelectedIndex = 0;
			// The docking edge and auto-hide belong to the toolbar window only.
			cboEdge.Enabled = chkAutoHide.Enabled = (mode == GuiMode.Toolbar);
		}

		public override void Initialize()
		{
			if (m_owner == null || m_owner.CurSettings == null)
				return;
			UserSettings s = m_owner.CurSettings;
			chkPopup.Checked = s.PopupOnCall;
			chkMakeTop.Checked = s.MakeTopOnCall;
			chkAutoHide.Checked = s.AutoHide;
			chkConfirmExit.Checked = s.ConfirmExit;
			chkEMail.Checked = s.EMailEnabled;
			chkQMsg.Checked = s.QuickMsgSettings.Enabled;
			chkChime.Checked = s.QuickMsgSettings.ChimeOnMsg;
			chkRing.Checked = s.RingOnCall;
			// Looks up the saved edge among the four item strings; for example, "Left" gives index
			// 2. A value that equals none of them, including one that differs only in case, falls
			// back to Top.
			int edge = cboEdge.Items.IndexOf(s.CurrentEdge);
			cboEdge.SelectedIndex = edge >= 0 ? edge : 0;
		}

		/// <summary>
		/// Returns one of the four edge names.
		/// </summary>
		public string Edge { get { return (string)cboEdge.SelectedItem; } }
		public bool Popup { get { return chkPopup.Checked; } }
		public bool MakeTop { get { return chkMakeTop.Checked; } }
		public bool AutoHide { get { return chkAutoHide.Checked; } }
		public bool ConfirmExit { get { return chkConfirmExit.Checked; } }
		public bool EMailEnabled { get { return chkEMail.Checked; } }
		public bool EnableQuickMessage { get { return chkQMsg.Checked; } }
		public bool ChimeOnMessage { get { return chkChime.Checked; } }
		public bool SpeakerRing { get { return chkRing.Checked; } }
	}
}
