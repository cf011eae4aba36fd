/*
 * Lets the user enter or pick a conference destination and drives starting, completing and
 * cancelling the conference through the owning AddInClient. The panel has two states, held in
 * m_pending. When idle, OK starts a call. When pending, OK hides the parent form and Cancel stops
 * the conference. Initiate, the Cancel handler and the shared key handler all go through m_owner,
 * so Owner must be set before the buttons reach the client. The combo box also serves as a
 * most-recently-used list, capped at 20 entries by Initiate and read back through MRU.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using CygnusAddIn;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Summary description for ConfPanel.
	/// </summary>
	public class ConfPanel : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Client that supplies localized strings and receives destination and conference requests;
		/// while it is null, the OK and Cancel paths make no client calls.
		/// </summary>
		private CygnusAddIn.AddInClient m_owner = null;
		private System.Windows.Forms.ComboBox txtDest;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picConf;
        private System.Windows.Forms.Label lblDest;
        /// <summary>
        /// True from the first successful Initiate until the EnablePanel setter runs; the Cancel
        /// handler does not clear it.
        /// </summary>
        private bool m_pending;

		public ConfPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_pending = false;
			m_owner = null;
			// One handler serves the combo box and both buttons, so Enter, Escape and F4 behave
			// the same wherever focus sits.
			KeyEventHandler hKeyDown = new KeyEventHandler(txtDest_KeyDown);
			txtDest.KeyDown += hKeyDown;
			btnOK.KeyDown += hKeyDown;
			btnCancel.KeyDown += hKeyDown;
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}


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

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Initiate();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The box is cleared even with no owner; the conference is stopped only if one was
            // started, and that happens before the client is told to drop the destination.
            txtDest.Text = "";
            if (m_owner != null)
            {
                if (m_pending)
                {
                    m_owner.StopConference();
                }
                m_owner.DisableDestination();
            }
        }
        public void Initiate()
        {
            // Does nothing without an owner or with an empty destination.
            if (m_owner != null && txtDest.Text.Length > 0)
            {
                if (!m_pending)
                {
                    // Intitiate the conference call
                    btnOK.Text = m_owner.GetString("Complete");
                    // OK stays disabled until CompleteEnabled turns it back on, and the
                    // destination stays locked for the rest of the call.
                    btnOK.Enabled = false;
                    btnCancel.Text = m_owner.GetString("Disconnect");
                    btnCancel.Enabled = true;
                    txtDest.Enabled = false;
                    m_pending = true;
                    string dest = txtDest.Text;
                    // Moves the destination to the front of the list: with items A, B, C and B
                    // entered, B is removed and reinserted, giving B, A, C.
                    int i = txtDest.Items.IndexOf(dest);
                    if (i >= 0)
                    {
                        txtDest.Items.Remove(dest);
                    }
                    txtDest.Items.Insert(0, dest);
                    // Text is set again after the list changes, so the box still shows the
                    // destination.
                    txtDest.Text = dest;
                    // Caps the list at 20: after an insert into a full list of 20, index 20, the
                    // oldest entry, is dropped.
                    while (txtDest.Items.Count > 20)
                    {
                        txtDest.Items.RemoveAt(20);
                    }
                }
                else
                {
                    // Just hide the form since the conference call is already in progress
                    if (m_owner != null)
                        TorvoTix.UdpEvent.LogUtil.Log("ConfPanel:  Hide Destination form");
                    // A second OK while pending only hides the hosting form; the conference itself
                    // keeps going.
                    this.ParentForm.Visible = false;
                }
                // Reached in both states, so the client receives the destination on start and
                // again on completion.
                m_owner.ProcessDestination(txtDest.Text);
            }
        }

        public void AddToMRU(string val)
		{
			// Appends at the end with no duplicate check and no 20-item cap; both apply only in
			// Initiate.
			txtDest.Items.Add(val);
		}

        public System.Collections.Specialized.StringCollection MRU
        {
            get
            {
                // Returns a new copy in list order, most recent first for entries placed by
                // Initiate; changing the copy does not touch the combo box.
                System.Collections.Specialized.StringCollection col = new System.Collections.Specialized.StringCollection();
                for (int i = 0; i < txtDest.Items.Count; i++)
                {
                    col.Add(txtDest.Items[i].ToString());      
                }
                return col;
            }
        }

        public virtual bool EnablePanel
        {
            set
            {
                // Returns the panel to idle: captions go back to Start and Cancel when an owner is
                // set, and m_pending is cleared whether enabling or disabling.
                this.Enabled = value;
                btnOK.Enabled = value;
                if (m_owner != null)
                {
		            btnOK.Text = m_owner.GetString("Start");
		            btnCancel.Text = m_owner.GetString("Cancel");
                }
		        btnCancel.Enabled = value;
                txtDest.Enabled = value;
                lblDest.Enabled = value;
                if (value)
                {
                    // Selecting all the text lets a newly typed destination overwrite the previous
                    // one.
                    txtDest.Focus();
                    txtDest.SelectAll();
                }
                m_pending = false;
            }
            get
            {
                return this.Enabled;
            }
        }

		internal virtual AddInClient Owner
		{
			set
			{
				// Needs a non-null client, because its strings are read at once to label the
				// controls.
				m_owner = value;
                // Localized strings
                lblDest.Text   = value.GetString("Destination");
		        btnOK.Text     = value.GetString("Start");
		        btnCancel.Text = value.GetString("Cancel");
                
			}
			get
			{
				return m_owner;
			}
		}

        public virtual string Destination
        {
            set
            {
                txtDest.Text = value;
            }

            get
            {
                return txtDest.Text;
            }
        }

        public virtual bool Pending
        {
            get
            {
                return m_pending;
            }
        }

        public virtual bool CompleteEnabled
        {
            set
            {
                // Ignored unless a conference is pending; Cancel stays enabled either way, and
                // turning Complete off switches Cancel's caption back from Disconnect to Cancel.
                if (m_pending)
                {
                    btnOK.Enabled = value;
                    if (value) btnOK.Focus();
                    btnCancel.Enabled = true;
                    if (!value) btnCancel.Text = m_owner.GetString("Cancel");
                }
            }
        }

        public virtual bool CancelEnabled
        {
            set
            {
                btnCancel.Enabled = value;
            }
            get
            {
                return btnCancel.Enabled;
            }
        }

        private void txtDest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyValue)
            {
                // Enter acts on Cancel only when Cancel has focus; otherwise it takes the OK path
                // into Initiate.
                case (int)Keys.Enter:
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
                case (int)Keys.Escape:
                    btnCancel_Click(null, null);
                    e.Handled = true;
                    break;
                // F4 cancels only while Cancel is enabled; otherwise the key is left unhandled.
                case (int)Keys.F4:
                    if (btnCancel.Enabled)
                    {
                        btnCancel_Click(null, null);
                        e.Handled = true;
                    }
                    break;
            }
        }

        private void ConfPanel_Load(object sender, System.EventArgs e)
        {
            // Type B clients get an embedded bitmap instead; any failure while loading it is
            // swallowed and the designer image stays.
            if (m_owner != null && m_owner.IsTypeB)
            {
                try
                {
                    // Modify graphics for Type B
                    System.Reflection.Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();
                    // Manifest resource names carry the assembly name as a prefix, so the key
                    // becomes "<assembly name>.B_Conf48.bmp".
                    string fileName = ass.GetName().Name;
                    fileName += ".";
                    fileName += "B_Conf48.bmp";
                    Stream stream = ass.GetManifestResourceStream(fileName);
                    Bitmap src = new Bitmap(stream);
                    // Copying into a second Bitmap lets the stream-backed source be disposed and
                    // the stream closed without losing the displayed image.
                    Bitmap bmp = new Bitmap(src);
                    src.Dispose();
                    picConf.BackgroundImage = bmp;
                    stream.Close();
     
                }
                catch
                {
                }
            }

            // make background transparent
            if (picConf.BackgroundImage != null)
            {
                // Works on a copy and treats the top-left pixel's colour as background, so every
                // pixel of that colour becomes transparent.
                Bitmap bmp = new Bitmap(picConf.BackgroundImage);
                bmp.MakeTransparent(bmp.GetPixel(0, 0));
                picConf.BackgroundImage = bmp;
            }
 
        }
	}
}
