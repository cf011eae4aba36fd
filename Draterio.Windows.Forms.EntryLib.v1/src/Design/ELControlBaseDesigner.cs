/*
 * Gives the library's controls design-time support: Edit, Load and Save Style verbs, and a
 * quick-access form that replaces the right-click menu and dispatches each item by label name.
 * Styles travel as XML through XmlSerializer. Saving writes the control's properties to an .els
 * file, and loading or applying a built-in style reads them back between BeginInit and EndInit.
 * Built-in styles are XML resources embedded in this assembly; they are applied inside a designer
 * transaction and then passed on to child buttons or tab pages. Initialize must run before any
 * menu click, because it wires the click handler and fetches the menu command service.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Reflection;
using System.IO;

using Draterio.Windows.Forms.EntryLib.v1;
using Draterio.Windows.Forms.EntryLib.v1.Common;


namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
    public class ELControlBaseDesigner : ControlDesigner
    {
        /// <summary>
        /// Set in Initialize. The cut, copy, paste, delete, lock and ordering items reach the
        /// host's standard commands through it.
        /// </summary>
        private IMenuCommandService MyIMenuCommandService;
        /// <summary>
        /// Created once with the designer and reused for every right-click; it is disposed in
        /// Dispose.
        /// </summary>
        Draterio.Windows.Forms.EntryLib.v1.Design.PropertyPages.FrmQAMenu MyFrmQAMenu
            = new Draterio.Windows.Forms.EntryLib.v1.Design.PropertyPages.FrmQAMenu();
        /// <summary>
        /// Reused by every ApplyItemStyle call; each Load replaces the previous content.
        /// </summary>
        XmlDocument MyStyleXmlDocument = new XmlDocument();

        /// <summary>
        /// A new collection is built on each read, and the three verbs run the same handlers the
        /// quick menu calls.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerbCollection Result = new DesignerVerbCollection();

                Result.Add(new DesignerVerb("Edit Style", new EventHandler(EditStyleVerbHandler)));
                Result.Add(new DesignerVerb("Load Style", new EventHandler(LoadStyleVerbHandler)));
                Result.Add(new DesignerVerb("Save Style", new EventHandler(SaveStyleVerbHandler)));

                return Result;
            }
        }
        private void EditStyleVerbHandler(Object sender, EventArgs e)
        {
            Draterio.Windows.Forms.EntryLib.v1.Design.FrmELControlStyle MyFrmELControlStyle = new Draterio.Windows.Forms.EntryLib.v1.Design.FrmELControlStyle();

            MyFrmELControlStyle.InitializeClass(base.Control);

            MyFrmELControlStyle.Text = base.Control.GetType().Name + " Style";
            MyFrmELControlStyle.ELLblTop.Text = MyFrmELControlStyle.Text;

            // Snapshot of the control's properties, taken before the dialog because the dialog is
            // handed the control itself.
            XmlDocument MyXml = new XmlDocument();
            XmlSerializer.SerializeObjectToXml(Control, MyXml, true);

            // On Cancel the snapshot is written back onto the control, undoing whatever the dialog
            // changed; on OK the changes stay.
            if (MyFrmELControlStyle.ShowDialog() == DialogResult.Cancel)
            {
                ((ISupportInitialize)(base.Control)).BeginInit();

                XmlSerializer.DeSerializeObjectFromXML(Control, MyXml);

                ((ISupportInitialize)(base.Control)).EndInit();
            }

            // Reached on both the OK and the Cancel path.
            MyFrmELControlStyle.Dispose();
        }
        private void LoadStyleVerbHandler(Object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Filter = "EntryLib.Net Style File(*.els)|*.els";
            dlg.Title = "Open EntryLib.Net Style File...";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                XmlDocument MyXmlDocument = new XmlDocument();
                // The whole file is parsed before the control is touched, so a file that fails to
                // load leaves the control unchanged.
                MyXmlDocument.Load(dlg.FileName);

                ((ISupportInitialize)(base.Control)).BeginInit();

                // BeginInit and EndInit bracket the property writes so the control can defer its
                // own updates until every value is set.
                XmlSerializer.DeSerializeObjectFromXML(Control, MyXmlDocument);

                ((ISupportInitialize)(base.Control)).EndInit();
            }

            dlg.Dispose();
        }
        private void SaveStyleVerbHandler(Object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();

            dlg.Filter = "EntryLib.Net Style File(*.els)|*.els";
            dlg.Title = "Save EntryLib.Net Style To File...";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                XmlDocument MyXmlDocument = new XmlDocument();

                XmlSerializer.SerializeObjectToXml(Control, MyXmlDocument, true);

                // The file is written only after serialization into memory has finished.
                MyXmlDocument.Save(dlg.FileName);
            }

            dlg.Dispose();
        }

        public override void Initialize(IComponent component)
        {
            // Comes first so that base.Control and GetService are available to the lines below.
            base.Initialize(component);

            this.MyFrmQAMenu.ItemClick += new System.EventHandler(this.MyFrmQAMenu_ItemClick);

            this.MyIMenuCommandService = (IMenuCommandService)base.GetService(typeof(System.ComponentModel.Design.IMenuCommandService));
        }

        protected override void OnContextMenu(int x, int y)
        {
            // Replaces the designer's own context menu: the quick-access form appears at x, y and
            // takes focus.
            MyFrmQAMenu.Location = new Point(x, y);
            MyFrmQAMenu.Show();
            MyFrmQAMenu.Select();
        }

        private void MyFrmQAMenu_ItemClick(object sender, EventArgs e)
        {
            // Hidden first so the dialogs and commands started below are not covered by the menu
            // form.
            MyFrmQAMenu.Hide();

            // The sender is the clicked menu label, and its Name, not its text, picks the action;
            // a renamed label falls through to the default case.
            Control MyControl = (Control)sender;

            switch (MyControl.Name)
            {
                case "ELLblEditStyle":
                    EditStyleVerbHandler(sender, e);
                    break;
                case "ELLblLoadStyle":
                    LoadStyleVerbHandler(sender, e);
                    break;
                case "ELLblSaveStyle":
                    SaveStyleVerbHandler(sender, e);
                    break;

                // Each built-in style is an embedded resource named by its full manifest path, and
                // the name must match exactly for the stream to be found.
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

                // These forward to the host's standard commands, which act on the current
                // selection.
                case "ELLblSendToBack":
                    MyIMenuCommandService.GlobalInvoke(System.ComponentModel.Design.StandardCommands.SendToBack);
                    break;
                case "ELLblBringToFront":
                    MyIMenuCommandService.GlobalInvoke(System.ComponentModel.Design.StandardCommands.BringToFront);
                    break;
                case "ELLblCut":
                    MyIMenuCommandService.GlobalInvoke(System.ComponentModel.Design.StandardCommands.Cut);
                    break;
                case "ELLblCopy":
                    MyIMenuCommandService.GlobalInvoke(System.ComponentModel.Design.StandardCommands.Copy);
                    break;
                case "ELLblPaste":
                    MyIMenuCommandService.GlobalInvoke(System.ComponentModel.Design.StandardCommands.Paste);
                    break;
                case "ELLblDelete":
                    MyIMenuCommandService.GlobalInvoke(System.ComponentModel.Design.StandardCommands.Delete);
                    break;
                case "ELLblLockControls":
                    MyIMenuCommandService.GlobalInvoke(System.ComponentModel.Design.StandardCommands.LockControls);
                    break;

                // Unknown item names are ignored.
                default:
                    break;
            }
        }

        /// <summary>
        /// Applies a built-in style. It opens an undoable transaction, loads the embedded XML and
        /// writes the control's matching Class element onto it. It then applies the element for the
        /// child type to each button or tab page and commits.
        /// </summary>
        private void ApplyItemStyle(string MyResourceString)
        {
            IDesignerHost MyIDesignerHost = (IDesignerHost)
                GetService(typeof(System.ComponentModel.Design.IDesignerHost));

            // Committing at the end makes the whole style change one undo step in the designer.
            DesignerTransaction MyDesignerTransaction
                = MyIDesignerHost.CreateTransaction("Apply Style");

            // The whole style update is reported as a single changing/changed pair against the
            // whole component.
            MemberDescriptor MyMemberDescriptor = null;
            this.RaiseComponentChanging(MyMemberDescriptor);

            XmlNodeList MyNodeList;

            Assembly MyAssembly = this.GetType().Assembly;

            // The stream is read from this designer's own assembly, so style files must be
            // embedded there.
            System.IO.Stream s = MyAssembly.GetManifestResourceStream(MyResourceString);
            MyStyleXmlDocument.Load(s);

            // Here ISupportInitialize is tested by interface name, case-insensitively, before the
            // cast, so a control without it is still styled, only without the init bracket.
            if (base.Control.GetType().GetInterface("ISupportInitialize", true) != null)
            {
                ((ISupportInitialize)(base.Control)).BeginInit();
            }

            // Example: for an ELTab the query is /Style/Class[@Type='full name of ELTab']. Only
            // the first match is used, and with no match the control's own properties are left as
            // they are.
            MyNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='" + base.Control.GetType().FullName + "']");
            if (MyNodeList.Count > 0)
            {
                XmlSerializer.DeSerializeObjectFromXML(base.Control, (XmlElement)(MyNodeList[0]));
            }

            // Only the first of these types that the control is an instance of decides which
            // children are styled.
            if (base.Control is ELEntryBox)
            {
                MyNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='" + typeof(ELEntryBoxButton).FullName + "']");
                // The same Class element is applied to every button, so all buttons get identical
                // styling.
                foreach (ELEntryBoxButton MyButton in ((ELEntryBox)(base.Control)).ButtonStyle.Buttons)
                {
                    XmlSerializer.DeSerializeObjectFromXML(MyButton, (XmlElement)(MyNodeList[0]));
                }
            }
            else if (base.Control is ELTab)
            {
                MyNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='" + typeof(ELTabPage).FullName + "']");
                foreach (ELTabPage MyTabPage in ((ELTab)(base.Control)).TabPages)
                {
                    XmlSerializer.DeSerializeObjectFromXML(MyTabPage, (XmlElement)(MyNodeList[0]));
                }
            }
            else if (base.Control is ELPanelControlBase)
            {
                // Header and footer buttons share this one ELHeaderButton element.
                MyNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='" + typeof(ELHeaderButton).FullName + "']");
                foreach (ELHeaderButton MyButton in ((ELPanelControlBase)(base.Control)).HeaderStyle.ButtonStyle.Buttons)
                {
                    XmlSerializer.DeSerializeObjectFromXML(MyButton, (XmlElement)(MyNodeList[0]));
                }

                foreach (ELHeaderButton MyButton in ((ELPanelControlBase)(base.Control)).FooterStyle.ButtonStyle.Buttons)
                {
                    XmlSerializer.DeSerializeObjectFromXML(MyButton, (XmlElement)(MyNodeList[0]));
                }
            }

            if (base.Control.GetType().GetInterface("ISupportInitialize", true) != null)
            {
                ((ISupportInitialize)(base.Control)).EndInit();
            }

            // Pairs with the earlier changing notice; the null old and new values report that the
            // component changed as a whole.
            this.RaiseComponentChanged(MyMemberDescriptor, null, null);
            MyDesignerTransaction.Commit();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The quick-access form is a real form, so it is disposed along with the designer.
                this.MyFrmQAMenu.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
