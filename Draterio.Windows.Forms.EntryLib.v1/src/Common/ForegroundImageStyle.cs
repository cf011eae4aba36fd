/*
 * Describes how an image is placed inside a rectangle, and keeps a ready-to-draw bitmap built from
 * it. The picture comes from Image or, when Image is null, from ImageList at ImageIndex; ImageSize
 * scales it, TransparentColor picks which colour becomes see-through, and ImageAlign, ImageIndent
 * and StretchImage control placement. Every setter except StretchImage rebuilds the cached bitmap
 * through RefreshBitmap before asking Parent to repaint, so Paint only draws that cache.
 * GetTextRectangle uses the same size rules to give text the space the image does not take.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	[Serializable()]
	[TypeConverter(typeof(ForegroundImageStyleConverter))]
	public class ForegroundImageStyle : IRefreshable, ICloneable, IDisposable
	{
		/// <summary>
		/// An ImageIndex of -1 means no list entry is chosen, and an ImageSize of Size.Empty means
		/// the source's own size is used.
		/// </summary>
		private ContentAlignment		PImageAlign = ContentAlignment.TopLeft;
		private Image					PImage = null;
		private Size					PImageSize = Size.Empty;
		private Color					PTransparentColor = Color.Empty;
		private ImageList				PImageList = null;
		private int						PImageIndex = -1;
		private Point					PImageIndent = Point.Empty;
		private bool					PStretchImage = false;
		
		/// <summary>
		/// Target of refresh requests; while it is null, changes rebuild the bitmap but nothing is
		/// asked to repaint.
		/// </summary>
		internal IRefreshable			Parent = null;

		/// <summary>
		/// Cache produced by RefreshBitmap and owned by this object; it is disposed when replaced
		/// and in Dispose, and stays null until a usable image has been set.
		/// </summary>
		private Bitmap					MyBitmap = null;

		public ForegroundImageStyle()
		{
		}

		public void DoRefresh()
		{
			if (Parent != null)
			{
				Parent.DoRefresh();
			}
		}
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}

		/// <summary>
		/// Copies Image and ImageList as references, not as new images. Each assignment goes
		/// through a setter, so the clone builds its own cached bitmap, and its final rebuild
		/// happens after TransparentColor is set. Parent is not copied, so the clone refreshes
		/// nothing until a Parent is assigned.
		/// </summary>
		public object Clone()
		{
			ForegroundImageStyle MyForegroundImageStyle = new ForegroundImageStyle();
			MyForegroundImageStyle.Image = PImage;
			MyForegroundImageStyle.ImageAlign = PImageAlign;
			MyForegroundImageStyle.ImageIndent = PImageIndent;
			MyForegroundImageStyle.ImageIndex = PImageIndex;
			MyForegroundImageStyle.ImageList = PImageList;
			MyForegroundImageStyle.ImageSize = PImageSize;
			MyForegroundImageStyle.TransparentColor = PTransparentColor;
			MyForegroundImageStyle.StretchImage = PStretchImage;

			return MyForegroundImageStyle;
		}
		/// <summary>
		/// Only the cached bitmap is disposed; Image and ImageList are left to their owner.
		/// </summary>
		public void Dispose()
		{
			if (MyBitmap != null)
			{
				MyBitmap.Dispose();
			}
		}
		[
		Description("Indicates the Image to be used to draw."),
		DefaultValue(null),
		]
		public Image Image
		{
			get
			{
				return PImage;
			}
			set
			{
				PImage = value;
				RefreshBitmap();
				DoRefresh();
			}
		}
		[
		Description("Indicates the Alignment of the Image in the drawing surface."),
		DefaultValue(ContentAlignment.TopLeft),
		]
		public ContentAlignment ImageAlign
		{
			get
			{
				return PImageAlign;
			}
			set
			{
				PImageAlign = value;
				RefreshBitmap();
				DoRefresh();
			}
		}
		/// <summary>
		/// A size with only one dimension set, such as 0 x 16, makes RefreshBitmap and Paint skip
		/// the image altogether.
		/// </summary>
		[
		Description("Indicates the size of the Image to be drawn, empty value means it should be drawn it's original size.")
		]
		public Size ImageSize
		{
			get
			{
				return PImageSize;
			}
			set
			{
				PImageSize = value;
				RefreshBitmap();
				DoRefresh();
			}
		}
		public bool ShouldSerializeImageSize()
		{
			return !PImageSize.Equals(Size.Empty);
		}
		public void ResetImageSize()	
		{
			ImageSize = Size.Empty;
		}
		[
		Description("Indicates the Color to be considered as Transparent area on non-transparent Images.")
		]
		public Color TransparentColor
		{
			get
			{
				return PTransparentColor;
			}
			set
			{
				PTransparentColor = value;
				RefreshBitmap();
				DoRefresh();
			}
		}
		public bool ShouldSerializeTransparentColor()
		{
			return !PTransparentColor.Equals(Color.Empty);
		}
		public void ResetTransparentColor()	
		{
			TransparentColor = Color.Empty;
		}
		/// <summary>
		/// Repaint makes the property grid redraw the other properties, so ImageIndex reflects the
		/// new list.
		/// </summary>
		[
		Description("Indicates the ImageList to be used to pick the Image."),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(null),
		]
		public ImageList ImageList
		{
			get
			{
				return PImageList;
			}
			set
			{
				PImageList = value;
				RefreshBitmap();
				DoRefresh();
			}
		}
		[
		Description("Indicates the Index of the Image to be picked up from the ImageList."),
		DefaultValue(-1),
		TypeConverter(typeof(ImageIndexConverter)),
		Editor(typeof(ImageIndexUITypeEditor), typeof(UITypeEditor))
		]
		public int ImageIndex
		{
			get
			{
				return PImageIndex;
			}
			set
			{
				PImageIndex = value;
				RefreshBitmap();
				DoRefresh();
			}
		}
		[
		Description("Indicates the indent values for the Image to be drawn.")
		]
		public Point ImageIndent
		{
			get
			{
				return PImageIndent;
			}
			set
			{
				PImageIndent = value;
				RefreshBitmap();
				DoRefresh();
			}
		}
		public bool ShouldSerializeImageIndent()
		{
			return !PImageIndent.Equals(Point.Empty);
		}
		public void ResetImageIndent()
		{
			ImageIndent = Point.Empty;
		}
		/// <summary>
		/// This is the only setter that does not rebuild the bitmap, because stretching is applied
		/// at draw time in Paint.
		/// </summary>
		[
		Description("Indicates whether Image should be drawn stretched."),
		Category("Appearance"),
		DefaultValue(false)
		] 
		public bool StretchImage
		{
			get
			{
				return PStretchImage;
			}
			set
			{
				PStretchImage = value;
				DoRefresh();
			}
		}

		/// <summary>
		/// Draws the cached bitmap, either stretched to fill MyRectangle or unscaled at a position
		/// set by alignment and indent; RightToLeft.Yes swaps left and right alignments.
		/// </summary>
		internal void Paint(Graphics MyGraphics, Rectangle MyRectangle, RightToLeft MyRightToLeft)
		{
			int X = 0;
			int Y = 0;
			
			// Nothing is drawn unless Image is set or a list entry is chosen.
			if (PImage != null || (PImageList != null && PImageIndex >= 0))
			{
				// Together with the next test, this lets through only sizes whose width and height
				// are both zero or both non-zero: 0 x 16 fails here and 16 x 0 fails the next
				// check.
				if (PImageSize.Height != 0 || PImageSize.Width == 0)
				{
					if (PImageSize.Height == 0 || PImageSize.Width != 0)
					{
						// MyBitmap can still be null when every rebuild so far was skipped, for
						// example because the index was past the end of the list.
						if (MyBitmap != null)
						{
							if (PStretchImage == true)
							{
								// Stretching ignores alignment and indent and scales the whole
								// bitmap to MyRectangle.
								MyGraphics.DrawImage(MyBitmap, MyRectangle, 0, 0, MyBitmap.Width, MyBitmap.Height, GraphicsUnit.Pixel);
							}
							else
							{
								if (PImageIndent.IsEmpty == false)
								{
									// Negative inflation shrinks each side: an indent of (4, 2)
									// turns a 100 x 40 rectangle into 92 x 36 and moves its corner
									// in by 4 and 2. Rectangle is passed by value, so the caller's
									// rectangle is unchanged.
									MyRectangle.Inflate(-PImageIndent.X, -PImageIndent.Y);
								}

								ContentAlignment ImageAlign = PImageAlign;
								if (MyRightToLeft == RightToLeft.Yes)
								{
									ImageAlign = RtlContentAlignment(PImageAlign);
								}

								// For MiddleCenter, a 100 x 40 area at (10, 5) and a 16 x 16
								// bitmap give X = (100 - 16) / 2 + 10 = 52 and Y = (40 - 16) / 2 +
								// 5 = 17. Right and bottom alignments subtract the bitmap size
								// from the far edge.
								switch (ImageAlign)
								{
									case ContentAlignment.BottomCenter:
										Y = MyRectangle.Bottom - MyBitmap.Height;
										X = ((MyRectangle.Width - MyBitmap.Width) / 2) + MyRectangle.Left;
										break;
									case ContentAlignment.BottomLeft:
										Y = MyRectangle.Bottom - MyBitmap.Height;
										X = MyRectangle.Left;
										break;
									case ContentAlignment.BottomRight:
										Y = MyRectangle.Bottom - MyBitmap.Height;
										X = MyRectangle.Right - MyBitmap.Width;
										break;
									case ContentAlignment.MiddleCenter:
										Y = ((MyRectangle.Height - MyBitmap.Height) / 2) + MyRectangle.Top;
										X = ((MyRectangle.Width - MyBitmap.Width) / 2) + MyRectangle.Left;
										break;
									case ContentAlignment.MiddleLeft:
										Y = ((MyRectangle.Height - MyBitmap.Height) / 2) + MyRectangle.Top;
										X = MyRectangle.Left;
										break;
									case ContentAlignment.MiddleRight:
										Y = ((MyRectangle.Height - MyBitmap.Height) / 2) + MyRectangle.Top;
										X = MyRectangle.Right - MyBitmap.Width;
										break;
									case ContentAlignment.TopCenter:
										Y = MyRectangle.Top;
										X = ((MyRectangle.Width - MyBitmap.Width) / 2) + MyRectangle.Left;
										break;
									case ContentAlignment.TopLeft:
										Y = MyRectangle.Top;
										X = MyRectangle.Left;
										break;
									case ContentAlignment.TopRight:
										Y = MyRectangle.Top;
										X = MyRectangle.Right - MyBitmap.Width;
										break;
								}
								// Drawn at the bitmap's own pixel size, which RefreshBitmap has
								// already scaled to ImageSize.
								MyGraphics.DrawImageUnscaled(MyBitmap, X, Y);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds MyBitmap from the current source, size and transparency, or returns without
		/// touching it when the settings are unusable. Fields becomes true when there is no image
		/// and no chosen list entry, when the index is at or beyond the list's count, or when the
		/// size has exactly one zero dimension.
		/// </summary>
		internal void RefreshBitmap()
		{
			bool Fields = false;
			if (PImage == null)
			{
				Fields = true;
			}
			if (Fields == true)
			{
				if (PImageList != null && PImageIndex > -1)
				{
					Fields = false;
				}
			}
			if (Fields == false)
			{
				// With a list of 3 images, an index of 3 or more stops the rebuild; this is
				// checked whenever ImageList is set, even if Image is set too.
				if (PImageList != null && PImageList.Images.Count <= PImageIndex)
				{
					Fields = true;
				}
			}
			if (Fields == false)
			{
				if (PImageSize.Height == 0 && PImageSize.Width != 0 || PImageSize.Height != 0 && PImageSize.Width == 0)
				{
					Fields = true;
				}
			}
			if (Fields == true)
			{
				return;
			}

			Size ImageSize;
			// With ImageSize empty, a direct Image keeps its own size and a list entry uses the
			// list's ImageSize; otherwise the source is scaled to ImageSize.
			if (PImageSize == Size.Empty)
			{
				if (PImage != null)
				{
					ImageSize = PImage.Size;
				}
				else
				{
					ImageSize = PImageList.ImageSize;
				}
			}
			else
			{
				ImageSize = PImageSize;
			}

			// The old cache is released before it is replaced.
			if (MyBitmap != null)
			{
				MyBitmap.Dispose();
			}
			MyBitmap = new Bitmap(ImageSize.Width, ImageSize.Height);
			Bitmap MyImageBitmap = null;

			// The source is copied into a working bitmap so that MakeTransparent never alters the
			// caller's Image, and the image returned by the list is disposed once copied.
			if (PImage != null)
			{
				MyImageBitmap = new Bitmap(PImage);
			}
			else
			{
				using (Image MyCopy = PImageList.Images[PImageIndex])
					MyImageBitmap = new Bitmap(MyCopy);
			}

			// Without a TransparentColor, the parameterless MakeTransparent lets GDI+ choose the
			// colour from the image itself; otherwise only the given colour is cleared.
			if (PTransparentColor == Color.Empty)
			{
				MyImageBitmap.MakeTransparent();
			}
			else
			{
				MyImageBitmap.MakeTransparent(PTransparentColor);
			}

			// The working bitmap is drawn from its full source size into the whole cache, which is
			// how ImageSize takes effect.
			Graphics MyGraphics = Graphics.FromImage(MyBitmap);

			if (PImage != null)
			{
				MyGraphics.DrawImage(MyImageBitmap, new Rectangle(0, 0, ImageSize.Width, ImageSize.Height), 0, 0, PImage.Width, PImage.Height, GraphicsUnit.Pixel);
			}
			else
			{
				MyGraphics.DrawImage(MyImageBitmap, new Rectangle(0, 0, ImageSize.Width, ImageSize.Height), 0, 0, PImageList.ImageSize.Width, PImageList.ImageSize.Height, GraphicsUnit.Pixel);
			}

			MyGraphics.Dispose();
			MyImageBitmap.Dispose();
		}
		/// <summary>
		/// Returns the part of MyRectangle left for text, using the same skip rules and size choice
		/// as RefreshBitmap. Space is removed only when the image and the text share a row: bottom
		/// with bottom trims the image height from the bottom, top with top moves the top down by
		/// it, and any other pair returns MyRectangle unchanged. A 16-pixel-high top image with top
		/// text in a 40-pixel-high area leaves a rectangle that starts 16 lower and is 24 high.
		/// </summary>
		internal Rectangle GetTextRectangle(Rectangle MyRectangle, ContentAlignment MyTextAlignment)
		{
			bool Fields = false;
			if (PImage == null)
			{
				Fields = true;
			}
			if (Fields == true)
			{
				if (PImageList != null && PImageIndex > -1)
				{
					Fields = false;
				}
			}
			if (Fields == false)
			{
				// With Image null this is reached only when ImageList is non-null, because the
				// earlier step keeps Fields true otherwise.
				if (PImage == null && PImageList.Images.Count <= PImageIndex)
				{
					Fields = true;
				}
			}
			if (Fields == false)
			{
				if (PImageSize.Height == 0 && PImageSize.Width != 0 || PImageSize.Height != 0 && PImageSize.Width == 0)
				{
					Fields = true;
				}
			}
			if (Fields == true)
			{
				return MyRectangle;
			}

			Size ImageSize;
			if (PImageSize == Size.Empty)
			{
				if (PImage != null)
				{
					ImageSize = PImage.Size;
				}
				else
				{
					ImageSize = PImageList.ImageSize;
				}
			}
			else
			{
				ImageSize = PImageSize;
			}

			if (PImageAlign == ContentAlignment.BottomCenter || PImageAlign == ContentAlignment.BottomLeft || PImageAlign == ContentAlignment.BottomRight)
			{
				if (MyTextAlignment == ContentAlignment.BottomCenter || MyTextAlignment == ContentAlignment.BottomLeft || MyTextAlignment == ContentAlignment.BottomRight)
				{
					return new Rectangle(MyRectangle.Left, MyRectangle.Top, MyRectangle.Width, MyRectangle.Height - ImageSize.Height);
				}
			}
			
			if (PImageAlign == ContentAlignment.MiddleCenter || PImageAlign == ContentAlignment.MiddleLeft || PImageAlign == ContentAlignment.MiddleRight)
			{
				if (MyTextAlignment == ContentAlignment.MiddleCenter || MyTextAlignment == ContentAlignment.MiddleLeft || MyTextAlignment == ContentAlignment.MiddleRight)
				{
					return MyRectangle;
				}
			}
			
			if (PImageAlign == ContentAlignment.TopCenter || PImageAlign == ContentAlignment.TopLeft || PImageAlign == ContentAlignment.TopRight)
			{
				if (MyTextAlignment == ContentAlignment.TopCenter || MyTextAlignment == ContentAlignment.TopLeft || MyTextAlignment == ContentAlignment.TopRight)
				{
					return new Rectangle(MyRectangle.Left, MyRectangle.Top + ImageSize.Height, MyRectangle.Width, MyRectangle.Height - ImageSize.Height);
				}
			}

			return MyRectangle;
		}
		/// <summary>
		/// Mirrors left and right alignments for right-to-left layouts; centre alignments map to
		/// themselves.
		/// </summary>
		private ContentAlignment RtlContentAlignment(ContentAlignment MyContentAlignment)
		{
			switch (MyContentAlignment)
			{
				case ContentAlignment.BottomLeft:
					return ContentAlignment.BottomRight;
				case ContentAlignment.BottomRight:
					return ContentAlignment.BottomLeft;
				case ContentAlignment.MiddleLeft:
					return ContentAlignment.MiddleRight;
				case ContentAlignment.MiddleRight:
					return ContentAlignment.MiddleLeft;
				case ContentAlignment.TopLeft:
					return ContentAlignment.TopRight;
				case ContentAlignment.TopRight:
					return ContentAlignment.TopLeft;
				default:
					return MyContentAlignment;			
			}
		}
	}
}
