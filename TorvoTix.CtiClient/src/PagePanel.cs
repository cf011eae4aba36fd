/*
 * Presents a choice of paging kind (internal, external or combined) and a zone number, and hands
 * the result to the owning application. Setting Owner calls SetZones, which takes the zone counts
 * from the active manager and refills all three lists. Load then swaps the icon according to the
 * owner's PBX type, so Owner must be set before the control loads. OK records the kind with
 * SetMode and then passes the Destination string to ProcessDestination; Cancel calls
 * DisableDestination. Both calls cast the owner to ITelephonyApplication, so the owner must
 * implement that interface as well as ICtiClient.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Pages all zones or one zone, of the internal, external or combined kind chosen by the radio
	/// buttons.
	/// </summary>
	public class PagePanel : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Read by SetZones and Load, and cast to ITelephonyApplication by the OK and Cancel
		/// handlers, so it must be non-null before the user can act.
		/// </summary>
		CtiClientCommon.ICtiClient m_owner;
		/// <summary>
		/// Holds the enum's default value until the first OK click runs SetMode.
		/// </summary>
		internal ElriNia.PagingType m_mode;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox cbZoneComb;
		private System.Windows.Forms.ComboBox cbZoneExt;
		private System.Windows.Forms.RadioButton rbCombined;
		private System.Windows.Forms.RadioButton rbExternal;
		private System.Windows.Forms.RadioButton rbInternal;
		/// <summary>
		/// Zone list for internal paging; Destination also falls back to it when neither Combined
		/// nor External is checked.
		/// </summary>
		private System.Windows.Forms.ComboBox cbZone;
		/// <summary>
		/// These counts apply while there is no active manager; SetZones replaces them from the
		/// manager.
		/// </summary>
		internal int intZones = 9;
        /// <summary>
        /// Both counts are overwritten together with intZones whenever SetZones finds a manager.
        /// </summary>
        internal int extZones = 8;
        internal int combZones = 8;

		public PagePanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Both buttons share one key handler, so Escape and F4 work whichever button has
			// focus.
			btnCancel.KeyDown += new KeyEventHandler(button_KeyDown);
			btnOK.KeyDown += new KeyEventHandler(button_KeyDown);

			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Click += new EventHandler(btnCancel_Click);

			
			// Transparency
			if(picIcon.BackgroundImage != null)
			{
				// Works on a copy of the designer image and takes the colour of its top-left pixel
				// as the background to clear.
				Bitmap bm = new Bitmap(picIcon.BackgroundImage);
				bm.MakeTransparent(bm.GetPixel(0,0));
				picIcon.BackgroundImage = bm;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PagePanel));
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbZoneComb = new System.Windows.Forms.ComboBox();
            this.cbZoneExt = new System.Windows.Forms.ComboBox();
            this.rbCombined = new System.Windows.Forms.RadioButton();
            this.rbExternal = new System.Windows.Forms.RadioButton();
            this.rbInternal = new System.Windows.Forms.RadioButton();
            this.cbZone = new System.Windows.Forms.ComboBox();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnOK);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.MinimumSize = new System.Drawing.Size(64, 27);
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.MinimumSize = new System.Drawing.Size(64, 27);
            this.btnOK.Name = "btnOK";
            // 
            // picIcon
            // 
            resources.ApplyResources(this.picIcon, "picIcon");
            this.picIcon.Name = "picIcon";
            this.picIcon.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbZoneComb);
            this.groupBox1.Controls.Add(this.cbZoneExt);
            this.groupBox1.Controls.Add(this.rbCombined);
            this.groupBox1.Controls.Add(this.rbExternal);
            this.groupBox1.Controls.Add(this.rbInternal);
            this.groupBox1.Controls.Add(this.cbZone);
            this.groupBox1.ForeColor = System.Drawing.Color.RoyalBlue;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cbZoneComb
            // 
            this.cbZoneComb.Items.AddRange(new object[] {
            resources.GetString("cbZoneComb.Items"),
            resources.GetString("cbZoneComb.Items1"),
            resources.GetString("cbZoneComb.Items2"),
            resources.GetString("cbZoneComb.Items3"),
            resources.GetString("cbZoneComb.Items4"),
            resources.GetString("cbZoneComb.Items5"),
            resources.GetString("cbZoneComb.Items6"),
            resources.GetString("cbZoneComb.Items7"),
            resources.GetString("cbZoneComb.Items8")});
            resources.ApplyResources(this.cbZoneComb, "cbZoneComb");
            this.cbZoneComb.Name = "cbZoneComb";
            // 
            // cbZoneExt
            // 
            this.cbZoneExt.Items.AddRange(new object[] {
            resources.GetString("cbZoneExt.Items"),
            resources.GetString("cbZoneExt.Items1"),
            resources.GetString("cbZoneExt.Items2"),
            resources.GetString("cbZoneExt.Items3"),
            resources.GetString("cbZoneExt.Items4"),
            resources.GetString("cbZoneExt.Items5"),
            resources.GetString("cbZoneExt.Items6"),
            resources.GetString("cbZoneExt.Items7"),
            resources.GetString("cbZoneExt.Items8")});
            resources.ApplyResources(this.cbZoneExt, "cbZoneExt");
            this.cbZoneExt.Name = "cbZoneExt";
            // 
            // rbCombined
            // 
            resources.ApplyResources(this.rbCombined, "rbCombined");
            this.rbCombined.ForeColor = System.Drawing.Color.Black;
            this.rbCombined.Name = "rbCombined";
            // 
            // rbExternal
            // 
            resources.ApplyResources(this.rbExternal, "rbExternal");
            this.rbExternal.ForeColor = System.Drawing.Color.Black;
            this.rbExternal.Name = "rbExternal";
            // 
            // rbInternal
            // 
            resources.ApplyResources(this.rbInternal, "rbInternal");
            this.rbInternal.ForeColor = System.Drawing.Color.Black;
            this.rbInternal.Name = "rbInternal";
            // 
            // cbZone
            // 
            this.cbZone.Items.AddRange(new object[] {
            resources.GetString("cbZone.Items"),
            resources.GetString("cbZone.Items1"),
            resources.GetString("cbZone.Items2"),
            resources.GetString("cbZone.Items3"),
            resources.GetString("cbZone.Items4"),
            resources.GetString("cbZone.Items5"),
            resources.GetString("cbZone.Items6"),
            resources.GetString("cbZone.Items7"),
            resources.GetString("cbZone.Items8")});
            resources.ApplyResources(this.cbZone, "cbZone");
            this.cbZone.Name = "cbZone";
            // 
            // PagePanel
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.pnlBottom);
            this.Name = "PagePanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.PagePanel_Load);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Rebuilds each list as "All" at index 0 followed by 1 to N, then selects Internal and
		/// "All". With 9 internal zones cbZone holds 10 items; 0 zones leaves only "All".
		/// </summary>
		internal void SetZones()
		{
            // With no owner or manager, the counts keep their current values, which start at 9, 8
            // and 8.
            if (m_owner != null && m_owner.ActiveManager != null)
            {
                // The active manager must be an ElriNiaManager, or the cast throws.
                intZones = ((ElriNia.ElriNiaManager)m_owner.ActiveManager).InternalPagingZones;
                extZones = ((ElriNia.ElriNiaManager)m_owner.ActiveManager).ExternalPagingZones;
                combZones = ((ElriNia.ElriNiaManager)m_owner.ActiveManager).CombinedPagingZones;
            }
            // Clearing first stops items from piling up when Owner is set more than once.
            cbZone.Items.Clear();
            cbZone.Items.Add(Constants.Strings.GetString("All"));
            rbInternal.Checked = true;
            for (int i = 1; i <= intZones; i++) cbZone.Items.Add(i.ToString());
            // Index 0 is valid because "All" is added before the loop, even when the count is 0.
            cbZone.SelectedIndex = 0;
            cbZoneExt.Items.Clear();
            cbZoneExt.Items.Add(Constants.Strings.GetString("All"));
            for (int i = 1; i <= extZones; i++) cbZoneExt.Items.Add(i.ToString());
            cbZoneExt.SelectedIndex = 0;
            cbZoneComb.Items.Clear();
            cbZoneComb.Items.Add(Constants.Strings.GetString("All"));
            for (int i = 1; i <= combZones; i++) cbZoneComb.Items.Add(i.ToString());
            cbZoneComb.SelectedIndex = 0;
		}

		/// <summary>
		/// After Load this returns the icon chosen for the PBX type instead of the designer image.
		/// </summary>
		public virtual Image IconImage
		{
			get
			{
				return picIcon.BackgroundImage;
			}
		}

		public ICtiClient Owner
		{
			get
			{
				return m_owner;
			}
			set
			{
				m_owner = value;
				// A null owner keeps the current lists; any other value rebuilds them and drops
				// the user's selection.
				if (m_owner != null) SetZones();

			}
		}

		public string Destination
		{
			get
			{
				// Every branch below assigns strDest, so the getter never returns null.
				string strDest = null;
				ComboBox cb = cbZone;
				// Combined is checked before External; if neither is checked, the internal list is
				// used.
				if (rbCombined.Checked) cb = cbZoneComb;
				else if (rbExternal.Checked) cb = cbZoneExt;


				// Index 0 is "All" and is sent as "0", as is blank text; picking "3" sends "3".
				if (cb.SelectedIndex > 0)
				{
					// The selected item's text is sent trimmed, so item "5" goes out as "5".
					strDest = cb.Text.Trim();
					if (String.IsNullOrEmpty(strDest))  strDest = "0";
				}
				else
					strDest = "0";
				return strDest;
			}
		}

		/// <summary>
		/// Reflects the radio buttons only as of the last SetMode call, not their current state.
		/// </summary>
		public ElriNia.PagingType PagingMode
		{
			get
			{
				return m_mode;
			}
		}

		internal void SetMode()
		{
			// Internal is the fallback, which matches Destination's choice of cbZone when neither
			// other button is checked.
			ElriNia.PagingType mode = ElriNia.PagingType.Internal;
			if (rbCombined.Checked) mode = ElriNia.PagingType.Combined;
			else if (rbExternal.Checked) mode = ElriNia.PagingType.External;
			m_mode = mode;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// Runs first so PagingMode matches the radio buttons when the destination is sent.
			SetMode();
			((ITelephonyApplication)m_owner).ProcessDestination(Destination);
		}

		/// <summary>
		/// Leaves the lists and the radio buttons as they are; only the owner is told to stop.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			((ITelephonyApplication)m_owner).DisableDestination();
		}

		/// <summary>
		/// Hooked only to the two buttons, so keys pressed in the combo boxes do not reach here. F4
		/// cancels without checking that Cancel is enabled.
		/// </summary>
		private void button_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Return cancels only while Cancel has focus; pressed on OK, it sends the page.
			if (e.KeyCode == Keys.Return)
			{
				if (btnCancel.Focused) btnCancel_Click(sender, e);
				else btnOK_Click(sender, e);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Escape)
			{
				btnCancel_Click(sender, e);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.F4)
			{
				// F4 is handled exactly like Escape.
				btnCancel_Click(sender, e);
				e.Handled = true;
			}
		}

		private void PagePanel_Load(object sender, EventArgs e)
		{
            // Owner must be set before Load. Only the type B icon is made transparent here; the
            // constructor's pass covered the designer icon alone.
            if (m_owner.CurrentPbx >= ElriNia.PbxType.SL1100)
                picIcon.BackgroundImage = CtiClientCommon.Properties.Resources.SL1100_Page;
            else
                if (((ITelephonyApplication)m_owner).IsTypeB)
                {
                    picIcon.BackgroundImage = TorvoTix.CtiClient.Properties.Resources.B_Page48;
                    Bitmap bm = new Bitmap(picIcon.BackgroundImage);
                    bm.MakeTransparent(bm.GetPixel(0, 0));
                    picIcon.BackgroundImage = bm;
                }
		}


	}
}
