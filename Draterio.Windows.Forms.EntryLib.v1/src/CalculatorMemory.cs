/*
 * A label that rescales from a stored base size and location rather than its current bounds, so
 * each scale factor is applied to the same originals instead of compounding.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    internal class CalculatorMemory : Label
    {
        const int defaultWidth = 24;
        const int defaultHeight = 24;
        bool sizeInitialized = false;
        int width0;
        int height0;
        bool locationInitialized = false;
        int x0;
        int y0;
        public CalculatorMemory()
        {
        }

        protected override void ScaleCore(float dx, float dy)
        {
            // With dx = 1.5, the 24-pixel base gives a width of 36, whatever the current size is.
            Size = new Size((int)(dx * width0), (int)(dy * height0));
            Location = new Point((int)(dx * x0), (int)(dy * y0));
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (!sizeInitialized)
            {
                // The base size is always the 24×24 constants, not the size just set.
                width0 = defaultWidth;
                height0 = defaultHeight;
                sizeInitialized = true;
            }
        }
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            if (!locationInitialized)
            {
                // Only the first location change is kept as the base position.
                x0 = Left;
                y0 = Top;
                locationInitialized = true;
            }
        }
    }
}
