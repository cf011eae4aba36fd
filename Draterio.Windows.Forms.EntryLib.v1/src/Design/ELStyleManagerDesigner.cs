/*
 * Adds four design-time verbs to an ELStyleManager component: editing its StyleXml in a dialog,
 * loading a style file, applying the style to connected controls after a confirmation, and picking
 * connected controls through the designer host. Each handler casts Component to ELStyleManager,
 * and each one that opens a form or file dialog disposes it afterwards.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	/// <summary>
	/// Designer which adds style verbs to ELStyleManager.
	/// </summary>
	public class ELStyleManagerDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		public ELStyleManagerDesigner():base()
		{
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection V = new DesignerVerbCollection();
				V.Add(new DesignerVerb("Edit Style" , new EventHandler(this.EditStyleVerbHandler)));
				V.Add(new DesignerVerb("Load Style" , new EventHandler(this.LoadStyleVerbHandler)));
				V.Add(new DesignerVerb("Apply Style" , new EventHandler(this.ApplyStyleVerbHandler)));
				V.Add(new DesignerVerb("Connect Controls" , new EventHandler(this.ConnectControlsVerbHandler)));
				return V;
			}
		}
		private void EditStyleVerbHandler(object sender, EventArgs e)
		{
			FrmStyleManager MyFrmStyleManager = new FrmStyleManager( ((ELStyleManager)this.Component).StyleXml );

			if (MyFrmStyleManager.ShowDialog() == DialogResult.OK)
			{
				// Setting the value through the PropertyDescriptor rather than the property itself
				// lets the design environment see the change, so the document is marked modified
				// and the new XML gets serialized.
				PropertyDescriptor MyPropertyDescriptor = TypeDescriptor.GetProperties(Component)["StyleXml"];
				MyPropertyDescriptor.SetValue(Component, MyFrmStyleManager.MyStyleXmlDocument.OuterXml);
			}
			MyFrmStyleManager.Dispose();
		}
		private void ConnectControlsVerbHandler(object sender, EventArgs e)
		{
			// Without a site or an IDesignerHost service the verb silently does nothing; the
			// connector form needs the host as well as the manager.
			if (this.Component.Site != null)
			{
				IDesignerHost MyHost = (IDesignerHost)this.Component.Site.GetService(typeof(IDesignerHost));

				if (MyHost != null)
				{
					FrmControlConnector MyFrmControlConnector = new FrmControlConnector(MyHost, (ELStyleManager)this.Component);
					MyFrmControlConnector.ShowDialog();

					MyFrmControlConnector.Dispose();
				}
			}
		}

		private void ApplyStyleVerbHandler(object sender, EventArgs e)
		{
			// Only a Yes answer calls ApplyStyle; No leaves the connected controls untouched.
			if (MessageBox.Show("Applying a style will cause the conencted controls to loose their current style, do you want to apply anyway?", "Apply Style", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				((ELStyleManager)this.Component).ApplyStyle();
			}
		}

		private void LoadStyleVerbHandler(object sender, EventArgs e)
		{
			OpenFileDialog MyOpenFileDialog = new OpenFileDialog();
			MyOpenFileDialog.Filter = "EntryLib.Net StyleManager File(*.elsm)|*.elsm" ;
			MyOpenFileDialog.Title = "Open EntryLib.Net StyleManager File...";

			// A cancelled dialog loads nothing; the filter offers only .elsm files, and the chosen
			// path is passed on unchanged.
			if (MyOpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				((ELStyleManager)this.Component).LoadStyle( MyOpenFileDialog.FileName );
			}
			MyOpenFileDialog.Dispose();
		}
	}
}
