/*
 * A RichTextBox that handles links itself. SetSelectionLink underlines the selection and colours
 * it blue. A click on any underlined character raises LinkClicked with the run of non-whitespace
 * text around it. Built-in URL detection is turned off, so only runs marked this way behave as
 * links.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RichTextBoxLinks
{
    /// <summary>
    /// The chat's output box: a RichTextBox whose selection can be marked as a link (drawn
    /// underlined in blue, and reported through LinkClicked when clicked).
    /// </summary>
    public class ChatRichTextBox : RichTextBox
    {
        public ChatRichTextBox()
        {
            this.DetectUrls = false;
        }

        public void SetSelectionLink(bool link)
        {
            // SelectionFont is null when the selection mixes fonts, so the control's own font is
            // used instead.
            Font f = this.SelectionFont ?? this.Font;
            // Unmarking a link removes only the underline; the blue colour stays.
            this.SelectionFont = new Font(f, link ? f.Style | FontStyle.Underline : f.Style & ~FontStyle.Underline);
            if (link)
            {
                this.SelectionColor = Color.Blue;
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = this.GetCharIndexFromPosition(e.Location);
            if (index < 0 || index >= this.TextLength)
            {
                return;
            }
            // The current selection is saved, the clicked character is selected to read its font,
            // and the saved selection is then restored.
            int start = this.SelectionStart, length = this.SelectionLength;
            this.Select(index, 1);
            bool underlined = this.SelectionFont != null && this.SelectionFont.Underline;
            this.Select(start, length);
            if (!underlined)
            {
                return;
            }
            string text = this.Text;
            // The link text extends to the nearest whitespace on each side. Example: a click on
            // "x" in "see ab.x/y now" gives "ab.x/y".
            int from = index, to = index;
            while (from > 0 && !char.IsWhiteSpace(text[from - 1])) from--;
            while (to < text.Length && !char.IsWhiteSpace(text[to])) to++;
            this.OnLinkClicked(new LinkClickedEventArgs(text.Substring(from, to - from)));
        }
    }
}
