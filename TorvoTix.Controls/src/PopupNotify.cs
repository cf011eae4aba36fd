/*
 * Shows a borderless, always-on-top notification window that slides in from the screen edge next
 * to the taskbar, together with a tray icon and a hand-drawn list of title and text entries. Each
 * entry is kept both in m_items and in the owner-drawn list box, and it is measured when added.
 * The stored sizes set the window height and are reused for drawing and mouse hit testing. Popup
 * asks the shell where the taskbar is and parks the window just outside the working area on that
 * side; tmrAnimation then moves it a few pixels per tick and sets opacity to the fraction now on
 * screen. tmrWait delays a show or an auto-hide, tmrIcon cycles the tray icon through IconList,
 * and Disolve or auto-hide run the same animation in reverse until the window hides itself.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TorvoTix.Controls
{
    public partial class PopupNotify : Form
    {
        #region Declarations
        /// <summary>
        /// Shell call used with GetTaskBarPos to learn which screen edge the taskbar sits on; the
        /// struct's cbSize must be filled in before the call.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern uint SHAppBarMessage(AppBarMessages dwMessage, ref APPBARDATA pData);
        #endregion
        #region Delegates
        /// <summary>
        /// Raised with the clicked entry when the user clicks that entry's text while it is shown
        /// as a link.
        /// </summary>
        public delegate void ItemClickEvent(NotifyItem item);
        public event ItemClickEvent ItemClick;
        /// <summary>
        /// Raised when the mouse is released over the close square in the header strip.
        /// </summary>
        public event System.EventHandler CloseClick;
        #endregion
        #region Variables
        /// <summary>
        /// Holds the same entries, in the same order, as lbItems.Items. lbItems_Click maps the list
        /// box's SelectedIndex straight into this list, so every add and remove must touch both.
        /// </summary>
        private List<NotifyItem> m_items = new List<NotifyItem>();
        /// <summary>
        /// Direction flag read by tmrAnimation_Tick: false slides the window in, true slides it
        /// back out.
        /// </summary>
        private bool bHiding = false;
        /// <summary>
        /// True while the mouse is over the close square; OnPaint then fills the square with
        /// ButtonHoverColor.
        /// </summary>
        private bool bOnClose = false;
        /// <summary>
        /// Index of the entry under the mouse as found by lbItems_MouseMove. It is -1 above the
        /// first entry and equals the item count below the last.
        /// </summary>
        private int iMouseItem = -1;
        private bool bMouseOnLink = false;
        internal bool bAutoHide = false;
        /// <summary>
        /// Milliseconds the window stays fully shown before auto-hide starts sliding it out; 0
        /// starts hiding at once.
        /// </summary>
        internal int iAutoHideDelay = 10000;
        /// <summary>
        /// Taskbar edge recorded by Popup or AdjustWindow. Both the slide direction and GetPctShown
        /// use it, so it must stay unchanged while an animation runs.
        /// </summary>
        private AppBarEdges m_edge = AppBarEdges.Bottom;
        /// <summary>
        /// Tray icons cycled by tmrIcon; null or empty leaves the tray icon as it is.
        /// </summary>
        private System.Drawing.Icon[] m_iconList = null;
        internal System.Drawing.Color cHeader = System.Drawing.SystemColors.ControlDark;
        internal System.Drawing.Color cBody = System.Drawing.SystemColors.ControlLight;
        internal System.Drawing.Color cTitle = System.Drawing.SystemColors.ControlText;
        internal System.Drawing.Color cContent = System.Drawing.SystemColors.ControlText;
        internal System.Drawing.Color cBorder = System.Drawing.SystemColors.WindowFrame;
        internal System.Drawing.Color cCloseHover = System.Drawing.SystemColors.Highlight;
        internal System.Drawing.Color cLinkHover = System.Drawing.SystemColors.HotTrack;
        internal System.Drawing.Size sImgSize = new Size(32, 32);
        internal System.Drawing.Font fTitle = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold);
        internal System.Drawing.Font fBody = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Regular);
        internal bool bShowClose = true;
        /// <summary>
        /// Amount added to or removed from each colour channel by the lighter and darker colour
        /// helpers.
        /// </summary>
        internal int iGradPower = 50;
        /// <summary>
        /// Index of the next IconList entry that tmrIcon_Tick will show.
        /// </summary>
        internal int iconIdx = 0;
        #endregion

        #region Enumerations
        /// <summary>
        /// Numbers match the shell's screen-edge values reported for the taskbar. Float is 4, and
        /// any value other than Top, Left or Right is treated as Bottom.
        /// </summary>
        public enum AppBarEdges : uint
        {
            Left = 0,
            Top = 1,
            Right = 2,
            Bottom = 3,
            Float
        }
        /// <summary>
        /// Numbers match the shell's app-bar message codes; only GetTaskBarPos is sent here.
        /// </summary>
        public enum AppBarMessages : uint
        {
            New = 0,
            Remove = 1,
            QueryPos = 2,
            SetPos = 3,
            GetState = 4,
            GetTaskBarPos = 5,
            Activate = 6,
            GetAutoHideBar = 7,
            SetAutoHideBar = 8,
            WindowPosChanged = 9,
            SetState = 10
        }
        #endregion
        #region Structures
        /// <summary>
        /// Sequential layout so the fields marshal in the order the shell expects. uEdge and rc are
        /// filled in by the GetTaskBarPos call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct APPBARDATA
        {
            public uint cbSize;
            public IntPtr hWnd;
            public uint uCallbackMessage;
            public AppBarEdges uEdge;
            public RECT rc;
            public int lParam;
        };
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;    // Left
            public int top;     // Top
            public int right;   // Right
            public int bottom;  // Bottom
        }
        #endregion

        /// <summary>
        /// Height of the header strip above the list. It matches the form's 12-pixel top padding
        /// that pushes the docked list box down, and CalculateHeight adds it to the item total.
        /// </summary>
        private const int TITLE_BAR_HEIGHT = 12;
        /// <summary>
        /// Gap between the image column and the text, so text starts at ImageSize.Width + 8, which
        /// is 40 px for the default 32-px image.
        /// </summary>
        private const int IMAGE_PAD = 8;
        private const int BORDER_PAD = 4;

        #region Constructor
        public PopupNotify()
        {
            // Handlers are attached after InitializeComponent because the list box, timers and
            // tray icon are created there.
            InitializeComponent();
            // Implement Events
            this.lbItems.MeasureItem += new MeasureItemEventHandler(lbItems_MeasureItem);
            this.lbItems.DrawItem += new DrawItemEventHandler(lbItems_DrawItem);
            this.lbItems.Click += new EventHandler(lbItems_Click);
            this.lbItems.MouseMove += new MouseEventHandler(lbItems_MouseMove);
            this.VisibleChanged += new EventHandler(PopupNotify_VisibleChanged);
            this.MouseMove += new MouseEventHandler(PopupNotify_MouseMove);
            this.MouseUp += new MouseEventHandler(PopupNotify_MouseUp);
            this.MouseLeave += new EventHandler(PopupNotify_MouseLeave);
            this.niToast.MouseClick += new MouseEventHandler(niToast_MouseClick);
        }
        #endregion
        #region Events
        /// <summary>
        /// A left click on the tray icon shows the window at once with no wait, or raises it if it
        /// is already visible.
        /// </summary>
        private void niToast_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (!this.Visible)
                {
                    this.Popup(0);
                }
                else
                {
                    this.BringToFront();
                }
            }
        }
        /// <summary>
        /// Finds the entry under the mouse by summing stored item heights, then checks whether the
        /// pointer is inside that entry's text block. Example: with heights 48 and 60 and e.Y = 70,
        /// the first 48 px are skipped and idx becomes 1 with 22 px left over. With a 14-px title,
        /// 22 - 2 - 14 = 6 lies inside the text, and the X test then subtracts the 40-px image
        /// column.
        /// </summary>
        private void lbItems_MouseMove(object sender, MouseEventArgs e)
        {
            int idx = -1;
            int tot = 0;
            bool existing = this.bMouseOnLink;
            try
            {
                // A Y of 0 skips the loop and leaves idx at -1; running past the last entry leaves
                // idx equal to the count.
                while (tot < e.Y)
                {
                    idx++;
                    if (idx >= m_items.Count)
                    {
                        this.bMouseOnLink = false;
                        break;
                    }
                    if (e.Y - tot > m_items[idx].ItemSize.Height)
                    {
                        tot += Convert.ToInt32(m_items[idx].ItemSize.Height);
                    }
                    else
                        break;
                }
                this.iMouseItem = idx;
                this.bMouseOnLink = false;
                if (idx >= 0 && idx < m_items.Count)
                {
                    int bl = e.Y - tot;
                    // The 2 px and the title height match the offsets lbItems_DrawItem uses to
                    // place the text, so the hit area lines up with what is drawn.
                    bl -= 2;
                    bl -= Convert.ToInt32(m_items[idx].TitleSize.Height);
                    if (bl > 0 && bl < m_items[idx].TextSize.Height)
                    {
                        int bw = e.X - (this.ImageSize.Width + IMAGE_PAD);
                        if (bw > 0 && bw < m_items[idx].TextSize.Width)
                        {
                            bMouseOnLink = true;
                        }
                    }
                }
            }
            catch (Exception l)
            {
                // Any failure during hit testing is logged and treated as not over a link.
                Console.WriteLine(l);
                bMouseOnLink = false;
            }
            // The cursor is changed and the list repainted only when the link state flips, which
            // avoids a repaint on every mouse move.
            if (this.bMouseOnLink != existing)
            {
                if (this.bMouseOnLink)
                    this.Cursor = Cursors.Hand;
                else
                    this.Cursor = Cursors.Default;
                this.lbItems.Refresh();
            }
        }
        /// <summary>
        /// Clears the close-button highlight when the mouse leaves the form.
        /// </summary>
        private void PopupNotify_MouseLeave(object sender, EventArgs e)
        {
            if (bOnClose)
            {
                bOnClose = false;
                this.Refresh();
            }
        }
        /// <summary>
        /// The highlight flag is cleared on every release, but CloseClick fires only if the release
        /// happens inside the close square and the button is enabled.
        /// </summary>
        private void PopupNotify_MouseUp(object sender, MouseEventArgs e)
        {
            bOnClose = false;
            if (this.ShowCloseButton)
            {
                if (this.RectClose.Contains(e.Location))
                {
                    if (CloseClick != null)
                        CloseClick(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// Tracks hover over the close square and repaints only when the state changes.
        /// </summary>
        private void PopupNotify_MouseMove(object sender, MouseEventArgs e)
        {
            bool newValue = this.RectClose.Contains(e.Location);
            if (newValue != bOnClose)
            {
                bOnClose = newValue;
                this.Refresh();
            }
        }
        /// <summary>
        /// Relies on the list box having already set SelectedIndex for the click, and on
        /// bMouseOnLink from the last mouse move. Clicking an entry outside its text does nothing.
        /// </summary>
        private void lbItems_Click(object sender, EventArgs e)
        {
            if (bMouseOnLink)
            {
                if (lbItems.SelectedIndex >= 0 && lbItems.SelectedIndex < m_items.Count)
                {
                    if (ItemClick != null)
                        ItemClick(m_items[lbItems.SelectedIndex]);
                }
            }
        }
        /// <summary>
        /// On show, the height is recalculated from the stored item sizes and the tray animation
        /// restarts from the first icon. On hide, the icon timer stops and the tray icon disappears
        /// only when no entries remain.
        /// </summary>
        private void PopupNotify_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
                CalculateHeight();
            if (this.Visible)
            {
                if (this.m_iconList != null)
                {
                    if (m_iconList.Length > 0)
                    {
                        this.niToast.Icon = m_iconList[0];
                        this.tmrIcon.Enabled = true;
                        this.iconIdx = 0;
                    }
                }
            }
            else
            {
                if (this.lbItems.Items.Count == 0)
                {
                    this.tmrIcon.Enabled = false;
                    this.niToast.Visible = false;
                }
            }
        }
        /// <summary>
        /// Draws one entry with a body-colour background, a grey separator along its top edge, the
        /// image at (2, 4), then the title and the wrapped text to the right of the image column.
        /// </summary>
        private void lbItems_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0) return;

            SolidBrush b = new SolidBrush(this.BodyColor);
            e.Graphics.FillRectangle(b, e.Bounds);
            b.Dispose();

            e.Graphics.DrawLine(Pens.DarkGray, e.Bounds.X, e.Bounds.Y, e.Bounds.X + e.Bounds.Width, e.Bounds.Y);

            NotifyItem itm = (NotifyItem)lbItems.Items[e.Index];

            Brush sb = new SolidBrush(this.lbItems.ForeColor);
            if (itm.Image != null)
            {
                e.Graphics.DrawImage(itm.Image, e.Bounds.Left + 2, e.Bounds.Y + 4);
            }
            // Vertical offset inside the entry; it starts at 2 and grows by the title height so
            // the text sits below the title.
            int curT = 2;
            sb = new SolidBrush(this.ContentColor);
            if (!string.IsNullOrEmpty(itm.Title))
            {
                e.Graphics.DrawString(itm.Title, this.fTitle, sb,
                    new Point(e.Bounds.Left + ImageSize.Width + IMAGE_PAD,
                    e.Bounds.Top + curT));
                curT = curT + Convert.ToInt32(itm.TitleSize.Height);
            }

            if (!string.IsNullOrEmpty(itm.Text))
            {
                // The text uses LinkHoverColor only for the entry under the mouse while the
                // pointer is on its text.
                if (iMouseItem == e.Index && this.bMouseOnLink)
                {
                    sb.Dispose();
                    sb = new SolidBrush(LinkHoverColor);

                }
                e.Graphics.DrawString(itm.Text, this.fBody, sb,
                    new RectangleF(e.Bounds.Left + ImageSize.Width + IMAGE_PAD,
                    e.Bounds.Top + curT, itm.TextSize.Width, itm.TextSize.Height));
            }
            sb.Dispose();
            
        }
        /// <summary>
        /// Computes each entry's height and caches its title, text and overall sizes on the
        /// NotifyItem for CalculateHeight, drawing and hit testing. With the list box 377 px wide,
        /// ItemWidth is 369 and text wraps at 369 - 32 - 8 = 329 px.
        /// </summary>
        private void lbItems_MeasureItem(object sender, MeasureItemEventArgs e)
        {

            // A 48-px floor; the entry grows only when title plus text plus 4 px is taller. For
            // example, 14 + 39 + 4 = 57 gives 57.
            e.ItemHeight = 48;
            e.ItemWidth = lbItems.Width - 8;
            if (e.Index >= 0 && e.Index < lbItems.Items.Count)
            {
                NotifyItem itm = (NotifyItem)lbItems.Items[e.Index];
                itm.TitleSize = e.Graphics.MeasureString(itm.Title, this.TitleFont, e.ItemWidth - ImageSize.Width - IMAGE_PAD);
                itm.TextSize = e.Graphics.MeasureString(itm.Text, this.TextFont, e.ItemWidth - ImageSize.Width - IMAGE_PAD);
                //minimum height
                if (e.ItemHeight < itm.TitleSize.Height + itm.TextSize.Height+4)
                {
                    e.ItemHeight = Convert.ToInt32(itm.TitleSize.Height + itm.TextSize.Height+4);
                }
                // Widens the stored title width to the full row beside the image.
                if (itm.TitleSize.Width < e.ItemWidth - ImageSize.Width)
                    itm.TitleSize.Width = e.ItemWidth - ImageSize.Width;
                itm.ItemSize = new Size(e.ItemWidth, e.ItemHeight);
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// An 8 by 8 square 10 px in from the right edge and 2 px down, inside the 12-px header
        /// strip; OnPaint and the mouse handlers share it.
        /// </summary>
        internal System.Drawing.Rectangle RectClose
        {
            get
            {
                Rectangle r = new Rectangle(this.Width - 10, 2, 8, 8);
                return r;
            }
        }
        [System.ComponentModel.Category("Appearance")]
        public System.Drawing.Icon NotifyIcon
        {
            get { return niToast.Icon; }
            set { niToast.Icon = value; }
        }
        /// <summary>
        /// Icons that tmrIcon cycles through in the tray; setting the list does not start the timer
        /// by itself.
        /// </summary>
        public System.Drawing.Icon[] IconList
        {
            get { return m_iconList; }
            set { m_iconList = value; }
        }
        /// <summary>
        /// One value sets the balloon text, the form caption and the tray icon's hover text.
        /// </summary>
        public string TooltipText
        {
            get
            {
                return niToast.BalloonTipText;
            }
            set
            {
                niToast.BalloonTipText = value;
                this.Text = value;
                this.niToast.Text = value;
            }
        }
        [System.ComponentModel.DefaultValue(typeof(bool), "False")]
        [System.ComponentModel.Category("Appearance")]
        public bool AutoHide
        {
            get { return bAutoHide; }
            set { bAutoHide = value; }
        }
        /// <summary>
        /// Values from 1 to 99 are taken as seconds and multiplied by 1000, so 5 becomes 5000 ms.
        /// Values of 100 or more are milliseconds, 0 is kept, and negative values throw.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(int), "4000")]
        [System.ComponentModel.Category("Appearance")]
        public int AutoHideDelay
        {
            get { return iAutoHideDelay; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException();
                else
                {
                    iAutoHideDelay = value;
                    if (iAutoHideDelay > 0 && iAutoHideDelay < 100)
                        iAutoHideDelay = iAutoHideDelay * 1000;
                }
            }
        }
        /// <summary>
        /// Returns a new array, so changing it does not add or remove entries.
        /// </summary>
        public NotifyItem[] Items
        {
            get { return m_items.ToArray(); }
        }
        public int ItemCount
        {
            get { return m_items.Count; }
        }
        [System.ComponentModel.Category("Header")]
        [System.ComponentModel.DefaultValue(typeof(Color), "ControlDark")]
        public Color HeaderColor
        {
            get { return this.cHeader; }
            set
            {
                this.cHeader = value;
            }
        }
        [System.ComponentModel.DefaultValue(typeof(Color), "ControlLight")]
        [System.ComponentModel.Category("Appearance")]
        public Color BodyColor
        {
            get { return cBody; }
            set { cBody = value; }
        }
        [System.ComponentModel.Category("Title")]
        [System.ComponentModel.DefaultValue(typeof(Color), "ControlText")]
        public Color TitleColor
        {
            get { return cTitle; }
            set { cTitle = value; }
        }


        [System.ComponentModel.Category("Content")]
        [System.ComponentModel.DefaultValue(typeof(Color), "ControlText")]
        public Color ContentColor
        {
            get { return cContent; }
            set { cContent = value; }
        }
        [System.ComponentModel.DefaultValue(typeof(Color), "WindowFrame")]
        [System.ComponentModel.Category("Appearance")]
        public Color BorderColor
        {
            get { return cBorder; }
            set { cBorder = value; }
        }
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(typeof(Color), "Highlight")]
        public Color ButtonHoverColor
        {
            get { return cCloseHover; }
            set { cCloseHover = value; }
        }
        [System.ComponentModel.DefaultValue(typeof(Color), "HotTrack")]
        [System.ComponentModel.Category("Appearance")]
        public Color LinkHoverColor
        {
            get { return cLinkHover; }
            set { cLinkHover = value; }

        }
        [System.ComponentModel.Category("Image")]
        public Size ImageSize
        {
            get { return sImgSize; }
            set { sImgSize = value; }
        }
        [System.ComponentModel.Category("Title")]
        public Font TitleFont
        {
            get { return fTitle; }
            set { fTitle = value; }
        }
        [System.ComponentModel.Category("Content")]
        public Font TextFont
        {
            get { return fBody; }
            set { fBody = value; }
        }
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(typeof(bool), "False")]
        public bool ShowCloseButton
        {
            get { return bShowClose; }
            set { bShowClose = value; }

        }
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(typeof(int), "50")]
        public int GradientPower
        {
            get { return iGradPower; }
            set { iGradPower = value; }
        }
        #endregion
        #region Methods
        public NotifyItem AddItem(string title, string text, Image image)
        {
            return AddItem(title, text, image, null);
        }
        /// <summary>
        /// A null or empty tag keeps the GUID string that NotifyItem generates, so every entry
        /// still has a distinct tag.
        /// </summary>
        public NotifyItem AddItem(string title, string text, Image image, string tag)
        {
            NotifyItem itm = new NotifyItem();
            itm.Text = text;
            itm.Title = title;
            itm.Image = image;
            if (!string.IsNullOrEmpty(tag)) itm.Tag = tag;
            return AddItem(itm);
        }
        /// <summary>
        /// Duplicates are ignored; since NotifyItem does not override Equals, Contains compares
        /// references. The entry is measured by hand right after it enters the list box, so its
        /// ItemSize is set before CalculateHeight sums it.
        /// </summary>
        public NotifyItem AddItem(NotifyItem item)
        {
            if (!m_items.Contains(item))
            {
                lbItems.Items.Add(item);
                MeasureItemEventArgs e = new MeasureItemEventArgs(lbItems.CreateGraphics(), lbItems.Items.Count - 1);
                lbItems_MeasureItem(lbItems, e);
                m_items.Add(item);
                // While shown, the window grows at once. It is re-anchored to the taskbar corner
                // only when no slide is running, because moving it mid-slide would fight the
                // animation.
                if (this.Visible)
                {
                    CalculateHeight();
                    if (!tmrAnimation.Enabled)
                    {
                        AdjustWindow();
                    }
                }
            }
            return item;
        }
        public bool HasItem(NotifyItem item)
        {
            return m_items.Contains(item);
        }
        /// <summary>
        /// Removing the last entry while shown hides the window first. That VisibleChanged call
        /// still sees one item in the list box, so the handler is called again after removal to
        /// switch off the tray icon and its timer once the list is empty.
        /// </summary>
        public void RemoveItem(NotifyItem item)
        {
            try
            {
                if (m_items.Contains(item))
                {
                    if (this.Visible)
                    {
                        if (m_items.Count == 1)
                            this.Hide();
                    }
                    lbItems.Items.Remove(item);
                    m_items.Remove(item);
                    if (this.Visible && m_items.Count > 0)
                    {
                        CalculateHeight();
                        if (!tmrAnimation.Enabled)
                            this.AdjustWindow();
                    }
                    else
                        PopupNotify_VisibleChanged(this, new EventArgs());
                }
            }
            finally
            {

            }
        }
        /// <summary>
        /// Shows and hides the window in one step, which runs VisibleChanged both ways: height
        /// recalculation and tray reset on show, and tray shutdown on hide if no entries exist. The
        /// icon timer is re-enabled afterwards only when there are at least two icons to cycle.
        /// </summary>
        public void QuickShow()
        {
            this.tmrIcon.Enabled = false;
            this.AdjustWindow();
            this.Show();
            this.Hide();
            if (m_iconList != null)
            {
                if (m_iconList.Length > 1)
                {
                    this.tmrIcon.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Places the window fully outside the working area on the taskbar side, transparent, then
        /// either waits delay milliseconds on tmrWait or starts sliding in immediately. For the
        /// bottom case y is WorkingArea.Bottom, so GetPctShown starts at 0.
        /// </summary>
        public void Popup(int delay)
        {
            this.bHiding = false;
            this.Opacity = 0;
            APPBARDATA appBarData = new APPBARDATA();
            appBarData.cbSize = (uint)Marshal.SizeOf(typeof(APPBARDATA));
            SHAppBarMessage(AppBarMessages.GetTaskBarPos, ref appBarData);
            // A floating or unrecognised edge falls through to the bottom-right placement and is
            // recorded as Bottom so the tick handler moves the window upward.
            m_edge = appBarData.uEdge;
            if (m_edge == AppBarEdges.Top)
            {
                this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - this.Width - 1, Screen.PrimaryScreen.WorkingArea.Top - this.Height);
            }
            else if (m_edge == AppBarEdges.Left)
            {
                this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Left - this.Width, Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 1);
            }
            else if (m_edge == AppBarEdges.Right)
            {
                this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Right, Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 1);
            }
            else
            {
                this.m_edge = AppBarEdges.Bottom;
                this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - this.Width - 1, Screen.PrimaryScreen.WorkingArea.Bottom);
            }
            // Making the window visible fires VisibleChanged, which recalculates the height from
            // the current entries.
            this.Visible = true;
            if (delay > 0)
            {
                tmrWait.Interval = delay;
                tmrAnimation.Stop();
                this.tmrWait.Start();
            }
            else
            {
                this.tmrWait.Stop();
                this.tmrAnimation.Start();
                Console.WriteLine("{0} Show Popup", DateTime.Now.ToLongTimeString());
            }
        }

        /// <summary>
        /// Starts the slide-out. A pending wait is cancelled, and TopMost is dropped so other
        /// windows can cover it while it leaves.
        /// </summary>
        public void Disolve()
        {
            this.bHiding = true;
            this.tmrWait.Stop();
            this.TopMost = false;
            this.tmrAnimation.Start();
        }
        #endregion

        #region Painting
        /// <summary>
        /// When enabled, draws the close button as an X of two 2-px diagonals across RectClose,
        /// over a hover fill when the mouse is on it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (bShowClose)
            {
                Rectangle rect = RectClose;
                if (bOnClose)
                    e.Graphics.FillRectangle(new SolidBrush(ButtonHoverColor), rect);
                e.Graphics.DrawLine(new Pen(this.ContentColor, 2), rect.Left, rect.Top, rect.Right, rect.Bottom);
                e.Graphics.DrawLine(new Pen(this.ContentColor, 2), rect.Left, rect.Bottom, rect.Right, rect.Top);
            }
        }

        #endregion

        #region SubRoutines
        /// <summary>
        /// Snaps a visible window fully inside the working area, 1 px from the corner nearest the
        /// taskbar: top-right for a top taskbar, bottom-left for a left one, and bottom-right
        /// otherwise. A hidden window is left where it is.
        /// </summary>
        public void AdjustWindow()
        {
            if (this.Visible)
            {
                APPBARDATA appBarData = new APPBARDATA();
                appBarData.cbSize = (uint)Marshal.SizeOf(typeof(APPBARDATA));
                SHAppBarMessage(AppBarMessages.GetTaskBarPos, ref appBarData);
                m_edge = appBarData.uEdge;
                if (m_edge == AppBarEdges.Top)
                {
                    this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - this.Width - 1, Screen.PrimaryScreen.WorkingArea.Top + 1);
                }
                else if (m_edge == AppBarEdges.Left)
                {
                    this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Left + 1, Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 1);
                }
                else if (m_edge == AppBarEdges.Right)
                    this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - this.Width - 1, Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 1);
                else
                {
                    this.m_edge = AppBarEdges.Bottom;
                    this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - this.Width - 1, Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 1);
                }
            }
        }
        /// <summary>
        /// Window height is the sum of the cached item heights plus the header strip; for example,
        /// 48 + 57 + 12 = 117.
        /// </summary>
        private void CalculateHeight()
        {
            int tot = 0;
            for (int i = 0; i < lbItems.Items.Count; i++)
            {
                tot += Convert.ToInt32(((NotifyItem)lbItems.Items[i]).ItemSize.Height);
            }
            this.Height = tot + TITLE_BAR_HEIGHT;
        }
        #endregion
        #region Color Special
        /// <summary>
        /// Channel helpers that clamp the result. For example, 230 + 50 is capped at 255, and 30 -
        /// 50 stops at 0.
        /// </summary>
        private int AddWithMax(int val, int inc, int max)
        {
            int ret = val + inc;
            if (ret > max) ret = max;
            return ret;
        }
        private int SubtractWithMin(int val, int dec, int min)
        {
            int ret = val - dec;
            if (ret < min) ret = min;
            return ret;
        }
        /// <summary>
        /// Shifts each channel up by GradientPower, with full alpha.
        /// </summary>
        private Color GetLighterColor(Color c)
        {
            Color clr =
                Color.FromArgb(255,
                    AddWithMax(c.R, this.GradientPower, 255),
                    AddWithMax(c.G, this.GradientPower, 255),
                    AddWithMax(c.B, this.GradientPower, 255));
            return clr;
        }
        /// <summary>
        /// Same shift as GetLighterColor but with alpha 0, giving a fully transparent end colour.
        /// </summary>
        private Color GetLighterTransparentColor(Color c)
        {
            Color clr =
                Color.FromArgb(0,
                    AddWithMax(c.R, this.GradientPower, 255),
                    AddWithMax(c.G, this.GradientPower, 255),
                    AddWithMax(c.B, this.GradientPower, 255));
            return clr;
        }
        /// <summary>
        /// Shifts each channel down by GradientPower, with full alpha.
        /// </summary>
        private Color GetDarkerColor(Color c)
        {
            Color clr =
                Color.FromArgb(255,
                    SubtractWithMin(c.R, this.GradientPower, 0),
                    SubtractWithMin(c.G, this.GradientPower, 0),
                    SubtractWithMin(c.B, this.GradientPower, 0));
            return clr;
        }
        #endregion

        /// <summary>
        /// Returns the fraction of the window, 0 to 1 or a little more, that has moved past the
        /// working-area edge on the taskbar side. It uses width for side taskbars and height
        /// otherwise. For the bottom case with a working-area height of 1040, Top = 1000 and Height
        /// = 127, cnt is 40 and the result is about 0.31. A count of 0 or less returns 0.
        /// </summary>
        private double GetPctShown()
        {
            double ret = 0;
            int ih = this.Height;
            int cnt = 0;
            switch (m_edge)
            {
                case AppBarEdges.Top:
                    cnt = this.Height - (Screen.PrimaryScreen.WorkingArea.Top - this.Top);
                    break;
                case AppBarEdges.Left:
                    ih = this.Width;
                    cnt = this.Width - (Screen.PrimaryScreen.WorkingArea.Left - this.Left);
                    break;
                case AppBarEdges.Right:
                    ih = this.Width;
                    cnt = (Screen.PrimaryScreen.WorkingArea.Right - this.Left);
                    break;
                default:
                    cnt = (Screen.PrimaryScreen.WorkingArea.Height - this.Top);
                    break;
            }
            if (cnt > 0)
            {
                ret = Convert.ToDouble(cnt) / Convert.ToDouble(ih);
            }
            return ret;
        }
        /// <summary>
        /// Each 20-ms tick moves the window 2 px vertically or 4 px horizontally and sets opacity
        /// to the shown fraction. A 127-px window at the bottom needs about 64 ticks, roughly 1.3
        /// s, to finish sliding in.
        /// </summary>
        private void tmrAnimation_Tick(object sender, EventArgs e)
        {
            double newOpac = 0;
            if (!this.bHiding)
            {
                switch (m_edge)
                {
                    case AppBarEdges.Top:
                        this.Top += 2;
                        break;
                    case AppBarEdges.Left:
                        this.Left += 4;
                        break;
                    case AppBarEdges.Right:
                        this.Left -= 4;
                        break;
                    default:
                        this.Top -= 2;
                        break;
                }
                newOpac = GetPctShown();
                if (newOpac < 1)
                {
                    this.Opacity = newOpac;
                }
                else
                {
                    this.Opacity = 1;
                    this.tmrAnimation.Stop();
                    this.TopMost = true;
                    Console.WriteLine("{0} Show Complete", DateTime.Now.ToLongTimeString());
                    // Setting bHiding here makes the next animation run a slide-out. That run
                    // starts when tmrWait fires after the delay, or immediately when the delay is
                    // 0.
                    if (bAutoHide)
                    {
                        if (iAutoHideDelay > 0)
                        {
                            this.tmrWait.Interval = iAutoHideDelay;
                            this.tmrWait.Enabled = true;
                        }
                        else
                            this.tmrAnimation.Start();
                        bHiding = true;
                    }
                }
            }
            else
            {
                switch (m_edge)
                {
                    case AppBarEdges.Top:
                        this.Top -= 2;
                        break;
                    case AppBarEdges.Left:
                        this.Left -= 4;
                        break;
                    case AppBarEdges.Right:
                        this.Left += 4;
                        break;
                    default:
                        this.Top += 2;
                        break;
                }
                newOpac = GetPctShown();
                // When nothing is left on screen, the window hides and the animation stops.
                // VisibleChanged then shuts down the tray icon if there are no entries.
                if (newOpac > 0)
                {
                    this.Opacity = newOpac;
                }
                else
                {
                    this.Hide();
                    this.tmrAnimation.Stop();
                    Console.WriteLine("{0} Hide Complete", DateTime.Now.ToLongTimeString());
                }
            }
            this.Refresh();
        }

        /// <summary>
        /// One-shot wait: it stops itself and hands over to the animation, which slides in or out
        /// depending on bHiding.
        /// </summary>
        private void tmrWait_Tick(object sender, EventArgs e)
        {
            this.tmrWait.Stop();
            this.tmrAnimation.Start();
        }

        /// <summary>
        /// Shows the next icon once per second and wraps to the start. With three icons the order
        /// is 0, 1, 2, 0 and so on. The timer turns itself off if the list is null or empty.
        /// </summary>
        private void tmrIcon_Tick(object sender, EventArgs e)
        {
            if (m_iconList == null || m_iconList.Length == 0)
            {
                this.tmrIcon.Enabled = false;
                return;
            }
            if (iconIdx >= m_iconList.Length)
            {
                iconIdx = 0;
            }
            this.niToast.Icon = m_iconList[iconIdx];
            iconIdx++;
        }
        #region Items
        /// <summary>
        /// Data for one entry. The size fields hold defaults until lbItems_MeasureItem replaces
        /// them with measured values.
        /// </summary>
        public class NotifyItem
        {
            public Image Image
            {
                get { return m_image; }
                set { m_image = value; }
            }
            public string Text
            {
                get { return m_text; }
                set { m_text = value; }
            }
            public string Title
            {
                get { return m_title; }
                set { m_title = value; }
            }
            public string Tag
            {
                get { return this.m_tag; }
                set { m_tag = value; }
            }
            internal Image m_image = null;
            internal string m_text = string.Empty;
            internal string m_title = string.Empty;
            /// <summary>
            /// A fresh GUID string, so each entry has a distinct tag unless one is assigned.
            /// </summary>
            internal string m_tag = Guid.NewGuid().ToString();
            internal SizeF TitleSize = new SizeF(200, 10);
            internal SizeF TextSize = new SizeF(200, 10);
            /// <summary>
            /// Full row size used by CalculateHeight and by hit testing in lbItems_MouseMove.
            /// </summary>
            internal SizeF ItemSize = new SizeF(200, 40);
        }
        #endregion

    }
}
