/*
 * Shapes Windows Forms forms and buttons to the outline of an image. CreateControlRegion sizes the
 * control to the image and installs the image as a background or an ImageList index. It then asks
 * CalculateControlGraphicsPath for a path and turns that path into the control's Region. The path
 * comes from scanning a 24bpp locked copy of the bitmap row by row. Every pixel matching the
 * top-left pixel's colour is left out, and each run of other pixels becomes a rectangle one pixel
 * high. Controls that are neither Form nor Button are only resized and refreshed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace BitmapRegion
{
    public class BitmapRegion
    {
        public BitmapRegion()
        {
        }

        public static void CreateControlRegion(Control control, Image image)
        {
            // An index of -1 means a button with an ImageList keeps its current ImageIndex.
            CreateControlRegion(control, image, -1);
        }

        public static void CreateControlRegion(Control control, Image image, int index)
        {
            // A null control or image leaves everything unchanged.
            if (control == null || image == null)
            {
                return;
            }
            control.Width = image.Width;
            control.Height = image.Height;
            if (control is Form)
            {
                //Resize the form
                Form form = (Form)control;
                // The form grows by 15 and 35 pixels beyond the image, but the region below is
                // built in image coordinates, so only the image's outline stays visible.
                form.Width += 15;
                form.Height += 35;
                //Set the background style
                form.FormBorderStyle = FormBorderStyle.None;
                //Set it as the background image
                form.BackgroundImage = image;
                //Create the Bitmap and GraphicsPath objects
                Bitmap bitmap = new Bitmap(image);
                GraphicsPath path = CalculateControlGraphicsPath(bitmap);
                //Set the resulting region to the form
                form.Region = new Region(path);
            }
            else if (control is Button)
            {
                Button button = (Button)control;
                button.Text = "";
                button.Cursor = Cursors.Hand;
                // With an ImageList, a negative index falls back to the current ImageIndex (for
                // example -1 with ImageIndex 3 keeps 3). The region is still computed from the
                // passed image either way.
                if (button.ImageList != null)
                {
                    if (index < 0)
                        index = button.ImageIndex;
                    button.ImageIndex = index;
                }
                else
                {
                    button.BackgroundImage = image;
                }
                //Create the Bitmap and GraphicsPath objects
                Bitmap bitmap = new Bitmap(image);
                GraphicsPath path = CalculateControlGraphicsPath(bitmap);
                //Set the button's Region property to the GraphicsPath
                Region r = new Region(path);
                button.Region = r;
                // The one-pixel growth happens after the region is set and does not change the
                // region.
                button.Width = button.Width + 1;
                button.Height = button.Height + 1;
            }
            control.Refresh();
        }

        private static unsafe GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
        {
            // The top-left pixel defines the cut-out colour, so every pixel of that colour
            // anywhere in the image is excluded.
            Color colorTransparent = bitmap.GetPixel(0, 0);

            GraphicsPath path = new GraphicsPath();

            int intXStart = -1;

            Color pixelColor = new Color();

            // Locking as Format24bppRgb gives three bytes per pixel in blue, green, red order,
            // which the reads below rely on.
            System.Drawing.Imaging.BitmapData imageData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            IntPtr scan0 = imageData.Scan0;

            // Rows are padded to Stride bytes. For example, a width of 10 uses 30 bytes, so a
            // stride of 32 means 2 bytes are skipped at each row end.
            int skipPixels = imageData.Stride - (bitmap.Width * 3);

            int intHeight = bitmap.Height;
            int intWidth = bitmap.Width;

            byte* pixel = (byte*)(void*)scan0;

            unsafe
            {
                for (int intY = 0; intY < intHeight; intY++)
                {
                    for (int intX = 0; intX < intWidth; intX++)
                    {
                        int blue = *pixel;
                        int green = *(pixel + 1);
                        int red = *(pixel + 2);

                        // The 24bpp copy has no alpha, so each pixel takes the corner's alpha
                        // and only the colours are compared.
                        pixelColor = Color.FromArgb(colorTransparent.A, red, green, blue);

                        if (pixelColor == colorTransparent)
                        {
                            // A cut-out pixel closes the open run. Opaque pixels from x=3 through
                            // x=6 followed by a cut-out pixel at x=7 give a rectangle at x 3 with
                            // width 4.
                            if (intXStart != -1)
                            {
                                path.AddRectangle(new Rectangle(intXStart, intY, intX - intXStart, 1));
                                intXStart = -1;
                            }
                        }
                        else
                        {
                            if (intXStart == -1)
                                intXStart = intX;
                        }

                        pixel += 3;
                    }
                    // A run still open at the row's end extends to the right edge, and the start
                    // marker is reset so runs never span rows.
                    if (intXStart != -1)
                    {
                        path.AddRectangle(new Rectangle(intXStart, intY, intWidth - intXStart, 1));
                        intXStart = -1;
                    }
                    pixel += skipPixels;
                }
            }

            // The bits are unlocked before the path is returned, and the bitmap is usable again
            // afterwards.
            bitmap.UnlockBits(imageData);
            return path;
        }
    }
}
