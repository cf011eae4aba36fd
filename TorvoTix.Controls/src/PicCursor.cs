/*
 * A picture box that acts as a five-way directional pad, swapping its background image based on
 * where the left mouse button is pressed. A press divides the control into a 3 by 3 grid: the
 * middle cell means Center, the four edge-middle cells mean Up, Down, Left and Right, and the
 * corners mean Normal. Releasing the button or leaving the control restores the normal image.
 * Images come from the first six entries of an ImageList or from the individual image properties.
 * Each image is copied when it is stored and, when MakeTransparent is on, the colour of its
 * top-left pixel is made transparent.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorvoTix.Controls
{
	/// <summary>
	/// Summary description for PicCursor.
	/// </summary>
	public class PicCursor : System.Windows.Forms.PictureBox
	{
		protected ImageList m_imgList = null;
		protected int		m_imgIdx = 0;
		public	 enum		CursorBehavior {Normal, Center, Up, Down, Left, Right};
		protected CursorBehavior curCursor = CursorBehavior.Normal;
		protected Image imgUp = null;
		protected Image imgDown = null;
		protected Image imgRight = null;
		protected Image imgLeft = null;
		protected Image imgCenter = null;
		protected Image imgNormal = null;
		protected bool m_transparent = true;

		public PicCursor()
		{
			this.DoubleBuffered = true;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Stretching lets the same images fill the control at any size.
			this.BackgroundImageLayout = ImageLayout.Stretch;
			this.MouseDown += new MouseEventHandler(MyCursor_MouseDown);	
			this.MouseUp += new MouseEventHandler(MyCursor_MouseUp);
			this.MouseLeave +=new EventHandler(MyCursor_MouseLeave);
		}
		/// <summary>
		/// Returns a new Bitmap copy, so the stored image is separate from the caller's. The
		/// transparency flag is read at the moment of storing, so changing MakeTransparent later
		/// does not alter images already set.
		/// </summary>
		internal Bitmap SetTransparent(Image img)
		{
			if (img==null)
				return null;
			Bitmap bmp = new Bitmap(img);
			if (m_transparent)
				bmp.MakeTransparent(bmp.GetPixel(0,0));
			return bmp;
		}
		private void MyCursor_MouseLeave(object sender, EventArgs e)
		{
			// Compares references, so nothing happens when there is no normal image or it is
			// already showing.
			if (imgNormal==null || imgNormal == this.BackgroundImage)
				return;
			this.BackgroundImage = imgNormal;
			Invalidate();
		}
		private void MyCursor_MouseUp(object sender, MouseEventArgs e)
		{
			if (imgNormal==null || imgNormal == this.BackgroundImage)
				return;
			this.BackgroundImage = imgNormal;
			Invalidate();
		}
		private void MyCursor_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;
			// Integer thirds: for a 90 by 60 control, w = 30 and h = 20, so a press at (45, 50)
			// falls in the middle column and bottom row and becomes Down.
			int w = this.Width/3;
			int h = this.Height/3;
			int x = e.X, y = e.Y;

			// Presses in any of the four corner cells keep Normal.
			curCursor = CursorBehavior.Normal;
			if (x <= w) {
				if (y <= h) {
					//nothing 
				} else if (y <= 2*h) {
					curCursor = CursorBehavior.Left;
				} else {
					//nothing						
				}
			} else if (x <= 2*w) {
				if (y <= h) {
					curCursor = CursorBehavior.Up;					
				} else if (y <= 2*h) {
					curCursor = CursorBehavior.Center;						
				} else {
					curCursor = CursorBehavior.Down;
				}
			} else {
				if (y <= h) {
					//nothing
				} else if (y <= 2*h) {
					curCursor = CursorBehavior.Right;				
				} else {					
				}
			}
			// If the image for the chosen direction was never set, the background is cleared.
			switch (curCursor)
			{
				case CursorBehavior.Normal:
					this.BackgroundImage = imgNormal;
					break;
				case CursorBehavior.Center:
					this.BackgroundImage = imgCenter;
					break;
				case CursorBehavior.Down:
					this.BackgroundImage = imgDown;
					break;
				case CursorBehavior.Left:
					this.BackgroundImage = imgLeft;
					break;
				case CursorBehavior.Right:
					this.BackgroundImage = imgRight;
					break;
				case CursorBehavior.Up:
					this.BackgroundImage = imgUp;
					break;
			}
		}
		/// <summary>
		/// Holds the direction of the last left-button press; releasing the button does not reset
		/// it.
		/// </summary>
		public CursorBehavior CurrentCursor
		{
			get {return curCursor;}
		}

		/// <summary>
		/// Make the transparent pixel(0,0) transparent
		/// </summary>
		[Category("Appearance")]
		[Description("Make Transparent")]
		public bool MakeTransparent
		{
			set {m_transparent = value;}
			get {return m_transparent;}
		}

		/// <summary>
		/// If you use this and have an image list we only care about the first 6 images
		/// index 0 = normal
		/// index 1 = center
		/// 2 = down
		/// 3 = left
		/// 4 = right
		/// 5 = up.
		/// </summary>
		public ImageList ImageList
		{
			get { return m_imgList;}
			set
			{
				m_imgList = value;
				// Lists with fewer than six images clear only the normal image and leave the other
				// five as they were; assigning null changes none of them.
				if (m_imgList != null)
					if (m_imgList.Images.Count >5) {
						imgNormal = SetTransparent(m_imgList.Images[0]);
						imgCenter = SetTransparent(m_imgList.Images[1]);
						imgDown = SetTransparent(m_imgList.Images[2]);
						imgLeft = SetTransparent(m_imgList.Images[3]);
						imgRight = SetTransparent(m_imgList.Images[4]);
						imgUp = SetTransparent(m_imgList.Images[5]);
						this.BackgroundImage = imgNormal;
					} else 
						imgNormal = null;
			}
		}
		
		/// <summary>
		/// Select image index from the Image List
		/// </summary>
		[Category("Appearance")]
		[Description("Image Index")]
		public int ImageIndex
		{
			set 
			{
				// Out-of-range indexes and a missing list are ignored. The image is shown directly
				// without replacing the stored normal image, so the next release or leave over a
				// different normal image replaces it.
				if (m_imgList == null || value < 0 || value >= m_imgList.Images.Count) 
					return;
				m_imgIdx = value;
				this.BackgroundImage = SetTransparent(m_imgList.Images[m_imgIdx]);
				Invalidate();
			}
			get { return m_imgIdx;}
		}

		[Category("Appearance")]
		[Description("Normal Image")]
		public Image NormalImage
		{
			set {
				// Only the normal image is shown right away; the other direction images are stored
				// until a press selects them.
				imgNormal = SetTransparent(value);
				this.BackgroundImage = imgNormal;
			}
			get { return imgNormal;}
		}

		[Category("Appearance")]
		[Description("Center Image")]
		public Image CenterImage
		{
			set {imgCenter = SetTransparent(value);}
			get { return imgCenter;}
		}
		[Category("Appearance")]
		[Description("Up Image")]
		public Image UpImage
		{
			set {imgUp = SetTransparent(value);}
			get { return imgUp;}
		}
		[Category("Appearance")]
		[Description("Down Image")]
		public Image DownImage
		{
			set {imgDown = SetTransparent(value);}
			get { return imgDown;}
		}
		[Category("Appearance")]
		[Description("Right Image")]
		public Image RightImage
		{
			set {imgRight = SetTransparent(value);}
			get { return imgRight;}
		}
		[Category("Appearance")]
		[Description("Left Image")]
		public Image LeftImage
		{
			set {imgLeft = SetTransparent(value);}
			get { return imgLeft;}
		}
		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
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

		
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}

		#endregion
	}
}
