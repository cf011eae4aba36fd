/*
 * Draws a rounded container panel with an optional caption tab, and decides for each mouse event
 * whether it falls on the caption or on the body. Each background paint rebuilds the body and
 * caption outlines and paints their backgrounds into cached off-screen bitmaps. It then clips
 * those bitmaps to the outlines and copies the results onto the control. The mouse handlers
 * hit-test against the outlines the last paint left behind, so cursor changes and clicks depend on
 * a paint having run. The caption's alignment sets both its horizontal position and how far down
 * the body starts.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Design;

#endregion


namespace Draterio.Windows.Forms.EntryLib.v1 
{
	#region ELGroupBox Control

	
	/// <summary>
	/// ELGroupBox represents a container class, with all the properties and methods that are part of Container class,
	/// plus extra functionality, such as Caption with different styles and more.
	/// </summary>
	[Designer(typeof(ELGroupBoxDesigner))]
	[ToolboxBitmap(typeof(ELGroupBox), "ELGroupBox.ico")]
	[DefaultBindingPropertyAttribute("Text")]
	[LicenseProvider(typeof(EntryLibLicenseProvider))]
	[ToolboxItem(true)]
	public class ELGroupBox : ELControlBase 
	{
		#region Declarations

		/// <summary>
		/// Raised instead of Click when a click lands inside a visible caption's outline; see
		/// OnClick.
		/// </summary>
		[Category("Action")]
		[Description("Occurs whenever the Caption part of the GroupBox is clicked.")]
		public event EventHandler CaptionClick;

		/// <summary>
		/// Style objects that back the public appearance properties; each is linked back to this
		/// control through its Parent property, in the constructor and whenever a setter replaces
		/// it.
		/// </summary>
		protected PaintStyle PBackgroundStyle=new PaintStyle();
		protected Common.BorderStyle PBorderStyle=new Common.BorderStyle();
		protected BackgroundImageStyle PBackgroundImageStyle=new BackgroundImageStyle();
		protected GroupBoxCaptionStyle PCaptionStyle=new GroupBoxCaptionStyle();

		protected Office2003Schemes POffice2003Scheme=Office2003Schemes.ButtonBar;
		protected ControlVisualStyles PVisualStyle=ControlVisualStyles.Office2003;
		/// <summary>
		/// Cursor shown over the body; base.Cursor is switched away from it while the pointer is
		/// over the caption or outside the body outline.
		/// </summary>
		protected Cursor PCursor=Cursors.Default;

		System.ComponentModel.IContainer components=null;
		/// <summary>
		/// Body outline in body-local coordinates, whose origin is the top of the body rather than
		/// the top of the control; rebuilt on every background paint and read by the mouse
		/// handlers.
		/// </summary>
		GraphicsPath MyGraphicsPath=new GraphicsPath();
		/// <summary>
		/// Caption outline with its origin at the caption's top-left corner; rebuilt only when a
		/// paint's clip area touches the caption.
		/// </summary>
		GraphicsPath MyCaptionGraphicsPath=new GraphicsPath();
		/// <summary>
		/// Off-screen buffers in pairs, each one pixel larger than its area: the first holds the
		/// unclipped background, the second the result clipped to the outline with the border. They
		/// start at 1x1 and are replaced on the first paint.
		/// </summary>
		Bitmap MyBitmap=new Bitmap(1, 1);
		Bitmap MyBitmap2=new Bitmap(1, 1);
		Bitmap MyCaptionBitmap=new Bitmap(1, 1);
		Bitmap MyCaptionBitmap2=new Bitmap(1, 1);
		/// <summary>
		/// Cursor to restore when the pointer is outside both outlines; captured on mouse enter.
		/// </summary>
		Cursor MyOldCursor=Cursors.Default;

		#endregion
	
		#region Constructor

		public ELGroupBox()
		{
			InitializeComponent();

			// The license check runs only when the constructor is called from another assembly;
			// construction from inside this library skips it.
			if(Assembly.GetCallingAssembly()!=typeof(ELGroupBox).Assembly)
				EntryLibLicenseProvider.CheckLicense(typeof(ELGroupBox), this);

			// Marks the control as a container for child controls and keeps it out of focus
			// selection.
			SetStyle(ControlStyles.ContainerControl, true);
			SetStyle(ControlStyles.Selectable, false);

			PBackgroundStyle.Parent=this;
			PBorderStyle.Parent=this;
			PBackgroundImageStyle.Parent=this;
			PCaptionStyle.Parent=this;
			PBackgroundStyle.GradientAngle=45;
			PBorderStyle.BorderShape.BottomLeft=BorderShapes.Round;
			PBorderStyle.BorderShape.BottomRight=BorderShapes.Round;
			PBorderStyle.BorderShape.TopLeft=BorderShapes.Round;
			PBorderStyle.BorderShape.TopRight=BorderShapes.Round;
			PCaptionStyle.TextStyle.Font=new Font(PCaptionStyle.TextStyle.Font, FontStyle.Bold);
			PCaptionStyle.TextStyle.ForeColor=SystemColors.Window;
			PCaptionStyle.TextStyle.BackColor=SystemColors.ControlText;
			PCaptionStyle.TextStyle.TextType=TextTypes.BlockShadow;
			PCaptionStyle.TextStyle.TextAlign=ContentAlignment.MiddleCenter;
			PCaptionStyle.BorderStyle.BorderType=BorderTypes.None;
			PCaptionStyle.BorderStyle.BorderShape.BottomLeft=BorderShapes.Circle;
			PCaptionStyle.BorderStyle.BorderShape.BottomRight=BorderShapes.Circle;
			PCaptionStyle.BorderStyle.BorderShape.TopLeft=BorderShapes.Circle;
			PCaptionStyle.BorderStyle.BorderShape.TopRight=BorderShapes.Circle;
			PCaptionStyle.BackgroundStyle.SolidColor=SystemColors.ActiveCaption;
			PCaptionStyle.BackgroundStyle.PaintType=PaintTypes.Solid;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Releases the cached paths, buffers and component container only when disposing is true,
		/// then lets the base class release its own resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(MyGraphicsPath!=null)
					MyGraphicsPath.Dispose();
				if(MyCaptionGraphicsPath!=null)
					MyCaptionGraphicsPath.Dispose();
				if(MyBitmap!=null)
					MyBitmap.Dispose();
				if(MyBitmap2!=null)
					MyBitmap2.Dispose();
				if(MyCaptionBitmap!=null)
					MyCaptionBitmap.Dispose();
				if(MyCaptionBitmap2!=null)
					MyCaptionBitmap2.Dispose();
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#region Properties

		/// <summary>
		/// Maps the inherited layout onto the background image style: Center gives normal size
		/// aligned middle-center, None gives normal size with the alignment left as it was, Stretch
		/// and Zoom both stretch, and Tile tiles. The base value is stored too, so the getter
		/// returns what was set.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout=value;
				switch(value)
				{
					case ImageLayout.Center:
						PBackgroundImageStyle.SizeMode=SizeMode.Normal;
						PBackgroundImageStyle.ImageAlign=ContentAlignment.MiddleCenter;
						break;
					case ImageLayout.None:
						PBackgroundImageStyle.SizeMode=SizeMode.Normal;
						break;
					case ImageLayout.Stretch:
					case ImageLayout.Zoom:
						PBackgroundImageStyle.SizeMode=SizeMode.Stretch;
						break;
					case ImageLayout.Tile:
						PBackgroundImageStyle.SizeMode=SizeMode.Tile;
						break;
				}
			}
		}

		/// <summary>
		/// The getter always returns Transparent, whatever was set; the setter writes the
		/// background style's solid color and leaves the base BackColor unchanged.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color BackColor
		{
			get
			{
				return Color.Transparent;
			}
			set
			{
				PBackgroundStyle.SolidColor=value;
			}
		}

		/// <summary>
		/// The text is the caption text, held in the caption's text style rather than in the base
		/// control, and is not serialized through this property.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Text
		{
			get
			{
				return PCaptionStyle.TextStyle.Text;
			}
			set
			{
				PCaptionStyle.TextStyle.Text=value;
			}
		}

		/// <summary>
		/// Reads and writes the background image style's image, not the base BackgroundImage.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Image BackgroundImage
		{
			get
			{
				return PBackgroundImageStyle.Image;
			}
			set
			{
				PBackgroundImageStyle.Image=value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font=value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor=value;
			}
		}

		/// <summary>
		/// The getter returns the stored body cursor, which can differ from base.Cursor while the
		/// mouse handlers have swapped it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new Cursor Cursor
		{
			get
			{
				return PCursor;
			}
			set
			{
				PCursor=value;
				base.Cursor=value;
			}
		}

		/// <summary>
		/// This setter and the next three expect a non-null style, since Parent is set on it at
		/// once, and then call Refresh so the control repaints immediately.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the BackgroundStyle of the control.")]
		public PaintStyle BackgroundStyle
		{
			get
			{
				return PBackgroundStyle;
			}
			set
			{
				PBackgroundStyle=value;
				PBackgroundStyle.Parent=this;
				Refresh();
			}
		}

		[Category("Appearance")]
		[Description("Indicates the BorderStyle of the control.")]
		public Common.BorderStyle BorderStyle
		{
			get
			{
				return PBorderStyle;
			}
			set
			{
				PBorderStyle=value;
				PBorderStyle.Parent=this;
				Refresh();
			}
		}

		[Category("Appearance")]
		[Description("Indicates the BackgroundImageStyle of the control.")]
		public BackgroundImageStyle BackgroundImageStyle
		{
			get
			{
				return PBackgroundImageStyle;
			}
			set
			{
				PBackgroundImageStyle=value;
				PBackgroundImageStyle.Parent=this;
				Refresh();
			}
		}

		[Category("Appearance")]
		[Description("Indicates the CaptionStyle of the control.")]
		public GroupBoxCaptionStyle CaptionStyle
		{
			get
			{
				return PCaptionStyle;
			}
			set
			{
				PCaptionStyle=value;
				PCaptionStyle.Parent=this;
				Refresh();
			}
		}

		[Category("Appearance")]
		[Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.")]
		[DefaultValue(Office2003Schemes.ButtonBar)]
		public Office2003Schemes Office2003Scheme
		{
			get
			{
				return POffice2003Scheme;
			}
			set
			{
				POffice2003Scheme=value;
				DoRefresh();
			}
		}

		[Category("Appearance")]
		[Description("Indicates the VisualStyle of the Control.")]
		[DefaultValue(ControlVisualStyles.Office2003)]
		public ControlVisualStyles VisualStyle
		{
			get
			{
				return PVisualStyle;
			}
			set
			{
				PVisualStyle=value;
				DoRefresh();
			}
		}

		/// <summary>
		/// Looks only at direct children, not at radio buttons nested inside other containers.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true)]
		[Description("Represents the value of the checked ELRadioButton control inside this container.")]
		[DefaultValue(null)]
		public object RadioGroupValue
		{
			// Returns the CheckedValue of the first checked radio button in child order, or null
			// when none is checked.
			get
			{
				object result=null;

				foreach(Control currentControl in Controls)
				{
					if(currentControl is ELRadioButton && ((ELRadioButton)currentControl).Checked)
					{
						result=((ELRadioButton)currentControl).CheckedValue;
						break;
					}
				}
				return result;
			}
			// Walks the radio buttons in child order. The first one whose CheckedValue equals the
			// new value is checked and the walk stops there; checked buttons met before it are
			// unchecked. Example: with children A=1 (checked), B=2 and C=3, setting 2 unchecks A,
			// checks B and never reaches C. A value that matches nothing unchecks every checked
			// button.
			set
			{
				foreach(Control currentControl in Controls)
				{
					if(currentControl is ELRadioButton)
					{
						// Equals is called on the button's value, so buttons with a null
						// CheckedValue never match and are only unchecked.
						if(((ELRadioButton)currentControl).CheckedValue!=null)
						{
							if(((ELRadioButton)currentControl).CheckedValue.Equals(value))
							{
								((ELRadioButton)currentControl).Checked=true;
								break;
							}
							else if(((ELRadioButton)currentControl).Checked)
							{
								((ELRadioButton)currentControl).Checked=false;
							}
						}
						else if(((ELRadioButton)currentControl).Checked)
						{
							((ELRadioButton)currentControl).Checked=false;
						}
					}
				}
			}
		}

		#endregion

		#region Control Methods

		/// <summary>
		/// Remembers the cursor in effect outside this control, the parent's if there is one, so
		/// OnMouseMove can restore it over areas outside both outlines, such as cut-off rounded
		/// corners.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			if(Parent!=null)
				MyOldCursor=Parent.Cursor;
			else
				MyOldCursor=base.Cursor;
		}

		/// <summary>
		/// Picks the cursor on every move: the caption cursor over a visible caption, the body
		/// cursor inside the body outline, otherwise the remembered outer cursor. Before the first
		/// paint both outlines are empty, so the outer cursor is used.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			int newCaptionHeight=GetCaptionHeight();

			// The caption path is built at the origin, so the point is shifted to the drawn caption
			// first. The body path is shifted by the caption height because the body is drawn that
			// far down. The caption is tested first.
			if(MyCaptionGraphicsPath.IsVisible(e.X-GetCaptionX(), e.Y-PCaptionStyle.PositionIndent.Y) && PCaptionStyle.Visible)
				base.Cursor=PCaptionStyle.Cursor;
			else if(MyGraphicsPath.IsVisible(e.X, e.Y-newCaptionHeight))
				base.Cursor=PCursor;
			else
				base.Cursor=MyOldCursor;
		}

		/// <summary>
		/// Raises CaptionClick for clicks inside a visible caption, and the normal Click only
		/// inside the body outline; clicks in neither, such as in rounded-off corners, raise
		/// nothing. The point comes from the screen cursor converted to client coordinates, shifted
		/// as in OnMouseMove.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			int newCaptionHeight=GetCaptionHeight();
			Point currentPoint=PointToClient(Cursor.Position);

			if(MyCaptionGraphicsPath.IsVisible(currentPoint.X-GetCaptionX(), currentPoint.Y-PCaptionStyle.PositionIndent.Y) && PCaptionStyle.Visible)
				OnCaptionClick(e);
			else if(MyGraphicsPath.IsVisible(currentPoint.X, currentPoint.Y-newCaptionHeight))
				base.OnClick (e);
		}

		/// <summary>
		/// Paints the body first and the caption second, so the caption lies on top where the two
		/// overlap.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground (pevent);
			int newCaptionHeight=GetCaptionHeight();

			MyGraphicsPath.Reset();
			// The body fills the control below captionHeight; when the caption is as tall as the
			// control or taller, no body is drawn and its outline stays empty.
			if(Height-newCaptionHeight>0)
			{
				// squareSize bounds the corner shapes: the smallest of the width, the body height
				// and, for a visible caption, both caption dimensions. Example: a 200x150 control
				// with a 100x24 top caption has captionHeight 23, body height 127 and squareSize
				// min(200,127,100,24)=24.
				int squareSize=Width;
				if(Height-newCaptionHeight<squareSize)
					squareSize=Height-newCaptionHeight;
				if(PCaptionStyle.Visible)
				{
					if(PCaptionStyle.Size.Width<squareSize)
						squareSize=PCaptionStyle.Size.Width;
					if(PCaptionStyle.Size.Height<squareSize)
						squareSize=PCaptionStyle.Size.Height;
				}
				Rectangle contentRectangle=PBorderStyle.GetInnerRectangle(new Rectangle(0, 0, Width, Height-newCaptionHeight), new Rectangle(0, 0, squareSize, squareSize));

				bool newBitmap=false;
				// The buffers are one pixel wider and taller than the body, 201x128 in the
				// example, and are recreated only when that size changes; reused buffers are
				// cleared to transparent first.
				if(MyBitmap.Size.Width!=Width+1 || MyBitmap.Size.Height!=Height+1-newCaptionHeight)
				{
					MyBitmap.Dispose();
					MyBitmap2.Dispose();
					
					MyBitmap=new Bitmap(Width+1, Height+1-newCaptionHeight);
					MyBitmap2=new Bitmap(Width+1, Height+1-newCaptionHeight);
					newBitmap=true;
				}
				Graphics g=Graphics.FromImage(MyBitmap);
				Graphics g2=Graphics.FromImage(MyBitmap2);

				if(!newBitmap)
				{
					g.Clear(Color.Transparent);
					g2.Clear(Color.Transparent);
				}

				if(MyGraphicsPath!=null)
					MyGraphicsPath.Dispose();
				// The outline is rebuilt at the current size on each paint, so hit tests in
				// OnMouseMove and OnClick match what is drawn.
				MyGraphicsPath=PBorderStyle.GetGraphicsPath(new Rectangle(0, 0, Width, Height-newCaptionHeight), new Rectangle(0, 0, squareSize, squareSize));

				// The Office2003 scheme painter is used only when the visual style asks for it and
				// the background is not transparent; otherwise the style's own painter runs.
				if(PVisualStyle==ControlVisualStyles.Office2003 && PBackgroundStyle.PaintType!=PaintTypes.Transparent)
					PBackgroundStyle.PaintOffice2003(g, new Rectangle(0, 0, Width, Height-newCaptionHeight), POffice2003Scheme, ControlStates.Default);
				else
					PBackgroundStyle.Paint(g, new Rectangle(0, 0, Width, Height-newCaptionHeight));

				PBackgroundImageStyle.Paint(g, contentRectangle, RightToLeft, contentRectangle);

				// Two-stage clipping: the background and image in MyBitmap become a texture that
				// fills only the outline in MyBitmap2, so nothing shows outside the rounded shape.
				// The border is drawn over that, and the result is copied down by captionHeight.
				TextureBrush backgroundBrush=new TextureBrush(MyBitmap);

				g2.FillPath(backgroundBrush, MyGraphicsPath);
				PBorderStyle.Paint(g2, new Rectangle(0, 0, Width, Height-newCaptionHeight), new Rectangle(0, 0, squareSize, squareSize), backgroundBrush, PVisualStyle==ControlVisualStyles.Office2003, Office2003BorderColors.MenuBorder);

				pevent.Graphics.DrawImageUnscaled(MyBitmap2, 0, newCaptionHeight);

				g.Dispose();
				g2.Dispose();
				backgroundBrush.Dispose();
			}

			// Computed even when the body was skipped, because the caption is drawn on its own.
			int captionX=GetCaptionX();

			// The caption is redrawn only when the clip rectangle touches its area, which is one
			// pixel larger than its size to match its buffer; otherwise the outline from the last
			// paint is kept for hit testing.
			if(PCaptionStyle.Visible && pevent.ClipRectangle.IntersectsWith(new Rectangle(captionX, PCaptionStyle.PositionIndent.Y, PCaptionStyle.Size.Width+1, PCaptionStyle.Size.Height+1)))
			{
				// Caption content goes inside the caption border's inner rectangle, while the
				// background and outline use the full caption size at origin 0,0.
				Rectangle innerRectangle=PCaptionStyle.BorderStyle.GetInnerRectangle(new Rectangle(0, 0, PCaptionStyle.Size.Width, PCaptionStyle.Size.Height));

				MyCaptionGraphicsPath.Reset();

				bool newCaptionBitmap=false;
				if(MyCaptionBitmap.Size.Width!=PCaptionStyle.Size.Width+1 || MyCaptionBitmap.Size.Height!=PCaptionStyle.Size.Height+1)
				{
					MyCaptionBitmap.Dispose();
					MyCaptionBitmap2.Dispose();
					
					MyCaptionBitmap=new Bitmap(PCaptionStyle.Size.Width+1, PCaptionStyle.Size.Height+1);
					MyCaptionBitmap2=new Bitmap(PCaptionStyle.Size.Width+1, PCaptionStyle.Size.Height+1);
					newCaptionBitmap=true;
				}
				Graphics captionGraphics=Graphics.FromImage(MyCaptionBitmap);
				Graphics captionGraphics2=Graphics.FromImage(MyCaptionBitmap2);

				if(!newCaptionBitmap)
				{
					captionGraphics.Clear(Color.Transparent);
					captionGraphics2.Clear(Color.Transparent);
				}

				captionGraphics.FillRectangle(Brushes.Transparent, 0, 0, MyCaptionBitmap.Size.Width, MyCaptionBitmap.Size.Height);
				captionGraphics2.FillRectangle(Brushes.Transparent, 0, 0, MyCaptionBitmap2.Size.Width, MyCaptionBitmap2.Size.Height);

				if(MyCaptionGraphicsPath!=null)
					MyCaptionGraphicsPath.Dispose();
				MyCaptionGraphicsPath=PCaptionStyle.BorderStyle.GetGraphicsPath(new Rectangle(0, 0, PCaptionStyle.Size.Width, PCaptionStyle.Size.Height));

				// The caption follows the same steps as the body, with its own visual style and
				// scheme choosing the background painter. It is layered as background, background
				// image, foreground image and then text, each later layer on top.
				if(PCaptionStyle.VisualStyle==ControlVisualStyles.Office2003 && PCaptionStyle.BackgroundStyle.PaintType!=PaintTypes.Transparent)
					PCaptionStyle.BackgroundStyle.PaintOffice2003(captionGraphics, new Rectangle(0, 0, PCaptionStyle.Size.Width, PCaptionStyle.Size.Height), PCaptionStyle.Office2003Scheme, ControlStates.Default);
				else
					PCaptionStyle.BackgroundStyle.Paint(captionGraphics, new Rectangle(0, 0, PCaptionStyle.Size.Width, PCaptionStyle.Size.Height));

				PCaptionStyle.BackgroundImageStyle.Paint(captionGraphics, innerRectangle, RightToLeft, innerRectangle);
				PCaptionStyle.ForegroundImageStyle.Paint(captionGraphics, innerRectangle, RightToLeft);
				PCaptionStyle.TextStyle.Paint(captionGraphics, innerRectangle, RightToLeft);

				TextureBrush backgroundBrush=new TextureBrush(MyCaptionBitmap);

				captionGraphics2.FillPath(backgroundBrush, MyCaptionGraphicsPath);
				PCaptionStyle.BorderStyle.Paint(captionGraphics2, new Rectangle(0, 0, PCaptionStyle.Size.Width, PCaptionStyle.Size.Height), backgroundBrush, PVisualStyle==ControlVisualStyles.Office2003, Office2003BorderColors.MenuBorder);

				// The caption is placed at captionX horizontally and at the indent's Y vertically,
				// independent of captionHeight.
				pevent.Graphics.DrawImageUnscaled(MyCaptionBitmap2, captionX, PCaptionStyle.PositionIndent.Y);

				captionGraphics.Dispose();
				captionGraphics2.Dispose();
				backgroundBrush.Dispose();
			}
		}

		/// <summary>
		/// Regenerates the cached bitmaps of both background image styles before the base handler
		/// runs.
		/// </summary>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			PBackgroundImageStyle.RefreshBitmap();
			PCaptionStyle.BackgroundImageStyle.RefreshBitmap();
			base.OnSystemColorsChanged(e);
		}

		#endregion

		#region Event methods

		/// <summary>
		/// Raises CaptionClick for any subscribers and does nothing when there are none.
		/// </summary>
		protected void OnCaptionClick(EventArgs e)
		{
			if(CaptionClick!=null)
				CaptionClick(this, e);
		}

		#endregion

		#region Miscellaneous methods

		/// <summary>
		/// Returns the caption's left edge after mirroring the alignment for right-to-left layout.
		/// Left alignments use the indent X. Center ignores the indent, e.g. (200-100)/2=50. Right
		/// subtracts the caption width and the indent, e.g. 200-100-5=95. A caption wider than the
		/// control gives a negative X for center and right.
		/// </summary>
		int GetCaptionX()
		{
			switch(RtlTranslateAlignment(PCaptionStyle.Align))
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					return PCaptionStyle.PositionIndent.X;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					return (Width-PCaptionStyle.Size.Width)/2;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					return Width-PCaptionStyle.Size.Width-PCaptionStyle.PositionIndent.X;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Returns how far down the body starts. Top alignments give the caption height minus one,
		/// so with a zero Y indent the body's first row is the caption's last row. Middle gives
		/// half, e.g. 24/2=12, so the caption straddles the body's top edge. Bottom alignments and
		/// a hidden caption give 0, leaving the body full height under the caption.
		/// </summary>
		int GetCaptionHeight()
		{
			int captionHeight=0;

			if(PCaptionStyle.Visible)
			{
				switch(RtlTranslateAlignment(PCaptionStyle.Align))
				{
					case ContentAlignment.TopLeft:
					case ContentAlignment.TopCenter:
					case ContentAlignment.TopRight:
						captionHeight=PCaptionStyle.Size.Height-1;
						break;
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.MiddleRight:
						captionHeight=PCaptionStyle.Size.Height/2;
						break;
				}
			}
			return captionHeight;
		}

		#endregion
	
		#endregion
	}

	#endregion
}
