/*
 * A user control where a transfer destination is typed and the transfer is driven in two stages
 * through its owner. The Owner must be set before the panel loads, because it supplies the
 * localized captions and receives every action. The first Initiate with a non-empty destination
 * enters the pending state. In that state OK becomes a disabled Complete, Blind becomes voice
 * mail, Cancel becomes Disconnect, and the destination moves to the top of a recent list capped at
 * 20. The second Initiate hides the parent form, and both stages end in ProcessDestination.
 * EnablePanel resets the panel to the starting state, while CompleteEnabled and VMailEnabled act
 * only while pending.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using TorvoTix.UdpEvent;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Panel for entering a transfer destination.
	/// </summary>
	public class TransferPanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;

		/// <summary>
		/// Receives every button action; while it is null the buttons do nothing, but
		/// TransferPanel_Load reads it without a check.
		/// </summary>
		private CygnusAddIn.AddInClient m_owner;
		private System.Windows.Forms.ComboBox txtDest;
		private System.Windows.Forms.Label lblDest;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnBlind;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picIcon;

		/// <summary>
		/// False before the first Initiate and after EnablePanel, and true once a transfer is
		/// started, which changes what Blind, Cancel, CompleteEnabled and VMailEnabled do.
		/// </summary>
		private bool	m_pending;

		public TransferPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			m_pending = false;
			// Initialize the keydown event handler
			KeyEventHandler KeyEvent = new KeyEventHandler(this.txtDest_KeyDown);
			// One key handler is attached to the combo box and all three buttons, so Enter, Escape
			// and F4 work wherever the focus is.
			this.txtDest.KeyDown+=KeyEvent;
			this.btnOK.KeyDown+=KeyEvent;
			this.btnCancel.KeyDown+=KeyEvent;
			this.btnBlind.KeyDown+=KeyEvent;
			// Reassign button event handlers
			this.btnOK.Click +=new System.EventHandler(this.btnOK_Click);
			// Click handlers are wired here, not in InitializeComponent.
			this.btnCancel.Click +=new System.EventHandler(this.btnCancel_Click);
			this.btnBlind.Click +=new System.EventHandler(this.btnBlind_Click);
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransferPanel));
			this.txtDest = new System.Windows.Forms.ComboBox();
			this.lblDest = new System.Windows.Forms.Label();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnBlind = new System.Windows.Forms.Button();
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
			// 
			// lblDest
			// 
			resources.ApplyResources(this.lblDest, "lblDest");
			this.lblDest.Name = "lblDest";
			// 
			// pnlBottom
			// 
			this.pnlBottom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlBottom.Controls.Add(this.btnCancel);
			this.pnlBottom.Controls.Add(this.btnBlind);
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
			// btnBlind
			// 
			resources.ApplyResources(this.btnBlind, "btnBlind");
			this.btnBlind.MinimumSize = new System.Drawing.Size(64, 27);
			this.btnBlind.Name = "btnBlind";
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
			// TransferPanel
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.txtDest);
			this.Controls.Add(this.lblDest);
			this.Name = "TransferPanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.TransferPanel_Load);
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Private Event Handlers

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			Initiate();
		}
		/// <summary>
		/// Before a transfer starts, this passes the typed text to BlindTransfer without the
		/// non-empty check that Initiate makes.
		/// </summary>
		private void btnBlind_Click(object sender, System.EventArgs e)
		{
			if (m_owner!=null)
			{
				// While pending, this button sends the call to voice mail
				if (m_pending)
				{
					m_owner.TransferVoiceMail();
					m_owner.DisableDestination();
					return;
				}
				m_owner.BlindTransfer(txtDest.Text);
			}
		}
		/// <summary>
		/// Clears the destination first; StopTransfer runs only while pending, and
		/// DisableDestination runs in both states.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			txtDest.Text = "";
			if (m_owner!=null)
			{
				if (m_pending)
					m_owner.StopTransfer();
				m_owner.DisableDestination();
			}
		}

		#endregion

		#region Public Functions

		// Handler for the clicking of the Complete button
		public void Initiate()
		{
			// Both stages need an owner and a non-empty destination; otherwise the click does
			// nothing.
			if (m_owner!=null && txtDest.Text.Length>0)
			{
				// First time here, switch form to pending form
				if (!m_pending)
				{
					this.btnOK.Text = m_owner.GetString("Complete");
					this.btnOK.Enabled = false;
					this.btnBlind.Text = m_owner.GetString("VoiceMail");
					// The voice mail button is enabled and shown only when the owner allows voice
					// mail transfer.
					this.btnBlind.Enabled = m_owner.CanVMTransfer;
					this.btnBlind.Visible = m_owner.CanVMTransfer;
					this.btnCancel.Text = m_owner.GetString("Disconnect");
					this.btnCancel.Enabled = true;
					this.txtDest.Enabled = false;
					m_pending = true;	// Next time close up

					// Save MRU list
					string s = this.txtDest.Text;
					// Moves the entry to the front without a duplicate, so items [B, A] with text
					// A become [A, B].
					if (this.txtDest.Items.IndexOf(s)>=0)
						this.txtDest.Items.Remove(s);
					this.txtDest.Items.Insert(0,s);
					// Writes the entry back to Text after the list edit, so it stays the shown
					// destination.
					this.txtDest.Text = s;
					// Index 20 is the 21st item, so anything past 20 entries is dropped from the
					// end.
					while (this.txtDest.Items.Count>20)
						this.txtDest.Items.RemoveAt(20);
				}
				else // If second time here, close up
				{
					LogUtil.Log("TransferPanel: Hide Destination form");
					// The second stage hides the parent form rather than closing it, and
					// ParentForm must be set here.
					this.ParentForm.Visible = false;
				}
				// Now process.  Do not process before here, because this may recurse
				m_owner.ProcessDestination(txtDest.Text);
			}
		}

		/// <summary>
		/// Appends to the end with no duplicate check and no 20-entry cap; both are applied only in
		/// Initiate.
		/// </summary>
		public void AddToMRU(string val)
		{
			this.txtDest.Items.Add(val);
		}

		/// <summary>
		/// Returns a new StringCollection built from the items' strings, so changing it leaves the
		/// combo box as it is.
		/// </summary>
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
		/// Ignored unless pending, when the Blind button acts as the voice mail button.
		/// </summary>
		public virtual bool VMailEnabled
		{
			set
			{
				if (m_pending)
					this.btnBlind.Enabled = value;
			}
		}

		/// <summary>
		/// Enable or disable the UI.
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
					this.btnBlind.Text = m_owner.GetString("Blind");
					this.btnCancel.Text = m_owner.GetString("Cancel");
				}
				this.btnCancel.Enabled = value;
				this.btnBlind.Enabled = value;
				// Blind is made visible again because Initiate or CompleteEnabled may have hidden
				// it.
				this.btnBlind.Visible = true;
				this.txtDest.Enabled = value;
				this.lblDest.Enabled = value;
				if (value)
				{
					this.txtDest.Focus();
					this.txtDest.SelectAll();
				}
				// Clearing pending returns Blind and Cancel to their start-stage actions.
				m_pending = false;
			}
		}

		public virtual bool Pending { get { return this.m_pending; } }

		/// <summary>
		/// Set a handle back to the panel owner for calling back to the project
		/// </summary>
		internal virtual CygnusAddIn.AddInClient Owner
		{
			set
			{
				m_owner = value;
				// value must not be null, and its strings replace the designer captions.
				this.lblDest.Text = value.GetString("Destination");
				this.btnOK.Text = value.GetString("Start");
				this.btnCancel.Text = value.GetString("Cancel");
				this.btnBlind.Text = value.GetString("Blind");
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

		/// <summary>
		/// Acts only while pending, and Cancel always stays enabled. Turning completion off sets
		/// Cancel's caption back from Disconnect. When voice mail transfer is allowed, Blind
		/// follows value; otherwise it is disabled and hidden.
		/// </summary>
		public virtual bool CompleteEnabled
		{
			set
			{
				if (m_pending)
				{
					this.btnOK.Enabled = value;
					if (value) this.btnOK.Focus();
					this.btnCancel.Enabled = true;
					if (!value) this.btnCancel.Text = m_owner.GetString("Cancel");
					if (m_owner.CanVMTransfer)
					{
						this.btnBlind.Enabled = value;
						return;
					}
					this.btnBlind.Enabled = false;
					this.btnBlind.Visible = false;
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
				// 13 is the Enter key, which runs Cancel or Blind if that button has focus and OK
				// otherwise.
				case 13:
					if (this.btnCancel.Focused) this.btnCancel_Click(null,null);
					else if (this.btnBlind.Focused) this.btnBlind_Click(null,null);
					else this.btnOK_Click(null,null);
					e.Handled = true;
					break;
				case (int)Keys.Escape:
					this.btnCancel_Click(null,null);
					e.Handled = true;
					break;
				// F4 cancels only while Cancel is enabled; otherwise the key is left unhandled.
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

		private void TransferPanel_Load(object sender, System.EventArgs e)
		{
			// With IsTypeB, the icon is replaced by the B_Transfer48.bmp resource, whose name is
			// prefixed with the assembly name. Any failure is ignored, and whatever image is set
			// stays.
			if (m_owner.IsTypeB)
			{
				// Change the icon to the extended images
				try
				{
					Assembly assm = Assembly.GetExecutingAssembly();
					string res = assm.GetName().Name;
					res += "." + "B_Transfer48.bmp";
					Stream s = assm.GetManifestResourceStream(res);
					// The outer Bitmap copies the decoded image so the stream can be closed
					// afterward.
					Bitmap image = new Bitmap(new Bitmap(s));
					this.picIcon.BackgroundImage = image;
					s.Close();
				}
				catch {}
			}

			// Auto magically set transparency on load icon
			if (picIcon.BackgroundImage!=null)
			{
				Bitmap image = new Bitmap(picIcon.BackgroundImage);
				// The color of the top-left pixel becomes transparent across the whole image, so
				// each icon needs its background color in that corner.
				image.MakeTransparent(image.GetPixel(0,0));
				picIcon.BackgroundImage = image;
			}
		}
	}
}
