// Stand-in for the outside NSPAControls button control (not served): a WinForms button with a
// rounded outline, a highlight colour while the mouse is over it, optional images for the normal,
// hot and pressed states, and a tool tip. Only the members that 031's frmMessage uses.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace NSPAControls
{
    public enum eButtonForm { Hot }

    public enum eTextAlign { Left }

    public class NSButton : Button
    {
        private eButtonForm buttonForm;
        private int curvature;
        private Color highlightColor = SystemColors.Highlight;
        private Image normalImage, hottrackImage, pressedImage;
        private bool onlyShowBitmap;
        private eTextAlign textAlign;
        private string toolTip;
        private ToolTip tip;
        private bool hot, pressed;

        public eButtonForm ButtonForm
        {
            get { return buttonForm; }
            set { buttonForm = value; FlatStyle = FlatStyle.Flat; Invalidate(); }
        }

        /// <summary>Corner radius of the outline, in pixels.</summary>
        public int Curvature
        {
            get { return curvature; }
            set { curvature = value; UpdateRegion(); }
        }

        /// <summary>Back colour while the mouse is over the button.</summary>
        public Color HighlightColor
        {
            get { return highlightColor; }
            set { highlightColor = value; FlatAppearance.MouseOverBackColor = value; }
        }

        public Image NormalImage
        {
            get { return normalImage; }
            set { normalImage = value; UpdateState(); }
        }

        public Image HottrackImage
        {
            get { return hottrackImage; }
            set { hottrackImage = value; UpdateState(); }
        }

        public Image PressedImage
        {
            get { return pressedImage; }
            set { pressedImage = value; UpdateState(); }
        }

        /// <summary>Show the image alone, without the text.</summary>
        public bool OnlyShowBitmap
        {
            get { return onlyShowBitmap; }
            set { onlyShowBitmap = value; Invalidate(); }
        }

        public new eTextAlign TextAlign
        {
            get { return textAlign; }
            set { textAlign = value; base.TextAlign = ContentAlignment.MiddleLeft; }
        }

        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
                if (tip == null && !string.IsNullOrEmpty(value))
                    tip = new ToolTip();
                if (tip != null)
                    tip.SetToolTip(this, value);
            }
        }

        protected override void OnMouseEnter(EventArgs e) { hot = true; UpdateState(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { hot = false; UpdateState(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { pressed = true; UpdateState(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { pressed = false; UpdateState(); base.OnMouseUp(e); }
        protected override void OnResize(EventArgs e) { base.OnResize(e); UpdateRegion(); }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            if (!onlyShowBitmap || Image == null)
            {
                base.OnPaint(pevent);
                return;
            }
            pevent.Graphics.Clear(BackColor);
            pevent.Graphics.DrawImage(Image, (Width - Image.Width) / 2, (Height - Image.Height) / 2, Image.Width, Image.Height);
        }

        private void UpdateState()
        {
            Image = pressed && pressedImage != null ? pressedImage
                : hot && hottrackImage != null ? hottrackImage : normalImage;
            Invalidate();
        }

        private void UpdateRegion()
        {
            if (curvature <= 0 || Width <= 0 || Height <= 0)
            {
                Region = null;
                return;
            }
            int d = Math.Min(2 * curvature, Math.Min(Width, Height));
            GraphicsPath path = new GraphicsPath();
            path.AddArc(0, 0, d, d, 180, 90);
            path.AddArc(Width - d, 0, d, d, 270, 90);
            path.AddArc(Width - d, Height - d, d, d, 0, 90);
            path.AddArc(0, Height - d, d, d, 90, 90);
            path.CloseFigure();
            Region = new Region(path);
        }
    }
}
