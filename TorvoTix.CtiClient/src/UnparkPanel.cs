/*
 * Lets the user pick a park location from a spinner and sends it to the owning
 * ITelephonyApplication through ProcessDestination, with one-digit locations padded with a leading
 * zero. OK or Enter runs Initiate, while Cancel, Esc or F4 ask the owner to disable the
 * destination. Setting Owner localizes the captions, and the Load handler chooses the icon from
 * the owner's settings, so the owner must be set before the control loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TorvoTix.CtiClient.Properties;


namespace TorvoTix.CtiClient
{
	public class UnparkPanel : System.Windows.Forms.UserControl
	{

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
        /// <summary>
        /// The designer limits the location to 1 through 64 and starts it at 1.
        /// </summary>
        private System.Windows.Forms.NumericUpDown nudLoc;
		private System.Windows.Forms.Label lblLoc;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.PictureBox picIcon;
        /// <summary>
        /// Null until set. The click handlers check it, while the Load handler and Owner setter
        /// dereference it directly.
        /// </summary>
        private CtiClientCommon.ITelephonyApplication m_owner;

        public UnparkPanel()
		{
			InitializeComponent();
			m_owner = null;

			// One key handler serves the spinner and both buttons, so Enter, Esc and F4 work
			// wherever focus is.
			KeyEventHandler h = new KeyEventHandler(txtDest_KeyDown);
			nudLoc.KeyDown += h;
			btnOK.KeyDown += h;
			btnCancel.KeyDown += h;

			// The designer does not wire the button clicks, so they are connected here.
			btnOK.Click += new System.EventHandler(btnOK_Click);
			btnCancel.Click += new System.EventHandler(btnCancel_Click);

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

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnparkPanel));
            this.nudLoc = new System.Windows.Forms.NumericUpDown();
            this.lblLoc = new System.Windows.Forms.Label();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.picIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudLoc)).BeginInit();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // nudLoc
            // 
            resources.ApplyResources(this.nudLoc, "nudLoc");
            this.nudLoc.Maximum = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.nudLoc.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLoc.Name = "nudLoc";
            this.nudLoc.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblLoc
            // 
            resources.ApplyResources(this.lblLoc, "lblLoc");
            this.lblLoc.Name = "lblLoc";
            this.lblLoc.Click += new System.EventHandler(this.lblLoc_Click);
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
            // UnparkPanel
            // 
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.nudLoc);
            this.Controls.Add(this.lblLoc);
            this.Name = "UnparkPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.UnparkPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudLoc)).EndInit();
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Initiate();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if (this.m_owner!=null)
			{
				m_owner.DisableDestination();
			}
		}

		public void Initiate()
		{
			if (this.m_owner!=null)
			{
                int loc = Convert.ToInt32(this.nudLoc.Value);
                string s = string.Empty;
                //If the Unpark number is less than 10 add a leading zero.
                if (loc < 10)
                {
                    // For example, location 7 is sent as "07" and 42 as "42".
                    s = "0" + loc.ToString();
                }
                else
                {
                    s = loc.ToString();
                }
                // Nothing is sent when there is no owner.
                this.m_owner.ProcessDestination(s);
			}
		}


		#region Interface members IDialPanel


		/// <summary>
		/// Get handle to the Icon image
		/// </summary>
		public virtual System.Drawing.Image IconImage
		{
            get { return this.picIcon.BackgroundImage; }
		}




		public virtual bool EnablePanel
		{
			get {return this.Enabled;}
			set 
			{
				this.Enabled = value;
				btnOK.Enabled = value;
				btnCancel.Enabled = value;
				nudLoc.Enabled = value;
				if (value)
				{
					// Focuses the spinner so a location can be typed right away.
					nudLoc.Focus();
				}
			}
		}

		/// <summary>
		/// Internal use: Set owner of this control
		/// </summary>
		public virtual CtiClientCommon.ITelephonyApplication Owner
		{
			get
			{
				return this.m_owner;
			}
			set
			{
				m_owner = value;
				
				// The value is dereferenced at once, so a null owner throws here.
				lblLoc.Text = value.GetString("Location");
				btnOK.Text = value.GetString("Start");
				btnCancel.Text = value.GetString("Cancel");
			}
		}

		/// <summary>
		/// Get/set string value of destination in edit control
		/// </summary>
		public virtual string Destination
		{
			// Returns the plain number, for example "7", without the leading zero that Initiate
			// adds.
			get { return nudLoc.Value.ToString();}
			// Parses the string as an int, so non-numeric text throws. A number outside 1 to 64 is
			// rejected by the spinner with an exception.
			set { nudLoc.Value = (decimal)Convert.ToInt32(value);}
		}
		#endregion Interface members - IDialPanel




		private void txtDest_KeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyValue)
			{
				case 13:          
					// Enter runs Cancel when the Cancel button has focus, and OK otherwise.
					if (btnCancel.Focused)
					{
						btnCancel_Click(null, null);
					}
					else
					{
						btnOK_Click(null, null);
					}
					e.Handled = true;
					break;

				case 0x1b:    //Esc
					btnCancel_Click(null, null);
					e.Handled = true;
					break;
				case 0x73:    //F4
					// F4 cancels only while Cancel is enabled; otherwise the key is left
					// unhandled.
					if (btnCancel.Enabled)
					{
						btnCancel_Click(null, null);
						e.Handled = true;
					}
					break;
			}
		}

		private void lblLoc_Click(object sender, System.EventArgs e)
		{
		
		}

        private void UnparkPanel_Load(object sender, EventArgs e)
        {
            // The owner must also be an ICtiClient, since it is cast to read CurrentPbx. A value
            // of 6 or above takes the CtiClientCommon unpark image, type-B owners get B_Unpark48,
            // and all others keep the designer image.
            if ((int)((CtiClientCommon.ICtiClient)m_owner).CurrentPbx >= 6)
            {
                picIcon.BackgroundImage = CtiClientCommon.Properties.Resources.SL1100_Unpark;
            }
            else if (m_owner.IsTypeB)
            {
                picIcon.BackgroundImage = Resources.B_Unpark48;
            }
            if (picIcon.BackgroundImage != null)
            {
                Bitmap b = new Bitmap(picIcon.BackgroundImage);
                // Transparency takes its color from the top-left pixel instead of a fixed magenta,
                // and is applied to a copy of the image.
                b.MakeTransparent(b.GetPixel(0, 0));
                picIcon.BackgroundImage = b;
            }
        }

	}
}
