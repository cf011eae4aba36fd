/*
 * Shows a client's speed-dial contacts as ElLabelEx buttons in a flow panel and lets the user
 * dial, transfer, remove or reorder them. LoadList takes contact IDs from the client, AddContact
 * builds one button per contact and stores it in the sorted m_buttons list, and LayoutButtons
 * re-sorts that list (by a saved PanelLayout in some sort modes) and rebuilds the panel's children
 * in that order. Mouse-down records the pressed button in m_curLamp and m_curElLabelEx, and the
 * context menu, CurrentNumber and the menu click handlers read that state afterwards. Drag and
 * drop either transfers a dragged call to a button's number or moves a button within the panel and
 * sets LayoutChanged, so SaveLayout can capture the new order; a timer scrolls the panel while a
 * drag hovers near its left or right edge.
 */
using System;
using System.Data;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Collections.Specialized;

using TorvoTix.UdpEvent;
using CtiClientCommon.Properties;
using CtiClientCommon;
using PresenceClient;
using TorvoTix.Directory;


namespace CtiConsole
{
	public class SpeedPanel
		:
		UserControl
	{
		// Constants
		const int FULL_WIDTH	=	200;
		/// <summary>
		/// Direction for the drag-scroll timer; ControlDragOver sets only LEFT and RIGHT, and
		/// tmrScroll_Tick treats any other value by stopping the countdown.
		/// </summary>
		enum SCROLLING
		{
			NONE,
			LEFT,
			RIGHT,
			UP,
			DOWN
		}


		public EventHandler ButtonClick;
		public EventHandler ButtonDoubleClick;

		/// <summary>
		/// Buttons sorted by key; AddContact keys them by display text plus ":" plus the label tag,
		/// and LayoutButtons replaces the list with one keyed by each button's SortText.
		/// </summary>
		internal System.Collections.SortedList m_buttons;
		internal Hashtable m_buttonList;

		internal ICtiClient m_client;


		/// <summary>
		/// Button pressed most recently, set in LampMouseDown and cleared by a mouse-down on the
		/// control's own background.
		/// </summary>
		internal ElLabelEx m_curElLabelEx;


		internal EventHandler ClickHandler;
		internal EventHandler DoubleClickHandler;
		internal MouseEventHandler MouseDownHandler;
		internal MouseEventHandler MouseMoveHandler;
		internal DragEventHandler DragDropHandler;
		internal DragEventHandler DragEnterHandler;
		internal DragEventHandler DragOverHandler;
		/// <summary>
		/// Label of the pressed button; its Tag holds "UniqueID/number" as set in AddContact, which
		/// CurrentNumber, mnuDial_Click and mnuRemove_Click split at the first slash.
		/// </summary>
		internal Label m_curLamp;
		/// <summary>
		/// True after a right mouse-down or once a drag starts, so LampButtonClick and
		/// LampDoubleClick do not raise this control's Click or DoubleClick.
		/// </summary>
		internal bool ignoreClick;
		internal Label m_currentButton;
		/// <summary>
		/// m_dispMode is the sort mode; m_textDispMode is the name format for button text, with
		/// each Manual mode mapped to its plain counterpart.
		/// </summary>
		internal NameDisplayModes m_dispMode;
		internal NameDisplayModes m_textDispMode;
		/// <summary>
		/// Widest measured text, in pixels, among buttons added since LoadList last reset it;
		/// LayoutButtons gives every button this width plus padding.
		/// </summary>
		internal int maxWidth;
		/// <summary>
		/// Created once from the first label and reused for every text measurement.
		/// </summary>
		internal Graphics testGraphics;
		private FlowLayoutPanelEx panel1;


		/// <summary>
		/// Uses the client's BlfView as the button display format.
		/// </summary>
		public SpeedPanel(ICtiClient ctiApp) :
			this(ctiApp, ctiApp.BlfView)
		{
		}


		internal ElLabelEx.DisplayFormats _displayFormat;
		private Color _GradientEndColor = Color.White;
		private Color _GradientStartColor = Color.White;
		public SpeedPanel(ICtiClient ctiApp, ElLabelEx.DisplayFormats displayFormat)
		{
			InitializeComponent();
			_displayFormat = displayFormat;



			// User painting plus optimized double buffering lets the control draw itself
			// off-screen, which reduces flicker when the buttons are rebuilt.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();

			ClickHandler = new EventHandler(LampButtonClick);
			DoubleClickHandler = new EventHandler(LampDoubleClick);
			MouseDownHandler = new MouseEventHandler(LampMouseDown);
			MouseMoveHandler = new MouseEventHandler(LampMouseMove);
			DragDropHandler = new DragEventHandler(LampDragDrop);
			DragEnterHandler = new DragEventHandler(LampDragEnter);
			DragOverHandler = new DragEventHandler(ControlDragOver);

			m_buttons = SortedList.Synchronized(new SortedList());
			m_buttonList = Hashtable.Synchronized(new Hashtable());
			m_client = ctiApp;

			// Buttons wrap onto more rows only for attendant clients; otherwise they stay on one
			// row and scroll horizontally.
			panel1.WrapContents = m_client.IsAttendant;

			// Both client events lead to a full LoadList rebuild.
			m_client.ReloadSpeedDials +=
				new ReloadSpeedDialsEvent(ReloadSpeedDials);
			m_client.SpeedDialAdded += new SpeedDialAddedEvent(SpeedDialAdded);
			m_dispMode = m_client.SpeedSort;
			switch(m_client.SpeedSort)
			{
				case NameDisplayModes.ManualFirstLast:
					m_textDispMode = NameDisplayModes.FirstLast;
					break;
				case NameDisplayModes.ManualLastFirst:
					m_textDispMode = NameDisplayModes.LastFirst;
					break;
				case NameDisplayModes.ManualLastSpFirst:
					m_textDispMode = NameDisplayModes.LastSpFirst;
					break;
				default:
					m_textDispMode = m_client.SpeedSort;
					break;
			}

			// A click on empty space clears the selection, so the menu and CurrentNumber no longer
			// refer to the last button.
			MouseDown += new MouseEventHandler(SpeedPanel_MouseDown);
		}

		private void SpeedPanel_MouseDown(object sender, MouseEventArgs e)
		{
			m_curLamp = null;
			m_curElLabelEx = null;
		}

		/// <summary>
		/// Walks up the parent chain from the sender to its ElLabelEx and highlights it in orange.
		/// The highlight color is stored in Tag to mark the highlight as hover-made, so MouseLeave
		/// knows it may clear it.
		/// </summary>
		private void SpeedPanel_MouseEnter(object sender, EventArgs e)
		{
			try
			{
				ElLabelEx cel = null;
				Control ctrl = (Control)sender;

				while (!(ctrl is ElLabelEx) && ctrl != null)
					ctrl = ctrl.Parent;


				if (ctrl != null)
					cel = (ElLabelEx)ctrl;

				if (cel != null)
				{
					cel.HighLightColor = Color.Orange;
					cel.Tag = cel.HighLightColor;
					cel.HighLight = true;
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.SpeedPanel_MouseEnter: {0}", ex.Message);
			}
		}


		/// <summary>
		/// Clears the highlight only when Tag holds a Color; cmButtons_Opening sets Tag to null, so
		/// leaving the button while its menu is open keeps the highlight until cmButtons_Closing
		/// removes it.
		/// </summary>
		private void SpeedPanel_MouseLeave(object sender, EventArgs e)
		{
			try
			{
				ElLabelEx cel = null;
				Control ctrl = (Control)sender;

				while (!(ctrl is ElLabelEx) && ctrl != null)
					ctrl = ctrl.Parent;

				if (ctrl != null)
					cel = (ElLabelEx)ctrl;

				if (cel != null)
				{
					Label lbl = cel.lbl;

					if (cel.Tag is System.Drawing.Color)
						cel.HighLight = false;

					cel.Tag = null;
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.SpeedPanel_MouseLeave: {0}", ex.Message);
			}
		}


		public ElLabelEx CurrentElLabelEx
		{
			get { return m_curElLabelEx; }
		}


		/// <summary>
		/// When true, LayoutButtons widens every button by 10%.
		/// </summary>
		internal bool _dpiGt100;
		public bool DpiGt100
		{
			get { return _dpiGt100; }
			set { _dpiGt100 = value; }
		}

		/// <summary>
		/// Set true by a drag reorder in LampDragDrop; no code here resets it.
		/// </summary>
		bool _LayoutChanged;
		public bool LayoutChanged
		{
			get { return _LayoutChanged; }
			set { _LayoutChanged = value; }
		}

		/// <summary>
		/// Width of the first ElLabelEx in the panel, or 0 when it holds none; LayoutButtons gives
		/// every button the same width, so one sample is enough.
		/// </summary>
		public int ControlWidth
		{
			get
			{
				int w = 0;

				if (panel1.Controls.Count > 0)
				{
					foreach (Control ctrl in panel1.Controls)
					{
						if (ctrl is ElLabelEx)
						{
							w = ctrl.Width;
							break;
						}
					}
				}
				return w;
			}
		}


		private System.Windows.Forms.Timer tmrScroll;
		private System.ComponentModel.IContainer components;

		private SpeedPanel.SCROLLING ScrollVector;
		/// <summary>
		/// Ticks left in the current scroll burst; ControlDragOver resets it to 5, so at the 50 ms
		/// timer interval a burst lasts about 250 ms unless more DragOver events renew it.
		/// </summary>
		internal int tmrScroll_counter;
		private ContextMenuStrip cmButtons;
		private ToolStripMenuItem mnuDial;
		private ToolStripMenuItem mnuDialAlt;
		private ToolStripMenuItem mnuXfr;
		private ToolStripMenuItem mnuXfrAlt;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem mnuRemove;
		/// <summary>
		/// Pixels moved per timer tick, set to half of H_Margin.
		/// </summary>
		internal int ScrollDistance;



		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpeedPanel));
			this.panel1 = new CtiConsole.FlowLayoutPanelEx();
			this.tmrScroll = new System.Windows.Forms.Timer(this.components);
			this.cmButtons = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuDial = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDialAlt = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuXfr = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuXfrAlt = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRemove = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.cmButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.Color.Transparent;
			this.panel1.Name = "panel1";
			this.panel1.SizeChanged += new System.EventHandler(this.panel1_SizeChanged);
			this.panel1.DragOver += new System.Windows.Forms.DragEventHandler(this.ControlDragOver);
			// 
			// tmrScroll
			// 
			this.tmrScroll.Interval = 50;
			this.tmrScroll.Tick += new System.EventHandler(this.tmrScroll_Tick);
			// 
			// cmButtons
			// 
			this.cmButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDial,
            this.mnuDialAlt,
            this.mnuXfr,
            this.mnuXfrAlt,
            this.toolStripSeparator1,
            this.mnuRemove});
			this.cmButtons.Name = "cmButtons";
			resources.ApplyResources(this.cmButtons, "cmButtons");
			this.cmButtons.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.cmButtons_Closing);
			this.cmButtons.Opening += new System.ComponentModel.CancelEventHandler(this.cmButtons_Opening);
			// 
			// mnuDial
			// 
			this.mnuDial.Name = "mnuDial";
			resources.ApplyResources(this.mnuDial, "mnuDial");
			this.mnuDial.Click += new System.EventHandler(this.mnuDial_Click);
			// 
			// mnuDialAlt
			// 
			this.mnuDialAlt.Name = "mnuDialAlt";
			resources.ApplyResources(this.mnuDialAlt, "mnuDialAlt");
			// 
			// mnuXfr
			// 
			this.mnuXfr.Name = "mnuXfr";
			resources.ApplyResources(this.mnuXfr, "mnuXfr");
			this.mnuXfr.Click += new System.EventHandler(this.mnuTransfer_Click);
			// 
			// mnuXfrAlt
			// 
			this.mnuXfrAlt.Name = "mnuXfrAlt";
			resources.ApplyResources(this.mnuXfrAlt, "mnuXfrAlt");
			// 
			// mnuRemove
			// 
			this.mnuRemove.Name = "mnuRemove";
			resources.ApplyResources(this.mnuRemove, "mnuRemove");
			this.mnuRemove.Click += new System.EventHandler(this.mnuRemove_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// SpeedPanel
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel1);
			this.DoubleBuffered = true;
			this.Name = "SpeedPanel";
			this.Load += new System.EventHandler(this.SpeedPanel_Load);
			this.SizeChanged += new System.EventHandler(this.SpeedPanel_SizeChanged);
			this.cmButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		/// <summary>
		/// Set while LayoutButtons runs so that a resize caused by rebuilding the panel does not
		/// start a nested layout from OnResize.
		/// </summary>
		bool inLayout;


		/// <summary>
		/// Every resize outside a layout pass rebuilds the button layout.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			if (!inLayout)
				LayoutButtons();
		}


		/// <summary>
		/// Changing the mode recomputes the text format with the same mapping as the constructor
		/// and rebuilds the buttons, but only when some already exist.
		/// </summary>
		public NameDisplayModes SortOrder
		{
			get
			{
				return m_dispMode;
			}
			set
			{
				if (m_dispMode != value)
				{
					m_dispMode = value;
					switch(value)
					{
						case NameDisplayModes.ManualFirstLast:
							m_textDispMode = NameDisplayModes.FirstLast;
							break;
						case NameDisplayModes.ManualLastFirst:
							m_textDispMode = NameDisplayModes.LastFirst;						
							break;
						case NameDisplayModes.ManualLastSpFirst:
							m_textDispMode = NameDisplayModes.LastSpFirst;						
							break;
						default:
							m_textDispMode = value;						
							break;
					}
					if (m_buttons != null && m_buttons.Count > 0)
					{
						LoadList();
					}
				}
			}
		}


		/// <summary>
		/// Gradient colors are read only when AddContact creates a button, so a change reaches
		/// existing buttons only after the next LoadList.
		/// </summary>
		public Color GradientEnd
		{
			get { return _GradientEndColor; }
			set { _GradientEndColor = value; }
		}


		public Color GradientStart
		{
			get { return _GradientStartColor; }
			set { _GradientStartColor = value; }
		}

		
		/// <summary>
		/// Returns the text after the first slash of the pressed label's Tag: a tag of "abc/1234"
		/// gives "1234". Returns null when there is no pressed label, no tag, or a slash that is
		/// missing or first; exceptions are swallowed.
		/// </summary>
		public string CurrentNumber
		{
			get
			{
				string num = null;
				try
				{
					if (m_curLamp != null)
					{
						Label lbl = m_curLamp;
						if (lbl.Tag != null)
						{
							string s = lbl.Tag.ToString();
							int i = s.IndexOf('/');
							if (i > 0)
							{
								s = s.Substring(i+1);
								num = s;
							}
						}
					}
				}
				catch{}

				return num;
			}
		}

		/// <summary>
		/// The clicked item's position in mnuDialAlt equals its index in the contact's
		/// AlternateNumbers, because cmButtons_Opening fills the submenu in that order.
		/// </summary>
		void AltDialClick(object sender, EventArgs e)
		{
			if (sender is ToolStripMenuItem)
			{
				ContactItem ent = CurrentElLabelEx.Contact;

				ToolStripMenuItem mi = (ToolStripMenuItem)sender;
				int i = mnuDialAlt.DropDownItems.IndexOf(mi);
				if (i >= 0 && ent != null && i < ent.AlternateNumbers.Count)
				{
					string s = ent.AlternateNumbers[i].Number;
					if (s != null && s.Length > 0)
					{
						m_client.InitiateDial(s);
					}
				}

			}
		}


		/// <summary>
		/// Same index mapping as AltDialClick, applied to the transfer submenu.
		/// </summary>
		void AltXfrClick(object sender, EventArgs e)
		{
			if (sender is ToolStripMenuItem)
			{
				ContactItem ent = CurrentElLabelEx.Contact;

				ToolStripMenuItem mi = (ToolStripMenuItem)sender;
				int i = mnuXfrAlt.DropDownItems.IndexOf(mi);
				if (i >= 0 && ent != null && i < ent.AlternateNumbers.Count)
				{
					string s = ent.AlternateNumbers[i].Number;
					if (s != null && s.Length > 0)
					{
						m_client.InitiateTransfer(s, false);
					}
				}
			}
		}


		/// <summary>
		/// Button width is maxWidth plus 7 pixels, then plus 10% at high DPI: maxWidth 120 gives
		/// 127, and 127 * 1.10 = 139.7 truncates to 139.
		/// </summary>
		internal void LayoutButtons()
		{
			int btnSize = maxWidth;

			if (m_client != null)
				btnSize += 7;

			if (_dpiGt100)
				btnSize = (int)(btnSize * 1.10);

			if (m_buttons == null)
				return;

			try
			{
				inLayout = true;

				SortedList newbuttons = new SortedList();

				// In sort modes above LastSpFirst, with saved layouts present, the layout whose
				// GroupName equals this control's Name sets the order.
				if (m_client.SpeedSort > NameDisplayModes.LastSpFirst && m_client.CurSettings.PanelLayouts.Layouts.Count > 0)
				{
					// Buttons listed in the saved layout get keys 1000 plus their position, and
					// unlisted ones get 2000 plus the button count and upward. With 3 buttons and
					// a layout of B then A, B becomes "1000", A "1001" and C "2003", so saved
					// buttons come first and the rest follow. Keys are compared as strings.
					int top = 1000;
					int bottom = 2000 + m_buttons.Count;
					PanelLayout pl = null;
					int ix = 0;

					for (int j = 0; j < m_client.CurSettings.PanelLayouts.Layouts.Count; j++)
					{
						if (((PanelLayout)m_client.CurSettings.PanelLayouts.Layouts[j]).GroupName == this.Name)
						{
							pl = (PanelLayout)m_client.CurSettings.PanelLayouts.Layouts[j];

							for (int i = 0; i < m_buttons.Count; i++)
							{
								ElLabelEx el = (ElLabelEx)m_buttons.GetByIndex(i);
								ix = pl.UniqueIDs.IndexOf(el.Contact.UniqueID);
								if (ix >= 0)
									el.SortText = (top + ix).ToString();
								else
									el.SortText = (bottom++).ToString();

								string s = el.SortText;


								// A duplicate key would make Add throw, so a GUID is appended and
								// both buttons are kept.
								try { newbuttons.Add(s, el); }
								catch (Exception ex)
								{
									LogUtil.Log("Error Sorting SpeedDials: " + ex.Message);
									s += Guid.NewGuid().ToString();
									newbuttons.Add(s, el);
								}
							}
							break;
						}
					}
				}
				// With no matching layout, buttons are re-sorted by their current SortText, which
				// is the display text from AddContact or a number left by an earlier layout pass.
				if (newbuttons.Count == 0)
				{
					for (int i = 0; i < m_buttons.Count; i++)
					{
						ElLabelEx el = (ElLabelEx)m_buttons.GetByIndex(i);

						string s = el.SortText;


						try { newbuttons.Add(s, el); }
						catch (Exception ex)
						{
							LogUtil.Log("Error Sorting SpeedDials: " + ex.Message);
							s += Guid.NewGuid().ToString();
							newbuttons.Add(s, el);
						}
					}
				}

				// Every button in m_buttons is also in newbuttons, so this call empties m_buttons
				// and detaches the controls without disposing any of them.
				DestroyButtons(newbuttons);
				m_buttons = newbuttons;

				try
				{
					// The panel is refilled in key order, and that order becomes the flow order on
					// screen.
					panel1.Controls.Clear();
					panel1.Refresh();

					Control[] cl = new Control[m_buttons.Count];
					for (int i = 0; i < m_buttons.Count; i++)
					{
						cl[i] = (ElLabelEx)m_buttons.GetByIndex(i);
						((ElLabelEx)cl[i]).Width = btnSize;
					}

					this.panel1.Controls.AddRange(cl);
				}
				catch(Exception e)
				{
					LogUtil.Log("SpeedPanel.LayoutButtons Error: {0}", e.Message);
				}
			}
			catch(Exception e)
			{
				LogUtil.Log("SpeedPanel.LayoutButtons: " + e.Message);
			}

			inLayout = false;

			Refresh();
		}
		
		private void LampButtonClick(object sender, EventArgs e)
		{
			if (! ignoreClick)
				OnClick(e);
		}

		private void LampDoubleClick(object sender, EventArgs e)
		{
			if (! ignoreClick)
				OnDoubleClick(e);
		}

		/// <summary>
		/// A right press sets ignoreClick so the context menu opens without also raising Click.
		/// </summary>
		private void LampMouseDown(object sender, MouseEventArgs e)
		{
			ignoreClick = (e.Button == MouseButtons.Right);

			if (sender is ElLabelEx)
			{
				m_curLamp = ((ElLabelEx)sender).lbl;
				m_curElLabelEx = (ElLabelEx)sender;
			}
		}

		Cursor dragCursor;
		internal ElLabelEx DragSource;

		/// <summary>
		/// A left-button move over a button in the sort modes above LastSpFirst starts a reorder
		/// drag carrying the button itself; DoDragDrop does not return until the drag ends.
		/// </summary>
		private void LampMouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				if (m_client.SpeedSort > NameDisplayModes.LastSpFirst && e.Button == MouseButtons.Left && sender is ElLabelEx)
				{
					ignoreClick = true;
					if (dragCursor != null)
						dragCursor.Dispose();

					System.Drawing.Icon ic = Resources.DragLayout;

					dragCursor = new Cursor(ic.Handle);

					DragSource = (ElLabelEx)sender;
					((ElLabelEx)sender).DoDragDrop(sender, DragDropEffects.Move);
				}

			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.LampMouseMove: {0}", ex.Message);
			}
		}



		/// <summary>
		/// Drops the highlight that cmButtons_Opening set.
		/// </summary>
		private void cmButtons_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			try
			{
				if (CurrentElLabelEx != null) CurrentElLabelEx.HighLight = false;
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.cmButtons_Closing: {0}", ex.Message);
			}
		}


		/// <summary>
		/// Needs CurrentElLabelEx to have been set by an earlier mouse-down. Tag is cleared so
		/// MouseLeave keeps the highlight while the menu is open. Items are enabled from the
		/// client's feature mask, and the loop at the end hides every disabled item.
		/// </summary>
		private void cmButtons_Opening(object sender, CancelEventArgs e)
		{
			if (m_client != null)
			{
				CurrentElLabelEx.Tag = null;
				CurrentElLabelEx.HighLightColor = Color.Orange;
				CurrentElLabelEx.HighLight = true;

				if ((m_client.CurrentMask & ElriNia.TelephonyFeatures.Dial) != 0)
				{
					mnuDial.Enabled = true;
				}
				else
					mnuDial.Enabled = false;

				mnuXfr.Enabled = !((m_client.CurrentMask & ElriNia.TelephonyFeatures.Transfer) == 0);


				ContactItem ent = CurrentElLabelEx.Contact;

				// Can't do them both at the same time...
				if (mnuDial.Enabled && ! mnuXfr.Enabled)
				{
					ToolStripMenuItem mi;
					AlternateNumber n;

					// Existing items are hidden first, then reused or appended one per alternate
					// number, so items left over from a contact with more numbers stay hidden and
					// item index always equals number index.
					for (int i = 0; i < mnuDialAlt.DropDownItems.Count; i++)
					{
						mi = (ToolStripMenuItem)mnuDialAlt.DropDownItems[i];
						mi.Visible = false;
					}

					if (ent.AlternateNumbers.Count == 0)
						mnuDialAlt.Enabled = false;
					else
						mnuDialAlt.Enabled = true;

					for (int i = 0; i < ent.AlternateNumbers.Count; i++)
					{
						n = ent.AlternateNumbers[i];


						if (i < mnuDialAlt.DropDownItems.Count)
							mi = (ToolStripMenuItem)mnuDialAlt.DropDownItems[i];
						else
						{
							mi = new ToolStripMenuItem(String.Empty, null, new EventHandler(AltDialClick));
							mnuDialAlt.DropDownItems.Add(mi);
						}

						mi.Text = n.Type + "[" + n.Number + "]";
						mi.Visible = true;
						mi.Enabled = true;
					}
				}
				else
					mnuDialAlt.Enabled = false;


				if (mnuXfr.Enabled)
				{
					ToolStripMenuItem mi;
					AlternateNumber n;

					for (int i = 0; i < mnuXfrAlt.DropDownItems.Count; i++)
					{
						mi = (ToolStripMenuItem)mnuXfrAlt.DropDownItems[i];
						mi.Visible = false;
					}

					if (ent.AlternateNumbers.Count == 0)
						mnuXfrAlt.Enabled = false;
					else
						mnuXfrAlt.Enabled = true;

					for (int i = 0; i < ent.AlternateNumbers.Count; i++)
					{
						n = ent.AlternateNumbers[i];


						if (i < mnuXfrAlt.DropDownItems.Count)
							mi = (ToolStripMenuItem)mnuXfrAlt.DropDownItems[i];
						else
						{
							mi = new ToolStripMenuItem(String.Empty, null, new EventHandler(AltXfrClick));
							mnuXfrAlt.DropDownItems.Add(mi);
						}

						mi.Text = n.Type + "[" + n.Number + "]";
						mi.Visible = true;
						mi.Enabled = true;
					}
				}
				else
					mnuXfrAlt.Enabled = false;

			}
			else
			{
				mnuDial.Enabled = false;
				mnuXfr.Enabled = false;
			}

			// Separators are skipped; every other item is shown only when it is enabled.
			for (int i = 0; i < cmButtons.Items.Count; i++)
			{
				if (! (cmButtons.Items[i] is ToolStripSeparator))
					cmButtons.Items[i].Visible = cmButtons.Items[i].Enabled;
			}
		}


		/// <summary>
		/// Scrolls only for call-table or button drags, and only when the pointer is within
		/// H_Margin of the panel's left or right edge and the scroll bar can still move that way. A
		/// panel 400 wide gives H_Margin 20, so x below 20 scrolls left 10 pixels per tick.
		/// </summary>
		private void ControlDragOver(object sender, DragEventArgs e)
		{
			try
			{
				if (e.Data.GetDataPresent("CallTableEntry") ||
					e.Data.GetDataPresent(typeof(ElLabelEx)))
				{
					Point pClient = panel1.PointToClient(new Point(e.X, e.Y));
					//
					// Determine if mouse is in the left/right scroll margin
					//
					if (panel1.HorizontalScroll.Visible)
					{
						if (pClient.X < H_Margin)
						{
							if (panel1.HorizontalScroll.Value > panel1.HorizontalScroll.Minimum)
							{
								ScrollDistance = H_Margin / 2;
								ScrollVector = SCROLLING.LEFT;
								tmrScroll_counter = 5;
								tmrScroll.Start();
							}
						}
						else if (pClient.X > (panel1.Width - H_Margin))
						{
							if (panel1.HorizontalScroll.Value < panel1.HorizontalScroll.Maximum)
							{
								ScrollDistance = H_Margin / 2;
								ScrollVector = SCROLLING.RIGHT;
								tmrScroll_counter = 5;
								tmrScroll.Start();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				m_client.Log("SpeedPanel.ControlDragOver: " + ex.Message);
			}
		}

		/// <summary>
		/// A dropped call-table entry is transferred to the button's number only when that number
		/// differs from the client's own device and the entry's first call is the client's current,
		/// connected call; other cases are just logged. A dropped button takes the child index of
		/// the control under the drop point.
		/// </summary>
		private void LampDragDrop(object sender, DragEventArgs e)
		{
			try
			{
				if (e.Data.GetDataPresent("CallTableEntry"))
				{
					ElLabelEx src = (ElLabelEx)sender;
					m_curLamp = src.lbl;

					string number = CurrentNumber;

					if (number != null && !m_client.CurrentDevice.Number.Equals(number))
					{
                        CallTableEntry d = (CallTableEntry)e.Data.GetData("CallTableEntry");
                        if (d != null && d.FirstCall != null &&
                            m_client.CurrentCall.Equals(d.FirstCall) &&
                            d.FirstCall.State == ElriNia.CallStates.Connected)
						{
                            m_client.InitiateTransfer(number, m_client.OneTouchTransfer);
						}
						else
                            if (d == null)
                                LogUtil.Log("SpeedDialDragDrop entry == null");
                            else if (d.FirstCall == null)
                                LogUtil.Log("SpeedDialDragDrop entry.FirstCall == null");
                            else
                            {
                                if (d.FirstCall != m_client.CurrentCall)
                                    LogUtil.Log("SpeedDialDragDrop entry.FirstCall != m_client.CurrentCall");
                                if (d.FirstCall.State != ElriNia.CallStates.Connected)
                                    LogUtil.Log("SpeedDialDragDrop entry.FirstCall.State = {0}", d.FirstCall.State.ToString());
                            }
					}
					else
						LogUtil.Log("SpeedDialDragDrop d == null or m_client.CurrentDevice.Equals(d)");
				}
				else if (e.Data.GetDataPresent(typeof(ElLabelEx)))
				{
					// Drag/Drop between SpeedDial Objects?

					ElLabelEx cel = (ElLabelEx)e.Data.GetData(typeof(ElLabelEx));

					Point pClient = panel1.PointToClient(new Point(e.X, e.Y));

					Control ctrl = panel1.GetChildAtPoint(pClient);
					int newix = panel1.Controls.GetChildIndex(ctrl, false);

					if (newix != panel1.Controls.GetChildIndex(cel, false))
					{
						panel1.Controls.SetChildIndex(cel, newix);
						_LayoutChanged = true;
						panel1.Invalidate();
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.LampDragDrop: {0}", ex.Message);
			}
		}


		/// <summary>
		/// Sets the Move effect and cursor for a call dropped on a button that has a tag, or for a
		/// button dragged over a different button; entering the drag source itself refuses the
		/// drop.
		/// </summary>
		private void LampDragEnter(object sender, DragEventArgs e)
		{
			try
			{
				if (e.Data.GetDataPresent("CallTableEntry"))
				{
					ElLabelEx cel = (ElLabelEx)sender;

					string number = (string)cel.lbl.Tag;

					if (number != null)
					{

						e.Effect = DragDropEffects.Move;
						if (dragCursor != null)
							dragCursor.Dispose();

						System.Drawing.Icon ic = Resources.DragIcon;

						dragCursor = new Cursor(ic.Handle);

						Cursor.Current = dragCursor;
					}
				}
				else if (e.Data.GetDataPresent(typeof(ElLabelEx)) && !((ElLabelEx)sender).Equals(DragSource))
				{
					e.Effect = DragDropEffects.Move;
					if (dragCursor != null)
						dragCursor.Dispose();

					System.Drawing.Icon ic = Resources.DragLayout;

					dragCursor = new Cursor(ic.Handle);

					Cursor.Current = dragCursor;
				}
				else if(((ElLabelEx)sender).Equals(DragSource))
				{
					e.Effect = DragDropEffects.None;
					if (dragCursor != null)
						dragCursor.Dispose();

					Cursor.Current = Cursors.No;

					Refresh();

				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.LampDragEnter: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Runs on the drag source and swaps in the layout cursor while a move is allowed.
		/// </summary>
		private void Lamp_GiveFeedback(object sender, GiveFeedbackEventArgs e)
		{
			try
			{
				if (((ElLabelEx)sender).Equals(DragSource))
				{
					if ((e.Effect & DragDropEffects.Move) == DragDropEffects.Move)
					{
						e.UseDefaultCursors = false;
						Cursor.Current = dragCursor;
					}
					else if (Cursor.Current == Cursors.No)
					{  // dragging is not permitted
						e.UseDefaultCursors = false;
					}
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("Lamp_GiveFeedback: " + ex.Message);
			}
		}


		/// <summary>
		/// Rebuilds everything: disposes all buttons, resets maxWidth so widths are measured again,
		/// adds each listed contact the client can find (unknown IDs are skipped), then lays out.
		/// </summary>
		public void LoadList()
		{
			try
			{
				ContactItem ent;

				StringCollection nvc = new StringCollection();
				nvc = m_client.SpeedDialList;

				DestroyButtons(null);

				m_buttons.Clear();

				maxWidth = 0;

				foreach (string id in nvc)
				{
					ent = m_client.FindContactById(id);

					if (ent != null)
					{
						AddContact(ent);
					}
				}

				LayoutButtons();
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.LoadList Error: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Dials the number after the slash in the pressed label's tag, parsed as in CurrentNumber;
		/// errors are ignored.
		/// </summary>
		private void mnuDial_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_curLamp != null)
				{
					Label lbl = m_curLamp;
					if (lbl.Tag != null)
					{
						string s = lbl.Tag.ToString();
						int i = s.IndexOf('/');
						if (i > 0)
						{
							s = s.Substring(i+1);
							m_client.InitiateDial(s);
						}
					}
				}
			}
			catch{}
		}

		/// <summary>
		/// Does not transfer to the client's own device number.
		/// </summary>
		private void mnuTransfer_Click(object sender, EventArgs e)
		{
			try
			{
				string number = CurrentNumber;

				if (number != null && !m_client.CurrentDevice.Number.Equals(number))
					m_client.InitiateTransfer(number, m_client.OneTouchTransfer);
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.mnuTransfer_Click: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Removes by the text before the slash, which AddContact set to the contact's UniqueID.
		/// </summary>
		private void mnuRemove_Click(object sender, EventArgs e)
		{
			try
			{
				if (m_curLamp != null)
				{
					Label lbl = m_curLamp;
					if (lbl.Tag != null)
					{
						string s = lbl.Tag.ToString();
						int i = s.IndexOf('/');
						if (i > 0)
						{
							s = s.Substring(0, i);
							m_client.RemoveFromSpeedDial(s);
						}
					}
				}
			}
			catch{}
		}


		/// <summary>
		/// Contacts without a main number are logged and get no button. The button text is the
		/// formatted name (or the number when the name is empty) over the number, each cut to 24
		/// characters.
		/// </summary>
		public void AddContact(ContactItem item)
		{
			ElLabelEx Element = null;
			Label lcd = null;

			string displayName = String.Empty;

			string sext = String.Empty;

			try
			{
				if (!string.IsNullOrEmpty(item.Number))
				{
					sext = item.Number.Trim();
					Constants.Strings.GetString("Main");
				}
				else
					LogUtil.Log("SpeedPanel.AddContact:  Main number is null for {0}/{1}", item.UniqueID, item.Name.ToString());

				if (sext.Length > 0)
				{
					Element = new ElLabelEx(_displayFormat, ElLabelEx.DisplayObjects.STATUS_LABEL_NUMBER, _GradientStartColor, _GradientEndColor);
					Element.Contact = item;

					lcd = Element.lbl;

					displayName = String.Empty;
					// Name formatted with m_textDispMode, which is never a Manual mode.
					displayName = item.Name.ToString(m_textDispMode);
					if (displayName.Length == 0)
						displayName = item.Number;

					string cmpStr = String.Empty;

					// The longer of name and number is measured, before truncation, to widen
					// maxWidth.
					if (displayName.Length >= sext.Length)
						cmpStr = displayName;
					else
						cmpStr = sext;


					// A 30-character name becomes its first 24 characters plus an ellipsis, 25 in
					// all.
					displayName = Truncate(displayName, 24);
					sext = Truncate(sext, 24);

					displayName = displayName + "\n";
					displayName += sext;

					// This "UniqueID/number" tag is what the menu handlers and CurrentNumber
					// parse.
					string s = item.UniqueID + '/' + sext;

					if (! m_buttons.ContainsKey(s))
					{
						string k = displayName;

						lcd.Tag = s;

						if (testGraphics == null)
							testGraphics = lcd.CreateGraphics();

						int sWidth = Convert.ToInt32(testGraphics.MeasureString(cmpStr, lcd.Font).Width);
						if (maxWidth < sWidth)
							maxWidth = sWidth;

						lcd.Text = displayName;
						lcd.ContextMenuStrip = cmButtons;

						Element.Click += ClickHandler;
						Element.DoubleClick += DoubleClickHandler;
						Element.DragDrop += new DragEventHandler(DragDropHandler);
						Element.DragEnter += new DragEventHandler(DragEnterHandler);
						Element.MouseDown += MouseDownHandler;
						Element.MouseMove += MouseMoveHandler;
						Element.MouseEnter += new EventHandler(SpeedPanel_MouseEnter);
						Element.MouseLeave += new EventHandler(SpeedPanel_MouseLeave);
						Element.DragOver += new DragEventHandler(DragOverHandler);
						Element.GiveFeedback += new GiveFeedbackEventHandler(Lamp_GiveFeedback);

						// Because the key starts with the display text, the list sorts buttons by
						// name text.
						k = k + ":" + s;

						// LayoutButtons falls back to this value when no saved layout applies.
						Element.SortText = Element.lbl.Text;

						m_buttons.Add(k, Element);
					}
					else
						LogUtil.Log("Ignoring duplicate BLF for {0} with key {1}", displayName, s);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.AddContact Error: " + ex.Message);
				LogUtil.Log(ex.StackTrace);
			}
		}


		/// <summary>
		/// Moves to the UI thread when needed, then moves the scroll bar one step per tick until
		/// the counter runs out. Left moves only if Value is at least ScrollDistance: at Value 15
		/// with distance 10 it goes to 5, and then stops short of 0.
		/// </summary>
		private void tmrScroll_Tick(object sender, EventArgs e)
		{
			try
			{
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new EventHandler(this.tmrScroll_Tick), new object[2] { sender, e });
					return;
				}

				if (tmrScroll_counter > 0)
				{
					tmrScroll_counter--;

					switch (ScrollVector)
					{
						case SCROLLING.LEFT:

							if (panel1.HorizontalScroll.Value >= ScrollDistance)
								panel1.HorizontalScroll.Value -= ScrollDistance;
                            break;

						case SCROLLING.RIGHT:

							if ((panel1.HorizontalScroll.Value + ScrollDistance) <= panel1.HorizontalScroll.Maximum)
								panel1.HorizontalScroll.Value += ScrollDistance;

							break;

						default:
							tmrScroll_counter = 0;
							break;
					}

					if (tmrScroll_counter <= 0)
						ScrollVector = SCROLLING.NONE;
				}
			}
			catch (Exception ex)
			{
				m_client.Log("SpeedPanel.tmrScroll_Tick: " + ex.Message);
			}
		}

		/// <summary>
		/// Appends an ellipsis after the first len characters only when the string is longer than
		/// len.
		/// </summary>
		string Truncate(string s, int len)
		{
			string ss = s;

			try
			{
				if (ss.Length > len)
				{
					ss = ss.Substring(0, len) + '…';
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.Truncate: {0}", ex.Message);
			}

			return ss;
		}

		/// <summary>
		/// Invoke blocks the calling thread until the reload on the UI thread is done.
		/// </summary>
		void ReloadSpeedDials()
		{
			if (InvokeRequired)
			{
				Invoke(new ReloadSpeedDialsEvent(ReloadSpeedDials));
				return;
			}

			LoadList();
		}

		/// <summary>
		/// The added entry is ignored; the whole list is reloaded.
		/// </summary>
		void SpeedDialAdded(ContactItem entry)
		{
			if (InvokeRequired)
			{
				Invoke(new ReloadSpeedDialsEvent(ReloadSpeedDials));
				return;
			}

			LoadList();
		}


		/// <summary>
		/// Keeps the inner panel filling the control, and skips zero sizes such as when the form is
		/// minimized.
		/// </summary>
		private void SpeedPanel_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				if (this.Height > 0 && this.Width > 0)
				{
					panel1.Size = new Size(this.Width, this.Height);
					panel1.Location = new Point(0, 0);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel_SizeChanged: {0}", ex.Message);
			}
		}

		/// <summary>
		/// If the control has no parent form yet, the subscription throws and the error is only
		/// logged.
		/// </summary>
		private void SpeedPanel_Load(object sender, EventArgs e)
		{
			try
			{
				panel1.BackColor = this.BackColor;
				ParentForm.SizeChanged += new EventHandler(ParentForm_SizeChanged);
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel_Load: {0}", ex.Message);
			}
		}

		/// <summary>
		/// While minimized, auto-scroll stays on only if the horizontal bar was visible; otherwise
		/// it is always enabled.
		/// </summary>
		private void ParentForm_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				if (ParentForm != null)
				{
					if (ParentForm.WindowState == FormWindowState.Minimized)
					{
						panel1.AutoScroll = panel1.HorizontalScroll.Visible;
					}
					else
						panel1.AutoScroll = true;
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.ParentForm_SizeChanged: {0}", ex.Message);
			}
		}


		/// <summary>
		/// Width of the edge zone, one twentieth of the panel width, that starts drag scrolling;
		/// V_Margin is computed but only H_Margin is read here.
		/// </summary>
		internal int H_Margin;
		internal int V_Margin;
		private void panel1_SizeChanged(object sender, EventArgs e)
		{
			try
			{
				H_Margin = panel1.Width / 20;
				V_Margin = panel1.Height / 20;
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.panel1_SizeChanged: {0}", ex.Message);
			}
		}

		/// <summary>
		/// Records contact UniqueIDs in the panel's current child order under this control's Name,
		/// which is the GroupName LayoutButtons matches; returns null if anything throws.
		/// </summary>
		public PanelLayout SaveLayout()
		{
			PanelLayout pl = new PanelLayout();

			try
			{
				ElLabelEx el = null;
				pl.GroupName = this.Name;

				for (int i = 0; i < panel1.Controls.Count; i++)
				{
					el = panel1.Controls[i] as PresenceClient.ElLabelEx;

					if (el.Contact != null)
						pl.UniqueIDs.Add(el.Contact.UniqueID);
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.SaveLayout: {0}", ex.Message);
				pl = null;
			}

			return pl;
		}

		/// <summary>
		/// Walks m_buttons from the end so RemoveAt does not shift the entries still to visit. Each
		/// control is removed from the panel and disposed unless ExceptThese holds it; with null,
		/// all are disposed.
		/// </summary>
		private void DestroyButtons(SortedList ExceptThese)
		{
			try
			{
				Control ctrl = null;
				for (int i = m_buttons.Count; i > 0; i--)
				{
					ctrl = (Control)m_buttons.GetByIndex(i - 1);
					m_buttons.RemoveAt(i - 1);

					if (panel1.Controls.Contains(ctrl))
						panel1.Controls.Remove(ctrl);

					if (ExceptThese == null || !ExceptThese.ContainsValue(ctrl))
						ctrl.Dispose();
				}
			}
			catch (Exception ex)
			{
				LogUtil.Log("SpeedPanel.DestroyButtons: {0}", ex.Message);
			}
		}
	}
}
