namespace TorvoTix.CtiClient
{
    partial class frmRingMembers
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRingMembers));
            this.gbExternal = new System.Windows.Forms.GroupBox();
            this.lblExtErr7 = new System.Windows.Forms.Label();
            this.lblExtErr6 = new System.Windows.Forms.Label();
            this.lblExtErr5 = new System.Windows.Forms.Label();
            this.lblExtErr4 = new System.Windows.Forms.Label();
            this.lblExtErr3 = new System.Windows.Forms.Label();
            this.lblExtErr2 = new System.Windows.Forms.Label();
            this.lblExtErr1 = new System.Windows.Forms.Label();
            this.txtExt7 = new System.Windows.Forms.TextBox();
            this.chkExt7 = new System.Windows.Forms.CheckBox();
            this.txtExt6 = new System.Windows.Forms.TextBox();
            this.chkExt6 = new System.Windows.Forms.CheckBox();
            this.txtExt5 = new System.Windows.Forms.TextBox();
            this.chkExt5 = new System.Windows.Forms.CheckBox();
            this.txtExt4 = new System.Windows.Forms.TextBox();
            this.chkExt4 = new System.Windows.Forms.CheckBox();
            this.txtExt3 = new System.Windows.Forms.TextBox();
            this.chkExt3 = new System.Windows.Forms.CheckBox();
            this.txtExt2 = new System.Windows.Forms.TextBox();
            this.chkExt2 = new System.Windows.Forms.CheckBox();
            this.txtExt1 = new System.Windows.Forms.TextBox();
            this.lblExtNumbers = new System.Windows.Forms.Label();
            this.lblExtActive = new System.Windows.Forms.Label();
            this.chkExt1 = new System.Windows.Forms.CheckBox();
            this.gbInternal = new System.Windows.Forms.GroupBox();
            this.lblIntErr7 = new System.Windows.Forms.Label();
            this.lblIntErr6 = new System.Windows.Forms.Label();
            this.lblIntErr5 = new System.Windows.Forms.Label();
            this.lblIntErr4 = new System.Windows.Forms.Label();
            this.lblIntErr3 = new System.Windows.Forms.Label();
            this.lblIntErr2 = new System.Windows.Forms.Label();
            this.lblIntErr1 = new System.Windows.Forms.Label();
            this.txtInt7 = new System.Windows.Forms.TextBox();
            this.chkInt7 = new System.Windows.Forms.CheckBox();
            this.txtInt6 = new System.Windows.Forms.TextBox();
            this.chkInt6 = new System.Windows.Forms.CheckBox();
            this.txtInt5 = new System.Windows.Forms.TextBox();
            this.chkInt5 = new System.Windows.Forms.CheckBox();
            this.txtInt4 = new System.Windows.Forms.TextBox();
            this.chkInt4 = new System.Windows.Forms.CheckBox();
            this.txtInt3 = new System.Windows.Forms.TextBox();
            this.chkInt3 = new System.Windows.Forms.CheckBox();
            this.txtInt2 = new System.Windows.Forms.TextBox();
            this.chkInt2 = new System.Windows.Forms.CheckBox();
            this.txtInt1 = new System.Windows.Forms.TextBox();
            this.lblIntNumber = new System.Windows.Forms.Label();
            this.lblIntActive = new System.Windows.Forms.Label();
            this.chkInt1 = new System.Windows.Forms.CheckBox();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gbExternal.SuspendLayout();
            this.gbInternal.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbExternal
            // 
            this.gbExternal.Controls.Add(this.lblExtErr7);
            this.gbExternal.Controls.Add(this.lblExtErr6);
            this.gbExternal.Controls.Add(this.lblExtErr5);
            this.gbExternal.Controls.Add(this.lblExtErr4);
            this.gbExternal.Controls.Add(this.lblExtErr3);
            this.gbExternal.Controls.Add(this.lblExtErr2);
            this.gbExternal.Controls.Add(this.lblExtErr1);
            this.gbExternal.Controls.Add(this.txtExt7);
            this.gbExternal.Controls.Add(this.chkExt7);
            this.gbExternal.Controls.Add(this.txtExt6);
            this.gbExternal.Controls.Add(this.chkExt6);
            this.gbExternal.Controls.Add(this.txtExt5);
            this.gbExternal.Controls.Add(this.chkExt5);
            this.gbExternal.Controls.Add(this.txtExt4);
            this.gbExternal.Controls.Add(this.chkExt4);
            this.gbExternal.Controls.Add(this.txtExt3);
            this.gbExternal.Controls.Add(this.chkExt3);
            this.gbExternal.Controls.Add(this.txtExt2);
            this.gbExternal.Controls.Add(this.chkExt2);
            this.gbExternal.Controls.Add(this.txtExt1);
            this.gbExternal.Controls.Add(this.lblExtNumbers);
            this.gbExternal.Controls.Add(this.lblExtActive);
            this.gbExternal.Controls.Add(this.chkExt1);
            resources.ApplyResources(this.gbExternal, "gbExternal");
            this.gbExternal.Name = "gbExternal";
            this.gbExternal.TabStop = false;
            // 
            // lblExtErr7
            // 
            resources.ApplyResources(this.lblExtErr7, "lblExtErr7");
            this.lblExtErr7.ForeColor = System.Drawing.Color.Red;
            this.lblExtErr7.Name = "lblExtErr7";
            // 
            // lblExtErr6
            // 
            resources.ApplyResources(this.lblExtErr6, "lblExtErr6");
            this.lblExtErr6.ForeColor = System.Drawing.Color.Red;
            this.lblExtErr6.Name = "lblExtErr6";
            // 
            // lblExtErr5
            // 
            resources.ApplyResources(this.lblExtErr5, "lblExtErr5");
            this.lblExtErr5.ForeColor = System.Drawing.Color.Red;
            this.lblExtErr5.Name = "lblExtErr5";
            // 
            // lblExtErr4
            // 
            resources.ApplyResources(this.lblExtErr4, "lblExtErr4");
            this.lblExtErr4.ForeColor = System.Drawing.Color.Red;
            this.lblExtErr4.Name = "lblExtErr4";
            // 
            // lblExtErr3
            // 
            resources.ApplyResources(this.lblExtErr3, "lblExtErr3");
            this.lblExtErr3.ForeColor = System.Drawing.Color.Red;
            this.lblExtErr3.Name = "lblExtErr3";
            // 
            // lblExtErr2
            // 
            resources.ApplyResources(this.lblExtErr2, "lblExtErr2");
            this.lblExtErr2.ForeColor = System.Drawing.Color.Red;
            this.lblExtErr2.Name = "lblExtErr2";
            // 
            // lblExtErr1
            // 
            resources.ApplyResources(this.lblExtErr1, "lblExtErr1");
            this.lblExtErr1.ForeColor = System.Drawing.Color.Red;
            this.lblExtErr1.Name = "lblExtErr1";
            // 
            // txtExt7
            // 
            resources.ApplyResources(this.txtExt7, "txtExt7");
            this.txtExt7.Name = "txtExt7";
            // 
            // chkExt7
            // 
            resources.ApplyResources(this.chkExt7, "chkExt7");
            this.chkExt7.Name = "chkExt7";
            this.chkExt7.UseVisualStyleBackColor = true;
            // 
            // txtExt6
            // 
            resources.ApplyResources(this.txtExt6, "txtExt6");
            this.txtExt6.Name = "txtExt6";
            // 
            // chkExt6
            // 
            resources.ApplyResources(this.chkExt6, "chkExt6");
            this.chkExt6.Name = "chkExt6";
            this.chkExt6.UseVisualStyleBackColor = true;
            // 
            // txtExt5
            // 
            resources.ApplyResources(this.txtExt5, "txtExt5");
            this.txtExt5.Name = "txtExt5";
            // 
            // chkExt5
            // 
            resources.ApplyResources(this.chkExt5, "chkExt5");
            this.chkExt5.Name = "chkExt5";
            this.chkExt5.UseVisualStyleBackColor = true;
            // 
            // txtExt4
            // 
            resources.ApplyResources(this.txtExt4, "txtExt4");
            this.txtExt4.Name = "txtExt4";
            // 
            // chkExt4
            // 
            resources.ApplyResources(this.chkExt4, "chkExt4");
            this.chkExt4.Name = "chkExt4";
            this.chkExt4.UseVisualStyleBackColor = true;
            // 
            // txtExt3
            // 
            resources.ApplyResources(this.txtExt3, "txtExt3");
            this.txtExt3.Name = "txtExt3";
            // 
            // chkExt3
            // 
            resources.ApplyResources(this.chkExt3, "chkExt3");
            this.chkExt3.Name = "chkExt3";
            this.chkExt3.UseVisualStyleBackColor = true;
            // 
            // txtExt2
            // 
            resources.ApplyResources(this.txtExt2, "txtExt2");
            this.txtExt2.Name = "txtExt2";
            // 
            // chkExt2
            // 
            resources.ApplyResources(this.chkExt2, "chkExt2");
            this.chkExt2.Name = "chkExt2";
            this.chkExt2.UseVisualStyleBackColor = true;
            // 
            // txtExt1
            // 
            resources.ApplyResources(this.txtExt1, "txtExt1");
            this.txtExt1.Name = "txtExt1";
            // 
            // lblExtNumbers
            // 
            resources.ApplyResources(this.lblExtNumbers, "lblExtNumbers");
            this.lblExtNumbers.Name = "lblExtNumbers";
            // 
            // lblExtActive
            // 
            resources.ApplyResources(this.lblExtActive, "lblExtActive");
            this.lblExtActive.Name = "lblExtActive";
            // 
            // chkExt1
            // 
            resources.ApplyResources(this.chkExt1, "chkExt1");
            this.chkExt1.Name = "chkExt1";
            this.chkExt1.UseVisualStyleBackColor = true;
            // 
            // gbInternal
            // 
            this.gbInternal.Controls.Add(this.lblIntErr7);
            this.gbInternal.Controls.Add(this.lblIntErr6);
            this.gbInternal.Controls.Add(this.lblIntErr5);
            this.gbInternal.Controls.Add(this.lblIntErr4);
            this.gbInternal.Controls.Add(this.lblIntErr3);
            this.gbInternal.Controls.Add(this.lblIntErr2);
            this.gbInternal.Controls.Add(this.lblIntErr1);
            this.gbInternal.Controls.Add(this.txtInt7);
            this.gbInternal.Controls.Add(this.chkInt7);
            this.gbInternal.Controls.Add(this.txtInt6);
            this.gbInternal.Controls.Add(this.chkInt6);
            this.gbInternal.Controls.Add(this.txtInt5);
            this.gbInternal.Controls.Add(this.chkInt5);
            this.gbInternal.Controls.Add(this.txtInt4);
            this.gbInternal.Controls.Add(this.chkInt4);
            this.gbInternal.Controls.Add(this.txtInt3);
            this.gbInternal.Controls.Add(this.chkInt3);
            this.gbInternal.Controls.Add(this.txtInt2);
            this.gbInternal.Controls.Add(this.chkInt2);
            this.gbInternal.Controls.Add(this.txtInt1);
            this.gbInternal.Controls.Add(this.lblIntNumber);
            this.gbInternal.Controls.Add(this.lblIntActive);
            this.gbInternal.Controls.Add(this.chkInt1);
            resources.ApplyResources(this.gbInternal, "gbInternal");
            this.gbInternal.Name = "gbInternal";
            this.gbInternal.TabStop = false;
            // 
            // lblIntErr7
            // 
            resources.ApplyResources(this.lblIntErr7, "lblIntErr7");
            this.lblIntErr7.ForeColor = System.Drawing.Color.Red;
            this.lblIntErr7.Name = "lblIntErr7";
            // 
            // lblIntErr6
            // 
            resources.ApplyResources(this.lblIntErr6, "lblIntErr6");
            this.lblIntErr6.ForeColor = System.Drawing.Color.Red;
            this.lblIntErr6.Name = "lblIntErr6";
            // 
            // lblIntErr5
            // 
            resources.ApplyResources(this.lblIntErr5, "lblIntErr5");
            this.lblIntErr5.ForeColor = System.Drawing.Color.Red;
            this.lblIntErr5.Name = "lblIntErr5";
            // 
            // lblIntErr4
            // 
            resources.ApplyResources(this.lblIntErr4, "lblIntErr4");
            this.lblIntErr4.ForeColor = System.Drawing.Color.Red;
            this.lblIntErr4.Name = "lblIntErr4";
            // 
            // lblIntErr3
            // 
            resources.ApplyResources(this.lblIntErr3, "lblIntErr3");
            this.lblIntErr3.ForeColor = System.Drawing.Color.Red;
            this.lblIntErr3.Name = "lblIntErr3";
            // 
            // lblIntErr2
            // 
            resources.ApplyResources(this.lblIntErr2, "lblIntErr2");
            this.lblIntErr2.ForeColor = System.Drawing.Color.Red;
            this.lblIntErr2.Name = "lblIntErr2";
            // 
            // lblIntErr1
            // 
            resources.ApplyResources(this.lblIntErr1, "lblIntErr1");
            this.lblIntErr1.ForeColor = System.Drawing.Color.Red;
            this.lblIntErr1.Name = "lblIntErr1";
            // 
            // txtInt7
            // 
            resources.ApplyResources(this.txtInt7, "txtInt7");
            this.txtInt7.Name = "txtInt7";
            // 
            // chkInt7
            // 
            resources.ApplyResources(this.chkInt7, "chkInt7");
            this.chkInt7.Name = "chkInt7";
            this.chkInt7.UseVisualStyleBackColor = true;
            // 
            // txtInt6
            // 
            resources.ApplyResources(this.txtInt6, "txtInt6");
            this.txtInt6.Name = "txtInt6";
            // 
            // chkInt6
            // 
            resources.ApplyResources(this.chkInt6, "chkInt6");
            this.chkInt6.Name = "chkInt6";
            this.chkInt6.UseVisualStyleBackColor = true;
            // 
            // txtInt5
            // 
            resources.ApplyResources(this.txtInt5, "txtInt5");
            this.txtInt5.Name = "txtInt5";
            // 
            // chkInt5
            // 
            resources.ApplyResources(this.chkInt5, "chkInt5");
            this.chkInt5.Name = "chkInt5";
            this.chkInt5.UseVisualStyleBackColor = true;
            // 
            // txtInt4
            // 
            resources.ApplyResources(this.txtInt4, "txtInt4");
            this.txtInt4.Name = "txtInt4";
            // 
            // chkInt4
            // 
            resources.ApplyResources(this.chkInt4, "chkInt4");
            this.chkInt4.Name = "chkInt4";
            this.chkInt4.UseVisualStyleBackColor = true;
            // 
            // txtInt3
            // 
            resources.ApplyResources(this.txtInt3, "txtInt3");
            this.txtInt3.Name = "txtInt3";
            // 
            // chkInt3
            // 
            resources.ApplyResources(this.chkInt3, "chkInt3");
            this.chkInt3.Name = "chkInt3";
            this.chkInt3.UseVisualStyleBackColor = true;
            // 
            // txtInt2
            // 
            resources.ApplyResources(this.txtInt2, "txtInt2");
            this.txtInt2.Name = "txtInt2";
            // 
            // chkInt2
            // 
            resources.ApplyResources(this.chkInt2, "chkInt2");
            this.chkInt2.Name = "chkInt2";
            this.chkInt2.UseVisualStyleBackColor = true;
            // 
            // txtInt1
            // 
            resources.ApplyResources(this.txtInt1, "txtInt1");
            this.txtInt1.Name = "txtInt1";
            // 
            // lblIntNumber
            // 
            resources.ApplyResources(this.lblIntNumber, "lblIntNumber");
            this.lblIntNumber.Name = "lblIntNumber";
            // 
            // lblIntActive
            // 
            resources.ApplyResources(this.lblIntActive, "lblIntActive");
            this.lblIntActive.Name = "lblIntActive";
            // 
            // chkInt1
            // 
            resources.ApplyResources(this.chkInt1, "chkInt1");
            this.chkInt1.Name = "chkInt1";
            this.chkInt1.UseVisualStyleBackColor = true;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnOK);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmRingMembers
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.gbInternal);
            this.Controls.Add(this.gbExternal);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmRingMembers";
            this.gbExternal.ResumeLayout(false);
            this.gbExternal.PerformLayout();
            this.gbInternal.ResumeLayout(false);
            this.gbInternal.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbExternal;
        private System.Windows.Forms.TextBox txtExt7;
        private System.Windows.Forms.CheckBox chkExt7;
        private System.Windows.Forms.TextBox txtExt6;
        private System.Windows.Forms.CheckBox chkExt6;
        private System.Windows.Forms.TextBox txtExt5;
        private System.Windows.Forms.CheckBox chkExt5;
        private System.Windows.Forms.TextBox txtExt4;
        private System.Windows.Forms.CheckBox chkExt4;
        private System.Windows.Forms.TextBox txtExt3;
        private System.Windows.Forms.CheckBox chkExt3;
        private System.Windows.Forms.TextBox txtExt2;
        private System.Windows.Forms.CheckBox chkExt2;
        private System.Windows.Forms.TextBox txtExt1;
        private System.Windows.Forms.Label lblExtNumbers;
        private System.Windows.Forms.Label lblExtActive;
        private System.Windows.Forms.CheckBox chkExt1;
        private System.Windows.Forms.GroupBox gbInternal;
        private System.Windows.Forms.TextBox txtInt7;
        private System.Windows.Forms.CheckBox chkInt7;
        private System.Windows.Forms.TextBox txtInt6;
        private System.Windows.Forms.CheckBox chkInt6;
        private System.Windows.Forms.TextBox txtInt5;
        private System.Windows.Forms.CheckBox chkInt5;
        private System.Windows.Forms.TextBox txtInt4;
        private System.Windows.Forms.CheckBox chkInt4;
        private System.Windows.Forms.TextBox txtInt3;
        private System.Windows.Forms.CheckBox chkInt3;
        private System.Windows.Forms.TextBox txtInt2;
        private System.Windows.Forms.CheckBox chkInt2;
        private System.Windows.Forms.TextBox txtInt1;
        private System.Windows.Forms.Label lblIntNumber;
        private System.Windows.Forms.Label lblIntActive;
        private System.Windows.Forms.CheckBox chkInt1;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblIntErr1;
        private System.Windows.Forms.Label lblExtErr7;
        private System.Windows.Forms.Label lblExtErr6;
        private System.Windows.Forms.Label lblExtErr5;
        private System.Windows.Forms.Label lblExtErr4;
        private System.Windows.Forms.Label lblExtErr3;
        private System.Windows.Forms.Label lblExtErr2;
        private System.Windows.Forms.Label lblExtErr1;
        private System.Windows.Forms.Label lblIntErr7;
        private System.Windows.Forms.Label lblIntErr6;
        private System.Windows.Forms.Label lblIntErr5;
        private System.Windows.Forms.Label lblIntErr4;
        private System.Windows.Forms.Label lblIntErr3;
        private System.Windows.Forms.Label lblIntErr2;
    }
}
