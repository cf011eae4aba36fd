/*
 * Edits a mask string in a modal dialog. EditValue puts the current value into the dialog's mask
 * box and returns the box's text after OK. Cancel, or a call with no context, returns the value
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal class MaskUITypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.Modal;
		} // End Function GetEditStyle

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			if (context != null) {
				IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				FrmMaskEditor MaskEditor = default(FrmMaskEditor);
				MaskEditor = new FrmMaskEditor();
				// The value is cast straight to string, so a non-string value throws here.
				MaskEditor.ELEBMask.Text = (string)value;

				if (edSvc.ShowDialog(MaskEditor) == DialogResult.OK) {
					return base.EditValue(context, provider, MaskEditor.ELEBMask.Text);
				}
			}
			return base.EditValue(context, provider, value);
		} // End Function EditValue
	} // End Class MaskUITypeEditor
} // End Namespace Draterio.Windows.Forms.EntryLib
