using Microsoft.VisualBasic;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static PresenceCommon.PresenceConstants;

namespace PresenceClient
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class frmPresenceDetail : Form
    {

        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPresenceDetail));
            btnOK = new Button();
            btnCancel = new Button();
            TabControl1 = new TabControl();
            MenuStrip1 = new MenuStrip();
            mnuDebugUserDirectory = new ToolStripMenuItem();
            mnuDebugHide = new ToolStripMenuItem();
            MenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // TabControl1
            // 
            resources.ApplyResources(TabControl1, "TabControl1");
            TabControl1.Name = "TabControl1";
            TabControl1.SelectedIndex = 0;
            TabControl1.TabStop = false;
            // 
            // MenuStrip1
            // 
            MenuStrip1.Items.AddRange(new ToolStripItem[] { mnuDebugUserDirectory, mnuDebugHide });
            resources.ApplyResources(MenuStrip1, "MenuStrip1");
            MenuStrip1.Name = "MenuStrip1";
            // 
            // mnuDebugUserDirectory
            // 
            mnuDebugUserDirectory.Name = "mnuDebugUserDirectory";
            resources.ApplyResources(mnuDebugUserDirectory, "mnuDebugUserDirectory");
            // 
            // mnuDebugHide
            // 
            mnuDebugHide.Name = "mnuDebugHide";
            resources.ApplyResources(mnuDebugHide, "mnuDebugHide");
            // 
            // frmPresenceDetail
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(TabControl1);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(MenuStrip1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MainMenuStrip = MenuStrip1;
            MaximizeBox = false;
            Name = "frmPresenceDetail";
            MenuStrip1.ResumeLayout(false);
            MenuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        private Button _btnOK;

        internal virtual Button btnOK
        {
            [DebuggerNonUserCode()]
            get
            {
                return _btnOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _btnOK = value;
            }
        }

        private Button _btnCancel;

        internal virtual Button btnCancel
        {
            [DebuggerNonUserCode()]
            get
            {
                return _btnCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                var handler = new MouseEventHandler(this.btnCancel_MouseUp);
                if (_btnCancel != null)
                {
                    _btnCancel.MouseUp -= handler;
                }

                _btnCancel = value;
                if (_btnCancel != null)
                {
                    _btnCancel.MouseUp += handler;
                }
            }
        }

        private TabControl _TabControl1;

        internal virtual TabControl TabControl1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _TabControl1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                var handler = new EventHandler(this.TabControl1_SelectedIndexChanged);
                if (_TabControl1 != null)
                {
                    _TabControl1.SelectedIndexChanged -= handler;
                }

                _TabControl1 = value;
                if (_TabControl1 != null)
                {
                    _TabControl1.SelectedIndexChanged += handler;
                }
            }
        }

        private MenuStrip _MenuStrip1;

        internal virtual MenuStrip MenuStrip1
        {
            [DebuggerNonUserCode()]
            get
            {
                return _MenuStrip1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                _MenuStrip1 = value;
            }
        }

        private ToolStripMenuItem _mnuDebugUserDirectory;

        internal virtual ToolStripMenuItem mnuDebugUserDirectory
        {
            [DebuggerNonUserCode()]
            get
            {
                return _mnuDebugUserDirectory;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                var handler = new EventHandler(this.mnuDebugUserDirectory_Click);
                if (_mnuDebugUserDirectory != null)
                {
                    _mnuDebugUserDirectory.Click -= handler;
                }

                _mnuDebugUserDirectory = value;
                if (_mnuDebugUserDirectory != null)
                {
                    _mnuDebugUserDirectory.Click += handler;
                }
            }
        }

        private ToolStripMenuItem _mnuDebugHide;

        internal virtual ToolStripMenuItem mnuDebugHide
        {
            [DebuggerNonUserCode()]
            get
            {
                return _mnuDebugHide;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode()]
            set
            {
                var handler = new EventHandler(this.mnuDebugHide_Click);
                if (_mnuDebugHide != null)
                {
                    _mnuDebugHide.Click -= handler;
                }

                _mnuDebugHide = value;
                if (_mnuDebugHide != null)
                {
                    _mnuDebugHide.Click += handler;
                }
            }
        }
    }
}
