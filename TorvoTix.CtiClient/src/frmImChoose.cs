/*
 * Modal dialog that lists quick-message users and returns the name of the one picked. Setting
 * QMsgUsers refills the list, keeping each user object in its item's Tag, and User reads the Name
 * back from the selected item. OK can be pressed only while exactly one item is selected, and the
 * OK and Cancel buttons close the dialog with their DialogResult.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using TorvoTix.QuickMessage;

namespace TorvoTix.CtiClient
{
	/// <summary>
	/// Summary description for frmImChoose.
	/// </summary>
	public class frmImChoose : System.Windows.Forms.Form
	{
		//Controls
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.ListView lvUsers;
		private System.Windows.Forms.ColumnHeader Names;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;

		//Members
		internal QMsgUserList users;

		//Constructors
		#region Constructors
		public frmImChoose()
		{
			InitializeComponent();
		}
		#endregion

		//Properties
		#region Properties
		public QMsgUserList QMsgUsers
		{
			get{ return users; }
			set
			{
				// The list is cleared and rebuilt on every set, and a null list throws at the
				// foreach.
				users = value;
				lvUsers.Items.Clear();

				foreach(QMsgUser user in users)
				{
					string _text = null;
					// The display text falls back from Description to UserName to Name: a user
					// with an empty Description and UserName "jdoe" is shown as "jdoe".
					if(user.Description != null && user.Description != string.Empty)
						_text = user.Description;
					else if (user.UserName != null && user.UserName != string.Empty)
						_text = user.UserName;
					else
						_text = user.Name;


					ListViewItem item = new ListViewItem(_text);
					item.Tag = user;
					lvUsers.Items.Add(item);
				}

			}
		}
		/// <summary>
		/// Returns the selected user's Name rather than its display text, or an empty string when
		/// nothing is selected.
		/// </summary>
		public string User
		{
			get
			{
				string result = string.Empty;
				if (lvUsers.SelectedItems.Count > 0)
				{
					QMsgUser user = (QMsgUser)lvUsers.SelectedItems[0].Tag as QMsgUser;
					result = user.Name;
				}

				return result;
			}
		}
		#endregion

		//Cleanup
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

		//Events
        #region Event Handlers
        private void lvUsers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Because MultiSelect is off, the count here is only zero or one.
			if(lvUsers.SelectedItems.Count == 1)
				btnOk.Enabled = true;
			else
				btnOk.Enabled = false;
		}

		/// <summary>
		/// Treats the colour of the image's top-left pixel as transparent, then uses the same
		/// bitmap as the form's icon; pictureBox1 must already hold an image from the resources.
		/// </summary>
		private void frmImChoose_Load(object sender, System.EventArgs e)
		{
			Bitmap bmp = new Bitmap(pictureBox1.Image);
			bmp.MakeTransparent(bmp.GetPixel(0,0));
			pictureBox1.Image = bmp;
			this.Icon = Icon.FromHandle(bmp.GetHicon());
		}
        #endregion

        #region Designer
        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmImChoose));
			btnOk = new System.Windows.Forms.Button();
			lvUsers = new System.Windows.Forms.ListView();
			Names = new System.Windows.Forms.ColumnHeader();
			groupBox1 = new System.Windows.Forms.GroupBox();
			btnCancel = new System.Windows.Forms.Button();
			pictureBox1 = new System.Windows.Forms.PictureBox();
			label1 = new System.Windows.Forms.Label();
			groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			// 
			// lvUsers
			// 
			this.lvUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.Names});
			this.lvUsers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			resources.ApplyResources(this.lvUsers, "lvUsers");
			this.lvUsers.MultiSelect = false;
			this.lvUsers.Name = "lvUsers";
			this.lvUsers.UseCompatibleStateImageBehavior = false;
			this.lvUsers.View = System.Windows.Forms.View.Details;
			this.lvUsers.SelectedIndexChanged += new System.EventHandler(this.lvUsers_SelectedIndexChanged);
			// 
			// Names
			// 
			resources.ApplyResources(this.Names, "Names");
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnCancel);
			this.groupBox1.Controls.Add(this.btnOk);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// frmImChoose
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.BackColor = System.Drawing.Color.GhostWhite;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.lvUsers);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImChoose";
			this.Load += new System.EventHandler(this.frmImChoose_Load);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion
    }
}
