/*
 * Collects a park location (0 to 64 on a numeric spinner) and passes it to an owning telephony
 * application. OK, or Enter on the spinner, comment box or buttons, calls Initiate, which turns
 * the number into a location string and hands it to ProcessDestination. Cancel, Escape, or F4 on
 * the comment box and buttons calls DisableDestination. Owner must be set before the control
 * loads, because the Load handler casts it to ICtiClient to pick an icon.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	public class ParkPanel : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TextBox txtComment;
		private System.Windows.Forms.Label lblComment;
        private NumericUpDown nudLoc;
		private System.Windows.Forms.Label lblLoc;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picIcon;

		/// <summary>
		/// Stays null until Owner is set. Button and key handlers check for null, but the Owner
		/// setter and the Load handler do not.
		/// </summary>
		CtiClientCommon.ITelephonyApplication m_owner;

		public ParkPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			m_owner = null;
			// One handler is shared by the comment box and both buttons, so F4 is handled there
			// but not on the spinner.
			KeyEventHandler keh = new KeyEventHandler(txtDest_KeyDown);
			txtComment.KeyDown += keh;
			btnOK.KeyDown += keh;
			btnCancel.KeyDown += keh;

			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Click += new EventHandler(btnCancel_Click);

			// Replaces the designer's starting value of 1, so the panel opens at 0, which Initiate
			// sends as an empty location.
			nudLoc.Value = 0;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParkPanel));
            this.txtComment = new System.Windows.Forms.TextBox();
            this.lblComment = new System.Windows.Forms.Label();
            this.nudLoc = new System.Windows.Forms.NumericUpDown();
            this.lblLoc = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.picIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudLoc)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // txtComment
            // 
            resources.ApplyResources(this.txtComment, "txtComment");
            this.txtComment.Name = "txtComment";
            this.txtComment.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtComment_KeyDown);
            // 
            // lblComment
            // 
            resources.ApplyResources(this.lblComment, "lblComment");
            this.lblComment.Name = "lblComment";
            // 
            // nudLoc
            // 
            resources.ApplyResources(this.nudLoc, "nudLoc");
            this.nudLoc.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nudLoc.Name = "nudLoc";
            this.nudLoc.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLoc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudLoc_KeyDown);
            // 
            // lblLoc
            // 
            resources.ApplyResources(this.lblLoc, "lblLoc");
            this.lblLoc.Name = "lblLoc";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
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
            // ParkPanel
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.lblComment);
            this.Controls.Add(this.nudLoc);
            this.Controls.Add(this.lblLoc);
            this.Name = "ParkPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ParkPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudLoc)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void btnOK_Click(object sender, EventArgs e)
		{
			Initiate();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (m_owner != null) m_owner.DisableDestination();
		}

		public void Initiate()
		{
			if (m_owner != null)
			{
				// Locations 1 to 9 get a leading zero and 0 becomes empty: 7 gives "07", 12 gives
				// "12", 0 gives "".
				int iLoc = Convert.ToInt32(nudLoc.Value);
				string strParkLoc = string.Empty;
				if (iLoc > 0)
				{
					if (iLoc < 10) strParkLoc = "0" + iLoc.ToString();
					else strParkLoc = iLoc.ToString();
				}

				// Called with an empty string too, when the location is 0.
				m_owner.ProcessDestination(strParkLoc);
			}
		}

		public virtual Image IconImage
		{
			get
			{
				return picIcon.BackgroundImage;
			}
		}

		public virtual bool EnablePanel
		{
			get
			{
				return Enabled;
			}
			set
			{
				Enabled = value;
				btnOK.Enabled = value;
				if (m_owner != null)
				{
					// Captions are fetched from the owner again on every enable or disable.
					btnOK.Text = m_owner.GetString("Start");
					btnCancel.Text = m_owner.GetString("Cancel");
				}
				btnCancel.Enabled = value;
				// The comment box stays disabled whatever value is set.
				txtComment.Enabled = false;

				nudLoc.Enabled = value;
				// Putting focus on the spinner makes Enter and Escape reach nudLoc_KeyDown first.
				if (value) nudLoc.Focus();
			}
		}

		public virtual CtiClientCommon.ITelephonyApplication Owner
		{
			get
			{
				return m_owner;
			}
			set
			{
				m_owner = value;

				lblLoc.Text = value.GetString("Location");
				btnOK.Text = value.GetString("Start");
				btnCancel.Text = value.GetString("Cancel");
				lblComment.Text = m_owner.GetString("Comment");
			}
		}

		public virtual string Destination
		{
			get
			{
				// Returns the number without padding, so 7 gives "7", unlike the "07" that
				// Initiate sends.
				return nudLoc.Value.ToString();
			}
			set
			{
                // Throws if the text is not an integer or falls outside the spinner's range of 0
                // to 64.
                nudLoc.Value = Convert.ToInt32(value);
			}
		}

		public virtual string Comment
		{
			get
			{
				return txtComment.Text;
			}
			set
			{
				txtComment.Text = value;
			}
		}

		private void txtDest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyValue)
			{
				case 13:	// Enter in textbox
					// Enter while Cancel has focus cancels instead of starting.
					if (btnCancel.Focused) 
						 btnCancel_Click(null, null);
					else btnOK_Click(null, null);
					e.Handled = true;
					break;
				case 27:	// Escape
					btnCancel_Click(null, null);
					e.Handled = true;
					break;
				case 115:	// F4
					// If Cancel is disabled, F4 is left unhandled.
					if (btnCancel.Enabled)
					{
						btnCancel_Click(null, null);
						e.Handled = true;
					}
					break;
			}
		}

		private void txtComment_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyValue)
			{
				case 13:	// Enter in textbox
					if (btnCancel.Focused) btnCancel_Click(null, null);
					else btnOK_Click(null, null);
					e.Handled = true;
					break;
				case 27:	// Escape
					btnCancel_Click(null, null);
					e.Handled = true;
					break;
			}
		}

		private void nudLoc_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyValue)
			{
				case 13:	// Enter
					if (btnCancel.Focused)
						btnCancel_Click(null, null);
					else btnOK_Click(null, null);
					e.Handled = true;
					break;
				case 27:	// Escape
					btnCancel_Click(null, null);
					e.Handled = true;
					break;
			}
		}

		private void ParkPanel_Load(object sender, EventArgs e)
		{
			// PBX types ordered at or after SL1100 get one icon, and type B gets another.
			// Otherwise the resource image is kept.
			if (((ICtiClient)m_owner).CurrentPbx >= ElriNia.PbxType.SL1100)
				picIcon.BackgroundImage = CtiClientCommon.Properties.Resources.SL1100_Park;
			else
				if (m_owner.IsTypeB) picIcon.BackgroundImage = TorvoTix.CtiClient.Properties.Resources.B_Park48;

			if (picIcon.BackgroundImage != null)
			{
				Bitmap bm = new Bitmap(picIcon.BackgroundImage);
				// Copying to a new Bitmap lets the top-left pixel's colour be made transparent
				// across the whole icon.
				bm.MakeTransparent(bm.GetPixel(0, 0));
				picIcon.BackgroundImage = bm;
			}
		}
	}
}
