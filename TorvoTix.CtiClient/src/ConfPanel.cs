/*
 * A WinForms user control that takes a conference destination, keeps a most-recently-used list of
 * destinations in its combo box, and drives a start-then-complete flow through an ICtiClient
 * owner. Calls to the owner are skipped while it is null. m_pending marks a conference in
 * progress: Initiate sets it, setting EnablePanel clears it, and SetComplete and the cancel path
 * read it to choose button states and whether to stop the conference. Keystrokes are limited to
 * dialable characters, and Enter, Esc and F4 are mapped onto the two buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	public class ConfPanel : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Upper bound for the destination list; trimming removes entries from this index onward,
		/// so the topmost entries survive.
		/// </summary>
		private const int TxtDestMaxItems = 20;
		private System.ComponentModel.Container components = null;
		private ICtiClient m_owner = null;
		private System.Windows.Forms.ComboBox txtDest;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picConf;
		private System.Windows.Forms.Label lblDest;
		/// <summary>
		/// True from the first successful Initiate until EnablePanel is next set; it gates the
		/// Complete button and whether cancel stops the conference.
		/// </summary>
		private bool m_pending;
		
		
		
		public ConfPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_pending = false;
			m_owner = null;

			// One handler is shared by the combo box and both buttons, so Enter, Esc and F4 work
			// whichever of them has focus.
			KeyEventHandler keyHandler = new KeyEventHandler(txtDest_KeyDown);
			this.txtDest.KeyDown += keyHandler;
			this.btnOK.KeyDown += keyHandler;
			this.btnCancel.KeyDown += keyHandler;

			btnOK.Click += new System.EventHandler(this.btnOK_Click);
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.txtDest.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDest_KeyPress);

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfPanel));
            this.txtDest = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblDest = new System.Windows.Forms.Label();
            this.picConf = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picConf)).BeginInit();
            this.SuspendLayout();
            // 
            // txtDest
            // 
            resources.ApplyResources(this.txtDest, "txtDest");
            this.txtDest.Name = "txtDest";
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
            // lblDest
            // 
            resources.ApplyResources(this.lblDest, "lblDest");
            this.lblDest.Name = "lblDest";
            // 
            // picConf
            // 
            this.picConf.BackgroundImage = global::TorvoTix.CtiClient.Properties.Resources.B_Conf48;
            resources.ApplyResources(this.picConf, "picConf");
            this.picConf.Name = "picConf";
            this.picConf.TabStop = false;
            // 
            // ConfPanel
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.picConf);
            this.Controls.Add(this.lblDest);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtDest);
            this.Name = "ConfPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ConfPanel_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picConf)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Initiate();	
		}

		/// <summary>
		/// The text is cleared even with no owner; with one, a pending conference is stopped before
		/// the destination is disabled.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.txtDest.Text = "";
			if(m_owner != null)
			{
				if(m_pending)
				{
					m_owner.StopConference();
				}
				m_owner.DisableDestination();
			}
		}

		/// <summary>
		/// Requires an owner and non-empty text. The first call relabels OK to Complete (disabled)
		/// and Cancel to Disconnect, locks the combo box and moves the destination to the top of
		/// the list. Every qualifying call forwards the text to ProcessDestination, so pressing OK
		/// again once SetComplete enables it sends the same destination while pending.
		/// </summary>
		public void Initiate()
		{
			if(m_owner != null && txtDest.Text.Length > 0)
			{
				if(!m_pending)
				{
					btnOK.Text = m_owner.GetString("Complete");
					btnOK.Enabled = false;
					btnCancel.Text = m_owner.GetString("Disconnect");
					btnCancel.Enabled = true;
					txtDest.Enabled = false;
					m_pending = true;

					string newDest = txtDest.Text;
					// All copies are removed before inserting at the top; for example items A, B,
					// C with text B become B, A, C.
					while(txtDest.Items.IndexOf(newDest) >= 0)
					{
						txtDest.Items.Remove(newDest);
					}
					txtDest.Items.Insert(0, newDest);
					txtDest.Text = newDest;
					while(txtDest.Items.Count > TxtDestMaxItems)
					{
						txtDest.Items.RemoveAt(TxtDestMaxItems);
					}
				}
				m_owner.ProcessDestination(txtDest.Text);
			}
		}
		public void AddToMRU(string val)
		{
			AddToMRU(val, false);
		}
		/// <summary>
		/// Duplicates of val are removed first. With insert, val goes to the top and is selected;
		/// otherwise it is appended and the first item is selected only if nothing was selected.
		/// </summary>
		public void AddToMRU(string val, bool insert)
		{
			while(txtDest.Items.IndexOf(val) >= 0)
			{
				txtDest.Items.Remove(val);
			}
			while(txtDest.Items.Count > TxtDestMaxItems)
			{
				txtDest.Items.RemoveAt(TxtDestMaxItems);
			}
			if(insert)
			{
				txtDest.Items.Insert(0, val);
				txtDest.SelectedIndex = 0;
			}
			else
			{
				txtDest.Items.Add(val);
				if(txtDest.SelectedIndex == -1)
				{
					txtDest.SelectedIndex = 0;
				}
			}
		}
        public virtual Image IconImage
        {
            get { return picConf.BackgroundImage; }
        }
        /// <summary>
        /// Builds a new string copy of the items on each read, so changing the returned collection
        /// does not change the combo box.
        /// </summary>
        public System.Collections.Specialized.StringCollection MRU
        {
            get
            {
                System.Collections.Specialized.StringCollection col = 
                    new System.Collections.Specialized.StringCollection();
                for(int i = 0; i < txtDest.Items.Count; i++)
                {
                    col.Add(txtDest.Items[i].ToString());
                }
                return col;
            }
        }
        public virtual bool EnablePanel
        {
            get {return this.Enabled;}
            // Any assignment returns the panel to its idle state: labels become Start and Cancel
            // and m_pending is cleared whether enabling or disabling.
            set
            {
                this.Enabled = value;
                btnOK.Enabled = value;
                if(m_owner != null)
                {
                    btnOK.Text = m_owner.GetString("Start");
                    btnCancel.Text = m_owner.GetString("Cancel");
                }
                btnCancel.Enabled = value;
                this.txtDest.Enabled = value;
                this.lblDest.Enabled = value;
                if(value)
                {
                    // Focusing and selecting the text lets the user overwrite the previous
                    // destination straight away.
                    txtDest.Focus();
                    txtDest.SelectAll();
                }
                m_pending = false;
            }
        }
        public virtual ICtiClient Owner
        {
            get {return m_owner;}
            set
            {
                m_owner = value;
                lblDest.Text = value.GetString("Destination");
                btnOK.Text = value.GetString("Start");
                btnCancel.Text = value.GetString("Cancel");
            }
        }
        public virtual string Destination
        {
            get {return txtDest.Text;}
            set {txtDest.Text = value;}
        }
        public virtual bool Pending {get{return m_pending;}}
        public virtual bool CompleteEnabled
        {
            set {SetComplete(value);}
        }

        internal delegate void SetEnabled(bool enabled);
        /// <summary>
        /// Re-invokes itself on the control's thread when called from another thread. It acts only
        /// while pending: true enables and focuses Complete, false relabels Cancel from Disconnect
        /// back to Cancel; Cancel is enabled either way.
        /// </summary>
        internal void SetComplete(bool value)
        {
            if(this.InvokeRequired)
            {
                this.Invoke(new SetEnabled(SetComplete), new object[] { value });
            }
            else
            {
                if(m_pending)
                {
                    btnOK.Enabled = value;
                    if(value)
                    {
                        btnOK.Focus();
                    }
                    btnCancel.Enabled = true;
                    if(!value)
                    {
                        btnCancel.Text = m_owner.GetString("Cancel");
                    }
                }
            }
        }

        public virtual bool CancelEnabled
        {
            get { return btnCancel.Enabled; }
            set { btnCancel.Enabled = value; }
        }

        private void txtDest_KeyDown(object sender, KeyEventArgs e)
        {
            switch(e.KeyValue)
            {
                case 13:    // Enter
                    // Enter acts on Cancel only when that button has focus; otherwise it behaves
                    // as OK.
                    if(btnCancel.Focused)
                    {
                        btnCancel_Click(null, null);
                    }
                    else
                    {
                        btnOK_Click(null, null);
                    }
                    e.Handled = true;
                    break;

                case 27:    // Esc
					btnCancel_Click(null, null);
                    e.Handled = true;
                    break;

                case 115:   // F4
                    // F4 is left unhandled when Cancel is disabled.
                    if(btnCancel.Enabled)
                    {
                        btnCancel_Click(null, null);
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void txtDest_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Printable non-dialable characters are swallowed except the dot; control characters
            // pass, but carriage return is suppressed since KeyDown already acts on Enter.
            bool dialable = TextUtil.isDialable(e.KeyChar);
            if(!dialable && !char.IsControl(e.KeyChar))
            {
                if((e.KeyChar != '.') && (e.KeyChar != 8))	// Dot or backspace is allowed
                {
                    // Cancel the character
                    e.Handled = true;
                }
            }
            else if(e.KeyChar == '\r')
            {
                // Cancel return carriage
                e.Handled = true;
            }
        }

        private void ConfPanel_Load(object sender, System.EventArgs e)
        {
            // Picks the icon by PBX type: SL1100 or later uses the SL1100 image, a type B owner
            // uses the B image, and otherwise the designer image stays.
            if(m_owner != null && m_owner.CurrentPbx >= ElriNia.PbxType.SL1100)
            {
                picConf.BackgroundImage = CtiClientCommon.Properties.Resources.SL1100_Conf;
            }
            else if(m_owner != null)
			{
                if(m_owner.IsTypeB)
                {
                    picConf.BackgroundImage = global::TorvoTix.CtiClient.Properties.Resources.B_Conf48;
                }
			}
            if(picConf.BackgroundImage != null)
            {
                // A copy is made so MakeTransparent can alter it; the top-left pixel's colour is
                // taken as the background and made transparent.
                Bitmap bmp = new Bitmap(picConf.BackgroundImage);
                bmp.MakeTransparent(bmp.GetPixel(0,0));
                picConf.BackgroundImage = bmp;
            }
        }
    }
}
