using System;
using System.Drawing;
using System.ComponentModel;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
    /// <summary>
    /// Determines the Border shape of a style, Through its properties..
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(BorderShapeConverter))]
    public class BorderShape : IRefreshable
    {
        #region Fields

        /// <summary>
        /// Corners start at the enum's zero value. The DefaultValue attributes name Rectangle, so
        /// designer serialization omits an unchanged corner only if Rectangle is that zero value.
        /// </summary>
        private BorderShapes PTopLeft;
        private BorderShapes PTopRight;
        private BorderShapes PBottomLeft;
        private BorderShapes PBottomRight;

        /// <summary>
        /// Set by the owning style. While it is null, setters still store values but no repaint is
        /// requested.
        /// </summary>
        internal IRefreshable Parent;

        #endregion

        #region Constructors

        public BorderShape()
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Refresh THE PARENT, if PARENT IS NOT NULL.
        /// </summary>
        public void DoRefresh()
        {
            if (Parent != null)
            {
                Parent.DoRefresh();
            }
        }
        /// <summary>
        /// Refresh THE PARENT With Special Rectangle, if PARENT IS NOT NULL.
        /// </summary>
        /// <param name="RefreshRactangle">Repaint Area</param>
        public void DoRefresh(Rectangle RefreshRactangle)
        {
            if (Parent != null)
            {
                Parent.DoRefresh(RefreshRactangle);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Indicates the shape of TopLeft corner of the control.
        /// </summary>
        [Description("Indicates the shape of TopLeft corner of the control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(BorderShapes.Rectangle)]
        public BorderShapes TopLeft
        {
            get { return PTopLeft; }
            set
            {
                // A rejected value is dropped silently: the field keeps its old value and no
                // refresh is raised.
                if (CheckParentState(value))
                {
                    PTopLeft = value;

                    DoRefresh();
                }
            }
        }
        /// <summary>
        /// Indicates the shape of TopRight corner of the control.
        /// </summary>
        [Description("Indicates the shape of TopRight corner of the control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(BorderShapes.Rectangle)]
        public BorderShapes TopRight
        {
            get { return PTopRight; }
            set
            {
                if (CheckParentState(value))
                {
                    PTopRight = value;

                    DoRefresh();
                }
            }
        }
        /// <summary>
        /// Indicates the shape of BottomLeft corner of the control.
        /// </summary>
        [Description("Indicates the shape of BottomLeft corner of the control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(BorderShapes.Rectangle)]
        public BorderShapes BottomLeft
        {
            get { return PBottomLeft; }
            set
            {
                if (CheckParentState(value))
                {
                    PBottomLeft = value;

                    DoRefresh();
                }
            }
        }
        /// <summary>
        /// Indicates the shape of BottomRight corner of the control.
        /// </summary>
        [Description("Indicates the shape of BottomRight corner of the control.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(BorderShapes.Rectangle)]
        public BorderShapes BottomRight
        {
            get { return PBottomRight; }
            set
            {
                if (CheckParentState(value))
                {
                    PBottomRight = value;

                    DoRefresh();
                }
            }
        }

        /// <summary>
        /// Rejects a shape only when the owner's exact type is BorderStyle (not a subclass) and its
        /// BorderType is one of the four 3D kinds. Rectangle is always accepted, and any other
        /// owner accepts every shape.
        /// </summary>
        private bool CheckParentState(BorderShapes MyBorderShape)
        {
            if ((Parent != null) && (Parent.GetType() == typeof(BorderStyle)) && (MyBorderShape != BorderShapes.Rectangle))
            {
                if ((((BorderStyle)(Parent)).BorderType == BorderTypes.DoubleInner3D) || (((BorderStyle)(Parent)).BorderType == BorderTypes.DoubleOuter3D)
                    || (((BorderStyle)(Parent)).BorderType == BorderTypes.Inner3D) || (((BorderStyle)(Parent)).BorderType == BorderTypes.Outer3D))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
