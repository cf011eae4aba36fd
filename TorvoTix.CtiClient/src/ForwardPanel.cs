/*
 * Provides a WinForms control for setting or cancelling call forwarding. The user picks a forward
 * kind, enters a destination and, for type B owners, an applies-for scope. On OK, SetMode turns
 * the two combo indexes into a ForwardModes value, and the destination is passed to the owner's
 * ProcessDestination. The destination combo also keeps a list of recent entries capped at five.
 * Owner must be assigned before the control loads, because ForwardPanel_Load reads IsTypeB from
 * it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using CtiClientCommon;
using ElriNia;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Summary description for ForwardPanel.
	/// </summary>
	public class ForwardPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Host client that supplies the type B flag, contacts, UI strings and the destination
		/// actions; the OK, Cancel and EnablePanel paths do nothing with it while it is null.
		/// </summary>
		private CtiClientCommon.ICtiClient m_owner;
		private SelteLioDevice m_provider;
		/// <summary>
		/// Holds the result of the most recent SetMode call, which btnOK_Click makes just before
		/// sending a destination.
		/// </summary>
		internal ElriNia.ForwardModes m_mode;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.ComboBox cbDest;
		private System.Windows.Forms.RadioButton rbCancel;
		private System.Windows.Forms.Label lblDestination;
		private System.Windows.Forms.ComboBox cbAppliesFor;
		private System.Windows.Forms.Label lblAppliesFor;
		private System.Windows.Forms.ComboBox cbForward;
		private System.Windows.Forms.Label lblForward;
		private System.Windows.Forms.RadioButton rbSet;
		private System.ComponentModel.Container components = null;

		public ForwardPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			rbSet.Checked = true;

			cbDest.KeyDown += new System.Windows.Forms.KeyEventHandler(cbDest_KeyDown);
			cbDest.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbDest_KeyPress);
			btnOK.Click += new System.EventHandler(this.btnOK_Click);
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			rbSet.CheckedChanged+=new EventHandler(this.rbSet_CheckedChanged);
			// The applies-for row starts hidden and the control shrinks by 30 pixels;
			// ForwardPanel_Load shows the row and adds the 30 back only for type B owners.
			lblAppliesFor.Visible = false;
			cbAppliesFor.Visible = false;
			this.Height -= 30;

			// Selecting index 0 raises cbForward_SelectedIndexChanged, which does nothing yet
			// because m_owner is still null.
			if (cbForward.Items.Count > 0) cbForward.SelectedIndex = 0;
			if (cbAppliesFor.Items.Count > 0) cbAppliesFor.SelectedIndex = 0;

			if (picIcon.BackgroundImage != null)
			{
				// The image is copied into a Bitmap so that the colour of its top-left pixel can
				// be made transparent across the whole icon.
				Bitmap bmp = new Bitmap(picIcon.BackgroundImage);
				bmp.MakeTransparent(bmp.GetPixel(0, 0));
				picIcon.BackgroundImage = bmp;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForwardPanel));
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.cbDest = new System.Windows.Forms.ComboBox();
            this.rbCancel = new System.Windows.Forms.RadioButton();
            this.lblDestination = new System.Windows.Forms.Label();
            this.cbAppliesFor = new System.Windows.Forms.ComboBox();
            this.lblAppliesFor = new System.Windows.Forms.Label();
            this.cbForward = new System.Windows.Forms.ComboBox();
            this.lblForward = new System.Windows.Forms.Label();
            this.rbSet = new System.Windows.Forms.RadioButton();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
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
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.MinimumSize = new System.Drawing.Size(64, 27);
            this.btnOK.Name = "btnOK";
            // 
            // picIcon
            // 
            this.picIcon.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.picIcon, "picIcon");
            this.picIcon.Name = "picIcon";
            this.picIcon.TabStop = false;
            // 
            // cbDest
            // 
            resources.ApplyResources(this.cbDest, "cbDest");
            this.cbDest.Name = "cbDest";
            // 
            // rbCancel
            // 
            resources.ApplyResources(this.rbCancel, "rbCancel");
            this.rbCancel.BackColor = System.Drawing.Color.GhostWhite;
            this.rbCancel.Name = "rbCancel";
            this.rbCancel.UseVisualStyleBackColor = false;
            // 
            // lblDestination
            // 
            resources.ApplyResources(this.lblDestination, "lblDestination");
            this.lblDestination.BackColor = System.Drawing.Color.GhostWhite;
            this.lblDestination.Name = "lblDestination";
            // 
            // cbAppliesFor
            // 
            this.cbAppliesFor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbAppliesFor, "cbAppliesFor");
            this.cbAppliesFor.Items.AddRange(new object[] {
            resources.GetString("cbAppliesFor.Items"),
            resources.GetString("cbAppliesFor.Items1"),
            resources.GetString("cbAppliesFor.Items2")});
            this.cbAppliesFor.Name = "cbAppliesFor";
            // 
            // lblAppliesFor
            // 
            resources.ApplyResources(this.lblAppliesFor, "lblAppliesFor");
            this.lblAppliesFor.BackColor = System.Drawing.Color.GhostWhite;
            this.lblAppliesFor.Name = "lblAppliesFor";
            // 
            // cbForward
            // 
            this.cbForward.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbForward, "cbForward");
            this.cbForward.Items.AddRange(new object[] {
            resources.GetString("cbForward.Items"),
            resources.GetString("cbForward.Items1"),
            resources.GetString("cbForward.Items2"),
            resources.GetString("cbForward.Items3"),
            resources.GetString("cbForward.Items4"),
            resources.GetString("cbForward.Items5")});
            this.cbForward.Name = "cbForward";
            this.cbForward.SelectedIndexChanged += new System.EventHandler(this.cbForward_SelectedIndexChanged);
            // 
            // lblForward
            // 
            resources.ApplyResources(this.lblForward, "lblForward");
            this.lblForward.BackColor = System.Drawing.Color.GhostWhite;
            this.lblForward.Name = "lblForward";
            // 
            // rbSet
            // 
            resources.ApplyResources(this.rbSet, "rbSet");
            this.rbSet.BackColor = System.Drawing.Color.GhostWhite;
            this.rbSet.Checked = true;
            this.rbSet.Name = "rbSet";
            this.rbSet.TabStop = true;
            this.rbSet.UseVisualStyleBackColor = false;
            // 
            // ForwardPanel
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.cbDest);
            this.Controls.Add(this.rbCancel);
            this.Controls.Add(this.lblDestination);
            this.Controls.Add(this.cbAppliesFor);
            this.Controls.Add(this.lblAppliesFor);
            this.Controls.Add(this.cbForward);
            this.Controls.Add(this.lblForward);
            this.Controls.Add(this.rbSet);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.pnlBottom);
            this.Name = "ForwardPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ForwardPanel_Load);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        public virtual System.Drawing.Image IconImage
        {
            get 
            {
                return this.picIcon.BackgroundImage;
            }
        }

		public ElriNia.SelteLioDevice Provider
		{
			get{ return m_provider; }
			set{ m_provider = value; }
		}

		public CtiClientCommon.ICtiClient Owner
		{
			get{ return m_owner; }
			set{ m_owner = value; }
		}

        /// <summary>
        /// Appends, so the newest entry goes last and an overflow drops index 0.
        /// </summary>
        public void AddToMRU(string val)
        {
            AddToMRU(val, false);
        }

        /// <summary>
        /// Moves an existing value instead of duplicating it. The list is capped at five by
        /// dropping the oldest entry: index 0 when appending, the last index when inserting.
        /// </summary>
        public void AddToMRU(string val, bool insert)
        {
            // Example with A,B,C,D,E: inserting F gives F,A,B,C,D,E and then removes E; appending
            // F gives A,B,C,D,E,F and then removes A.
            if (cbDest.Items.IndexOf(val) >= 0) cbDest.Items.Remove(val);
            if (insert) cbDest.Items.Insert(0, val);
            else cbDest.Items.Add(val);
            if (cbDest.Items.Count > 5) cbDest.Items.RemoveAt(insert ? cbDest.Items.Count - 1 : 0);
            // The first entry ever added is selected so that the combo shows it.
            if (cbDest.Items.Count == 1) cbDest.SelectedIndex = 0;
        }

        #region MRU
        public StringCollection MRU
        {
            get
            {
                // Builds a new collection in combo order, so changing it leaves the combo
                // unchanged.
                StringCollection strs = new StringCollection();
                for (int i = 0; i < cbDest.Items.Count; i++)
                    strs.Add(cbDest.Items[i].ToString());
                return strs;
            }
        }
        #endregion

		public string Destination
		{
			get{ return cbDest.Text; }
			set{ cbDest.Text = value; }
		}

		public bool DisableForwarding
		{
			get { return rbCancel.Checked; }
		}

		public ElriNia.ForwardModes Mode
		{
			get{ return m_mode; }
		}

		/// <summary>
		/// Applies-for index 2 picks the Internal variant, 1 the External variant, and any other
		/// index the plain mode. For example, forward index 2 with applies-for 1 gives
		/// BusyExternal. A forward index that no case matches, such as -1, leaves NoAnswer.
		/// </summary>
		internal void SetMode()
		{
			ElriNia.ForwardModes val = ElriNia.ForwardModes.NoAnswer;
			switch(cbForward.SelectedIndex)
			{
				case 0 : // ind
				{
					if (cbAppliesFor.SelectedIndex == 2) val = ElriNia.ForwardModes.UnconditionalInternal;
					else if (cbAppliesFor.SelectedIndex == 1) val = ElriNia.ForwardModes.UnconditionalExternal;
					else val = ElriNia.ForwardModes.Unconditional;
					break;
				}
				case 1 : // nr
				{
					if (cbAppliesFor.SelectedIndex == 2) val = ElriNia.ForwardModes.NoAnswerInternal;
					else if (cbAppliesFor.SelectedIndex == 1) val = ElriNia.ForwardModes.NoAnswerExternal;
					else val = ElriNia.ForwardModes.NoAnswer;
					break;
				}
				case 2 : // fwdbusy
				{
					if (cbAppliesFor.SelectedIndex == 2) val = ElriNia.ForwardModes.BusyInternal;
					else if (cbAppliesFor.SelectedIndex == 1) val = ElriNia.ForwardModes.BusyExternal;
					else val = ElriNia.ForwardModes.Busy;
					break;
				}
				case 3 : // dnd
				{
					if (cbAppliesFor.SelectedIndex == 2) val = ElriNia.ForwardModes.BusyNAInternal;
					else if (cbAppliesFor.SelectedIndex == 1) val = ElriNia.ForwardModes.BusyNAExternal;
					else val = ElriNia.ForwardModes.BusyNA;
					break;
				}
				case 4: // all
				{
					// Type B owners always get plain BothRing for index 4, which matches
					// cbForward_SelectedIndexChanged disabling applies-for for that item.
					if (m_owner.IsTypeB) val = ElriNia.ForwardModes.BothRing;
					else if (cbAppliesFor.SelectedIndex == 2) val = ElriNia.ForwardModes.BothRingInternal;
					else if (cbAppliesFor.SelectedIndex == 1) val = ElriNia.ForwardModes.BothRingExternal;
					else val = ElriNia.ForwardModes.BothRing;
					break;
				}
			}
			m_mode = val;
		}

		public virtual bool EnablePanel
		{
			set
			{ 
				// Besides enabling, it relabels OK from the owner's string table whenever an owner
				// is set.
				this.Enabled = value; 
				this.btnOK.Enabled = value;
				if (this.m_owner != null)
					btnOK.Text = m_owner.GetString("Start");
			}
			get{ return this.Enabled; }
		}

		#region Data
		private void btnOK_Click(object sender, EventArgs e)
		{
			if (m_owner != null)
			{
				string x = cbDest.Text.Trim();

                // Must run before the type B check below, which reads m_mode.
                SetMode();

                // Cancelling sends "0" as the destination instead of the typed text.
                if (rbCancel.Checked == true) x = "0";
                else if (m_owner.IsTypeB == true && m_mode != ElriNia.ForwardModes.BothRing)
                {
                    // Type B forwards other than BothRing need a destination found in the owner's
                    // contacts. A lookup exception counts as not found, and the click then stops
                    // after the message without sending anything.
                    TorvoTix.Directory.ContactList lst = m_owner.Contacts;
                    TorvoTix.Directory.ContactItem con = null;
                    try
                    {
                        con = lst.FindByPhone(x);
                    }
                    catch
                    {
                    }

                    if (con == null)
                    {
                        MessageBox.Show(this, "This extension is not in your company directory.", "Extension Not Located", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

				// An empty destination sends nothing. A cancel sends "0" but is not added to the
				// recent list.
				if (x.Length > 0)
				{
                    if (rbCancel.Checked == false) AddToMRU(x);
                    m_owner.ProcessDestination(x);
				}
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			cbDest.Text = "";
			if (m_owner != null) m_owner.DisableDestination();
		}
		#endregion

		#region Events
		/// <summary>
		/// Re-enables every field; rbCancel_CheckedChanged below disables the destination and
		/// applies-for fields.
		/// </summary>
		private void rbSet_CheckedChanged(object sender, EventArgs e)
		{
			if (rbSet.Checked)
			{
				lblForward.Enabled = true;
				cbForward.Enabled = true;

				lblDestination.Enabled = true;
				cbDest.Enabled = true;

				lblAppliesFor.Enabled = true;
				cbAppliesFor.Enabled = true;
			}
		}
		private void rbCancel_CheckedChanged(object sender, EventArgs e)
		{
			if (rbCancel.Checked)
			{
				lblForward.Enabled = true;
				cbForward.Enabled = true;

				lblDestination.Enabled = false;
				cbDest.Enabled = false;

				lblAppliesFor.Enabled = false;
				cbAppliesFor.Enabled = false;
			}
		}

		private void rbForwardCalls_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void rbDND_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void cbDest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyValue)
			{
				// KeyValue 13 is Enter. It runs Cancel only while the Cancel button has focus, and
				// Handled stops the combo from processing the key further.
				case 13:
				{
					if (btnCancel.Focused) btnCancel_Click(null, null);
					else btnOK_Click(null, null);

					e.Handled = true;
					break;
				}
				case 27: // escape
				{
					btnCancel_Click(null, null);
					e.Handled = true;
					break;
				}
			}
		}

		private void cbDest_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Printable characters that are not dialable are swallowed, except '.'. Dialable and
			// control characters pass, except carriage return, which is swallowed so that Enter is
			// left to cbDest_KeyDown.
			bool handled = TextUtil.isDialable(e.KeyChar);

			if ((!handled) && (!Char.IsControl(e.KeyChar))) 
				{ if ((e.KeyChar != '.') && (e.KeyChar != 8)) e.Handled = true; }
            else if (e.KeyChar == '\r')
                e.Handled = true;
		}
		#endregion

		private void ForwardPanel_Load(object sender, EventArgs e)
		{
			// Type B owners get a different icon.
			if (m_owner.IsTypeB)
			{
				picIcon.BackgroundImage = Properties.Resources.B_Forward48;
			}

			if (m_owner.IsTypeB)
			{
				// With six forward items, type B removes item 4, so the old item 5 moves to index
				// 4, which SetMode maps to BothRing. Other owners remove item 5 instead.
				if (cbForward.Items.Count > 5) cbForward.Items.RemoveAt(4);

				lblAppliesFor.Visible = true;
				cbAppliesFor.Visible = true;
				this.Height += 30;
			}
			else
			{
				if (cbForward.Items.Count > 5) cbForward.Items.RemoveAt(5);
			}

			// Repeats the transparency step because the icon may have been replaced above; the
			// constructor's pass only covered the image present at construction.
			Bitmap bmp = new Bitmap(picIcon.BackgroundImage);
			bmp.MakeTransparent(bmp.GetPixel(0, 0));
			picIcon.BackgroundImage = bmp;
		}

		private void cbForward_SelectedIndexChanged(object sender, EventArgs e)
		{
			// For type B owners, applies-for is disabled on item 4 because SetMode ignores it
			// there.
			if (m_owner != null && m_owner.IsTypeB) cbAppliesFor.Enabled = (cbForward.SelectedIndex != 4);
		}
	}
}
