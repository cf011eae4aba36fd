/*
 * Form that hosts a CallLogList control and passes the add-in members straight through to it,
 * while it manages its own window bounds, the view toolbar and a pin button. Position and size are
 * recorded only after Load, and only while the form floats as a normal top-level window.
 * SaveSettings writes those bounds as attributes of a CallLogForm element, with the list's own
 * settings nested inside it, and LoadSettings reads them back in the same layout. Closing only
 * hides the form until Shutdown sets the stopping flag. The pin button appears only under set
 * conditions on PBX type, license bits and window mode, and its Tag tells the client whether a
 * click should pin or unpin.
 */
using System;
using System.Drawing;
using System.Data;

using Constants;
using System.Xml;
using CtiClientCommon;
using Microsoft.Win32;
using System.Drawing.Printing;
using ElriNia;
using System.Windows.Forms;

using TorvoTix.UdpEvent;

namespace CtiCallLog
{
	/// <summary>
	/// This is the form that contains the call log list.  It wraps the
	/// call log list but presents the Dock like interface.
	/// </summary>
	public class frmCallLog : System.Windows.Forms.Form, IConsoleAddIn
	{
		/// <summary>
		/// Set only by Shutdown, so the Closing handler lets the form really close instead of
		/// hiding it.
		/// </summary>
		bool stopping = false;
		/// <summary>
		/// Set at the end of Load. Until then the size and location handlers record nothing and
		/// Dispose does nothing.
		/// </summary>
		bool loaded = false;
		/// <summary>
		/// When both m_left and m_top are still -1, Load treats the position as unsaved and places
		/// the form relative to the main form.
		/// </summary>
		int m_left = -1;
		int m_top = -1;
		/// <summary>
		/// Default size, which is the same as the 600x400 MinimumSize set while floating.
		/// </summary>
		int m_width = 600;
		int m_height = 400;

		private System.Windows.Forms.ToolStripItem mnuVis;

		ICtiClient m_client = null;
    private Image iPinned = CtiClientCommon.Properties.Resources.Pinned;
    private Image iUnpinned = CtiClientCommon.Properties.Resources.Unpinned;
    /// <summary>
    /// Computed in Load as 3 plus the widths of the four view buttons.
    /// </summary>
    int pinRef = 0;
    bool pinVisible = false;
    private ImageList ilCallType;
    private ToolStripContainer toolStripContainer1;
    private ToolStrip tsCalls;
    private ToolStripButton tsbInbound;
    private ToolStripButton tsbOutbound;
    private ToolStripButton tsbMissed;
    private ToolStripButton tsbAll;
    private CallLogList m_callList;
    private MenuStrip menuStrip1;
    private ToolStripButton lblPin;
    System.ComponentModel.IContainer components;

    public frmCallLog()
		{
			InitializeComponent();
			
      // Created after InitializeComponent and placed under the View menu further down.
      mnuVis = new ToolStripMenuItem(Strings.GetString("SetVisibleColumns"));

			this.Closing +=new System.ComponentModel.CancelEventHandler(frmCallLog_Closing);
      this.Load +=new EventHandler(frmCallLog_Load);

      m_callList.Images = this.ilCallType;

			// Create a menu with the call log list's AddIn Name
			ToolStripMenuItem listMenu = new ToolStripMenuItem(m_callList.DisplayName);
			// Get the list's menu and add it to the list menu
      ContextMenuStrip listDrop = this.m_callList.AddinMenu;
			// The list's menu is added only when the list supplies a context menu.
			if (listDrop != null)
			{
				listMenu.DropDown = listDrop;
				this.AddMenu(listMenu);
			}

			// Add the View menu
			ToolStripMenuItem viewMenu = new ToolStripMenuItem(Strings.GetString("View"), null, mnuVis);
			this.AddMenu(viewMenu);

			mnuVis.Click +=new System.EventHandler(this.mnuVis_Click);

      // SetPinTip drops this minimum to zero while docked and puts it back when undocked.
      this.MinimumSize = new Size(600, 400);
      this.SizeChanged += new EventHandler(this.frmCallLog_SizeChanged);
      this.LocationChanged += new EventHandler(this.frmCallLog_LocationChanged);

		}

		public frmCallLog( ICtiClient client )
			: this()
		{
			m_client = client;
		}

    private void frmCallLog_LocationChanged(object sender, EventArgs e)
    {
      // Maximized, minimized or docked states are skipped so they never overwrite the floating
      // bounds that SaveSettings writes.
      if (loaded)
      {
        if (this.WindowState == FormWindowState.Normal && this.Dock == DockStyle.None && this.TopLevel)
        {
          m_top = this.Top;
          m_left = this.Left;
        }
      }
    }


    private void frmCallLog_SizeChanged(object sender, EventArgs e)
    {
      try
      {
        if (loaded)
        {
          if (this.WindowState == FormWindowState.Normal && this.Dock == DockStyle.None && this.TopLevel)
          {
            m_width = this.Width;
            m_height = this.Height;
          }

          // The pin is adjusted only when bit 0x0800 of the client's license is set.
          if (m_client != null && ((int)m_client.CurrentLicense & 0x0800) != 0)
          {
            this.AdjustPin();
          }
        }
      }
      catch (Exception ex)
      {
        System.Console.WriteLine("frmCallLog_SizeChanged: " + ex.Message);
      }
    }

    private void frmCallLog_VisibleChanged(object sender, EventArgs e)
    {
      try
      {
        // The pin is offered only for PBX types ordered before Cisco and only in the regular
        // window mode.
        this.pinVisible = (m_client.CurrentPbx < ElriNia.PbxType.Cisco && m_client.WindowMode == ElriNia.GuiMode.Window);
        if (this.pinVisible)
        {
          this.AdjustPin();
          this.SetPinTip();
        }
        else
          this.lblPin.Visible = false;

      }
      catch (Exception ex)
      {
        m_client.Log("frmCallLog_VisibleChanged: " + ex.Message);
      }
    }

    private void frmCallLog_Load(object sender, EventArgs e)
    {
      try
      {
        // For a type B provider, each toolbar bitmap is copied and made transparent using the
        // color of its top-left pixel.
        if (m_callList != null && m_callList.CtiProvider.IsTypeB)
        {
          this.Icon = CtiClientCommon.Properties.Resources.B_CallLogIcon;

          Bitmap bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_CallsAll);
          bmp.MakeTransparent(bmp.GetPixel(0, 0));
          this.tsbAll.Image = bmp;

          bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_CallsInbound);
          bmp.MakeTransparent(bmp.GetPixel(0, 0));
          this.tsbInbound.Image = bmp;

          bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_CallsOutbound);
          bmp.MakeTransparent(bmp.GetPixel(0, 0));
          this.tsbOutbound.Image = bmp;

          bmp = new Bitmap(CtiClientCommon.Properties.Resources.B_CallsMissed);
          bmp.MakeTransparent(bmp.GetPixel(0, 0));
          this.tsbMissed.Image = bmp;

          // Replace the call type images with the transparent ones
          this.ilCallType.Images.Clear();
          Image[] typeImages = new Image[] {
            CtiClientCommon.Properties.Resources.B_InCall,
            CtiClientCommon.Properties.Resources.B_OutCall,
            CtiClientCommon.Properties.Resources.B_RecAttached };
          foreach (Image typeImage in typeImages)
          {
            Bitmap icon = new Bitmap(typeImage);
            icon.MakeTransparent(icon.GetPixel(0, 0));
            this.ilCallType.Images.Add(icon);
          }
        }

        // The stored size is applied before the location is worked out.
        this.Width = m_width;
        this.Height = m_height;

        Point location = new Point(m_left, m_top);
        // With no saved position and a main form origin of (200,150), the starting point is
        // (300,250). It then goes to NormalizeLocation together with (100,100).
        if (location.X == -1 && location.Y == -1)
          location = new Point(m_client.MainformScreenOrigin.X + 100, m_client.MainformScreenOrigin.Y + 100);

        this.Location = m_client.NormalizeLocation(location, new Point(100, 100));
      }
      catch (Exception ex)
      {
        LogUtil.Log("frmCallLog.Load Error: {0}", ex.Message);
      }

      // Runs even when the block above throws, so bounds tracking starts in any case.
      loaded = true;

      // All four conditions must hold. For example, four 23-pixel buttons give pinRef = 3 + 92 =
      // 95.
      if (m_client != null && m_client.CurrentPbx < ElriNia.PbxType.Cisco &&
          ((int)m_client.CurrentLicense & 0x0800) != 0 && m_client.WindowMode == ElriNia.GuiMode.Window)
      {
        this.pinRef = 3 + tsbAll.Width + tsbInbound.Width + tsbMissed.Width + tsbOutbound.Width;
        this.pinVisible = true;
        this.lblPin.Visible = this.pinVisible;
        this.tsCalls.Stretch = true;
        this.SetPinTip();
      }
    }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
      // Before Load has finished, neither the components nor the base form are disposed here.
      if (loaded)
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
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCallLog));
      this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
      this.tsCalls = new System.Windows.Forms.ToolStrip();
      this.tsbAll = new System.Windows.Forms.ToolStripButton();
      this.tsbInbound = new System.Windows.Forms.ToolStripButton();
      this.tsbOutbound = new System.Windows.Forms.ToolStripButton();
      this.tsbMissed = new System.Windows.Forms.ToolStripButton();
      this.lblPin = new System.Windows.Forms.ToolStripButton();
      this.ilCallType = new System.Windows.Forms.ImageList(this.components);
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.m_callList = new CtiCallLog.CallLogList();
      this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      this.tsCalls.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripContainer1
      // 
      this.toolStripContainer1.BottomToolStripPanelVisible = false;
      resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
      resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
      this.toolStripContainer1.LeftToolStripPanelVisible = false;
      this.toolStripContainer1.Name = "toolStripContainer1";
      this.toolStripContainer1.RightToolStripPanelVisible = false;
      // 
      // toolStripContainer1.TopToolStripPanel
      // 
      this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.tsCalls);
      // 
      // tsCalls
      // 
      resources.ApplyResources(this.tsCalls, "tsCalls");
      this.tsCalls.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAll,
            this.tsbInbound,
            this.tsbOutbound,
            this.tsbMissed,
            this.lblPin});
      this.tsCalls.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.tsCalls.Name = "tsCalls";
      this.tsCalls.SizeChanged += new System.EventHandler(this.tsCalls_SizeChanged);
      // 
      // tsbAll
      // 
      resources.ApplyResources(this.tsbAll, "tsbAll");
      this.tsbAll.Name = "tsbAll";
      this.tsbAll.Click += new System.EventHandler(this.tsbAll_Click);
      // 
      // tsbInbound
      // 
      resources.ApplyResources(this.tsbInbound, "tsbInbound");
      this.tsbInbound.Name = "tsbInbound";
      this.tsbInbound.Click += new System.EventHandler(this.tsbInbound_Click);
      // 
      // tsbOutbound
      // 
      resources.ApplyResources(this.tsbOutbound, "tsbOutbound");
      this.tsbOutbound.Name = "tsbOutbound";
      this.tsbOutbound.Click += new System.EventHandler(this.tsbOutbound_Click);
      // 
      // tsbMissed
      // 
      resources.ApplyResources(this.tsbMissed, "tsbMissed");
      this.tsbMissed.Name = "tsbMissed";
      this.tsbMissed.Click += new System.EventHandler(this.tsbMissed_Click);
      // 
      // lblPin
      // 
      resources.ApplyResources(this.lblPin, "lblPin");
      this.lblPin.Name = "lblPin";
      this.lblPin.Click += new System.EventHandler(this.lblPin_Click);
      // 
      // ilCallType
      // 
      this.ilCallType.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilCallType.ImageStream")));
      this.ilCallType.TransparentColor = System.Drawing.Color.Magenta;
      this.ilCallType.Images.SetKeyName(0, "Inbound Designator 24.bmp");
      this.ilCallType.Images.SetKeyName(1, "Outbound Designator 24.bmp");
      this.ilCallType.Images.SetKeyName(2, "Recording Attached 24.bmp");
      // 
      // menuStrip1
      // 
      resources.ApplyResources(this.menuStrip1, "menuStrip1");
      this.menuStrip1.Name = "menuStrip1";
      // 
      // m_callList
      // 
      this.m_callList.BackColor = System.Drawing.Color.GhostWhite;
      this.m_callList.CtiProvider = null;
      this.m_callList.CurrentLog = null;
      this.m_callList.CurrentView = CtiCallLog.CallLogView.All;
      this.m_callList.DialOnDblClick = true;
      resources.ApplyResources(this.m_callList, "m_callList");
      this.m_callList.Hidden = false;
      this.m_callList.Images = null;
      this.m_callList.Name = "m_callList";
      // 
      // frmCallLog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.GhostWhite;
      this.Controls.Add(this.m_callList);
      this.Controls.Add(this.toolStripContainer1);
      this.Controls.Add(this.menuStrip1);
      this.MainMenuStrip = this.menuStrip1;
      this.Name = "frmCallLog";
      this.DockChanged += new System.EventHandler(this.frmCallLog_DockChanged);
      this.VisibleChanged += new System.EventHandler(this.frmCallLog_VisibleChanged);
      this.ParentChanged += new System.EventHandler(this.frmCallLog_ParentChanged);
      this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer1.TopToolStripPanel.PerformLayout();
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      this.tsCalls.ResumeLayout(false);
      this.tsCalls.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion

    /// <summary>
    /// While visible and not shutting down, a close request hides the form and cancels the close.
    /// The form stays alive for reuse.
    /// </summary>
    private void frmCallLog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (this.Visible && !stopping)
      {
        this.Visible = false;
        e.Cancel = true;
      }
    }

		/// <summary>
		/// stopping must be set before Close so the Closing handler does not cancel. Close is
		/// called only once the form has loaded.
		/// </summary>
		public void Shutdown()
		{
			stopping = true;
      if (loaded)
      {
        Close();
      }
		}
		
    public ElriNia.CallLog CurrentLog
		{
			get { return m_callList.CurrentLog; }
			set { m_callList.CurrentLog = value; }
		}

		public void AddMenu( ToolStripMenuItem toolMenu )
		{
			menuStrip1.Items.Add( toolMenu );
		}

		public void ChangeView( CallLogView view )
		{
			m_callList.CurrentView = view;
		}

		#region IConsoleAddIn Members

		public IPreferences Preferences
		{
			get { return m_callList.Preferences; }
		}

		public System.Windows.Forms.Control UserInterface
		{
			get { return m_callList; }
		}


    public ContextMenuStrip AddinMenu
		{
			get { return m_callList.AddinMenu; }
		}

		public string AddInName
		{
			get { return m_callList.AddInName; }
		}

		public string DisplayName 
		{
			get { return m_callList.DisplayName; }
		}
		public bool Hidden
		{
			get { return m_callList.Hidden;}
			set { m_callList.Hidden = value;}
		}

		public ICtiClient CtiProvider
		{
			get { return m_callList.CtiProvider; }
			set { m_callList.CtiProvider = value; }
		}

		public void LoadSettings( Microsoft.Win32.RegistryKey root )
		{
			m_callList.LoadSettings( root );
		}

		public void SaveSettings( Microsoft.Win32.RegistryKey root )
		{
			m_callList.SaveSettings( root );
		}

		/// <summary>
		/// The list's settings are written inside the CallLogForm element, before it is ended.
		/// LoadSettings depends on this nesting.
		/// </summary>
		public void SaveSettings(XmlTextWriter writer)
		{
			writer.WriteStartElement("CallLogForm");
			writer.WriteAttributeString("Top", m_top.ToString());
			writer.WriteAttributeString("Left", m_left.ToString());
			writer.WriteAttributeString("Width", m_width.ToString());
			writer.WriteAttributeString("Height", m_height.ToString());
			
			m_callList.SaveSettings(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads one node. If it is the CallLogForm element, its bounds attributes are parsed. The
		/// list's LoadSettings runs whenever Read succeeds, even if the node was something else.
		/// </summary>
		public void LoadSettings(XmlTextReader reader)
		{
			if (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("CallLogForm"))
				{
					// Attributes are parsed in the order Left, Top, Width, Height. One bad value
					// stops the rest: if Top is "x", Width and Height keep their previous values.
					try
					{
						string temp = reader.GetAttribute("Left");
						if (temp!=null)
							m_left = int.Parse(temp);

						temp = reader.GetAttribute("Top");
						if (temp!=null)
							m_top = int.Parse(temp);

						temp = reader.GetAttribute("Width");
						if (temp!=null)
							m_width = int.Parse(temp);

						temp = reader.GetAttribute("Height");
						if (temp!=null)
							m_height = int.Parse(temp);
					}
					catch
					{}
				}
				m_callList.LoadSettings(reader);
			}
		}

		public void EndSetting(XmlTextReader reader)
		{
			m_callList.EndSetting(reader);
		}

		public void initialize()
		{
			m_callList.initialize();
		}

		#endregion
		private void mnuVis_Click(object sender, System.EventArgs e)
		{
			m_callList.SelectVisibleColumns();
		}

		private void tsbInbound_Click(object sender, System.EventArgs e)
		{
			m_callList.CurrentView = CallLogView.Inbound;
		}

		private void tsbOutbound_Click(object sender, System.EventArgs e)
		{
			m_callList.CurrentView = CallLogView.Outbound;		
		}

		private void tsbMissed_Click(object sender, System.EventArgs e)
		{
			m_callList.CurrentView = CallLogView.Missed;		
		}

		private void tsbAll_Click(object sender, System.EventArgs e)
		{
			m_callList.CurrentView = CallLogView.All;		
		}

    private void frmCallLog_DockChanged(object sender, EventArgs e)
    {
      try
      {
        if (m_client != null && ((int)m_client.CurrentLicense & 0x0800) != 0)
        {
          this.AdjustPin();
          this.SetPinTip();
        }
      }
      catch (Exception ex)
      {
        m_client.Log("frmCallLog_DockChanged: " + ex.Message);
      }
    }

    /// <summary>
    /// Copies pinVisible onto the pin button's visibility.
    /// </summary>
    private void AdjustPin()
    {
      try
      {
        if (this.pinVisible)
          this.lblPin.Visible = true;
        else
          this.lblPin.Visible = false;

      }
      catch (Exception ex)
      {
        m_client.Log("AdjustPin: " + ex.Message);
      }
    }

    private void SetPinTip()
    {
      try
      {
        // Undocked: Tag true means a click asks the client to pin. Docked: Tag false means unpin,
        // and the minimum size is removed so the host can shrink the form.
        if (this.Dock == DockStyle.None)
        {
          this.lblPin.ToolTipText = Strings.GetString("Pin_to_BLF_Tab");
          this.lblPin.Tag = true;
          this.lblPin.Image = this.iUnpinned;
          this.MinimumSize = new Size(600, 400);
        }
        else
        {
          this.lblPin.ToolTipText = Strings.GetString("Unpin_from_BLF_Tab");
          this.lblPin.Tag = false;
          this.lblPin.Image = this.iPinned;
          this.MinimumSize = new Size(0, 0);
        }
      }
      catch (Exception ex)
      {
        m_client.Log("SetPinTip: " + ex.Message);
      }
    }

    private void lblPin_Click(object sender, EventArgs e)
    {
      try
      {
        // Re-posts the click to the form's UI thread before the pin state is read.
        if (this.InvokeRequired)
        {
          this.BeginInvoke(new EventHandler(lblPin_Click), new object[]{sender, e});
          return;
        }

        // Tag holds the bool last set by SetPinTip, and the client acts on it.
        m_client.HandleCallLogPin((bool)this.lblPin.Tag);
      }
      catch (Exception ex)
      {
        this.m_client.Log("lblPin_Click: " + ex.Message);
      }

    }

    private void tsCalls_SizeChanged(object sender, EventArgs e)
    {
    }

    private void frmCallLog_ParentChanged(object sender, EventArgs e)
    {
      try
      {
        // Each new parent gets a SizeChanged handler that refreshes the pin visibility.
        if (this.Parent != null)
          this.Parent.SizeChanged += new EventHandler(Parent_SizeChanged);
      }
      catch (Exception ex)
      {
        m_client.Log("frmCallLog_ParentChanged: " + ex.Message);
      }
    }

    private void Parent_SizeChanged(object sender, EventArgs e)
    {
      try
      {
        this.AdjustPin();
      }
      catch (Exception ex)
      {
        m_client.Log("Parent_SizeChanged: " + ex.Message);
      }
    }
}
}
