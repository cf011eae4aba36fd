/*
 * A small dialog that shows a live camera preview and lets the user freeze one frame as a photo.
 * Load builds a Capture for DeviceNumber and starts it, then a 250 ms timer pulls the latest frame
 * on each tick, wraps it as a 24-bit bitmap, flips it and crops the centre to the 175x175 picture
 * box. Capture stops the timer so the last cropped frame stays shown, Retake restarts polling, and
 * Save closes with OK so the caller can read img. Closing stops the timer and the capture and
 * frees the frame buffer.
 */
namespace CtiClientCommon
{
    using TorvoTix.UdpEvent;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    public class frmCapture : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created on Load only when still null, and set to null when the form closes.
        /// </summary>
        private Capture myCapture;
        /// <summary>
        /// Latest frame buffer from GetBitMap; freed with FreeCoTaskMem on close and reset to zero
        /// so a second close skips the free.
        /// </summary>
        private IntPtr ip = IntPtr.Zero;
        private IContainer components;
        private Button btnCapture;
        private Button btnSave;
        private Button btnRetake;
        private PictureBox pictureBox1;
        private Timer tmrStream;
        /// <summary>
        /// Passed to the Capture constructor on Load, so DeviceNumber must be set before the form
        /// is shown to take effect.
        /// </summary>
        private int _deviceNum = -1;

        public frmCapture()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmCapture));
            this.btnCapture = new Button();
            this.btnSave = new Button();
            this.btnRetake = new Button();
            this.pictureBox1 = new PictureBox();
            this.tmrStream = new Timer(this.components);
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            this.btnCapture.Location = new Point(125, 16);
            this.btnCapture.Name = "btnCapture";
            this.btnCapture.Size = new Size(75, 23);
            this.btnCapture.TabIndex = 0;
            this.btnCapture.Text = "Capture";
            this.btnCapture.UseVisualStyleBackColor = true;
            this.btnCapture.Click += new EventHandler(this.btnCapture_Click);
            this.btnSave.Enabled = false;
            this.btnSave.Location = new Point(54, 248);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnRetake.Enabled = false;
            this.btnRetake.Location = new Point(194, 248);
            this.btnRetake.Name = "btnRetake";
            this.btnRetake.Size = new Size(75, 23);
            this.btnRetake.TabIndex = 2;
            this.btnRetake.Text = "Retake";
            this.btnRetake.UseVisualStyleBackColor = true;
            this.btnRetake.Click += new EventHandler(this.btnRetake_Click);
            this.pictureBox1.Location = new Point(75, 55);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(175, 175);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            this.tmrStream.Interval = 250;
            this.tmrStream.Tick += new EventHandler(this.tmrStream_Tick);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(339, 291);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnRetake);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCapture);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "frmCapture";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Photo Capture";
            this.FormClosing += new FormClosingEventHandler(this.frmCapture_FormClosing);
            this.Load += new EventHandler(this.frmCapture_Load);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stopping the timer first keeps any later tick from replacing the frozen frame that img
        /// will return.
        /// </summary>
        private void btnCapture_Click(object sender, EventArgs e)
        {
            try
            {
                this.tmrStream.Stop();
                // Stop capturing
                myCapture.Stop();
                this.btnCapture.Enabled = false;
                this.btnSave.Enabled = true;
                this.btnRetake.Enabled = true;
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("frmCapture.btnCapture_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Puts the buttons back into preview state and resumes frame polling.
        /// </summary>
        private void btnRetake_Click(object sender, EventArgs e)
        {
            try
            {
                this.btnCapture.Enabled = true;
                this.btnRetake.Enabled = false;
                this.btnSave.Enabled = false;
                this.tmrStream.Start();
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("frmCapture.btnRetake_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// DialogResult is set before Close so ShowDialog returns OK to the caller, which then
        /// reads img.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("frmCapture.btnSave_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// The timer stops before the capture so no tick runs against a stopped capture; errors
        /// here are logged, not raised.
        /// </summary>
        private void frmCapture_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.tmrStream.Stop();
                // Stop capturing
                myCapture.Stop();
                if (ip != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeCoTaskMem(ip);
                    ip = IntPtr.Zero;
                }
                myCapture = null;
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("frmCapture_FormClosing: " + ex.Message);
            }
        }

        private void frmCapture_Load(object sender, EventArgs e)
        {
            try
            {
                if (myCapture == null)
                {
                    myCapture = new Capture(_deviceNum, 4, 320, 240);
                }
                myCapture.Start();
                this.tmrStream.Start();
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("frmCapture_Load: " + ex.Message);
            }
        }

        private void tmrStream_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is paused for the whole tick so slow frame handling cannot overlap the
                // next tick; if any step throws, the catch logs it and the timer stays stopped,
                // ending the preview.
                this.tmrStream.Stop();
                ip = IntPtr.Zero;
                // Retrieve image 
                ip = myCapture.GetBitMap();
                // Create bitmap based on image
                Bitmap b = new Bitmap(myCapture.Width, myCapture.Height, myCapture.Stride,
                    System.Drawing.Imaging.PixelFormat.Format24bppRgb, ip);
                // Rotate180FlipX is the same as flipping the frame top to bottom.
                b.RotateFlip(RotateFlipType.Rotate180FlipX);
                // Centres the crop on the frame: for a 320x240 frame and the 175x175 box the
                // origin is ((320-175)/2, (240-175)/2) = (72, 32) after integer division.
                Rectangle cropRect = new Rectangle(new Point((myCapture.Width - pictureBox1.Width) / 2, (myCapture.Height - pictureBox1.Height) / 2), pictureBox1.Size);
                Bitmap target = b.Clone(cropRect, b.PixelFormat);
                pictureBox1.Image = target;

                this.tmrStream.Start();
            }
            catch (System.Exception ex)
            {
                LogUtil.Log("frmCapture.tmrStream_Tick: " + ex.Message);
            }
        }

        public int DeviceNumber
        {
            get
            {
                return _deviceNum;
            }
            set
            {
                _deviceNum = value;
            }
        }

        /// <summary>
        /// The image now in the picture box: the newest cropped frame, or the frozen one after
        /// Capture.
        /// </summary>
        public Image img
        {
            get
            {
                return pictureBox1.Image;
            }
        }
    }
}
