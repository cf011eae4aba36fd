/*
 * Collects a dial or redirect destination in an editable combo box that also keeps a history list,
 * and hands it to the owning ICtiClient through ProcessDestination. Cancel clears the text and
 * asks the owner to disable the destination. Enter and Esc are routed through one KeyDown handler,
 * and a KeyPress filter keeps non-dialable characters out of the text. The owner must be set,
 * through the constructor or Owner, before SetImage or the Load handler run, because both read it.
 * SetImage then picks the icon and lays out the buttons using the gap computed in the constructor.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;

using ElriNia;
using CtiClientCommon;
using TorvoTix.Controls;
using TorvoTix.CtiClient.Properties;



namespace TorvoTix.CtiClient
{
	public class DialPanel : System.Windows.Forms.UserControl
	{
		

		#region Designer Generated Code

		private System.ComponentModel.Container components;
		private System.Windows.Forms.ComboBox txtDest;
		private System.Windows.Forms.Label lblDest;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.PictureBox picIcon;


		#endregion
        
        /// <summary>
        /// Supplies localized strings, icon choice and voicemail settings, and receives the
        /// destination. It stays null until set, and the click handlers check it before dialing or
        /// cancelling.
        /// </summary>
        private ICtiClient m_owner;

        /// <summary>
        /// Icon copies built in the constructor with magenta made transparent. SetImage chooses
        /// among them by redirect mode and the owner's IsTypeB.
        /// </summary>
        internal Bitmap imgRedirectA;
        internal Bitmap imgRedirectB;
        internal Bitmap imgDialA;
        private System.Windows.Forms.Button btnVoicemail;
        internal Bitmap imgDialB;
        /// <summary>
        /// Gap between buttons, computed once in the constructor and used by SetImage for every
        /// layout.
        /// </summary>
        internal int pad;

		public DialPanel()
		{
			// This call is required by the Win Form Designer.
			InitializeComponent();

			m_owner = null;

			//Connect events and delegates
			KeyEventHandler h = new KeyEventHandler(txtDest_KeyDown);
			// The designer hooks txtDest_KeyDown to the combo box only. Sharing it with both
			// buttons lets Enter and Esc work wherever focus sits in the panel.
			btnOK.KeyDown += h;
			btnCancel.KeyDown += h;

            // Each image is a new Bitmap copied from the resource, so MakeTransparent changes the
            // copy and not the resource image.
            imgDialA = new Bitmap(TorvoTix.CtiClient.Properties.Resources.Dial48);
            imgDialA.MakeTransparent(Color.Magenta);

            imgDialB = new Bitmap(TorvoTix.CtiClient.Properties.Resources.B_Dial48);
            imgDialB.MakeTransparent(Color.Magenta);

            imgRedirectA = new Bitmap(TorvoTix.CtiClient.Properties.Resources.B_Redirect48);
            imgRedirectA.MakeTransparent(Color.Magenta);

            imgRedirectB = new Bitmap(TorvoTix.CtiClient.Properties.Resources.B_Redirect48);
            imgRedirectB.MakeTransparent(Color.Magenta);

            // Splits the width left over after three button widths into four equal gaps: before,
            // between and after the buttons. For example, width 400 and button width 80 give (400
            // - 240) / 4 = 40, and integer division drops any remainder.
            pad = (this.Width - btnOK.Width * 3) / 4;

		}

		public DialPanel(ICtiClient owner) : this()
		{
			this.m_owner = owner;
		}

          
        //Interface members

		/// <summary>
		/// Get handle to the Icon image
		/// </summary>
		public virtual System.Drawing.Image IconImage
		{
			get {return this.picIcon.BackgroundImage;}
		}
        
		/// <summary>
		/// Internal use: Set owner of this control
		/// </summary>
        public ICtiClient Owner
		{
			get
			{
				return this.m_owner;
			}
			set
			{
				m_owner = value;

				// The value is dereferenced at once, so a null owner throws here.
				lblDest.Text = m_owner.GetString("Destination");
				btnOK.Text = m_owner.GetString("Start");
				btnCancel.Text = m_owner.GetString("Cancel");
			}
		}

        /// <summary>
        /// The redirect branch reads the owner directly, so Owner must be set before calling this
        /// with true. Without the voicemail button, Cancel sits two gaps after OK. For example, pad
        /// 40 and OK width 80 put OK at 40 and Cancel at 120 + 80 = 200.
        /// </summary>
        public void SetImage(bool isRedirect)
        {
            if (isRedirect)
            {
                // A CurrentPbx value of 6 or above takes the CtiClientCommon redirect image ahead
                // of the type-B check.
                if ((int)this.m_owner.CurrentPbx >= 6)
                {
                    picIcon.BackgroundImage = CtiClientCommon.Properties.Resources.SL1100_Redirect;
                }
                else if (m_owner != null && m_owner.IsTypeB)
                {
                    picIcon.BackgroundImage = imgRedirectB;
                }
                else
                {
                    picIcon.BackgroundImage = imgRedirectA;
                }
                // Voice Mail button
                if (m_owner.VoiceMailEnabled && m_owner.ActiveManager.VoiceMailPilot.Length > 0)
                {
                    btnOK.Left = pad;
                    btnCancel.Left = btnOK.Right + pad;
                    btnVoicemail.Left = btnCancel.Right + pad;
                    btnVoicemail.Visible = true;
                    // Returns early so the two-button layout below does not overwrite the
                    // three-button positions.
                    return;
                }
                btnVoicemail.Visible = false;
                btnOK.Left = pad;
                btnCancel.Left = btnOK.Right + (pad * 2);
            }
            else
            {
                btnVoicemail.Visible = false;
                if (m_owner != null && m_owner.IsTypeB)
                {
                    picIcon.BackgroundImage = imgDialB;
                }
                else
                {
                    picIcon.BackgroundImage = imgDialA;
                }
                btnOK.Left = pad;
                btnCancel.Left = btnOK.Right + (pad * 2);
            }
        }

		/// <summary>
		/// Get/set string value of destination in edit control
		/// </summary>
		public virtual string Destination
		{
			get { return txtDest.Text;}
			set
			{
                // Enabling first focuses the combo box and selects its text, and the assignments
                // below then replace that text. A null value throws at Trim.
                EnablePanel = true;				
				if (txtDest.Items.Contains(value.Trim()))
				{
					// When the trimmed value matches a history entry, that entry is selected too,
					// so the list selection agrees with the text.
					txtDest.SelectedItem = value.Trim();
					txtDest.Text = value.Trim();
				}
				else
				{
					txtDest.Text = value.Trim();
				}
			}
		}


		
        /// <summary>
        /// Add new item to last entry buffer : in the case when the item does not exist already
        /// </summary>
        /// <param name="val">Item to be added (may be inserted)</param>
        public void AddToMRU(string val)
        {
            AddToMRU(val, false);
        }

        /// <summary>
        /// Add new item to last entry buffer : in the case when the item does not exist already
        /// </summary>
        /// <param name="val">Item to be added (may be inserted)</param>
        /// <param name="insert">Whether to insert at the beginning of the MRU, or simply add at the end</param>
        public void AddToMRU(string val, bool insert)
        {
            //There should be no dupes
            while (txtDest.Items.IndexOf(val) >= 0)
            {
                // Removes every copy, so the value ends up exactly once, at the front or at the
                // end. Matching uses string equality, so it is case-sensitive.
                txtDest.Items.Remove(val);
            }
            // Keeps only the first 20 entries, dropping the rest from index 20 onward. The add
            // that follows can bring the list to 21.
            while (txtDest.Items.Count > 20)
            {
                txtDest.Items.RemoveAt(20);
            }
            if (insert)
            {
                // Inserting at the front also selects the new entry, which puts it into the combo
                // text.
                txtDest.Items.Insert(0, val);
                txtDest.SelectedIndex = 0;
            }
            else
            {
                txtDest.Items.Add(val);
                // An appended value is not selected itself. Index 0 is selected only when nothing
                // was selected before.
                if (txtDest.SelectedIndex == -1)
                    txtDest.SelectedIndex = 0;
            }
        }


		/// <summary>
		/// Set and get MRU
		/// </summary>
		public StringCollection MRU
		{
			get 
			{ 
				// Returns a new snapshot of each item's ToString, in list order, so changing it
				// does not change the combo box.
				StringCollection l = new StringCollection();
				for (int i = 0; i < txtDest.Items.Count; i++)
				{
					l.Add(txtDest.Items[i].ToString());
				}
				return l;
			}
			set
			{
				StringCollection l = new StringCollection();
				l = value;
				// Replaces all entries with the given ones in order, without removing duplicates
				// or applying the 20-entry cap that AddToMRU uses.
				txtDest.Items.Clear();
				for (int i = 0; i < l.Count; i++)
				{
					txtDest.Items.Add(l[i]);
				}

				
			}
		}

		public virtual bool EnablePanel
		{
			get {return this.Enabled;}
			set 
			{
				this.Enabled=value;
				btnOK.Enabled=value;
                if (m_owner != null)
                {
                    // Resets the OK caption to the owner's Start string on every enable and every
                    // disable.
                    btnOK.Text = m_owner.GetString("Start");
                }
				btnCancel.Enabled=value;
				txtDest.Enabled = value;
				lblDest.Enabled = value;
                if (value)
                {
                    // Focus plus SelectAll lets the user overwrite the previous text just by
                    // typing.
                    txtDest.Focus();
                    txtDest.SelectAll();
                }
                
            }
                
		}



		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialPanel));
            this.txtDest = new System.Windows.Forms.ComboBox();
            this.lblDest = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnVoicemail = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // txtDest
            // 
            resources.ApplyResources(this.txtDest, "txtDest");
            this.txtDest.Name = "txtDest";
            this.txtDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDest_KeyDown);
            this.txtDest.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDest_KeyPress);
            // 
            // lblDest
            // 
            resources.ApplyResources(this.lblDest, "lblDest");
            this.lblDest.Name = "lblDest";
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnVoicemail);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnOK);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // btnVoicemail
            // 
            this.btnVoicemail.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnVoicemail, "btnVoicemail");
            this.btnVoicemail.Name = "btnVoicemail";
            this.btnVoicemail.UseVisualStyleBackColor = true;
            this.btnVoicemail.Click += new System.EventHandler(this.btnVoicemail_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.MinimumSize = new System.Drawing.Size(64, 27);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.MinimumSize = new System.Drawing.Size(64, 27);
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // picIcon
            // 
            this.picIcon.BackgroundImage = TorvoTix.CtiClient.Properties.Resources.Dial48;
            resources.ApplyResources(this.picIcon, "picIcon");
            this.picIcon.Name = "picIcon";
            this.picIcon.TabStop = false;
            // 
            // DialPanel
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.txtDest);
            this.Controls.Add(this.lblDest);
            this.Name = "DialPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.DialPanel_Load);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}


		//Event handling
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Empty text is ignored, and nothing is sent when there is no owner.
			if (m_owner!=null && txtDest.Text.Length>0)
			{
				m_owner.ProcessDestination(txtDest.Text);
			}
		}


        private void btnVoicemail_Click(object sender, EventArgs e)
        {
            // Dials the voicemail pilot number of the owner's active manager. SetImage makes this
            // button visible only when that number is non-empty.
            m_owner.ProcessDestination(m_owner.ActiveManager.VoiceMailPilot);
        }


		private void btnCancel_Click(object sender, System.EventArgs e)
		{            
            // The text is cleared even when there is no owner.
            txtDest.Text = "";
			if (m_owner!=null)
			{
				m_owner.DisableDestination();
			}
		}

        private void txtDest_KeyDown(object sender, KeyEventArgs e)
        {
            switch(e.KeyValue)
            {
                // Enter (key value 13) runs Cancel when the Cancel button has focus and OK
                // otherwise, so Enter in the combo box or on OK dials.
                case 13:
                    e.Handled = true;
                    if (btnCancel.Focused)
                    {
                        btnCancel_Click(null, null);
                    }
                    else
                    {
                        btnOK_Click(null, null);
                    }
                    break;
                // Esc cancels from any of the three controls, and other keys pass through
                // unhandled.
                case 0x1b:
                    btnCancel_Click(null, null);
                    e.Handled = true;
                    break;
                

            }
        }

        

        private void txtDest_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A character is allowed if TextUtil.isDialable accepts it, or if it is a control
            // character or '.'. Every other character is swallowed and never reaches the text.
            bool handled = TextUtil.isDialable(e.KeyChar);

            if (!handled && !Char.IsControl(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != 0x08)
            {
                e.Handled = true;
            }
            else if (e.KeyChar == '\r')
            {
                // Enter is already acted on in KeyDown; marking its character handled keeps it
                // from being passed on to the combo box.
                e.Handled = true;
            }
        }


        private void DialPanel_Load(object sender, EventArgs e)
        { //Replace the logo when the client is set up as type B
            // Reads m_owner.IsTypeB, so the owner must be set before the control first loads.
            if (this.picIcon.BackgroundImage != null)
            {
                if (this.m_owner.IsTypeB)
                {
                    this.picIcon.BackgroundImage = Resources.B_Dial48;
                }

                //Now, make the bitmap transparent
                Bitmap b = new Bitmap(this.picIcon.BackgroundImage);
                // Transparency is applied to a copy, leaving the resource image unchanged.
                b.MakeTransparent(Color.Magenta);
                this.picIcon.BackgroundImage = b;
            }
        }

	}//End Class DialPanel
}//End Namespace TorvoTix.CtiClient
