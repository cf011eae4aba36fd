using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Preferences dialog: the pages added by CtiClient.InitializeForms listed on the left, the
	/// chosen page on the right. OK hands every page's changes on (UpdatePreferences) and stays
	/// open if a page refuses; Cancel makes every page drop its changes.
	/// </summary>
	public class frmPrefs : Form
	{
		private readonly ListBox lbPages = new ListBox();
		private readonly Panel pnlPage = new Panel();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();
		private readonly List<IPreferences> m_pages = new List<IPreferences>();
		private ICtiClient m_owner;

		public frmPrefs()
		{
			Text = "Preferences";
			FormBorderStyle = FormBorderStyle.Sizable;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			ClientSize = new Size(560, 400);
			lbPages.SetBounds(8, 8, 150, 345);
			lbPages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			lbPages.SelectedIndexChanged += delegate { ShowPage(lbPages.SelectedIndex); };
			pnlPage.SetBounds(166, 8, 386, 345);
			pnlPage.AutoScroll = true;
			pnlPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			btnOK.SetBounds(396, 365, 75, 25);
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.SetBounds(477, 365, 75, 25);
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { lbPages, pnlPage, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		public ICtiClient CtiOwner
		{
			get { return m_owner; }
			set { m_owner = value; }
		}

		public void AddPreference(IPreferences page)
		{
			m_pages.Add(page);
			lbPages.Items.Add(page.PreferenceName);
		}

		/// <summary>Lets every page load the current settings again.</summary>
		public void Initialize()
		{
			foreach (IPreferences page in m_pages)
				page.Initialize();
		}

		/// <summary>Name of the page shown when the dialog opens; empty or unknown shows the first.</summary>
		public string SelectedPref
		{
			get { return lbPages.SelectedItem as string ?? string.Empty; }
			set
			{
				int idx = string.IsNullOrEmpty(value) ? -1 : lbPages.Items.IndexOf(value);
				lbPages.SelectedIndex = idx >= 0 ? idx : (lbPages.Items.Count > 0 ? 0 : -1);
			}
		}

		private void ShowPage(int index)
		{
			pnlPage.Controls.Clear();
			if (index < 0)
				return;
			foreach (IPreferences page in m_pages)
			{
				Control ctl = page as Control;
				if (ctl != null && page.PreferenceName == (string)lbPages.Items[index])
				{
					// The plain pages fill the panel; the designed ones keep their size and scroll.
					if (ctl is PrefsPage)
						ctl.Dock = DockStyle.Fill;
					else
						ctl.Location = Point.Empty;
					// Hidden is the pages' switch to show themselves (some load their settings then).
					page.Hidden = true;
					pnlPage.Controls.Add(ctl);
					break;
				}
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			foreach (IPreferences page in m_pages)
			{
				if (!page.UpdatePreferences())
				{
					SelectedPref = page.PreferenceName;
					return;
				}
			}
			DialogResult = DialogResult.OK;
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (DialogResult != DialogResult.OK)
			{
				foreach (IPreferences page in m_pages)
					page.CancelChanges();
			}
			pnlPage.Controls.Clear();
			base.OnFormClosed(e);
		}
	}
}
