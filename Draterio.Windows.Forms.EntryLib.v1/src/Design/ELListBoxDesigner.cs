/*
 * Design-time support for ELListBox. When a new instance is placed, it fills the header and footer
 * styles with caption text and system-colour gradients. It also adds snap lines at the bottom edge
 * of the header and the top edge of the footer, so other controls can align to them.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Draterio.Windows.Forms.EntryLib.v1;
namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
    /// <summary>
    /// Designer for the ELListBox
    /// </summary>
    public class ELListBoxDesigner : ELControlBaseDesigner
    {
        #region Constructors

        public ELListBoxDesigner()
			: base()
		{
		}

        #endregion Constructors

        public override void OnSetComponentDefaults()
        {
            // The header caption takes the control's name, and the footer caption is that name
            // prefixed with "Footer of ".
            ELListBox ctrl = (ELListBox)this.Control;

            ctrl.HeaderStyle.TextStyle.Text = ctrl.Name;
            ctrl.HeaderStyle.BackgroundStyle.GradientStartColor = SystemColors.InactiveCaption;
            ctrl.HeaderStyle.BackgroundStyle.GradientEndColor = SystemColors.ActiveCaption;
            ctrl.HeaderStyle.BackgroundStyle.GradientAngle=90;
            ctrl.HeaderStyle.TextStyle.TextAlign = ContentAlignment.MiddleLeft;
            ctrl.HeaderStyle.Height = 24;

            ctrl.FooterStyle.TextStyle.Text = "Footer of " + ctrl.Name;
            // The footer uses the header's two gradient colours in reverse order.
            ctrl.FooterStyle.BackgroundStyle.GradientStartColor = SystemColors.ActiveCaption;
            ctrl.FooterStyle.BackgroundStyle.GradientEndColor = SystemColors.InactiveCaption;            
            ctrl.FooterStyle.TextStyle.TextAlign = ContentAlignment.MiddleLeft;

        }

        public override System.Collections.IList SnapLines
        {
            get
            {
                // The list returned by the base designer is extended in place rather than copied.
                System.Collections.ArrayList newSnapLines = base.SnapLines as System.Collections.ArrayList;

                ELPanelControlBase ctrl = (ELPanelControlBase)Control;
                if (ctrl.HeaderStyle.Visible)
                {
                    // The header line sits at an offset of HeaderStyle.Height from the top of the
                    // control.
                    newSnapLines.Add(new SnapLine(SnapLineType.Bottom, ctrl.HeaderStyle.Height, SnapLinePriority.Always));
                }
                if (ctrl.FooterStyle.Visible)
                {
                    // The offset is measured from the top of the control. For example, a Height of
                    // 200 and a footer Height of 24 put the line at 176, where the footer begins.
                    newSnapLines.Add(new SnapLine(SnapLineType.Bottom, ctrl.Height - ctrl.FooterStyle.Height, SnapLinePriority.Always));
                }
                return newSnapLines;
            }
        }
    }
}
