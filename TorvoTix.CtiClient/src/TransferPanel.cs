/*
 * Lets the user transfer a call from a destination combo box whose items double as a
 * most-recently-used list capped at 20 entries. Start calls Initiate, which switches the panel
 * into pending mode and hands the destination to the owner's ProcessDestination. Pending mode
 * relabels the buttons to Complete, VoiceMail and Disconnect, and the owner later drives them
 * through CompleteEnabled and VMailEnabled, possibly from another thread. m_pending decides what
 * the Blind and Cancel buttons do, and EnablePanel resets it to the idle state. Owner must be set
 * before Load, SetPending or SetComplete run, because they use m_owner without a null check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Data;
using System.Runtime.Remoting;
using System.Security;
using System.Windows.Forms;
using System.Net.Sockets;
using System.ServiceProcess;
using CtiClientCommon;
using Directory;
using TorvoTix.Controls;
using System.Management;
using Localization;
using Microsoft.Win32;
using TorvoTix.UdpEvent;
using Constants;




namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Panel for transferring a call to a destination.
	/// </summary>
	public class TransferPanel : UserControl
	{
		private System.ComponentModel.Container components;

		/// <summary>
		/// Client that performs the telephony actions and supplies localized button text; while it
		/// is null the button handlers and Initiate do nothing.
		/// </summary>
		private ICtiClient m_owner = null;

		private System.Windows.Forms.ComboBox txtDest;
		private System.Windows.Forms.Label lblDest;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnBlind;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picIcon;

		/// <summary>
		/// True from SetPending until the EnablePanel setter runs; while true, Blind sends the call
		/// to voicemail and Cancel also stops the transfer.
		/// </summary>
		private bool m_pending = false;

		public TransferPanel()
		{

			this.InitializeComponent();

			m_pending = false;

			// The buttons share the combo's KeyDown handler so that Enter, Escape and F4 work
			// wherever focus is inside the panel.
			txtDest.KeyDown += new KeyEventHandler(txtDest_KeyDown);
			txtDest.KeyPress += new KeyPressEventHandler(txtDest_KeyPress);
			btnOK.KeyDown += new KeyEventHandler(txtDest_KeyDown);
			btnCancel.KeyDown += new KeyEventHandler(txtDest_KeyDown);
			btnBlind.KeyDown += new KeyEventHandler(txtDest_KeyDown);

			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Click += new EventHandler(btnCancel_Click);
			btnBlind.Click += new EventHandler(btnBlind_Click);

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
			this.picIcon.BackgroundImage = global::TorvoTix.CtiClient.Properties.Resources.B_Transfer48;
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


		private void btnOK_Click(object sender, EventArgs e)
		{

			Initiate();
		}

		/// <summary>
		/// When idle this is a blind transfer to the typed text, which is then recorded in the MRU
		/// list; when pending the button is labelled VoiceMail.
		/// </summary>
		private void btnBlind_Click(object sender, EventArgs e)
		{
			if (m_owner != null)
			{
				if (m_pending)
				{
					//voice mail transfer.
					m_owner.TransferVoiceMail();
					m_owner.DisableDestination();
				}
				else
				{
					m_owner.BlindTransfer(txtDest.Text);

					UpdateMRU();
				}
			}

		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Stops the transfer only if one was started; the destination is disabled in both
			// cases.
			txtDest.Text = "";
			if (m_owner != null)
			{
				if (m_pending)
					m_owner.StopTransfer();

				m_owner.DisableDestination();
			}
		}

		internal void SetPending()
		{
			// The guard makes repeated calls harmless; Complete stays disabled until
			// SetComplete(true) enables it.
			if (!m_pending)
			{
				btnOK.Text = m_owner.GetString("Complete");
				btnOK.Enabled = false;

				btnBlind.Text = m_owner.GetString("VoiceMail");


				// The voicemail button is shown and enabled only when the owner supports voicemail
				// transfer.
				btnBlind.Enabled = m_owner.CanVMTransfer;
				btnBlind.Visible = m_owner.CanVMTransfer;

				btnCancel.Text = m_owner.GetString("Disconnect");
				btnCancel.Enabled = true;

				txtDest.Enabled = false;

				m_pending = true;

				UpdateMRU();
			}
		}

		internal void UpdateMRU()
		{
			string str = txtDest.Text;

			// Every existing copy is removed before the text goes to the front, so there are no
			// duplicates; for example, items A, B, C with text B become B, A, C. Empty text is
			// inserted as well.
			while (txtDest.Items.IndexOf(str) >= 0)
			{

				txtDest.Items.Remove(str);
			}
			// now insert str into first place
			txtDest.Items.Insert(0, str);
			// now trim down to 20
			while (txtDest.Items.Count > 20)
				txtDest.Items.RemoveAt(20);

			// Removing index 20 repeatedly keeps indices 0 to 19, so at most 20 entries remain.
			while (txtDest.Items.Count > 20)
				txtDest.Items.RemoveAt(20);

			// The text is assigned again so the box shows str after the item edits.
			txtDest.Text = str;

			LogUtil.Log("TransferPanle.UpdateMRU with Destination = {0}/{1}",Destination, str);

		}

		public void Initiate()
		{
			Initiate(this.Destination);
		}

		public void Initiate(string dest)
		{

			// Nothing but a log line happens without an owner or with a null or empty destination.
			// SetPending runs before ProcessDestination, so the panel is already pending when the
			// owner reacts.
			if (m_owner != null && !String.IsNullOrEmpty(dest))
			{
				SetPending();
				if (!dest.Equals(txtDest.Text))
				{
					// This logs when the caller passes a destination other than the typed text.
					LogUtil.Log("TransferPanel.Initiate: Destination was changed from {0} to {1}", dest, txtDest.Text);
				}

				LogUtil.Log("TransferPanel.Initiate with target {0}", dest);
				m_owner.ProcessDestination(dest);
			}
			else
			{
				LogUtil.Log("TransferPanel.Initiate with no destination {0}", dest);
			}


		}

		public virtual System.Drawing.Image IconImage
		{

			get
			{
				return this.picIcon.BackgroundImage;
			}


		}

		public virtual bool VMailEnabled
		{

			set
			{
				SetVMailEnabled(value);
			}
		}

		internal void SetVMailEnabled(bool value)
		{						
			// The call is re-run on the UI thread through Invoke; outside pending mode the value
			// is ignored.
			if (this.InvokeRequired)
			{

				ConfPanel.SetEnabled setValueDelegate = new ConfPanel.SetEnabled(SetVMailEnabled);
				this.Invoke(setValueDelegate, new object[] { value });
			}
			else
			{
				if (m_pending)
				{
					this.btnBlind.Enabled = value;
				}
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

				// Any assignment returns the panel to idle, whatever the value. Blind is made
				// visible again because SetPending or SetComplete may have hidden it.
				this.Enabled = value;
				this.btnOK.Enabled = value;
				m_pending = false;
				if (m_owner != null)
				{
					btnOK.Text = m_owner.GetString("Start");
					btnBlind.Text = m_owner.GetString("Blind");
					btnCancel.Text = m_owner.GetString("Cancel");
				}

				this.btnCancel.Enabled = value;
				this.btnBlind.Enabled = value;
				this.btnBlind.Visible = true;

				this.txtDest.Enabled = value;

				this.lblDest.Enabled = value;
				if (value)
				{
					this.txtDest.Focus();
					this.txtDest.SelectAll();
				}
			}

		}



		public void AddToMRU(string val)
		{

			AddToMRU(val, false);
		}

		/// <summary>
		/// Duplicates are removed and the list is trimmed before the new entry is added. With
		/// insert the entry goes to the top and is selected; otherwise it is appended, and the
		/// first item is selected only when nothing was selected.
		/// </summary>
		public void AddToMRU(string val, bool insert)
		{

			while (txtDest.Items.IndexOf(val) >= 0)
			{
				txtDest.Items.Remove(val);
			}
			while (txtDest.Items.Count > 20)
				txtDest.Items.RemoveAt(20);

			if (insert)
			{

				txtDest.Items.Insert(0, val);
				txtDest.SelectedIndex = 0;
			}
			else
			{
				txtDest.Items.Add(val);
				if (txtDest.SelectedIndex == -1)
					txtDest.SelectedIndex = 0;
			}

		}

		public System.Collections.Specialized.StringCollection MRU
		{
			get
			{
				// The result is a fresh string copy, so changing it does not change the combo box.
				System.Collections.Specialized.StringCollection coll = new System.Collections.Specialized.StringCollection();
				for (int i = 0; i < txtDest.Items.Count; i++)
				{
					coll.Add(txtDest.Items[i].ToString());
				}

				return coll;
			}
		}

		public virtual bool Pending
		{
			get
			{
				return m_pending;
			}
		}

		public virtual ICtiClient Owner
		{
			get
			{
				return m_owner;
			}

			set
			{
				// The value must not be null because it is used at once to set the idle labels.
				m_owner = value;
				lblDest.Text = m_owner.GetString("Destination");
				btnOK.Text = m_owner.GetString("Start");
				btnCancel.Text = m_owner.GetString("Cancel");
				btnBlind.Text = m_owner.GetString("Blind");
			}
		}

		public virtual string Destination
		{

			get
			{
				return txtDest.Text;
				
				
			}

			set
			{
				txtDest.SelectedIndex = -1;
				txtDest.Text = value;

				// This logs the requested value alongside what the box shows after the assignment.
				LogUtil.Log("TransferPanel.Destination = {0}/{1}",value, txtDest.Text);
			}


		}

		public virtual bool CompleteEnabled
		{

			set
			{
				SetComplete(value);
			}


		}

		internal void SetComplete(bool value)
		{
			if (this.InvokeRequired)
			{

				ConfPanel.SetEnabled setValueDelegate = new ConfPanel.SetEnabled(SetComplete);
				this.Invoke(setValueDelegate, new object[] { value });
			}
			else
			{

				// SetComplete(true) while idle first enters pending mode; SetComplete(false) while
				// idle changes nothing.
				if ( ! m_pending)
				{
					if (value)
					{
						LogUtil.Log("TransferPanel.SetComplete:  Pending is false.  Set Pending");
						SetPending();
					}
				}


				if (m_pending)
				{
					if (m_pending)
					{
						btnOK.Enabled = value;
						if (value)
							btnOK.Focus();

					}


					// Cancel is always enabled here and reverts to the Cancel label when
					// completion is switched off. Blind follows the value only if voicemail
					// transfer is supported; otherwise it is hidden.
					this.btnCancel.Enabled = true;
					if ( ! value)
						this.btnCancel.Text = m_owner.GetString("Cancel");

					if (m_owner.CanVMTransfer)
					{
						btnBlind.Enabled = value;
					}
					else
					{
						btnBlind.Enabled = false;
						btnBlind.Visible = false;
					}
				}

			}
		}

		public virtual bool CancelEnabled
		{
			get
			{
				return btnCancel.Enabled;
			}
			set
			{
				btnCancel.Enabled = value;
			}
		}

		private void txtDest_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter runs the action of the focused Cancel or Blind button and otherwise Start.
			// Escape always cancels, and F4 cancels only while Cancel is enabled.
			switch (e.KeyValue)
			{
				case ((int)System.Windows.Forms.Keys.Enter):

					e.Handled = true;
					if (btnCancel.Focused)
					{
						btnCancel_Click(null, null);
					}
					else if (btnBlind.Focused)
					{
						btnBlind_Click(null,null);
					}
					else
					{
						btnOK_Click(null, null);
					}
					break;

				case ((int)System.Windows.Forms.Keys.Escape):

					btnCancel_Click(null, null);	
					e.Handled = true;
					break;

				//F4
				case ((int)System.Windows.Forms.Keys.F4):

					if (btnCancel.Enabled)
					{
						btnCancel_Click(null, null);	
						e.Handled = true;
					}

					break;

			}

		}


		private void txtDest_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Printable characters that TextUtil.isDialable rejects are swallowed, except '.' for
			// IP addresses; control characters pass through.
			bool ret = TextUtil.isDialable(e.KeyChar);
			if (!ret && !char.IsControl(e.KeyChar))
			{
				//lets let '.' go way for IP address!
				if (e.KeyChar != '.' && e.KeyChar != 8)
				{

					e.Handled = true;
					return;
				}
			}
			switch((byte)e.KeyChar)
			{
				// The Enter character is swallowed here because KeyDown has already acted on
				// Enter.
				case 0x0D:  // Enter Char
					e.Handled = true;
					break;
			}

		}

		private void gbTransfer_Enter(object sender, EventArgs e)
		{

		}

        private void TransferPanel_Load(object sender, EventArgs e)
        {
            // The icon is chosen from the owner's PBX type, and the comparison with 6 follows the
            // inline note.
            if ((int)m_owner.CurrentPbx >= 6)  //CurrentPBX >= PBX.SL1100
            {
                this.picIcon.BackgroundImage = global::CtiClientCommon.Properties.Resources.SL1100_Transfer;
            }
            else if (m_owner.IsTypeB)
            {
                this.picIcon.BackgroundImage = global::TorvoTix.CtiClient.Properties.Resources.B_Transfer48;
            }
            if (picIcon.BackgroundImage != null)
            {
                // The image is copied to a new Bitmap, and the colour of its top-left pixel
                // becomes transparent.
                Bitmap bitmap1 = new Bitmap(picIcon.BackgroundImage);
                bitmap1.MakeTransparent(bitmap1.GetPixel(0, 0));
                picIcon.BackgroundImage = bitmap1;
            }
            
        }

	}
}
