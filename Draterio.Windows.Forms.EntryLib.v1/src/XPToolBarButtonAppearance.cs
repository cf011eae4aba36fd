/*
 * Draws a toolbar button in the current visual-style theme and reads that button's theme metrics,
 * colors and properties. XPIncludeTextAppearance adds a text string and DrawText shortcuts on top
 * of XPAppearance. XPToolBarButtonAppearance does the work: each method opens theme data for the
 * inherited window handle and the toolbar class, makes one XPThemes call for part TP_BUTTON with
 * the current State as the state id, then closes the handle. No theme handle is cached between
 * calls. XPAppearanceColors turns each color property into a theme color id. The nested colors
 * class reads the owner's handle and state on every call, so colors follow later State changes.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	#region XPIncludeTextAppearance Class

	/// <summary>
	/// Base for appearances that also render a text string; subclasses supply the theme-aware
	/// drawing and measuring.
	/// </summary>
	internal abstract class XPIncludeTextAppearance : XPAppearance
	{
		#region Private Member Declarations

		/// <summary>
		/// Backing store for Text; subclasses read it directly when drawing.
		/// </summary>
		protected string PText;

		#endregion
        
		#region XPIncludeTextAppearance Abstract Methods 

		/// <summary>
		/// Overload that takes an explicit enabled flag; the convenience overloads below all funnel
		/// into it.
		/// </summary>
		public abstract void DrawText(System.Drawing.Graphics graphics, Rectangle textRect, XPStringFormat strFormat, bool enabled);
		public abstract Rectangle GetTextExtent(System.Drawing.Graphics graphics, string text, XPStringFormat strFormat, Rectangle rect);

		#endregion

		#region XPIncludeTextAppearance Properties

		public virtual string Text
		{
			get
			{
				return this.PText;
			}
			set
			{
				this.PText = value;
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Draws the Text.
		/// </summary>
		/// <param name="graphics">The Graphics object.</param>
		/// <param name="textRect">The Rectangle in which the Text will be drawn.</param>
		/// <param name="strFormat">The XPStringFormat object.</param>
		public virtual void DrawText(System.Drawing.Graphics graphics, Rectangle textRect, XPStringFormat strFormat)
		{
			// Defaults to enabled, so callers wanting a disabled look must use the four-argument
			// overload.
			this.DrawText(graphics, textRect, strFormat, true);
		}

		/// <summary>
		/// Draws the Text.
		/// </summary>
		/// <param name="graphics">The Graphics object.</param>
		/// <param name="textRect">The Rectangle in which the Text will be drawn.</param>
		public virtual void DrawText(System.Drawing.Graphics graphics, Rectangle textRect)
		{
			// A new XPStringFormat is built on every call, so per-call format changes need the
			// three-argument overload.
			this.DrawText(graphics, textRect, new XPStringFormat(), true);
		}
		#endregion
	}
	#endregion

	#region XPToolBarButtonAppearance Class

	/// <summary>
	/// Toolbar-button appearance: every query uses part TP_BUTTON and converts State to the theme
	/// state id, so setting State before drawing selects the visual variant.
	/// </summary>
	internal class XPToolBarButtonAppearance : XPIncludeTextAppearance
	{
		#region Private Member Declarations

		/// <summary>
		/// Current button state; read by every theme call and by the nested colors object.
		/// </summary>
		private XPToolBarButtonStates     PState;
		/// <summary>
		/// Created once per instance and bound to this instance, so its colors always reflect this
		/// object's current state and window handle.
		/// </summary>
		private XPToolBarButtonColors     PColors;

		#endregion

		#region Constructor

		/// <summary>
		/// Uses the given bounds as the rectangle for background, edge, region and size queries.
		/// </summary>
		public XPToolBarButtonAppearance(Rectangle bounds)
		{
			this.PBounds    = bounds;
			this.PColors = new XPToolBarButtonColors(this);
		}

		public XPToolBarButtonAppearance()
		{
			// Without explicit bounds a 75 by 23 pixel rectangle is used, so size-dependent calls
			// still get non-empty bounds.
			this.PBounds = new Rectangle(0, 0, 75, 23);
			this.PColors = new XPToolBarButtonColors(this);
		}

		#endregion

		#region XPToolBarButtonAppearance Properties

		/// <summary>
		/// Identifies the theme class this appearance opens for every call.
		/// </summary>
		public override string ControlClass
		{
			get
			{
				return XPControlClasses.TOOLBAR_CLASS;
			}
		}

		/// <summary>
		/// Not validated; whatever value is set is passed to the theme functions as the state id.
		/// </summary>
		public virtual XPToolBarButtonStates State
		{
			get
			{
				return this.PState;
			}
			set
			{
				this.PState = value;
			}
		}

		/// <summary>
		/// Exposed as the base type; callers read color properties, each of which queries the theme
		/// live.
		/// </summary>
		public override XPAppearanceColors Colors
		{
			get
			{
				return this.PColors;
			}
		}
		#endregion
		
		#region XPToolBarButtonAppearance Methods

		/// <summary>
		/// Paints the button background within PBounds, clipped to clipRect.
		/// </summary>
		public override void DrawBackground(System.Drawing.Graphics graphics, Rectangle clipRect) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			// Zero-sized bounds mean nothing to paint, so the method returns before any theme
			// handle is opened.
			if (PBounds.Width == 0 || this.PBounds.Height == 0) 
			{
				return;
			}
			// An empty clip also draws nothing; for example a 0 by 20 clip returns here.
			if (clipRect.Width == 0 || clipRect.Height == 0) 
			{
				return;
			}
			// The handle is opened per call and closed right after drawing, so no theme handle
			// outlives the call.
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			XPThemes.DrawThemeBackground(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, Convert.ToInt32(this.PState), this.PBounds, clipRect);
			XPThemes.CloseThemeData(hTheme);			
		}
		
		/// <summary>
		/// Same guards as the two-argument overload, but forwards the extra options to the extended
		/// background call.
		/// </summary>
		public override void DrawBackground(System.Drawing.Graphics graphics, Rectangle clipRect, XPDrawBgOpts opts) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			if (PBounds.Width == 0 || this.PBounds.Height == 0) 
			{
				return;
			}
			if (clipRect.Width == 0 || clipRect.Height == 0) 
			{
				return;
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			XPThemes.DrawThemeBackgroundEx(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, Convert.ToInt32(this.PState), this.PBounds, clipRect, opts);
			XPThemes.CloseThemeData(hTheme);
		}
		
		/// <summary>
		/// Draws the appearance image as a themed icon inside imgRect.
		/// </summary>
		public override void DrawImage(System.Drawing.Graphics graphics, Rectangle imgRect) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			// Unlike the bounds checks elsewhere, a missing image throws instead of silently
			// returning.
			if (this.PImage == null) 
			{
				throw new ArgumentNullException();
			}
			// Copies the image at its own size so the source image is not handed to the image list
			// directly.
			Bitmap myimg = new Bitmap(this.PImage, new Size(this.PImage.Width, this.PImage.Height));
			// The list is sized to the image and uses 32-bit color; the single added bitmap is
			// drawn as index 0 below.
			IntPtr myhImageList = XPThemes.CreateImageList(this.PImage.Width, this.PImage.Height, XPThemes.ILC_COLOR32);
			XPThemes.AddToImageList(myhImageList, myimg.GetHbitmap());
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			XPThemes.DrawThemeIcon(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), imgRect, myhImageList, 0);
			XPThemes.CloseThemeData(hTheme);
			// The image list and the bitmap copy are released only after the icon has been drawn.
			XPThemes.DestroyImageList(myhImageList);
			myimg.Dispose();
		}
		
		/// <summary>
		/// Draws the stored Text, not any string passed in, inside textRect using the button's
		/// theme font and colors for the current state.
		/// </summary>
		public override void DrawText(System.Drawing.Graphics graphics, Rectangle textRect, XPStringFormat strFormat, bool enabled) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			// Returns with nothing drawn when the bounds are empty, even though the text itself
			// goes into textRect.
			if (PBounds.Width == 0 || this.PBounds.Height == 0) 
			{
				return;
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			XPThemes.DrawThemeText(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), textRect, this.PText, strFormat.GetHashCode(), enabled);
			XPThemes.CloseThemeData(hTheme);
		}
		
		/// <summary>
		/// Draws the requested edge around PBounds and returns the rectangle the theme call
		/// reports.
		/// </summary>
		public override Rectangle DrawEdge(System.Drawing.Graphics graphics, XPEdges edge, XPEdgeFlags edgeFlags) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			if (PBounds.Width == 0 || this.PBounds.Height == 0) 
			{
				// Empty bounds give Rectangle.Empty, so callers can detect that nothing was drawn.
				return Rectangle.Empty;
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Rectangle retVal = XPThemes.DrawThemeEdge(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), this.PBounds, (uint)edge, (uint)edgeFlags);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		/// <summary>
		/// Returns the content area inside PBounds for the current state, or Rectangle.Empty when
		/// the bounds are empty.
		/// </summary>
		public override Rectangle GetBackgroundContentRect(System.Drawing.Graphics graphics) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			if (PBounds.Width == 0 || this.PBounds.Height == 0) 
			{
				return Rectangle.Empty;
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Rectangle retVal = XPThemes.GetThemeBackgroundContentRect(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), this.PBounds);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		/// <summary>
		/// Works from the caller's contentRect rather than PBounds, so it has no empty-bounds
		/// guard.
		/// </summary>
		public override Rectangle GetBackgroundExtent(System.Drawing.Graphics graphics, Rectangle contentRect) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Rectangle retVal = XPThemes.GetThemeBackgroundExtent(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), contentRect);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		/// <summary>
		/// Returns null, not an empty Region, when the bounds have zero size; callers must check
		/// for null.
		/// </summary>
		public override Region GetBackgroundRegion(System.Drawing.Graphics graphics) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			if (PBounds.Width == 0 || this.PBounds.Height == 0) 
			{
				return null;
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Region retVal = XPThemes.GetThemeBackgroundRegion(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), this.PBounds);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		/// <summary>
		/// The property lookups below take no Graphics and have no bounds check; they depend only
		/// on the handle, part and state.
		/// </summary>
		internal override bool GetThemeBool(XPBoolProperty boolProperty) 
		{
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			bool retVal = XPThemes.GetThemeBool(hTheme, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), boolProperty);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		internal override int GetThemeEnumValue(XPEnumProperty enumProperty) 
		{
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			int retVal = XPThemes.GetThemeEnumValue(hTheme, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), enumProperty);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		internal override string GetThemeFilename(XPFilenameProperty filenameProperty) 
		{
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			string retVal =  XPThemes.GetThemeFilename(hTheme, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), (int)filenameProperty);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		/// <summary>
		/// Passes a fixed font property id; the graphics object is needed only by the theme call.
		/// </summary>
		internal override Font GetThemeFont(System.Drawing.Graphics graphics) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Font retVal = XPThemes.GetThemeFont(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), 2601);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		internal override int GetThemeInt(XPIntProperty intProperty) 
		{
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			int retVal = XPThemes.GetThemeInt(hTheme, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), (int)intProperty);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		/// <summary>
		/// Margins are read for the given rect, not PBounds, so empty bounds are not checked here.
		/// </summary>
		internal override System.Drawing.Printing.Margins GetThemeMargins(System.Drawing.Graphics graphics, Rectangle rect, XPMarginsProperty marginsProperty) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			System.Drawing.Printing.Margins retVal = XPThemes.GetThemeMargins(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), (int)marginsProperty, rect);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		internal override Point GetThemePosition(XPPointProperty pointProperty) 
		{
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Point retVal = XPThemes.GetThemePosition(hTheme, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), (int)pointProperty);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		/// <summary>
		/// Uses a fixed string property id rather than one chosen by the caller.
		/// </summary>
		internal override string GetThemeString() 
		{
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			string retVal = XPThemes.GetThemeString(hTheme, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), 3201);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		/// <summary>
		/// Returns Size.Empty for zero-sized bounds; otherwise sizeType selects which part size the
		/// theme reports.
		/// </summary>
		public override Size GetThemeSize(System.Drawing.Graphics graphics, XPSizeType sizeType) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			if (PBounds.Width == 0 || this.PBounds.Height == 0) 
			{
				return Size.Empty;
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Size retVal = XPThemes.GetThemePartSize(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), this.PBounds, sizeType);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		
		/// <summary>
		/// Measures the text passed in, not the stored Text, within rect.
		/// </summary>
		public override Rectangle GetTextExtent(System.Drawing.Graphics graphics, string text, XPStringFormat strFormat, Rectangle rect) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Rectangle retVal = XPThemes.GetThemeTextExtent(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), text, strFormat.GetHashCode(), rect);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		/// <summary>
		/// Wraps the raw text metrics from the theme call in an XPTextMetric.
		/// </summary>
		public override XPTextMetric GetTextMetrics(System.Drawing.Graphics graphics) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			XPTextMetric retVal = new XPTextMetric(XPThemes.GetThemeTextMetrics(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState)));
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		/// <summary>
		/// Tests point against the themed background within rect and region; no bounds guard, since
		/// all geometry comes from the arguments.
		/// </summary>
		public override XPHitTestBgReturnOpts HitTestThemeBackground(System.Drawing.Graphics graphics, XPHitTestBgOpts opts, Rectangle rect, Region region, Point point) 
		{
			if (graphics == null) 
			{
				throw new ArgumentNullException();
			}
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			XPHitTestBgReturnOpts retVal = XPThemes.HitTestThemeBackground(hTheme, graphics, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState), opts, rect, region, point);
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		/// <summary>
		/// Lets callers decide whether the parent must be painted first; the result depends on
		/// State.
		/// </summary>
		public override bool IsBackgroundPartiallyTransparent() 
		{
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			bool retVal = XPThemes.IsThemeBackgroundPartiallyTransparent(hTheme, (int)XPToolBarParts.TP_BUTTON, System.Convert.ToInt32(this.PState));
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		/// <summary>
		/// Reports whether the theme defines the button part for the current state.
		/// </summary>
		public override bool IsDefined() 
		{
			IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			bool retVal = XPThemes.IsThemePartDefined(hTheme, (int)XPToolBarParts.TP_BUTTON, Convert.ToInt32(this.PState));
			XPThemes.CloseThemeData(hTheme);
			return retVal;
		}
		#endregion

		#region Private Classes

		/// <summary>
		/// Color source tied to one toolbar-button appearance; it stores the owner instead of
		/// copying its state.
		/// </summary>
		private class XPToolBarButtonColors : XPAppearanceColors
		{
			#region Private Member Declarations
			/// <summary>
			/// Owner reference; its handle and State are read on every color query.
			/// </summary>
			private XPToolBarButtonAppearance Appearance;
			
			#endregion
			#region Constructor
			
			public XPToolBarButtonColors(XPToolBarButtonAppearance appearance)
			{
				this.Appearance = appearance;
			}
			
			#endregion
			
			#region XpAppearanceColors Methods
			/// <summary>
			/// Opens and closes a theme handle on each color read, so reading several colors in a
			/// row repeats that work.
			/// </summary>
			protected internal override Color GetThemeColor(XPPartColors colorType) 
			{
				IntPtr hTheme = XPThemes.OpenThemeData(this.Appearance.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
				Color retVal = XPThemes.GetThemeColor(hTheme, (int)XPToolBarParts.TP_BUTTON, Convert.ToInt32(this.Appearance.PState), (int)colorType);
				XPThemes.CloseThemeData(hTheme);
				return retVal;
			}
			#endregion

		}
		#endregion
	}
	#endregion

	#region XPAppearanceColors Class
	
	/// <summary>
	/// Base for theme color lookups; each property asks the subclass for one theme color id.
	/// </summary>
	internal abstract class XPAppearanceColors
	{
		#region XpAppearanceColors Colors Enumeration

		/// <summary>
		/// Each value equals an XPThemes color id, so casting a member to int gives the id passed
		/// to the theme call.
		/// </summary>
		protected internal enum XPPartColors
		{
			BorderColor       = XPThemes.TMT_BORDERCOLOR,
			FillColor         = XPThemes.TMT_FILLCOLOR,
			TextColor         = XPThemes.TMT_TEXTCOLOR,
			EdgeLightColor    = XPThemes.TMT_EDGELIGHTCOLOR,
			EdgeHighLightColor = XPThemes.TMT_EDGEHIGHLIGHTCOLOR,
			EdgeShadowColor   = XPThemes.TMT_EDGESHADOWCOLOR,
			EdgeDKShadowColor = XPThemes.TMT_EDGEDKSHADOWCOLOR,
			EdgeFillColor     = XPThemes.TMT_EDGEFILLCOLOR,
			TransparentColor  = XPThemes.TMT_TRANSPARENTCOLOR,
			GradientColor1    = XPThemes.TMT_GRADIENTCOLOR1,
			GradientColor2    = XPThemes.TMT_GRADIENTCOLOR2,
			GradientColor3    = XPThemes.TMT_GRADIENTCOLOR3,
			GradientColor4    = XPThemes.TMT_GRADIENTCOLOR4,
			GradientColor5    = XPThemes.TMT_GRADIENTCOLOR5,
			ShadowColor       = XPThemes.TMT_SHADOWCOLOR,
			GlowColor         = XPThemes.TMT_GLOWCOLOR,
			TextBorderColor   = XPThemes.TMT_TEXTBORDERCOLOR,
			TextShadowColor   = XPThemes.TMT_TEXTSHADOWCOLOR,
			GlyphTextColor    = XPThemes.TMT_GLYPHTEXTCOLOR,
			GlyphTransparentColor = XPThemes.TMT_GLYPHTRANSPARENTCOLOR,
			FillColorHint     = XPThemes.TMT_FILLCOLORHINT,
			BorderColorHint   = XPThemes.TMT_BORDERCOLORHINT,
			AccentColorHint   = XPThemes.TMT_ACCENTCOLORHINT
		}

		#endregion
		
		#region XPAppearanceColors Abstract Methods
		
		/// <summary>
		/// Subclasses resolve a color id for their own part and state.
		/// </summary>
		protected internal abstract Color GetThemeColor(XPPartColors colorType);
		
		#endregion

		#region XPAppearanceColors Properties
		/// <summary>
		/// Every property below follows this pattern and is computed on each read, never cached.
		/// </summary>
		public virtual Color BorderColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.BorderColor);
			}
		}

		public virtual Color FillColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.FillColor);
			}
		}

		public virtual Color TextColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.TextColor);
			}
		}

		public virtual Color EdgeLightColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.EdgeLightColor);
			}
		}

		public virtual Color EdgeHighLightColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.EdgeHighLightColor);
			}
		}

		public virtual Color EdgeShadowColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.EdgeShadowColor);
			}
		}

		public virtual Color EdgeDKShadowColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.EdgeDKShadowColor);
			}
		}

		public virtual Color EdgeFillColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.EdgeFillColor);
			}
		}

		public virtual Color TransparentColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.TransparentColor);
			}
		}

		public virtual Color GradientColor1
		{
			get
			{
				return this.GetThemeColor(XPPartColors.GradientColor1);
			}
		}

		public virtual Color GradientColor2
		{
			get
			{
				return this.GetThemeColor(XPPartColors.GradientColor2);
			}
		}

		public virtual Color GradientColor3
		{
			get
			{
				return this.GetThemeColor(XPPartColors.GradientColor3);
			}
		}

		public virtual Color GradientColor4
		{
			get
			{
				return this.GetThemeColor(XPPartColors.GradientColor4);
			}
		}

		public virtual Color GradientColor5
		{
			get
			{
				return this.GetThemeColor(XPPartColors.GradientColor5);
			}
		}

		public virtual Color ShadowColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.ShadowColor);
			}
		}

		public virtual Color GlowColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.GlowColor);
			}
		}

		public virtual Color TextBorderColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.TextBorderColor);
			}
		}

		public virtual Color TextShadowColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.TextShadowColor);
			}
		}

		public virtual Color GlyphTextColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.GlyphTextColor);
			}
		}

		public virtual Color GlyphTransparentColor
		{
			get
			{
				return this.GetThemeColor(XPPartColors.GlyphTransparentColor);
			}
		}

		public virtual Color FillColorHint
		{
			get
			{
				return this.GetThemeColor(XPPartColors.FillColorHint);
			}
		}
		
		public virtual Color BorderColorHint
		{
			get
			{
				return this.GetThemeColor(XPPartColors.BorderColorHint);
			}
		}
		
		public virtual Color AccentColorHint
		{
			get
			{
				return this.GetThemeColor(XPPartColors.AccentColorHint);
			}
		}
		#endregion
	}
	#endregion
}
