/*
 * Lays out fixed-position controls and fills the pickup-code list from Codes. OK or Enter passes
 * the typed text to the owner's ProcessDestination, then moves that entry to the top of a recent
 * list capped at 20. Cancel or Escape clears the text and calls DisableDestination. Combo row i
 * stands for m_codes[i], which is how CurrentCode finds the selected code.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Destination panel for call pickup: the pickup kind (the PBX's pickup feature codes) and the
	/// extension or group to pick up from, with the recent entries. OK hands the entry to the
	/// client (ProcessDestination), which picks up with CurrentCode.
	/// </summary>
	public class PickupPanel : UserControl
	{
		private readonly ComboBox cboCode = new ComboBox();
		private readonly ComboBox txtDest = new ComboBox();
		private readonly Label lblDest = new Label();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();
		/// <summary>
		/// Never null. Each entry matches the combo row at the same index, and the array is
		/// replaced only through Codes.
		/// </summary>
		private FeatureCode[] m_codes = new FeatureCode[0];
		private ICtiClient m_owner;

		public PickupPanel()
		{
			Size = new Size(260, 100);
			cboCode.SetBounds(8, 8, 244, 21);
			cboCode.DropDownStyle = ComboBoxStyle.DropDownList;
			lblDest.SetBounds(8, 38, 80, 20);
			lblDest.Text = "Origin";
			txtDest.SetBounds(92, 36, 160, 21);
			txtDest.KeyDown += new KeyEventHandler(txtDest_KeyDown);
			btnOK.SetBounds(96, 68, 75, 25);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.SetBounds(177, 68, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.Click += new EventHandler(btnCancel_Click);
			Controls.AddRange(new Control[] { cboCode, lblDest, txtDest, btnOK, btnCancel });
		}

		public ICtiClient Owner
		{
			get { return m_owner; }
			set { m_owner = value; }
		}

		public FeatureCode[] Codes
		{
			set
			{
				m_codes = value ?? new FeatureCode[0];
				cboCode.Items.Clear();
				foreach (FeatureCode fc in m_codes)
					cboCode.Items.Add(fc.Description);
				// Selects the first code, so CurrentCode is not null whenever any codes exist.
				if (cboCode.Items.Count > 0)
					cboCode.SelectedIndex = 0;
			}
		}

		/// <summary>Selects the given pickup code in the list.</summary>
		public FeatureCode Code
		{
			set
			{
				// A code not found in m_codes leaves the selection unchanged.
				int idx = Array.IndexOf(m_codes, value);
				if (idx >= 0)
					cboCode.SelectedIndex = idx;
			}
		}

		public FeatureCode CurrentCode
		{
			// Null when nothing is selected, for example when no codes were given.
			get { return cboCode.SelectedIndex >= 0 ? m_codes[cboCode.SelectedIndex] : null; }
		}

		public bool EnablePanel
		{
			get { return Enabled; }
			set
			{
				Enabled = btnOK.Enabled = btnCancel.Enabled = txtDest.Enabled = cboCode.Enabled = value;
				// Focusing and selecting the text lets the next typing replace the previous entry.
				if (value)
				{
					txtDest.Focus();
					txtDest.SelectAll();
				}
			}
		}

		public void AddToMRU(string val)
		{
			// Appends at the end and stops adding once 20 entries exist. Duplicates are ignored.
			// OK, unlike this method, puts entries at the front.
			if (txtDest.Items.Count < 20 && !txtDest.Items.Contains(val))
				txtDest.Items.Add(val);
		}

		public StringCollection MRU
		{
			get
			{
				StringCollection retVal = new StringCollection();
				foreach (object item in txtDest.Items)
				{
					// Removes duplicate strings and stops at 20 entries.
					if (!retVal.Contains(item.ToString()))
						retVal.Add(item.ToString());
					if (retVal.Count >= 20)
						break;
				}
				return retVal;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (m_owner == null)
				return;
			string val = txtDest.Text;
			// The owner is called even for empty text, but only non-empty text enters the recent
			// list.
			m_owner.ProcessDestination(val);
			if (val.Length > 0)
			{
				// Removing and then inserting at 0 moves the entry to the front; for example, [A,
				// B, C] with B becomes [B, A, C]. The text is then set again so the box still
				// shows the entry.
				txtDest.Items.Remove(val);
				txtDest.Items.Insert(0, val);
				txtDest.Text = val;
				// Drops the oldest entries at the end beyond 20.
				while (txtDest.Items.Count > 20)
					txtDest.Items.RemoveAt(20);
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			txtDest.Text = string.Empty;
			if (m_owner != null)
				m_owner.DisableDestination();
		}

		private void txtDest_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// The handlers ignore sender and e, so null is passed.
				btnOK_Click(null, null);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Escape)
			{
				btnCancel_Click(null, null);
				e.Handled = true;
			}
		}
	}
}
