/*
 * A designer for ELPanel that adds nothing of its own, so ELPanel gets exactly the design-time
 * behaviour of ELPanelBaseDesigner.
 */
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Microsoft.Win32;

namespace Draterio.Windows.Forms.EntryLib.v1.Design {
    public class ELPanelDesigner : Draterio.Windows.Forms.EntryLib.v1.Design.ELPanelBaseDesigner {
        public ELPanelDesigner() : base()
        {
        }
    }
}
