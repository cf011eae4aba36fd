/*
 * A TextBox that lets a listener veto paste, copy and cut. Each of those window messages raises
 * ValidateText with the text the action concerns, and the message reaches the base TextBox only if
 * ValidationResult is still true afterwards. With no handler attached, the outcome rests on the
 * ValidationResult the args start with.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal class ELInnerTextBox:TextBox
	{
		private const int WM_PASTE = 0x0302;
		private const int WM_COPY = 0x0301;
		private const int WM_CUT = 0x0300;

		public event ValidateTextEventHandler ValidateText;

		public ELInnerTextBox()
		{
		}

		protected override void WndProc(ref Message m) 
		{
			switch(m.Msg)
			{
				case WM_PASTE:
					// Builds the text as it would read after pasting over the selection: with Text
					// "abcdef", selection start 2, length 2 and clipboard "XY", the candidate is
					// "abXYef".
					string MyTextBefore = this.Text.Substring(0,this.SelectionStart);
					string MyPastedText = (string)Clipboard.GetDataObject().GetData(DataFormats.StringFormat);
					string MyTextAfter = this.Text.Substring(this.SelectionStart+this.SelectionLength,this.Text.Length-(this.SelectionStart+this.SelectionLength));
					string MyFinalString = MyTextBefore+MyPastedText+MyTextAfter;

					ValidateTextEventArgs MyPasteArgs = new ValidateTextEventArgs(MyFinalString,true,TextBoxDataActions.Paste);
						if(ValidateText != null)
							ValidateText(this,MyPasteArgs);

					if(MyPasteArgs.ValidationResult==false)
						return;
					break;

				case WM_COPY:
					string MySelectedString = this.Text.Substring(this.SelectionStart,this.SelectionLength);

					ValidateTextEventArgs MyCopyArgs = new ValidateTextEventArgs(MySelectedString,true,TextBoxDataActions.Copy);
						if(ValidateText != null)
							ValidateText(this,MyCopyArgs);

					if(MyCopyArgs.ValidationResult==false)
						return;
					break;

				case WM_CUT:
					// Cut passes the text that would remain, such as "abef" for the same example.
					string MyCutBefore = this.Text.Substring(0,this.SelectionStart);
					string MyCutAfter = this.Text.Substring(this.SelectionStart+this.SelectionLength,this.Text.Length-(this.SelectionStart+this.SelectionLength));
					string MyCutText = MyCutBefore + MyCutAfter;

					ValidateTextEventArgs MyCutArgs = new ValidateTextEventArgs(MyCutText,true,TextBoxDataActions.Cut);
						if(ValidateText != null)
							ValidateText(this,MyCutArgs);

					if(MyCutArgs.ValidationResult==false)
						return;
					break;

			}			
			base.WndProc(ref m); 
		}
	}
}
