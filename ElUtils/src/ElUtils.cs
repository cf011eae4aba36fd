/*
 * Widens custom EL controls in a Windows Forms control tree so that their text fits. Each Adjust
 * method measures strings with a Graphics object from CreateGraphics and scales the measured width
 * by a fixed factor. Each method also walks the whole subtree below the control it is given.
 * AdjustAll runs seven of these passes in a fixed order and stops at the first one that reports an
 * error. No exception leaves these methods: a pass returns "" when it succeeds, or its own name
 * followed by the exception message when it fails.
 */
namespace ElUtils
{
    using global::Draterio.Windows.Forms.EntryLib.v1;
    using global::Microsoft.VisualBasic.CompilerServices;
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;

    /// <summary>
    /// Stateless static helpers. The only thing they change is the size properties of the controls
    /// they are passed.
    /// </summary>
    public class ElUtils
    {
        /// <summary>
        /// Runs the passes in this order: buttons, check boxes, combo boxes, entry boxes, group
        /// boxes, labels, radio buttons. A nonempty result ends the sequence, so if
        /// AdjustComboBoxes returns "AdjustComboBoxes: ...", the entry boxes, group boxes, labels
        /// and radio buttons are left unchanged.
        /// </summary>
        public static string AdjustAll(Control ctrl)
        {
            string str = "";
            try
            {
                str = AdjustButtons(ctrl);
                // CompareString with false compares in binary mode and returns 0 for equal
                // strings, so any message other than "" is passed straight back to the caller.
                if (Operators.CompareString(str, "", false) != 0)
                {
                    return str;
                }
                str = AdjustCheckBoxes(ctrl);
                if (Operators.CompareString(str, "", false) != 0)
                {
                    return str;
                }
                str = AdjustComboBoxes(ctrl);
                if (Operators.CompareString(str, "", false) != 0)
                {
                    return str;
                }
                str = AdjustEntryBoxes(ctrl);
                if (Operators.CompareString(str, "", false) != 0)
                {
                    return str;
                }
                str = AdjustGroupBoxes(ctrl);
                if (Operators.CompareString(str, "", false) != 0)
                {
                    return str;
                }
                str = AdjustLabels(ctrl);
                if (Operators.CompareString(str, "", false) != 0)
                {
                    return str;
                }
                str = AdjustRadioButtons(ctrl);
                if (Operators.CompareString(str, "", false) != 0)
                {
                    return str;
                }
            }
            catch (Exception exception)
            {
                // The Err object is set here and cleared again after the message is built, so this
                // caught exception does not remain in Err.
                ProjectData.SetProjectError(exception);
                string message = "AdjustAll: " + exception.Message;
                ProjectData.ClearProjectError();
                return message;
            }
            return "";
        }

        public static string AdjustButtons(Control ctrl)
        {
            try
            {
                if (ctrl is ELButton)
                {
                    ELButton button = (ELButton)ctrl;
                    // Requires 1.25 times the measured text width. For example, text measuring 80
                    // pixels gives 100. The checked cast throws OverflowException if the result is
                    // outside the int range, and the catch below reports it. The control only
                    // grows: a wider control is left as it is.
                    int minWidth = checked((int)Math.Round(ctrl.CreateGraphics().MeasureString(button.Text, button.Font).Width * 1.25));
                    if (ctrl.Width < minWidth)
                    {
                        ctrl.Width = minWidth;
                    }
                }
                // Every child is visited, including children of non-EL containers such as panels.
                // This means a button nested at any depth is reached.
                foreach (Control child in ctrl.Controls)
                {
                    // The recursive result is discarded. A failure inside a child's subtree is
                    // returned only to this loop, which then continues with the next sibling, so
                    // the caller never sees it.
                    AdjustButtons(child);
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                string str = "AdjustButtons: " + exception.Message;
                ProjectData.ClearProjectError();
                return str;
            }
            return "";
        }

        public static string AdjustCheckBoxes(Control ctrl)
        {
            try
            {
                if (ctrl is ELCheckBox)
                {
                    ELCheckBox box = (ELCheckBox)ctrl;
                    // Adds a fixed 40 pixels after scaling. For example, 80 measured pixels gives
                    // 80 × 1.25 + 40 = 140. The text comes from TextStyle.Text, not from Text.
                    int minWidth = checked((int)Math.Round((ctrl.CreateGraphics().MeasureString(box.TextStyle.Text, box.Font).Width * 1.25) + 40.0));
                    if (ctrl.Width < minWidth)
                    {
                        ctrl.Width = minWidth;
                    }
                }
                foreach (Control child in ctrl.Controls)
                {
                    AdjustCheckBoxes(child);
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                string str = "AdjustCheckBoxes: " + exception.Message;
                ProjectData.ClearProjectError();
                return str;
            }
            return "";
        }

        public static string AdjustComboBoxes(Control ctrl)
        {
            try
            {
                if (ctrl is ELComboBox)
                {
                    ELComboBox box = (ELComboBox)ctrl;
                    // A hidden caption is set to zero size, so it adds nothing to the width
                    // computed below.
                    if (!box.CaptionStyle.Visible)
                    {
                        box.CaptionStyle.CaptionSize = 0;
                    }
                    else
                    {
                        // The caption is sized to 1.25 times its text width and is only ever
                        // enlarged, never reduced.
                        int minCaptionSize = checked((int)Math.Round(ctrl.CreateGraphics().MeasureString(box.CaptionStyle.TextStyle.Text, box.CaptionStyle.TextStyle.Font).Width * 1.25));
                        if (box.CaptionStyle.CaptionSize < minCaptionSize)
                        {
                            box.CaptionStyle.CaptionSize = minCaptionSize;
                        }
                    }
                    // The width is recalculated only when the combo box has at least one item. An
                    // empty combo box keeps its current width.
                    if (box.Items.Count > 0)
                    {
                        int widestItem = 0;
                        foreach (ELListBoxItem item in box.Items)
                        {
                            // Each item is measured by its ToString text in the edit box font, and
                            // the widest scaled value is kept.
                            int itemWidth = checked((int)Math.Round(ctrl.CreateGraphics().MeasureString(item.ToString(), box.EditBoxStyle.Font).Width * 1.25));
                            if (itemWidth > widestItem)
                            {
                                widestItem = itemWidth;
                            }
                        }
                        // Unlike the other passes, this branch assigns the width outright, so it
                        // can shrink the control. For example, with Height 21 and a caption of 50:
                        // a widest item of 15 gives 50 + 42 = 92, while a widest item of 60 gives
                        // 50 + 60 + 21 = 131.
                        if (widestItem < ctrl.Height)
                        {
                            ctrl.Width = checked(box.CaptionStyle.CaptionSize + ctrl.Height * 2);
                        }
                        else
                        {
                            ctrl.Width = checked((box.CaptionStyle.CaptionSize + widestItem) + ctrl.Height);
                        }
                    }
                }
                foreach (Control child in ctrl.Controls)
                {
                    AdjustComboBoxes(child);
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                string str = "AdjustComboBoxes: " + exception.Message;
                ProjectData.ClearProjectError();
                return str;
            }
            return "";
        }

        public static string AdjustEntryBoxes(Control ctrl)
        {
            try
            {
                if (ctrl is ELEntryBox)
                {
                    ELEntryBox box = (ELEntryBox)ctrl;
                    // This caption handling is the same as in AdjustComboBoxes: a hidden caption
                    // becomes zero, and a visible one grows to fit 1.25 times its text.
                    if (!box.CaptionStyle.Visible)
                    {
                        box.CaptionStyle.CaptionSize = 0;
                    }
                    else
                    {
                        int minCaptionSize = checked((int)Math.Round(ctrl.CreateGraphics().MeasureString(box.CaptionStyle.TextStyle.Text, box.CaptionStyle.TextStyle.Font).Width * 1.25));
                        if (box.CaptionStyle.CaptionSize < minCaptionSize)
                        {
                            box.CaptionStyle.CaptionSize = minCaptionSize;
                        }
                    }
                    // When the value's text is empty, the width is left unchanged.
                    if (Operators.CompareString(box.Value.ToString(), "", false) != 0)
                    {
                        int valueWidth = checked((int)Math.Round(ctrl.CreateGraphics().MeasureString(box.Value.ToString(), box.EditBoxStyle.Font).Width * 1.25));
                        // The width must cover the caption plus the scaled value text. For
                        // example, a caption of 50 and a value of 80 pixels (100 after scaling)
                        // require 150. A control that is already wider is kept.
                        if (ctrl.Width < checked(box.CaptionStyle.CaptionSize + valueWidth))
                        {
                            ctrl.Width = checked(box.CaptionStyle.CaptionSize + valueWidth);
                        }
                    }
                }
                foreach (Control child in ctrl.Controls)
                {
                    AdjustEntryBoxes(child);
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                string str = "AdjustEntryBoxes: " + exception.Message;
                ProjectData.ClearProjectError();
                return str;
            }
            return "";
        }

        public static string AdjustGroupBoxes(Control ctrl)
        {
            try
            {
                if (ctrl is ELGroupBox)
                {
                    ELGroupBox box = (ELGroupBox)ctrl;
                    // Only the caption area is resized, not the group box itself. The copy keeps
                    // the current caption height, and its width is then replaced with 1.3 times
                    // the text width.
                    Size size = box.CaptionStyle.Size;
                    Size newSize = new Size(size.Width, size.Height);
                    newSize.Width = checked((int)Math.Round(ctrl.CreateGraphics().MeasureString(box.CaptionStyle.TextStyle.Text, box.CaptionStyle.TextStyle.Font).Width * 1.3));
                    size = box.CaptionStyle.Size;
                    // The new Size is assigned as a whole only when it is wider than the current
                    // one, so the caption height never changes here.
                    if (size.Width < newSize.Width)
                    {
                        box.CaptionStyle.Size = newSize;
                    }
                }
                foreach (Control child in ctrl.Controls)
                {
                    AdjustGroupBoxes(child);
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                string str = "AdjustGroupBoxes: " + exception.Message;
                ProjectData.ClearProjectError();
                return str;
            }
            return "";
        }

        public static string AdjustLabels(Control ctrl)
        {
            try
            {
                if (ctrl is ELLabel)
                {
                    ELLabel label = (ELLabel)ctrl;
                    // Uses a factor of 1.2 here rather than the 1.25 used elsewhere, then adds the
                    // left and right text indents. For example, 100 measured pixels with indents
                    // of 5 and 5 gives 120 + 10 = 130.
                    int minWidth = checked((int)Math.Round(ctrl.CreateGraphics().MeasureString(label.TextStyle.Text, label.TextStyle.Font).Width * 1.2));
                    minWidth = checked(minWidth + (label.TextStyle.TextIndent.Left + label.TextStyle.TextIndent.Right));
                    if (ctrl.Width < minWidth)
                    {
                        ctrl.Width = minWidth;
                    }
                }
                foreach (Control child in ctrl.Controls)
                {
                    AdjustLabels(child);
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                string str = "AdjustLabels: " + exception.Message;
                ProjectData.ClearProjectError();
                return str;
            }
            return "";
        }

        public static string AdjustRadioButtons(Control ctrl)
        {
            try
            {
                if (ctrl is ELRadioButton)
                {
                    ELRadioButton button = (ELRadioButton)ctrl;
                    // Same rule as for check boxes (scaled width plus 40), but the text and font
                    // come from the control's own Text and Font properties instead of TextStyle.
                    int minWidth = checked((int)Math.Round((ctrl.CreateGraphics().MeasureString(button.Text, button.Font).Width * 1.25) + 40.0));
                    if (ctrl.Width < minWidth)
                    {
                        ctrl.Width = minWidth;
                    }
                }
                foreach (Control child in ctrl.Controls)
                {
                    AdjustRadioButtons(child);
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                string str = "AdjustRadioButtons: " + exception.Message;
                ProjectData.ClearProjectError();
                return str;
            }
            return "";
        }
    }
}
