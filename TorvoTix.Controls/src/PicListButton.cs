/*
 * Shows one image from an assigned ImageList as the control's background, with the colour of that
 * image's top-left pixel made transparent. Assigning a non-empty list selects image 0. Setting
 * ImageIndex copies the chosen image into a new bitmap, applies the transparency and repaints.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace TorvoTix.Controls
{
    public class PicListButton : PictureBox
    {
        private IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        internal ImageList m_imgList = null;
        internal int m_imgIdx = -1;

        [Description("Image List")]
        [Category("Appearance")]
        public ImageList ImageList
        {
            get { return m_imgList; }
            // Assigning an empty or null list keeps the current background and index.
            set
            {
                m_imgList = value;
                // set the default image
                if (m_imgList != null && m_imgList.Images.Count > 0)
                    ImageIndex = 0;
            }
        }

        [Category("Appearance")]
        [Description("Image Index")]
        public int ImageIndex
        {
            get { return m_imgIdx; }
            set
            {
                // Ignored when there is no list, or the value is negative or not below the image
                // count; the previous index and background then stay.
                if (m_imgList != null && value >= 0)
                {
                    if (value < m_imgList.Images.Count)
                    {
                        m_imgIdx = value;
                        // Applies the transparency to a new bitmap copy rather than to the list's
                        // image.
                        Bitmap bmp = new Bitmap(m_imgList.Images[m_imgIdx]);
                        bmp.MakeTransparent(bmp.GetPixel(0, 0));
                        this.BackgroundImage = bmp;
                        this.Invalidate();
                    }
                }
            }
        }

        public PicListButton()
        {
            this.DoubleBuffered = true;
            InitializeComponent();

            // Set the background to the default image
            try
            {
                if (m_imgIdx >= 0 && m_imgList != null &&
                    m_imgList.Images.Count > m_imgIdx)
                {
                    ImageIndex = m_imgIdx;
                }
            }
            catch
            {
            }
        }
    }
}
