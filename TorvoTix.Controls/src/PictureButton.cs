/*
 * Turns a PictureBox into a two-state button by swapping BackgroundImage between a normal and a
 * pressed image in response to mouse events. MouseDown and MouseHover show the pressed image, and
 * MouseUp and MouseLeave restore the normal one. When transparency is on, each assigned image is
 * copied into a new Bitmap whose top-left pixel colour is made transparent. The MakeTransparent
 * setter can apply the same step again to images already stored.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace TorvoTix.Controls
{
	/// <summary>
	/// This class is a buttons that allows to configure images (state-off. state-on)
	/// Support transparent mode
	/// </summary>
	public class PictureButton : PictureBox
	{
		private System.ComponentModel.IContainer components = null;
		private Image m_normal = null;
		private Image m_pressed = null;
		private bool m_transparent = true;

		public PictureButton()
		{
			this.DoubleBuffered = true;
			InitializeComponent();
			this.MouseDown += new MouseEventHandler(this.MyButton_MouseDown);
			this.MouseUp += new MouseEventHandler(this.MyButton_MouseUp);
			this.MouseLeave += new EventHandler(this.MyButton_MouseLeave);
			this.MouseHover += new EventHandler(this.MyButton_MouseHover);
		}


		/// <summary>
		/// Hovering shows the pressed image just as MouseDown does; the reference comparison skips
		/// redundant repaints.
		/// </summary>
		private void MyButton_MouseHover(object sender, EventArgs e)
		{
			if ((m_pressed!=null) && (m_pressed!=this.BackgroundImage))
			{
				this.BackgroundImage = m_pressed;
				this.Invalidate();
			}
		}

		private void MyButton_MouseLeave(object sender, EventArgs e)
		{
			if ((m_normal!=null) && (m_normal!=this.BackgroundImage))
			{
				this.BackgroundImage = m_normal;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Releasing restores the normal image even while the cursor is still over the button.
		/// </summary>
		private void MyButton_MouseUp(object sender, MouseEventArgs e)
		{
			if ((m_normal!=null) && (m_normal!=this.BackgroundImage))
			{
				this.BackgroundImage = m_normal;
				this.Invalidate();
			}
		}

		private void MyButton_MouseDown(object sender, MouseEventArgs e)
		{
			if ((m_pressed!=null) && (m_pressed!=this.BackgroundImage))
			{
				this.BackgroundImage = m_pressed;
				this.Invalidate();
			}
		}

		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("Normal Image")]
		public bool MakeTransparent
		{
			get { return m_transparent; }
			// Turning transparency on reprocesses both stored images; turning it off leaves them
			// as they are and only affects images assigned afterwards.
			set 
			{ 
				m_transparent = value;
				if (m_transparent)
				{
					if (m_normal != null)
					{
						Bitmap bmp = new Bitmap(m_normal);
						// Every pixel matching the top-left pixel's colour becomes transparent, so
						// a source image needs its corner colour to be the background.
						bmp.MakeTransparent(bmp.GetPixel(0,0));
						m_normal = bmp;
						this.BackgroundImage = m_normal;
					}
					if (m_pressed != null)
					{
						Bitmap bmp = new Bitmap(m_pressed);
						bmp.MakeTransparent(bmp.GetPixel(0,0));
						m_pressed = bmp;
					}
				}
			}
		}

		[System.ComponentModel.Description("Normal Image")]
		[System.ComponentModel.Category("Appearance")]
		public Image NormalImage
		{
			get { return m_normal; }
			set 
			{
				// A null clears the stored image but leaves the current BackgroundImage on screen.
				if (value == null)
				{
					m_normal = value;
				}
				else
				{
					Bitmap bmp = new Bitmap(value);
					if (m_transparent)
					{
						bmp.MakeTransparent(bmp.GetPixel(0,0));
					}
					m_normal = bmp;
					this.BackgroundImage = m_normal;
				}
			}
		}

		[System.ComponentModel.Description("Pressed Image")]
		[System.ComponentModel.Category("Appearance")]
		public Image PressedImage
		{
			get { return m_pressed; }
			set 
			{
				if (value == null)
				{
					m_pressed = value;
				}
				else
				{
					Bitmap bmp = new Bitmap(value);
					if (m_transparent)
					{
						bmp.MakeTransparent(bmp.GetPixel(0,0));
					}
					// Unlike NormalImage, this leaves BackgroundImage alone; the pressed image
					// first appears on the next MouseDown or hover.
					m_pressed = bmp;
				}
			}
		}

		#region Component Designer generated code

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

		// simple component initializer
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

	}
}
