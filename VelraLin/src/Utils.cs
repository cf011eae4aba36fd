/*
 * Widens custom EL controls in a control tree so their text fits, measuring strings with GDI+
 * MeasureString on a Graphics from each control's CreateGraphics. AdjustAll runs seven
 * type-specific passes in a fixed order, and each pass handles the control it is given and then
 * recurses into every child. Most passes scale the measured text width by a padding factor and
 * only grow a width that is too small, while the combo box pass sets its width outright. Errors
 * come back as a message prefixed with the method name, and an empty string means success.
 */
using Draterio.Windows.Forms.EntryLib.v1;
using System;
using System.Windows.Forms;

namespace VelraLin
{
    public class Utils
    {
        /// <summary>
        /// Every member is static, so an instance carries nothing.
        /// </summary>
        public Utils()
        {
        }

        public static string AdjustAll(Control ctrl)
        {
            try
            {

                // Passes run in this order and the first non-empty result is returned at once,
                // which skips all later passes.
                var exRet = AdjustButtons(ctrl);
                if (exRet != string.Empty)
                    return exRet;

                exRet = AdjustCheckBoxes(ctrl);
                if (exRet != string.Empty)
                    return exRet;

                exRet = AdjustComboBoxes(ctrl);
                if (exRet != string.Empty)
                    return exRet;

                exRet = AdjustEntryBoxes(ctrl);
                if (exRet != string.Empty)
                    return exRet;

                exRet = AdjustGroupBoxes(ctrl);
                if (exRet != string.Empty)
                    return exRet;

                exRet = AdjustLabels(ctrl);
                if (exRet != string.Empty)
                    return exRet;

                exRet = AdjustRadioButtons(ctrl);
                if (exRet != string.Empty)
                    return exRet;
            }
            catch (Exception ex)
            {
                return "AdjustAll: " + ex.Message;
            }

            return string.Empty;
        }

        public static string AdjustButtons(Control ctrl)
        {
            try
            {

                if (ctrl is ELButton)
                {
                    ELButton b = (ELButton)ctrl;
                    System.Drawing.SizeF stringSize = b.CreateGraphics().MeasureString(b.Text, b.Font);
                    // For example, text measuring 80 px gives 100, so a 90-wide button grows to
                    // 100 and a 120-wide one is left alone. Math.Round uses banker's rounding by
                    // default, and the checked cast throws OverflowException outside the int
                    // range, which the catch turns into a message.
                    var minWidth = checked((int)Math.Round(stringSize.Width * 1.25));
                    if (b.Width < minWidth)
                        b.Width = minWidth;
                }

                foreach (Control ctr in ctrl.Controls)
                    AdjustButtons(ctr);


            }
            catch (Exception ex)
            {
                return "AdjustButtons: " + ex.Message;
            }

            return string.Empty;
        }

        public static string AdjustCheckBoxes(Control ctrl)
        {
            try
            {

                if (ctrl is ELCheckBox)
                {
                    ELCheckBox c = (ELCheckBox)ctrl;
                    var stringSize = c.CreateGraphics().MeasureString(c.TextStyle.Text, c.Font);
                    // A fixed 40 px is added after scaling: text of 60 px gives 75 + 40 = 115.
                    var minWidth = checked((int)Math.Round((stringSize.Width * 1.25) + 40));
                    if (c.Width < minWidth)
                        c.Width = minWidth;
                }

                foreach (Control ctr in ctrl.Controls)
                    AdjustCheckBoxes(ctr);


            }
            catch (Exception ex)
            {
                return "AdjustCheckBoxes: " + ex.Message;
            }

            return string.Empty;
        }

        public static string AdjustComboBoxes(Control ctrl)
        {
            try
            {

                if (ctrl is ELComboBox)
                {
                    ELComboBox cb = (ELComboBox)ctrl;
                    // A hidden caption has its size forced to 0, so the width set below counts
                    // only the edit area.
                    if (cb.CaptionStyle.Visible == false)
                    {
                        cb.CaptionStyle.CaptionSize = 0;
                    }
                    else
                    {
                        var StringSize = cb.CreateGraphics().MeasureString(cb.CaptionStyle.TextStyle.Text, cb.CaptionStyle.TextStyle.Font);
                        var MinSize = checked((int)Math.Round(StringSize.Width * 1.25));
                        if (cb.CaptionStyle.CaptionSize < MinSize)
                            cb.CaptionStyle.CaptionSize = MinSize;
                    }

                    // With no items the combo box width is left as it is.
                    if (cb.Items.Count > 0)
                    {
                        int TempWidth = 0;
                        // Finds the widest item, scaled by 1.25, and takes a new Graphics for each
                        // item.
                        foreach (ELListBoxItem lbi in cb.Items)
                        {
                            var StringSize = cb.CreateGraphics().MeasureString(lbi.ToString(), cb.EditBoxStyle.Font);
                            int MinSize = checked((int)Math.Round(StringSize.Width * 1.25));
                            if (MinSize > TempWidth)
                                TempWidth = MinSize;
                        }
                        // The width is assigned in both branches, so it can shrink as well as
                        // grow. With caption 50 and height 20, a widest item of 40 px scales to 50
                        // and gives 50 + 50 + 20 = 120, while one of 12 px scales to 15, which is
                        // under 20, and gives 50 + 40 = 90.
                        checked
                        {
                            if (TempWidth < cb.Height)
                            {
                                cb.Width = cb.CaptionStyle.CaptionSize + (cb.Height * 2);
                            }
                            else
                            {
                                cb.Width = cb.CaptionStyle.CaptionSize + TempWidth + cb.Height;
                            }
                        }
                    }
                }


                foreach (Control ctr in ctrl.Controls)
                    AdjustComboBoxes(ctr);


            }
            catch (Exception ex)
            {
                return "AdjustComboBoxes: " + ex.Message;
            }

            return string.Empty;
        }

        public static string AdjustEntryBoxes(Control ctrl)
        {
            try
            {

                if (ctrl is ELEntryBox)
                {
                    ELEntryBox eb = (ELEntryBox)ctrl;
                    System.Drawing.SizeF stringSize = default(System.Drawing.SizeF);
                    if (eb.CaptionStyle.Visible == false)
                    {
                        eb.CaptionStyle.CaptionSize = 0;
                    }
                    else
                    {
                        stringSize = eb.CreateGraphics().MeasureString(eb.CaptionStyle.TextStyle.Text, eb.CaptionStyle.TextStyle.Font);
                        var minCaptionWidth = checked((int)Math.Round(stringSize.Width * 1.25));
                        if (eb.CaptionStyle.CaptionSize < minCaptionWidth)
                            eb.CaptionStyle.CaptionSize = minCaptionWidth;
                    }

                    // A null Value throws NullReferenceException here, which the catch returns as
                    // a message.
                    if (!string.IsNullOrEmpty(eb.Value.ToString()))
                    {
                        stringSize = eb.CreateGraphics().MeasureString(eb.Value.ToString(), eb.EditBoxStyle.Font);
                        var minSize = checked((int)Math.Round(stringSize.Width * 1.25));
                        // The minimum counts the caption as well: caption 60 and text of 80 px
                        // give 60 + 100 = 160.
                        if (eb.Width < checked(eb.CaptionStyle.CaptionSize + minSize))
                            eb.Width = checked(eb.CaptionStyle.CaptionSize + minSize);
                    }
                }

                foreach (Control ctr in ctrl.Controls)
                    AdjustEntryBoxes(ctr);


            }
            catch (Exception ex)
            {
                return "AdjustEntryBoxes: " + ex.Message;
            }

            return string.Empty;
        }

        public static string AdjustGroupBoxes(Control ctrl)
        {
            try
            {

                if (ctrl is ELGroupBox)
                {
                    ELGroupBox gb = (ELGroupBox)ctrl;
                    // s starts from the current caption size, and only its width is replaced
                    // before the comparison.
                    var s = gb.CaptionStyle.Size;
                    var stringSize = gb.CreateGraphics().MeasureString(gb.CaptionStyle.TextStyle.Text, gb.CaptionStyle.TextStyle.Font);
                    // Group captions use a wider factor of 1.3, so 100 px of text gives 130.
                    s.Width = checked((int)Math.Round(stringSize.Width * 1.3));
                    if (gb.CaptionStyle.Size.Width < s.Width)
                        gb.CaptionStyle.Size = s;
                }

                foreach (Control ctr in ctrl.Controls)
                    AdjustGroupBoxes(ctr);


            }
            catch (Exception ex)
            {
                return "AdjustGroupBoxes: " + ex.Message;
            }

            return string.Empty;
        }

        public static string AdjustLabels(Control ctrl)
        {
            try
            {

                if (ctrl is ELLabel)
                {
                    ELLabel l = (ELLabel)ctrl;
                    var stringSize = l.CreateGraphics().MeasureString(l.TextStyle.Text, l.TextStyle.Font);
                    var minWidth = checked((int)Math.Round((stringSize.Width * 1.2)));
                    // Left and right text indents are added after scaling: 100 px of text with
                    // indents of 5 and 5 gives 120 + 10 = 130.
                    minWidth = checked(minWidth + (l.TextStyle.TextIndent.Left + l.TextStyle.TextIndent.Right));
                    if (l.Width < minWidth)
                        l.Width = minWidth;
                }

                foreach (Control ctr in ctrl.Controls)
                    AdjustLabels(ctr);


            }
            catch (Exception ex)
            {
                return "AdjustLabels: " + ex.Message;
            }

            return string.Empty;
        }

        public static string AdjustRadioButtons(Control ctrl)
        {
            try
            {

                if (ctrl is ELRadioButton)
                {
                    ELRadioButton c = (ELRadioButton)ctrl;
                    // Measures Text and Font directly, where the check box pass reads
                    // TextStyle.Text; the same 1.25 factor and 40 px are applied.
                    var stringSize = c.CreateGraphics().MeasureString(c.Text, c.Font);
                    var minWidth = checked((int)Math.Round((stringSize.Width * 1.25) + 40));
                    if (c.Width < minWidth)
                        c.Width = minWidth;
                }

                foreach (Control ctr in ctrl.Controls)
                    AdjustRadioButtons(ctr);


            }
            catch (Exception ex)
            {
                return "AdjustRadioButtons: " + ex.Message;
            }

            return string.Empty;
        }
    }
}
