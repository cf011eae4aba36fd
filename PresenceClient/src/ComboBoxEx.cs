using System.Drawing;
using System.Windows.Forms;

namespace ComboBoxEx
{
    /// <summary>
    /// A combo box that draws each item's image from ImageList in front of its text. The presence
    /// forms fill it with ComboBoxExItem entries whose ImageIndex points into ImageList.
    /// </summary>
    public class ComboBoxEx : ComboBox
    {
        private ImageList _imageList;

        public ComboBoxEx()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public ImageList ImageList
        {
            get { return _imageList; }
            set
            {
                _imageList = value;
                if (value != null && value.ImageSize.Height > ItemHeight)
                    ItemHeight = value.ImageSize.Height;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index < 0 || e.Index >= Items.Count)
                return;
            object entry = Items[e.Index];
            ComboBoxExItem item = entry as ComboBoxExItem;
            Rectangle bounds = e.Bounds;
            int textLeft = bounds.Left;
            if (item != null && _imageList != null && item.ImageIndex >= 0 && item.ImageIndex < _imageList.Images.Count)
            {
                Image image = _imageList.Images[item.ImageIndex];
                e.Graphics.DrawImage(image, bounds.Left, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);
                textLeft += image.Width + 2;
            }
            using (Brush brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(GetItemText(entry), e.Font, brush, textLeft, bounds.Top + (bounds.Height - e.Font.Height) / 2);
            }
        }
    }

    /// <summary>
    /// An entry of ComboBoxEx: its text and the index of its image in the combo's ImageList.
    /// </summary>
    public class ComboBoxExItem
    {
        public ComboBoxExItem(string text, int imageIndex)
        {
            Text = text;
            ImageIndex = imageIndex;
        }

        public string Text { get; set; }

        public int ImageIndex { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
