namespace TorvoTix.Controls
{
    partial class PopupNotify
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.niToast = new System.Windows.Forms.NotifyIcon(this.components);
            this.lbItems = new System.Windows.Forms.ListBox();
            this.tmrAnimation = new System.Windows.Forms.Timer(this.components);
            this.tmrWait = new System.Windows.Forms.Timer(this.components);
            this.tmrIcon = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // niToast
            // 
            this.niToast.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.niToast.BalloonTipText = "CALTETIX Call Data";
            this.niToast.BalloonTipTitle = "CALTETIX Call Alert";
            this.niToast.Text = "Toast";
            this.niToast.Visible = true;
            // 
            // lbItems
            // 
            this.lbItems.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.lbItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lbItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbItems.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lbItems.FormattingEnabled = true;
            this.lbItems.Location = new System.Drawing.Point(0, 12);
            this.lbItems.Name = "lbItems";
            this.lbItems.Size = new System.Drawing.Size(377, 115);
            this.lbItems.TabIndex = 0;
            // 
            // tmrAnimation
            // 
            this.tmrAnimation.Interval = 20;
            this.tmrAnimation.Tick += new System.EventHandler(this.tmrAnimation_Tick);
            // 
            // tmrWait
            // 
            this.tmrWait.Interval = 3000;
            this.tmrWait.Tick += new System.EventHandler(this.tmrWait_Tick);
            // 
            // tmrIcon
            // 
            this.tmrIcon.Interval = 1000;
            this.tmrIcon.Tick += new System.EventHandler(this.tmrIcon_Tick);
            // 
            // PopupNotify
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Navy;
            this.ClientSize = new System.Drawing.Size(377, 127);
            this.Controls.Add(this.lbItems);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PopupNotify";
            this.Padding = new System.Windows.Forms.Padding(0, 12, 0, 0);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PopupNotify";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.NotifyIcon niToast;
        private System.Windows.Forms.ListBox lbItems;
        private System.Windows.Forms.Timer tmrAnimation;
        private System.Windows.Forms.Timer tmrWait;
        private System.Windows.Forms.Timer tmrIcon;
    }
}
