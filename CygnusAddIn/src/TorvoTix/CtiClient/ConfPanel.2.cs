using System;
using System.Drawing;
using System.IO;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;
using TorvoTix.CtiClient;
using TorvoTix.UdpEvent;
using Constants;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Panel for entering a conference destination.
	/// </summary>
	public class ConfPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;

		private CygnusAddIn.AddInClient m_owner = null;
		private System.Windows.Forms.ComboBox txtDest;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picConf;
		private System.Windows.Forms.Label lblDest;

		/// <summary>
		/// False until the first Initiate switches the panel to its pending state. EnablePanel
		/// resets it.
		/// </summary>
		private bool	m_pending;

		public ConfPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_pending = false;
			m_owner = null;
			// Initialize the keydown event handler
			KeyEventHandler KeyEvent = new KeyEventHandler(this.txtDest_KeyDown);
			// One key handler on the combo and both buttons, so Enter, Escape and F4 work wherever
			// focus is.
			this.txtDest.KeyDown+=KeyEvent;	
			this.btnOK.KeyDown+=KeyEvent;	
			this.btnCancel.KeyDown+=KeyEvent;	
			// Reassign button event handlers
			this.btnOK.Click +=new System.EventHandler(this.btnOK_Click);
			this.btnCancel.Click +=new System.EventHandler(this.btnCancel_Click);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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

		#region Private Event Handlers

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Initiate();
		}
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			txtDest.Text = "";
			if (m_owner!=null)
			{
				// Stops the conference only once it has started. The destination is released
				// either way.
				if (m_pending) 
					m_owner.StopConference();
				m_owner.DisableDestination();
			}
		}

		#endregion

		#region Public Functions

		// Handler for the clicking of the Complete button
		public void Initiate()
		{
			if (m_owner!=null && txtDest.Text.Length>0) 
			{
				// First time here, switch form to pending form
				if (!m_pending) 
				{
					this.btnOK.Text = m_owner.GetString("Complete");
					this.btnOK.Enabled = false;
					this.btnCancel.Text = m_owner.GetString("Disconnect");
					this.btnCancel.Enabled = true;
					this.txtDest.Enabled = false;
					m_pending = true;	// Next time close up
		
					// Save MRU list
					string s = this.txtDest.Text;
					// A repeated entry moves to the front instead of being duplicated.
					if (this.txtDest.Items.IndexOf(s)>=0)
						this.txtDest.Items.Remove(s);
					this.txtDest.Items.Insert(0,s);
					// Removing the current item can clear the edit text, so the text is
					// reassigned.
					this.txtDest.Text = s;
					// The list is capped at 20. For example, 21 items lose the one at index 20.
					while (this.txtDest.Items.Count>20)
						this.txtDest.Items.RemoveAt(20);
				}
				else // If second time here, close up
				{
					LogUtil.Log("ConfPanel:  Hide Destination form");
					this.ParentForm.Visible = false;
				}
				// Now process.  Do not process before here, because this may recurse
				m_owner.ProcessDestination(txtDest.Text);

			}
		}

		public void AddToMRU(string val)
		{
			this.txtDest.Items.Add(val);
		}
		
		public StringCollection MRU
		{
			get 
			{
				StringCollection outList = new StringCollection();
				for (int i=0;i<this.txtDest.Items.Count;i++)
					outList.Add(txtDest.Items[i].ToString());
				return outList;
			}
		}


		#endregion
		
		#region public functions and properties

		/// <summary>
		/// Enable or disable the UI.  Some options like Add or Pickup are not always enabled.
		/// </summary>
		public virtual bool EnablePanel
		{
			get { return Enabled; }
			set 
			{
				this.Enabled = value;
				this.btnOK.Enabled = value;
				if (this.m_owner!=null)
				{
					this.btnOK.Text = m_owner.GetString("Start");
					this.btnCancel.Text = m_owner.GetString("Cancel");
				}
				this.btnCancel.Enabled = value;
				this.txtDest.Enabled = value;
				this.lblDest.Enabled = value;
				if (value)
				{
					this.txtDest.Focus();
					this.txtDest.SelectAll();
				}
				// Leaves the pending state whatever the value, and restores the Start and Cancel
				// captions.
				m_pending = false;
			}
		}
		/// <summary>
		/// Set a handle back to the panel owner for calling back to the project
		/// </summary>
		internal virtual CygnusAddIn.AddInClient Owner
		{
			set 
			{
				m_owner = value;
				// The value is used at once, so a null owner throws here.
				this.lblDest.Text = value.GetString("Destination");
				this.btnOK.Text = value.GetString("Start");
				this.btnCancel.Text = value.GetString("Cancel");
			}
			get
			{
				return m_owner;
			}
		}
		/// <summary>
		/// Destination entered in the combo box.
		/// </summary>
		public virtual string Destination
		{
			set	{ this.txtDest.Text = value;  }
			get { return this.txtDest.Text; }
		}

		public virtual bool Pending { get { return this.m_pending; } }

		/// <summary>
		/// The complete button controls the phyiscal contollers on the phone.
		/// Once set by this class, it cannot be changed, by itself.
		/// </summary>
		public virtual bool CompleteEnabled
		{
			set 
			{
				// Ignored unless a conference is pending. Cancel stays usable, and disabling
				// Complete turns Disconnect back into Cancel.
				if (m_pending)
				{
					this.btnOK.Enabled = value;
					if (value) this.btnOK.Focus();
					this.btnCancel.Enabled = true;
					if (!value) this.btnCancel.Text = m_owner.GetString("Cancel");
				}
			}
		}
		public virtual bool CancelEnabled
		{
			get	{ return btnCancel.Enabled; }
			set	{ btnCancel.Enabled = value;}
		}

		#endregion
		
		#region Key Handling

		private void txtDest_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyValue)
			{
				// 13 is Enter. It activates Cancel when Cancel has focus, otherwise OK.
				case 13:
					if (this.btnCancel.Focused) this.btnCancel_Click(null,null);
					else this.btnOK_Click(null,null);
					e.Handled = true;
					break;
				case (int)Keys.Escape:
					this.btnCancel_Click(null,null);
					e.Handled = true;
					break;
				// F4 is marked handled only when Cancel is enabled.
				case (int)Keys.F4:
					if (this.btnCancel.Enabled) 
					{
						this.btnCancel_Click(null,null);
						e.Handled = true;
					}
					break;
			}
		}
		#endregion

		private void ConfPanel_Load(object sender, System.EventArgs e)
		{
			// If the image fails to load, the designer icon is kept.
			if (m_owner != null && m_owner.IsTypeB)
			{
				// Change the icon to the extended images
				try
				{
					Assembly assm = Assembly.GetExecutingAssembly();
					string res = assm.GetName().Name;
					res += "." + "B_Conf48.bmp";
					Stream s = assm.GetManifestResourceStream(res);
					Bitmap image = new Bitmap(new Bitmap(s));
					this.picConf.BackgroundImage = image;
					s.Close();
				}
				catch {}
			}

			// Auto magically set transparency on load icon
			if (picConf.BackgroundImage!=null)
			{
				Bitmap image = new Bitmap(picConf.BackgroundImage);
				// The top-left pixel's colour is taken as the background and made transparent.
				image.MakeTransparent(image.GetPixel(0,0));
				picConf.BackgroundImage = image;
			}

		}

	}
}
