using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// 	<para>Appearance for the spin button (up) control.</para>
	/// </summary>
	internal class XPSpinUpAppearance : XPAppearance
	{
		/// <summary>
		/// State of the spin button.
		/// </summary>
		private XPSpinUpStates PState;
		
		/// <summary>
		/// Colors available for the spin button control.
		/// </summary>
		private XPSpinUpColors PColors;

		/// <summary>
		/// Returns the appearance of the control given the boundaries of the control.
		/// </summary>
		/// <param name="bounds">Boundaries of the control.</param>
		public XPSpinUpAppearance(Rectangle bounds) 
		{
			// The bounds are used as given. Every draw and measure call below works on this
			// rectangle, and a zero width or height makes most of them return early.
			PBounds = bounds;
			// The colour table keeps a reference to this appearance. Colours it returns follow the
			// State and window handle in effect at each lookup, not at construction.
			PColors = new XPSpinUpColors(this);
		}
		
		/// <summary>
		/// Returns the appearance of the control.
		/// </summary>
		public XPSpinUpAppearance() 
		{
			// Without bounds the appearance defaults to a 75 by 23 rectangle at the origin, so the
			// zero-size guards below do not fire for a default instance.
			PBounds = new Rectangle(0, 0, 75, 23);
			PColors = new XPSpinUpColors(this);
		}
		
		/// <summary>
		/// Name of the XP control class.
		/// </summary>
		public override string ControlClass
		{
			get 
			{
				// This must stay the same class name that every member passes to OpenThemeData, or
				// ControlClass would name a different theme class from the one drawn.
				return XPControlClasses.SPIN_CLASS;
			}
		}
		
		/// <summary>
		/// State of the spin button.
		/// </summary>
		public virtual XPSpinUpStates State
		{
			get 
			{
				return PState;
			}
			set 
			{
				// There is no range check. The value is cast to int and handed to the theme as the
				// state id on the next call, so an undefined enum value reaches the theme
				// unchanged.
				PState = value;
			}
		}
		
		/// <summary>
		/// Colors available for the spin button control.
		/// </summary>
		public override XPAppearanceColors	Colors
		{
			get 
			{
				return PColors;
			}
		}
		
		/// <summary>
		/// Paints the background of the control.
		/// </summary>
		/// <param name="graphics">Graphics used to paint the background.</param>
		/// <param name="clipRect">Rectangle in which the background is included.</param>
		public override void DrawBackground(Graphics graphics, Rectangle clipRect)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			// Only an exact zero width or height skips painting. A negative size is passed on to
			// the theme.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return;
			
			// A clip rectangle with no area leaves nothing to paint, so the theme is not opened.
			if((clipRect.Width == 0) || (clipRect.Height == 0))
				return;
			
			// The theme handle is opened and closed around each call and never kept. A change of
			// window handle or visual style between calls takes effect on the next call.
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			XPThemes.DrawThemeBackground(hTheme, graphics, XPControlParts.SPIN_UP, 
				(int)(PState), PBounds, clipRect);		
			XPThemes.CloseThemeData(hTheme);
		}
		
		/// <summary>
		/// Paints the background of the control.
		/// </summary>
		/// <param name="graphics">Graphics used to paint the background.</param>
		/// <param name="clipRect">Rectangle in which the background is included.</param>
		/// <param name="opts">Options used to paint the background.</param>
		public override void DrawBackground(Graphics graphics, Rectangle clipRect, XPDrawBgOpts opts)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			// Same guards as the other overload. The options value is passed through unchanged.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return;
			
			if((clipRect.Width == 0) || (clipRect.Height == 0))
				return;
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			XPThemes.DrawThemeBackgroundEx(hTheme, graphics, XPControlParts.SPIN_UP, (int)(PState),
				PBounds, clipRect, opts);
			XPThemes.CloseThemeData(hTheme);
		}

		/// <summary>
		/// Paints a background image.
		/// </summary>
		/// <param name="graphics">Graphics used to paint the image.</param>
		/// <param name="imgRect">Rectangle in which the image is included.</param>
		public override void DrawImage(Graphics graphics, Rectangle imgRect)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			// An image must be set before drawing. Without one this throws rather than drawing
			// nothing.
			if(PImage == null)
				throw new ArgumentNullException();	
			
			// Works on a copy of the image at its own size, and the copy is disposed once the icon
			// has been drawn.
			Bitmap image = new Bitmap(PImage, new Size(PImage.Width, PImage.Height));
			// The list is sized to the image, so the single image fills one slot at 32-bit colour.
			IntPtr imgList = XPThemes.CreateImageList(PImage.Width, PImage.Height, XPConsts.ILC_COLOR32);
			XPThemes.AddToImageList(imgList, image.GetHbitmap());
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			// Index 0 is the only image added to the list above.
			XPThemes.DrawThemeIcon(hTheme, graphics, XPControlParts.SPIN_UP, (int)(PState), imgRect, imgList, 0);
			XPThemes.CloseThemeData(hTheme);
		
			image.Dispose();
			XPThemes.DestroyImageList(imgList);
		}		

		/// <summary>
		/// Draws edges of the control.
		/// </summary>
		/// <param name="graphics">Graphics used to paint the image.</param>
		/// <param name="edge">Type of edge.</param>
		/// <param name="edgeFlags">Edge appearance.</param>
		/// <returns>
		/// 	<para>Rectangle representing the interior of the control.</para>
		/// </returns>
		public override Rectangle DrawEdge(Graphics graphics, XPEdges edge, XPEdgeFlags edgeFlags)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			// With zero-size bounds no edge is drawn, and the interior is reported as
			// Rectangle.Empty.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return Rectangle.Empty;

			Rectangle clientRect;
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			// The result is the interior the theme leaves inside the edge of PBounds. Both flag
			// enums are cast to uint for the call.
			clientRect = XPThemes.DrawThemeEdge(hTheme, graphics, XPControlParts.SPIN_UP, (int)(PState), PBounds,
				(uint)edge, (uint)edgeFlags);
			XPThemes.CloseThemeData(hTheme);
			
			return clientRect;
		}

		/// <summary>
		/// Returns the content area.
		/// </summary>
		/// <param name="graphics">Graphics used to return the image.</param>
		/// <returns>
		/// 	<para>Size of the content area.</para>
		/// </returns>
		public override Rectangle GetBackgroundContentRect(Graphics graphics)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			// Zero-size bounds have no content area, so Rectangle.Empty is returned without
			// opening the theme.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return Rectangle.Empty;
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			Rectangle rect = XPThemes.GetThemeBackgroundContentRect(hTheme, graphics, XPControlParts.SPIN_UP,
				(int)(PState), this.PBounds);
			XPThemes.CloseThemeData(hTheme);
			
			return rect;
		}
		
		/// <summary>
		/// Returns the size of the background given the size of the content area.
		/// </summary>
		/// <param name="graphics">Graphics used to return the rectangle.</param>
		/// <param name="contentRect">Size of the content area.</param>
		/// <returns>
		/// 	<para>Size of the background.</para>
		/// </returns>
		public override Rectangle GetBackgroundExtent(Graphics graphics, Rectangle contentRect)
		{
			if(graphics == null)
				throw new ArgumentNullException();

			// There is no bounds check here. The result depends only on contentRect and the state,
			// so it works even when PBounds is empty.
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			Rectangle rect = XPThemes.GetThemeBackgroundExtent(hTheme, graphics, 1, (int)(PState), contentRect);
			XPThemes.CloseThemeData(hTheme);
			
			return rect;
		}

		/// <summary>
		/// Region of the background.
		/// </summary>
		/// <param name="graphics">Graphics used to return the region.</param>
		/// <returns>
		/// 	<para>Returns the region of the background.</para>
		/// </returns>
		public override Region GetBackgroundRegion(Graphics graphics)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			// Callers must handle null, which is returned when the bounds have zero size.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return null;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			Region region = XPThemes.GetThemeBackgroundRegion(hTheme, graphics, XPControlParts.SPIN_UP,
				(int)(PState), this.PBounds);
			XPThemes.CloseThemeData(hTheme);
			
			return region;
		}

		/// <summary>
		/// 	<para>Properties containing boolean values.</para>
		/// </summary>
		/// <param name="boolProperty">Property containing boolean values.</param>
		/// <returns>
		/// 	<para>Returns true, if the property with <see cref="XPBoolProperty">boolProperty</see> is defined.
		/// </para>Otherwise, returns false.
		/// </returns>
		internal override bool GetThemeBool(XPBoolProperty boolProperty)
		{
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			bool themeBool = XPThemes.GetThemeBool(hTheme, XPControlParts.SPIN_UP, (int)(PState), boolProperty);
			XPThemes.CloseThemeData(hTheme);
			
			return themeBool;
		}

		/// <summary>
		/// 	<para>Returns enumerations.</para>
		/// </summary>
		/// <param name="enumProperty">Property containing enumerations.</param>
		/// <returns>
		/// 	<para>Returns enumerations.</para>
		/// </returns>
		internal override int GetThemeEnumValue(XPEnumProperty enumProperty)
		{
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			int value = XPThemes.GetThemeEnumValue(hTheme, XPControlParts.SPIN_UP, (int)(PState), enumProperty);
			XPThemes.CloseThemeData(hTheme);
			
			return value;
		}

		/// <summary>
		/// Name of the desired file.
		/// </summary>
		/// <param name="filenameProperty">File name.</param>
		/// <returns>
		/// 	<para>Returns the name of the file.</para>
		/// </returns>
		internal override string GetThemeFilename(XPFilenameProperty filenameProperty)
		{
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			string filename = XPThemes.GetThemeFilename(hTheme, XPControlParts.SPIN_UP, 
				(int)(PState), (int)filenameProperty);
			XPThemes.CloseThemeData(hTheme);
			
			return filename;
		}

		/// <summary>
		/// The font associated to the control.
		/// </summary>
		/// <param name="graphics">Graphics that returns the font.</param>
		/// <returns>
		/// 	<para>Returns the font associated to the control.</para>
		/// </returns>
		internal override Font GetThemeFont(Graphics graphics)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			// The font property id is fixed, so every call reads the same property and only the
			// state varies.
			Font font = XPThemes.GetThemeFont(hTheme, graphics, XPControlParts.SPIN_UP, (int)(PState),
				2601);
			XPThemes.CloseThemeData(hTheme);
			
			return font;
		}

		/// <summary>
		/// 	<para>Properties containing integer values.</para>
		/// </summary>
		/// <param name="intProperty">Property containing integer values.</param>
		/// <returns>
		/// 	<para>Returns a positive value, if the operation is successful.</para>
		/// </returns>
		internal override int GetThemeInt(XPIntProperty intProperty)
		{
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			int value = XPThemes.GetThemeInt(hTheme, XPControlParts.SPIN_UP, (int)(PState), (int)intProperty);
			XPThemes.CloseThemeData(hTheme);
			
			return value;
		}

		/// <summary>
		/// Returns margins.
		/// </summary>
		/// <param name="graphics">Graphics used to paint the margins.</param>
		/// <param name="rect">Rectangle in which lies the margins.</param>
		/// <param name="marginsProperty">Property containing the margins.</param>
		/// <returns>
		/// 	<para>Returns margins.</para>
		/// </returns>
		internal override Margins GetThemeMargins(Graphics graphics, Rectangle rect, XPMarginsProperty marginsProperty)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			Margins margins = XPThemes.GetThemeMargins(hTheme, graphics, XPControlParts.SPIN_UP, (int)(PState),
				(int)marginsProperty, rect);
			XPThemes.CloseThemeData(hTheme);
			
			return margins;
		}

		/// <summary>
		/// Position of the glyph font.
		/// </summary>
		/// <param name="pointProperty">Property containing the position of the glyph.</param>
		/// <returns>
		/// 	<para>Returns the position of the glyph in the control.</para>
		/// </returns>
		internal override Point GetThemePosition(XPPointProperty pointProperty)
		{
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			Point point = XPThemes.GetThemePosition(hTheme, XPControlParts.SPIN_UP, (int)(PState), 
				(int)pointProperty);
			XPThemes.CloseThemeData(hTheme);
			
			return point;
		}

		/// <summary>
		/// Returns a string from the control.
		/// </summary>
		/// <returns>
		/// 	<para>Returns a string from the control.</para>
		/// </returns>
		internal override string GetThemeString()
		{
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			// Always reads the TMT_TEXT string property. There is no way to ask for another.
			string text = XPThemes.GetThemeString(hTheme, XPControlParts.SPIN_UP, (int)(PState), 
				(int)XPStringProperty.TMT_TEXT);
			XPThemes.CloseThemeData(hTheme);
			
			return text;
		}

		/// <summary>
		/// 	<para>Returns the size of a part of the control.</para>
		/// </summary>
		/// <param name="graphics">Graphics used to return the size.</param>
		/// <param name="sizeType">Type of size property.</param>
		/// <returns>
		/// Returns the size of a part of the control.
		/// </returns>
		public override Size GetThemeSize(Graphics graphics, XPSizeType sizeType)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			// Zero-size bounds give Size.Empty without consulting the theme.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return Size.Empty;
			
			Size size;
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			// The part size is measured against PBounds, so the result depends on both sizeType
			// and the current bounds.
			size = XPThemes.GetThemePartSize(hTheme, graphics, XPControlParts.SPIN_UP,
				(int)(PState), PBounds, sizeType);
			XPThemes.CloseThemeData(hTheme);
			
			return size;
		}

		/// <summary>
		/// Text properties.
		/// </summary>
		/// <param name="graphics">Graphics used to paint the text.</param>
		/// <returns>
		/// 	<para>Returns text properties.</para>
		/// </returns>
		public override XPTextMetric GetTextMetrics(Graphics graphics)
		{	
			if(graphics == null)
				throw new ArgumentNullException();
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			XPTextMetric textMetric = new XPTextMetric(XPThemes.GetThemeTextMetrics(hTheme, 
				graphics, XPControlParts.SPIN_UP, (int)(PState)));
			XPThemes.CloseThemeData(hTheme);
			
			return textMetric;
		}

		/// <summary>
		/// Test if the point in the control is considered part of the control.
		/// </summary>
		/// <param name="graphics">Graphics used to return the point.</param>
		/// <param name="opts">Hit test values.</param>
		/// <param name="rect">Rectangle in which the point lie.</param>
		/// <param name="region">Region of the control.</param>
		/// <param name="point">Point the user wants to knowm.</param>
		/// <returns>
		/// 	<para>Returns hit test code.</para>
		/// </returns>
		public override XPHitTestBgReturnOpts HitTestThemeBackground(Graphics graphics, XPHitTestBgOpts opts,
			Rectangle rect, Region region, Point point)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			// Uses the rectangle and region as passed. PBounds is not consulted, so this still
			// runs when the bounds have zero size.
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			XPHitTestBgReturnOpts returnOpts = XPThemes.HitTestThemeBackground(hTheme, 
				graphics, XPControlParts.SPIN_UP, (int)(PState), opts, rect, region, point);
			XPThemes.CloseThemeData(hTheme);
			
			return returnOpts;
		}

		/// <summary>
		/// 	<para>Returns true, if the control's background is partially transparent.</para>
		/// </summary>
		/// <returns>
		/// 	<para>Returns true or false.</para>
		/// </returns>
		public override bool IsBackgroundPartiallyTransparent()
		{
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			bool isPartiallyTransparent = XPThemes.IsThemeBackgroundPartiallyTransparent(hTheme,
				XPControlParts.SPIN_UP, (int)(PState));
			XPThemes.CloseThemeData(hTheme);
			
			return isPartiallyTransparent;
		}

		/// <summary>
		/// 	<para>Returns true, if the control part is defined by the current visual style.</para>
		/// </summary>
		/// <returns>
		/// 	<para>Returns true or false.</para>
		/// </returns>
		public override bool IsDefined()
		{
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			bool isDefined = XPThemes.IsThemePartDefined(hTheme, XPControlParts.SPIN_UP, (int)(PState));
			XPThemes.CloseThemeData(hTheme);

			return isDefined;
		}
		
		/// <summary>
		/// 	<para>Colors available for the spin button control.</para>
		/// </summary>
		private class XPSpinUpColors : XPAppearanceColors 
		{
			/// <summary>
			/// Back-reference to the owning appearance. State and window handle are read from it on
			/// every lookup instead of being copied.
			/// </summary>
			private XPSpinUpAppearance Appearance;

			/// <summary>
			/// Returns the colors available for the control, given its appearance.
			/// </summary>
			/// <param name="appearance">Appearance of the control.</param>
			public XPSpinUpColors(XPSpinUpAppearance appearance) 
			{
				Appearance = appearance;
			}
		
			/// <summary>
			/// Returns a color from the control.
			/// </summary>
			/// <param name="colorType">Color type.</param>
			/// <returns>
			/// 	<para>Returns a color.</para>
			/// </returns>
			protected internal override Color GetThemeColor(XPPartColors colorType)
			{
				// Reads the owner's current window handle and state, so a colour read after State
				// changes reflects the new state.
				IntPtr hTheme = XPThemes.OpenThemeData(Appearance.PWindowHandle, XPControlClasses.SPIN_CLASS);
				Color color = XPThemes.GetThemeColor(hTheme, XPControlParts.SPIN_UP,
					(int)(Appearance.PState), (int)(colorType));
				XPThemes.CloseThemeData(hTheme);
			
				return color;
			}
		}
	}
}
