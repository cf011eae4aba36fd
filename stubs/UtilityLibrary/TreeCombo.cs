// Stand-in for the outside UtilityLibrary's combo controls (CustomCombo, TreeCombo), which
// 055 Assistant uses for its directory drop-down. Written from 055's calls: an edit box whose
// text is Value, with a button that drops down a TreeView (TreeDropDown) below the control.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UtilityLibrary.Combos
{
    public class CustomCombo : UserControl
    {
        protected readonly TextBox m_edit = new TextBox();
        protected readonly Button m_button = new Button();

        public event EventHandler ValueChanged;

        public CustomCombo()
        {
            m_button.Text = "v";
            m_button.Width = 18;
            m_button.Dock = DockStyle.Right;
            m_button.FlatStyle = FlatStyle.Flat;
            m_edit.BorderStyle = BorderStyle.None;
            m_edit.Dock = DockStyle.Fill;
            m_edit.TextChanged += delegate { OnValueChanged(EventArgs.Empty); };
            Controls.Add(m_edit);
            Controls.Add(m_button);
            Height = 21;
        }

        /// <summary>The text in the edit box.</summary>
        public string Value
        {
            get { return m_edit.Text; }
            set { m_edit.Text = value ?? string.Empty; }
        }

        public override string Text
        {
            get { return m_edit.Text; }
            set { m_edit.Text = value ?? string.Empty; }
        }

        public bool ReadOnly
        {
            get { return m_edit.ReadOnly; }
            set { m_edit.ReadOnly = value; }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; m_edit.BackColor = value; }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
    }

    public class TreeCombo : CustomCombo
    {
        private readonly TreeView m_tree = new TreeView();
        private readonly ToolStripDropDown m_drop = new ToolStripDropDown();

        /// <summary>When true, selecting a node puts its text into Value.</summary>
        public bool AutoSelectUpdate = true;
        /// <summary>Layout flag of the docked toolbar: the drop-down opens towards the screen's inside.</summary>
        public bool dockTopRightLeft;

        public TreeCombo()
        {
            m_tree.BorderStyle = BorderStyle.None;
            m_tree.HideSelection = false;
            ToolStripControlHost host = new ToolStripControlHost(m_tree);
            host.Margin = Padding.Empty;
            host.Padding = Padding.Empty;
            host.AutoSize = false;
            host.Size = new Size(250, 300);
            m_drop.Padding = Padding.Empty;
            m_drop.Items.Add(host);
            m_tree.AfterSelect += delegate (object s, TreeViewEventArgs e)
            {
                if (AutoSelectUpdate && e.Node != null)
                    Value = e.Node.Text;
            };
            m_button.Click += delegate { DroppedDown = !DroppedDown; };
        }

        public TreeView TreeDropDown
        {
            get { return m_tree; }
        }

        public ImageList TreeImageList
        {
            get { return m_tree.ImageList; }
            set { m_tree.ImageList = value; }
        }

        public bool DroppedDown
        {
            get { return m_drop.Visible; }
            set
            {
                if (value == m_drop.Visible)
                    return;
                if (value)
                {
                    m_drop.Items[0].Size = new Size(Math.Max(Width, 250), 300);
                    Point p = dockTopRightLeft ? new Point(Width - Math.Max(Width, 250), 0) : new Point(0, Height);
                    m_drop.Show(this, p);
                    m_tree.Focus();
                }
                else
                    m_drop.Close();
            }
        }
    }
}
