using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace TorvoTix.Controls
{
    /// <summary>
    /// Splits an animated GIF into its frames: Images holds one image per frame, in order,
    /// at the requested size (the GIF's own size when none is given).
    /// </summary>
    public class GifImage
    {
        private readonly ImageList m_images = new ImageList();

        public GifImage(string fileName) : this(Image.FromFile(fileName), Size.Empty)
        { }

        public GifImage(string fileName, Size imgSize) : this(Image.FromFile(fileName), imgSize)
        { }

        public GifImage(Image img, Size imgSize)
        {
            m_images.ColorDepth = ColorDepth.Depth32Bit;
            m_images.ImageSize = imgSize.IsEmpty ? img.Size : imgSize;
            FrameDimension dimension = new FrameDimension(img.FrameDimensionsList[0]);
            int count = img.GetFrameCount(dimension);
            for (int i = 0; i < count; i++)
            {
                img.SelectActiveFrame(dimension, i);
                m_images.Images.Add(new Bitmap(img));
            }
            img.SelectActiveFrame(dimension, 0);
        }

        public ImageList Images
        {
            get { return m_images; }
        }
    }
}
