using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// 	<para>Appearance for the radio button control.</para>
	/// </summary>
	internal class XPRadioButtonAppearance : XPIncludeTextAppearance
	{
		/// <summary>
		/// State of the radio button control.
		/// </summary>
		XPRadioButtonStates PState;
		
		/// <summary>
		/// Colors available for the radio button control.
		/// </summary>
		private XPRadioButtonColors PColors;

		/// <summary>
		/// Returns the appearance of the control given the boundaries of the control.
		/// </summary>
		/// <param name="bounds">Boundaries of the control.</param>
		public XPRadioButtonAppearance(Rectangle bounds) 
		{
			// The bounds are used as given. The drawing and measuring calls below work on this
			// rectangle, and a zero width or height makes most of them return early.
			PBounds = bounds;
			// The colour table holds a reference to this appearance, so colour lookups use the
			// State and window handle current at the time of the lookup.
			PColors = new XPRadioButtonColors(this);
		}
		
		/// <summary>
		/// Returns the appearance of the control.
		/// </summary>
		public XPRadioButtonAppearance() 
		{
			// Without bounds the appearance defaults to a 75 by 23 rectangle at the origin, so a
			// default instance passes the zero-size guards.
			PBounds = new Rectangle(0, 0, 75, 23);
			PColors = new XPRadioButtonColors(this);
		}
		
		/// <summary>
		/// Name of the XP control class.
		/// </summary>
		public override string ControlClass
		{
			get 
			{
				// Must match the class name every member passes to OpenThemeData. The radio button
				// is drawn as a part of the button class, not as a class of its own.
				return XPControlClasses.BUTTON_CLASS;
			}
		}

		/// <summary>
		/// State of the radio button control.
		/// </summary>
		public virtual XPRadioButtonStates State 
		{
			get 
			{
				return PState;
			}
			set 
			{
				// There is no validation. The value is cast to int and used as the theme state id
				// on each later call.
				PState = value;
			}
		}
		
		/// <summary>
		/// Colors available for the radio button control.
		/// </summary>
		public override XPAppearanceColors Colors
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
			
			// Only an exact zero width or height skips painting. A negative size still reaches the
			// theme.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return;
			
			// A clip rectangle with no area leaves nothing to paint, so the theme is not opened.
			if((clipRect.Width == 0) || (clipRect.Height == 0))
				return;
			
			// The theme handle lives only for this call. Nothing is cached, so a new window handle
			// or visual style is used as soon as it changes.
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			XPThemes.DrawThemeBackground(hTheme, graphics, XPControlParts.RADIO_BUTTON, (int)(PState),
				PBounds, clipRect);	
			XPThemes.CloseThemeData(hTheme);
		}
		
		/// <summary>
		/// Paints the background of the control.
		/// </summary>
		/// <param name="graphics">Graphics used to paint the background.</param>
		/// <param name="clipRect">Rectangle in which the background is included.</param>
		/// <param name="opts">Options used to paint the background.</param>
		public override void DrawBackground(Graphics graphics,
			Rectangle clipRect, XPDrawBgOpts opts)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			// Same guards as the overload without options. The options value is passed through as
			// given.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return;
			
			if((clipRect.Width == 0) || (clipRect.Height == 0))
				return;
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			XPThemes.DrawThemeBackgroundEx(hTheme, graphics, XPControlParts.RADIO_BUTTON, 
				(int)(PState), PBounds, clipRect, opts);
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
			
			// An image must be assigned before drawing. A missing image throws instead of being
			// skipped.
			if(PImage == null)
				throw new ArgumentNullException();	
			
			// A same-size copy of the image is drawn and then disposed after the theme handle is
			// closed.
			Bitmap image = new Bitmap(PImage, new Size(PImage.Width, PImage.Height));
			// The list is sized to the image at 32-bit colour, so it holds exactly the one image
			// added next.
			IntPtr imgList = XPThemes.CreateImageList(PImage.Width, PImage.Height, XPConsts.ILC_COLOR32);
			XPThemes.AddToImageList(imgList, image.GetHbitmap());
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			// Index 0 refers to the one image added above.
			XPThemes.DrawThemeIcon(hTheme, graphics, XPControlParts.RADIO_BUTTON, 
				(int)(PState), imgRect, imgList, 0);
			XPThemes.CloseThemeData(hTheme);
		
			XPThemes.DestroyImageList(imgList);
			image.Dispose();
		}		
		
		/// <summary>
		/// Paints text.
		/// </summary>
		/// <param name="graphics">Graphics used to paint the text.</param>
		/// <param name="textRect">Rectangle in which the text is included.</param>
		/// <param name="strFormat">String format.</param>
		/// <param name="enabled">True, if the control is enabled.</param>
		public override void DrawText(Graphics graphics, Rectangle textRect, XPStringFormat strFormat, bool enabled)	
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			// Only the control bounds are checked. A zero-size text rectangle is still passed to
			// the theme.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			// Draws the stored PText, not a caller-supplied string. The enabled flag is passed
			// straight through to the theme call.
			XPThemes.DrawThemeText(hTheme, graphics, XPControlParts.RADIO_BUTTON, (int)(PState), 
				textRect, PText, strFormat.GetHashCode(), enabled);
			XPThemes.CloseThemeData(hTheme);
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
			
			// With zero-size bounds no edge is drawn, and Rectangle.Empty stands for the interior.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return Rectangle.Empty;

			Rectangle clientRect;
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			// Returns the interior that remains inside the edge drawn around PBounds. The flag
			// enums are cast to uint for the call.
			clientRect = XPThemes.DrawThemeEdge(hTheme, graphics, XPControlParts.RADIO_BUTTON,
				(int)(PState), PBounds, (uint)edge, (uint)edgeFlags);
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
			
			// Zero-size bounds have no content area, so Rectangle.Empty is returned and the theme
			// is not opened.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return Rectangle.Empty;
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			Rectangle rect = XPThemes.GetThemeBackgroundContentRect(hTheme, graphics, 
				XPControlParts.RADIO_BUTTON, (int)(PState), PBounds);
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
			
			// No bounds check is made, because the extent is computed from contentRect alone and
			// PBounds is not used.
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			Rectangle rect = XPThemes.GetThemeBackgroundExtent(hTheme, graphics, 
				XPControlParts.RADIO_BUTTON, (int)(PState), contentRect);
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
			
			// Callers must handle a null region, returned when the bounds have zero size.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return null;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			Region region = XPThemes.GetThemeBackgroundRegion(hTheme, graphics, XPControlParts.RADIO_BUTTON,
				(int)(PState), PBounds);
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
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			bool themeBool = XPThemes.GetThemeBool(hTheme, XPControlParts.RADIO_BUTTON, 
				(int)(PState), boolProperty);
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
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			int value = XPThemes.GetThemeEnumValue(hTheme, XPControlParts.RADIO_BUTTON, (int)(PState), 
				enumProperty);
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
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			string fileName = XPThemes.GetThemeFilename(hTheme, XPControlParts.RADIO_BUTTON, 
				(int)(PState), (int)filenameProperty);
			XPThemes.CloseThemeData(hTheme);
			
			return fileName;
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
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			// The font property id is fixed, so only the state changes what is returned.
			Font font = XPThemes.GetThemeFont(hTheme, graphics, XPControlParts.RADIO_BUTTON, (int)(PState),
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
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			int value = XPThemes.GetThemeInt(hTheme, XPControlParts.RADIO_BUTTON, (int)(PState), 
				(int)intProperty);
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
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			Margins margins = XPThemes.GetThemeMargins(hTheme, graphics, XPControlParts.RADIO_BUTTON, 
				(int)(PState), (int)marginsProperty, rect);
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
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			Point point = XPThemes.GetThemePosition(hTheme, XPControlParts.RADIO_BUTTON, 
				(int)(PState), (int)pointProperty);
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
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			// Always reads the TMT_TEXT string property of the radio button part.
			string text = XPThemes.GetThemeString(hTheme, XPControlParts.RADIO_BUTTON, 
				(int)(PState), (int)XPStringProperty.TMT_TEXT);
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
			
			// Zero-size bounds return Size.Empty and the theme is not opened.
			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return Size.Empty;
			
			Size size;
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			// The size is measured against PBounds, so resizing the control can change the result
			// for the same sizeType.
			size = XPThemes.GetThemePartSize(hTheme, graphics, XPControlParts.RADIO_BUTTON, (int)(PState),
				PBounds, sizeType);
			XPThemes.CloseThemeData(hTheme);
			
			return size;
		}

		/// <summary>
		/// Returns the extent for the specified text and font.
		/// </summary>
		/// <param name="graphics">Graphics used to return the extent.</param>
		/// <param name="text">Text the user wants to return the extent.</param>
		/// <param name="strFormat">String format.</param>
		/// <param name="rect">Extent of the area in which the text lies.</param>
		/// <returns>
		/// 	<para>Returns the extent of the text specified.</para>
		/// </returns>
		public override Rectangle GetTextExtent(Graphics graphics, string text, XPStringFormat strFormat, 
			Rectangle rect)
		{
			if(graphics == null)
				throw new ArgumentNullException();
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			// Measures the text passed in, not PText, within the given rectangle. PBounds is not
			// used, so there is no zero-size check.
			Rectangle textRect = XPThemes.GetThemeTextExtent(hTheme, graphics, XPControlParts.RADIO_BUTTON, 
				(int)(PState), text, strFormat.GetHashCode(), rect);
			XPThemes.CloseThemeData(hTheme);
			
			return textRect;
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
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			// The raw theme metrics are wrapped in a new XPTextMetric on every call.
			XPTextMetric textMetric = new XPTextMetric(XPThemes.GetThemeTextMetrics(hTheme, 
				graphics, XPControlParts.RADIO_BUTTON, (int)(PState)));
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
			
			// Tests against the rectangle and region supplied by the caller. PBounds plays no
			// part, so zero-size bounds do not stop the test.
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			XPHitTestBgReturnOpts returnOpts = XPThemes.HitTestThemeBackground(hTheme, graphics, 
				XPControlParts.RADIO_BUTTON, (int)(PState), opts, rect, region, point);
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
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			bool isPartiallyTransparent = XPThemes.IsThemeBackgroundPartiallyTransparent(hTheme,
				XPControlParts.RADIO_BUTTON, (int)(PState));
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
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
			bool isDefined = XPThemes.IsThemePartDefined(hTheme, XPControlParts.RADIO_BUTTON, (int)(PState));
			XPThemes.CloseThemeData(hTheme);
			
			return isDefined;
		}
				
		/// <summary>
		/// 	<para>Colors available for the radio button control.</para>
		/// </summary>
		private class XPRadioButtonColors : XPAppearanceColors 
		{
			/// <summary>
			/// Back-reference to the owning appearance. Its state and window handle are read on
			/// each colour lookup.
			/// </summary>
			private XPRadioButtonAppearance Appearance;

			/// <summary>
			/// Returns the colors available for the control, given its appearance.
			/// </summary>
			/// <param name="appearance">Appearance of the control.</param>
			public XPRadioButtonColors(XPRadioButtonAppearance appearance) 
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
				// Uses the owner's current window handle and state, so colours follow later
				// changes to State.
				IntPtr hTheme = XPThemes.OpenThemeData(Appearance.PWindowHandle, XPControlClasses.BUTTON_CLASS);
				Color color = XPThemes.GetThemeColor(hTheme, XPControlParts.RADIO_BUTTON,
					(int)(Appearance.PState), (int)(colorType));
				XPThemes.CloseThemeData(hTheme);
			
				return color;
			}
		}
	}
}
