/*
 * Wraps visual-styles calls for the drop-down arrow portion of a toolbar split button; each themed
 * operation uses the toolbar class, the TP_SPLITBUTTONDROPDOWN part and the value of State. Each
 * of those methods opens a theme handle for PWindowHandle, performs one XPThemes call and closes
 * the handle before returning, so nothing is cached between calls. Bounds come from the
 * constructor, with a 75 by 23 default. Callers set State before drawing or querying, and the
 * nested colors class reads it at lookup time. Zero-sized bounds make most drawing and measurement
 * methods return early or return an empty value.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Draterio.Windows.Forms.EntryLib.v1 {
	internal class XPToolBarSplitButtonDropDownAppearance:XPAppearance {
		/// <summary>
		/// Theme state id sent with each call after an int cast; it stays at the enum's zero value
		/// until State is assigned.
		/// </summary>
		private XPToolBarSplitButtonDropDownStates PState;

		/// <summary>
		/// Built once in each constructor with a back-reference to this instance.
		/// </summary>
		private XPToolBarSplitButtonDropDownColors PColors;
		
		/// <summary>
		/// A zero width or height here makes later drawing calls skip painting.
		/// </summary>
		public XPToolBarSplitButtonDropDownAppearance(Rectangle bounds) {
			PBounds = bounds;
			PColors = new XPToolBarSplitButtonDropDownColors(this);
		}

		/// <summary>
		/// Default bounds of 75 by 23 at the origin.
		/// </summary>
		public XPToolBarSplitButtonDropDownAppearance() {
			PBounds = new Rectangle(0, 0, 75, 23);
			PColors = new XPToolBarSplitButtonDropDownColors(this);
		}	
	
		public override string ControlClass {
			get { 
				return XPControlClasses.TOOLBAR_CLASS;
			}
		}		

		/// <summary>
		/// The setter only stores the value and nothing is repainted, so callers must redraw after
		/// changing it.
		/// </summary>
		public virtual XPToolBarSplitButtonDropDownStates State {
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
		/// Either an empty part rectangle or an empty clip rectangle ends the call before a theme
		/// handle is opened.
		/// </summary>
		public override void DrawBackground(Graphics graphics, Rectangle clipRect) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0)) 
				return;

			if((clipRect.Width == 0) || (clipRect.Height == 0)) 
				return;
		
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		
			XPThemes.DrawThemeBackground(hTheme, graphics, (int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN,
				(int)PState, PBounds, clipRect);					
			XPThemes.CloseThemeData(hTheme);
		}

		/// <summary>
		/// opts is forwarded unchanged to the extended background call; the guards match the
		/// two-argument overload.
		/// </summary>
		public override void DrawBackground(Graphics graphics, Rectangle clipRect, 
			XPDrawBgOpts opts) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0)) 
				return;

			if((clipRect.Width == 0) || (clipRect.Height == 0)) 
				return;
		
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		
			XPThemes.DrawThemeBackgroundEx(hTheme, graphics, (int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN,
				(int)PState, PBounds, clipRect, opts);					
			XPThemes.CloseThemeData(hTheme);
		}

		/// <summary>
		/// Drawing an image needs PImage; a null image or a null graphics raises
		/// ArgumentNullException.
		/// </summary>
		public override void DrawImage(Graphics graphics, Rectangle imgRect) {
			if(graphics == null)
				throw new ArgumentNullException();

			if(PImage == null)
				throw new ArgumentNullException();

			// Copies the image to a Bitmap of identical size, adds its HBITMAP to a one-image
			// 32-bit list, and draws entry 0 of that list with the current state.
			Bitmap srcBitmap = new Bitmap(PImage,
				new Size(PImage.Width, PImage.Height));

			IntPtr hImageList = XPThemes.CreateImageList(PImage.Width, PImage.Height,
				XPThemes.ILC_COLOR32);
			XPThemes.AddToImageList(hImageList, srcBitmap.GetHbitmap());
			
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);	

			XPThemes.DrawThemeIcon(hTheme, graphics, 
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN,
				(int)PState, imgRect, hImageList, 0);

			// Clean-up order is the theme handle first, then the image list, then the bitmap copy.
			XPThemes.CloseThemeData(hTheme);	
			XPThemes.DestroyImageList(hImageList);

			srcBitmap.Dispose();
		}

		/// <summary>
		/// With empty bounds, Rectangle.Empty is returned and nothing is drawn; the edge and flag
		/// enums are cast to uint for the call.
		/// </summary>
		public override Rectangle DrawEdge(Graphics graphics, 
			XPEdges edge, 
			XPEdgeFlags edgeFlags) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0)) 
				return Rectangle.Empty;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		
			
			Rectangle destRect = XPThemes.DrawThemeEdge(hTheme, graphics,
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState,
				PBounds, (uint)edge, (uint)edgeFlags);		

			XPThemes.CloseThemeData(hTheme);
			
			return destRect;
		}

		/// <summary>
		/// For zero-height bounds such as (0,0,75,0), this returns Rectangle.Empty rather than
		/// querying the theme.
		/// </summary>
		public override Rectangle GetBackgroundContentRect(Graphics graphics) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0))
				return Rectangle.Empty;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);			
			
			Rectangle contentRect = XPThemes.GetThemeBackgroundContentRect(hTheme, 
				graphics, (int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN,
				(int)PState, PBounds);

			XPThemes.CloseThemeData(hTheme);
			return contentRect;
		}
		
		/// <summary>
		/// Uses only contentRect, so it runs regardless of PBounds; the result is the background
		/// rectangle the theme needs around that content.
		/// </summary>
		public override Rectangle GetBackgroundExtent(Graphics graphics, Rectangle contentRect) {
			if(graphics == null)
				throw new ArgumentNullException();

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);			
			
			Rectangle bgRect = XPThemes.GetThemeBackgroundExtent(hTheme, graphics,
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState, contentRect);

			XPThemes.CloseThemeData(hTheme);
			return bgRect;			
		}

		/// <summary>
		/// Returns null rather than an empty Region for empty bounds, so callers need a null check.
		/// </summary>
		public override Region GetBackgroundRegion(Graphics graphics) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0)) 
				return null;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);

			Region bgRegion = XPThemes.GetThemeBackgroundRegion(hTheme, graphics,
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState, PBounds);

			XPThemes.CloseThemeData(hTheme);
			return bgRegion;			
		}

		/// <summary>
		/// Property queries like this one skip the graphics and bounds checks and depend only on
		/// the handle, the part and the state.
		/// </summary>
		internal override bool GetThemeBool(XPBoolProperty boolProperty) {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		

			bool themeBool = XPThemes.GetThemeBool(hTheme, (int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN,
				(int)PState, boolProperty);

			XPThemes.CloseThemeData(hTheme);
			return themeBool;			
		}

		internal override int GetThemeEnumValue(XPEnumProperty enumProperty) {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		

			int themeEnum = XPThemes.GetThemeEnumValue(hTheme, (int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN,
				(int)PState, enumProperty);

			XPThemes.CloseThemeData(hTheme);
			return themeEnum;			
		}

		internal override string GetThemeFilename(XPFilenameProperty filenameProperty) {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		

			string themeFilename = XPThemes.GetThemeFilename(hTheme, 
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState, (int)filenameProperty);

			XPThemes.CloseThemeData(hTheme);
			return themeFilename;			
		}

		/// <summary>
		/// Font lookups are fixed to the TMT_FONT property.
		/// </summary>
		internal override Font GetThemeFont(Graphics graphics) {
			if(graphics == null)
				throw new ArgumentNullException();

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		

			Font themeFont = XPThemes.GetThemeFont(hTheme, graphics, 
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState, (int)XPFontProperty.TMT_FONT);

			XPThemes.CloseThemeData(hTheme);
			return themeFont;			
		}

		internal override int GetThemeInt(XPIntProperty intProperty) {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		

			int themeInt = XPThemes.GetThemeInt(hTheme, (int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN,
				(int)PState, (int)intProperty);

			XPThemes.CloseThemeData(hTheme);
			return themeInt;			
		}

		/// <summary>
		/// The margins are measured against the caller's rect, not PBounds, so no bounds check is
		/// made.
		/// </summary>
		internal override Margins GetThemeMargins(Graphics graphics, Rectangle rect, 
			XPMarginsProperty marginsProperty) {
			if(graphics == null)
				throw new ArgumentNullException();

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		

			Margins themeMargins = XPThemes.GetThemeMargins(hTheme, graphics,
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState, 
				(int)marginsProperty, rect);

			XPThemes.CloseThemeData(hTheme);
			return themeMargins;
		}

		internal override Point GetThemePosition(XPPointProperty pointProperty) {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		

			Point themePoint = XPThemes.GetThemePosition(hTheme,
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState,
				(int)pointProperty);

			XPThemes.CloseThemeData(hTheme);
			return themePoint;
		}

		/// <summary>
		/// Reads only the TMT_TEXT string property.
		/// </summary>
		internal override string GetThemeString() {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		

			string themeStr = XPThemes.GetThemeString(hTheme, 
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState, (int)XPStringProperty.TMT_TEXT);

			XPThemes.CloseThemeData(hTheme);
			return themeStr;
		}

		/// <summary>
		/// sizeType is passed through to choose which size the theme reports; empty bounds give
		/// Size.Empty without a theme call.
		/// </summary>
		public override Size GetThemeSize(Graphics graphics, XPSizeType sizeType) {
			if(graphics == null)
				throw new ArgumentNullException();

			if((PBounds.Width == 0) || (PBounds.Height == 0)) 
				return Size.Empty;

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);		

			Size themeSize = XPThemes.GetThemePartSize(hTheme, graphics,
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState,
				PBounds, sizeType);

			XPThemes.CloseThemeData(hTheme);
			return themeSize;
		}

		/// <summary>
		/// The theme's text metrics are wrapped in an XPTextMetric for the caller.
		/// </summary>
		public override XPTextMetric GetTextMetrics(Graphics graphics) {
			if(graphics == null)
				throw new ArgumentNullException();

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			
			XPTextMetric themeTextMetric = new XPTextMetric(XPThemes.GetThemeTextMetrics(
				hTheme, graphics, (int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState));

			XPThemes.CloseThemeData(hTheme);
			return themeTextMetric;
		}

		/// <summary>
		/// Only graphics is validated; opts, rect, region and point go to the hit-test call as
		/// given.
		/// </summary>
		public override XPHitTestBgReturnOpts HitTestThemeBackground(Graphics graphics,
		XPHitTestBgOpts opts, Rectangle rect, Region region, Point point) {
			if(graphics == null)
				throw new ArgumentNullException();

			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);

			XPHitTestBgReturnOpts returnOpts = XPThemes.HitTestThemeBackground(
				hTheme, graphics, (int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN,
				(int)PState, opts, rect, region, point);

			XPThemes.CloseThemeData(hTheme);
			return returnOpts;			
		}
	
		/// <summary>
		/// True when the themed background for this part and state lets content beneath it show
		/// through.
		/// </summary>
		public override bool IsBackgroundPartiallyTransparent() {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.TOOLBAR_CLASS);

			bool isBgPartiallyTransparent = XPThemes.IsThemeBackgroundPartiallyTransparent(
				hTheme, (int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, (int)PState);

			XPThemes.CloseThemeData(hTheme);
			return isBgPartiallyTransparent;
		}

		public override bool IsDefined() {
			IntPtr hTheme = XPThemes.OpenThemeData(PWindowHandle, 
				XPControlClasses.TOOLBAR_CLASS);
			
			bool isDefined = XPThemes.IsThemePartDefined(hTheme,
				(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN,	
				(int)PState);

			XPThemes.CloseThemeData(hTheme);
			return isDefined;			
		}

		/// <summary>
		/// Keeps a reference to its appearance instead of copying the state, so each colour query
		/// sees the latest State.
		/// </summary>
		private class XPToolBarSplitButtonDropDownColors:XPAppearanceColors {

			private XPToolBarSplitButtonDropDownAppearance Appearance;

			public XPToolBarSplitButtonDropDownColors(XPToolBarSplitButtonDropDownAppearance appearance) {
				Appearance = appearance;
			}

			/// <summary>
			/// colorType is cast to the theme property id, and the handle is opened and closed
			/// within this single lookup.
			/// </summary>
			protected internal override Color GetThemeColor(XPPartColors colorType) {
				IntPtr hTheme = XPThemes.OpenThemeData(Appearance.PWindowHandle,
					XPControlClasses.TOOLBAR_CLASS);
			
				Color themeColor = XPThemes.GetThemeColor(hTheme,
					(int)XPToolBarParts.TP_SPLITBUTTONDROPDOWN, 
					(int)Appearance.PState, (int)colorType);

				XPThemes.CloseThemeData(hTheme);
				return themeColor;
			}	
		}
	}
}
