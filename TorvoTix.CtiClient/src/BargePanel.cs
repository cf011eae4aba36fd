/*
 * Panel where the user enters a barge destination, chooses trunk or station, and hands the
 * destination to the owning client. The combo box doubles as a most-recently-used list that holds
 * at most 20 entries, with the newest first. In the text box, Enter runs OK and Escape runs
 * Cancel. On load, the icon is swapped according to the owner's PBX type, and the colour of its
 * top-left pixel is made transparent.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing;
using CtiClientCommon;

namespace TorvoTix.CtiClient
{
	public class BargePanel : System.Windows.Forms.UserControl
	{
		private CtiClientCommon.ICtiClient m_owner;
		/// <summary>
		/// EnablePanel copies this flag into the radio buttons, and OK reads it back from them.
		/// </summary>
		internal bool m_trunk = false;


		private System.Windows.Forms.ComboBox txtDest;
		private System.Windows.Forms.RadioButton rbTrunk;
		private System.Windows.Forms.RadioButton rbStation;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.PictureBox picBarge;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Label lblDest;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BargePanel()
		{
			InitializeComponent();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BargePanel));
			this.txtDest = new System.Windows.Forms.ComboBox();
			this.rbTrunk = new System.Windows.Forms.RadioButton();
			this.rbStation = new System.Windows.Forms.RadioButton();
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.lblDest = new System.Windows.Forms.Label();
			this.picBarge = new System.Windows.Forms.PictureBox();
			this.pnlBottom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picBarge)).BeginInit();
			this.SuspendLayout();
			// 
			// txtDest
			// 
			resources.ApplyResources(this.txtDest, "txtDest");
			this.txtDest.Name = "txtDest";
			this.txtDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDest_KeyDown);
			// 
			// rbTrunk
			// 
			resources.ApplyResources(this.rbTrunk, "rbTrunk");
			this.rbTrunk.Name = "rbTrunk";
			// 
			// rbStation
			// 
			resources.ApplyResources(this.rbStation, "rbStation");
			this.rbStation.Checked = true;
			this.rbStation.Name = "rbStation";
			this.rbStation.TabStop = true;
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
			// lblDest
			// 
			resources.ApplyResources(this.lblDest, "lblDest");
			this.lblDest.Name = "lblDest";
			// 
			// picBarge
			// 
			this.picBarge.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.picBarge, "picBarge");
			this.picBarge.Name = "picBarge";
			this.picBarge.TabStop = false;
			// 
			// BargePanel
			// 
			this.BackColor = System.Drawing.Color.GhostWhite;
			this.Controls.Add(this.picBarge);
			this.Controls.Add(this.lblDest);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.txtDest);
			this.Controls.Add(this.rbTrunk);
			this.Controls.Add(this.rbStation);
			this.Name = "BargePanel";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.BargePanel_Load);
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picBarge)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Property Getters, Setters
		public virtual System.Drawing.Image IconImage
		{
			get
			{
				return picBarge.BackgroundImage;
			}
		}

		public CtiClientCommon.ICtiClient Owner
		{
			get{return m_owner;}
			set{m_owner = value;}
		}
		public bool IsTrunk
		{
			get{return m_trunk;}
			set{m_trunk = value;}
		}

		/// <summary>
		/// The value is appended at the end, and only when the list has fewer than 20 items and
		/// does not already contain the same string; once the list is full, the value is dropped.
		/// </summary>
		public void AddToMRU(string val)
		{
			if(txtDest.Items.Count < 20 && !txtDest.Items.Contains(val))
			{
				txtDest.Items.Add(val);
			}
		}

		/// <summary>
		/// Returns a copy with duplicates removed, in display order, capped at 20 strings.
		/// </summary>
		public System.Collections.Specialized.StringCollection MRU
		{
			get
			{
				System.Collections.Specialized.StringCollection retVal = new System.Collections.Specialized.StringCollection();
				string val;
				// double check to make sure there's no repetition
				for(int i = 0; i < txtDest.Items.Count; i++)
				{
					val = txtDest.Items[i].ToString();
					if(!retVal.Contains(val))
					{
						retVal.Add(val);
						if(retVal.Count >= 20)
						{
							break;
						}
					}
				}
				return retVal;
			}
		}
		
		public virtual bool EnablePanel
		{
			// Each call also resets the OK caption to the owner's "Start" text and overwrites the
			// radio choice from m_trunk, so any radio selection that was not confirmed is lost.
			set
			{
				Enabled = value;
				btnOK.Enabled = value;
				if(m_owner != null)
				{
					btnOK.Text = m_owner.GetString("Start");
				}
				btnCancel.Enabled = value;
				txtDest.Enabled = value;
				lblDest.Enabled = value;
				if(value)
				{
					txtDest.Focus();
					txtDest.SelectAll();
				}
				rbTrunk.Checked = m_trunk;
				rbStation.Checked = !m_trunk;
			}
			get
			{
				return this.Enabled;
			}
		}
		#endregion
		
		#region Event Handlers
		/// <summary>
		/// Nothing happens when there is no owner or the text is empty. m_trunk is set first so
		/// that IsTrunk already holds the choice when ProcessDestination runs.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if(m_owner != null && txtDest.Text.Length > 0)
			{
				m_trunk = rbTrunk.Checked;
				m_owner.ProcessDestination(txtDest.Text);
				string val = txtDest.Text;
				// The entry is moved to the front; for example, entering B into [A, B, C] gives
				// [B, A, C].
				if(txtDest.Items.IndexOf(val) >= 0)
				{
					txtDest.Items.Remove(val);
				}
				txtDest.Items.Insert(0, val);
				// The text is set again after the items are rearranged so the box still shows the
				// value that was entered.
				txtDest.Text = val;
				// Removing index 20 repeatedly trims the list until only the first 20 entries
				// remain.
				while(txtDest.Items.Count > 20)
				{
					txtDest.Items.RemoveAt(20);
				}
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			txtDest.Text = "";
			if(m_owner != null)
			{
				m_owner.DisableDestination();
			}
		}

		private void txtDest_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch(e.KeyValue)
			{
				case (int)System.Windows.Forms.Keys.Enter:
					if(btnCancel.Focused)
					{
						btnCancel_Click(null, null);
					}
					else
					{
						btnOK_Click(null, null);
					}
					// Marks the key as handled so the text box does no further processing of
					// Enter.
					e.Handled = true;
					break;
				case (int)System.Windows.Forms.Keys.Escape:
					btnCancel_Click(null, null);
					e.Handled = true;
					break;
			}
		}
		#endregion

		/// <summary>
		/// m_owner is read without a null check, so Owner must be set before the control loads.
		/// </summary>
		private void BargePanel_Load(object sender, System.EventArgs e)
		{
			if (picBarge.BackgroundImage != null)
			{
				// The SL1100 check comes before the type B check, so an SL1100-or-later PBX uses
				// the SL1100 image whatever IsTypeB says.
				if (m_owner.CurrentPbx >= ElriNia.PbxType.SL1100)
				{
					picBarge.BackgroundImage = CtiClientCommon.Properties.Resources.SL1100_Barge;
				}
				else if (m_owner.IsTypeB == true)
				{
					picBarge.BackgroundImage = Properties.Resources.B_Barge48;
				}

				// The image is copied into a new Bitmap, and every pixel matching the top-left
				// colour is made transparent.
				System.Drawing.Bitmap bm = new System.Drawing.Bitmap(picBarge.BackgroundImage);
				bm.MakeTransparent(bm.GetPixel(0,0));
				picBarge.BackgroundImage = bm;
			}
		}
	}
}
