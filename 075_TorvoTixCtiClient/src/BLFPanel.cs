using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using TorvoTix.Directory;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// One tab of the busy-lamp window: a lamp per device of a BLF group, coloured by the device
	/// state (BlfChange), with the contact's note as tool tip and its presence in the label.
	/// The lamp clicked last is CurrentLamp.
	/// </summary>
	public class BLFPanel : FlowLayoutPanel
	{
		private readonly ICtiClient m_client;
		private readonly List<Label> m_lamps = new List<Label>();
		private readonly Dictionary<Label, string> m_presence = new Dictionary<Label, string>();
		private readonly ToolTip m_tips = new ToolTip();
		private Label m_curLamp;

		public BLFPanel(ICtiClient client)
		{
			m_client = client;
			AutoScroll = true;
		}

		public DeviceDescriptor CurrentLamp
		{
			get { return m_curLamp != null ? (DeviceDescriptor)m_curLamp.Tag : null; }
		}

		public void AddLamp(DeviceDescriptor lamp)
		{
			Label lbl = new Label();
			lbl.Tag = lamp;
			lbl.AutoSize = false;
			lbl.Size = new Size(140, 22);
			lbl.BorderStyle = BorderStyle.FixedSingle;
			lbl.TextAlign = ContentAlignment.MiddleLeft;
			lbl.ContextMenu = ContextMenu;
			lbl.MouseDown += delegate(object s, MouseEventArgs e) { m_curLamp = (Label)s; };
			lbl.Click += delegate(object s, EventArgs e) { m_curLamp = (Label)s; OnClick(e); };
			m_lamps.Add(lbl);
			Controls.Add(lbl);
			SetLamp(lbl, lamp.CurrentState);
			ContactItem contact = m_client != null ? m_client.FindContactByPhone(lamp.Number) : null;
			if (contact != null)
				m_tips.SetToolTip(lbl, contact.Notes);
		}

		/// <summary>Extension sorts by number, FirstName and LastName by the device's name; Manual keeps the group's order.</summary>
		public void SortLamps(BlfSortModes sortMode)
		{
			if (sortMode == BlfSortModes.Manual)
				return;
			m_lamps.Sort(delegate(Label a, Label b) { return string.Compare(SortKey(a, sortMode), SortKey(b, sortMode), StringComparison.CurrentCultureIgnoreCase); });
			SuspendLayout();
			for (int i = 0; i < m_lamps.Count; i++)
				Controls.SetChildIndex(m_lamps[i], i);
			ResumeLayout();
		}

		private static string SortKey(Label lbl, BlfSortModes mode)
		{
			DeviceDescriptor dev = (DeviceDescriptor)lbl.Tag;
			if (mode == BlfSortModes.Extension)
				return dev.Number;
			string name = dev.Name ?? string.Empty;
			int space = name.LastIndexOf(' ');
			return (mode == BlfSortModes.LastName && space >= 0) ? name.Substring(space + 1) + " " + name : name;
		}

		public void BlfChange(DeviceDescriptor dev, DeviceStates state, string desc)
		{
			foreach (Label lbl in m_lamps)
			{
				if (((DeviceDescriptor)lbl.Tag).Number == dev.Number)
				{
					lbl.Tag = dev;
					SetLamp(lbl, state);
				}
			}
		}

		public string GetNote()
		{
			return m_curLamp != null ? m_tips.GetToolTip(m_curLamp) : string.Empty;
		}

		/// <summary>Stores the note in the directory entry of the current lamp and shows it as its tip.</summary>
		public void SetNote(string note)
		{
			if (m_curLamp == null)
				return;
			m_tips.SetToolTip(m_curLamp, note);
			ContactItem contact = m_client.FindContactByPhone(CurrentLamp.Number);
			if (contact != null)
				contact.Notes = note;
		}

		public void UpdateNote(ContactItem item)
		{
			foreach (Label lbl in m_lamps)
			{
				ContactItem contact = m_client.FindContactByPhone(((DeviceDescriptor)lbl.Tag).Number);
				if (contact != null && contact.UniqueID == item.UniqueID)
					m_tips.SetToolTip(lbl, item.Notes);
			}
		}

		public void UpdatePresence(PresenceCommon.PresenceContactItem item)
		{
			foreach (Label lbl in m_lamps)
			{
				if (((DeviceDescriptor)lbl.Tag).Number == item.Number)
				{
					m_presence[lbl] = item.PresenceStatus.ToString();
					SetLamp(lbl, ((DeviceDescriptor)lbl.Tag).CurrentState);
				}
			}
		}

		public void UpdatePresence(Hashtable items)
		{
			foreach (object item in items.Values)
			{
				PresenceCommon.PresenceContactItem pci = item as PresenceCommon.PresenceContactItem;
				if (pci != null)
					UpdatePresence(pci);
			}
		}

		private void SetLamp(Label lbl, DeviceStates state)
		{
			DeviceDescriptor dev = (DeviceDescriptor)lbl.Tag;
			string presence;
			lbl.Text = dev.Number + " " + dev.Name + (m_presence.TryGetValue(lbl, out presence) ? " (" + presence + ")" : string.Empty);
			if ((state & DeviceStates.Ringing) != 0)
				lbl.BackColor = Color.Yellow;
			else if ((state & (DeviceStates.Busy | DeviceStates.OnHold | DeviceStates.Parked)) != 0)
				lbl.BackColor = Color.Red;
			else if ((state & DeviceStates.Dnd) != 0)
				lbl.BackColor = Color.Orange;
			else if ((state & DeviceStates.Forward) != 0)
				lbl.BackColor = Color.LightBlue;
			else if (state == DeviceStates.Offline)
				lbl.BackColor = Color.Gray;
			else
				lbl.BackColor = Color.LightGreen;
		}
	}
}
