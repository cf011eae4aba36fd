/*
 * Base for rich label elements that are built from XML nodes, size themselves against their parent
 * or the host control, inherit alignment and style from ancestors, and position the lines of their
 * content. Initialize reads node attributes into width, colours, style and alignment, and the
 * WidthAttribute setter then calls OnSizeChanged, which turns the width into MaximumWidth.
 * CalculateLayout builds a Paragraph for the element, shifts each line's elements through
 * CalculateAlignments, and sets the element's own bounds, widening a parent table when a row
 * outgrows it. Style lookups go through the InnerRichLabel host's Styles collection, so
 * HostControl must be set before a style is applied.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System;

namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel
{
    /// <summary>
    /// Summary description for BaseElement.
    /// </summary>
    /// 
    [ToolboxItem(false)]
    internal class BaseElement : WindowlessControl
    {
        /// <summary>
        /// Chooses how PWidthAttribute is read: Percent means a fraction of the available width,
        /// Fixed means a pixel count.
        /// </summary>
        private SizingMode PSizingMode;
        /// <summary>
        /// Stored width: in Percent mode a fraction (50% becomes 0.5), in Fixed mode pixels.
        /// </summary>
        protected float PWidthAttribute;
        /// <summary>
        /// Set during CalculateAlignments for the last element of its line, which is the one
        /// element left out of the trailing-space shift.
        /// </summary>
        private bool PRightMost;
        private string PStyleName;
        private int PMaximumWidth;
        private ElementAlignment PVAlign;
        private ElementAlignment PHAlign;
        private bool PBaseLineAdjust;
        /// <summary>
        /// Static, so shared by every element: raised while a table is widened and laid out again
        /// for an oversized row, so rows handled in that pass do not start another widening.
        /// </summary>
        private static bool isRecalculating;
        private string PBackground = string.Empty;
        // default is no padding...
        private ElementPadding PPadding = new ElementPadding();

        public BaseElement()
        {
            // Defaults to 100% of the available width; the field is set directly so the setter's
            // division by 100 is not applied to the 1.
            PSizingMode = SizingMode.Percent;
            PWidthAttribute = 1;
        }

        /// <summary>
        /// Attribute names and alignment values are matched case-insensitively; unknown attributes
        /// and unknown alignment values are ignored, leaving earlier settings in place.
        /// </summary>
        public virtual void Initialize(XmlNode node)
        {
            foreach (XmlAttribute xA in node.Attributes)
            {
                switch (xA.Name.ToLower())
                {
                    case "backcolor":
                        BackColor = Utilities.GetColorFromString(xA.Value);
                        break;
                    case "forecolor":
                        ForeColor= Utilities.GetColorFromString(xA.Value);
                        break;
                    case "width":
                        string sWidth = xA.Value.Trim();

                        // we are doing percentages if the string
                        // ends in "%", or begins with "%"
                        if (sWidth.EndsWith("%") || sWidth.Trim().StartsWith("%"))
                        {
                            // SizingMode has to be set before WidthAttribute because the setter
                            // divides by 100 only in Percent mode; for example "50%" is stored as
                            // 0.5.
                            SizingMode = SizingMode.Percent;

                            // we have to strip out any "%"
                            // that might be there before
                            // trying to do our float conversion
                            try
                            {
                                // If parsing fails the exception is swallowed and WidthAttribute
                                // keeps its earlier value.
                                sWidth = sWidth.Replace("%", "");
                                WidthAttribute = float.Parse(sWidth);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // also, if the width is supplied without
                            // a "%", we are going to assume you want
                            // a fixed size
                            SizingMode = SizingMode.Fixed;

                            try
                            {
                                // Fixed widths pass through Utilities.GetNumberFromString before
                                // parsing; a parse failure is swallowed the same way.
                                WidthAttribute = float.Parse(Utilities.GetNumberFromString(sWidth));
                            }
                            catch
                            {
                            }
                        }
                        break;
                    case "style":
                        // Goes through the StyleName setter, which only accepts names the host's
                        // Styles collection knows.
                        StyleName = xA.Value;
                        break;
                    case "verticalalignment":
                        switch (xA.Value.ToLower())
                        {
                            case "center":
                                PVAlign = ElementAlignment.Center;
                                break;
                            case "near":
                                PVAlign = ElementAlignment.Near;
                                break;
                            case "far":
                                PVAlign = ElementAlignment.Far;
                                break;
                        }
                        break;
                    case "horizontalalignment":
                        switch (xA.Value.ToLower())
                        {
                            case "center":
                                PHAlign = ElementAlignment.Center;
                                break;
                            case "near":
                                PHAlign = ElementAlignment.Near;
                                break;
                            case "far":
                                PHAlign = ElementAlignment.Far;
                                break;
                        }
                        break;
                }
            }
        }

        protected bool RightMost
        {
            set
            {
                PRightMost = value;
            }
            get
            {
                return PRightMost;
            }
        }

        public SizingMode SizingMode
        {
            set
            {
                if (PSizingMode != value)
                {
                    PSizingMode = value;
                }
            }
            get
            {
                return PSizingMode;
            }
        }

        public float WidthAttribute
        {
            set
            {
                if (PWidthAttribute != value)
                {
                    // Percent input is stored as a fraction, so 25 becomes 0.25; each change then
                    // recomputes MaximumWidth through OnSizeChanged.
                    if (SizingMode == SizingMode.Percent)
                        value = value / 100F;
                    PWidthAttribute = value;
                    OnSizeChanged();
                }
            }
            get
            {
                return PWidthAttribute;
            }
        }

        public string Background
        {
            set
            {
                PBackground = value;
            }
            get
            {
                return PBackground;
            }
        }

        public string StyleName
        {
            set
            {
                // A new name is accepted only if the host's Styles has it; the handler moves from
                // the old style to the new one, so only the current style's StyleChanged repaints
                // this element, and an unknown name leaves the old style in place.
                if (PStyleName != value)
                {
                    InnerRichLabel RL = (InnerRichLabel)HostControl;
                    ELRichLabelElementStyle MyStyle = RL.Styles[value];
                    if (MyStyle != null)
                    {
                        ELRichLabelElementStyle eStyle = RL.Styles[PStyleName];
                        if (eStyle != null)
                            eStyle.StyleChanged -= new EventHandler(MyStyleChanged);
                        MyStyle.StyleChanged += new EventHandler(MyStyleChanged);
                        PStyleName = value;
                    }
                }
            }
            get
            {
                return PStyleName;
            }
        }

        public int MaximumWidth
        {
            set
            {
                PMaximumWidth = value;
            }
            get
            {
                return PMaximumWidth;
            }
        }

        public ElementAlignment VAlign
        {
            set
            {
                PVAlign = value;
            }
            get
            {
                ElementAlignment eA = PVAlign;
                // Near counts as not set: the getter walks up the ancestors, skipping TableElement
                // levels, until one yields a non-Near value; for example an element left at Near
                // whose parent is set to Center reports Center. Each ancestor's getter repeats the
                // same walk from its own level.
                if (eA == ElementAlignment.Near)
                {
                    BaseElement MyP = (BaseElement)Parent;
                    while (MyP != null && eA == ElementAlignment.Near)
                    {
                        // if we are within a table, we don't want to really
                        // consider the table as the parent for style considerations.
                        // the TableElement doesn't really have style oriented information.
                        // it is more inclined toward structure, unlike the BodyElement which would
                        // be more inclined toward style...
                        // the default VALIGN of a cell, for example, is Center, not Near...
                        // so if we didn't have this exception, it would be difficult
                        // to get a cell to VALIGN near because a grand-parent TableElement
                        // would have subverted our intent by saying the parent cell didn't
                        // define its own alignment...
                        if (!(MyP is TableElement))
                            eA = MyP.VAlign;

                        MyP = (BaseElement)MyP.Parent;
                    }
                }
                return eA;
            }
        }

        public ElementAlignment HAlign
        {
            set
            {
                PHAlign = value;
            }
            get
            {
                ElementAlignment eA = PHAlign;
                // Same inheritance as VAlign: Near defers to the nearest non-table ancestor with a
                // non-Near value, or stays Near at the top.
                if (eA == ElementAlignment.Near)
                {
                    BaseElement MyP = (BaseElement)Parent;
                    while (MyP != null && eA == ElementAlignment.Near)
                    {
                        // if we are within a table, we don't want to really
                        // consider the table as the parent for style considerations.
                        // the TableElement doesn't really have style oriented information.
                        // it is more inclined toward structure, unlike the BodyElement which would
                        // be more inclined toward style...
                        if (!(MyP is TableElement))
                            eA = MyP.HAlign;

                        MyP = (BaseElement)MyP.Parent;
                    }
                }
                return eA;
            }
        }

        public ElementPadding Padding
        {
            set
            {
                PPadding = value;
            }
            get
            {
                ElementPadding eP = PPadding;
                // A named style that the host knows replaces the element's own padding entirely,
                // so the setter only matters for elements without such a style.
                if (StyleName != null && StyleName.Length > 0)
                {
                    InnerRichLabel RL = (InnerRichLabel)HostControl;
                    ELRichLabelElementStyle MyStyle = RL.Styles[StyleName];
                    if (MyStyle != null)
                        eP = MyStyle.Padding;
                }
                return eP;
            }
        }

        public bool BaseLineAdjust
        {
            set
            {
                PBaseLineAdjust = value;
            }
            get
            {
                return PBaseLineAdjust;
            }
        }

        public void SetBounds(int left, int top, int width, int height)
        {
            Bounds = new Rectangle(left, top, width, height);
        }

        public override Color ForeColor
        {
            set
            {
                base.ForeColor = value;
            }
            get
            {
                Color c = Color.Empty;
                // An own colour wins; otherwise the style's non-empty ForeColor, then whatever the
                // base control returns.
                if (PForeColor == Color.Empty)
                {
                    ELRichLabelElementStyle eStyle = GetStyle();
                    if (eStyle != null && eStyle.ForeColor != Color.Empty)
                        c = eStyle.ForeColor;
                    else
                        c = base.ForeColor;
                }
                else
                {
                    c = base.ForeColor;
                }
                return c;
            }
        }

        public override void OnPaint(PaintEventArgs e)
        {
            // try to figure out whether we're visible
            // if we are, go ahead and draw...
            if (!(this is DecoratorElement))
            {
                Rectangle cR = ClientRectangle;
                // The client rectangle is grown by one pixel on each side before the clip test, so
                // edges touching the update region still repaint.
                cR.Inflate(1, 1);
                // Children of a decorator skip the clip test, since the decorator's own bounds are
                // only 1x1.
                if (e.ClipRectangle.IntersectsWith(cR) ||
                    Parent is DecoratorElement)
                {
                    OnInternalPaint(e.Graphics);
                    // Children paint after the element's own background, so they appear on top of
                    // it.
                    foreach (BaseElement bO in Container.Components)
                        bO.OnPaint(e);
                }
            }
            else
            {
                // Decorators draw nothing themselves and only forward the paint to their children.
                foreach (BaseElement bO in Container.Components)
                    bO.OnPaint(e);
            }
        }

        protected virtual void OnInternalPaint(Graphics g)
        {
            OnPaintBackground(g);
        }

        protected internal virtual void OnPaintBackground(Graphics g)
        {
            Painter.PaintBackground(this, g);
        }

        public override Font Font
        {
            set
            {
                base.Font = value;
            }
            get
            {
                // Same fallback order as ForeColor: own font, then the style's font, then the base
                // font.
                if (PFont == null)
                {
                    ELRichLabelElementStyle eStyle = GetStyle();
                    if (eStyle != null && eStyle.Font != null)
                        return eStyle.Font;
                    else
                        return base.Font;
                }
                else
                {
                    return base.Font;
                }
            }
        }

        protected internal ELRichLabelElementStyle GetStyle()
        {
            ELRichLabelElementStyle eStyle = null;
            // The body always uses the host's BackgroundStyle and ignores PStyleName; other
            // elements use their named style, and null is returned when no name is set.
            if (this is BodyElement)
            {
                eStyle = ((InnerRichLabel)HostControl).BackgroundStyle;
            }
            else if (PStyleName != null && PStyleName.Length > 0)
            {
                InnerRichLabel RL = (InnerRichLabel)HostControl;
                eStyle = RL.Styles[PStyleName];
            }
            return eStyle;
        }

        protected BaseElement GetRootElement()
        {
            // Returns the element itself if it is the body, otherwise the nearest BodyElement
            // ancestor, or null when none is found.
            if (this is BodyElement)
                return this;

            BaseElement P = (BaseElement)Parent;
            while (P != null)
            {
                if (P is BodyElement)
                    return P;
                P = (BaseElement)P.Parent;
            }
            return null;
        }

        public override void OnSizeChanged()
        {
            InnerRichLabel RL = HostControl as InnerRichLabel;

            // if we are percentage sizing, calc the value here, otherwise, we don't need to 
            // calculate and will use what we were given...
            if (SizingMode == SizingMode.Percent)
            {
                // Percent width: the body takes a fraction of the host's client width, e.g. 1.0 of
                // 400 gives 400; other elements take a fraction of the parent's MaximumWidth minus
                // the parent's left and right padding, e.g. 1.0 of 400 with padding 4 and 4 gives
                // 392. The parent's MaximumWidth is read here, so sizing has to run from the body
                // downward.
                if (this is BodyElement)
                {
                    PMaximumWidth = (int)(PWidthAttribute * RL.ClientRectangle.Width);
                }
                else
                {
                    BaseElement P = (BaseElement)Parent;
                    PMaximumWidth = (int)(PWidthAttribute * P.MaximumWidth);

                    // now, don't include the parent's padding
                    // which has already been determined by the parent's parent.
                    PMaximumWidth -= (P.Padding.Left + P.Padding.Right);
                }
            }
            else
            {
                 // Fixed mode uses the pixel width as it is.
                 PMaximumWidth = (int)WidthAttribute;
            }
            base.OnSizeChanged();
        }

        private void MyStyleChanged(object sender, EventArgs e)
        {
            // Repaints whenever the style this element subscribed to in StyleName changes.
            Invalidate();
        }

        internal protected override void CalculateLayout(Graphics g, bool measureOnly)
        {
            InnerRichLabel rl = (InnerRichLabel)HostControl;
            Paragraph p = new Paragraph(this, g);
            bool isrightToLeft = (rl.RightToLeft == RightToLeft.Yes);

            // Alignment shifts the positions of elements inside the paragraph, so it is skipped
            // when only measuring.
            if (!measureOnly)
            {
                CalculateAlignments(p, rl, g);
            }

            if (this is DecoratorElement)
            {
                // Decorators take up no space of their own; their children carry the content.
                SetBounds(0, 0, 1, 1);
            }
            else
            {
                int iWidth = 0;

                // the body never grows past its maximum width,
                // other elements grow to fit their content
                if (this is BodyElement)
                {
                    iWidth = Math.Min(MaximumWidth, p.Width);
                }
                else
                {
                    iWidth = Math.Max(MaximumWidth, p.Width);
                }


                // Height is the paragraph height plus the bottom padding.
                SetBounds(0, 0, iWidth, p.Height + Padding.Bottom);

                // resize table if row is too big...
                if (!isRecalculating && this is RowElement)
                {
                    // A row's parent is expected to be a TableElement; the cast throws otherwise.
                    TableElement table = (TableElement)Parent;

                    // The row is compared with the table's inner width; for example a table
                    // MaximumWidth of 300 with padding 4 and 4 leaves 292, so a 310-pixel row
                    // widens the table to 318.
                    if (iWidth > (table.MaximumWidth - table.Padding.Left - table.Padding.Right))
                    {
                        // table is too small...
                        table.MaximumWidth = iWidth + table.Padding.Left + table.Padding.Right;
                        table.SetBounds(0, 0, table.MaximumWidth, table.Bounds.Height);
                        // Raised before the sibling rows are resized and the table is laid out
                        // again, so rows processed in this pass do not trigger another widening.
                        isRecalculating = true;
                        foreach (RowElement r in table.Container.Components)
                        {
                            // The current row is skipped because it has just been laid out; the
                            // others recompute MaximumWidth from the wider table.
                            if (r != this)
                                r.OnSizeChanged();
                        }

                        table.CalculateLayout(g);
                        isRecalculating = false;
                    }

                }
            }
        }

        /// <summary>
        /// Offsets every element of every line: vertically only when some element of the line asks
        /// for baseline adjustment, horizontally by its HAlign and the reading direction, and by
        /// the width of a trailing space when the line ends in one.
        /// </summary>
        private void CalculateAlignments(Paragraph paragraph, InnerRichLabel host, Graphics g)
        {
            Point newP = Point.Empty;
            SizeF spaceSize = Size.Empty;
            ElementAlignment lineAlignment = ElementAlignment.Far;
            bool baseAdjust = false;
            bool isRightToLeft = (host.RightToLeft == RightToLeft.Yes);

            foreach (ElementLine line in paragraph)
            {
                spaceSize = Size.Empty;
                baseAdjust = false;

                // get the rightmost element so we can add
                // the trailing space to the offset of the other elements
                BaseElement rightMostElement = null;
                // A trailing space is measured only when the line ends with text ending in a space
                // and this element aligns toward the far edge in reading order (Far left-to-right,
                // Near right-to-left); that width then shifts every other element of the line.
                if (line.Elements.Count > 0)
                {
                    rightMostElement = (BaseElement)line.Elements[line.Elements.Count - 1];
                    if (rightMostElement is TextElement && rightMostElement.Text.EndsWith(" "))
                    {
                        if (isRightToLeft && HAlign == ElementAlignment.Near ||
                            !isRightToLeft && HAlign == ElementAlignment.Far)
                            spaceSize = g.MeasureString(" ", rightMostElement.Font);
                    }
                }

                foreach (BaseElement bO in line.Elements)
                {
                    // The first element with BaseLineAdjust sets one vertical alignment for the
                    // whole line.
                    if (bO.BaseLineAdjust == true)
                    {
                        baseAdjust = true;
                        lineAlignment = bO.VAlign;
                        break;
                    }
                }

                foreach (BaseElement bO in line.Elements)
                {
                    newP = Point.Empty;
                    bO.RightMost = (bO == rightMostElement);

                    // Without baseline adjustment lineAlignment is only recorded and newP.Y stays
                    // 0, so the element keeps its vertical position.
                    if (!baseAdjust)
                        lineAlignment = bO.VAlign;
                    else
                    {
                        // For example, with line height 20 and element height 12, Near gives 0,
                        // Center 4 and Far 8.
                        switch (lineAlignment)
                        {
                            case ElementAlignment.Near:
                                newP.Y = 0;
                                break;
                            case ElementAlignment.Center:
                                newP.Y = (line.LineHeight - bO.Bounds.Height) / 2;
                                break;
                            case ElementAlignment.Far:
                                newP.Y = line.LineHeight - bO.Bounds.Height;
                                break;
                        }
                    }

                    switch (bO.HAlign)
                    {
                        case ElementAlignment.Near:
                            if (!isRightToLeft)
                                newP.X = 0;
                            else
                                newP.X = paragraph.Width - line.LineWidth;
                            break;
                        case ElementAlignment.Center:
                            newP.X = (paragraph.Width - line.LineWidth) / 2;
                            break;
                        case ElementAlignment.Far:
                            if (!isRightToLeft)
                                newP.X = paragraph.Width - line.LineWidth;
                            else
                                newP.X = 0;
                            break;
                    }

                    if (!bO.RightMost)
                        newP.X += (int)spaceSize.Width;

                    // Offsets are added to the element's current Left and Top, so this shifts the
                    // position laid out earlier rather than replacing it.
                    bO.SetBounds(newP.X + bO.Bounds.Left, newP.Y + bO.Bounds.Top,
                        bO.Bounds.Width, bO.Bounds.Height);
                }
            }
        }
    }
}
