using System.Windows.Forms;

namespace CtiConsole
{
    /// <summary>
    /// The speed-dial panel's flow panel: a FlowLayoutPanel that paints double-buffered, so that
    /// the many speed-dial labels do not flicker while they are dragged and scrolled.
    /// </summary>
    public class FlowLayoutPanelEx : FlowLayoutPanel
    {
        public FlowLayoutPanelEx()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }
    }
}
