/*
 * Describes one themed visual part: its bounds, the window it belongs to and an optional image.
 * Subclasses supply the low-level queries, such as GetThemeBool, GetThemeInt, GetThemeEnumValue,
 * GetThemeFilename, GetThemePosition and GetThemeMargins, along with the drawing methods. The many
 * virtual properties each map one named theme property to one of those queries through an enum
 * key, casting integer results to the matching enum. Overloads that take no rectangle fall back to
 * the stored bounds, so the bounds should be set before those overloads are used.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;


namespace Draterio.Windows.Forms.EntryLib.v1 
{
    /// <summary>
    /// Abstract, so every concrete appearance must implement the drawing, hit-testing and raw
    /// property queries declared below.
    /// </summary>
    internal abstract class XPAppearance
    {
        /// <summary>
        /// This is the default rectangle used by DrawBackground(graphics), the opts overload and
        /// the rect-less margin queries. It is a field, not a property, so the Location, Size, X
        /// and Y setters can change its members in place.
        /// </summary>
        protected Rectangle PBounds;
        /// <summary>
        /// The window handle is only stored and returned here. Subclasses decide how it is used.
        /// </summary>
        protected IntPtr PWindowHandle;
        /// <summary>
        /// The image is held for subclasses, for example for DrawImage. This class never reads it.
        /// </summary>
        protected Image PImage;
        //===================================================================================
        public abstract XPAppearanceColors Colors { get; }
        /// <summary>
        /// The base class returns an empty class name unless a subclass overrides it.
        /// </summary>
        public virtual string ControlClass { get { return ""; } }
        /// <summary>
        /// The part id defaults to 0 unless a subclass overrides it.
        /// </summary>
        public virtual int PartId { get { return 0; } }
        public virtual IntPtr WindowHandle 
        {
            get { return PWindowHandle; }
            set { PWindowHandle = value; }
        }
        public virtual Image Image
        {
            get { return PImage; }
            set { PImage = value; }
        }
        //================ New functions ======================================================
        public abstract void DrawBackground(Graphics graphics, Rectangle clipRect);

        /// <summary>
        /// This overload carries extra drawing options; the subclass decides how they affect the
        /// painted background.
        /// </summary>
        public abstract void DrawBackground(Graphics graphics, Rectangle clipRect, XPDrawBgOpts opts);

        /// <summary>
        /// imgRect is the target rectangle for the image; the subclass decides what is drawn there.
        /// </summary>
        public abstract void DrawImage(Graphics graphics, Rectangle imgRect);

        /// <summary>
        /// Abstract. The meaning of the returned Rectangle is set by each implementation.
        /// </summary>
        public abstract Rectangle DrawEdge(Graphics graphics, XPEdges edge, XPEdgeFlags edgeFlags);

        /// <summary>
        /// Passes the stored bounds as the clip rectangle, so the whole current bounds area is the
        /// clip.
        /// </summary>
        public virtual void DrawBackground(Graphics graphics ) { DrawBackground(graphics, PBounds); } 

        /// <summary>
        /// Same as the overload above, but the drawing options are forwarded to the abstract
        /// three-argument version.
        /// </summary>
        public virtual void DrawBackground(Graphics graphics, XPDrawBgOpts opts ) { DrawBackground(graphics, PBounds, opts); }

        public abstract Rectangle GetBackgroundContentRect(Graphics graphics);

        public abstract Rectangle GetBackgroundExtent(Graphics graphics, Rectangle contentRect);

        public abstract Region GetBackgroundRegion(Graphics graphics);

        /// <summary>
        /// A null graphics throws ArgumentNullException, with no parameter name, before any theme
        /// query runs. The given rect is used instead of the stored bounds.
        /// </summary>
        public virtual Margins GetSizingMargins(Graphics graphics, Rectangle rect)
        {
            // The check sits in this public wrapper because the internal GetThemeMargins overloads
            // do not validate graphics themselves.
            if (graphics == null) throw new ArgumentNullException();

            return GetThemeMargins(graphics, rect, XPMarginsProperty.SizingMargins);
        }
        //-----------------------------------------------------------------------------------
        public virtual Margins GetSizingMargins(Graphics graphics)
        {
            // This version measures against the stored bounds through the two-argument internal
            // GetThemeMargins.
            if (graphics == null) throw new ArgumentNullException();

            return GetThemeMargins(graphics, XPMarginsProperty.SizingMargins);
        }
        //-----------------------------------------------------------------------------------
        public virtual Margins GetContentMargins(Graphics graphics, Rectangle rect)
        {
            // Same validation as the sizing margins. Only the XPMarginsProperty key differs.
            if (graphics == null) throw new ArgumentNullException();

            return GetThemeMargins(graphics, rect, XPMarginsProperty.ContentMargins);
        }
        //-----------------------------------------------------------------------------------
        public virtual Margins GetContentMargins(Graphics graphics)
        {
            // Reads content margins for the stored bounds.
            if (graphics == null) throw new ArgumentNullException();

            return GetThemeMargins(graphics, XPMarginsProperty.ContentMargins);
        }
        //-----------------------------------------------------------------------------------
        public virtual Margins GetCaptionMargins(Graphics graphics, Rectangle rect)
        {
            // Same as the content-margin overload at the top of this block, but keyed by
            // CaptionMargins.
            if (graphics == null) throw new ArgumentNullException();

            return GetThemeMargins(graphics, rect, XPMarginsProperty.CaptionMargins);
        }
        //-----------------------------------------------------------------------------------
        public virtual Margins GetCaptionMargins(Graphics graphics)
        {
            // Reads caption margins for the stored bounds after the null check.
            if (graphics == null) throw new ArgumentNullException();

            return GetThemeMargins(graphics, XPMarginsProperty.CaptionMargins);
        }
        //================ Properties =========================================================
        public virtual bool Transparent { get { return GetThemeBool(XPBoolProperty.Transparent); } }

        public virtual bool AutoSize { get { return GetThemeBool(XPBoolProperty.AutoSize); } }

        public virtual bool BorderOnly { get { return GetThemeBool(XPBoolProperty.BorderOnly); } }

        public virtual bool Composited { get { return GetThemeBool(XPBoolProperty.Composited); } }

        public virtual bool BackgroundFill { get { return GetThemeBool(XPBoolProperty.BackgroundFill); } }

        public virtual bool GlyphTransparent { get { return GetThemeBool(XPBoolProperty.GlyphTransparent); } }

        public virtual bool GlyphOnly { get { return GetThemeBool(XPBoolProperty.GlyphOnly); } }

        public virtual bool AlwaysShowSizingBar { get { return GetThemeBool(XPBoolProperty.AlwaysShowSizingBar); } }

        public virtual bool MirrorImage { get { return GetThemeBool(XPBoolProperty.MirrorImage); } }

        public virtual bool UniformSizing { get { return GetThemeBool(XPBoolProperty.UniformSizing); } }

        public virtual bool IntegralSizing { get { return GetThemeBool(XPBoolProperty.IntegralSizing); } }

        public virtual bool SourceGrow { get { return GetThemeBool(XPBoolProperty.SourceGrow); } }

        public virtual bool SourceShrink { get { return GetThemeBool(XPBoolProperty.SourceShrink); } }
        //-----------------------------------------------------------------------------------
        public virtual XPBackgroundType BackgroundType
        {
            // The integer from GetThemeEnumValue is cast straight to the enum. A value with no
            // named member still converts and shows up as a bare number.
            get { return (XPBackgroundType)GetThemeEnumValue(XPEnumProperty.BackgroundType); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPImageLayout ImageLayout
        {
            // Like BackgroundType, this value is re-queried on every read.
            get { return (XPImageLayout)GetThemeEnumValue(XPEnumProperty.ImageLayout); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPBorderType BorderType
        {
            get { return (XPBorderType)GetThemeEnumValue(XPEnumProperty.BorderType); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPFillType FillType
        {
            get { return (XPFillType)GetThemeEnumValue(XPEnumProperty.FillType); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPSizingType SizingType
        {
            get { return (XPSizingType)GetThemeEnumValue(XPEnumProperty.SizingType); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPHAlign HAlign
        {
            get { return (XPHAlign)GetThemeEnumValue(XPEnumProperty.HAlign); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPContentAlignment ContentAlignment
        {
            get { return (XPContentAlignment)GetThemeEnumValue(XPEnumProperty.ContentAlignment); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPVAlign VAlign
        {
            get { return (XPVAlign)GetThemeEnumValue(XPEnumProperty.VAlign); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPOffsetType OffsetType
        {
            get { return (XPOffsetType)GetThemeEnumValue(XPEnumProperty.OffsetType); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPIconEffect IconEffect
        {
            get { return (XPIconEffect)GetThemeEnumValue(XPEnumProperty.IconEffect); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPTextShadowType TextShadowType
        {
            get { return (XPTextShadowType)GetThemeEnumValue(XPEnumProperty.TextShadowType); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPGlyphType GlyphType
        {
            get { return (XPGlyphType)GetThemeEnumValue(XPEnumProperty.GlyphType); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPImageSelectType ImageSelectType
        {
            get { return (XPImageSelectType)GetThemeEnumValue(XPEnumProperty.ImageSelectType); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPTrueSizeScalingType TrueSizeScalingType
        {
            get { return (XPTrueSizeScalingType)GetThemeEnumValue(XPEnumProperty.TrueSizeScalingType); }
        }
        //-----------------------------------------------------------------------------------
        public virtual XPGlyphFontSizingType GlyphFontSizingType
        {
            get { return (XPGlyphFontSizingType)GetThemeEnumValue(XPEnumProperty.GlyphFontSizingType); }
        }
        //-----------------------------------------------------------------------------------
        public virtual string ImageFile { get { return GetThemeFilename(XPFilenameProperty.ImageFile); } }

        public virtual string ImageFile1 { get { return GetThemeFilename(XPFilenameProperty.ImageFile1); } }

        public virtual string ImageFile2 { get { return GetThemeFilename(XPFilenameProperty.ImageFile2); } }

        public virtual string ImageFile3 { get { return GetThemeFilename(XPFilenameProperty.ImageFile3); } }

        public virtual string ImageFile4 { get { return GetThemeFilename(XPFilenameProperty.ImageFile4); } }

        public virtual string ImageFile5 { get { return GetThemeFilename(XPFilenameProperty.ImageFile5); } }

        public virtual string GlyphImageFile { get { return GetThemeFilename(XPFilenameProperty.GlyphImageFile); } }

        public virtual string StockImageFile { get { return GetThemeFilename(XPFilenameProperty.StockImageFile); } }
        //-----------------------------------------------------------------------------------
        public virtual int ImageCount { get { return GetThemeInt(XPIntProperty.ImageCount); } }

        public virtual int AlphaLevel { get { return GetThemeInt(XPIntProperty.AlphaLevel); } }

        public virtual int BorderSize { get { return GetThemeInt(XPIntProperty.BorderSize); } }

        public virtual int RoundCornerWidth { get { return GetThemeInt(XPIntProperty.RoundCornerWidth); } }

        public virtual int RoundCornerHeight { get { return GetThemeInt(XPIntProperty.RoundCornerHeight); } }

        public virtual int GradientRatio1 { get { return GetThemeInt(XPIntProperty.GradientRatio1); } }

        public virtual int GradientRatio2 { get { return GetThemeInt(XPIntProperty.GradientRatio2); } }

        public virtual int GradientRatio3 { get { return GetThemeInt(XPIntProperty.GradientRatio3); } }

        public virtual int GradientRatio4 { get { return GetThemeInt(XPIntProperty.GradientRatio4); } }

        public virtual int GradientRatio5 { get { return GetThemeInt(XPIntProperty.GradientRatio5); } }

        public virtual int ProgressChunkSize { get { return GetThemeInt(XPIntProperty.ProgressChunkSize); } }

        public virtual int ProgressSpaceSize { get { return GetThemeInt(XPIntProperty.ProgressSpaceSize); } }

        public virtual int Saturation { get { return GetThemeInt(XPIntProperty.Saturation); } }

        public virtual int TextBorderSize { get { return GetThemeInt(XPIntProperty.TextBorderSize); } }

        public virtual int AlphaThreshold { get { return GetThemeInt(XPIntProperty.AlphaThreshold); } }

        /// <summary>
        /// WWidth reads the theme's Width property. It is not the same as Width further down, which
        /// is the width of the stored bounds.
        /// </summary>
        public virtual int WWidth { get { return GetThemeInt(XPIntProperty.Width); } }

        /// <summary>
        /// WHeight reads the theme's Height property, not the bounds height.
        /// </summary>
        public virtual int WHeight { get { return GetThemeInt(XPIntProperty.Height); } }

        public virtual int GlyphIndex { get { return GetThemeInt(XPIntProperty.GlyphIndex); } }

        public virtual int TrueSizeStretchMark { get { return GetThemeInt(XPIntProperty.TrueSizeStretchMark); } }

        public virtual int MinDpi1 { get { return GetThemeInt(XPIntProperty.MinDpi1); } }

        public virtual int MinDpi2 { get { return GetThemeInt(XPIntProperty.MinDpi2); } }

        public virtual int MinDpi3 { get { return GetThemeInt(XPIntProperty.MinDpi3); } }

        public virtual int MinDpi4 { get { return GetThemeInt(XPIntProperty.MinDpi4); } }

        public virtual int MinDpi5 { get { return GetThemeInt(XPIntProperty.MinDpi5); } }
        //-----------------------------------------------------------------------------------
        public virtual Point Offset { get { return GetThemePosition(XPPointProperty.Offset); } }

        public virtual Point TextShadowOffset { get { return GetThemePosition(XPPointProperty.TextShadowOffset); } }

        /// <summary>
        /// MinSize is returned as a Point because GetThemePosition is the query used; its X and Y
        /// carry whatever the subclass reads.
        /// </summary>
        public virtual Point MinSize { get { return GetThemePosition(XPPointProperty.MinSize); } }

        public virtual Point MinSize1 { get { return GetThemePosition(XPPointProperty.MinSize1); } }

        public virtual Point MinSize2 { get { return GetThemePosition(XPPointProperty.MinSize2); } }

        public virtual Point MinSize3 { get { return GetThemePosition(XPPointProperty.MinSize3); } }

        public virtual Point MinSize4 { get { return GetThemePosition(XPPointProperty.MinSize4); } }

        public virtual Point MinSize5 { get { return GetThemePosition(XPPointProperty.MinSize5); } }

        public virtual Point NormalSize { get { return GetThemePosition(XPPointProperty.NormalSize); } }
        //-----------------------------------------------------------------------------------
        public virtual Point Location
        {
            // Reads and writes the stored bounds' location directly.
            get { return PBounds.Location; }
            // Assigning to PBounds.Location works because PBounds is a field. A property returning
            // the Rectangle would hand back a copy and reject the assignment.
            set { PBounds.Location = value; }
        }
        //-----------------------------------------------------------------------------------
        public virtual Size Size
        {
            // Setting Size replaces width and height together, with no check for negative values.
            get { return PBounds.Size; }
            set { PBounds.Size = value; }
        }
        //-----------------------------------------------------------------------------------
        public virtual Rectangle Bounds
        {
            // Bounds replaces the whole rectangle. Unlike Width and Height, it does no sign check.
            get { return PBounds; }
            set { PBounds = value; }
        }
        //-----------------------------------------------------------------------------------
        public virtual int X
        {
            // X moves the left edge without changing Width, so Right moves along with it.
            get { return PBounds.X; }
            set { PBounds.X = value; }
        }
        //-----------------------------------------------------------------------------------
        public virtual int Y
        {
            // Y moves the top edge without changing Height, so Bottom moves along with it.
            get { return PBounds.Y; }
            set { PBounds.Y = value; }
        }
        //-----------------------------------------------------------------------------------
        public virtual int Width
        {
            // Width is the bounds width, which differs from WWidth above.
            get { return PBounds.Width; }
            set
            {
                // Negative widths throw ArgumentOutOfRangeException carrying the rejected value;
                // zero is allowed.
                if (value < 0) throw new ArgumentOutOfRangeException("Width", value, "The Width cannot be negative.");
                PBounds.Width = value;
            }
        }
        //-----------------------------------------------------------------------------------
        public virtual int Height
        {
            // Height is the bounds height, which differs from WHeight above.
            get { return PBounds.Height; }
            set
            {
                // Negative heights throw with the rejected value attached; zero is allowed.
                if (value < 0) throw new ArgumentOutOfRangeException("Height", value, "The Height cannot be negative.");
                PBounds.Height = value;
            }
        }
        //-----------------------------------------------------------------------------------
        public virtual int Left { get { return PBounds.Left; } }

        /// <summary>
        /// Right comes from Rectangle as X plus Width. For example, X = 10 and Width = 30 give
        /// Right = 40.
        /// </summary>
        public virtual int Right { get { return PBounds.Right; } }

        /// <summary>
        /// Top equals Y.
        /// </summary>
        public virtual int Top { get { return PBounds.Top; } }

        /// <summary>
        /// Bottom is Y plus Height. For example, Y = 5 and Height = 20 give Bottom = 25.
        /// </summary>
        public virtual int Bottom { get { return PBounds.Bottom; } }
        //================ New functions ======================================================
        public abstract XPTextMetric GetTextMetrics(Graphics graphics);
        
        /// <summary>
        /// Takes both a rectangle and a region, plus the point to test; the returned flags come
        /// from the subclass.
        /// </summary>
        public abstract XPHitTestBgReturnOpts HitTestThemeBackground(Graphics graphics, XPHitTestBgOpts opts, Rectangle rect, Region region, Point point);

        /// <summary>
        /// Implemented per subclass; nothing in this class calls it.
        /// </summary>
        public abstract bool IsBackgroundPartiallyTransparent();
        
        /// <summary>
        /// IsDefined reports whether the part is defined, as decided by the subclass.
        /// </summary>
        public abstract bool IsDefined();

        /// <summary>
        /// The one-argument call always asks for XPSizeType.TrueSize, delegating to the abstract
        /// overload at the end of the class.
        /// </summary>
        public virtual Size GetThemeSize(Graphics graphics) { return GetThemeSize(graphics, XPSizeType.TrueSize); }
        //-----------------------------------------------------------------------------------
        internal abstract bool GetThemeBool(XPBoolProperty boolProperty);
        
        /// <summary>
        /// Uses the stored bounds as the measuring rectangle; this is what the rect-less public
        /// margin getters reach.
        /// </summary>
        internal virtual Margins GetThemeMargins(Graphics graphics, XPMarginsProperty marginsProperty) { return GetThemeMargins(graphics, PBounds, marginsProperty); }

        /// <summary>
        /// This overload does no null check on graphics; the public margin getters above do that
        /// first.
        /// </summary>
        internal abstract Margins GetThemeMargins(Graphics graphics, Rectangle rect, XPMarginsProperty marginsProperty);
        
        internal abstract int GetThemeEnumValue(XPEnumProperty enumProperty);
        
        internal abstract string GetThemeFilename(XPFilenameProperty filenameProperty);
        
        /// <summary>
        /// Internal and abstract; no member of this class calls it.
        /// </summary>
        internal abstract Font GetThemeFont(Graphics graphics);
        
        internal abstract int GetThemeInt(XPIntProperty intProperty);
        
        internal abstract Point GetThemePosition(XPPointProperty pointProperty);  
        
        /// <summary>
        /// This query takes no property key, unlike the other raw queries.
        /// </summary>
        internal abstract string GetThemeString();
        
        /// <summary>
        /// Public and abstract, and also reached through the TrueSize shortcut above.
        /// </summary>
        public abstract Size GetThemeSize(Graphics graphics, XPSizeType sizeType);
    }//=========== End of Class ==============================================================
}//=============== End of Namespace = ========================================================
