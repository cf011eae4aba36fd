/*
 * Offers four groups in a drop-down list and returns the chosen one as a number from 1 to 4
 * through Group. Each label is the digit, plus the group name from the client's custom window
 * settings when one exists. Setting Function shows its key text and preselects its current group
 * when that lies in range.
 */
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Asks in which group of the Function window a new function key goes (groups 1 to 4, with the
	/// names from the custom window settings).
	/// </summary>
	public class frmRegisterFunction : Form
	{
		private readonly Label lblFunction = new Label();
		private readonly ComboBox cboGroup = new ComboBox();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();
		private CustomFunction m_function;

		public frmRegisterFunction(ICtiClient client)
		{
			Text = "Function Window";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(300, 110);
			lblFunction.SetBounds(12, 12, 276, 20);
			cboGroup.SetBounds(12, 40, 276, 21);
			cboGroup.DropDownStyle = ComboBoxStyle.DropDownList;
			for (int i = 1; i <= 4; i++)
			{
				string name = string.Empty;
				// A name is added only where the list has an entry. With two names, the items read
				// 1 - first, 2 - second, 3 and 4.
				if (client != null && client.CurSettings != null && client.CurSettings.CustomWindowSettings.GroupNames.Count >= i)
					name = " - " + client.CurSettings.CustomWindowSettings.GroupNames[i - 1];
				cboGroup.Items.Add(i.ToString() + name);
			}
			cboGroup.SelectedIndex = 0;
			btnOK.SetBounds(132, 75, 75, 25);
			btnOK.Text = "OK";
			btnOK.DialogResult = DialogResult.OK;
			btnCancel.SetBounds(213, 75, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { lblFunction, cboGroup, btnOK, btnCancel });
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		public CustomFunction Function
		{
			get { return m_function; }
			set
			{
				m_function = value;
				lblFunction.Text = value != null ? value.KeyText : string.Empty;
				// A group outside 1 to 4, or a null function, keeps the current selection, which
				// is group 1 unless it was changed.
				if (value != null && value.Group >= 1 && value.Group <= cboGroup.Items.Count)
					cboGroup.SelectedIndex = value.Group - 1;
			}
		}

		/// <summary>The chosen group, 1 to 4.</summary>
		public int Group
		{
			get { return cboGroup.SelectedIndex + 1; }
		}
	}
}
