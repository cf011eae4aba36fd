/*
 * Shows a fixed dialog with a group name box and two device lists side by side, and moves the
 * selected rows between them with the > and < buttons. Setup must run before the dialog is shown:
 * it copies the group name and sorts every device of the owner into members or choices. Each row
 * carries the device name in its Tag, which both the membership test and the caller's read-back
 * use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Edits one busy-lamp group: its name and its members, picked from the client's devices.
	/// On OK the caller reads tbGroupName and the device names in the Tags of lvMembers.
	/// </summary>
	public class frmBLFProp : Form
	{
		internal TextBox tbGroupName = new TextBox();
		internal ListView lvMembers = new ListView();
		private readonly ListView lvDevices = new ListView();
		private readonly Button btnAdd = new Button();
		private readonly Button btnRemove = new Button();
		private readonly Button btnOK = new Button();
		private readonly Button btnCancel = new Button();

		public frmBLFProp()
		{
			Text = "Busy Lamp Group";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(460, 330);
			tbGroupName.SetBounds(12, 12, 436, 20);
			foreach (ListView lv in new ListView[] { lvDevices, lvMembers })
			{
				lv.View = View.Details;
				lv.FullRowSelect = true;
				lv.HideSelection = false;
				lv.Columns.Add("Number", 70);
				lv.Columns.Add("Name", 110);
			}
			lvDevices.SetBounds(12, 42, 190, 240);
			lvMembers.SetBounds(258, 42, 190, 240);
			btnAdd.SetBounds(212, 120, 36, 25);
			btnAdd.Text = ">";
			btnAdd.Click += delegate { Move(lvDevices, lvMembers); };
			btnRemove.SetBounds(212, 155, 36, 25);
			btnRemove.Text = "<";
			btnRemove.Click += delegate { Move(lvMembers, lvDevices); };
			btnOK.SetBounds(292, 294, 75, 25);
			btnOK.Text = "OK";
			// OK and Cancel close the dialog through their DialogResult. Only Escape is mapped to
			// a key, as CancelButton.
			btnOK.DialogResult = DialogResult.OK;
			btnCancel.SetBounds(373, 294, 75, 25);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.AddRange(new Control[] { tbGroupName, lvDevices, lvMembers, btnAdd, btnRemove, btnOK, btnCancel });
			CancelButton = btnCancel;
		}

		/// <summary>Fills the name and both lists: the group's devices as members, the rest as choices.</summary>
		public void Setup(ICtiClient owner, BlfGroup group)
		{
			tbGroupName.Text = group.Name;
			lvDevices.Items.Clear();
			lvMembers.Items.Clear();
			DeviceDescriptorList devices = owner != null ? owner.GetDevices() : null;
			// With no owner or no device list, both lists stay empty, even when the group already
			// names members.
			if (devices == null)
				return;
			foreach (DeviceDescriptor dev in devices)
			{
				ListViewItem lvi = new ListViewItem(new string[] { dev.Number, dev.Name });
				lvi.Tag = dev.Name;
				// Membership is tested by device name, not by number, so every device whose name
				// is in the group lands among the members.
				if (group.DeviceNames.Contains(dev.Name))
					lvMembers.Items.Add(lvi);
				else
					lvDevices.Items.Add(lvi);
			}
		}

		private static void Move(ListView from, ListView to)
		{
			foreach (ListViewItem lvi in from.SelectedItems)
			{
				from.Items.Remove(lvi);
				// Moved rows keep their Tag and both columns, so a device can go back and forth
				// without being rebuilt.
				to.Items.Add(lvi);
			}
		}
	}
}
