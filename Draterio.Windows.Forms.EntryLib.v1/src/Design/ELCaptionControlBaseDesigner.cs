/*
 * Tells the Windows Forms designer how an ELCaptionControlBase may be resized and aligned on the
 * design surface. It also fills in the caption text when a new control is dropped. Resize handles
 * depend on the control's AutoSize, and an extra baseline snap line follows the embedded text box.
 */
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace Draterio.Windows.Forms.EntryLib.v1.Design {	
    public class ELCaptionControlBaseDesigner : ELControlBaseDesigner
	{
        public override SelectionRules SelectionRules
        {
            get
            {
                // With AutoSize on, the control sets its own height, so only the left and right
                // edges get grab handles; otherwise all four edges can be dragged.
                if (((ELCaptionControlBase) Control).AutoSize)
                    return SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.LeftSizeable | SelectionRules.RightSizeable; 
                else
                    return SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.TopSizeable | SelectionRules.BottomSizeable |SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
            }
        }
        #region Methods
        /// <summary>
        /// Called when the designer enables the control to set its default property values.
        /// </summary>
        public override void OnSetComponentDefaults()
        {
            ((ELCaptionControlBase) Control).CaptionStyle.TextStyle.Text = ((ELCaptionControlBase) Control).Name;
        }

        #endregion

        #region Public Properties

        public override IList SnapLines
        {
            get
            {
                // Starts from the snap lines the base designer reports, then adds one more.
                ArrayList SnapLines = base.SnapLines as ArrayList;
                ELCaptionControlBase MyControl = (ELCaptionControlBase) Control;
                // A Baseline snap line at the bottom of the inner text box lets other controls
                // line up with the edit area rather than with the caption.
                SnapLines.Add(new SnapLine(SnapLineType.Baseline, MyControl.MyTextBox.Bottom, SnapLinePriority.Always));
                return SnapLines;
            }
        }

        #endregion


    }
}
