/*
 * Designer for ELButton that, after the base defaults, sets the new button's text to the control's
 * name, so a newly placed button shows that name.
 */
using System.Drawing.Design;

using Draterio.Windows.Forms.EntryLib.v1;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	public class ELButtonDesigner : ELControlBaseDesigner
	{
		public ELButtonDesigner() : base()
		{
		}

		public override void OnSetComponentDefaults()
		{
			base.OnSetComponentDefaults();
			ELButton MyControl = (ELButton)Control;
			MyControl.TextStyle.Text = Control.Name;
		}
	}
}
