/*
 * Wraps the visual-styles drawing and query calls for the down arrow of a spin control, passing
 * the spin class, the SPIN_DOWN part and the current State. Each drawing or query method opens a
 * theme handle for PWindowHandle, makes one XPThemes call, then closes the handle before
 * returning, so no handle outlives a call. State is plain mutable data that the caller sets before
 * drawing. The nested colors object reads it at lookup time, so colors follow the latest state.
 * Empty bounds or clip rectangles cut most drawing and size methods short.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Draterio.Windows.Forms.EntryLib.v1 {
	internal class XPSpinDownAppearance:XPAppearance {
		/// <summary>
		/// Current visual state, cast to int as the theme state id in every XPThemes call; it keeps
		/// the enum's zero value until set.
		/// </summary>
		private XPSpinDownStates PState;

		/// <summary>
		/// Created once per instance and bound to this appearance, so Colors returns the same
		/// object on each call.
		/// </summary>
		private XPSpinDownColors PColors;
		
		/// <summary>
		/// Bounds are stored as given; a zero width or height later makes the drawing methods
		/// return without drawing.
		/// </summary>
		public XPSpinDownAppearance(Rectangle bounds) {
			PBounds = bounds;
			PColors = new XPSpinDownColors(this);
		}

		/// <summary>
		/// Without bounds, a 75 by 23 rectangle at the origin is used.
		/// </summary>
		public XPSpinDownAppearance() {
			PBounds = new Rectangle(0, 0, 75, 23);
			PColors = new XPSpinDownColors(this);
		}	
	
		public override string ControlClass {
			get { 
				return XPControlClasses.SPIN_CLASS;
			}
		}		

		public virtual XPSpinDownStates State {
			get { 
				return PState;
			}
			set { 
				PState = value;
			}
		}

		public override XPAppearanceColors Colors {
			get { 
				return PColors;
			}
		}

		/// <summary>
		/// Returns early when either the part bounds or the clip rectangle has zero width or
		/// height; otherwise the themed part is painted within PBounds, limited to clipRect.
		/// </summary>
		public override void DrawBackground(Graphics graphics, Rectangle clipRect) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0)) 
				return;

			if((clipRect.Width == 0) || (clipRect.Height == 0)) 
				return;
		
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		
			XPThemes.DrawThemeBackground(hTheme, graphics, (int)XPSpinParts.SPIN_DOWN,
				(int)PState, PBounds, clipRect);					
			XPThemes.CloseThemeData(hTheme);
		}

		/// <summary>
		/// Same guards as the plain overload, with opts passed through to the extended drawing
		/// call.
		/// </summary>
		public override void DrawBackground(Graphics graphics, Rectangle clipRect, 
			XPDrawBgOpts opts) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0)) 
				return;

			if((clipRect.Width == 0) || (clipRect.Height == 0)) 
				return;
		
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		
			XPThemes.DrawThemeBackgroundEx(hTheme, graphics, (int)XPSpinParts.SPIN_DOWN,
				(int)PState, PBounds, clipRect, opts);					
			XPThemes.CloseThemeData(hTheme);
		}

		/// <summary>
		/// PImage is required here; a null graphics or a null image both raise
		/// ArgumentNullException with no parameter name.
		/// </summary>
		public override void DrawImage(Graphics graphics, Rectangle imgRect) {
			if(graphics == null)
				throw new ArgumentNullException();

			if(PImage == null)
				throw new ArgumentNullException();

			// A same-size Bitmap copy is made so its HBITMAP can be added to a 32-bit colour image
			// list; the icon is then drawn from index 0 of that single-image list.
			Bitmap srcBitmap = new Bitmap(PImage,
				new Size(PImage.Width, PImage.Height));

			IntPtr hImageList = XPThemes.CreateImageList(PImage.Width, PImage.Height,
				XPThemes.ILC_COLOR32);
			XPThemes.AddToImageList(hImageList, srcBitmap.GetHbitmap());
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);	

			XPThemes.DrawThemeIcon(hTheme, graphics, 
				(int)XPSpinParts.SPIN_DOWN,
				(int)PState, imgRect, hImageList, 0);

			// After drawing, the theme handle is closed, then the image list is destroyed and the
			// bitmap copy disposed.
			XPThemes.CloseThemeData(hTheme);	
			XPThemes.DestroyImageList(hImageList);

			srcBitmap.Dispose();
		}

		/// <summary>
		/// Returns Rectangle.Empty for empty bounds without opening a theme; otherwise returns the
		/// rectangle reported by the edge-drawing call.
		/// </summary>
		public override Rectangle DrawEdge(Graphics graphics, 
			XPEdges edge, 
			XPEdgeFlags edgeFlags) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0)) 
				return Rectangle.Empty;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		
			
			Rectangle destRect = XPThemes.DrawThemeEdge(hTheme, graphics,
				(int)XPSpinParts.SPIN_DOWN, (int)PState,
				PBounds, (uint)edge, (uint)edgeFlags);		

			XPThemes.CloseThemeData(hTheme);
			
			return destRect;
		}

		/// <summary>
		/// The content area inside PBounds for the current state; empty bounds give
		/// Rectangle.Empty.
		/// </summary>
		public override Rectangle GetBackgroundContentRect(Graphics graphics) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return Rectangle.Empty;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);			
			
			Rectangle contentRect = XPThemes.GetThemeBackgroundContentRect(hTheme, 
				graphics, (int)XPSpinParts.SPIN_DOWN,
				(int)PState, PBounds);

			XPThemes.CloseThemeData(hTheme);
			return contentRect;
		}
		
		/// <summary>
		/// There is no bounds check because the extent is computed from the caller's contentRect,
		/// not PBounds, so it works even before bounds are meaningful.
		/// </summary>
		public override Rectangle GetBackgroundExtent(Graphics graphics, Rectangle contentRect) {
			if(graphics == null)
				throw new ArgumentNullException();

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);			
			
			Rectangle bgRect = XPThemes.GetThemeBackgroundExtent(hTheme, graphics,
				(int)XPSpinParts.SPIN_DOWN, (int)PState, contentRect);

			XPThemes.CloseThemeData(hTheme);
			return bgRect;			
		}

		/// <summary>
		/// Callers must expect null, not an empty Region, when bounds are empty.
		/// </summary>
		public override Region GetBackgroundRegion(Graphics graphics) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0)) 
				return null;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);

			Region bgRegion = XPThemes.GetThemeBackgroundRegion(hTheme, graphics,
				(int)XPSpinParts.SPIN_DOWN, (int)PState, PBounds);

			XPThemes.CloseThemeData(hTheme);
			return bgRegion;			
		}

		internal override bool GetThemeBool(XPBoolProperty boolProperty) {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		

			bool themeBool = XPThemes.GetThemeBool(hTheme, (int)XPSpinParts.SPIN_DOWN,
				(int)PState, boolProperty);

			XPThemes.CloseThemeData(hTheme);
			return themeBool;			
		}

		internal override int GetThemeEnumValue(XPEnumProperty enumProperty) {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		

			int themeEnum = XPThemes.GetThemeEnumValue(hTheme, (int)XPSpinParts.SPIN_DOWN,
				(int)PState, enumProperty);

			XPThemes.CloseThemeData(hTheme);
			return themeEnum;			
		}

		internal override string GetThemeFilename(XPFilenameProperty filenameProperty) {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		

			string themeFilename = XPThemes.GetThemeFilename(hTheme, 
				(int)XPSpinParts.SPIN_DOWN, (int)PState, (int)filenameProperty);

			XPThemes.CloseThemeData(hTheme);
			return themeFilename;			
		}

		/// <summary>
		/// The font property is fixed to TMT_FONT; only the graphics and the current state vary.
		/// </summary>
		internal override Font GetThemeFont(Graphics graphics) {
			if(graphics == null)
				throw new ArgumentNullException();

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		

			Font themeFont = XPThemes.GetThemeFont(hTheme, graphics, 
				(int)XPSpinParts.SPIN_DOWN, (int)PState, (int)XPFontProperty.TMT_FONT);

			XPThemes.CloseThemeData(hTheme);
			return themeFont;			
		}

		internal override int GetThemeInt(XPIntProperty intProperty) {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		

			int themeInt = XPThemes.GetThemeInt(hTheme, (int)XPSpinParts.SPIN_DOWN,
				(int)PState, (int)intProperty);

			XPThemes.CloseThemeData(hTheme);
			return themeInt;			
		}

		internal override Margins GetThemeMargins(Graphics graphics, Rectangle rect, 
			XPMarginsProperty marginsProperty) {
			if(graphics == null)
				throw new ArgumentNullException();

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		

			Margins themeMargins = XPThemes.GetThemeMargins(hTheme, graphics,
				(int)XPSpinParts.SPIN_DOWN, (int)PState, 
				(int)marginsProperty, rect);

			XPThemes.CloseThemeData(hTheme);
			return themeMargins;
		}

		internal override Point GetThemePosition(XPPointProperty pointProperty) {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		

			Point themePoint = XPThemes.GetThemePosition(hTheme,
				(int)XPSpinParts.SPIN_DOWN, (int)PState,
				(int)pointProperty);

			XPThemes.CloseThemeData(hTheme);
			return themePoint;
		}

		/// <summary>
		/// Always asks for the TMT_TEXT string property of the part in its current state.
		/// </summary>
		internal override string GetThemeString() {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		

			string themeStr = XPThemes.GetThemeString(hTheme, 
				(int)XPSpinParts.SPIN_DOWN, (int)PState, (int)XPStringProperty.TMT_TEXT);

			XPThemes.CloseThemeData(hTheme);
			return themeStr;
		}

		/// <summary>
		/// Empty bounds yield Size.Empty; otherwise sizeType selects which part size the theme
		/// reports for PBounds.
		/// </summary>
		public override Size GetThemeSize(Graphics graphics, XPSizeType sizeType) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0)) 
				return Size.Empty;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);		

			Size themeSize = XPThemes.GetThemePartSize(hTheme, graphics,
				(int)XPSpinParts.SPIN_DOWN, (int)PState,
				PBounds, sizeType);

			XPThemes.CloseThemeData(hTheme);
			return themeSize;
		}

		/// <summary>
		/// The raw metrics from the theme call are wrapped in an XPTextMetric before the handle is
		/// closed.
		/// </summary>
		public override XPTextMetric GetTextMetrics(Graphics graphics) {
			if(graphics == null)
				throw new ArgumentNullException();

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);
			
			XPTextMetric themeTextMetric = new XPTextMetric(XPThemes.GetThemeTextMetrics(
				hTheme, graphics, (int)XPSpinParts.SPIN_DOWN, (int)PState));

			XPThemes.CloseThemeData(hTheme);
			return themeTextMetric;
		}

		/// <summary>
		/// Unlike the drawing methods, this checks only graphics; the rect, region and point are
		/// passed through unchanged.
		/// </summary>
		public override XPHitTestBgReturnOpts HitTestThemeBackground(Graphics graphics,
		XPHitTestBgOpts opts, Rectangle rect, Region region, Point point) {
			if(graphics == null)
				throw new ArgumentNullException();

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);

			XPHitTestBgReturnOpts returnOpts = XPThemes.HitTestThemeBackground(
				hTheme, graphics, (int)XPSpinParts.SPIN_DOWN,
				(int)PState, opts, rect, region, point);

			XPThemes.CloseThemeData(hTheme);
			return returnOpts;			
		}
	
		public override bool IsBackgroundPartiallyTransparent() {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.SPIN_CLASS);

			bool isBgPartiallyTransparent = XPThemes.IsThemeBackgroundPartiallyTransparent(
				hTheme, (int)XPSpinParts.SPIN_DOWN, (int)PState);

			XPThemes.CloseThemeData(hTheme);
			return isBgPartiallyTransparent;
		}

		/// <summary>
		/// The definition check uses the current State, so its answer is tied to whatever state was
		/// last assigned.
		/// </summary>
		public override bool IsDefined() {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, 
				XPControlClasses.SPIN_CLASS);
			
			bool isDefined = XPThemes.IsThemePartDefined(hTheme,
				(int)XPSpinParts.SPIN_DOWN,	
				(int)PState);

			XPThemes.CloseThemeData(hTheme);
			return isDefined;			
		}

		/// <summary>
		/// Colour lookups go through the owning appearance, so they use its window handle and state
		/// at the moment of the call.
		/// </summary>
		private class XPSpinDownColors:XPAppearanceColors {

			private XPSpinDownAppearance Appearance;

			public XPSpinDownColors(XPSpinDownAppearance appearance) {
				Appearance = appearance;
			}

			/// <summary>
			/// Opens and closes its own theme handle for each lookup, and the colorType value
			/// becomes the theme property id.
			/// </summary>
			protected internal override Color GetThemeColor(XPPartColors colorType) {
				IntPtr hTheme = XPThemes.OpenThemeData(Appearance.PWindowHandle,
					XPControlClasses.SPIN_CLASS);
			
				Color themeColor = XPThemes.GetThemeColor(hTheme,
					(int)XPSpinParts.SPIN_DOWN, 
					(int)Appearance.PState, (int)colorType);

				XPThemes.CloseThemeData(hTheme);
				return themeColor;
			}	
		}
	}
}
