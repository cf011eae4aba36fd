using System.Drawing;
using TorvoTix.Directory;

namespace PresenceClient
{
    /// <summary>
    /// A LabelEx that stands for one directory contact on a busy-lamp panel: it keeps the contact,
    /// the text the panel sorts by, the display format chosen for the panel, and can be
    /// highlighted in HighLightColor while it is the current button.
    /// </summary>
    public class ElLabelEx : LabelEx
    {
        public enum DisplayFormats
        {
            Classic,
            Small,
            Profile,
            Short,
            ExtOnly,
            Normal,
            TwoLine,
            IconText,
            BusyStateText
        }

        /// <summary>
        /// Which parts of the contact the button shows.
        /// </summary>
        public enum DisplayObjects
        {
            STATUS,
            STATUS_LABEL_NUMBER
        }

        private bool _highLight;
        private Color _highLightColor = Color.Orange;
        private Color _normalColor;
        private bool _gradient;

        public ElLabelEx()
        {
        }

        public ElLabelEx(DisplayFormats format, DisplayObjects objects, Color gradientStart, Color gradientEnd)
        {
            DisplayFormat = format;
            DisplayObject = objects;
            GradientStartColor = gradientStart;
            GradientEndColor = gradientEnd;
            PaintGradient = !gradientStart.IsEmpty && !gradientEnd.IsEmpty;
        }

        public DisplayFormats DisplayFormat { get; set; }

        public DisplayObjects DisplayObject { get; set; }

        public ContactItem Contact { get; set; }

        public string SortText { get; set; }

        public Color HighLightColor
        {
            get { return _highLightColor; }
            set
            {
                _highLightColor = value;
                if (_highLight)
                    pnl.BackgroundStyle.SolidColor = value;
            }
        }

        /// <summary>
        /// While true the panel is painted solid in HighLightColor; turning it off brings back the
        /// gradient or solid colour that it had before.
        /// </summary>
        public bool HighLight
        {
            get { return _highLight; }
            set
            {
                if (value == _highLight)
                    return;
                if (value)
                {
                    _normalColor = SolidBackColor;
                    _gradient = PaintGradient;
                    PaintGradient = false;
                    SolidBackColor = _highLightColor;
                }
                else
                {
                    SolidBackColor = _normalColor;
                    PaintGradient = _gradient;
                }
                _highLight = value;
                pnl.Invalidate();
            }
        }

    }
}
