/*
 * A transparent composite control that lays a picture, a label, a hidden link label, and a hidden
 * second picture and label over one panel that fills it. Click, double-click and mouse-down on the
 * panel, both pictures and both labels are raised again as this control's own events, so callers
 * can treat the whole thing as one surface. The link label is the exception, and its clicks are
 * not forwarded. A background colour given to Label1 or the link label is moved onto the panel and
 * the child is reset to transparent. Public properties expose the panel's solid and gradient
 * settings and the child controls themselves.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PresenceClient.My.Resources;
using PresenceCommon;
using TorvoTix.Controls;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace PresenceClient
{
	public class LabelEx : UserControl
	{
		// UserControl overrides dispose to clean up the component list.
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
				// Sits in finally so the base class still releases its resources even if disposing
				// the component container throws.
				base.Dispose(disposing);
			}
		}

		// Required by the Windows Form Designer
		private System.ComponentModel.IContainer components = null;

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			PictureBox1 = new PictureBox();
			Label1 = new Label();
			ElPanel1 = new Draterio.Windows.Forms.EntryLib.v1.ELPanel();
			PictureBox2 = new PictureBox();
			Label2 = new Label();
			LinkLabel1 = new LinkLabel();
			((ISupportInitialize)PictureBox1).BeginInit();
			((ISupportInitialize)ElPanel1).BeginInit();
			ElPanel1.SuspendLayout();
			((ISupportInitialize)PictureBox2).BeginInit();
			SuspendLayout();
			// 
			// PictureBox1
			// 
			PictureBox1.Anchor = AnchorStyles.Left;
			PictureBox1.BackColor = System.Drawing.Color.Transparent;
			PictureBox1.Location = new System.Drawing.Point(0, 44);
			PictureBox1.Margin = new Padding(2);
			PictureBox1.Name = "PictureBox1";
			PictureBox1.Size = new System.Drawing.Size(75, 41);
			PictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
			PictureBox1.TabIndex = 0;
			PictureBox1.TabStop = false;
			// 
			// Label1
			// 
			Label1.BackColor = System.Drawing.Color.Transparent;
			Label1.Location = new System.Drawing.Point(107, 57);
			Label1.Margin = new Padding(2, 0, 2, 0);
			Label1.Name = "Label1";
			Label1.Size = new System.Drawing.Size(38, 14);
			Label1.TabIndex = 1;
			Label1.Text = "Label1";
			// 
			// ElPanel1
			// 
			ElPanel1.BackgroundStyle.GradientAngle = 45f;
			ElPanel1.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			ElPanel1.BackgroundStyle.SolidColor = System.Drawing.Color.Transparent;
			ElPanel1.Controls.Add(PictureBox2);
			ElPanel1.Controls.Add(Label2);
			ElPanel1.Controls.Add(LinkLabel1);
			ElPanel1.Controls.Add(Label1);
			ElPanel1.Controls.Add(PictureBox1);
			ElPanel1.Dock = DockStyle.Fill;
			ElPanel1.Location = new System.Drawing.Point(0, 0);
			ElPanel1.Name = "ElPanel1";
			ElPanel1.Size = new System.Drawing.Size(230, 121);
			ElPanel1.TabIndex = 2;
			ElPanel1.VisualStyle = Draterio.Windows.Forms.EntryLib.v1.ControlVisualStyles.Standard;
			// 
			// PictureBox2
			// 
			PictureBox2.BackColor = System.Drawing.Color.Transparent;
			PictureBox2.Location = new System.Drawing.Point(133, 2);
			PictureBox2.Margin = new Padding(2);
			PictureBox2.Name = "PictureBox2";
			PictureBox2.Size = new System.Drawing.Size(75, 41);
			PictureBox2.SizeMode = PictureBoxSizeMode.CenterImage;
			PictureBox2.TabIndex = 4;
			PictureBox2.TabStop = false;
			PictureBox2.Visible = false;
			// 
			// Label2
			// 
			Label2.BackColor = System.Drawing.Color.Transparent;
			Label2.Location = new System.Drawing.Point(22, 10);
			Label2.Margin = new Padding(2, 0, 2, 0);
			Label2.Name = "Label2";
			Label2.Size = new System.Drawing.Size(38, 14);
			Label2.TabIndex = 3;
			Label2.Text = "Label2";
			Label2.Visible = false;
			// 
			// LinkLabel1
			// 
			LinkLabel1.BackColor = System.Drawing.Color.Transparent;
			LinkLabel1.LinkArea = new LinkArea(0, 0);
			LinkLabel1.LinkBehavior = LinkBehavior.NeverUnderline;
			LinkLabel1.LinkColor = System.Drawing.Color.Black;
			LinkLabel1.Location = new System.Drawing.Point(2, 98);
			LinkLabel1.Margin = new Padding(2, 0, 2, 0);
			LinkLabel1.Name = "LinkLabel1";
			LinkLabel1.Size = new System.Drawing.Size(100, 23);
			LinkLabel1.TabIndex = 2;
			LinkLabel1.Text = "LinkLabel1";
			LinkLabel1.Visible = false;
			// 
			// LabelEx
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = System.Drawing.Color.Transparent;
			Controls.Add(ElPanel1);
			Margin = new Padding(2);
			Name = "LabelEx";
			Size = new System.Drawing.Size(230, 121);
			((ISupportInitialize)PictureBox1).EndInit();
			((ISupportInitialize)ElPanel1).EndInit();
			ElPanel1.ResumeLayout(false);
			((ISupportInitialize)PictureBox2).EndInit();
			ResumeLayout(false);
		}

		internal virtual PictureBox PictureBox1
		{
			get { return _PictureBox1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// Detaches from the previous control before attaching to the new one, so each
				// child forwards its events to this control at most once. Assigning null only
				// detaches.
				MouseEventHandler mouseDownHandler = MouseDownHandler;
				EventHandler doubleClickHandler = DoubleClickHandler;
				EventHandler clickHandler = ClickHandler;
				if (_PictureBox1 != null)
				{
					_PictureBox1.MouseDown -= mouseDownHandler;
					_PictureBox1.DoubleClick -= doubleClickHandler;
					_PictureBox1.Click -= clickHandler;
				}

				_PictureBox1 = value;
				if (_PictureBox1 != null)
				{
					_PictureBox1.MouseDown += mouseDownHandler;
					_PictureBox1.DoubleClick += doubleClickHandler;
					_PictureBox1.Click += clickHandler;
				}
			}
		}

		internal virtual Label Label1
		{
			get { return _Label1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				MouseEventHandler mouseDownHandler = MouseDownHandler;
				// Label1 also watches BackColorChanged, so a colour set on the label is moved to
				// the panel behind it.
				EventHandler Label1_BackColorChangedHandler = Label1_BackColorChanged;
				EventHandler doubleClickHandler = DoubleClickHandler;
				EventHandler clickHandler = ClickHandler;
				if (_Label1 != null)
				{
					_Label1.MouseDown -= mouseDownHandler;
					_Label1.BackColorChanged -= Label1_BackColorChangedHandler;
					_Label1.DoubleClick -= doubleClickHandler;
					_Label1.Click -= clickHandler;
				}

				_Label1 = value;
				if (_Label1 != null)
				{
					_Label1.MouseDown += mouseDownHandler;
					_Label1.BackColorChanged += Label1_BackColorChangedHandler;
					_Label1.DoubleClick += doubleClickHandler;
					_Label1.Click += clickHandler;
				}
			}
		}

		internal virtual Draterio.Windows.Forms.EntryLib.v1.ELPanel ElPanel1
		{
			get { return _ElPanel1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				MouseEventHandler mouseDownHandler = MouseDownHandler;
				EventHandler doubleClickHandler = DoubleClickHandler;
				EventHandler clickHandler = ClickHandler;
				if (_ElPanel1 != null)
				{
					_ElPanel1.MouseDown -= mouseDownHandler;
					_ElPanel1.DoubleClick -= doubleClickHandler;
					_ElPanel1.Click -= clickHandler;
				}

				_ElPanel1 = value;
				if (_ElPanel1 != null)
				{
					_ElPanel1.MouseDown += mouseDownHandler;
					_ElPanel1.DoubleClick += doubleClickHandler;
					_ElPanel1.Click += clickHandler;
				}
			}
		}

		internal virtual LinkLabel LinkLabel1
		{
			get { return _LinkLabel1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// Only enabled, paint and back-colour changes are hooked here, so clicks on the
				// link label never reach this control's Click or MouseDown.
				EventHandler LinkLabel1_EnabledChangedHandler = LinkLabel1_EnabledChanged;
				PaintEventHandler LinkLabel1_PaintHandler = LinkLabel1_Paint;
				EventHandler LinkLabel1_BackColorChangedHandler = LinkLabel1_BackColorChanged;
				if (_LinkLabel1 != null)
				{
					_LinkLabel1.EnabledChanged -= LinkLabel1_EnabledChangedHandler;
					_LinkLabel1.Paint -= LinkLabel1_PaintHandler;
					_LinkLabel1.BackColorChanged -= LinkLabel1_BackColorChangedHandler;
				}

				_LinkLabel1 = value;
				if (_LinkLabel1 != null)
				{
					_LinkLabel1.EnabledChanged += LinkLabel1_EnabledChangedHandler;
					_LinkLabel1.Paint += LinkLabel1_PaintHandler;
					_LinkLabel1.BackColorChanged += LinkLabel1_BackColorChangedHandler;
				}
			}
		}

		internal virtual PictureBox PictureBox2
		{
			get { return _PictureBox2; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				MouseEventHandler mouseDownHandler = MouseDownHandler;
				EventHandler doubleClickHandler = DoubleClickHandler;
				EventHandler clickHandler = ClickHandler;
				if (_PictureBox2 != null)
				{
					_PictureBox2.MouseDown -= mouseDownHandler;
					_PictureBox2.DoubleClick -= doubleClickHandler;
					_PictureBox2.Click -= clickHandler;
				}

				_PictureBox2 = value;
				if (_PictureBox2 != null)
				{
					_PictureBox2.MouseDown += mouseDownHandler;
					_PictureBox2.DoubleClick += doubleClickHandler;
					_PictureBox2.Click += clickHandler;
				}
			}
		}

		internal virtual Label Label2
		{
			get { return _Label2; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				MouseEventHandler mouseDownHandler = MouseDownHandler;
				EventHandler doubleClickHandler = DoubleClickHandler;
				EventHandler clickHandler = ClickHandler;
				if (_Label2 != null)
				{
					_Label2.MouseDown -= mouseDownHandler;
					_Label2.DoubleClick -= doubleClickHandler;
					_Label2.Click -= clickHandler;
				}

				_Label2 = value;
				if (_Label2 != null)
				{
					_Label2.MouseDown += mouseDownHandler;
					_Label2.DoubleClick += doubleClickHandler;
					_Label2.Click += clickHandler;
				}
			}
		}

		#region Fields

		private bool _newUI;
		private int x;
		private ImageWiper iw;
		private ImageAnimatorEx gifHandler;

		#endregion

		#region Properties

		public int GradientAngle
		{
			// The panel stores the angle as a float, and the getter rounds it with Math.Round's
			// round-half-to-even. For example, 44.5 reads as 44 and 45.5 reads as 46.
			get { return (int)(Math.Round(ElPanel1.BackgroundStyle.GradientAngle)); }
			set { ElPanel1.BackgroundStyle.GradientAngle = value; }
		}

		public Color GradientEndColor
		{
			get { return ElPanel1.BackgroundStyle.GradientEndColor; }
			set { ElPanel1.BackgroundStyle.GradientEndColor = value; }
		}

		public Color GradientStartColor
		{
			get { return ElPanel1.BackgroundStyle.GradientStartColor; }
			set { ElPanel1.BackgroundStyle.GradientStartColor = value; }
		}

		public Color SolidBackColor
		{
			get { return ElPanel1.BackgroundStyle.SolidColor; }
			set { ElPanel1.BackgroundStyle.SolidColor = value; }
		}

		public Label lbl
		{
			get { return Label1; }
		}

		public LinkLabel llbl
		{
			get { return LinkLabel1; }
		}

		/// <summary>
		/// Only linear gradients count as true. Any other paint type reads as false, and setting
		/// false always switches to a solid colour.
		/// </summary>
		public bool PaintGradient
		{
			get
			{
				if (ElPanel1.BackgroundStyle.PaintType == Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient)
					return true;
				else
				{
					return false;
				}
			}
			set
			{
				if (value)
					ElPanel1.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.LinearGradient;
				else
				{
					ElPanel1.BackgroundStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
				}
			}
		}

		public PictureBox pic { get { return PictureBox1; } }
		public Draterio.Windows.Forms.EntryLib.v1.ELPanel pnl { get { return ElPanel1; } }

		public Image PresenceImage
		{
			get { return PictureBox1.Image; }
			set { PictureBox1.Image = value; }
		}

		/// <summary>
		/// Toggles both children so exactly one of Label1 and LinkLabel1 is visible. The getter
		/// reads LinkLabel1.Visible, which in WinForms also reports false while this control or its
		/// parent is hidden, so it can read false right after being set true.
		/// </summary>
		public bool UseLinkLabel
		{
			get { return LinkLabel1.Visible; }
			set
			{
				LinkLabel1.Visible = value;
				Label1.Visible = !(value);
			}
		}

		public PictureBox UserImage { get { return PictureBox2; } }

		public Label UserName { get { return Label2; } }
		#endregion

		/// <summary>
		/// InitializeComponent assigns every child through its property setter, and that is what
		/// wires the forwarding handlers. Label2 is cleared afterwards so the designer's
		/// placeholder text never appears.
		/// </summary>
		public LabelEx()
		{
			_newUI = false;
			iw = null;
			gifHandler = null;
			InitializeComponent();
			Label2.Text = String.Empty;
		}

		/// <summary>
		/// These backing fields must only be assigned through their properties. Writing a field
		/// directly would skip moving the event handlers to the new control.
		/// </summary>
		[AccessedThroughProperty("PictureBox1")]
		private PictureBox _PictureBox1;
		[AccessedThroughProperty("Label1")]
		private Label _Label1;
		[AccessedThroughProperty("ElPanel1")]
		private Draterio.Windows.Forms.EntryLib.v1.ELPanel _ElPanel1;

		[AccessedThroughProperty("LinkLabel1")]
		private LinkLabel _LinkLabel1;
		[AccessedThroughProperty("PictureBox2")]
		private PictureBox _PictureBox2;
		[AccessedThroughProperty("Label2")]
		private Label _Label2;

		/// <summary>
		/// The child that was clicked is dropped as sender. Subscribers to this control's Click see
		/// the LabelEx raise it, with the original event args.
		/// </summary>
		private void ClickHandler(object sender, EventArgs e)
		{
			OnClick(e);
		}

		private void DoubleClickHandler(object sender, EventArgs e)
		{
			OnDoubleClick(e);
		}

		/// <summary>
		/// Re-entry guard: resetting Label1.BackColor to Transparent inside the handler raises
		/// BackColorChanged again, and this flag turns that nested call into a no-op.
		/// </summary>
		private bool b;
		/// <summary>
		/// Take lbl.BackColor = Red with a solid paint type: the panel's solid colour and its own
		/// BackColor both become Red, and the label returns to Transparent. With a gradient paint
		/// type the colour is discarded, but the label is still reset to Transparent.
		/// </summary>
		private void Label1_BackColorChanged(object sender, EventArgs e)
		{
			if (!b)
			{
				b = true;
				if (ElPanel1.BackgroundStyle.PaintType == Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid)
				{
					ElPanel1.BackgroundStyle.SolidColor = Label1.BackColor;
					ElPanel1.BackColor = Label1.BackColor; // So that the rounded corners show
				}

				Label1.BackColor = Color.Transparent;
				b = false;
			}
		}

		/// <summary>
		/// Same re-entry guard as b, used for the link label's colour reset.
		/// </summary>
		private bool c;
		/// <summary>
		/// Unlike the Label1 handler, this one only updates the panel's solid colour and leaves the
		/// panel's own BackColor unchanged.
		/// </summary>
		private void LinkLabel1_BackColorChanged(object sender, EventArgs e)
		{
			if (!c)
			{
				c = true;
				if (ElPanel1.BackgroundStyle.PaintType == Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid) ElPanel1.BackgroundStyle.SolidColor = LinkLabel1.BackColor;
				LinkLabel1.BackColor = Color.Transparent;
				c = false;
			}
		}

		private void LinkLabel1_Paint(object sender, PaintEventArgs e)
		{
		}

		private void LinkLabel1_EnabledChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The args are passed through as they are, so the mouse position stays relative to the
		/// child that was pressed, not to this control.
		/// </summary>
		private void MouseDownHandler(object sender, MouseEventArgs e)
		{
			OnMouseDown(e);
		}
	}
}
