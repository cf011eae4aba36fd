/*
 * Holds the settings for a background image drawn behind a parent control, and caches a prepared
 * bitmap (MyBitmap) built from them. Each property setter stores its value and, unless
 * SuspendProperties is set, calls RefreshBitmap to rebuild the cache and then DoRefresh to ask the
 * Parent to repaint. RefreshBitmap takes the source from Image or from ImageList at ImageIndex,
 * then applies transparency, an optional filter-color tint and an alpha color matrix, and scales
 * the result to ImageSize. Paint draws only the cached bitmap: stretched, tiled, or placed by
 * alignment and indent, with left and right mirrored for right-to-left layouts. Clone copies every
 * setting with refresh suspended and gives the copy its own cached bitmap.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>Represents the BackgroundImageStyle.</summary>
	////
	[Serializable()]
	[TypeConverter(typeof(BackgroundImageStyleConverter))]
	public class BackgroundImageStyle :IRefreshable,ICloneable,IDisposable
	{	//===========================================
		#region Variables

		/// <summary>
		/// Direct source image; when set, RefreshBitmap uses it in place of the ImageList entry.
		/// </summary>
		private Image PImage;

		/// <summary>
		/// RefreshBitmap turns this into opacity as (100 - PAlpha) / 100, so higher values give a
		/// more transparent image; the default 76 keeps 24% opacity.
		/// </summary>
		private int PAlpha = 76;
		private ContentAlignment PImageAlign = ContentAlignment.BottomRight;
		/// <summary>
		/// Empty means the source's own size is used; a size with exactly one zero dimension makes
		/// both RefreshBitmap and Paint do nothing.
		/// </summary>
		private Size PImageSize = Size.Empty;
		private Color PTransparentColor = Color.Empty;
		private Color PFilterColor = Color.Empty;
		private SizeMode PSizeMode;
		private ImageList PImageList;
		/// <summary>
		/// -1 selects no ImageList entry.
		/// </summary>
		private int PImageIndex = -1;
		private Point PImageIndent = Point.Empty;

		/// <summary>
		/// Receives forwarded repaint requests; while it is null, setters still rebuild the bitmap
		/// but nothing is repainted.
		/// </summary>
		internal IRefreshable Parent;

		/// <summary>
		/// Cached result of RefreshBitmap and the only thing Paint draws; this object disposes it
		/// when it is rebuilt and in Dispose.
		/// </summary>
		internal Bitmap MyBitmap;
		/// <summary>
		/// While true, setters only store their values, with no rebuild and no repaint.
		/// </summary>
		internal bool SuspendProperties;

		#endregion Variables
		//===========================================
		#region StandardMethods

		/// <summary>Refreshes The Control.</summary>
		/// <returns>Nothing.</returns>
		////
		public void DoRefresh()
		{
			// Repaint requests are passed on to the Parent; with no Parent the call does nothing.
			if (Parent != null)
			{
				Parent.DoRefresh();
			}
		}

		/// <summary>Refreshes The Control.</summary>
		/// <returns>Nothing.</returns>
		////
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if (Parent != null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}

		#endregion StandardMethods
		//===========================================
		#region ClonInterfaceMethods

		/// <summary>Clones the object.</summary>
		/// <returns>Returns object.</returns>
		////
		public object Clone()
		{
			BackgroundImageStyle MyBackgroundImageStyle = new BackgroundImageStyle();
			// Suspending stops each assignment below from rebuilding a bitmap; the cached bitmap
			// is copied afterwards in its place.
			MyBackgroundImageStyle.SuspendProperties = true;
			MyBackgroundImageStyle.Alpha = PAlpha;
			MyBackgroundImageStyle.FilterColor = PFilterColor;
			// Image and ImageList are shared by reference with the clone.
			MyBackgroundImageStyle.Image = PImage;
			MyBackgroundImageStyle.ImageAlign = PImageAlign;
			MyBackgroundImageStyle.ImageIndent = PImageIndent;
			MyBackgroundImageStyle.ImageList = PImageList;
			MyBackgroundImageStyle.ImageIndex = PImageIndex;
			MyBackgroundImageStyle.ImageSize = PImageSize;
			MyBackgroundImageStyle.SizeMode = PSizeMode;
			MyBackgroundImageStyle.TransparentColor = PTransparentColor;
			if (MyBitmap != null)
			{
				// The clone gets its own bitmap, so disposing either object leaves the other's
				// cache intact.
				MyBackgroundImageStyle.MyBitmap = (Bitmap)MyBitmap.Clone();
			}
			// Clearing the flag does not rebuild anything, and the clone has no Parent until one
			// is assigned.
			MyBackgroundImageStyle.SuspendProperties = false;
			return MyBackgroundImageStyle;
		}

		/// <summary>Dispose the object, if required.</summary>
		/// <returns>No Return value.</returns>
		////
		public void Dispose()
		{
			// Only the cached bitmap is released; Image and ImageList are left to their owners.
			if (MyBitmap != null)
			{
				MyBitmap.Dispose();
			}
		}

		#endregion ClonInterfaceMethods
		//===========================================
		#region Properties

		/// <summary>Indicates the Image to be used to draw.</summary>
		////
		[Description("Indicates the Image to be used to draw.")]
		[DefaultValue(null)]
		public Image Image
		{
			get
			{
				return PImage;
			}
			set
			{
				PImage = value;
				// Every setter follows this pattern, so any change rebuilds MyBitmap before the
				// parent repaints.
				if(!SuspendProperties)
				{
					RefreshBitmap();
					DoRefresh();
				}
			}
		}

		/// <summary>Indicates the Alpha value between 0 to 100 to be applied to the image while it is drawn.</summary>
		////
		[Description("Indicates the Alpha value between 0 to 100 to be applied to the image while it is drawn.")]
		[DefaultValue(76)]
		public int Alpha
		{
			get
			{
				return PAlpha;
			}
			set
			{
				PAlpha = value;
				if(!SuspendProperties)
				{
					RefreshBitmap();
					DoRefresh();
				}
			}
		}

		/// <summary>Indicates the Alignment of the Image in the drawing surface.</summary>
		////
		[Description("Indicates the Alignment of the Image in the drawing surface.")]
		[DefaultValue(ContentAlignment.BottomRight)]
		public ContentAlignment ImageAlign
		{
			get
			{
				return PImageAlign;
			}
			set
			{
				PImageAlign = value;
				if(!SuspendProperties)
				{
					RefreshBitmap();
					DoRefresh();
				}
			}
		}

		/// <summary>Indicates whether the Image should be streched to the drawing surface or drawn normally.</summary>
		////
		[Description("Indicates whether the Image should be streched to the drawing surface or drawn normally.")]
		[DefaultValue(SizeMode.Normal)]
		public SizeMode SizeMode
		{
			get
			{
				return PSizeMode;
			}
			set
			{
				PSizeMode = value;
				if(!SuspendProperties)
				{
					RefreshBitmap();
					DoRefresh();
				}
			}
		}

		/// <summary>Indicates the size of the Image to be drawn, empty value means it should be drawn it's original size.</summary>
		////
		[Description("Indicates the size of the Image to be drawn, empty value means it should be drawn it's original size.")]
		public Size ImageSize
		{
			get
			{
				return PImageSize;
			}
			set
			{
				PImageSize = value;
				if(!SuspendProperties)
				{
					RefreshBitmap();
					DoRefresh();
				}
			}
		}

		/// <summary>Indicates whether the ImageSize property is to be serialized.</summary>
		////
		public bool ShouldSerializeImageSize()
		{
			// The ShouldSerialize and Reset pair tells the designer when the value differs from
			// its default and how to restore it.
			return !(PImageSize.Equals(Size.Empty));
		}

		/// <summary>Resets the ImageSize value to default.</summary>
		////
		public void ResetImageSize()
		{
			// Resetting goes through the setter, so it also rebuilds and repaints.
			ImageSize = Size.Empty;
		}

		/// <summary>Indicates the Color to be considered as Transparent area on non-tarnsparent Images.</summary>
		////
		[Description("Indicates the Color to be considered as Transparent area on non-tarnsparent Images.")]
		public Color TransparentColor
		{
			get
			{
				return PTransparentColor;
			}
			set
			{
				PTransparentColor = value;
				if(!SuspendProperties)
				{
					RefreshBitmap();
					DoRefresh();
				}
			}
		}

		/// <summary>Indicates whether the TransparentColor property is to be serialized.</summary>
		////
		public bool ShouldSerializeTransparentColor()
		{
			return !(PTransparentColor.Equals(Color.Empty));
		}

		/// <summary>Resets the TransparentColor value to default.</summary>
		////
		public void ResetTransparentColor()
		{
			TransparentColor = Color.Empty;
		}

		/// <summary>Indicates the Color to be used to filter the Image.</summary>
		////
		[Description("Indicates the Color to be used to filter the Image.")]
		public Color FilterColor
		{
			get
			{
				return PFilterColor;
			}
			set
			{
				PFilterColor = value;
				if(!SuspendProperties)
				{
					RefreshBitmap();
					DoRefresh();
				}
			}
		}

		/// <summary>Indicates whether the FilterColor property is to be serialized.</summary>
		////
		public bool ShouldSerializeFilterColor()
		{
			return !(PFilterColor.Equals(Color.Empty));
		}

		/// <summary>Resets the FilterColor value to default.</summary>
		////
		public void ResetFilterColor()
		{
			FilterColor = Color.Empty;
		}

		/// <summary>Indicates the ImageList to be used to pick the Image.</summary>
		////
		[Description("Indicates the ImageList to be used to pick the Image.")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ImageList ImageList
		{
			get
			{
				return PImageList;
			}
			set
			{
				PImageList = value;
				if(!SuspendProperties)
				{
					RefreshBitmap();
					DoRefresh();
				}
			}
		}

		/// <summary>Indicates the Index of the Image to be picked up from the ImageList.</summary>
		////
		[Description("Indicates the Index of the Image to be picked up from the ImageList.")]
		[DefaultValue(-1)]
		[Editor(typeof(ImageIndexUITypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ImageIndexConverter))]
		public int ImageIndex
		{
			get
			{
				return PImageIndex;
			}
			set
			{
				PImageIndex = value;
				if(!SuspendProperties)
				{
					RefreshBitmap();
					DoRefresh();
				}
			}
		}

		/// <summary>Indicates the indent values for the Image to be drawn.</summary>
		////
		[Description("Indicates the indent values for the Image to be drawn.")]
		public Point ImageIndent
		{
			get
			{
				return PImageIndent;
			}
			set
			{
				PImageIndent = value;
				if(!SuspendProperties)
				{
					RefreshBitmap();
					DoRefresh();
				}
			}
		}

		/// <summary>Indicates whether the ImageIndent property is to be serialized.</summary>
		////
		public bool ShouldSerializeImageIndent()
		{
			return !(PImageIndent.Equals(Point.Empty));
		}

		/// <summary>Resets the ImageIndent value to default.</summary>
		////
		public void ResetImageIndent()
		{
			ImageIndent = Point.Empty;
		}

		#endregion Properties
		//===========================================
		#region Internals

		/// <summary>Paints the Bitmap.</summary>
		/// <returns>Nothing.</returns>
		////
		internal void Paint(Graphics MyGraphics,Rectangle MyRectangle,RightToLeft MyRightToLeft,Rectangle ClipRectangle)
		{
			int X = 0;
			int Y = 0;

			// Drawing needs either a direct image or an ImageList with a non-negative index.
			if((PImage != null) || (PImageList != null && PImageIndex >= 0))
			{
				// A size such as (0, 20) is rejected here, matching the check in RefreshBitmap.
				if(!(PImageSize.Height == 0 && PImageSize.Width != 0 || PImageSize.Height != 0 && PImageSize.Width == 0))
				{
					// MyBitmap is still null if RefreshBitmap never got past its checks.
					if(MyBitmap != null)
					{
						if(PSizeMode == SizeMode.Stretch)
						{
							// Stretch scales the whole cached bitmap to the rectangle, ignoring
							// indent, alignment and the clip rectangle.
							MyGraphics.DrawImage(MyBitmap,MyRectangle,0,0,MyBitmap.Width,MyBitmap.Height,GraphicsUnit.Pixel);
							return;
						}
						if(PSizeMode == SizeMode.Tile)
						{
							// Tile repeats the cached bitmap across the rectangle; the brush is
							// disposed as soon as the fill is done.
							TextureBrush MyTextureBrush = new TextureBrush(MyBitmap,System.Drawing.Drawing2D.WrapMode.Tile);
							MyGraphics.FillRectangle(MyTextureBrush,MyRectangle);
							MyTextureBrush.Dispose();
							return;
						}
						if(!(PImageIndent.IsEmpty))
						{
							// Negative inflation shrinks each side: indent (5, 3) on (0, 0, 100,
							// 50) gives (5, 3, 90, 44).
							MyRectangle.Inflate(-PImageIndent.X,-PImageIndent.Y);
						}
						ContentAlignment MyContentAlignment = PImageAlign;
						if(MyRightToLeft == RightToLeft.Yes)
						{
							// In right-to-left layouts, left and right alignments are swapped.
							MyContentAlignment = RtlContentAlignment(PImageAlign);
						}
						switch(MyContentAlignment)
						{
							case ContentAlignment.BottomCenter:
								// For example, a 32x32 bitmap in (0, 0, 200, 100) with
								// BottomCenter gives Y = 68 and X = 84.
								Y = MyRectangle.Bottom - MyBitmap.Height;
								X = (MyRectangle.Width-MyBitmap.Width)/2+MyRectangle.Left;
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
								// Centering uses integer division: a 30-high bitmap in a 101-high
								// rectangle at Top 0 gives Y = 35.
								Y = (MyRectangle.Height - MyBitmap.Height)/2+MyRectangle.Top;
								X = (MyRectangle.Width - MyBitmap.Width)/2+MyRectangle.Left;
								break;
							case ContentAlignment.MiddleLeft:
								Y = (MyRectangle.Height - MyBitmap.Height)/2+MyRectangle.Top;
								X = MyRectangle.Left;
								break;
							case ContentAlignment.MiddleRight:
								Y = (MyRectangle.Height - MyBitmap.Height)/2+MyRectangle.Top;
								X = MyRectangle.Right - MyBitmap.Width;
								break;
							case ContentAlignment.TopCenter:
								Y = MyRectangle.Top;
								X = (MyRectangle.Width - MyBitmap.Width)/2+MyRectangle.Left;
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
						// Drawing is skipped when the placed bitmap lies wholly outside the area
						// being repainted.
						if(ClipRectangle.IntersectsWith(new Rectangle(X,Y,MyBitmap.Width,MyBitmap.Height)))
						{
							// The bitmap was already scaled to ImageSize, so it is drawn at its
							// own pixel size.
							MyGraphics.DrawImageUnscaled(MyBitmap,X,Y);
						}
					}
				}
			}
		}

		#endregion Internals
		//===========================================
		#region Privates

		/// <summary>Refreshes the Bitmap.</summary>
		/// <returns>Nothing.</returns>
		////
		internal void RefreshBitmap()
		{
			// MyBool set to true means the rebuild is skipped and the existing MyBitmap is left as
			// it is.
			bool MyBool = false;
			if(this.PImage == null)
			{
				MyBool = true;
			}
			// With no direct image, an ImageList with an index of 0 or more still allows a
			// rebuild.
			if(MyBool == true && PImageList != null && PImageIndex > -1)
			{
				MyBool = false;
			}

			// An index at or past the list count skips the rebuild, even when a direct image is
			// set.
			if(MyBool == false && PImageList != null && PImageList.Images.Count <= PImageIndex)
			{
				MyBool = true;
			}
			if(MyBool == false)
			{
				if(PImageSize.Height == 0 && PImageSize.Width != 0 || PImageSize.Height != 0 && PImageSize.Width == 0)
				{
					MyBool = true;
				}
			}
			if(MyBool == true)
			{
				return;
			}

			/* image alpha */
			float MyImageAlpha = (float)((100 - PAlpha) / 100f);
			// Identity matrix except the alpha scale, which multiplies each pixel's alpha by
			// MyImageAlpha; Alpha 76 gives a factor of 0.24.
			float[][] MyColorMatrix = {
									  new float[]{1,0,0,0,0},
									  new float[]{0,1,0,0,0},
									  new float[]{0,0,1,0,0},
									  new float[]{0,0,0,MyImageAlpha,0},
									  new float[]{0,0,0,0,1}};
			ColorMatrix MyImgColorMatrix = new ColorMatrix(MyColorMatrix);
			ImageAttributes MyImgAttributes = new ImageAttributes();
			MyImgAttributes.SetColorMatrix(MyImgColorMatrix,ColorMatrixFlag.Default,ColorAdjustType.Bitmap); 

			Size MyImageSize;
			// An empty ImageSize falls back to the direct image's size or to the list's common
			// ImageSize.
			if(PImageSize == Size.Empty)
			{
				if(PImage != null)
				{
					MyImageSize = PImage.Size;
				}
				else
				{
					MyImageSize = PImageList.ImageSize;
				}
			}
			else
			{
				MyImageSize = PImageSize;
			}
			if(MyBitmap != null)
			{
				MyBitmap.Dispose();
			}
			MyBitmap = new Bitmap(MyImageSize.Width,MyImageSize.Height);
			Bitmap MyTempBitmap = null;
			if(PImage != null)
			{
				// Working on a copy keeps the transparency and filter changes off the caller's
				// image.
				MyTempBitmap = new Bitmap(PImage);
			}
			else
			{
				// The temporary bitmap is built from the list entry, so the edits below do not
				// touch the list.
				using (Image MyCopy = PImageList.Images[PImageIndex])
					MyTempBitmap = new Bitmap(MyCopy);
			}
			/* transparentColor */
			if(PTransparentColor == Color.Empty)
			{
				// With no TransparentColor, the bitmap's default transparent color is removed
				// instead.
				MyTempBitmap.MakeTransparent();
			}
			else
			{
				MyTempBitmap.MakeTransparent(PTransparentColor);
			}
			/* FilterColor */
			if(PFilterColor != Color.Empty)
			{
				// The threshold is 127, since byte.MaxValue / 2 uses integer division.
				ApplyFilterColor(MyTempBitmap,PFilterColor,byte.MaxValue/2);
			}
			Graphics MyTempGraphics = Graphics.FromImage(MyBitmap);
			if(PImage != null)
			{
				// The full source image is scaled into the target size and passed through the
				// alpha matrix.
				MyTempGraphics.DrawImage(MyTempBitmap,new Rectangle(0,0,MyImageSize.Width,MyImageSize.Height),0,0,PImage.Width,PImage.Height,GraphicsUnit.Pixel,MyImgAttributes);
			}
			else
			{
				// For list images, the source rectangle is the list's ImageSize.
				MyTempGraphics.DrawImage(MyTempBitmap,new Rectangle(0,0,MyImageSize.Width,MyImageSize.Height),0,0,PImageList.ImageSize.Width,PImageList.ImageSize.Height,GraphicsUnit.Pixel,MyImgAttributes);
			}
			MyTempGraphics.Dispose();
			MyTempBitmap.Dispose();
			MyImgAttributes.Dispose();
		}

		private void ApplyFilterColor(Bitmap MyBitmapRef,Color MyFilterColor,int FilterInt32)
		{
			for(int MyHeight = 0; MyHeight < MyBitmapRef.Height; MyHeight ++)
			{
				for(int MyWidth = 0; MyWidth < MyBitmapRef.Width; MyWidth ++)
				{
					Color MyPixelColor = MyBitmapRef.GetPixel(MyWidth,MyHeight);
					int MyPixelAlpha = MyPixelColor.A;
					// Fully transparent pixels keep their color, so areas removed by
					// MakeTransparent stay clear.
					if(MyPixelAlpha != 0)	// not completely transparent pixels only
					{
						Color NewPixelColor;
						// Brightness is the geometric mean of R, G and B, truncated to int; any
						// channel at 0 gives 0.
						int ARGB = (int)Math.Pow((double)MyPixelColor.R * (double)MyPixelColor.G * (double)MyPixelColor.B,1.0/3.0);

						if(ARGB > FilterInt32)
						{
							// Bright pixels blend from the filter color toward white: brightness
							// 191 gives (191 - 127) / 128 = 0.5, halfway between the two.
							float ARGB2 = (float)(ARGB - FilterInt32) / (float)(255 - FilterInt32);

							NewPixelColor = CalculateFilterColor(MyPixelAlpha,Color.White, MyFilterColor, ARGB2);
						}
						else
						{
							// Dark pixels blend from black toward the filter color: brightness 0
							// gives black and brightness 127 gives the filter color itself.
							float ARGB2 = (float)ARGB / FilterInt32;

							NewPixelColor = CalculateFilterColor(MyPixelAlpha,MyFilterColor, Color.Black, ARGB2);
						}
						MyBitmapRef.SetPixel(MyWidth,MyHeight,NewPixelColor);
					}
				}
			}
		}

		private Color CalculateFilterColor(int MyPixelAlpha, Color MyFirstColor, Color MySecondColor, float MyFloat)
		{
			// Linear interpolation per channel: MyFloat 1 gives MyFirstColor, 0 gives
			// MySecondColor, and the pixel's own alpha is kept.
			int finalColorR = (int) (MyFirstColor.R * MyFloat + MySecondColor.R * (1 - MyFloat));
			int finalColorG = (int) (MyFirstColor.G * MyFloat + MySecondColor.G * (1 - MyFloat));
			int finalColorB = (int) (MyFirstColor.B * MyFloat + MySecondColor.B * (1 - MyFloat));
			  
			Color NewPixelColor = Color.FromArgb(MyPixelAlpha,finalColorR, finalColorG, finalColorB);

			return NewPixelColor;
		}

		private ContentAlignment RtlContentAlignment(ContentAlignment MyContentAlignment)
		{
			switch(MyContentAlignment)
			{
				// Only left and right are swapped; center alignments pass through unchanged
				// through the default case.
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
		#endregion Privates
	}
}
