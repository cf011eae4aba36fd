/*
 * Adds design-time behavior to ELGroupBox. When a new control is placed, its caption text is set
 * to the control's name. The designer's snap lines also gain the caption's left and right edges
 * plus a top and a bottom line at its vertical middle, so other controls can line up with the
 * caption. These lines are added only while the caption is visible, and they are mirrored for
 * right-to-left layout.
 */
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Collections;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
    /// <summary>
    /// Provides Design-time behaviours for the ELGroupBox
    /// </summary>
    public class ELGroupBoxDesigner : ELParentControlBaseDesigner
    {
        /// <summary>
        /// Constructor of this class.
        /// </summary>
        public ELGroupBoxDesigner()
            : base()
        {
        }

        /// <summary>
        /// Overrides this method to initially set values for some properties.
        /// </summary>
        public override void OnSetComponentDefaults()
        {
            // Base defaults are applied first, and then the caption text is set.
            base.OnSetComponentDefaults();

            ELGroupBox MyLabel = (ELGroupBox)this.Control;
            MyLabel.CaptionStyle.TextStyle.Text = this.Control.Name;
        }

        /// <summary>
        /// Overrides this property to get the Snapping Lines in Hte ELGroupBox.CaptionStyle
        /// </summary>
        public override IList SnapLines
        {
            get
            {
                // Starts from the base designer's snap lines and appends to that same list.
                ArrayList MyArrayList = base.SnapLines as System.Collections.ArrayList;

                ELGroupBox MyLabel = (ELGroupBox)this.Control;

                // A hidden caption adds no snap lines.
                if (MyLabel.CaptionStyle.Visible)
                {
                    // Right-to-left mirrors the caption from the right edge. A width of 200,
                    // indent X of 8 and caption width of 60 give a right line at 192 and a left
                    // line at 132.
                    if (MyLabel.RightToLeft == RightToLeft.Yes)
                    {
                        MyArrayList.Add(new SnapLine(
                            SnapLineType.Right,
                            MyLabel.Width - MyLabel.CaptionStyle.PositionIndent.X,
                            SnapLinePriority.Always));

                        MyArrayList.Add(new SnapLine(
                            SnapLineType.Left,
                            MyLabel.Width - (MyLabel.CaptionStyle.PositionIndent.X + MyLabel.CaptionStyle.Size.Width),
                            SnapLinePriority.Always));
                    }
                    else
                    {
                        // Left-to-right uses the indent directly: the same values give a left line
                        // at 8 and a right line at 68.
                        MyArrayList.Add(new SnapLine(
                            SnapLineType.Left,
                            MyLabel.CaptionStyle.PositionIndent.X,
                            SnapLinePriority.Always));

                        MyArrayList.Add(new SnapLine(
                            SnapLineType.Right,
                            MyLabel.CaptionStyle.PositionIndent.X + MyLabel.CaptionStyle.Size.Width,
                            SnapLinePriority.Always));
                    }
                    // Top and Bottom lines both sit at the caption's vertical middle, using
                    // integer division. An indent Y of 0 and a height of 15 give 7.
                    MyArrayList.Add(new SnapLine(
                        SnapLineType.Top,
                        MyLabel.CaptionStyle.PositionIndent.Y + MyLabel.CaptionStyle.Size.Height / 2,
                        SnapLinePriority.Always));

                    MyArrayList.Add(new SnapLine(
                        SnapLineType.Bottom,
                        MyLabel.CaptionStyle.PositionIndent.Y + MyLabel.CaptionStyle.Size.Height / 2,
                        SnapLinePriority.Always));
                }

                return MyArrayList;
            }
        }

    }
}
