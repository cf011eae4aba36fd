using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// This class models a combo box in an XPThemes &amp; non XPThemes environment.
	/// </summary>
	internal class XPDropDownButtonAppearance : XPAppearance
	{
		/// <summary>
		/// DropDownPart is the only part id this class uses. Every draw, measure and property call
		/// passes it, and so does the nested colours class, so changing it moves all of them to
		/// another part at once.
		/// </summary>
		private const int DropDownPart = 1;
		/// <summary>
		/// GetThemeFont takes no property argument from its caller, so this id is the only font
		/// property the class can ever ask for.
		/// </summary>
		private const int FontProperty = 2601;
		/// <summary>
		/// GetThemeString always asks for this id; callers cannot choose another string property.
		/// </summary>
		private const int TooltipProperty = 3201;

		/// <summary>
		/// The class constructor.
		/// </summary>
		/// <param name="bounds">Sets the bounding <see cref="System.Drawing.Rectangle"/> of the combo box.</param>
		public XPDropDownButtonAppearance(Rectangle bounds)
		{
			// Bounds are stored exactly as given. A zero width or height makes the drawing and
			// measuring methods return early without opening the theme.
			PBounds = bounds;
			// Colors returns this field as it stands. Both constructors must create the colours
			// object, or Colors would return null.
			PColors = new XPDropDownButtonColors(this);
		}

		/// <summary>
		/// The default constructor.
		/// </summary>
		public XPDropDownButtonAppearance()
		{
			// The default bounds of 75 by 23 have non-zero area. Drawing and measuring therefore
			// do real work before a caller sets any bounds.
			PBounds = new Rectangle(0, 0, 75, 23);
			PColors = new XPDropDownButtonColors(this);
		}

		/// <summary>
		/// Gets the specific control class for the themed appearance.
		/// </summary>
		public override string ControlClass
		{
			get
			{
				// The methods below open the theme with XPControlClasses.COMBOBOX_CLASS directly
				// rather than through this property. Changing the value returned here does not, on
				// its own, change what this class draws or measures.
				return XPControlClasses.COMBOBOX_CLASS;
			}
		}

		private XPDropDownButtonStates PState;
		/// <summary>
		/// Gets or sets the state of the visual style.
		/// </summary>
		/// <remarks>Setting this property or accessing colors by making a call to a method that has its theme attribute set to true is not needed if you call any drawing method or color retrieval method that draws to a Graphics object. Those method calls will invoke the correct theme for you based on the state object provided the attributes are set to true.</remarks>
		public virtual XPDropDownButtonStates State{
			get { return PState;  }
			// Setting State does no validation and triggers no redraw. The new value is used from
			// the next draw, measure, property or colour call.
			set{ PState = value; }
		}

		private XPDropDownButtonColors PColors;
		/// <summary>
		/// Gets the object that provides and retrieves the color properties for the appearance.
		/// </summary>
		public override XPAppearanceColors Colors
		{
			get
			{
				return PColors;
			}
		}

		/// <summary>
		/// Draws the background of the drop down button in an XP Themes and non XP Themes environment. Current XP Theme defines the background parameters.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> object in which to draw the image.</param>
		/// <param name="clipRect">The bounding <see cref="System.Drawing.Rectangle"/> in which the content is clipped.</param>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.</exception>
		public override void DrawBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipRect)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			//if width or height is zero, nothing will draw
			if(PBounds.Width == 0 || PBounds.Height == 0)
			{
				return;
			}
			//if width or height are zero, nothing will draw
			if(clipRect.Width == 0 || clipRect.Height == 0)
			{
				return;
			}
			// No theme handle is kept between calls. Each call opens one for the current
			// PWindowHandle, uses it, and closes it, so a change of window handle takes effect at
			// the next call. CloseThemeData must stay after the last use of ThemeData.
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			// State is cast straight to the int state id. The values of XPDropDownButtonStates
			// must be the state numbers the theme uses for DropDownPart.
			XPThemes.DrawThemeBackground(ThemeData, graphics, DropDownPart, (int)PState, PBounds, clipRect);
			XPThemes.CloseThemeData(ThemeData);
		}

		/// <summary>
		/// Draws the background of the drop down button in an XP Themes and non XP Themes environment. Current XP Themes define the background parameters.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> object in which to draw the image.</param>
		/// <param name="clipRect">The bounding <see cref="System.Drawing.Rectangle"/> in which the content is clipped.</param>
		/// <param name="opts">A <see cref="Draterio.Windows.Forms.EntryLib.v1.XPDrawBgOpts"/> that specifies additional draw options.</param>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.</exception>
		public override void DrawBackground(System.Drawing.Graphics graphics, System.Drawing.Rectangle clipRect, XPDrawBgOpts opts)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			//if width or height is zero, nothing will draw
			if(PBounds.Width == 0 || PBounds.Height == 0)
			{
				return;
			}
			//if width or height are zero, nothing will draw
			if(clipRect.Width == 0 || clipRect.Height == 0)
			{
				return;
			}
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			// opts is passed through unchanged. The zero-size rules match the overload without
			// options.
			XPThemes.DrawThemeBackgroundEx(ThemeData, graphics, DropDownPart, (int)PState, PBounds, clipRect, opts);
			XPThemes.CloseThemeData(ThemeData);
		}

		/// <summary>
		/// Draws an image in the drop down button in an XP Themes environment. Current XP Theme defines the image parameters.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> object in which to draw the image.</param>
		/// <param name="imgRect">The bounding <see cref="System.Drawing.Rectangle"/> in which the image is clipped.</param>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.-or-if PImage is null.</exception>
		public override void DrawImage(System.Drawing.Graphics graphics, System.Drawing.Rectangle imgRect)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			// PImage supplies the width and height used below, so it is checked before any bitmap
			// or image list is created.
			if(PImage == null)
			{
				throw new System.ArgumentNullException();
			}
			// GetHbitmap is a Bitmap method, so the image is first copied into a new Bitmap of the
			// same width and height.
			Bitmap OptImage = new Bitmap(PImage, new System.Drawing.Size(PImage.Width, PImage.Height));
			// The image list is sized to the image itself, so the single bitmap added below fills
			// exactly one slot.
			IntPtr ImageList = XPThemes.CreateImageList(PImage.Width, PImage.Height, 32u);
			XPThemes.AddToImageList(ImageList, OptImage.GetHbitmap());
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			// Index 0 is the one bitmap added above. The image is placed by imgRect; PBounds plays
			// no part in this method and is not checked for zero size here.
			XPThemes.DrawThemeIcon(ThemeData, graphics, DropDownPart, (int)PState, imgRect, ImageList, 0);
			XPThemes.CloseThemeData(ThemeData);
			// OptImage and the image list are released only after DrawThemeIcon has returned.
			XPThemes.DestroyImageList(ImageList);
			OptImage.Dispose();
		}

		/// <summary>
		/// Draws an edge of a <see cref="System.Drawing.Rectangle"/> in the drop down button. Current XP Theme defines the edge's parameters.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> object in which to draw the image.</param>
		/// <param name="edge">A combination of one or more of the flag values in the <see cref="Draterio.Windows.Forms.EntryLib.v1.XPEdges"/> enumeration that specify the type of edge to draw inside the bounding rectangle.</param>
		/// <param name="edgeFlags">A combination of one or more of the flag values in the <see cref="Draterio.Windows.Forms.EntryLib.v1.XPEdgeFlags"/> enumeration that specify which, if any, of the border flags to apply to the bounding rectangle.</param>
		/// <returns>If the function succeeds, the return is the inner rectangle. Otherwise no inner rectangle is returned.</returns>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.</exception>
		public override Rectangle DrawEdge(System.Drawing.Graphics graphics, XPEdges edge, XPEdgeFlags edgeFlags)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			//if either width or height are zero, there is nothing to draw
			if(PBounds.Width == 0 || PBounds.Height == 0)
			{
				// With no area to draw in, Rectangle.Empty is returned and no theme handle is
				// opened.
				return Rectangle.Empty;
			}
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			// The edge and flag enums are cast to uint and passed unchanged, so their member
			// values must stay the bit values the theme edge call expects. The rectangle returned
			// is the inner area left inside the edge.
			Rectangle Output = XPThemes.DrawThemeEdge(ThemeData, graphics, DropDownPart, (int)PState, PBounds, (uint)edge, (uint)edgeFlags);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Gets the content of the drop down button.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> object in which to draw the image.</param>
		/// <returns>The rectangle erect on the drop down button.</returns>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.</exception>
		public override Rectangle GetBackgroundContentRect(System.Drawing.Graphics graphics)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			// A zero width or height returns Rectangle.Empty without a theme call.
			if(PBounds.Width == 0 || PBounds.Height == 0)
			{
				return Rectangle.Empty;
			}
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			Rectangle Output = XPThemes.GetThemeBackgroundContentRect(ThemeData, graphics, DropDownPart, (int)PState, PBounds);
			XPThemes.CloseThemeData(ThemeData);
			return Output;

		}
		
		/// <summary>
		/// Gets the extent size of the drop down button.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> object in which to draw the image.</param>
		/// <param name="contentRect">The bounding content <see cref="System.Drawing.Rectangle"/> in which the content is clipped.</param>
		/// <returns>The extent size of the drop down button content rectangle.</returns>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.</exception>
		public override Rectangle GetBackgroundExtent(System.Drawing.Graphics graphics, System.Drawing.Rectangle contentRect)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			// Unlike the other measuring methods, this one uses contentRect rather than PBounds
			// and makes no zero-size check. It therefore returns a result even while the bounds
			// are empty.
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			Rectangle Output = XPThemes.GetThemeBackgroundExtent(ThemeData, graphics, DropDownPart, (int)PState, contentRect);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Gets the region which round the corners of the drop down button based upon the thmee region.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> object in which to draw the image.</param>
		/// <returns>The <see cref="System.Drawing.Region"/> that matches the drop down button, or null if the bounds are empty.</returns>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.</exception>
		public override Region GetBackgroundRegion(System.Drawing.Graphics graphics)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			//if either width or height are zero, then there is no region to calculate
			if(PBounds.Width == 0 || PBounds.Height == 0)
			{
				// Callers get null here, not an empty Region, and must check for it before use.
				return null;
			}
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			Region Output = XPThemes.GetThemeBackgroundRegion(ThemeData, graphics, DropDownPart, (int)PState, PBounds);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Tests if the underlying theme data of the given part and state is defined.
		/// </summary>
		/// <param name="boolProperty">The <see cref="Draterio.Windows.Forms.EntryLib.v1.XPBoolProperty"/> to test with if the theme data is defined.</param>
		/// <returns>If the function succeeds, the return value is true. If there is no theme, the return value is false.</returns>
		internal override bool GetThemeBool(XPBoolProperty boolProperty)
		{
			// Property lookups need no Graphics. The result depends only on the window handle,
			// DropDownPart and the current State.
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			bool Output = XPThemes.GetThemeBool(ThemeData, DropDownPart, (int)PState, boolProperty);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Retrieves an <see langword="Enum"/> value for the specifed <see cref="Draterio.Windows.Forms.EntryLib.v1.XPEnumProperty"/>.
		/// </summary>
		/// <param name="enumProperty">A <see cref="Draterio.Windows.Forms.EntryLib.v1.XPEnumProperty"/> value that specifies the property to be returned.</param>
		/// <returns>Returns the current <see langword="Enum"/> value.</returns>
		internal override int GetThemeEnumValue(XPEnumProperty enumProperty)
		{
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			int Output = XPThemes.GetThemeEnumValue(ThemeData, DropDownPart, (int)PState, enumProperty);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Retrieves a resource file path for the specified theme property.
		/// </summary>
		/// <param name="filenameProperty">A <see cref="Draterio.Windows.Forms.EntryLib.v1.XPFilenameProperty"/> value that specifies the property to be returned.</param>
		/// <returns>If the file name is found, returns the file name representing the file path.  If the file name is not found, the function returns <see langword="null"/>.</returns>
		internal override string GetThemeFilename(XPFilenameProperty filenameProperty)
		{
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			// The filename property is cast to int before the call, while the bool and enum
			// lookups pass their enum types through unchanged.
			string Output = XPThemes.GetThemeFilename(ThemeData, DropDownPart, (int)PState, (int)filenameProperty);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Retrieves the value of a theme font property.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> object in which to draw the image.</param>
		/// <returns>If the font is found, returns the <see cref="System.Drawing.Font"/> corresponding to the font property set in the theme.If the font is not found, the method returns <see langword="null"/>.</returns>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.</exception>
		internal override Font GetThemeFont(System.Drawing.Graphics graphics)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			Font Output = XPThemes.GetThemeFont(ThemeData, graphics, DropDownPart, (int)PState, FontProperty);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Retrieves an integer for the specified integer theme value.
		/// </summary>
		/// <param name="intProperty">A <see cref="Draterio.Windows.Forms.EntryLib.v1.XPIntProperty"/> value that specifies the property to be returned.</param>
		/// <returns>If the integer is found, returns the <see langword="int"/> value corresponding to the integer property set in the theme.  If the integer is not found, the function returns Zero.</returns>
		internal override int GetThemeInt(XPIntProperty intProperty)
		{
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			// The int property is cast to int in the same way. A property the theme lacks gives
			// zero, per the return comment, so zero cannot be told apart from a stored zero.
			int Output = XPThemes.GetThemeInt(ThemeData, DropDownPart, (int)PState, (int)intProperty);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Retrieves the value of a theme margins property.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> object in which to draw the image.</param>
		/// <param name="rect">A <see cref="System.Drawing.Rectangle"/> structure that specifies the dimensions of the item to be drawn.</param>
		/// <param name="marginsProperty">A <see cref="Draterio.Windows.Forms.EntryLib.v1.XPMarginsProperty"/> value that specifies the property to be returned.</param>
		/// <returns>If the theme value is found, the method returns a <see cref="System.Drawing.Printing.Margins"/> value that contains the theme's margins.  If the theme value is not found, the method returns Empty margins.</returns>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.</exception>
		internal override Margins GetThemeMargins(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect, XPMarginsProperty marginsProperty)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			// rect is passed through unchecked; PBounds is not used for margins.
			Margins Output = XPThemes.GetThemeMargins(ThemeData, graphics, DropDownPart, (int)PState, (int)marginsProperty, rect);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Retrieves a position for the specified position property.
		/// </summary>
		/// <param name="pointProperty">A <see cref="Draterio.Windows.Forms.EntryLib.v1.XPPointProperty"/> value that specifies the property to be returned.</param>
		/// <returns>If the point is found, returns the <see cref="System.Drawing.Point"/> value corresponding to the position property set in the theme.  If the position is not found, the function returns an empty Point.</returns>
		internal override Point GetThemePosition(XPPointProperty pointProperty)
		{
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			Point Output = XPThemes.GetThemePosition(ThemeData, DropDownPart, (int)PState, (int)pointProperty);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Retrieves a string property from the current theme.
		/// </summary>
		/// <returns>If the string is found, returns the string value corresponding to the requested property.  If the string is not found, the function returns <see langword="null"/>.</returns>
		internal override string GetThemeString()
		{
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			string Output = XPThemes.GetThemeString(ThemeData, DropDownPart, (int)PState, TooltipProperty);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Retrieves the size of a drop down bit map.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> object in which to draw the image.</param>
		/// <param name="sizeType">A <see cref="Draterio.Windows.Forms.EntryLib.v1.XPSizeType"/> value that specifies the type of size (minimum or actual presented) that is returned.</param>
		/// <returns>Returns a <see cref="System.Drawing.Size"/> value that represents the drop down bit map's size.</returns>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.</exception>
		public override Size GetThemeSize(System.Drawing.Graphics graphics, XPSizeType sizeType)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			// Zero bounds return Size.Empty with no theme call. Otherwise PBounds is the rectangle
			// the size is computed for, and sizeType is passed through unchanged.
			if(PBounds.Width == 0 || PBounds.Height == 0)
			{
				return Size.Empty;
			}
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			Size Output = XPThemes.GetThemePartSize(ThemeData, graphics, DropDownPart, (int)PState, PBounds, sizeType);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Describes an operation that gets the text metrics for a theme's dropdown base font.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> that is used to obtain the text metrics.</param>
		/// <returns>The <see cref="Draterio.Windows.Forms.EntryLib.v1.XPTextMetric"/> object that has the text metrics.</returns>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null.</exception>
		public override XPTextMetric GetTextMetrics(System.Drawing.Graphics graphics)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			// The raw metrics are wrapped in a new XPTextMetric on each call; nothing is kept
			// between calls.
			XPTextMetric Output = new XPTextMetric(XPThemes.GetThemeTextMetrics(ThemeData, graphics, DropDownPart, (int)PState));
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Describes an operation that tests the given point to determine the hit code on the drop down button.
		/// </summary>
		/// <param name="graphics">The <see cref="System.Drawing.Graphics"/> in which to draw the image.</param>
		/// <param name="opts">A <see cref="Draterio.Windows.Forms.EntryLib.v1.XPHitTestBgOpts"/> object controlling hit test options.</param>
		/// <param name="rect">A <see cref="System.Drawing.Rectangle"/>  that specifies the region bounds.</param>
		/// <param name="region">A <see cref="System.Drawing.Region"/> representing the hit test region.</param>
		/// <param name="point">A <see cref="System.Drawing.Point"/> to test with if the theme data is defined.</param>
		/// <returns>Value describing the hit code in the output flags.</returns>
		/// <exception cref="System.ArgumentNullException">thrown if<paramref name="graphics"/> is null..</exception>
		public override XPHitTestBgReturnOpts HitTestThemeBackground(System.Drawing.Graphics graphics, XPHitTestBgOpts opts, Rectangle rect, Region region, Point point)
		{
			if(graphics == null)
			{
				throw new System.ArgumentNullException();
			}
			// rect, region and point come from the caller and go to the theme unchecked. PBounds
			// plays no part in the hit test.
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			XPHitTestBgReturnOpts Output = XPThemes.HitTestThemeBackground(ThemeData, graphics, DropDownPart, (int)PState, opts, rect, region, point);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Describes an operation that tests to see if the drawing area of the theme part is partially transparent.
		/// </summary>
		/// <returns>If the drawing area of the theme part is partially transparent, the return value is true; otherwise, if the drawing area of the theme part is completely transparent or opaque or if the part is not defined in the current theme, the return value is false.</returns>
		public override bool IsBackgroundPartiallyTransparent()
		{
			// No Graphics and no bounds are involved; the answer applies to the current State
			// only.
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			bool Output = XPThemes.IsThemeBackgroundPartiallyTransparent(ThemeData, DropDownPart, (int)PState);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// Describes an operation that tests if the underlying theme data of the given part and state is defined.
		/// </summary>
		/// <returns>If the underlying theme data of the given part and state is defined, the return value is true; otherwise returns false.</returns>
		public override bool IsDefined()
		{
			// Only the current State is tested. Another state of the same part may be defined even
			// when this returns false.
			IntPtr ThemeData = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
			bool Output = XPThemes.IsThemePartDefined(ThemeData, DropDownPart, (int)PState);
			XPThemes.CloseThemeData(ThemeData);
			return Output;
		}

		/// <summary>
		/// This class is nested so it can read the private PState of its owner. It keeps a
		/// reference to the owner, not a copy of its values. Each colour lookup therefore uses the
		/// owner's State and window handle as they are at the moment of the call, not as they were
		/// when this object was built.
		/// </summary>
		private class XPDropDownButtonColors : XPAppearanceColors
		{
			private XPDropDownButtonAppearance Appearance;

			public XPDropDownButtonColors(XPDropDownButtonAppearance appearance)
			{
				Appearance = appearance;
			}

			/// <summary>
			/// The native method that makes the DLL export calls in XPThemes.cs to get the different colors of the theme based upon the enumerated constants in XPThemes.cs.
			/// </summary>
			/// <param name="colorType">An enumerated <see cref="Draterio.Windows.Forms.EntryLib.v1.XPAppearanceColors.XPPartColors"/> constant that selects a property for a given <see cref="System.Drawing.Color"/>.</param>
			/// <returns>A <see cref="System.Drawing.Color"/> value that represents the current color of a chosen color type.</returns>
			protected internal override Color GetThemeColor(XPPartColors colorType)
			{
				IntPtr ThemeData = XPThemes.OpenThemeData(Appearance.PWindowHandle, XPControlClasses.COMBOBOX_CLASS);
				// State is read from the owning appearance on every call. After State changes on
				// the appearance, the next colour returned follows the new state without
				// rebuilding this object.
				Color Output = XPThemes.GetThemeColor(ThemeData, DropDownPart, (int)Appearance.PState, (int)colorType);
				XPThemes.CloseThemeData(ThemeData);
				return Output;
			}
		}
	}
}
