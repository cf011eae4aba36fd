/*
 * Wipes one image into the next from left to right, copying one pixel column per timer tick.
 * Setting TargetImage either shows the image at once (no current image yet, or Animate off) or
 * stores it as NextImage and starts the timer. Each tick copies column x of NextImage into
 * tempImage, a working copy, and posts tempImage to the PictureBox or split button through
 * BeginInvoke. Once x passes the width, the timer stops and NextImage becomes CurrentImage, while
 * tempImage keeps the finished picture as the canvas for the next wipe.
 */
using System;
using System.Timers;
using System.Drawing;
using System.Windows.Forms;

namespace TorvoTix.Controls {
    public class ImageWiper {
        bool _Animate = true;
        public bool Animate { get { return _Animate; } set { _Animate = value; } }
        Bitmap CurrentImage = null;
        Bitmap NextImage = null;
        Bitmap tempImage = null;
        System.Timers.Timer tmrAnimate = new System.Timers.Timer();
        int x;

        public Image TargetImage {
            get { return CurrentImage; }
            set {
                if (CurrentImage == null || !_Animate) {
                    CurrentImage = new Bitmap(value);
                    // tempImage is the canvas that later wipes paint over, so it must exist before
                    // any animated assignment uses its width.
                    tempImage = (Bitmap)CurrentImage.Clone();
                    if (_control != null) _control.Parent.BeginInvoke(new ImageUpdateDelegate(UpdateControl), new object[] { CurrentImage });
                    if (_tssb != null) _tssb.Owner.BeginInvoke(new ImageUpdateDelegate(UpdateTSSB), new object[] { CurrentImage });
                }
                else {
                    NextImage = new Bitmap(value);
                    // Restarting at column 0 means a new target set mid-wipe paints over the
                    // partly wiped canvas.
                    x = 0;
                    // Spreads the wipe over about one second: a 200-pixel width gives 5 ms per
                    // column, and any width over 1000 would give 0, so it is raised to 1.
                    tmrAnimate.Interval = Math.Max(1, 1000 / tempImage.Width);
                    // Prefers the control and falls back to the split button's owner.
                    tmrAnimate.SynchronizingObject = _control ?? (_tssb != null ? _tssb.Owner : null);
                    tmrAnimate.Start();
                }
            }
        }

        Control _control = null;
        ToolStripSplitButton _tssb = null;

        public ToolStripSplitButton TSSB { get { return _tssb; } set { _tssb = value; } }
        public Control UI_Control { get { return _control; } set { _control = value; } }

        public ImageWiper(Control c) {
            _control = c;
            tmrAnimate.Elapsed += new ElapsedEventHandler(tmrAnimate_Elapsed);
        }
        public ImageWiper(ToolStripSplitButton b) {
            _tssb = b;
            tmrAnimate.Elapsed += new ElapsedEventHandler(tmrAnimate_Elapsed);
        }

        public void UpdateTSSB(Image img) {
            _tssb.Image = img;
            _tssb.Owner.Refresh();
        }

        public void UpdateControl(Image img) {
            // Controls other than PictureBox are left unchanged.
            if (_control is PictureBox)
                ((PictureBox)_control).Image = img;
        }

        /// <summary>
        /// Elapsed is marshalled to the UI thread through the timer's SynchronizingObject, so the
        /// canvas is never changed while it is being painted; updates reach the UI through BeginInvoke.
        /// </summary>
        void tmrAnimate_Elapsed(object sender, ElapsedEventArgs e) {
            // CurrentImage still holds the old image here and is replaced only in the else branch.
            if (x < CurrentImage.Width) {
                try {
                    for (int i = 0; i < tempImage.Height; i++) {
                        tempImage.SetPixel(x, i, NextImage.GetPixel(x, i));
                    }
                }
                catch (Exception ex) { Console.WriteLine("tmrAnimate_Elapsed" + ex.Message); }
                x++;
                if (_control != null)
                    if (_control is PictureBox)
                        _control.Parent.BeginInvoke(new ImageUpdateDelegate(UpdateControl), new object[] { tempImage });
                if (_tssb != null && _tssb.Owner != null) _tssb.Owner.BeginInvoke(new ImageUpdateDelegate(UpdateTSSB), new object[] { tempImage });
            }
            else {
                tmrAnimate.Stop();
                CurrentImage = NextImage;
                if (_control != null)
                    if (_control is PictureBox)
                        _control.Parent.BeginInvoke(new ImageUpdateDelegate(UpdateControl), new object[] { CurrentImage });
                if (_tssb != null) _tssb.Owner.BeginInvoke(new ImageUpdateDelegate(UpdateTSSB), new object[] { tempImage });
            }
        }

        delegate void ImageUpdateDelegate(Image img);
    }
}
