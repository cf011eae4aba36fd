/*
 * When an ELRadioButton is dropped on the design surface, it takes the base defaults, then uses
 * its control name as caption text, aligned middle-left.
 */
using Draterio.Windows.Forms.EntryLib.v1;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
    /// <summary>
    /// Defines a custom designer for ELRadioButton control.
    /// </summary>
    public class ELRadioButtonDesigner : ELControlBaseDesigner
    {
        public override void OnSetComponentDefaults()
        {
            base.OnSetComponentDefaults();
            ELRadioButton MyELRadioButton = (ELRadioButton)Control;
            MyELRadioButton.TextStyle.Text = Control.Name;
            MyELRadioButton.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        }
    }
}
