/*
 * Design-time editor that opens a modal rich-label text dialog. It returns the edited text when
 * the dialog closes with OK, and otherwise the text it was given.
 */
using System;
using System.Drawing.Design;
namespace Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design
{
	internal class RichLabelTextUITypeEditor: UITypeEditor
	{
		public RichLabelTextUITypeEditor()
		{
		}
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			// A value that is not a string becomes null before it reaches the dialog.
			return this.EditValue(value as string);
		}
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		public string EditValue(string text)
		{
			string result = text;
			Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design.FrmELRichLabelTextEditor frmELRichLabelTextEditor = null;
			string result2;
			try
			{
				frmELRichLabelTextEditor = new Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design.FrmELRichLabelTextEditor(text);
				if (frmELRichLabelTextEditor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					result = frmELRichLabelTextEditor.Text;
				}
			}
			catch (System.Exception ex)
			{
				// On any failure the stack trace is shown in a message box and the original text
				// is returned; the finally block disposes the dialog in every case.
				System.Windows.Forms.MessageBox.Show(ex.StackTrace);
			}
			finally
			{
				if (frmELRichLabelTextEditor != null)
				{
					frmELRichLabelTextEditor.Dispose();
				}
			}
			result2 = result;
			return result2;
		}
	}
}
