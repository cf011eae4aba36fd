/*
 * Shows a small fixed dialog with one text box for a comma-separated extension list, whose OK and
 * Cancel buttons set DialogResult; Extensions re-parses the box text each time it is read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ServiceConfig
{
    public class frmAddUser : Form
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private TextBox txtExt;
        private Button btnOK;
        private Button btnCancel;
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components!=null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Text, positions and sizes of the controls come from the form's resources rather than
        /// from this code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddUser));
            this.label1 = new System.Windows.Forms.Label();
            this.txtExt = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtExt
            // 
            resources.ApplyResources(this.txtExt, "txtExt");
            this.txtExt.Name = "txtExt";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // frmAddUser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtExt);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmAddUser";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public frmAddUser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Splits the typed extension list on commas.
        /// </summary>
        public string[] Extensions
        {
            get
            {
                string[] Exts = new string[0];

                // Empty text gives an array holding one empty string, not an empty array.
                if (txtExt.Text.IndexOf(',') < 0 )
                {
                    Exts = new string[1];
                    Exts[0] = txtExt.Text.Trim();
                }
                else
                {
                    // Split keeps empty pieces, so "txt, ,log," becomes "txt", "", "log", "" after
                    // trimming.
                    Exts = txtExt.Text.Split(',');
                    for (int i = 0; i < Exts.Length; i++)
                    {
                        Exts[i] = Exts[i].Trim();
                    }
                }

                return Exts;
            }
        }
    }
}
