/*
 * A user control that lets the operator either turn do-not-disturb on with one of four scopes
 * picked from a combo box, or cancel it. The two radio buttons enable the combo box and its label
 * only while "set" is chosen. OK turns the current choice into m_mode through SetMode and then
 * calls the owner's ProcessDestination, so DndMode matches the screen only after OK. Cancel asks
 * the owner to DisableDestination, and Owner must be assigned before the control loads if an icon
 * is present.
 */
namespace TorvoTix.CtiClient
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using CtiClientCommon;
	using ElriNia;
	using TorvoTix.UdpEvent;

	public class dndPanel : System.Windows.Forms.UserControl
	{
		private ITelephonyApplication	m_owner;
		private SelteLioDevice				m_provider;
		
		/// <summary>
		/// Last mode computed by SetMode; until OK is pressed it keeps the enum's default value.
		/// </summary>
		internal ElriNia.DndTypes			m_mode;
		
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.RadioButton rbCancelDND;
		private System.Windows.Forms.ComboBox	cbAppliesDND;
		private System.Windows.Forms.Label		lblAppliesDND;
		private System.Windows.Forms.RadioButton rbSetDND;
		private System.Windows.Forms.PictureBox picIcon;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public dndPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The Set radio's CheckedChanged handler is wired after Checked is set in
			// InitializeComponent, so the initial state is copied by hand here.
			this.lblAppliesDND.Enabled = this.rbSetDND.Enabled;
			this.cbAppliesDND.Enabled = this.rbSetDND.Enabled;

			try
			{
				// Grows DropDownWidth until each item plus a 10-pixel margin fits: an item
				// measuring 180.4 against a width of 150 exceeds 140, so the width becomes 190.
				// Any exception keeps the current width.
				Graphics g = this.cbAppliesDND.CreateGraphics();
				for (int i=0; i < cbAppliesDND.Items.Count; i++)
				{
					string item = cbAppliesDND.Items[i].ToString();
					SizeF len = g.MeasureString(item, cbAppliesDND.Font);
					if (len.Width > cbAppliesDND.DropDownWidth-10)
					{
						cbAppliesDND.DropDownWidth = Convert.ToInt32(len.Width) + 10;
						LogUtil.Log("DndPanel Grow Dropdown width to {0}", cbAppliesDND.DropDownWidth);
					}
				}
			}
			catch
			{
				// Just accept default width.
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(dndPanel));
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.rbCancelDND = new System.Windows.Forms.RadioButton();
            this.cbAppliesDND = new System.Windows.Forms.ComboBox();
            this.lblAppliesDND = new System.Windows.Forms.Label();
            this.rbSetDND = new System.Windows.Forms.RadioButton();
            this.picIcon = new System.Windows.Forms.PictureBox();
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
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // rbCancelDND
            // 
            resources.ApplyResources(this.rbCancelDND, "rbCancelDND");
            this.rbCancelDND.Name = "rbCancelDND";
            this.rbCancelDND.CheckedChanged += new System.EventHandler(this.rbCancelDND_CheckedChanged);
            // 
            // cbAppliesDND
            // 
            this.cbAppliesDND.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbAppliesDND, "cbAppliesDND");
            this.cbAppliesDND.Items.AddRange(new object[] {
            resources.GetString("cbAppliesDND.Items"),
            resources.GetString("cbAppliesDND.Items1"),
            resources.GetString("cbAppliesDND.Items2"),
            resources.GetString("cbAppliesDND.Items3")});
            this.cbAppliesDND.Name = "cbAppliesDND";
            // 
            // lblAppliesDND
            // 
            resources.ApplyResources(this.lblAppliesDND, "lblAppliesDND");
            this.lblAppliesDND.Name = "lblAppliesDND";
            // 
            // rbSetDND
            // 
            resources.ApplyResources(this.rbSetDND, "rbSetDND");
            this.rbSetDND.Checked = true;
            this.rbSetDND.Name = "rbSetDND";
            this.rbSetDND.TabStop = true;
            this.rbSetDND.CheckedChanged += new System.EventHandler(this.rbSetDND_CheckedChanged);
            // 
            // picIcon
            // 
            resources.ApplyResources(this.picIcon, "picIcon");
            this.picIcon.Name = "picIcon";
            this.picIcon.TabStop = false;
            // 
            // dndPanel
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.rbCancelDND);
            this.Controls.Add(this.cbAppliesDND);
            this.Controls.Add(this.lblAppliesDND);
            this.Controls.Add(this.rbSetDND);
            this.Controls.Add(this.pnlBottom);
            this.Name = "dndPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.dndPanel_Load);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public virtual Image IconImage
		{
			get
			{
				return this.picIcon.BackgroundImage;
			}
		}

		public SelteLioDevice Provider
		{
			get
			{
				return m_provider;
			}
			set
			{
				m_provider = value;
			}
		}

		public ITelephonyApplication Owner 
		{
			get 
			{
				return m_owner;
			}
			set 
			{
				m_owner = value;
			}
		}

		/// <summary>
		/// Read live from the radio button, unlike DndMode, which is only refreshed by SetMode.
		/// </summary>
		public bool DisableDND
		{
			get
			{
				return rbCancelDND.Checked;
			}
		}

		public virtual ElriNia.DndTypes DndMode
		{
			get 
			{
				return m_mode;
			}
		}

		public virtual bool EnablePanel
		{
			get 
			{
				return this.Enabled;
			}
			set
			{
				this.Enabled = value;

				// The Cancel button is left as it is, and the OK caption is replaced with the
				// owner's "Start" string whenever an owner exists.
				this.btnOK.Enabled = value;
				this.rbSetDND.Enabled = value;
				this.lblAppliesDND.Enabled = value;
				this.cbAppliesDND.Enabled = value;
				this.rbCancelDND.Enabled = value;

				if (m_owner != null)
				{
					this.btnOK.Text = m_owner.GetString("Start");
				}

			}
		}

		internal void SetMode()
		{
			ElriNia.DndTypes newMode = ElriNia.DndTypes.AllCalls;
			// The Cancel radio overrides the combo box. Index 1 gives InternalCalls, 2
			// ExternalCalls, 3 ForwardCalls, and any other index, including 0 or -1 for no
			// selection, gives AllCalls.
			if (this.rbCancelDND.Checked)
			{
				newMode = ElriNia.DndTypes.Cancel;
			}
			else
			{
				// Set form of DND selected.
				if (cbAppliesDND.SelectedIndex == 3)
				{
					newMode = ElriNia.DndTypes.ForwardCalls;
				}
				else if (cbAppliesDND.SelectedIndex == 2)
				{
					newMode = ElriNia.DndTypes.ExternalCalls;
				}
				else if (cbAppliesDND.SelectedIndex == 1)
				{
					newMode = ElriNia.DndTypes.InternalCalls;
				}
				else
				{
					newMode = ElriNia.DndTypes.AllCalls;
				}
			}
			m_mode = newMode;
		}

		private void rbCancelDND_CheckedChanged(object sender, System.EventArgs e)
		{
			// Runs on both check and uncheck; only rbSetDND_CheckedChanged enables them again.
			this.lblAppliesDND.Enabled = false;
			this.cbAppliesDND.Enabled = false;
		}

		private void rbSetDND_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.rbSetDND.Checked)
			{
				this.lblAppliesDND.Enabled = true;
				this.cbAppliesDND.Enabled = true;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (m_owner != null)
			{
				string fnkeys = "0";
				// SetMode runs first so DndMode holds the chosen mode when the owner processes the
				// request. Without an owner the click does nothing.
				SetMode();
				m_owner.ProcessDestination(fnkeys);
			}		
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if (m_owner != null)
			{
				m_owner.DisableDestination();
			}		
		}

		private void dndPanel_Load(object sender, System.EventArgs e)
		{
			if (this.picIcon.BackgroundImage != null)
			{
				// Type B owners get a different icon. Either image is then copied into a new
				// Bitmap whose top-left pixel colour becomes transparent.
				if (m_owner.IsTypeB)
				{
					picIcon.BackgroundImage = global::TorvoTix.CtiClient.Properties.Resources.B_Dnd48;
				}
				Bitmap bmpSrc = new Bitmap(this.picIcon.BackgroundImage);
				// Make transparent.
				bmpSrc.MakeTransparent(bmpSrc.GetPixel(0,0));
				picIcon.BackgroundImage = bmpSrc;
			}
		}
	}
}
