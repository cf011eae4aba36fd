/*
 * Plays the frames of an image list, built by GifImage from a file or an image, as a transition on
 * a PictureBox and/or a ToolStripSplitButton. The first TargetImage assignment shows that image at
 * once. Each later assignment stores the image as the next one, rewinds the frame index and starts
 * a System.Timers.Timer. Its Elapsed handler posts one frame per tick and then the stored image,
 * using BeginInvoke because Elapsed does not run on the UI thread. The setter and the timer share
 * imageIdx, tempImage, CurrentImage and NextImage.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;

using System.Timers;
#endregion

namespace TorvoTix.Controls
{
	/// <summary>
    /// Provides a class for animating images in gif format.
	/// </summary>
	public class ImageAnimatorEx
    {
        #region Events/Delegates
        /// <summary>
        /// Signature passed to BeginInvoke so UpdateControl and UpdateTSSB run on the thread that
        /// owns the control's parent or the tool strip, not on the timer's thread.
        /// </summary>
        private delegate void ImageUpdateDelegate(Image img);

        /// <summary>
        /// Raised inside the timer's Elapsed handler, so subscribers run off the UI thread and must
        /// marshal any control access themselves.
        /// </summary>
        public delegate void AnimationEndEvent();
        public event AnimationEndEvent AnimationEnd;
        /// <summary>
        /// Raised from UpdateControl on the UI thread, and only when the target is a PictureBox.
        /// </summary>
        public delegate void AnimationStartEvent();
        public event AnimationStartEvent AnimationStart;
        #endregion

        #region Getter/Setters
        /// <summary>
        /// Gets or sets the images size that will be used for the animation.
        /// This will be local to the this class, and will have to be applied to
        /// the owner control manually
        /// </summary>
        public Size ImageSize
        {
            get { return _ImageSize; }
            set { _ImageSize = value; }
        }

        public Image TargetImage
        {
            get
            {
                if (CurrentImage == null)
                {                    
                    return null;
                }
                else
                {
                    return CurrentImage;
                }
            }
            // The value is copied into a new Bitmap, so the caller keeps its own image; every
            // assignment after the first is only shown once all frames have played.
            set
            {
                if (CurrentImage == null)
                {
                    CurrentImage = new Bitmap(value);
                    tempImage = (Bitmap)CurrentImage.Clone();
                    // UpdateControl is posted even when the control is not a PictureBox, in which
                    // case it does nothing.
                    if (_control != null)                    
                        _control.Parent.BeginInvoke(new ImageUpdateDelegate(UpdateControl), new object[]{CurrentImage});
                    if (_tssb != null)
                        _tssb.Owner.BeginInvoke(new ImageUpdateDelegate(UpdateTSSB), new object[] { CurrentImage }); 
                }
                else
                {
                    NextImage = new Bitmap(value);
                    imageIdx = 0;
                    // Spreads about 1.5 seconds over the frames: with 10 frames each tick is 150
                    // ms, and integer division turns 7 frames into 214 ms.
                    tmrAnimate.Interval = 1500 / images.Images.Count;
                    tmrAnimate.Start();
                }
            }
        }
        public ToolStripSplitButton TSSB
        {
            get { return _tssb; }
            set { _tssb = value; }
        }

        public Control UI_Control
        {
            get { return _control; }
            set { _control = value; }
        }
        #endregion

        #region Functions/Methods
        /// <summary>
        /// Animated image info
        /// </summary>
        private Bitmap CurrentImage = null;
        private Bitmap NextImage = null;
        private Bitmap tempImage;
        private System.Timers.Timer tmrAnimate = new System.Timers.Timer();
        private Control _control = null;
        private ToolStripSplitButton _tssb = null;
        private GifImage gifHandler = null;
        private int imageIdx = 0;
        private ImageList images = null;
        private Size _ImageSize = new Size(16, 16);

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageAnimatorEx"/> class.
        /// </summary>
        /// <param name="c">The control that shows the animation.</param>
        /// <param name="fileName">fileName the image to animate.</param>
        public ImageAnimatorEx(Control c, string fileName):this(c, fileName, new Size(16, 16))
        { }
        /// <summary>
        /// The size is handed only to GifImage; ImageSize keeps its 16x16 default.
        /// </summary>
        public ImageAnimatorEx(Control c, string fileName, Size imgSize)
        {
            _control = c;
            gifHandler = new GifImage(fileName, imgSize);
            images = gifHandler.Images;
            tmrAnimate.Elapsed += new ElapsedEventHandler(this.tmrAnimate_Elapsed);
        }

        public ImageAnimatorEx(Control c, Image img):this(c,img,new Size(16,16))
        { }
        public ImageAnimatorEx(Control c, Image img, Size imgSize)
        {
            _control = c;
            gifHandler = new GifImage(img, imgSize);
            images = gifHandler.Images;
            tmrAnimate.Elapsed += new ElapsedEventHandler(this.tmrAnimate_Elapsed);
        }
        /// <summary>
        /// Uses GifImage's constructor without a size and leaves _control null, so only the split
        /// button is updated.
        /// </summary>
        public ImageAnimatorEx(ToolStripSplitButton b, string fileName)
        {
            _tssb = b;
            gifHandler = new GifImage(fileName);
            images = gifHandler.Images;
            tmrAnimate.Elapsed += new ElapsedEventHandler(this.tmrAnimate_Elapsed);
        }

        /// <summary>
        /// Must run on the tool strip's thread, which is why callers here reach it through
        /// Owner.BeginInvoke.
        /// </summary>
        public void UpdateTSSB(Image img)
        {
            _tssb.Image = img;
            _tssb.Owner.Refresh();
        }
        public void UpdateControl(Image img)
        {
            if (_control is PictureBox)
            {
                // imageIdx is incremented on the timer thread before this call is queued, so after
                // the first frame it normally reads 1; the value seen is whatever the timer has
                // reached when the queued call finally runs.
                if (imageIdx == 1)
                {                    
                    if (AnimationStart != null)
                    {
                        AnimationStart();
                    }
                }
                ((PictureBox)_control).Image = img;
            }
        }
        /// <summary>
        /// Update PictureBox
        /// </summary>
        private void tmrAnimate_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Each tick posts one frame; the tick after the last frame stops the timer and posts
            // NextImage, so N frames take N+1 ticks.
            if (imageIdx < images.Images.Count)
            {
                try
                {
                    tempImage = (Bitmap)images.Images[imageIdx];
                }
                catch (Exception ex)
                {
                    // On failure tempImage still holds the previous frame, or the clone made on
                    // first assignment, and that is posted again while the index still advances.
                    Console.WriteLine("tmrAnimate_Elapsed" + ex.Message);
                }
                imageIdx++;
                if (_control != null)
                {
                    if (_control is PictureBox)
                    {
                        _control.Parent.BeginInvoke(new ImageUpdateDelegate(UpdateControl), new object[] { tempImage });
                    }
                }
                if (_tssb != null)
                {
                    _tssb.Owner.BeginInvoke(new ImageUpdateDelegate(UpdateTSSB), new object[] { tempImage }); 
                }
            }
            else
            {
                tmrAnimate.Stop();
                if (AnimationEnd != null)
                {
                    AnimationEnd();
                }
                // Both fields now reference the same bitmap until the next assignment replaces
                // NextImage.
                CurrentImage = NextImage;
                if (_control != null)
                {
                    if (_control is PictureBox)
                    {
                        _control.Parent.BeginInvoke(new ImageUpdateDelegate(UpdateControl), new object[] { CurrentImage }); 
                    }
                }
                if (_tssb != null)
                {
                    _tssb.Owner.BeginInvoke(new ImageUpdateDelegate(UpdateTSSB), new object[] { CurrentImage });
                }
            }
        }
        #endregion
    }    
}
