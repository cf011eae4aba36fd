using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
    /// <summary>
    /// Provides the Designer class for the ELCheckBox
    /// </summary>
    public class ELCheckBoxDesigner : ELControlBaseDesigner
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ELCheckBoxDesigner()
            : base()
        {
        }

        /// <summary>
        /// Overrides to initialize defaults of some properties 
        /// </summary>
        public override void OnSetComponentDefaults()
        {
            base.OnSetComponentDefaults();

            ELCheckBox MyCheckBox = (ELCheckBox)this.Control;
            // A new check box gets its own name as its text, left-aligned and vertically centred
            // next to the box.
            MyCheckBox.TextStyle.Text = this.Control.Name;
            MyCheckBox.TextStyle.TextAlign = ContentAlignment.MiddleLeft;

        }

    }
}
