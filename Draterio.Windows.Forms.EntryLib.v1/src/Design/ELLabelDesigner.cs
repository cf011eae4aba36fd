/*
 * Designer for ELLabel that, after the base designer applies its defaults to a newly created
 * component, copies the control's Name into the label's TextStyle text.
 */
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Draterio.Windows.Forms.EntryLib.v1.Design {
	public class ELLabelDesigner : ELControlBaseDesigner {
		public ELLabelDesigner() {}

		public override void OnSetComponentDefaults() {
			base.OnSetComponentDefaults ();
			((ELLabel)Control).TextStyle.Text = this.Control.Name;
		}
		
	}
}
