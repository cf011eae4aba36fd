/*
 * Sets the starting look of a newly added calculator control. The header gets the control's name
 * as text, a 90-degree gradient from the inactive to the active caption colour, middle-left text
 * and a height of 24. The footer is titled "Footer of" plus the name and uses the same two colours
 * in reverse order.
 */
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	public class ELCalculatorDesigner : ELControlBaseDesigner
	{
		public ELCalculatorDesigner() {
		}

		public override void OnSetComponentDefaults() {
			// The cast requires this designer to be attached to an ELCalculator; any other control
			// type raises InvalidCastException.
			ELCalculator c = (ELCalculator)Control;
			c.HeaderStyle.TextStyle.Text = c.Name;
			c.HeaderStyle.BackgroundStyle.GradientStartColor = System.Drawing.SystemColors.InactiveCaption;
			c.HeaderStyle.BackgroundStyle.GradientEndColor = System.Drawing.SystemColors.ActiveCaption;
			// 90 is the angle that the gradient editor lists as Vertical.
			c.HeaderStyle.BackgroundStyle.GradientAngle = 90;
			c.HeaderStyle.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			c.HeaderStyle.Height = 24;

			c.FooterStyle.TextStyle.Text = "Footer of " + c.Name;
			c.FooterStyle.BackgroundStyle.GradientStartColor = System.Drawing.SystemColors.ActiveCaption;
			c.FooterStyle.BackgroundStyle.GradientEndColor = System.Drawing.SystemColors.InactiveCaption;
			c.FooterStyle.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		} // End Sub OnSetComponentDefaults
	} // End Class ELCalculatorDesigner
} // End Namespace Draterio.Windows.Forms.EntryLib
