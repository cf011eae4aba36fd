/*
 * Shows a message box that does not block. Show fills in the caption, text and icon, sizes the
 * message label from the text, then opens the form with Form.Show, so the caller continues at
 * once. The answer is read later from Result, which becomes OK only through the OK button; closing
 * any other way leaves Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CALTETIX.Softphone.DataMeeting.Common
{
    public class ModelessMessageBox : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel2;

        public DialogResult Result
        {
            get
            {
                return result;
            }
        }

        private DialogResult result = DialogResult.Cancel;

        public ModelessMessageBox()
        {
            InitializeComponent();
        }

        public void Show(IWin32Window owner, string text)
        {
            Show(owner, text, string.Empty);
        }

        public void Show(IWin32Window owner, string text, string caption)
        {
            Show(owner, text, caption, MessageBoxIcon.None);
        }

        /// <summary>
        /// A caption replaces the title only when non-empty. MessageBoxIcon.Error, Stop, Warning
        /// and Information are aliases of Hand, Exclamation and Asterisk, so they map too; any
        /// other icon hides the picture box.
        /// </summary>
        public void Show(IWin32Window owner, string text, string caption, MessageBoxIcon icon)
        {
            if (caption.Length > 0)
                Text = caption;

            labelMessage.Text = text;

            Image image = null;

            switch (icon)
            {
                case MessageBoxIcon.Hand:
                    image = SystemIcons.Error.ToBitmap();
                    break;
                case MessageBoxIcon.Question:
                    image = SystemIcons.Question.ToBitmap();
                    break;
                case MessageBoxIcon.Exclamation:
                    image = SystemIcons.Warning.ToBitmap();
                    break;
                case MessageBoxIcon.Asterisk:
                    image = SystemIcons.Information.ToBitmap();
                    break;
            }

            if (image != null)
            {
                pictureBox1.Image = image;
            }
            else
            {
                pictureBox1.Visible = false;
            }
            CalculateSize(text);

            Show(owner);
        }

        /// <summary>
        /// Counts display lines by splitting on '\n' and measuring each piece with a temporary
        /// Label in the message font. A piece wider than 1024 pixels sets the width to 1024 and
        /// adds ww/1024 extra lines; a 2500-pixel piece gives 2 + 1 = 3 lines. Height is lines
        /// times the label's preferred height, capped at 768, the same limits as the form's
        /// MaximumSize. Empty text leaves the label 0 by 0.
        /// </summary>
        private void CalculateSize(string text)
        {
            int height = 0;

            int width = 0;
            int start = 0;
            int end = 0;
            while (start < text.Length)
            {
                end = text.IndexOf('\n', start);
                if (end < 0)
                {
                    // The last piece without a newline runs to the end; a trailing '\n' stays with
                    // its piece, so "a\n" counts as one line.
                    end = text.Length - 1;
                }

                Label lab = new Label();
                lab.Text = text.Substring(start, end + 1 - start);
                lab.Font = labelMessage.Font;
                int ww = lab.PreferredWidth;

                if (ww > 1024)
                {
                    width = 1024;
                    height += (ww / 1024);
                }
                else if (ww > width)
                {
                    width = ww;
                }

                start = end + 1;
                height++;
            }

            int hh = height * labelMessage.PreferredHeight;

            if (hh > 768)
            {
                hh = 768;
            }
            labelMessage.Width = width;
            labelMessage.Height = hh;
        }

        /// <summary>
        /// Re-centres the OK button whenever AutoSize or the label changes the form's width.
        /// </summary>
        private void ModelessMessageBox_SizeChanged(object sender, EventArgs e)
        {
            buttonOK.Left = Width / 2 - buttonOK.Width / 2;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            result = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: panel1 holds the picture box docked left and panel2, which fills the rest with
        /// the label. The AutoSize panels and form grow to the label size set by CalculateSize. The
        /// bottom padding of 35 leaves room for the OK button anchored to the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModelessMessageBox));
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelMessage = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.Location = new System.Drawing.Point(13, 55);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(88, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new System.Drawing.Point(6, 1);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(47, 37);
            this.labelMessage.TabIndex = 2;
            this.labelMessage.Text = "メッセージ";
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(88, 38);
            this.panel1.TabIndex = 3;
            // 
            // panel2
            // 
            this.panel2.AutoSize = true;
            this.panel2.Controls.Add(this.labelMessage);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(32, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(56, 38);
            this.panel2.TabIndex = 5;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 38);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // ModelessMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(104, 85);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1024, 768);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(110, 110);
            this.Name = "ModelessMessageBox";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 35);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = " ";
            this.SizeChanged += new System.EventHandler(this.ModelessMessageBox_SizeChanged);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
