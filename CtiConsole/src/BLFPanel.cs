using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
using PresenceClient;
using TorvoTix.Directory;

namespace CtiConsole
{
	/// <summary>
	/// One busy-lamp tab of the console (frmConsole.LayoutBlfs): a lamp per device of a BLF group,
	/// coloured by the device state (BlfChange), with the contact's note as tool tip and its
	/// presence and IM availability in the label. The lamp clicked last is CurrentLamp; the
	/// panel's Click is raised for a lamp click. The background is a gradient from
	/// GradientStart to GradientEnd. SaveLayout keeps the lamp order for the drag-and-drop sort.
	/// </summary>
	public class BLFPanel : FlowLayoutPanel
	{
		private readonly ICtiClient m_client;
		private readonly List<ElLabelEx> m_lamps = new List<ElLabelEx>();
		private readonly Dictionary<ElLabelEx, string> m_presence = new Dictionary<ElLabelEx, string>();
		private readonly Dictionary<ElLabelEx, bool> m_im = new Dictionary<ElLabelEx, bool>();
		private readonly ToolTip m_tips = new ToolTip();
		/// <summary>The tips of the lamps (notes) and of their presence; the console restarts them after a tab change.</summary>
		public readonly ToolTip tool_tip;
		public readonly ToolTip presence_tool_tip = new ToolTip();
		private ElLabelEx m_curLamp;
		private bool m_animate;
		private Size m_lampSize = new Size(140, 22);

		public bool DpiGt100;
		public Color GradientStart = SystemColors.Control;
		public Color GradientEnd = SystemColors.Control;

		public BLFPanel(ICtiClient client)
		{
			m_client = client;
			tool_tip = m_tips;
			AutoScroll = true;
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>The lamp clicked last.</summary>
		public ElLabelEx CurrentElLabelEx
		{
			get { return m_curLamp; }
		}

		public DeviceDescriptor CurrentLamp
		{
			get { return m_curLamp != null ? (DeviceDescriptor)m_curLamp.Tag : null; }
		}

		/// <summary>The lamps in their shown order.</summary>
		public IList<ElLabelEx> Lamps
		{
			get { return m_lamps.AsReadOnly(); }
		}

		public void AddLamp(DeviceDescriptor lamp)
		{
			ElLabelEx lbl = new ElLabelEx();
			lbl.Tag = lamp;
			lbl.Size = DpiGt100 ? new Size(m_lampSize.Width * 5 / 4, m_lampSize.Height * 5 / 4) : m_lampSize;
			lbl.BorderStyle = BorderStyle.FixedSingle;
			lbl.PaintGradient = false;
			lbl.lbl.AutoSize = false;
			lbl.lbl.TextAlign = ContentAlignment.MiddleLeft;
			lbl.lbl.SetBounds(2, 2, lbl.Width - 4, lbl.Height - 4);
			lbl.ContextMenuStrip = ContextMenuStrip;
			lbl.lbl.ContextMenuStrip = ContextMenuStrip;
			lbl.ContextMenu = ContextMenu;
			MouseEventHandler down = delegate(object s, MouseEventArgs e) { m_curLamp = lbl; };
			EventHandler click = delegate(object s, EventArgs e) { m_curLamp = lbl; OnClick(e); };
			lbl.MouseDown += down;
			lbl.Click += click;
			m_lamps.Add(lbl);
			Controls.Add(lbl);
			SetLamp(lbl, lamp.CurrentState);
			ContactItem contact = m_client != null ? m_client.FindContactByPhone(lamp.Number) : null;
			if (contact != null)
				m_tips.SetToolTip(lbl, contact.Notes);
		}

		protected override void OnContextMenuStripChanged(EventArgs e)
		{
			base.OnContextMenuStripChanged(e);
			foreach (ElLabelEx lbl in m_lamps)
			{
				lbl.ContextMenuStrip = ContextMenuStrip;
				lbl.lbl.ContextMenuStrip = ContextMenuStrip;
			}
		}

		protected override void OnContextMenuChanged(EventArgs e)
		{
			base.OnContextMenuChanged(e);
			foreach (ElLabelEx lbl in m_lamps)
				lbl.ContextMenu = ContextMenu;
		}

		public void SortLamps(BlfSortModes sortMode)
		{
			SortLamps(sortMode, true);
		}

		/// <summary>
		/// Extension sorts by number, FirstName and LastName by the device's name; Manual puts the
		/// lamps in the order of the group's saved layout (the first time), else keeps them.
		/// </summary>
		public void SortLamps(BlfSortModes sortMode, bool refresh)
		{
			if (sortMode == BlfSortModes.Manual)
				ApplyLayout();
			else
				m_lamps.Sort(delegate(ElLabelEx a, ElLabelEx b) { return string.Compare(SortKey(a, sortMode), SortKey(b, sortMode), StringComparison.CurrentCultureIgnoreCase); });
			SuspendLayout();
			for (int i = 0; i < m_lamps.Count; i++)
				Controls.SetChildIndex(m_lamps[i], i);
			ResumeLayout();
			if (refresh)
				RefreshLamps();
		}

		private void ApplyLayout()
		{
			if (m_client == null || m_client.CurSettings == null || m_client.CurSettings.PanelLayouts == null)
				return;
			foreach (PanelLayout pl in m_client.CurSettings.PanelLayouts.Layouts)
			{
				if (pl.GroupName != Name)
					continue;
				m_lamps.Sort(delegate(ElLabelEx a, ElLabelEx b)
				{
					int ia = pl.UniqueIDs.IndexOf(((DeviceDescriptor)a.Tag).Number);
					int ib = pl.UniqueIDs.IndexOf(((DeviceDescriptor)b.Tag).Number);
					return (ia < 0 ? int.MaxValue : ia).CompareTo(ib < 0 ? int.MaxValue : ib);
				});
				return;
			}
		}

		private static string SortKey(ElLabelEx lbl, BlfSortModes mode)
		{
			DeviceDescriptor dev = (DeviceDescriptor)lbl.Tag;
			if (mode == BlfSortModes.Extension)
				return dev.Number;
			string name = dev.Name ?? string.Empty;
			int space = name.LastIndexOf(' ');
			return (mode == BlfSortModes.LastName && space >= 0) ? name.Substring(space + 1) + " " + name : name;
		}

		/// <summary>The lamp order by device number, for the drag-and-drop sort.</summary>
		public PanelLayout SaveLayout()
		{
			PanelLayout pl = new PanelLayout();
			pl.GroupName = Name;
			foreach (Control c in Controls)
			{
				DeviceDescriptor dev = c.Tag as DeviceDescriptor;
				if (dev != null)
					pl.UniqueIDs.Add(dev.Number);
			}
			return pl;
		}

		public void BlfChange(DeviceDescriptor dev, DeviceStates state, string desc)
		{
			foreach (ElLabelEx lbl in m_lamps)
			{
				if (((DeviceDescriptor)lbl.Tag).Number == dev.Number)
				{
					lbl.Tag = dev;
					SetLamp(lbl, state);
				}
			}
		}

		public void RefreshLamps()
		{
			foreach (ElLabelEx lbl in m_lamps)
				SetLamp(lbl, ((DeviceDescriptor)lbl.Tag).CurrentState);
			Invalidate();
		}

		/// <summary>Icon views show small square lamps; the other views a lamp wide enough for number and name.</summary>
		public void ResizeBlfs(ElLabelEx.DisplayFormats view)
		{
			string v = view.ToString();
			m_lampSize = v.IndexOf("Icon", StringComparison.OrdinalIgnoreCase) >= 0 ? new Size(60, 40) : new Size(140, 22);
			SuspendLayout();
			foreach (ElLabelEx lbl in m_lamps)
			{
				lbl.Size = DpiGt100 ? new Size(m_lampSize.Width * 5 / 4, m_lampSize.Height * 5 / 4) : m_lampSize;
				lbl.lbl.SetBounds(2, 2, lbl.Width - 4, lbl.Height - 4);
			}
			ResumeLayout();
		}

		public void SetPresenceAnimation(bool animate)
		{
			m_animate = animate;
			RefreshLamps();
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
			foreach (ElLabelEx lbl in m_lamps)
			{
				ContactItem contact = m_client.FindContactByPhone(((DeviceDescriptor)lbl.Tag).Number);
				if (contact != null && contact.UniqueID == item.UniqueID)
					m_tips.SetToolTip(lbl, item.Notes);
			}
		}

		/// <summary>Marks the lamps of this IM user as able (or not) to take a chat invitation.</summary>
		public void UpdateIMStatus(string user, bool available)
		{
			foreach (ElLabelEx lbl in m_lamps)
			{
				if (((DeviceDescriptor)lbl.Tag).Number == user)
				{
					m_im[lbl] = available;
					SetLamp(lbl, ((DeviceDescriptor)lbl.Tag).CurrentState);
				}
			}
		}

		public void UpdatePresence(PresenceCommon.PresenceContactItem item)
		{
			foreach (ElLabelEx lbl in m_lamps)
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
			UpdatePresence(items, false);
		}

		/// <summary>Updates every lamp from the presence table; with force, lamps missing from it lose their presence.</summary>
		public void UpdatePresence(Hashtable items, bool force)
		{
			if (force)
				m_presence.Clear();
			foreach (object item in items.Values)
			{
				PresenceCommon.PresenceContactItem pci = item as PresenceCommon.PresenceContactItem;
				if (pci != null)
					UpdatePresence(pci);
			}
			if (force)
				RefreshLamps();
		}

		/// <summary>The text a lamp shows: number, name, presence and "IM" when the user can chat.</summary>
		public string LampText(ElLabelEx lbl)
		{
			DeviceDescriptor dev = (DeviceDescriptor)lbl.Tag;
			string presence;
			bool im;
			return dev.Number + " " + dev.Name
				+ (m_presence.TryGetValue(lbl, out presence) ? " (" + presence + ")" : string.Empty)
				+ (m_im.TryGetValue(lbl, out im) && im ? " IM" : string.Empty);
		}

		/// <summary>The lamp colour of a device state: ringing yellow, busy red, DND orange, forward blue, offline gray, idle green.</summary>
		public static Color LampColor(DeviceStates state)
		{
			if ((state & DeviceStates.Ringing) != 0)
				return Color.Yellow;
			if ((state & (DeviceStates.Busy | DeviceStates.OnHold | DeviceStates.Parked)) != 0)
				return Color.Red;
			if ((state & DeviceStates.Dnd) != 0)
				return Color.Orange;
			if ((state & DeviceStates.Forward) != 0)
				return Color.LightBlue;
			if (state == DeviceStates.Offline)
				return Color.Gray;
			return Color.LightGreen;
		}

		private void SetLamp(ElLabelEx lbl, DeviceStates state)
		{
			lbl.lbl.Text = LampText(lbl);
			lbl.SolidBackColor = LampColor(state);
			lbl.lbl.Font = m_animate && m_presence.ContainsKey(lbl) ? new Font(Font, FontStyle.Bold) : Font;
			lbl.Invalidate(true);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
				return;
			using (LinearGradientBrush b = new LinearGradientBrush(ClientRectangle, GradientStart, GradientEnd, LinearGradientMode.Vertical))
				e.Graphics.FillRectangle(b, ClientRectangle);
		}
	}
}
