/*
 * Draws and measures a push button through the visual-styles theme API. Each theme call opens
 * theme data for the BUTTON class on PWindowHandle, makes one XPThemes call with the push-button
 * part and the current State as the state id, and closes the handle before returning. Bounds,
 * image and text come from the inherited PBounds, PImage and PText. State must be set before
 * drawing, since it selects the themed look. The nested colour class reads State at query time, so
 * colours follow later state changes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    class XPButtonAppearance : XPIncludeTextAppearance
    {
        /// <summary>
        /// Cast to int and passed as the theme state id in every call, so its values must follow
        /// the push-button part's state numbering.
        /// </summary>
        private XPButtonStates PState;
        private XPButtonColors PColors;

        /// <summary>
        /// Colour lookup tied to its owning appearance; it keeps a reference to it rather than a
        /// copy of its state.
        /// </summary>
        private class XPButtonColors : XPAppearanceColors
        {
            private XPButtonAppearance Appearance;
            public XPButtonColors(XPButtonAppearance appearance)
            {
                Appearance = appearance;
            }
            protected internal override Color GetThemeColor(XPPartColors colorType)
            {
                // hwnd holds a theme handle, not a window handle, and it is closed right after the
                // single colour query.
                IntPtr hwnd = XPThemes.OpenThemeData(Appearance.PWindowHandle, XPControlClasses.BUTTON_CLASS);
                Color MyReturnValue = XPThemes.GetThemeColor(hwnd, (int)XPButtonParts.BP_PUSHBUTTON, (int)Appearance.PState, (int)colorType);
                XPThemes.CloseThemeData(hwnd);

                return MyReturnValue;
            }
        }

        public XPButtonAppearance(Rectangle bounds)
        {
            // These bounds become the area used by the drawing and measuring calls that take no
            // rectangle of their own.
            PBounds = bounds;
            PColors = new XPButtonColors(this);
        }

        public XPButtonAppearance()
        {
            // Without given bounds, a button area of 75 by 23 is assumed.
            PBounds = new Rectangle(0, 0, 75, 23);
            PColors = new XPButtonColors(this);
        }

        public override string ControlClass
        {
            get { return XPControlClasses.BUTTON_CLASS; }
        }

        public virtual XPButtonStates State
        {
            get { return PState; }
            set { PState = value; }
        }

        public override XPAppearanceColors Colors
        {
            get { return PColors; }
        }

        /// <summary>
        /// A zero width or height in either the bounds or the clip rectangle returns without
        /// drawing, so the theme API is never called with an empty area; a null Graphics throws
        /// instead.
        /// </summary>
        public override void DrawBackground(Graphics graphics, Rectangle clipRect)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }
            if (PBounds.Width == 0 || PBounds.Height == 0)
            {
                return;
            }
            if (clipRect.Width == 0 || clipRect.Height == 0)
            {
                return;
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            XPThemes.DrawThemeBackground(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, PBounds, clipRect);
            XPThemes.CloseThemeData(hwnd);
        }

        /// <summary>
        /// Same checks as the plain overload, but opts is passed on to DrawThemeBackgroundEx.
        /// </summary>
        public override void DrawBackground(Graphics graphics, Rectangle clipRect, XPDrawBgOpts opts)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }
            if (PBounds.Width == 0 || PBounds.Height == 0)
            {
                return;
            }
            if (clipRect.Width == 0 || clipRect.Height == 0)
            {
                return;
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            XPThemes.DrawThemeBackgroundEx(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, PBounds, clipRect, opts);
            XPThemes.CloseThemeData(hwnd);
        }

        /// <summary>
        /// Here a missing image throws rather than returning quietly, and the bounds are not
        /// checked.
        /// </summary>
        public override void DrawImage(Graphics graphics, Rectangle imgRect)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }
            if (PImage == null)
            {
                throw new ArgumentNullException();
            }

            // The image is copied into a Bitmap at its own size so that an HBITMAP can be taken
            // from it for the image list.
            Bitmap img = new Bitmap(PImage, new Size(PImage.Width, PImage.Height));

            // A 32-bit colour image list sized to the picture holds this single image, which is
            // then drawn as entry 0.
            IntPtr il = XPThemes.CreateImageList(PImage.Width, PImage.Height, XPThemes.ILC_COLOR32);
            XPThemes.AddToImageList(il, img.GetHbitmap());

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            XPThemes.DrawThemeIcon(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, imgRect, il, 0);
            XPThemes.CloseThemeData(hwnd);

            // The image list and the copied bitmap are released once drawing is done.
            XPThemes.DestroyImageList(il);
            img.Dispose();
        }

        /// <summary>
        /// Only the bounds are checked; text goes into textRect, and strFormat is passed as its
        /// hash code for the format value.
        /// </summary>
        public override void DrawText(Graphics graphics, Rectangle textRect, XPStringFormat strFormat, bool enabled)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }
            if (PBounds.Width == 0 || PBounds.Height == 0)
            {
                return;
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            XPThemes.DrawThemeText(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, textRect, PText, strFormat.GetHashCode(), enabled);
            XPThemes.CloseThemeData(hwnd);
        }

        /// <summary>
        /// The edge is drawn around the whole of PBounds; the rectangle returned comes from the
        /// theme call, or is Rectangle.Empty when the bounds have no area.
        /// </summary>
        public override Rectangle DrawEdge(Graphics graphics, XPEdges edge, XPEdgeFlags edgeFlags)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }
            if (PBounds.Width == 0 || PBounds.Height == 0)
            {
                return Rectangle.Empty;
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            Rectangle rectReturn = XPThemes.DrawThemeEdge(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, PBounds, (uint)edge, (uint)edgeFlags);
            XPThemes.CloseThemeData(hwnd);

            return rectReturn;
        }

        /// <summary>
        /// Gives the content area inside the themed background of PBounds, or Rectangle.Empty for
        /// zero-size bounds.
        /// </summary>
        public override Rectangle GetBackgroundContentRect(Graphics graphics)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }
            if (PBounds.Width == 0 || PBounds.Height == 0)
            {
                return Rectangle.Empty;
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            Rectangle rectReturn = XPThemes.GetThemeBackgroundContentRect(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, PBounds);
            XPThemes.CloseThemeData(hwnd);

            return rectReturn;
        }

        /// <summary>
        /// The counterpart of GetBackgroundContentRect: from a content area the theme computes the
        /// full background around it. PBounds is not used, so there is no zero-size check.
        /// </summary>
        public override Rectangle GetBackgroundExtent(Graphics graphics, Rectangle contentRect)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            Rectangle rectReturn = XPThemes.GetThemeBackgroundExtent(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, contentRect);
            XPThemes.CloseThemeData(hwnd);

            return rectReturn;
        }

        /// <summary>
        /// Zero-size bounds return null rather than an empty Region, so callers must test for null
        /// before using the result.
        /// </summary>
        public override Region GetBackgroundRegion(Graphics graphics)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }
            if (PBounds.Width == 0 || PBounds.Height == 0)
            {
                return null;
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            Region regionReturn = XPThemes.GetThemeBackgroundRegion(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, PBounds);
            XPThemes.CloseThemeData(hwnd);

            return regionReturn;
        }

        /// <summary>
        /// These GetTheme queries take no rectangle and check no bounds; each forwards its property
        /// id with the push-button part and the current state.
        /// </summary>
        internal override bool GetThemeBool(XPBoolProperty boolProperty)
        {
            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            bool boolReturn = XPThemes.GetThemeBool(hwnd, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, boolProperty);
            XPThemes.CloseThemeData(hwnd);

            return boolReturn;
        }

        internal override int GetThemeEnumValue(XPEnumProperty enumProperty)
        {
            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            int intReturn = XPThemes.GetThemeEnumValue(hwnd, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, enumProperty);
            XPThemes.CloseThemeData(hwnd);

            return intReturn;
        }

        internal override string GetThemeFilename(XPFilenameProperty filenameProperty)
        {
            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            string stringReturn = XPThemes.GetThemeFilename(hwnd, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, (int)filenameProperty);
            XPThemes.CloseThemeData(hwnd);

            return stringReturn;
        }

        internal override Font GetThemeFont(Graphics graphics)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            // The property id is fixed here, so the caller cannot choose which font property is
            // read.
            Font fontReturn = XPThemes.GetThemeFont(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, 2601);
            XPThemes.CloseThemeData(hwnd);

            return fontReturn;
        }

        internal override int GetThemeInt(XPIntProperty intProperty)
        {
            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            int intReturn = XPThemes.GetThemeInt(hwnd, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, (int)intProperty);
            XPThemes.CloseThemeData(hwnd);

            return intReturn;
        }

        internal override Margins GetThemeMargins(Graphics graphics, Rectangle rect, XPMarginsProperty marginsProperty)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            Margins marginsReturn = XPThemes.GetThemeMargins(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, (int)marginsProperty, rect);
            XPThemes.CloseThemeData(hwnd);

            return marginsReturn;
        }

        internal override Point GetThemePosition(XPPointProperty pointProperty)
        {
            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            Point pointReturn = XPThemes.GetThemePosition(hwnd, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, (int)pointProperty);
            XPThemes.CloseThemeData(hwnd);

            return pointReturn;
        }

        internal override string GetThemeString()
        {
            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            // The property id is fixed here as well; only part and state vary.
            string stringReturn = XPThemes.GetThemeString(hwnd, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, 3201);
            XPThemes.CloseThemeData(hwnd);

            return stringReturn;
        }

        /// <summary>
        /// The part size is measured against PBounds; zero-size bounds give Size.Empty without
        /// calling the theme.
        /// </summary>
        public override Size GetThemeSize(Graphics graphics, XPSizeType sizeType)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }
            if (PBounds.Width == 0 || PBounds.Height == 0)
            {
                return Size.Empty;
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            Size sizeReturn = XPThemes.GetThemePartSize(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, PBounds, sizeType);
            XPThemes.CloseThemeData(hwnd);

            return sizeReturn;
        }

        public override Rectangle GetTextExtent(Graphics graphics, string text, XPStringFormat strFormat, Rectangle rect)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            // The text is measured inside rect; PBounds is not consulted, and the format is passed
            // as its hash code, as in DrawText.
            Rectangle rectReturn = XPThemes.GetThemeTextExtent(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, text, strFormat.GetHashCode(), rect);
            XPThemes.CloseThemeData(hwnd);

            return rectReturn;
        }

        public override XPTextMetric GetTextMetrics(Graphics graphics)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            // The raw metrics from the theme are wrapped in an XPTextMetric before the handle is
            // closed.
            XPTextMetric tmReturn = new XPTextMetric(XPThemes.GetThemeTextMetrics(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState));
            XPThemes.CloseThemeData(hwnd);

            return tmReturn;
        }

        public override XPHitTestBgReturnOpts HitTestThemeBackground(Graphics graphics, XPHitTestBgOpts opts, Rectangle rect, Region region, Point point)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException();
            }

            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            // point is tested against the background given by rect and region, with opts passed
            // straight through.
            XPHitTestBgReturnOpts returnValue = XPThemes.HitTestThemeBackground(hwnd, graphics, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState, opts, rect, region, point);
            XPThemes.CloseThemeData(hwnd);

            return returnValue;
        }

        /// <summary>
        /// Reports whether the background for the current state has transparent areas.
        /// </summary>
        public override bool IsBackgroundPartiallyTransparent()
        {
            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            bool isPartiallyTransparent = XPThemes.IsThemeBackgroundPartiallyTransparent(hwnd, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState);
            XPThemes.CloseThemeData(hwnd);

            return isPartiallyTransparent;
        }

        /// <summary>
        /// Reports whether the theme defines the push-button part in the current state.
        /// </summary>
        public override bool IsDefined()
        {
            IntPtr hwnd = XPThemes.OpenThemeData(PWindowHandle, XPControlClasses.BUTTON_CLASS);
            bool isDefined = XPThemes.IsThemePartDefined(hwnd, (int)XPButtonParts.BP_PUSHBUTTON, (int)PState);
            XPThemes.CloseThemeData(hwnd);

            return isDefined;
        }
    }
}
