/*
 * Property-grid editor that edits a value through the FrmObjectType dialog. The grid shows an
 * ellipsis button, and EditValue opens the dialog with the current value. It returns the dialog's
 * Value only when the user confirms with OK. Otherwise it returns the original value.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Design.PropertyPages;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	/// <summary>
	/// Custom UITypeEditor class for setting object types in ELContainers.
	/// </summary>
	public class ObjectTypeUITypeEditor : UITypeEditor
	{
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the grid call EditValue from a button instead of a drop-down.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // With no descriptor context there is nothing to edit, so the value goes straight back
            // through the base editor.
            if (context != null)
            {
                IWindowsFormsEditorService wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                FrmObjectType MyFrmObjectType = new FrmObjectType(value);
                if (wfes.ShowDialog(MyFrmObjectType) == DialogResult.OK)
                {
                    // The base UITypeEditor.EditValue returns the value it is given, so this
                    // yields the dialog's result. Cancel or close falls through to return the
                    // original value.
                    return base.EditValue(context, provider, MyFrmObjectType.Value);
                }
            }
            return base.EditValue(context, provider, value);
        }

    }

}
