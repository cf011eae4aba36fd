/*
 * Pairs an orbit with the form button and the toolbar button that show it, plus a Transient flag
 * that starts false. This class is not marked Serializable, since it holds live UI controls.
 */
using System.Windows.Forms;

namespace CtiClientCommon
{
    public class OrbitData
    {
        private Button _button;
        private ToolStripButton _tsButton;
        private bool _transient;
            

        public Button Button
        {
            get { return _button; }
            set { _button = value; }
        }

        public ToolStripButton TSButton
        {
            get { return _tsButton; }
            set { _tsButton = value; }
        }

        public bool Transient
        {
            get { return _transient; }
            set { _transient = value; }
        }
    }
}
