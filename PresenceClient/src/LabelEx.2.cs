/*
 * A composite control whose panel fills the control and holds a status picture, a text label, a
 * link label, and a hidden user picture and user-name label. Public properties expose these
 * children and pass the background settings (gradient angle, gradient colors, solid color, paint
 * type) through to the panel's background style. Click, double-click and mouse-down from the panel
 * and its children, except the link label, are raised again as this control's own events. A back
 * color set on either label is moved onto the panel and the label is reset to transparent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PresenceClient
{
    public class LabelEx : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        internal PictureBox PictureBox1;
        internal Label Label1;
        internal Draterio.Windows.Forms.v1.EntryLib.ELPanel ElPanel1;
        internal LinkLabel LinkLabel1;
        internal PictureBox PictureBox2;
        internal Label Label2;

        private bool _newUI = false;
        private int x;
        private TorvoTix.Controls.ImageWiper iw = null;
        private TorvoTix.Controls.ImageAnimatorEx gifHandler = null;

        /// <summary>
        /// Resetting a label to Transparent raises BackColorChanged again, so these flags make that
        /// nested call do nothing.
        /// </summary>
        private bool updatingLabelBackColor;
        private bool updatingLinkLabelBackColor;

        public LabelEx()
            : base()
        {
            InitializeComponent();

            // Replaces the designer text "Label2" so the user name starts empty.
            this.Label2.Text = string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                // Sits in finally so the base control is disposed even if disposing the components
                // throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Every child is added to ElPanel1, which docks to fill the 230x121 control. PictureBox2,
        /// Label2 and LinkLabel1 start hidden, and layout stays suspended until all properties are
        /// set.
        /// </summary>
        private void InitializeComponent()
        {
            this.PictureBox1 = new PictureBox();
            this.Label1 = new Label();
            this.ElPanel1 = new Draterio.Windows.Forms.v1.EntryLib.ELPanel();
            this.PictureBox2 = new PictureBox();
            this.Label2 = new Label();
            this.LinkLabel1 = new LinkLabel();

            this.PictureBox1.DoubleClick += new EventHandler(this.DoubleClickHandler);
            this.PictureBox1.Click += new EventHandler(this.ClickHandler);
            this.PictureBox1.MouseDown += new MouseEventHandler(this.MouseDownHandler);
            this.Label1.BackColorChanged += new EventHandler(this.Label1_BackColorChanged);
            this.Label1.DoubleClick += new EventHandler(this.DoubleClickHandler);
            this.Label1.Click += new EventHandler(this.ClickHandler);
            this.Label1.MouseDown += new MouseEventHandler(this.MouseDownHandler);
            this.ElPanel1.DoubleClick += new EventHandler(this.DoubleClickHandler);
            this.ElPanel1.Click += new EventHandler(this.ClickHandler);
            this.ElPanel1.MouseDown += new MouseEventHandler(this.MouseDownHandler);
            this.PictureBox2.DoubleClick += new EventHandler(this.DoubleClickHandler);
            this.PictureBox2.Click += new EventHandler(this.ClickHandler);
            this.PictureBox2.MouseDown += new MouseEventHandler(this.MouseDownHandler);
            this.Label2.DoubleClick += new EventHandler(this.DoubleClickHandler);
            this.Label2.Click += new EventHandler(this.ClickHandler);
            this.Label2.MouseDown += new MouseEventHandler(this.MouseDownHandler);
            this.LinkLabel1.EnabledChanged += new EventHandler(this.LinkLabel1_EnabledChanged);
            this.LinkLabel1.Paint += new PaintEventHandler(this.LinkLabel1_Paint);
            this.LinkLabel1.BackColorChanged += new EventHandler(this.LinkLabel1_BackColorChanged);

            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ElPanel1)).BeginInit();
            this.ElPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox2)).BeginInit();
            this.SuspendLayout();
            //
            // PictureBox1
            //
            this.PictureBox1.Anchor = AnchorStyles.Left;
            this.PictureBox1.BackColor = Color.Transparent;
            this.PictureBox1.Location = new Point(0, 44);
            this.PictureBox1.Margin = new Padding(2);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new Size(75, 41);
            this.PictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            this.PictureBox1.TabIndex = 0;
            this.PictureBox1.TabStop = false;
            //
            // Label1
            //
            this.Label1.BackColor = Color.Transparent;
            this.Label1.Location = new Point(107, 57);
            this.Label1.Margin = new Padding(2, 0, 2, 0);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(38, 14);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "Label1";
            //
            // ElPanel1
            //
            this.ElPanel1.BackgroundStyle.GradientAngle = 45F;
            this.ElPanel1.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
            this.ElPanel1.BackgroundStyle.SolidColor = Color.Transparent;
            this.ElPanel1.Controls.Add(this.PictureBox2);
            this.ElPanel1.Controls.Add(this.Label2);
            this.ElPanel1.Controls.Add(this.LinkLabel1);
            this.ElPanel1.Controls.Add(this.Label1);
            this.ElPanel1.Controls.Add(this.PictureBox1);
            this.ElPanel1.Dock = DockStyle.Fill;
            this.ElPanel1.Location = new Point(0, 0);
            this.ElPanel1.Name = "ElPanel1";
            this.ElPanel1.Size = new Size(230, 121);
            this.ElPanel1.TabIndex = 2;
            this.ElPanel1.VisualStyle = Draterio.Windows.Forms.v1.Common.ControlVisualStyles.Custom;
            //
            // PictureBox2
            //
            this.PictureBox2.BackColor = Color.Transparent;
            this.PictureBox2.Location = new Point(133, 2);
            this.PictureBox2.Margin = new Padding(2);
            this.PictureBox2.Name = "PictureBox2";
            this.PictureBox2.Size = new Size(75, 41);
            this.PictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
            this.PictureBox2.TabIndex = 4;
            this.PictureBox2.TabStop = false;
            this.PictureBox2.Visible = false;
            //
            // Label2
            //
            this.Label2.BackColor = Color.Transparent;
            this.Label2.Location = new Point(22, 10);
            this.Label2.Margin = new Padding(2, 0, 2, 0);
            this.Label2.Name = "Label2";
            this.Label2.Size = new Size(38, 14);
            this.Label2.TabIndex = 3;
            this.Label2.Text = "Label2";
            this.Label2.Visible = false;
            //
            // LinkLabel1
            //
            this.LinkLabel1.BackColor = Color.Transparent;
            this.LinkLabel1.LinkArea = new LinkArea(0, 0);
            this.LinkLabel1.LinkBehavior = LinkBehavior.NeverUnderline;
            this.LinkLabel1.LinkColor = Color.Black;
            this.LinkLabel1.Location = new Point(2, 98);
            this.LinkLabel1.Margin = new Padding(2, 0, 2, 0);
            this.LinkLabel1.Name = "LinkLabel1";
            this.LinkLabel1.Size = new Size(100, 23);
            this.LinkLabel1.TabIndex = 2;
            this.LinkLabel1.Text = "LinkLabel1";
            this.LinkLabel1.Visible = false;
            //
            // LabelEx
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.ElPanel1);
            this.Margin = new Padding(2);
            this.Name = "LabelEx";
            this.Size = new Size(230, 121);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ElPanel1)).EndInit();
            this.ElPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBox2)).EndInit();
            this.ResumeLayout(false);
        }

        public int GradientAngle
        {
            get
            {
                // The panel stores the angle as a float. Math.Round rounds halves to even, so 44.5
                // reads back as 44 and 45.5 as 46. The checked cast throws OverflowException for a
                // value outside the int range.
                return checked((int)Math.Round(this.ElPanel1.BackgroundStyle.GradientAngle));
            }
            set
            {
                this.ElPanel1.BackgroundStyle.GradientAngle = value;
            }
        }

        public Color GradientEndColor
        {
            get
            {
                return this.ElPanel1.BackgroundStyle.GradientEndColor;
            }
            set
            {
                this.ElPanel1.BackgroundStyle.GradientEndColor = value;
            }
        }

        public Color GradientStartColor
        {
            get
            {
                return this.ElPanel1.BackgroundStyle.GradientStartColor;
            }
            set
            {
                this.ElPanel1.BackgroundStyle.GradientStartColor = value;
            }
        }

        public Color SolidBackColor
        {
            get
            {
                return this.ElPanel1.BackgroundStyle.SolidColor;
            }
            set
            {
                this.ElPanel1.BackgroundStyle.SolidColor = value;
            }
        }

        public Label lbl
        {
            get
            {
                return this.Label1;
            }
        }

        public LinkLabel llbl
        {
            get
            {
                return this.LinkLabel1;
            }
        }

        public bool PaintGradient
        {
            get
            {
                // Only the Gradient paint type reads as true, and setting false always selects
                // Solid.
                if (this.ElPanel1.BackgroundStyle.PaintType == Draterio.Windows.Forms.v1.Common.PaintTypes.Gradient)
                {
                    return true;
                }
                return false;
            }
            set
            {
                if (value)
                {
                    this.ElPanel1.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Gradient;
                }
                else
                {
                    this.ElPanel1.BackgroundStyle.PaintType = Draterio.Windows.Forms.v1.Common.PaintTypes.Solid;
                }
            }
        }

        public PictureBox pic
        {
            get
            {
                return this.PictureBox1;
            }
        }

        public Draterio.Windows.Forms.v1.EntryLib.ELPanel pnl
        {
            get
            {
                return this.ElPanel1;
            }
        }

        public Image PresenceImage
        {
            get
            {
                return this.PictureBox1.Image;
            }
            set
            {
                this.PictureBox1.Image = value;
            }
        }

        public bool UseLinkLabel
        {
            get
            {
                return this.LinkLabel1.Visible;
            }
            set
            {
                // Shows exactly one of the link label and the plain label. The getter reads only
                // the link label's visibility.
                this.LinkLabel1.Visible = value;
                this.Label1.Visible = !value;
            }
        }

        public PictureBox UserImage
        {
            get
            {
                return this.PictureBox2;
            }
        }

        public Label UserName
        {
            get
            {
                return this.Label2;
            }
        }

        private void ClickHandler(object sender, EventArgs e)
        {
            // Passes the child's event args on, but the sender seen by subscribers becomes this
            // control rather than the child that was clicked.
            base.OnClick(e);
        }

        private void DoubleClickHandler(object sender, EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        private void Label1_BackColorChanged(object sender, EventArgs e)
        {
            if (!updatingLabelBackColor)
            {
                updatingLabelBackColor = true;

                // Under a gradient the new color is not kept anywhere, because the label is still
                // reset to transparent below.
                if (this.ElPanel1.BackgroundStyle.PaintType == Draterio.Windows.Forms.v1.Common.PaintTypes.Solid)
                {
                    this.ElPanel1.BackgroundStyle.SolidColor = this.Label1.BackColor;
                    this.ElPanel1.BackColor = this.Label1.BackColor;
                }
                // This assignment fires BackColorChanged again, and the flag set above stops it
                // from recursing.
                this.Label1.BackColor = Color.Transparent;

                updatingLabelBackColor = false;
            }
        }

        private void LinkLabel1_BackColorChanged(object sender, EventArgs e)
        {
            if (!updatingLinkLabelBackColor)
            {
                updatingLinkLabelBackColor = true;

                if (this.ElPanel1.BackgroundStyle.PaintType == Draterio.Windows.Forms.v1.Common.PaintTypes.Solid)
                {
                    // Unlike the Label1 handler, only the solid color is updated here and
                    // ElPanel1.BackColor is left unchanged.
                    this.ElPanel1.BackgroundStyle.SolidColor = this.LinkLabel1.BackColor;
                }
                this.LinkLabel1.BackColor = Color.Transparent;

                updatingLinkLabelBackColor = false;
            }
        }

        private void LinkLabel1_Paint(object sender, PaintEventArgs e)
        {
        }

        private void LinkLabel1_EnabledChanged(object sender, EventArgs e)
        {

        }

        private void MouseDownHandler(object sender, MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }
    }
}
