/*
 * Builds a combo-box look-alike from a borderless text box and a custom-drawn drop button inside a
 * sunken panel. The list itself lives in a separate borderless, topmost form that holds a ListBox
 * and a sizing grip. The drop button and the DroppedDown property both go through ToggleView,
 * which sizes the list form to its items, places it above or below the control, shows it and
 * raises DropDown. Hovering moves the ListBox selection while closeDropDown is cleared, so only a
 * click or a selection set from code copies the item into the text box, hides the list and raises
 * SelectedIndexChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace TorvoTix.Controls
{
    public class ComboBoxEx : UserControl
    {
        /// <summary>
        /// Exposes the inner ListBox's own collection, so adding items here fills the drop-down
        /// list directly. The list form's size is recomputed from this collection each time the
        /// list opens.
        /// </summary>
        [
            Browsable(true),
            Category("List"),
            Description("Gets the ListBox Items collection"),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            Editor(typeof(System.Collections.Specialized.StringCollection),
            typeof(System.Windows.Forms.ListBox.ObjectCollection))
        ]
        public ListBox.ObjectCollection Items
        {
            get { return lbList.Items; }
        }

        /// <summary>
        /// Upper bound in pixels for the list form's automatic height in AdjustSize, and the
        /// ListBox's starting height before the first layout.
        /// </summary>
        private const int FULL_HEIGHT = 300;

        /// <summary>
        /// When true the list opens below the control; when false ToggleView places it above. It is
        /// read only when the list opens, so a change takes effect on the next drop.
        /// </summary>
        internal bool _dockTopRightLeft = true;
        [Category("ListBox")]
        [Browsable(true)]
        [Description("Gets or sets the Controls expand orientation")]
        public bool DockTopLeftRight
        {
            get
            {
                return _dockTopRightLeft;
            }
            set
            {
                _dockTopRightLeft = value;
            }
        }

        private Panel pnlBack;
        private Panel pnlList;

        private TextBox tbSelectedValue;

        private ButtonEx btnSelect;
        private ListBox lbList;
        private LabelEx lblSizingGrip;

        /// <summary>
        /// A separate top-level form hosts the list, so the list can extend past the parent's
        /// bounds.
        /// </summary>
        private Form frmList;

        /// <summary>
        /// Distance from the cursor to the list form's bottom-right corner when a grip drag starts.
        /// It is added back during the drag so the corner keeps that offset from the pointer.
        /// </summary>
        private Point DragOffset;

        #region Overidden Properties
        /// <summary>
        /// Passes straight to the ListBox. When the index actually changes from code, closeDropDown
        /// is normally true, so lbList_SelectedIndexChanged also copies the item into the text box,
        /// hides the list and raises SelectedIndexChanged.
        /// </summary>
        [Category("ListBox")]
        [Description("Gets or sets the ListBox's Selected Index")]
        [Browsable(true)]
        public int SelectedIndex
        {
            get { return lbList.SelectedIndex; }
            set { lbList.SelectedIndex = value; }
        }
        [Browsable(true)]
        [Description("Gets or sets the ListBox's Selected Item")]
        [Category("ListBox")]
        public object SelectedItem
        {
            get { return lbList.SelectedItem; }
            set { lbList.SelectedItem = value; }
        }

        /// <summary>
        /// Backing delegate for SelectedIndexChanged, which is raised when a selection is committed
        /// by a click or by code, not on hover.
        /// </summary>
        private EventHandler selectedIndexChanged;

        public event EventHandler SelectedIndexChanged
        {
            // Lock-free subscribe: it combines onto the delegate read last and retries if
            // CompareExchange finds that another thread replaced the field in between, so no
            // concurrent add or remove is lost. Every accessor below uses the same loop, with
            // Delegate.Remove or another field.
            add
            {
                EventHandler seen = selectedIndexChanged;
                EventHandler expected;
                do
                {
                    expected = seen;
                    EventHandler updated =
                        (EventHandler)(System.Delegate.Combine(expected, value));
                    seen = System.Threading.Interlocked.CompareExchange(
                        ref selectedIndexChanged, updated,
                        expected);
                } while (seen != expected);
            }
            remove
            {
                EventHandler seen = selectedIndexChanged;
                EventHandler expected;
                do
                {
                    expected = seen;
                    EventHandler updated =
                        (EventHandler)(System.Delegate.Remove(expected, value));
                    seen = System.Threading.Interlocked.CompareExchange(
                        ref selectedIndexChanged, updated,
                        expected);
                } while (seen != expected);
            }
        }

        /// <summary>
        /// Raised from the ListBox's SelectedValueChanged with no closeDropDown check, so unlike
        /// SelectedIndexChanged it is not limited to committed selections.
        /// </summary>
        private EventHandler selectedItemChanged;

        public event EventHandler SelectedItemChanged
        {
            add
            {
                EventHandler seen = selectedItemChanged;
                EventHandler expected;
                do
                {
                    expected = seen;
                    EventHandler updated =
                        (EventHandler)(System.Delegate.Combine(expected, value));
                    seen = System.Threading.Interlocked.CompareExchange(
                        ref selectedItemChanged, updated,
                        expected);
                } while (seen != expected);
            }
            remove
            {
                EventHandler seen = selectedItemChanged;
                EventHandler expected;
                do
                {
                    expected = seen;
                    EventHandler updated =
                        (EventHandler)(System.Delegate.Remove(expected, value));
                    seen = System.Threading.Interlocked.CompareExchange(
                        ref selectedItemChanged, updated,
                        expected);
                } while (seen != expected);
            }
        }

        /// <summary>
        /// Raised by ToggleView after the list form is shown and positioned, and not when it is
        /// hidden.
        /// </summary>
        private EventHandler dropDown;

        public event EventHandler DropDown
        {
            add
            {
                EventHandler seen = dropDown;
                EventHandler expected;
                do
                {
                    expected = seen;
                    EventHandler updated =
                        (EventHandler)(System.Delegate.Combine(expected, value));
                    seen = System.Threading.Interlocked.CompareExchange(
                        ref dropDown, updated,
                        expected);
                } while (seen != expected);
            }
            remove
            {
                EventHandler seen = dropDown;
                EventHandler expected;
                do
                {
                    expected = seen;
                    EventHandler updated =
                        (EventHandler)(System.Delegate.Remove(expected, value));
                    seen = System.Threading.Interlocked.CompareExchange(
                        ref dropDown, updated,
                        expected);
                } while (seen != expected);
            }
        }

        /// <summary>
        /// Reads and writes the inner text box, so committed list items appear here. Unless
        /// DropDownList is set, typed text is returned as is, even if it matches no item.
        /// </summary>
        [Category("Appearance")]
        [Description("The text in the ComboBoxEx control")]
        [Browsable(true)]
        public override string Text
        {
            get
            {
                return tbSelectedValue.Text;
            }
            set
            {
                tbSelectedValue.Text = value;
            }
        }

        /// <summary>
        /// Only DropDownList changes behaviour, by making the text box read-only; Simple and
        /// DropDown both leave it editable, and the list still drops.
        /// </summary>
        internal ComboBoxStyle dropStyle = ComboBoxStyle.DropDown;
        [Description("The DropDownStyle of the ComboBoxEx control")]
        [Browsable(true)]
        [Category("Appearance")]
        public ComboBoxStyle DropDownStyle
        {
            get
            {
                return this.dropStyle;
            }
            set
            {
                this.dropStyle = value;
                tbSelectedValue.ReadOnly = (this.dropStyle == ComboBoxStyle.DropDownList);
            }
        }

        /// <summary>
        /// The menu is attached to the ListBox rather than to this control, so it appears when
        /// right-clicking inside the open list.
        /// </summary>
        [Browsable(true)]
        [Description("The Context Menu the ComboBoxEx control")]
        public override ContextMenu ContextMenu
        {
            get
            {
                return lbList.ContextMenu;
            }
            set
            {
                lbList.ContextMenu = value;
            }
        }

        [Browsable(true)]
        [Description("The Context Menu Strip the ComboBoxEx control")]
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return lbList.ContextMenuStrip;
            }
            set
            {
                lbList.ContextMenuStrip = value;
            }
        }

        /// <summary>
        /// Mirrors the list form's visibility. The setter calls ToggleView only when the requested
        /// state differs, so setting true while the list is open does not close it, and opening
        /// this way also raises DropDown.
        /// </summary>
        public bool DroppedDown
        {
            get
            {
                return frmList.Visible;
            }
            set
            {
                if (this.frmList.Visible != value)
                {
                    this.ToggleView(this, new EventArgs());
                }
            }
        }
        #endregion

        // close the dropdown if we're a single click select
        internal bool closeDropDown = true;
        internal int saveIndex = -1;

        /// <summary>
        /// Creates every child control by hand after InitializeComponent has set the default size
        /// and hooked Layout. The list controls go into frmList, while only pnlBack, holding the
        /// button and text box, is added to this control.
        /// </summary>
        public ComboBoxEx()
        {
            InitializeComponent();

            this.pnlBack = new Panel();
            this.pnlBack.BorderStyle = BorderStyle.Fixed3D;
            this.pnlBack.BackColor = Color.White;
            this.pnlBack.AutoScroll = false;

            this.tbSelectedValue = new TextBox();
            this.tbSelectedValue.BorderStyle = BorderStyle.None;

            this.btnSelect = new ButtonEx();
            this.btnSelect.Click += new EventHandler(this.ToggleView);
            this.btnSelect.FlatStyle = FlatStyle.Flat;

            this.lblSizingGrip = new LabelEx();
            this.lblSizingGrip.Size = new Size(9, 9);
            this.lblSizingGrip.BackColor = Color.Transparent;
            this.lblSizingGrip.Cursor = Cursors.SizeNWSE;
            // The grip's MouseDown records the drag offset that its MouseMove then uses to resize
            // frmList.
            this.lblSizingGrip.MouseMove += new MouseEventHandler(SizingGripMouseMove);
            this.lblSizingGrip.MouseDown += new MouseEventHandler(SizingGripMouseDown);

            this.lbList = new ListBox();
            this.lbList.BorderStyle = BorderStyle.None;
            this.lbList.SelectedIndexChanged += new EventHandler(lbList_SelectedIndexChanged);
            this.lbList.SelectedValueChanged += new EventHandler(lbList_SelectedValueChanged);
            this.lbList.MouseDown += new MouseEventHandler(lbList_MouseDown);
            this.lbList.MouseUp += new MouseEventHandler(lbList_MouseUp);
            this.lbList.MouseMove += new MouseEventHandler(lbList_MouseMove);
            this.lbList.Location = new Point(0, 0);
            this.lbList.Height = FULL_HEIGHT;
            this.lbList.Dock = DockStyle.Fill;
            this.lbList.SelectionMode = SelectionMode.One;
            // Hides the list when the ListBox loses focus, for example when the user clicks
            // elsewhere.
            this.lbList.LostFocus += new EventHandler(TreeViewLostFocus);

            frmList = new Form();
            frmList.FormBorderStyle = FormBorderStyle.None;
            frmList.StartPosition = FormStartPosition.Manual;
            frmList.ShowInTaskbar = false;
            frmList.BackColor = SystemColors.Control;
            // Topmost and borderless so the list floats over other windows like a native
            // drop-down; the Manual start position lets ToggleView set its screen location.
            frmList.TopMost = true;
            pnlList = new Panel();
            pnlList.BorderStyle = BorderStyle.FixedSingle;
            pnlList.BackColor = Color.White;
            pnlList.Dock = DockStyle.Fill;
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            // Because it is added first, the grip is highest in z-order and is drawn over the
            // Fill-docked ListBox in the corner.
            pnlList.Controls.Add(this.lblSizingGrip);
            pnlList.Controls.Add(this.lbList);
            frmList.Controls.Add(pnlList);

            this.pnlBack.Controls.AddRange(new System.Windows.Forms.Control[] { btnSelect, tbSelectedValue });
            this.Controls.Add(this.pnlBack);

            int x;
            for (x = 0; x < this.lbList.Controls.Count; x++)
            {
                Console.WriteLine("ListBox Child {0}", this.lbList.Controls[x].GetType().Name);
            }
        }

        /// <summary>
        /// frmList is not in this control's Controls collection, so base.Dispose does not reach it
        /// and it is released here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && frmList != null)
                frmList.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the 9x9 grip one pixel in from the form's bottom-right corner. For example, a
        /// 200x110 form gives Top 100 and Left 190.
        /// </summary>
        private void RelocateGrip()
        {
            lblSizingGrip.Top = frmList.Height - lblSizingGrip.Height - 1;
            lblSizingGrip.Left = frmList.Width - lblSizingGrip.Width - 1;
        }

        /// <summary>
        /// Height is ItemHeight times the item count plus 10, capped at FULL_HEIGHT: 5 items of 13
        /// px give 75, and 30 items give 400, which is cut to 300. Width starts at the control's
        /// width and only grows to the widest item text as measured in the ListBox font. With no
        /// items the form is 10 px high and as wide as the control.
        /// </summary>
        private void AdjustSize()
        {
            int h = lbList.ItemHeight * (lbList.Items.Count) + 10;
            if (h > FULL_HEIGHT)
                h = FULL_HEIGHT;
            frmList.Height = h;

            Graphics g = lbList.CreateGraphics();
            int w = this.Width;
            for (int x = 0; x < lbList.Items.Count; x++)
            {
                SizeF requiredSize = g.MeasureString(lbList.Items[x].ToString(), lbList.Font);
                if (requiredSize.Width > w)
                    w = Convert.ToInt32(requiredSize.Width);
            }
            frmList.Width = w;
        }

        /// <summary>
        /// Opening computes the size first, because the above-the-control position depends on
        /// frmList.Height. It then shows the form, brings it forward, moves the grip into the new
        /// corner and records the current index before raising DropDown.
        /// </summary>
        private void ToggleView(object sender, EventArgs e)
        {
            if (frmList.Visible == false)
            {
                Rectangle r = this.RectangleToScreen(this.ClientRectangle);
                this.AdjustSize();

                // Below: the top is the control's screen Y plus the panel height. Above: for
                // client height 28, panel height 26 and a list 110 high, the top is r.Y + 26 - 110
                // - 28, which is 112 px above the control's top.
                if (this._dockTopRightLeft)
                    frmList.Location = new Point(r.X, r.Y + pnlBack.Height);
                else
                    frmList.Location = new Point(r.X, r.Y + pnlBack.Height - frmList.Height - r.Height);

                frmList.Show();
                frmList.BringToFront();
                this.RelocateGrip();
                this.saveIndex = this.lbList.SelectedIndex;

                if (dropDown != null)
                {
                    dropDown(this, e);
                }
            }
            else
            {
                frmList.Hide();
            }
        }

        /// <summary>
        /// Grows the form so its bottom-right corner follows the pointer plus DragOffset, with
        /// 50x50 as the smallest size. The ListBox is set to the form size less the grip's width in
        /// both directions, and the grip moves to the new corner.
        /// </summary>
        private void SizingGripMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                int width = Cursor.Position.X - frmList.Location.X;
                width += DragOffset.X;
                int height = Cursor.Position.Y - frmList.Location.Y;
                height += DragOffset.Y;
                if (width < 50) width = 50;
                if (height < 50) height = 50;
                frmList.Size = new Size(width, height);
                pnlList.Size = frmList.Size;
                lbList.Size = new Size(frmList.Size.Width - lblSizingGrip.Width, frmList.Size.Height - lblSizingGrip.Width);
                this.RelocateGrip();
            }
        }

        /// <summary>
        /// Measures, in absolute pixels, how far inside the client bottom-right corner the press
        /// landed, so the first move does not jump the corner to the cursor.
        /// </summary>
        private void SizingGripMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                int xOffset = Math.Abs(Cursor.Position.X - frmList.RectangleToScreen(frmList.ClientRectangle).Right);
                int yOffset = Math.Abs(Cursor.Position.Y - frmList.RectangleToScreen(frmList.ClientRectangle).Bottom);
                DragOffset = new Point(xOffset, yOffset);
            }
        }

        /// <summary>
        /// Skipped while the pointer is over the drop button, because that click reaches
        /// ToggleView, which closes the open list; hiding here first would make the click reopen
        /// it.
        /// </summary>
        private void TreeViewLostFocus(object sender, EventArgs e)
        {
            if (!btnSelect.RectangleToScreen(btnSelect.ClientRectangle).Contains(Cursor.Position))
                frmList.Hide();
        }

        /// <summary>
        /// Sets the default 304x32 size and hooks Layout, where ComboBoxEx_Layout then overrides
        /// the height.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "ComboBoxEx";
            this.Size = new System.Drawing.Size(304, 32);
            this.Layout += new LayoutEventHandler(ComboBoxEx_Layout);
        }

        /// <summary>
        /// Forces the control's height to the text box height plus 8, whatever height was set. It
        /// lays out the panel, the 16 px button at the right and the text box filling the rest. It
        /// also resets frmList to the control's width and the ListBox's current height, so a width
        /// dragged with the grip lasts only until the next layout or opening.
        /// </summary>
        private void ComboBoxEx_Layout(object sender, LayoutEventArgs e)
        {
            this.Height = this.tbSelectedValue.Height + 8;

            this.pnlBack.Size = new Size(this.Width, this.Height - 2);
            this.btnSelect.Size = new Size(16, this.Height - 6);
            this.btnSelect.Location = new Point(this.Width - this.btnSelect.Width - 4, 0);
            this.tbSelectedValue.Location = new Point(2, 2);
            this.tbSelectedValue.Width = this.Width - this.btnSelect.Width - 4;

            this.frmList.Size = new Size(this.Width, this.lbList.Height);
            this.pnlList.Size = frmList.Size;
            this.lbList.Width = this.frmList.Width - this.lblSizingGrip.Width;
            this.lbList.Height = this.frmList.Height - this.lblSizingGrip.Width;

            this.RelocateGrip();
        }

        /// <summary>
        /// Commits only when closeDropDown is true, meaning the change did not come from
        /// SetHighlightedItem. The flag is reset to true on every call, so a hover change
        /// suppresses only the one event it triggered.
        /// </summary>
        private void lbList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (closeDropDown)
            {
                this.Text = Convert.ToString(lbList.SelectedItem);
                // hide this thing
                frmList.Hide();
                if (selectedIndexChanged != null)
                {
                    selectedIndexChanged(this, e);
                }
            }
            Console.WriteLine("CloseDropDown = true");
            this.closeDropDown = true;
        }

        private void lbList_SelectedValueChanged(object sender, EventArgs e)
        {
            if (selectedItemChanged != null)
            {
                selectedItemChanged(this, e);
            }
        }

        /// <summary>
        /// Only writes the item under the pointer to the console; it changes no state.
        /// </summary>
        private void lbList_MouseDown(object sender, MouseEventArgs e)
        {
            Console.WriteLine("ListBox MouseDown at {0}, {1}", e.X, e.Y);
            for (int x = 0; x < lbList.Items.Count; x++)
            {
                Rectangle r = lbList.GetItemRectangle(x);
                if (r.Top <= e.Y && r.Bottom >= e.Y)
                {
                    Console.WriteLine("MouseDown for item {0}", lbList.Items[x].ToString());
                    break;
                }
            }
        }

        /// <summary>
        /// Skips the search while the pointer stays inside the selected item's rectangle, so small
        /// movements do not set SelectedIndex again. Otherwise hover moves the selection.
        /// </summary>
        private void lbList_MouseMove(object sender, MouseEventArgs e)
        {
            bool needSearch = true;
            if(lbList.SelectedIndex >= 0)
            {
                Rectangle r = lbList.GetItemRectangle(lbList.SelectedIndex);
                if (e.Y >= r.Top && e.Y <= r.Bottom)
                {
                    needSearch = false;
                }
            }
            if (needSearch)
            {
                SetHighlightedItem(e.Y);
            }
        }

        /// <summary>
        /// Scans the item rectangles for the one spanning y and selects it, clearing closeDropDown
        /// first so lbList_SelectedIndexChanged treats the change as a highlight and leaves the
        /// list open. A y outside every item selects nothing and leaves the flag unchanged.
        /// </summary>
        internal void SetHighlightedItem(int y)
        {
            for (int x = 0; x < lbList.Items.Count; x++)
            {
                Rectangle r = lbList.GetItemRectangle(x);
                if (r.Top <= y && r.Bottom >= y)
                {
                    this.closeDropDown = false;
                    Console.WriteLine("CloseDropDown = false");
                    lbList.SelectedIndex = x;
                    break;
                }
            }
        }

        /// <summary>
        /// A single right click copies the highlighted item into the text box and raises
        /// SelectedIndexChanged, but keeps the list open.
        /// </summary>
        private void lbList_MouseUp(object sender, MouseEventArgs e)
        {
            Console.WriteLine("MouseUp at {0}, {1}", e.X, e.Y);
            if (e.Button == MouseButtons.Right && e.Clicks == 1)
            {
                if (lbList.SelectedIndex >= 0)
                {
                    this.Text = lbList.Items[lbList.SelectedIndex].ToString();
                    if (selectedIndexChanged != null)
                    {
                        selectedIndexChanged(this, new EventArgs());
                    }
                }
            }
            // A left click on the already highlighted item commits it and closes the list.
            else if (e.Button == MouseButtons.Left && frmList.Visible && lbList.SelectedIndex >= 0)
            {
                this.Text = lbList.Items[lbList.SelectedIndex].ToString();
                frmList.Hide();
                if (selectedIndexChanged != null)
                {
                    selectedIndexChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Label that paints the size-grip glyph over its whole area, used as the list form's
        /// resize handle.
        /// </summary>
        private class LabelEx : Label
        {
            public LabelEx()
            {
                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                ControlPaint.DrawSizeGrip(e.Graphics, Color.Black, 1, 0, this.Size.Width, this.Size.Height);
            }
        }

        /// <summary>
        /// Button drawn as a combo-box drop arrow, shown pushed while the mouse is down.
        /// </summary>
        private class ButtonEx : Button
        {
            /// <summary>
            /// Pushed between mouse down and mouse up, Normal otherwise; read by OnPaint.
            /// </summary>
            ButtonState state;

            public ButtonEx()
            {
                SetStyle(ControlStyles.UserPaint, true);
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            }

            // Handle mouse down so the user sees the button as pushed in.
            protected override void OnMouseDown(MouseEventArgs e)
            {
                state = ButtonState.Pushed;
                base.OnMouseDown(e);
            }

            // Handle mouse up so the user sees the button as unpushed.
            protected override void OnMouseUp(MouseEventArgs e)
            {
                state = ButtonState.Normal;
                base.OnMouseUp(e);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                ControlPaint.DrawComboButton(e.Graphics, 0, 0, this.Width, this.Height, state);
            }
        }
    }
}
