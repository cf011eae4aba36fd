/*
 * Lets a developer edit, load, save and apply visual styles on an EntryLib parent control at
 * design time. Styles travel as XML through Common.XmlSerializer: the control's properties are
 * written into an XmlDocument to save or snapshot them, and read back from a document to load,
 * restore or apply them. The same actions are offered both as designer verbs and through a
 * quick-access menu form, which is shown in place of the usual context menu and dispatches item
 * clicks by item name. Built-in styles come from embedded resources and are applied inside a
 * designer transaction, while ordering, clipboard and lock items go to the host's standard
 * commands.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;


namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
	public class ELParentControlBaseDesigner:System.Windows.Forms.Design.ParentControlDesigner
	{
		/// <summary>
		/// Quick-access menu owned by this designer: shown by OnContextMenu, wired to
		/// MyFrmQAMenu_ItemClick in Initialize and disposed in Dispose.
		/// </summary>
		internal Draterio.Windows.Forms.EntryLib.v1.Design.PropertyPages.FrmQAMenu MyFrmQAMenu = new Draterio.Windows.Forms.EntryLib.v1.Design.PropertyPages.FrmQAMenu();
		private IMenuCommandService MyIMenuCommandService; 
		/// <summary>
		/// Reused by ApplyItemStyle; each Load replaces its previous content with the chosen
		/// built-in style.
		/// </summary>
		private XmlDocument MyStyleXmlDocument = new XmlDocument();

		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection av = new DesignerVerbCollection();

				av.Add(new DesignerVerb("Edit Style",new EventHandler(this.EditStyleVerbHandler)));
				av.Add(new DesignerVerb("Load Style",new EventHandler(this.LoadStyleVerbHandler)));
				av.Add(new DesignerVerb("Save Style",new EventHandler(this.SaveStyleVerbHandler)));

				return av;
			}
		}

		/// <summary>
		/// The dialog edits the live control, so changes appear at once; the snapshot, taken before
		/// ShowDialog, is what lets Cancel undo them.
		/// </summary>
		private void EditStyleVerbHandler(object sender, EventArgs e)
		{
			FrmELControlStyle MyFrmELControlStyle = new FrmELControlStyle();
			MyFrmELControlStyle.InitializeClass(Control);
			MyFrmELControlStyle.Text = Control.GetType().Name + " Style";
			MyFrmELControlStyle.ELLblTop.Text = MyFrmELControlStyle.Text;

			XmlDocument MyXmlOriginalDocument = new XmlDocument();
			Common.XmlSerializer.SerializeObjectToXml(Control,MyXmlOriginalDocument,true);

			if(MyFrmELControlStyle.ShowDialog()==DialogResult.Cancel)
			{
				((ISupportInitialize)Control).BeginInit();
				// On Cancel the snapshot is read back between BeginInit and EndInit; the control
				// must implement ISupportInitialize or these casts throw InvalidCastException.
				Common.XmlSerializer.DeSerializeObjectFromXML(Control,MyXmlOriginalDocument);
				((ISupportInitialize)Control).EndInit();
			}
			MyFrmELControlStyle.Dispose();
		}
		private void LoadStyleVerbHandler(object sender, EventArgs e)
		{
			OpenFileDialog MyOpenFileDialog = new OpenFileDialog();
			MyOpenFileDialog.Filter = "EntryLib.Net Style File(*.els)|*.els";
			MyOpenFileDialog.Title = "Open EntryLib.Net Style File...";

			if(MyOpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				XmlDocument MyXmlDocument = new XmlDocument();
				// With no resolver, external references in the chosen file, such as a DTD, are not
				// fetched while loading.
				MyXmlDocument.XmlResolver = null;
				MyXmlDocument.Load(MyOpenFileDialog.FileName);
				((ISupportInitialize)Control).BeginInit();
				Common.XmlSerializer.DeSerializeObjectFromXML(Control,MyXmlDocument);
				((ISupportInitialize)Control).EndInit();
			}
			MyOpenFileDialog.Dispose();
		}
		private void SaveStyleVerbHandler(object sender, EventArgs e)
		{
			SaveFileDialog MySaveFileDialog = new SaveFileDialog();
			MySaveFileDialog.Filter = "EntryLib.Net Style File(*.els)|*.els";
			MySaveFileDialog.Title = "Save EntryLib.Net Style To File...";

			if(MySaveFileDialog.ShowDialog() == DialogResult.OK)
			{
				XmlDocument MyXmlDocument = new XmlDocument();
				Common.XmlSerializer.SerializeObjectToXml(Control,MyXmlDocument,true);
				MyXmlDocument.Save(MySaveFileDialog.FileName);
			}
			MySaveFileDialog.Dispose();
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize (component);
			this.MyFrmQAMenu.ItemClick += new EventHandler(MyFrmQAMenu_ItemClick);
			// GetService returns null when the host offers no menu command service, and the
			// GlobalInvoke cases in MyFrmQAMenu_ItemClick call through this field.
			this.MyIMenuCommandService = (IMenuCommandService)GetService(typeof(IMenuCommandService));
		}

		/// <summary>
		/// Replaces the default designer shortcut menu: the quick-access form is moved to the given
		/// point, shown and focused, and MyFrmQAMenu_ItemClick hides it again.
		/// </summary>
		protected override void OnContextMenu(int x, int y)
		{
			this.MyFrmQAMenu.Location = new Point(x, y);
			this.MyFrmQAMenu.Show();
			this.MyFrmQAMenu.Select();
		}

		private void MyFrmQAMenu_ItemClick(object sender, System.EventArgs e)
		{
			MyFrmQAMenu.Hide();
			// Items are matched by their control Name, and a name not listed does nothing. Style
			// items pass manifest resource names that must match the embedded .elsm resources
			// exactly. The last group hands ordering, clipboard and lock commands to the host as
			// standard commands.
			Control MyItem = (Control)sender;
			switch(MyItem.Name)
			{
				case "ELLblEditStyle":
					EditStyleVerbHandler(sender,e);
					break;

				case "ELLblLoadStyle":
					LoadStyleVerbHandler(sender,e);
					break;

				case "ELLblSaveStyle":
					SaveStyleVerbHandler(sender,e);
					break;

				case "ELLblDefaultStyle":
					ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.Default.elsm");
					break;

				case "ELLblOffice2003Style":
					ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.Office2003.elsm");
					break;

				case "ELLblWindowsClassicStyle":
					ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.WindowsClassic.elsm");
					break;

				case "ELLblJellyBlueStyle":
					ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.JellyBlue.elsm");
					break;

				case "ELLblSoftXPStyle":
					ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.SoftXP.elsm");
					break;

				case "ELLblIceBlueStyle":
					ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.IceBlue.elsm");
					break;

				case "ELLblBurningRedStyle":
					ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.BurningRed.elsm");
					break;

				case "ELLblLiveGreenStyle":
					ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.LiveGreen.elsm");
					break;

				case "ELLblSendToBack":
					MyIMenuCommandService.GlobalInvoke(StandardCommands.SendToBack);
					break;

				case "ELLblBringToFront":
					MyIMenuCommandService.GlobalInvoke(StandardCommands.BringToFront);
					break;

				case "ELLblCut":
					MyIMenuCommandService.GlobalInvoke(StandardCommands.Cut);
					break;

				case "ELLblCopy":
					MyIMenuCommandService.GlobalInvoke(StandardCommands.Copy);
					break;

				case "ELLblPaste":
					MyIMenuCommandService.GlobalInvoke(StandardCommands.Paste);
					break;

				case "ELLblDelete":
					MyIMenuCommandService.GlobalInvoke(StandardCommands.Delete);
					break;

				case "ELLblLockControls":
					MyIMenuCommandService.GlobalInvoke(StandardCommands.LockControls);
					break;
			}
		}

		/// <summary>
		/// Applies one embedded style in two steps: the entry for the control's own type, then the
		/// entry for its child items. The whole change is wrapped in a host transaction named Apply
		/// Style.
		/// </summary>
		private void ApplyItemStyle(string MyResourceString)
		{
			IDesignerHost Host = (IDesignerHost)(GetService(typeof(IDesignerHost)));
			DesignerTransaction transaction = Host.CreateTransaction("Apply Style");
			MemberDescriptor member = null;
			// A null member tells change listeners that the whole component is changing, not one
			// property.
			RaiseComponentChanging(member);

			Assembly MyAssembly = this.GetType().Assembly;
			Stream MyStream = MyAssembly.GetManifestResourceStream(MyResourceString);
			// The resource name must exist in this assembly; GetManifestResourceStream returns
			// null for an unknown one.
			this.MyStyleXmlDocument.Load(MyStream);

			// Unlike the verb handlers, this calls BeginInit and EndInit only when the control's
			// type implements ISupportInitialize, matched by name with case ignored.
			if(Control.GetType().GetInterface("ISupportInitialize",true)!=null)
			{
				((ISupportInitialize)(Control)).BeginInit();
			}

			// Selects Class elements whose Type attribute equals the control's full type name.
			// Only the first one is applied, and with no match the control's own properties stay
			// as they were.
			XmlNodeList MyXmlNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='"+Control.GetType().FullName+"']");
			if(MyXmlNodeList.Count>0)
			{
				Common.XmlSerializer.DeSerializeObjectFromXML(Control,(XmlElement)MyXmlNodeList[0]);
			}

			// Only the first matching branch runs. Each branch applies the first Class entry for
			// the child item type to every child item of that kind.
			if(Control is Draterio.Windows.Forms.EntryLib.v1.ELEntryBox)
			{
				MyXmlNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='"+typeof(Draterio.Windows.Forms.EntryLib.v1.ELEntryBoxButton).FullName+"']");
				foreach(Draterio.Windows.Forms.EntryLib.v1.ELEntryBoxButton MyEntryBoxButton in ((Draterio.Windows.Forms.EntryLib.v1.ELEntryBox)Control).ButtonStyle.Buttons)
				{
					Common.XmlSerializer.DeSerializeObjectFromXML(MyEntryBoxButton,(XmlElement)MyXmlNodeList[0]);
				}
			}
			else if(Control is Draterio.Windows.Forms.EntryLib.v1.ELTab)
			{
				MyXmlNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='"+typeof(Draterio.Windows.Forms.EntryLib.v1.ELTabPage).FullName+"']");
				foreach(Draterio.Windows.Forms.EntryLib.v1.ELTabPage MyTabPage in ((Draterio.Windows.Forms.EntryLib.v1.ELTab)Control).TabPages)
				{
					Common.XmlSerializer.DeSerializeObjectFromXML(MyTabPage,(XmlElement)MyXmlNodeList[0]);
				}
			}
			else if(Control is Draterio.Windows.Forms.EntryLib.v1.ELPanelControlBase)
			{
				MyXmlNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='"+typeof(Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton).FullName+"']");
				foreach(Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton MyEntryBoxButton in ((Draterio.Windows.Forms.EntryLib.v1.ELPanelControlBase)Control).HeaderStyle.ButtonStyle.Buttons)
				{
					Common.XmlSerializer.DeSerializeObjectFromXML(MyEntryBoxButton,(XmlElement)MyXmlNodeList[0]);
				}
				foreach(Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton MyEntryBoxButton in ((Draterio.Windows.Forms.EntryLib.v1.ELPanelControlBase)Control).FooterStyle.ButtonStyle.Buttons)
				{
					Common.XmlSerializer.DeSerializeObjectFromXML(MyEntryBoxButton,(XmlElement)MyXmlNodeList[0]);
				}
			}

			if(Control.GetType().GetInterface("ISupportInitialize",true)!=null)
			{
				((ISupportInitialize)(Control)).EndInit();
			}

			// Pairs with RaiseComponentChanging above; the commit then closes the transaction.
			RaiseComponentChanged(member, null, null);
			transaction.Commit();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				this.MyFrmQAMenu.Dispose();
			}
			base.Dispose (disposing);
		}
	}
}
