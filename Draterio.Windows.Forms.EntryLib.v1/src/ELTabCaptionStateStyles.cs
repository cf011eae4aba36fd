/*
 * Holds the caption style a tab uses in the focused state and passes refresh requests from that
 * style up to whatever owns this object. The constructor gives the focus style a solid
 * ActiveCaption background and makes this object its Parent. Changes to the style can therefore
 * call DoRefresh here, which forwards them to Parent once it is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// StateStyles class.
    /// </summary>
    [Serializable, TypeConverterAttribute(typeof(ELTabCaptionStateStylesConverter))]
    public class ELTabCaptionStateStyles : IRefreshable, IDisposable
    {
        /// <summary>
        /// Refreshable parent.
        /// </summary>
        internal IRefreshable Parent;
        /// <summary>
        /// Private member variable for FocusStyle property.
        /// </summary>
        private ELTabCaptionStateStyle PFocusStyle = new ELTabCaptionStateStyle();

        /// <summary>
        /// Constructor.
        /// </summary>
        public ELTabCaptionStateStyles()
        {
            PFocusStyle.BackgroundPaintType = PaintTypes.Solid;
            PFocusStyle.BackgroundSolidColor = SystemColors.ActiveCaption;
            PFocusStyle.Parent = this;
        }

        /// <summary>
        /// Invokes DoRefresh of parent.
        /// </summary>
        public void DoRefresh()
        {
            // Until an owner assigns Parent, refresh requests are dropped.
            if (Parent != null)
            {
                Parent.DoRefresh();
            }
        }

        /// <summary>
        /// Invokes DoRefresh of parent.
        /// </summary>
        /// <param name="RefreshRactangle"></param>
        public void DoRefresh(Rectangle RefreshRactangle)
        {
            if (Parent != null)
            {
                Parent.DoRefresh(RefreshRactangle);
            }
        }
        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Only the focus style is owned and disposed here.
            PFocusStyle.Dispose();
        }
        
        /// <summary>
        /// Gets or sets the style for forcused state.
        /// </summary>
        [Description("Indicates the Style that will be applied when Focus.")]
        public ELTabCaptionStateStyle FocusStyle
        {
            get
            {
                return PFocusStyle;
            }
            set
            {
                // A replacement style is re-parented to this object so its own refresh calls keep
                // reaching the owner. The owner is then refreshed once.
                PFocusStyle = value;
                PFocusStyle.Parent = this;
                DoRefresh();
            }
        }

    }

}
