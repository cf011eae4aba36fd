/*
 * Shows a borderless, draggable window of up to four groups of function keys. Each key is either a
 * phone button or an entry from the company directory, the shared contacts or the personal
 * contacts. LoadFunctions builds the keys from the client's custom window settings and indexes
 * them in _functions by contact ID and in _buttonFunctions by button id. Client BLF, lamp and
 * presence events are marshalled to the UI thread, find their keys through those tables and swap
 * images, while tmrLedFlash turns lamp patterns into an eight-step blink cycle. Load must run
 * first, because it creates the handlers, contact lists, images and paddings that the key builders
 * use.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.IO;
using ElriNia;
using TorvoTix.Controls;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using CtiClientCommon;
using PresenceCommon;
using Constants;
using Microsoft.Win32;
using ElUtils;
using LabelEx = PresenceClient.LabelEx;

namespace TorvoTix.CtiClient
{
    /// <summary>
    /// Each key is a LabelEx. The key's Tag, and the Tag of its inner label and picture, hold the
    /// CustomFunction it was built from, and every handler reaches the function through that Tag.
    /// The form has no border and paints its background in its TransparencyKey colour, so only the
    /// rich panel shows and dragging, closing and minimizing all go through the panel header.
    /// </summary>
    public class frmFunctionWindow : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owns the designer components (style manager, setup image list, alternate number menu and
        /// both timers), which are released together in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Private Variables
        private Draterio.Windows.Forms.EntryLib.v1.ELStyleManager elStyleManager1;
        private Draterio.Windows.Forms.EntryLib.v1.ELRichPanel elRichPanel1;
        internal Button btnSetup;
        internal ComboBox cboGroup;
        internal ImageList ilBtnSetup;
        private FlowLayoutPanel flowLayoutPanel1;
        private ContextMenuStrip cmAlt;
        /// <summary>
        /// Ticks every 125 ms, so one pass through the eight blink phases takes one second. The
        /// tick handler stops the timer and restarts it only while some lamp still needs blinking.
        /// </summary>
        private Timer tmrLedFlash;
        /// <summary>
        /// Set to 500 ms and started when the session is unlocked. Its tick stops it first, so it
        /// fires once per unlock and repaints the window.
        /// </summary>
        private Timer tmrRefresh;
        /// <summary>
        /// This field named Close hides the inherited Form.Close inside the class, which is why
        /// closing the window is written as base.Close().
        /// </summary>
        private Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton Close;
        private Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton Minimize;
        /// <summary>
        /// Busy lamp images loaded from the idle, busy, ringing, dnd and forward resources, in the
        /// order SetImage indexes them. FinishClick compares a label's image with entry 1 by
        /// reference, so the entries must stay the same objects once they are on a label.
        /// </summary>
        internal ArrayList blfImages = new ArrayList();
        /// <summary>
        /// Overwritten in Load with the client's BlfDisplayMode.
        /// </summary>
        private BlfLabelModes m_mode = BlfLabelModes.Both;
        /// <summary>
        /// Header point where a drag started, in panel coordinates. Point.Empty means no drag is in
        /// progress, so a press exactly at 0,0 cannot start one.
        /// </summary>
        private Point MyMousePosition = Point.Empty;
        /// <summary>
        /// Localized type names set in Load. CustomFunction.TypeName is compared with these to
        /// decide how a key is built, indexed and clicked.
        /// </summary>
        private string ContactsString = string.Empty;
        private string DirectoryString = string.Empty;
        private string PersonalString = string.Empty;
        /// <summary>
        /// Four lamp images for keys at or above DSSKey1 outside TypeB: index 0 plain, 1 red, 2
        /// green and 3 the image used by a green Flashing lamp. The width of entry 0 here and in
        /// lineKeyImages sets offset, shortPad and longPad in Load.
        /// </summary>
        internal ArrayList dssImages = new ArrayList();
        /// <summary>
        /// The same four roles (plain, red, green and green flashing) for line keys and for every
        /// key on TypeB.
        /// </summary>
        internal ArrayList lineKeyImages = new ArrayList();
        /// <summary>
        /// Current step, 0 to 7, of the blink cycle. Each restart sets it to 7 so that the next
        /// tick wraps it to 0, which is the step that redraws every key's steady state.
        /// </summary>
        private int ledPhase = 7;
        #endregion

        #region Public Properties
        /// <summary>
        /// Load and every handler reach the client through this value, so it has to be set before
        /// the form loads. Only Log tolerates it being null.
        /// </summary>
        public ICtiClient Client
        {
            get { return m_client; }
            set { m_client = value; }
        }
        #endregion

        /// <summary>
        /// Designer setup. It builds the header with the Close and Minimize buttons, the key area,
        /// the group combo box and the setup button, and wires the panel, combo box, button, timer
        /// and form events to the handlers below. The form's BackColor equals its TransparencyKey,
        /// which makes the bare form area see-through.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFunctionWindow));
            this.Close = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
            this.elStyleManager1 = new Draterio.Windows.Forms.EntryLib.v1.ELStyleManager(this.components);
            this.Minimize = new Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton();
            this.elRichPanel1 = new Draterio.Windows.Forms.EntryLib.v1.ELRichPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cboGroup = new System.Windows.Forms.ComboBox();
            this.btnSetup = new System.Windows.Forms.Button();
            this.ilBtnSetup = new System.Windows.Forms.ImageList(this.components);
            this.cmAlt = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tmrLedFlash = new System.Windows.Forms.Timer(this.components);
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.elRichPanel1)).BeginInit();
            this.elRichPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Close
            // 
            this.Close.BackgroundStyle.GradientAngle = 45F;
            this.Close.ForegroundImageStyle.Image = global::TorvoTix.CtiClient.Properties.Resources.CloseSquare;
            this.Close.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Close.ForegroundImageStyle.ImageSize = new System.Drawing.Size(20, 20);
            this.Close.Key = "Close";
            this.Close.StateStyles.DisabledStyle.ForegroundImage = global::TorvoTix.CtiClient.Properties.Resources.CloseSquareDisabled;
            this.Close.StateStyles.HoverStyle.ForegroundImage = global::TorvoTix.CtiClient.Properties.Resources.CloseSquareHighlighted;
            this.Close.StateStyles.PressedStyle.ForegroundImage = global::TorvoTix.CtiClient.Properties.Resources.CloseSquareDisabled;
            this.Close.StyleManager = this.elStyleManager1;
            this.elStyleManager1.StyleXml = resources.GetString("elStyleManager1.StyleXml");
            // 
            // Minimize
            // 
            this.Minimize.BackgroundStyle.GradientAngle = 45F;
            this.Minimize.ForegroundImageStyle.Image = global::TorvoTix.CtiClient.Properties.Resources.MinimizeSquare;
            this.Minimize.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Minimize.ForegroundImageStyle.ImageSize = new System.Drawing.Size(20, 20);
            this.Minimize.Key = "Minimize";
            this.Minimize.StateStyles.DisabledStyle.ForegroundImage = global::TorvoTix.CtiClient.Properties.Resources.MinimizeSquareDisabled;
            this.Minimize.StateStyles.HoverStyle.ForegroundImage = global::TorvoTix.CtiClient.Properties.Resources.MinimizeSquareHighlighted;
            this.Minimize.StateStyles.PressedStyle.ForegroundImage = global::TorvoTix.CtiClient.Properties.Resources.MinimizeSquareDisabled;
            this.Minimize.StyleManager = this.elStyleManager1;
            // 
            // elRichPanel1
            // 
            this.elRichPanel1.ContainerStyle.BackgroundStyle.GradientAngle = 45F;
            this.elRichPanel1.ContainerStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.Silver;
            this.elRichPanel1.ContainerStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            this.elRichPanel1.Controls.Add(this.flowLayoutPanel1);
            this.elRichPanel1.Controls.Add(this.cboGroup);
            this.elRichPanel1.Controls.Add(this.btnSetup);
            resources.ApplyResources(this.elRichPanel1, "elRichPanel1");
            this.elRichPanel1.Expanded = true;
            this.elRichPanel1.FooterStyle.BackgroundStyle.GradientAngle = 45F;
            this.elRichPanel1.FooterStyle.FlashStyle.GradientAngle = 0F;
            this.elRichPanel1.FooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.elRichPanel1.FooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.elRichPanel1.FooterStyle.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.elRichPanel1.FooterStyle.TextStyle.ForeColor = System.Drawing.SystemColors.Window;
            this.elRichPanel1.FooterStyle.TextStyle.Text = resources.GetString("resource.Text");
            this.elRichPanel1.FooterStyle.Visible = false;
            this.elRichPanel1.HeaderStyle.BackgroundStyle.GradientEndColor = System.Drawing.Color.White;
            this.elRichPanel1.HeaderStyle.ButtonStyle.ButtonGap = 6;
            this.elRichPanel1.HeaderStyle.ButtonStyle.Buttons.Add(this.Close);
            this.elRichPanel1.HeaderStyle.ButtonStyle.Buttons.Add(this.Minimize);
            this.elRichPanel1.HeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
            this.elRichPanel1.HeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(240)))), ((int)(((byte)(191)))));
            this.elRichPanel1.HeaderStyle.ForegroundImageStyle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.elRichPanel1.HeaderStyle.Height = 30;
            this.elRichPanel1.HeaderStyle.Office2003Scheme = Draterio.Windows.Forms.EntryLib.v1.Common.Office2003Schemes.SolidDark;
            this.elRichPanel1.HeaderStyle.TextStyle.BackColor = System.Drawing.SystemColors.ControlText;
            this.elRichPanel1.HeaderStyle.TextStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.elRichPanel1.HeaderStyle.TextStyle.ForeColor = System.Drawing.SystemColors.Window;
            this.elRichPanel1.HeaderStyle.TextStyle.TextIndent.Left = 20;
            this.elRichPanel1.HeaderStyle.TextStyle.TextType = Draterio.Windows.Forms.EntryLib.v1.Common.TextTypes.Default;
            this.elRichPanel1.HeaderStyle.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
            this.elRichPanel1.Name = "elRichPanel1";
            this.elRichPanel1.StyleManager = this.elStyleManager1;
            this.elRichPanel1.HeaderButtonClick += new Draterio.Windows.Forms.EntryLib.v1.ELPanelControlBase.ELHeaderButtonClickEventHandler(this.elRichPanel1_HeaderButtonClick);
            this.elRichPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseDown);
            this.elRichPanel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.elRichPanel1_MouseMove);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // cboGroup
            // 
            this.cboGroup.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboGroup.FormattingEnabled = true;
            this.cboGroup.Items.AddRange(new object[] {
            resources.GetString("cboGroup.Items"),
            resources.GetString("cboGroup.Items1")});
            resources.ApplyResources(this.cboGroup, "cboGroup");
            this.cboGroup.Name = "cboGroup";
            this.cboGroup.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboGroup_DrawItem);
            this.cboGroup.DropDown += new System.EventHandler(this.cboGroup_DropDown);
            this.cboGroup.SelectedIndexChanged += new System.EventHandler(this.cboGroup_SelectedIndexChanged);
            // 
            // btnSetup
            // 
            this.btnSetup.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.btnSetup, "btnSetup");
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.UseVisualStyleBackColor = false;
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
            // 
            // ilBtnSetup
            // 
            this.ilBtnSetup.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.ilBtnSetup, "ilBtnSetup");
            this.ilBtnSetup.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cmAlt
            // 
            this.cmAlt.Name = "cmAlt";
            this.cmAlt.ShowImageMargin = false;
            resources.ApplyResources(this.cmAlt, "cmAlt");
            // 
            // tmrLedFlash
            // 
            this.tmrLedFlash.Interval = 125;
            this.tmrLedFlash.Tick += new System.EventHandler(this.tmrLedFlash_Tick);
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Interval = 500;
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // frmFunctionWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.Controls.Add(this.elRichPanel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmFunctionWindow";
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmFunctionWindow_FormClosing);
            this.Load += new System.EventHandler(this.frmFunctionWindow_Load);
            ((System.ComponentModel.ISupportInitialize)(this.elRichPanel1)).EndInit();
            this.elRichPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Only builds the designer controls. Images, handler delegates and client subscriptions
        /// come from Load, and the keys come from LoadFunctions.
        /// </summary>
        public frmFunctionWindow()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on explicit disposal. The base class is
            // called in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Eventhandlers
        /// <summary>
        /// Routes header button clicks by the Key strings given to the buttons in
        /// InitializeComponent. Any other key does nothing.
        /// </summary>
        private void elRichPanel1_HeaderButtonClick(object sender, Draterio.Windows.Forms.EntryLib.v1.ELHeaderButtonClickEventArgs e)
        {
            try
            {
                switch (e.ELHeaderButton.Key)
                {
                    // base.Close() is needed because the field named Close hides Form.Close here.
                    // Closing raises FormClosing, which removes the client subscriptions and saves
                    // the position.
                    case "Close": base.Close(); break;
                    case "Minimize": this.WindowState = FormWindowState.Minimized; break;
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.elRichPanel1_HeaderButtonClick: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts or cancels a header drag. Only a left press above the header height that misses
        /// every header button records the point; any other press clears it, so MouseMove then does
        /// nothing.
        /// </summary>
        private void elRichPanel1_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if ((e.Y < elRichPanel1.HeaderStyle.Height) && (e.Button == MouseButtons.Left))
                {
                    bool dragEnabled = true;
                    // A press on Close or Minimize must not also start a drag, so the bounds of
                    // each header button are tested against the press point.
                    foreach (Draterio.Windows.Forms.EntryLib.v1.ELHeaderButton btn in ((Draterio.Windows.Forms.EntryLib.v1.ELRichPanel)sender).HeaderStyle.ButtonStyle.Buttons)
                    {
                        if (btn.Bounds.Contains(e.X, e.Y))
                        {
                            dragEnabled = false;
                        }
                    }
                    if (dragEnabled)
                    {
                        MyMousePosition = new Point(e.X, e.Y);
                    }
                    else
                    {
                        MyMousePosition = Point.Empty;
                    }
                }
                else
                {
                    MyMousePosition = Point.Empty;
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.elRichPanel1_MouseDown: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the form while the left button is held and a drag point is recorded.
        /// </summary>
        private void elRichPanel1_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if ((e.Button == MouseButtons.Left) && (MyMousePosition != Point.Empty))
                {
                    // The form moves by how far the pointer has moved from the recorded point.
                    // Because the panel moves with the form, the pointer ends up back at the
                    // anchor and the anchor never needs updating. For example, a press at 100,10
                    // followed by a move to 112,13 shifts the form 12 px right and 3 px down.
                    this.Location = new Point(this.Location.X + (e.X - MyMousePosition.X), this.Location.Y + (e.Y - MyMousePosition.Y));
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.elRichPanel1_MouseMove: " + ex.Message);
            }
        }

        /// <summary>
        /// BLF updates can arrive from the client off the UI thread. Devices with BLF disabled are
        /// dropped before any marshalling.
        /// </summary>
        private void BlfChange(DeviceDescriptor dev, ElriNia.DeviceStates state, string desc)
        {
            if (!dev.BlfEnabled) return;

            // Re-enters this method on the UI thread through BeginInvoke, which returns without
            // waiting for the update to run.
            if (this.InvokeRequired)
            {
                DeviceChangeEvent dc = new DeviceChangeEvent(BlfChange);
                this.BeginInvoke(dc, new object[] { dev, state, desc });
            }
            else
            {
                try
                {
                    // Scans all four groups because the same number can sit in several groups.
                    // Only Directory keys carry BLF images.
                    for (int funcInd = 0; funcInd < 4; funcInd++)
                    {
                        foreach (DictionaryEntry kvp in _functions[funcInd])
                        {
                            LabelEx lblx = (LabelEx)kvp.Value;
                            if (lblx.Tag != null)
                            {
                                CustomFunction cf = (CustomFunction)lblx.Tag;
                                if (cf.TypeName == DirectoryString)
                                {
                                    // Matches by number through the device that
                                    // AddDirectoryFunction stored on the key.
                                    if ((cf.Device != null) && (cf.Device.Number == dev.Number))
                                    {
                                        // The image is taken from the device's CurrentState, not
                                        // from the state argument.
                                        SetImage(dev.CurrentState, ((LabelEx)kvp.Value).llbl);
                                        // Leaves only the inner loop, so at most one key per group
                                        // is updated and the later groups are still searched.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("frmFunctionWindow.BlfChange: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Opens the client's preferences at the page named by the CUSTOM_WINDOW string.
        /// </summary>
        private void btnSetup_Click(object sender, EventArgs e)
        {
            try
            {
                m_client.ShowPreferences(Constants.Strings.GetString("CUSTOM_WINDOW"));
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.btnSetup_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Gives a key a pressed look: the highlight gradient, contrasting link text, and a
        /// one-pixel shift right and down of the picture and link label, which button_MouseUp
        /// undoes.
        /// </summary>
        private void button_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                LabelEx li = null;
                // Events come from the LabelEx itself or from its parts. The link label and the
                // picture sit two levels below the key and the panel one level, so the key is
                // found by walking up Parent. Any other sender leaves li null, and the resulting
                // exception is logged.
                if (sender is LinkLabel)
                {
                    li = (LabelEx)((LinkLabel)sender).Parent.Parent;
                }
                else if (sender is PictureBox)
                {
                    li = (LabelEx)((PictureBox)sender).Parent.Parent;
                }
                else if (sender is Draterio.Windows.Forms.EntryLib.v1.ELPanel)
                {
                    li = (LabelEx)((Draterio.Windows.Forms.EntryLib.v1.ELPanel)sender).Parent;
                }
                else if (sender is LabelEx)
                {
                    li = (LabelEx)sender;
                }

                li.GradientStartColor = System.Drawing.SystemColors.Highlight;
                // Japan and TypeB use light keys with black text, so hovered and pressed keys
                // switch to white text. Other themes do the opposite.
                if (m_client.IsJapan || m_client.IsTypeB)
                {
                    li.llbl.LinkColor = System.Drawing.Color.White;
                }
                else
                {
                    li.llbl.LinkColor = System.Drawing.Color.Black;
                }
                // Shifting both parts by one pixel makes the key look pushed in. The shift is
                // relative, so it relies on the matching MouseUp to put the parts back.
                li.pic.Top += 1;
                li.pic.Left += 1;
                li.llbl.Top += 1;
                li.llbl.Left += 1;
                ((System.Windows.Forms.Control)li).Refresh();
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.button_MouseDown: " + ex.Message);
            }
        }

        /// <summary>
        /// Gives the same highlight as a press, without the pixel shift.
        /// </summary>
        private void button_MouseHover(object sender, EventArgs e)
        {
            try
            {
                LabelEx li = null;
                if (sender is LinkLabel)
                {
                    li = (LabelEx)((LinkLabel)sender).Parent.Parent;
                }
                else if (sender is PictureBox)
                {
                    li = (LabelEx)((PictureBox)sender).Parent.Parent;
                }
                else if (sender is Draterio.Windows.Forms.EntryLib.v1.ELPanel)
                {
                    li = (LabelEx)((Draterio.Windows.Forms.EntryLib.v1.ELPanel)sender).Parent;
                }
                else if (sender is LabelEx)
                {
                    li = (LabelEx)sender;
                }

                li.GradientStartColor = System.Drawing.SystemColors.Highlight;
                if (m_client.IsJapan || m_client.IsTypeB)
                {
                    li.llbl.LinkColor = System.Drawing.Color.White;
                }
                else
                {
                    li.llbl.LinkColor = System.Drawing.Color.Black;
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.button_MouseHover: " + ex.Message);
            }
        }

        /// <summary>
        /// Removes the highlight when the pointer leaves a key or one of its parts.
        /// </summary>
        private void button_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                LabelEx li = null;
                if (sender is LinkLabel)
                {
                    li = (LabelEx)((LinkLabel)sender).Parent.Parent;
                }
                else if (sender is PictureBox)
                {
                    li = (LabelEx)((PictureBox)sender).Parent.Parent;
                }
                else if (sender is Draterio.Windows.Forms.EntryLib.v1.ELPanel)
                {
                    li = (LabelEx)((Draterio.Windows.Forms.EntryLib.v1.ELPanel)sender).Parent;
                }
                else if (sender is LabelEx)
                {
                    li = (LabelEx)sender;
                }

                //If on the LLBL, then allow Mouse Leave event to still uncolor
                //otherwise, don't uncolor until the mouse leaves the button
                if (!li.ClientRectangle.Contains(li.PointToClient(MousePosition)))
                {
                    // Restores the theme's normal key colours, the same ones LoadFunctions and the
                    // Add methods apply: KeyGradientStart with black text for Japan and TypeB, and
                    // white text otherwise.
                    if (m_client.IsJapan || m_client.IsTypeB)
                    {
                        li.GradientStartColor = KeyGradientStart;
                        li.llbl.LinkColor = System.Drawing.Color.Black;
                    }
                    else
                    {
                        li.GradientStartColor = KeyGradientStart;
                        li.llbl.LinkColor = System.Drawing.Color.White;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.button_MouseLeave: " + ex.Message);
            }
        }

        /// <summary>
        /// Reverses the one-pixel shift from button_MouseDown. Mouse down and up arrive in pairs
        /// for the same control, so the parts return to where they started.
        /// </summary>
        private void button_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                LabelEx li = null;
                if (sender is LinkLabel)
                {
                    li = (LabelEx)((LinkLabel)sender).Parent.Parent;
                }
                else if (sender is PictureBox)
                {
                    li = (LabelEx)((PictureBox)sender).Parent.Parent;
                }
                else if (sender is Draterio.Windows.Forms.EntryLib.v1.ELPanel)
                {
                    li = (LabelEx)((Draterio.Windows.Forms.EntryLib.v1.ELPanel)sender).Parent;
                }
                else if (sender is LabelEx)
                {
                    li = (LabelEx)sender;
                }

                li.pic.Top -= 1;
                li.pic.Left -= 1;
                li.llbl.Top -= 1;
                li.llbl.Left -= 1;
                ((System.Windows.Forms.Control)li).Refresh();
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.button_MouseUp: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles a click on a phone button. Only the left button counts, nothing happens in Admin
        /// mode, and the key's TypeValue is sent through the client's KeyPress only when no call is
        /// active. Unlike the visual handlers, it does not accept the inner panel as sender.
        /// </summary>
        private void ButtonClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    CustomFunction cf = null;
                    LabelEx li = null;
                    if (sender is LinkLabel)
                    {
                        li = (LabelEx)((LinkLabel)sender).Parent.Parent;
                    }
                    else if (sender is PictureBox)
                    {
                        li = (LabelEx)((PictureBox)sender).Parent.Parent;
                    }
                    else if (sender is LabelEx)
                    {
                        li = (LabelEx)sender;
                    }
                    // The CustomFunction is taken from the key's Tag, which AddButtonFunction set.
                    cf = (CustomFunction)li.Tag;

                    if (m_client.CurrentMode == StartupMode.Admin)
                    {
                        return;
                    }
                    if (m_client.ActiveCall == null)
                    {
                        m_client.KeyPress(cf.TypeValue);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.ButtonClick: " + ex.Message);
            }
        }

        /// <summary>
        /// Owner-draws the combo items using the text of each cboGroupItem, because ToString of an
        /// item gives only its number.
        /// </summary>
        private void cboGroup_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                // Index -1, the empty edit area, gets only the background and focus rectangle.
                if (e.Index < 0)
                {
                    e.DrawBackground();
                    e.DrawFocusRectangle();
                    return;
                }

                System.Drawing.Brush brText = System.Drawing.Brushes.Black;
                cboGroupItem theItem = (cboGroupItem)cboGroup.Items[e.Index];
                System.Drawing.StringFormat sf = System.Drawing.StringFormat.GenericDefault;
                int itemHeight = cboGroup.ItemHeight;

                e.DrawBackground();
                e.DrawFocusRectangle();

                // Selected rows are drawn on the highlight background, so their text is drawn in
                // white.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    brText = System.Drawing.Brushes.White;
                }

                // Text is drawn 2 px in from the left and 2 px below the top of the item bounds.
                e.Graphics.DrawString(theItem.Text, cboGroup.Font, brText, (float)2.0, (float)(e.Bounds.Top + 2), sf);
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.cboGroup_DrawItem: " + ex.Message);
            }
        }

        /// <summary>
        /// Widens the drop-down list to fit the longest group text and never narrows it.
        /// </summary>
        private void cboGroup_DropDown(object sender, EventArgs e)
        {
            try
            {
                ComboBox cb = (ComboBox)sender;
                int width = cb.DropDownWidth;
                System.Drawing.Graphics theGraphic = cb.CreateGraphics();
                System.Drawing.Font theFont = cb.Font;
                // The scroll bar width is added only when there are more items than
                // MaxDropDownItems. With the four group items and the default of 8, it adds
                // nothing.
                int scrollWidth = ((cb.Items.Count > cb.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0);
                int newWidth;
                foreach (cboGroupItem anItem in cb.Items)
                {
                    newWidth = (int)theGraphic.MeasureString(anItem.Text, theFont).Width + scrollWidth + 2;
                    if (width < newWidth)
                    {
                        width = newWidth;
                    }
                }
                // For example, a text measuring 120.6 px with no scroll bar needs 120 + 0 + 2 =
                // 122 px, so a width of 100 becomes 122.
                cb.DropDownWidth = width;
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.cboGroup_DropDown: " + ex.Message);
            }
        }

        /// <summary>
        /// Stores the chosen group, one-based, in the settings and then rebuilds the keys.
        /// </summary>
        private void cboGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Index 2 is stored as group 3, and index -1 is stored as 0. When LoadFunctions
                // itself changes the index, the nested LoadFunctions call made here returns at
                // once because of the InLoadFunctions guard.
                m_client.CurSettings.CustomWindowSettings.CurrentGroup = cboGroup.SelectedIndex + 1;
                LoadFunctions();
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.cboGroup_SelectedIndexChanged: " + ex.Message);
            }
        }
      
        /// <summary>
        /// Updates presence icons. Keys are found by the contact's UniqueID, which is the same
        /// value used as the ContactID key in _functions.
        /// </summary>
        public void ClientContactUpdatedEvent(PresenceContactItem pci)
        {
            // Marshals to the UI thread with BeginInvoke. Calls from GetPresenceStates are already
            // on the UI thread and run directly.
            if (this.InvokeRequired)
            {
                UpdatePresenceItemDelegate uper = new UpdatePresenceItemDelegate(ClientContactUpdatedEvent);
                this.BeginInvoke(uper, new object[] { pci });
            }
            else
            {
                try
                {
                    for (int groupInd = 0; groupInd < 4; groupInd++)
                    {
                        if (_functions[groupInd].ContainsKey(pci.UniqueID))
                        {
                            LabelEx lblx = (LabelEx)_functions[groupInd][pci.UniqueID];
                            if ((lblx != null) && (lblx.Tag != null))
                            {
                                CustomFunction cf = (CustomFunction)lblx.Tag;
                                // Only Directory keys show a presence icon. Contacts and personal
                                // keys are found but left unchanged.
                                if (cf.TypeName == DirectoryString)
                                {
                                    // An Unknown status shows a blank 16 by 16 bitmap. Any other
                                    // status indexes the presence client's small state images by
                                    // its enum value, so that image list has to follow the order
                                    // of PresenceStates.
                                    if (pci.PresenceStatus == PresenceStates.Unknown)
                                    {
                                        lblx.pic.Image = new System.Drawing.Bitmap(16, 16);
                                    }
                                    else
                                    {
                                        lblx.pic.Image = m_client.PresenceClient.StateImagesSmall.Images[(int)pci.PresenceStatus];
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("frmFunctionWindow.ClientContactUpdatedEvent: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Handles a left click on a shared-contacts key. In Admin mode, or when the contact is no
        /// longer listed, nothing happens. A contact with no alternates goes straight to
        /// FinishClick with its main number; otherwise a menu of the main and alternate numbers
        /// opens over the key.
        /// </summary>
        private void ContactsClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    CustomFunction cf = null;
                    LabelEx li = null;
                    if (sender is LinkLabel)
                    {
                        li = (LabelEx)((LinkLabel)sender).Parent.Parent;
                    }
                    else if (sender is PictureBox)
                    {
                        li = (LabelEx)((PictureBox)sender).Parent.Parent;
                    }
                    else if (sender is LabelEx)
                    {
                        li = (LabelEx)sender;
                    }

                    cf = (CustomFunction)li.Tag;

                    ContactItem ci = null;
                    // The contact is looked up again at click time, in the list fetched during
                    // Load.
                    ci = ContactsItems.FindById(cf.ContactID);

                    if (m_client.CurrentMode == StartupMode.Admin || ci == null)
                    {
                        return;
                    }
                    // With no alternate numbers there is no choice to offer, so the main number is
                    // used directly.
                    if (!(ci.AlternateNumbers.Count > 0))
                    {
                        this.FinishClick(li, ci.Number);
                    }
                    else
                    {
                        // Each entry reads name[number], and the first one uses the localized Main
                        // string. The menu is cleared first, so entries never pile up across
                        // clicks.
                        string mistr = "{0}[{1}]";
                        cmAlt.Items.Clear();
                        ToolStripMenuItem mi = new ToolStripMenuItem();
                        mi.Tag = ci.Number;
                        mi.Text = string.Format(mistr, Constants.Strings.GetString("Main"), ci.Number);
                        cmAlt.Items.Add(mi);
                        mi.Click += new EventHandler(this.menu_Click);
                        foreach (AlternateNumber an in ci.AlternateNumbers)
                        {
                            mi = new ToolStripMenuItem();
                            mi.Tag = an.Number;
                            mi.Text = string.Format(mistr, an.Type, an.Number);
                            cmAlt.Items.Add(mi);
                            mi.Click += new EventHandler(this.menu_Click);
                        }

                        // Opens the menu two thirds of the way across and a quarter of the way
                        // down the key. For a 160 by 23 key that gives x = 107 and y = 5 after
                        // truncation.
                        int y_Loc = (int)((float)li.Height * .25);
                        int x_Loc = (int)((float)li.Width * .67);
                        // menu_Click reads the key back from the menu's Tag, and the chosen number
                        // from the item's Tag.
                        cmAlt.Tag = li;
                        cmAlt.Show(li, x_Loc, y_Loc);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.ContactsClick: " + ex.Message);
            }
        }

        /// <summary>
        /// Works like ContactsClick, but resolves the entry in the company directory list.
        /// </summary>
        private void DirectoryClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    CustomFunction cf = null;
                    LabelEx li = null;
                    if (sender is LinkLabel)
                    {
                        li = (LabelEx)((LinkLabel)sender).Parent.Parent;
                    }
                    else if (sender is PictureBox)
                    {
                        li = (LabelEx)((PictureBox)sender).Parent.Parent;
                    }
                    else if (sender is LabelEx)
                    {
                        li = (LabelEx)sender;
                    }

                    cf = (CustomFunction)li.Tag;

                    ContactItem ci = null;
                    // Uses the directory snapshot taken in Load.
                    ci = DirectoryItems.FindById(cf.ContactID);

                    if (m_client.CurrentMode == StartupMode.Admin || ci == null)
                    {
                        return;
                    }
                    if (!(ci.AlternateNumbers.Count > 0))
                    {
                        this.FinishClick(li, ci.Number);
                    }
                    else
                    {
                        string mistr = "{0}[{1}]";
                        cmAlt.Items.Clear();
                        ToolStripMenuItem mi = new ToolStripMenuItem();
                        mi.Tag = ci.Number;
                        mi.Text = string.Format(mistr, Constants.Strings.GetString("Main"), ci.Number);
                        cmAlt.Items.Add(mi);
                        mi.Click += new EventHandler(this.menu_Click);
                        foreach (AlternateNumber an in ci.AlternateNumbers)
                        {
                            mi = new ToolStripMenuItem();
                            mi.Tag = an.Number;
                            mi.Text = string.Format(mistr, an.Type, an.Number);
                            cmAlt.Items.Add(mi);
                            mi.Click += new EventHandler(this.menu_Click);
                        }

                        int y_Loc = (int)((float)li.Height * .25);
                        int x_Loc = (int)((float)li.Width * .67);
                        cmAlt.Tag = li;
                        cmAlt.Show(li, x_Loc, y_Loc);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.DirectoryClick: " + ex.Message);
            }
        }

        /// <summary>
        /// Undoes every subscription made in Load, so the client stops calling into a closed form.
        /// It also saves the window position, which Load restores next time.
        /// </summary>
        private void frmFunctionWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (m_client.PresenceAllowed)
                {
                    if (m_client.PresenceClient != null)
                    {
                        // Removing a newly created delegate works because delegates compare equal
                        // when they have the same target and method.
                        m_client.PresenceClient.ContactUpdatedEvent -= new PresenceCommon.PresenceContactEvent(this.ClientContactUpdatedEvent);
                    }
                }
                // Removes the same delegate instances that Load stored in fields.
                m_client.OnLampChange -= LampChangeEvent;
                m_client.BlfChange -= BlfChangeEvent;
                m_client.UpdateCustomWindow -= new UpdateCustomWindowEvent(UpdateCustomWindowEvent);
                SystemEvents.SessionSwitch -= new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
                // Saved even when the window is minimized or has been dragged, so Load reopens it
                // at this position.
                m_client.CurSettings.CustomWindowSettings.Origin = this.Location;
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow_FormClosing: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies the theme, loads the images, creates the handler delegates, fetches the contact
        /// lists and subscribes to client and session events. LoadFunctions depends on everything
        /// prepared here.
        /// </summary>
        private void frmFunctionWindow_Load(object sender, EventArgs e)
        {
            try
            {
                //set location
                this.Location = m_client.CurSettings.CustomWindowSettings.Origin;

                // Japan gets silver gradients, a white setup button and the wrench2 image; other
                // clients get black with wrench1. The image list receives exactly one image, which
                // is read back below as index 0.
                if (m_client.IsJapan)
                {
                    elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.Silver;
                    elRichPanel1.HeaderStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.Silver;
                    btnSetup.BackColor = System.Drawing.Color.White;
                    ilBtnSetup.Images.Add(new System.Drawing.Bitmap(
                        System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.wrench2.bmp")));
                }
                else
                {
                    elRichPanel1.ContainerStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.Black;
                    elRichPanel1.HeaderStyle.BackgroundStyle.GradientStartColor = System.Drawing.Color.Black;
                    btnSetup.BackColor = System.Drawing.Color.Black;
                    ilBtnSetup.Images.Add(new System.Drawing.Bitmap(
                        System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.wrench1.bmp")));
                }

                // Sets the key gradient start colour and angle, which are used for every key and
                // restored on mouse leave: light grey at 90 degrees for Japan or TypeB, dark grey
                // at 45 degrees otherwise.
                if (m_client.IsJapan || m_client.IsTypeB)
                {
                    KeyGradientStart = System.Drawing.Color.FromArgb(224, 224, 224);
                    KeyGradientAngle = 90;
                }
                else
                {
                    KeyGradientStart = System.Drawing.Color.FromArgb(64, 64, 64);
                    KeyGradientAngle = 45;
                }

                // Images in the list are scaled to the size of the setup button.
                ilBtnSetup.ImageSize = btnSetup.Size;

                // Replaces the header button images with embedded bitmaps. A failure here is
                // logged and the rest of Load still runs.
                try
                {
                    elRichPanel1.HeaderStyle.ButtonStyle.Buttons[0].ForegroundImageStyle.Image =
                        new System.Drawing.Bitmap(
                        System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.CloseSquare.bmp"));

                    elRichPanel1.HeaderStyle.ButtonStyle.Buttons[0].StateStyles.HoverStyle.ForegroundImage =
                        new System.Drawing.Bitmap(
                        System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.CloseSquareHighlighted.bmp"));

                    elRichPanel1.HeaderStyle.ButtonStyle.Buttons[0].StateStyles.PressedStyle.ForegroundImage =
                        new System.Drawing.Bitmap(
                        System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.CloseSquareDisabled.bmp"));

                    elRichPanel1.HeaderStyle.ButtonStyle.Buttons[1].ForegroundImageStyle.Image =
                        new System.Drawing.Bitmap(
                        System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.MinimizeSquare.bmp"));

                    elRichPanel1.HeaderStyle.ButtonStyle.Buttons[1].StateStyles.HoverStyle.ForegroundImage =
                        new System.Drawing.Bitmap(
                        System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.MinimizeSquareHighlighted.bmp"));

                    elRichPanel1.HeaderStyle.ButtonStyle.Buttons[1].StateStyles.PressedStyle.ForegroundImage =
                        new System.Drawing.Bitmap(
                        System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.MinimizeSquareDisabled.bmp"));

                    // Header buttons take the size of the Close image.
                    elRichPanel1.HeaderStyle.ButtonStyle.ButtonSize = elRichPanel1.HeaderStyle.ButtonStyle.Buttons[0].ForegroundImageStyle.Image.Size;
                }
                catch (Exception ex)
                {
                    Log("frmFunctionWindow_Load: " + ex.Message);
                }

                // The button colour follows the header's gradient end colour, overriding the theme
                // colour set above.
                btnSetup.BackColor = elRichPanel1.HeaderStyle.BackgroundStyle.GradientEndColor;
                btnSetup.Image = ilBtnSetup.Images[0];
                btnSetup.Left = 10;
                btnSetup.Height = cboGroup.Height;

                // The closed combo box is kept two scroll bar widths wide; cboGroup_DropDown
                // widens only its list.
                cboGroup.Width = SystemInformation.VerticalScrollBarWidth * 2;
                cboGroup.Left = btnSetup.Right + 5;

                // Centres the combo box and button in the header when they fit. A 21 px combo box
                // in a 30 px header gets a top of (30 - 21) / 2 = 4; otherwise both sit at the
                // top.
                if (cboGroup.Height < this.elRichPanel1.HeaderStyle.Height)
                {
                    cboGroup.Top = (elRichPanel1.HeaderStyle.Height - cboGroup.Height) / 2;
                    btnSetup.Top = cboGroup.Top;
                }
                else
                {
                    cboGroup.Top = 0;
                    btnSetup.Top = 0;
                }

                // Clears any selection, so the first LoadFunctions falls back to the stored
                // CurrentGroup.
                cboGroup.SelectedIndex = -1;

                ElUtils.ElUtils.AdjustAll(this);

                // Handler delegates are created once and kept in fields. The Add methods subscribe
                // keys with them, which is why LoadFunctions depends on Load having run.
                ButtonClickHandler = new System.Windows.Forms.MouseEventHandler(ButtonClick);
                DirectoryClickHandler = new System.Windows.Forms.MouseEventHandler(DirectoryClick);
                ContactsClickHandler = new System.Windows.Forms.MouseEventHandler(ContactsClick);
                PersonalClickHandler = new System.Windows.Forms.MouseEventHandler(PersonalClick);
                MouseDownHandler = new System.Windows.Forms.MouseEventHandler(button_MouseDown);
                MouseHoverHandler = new EventHandler(button_MouseHover);
                MouseLeaveHandler = new EventHandler(button_MouseLeave);
                MouseUpHandler = new System.Windows.Forms.MouseEventHandler(button_MouseUp);

                // Snapshots of the three contact lists, used both to build keys and to resolve
                // clicks.
                DirectoryItems = m_client.CompanyDirectory.GetEntries();
                ContactsItems = m_client.ContactsDirectory.GetEntries();
                PersonalItems = m_client.ContactsPrivate.GetEntries();

                m_mode = m_client.BlfDisplayMode;

                // LoadImages has to run before the padding sums below, which read entry 0 of
                // dssImages and lineKeyImages.
                LoadImages();

                // With a 24 px DSS image and a 16 px line image, offset is (24 - 16) / 2 = 4,
                // shortPad's left is 1 + 16 + 4 + 2 = 23, and longPad's left is 1 + 24 + 2 = 27.
                this.offset = (((System.Drawing.Image)dssImages[0]).Width - ((System.Drawing.Image)lineKeyImages[0]).Width) / 2;

                int tempLeftPad = 1 + ((System.Drawing.Image)lineKeyImages[0]).Width + offset + 2;
                this.shortPad = new Padding(tempLeftPad, 0, 1, 0);

                tempLeftPad = 1 + ((System.Drawing.Image)dssImages[0]).Width + 2;
                this.longPad = new Padding(tempLeftPad, 0, 1, 0);

                // These localized names are what CustomFunction.TypeName is matched against when
                // keys are built and clicked.
                this.ContactsString = Constants.Strings.GetString("Contacts");
                this.DirectoryString = Constants.Strings.GetString("Directory");
                this.PersonalString = Constants.Strings.GetString("Personal");

                // Presence icons are wired only when presence is allowed and a presence client
                // exists; FormClosing checks the same two conditions.
                if (m_client.PresenceAllowed)
                {
                    if (m_client.PresenceClient != null)
                    {
                        m_client.PresenceClient.ContactUpdatedEvent += new PresenceCommon.PresenceContactEvent(this.ClientContactUpdatedEvent);
                    }
                }

                // The client calls UpdateCustomWindowEvent when the window settings change.
                m_client.UpdateCustomWindow += new UpdateCustomWindowEvent(UpdateCustomWindowEvent);
                // The BLF and lamp delegates are kept in fields so that FormClosing can remove the
                // same instances.
                BlfChangeEvent = new DeviceChangeEvent(BlfChange);
                m_client.BlfChange += BlfChangeEvent;
                LampChangeEvent = new ElriNia.LampChangeEvent(OnLampChange);
                m_client.OnLampChange += LampChangeEvent;

                // A session unlock triggers a delayed repaint through tmrRefresh.
                SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow_Load: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles a pick from the alternate number menu. The contact is resolved again from the
        /// key's TypeName, and any type other than Directory or Contacts is looked up among
        /// personal contacts.
        /// </summary>
        private void menu_Click(object sender, EventArgs e)
        {
            try
            {
                // The key was stored on the menu by whichever click handler opened it.
                LabelEx parentLlbl = (LabelEx)cmAlt.Tag;
                CustomFunction cf = (CustomFunction)parentLlbl.Tag;

                ContactItem ci = null;
                if (cf.TypeName == DirectoryString)
                    ci = DirectoryItems.FindById(cf.ContactID);
                else if (cf.TypeName == ContactsString)
                    ci = ContactsItems.FindById(cf.ContactID);
                else
                    ci = PersonalItems.FindById(cf.ContactID);

                if (ci != null)
                {
                    ToolStripMenuItem cmi = (ToolStripMenuItem)sender;
                    // The chosen number is remembered on the contact as CurrentAlternate and then
                    // dialled or transferred by FinishClick.
                    ci.CurrentAlternate = (string)cmi.Tag;
                    this.FinishClick(parentLlbl, (string)cmi.Tag);
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.menu_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies a lamp change from the client to the matching phone button keys and restarts the
        /// blink cycle.
        /// </summary>
        private void OnLampChange(LampChangeArgs args)
        {
            // Marshals to the UI thread without waiting.
            if (this.InvokeRequired)
            {
                ElriNia.LampChangeEvent lc = new ElriNia.LampChangeEvent(OnLampChange);
                this.BeginInvoke(lc, new object[] { args });
            }
            else
            {
                try
                {
                    bool bFlashing = false;
                    for (int funcInd = 0; funcInd < 4; funcInd++)
                    {
                        // Key number n is stored under n + 49 - 1 in _buttonFunctions, the same
                        // mapping LoadFunctions uses for local lamps, so key 1 is looked up as 49.
                        if (_buttonFunctions[funcInd].Contains(args.Number + 49 - 1))
                        {
                            LabelEx lblx = (LabelEx)_buttonFunctions[funcInd][args.Number + 49 - 1];
                            if (lblx.Tag != null)
                            {
                                CustomFunction cf = (CustomFunction)lblx.Tag;
                                ElriNia.KeyLamp myLamp = null;

                                TorvoTix.UdpEvent.LogUtil.Log("frmFunctionWindow.OnLampChange {0}", args);

                                // Lamps of unknown kind are ignored. The KeyLamp on the
                                // CustomFunction is changed in place, and tmrLedFlash_Tick reads
                                // it from there.
                                if (args.KeyKind != DeviceTypes.Unknown)
                                {
                                    myLamp = cf.ButtonLamp;
                                    // ButtonLamp was created by AddButtonFunction for the keys in
                                    // this table.
                                    myLamp.Color = args.Color;
                                    myLamp.Pattern = args.State;
                                    bFlashing = true;
                                }
                            }
                        }
                    }

                    // Restarting at phase 7 makes the next tick phase 0, so the new colour appears
                    // at once and the cycle starts from its beginning.
                    if (bFlashing)
                    {
                        tmrLedFlash.Stop();
                        ledPhase = 7;
                        tmrLedFlash.Start();
                    }
                }
                catch (Exception ex)
                {
                    Log("frmFunctionWindow.OnLampChange: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Works like ContactsClick, but resolves the entry among personal contacts.
        /// </summary>
        private void PersonalClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    CustomFunction cf = null;
                    LabelEx li = null;
                    if (sender is LinkLabel)
                    {
                        li = (LabelEx)((LinkLabel)sender).Parent.Parent;
                    }
                    else if (sender is PictureBox)
                    {
                        li = (LabelEx)((PictureBox)sender).Parent.Parent;
                    }
                    else if (sender is LabelEx)
                    {
                        li = (LabelEx)sender;
                    }

                    cf = (CustomFunction)li.Tag;

                    ContactItem ci = null;
                    // Uses the personal list snapshot taken in Load.
                    ci = PersonalItems.FindById(cf.ContactID);

                    if (m_client.CurrentMode == StartupMode.Admin || ci == null)
                    {
                        return;
                    }
                    if (!(ci.AlternateNumbers.Count > 0))
                    {
                        this.FinishClick(li, ci.Number);
                    }
                    else
                    {
                        string mistr = "{0}[{1}]";
                        cmAlt.Items.Clear();
                        ToolStripMenuItem mi = new ToolStripMenuItem();
                        mi.Tag = ci.Number;
                        mi.Text = string.Format(mistr, Constants.Strings.GetString("Main"), ci.Number);
                        cmAlt.Items.Add(mi);
                        mi.Click += new EventHandler(this.menu_Click);
                        foreach (AlternateNumber an in ci.AlternateNumbers)
                        {
                            mi = new ToolStripMenuItem();
                            mi.Tag = an.Number;
                            mi.Text = string.Format(mistr, an.Type, an.Number);
                            cmAlt.Items.Add(mi);
                            mi.Click += new EventHandler(this.menu_Click);
                        }

                        int y_Loc = (int)((float)li.Height * .25);
                        int x_Loc = (int)((float)li.Width * .67);
                        cmAlt.Tag = li;
                        cmAlt.Show(li, x_Loc, y_Loc);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.PersonalClick: " + ex.Message);
            }
        }
      

        /// <summary>
        /// Repaints the window once, half a second after the session is unlocked.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            try
            {
                // Only unlocking matters; locking and other switch reasons are ignored.
                if (e.Reason == SessionSwitchReason.SessionUnlock)
                {
                    tmrRefresh.Start();
                }
            }
            catch (Exception ex)
            {
                m_client.Log("frmFunctionWindow.SystemEvents_SessionSwitch: " + ex.Message);
            }
        }

        /// <summary>
        /// Advances the blink cycle one step and redraws the keys whose pattern changes at that
        /// step. Phase 0 sets every key: Off shows the plain image, while Steady and all blinking
        /// patterns show the colour image. Later phases switch to plain or back to colour: Flutter
        /// plain at 1 and 3 and colour at 2; BrokenFlutter alternates every step; Flash plain at 2
        /// and 6 and colour at 4; Flashing plain at 4; Wink plain at 7; InterruptedWink plain at 5
        /// and 7 and colour at 6.
        /// </summary>
        private void tmrLedFlash_Tick(object sender, EventArgs e)
        {
            // Set only in phase 0, when some lamp blinks. It keeps the timer running past that
            // step.
            bool fast_led_flash = false;
            
            try
            {
                // Layout is suspended for the batch of image swaps and resumed after the try, so
                // it resumes even when a key throws.
                this.SuspendLayout();

                // The timer is stopped while the step runs and restarted at the end only if
                // needed.
                tmrLedFlash.Stop();

                // The value is pre-incremented and then wrapped: 7 becomes 8 % 8 = 0, and 3
                // becomes 4.
                ledPhase = ++ledPhase % 8;

                bool doUpdate = false;
                bool ledOn = false;
                LabelEx lblx = null;

                for (int funcInd = 0; funcInd < 4; funcInd++)
                {
                    foreach (DictionaryEntry kvp in _buttonFunctions[funcInd])
                    {

                        lblx = (LabelEx)kvp.Value;
                        if (lblx.Tag != null)
                        {
                            CustomFunction cf = (CustomFunction)lblx.Tag;

                            // doUpdate is cleared for each key. ledOn keeps its last value, but it
                            // is read only when doUpdate is set.
                            doUpdate = false;
                            switch (ledPhase)
                            {
                                // Phase 0 sets every key. Any pattern other than Off or Steady
                                // flags fast_led_flash, so the cycle continues past this step.
                                case 0:
                                        switch (cf.ButtonLamp.Pattern)
                                        {
                                            case LampPattern.Off:
                                                ledOn = true;
                                                break;
                                            case LampPattern.Steady:
                                                ledOn = false;
                                                break;
                                            default:
                                                ledOn = false;
                                                fast_led_flash = true;
                                                break;
                                        }
                                        doUpdate = true;
                                    break;
                                // Flutter and BrokenFlutter switch to the plain image. Since phase
                                // 0 showed colour, Flutter toggles over phases 0 to 3 and then
                                // holds colour until the cycle wraps.
                                case 1:
                                        switch (cf.ButtonLamp.Pattern)
                                        {
                                            case LampPattern.Flutter:
                                            case LampPattern.BrokenFlutter:
                                                ledOn = true;
                                                doUpdate = true;
                                                break;
                                        }
                                    break;
                                case 2:
                                        switch (cf.ButtonLamp.Pattern)
                                        {
                                            case LampPattern.Flutter:
                                            case LampPattern.BrokenFlutter:
                                                ledOn = false;
                                                doUpdate = true;
                                                break;
                                            // Flash is plain at 2 and 6 and colour at 0 and 4, so
                                            // it changes every 250 ms.
                                            case LampPattern.Flash:
                                                ledOn = true;
                                                doUpdate = true;
                                                break;
                                        }
                                    break;
                                case 3:
                                        switch (cf.ButtonLamp.Pattern)
                                        {
                                            case LampPattern.Flutter:
                                            case LampPattern.BrokenFlutter:
                                                ledOn = true;
                                                doUpdate = true;
                                                break;
                                        }
                                    break;
                                case 4:
                                        switch (cf.ButtonLamp.Pattern)
                                        {
                                            // Flashing shows colour for phases 0 to 3 and plain
                                            // for 4 to 7, half a second each.
                                            case LampPattern.Flashing:
                                                ledOn = true;
                                                doUpdate = true;
                                                break;
                                            case LampPattern.BrokenFlutter:
                                            case LampPattern.Flash:
                                                ledOn = false;
                                                doUpdate = true;
                                                break;
                                        }
                                    break;
                                case 5:
                                        switch (cf.ButtonLamp.Pattern)
                                        {
                                            // InterruptedWink goes plain at 5, back to colour at 6
                                            // and plain again at 7.
                                            case LampPattern.BrokenFlutter:
                                            case LampPattern.InterruptedWink:
                                                ledOn = true;
                                                doUpdate = true;
                                                break;
                                        }
                                    break;
                                case 6:
                                        switch (cf.ButtonLamp.Pattern)
                                        {
                                            case LampPattern.InterruptedWink:
                                            case LampPattern.BrokenFlutter:
                                                ledOn = false;
                                                doUpdate = true;
                                                break;
                                            case LampPattern.Flash:
                                                ledOn = true;
                                                doUpdate = true;
                                                break;
                                        }
                                    break;
                                // This is phase 7. Wink shows plain only here, one step in eight,
                                // while InterruptedWink and BrokenFlutter also go plain.
                                default:
                                        switch (cf.ButtonLamp.Pattern)
                                        {
                                            case LampPattern.Wink:
                                            case LampPattern.InterruptedWink:
                                            case LampPattern.BrokenFlutter:
                                                ledOn = true;
                                                doUpdate = true;
                                                break;
                                        }
                                    break;
                            }

                            if (doUpdate)
                            {
                                // Keys at or above DSSKey1 use dssImages except on TypeB, which
                                // uses lineKeyImages for every key. This matches the image
                                // LoadFunctions gave the key.
                                if ((cf.TypeValue >= ButtonIds.DSSKey1) && !m_client.IsTypeB)
                                {
                                    if (ledOn)
                                    {
                                        // The plain step uses image 0, except for a green Flashing
                                        // lamp, which uses image 3, so it alternates between
                                        // images 2 and 3 instead of green and plain.
                                        if ((cf.ButtonLamp.Color == LampColor.Green) && (cf.ButtonLamp.Pattern == LampPattern.Flashing))
                                        {
                                            lblx.llbl.Image = (System.Drawing.Image)dssImages[3];
                                        }
                                        else
                                        {
                                            lblx.llbl.Image = (System.Drawing.Image)dssImages[0];
                                        }
                                    }
                                    else
                                    {
                                        // On a colour step, green gives image 2, red gives image 1
                                        // and any other colour gives image 0.
                                        switch (cf.ButtonLamp.Color)
                                        {
                                            case LampColor.Green:
                                                lblx.llbl.Image = (System.Drawing.Image)dssImages[2];
                                                break;
                                            case LampColor.Red:
                                                lblx.llbl.Image = (System.Drawing.Image)dssImages[1];
                                                break;
                                            default:
                                                lblx.llbl.Image = (System.Drawing.Image)dssImages[0];
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Same choice for line keys, drawing from lineKeyImages.
                                    if (ledOn)
                                    {
                                        if ((cf.ButtonLamp.Color == LampColor.Green) && (cf.ButtonLamp.Pattern == LampPattern.Flashing))
                                        {
                                            lblx.llbl.Image = (System.Drawing.Image)lineKeyImages[3];
                                        }
                                        else
                                        {
                                            lblx.llbl.Image = (System.Drawing.Image)lineKeyImages[0];
                                        }
                                    }
                                    else
                                    {
                                        switch (cf.ButtonLamp.Color)
                                        {
                                            case LampColor.Green:
                                                lblx.llbl.Image = (System.Drawing.Image)lineKeyImages[2];
                                                break;
                                            case LampColor.Red:
                                                lblx.llbl.Image = (System.Drawing.Image)lineKeyImages[1];
                                                break;
                                            default:
                                                lblx.llbl.Image = (System.Drawing.Image)lineKeyImages[0];
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.tmrLedFlash_Tick: " + ex.Message);
            }

            // Runs outside the try, so the SuspendLayout above is always balanced.
            this.ResumeLayout();

            // Phase 0 ends the cycle when nothing blinks: with all lamps Off or Steady, the timer
            // stays stopped after one redraw. Otherwise it runs through phases 1 to 7 and back to
            // 0.
            if ((ledPhase > 0) || (fast_led_flash))
            {
                tmrLedFlash.Start();
            }
        }

        /// <summary>
        /// Stops first so the repaint after an unlock happens only once.
        /// </summary>
        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            try
            {
                tmrRefresh.Stop();
                VoidDelegate vd = new VoidDelegate(this.Refresh);
                // Invoke runs Refresh on the UI thread and waits for it to finish.
                this.Invoke(vd);
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.tmrRefresh_Tick: " + ex.Message);
            }
        }
        
        #endregion

        /// <summary>
        /// Called by the client when the custom window settings change. It rebuilds the keys and
        /// restarts the blink cycle at phase 7.
        /// </summary>
        private void UpdateCustomWindowEvent()
        {
            try
            {
                LoadFunctions();
                tmrLedFlash.Stop();
                ledPhase = 7;
                tmrLedFlash.Start();
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.UpdateCustomWindowEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Signature used to marshal LoadFunctions and Refresh to the UI thread.
        /// </summary>
        private delegate void VoidDelegate();

        /// <summary>
        /// Builds a phone button key. In CTI mode the text goes into the plain Label, otherwise
        /// into the LinkLabel; apart from that the two branches are the same. The device is a new
        /// DeviceDescriptor rather than one looked up, and a new KeyLamp is attached for the lamp
        /// handlers. If an exception occurs, the partly set up key is still returned.
        /// </summary>
        public LabelEx AddButtonFunction(CustomFunction cf)
        {
            LabelEx li = new LabelEx();
            try
            {
                // CTI mode uses the plain label part of the key. LoadFunctions later pads, fits
                // and disables it.
                if (m_client.CtiMode)
                {
                    System.Windows.Forms.Label lbl = li.lbl;
                    ElriNia.DeviceDescriptor dev = new ElriNia.DeviceDescriptor();
                    cf.Device = dev;
                    li.pic.Tag = cf;
                    li.Tag = cf;
                    lbl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    lbl.Height = 22;
                    lbl.Width = 160;
                    li.Height = lbl.Height;
                    li.Width = lbl.Width;
                    li.lbl.Top = 0;
                    li.lbl.Left = 0;
                    li.Margin = new Padding(0);
                    li.Visible = dev.BlfEnabled;

                    // With presence, the picture is a square as tall as the key, followed by a 5
                    // px gap. A 22 px key grows from 160 to 187 px wide, and the label starts at
                    // 27 px with a width of 133.
                    if (m_client.PresenceAllowed)
                    {
                        li.pic.Height = li.Height;
                        li.pic.Width = li.Height;
                        li.Width += li.pic.Width + 5;
                        li.lbl.Left = li.pic.Width + 5;
                        li.lbl.Width -= li.pic.Width + 5;
                    }
                    else
                    {
                        // Without presence, the picture is offset pixels wide and there is no gap.
                        li.pic.Height = li.Height;
                        li.pic.Width = offset;
                        li.Width += li.pic.Width;
                        li.lbl.Left = li.pic.Width;
                        li.lbl.Width -= li.pic.Width;
                    }
                    lbl.Margin = new Padding(0);

                    // calcWidth is fixed at 80, so maxWidth is raised to at least 80 by the first
                    // key built.
                    int calcWidth = 80;

                    li.BorderStyle = BorderStyle.FixedSingle;
                    
                    if (m_client.IsJapan || m_client.IsTypeB)
                    {
                        lbl.ForeColor = System.Drawing.Color.Black;
                    }
                    else
                    {
                        lbl.ForeColor = System.Drawing.Color.White;
                    }

                    string text = string.Empty;
                    text = cf.KeyText;
                    calcWidth = 80;
                    string myText = text;

                    lbl.Tag = cf;
                    // maxWidth is only ever raised: to at least 80, then to the rounded measured
                    // width of the key text, whichever is larger.
                    if (calcWidth > maxWidth)
                    {
                        maxWidth = calcWidth;
                    }

                    // Measures the key text with the label's font.
                    System.Drawing.Graphics theGraphics = lbl.CreateGraphics();
                    System.Drawing.SizeF theSizeF = theGraphics.MeasureString(myText, lbl.Font);
                    if (theSizeF.Width > maxWidth)
                    {
                        maxWidth = Convert.ToInt32(theSizeF.Width);
                    }
                    lbl.Text = myText;

                    // The same click handler goes on the label, the picture and the key itself, so
                    // a click anywhere on the key reaches ButtonClick with whichever part was hit.
                    lbl.MouseClick += ButtonClickHandler;
                    li.pic.MouseClick += ButtonClickHandler;
                    li.MouseClick += ButtonClickHandler;

                    // The visual handlers attach to the link label and panel parts as well, even
                    // in CTI mode.
                    AddMouseHandlers(li);
                    // IsPhoneButton marks the key for LoadFunctions, which then pads and disables
                    // it in CTI mode.
                    cf.ButtonLamp = new ElriNia.KeyLamp();
                    cf.IsPhoneButton = true;
                }
                else
                {
                    // Outside CTI mode the key uses its link label, so it gets link colours and
                    // the hover behaviour of contact keys.
                    li.UseLinkLabel = true;
                    System.Windows.Forms.LinkLabel lbl = li.llbl;
                    ElriNia.DeviceDescriptor dev = new ElriNia.DeviceDescriptor();
                    cf.Device = dev;
                    li.pic.Tag = cf;
                    li.Tag = cf;
                    lbl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    lbl.Height = 22;
                    lbl.Width = 160;
                    li.Height = lbl.Height;
                    li.Width = lbl.Width;
                    li.llbl.Top = 0;
                    li.llbl.Left = 0;
                    li.Margin = new Padding(0);
                    li.Visible = dev.BlfEnabled;

                    if (m_client.PresenceAllowed)
                    {
                        li.pic.Height = li.Height;
                        li.pic.Width = li.Height;
                        li.Width += li.pic.Width + 5;
                        li.llbl.Left = li.pic.Width + 5;
                        li.llbl.Width -= li.pic.Width + 5;
                    }
                    else
                    {
                        li.pic.Height = li.Height;
                        li.pic.Width = offset;
                        li.Width += li.pic.Width;
                        li.llbl.Left = li.pic.Width;
                        li.llbl.Width -= li.pic.Width;
                    }
                    lbl.Margin = new Padding(0);

                    int calcWidth = 80;

                    li.BorderStyle = BorderStyle.FixedSingle;
                    
                    if (m_client.IsJapan || m_client.IsTypeB)
                    {
                        lbl.LinkColor = System.Drawing.Color.Black;
                    }
                    else
                    {
                        lbl.LinkColor = System.Drawing.Color.White;
                    }

                    string text = string.Empty;
                    text = cf.KeyText;
                    calcWidth = 80;
                    string myText = text;

                    lbl.Tag = cf;
                    if (calcWidth > maxWidth)
                    {
                        maxWidth = calcWidth;
                    }

                    System.Drawing.Graphics theGraphics = lbl.CreateGraphics();
                    System.Drawing.SizeF theSizeF = theGraphics.MeasureString(myText, lbl.Font);
                    if (theSizeF.Width > maxWidth)
                    {
                        maxWidth = Convert.ToInt32(theSizeF.Width);
                    }
                    lbl.Text = myText;

                    lbl.MouseClick += ButtonClickHandler;
                    li.pic.MouseClick += ButtonClickHandler;
                    li.MouseClick += ButtonClickHandler;

                    AddMouseHandlers(li);
                    cf.ButtonLamp = new ElriNia.KeyLamp();
                    cf.IsPhoneButton = true;
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.AddButtonFunction: " + ex.Message);
            }

            return li;
        }

        /// <summary>
        /// Builds a key for a shared contact. If the contact ID is not in ContactsItems, an empty
        /// LabelEx with no Tag is returned, and every handler skips keys without a Tag.
        /// </summary>
        public LabelEx AddContactsFunction(CustomFunction cf)
        {
            LabelEx li = new LabelEx();
            try
            {
                li.UseLinkLabel = true;
                System.Windows.Forms.LinkLabel lbl = li.llbl;

                ContactItem ci = ContactsItems.FindById(cf.ContactID);
                // A missing contact still yields a key, which LoadFunctions adds to the column and
                // to _functions.
                if (ci == null) return li;
                // Attaches the client's device with the contact's number, or a new descriptor when
                // there is none, so cf.Device is set from here on.
                ElriNia.DeviceDescriptor dev = m_client.GetDevices().FindByNumber(ci.Number);
                if (dev == null)
                {
                    dev = new ElriNia.DeviceDescriptor();
                }
                cf.Device = dev;
                li.pic.Tag = cf;
                li.Tag = cf;
                lbl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lbl.Height = 22;
                lbl.Width = 160;
                li.Height = lbl.Height;
                li.Width = lbl.Width;
                li.llbl.Top = 0;
                li.llbl.Left = 0;
                li.Margin = new Padding(0);

                if (m_client.PresenceAllowed)
                {
                    li.pic.Height = li.Height;
                    li.pic.Width = li.Height;
                    li.Width += li.pic.Width + 5;
                    li.llbl.Left = li.pic.Width + 5;
                    li.llbl.Width -= li.pic.Width + 5;
                }
                else
                {
                    li.pic.Height = li.Height;
                    li.pic.Width = offset;
                    li.Width += li.pic.Width;
                    li.llbl.Left = li.pic.Width;
                    li.llbl.Width -= li.pic.Width;
                }
                lbl.Margin = new Padding(0);

                int calcWidth = 80;

                li.BorderStyle = BorderStyle.FixedSingle;
                
                if (m_client.IsJapan || m_client.IsTypeB)
                {
                    lbl.LinkColor = System.Drawing.Color.Black;
                }
                else
                {
                    lbl.LinkColor = System.Drawing.Color.White;
                }

                string text = string.Empty;
                text = cf.KeyText;
                calcWidth = 80;
                string myText = text;

                lbl.Tag = cf;
                if (calcWidth > maxWidth)
                {
                    maxWidth = calcWidth;
                }

                System.Drawing.Graphics theGraphics = lbl.CreateGraphics();
                System.Drawing.SizeF theSizeF = theGraphics.MeasureString(myText, lbl.Font);
                if (theSizeF.Width > maxWidth)
                {
                    maxWidth = Convert.ToInt32(theSizeF.Width);
                }
                lbl.Text = myText;

                // Clicks on any part of the key go to ContactsClick.
                lbl.MouseClick += ContactsClickHandler;
                li.pic.MouseClick += ContactsClickHandler;
                li.MouseClick += ContactsClickHandler;
                AddMouseHandlers(li);
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.AddContactsFunction: " + ex.Message);
            }
            return li;
        }
        /// <summary>
        /// Works like AddContactsFunction but uses the company directory. It is the only builder
        /// whose keys show BLF: the link label starts with the idle image, and SetImage then
        /// applies the device's current state.
        /// </summary>
        public LabelEx AddDirectoryFunction(CustomFunction cf)
        {
            LabelEx li = new LabelEx();
            try
            {
                li.UseLinkLabel = true;
                System.Windows.Forms.LinkLabel lbl = li.llbl;
                ContactItem ci = DirectoryItems.FindById(cf.ContactID);
                if (ci == null) return li;
                ElriNia.DeviceDescriptor dev = m_client.GetDevices().FindByNumber(ci.Number);
                if (dev == null)
                {
                    dev = new ElriNia.DeviceDescriptor();
                }
                cf.Device = dev;
                li.pic.Tag = cf;
                li.Tag = cf;
                lbl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lbl.Height = 22;
                lbl.Width = 160;
                li.Height = lbl.Height;
                li.Width = lbl.Width;
                li.llbl.Top = 0;
                li.llbl.Left = 0;
                li.Margin = new Padding(0);
                // The picture is placed at the left edge, level with the link label.
                li.pic.Left = 0;
                li.pic.Top = li.llbl.Top;

                if (m_client.PresenceAllowed)
                {
                    li.pic.Height = li.Height;
                    li.pic.Width = li.Height;
                    li.Width += li.pic.Width + 5;
                    li.llbl.Left = li.pic.Width + 5;
                    li.llbl.Width -= li.pic.Width + 5;
                }
                else
                {
                    li.pic.Height = li.Height;
                    li.pic.Width = offset;
                    li.Width += li.pic.Width;
                    li.llbl.Left = li.pic.Width;
                    li.llbl.Width -= li.pic.Width;
                }
                lbl.Margin = new Padding(0);

                int calcWidth = 80;

                li.BorderStyle = BorderStyle.FixedSingle;

                if (m_client.IsJapan || m_client.IsTypeB)
                {
                    lbl.LinkColor = System.Drawing.Color.Black;
                }
                else
                {
                    lbl.LinkColor = System.Drawing.Color.White;
                }

                string text = string.Empty;
                text = cf.KeyText;
                calcWidth = 80;
                string myText = text;

                lbl.Tag = cf;
                if (calcWidth > maxWidth)
                {
                    maxWidth = calcWidth;
                }

                System.Drawing.Graphics theGraphics = lbl.CreateGraphics();
                System.Drawing.SizeF theSizeF = theGraphics.MeasureString(myText, lbl.Font);
                if (theSizeF.Width > maxWidth)
                {
                    maxWidth = Convert.ToInt32(theSizeF.Width);
                }
                lbl.Text = myText;
                // Starts from the idle image, which SetImage replaces at once.
                lbl.Image = (System.Drawing.Image)this.blfImages[0];

                lbl.MouseClick += DirectoryClickHandler;
                li.pic.MouseClick += DirectoryClickHandler;
                li.MouseClick += DirectoryClickHandler;
                AddMouseHandlers(li);

                // BlfChange later updates the same link label by device number.
                SetImage(dev.CurrentState, lbl);
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.AddDirectoryFunction: " + ex.Message);
            }
            return li;
        }

        /// <summary>
        /// Hooks the four visual handlers to the key and to each of its parts (link label, picture
        /// and panel), since any of them may be under the pointer. Each handler walks back up to
        /// the key.
        /// </summary>
        private void AddMouseHandlers(LabelEx lblx)
        {
            try
            {
                lblx.MouseDown += MouseDownHandler;
                lblx.MouseHover += MouseHoverHandler;
                lblx.MouseLeave += MouseLeaveHandler;
                lblx.MouseUp += MouseUpHandler;
                lblx.llbl.MouseDown += MouseDownHandler;
                lblx.llbl.MouseHover += MouseHoverHandler;
                lblx.llbl.MouseLeave += MouseLeaveHandler;
                lblx.llbl.MouseUp += MouseUpHandler;
                lblx.pic.MouseDown += MouseDownHandler;
                lblx.pic.MouseHover += MouseHoverHandler;
                lblx.pic.MouseLeave += MouseLeaveHandler;
                lblx.pic.MouseUp += MouseUpHandler;
                lblx.pnl.MouseDown += MouseDownHandler;
                lblx.pnl.MouseHover += MouseHoverHandler;
                lblx.pnl.MouseLeave += MouseLeaveHandler;
                lblx.pnl.MouseUp += MouseUpHandler;
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.AddMouseHandlers: " + ex.Message);
            }
        }

        /// <summary>
        /// Works like AddContactsFunction but looks the contact up in the personal list, and clicks
        /// go to PersonalClick.
        /// </summary>
        public LabelEx AddPersonalFunction(CustomFunction cf)
        {
            LabelEx li = new LabelEx();
            try
            {
                li.UseLinkLabel = true;
                System.Windows.Forms.LinkLabel lbl = li.llbl;

                ContactItem ci = PersonalItems.FindById(cf.ContactID);
                if (ci == null) return li;
                ElriNia.DeviceDescriptor dev = m_client.GetDevices().FindByNumber(ci.Number);
                if (dev == null)
                {
                    dev = new ElriNia.DeviceDescriptor();
                }
                cf.Device = dev;
                li.pic.Tag = cf;
                li.Tag = cf;
                lbl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lbl.Height = 22;
                lbl.Width = 160;
                li.Height = lbl.Height;
                li.Width = lbl.Width;
                li.llbl.Top = 0;
                li.llbl.Left = 0;
                li.Margin = new Padding(0);

                if (m_client.PresenceAllowed)
                {
                    li.pic.Height = li.Height;
                    li.pic.Width = li.Height;
                    li.Width += li.pic.Width + 5;
                    li.llbl.Left = li.pic.Width + 5;
                    li.llbl.Width -= li.pic.Width + 5;
                }
                else
                {
                    li.pic.Height = li.Height;
                    li.pic.Width = offset;
                    li.Width += li.pic.Width;
                    li.llbl.Left = li.pic.Width;
                    li.llbl.Width -= li.pic.Width;
                }
                lbl.Margin = new Padding(0);

                int calcWidth = 80;

                li.BorderStyle = BorderStyle.FixedSingle;
                
                if (m_client.IsJapan || m_client.IsTypeB)
                {
                    lbl.LinkColor = System.Drawing.Color.Black;
                }
                else
                {
                    lbl.LinkColor = System.Drawing.Color.White;
                }

                string text = string.Empty;
                text = cf.KeyText;
                calcWidth = 80;
                string myText = text;

                lbl.Tag = cf;
                if (calcWidth > maxWidth)
                {
                    maxWidth = calcWidth;
                }

                System.Drawing.Graphics theGraphics = lbl.CreateGraphics();
                System.Drawing.SizeF theSizeF = theGraphics.MeasureString(myText, lbl.Font);
                if (theSizeF.Width > maxWidth)
                {
                    maxWidth = Convert.ToInt32(theSizeF.Width);
                }
                lbl.Text = myText;

                lbl.MouseClick += PersonalClickHandler;
                li.pic.MouseClick += PersonalClickHandler;
                li.MouseClick += PersonalClickHandler;
                AddMouseHandlers(li);
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.AddPersonalFunction: " + ex.Message);
            }
            return li;
        }

        /// <summary>
        /// With no active call, the number is dialled. During a call, a key whose label shows the
        /// busy image gets the configured double-click action: camp, voice mail transfer when voice
        /// mail is enabled, or voice over. Any other key transfers the call, passing
        /// OneTouchTransfer along.
        /// </summary>
        private void FinishClick(LabelEx lblx, string s)
        {
            try
            {
                if (m_client.ActiveCall == null)
                {
                    m_client.InitiateDial(s);
                }
                else
                {
                    // The busy test compares the image object with blfImages[1] by reference. This
                    // matches because SetImage assigns entries of blfImages directly, so keys that
                    // never receive SetImage never take this branch.
                    if (lblx.llbl.Image == (System.Drawing.Image)this.blfImages[1])
                    {
                        switch (m_client.DoubleClickBehavior)
                        {
                            case DoubleClickActions.CampOn: m_client.InitiateCamp(s); break;
                            case DoubleClickActions.VoiceMail: if (m_client.VoiceMailEnabled) m_client.VoiceMailTransfer(s); break;
                            case DoubleClickActions.VoiceOver: m_client.InitiateVoiceOver(s); break;
                        }
                    }
                    else
                    {
                        m_client.InitiateTransfer(s, m_client.OneTouchTransfer);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.FinishClick: " + ex.Message);
            }
        }

        /// <summary>
        /// Shortens text to fit a pixel budget: the given width minus one, less the width of the
        /// trimmed suffix, measured in the given font or in a temporary label's default font. The
        /// suffix is appended only when something was cut, and a budget of zero or less returns an
        /// empty string.
        /// </summary>
        private string FitText(string text, int pixels, System.Drawing.Font thisFont, string addAfter)
        {
            System.Windows.Forms.LinkLabel tempLabel = new System.Windows.Forms.LinkLabel();
            System.Drawing.Graphics theGraphics = tempLabel.CreateGraphics();

            // The budget is one pixel less than the width given.
            float tempPixels = pixels - 1;
            System.Drawing.SizeF stringSize;
            bool edited = false;
            string temp = string.Empty;


            try
            {
                if (thisFont == null)
                {
                    thisFont = tempLabel.Font;
                }

                // The trimmed suffix's width is reserved before fitting, so the suffix can still
                // fit once it is appended.
                if (addAfter.Trim().Length > 0)
                {
                    tempPixels -= theGraphics.MeasureString(addAfter.Trim(), thisFont).Width;
                }

                if (tempPixels > 0)
                {
                    temp = text;
                    do
                    {
                        stringSize = theGraphics.MeasureString(temp, thisFont);
                        if (stringSize.Width > tempPixels)
                        {
                            // Cuts the text in proportion to how far it is too wide, then measures
                            // again. For example, 14 characters measuring 100 px against a 69 px
                            // budget are first cut to 14 × 69 / 100 = 9 characters. The cut always
                            // removes at least one character, so the loop ends.
                            temp = temp.Substring(0, (int)((temp.Length * tempPixels) / stringSize.Width));
                            edited = true;
                        }
                    } while (stringSize.Width > tempPixels);

                    if (edited && (addAfter.Trim().Length > 0))
                    {
                        temp = temp + addAfter.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.FitText: " + ex.Message);
            }

            return temp;
        }

        /// <summary>
        /// Replays current presence for every contact key after a rebuild, so icons are correct
        /// without waiting for a change. Contacts unknown to the presence client are skipped.
        /// </summary>
        private void GetPresenceStates()
        {
            try
            {
                PresenceCommon.PresenceContactItem pci = null;

                if (m_client.PresenceAllowed)
                {
                    if (m_client.PresenceClient != null)
                    {
                        for (int funcInd = 0; funcInd < 4; funcInd++)
                        {
                            foreach (string uid in this._functions[funcInd].Keys)
                            {
                                // The presence table is indexed with the ContactIDs used as keys
                                // in _functions.
                                pci = (PresenceCommon.PresenceContactItem)m_client.PresenceClient.PresenceContactItems[uid];
                                if (pci != null)
                                {
                                    this.ClientContactUpdatedEvent(pci);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.GetPresenceStates: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds every key from the settings and refills _functions and _buttonFunctions, then
        /// copies local lamp states and restarts blinking. In paged mode one column shows the
        /// chosen group and the combo box is visible; otherwise each non-empty group gets its own
        /// column and the combo box is hidden.
        /// </summary>
        public void LoadFunctions()
        {
            //Do not allow LoadFunctions to get reentered, it causes too much contention in the presence client
            if (!this.InLoadFunctions)
            {
                this.InLoadFunctions = true;

                int minWidth = 0;

                try
                {
                    if (this.InvokeRequired)
                    {
                        VoidDelegate vd = new VoidDelegate(this.LoadFunctions);
                        // The flag is cleared before marshalling so the UI-thread call can pass
                        // the guard. The return also skips the cleanup after the catch, which the
                        // marshalled call performs itself.
                        this.InLoadFunctions = false;
                        this.Invoke(vd);
                        return;
                    }

                    string splitString = string.Empty;

                    this.SuspendLayout();

                    // Fresh tables are made on every rebuild, four per array, indexed by
                    // zero-based group.
                    _buttonFunctions = new Hashtable[4];
                    _functions = new Hashtable[4];

                    int cur_group = 0;
                    for (cur_group = 0; cur_group < 4; cur_group++)
                    {
                        _functions[cur_group] = new Hashtable();
                        _buttonFunctions[cur_group] = new Hashtable();
                    }

                    flowLayoutPanel1.SuspendLayout();

                    // Clearing the panel removes the old columns and keys; new ones are created
                    // below.
                    flowLayoutPanel1.Controls.Clear();

                    // The index is read before LoadGroupNames clears the items, then put back,
                    // falling back to the stored one-based group.
                    int preIndex = cboGroup.SelectedIndex;

                    this.LoadGroupNames();

                    if (preIndex >= 0)
                    {
                        // Setting the index raises SelectedIndexChanged when it changes, which
                        // stores the group and calls LoadFunctions; the InLoadFunctions guard
                        // makes that call return at once.
                        cboGroup.SelectedIndex = preIndex;
                    }
                    else
                    {
                        cboGroup.SelectedIndex = m_client.CurSettings.CustomWindowSettings.CurrentGroup - 1;
                    }

                    int count = 0;
                    // In paged mode, count is the number of functions in the selected group. An
                    // empty group moves the selection to the first non-empty one, or to group 1
                    // when all are empty.
                    if (m_client.CurSettings.CustomWindowSettings.Paged)
                    {
                        count = m_client.CurSettings.CustomWindowSettings.GetFunctionCount(cboGroup.SelectedIndex + 1);
                        if (count == 0)
                        {
                            cboGroup.SelectedIndex = 0;
                            int cnt = 0;
                            for (cnt = 0; cnt < 4; cnt++)
                            {
                                count = m_client.CurSettings.CustomWindowSettings.GetFunctionCount(cnt + 1);
                                if (count > 0)
                                {
                                    cboGroup.SelectedIndex = cnt;
                                    break;
                                }
                            }
                        }

                        if (count == 0)
                        {
                            cboGroup.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        // In side-by-side mode, count is the size of the largest group, which sets
                        // the height.
                        int cur_cnt = 0;
                        for (cur_group = 0; cur_group < 4; cur_group++)
                        {
                            cur_cnt = m_client.CurSettings.CustomWindowSettings.GetFunctionCount(cur_group + 1);
                            if (cur_cnt > count)
                            {
                                count = cur_cnt;
                            }
                        }
                    }

                    // One 23 px row per key, plus one row for the group name label, plus twice the
                    // panel's top margin. With a 30 px header, 5 keys and a 3 px margin: 30 + 23 ×
                    // 6 + 6 = 174.
                    Height = this.elRichPanel1.HeaderStyle.Height + ((23 * (count + 1)) + (flowLayoutPanel1.Margin.Top * 2));
                    // The key panel fills the height left below the header.
                    flowLayoutPanel1.Height = Height - elRichPanel1.HeaderStyle.Height;

                    Padding labelPadding = new Padding(1, 0, 1, 0);
                    string spaceString = string.Empty;

                    if (m_client.CurSettings.CustomWindowSettings.Paged)
                    {
                        cboGroup.Visible = true;
                        FlowLayoutPanel flp = new FlowLayoutPanel();
                        flp.SuspendLayout();
                        flp.Margin = new Padding(0);
                        flp.FlowDirection = FlowDirection.TopDown;
                        System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
                        lbl.AutoSize = false;
                        if (m_client.IsJapan)
                        {
                            lbl.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
                            lbl.ForeColor = System.Drawing.Color.Black;
                        }
                        else
                        {
                            lbl.BackColor = System.Drawing.Color.Gray;
                            lbl.ForeColor = System.Drawing.Color.White;
                        }
                        lbl.BorderStyle = BorderStyle.FixedSingle;
                        // The paged header shows the plain group name, while side-by-side headers
                        // use the combo text, which has the group number prefixed.
                        lbl.Text = (string)m_client.CurSettings.CustomWindowSettings.GroupNames[cboGroup.SelectedIndex];
                        lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        lbl.Margin = labelPadding;
                        lbl.Width = 160;
                        // The header text is fitted to the 160 px label with no suffix.
                        lbl.Text = FitText(lbl.Text, lbl.Width - (lbl.Padding.Left + lbl.Padding.Right), lbl.Font, string.Empty);
                        flp.Controls.Add(lbl);
                        flowLayoutPanel1.Controls.Add(flp);

                        flp.Height = flowLayoutPanel1.Height - (flowLayoutPanel1.Margin.Bottom * 2);
                        flp.Width = lbl.Width + lbl.Margin.Left + lbl.Margin.Right;
                        // The column's Tag holds the one-based group number.
                        flp.Tag = cboGroup.SelectedIndex + 1;

                        // The form width is one column plus the panel paddings and the column
                        // margins. minWidth stays 0 in this mode, so the width change at the end
                        // is skipped.
                        Width = flowLayoutPanel1.Padding.Left + flowLayoutPanel1.Padding.Right + flp.Width + flp.Margin.Left + flp.Margin.Right;
                        foreach (CustomFunction cf in m_client.CurSettings.CustomWindowSettings.GetFunctions(cboGroup.SelectedIndex + 1))
                        {
                            LabelEx apiLabel = null;
                            // Contact-type keys are indexed by ContactID. Hashtable.Add throws on
                            // a duplicate ID in the same group, which ends the rebuild in the
                            // catch with only the keys added so far.
                            if (cf.TypeName == DirectoryString)
                            {
                                apiLabel = AddDirectoryFunction(cf);
                                apiLabel.llbl.Padding = shortPad;
                                _functions[cboGroup.SelectedIndex].Add(cf.ContactID, apiLabel);
                            }
                            else if (cf.TypeName == ContactsString)
                            {
                                apiLabel = AddContactsFunction(cf);
                                apiLabel.llbl.Padding = shortPad;
                                _functions[cboGroup.SelectedIndex].Add(cf.ContactID, apiLabel);
                            }
                            else if (cf.TypeName == PersonalString)
                            {
                                apiLabel = AddPersonalFunction(cf);
                                apiLabel.llbl.Padding = shortPad;
                                _functions[cboGroup.SelectedIndex].Add(cf.ContactID, apiLabel);
                            }
                            else
                            {
                                // Any other type is a phone button, indexed by its ButtonIds
                                // value. Lamp lookups use that same value.
                                apiLabel = AddButtonFunction(cf);
                                ButtonIds keyType = cf.TypeValue;
                                if (m_client.CtiMode)
                                {
                                    // DSS keys get the wider DSS image, longPad and a 4 px shift
                                    // left, except on TypeB. Other keys get the line key image.
                                    if ((keyType >= ButtonIds.DSSKey1) && !m_client.IsTypeB)
                                    {
                                        apiLabel.lbl.Left -= 4;
                                        apiLabel.lbl.Padding = longPad;
                                        apiLabel.lbl.Image = (System.Drawing.Image)dssImages[0];
                                        // These leading spaces push CTI mode text past the image,
                                        // because the padding set here is replaced further down.
                                        splitString = "        ";
                                    }
                                    else
                                    {
                                        apiLabel.lbl.Padding = new Padding(8, labelPadding.Top, labelPadding.Right, labelPadding.Bottom);
                                        apiLabel.lbl.Image = (System.Drawing.Image)lineKeyImages[0];
                                        splitString = "      ";
                                    }
                                }
                                else
                                {
                                    if ((keyType >= ButtonIds.DSSKey1) && !m_client.IsTypeB)
                                    {
                                        apiLabel.llbl.Left -= 4;
                                        apiLabel.llbl.Padding = longPad;
                                        apiLabel.llbl.Image = (System.Drawing.Image)dssImages[0];
                                    }
                                    else
                                    {
                                        apiLabel.llbl.Padding = shortPad;
                                        apiLabel.llbl.Image = (System.Drawing.Image)lineKeyImages[0];
                                    }
                                }
                                // The int value of the ButtonIds entry is the key that
                                // OnLampChange and the lamp copy below look up.
                                _buttonFunctions[cboGroup.SelectedIndex].Add((int)keyType, apiLabel);
                            }

                            // In CTI mode the padding just set is replaced by labelPadding, the
                            // text is fitted with the leading spaces, and the key is disabled.
                            // splitString is set only for button keys, the ones AddButtonFunction
                            // marks as phone buttons.
                            if (cf.IsPhoneButton && m_client.CtiMode)
                            {
                                apiLabel.lbl.Padding = labelPadding;
                                apiLabel.lbl.Text = FitText(splitString + apiLabel.lbl.Text,
                                    apiLabel.lbl.Width - (apiLabel.lbl.Padding.Left + apiLabel.lbl.Padding.Right), apiLabel.lbl.Font, string.Empty);
                                apiLabel.Enabled = false; // keep it disabled to prevent from invoking the call for now
                            }
                            else
                            {
                                apiLabel.llbl.Text = FitText(apiLabel.llbl.Text,
                                    apiLabel.llbl.Width - (apiLabel.llbl.Padding.Left + apiLabel.llbl.Padding.Right), apiLabel.llbl.Font, string.Empty);
                            }

                            // Every key gets the theme gradient from Load.
                            apiLabel.GradientAngle = KeyGradientAngle;
                            apiLabel.GradientEndColor = System.Drawing.Color.Silver;
                            apiLabel.GradientStartColor = KeyGradientStart;
                            apiLabel.PaintGradient = true;

                            apiLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                            apiLabel.Margin = labelPadding;
                            // Taking the header label's size overrides the widths computed by the
                            // Add methods, so all keys in a column match.
                            apiLabel.Size = lbl.Size;
                            flp.Controls.Add(apiLabel);
                        }

                        flp.ResumeLayout();
                    }
                    else
                    {
                        // Side-by-side mode hides the group picker, since every non-empty group is
                        // shown.
                        cboGroup.Visible = false;

                        int panelCount = 0;
                        FlowLayoutPanel flp = null;
                        // minWidth starts with the panel's padding and then sums the columns.
                        minWidth = flowLayoutPanel1.Padding.Left + flowLayoutPanel1.Padding.Right;
                        for (cur_group = 0; cur_group < 4; cur_group++)
                        {
                            // A column is made for each group that has functions, or for group 1
                            // alone when every group is empty, so the window is never blank.
                            if (m_client.CurSettings.CustomWindowSettings.GetFunctionCount(cur_group + 1) > 0 || ((count == 0) && (cur_group == 0)))
                            {
                                flp = new FlowLayoutPanel();
                                flp.SuspendLayout();
                                flp.Margin = new Padding(0);
                                flp.FlowDirection = FlowDirection.TopDown;
                                System.Windows.Forms.Label lbl = new System.Windows.Forms.Label();
                                lbl.AutoSize = false;
                                if (m_client.IsJapan)
                                {
                                    lbl.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
                                    lbl.ForeColor = System.Drawing.Color.Black;
                                }
                                else
                                {
                                    lbl.BackColor = System.Drawing.Color.Gray;
                                    lbl.ForeColor = System.Drawing.Color.White;
                                }
                                lbl.BorderStyle = BorderStyle.FixedSingle;
                                // The header uses the combo item text, so LoadGroupNames must
                                // already have filled four items.
                                lbl.Text = ((cboGroupItem)cboGroup.Items[cur_group]).Text;
                                lbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                                lbl.Margin = labelPadding;
                                lbl.Width = 160;
                                lbl.Text = FitText(lbl.Text, lbl.Width - (lbl.Padding.Left + lbl.Padding.Right), lbl.Font, string.Empty);
                                flp.Controls.Add(lbl);
                                flowLayoutPanel1.Controls.Add(flp);

                                flp.Height = flowLayoutPanel1.Height - (flowLayoutPanel1.Margin.Bottom * 2);
                                flp.Width = lbl.Width + lbl.Margin.Left + lbl.Margin.Right;
                                flp.Tag = cur_group + 1;

                                foreach (CustomFunction cf in m_client.CurSettings.CustomWindowSettings.GetFunctions(cur_group + 1))
                                {
                                    LabelEx apiLabel = null;
                                    if (cf.TypeName == DirectoryString)
                                    {
                                        apiLabel = AddDirectoryFunction(cf);
                                        apiLabel.llbl.Padding = shortPad;
                                        _functions[cur_group].Add(cf.ContactID, apiLabel);
                                    }
                                    else if (cf.TypeName == ContactsString)
                                    {
                                        apiLabel = AddContactsFunction(cf);
                                        apiLabel.llbl.Padding = shortPad;
                                        _functions[cur_group].Add(cf.ContactID, apiLabel);
                                    }
                                    else if (cf.TypeName == PersonalString)
                                    {
                                        apiLabel = AddPersonalFunction(cf);
                                        apiLabel.llbl.Padding = shortPad;
                                        _functions[cur_group].Add(cf.ContactID, apiLabel);
                                    }
                                    else
                                    {
                                        apiLabel = AddButtonFunction(cf);
                                        ButtonIds keyType = cf.TypeValue;
                                        if (m_client.CtiMode)
                                        {
                                            if ((keyType >= ButtonIds.DSSKey1) && !m_client.IsTypeB)
                                            {
                                                apiLabel.lbl.Left -= 4;
                                                apiLabel.lbl.Padding = longPad;
                                                apiLabel.lbl.Image = (System.Drawing.Image)dssImages[0];
                                                splitString = "        ";
                                            }
                                            else
                                            {
                                                apiLabel.lbl.Padding = new Padding(8, labelPadding.Top, labelPadding.Right, labelPadding.Bottom);
                                                apiLabel.lbl.Image = (System.Drawing.Image)lineKeyImages[0];
                                                splitString = "      ";
                                            }
                                        }
                                        else
                                        {
                                            if ((keyType >= ButtonIds.DSSKey1) && !m_client.IsTypeB)
                                            {
                                                apiLabel.llbl.Left -= 4;
                                                apiLabel.llbl.Padding = longPad;
                                                apiLabel.llbl.Image = (System.Drawing.Image)dssImages[0];
                                            }
                                            else
                                            {
                                                apiLabel.llbl.Padding = shortPad;
                                                apiLabel.llbl.Image = (System.Drawing.Image)lineKeyImages[0];
                                            }
                                        }
                                        _buttonFunctions[cur_group].Add((int)keyType, apiLabel);
                                    }

                                    if (cf.IsPhoneButton && m_client.CtiMode)
                                    {
                                        apiLabel.lbl.Padding = labelPadding;
                                        apiLabel.lbl.Text = FitText(splitString + apiLabel.lbl.Text,
                                            apiLabel.lbl.Width - (apiLabel.lbl.Padding.Left + apiLabel.lbl.Padding.Right), apiLabel.lbl.Font, string.Empty);
                                        apiLabel.Enabled = false; // keep it disabled to prevent from invoking the call for now
                                    }
                                    else
                                    {
                                        apiLabel.llbl.Text = FitText(apiLabel.llbl.Text,
                                            apiLabel.llbl.Width - (apiLabel.llbl.Padding.Left + apiLabel.llbl.Padding.Right), apiLabel.llbl.Font, string.Empty);
                                    }

                                    apiLabel.GradientAngle = KeyGradientAngle;
                                    apiLabel.GradientEndColor = System.Drawing.Color.Silver;
                                    apiLabel.GradientStartColor = KeyGradientStart;
                                    apiLabel.PaintGradient = true;

                                    apiLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                                    apiLabel.Margin = labelPadding;
                                    apiLabel.Size = lbl.Size;
                                    flp.Controls.Add(apiLabel);
                                }//foreach
                                // Counts the columns that were built.
                                panelCount++;
                                // Sums the column widths. Two 162 px columns with no padding give
                                // 324, and the form then ends up 324 + 6 = 330 px wide.
                                minWidth += flp.Width + flp.Margin.Left + flp.Margin.Right;
                                flp.ResumeLayout();
                            }
                        }//for
                        // The left padding is added twice more once any column exists.
                        if (panelCount > 0)
                        {
                            minWidth += flowLayoutPanel1.Padding.Left * 2;
                        }
                        else
                        {
                            minWidth = 160 + flowLayoutPanel1.Padding.Left * 2;
                        }
                    }

                    // Presence icons are replayed now that _functions is filled.
                    GetPresenceStates();

                    // Local lamp states are copied onto the matching keys, using the same key
                    // number mapping as OnLampChange, so the next blink cycle draws them.
                    lamps = m_client.Device.LocalLamps;
                    foreach (KeyLamp myLamp in lamps)
                    {
                        if (myLamp.KeyType != DeviceTypes.Unknown)
                        {
                            for (cur_group = 0; cur_group < 4; cur_group++)
                            {
                                // Key number n is looked up as n + 48, so key 1 matches the key
                                // stored under 49.
                                if (_buttonFunctions[cur_group].Contains(myLamp.KeyNumber + 49 - 1))
                                {
                                    LabelEx lblx = (LabelEx)_buttonFunctions[cur_group][myLamp.KeyNumber + 49 - 1];
                                    if (lblx.Tag != null)
                                    {
                                        CustomFunction cf = (CustomFunction)lblx.Tag;
                                        cf.ButtonLamp.Color = myLamp.Color;
                                        cf.ButtonLamp.Pattern = myLamp.Pattern;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("frmFunctionWindow.LoadFunctions: " + ex.Message);
                }

                // This cleanup runs even after an exception, so the combo box is re-enabled and
                // layout resumes.
                cboGroup.Enabled = true;

                flowLayoutPanel1.ResumeLayout();

                this.ResumeLayout();

                // Only side-by-side mode sets minWidth; 6 px is added to the summed column widths.
                if (minWidth > 0)
                {
                    this.Width = minWidth + 6;
                }

                // Restarting at phase 7 redraws every key on the next tick with the lamp states
                // just copied.
                tmrLedFlash.Stop();
                ledPhase = 7;
                tmrLedFlash.Start();

                // Releasing the guard last keeps the nested calls above from starting a second
                // rebuild.
                this.InLoadFunctions = false;
            }
        }

        /// <summary>
        /// Refills the combo box with four items numbered 1 to 4, each showing the number, a dash
        /// and the group name.
        /// </summary>
        private void LoadGroupNames()
        {
            try
            {
                cboGroup.Items.Clear();
                cboGroupItem cbi = null;
                for (int cnt = 1; cnt < 5; cnt++)
                {
                    cbi = new cboGroupItem(cnt);
                    // GroupNames needs at least four entries; otherwise the list stops short and
                    // the error is logged.
                    cbi.Text = cnt.ToString() + " - " + m_client.CurSettings.CustomWindowSettings.GroupNames[cnt - 1];
                    cboGroup.Items.Add(cbi);
                }
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.LoadGroupNames: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads the key images from embedded resources, in the order their users index them.
        /// </summary>
        private void LoadImages()
        {
            try
            {
                System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Each list is cleared before filling, so repeated calls do not append duplicates.
                blfImages.Clear();
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.idle.bmp"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                blfImages.Add(bmp);

                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.busy.bmp"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                blfImages.Add(bmp);

                // This ringing image is the only one in blfImages without Magenta keyed out.
                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.ringing.gif"));
                blfImages.Add(bmp);

                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.dnd.bmp"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                blfImages.Add(bmp);

                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.forward.gif"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                blfImages.Add(bmp);

                dssImages.Clear();

                // dssImages entries: 0 plain, 1 red, 2 green, and 3 used for a green Flashing
                // lamp.
                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.graygray.bmp"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                dssImages.Add(bmp);

                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.redgray.bmp"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                dssImages.Add(bmp);

                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.graygreen.bmp"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                dssImages.Add(bmp);

                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.graygreen2.bmp"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                dssImages.Add(bmp);

                lineKeyImages.Clear();

                // lineKeyImages has the same four roles, loaded from the idle, dnd, busy and
                // ringing2 resources.
                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.idle.bmp"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                lineKeyImages.Add(bmp);

                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.dnd.bmp"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                lineKeyImages.Add(bmp);

                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.busy.bmp"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                lineKeyImages.Add(bmp);

                bmp = new System.Drawing.Bitmap(
                    myAssembly.GetManifestResourceStream("TorvoTix.CtiClient.images.FunctionWindow.ringing2.gif"));
                bmp.MakeTransparent(System.Drawing.Color.Magenta);
                lineKeyImages.Add(bmp);
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.LoadImages: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends messages to the client's log. Before Client is set they are dropped, and a failure
        /// while logging goes to the console.
        /// </summary>
        private void Log(string s)
        {
            try
            {
                if (m_client != null)
                {
                    m_client.Log(s);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("frmFunctionWindow.Log: " + ex.Message);
            }
        }

        /// <summary>
        /// Maps a device state to a blfImages entry: Busy gives 1, Ringing and OnHold share 2, Dnd
        /// gives 3, Forward gives 4, and anything else gives 0, the idle image.
        /// </summary>
        internal void SetImage(ElriNia.DeviceStates state, LinkLabel btn)
        {
            try
            {
                // A null label is ignored. Failures go to the console rather than to the client
                // log.
                if (btn != null)
                {
                    int intImage = 0;

                    switch (state)
                    {
                        case DeviceStates.Busy: intImage = 1; break;
                        case DeviceStates.Ringing: intImage = 2; break;
                        case DeviceStates.OnHold: intImage = 2; break;
                        case DeviceStates.Dnd: intImage = 3; break;
                        case DeviceStates.Forward: intImage = 4; break;
                        default: intImage = 0; break;
                    }
                    btn.Image = (System.Drawing.Image)blfImages[intImage];
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("frmFunctionWindow.SetImage: " + ex.Message);
            }
        }

        /// <summary>
        /// Closes the window for outside callers. base.Close() is used because the field named
        /// Close hides Form.Close, and closing runs the FormClosing cleanup.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                base.Close();
            }
            catch (Exception ex)
            {
                Log("frmFunctionWindow.Shutdown: " + ex.Message);
            }
        }
        /// <summary>
        /// Signature used to marshal presence updates to the UI thread.
        /// </summary>
        public delegate void UpdatePresenceItemDelegate(PresenceCommon.PresenceContactItem item);
        /// <summary>
        /// Combo box item holding the one-based group number and its display text.
        /// </summary>
        private class cboGroupItem
        {
            public cboGroupItem(int index)
            {
                _index = index;
                _text = string.Empty;
            }

            private int _index;

            public int Index
            {
                get { return _index; }
                set { _index = value; }
            }

            private string _text;

            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }

            /// <summary>
            /// Returns only the number, so the owner-draw handler draws Text instead.
            /// </summary>
            public override string ToString()
            {
                try
                {
                    return _index.ToString();
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine("cboGroupItem.ToString: " + ex.Message);
                }
                return string.Empty;
            }
        }

        #region Other Variables
        /// <summary>
        /// Kept so that FormClosing removes the exact instance added in Load.
        /// </summary>
        private DeviceChangeEvent BlfChangeEvent;
        internal MouseEventHandler ButtonClickHandler;
        /// <summary>
        /// Per zero-based group, the phone button keys keyed by the int value of their ButtonIds.
        /// Rebuilt by LoadFunctions and read by the lamp and blink code.
        /// </summary>
        Hashtable[] _buttonFunctions;
        internal MouseEventHandler ContactsClickHandler;
        TorvoTix.Directory.ContactList ContactsItems;
        internal MouseEventHandler DirectoryClickHandler;
        TorvoTix.Directory.ContactList DirectoryItems;
        /// <summary>
        /// Per zero-based group, the contact keys keyed by ContactID, which presence updates look
        /// up by UniqueID.
        /// </summary>
        Hashtable[] _functions;
        /// <summary>
        /// Reentry guard for LoadFunctions. It is released at the end of every pass, including
        /// after exceptions.
        /// </summary>
        bool InLoadFunctions = false;
        /// <summary>
        /// Angle set in Load and applied to every key's gradient.
        /// </summary>
        int KeyGradientAngle;
        System.Drawing.Color KeyGradientStart;
        ElriNia.LampChangeEvent LampChangeEvent;
        /// <summary>
        /// The client's local lamp list, copied onto keys at the end of each rebuild.
        /// </summary>
        System.Collections.Generic.List<ElriNia.KeyLamp> lamps;
        /// <summary>
        /// Left padding for DSS keys, sized from the DSS image; shortPad is sized from the line key
        /// image plus offset.
        /// </summary>
        Padding longPad;
        internal ICtiClient m_client;
        /// <summary>
        /// Widest key text measured so far, never below 80. It is only ever raised.
        /// </summary>
        internal int maxWidth;
        internal MouseEventHandler MouseDownHandler;
        internal EventHandler MouseHoverHandler;
        internal EventHandler MouseLeaveHandler;
        internal MouseEventHandler MouseUpHandler;
        /// <summary>
        /// Half the width difference between the DSS and line key images. It is the picture width
        /// when presence is off and is part of shortPad.
        /// </summary>
        int offset;
        internal MouseEventHandler PersonalClickHandler;
        TorvoTix.Directory.ContactList PersonalItems;
        Padding shortPad;
        #endregion
    }
}
