/*
 * Draws and queries the visual-styles theme part for a toolbar split button in the state held by
 * State. Every operation opens theme data for the toolbar class on PWindowHandle, makes one
 * XPThemes call with the split-button part and the current state, and closes the handle before
 * returning, so no theme handle is kept between calls. The nested colours class reads its owner's
 * fields at call time, so colour lookups follow later changes to State and the window handle. When
 * no bounds are given, they default to 75 by 23.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal class XPToolBarSplitButtonAppearance : XPIncludeTextAppearance
	{
		/// <summary>
		/// The colours object gets a reference back to this instance instead of copies of its
		/// fields.
		/// </summary>
		public XPToolBarSplitButtonAppearance(Rectangle bounds)
		{
			this.PBounds = bounds;
			this.PColors = new XPToolBarSplitButtonColors(this);
		}

		public XPToolBarSplitButtonAppearance()
		{
			this.PBounds = new Rectangle(0, 0, 75, 23);
			this.PColors = new XPToolBarSplitButtonColors(this);
		}

		public override string ControlClass {
			get {
				return XPControlClasses.TOOLBAR_CLASS;
			}
		}

		/// <summary>
		/// Each theme call casts this to int as the theme state id. Until it is set it holds the
		/// enum's zero value.
		/// </summary>
		XPToolBarSplitButtonStates PState;
		public virtual XPToolBarSplitButtonStates State {
			get {
				return this.PState;
			}
			set {
				this.PState = value;
			}
		}

		XPToolBarSplitButtonColors PColors;
		public override XPAppearanceColors Colors {
			get {
				return this.PColors;
			}
		}

		/// <summary>
		/// Gives theme colours for the split button by reading through the owning appearance.
		/// </summary>
		private class XPToolBarSplitButtonColors : XPAppearanceColors
		{
			private XPToolBarSplitButtonAppearance Appearance;

			public XPToolBarSplitButtonColors(XPToolBarSplitButtonAppearance appearance)
			{
				this.Appearance = appearance;
			}

			protected internal override Color GetThemeColor(XPPartColors colorType)
			{
				// The window handle and state are read from the owner on each lookup, so a colour
				// is always fetched for the owner's current state.
				IntPtr Handle = XPThemes.OpenThemeData(Appearance.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
				// colorType is passed as the numeric theme property id.
				Color Color = XPThemes.GetThemeColor(Handle, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)Appearance.PState, (int)colorType);
				XPThemes.CloseThemeData(Handle);
				return Color;
			}
		}

		public override void DrawBackground(System.Drawing.Graphics graphics, Rectangle clipRect)
		{
			// A null Graphics throws before any theme handle is opened.
			if (graphics == null)
				throw new ArgumentNullException();

			// The non-short-circuit | tests both sides but gives the same result as ||. Empty
			// bounds or an empty clip draw nothing and open no handle.
			if (this.PBounds.Width == 0 | this.PBounds.Height == 0)
				return;
			if (clipRect.Width == 0 | clipRect.Height == 0)
				return;

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			XPThemes.DrawThemeBackground(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, this.PBounds, clipRect);
			XPThemes.CloseThemeData(Handle);
		}

		/// <summary>
		/// This matches the overload above but passes opts through to DrawThemeBackgroundEx.
		/// </summary>
		public override void DrawBackground(System.Drawing.Graphics graphics, Rectangle clipRect, XPDrawBgOpts opts)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			if (this.PBounds.Width == 0 | this.PBounds.Height == 0)
				return;
			if (clipRect.Width == 0 | clipRect.Height == 0)
				return;

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			XPThemes.DrawThemeBackgroundEx(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, this.PBounds, clipRect, opts);
			XPThemes.CloseThemeData(Handle);
		}

		public override void DrawImage(System.Drawing.Graphics graphics, Rectangle imgRect)
		{
			if (graphics == null)
				throw new ArgumentNullException();
			// An image is required, and its size sets both the bitmap copy and the image list.
			if (this.PImage == null)
				throw new ArgumentNullException();

			Bitmap Bmp = new Bitmap(this.PImage, new Size(this.PImage.Width, this.PImage.Height));
			IntPtr ImgList = XPThemes.CreateImageList(this.PImage.Width, this.PImage.Height, 0x20);
			XPThemes.AddToImageList(ImgList, Bmp.GetHbitmap());

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			// Index 0 is the only image added to the list above.
			XPThemes.DrawThemeIcon(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, imgRect, ImgList, 0);
			XPThemes.CloseThemeData(Handle);
			// The theme handle is closed first, then the image list is destroyed and the bitmap
			// copy disposed.
			XPThemes.DestroyImageList(ImgList);
			Bmp.Dispose();
		}

		public override void DrawText(Graphics graphics, Rectangle textRect, XPStringFormat strFormat, bool enabled)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			// Only the bounds are checked here; an empty textRect is still passed to the theme
			// call.
			if (this.PBounds.Width == 0 || this.PBounds.Height == 0)
				return;

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			XPThemes.DrawThemeText(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, textRect, this.PText, strFormat.GetHashCode(), enabled);
			XPThemes.CloseThemeData(Handle);
		}

		public override Rectangle DrawEdge(Graphics graphics, XPEdges edge, XPEdgeFlags edgeFlags)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			if (this.PBounds.Width == 0 || this.PBounds.Height == 0)
				return Rectangle.Empty;

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Rectangle Rect = XPThemes.DrawThemeEdge(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, this.PBounds, (uint)edge, (uint)edgeFlags);
			XPThemes.CloseThemeData(Handle);
			return Rect;
		}

		public override Rectangle GetBackgroundContentRect(Graphics graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			if (this.PBounds.Width == 0 | this.PBounds.Height == 0)
				return Rectangle.Empty;

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			// The content rectangle is measured from the stored bounds, not from a caller's
			// rectangle.
			Rectangle Rect = XPThemes.GetThemeBackgroundContentRect(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, this.PBounds);
			XPThemes.CloseThemeData(Handle);
			return Rect;
		}

		public override Rectangle GetBackgroundExtent(Graphics graphics, Rectangle contentRect)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			// This has no bounds check, because the extent is computed only from the given
			// contentRect.
			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Rectangle Rect = XPThemes.GetThemeBackgroundExtent(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, contentRect);
			XPThemes.CloseThemeData(Handle);
			return Rect;
		}

		public override Region GetBackgroundRegion(Graphics graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			if (this.PBounds.Width == 0 || this.PBounds.Height == 0)
				return null;

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Region Region = XPThemes.GetThemeBackgroundRegion(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, this.PBounds);
			XPThemes.CloseThemeData(Handle);
			return Region;
		}

		internal override bool GetThemeBool(XPBoolProperty boolProperty)
		{
			// Property queries like this one need no Graphics and skip the bounds check.
			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			bool B = XPThemes.GetThemeBool(Handle, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, boolProperty);
			XPThemes.CloseThemeData(Handle);
			return B;
		}

		internal override int GetThemeEnumValue(XPEnumProperty enumProperty)
		{
			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			int I = XPThemes.GetThemeEnumValue(Handle, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, enumProperty);
			XPThemes.CloseThemeData(Handle);
			return I;
		}

		internal override string GetThemeFilename(XPFilenameProperty filenameProperty)
		{
			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			string S = XPThemes.GetThemeFilename(Handle, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, (int)filenameProperty);
			XPThemes.CloseThemeData(Handle);
			return S;
		}

		internal override Font GetThemeFont(Graphics graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			// The font property id is fixed in code, so callers cannot choose which theme font is
			// read.
			Font Font = XPThemes.GetThemeFont(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, 2601);
			XPThemes.CloseThemeData(Handle);
			return Font;
		}

		internal override int GetThemeInt(XPIntProperty intProperty)
		{
			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			int I = XPThemes.GetThemeInt(Handle, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, (int)intProperty);
			XPThemes.CloseThemeData(Handle);
			return I;
		}

		internal override Margins GetThemeMargins(Graphics graphics, Rectangle rect, XPMarginsProperty marginsProperty)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Margins Margins = XPThemes.GetThemeMargins(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, (int)marginsProperty, rect);
			XPThemes.CloseThemeData(Handle);
			return Margins;
		}

		internal override Point GetThemePosition(XPPointProperty pointProperty)
		{
			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Point Point = XPThemes.GetThemePosition(Handle, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, (int)pointProperty);
			XPThemes.CloseThemeData(Handle);
			return Point;
		}

		internal override string GetThemeString()
		{
			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			// As with GetThemeFont, the string property id is fixed in code, not supplied by the
			// caller.
			string S = XPThemes.GetThemeString(Handle, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, 3201);
			XPThemes.CloseThemeData(Handle);
			return S;
		}

		public override Size GetThemeSize(Graphics graphics, XPSizeType sizeType)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			if (this.PBounds.Width == 0 | this.PBounds.Height == 0)
				return System.Drawing.Size.Empty;

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Size Size = XPThemes.GetThemePartSize(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, this.PBounds, sizeType);
			XPThemes.CloseThemeData(Handle);
			return Size;
		}

		public override Rectangle GetTextExtent(Graphics graphics, string text, XPStringFormat strFormat, Rectangle rect)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			Rectangle Rect = XPThemes.GetThemeTextExtent(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, text, strFormat.GetHashCode(), rect);
			XPThemes.CloseThemeData(Handle);
			return Rect;
		}

		public override XPTextMetric GetTextMetrics(Graphics graphics)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			XPTextMetric TextMetric = new XPTextMetric(XPThemes.GetThemeTextMetrics(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState));
			XPThemes.CloseThemeData(Handle);
			return TextMetric;
		}

		public override XPHitTestBgReturnOpts HitTestThemeBackground(Graphics graphics, XPHitTestBgOpts opts, Rectangle rect, Region region, Point point)
		{
			if (graphics == null)
				throw new ArgumentNullException();

			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			// The hit test uses the caller's rect and region, not the stored bounds.
			XPHitTestBgReturnOpts ReturnOpts = XPThemes.HitTestThemeBackground(Handle, graphics, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState, opts, rect, region, point);
			XPThemes.CloseThemeData(Handle);
			return ReturnOpts;
		}

		public override bool IsBackgroundPartiallyTransparent()
		{
			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			// This has no bounds check, so the answer depends only on the part and the current
			// state.
			bool B = XPThemes.IsThemeBackgroundPartiallyTransparent(Handle, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState);
			XPThemes.CloseThemeData(Handle);
			return B;
		}

		public override bool IsDefined()
		{
			IntPtr Handle = XPThemes.OpenThemeData(this.PWindowHandle, XPControlClasses.TOOLBAR_CLASS);
			bool B = XPThemes.IsThemePartDefined(Handle, (int)XPTOOLBARPARTS.TP_SPLITBUTTON, (int)this.PState);
			XPThemes.CloseThemeData(Handle);
			return B;
		}
	}
}
