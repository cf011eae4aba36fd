using System;
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Event data for positioning a text box; every value starts empty until a handler sets it, so
	/// readers should treat an empty value as not set.
	/// </summary>
	public class PositionTextBoxEventArgs : EventArgs
    {
        private Size PSize = Size.Empty;
        private Point PLocation = Point.Empty;
        private Rectangle PTextBoxRectangle = Rectangle.Empty;

        public PositionTextBoxEventArgs()
        {
        }

        /// <summary>
        /// The size of the textbox rectangle in client space
        /// </summary>
        public Size Size
        {
            get { return this.PSize; }
            set { this.PSize = value; }
        }

        /// <summary>
        /// The location in client space
        /// </summary>
        public Point Location
        {
            get { return this.PLocation; }
            set { this.PLocation = value; }
        }

        /// <summary>
        /// Stored apart from Size and Location; setting one never updates the others.
        /// </summary>
        public Rectangle TextBoxRectangle
        {
            get { return this.PTextBoxRectangle; }
            set { this.PTextBoxRectangle = value; }
        }

    }
}
