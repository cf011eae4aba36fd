/*
 * A Windows Forms control that lets the user pick a night service mode and enter a password, then
 * hands both to the owning telephony application. On OK, SetMode stores the chosen mode before the
 * trimmed password goes to the owner's ProcessDestination. Cancel calls DisableDestination
 * instead. Both buttons do nothing until Owner is set, but the Load handler reads Owner unchecked,
 * so it must be assigned before the control loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CtiClientCommon;
using ElriNia;
namespace TorvoTix.CtiClient
{
	public class NightPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbModes;
		private CtiClientCommon.ITelephonyApplication m_owner;
		private ElriNia.SelteLioDevice m_provider;
		internal ElriNia.NightServiceModes m_mode;

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NightPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Starts on the first entry, which SetMode maps to Unknown.
			cbModes.SelectedIndex = 0;

			if(picIcon.BackgroundImage != null)
			{
				System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(picIcon.BackgroundImage);
				// The colour of the top-left pixel is treated as background and made transparent.
				bmp.MakeTransparent(bmp.GetPixel(0,0));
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NightPanel));
            picIcon = new System.Windows.Forms.PictureBox();
            label1 = new System.Windows.Forms.Label();
            cbModes = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            tbPassword = new System.Windows.Forms.TextBox();
            pnlBottom = new System.Windows.Forms.Panel();
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)picIcon).BeginInit();
            pnlBottom.SuspendLayout();
            SuspendLayout();
            // 
            // picIcon
            // 
            resources.ApplyResources(picIcon, "picIcon");
            picIcon.Name = "picIcon";
            picIcon.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // cbModes
            // 
            cbModes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbModes.Items.AddRange(new object[] { resources.GetString("cbModes.Items"), resources.GetString("cbModes.Items1"), resources.GetString("cbModes.Items2"), resources.GetString("cbModes.Items3"), resources.GetString("cbModes.Items4"), resources.GetString("cbModes.Items5"), resources.GetString("cbModes.Items6"), resources.GetString("cbModes.Items7") });
            resources.ApplyResources(cbModes, "cbModes");
            cbModes.Name = "cbModes";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // tbPassword
            // 
            resources.ApplyResources(tbPassword, "tbPassword");
            tbPassword.Name = "tbPassword";
            // 
            // pnlBottom
            // 
            pnlBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            pnlBottom.Controls.Add(btnCancel);
            pnlBottom.Controls.Add(btnOK);
            resources.ApplyResources(pnlBottom, "pnlBottom");
            pnlBottom.Name = "pnlBottom";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.MinimumSize = new System.Drawing.Size(64, 27);
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.MinimumSize = new System.Drawing.Size(64, 27);
            btnOK.Name = "btnOK";
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // NightPanel
            // 
            BackColor = System.Drawing.Color.GhostWhite;
            Controls.Add(pnlBottom);
            Controls.Add(tbPassword);
            Controls.Add(label2);
            Controls.Add(cbModes);
            Controls.Add(label1);
            Controls.Add(picIcon);
            Name = "NightPanel";
            resources.ApplyResources(this, "$this");
            Load += new System.EventHandler(NightPanel_Load);
            ((System.ComponentModel.ISupportInitialize)picIcon).EndInit();
            pnlBottom.ResumeLayout(false);
            pnlBottom.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if( m_owner != null) 
			{
				// Runs first so that NightMode already holds the selection during the
				// ProcessDestination call.
				SetMode();
				m_owner.ProcessDestination(tbPassword.Text.Trim());
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if( m_owner != null) 
			{
				m_owner.DisableDestination();
			}
		}

		public virtual System.Drawing.Image IconImage
		{
			get
			{ 
				return picIcon.BackgroundImage;
			}
		}

		public ElriNia.SelteLioDevice Provider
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

		public CtiClientCommon.ITelephonyApplication Owner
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

		public string Password
		{
			get
			{
				// Same trimmed text that OK passes to ProcessDestination.
				return tbPassword.Text.Trim();
			}
		}

		public ElriNia.NightServiceModes NightMode
		{
			get
			{
				// Only SetMode updates this, so it reflects the combo box as of the last OK click
				// or SetMode call.
				return m_mode;
			}
		}

		internal void SetMode()
		{
			ElriNia.NightServiceModes mode = ElriNia.NightServiceModes.Unknown;
			if(cbModes.SelectedIndex > 0)
			{
				// Index 0 gives Unknown, and any other index is shifted up by one, so index 1
				// becomes enum value 2.
				mode = (ElriNia.NightServiceModes)(cbModes.SelectedIndex + 1);
			}

			m_mode = mode;
		}

		private void NightPanel_Load(object sender, System.EventArgs e)
		{
			// Throws if Owner was not set before the control loaded.
			if( m_owner.IsTypeB ) 
			{
				picIcon.BackgroundImage = Properties.Resources.B_Nigh48;				
				System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(picIcon.BackgroundImage);
				bmp.MakeTransparent(bmp.GetPixel(0,0));
				picIcon.BackgroundImage = bmp;
			}
		}
	}
}
