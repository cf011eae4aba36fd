/*
 * Design-time support for panel-based controls: it draws a dashed outline around panels that have
 * no border, and it offers Edit, Load and Save Style both as designer verbs and from a
 * quick-access form that replaces the context menu. Style data goes to and from XML through the
 * library's XmlSerializer. Edit takes a snapshot before the style dialog opens and restores it on
 * Cancel. Load and Save read and write .els files. Preset items apply embedded .elsm resources
 * inside one designer transaction. Initialize must run before the menu is used, because it wires
 * the item handler and fetches the menu command service.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Drawing.Design;
using System.IO;
using System.Xml;
using System.Windows.Forms.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design.PropertyPages;

namespace Draterio.Windows.Forms.EntryLib.v1.Design
{
    public class ELPanelBaseDesigner : ScrollableControlDesigner
    {
        /// <summary>
        /// Owned by the designer: it is created with it, shown again on each context-menu request,
        /// and disposed in Dispose.
        /// </summary>
        private FrmQAMenu MyFrmQAMenu = new FrmQAMenu();
        private IMenuCommandService MyIMenuCommandService;
        /// <summary>
        /// Reused by each preset; Load replaces its whole content each time.
        /// </summary>
        private XmlDocument MyStyleXmlDocument = new XmlDocument();


        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            base.OnPaintAdornments(pe);
            // If the border style is none, draw a dashed line so the panel size can be seen at design time.
            Panel cnt = (Panel)this.Control;
            if (cnt.BorderStyle == System.Windows.Forms.BorderStyle.None)
            {
                Pen p = new Pen(SystemColors.ControlDark);
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                Rectangle rect = new Rectangle(Point.Empty, this.Control.ClientSize);
                // DrawRectangle covers width+1 by height+1 pixels, so a 200x100 client area needs
                // a 199x99 rectangle to keep the right and bottom dashes inside pixels 0 to 199
                // and 0 to 99.
                rect.Size -= new Size(1, 1);
                pe.Graphics.DrawRectangle(p, rect);
            }
        }


        public override DesignerVerbCollection Verbs
        {
            get
            {
                // A new collection is built on each read; the three verbs call the same handlers
                // that the quick-access menu uses.
                DesignerVerbCollection cln = new DesignerVerbCollection();
                cln.Add(new DesignerVerb("Edit Style", new EventHandler(EditStyleVerbHandler)));
                cln.Add(new DesignerVerb("Load Style", new EventHandler(LoadStyleVerbHandler)));
                cln.Add(new DesignerVerb("Save Style", new EventHandler(SaveStyleVerbHandler)));
                return cln;
            }
        }

        #region Edit/Load/Save style

        private void EditStyleVerbHandler(object sender, EventArgs e)
        {
            FrmELControlStyle MyFrmELControlStyle = new FrmELControlStyle();
            MyFrmELControlStyle.InitializeClass(this.Control);
            MyFrmELControlStyle.Text = this.Control.GetType().Name + " Style";
            MyFrmELControlStyle.ELLblTop.Text = MyFrmELControlStyle.Text;
            XmlDocument doc = new XmlDocument();
            // The snapshot is taken before the dialog opens. On Cancel the control is restored
            // from it between BeginInit and EndInit, which undoes whatever the dialog changed; OK
            // keeps the current state.
            XmlSerializer.SerializeObjectToXml(this.Control, doc, true);
            if (MyFrmELControlStyle.ShowDialog() == DialogResult.Cancel)
            {
                ((ISupportInitialize)(this.Control)).BeginInit();
                XmlSerializer.DeSerializeObjectFromXML(this.Control, doc);
                ((ISupportInitialize)(this.Control)).EndInit();
            }
            MyFrmELControlStyle.Dispose();
        }

        private void LoadStyleVerbHandler(object sender, EventArgs e)
        {
            OpenFileDialog MyOpenFileDialog = new OpenFileDialog();
            // Limits the dialog to .els files, the same extension that SaveStyleVerbHandler
            // writes.
            MyOpenFileDialog.Filter = "EntryLib.Net Style File(*.els)|*.els";
            MyOpenFileDialog.Title = "Open EntryLib.Net Style File...";
            if (MyOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(MyOpenFileDialog.FileName);

                ((ISupportInitialize)(this.Control)).BeginInit();
                // base.Control is the same object as this.Control. The whole file is applied to it
                // between BeginInit and EndInit.
                XmlSerializer.DeSerializeObjectFromXML(base.Control, doc);
                ((ISupportInitialize)(this.Control)).EndInit();
            }
            MyOpenFileDialog.Dispose();
        }

        private void SaveStyleVerbHandler(object sender, EventArgs e)
        {
            SaveFileDialog MySaveFileDialog = new SaveFileDialog();
            MySaveFileDialog.Filter = "EntryLib.Net Style File(*.els)|*.els";
            MySaveFileDialog.Title = "Save EntryLib.Net Style To File...";
            if (MySaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                XmlDocument doc = new XmlDocument();
                XmlSerializer.SerializeObjectToXml(this.Control, doc, true);
                // Overwrites the chosen file with the control's current serialized state.
                doc.Save(MySaveFileDialog.FileName);
            }
            MySaveFileDialog.Dispose();
        }


        #endregion

        #region QuickAccessMenu

        public override void Initialize(IComponent component)
        {
            // The base call comes first so that GetService works. The handler is attached once per
            // designer instance.
            base.Initialize(component);
            MyFrmQAMenu.ItemClick += new EventHandler(MyFrmQAMenu_ItemClick);
            MyIMenuCommandService = (IMenuCommandService)GetService(typeof(IMenuCommandService));
        }

        protected override void OnContextMenu(int x, int y)
        {
            // Replaces the standard designer context menu; x and y are used as the form's screen
            // location.
            MyFrmQAMenu.Location = new Point(x, y);
            MyFrmQAMenu.Show();
            // Select gives the menu form focus so it can take keyboard and mouse input at once.
            MyFrmQAMenu.Select();
        }

        private void MyFrmQAMenu_ItemClick(object sender, EventArgs e)
        {
            // The menu is hidden before acting, so any dialog it opens is not covered by it.
            MyFrmQAMenu.Hide();

            Control MyLabel = (Control)sender;

            // Dispatch is by the Name of the clicked control; a name that matches no case does
            // nothing.
            switch (MyLabel.Name)
            {
                case "ELLblEditStyle":
                    {
                        EditStyleVerbHandler(sender, e);
                        break;
                    }

                case "ELLblLoadStyle":
                    {
                        LoadStyleVerbHandler(sender, e);
                        break;
                    }

                case "ELLblSaveStyle":
                    {
                        SaveStyleVerbHandler(sender, e);
                        break;
                    }

                case "ELLblDefaultStyle":
                    {
                        // Manifest resource names are case-sensitive; a name that does not match
                        // makes GetManifestResourceStream return null, and ApplyItemStyle then
                        // fails while loading.
                        ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.Default.elsm");
                        break;
                    }

                case "ELLblOffice2003Style":
                    {
                        ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.Office2003.elsm");
                        break;
                    }

                case "ELLblWindowsClassicStyle":
                    {
                        ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.WindowsClassic.elsm");
                        break;
                    }

                case "ELLblJellyBlueStyle":
                    {
                        ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.JellyBlue.elsm");
                        break;
                    }

                case "ELLblSoftXPStyle":
                    {
                        ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.SoftXP.elsm");
                        break;
                    }

                case "ELLblIceBlueStyle":
                    {
                        ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.IceBlue.elsm");
                        break;
                    }

                case "ELLblBurningRedStyle":
                    {
                        ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.BurningRed.elsm");
                        break;
                    }

                case "ELLblLiveGreenStyle":
                    {
                        ApplyItemStyle("Draterio.Windows.Forms.EntryLib.v1.Design.Styles.LiveGreen.elsm");
                        break;
                    }

                case "ELLblSendToBack":
                    {
                        // GlobalInvoke runs the host's own standard command on the current
                        // selection, just as the matching built-in menu entry would.
                        MyIMenuCommandService.GlobalInvoke(StandardCommands.SendToBack);
                        break;
                    }

                case "ELLblBringToFront":
                    {
                        MyIMenuCommandService.GlobalInvoke(StandardCommands.BringToFront);
                        break;
                    }

                case "ELLblCut":
                    {
                        MyIMenuCommandService.GlobalInvoke(StandardCommands.Cut);
                        break;
                    }

                case "ELLblCopy":
                    {
                        MyIMenuCommandService.GlobalInvoke(StandardCommands.Copy);
                        break;
                    }

                case "ELLblPaste":
                    {
                        MyIMenuCommandService.GlobalInvoke(StandardCommands.Paste);
                        break;
                    }

                case "ELLblDelete":
                    {
                        MyIMenuCommandService.GlobalInvoke(StandardCommands.Delete);
                        break;
                    }

                case "ELLblLockControls":
                    {
                        MyIMenuCommandService.GlobalInvoke(StandardCommands.LockControls);
                        break;
                    }
            }
        }

        /// <summary>
        /// Applies one embedded preset as a single undoable step. The transaction groups every
        /// property change. Changing and Changed are raised for the whole component, so undo
        /// restores every property the style rewrote.
        /// </summary>
        private void ApplyItemStyle(string MyResourceString)
        {
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            DesignerTransaction t = host.CreateTransaction("Apply Style");

            MemberDescriptor member = null;
            // Raised with a null member before any property is touched, so the undo engine records
            // the state from before the change.
            RaiseComponentChanging(member);

            // Apply parent style
            XmlNodeList xmlNodeList;
            Assembly asm = GetType().Assembly;
            // Presets are looked up in the assembly that defines this designer.
            Stream st = asm.GetManifestResourceStream(MyResourceString);
            MyStyleXmlDocument.Load(st);

            // The second argument makes the interface-name match case-insensitive. BeginInit is
            // paired with the EndInit below only when the control implements ISupportInitialize.
            if (base.Control.GetType().GetInterface("ISupportInitialize", true) != null)
            {
                ((ISupportInitialize)(base.Control)).BeginInit();
            }

            // Selects the Class elements whose Type attribute equals the control's full type name.
            // Only the first match is applied, and with no match the control's own properties stay
            // as they are.
            xmlNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='" + base.Control.GetType().FullName + "']");
            if (xmlNodeList.Count > 0)
            {
                XmlSerializer.DeSerializeObjectFromXML(base.Control, (XmlElement)xmlNodeList[0]);
            }
            // Only the first matching branch runs, so the order of these type tests decides which
            // child items are restyled.
            if (base.Control is ELEntryBox)
            {
                // Apply Button style
                xmlNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='" + typeof(ELEntryBoxButton).FullName + "']");
                foreach (ELEntryBoxButton MyButton in ((ELEntryBox)base.Control).ButtonStyle.Buttons)
                {
                    // Every button gets the same element, so all of them end up with identical
                    // style settings.
                    XmlSerializer.DeSerializeObjectFromXML(MyButton, (XmlElement)xmlNodeList[0]);
                }
            }
            else if (base.Control is ELTab)
            {
                // Apply TabPage Style
                xmlNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='" + typeof(ELTabPage).FullName + "']");
                foreach (ELTabPage MyTabPage in ((ELTab)base.Control).TabPages)
                {
                    XmlSerializer.DeSerializeObjectFromXML(MyTabPage, (XmlElement)xmlNodeList[0]);
                }
            }
            else if (base.Control is ELPanelControlBase)
            {
                // Apply Button Style
                xmlNodeList = MyStyleXmlDocument.SelectNodes("/Style/Class[@Type='" + typeof(ELHeaderButton).FullName + "']");
                foreach (ELHeaderButton MyButton in ((ELPanelControlBase)base.Control).HeaderStyle.ButtonStyle.Buttons)
                {
                    XmlSerializer.DeSerializeObjectFromXML(MyButton, (XmlElement)xmlNodeList[0]);
                }
                // Footer buttons reuse the ELHeaderButton element that was already selected for
                // the header buttons.
                foreach (ELHeaderButton MyButton in ((ELPanelControlBase)base.Control).FooterStyle.ButtonStyle.Buttons)
                {
                    XmlSerializer.DeSerializeObjectFromXML(MyButton, (XmlElement)xmlNodeList[0]);
                }
            }
            if (base.Control.GetType().GetInterface("ISupportInitialize", true) != null)
            {
                ((ISupportInitialize)(base.Control)).EndInit();
            }

            // Raised after all properties and child items have been rewritten, and before Commit,
            // so the whole preset lands inside one undo unit.
            RaiseComponentChanged(member, null, null);
            // Commit closes the "Apply Style" transaction, so a single undo reverts the whole
            // preset.
            t.Commit();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The menu form is disposed only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing)
            {
                MyFrmQAMenu.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
