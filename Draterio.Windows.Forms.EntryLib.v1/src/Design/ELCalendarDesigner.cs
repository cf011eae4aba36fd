/*
 * Sets up a new ELCalendar in the Windows Forms designer and controls how it is handled on the
 * design surface. OnSetComponentDefaults gives the header and footer their starting text,
 * gradients and alignment. SelectionRules lets the calendar be moved but not resized. SnapLines
 * adds alignment lines at the header's lower edge and at the footer's upper edge whenever each is
 * visible.
 */
using System.Collections;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using Draterio.Windows.Forms.EntryLib.v1.Design;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	public class ELCalendarDesigner : ELControlBaseDesigner
	{
		public ELCalendarDesigner()
			: base()
		{
		}

		public override void OnSetComponentDefaults()
		{
			// Throws InvalidCastException if the control being designed is not an ELCalendar.
			ELCalendar OurControl = (ELCalendar)this.Control;
			
			OurControl.HeaderStyle.TextStyle.Text = OurControl.Name;
			OurControl.HeaderStyle.BackgroundStyle.GradientStartColor = System.Drawing.SystemColors.InactiveCaption;
			OurControl.HeaderStyle.BackgroundStyle.GradientEndColor = System.Drawing.SystemColors.ActiveCaption;
			OurControl.HeaderStyle.BackgroundStyle.GradientAngle = 90;
			OurControl.HeaderStyle.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			OurControl.HeaderStyle.Height = 24;
			OurControl.FooterStyle.TextStyle.Text = "Footer of " + OurControl.Name;
			OurControl.FooterStyle.BackgroundStyle.GradientStartColor = System.Drawing.SystemColors.ActiveCaption;
			OurControl.FooterStyle.BackgroundStyle.GradientEndColor = System.Drawing.SystemColors.InactiveCaption;
			OurControl.FooterStyle.TextStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		}

		public override SelectionRules SelectionRules
		{
			get
			{
				// Leaving out the Sizeable flags removes the resize grips.
				return SelectionRules.Visible | SelectionRules.Moveable;
			}
		}

		public override IList SnapLines
		{
			get
			{
				ArrayList Lines;
				ELPanelControlBase CalendarToDraw;

				Lines = (ArrayList)base.SnapLines;
				CalendarToDraw = (ELPanelControlBase)(base.Control);
				
				if (CalendarToDraw.HeaderStyle.Visible)
				{
					Lines.Add(new SnapLine(SnapLineType.Top, CalendarToDraw.HeaderStyle.Height, SnapLinePriority.Always));
					Lines.Add(new SnapLine(SnapLineType.Bottom, CalendarToDraw.HeaderStyle.Height, SnapLinePriority.Always));
				}
				
				if (CalendarToDraw.FooterStyle.Visible)
				{
					// Footer lines are measured up from the bottom; Height 200 with a 24-pixel
					// footer puts both lines at 176.
					Lines.Add(new SnapLine(SnapLineType.Top, CalendarToDraw.Height - CalendarToDraw.FooterStyle.Height, SnapLinePriority.Always));
					Lines.Add(new SnapLine(SnapLineType.Bottom, CalendarToDraw.Height - CalendarToDraw.FooterStyle.Height, SnapLinePriority.Always));
				}

				return Lines;
			}
		}
	}
}
