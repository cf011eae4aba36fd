/*
 * Designs a tab page. The page is locked in place in the designer, takes its control name as its
 * text when first added, and has a set of appearance and layout properties removed from the
 * property grid. Three verbs edit, load or save the page's style; each goes through XmlSerializer,
 * which writes the control's state into an XmlDocument or reads it back. Every read back into the
 * control is bracketed by BeginInit and EndInit on the control.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

using Draterio.Windows.Forms.EntryLib.v1;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	public class ELTabPageDesigner : ScrollableControlDesigner
	{
		public ELTabPageDesigner() {

		}

		public override SelectionRules SelectionRules {
			get {
				// Visible plus Locked shows the selection frame but gives no resize handles and no
				// dragging.
				return SelectionRules.Visible | SelectionRules.Locked;
			}
		}

		public override void OnSetComponentDefaults() {
			// The base defaults run first, and the page text is then overwritten with the control
			// name.
			base.OnSetComponentDefaults();
			ELTabPage page = (ELTabPage)Control;
			page.Text = Control.Name;
		} // End Sub OnSetComponentDefaults

		protected override void PreFilterProperties(IDictionary properties) {
			// The base builds the full property list first, and the removals below then hide these
			// entries from the grid for this page.
			base.PreFilterProperties(properties);

			properties.Remove("BackColor");
			properties.Remove("BackgroundImage");
			properties.Remove("ForeColor");
			properties.Remove("Font");
			properties.Remove("Dock");
			properties.Remove("Anchor");
			properties.Remove("Enabled");
			properties.Remove("TabIndex");
			properties.Remove("TabStop");
			properties.Remove("ImeMode");
		} // End Sub PreFilterProperties

		public override DesignerVerbCollection Verbs {
			get {
				// A new collection is built each time the property is read, so the verbs are
				// always these three.
				DesignerVerbCollection verbs = new DesignerVerbCollection();
				verbs.Add(new DesignerVerb("Edit Style", new EventHandler(EditStyleVerbHandler)));
				verbs.Add(new DesignerVerb("Load Style", new EventHandler(LoadStyleVerbHandler)));
				verbs.Add(new DesignerVerb("Save Style", new EventHandler(SaveStyleVerbHandler)));
				return verbs;
			}
		} // End Function Verbs

		private void EditStyleVerbHandler(object sender, EventArgs e) {
			FrmELControlStyle frmStyle = new FrmELControlStyle();
			frmStyle.InitializeClass(Control);
			frmStyle.Text = Control.GetType().Name + " Style";
			frmStyle.ELLblTop.Text = frmStyle.Text;

			// The control's state is saved before the dialog opens, so Cancel can put the control
			// back as it was.
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			XmlSerializer.SerializeObjectToXml(Control, xmlDoc, true);

			if (frmStyle.ShowDialog() == DialogResult.Cancel) {
				((ISupportInitialize)Control).BeginInit();
				// Restoring is bracketed by BeginInit and EndInit, so the control treats the batch
				// of property writes as one initialization.
				XmlSerializer.DeSerializeObjectFromXML(Control, xmlDoc);
				((ISupportInitialize)Control).EndInit();
			}
			frmStyle.Dispose();
		} // End Sub EditStyleVerbHandler

		private void LoadStyleVerbHandler(object sender, EventArgs e) {
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Filter = "EntryLib.Net Style File(*.els)|*.els";
			dlg.Title = "Open EntryLib.Net Style File...";

			if (dlg.ShowDialog() == DialogResult.OK) {
				System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				// With no resolver, loading the chosen file resolves no external resources such as
				// DTDs or entities.
				xmlDoc.XmlResolver = null;
				xmlDoc.Load(dlg.FileName);
				((ISupportInitialize)Control).BeginInit();
				XmlSerializer.DeSerializeObjectFromXML(Control, xmlDoc);
				((ISupportInitialize)Control).EndInit();
			}
			dlg.Dispose();
		} // End Sub LoadStyleVerbHandler

		private void SaveStyleVerbHandler(object sender, EventArgs e) {
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "EntryLib.Net Style File(*.els)|*.els";
			dlg.Title = "Save EntryLib.Net Style To File...";

			if (dlg.ShowDialog() == DialogResult.OK) {
				System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
				// This uses the same serialization call, with the same flag, as the snapshot in
				// EditStyleVerbHandler, so saved files match what the restore path reads.
				XmlSerializer.SerializeObjectToXml(Control, xmlDoc, true);
				xmlDoc.Save(dlg.FileName);
			}
			dlg.Dispose();
		} // End Sub SaveStyleVerbHandler
	} // End Class ELTabPageDesigner
} // End Namespace Draterio.Windows.Forms.EntryLib.v1
