using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using BorderStyle = Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// EntryLib Label
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(ELLabel), "ELLabel.ico")]
	[Designer(typeof(Draterio.Windows.Forms.EntryLib.v1.Design.ELLabelDesigner))]
	[DefaultBindingProperty("Text")]
	[LicenseProvider(typeof(EntryLibLicenseProvider))]
	public class ELLabel : ELControlBase
	{
		#region "  Private and Protected Members  "
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// The BackColor Style
		/// </summary>
		protected PaintStyle PBackgroundStyle = new PaintStyle();

		/// <summary>
		/// The Border Style
		/// </summary>
		protected BorderStyle PBorderStyle = new BorderStyle();

		/// <summary>
		/// The Text Style
		/// </summary>
		protected TextStyle PTextStyle = new TextStyle();

		/// <summary>
		/// The BackgroundImage Style
		/// </summary>
		protected BackgroundImageStyle PBackgroundImageStyle = new BackgroundImageStyle();

		/// <summary>
		/// The ForegroundImageStyle
		/// </summary>
		protected ForegroundImageStyle PForegroundImageStyle = new ForegroundImageStyle();

		/// <summary>
		/// The Office2003 scheme used to be used by the control.
		/// </summary>
		protected Office2003Schemes POffice2003Scheme = Office2003Schemes.TitleBar;

		/// <summary>
		/// The type of VisualStyle used to be used by the control.
		/// </summary>
		protected ControlVisualStyles PVisualStyle = ControlVisualStyles.Office2003;

		/// <summary>
		/// The Control cursor
		/// </summary>
		protected Cursor PCursor = Cursors.Default;

		/// <summary>
		/// The control graphics path
		/// </summary>
		private GraphicsPath MyGraphicsPath = new GraphicsPath();

		/// <summary>
		/// The Control Cache
		/// </summary>
		private Bitmap MyBitmap = new Bitmap(1, 1);

		/// <summary>
		/// The mouse position
		/// </summary>
		private Point MyCursorPosition = Point.Empty;

		/// <summary>
		/// The old cursor
		/// </summary>
		private Cursor MyOldCursor = Cursors.Default;

		#endregion "  Private and Protected Members  "

		#region "  Constructor and Destructor  "
		/// <summary>
		/// Creates a new instance of ELLabel
		/// </summary>
		public ELLabel()
			: base()
		{
			//Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

			// The license check runs only when the constructor is called from outside this
			// library's own assembly.
			if (System.Reflection.Assembly.GetCallingAssembly() != typeof(ELLabel).Assembly)
			{
				EntryLibLicenseProvider.CheckLicense(typeof(ELLabel), this);

			}

			//Set the ControlBase has parent for this styles
			this.PBackgroundStyle.Parent = this;
			this.PBorderStyle.Parent = this;
			this.PTextStyle.Parent = this;
			this.PBackgroundImageStyle.Parent = this;
			this.PForegroundImageStyle.Parent = this;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ((disposing == true))
			{
				if ((this.MyGraphicsPath != null))
				{
					// The path is set to null so that CheckPointInPath treats any mouse event
					// arriving after disposal as a miss.
					this.MyGraphicsPath.Dispose();
					this.MyGraphicsPath = null;
				}

				if ((this.MyBitmap != null))
				{
					this.MyBitmap.Dispose();
				}

				if ((this.components != null))
				{
					this.components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region " Windows.Forms Class Composition Designer generated code "

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion "  Constructor and Destructor "

		#region "  Public Properties  "

		/// <summary>
		/// Gets or sets the layout of the background image specified by the <see cref="BackgroundImage" /> property.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override ImageLayout BackgroundImageLayout
		{
			get
			{
				return base.BackgroundImageLayout;
			}
			set
			{
				base.BackgroundImageLayout = value;
				// The base value is still stored. Zoom is mapped to Stretch, so aspect ratio is
				// not kept. Center forces MiddleCenter alignment, while None leaves the current
				// ImageAlign unchanged.
				switch (value)
				{
					case ImageLayout.Center:
						this.PBackgroundImageStyle.SizeMode = SizeMode.Normal;
						this.PBackgroundImageStyle.ImageAlign = ContentAlignment.MiddleCenter;
						break;
					case ImageLayout.None:
						this.PBackgroundImageStyle.SizeMode = SizeMode.Normal;
						break;
					case ImageLayout.Stretch:
					case ImageLayout.Zoom:
						this.PBackgroundImageStyle.SizeMode = SizeMode.Stretch;
						break;
					case ImageLayout.Tile:
						this.PBackgroundImageStyle.SizeMode = SizeMode.Tile;
						break;
					default:
						break;
				}

			}
		}

		/// <summary>
		/// Gets or sets the BackColor for the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color BackColor
		{
			get
			{
				// Always reports Transparent. A set value goes into the background style's solid
				// color, and the base BackColor is kept Transparent so the styled background is
				// what shows.
				return Color.Transparent;
			}
			set
			{
				this.PBackgroundStyle.SolidColor = value;
				base.BackColor = Color.Transparent;
			}
		}

		/// <summary>
		/// Gets or sets the text of the Label control.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new string Text
		{
			get
			{
				// The text lives in TextStyle and is not serialized on its own; the base Text is
				// never updated.
				return this.PTextStyle.Text;
			}
			set
			{
				this.PTextStyle.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the background image displayed in the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Image BackgroundImage
		{
			get
			{
				return this.PBackgroundImageStyle.Image;
			}
			set
			{
				this.PBackgroundImageStyle.Image = value;
			}
		}

		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Font Font
		{
			get
			{
				return this.PTextStyle.Font;
			}
			set
			{
				this.PTextStyle.Font = value;
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of the control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color ForeColor
		{
			get
			{
				return this.PTextStyle.ForeColor;
			}
			set
			{
				this.PTextStyle.ForeColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the cursor that is displayed when the mouse pointer is over the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public new Cursor Cursor
		{
			get
			{
				return this.PCursor;
			}
			set
			{
				// PCursor keeps the chosen cursor, because OnMouseMove switches base.Cursor
				// between it and the parent's cursor.
				this.PCursor = value;
				base.Cursor = value;
			}
		}

		/// <summary>
		/// Gets or sets the background style
		/// </summary>
		[Category("Appearance"), Description("Indicates the BackgroundStyle of the control.")]
		public PaintStyle BackgroundStyle
		{
			get
			{
				return this.PBackgroundStyle;
			}
			set
			{
				// The replacement style gets this control as Parent before the repaint. A null
				// value throws at the Parent assignment.
				this.PBackgroundStyle = value;
				this.PBackgroundStyle.Parent = this;
				this.Refresh();
			}
		}

		/// <summary>
		/// The border style
		/// </summary>
		[Category("Appearance"), Description("Indicates the BorderStyle of the control.")]
		public BorderStyle BorderStyle
		{
			get
			{
				return this.PBorderStyle;
			}
			set
			{
				this.PBorderStyle = value;
				this.PBorderStyle.Parent = this;
				this.Refresh();
			}
		}

		/// <summary>
		/// The text style
		/// </summary>
		[Category("Appearance"), Description("Indicates the TextStyle of the control.")]
		public TextStyle TextStyle
		{
			get
			{
				return this.PTextStyle;
			}
			set
			{
				this.PTextStyle = value;
				this.PTextStyle.Parent = this;
				this.Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the BackgroundImageStyle
		/// </summary>
		[Category("Appearance"), Description("Indicates the BackgroundImageStyle of the control.")]
		public BackgroundImageStyle BackgroundImageStyle
		{
			get
			{
				return this.PBackgroundImageStyle;
			}
			set
			{
				this.PBackgroundImageStyle = value;
				this.PBackgroundImageStyle.Parent = this;
				this.Refresh();
			}
		}

		/// <summary>
		/// Gets or sets the ForegroundImageStyle
		/// </summary>
		[Category("Appearance"), Description("Indicates the ForegroundImageStyle of the control.")]
		public ForegroundImageStyle ForegroundImageStyle
		{
			get
			{
				return this.PForegroundImageStyle;
			}
			set
			{
				this.PForegroundImageStyle = value;
				this.PForegroundImageStyle.Parent = this;
				this.Refresh();
			}
		}

		/// <summary>
		/// The Office2003 Scheme used to be used by the control.
		/// </summary>
		[Category("Appearance"), Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003."), DefaultValue(Office2003Schemes.TitleBar)]
		public Office2003Schemes Office2003Scheme
		{
			get
			{
				return this.POffice2003Scheme;
			}
			set
			{
				this.POffice2003Scheme = value;
				this.DoRefresh();
			}
		}

		/// <summary>
		/// The type of VisualStyle used to be used by the control.
		/// </summary>
		[Description("Indicates the VisualStyle of the Control."), Category("Appearance"), DefaultValue(ControlVisualStyles.Office2003)]
		public ControlVisualStyles VisualStyle
		{
			get
			{
				return this.PVisualStyle;
			}
			set
			{
				this.PVisualStyle = value;
				this.DoRefresh();
			}
		}
		#endregion "  Public Properties "

		#region "  Private Methods  "
		/// <summary>
		/// Check if a Point is visible in the GraphicsPath
		/// </summary>
		/// <param name="MyX">The X position</param>
		/// <param name="MyY">The Y position</param>
		/// <returns>True if the point is visible in the Graphics Path</returns>
		private bool CheckPointInPath(int MyX, int MyY)
		{
			// A null path, after Dispose, counts as outside. Before the first paint the path is
			// empty, so no point is inside; afterwards it holds the border shape from the last
			// paint.
			if ((this.MyGraphicsPath == null))
			{
				return false;
			}

			if (this.MyGraphicsPath.IsVisible(MyX, MyY))
			{
				return true;
			}
			return false;
		}

		#endregion "  Private Methods  "

		#region "  Protected Methods  "

		/// <summary>
		/// Called when the mouse enters the control.
		/// </summary>
		/// <param name="e">The EventArgs that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			if ((this.Parent != null))
			{
				// Remembers the cursor to show while the pointer is outside the border shape,
				// preferring the parent's cursor.
				this.MyOldCursor = this.Parent.Cursor;
			}
			else
			{
				this.MyOldCursor = base.Cursor;
			}
		}

		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="e">The EventArgs that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			this.MyCursorPosition = new Point(e.X, e.Y);

			if ((this.CheckPointInPath(e.X, e.Y) == true))
			{
				// Inside the border shape the label's cursor is shown. In areas outside the shape,
				// such as rounded corners, the remembered cursor is shown instead.
				base.Cursor = this.PCursor;
			}
			else
			{
				base.Cursor = this.MyOldCursor;
			}
		}

		/// <summary>
		/// Raises the MouseClick event.
		/// </summary>
		/// <param name="e">The EventArgs that contains the event data.</param>
		protected override void OnClick(EventArgs e)
		{

			// Click carries no coordinates, so the last position from OnMouseMove is used. Clicks
			// outside the border shape are not raised.
			if (this.CheckPointInPath(this.MyCursorPosition.X, this.MyCursorPosition.Y) == false)
			{
				return;
			}

			base.OnClick(e);
		}

		/// <summary>
		/// Raises the DoubleClick event.
		/// </summary>
		/// <param name="e">The EventArgs that contains the event data.</param>
		protected override void OnDoubleClick(EventArgs e)
		{
			if (this.CheckPointInPath(this.MyCursorPosition.X, this.MyCursorPosition.Y) == false)
			{
				return;
			}

			base.OnDoubleClick(e);
		}

		/// <summary>
		/// Paints the Background of the controls and border accordingly the visual style.
		/// </summary>
		/// <param name="pevent">The pevent.graphics is ignored.</param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
			this.MyGraphicsPath.Reset();

			//**********************************************************************
			/* Cria um Graphics a partir do BitMap em cache
			 * para desenhar no Bitmap (MyBitmap)
			 */
			//**********************************************************************
			bool SizeChanged = false;
			Graphics MyCachedGraphics;
			TextureBrush MyCachedBrush;
			Size MyBitmapSize = this.MyBitmap.Size;

			//Recria o Bitmap caso o tamanho do controle tenha mudado
			if ((MyBitmapSize.Width != this.Width + 1) || (this.MyBitmap.Size.Height != this.Height + 1))
			{
				// The cache is kept one pixel larger than the control in each dimension, so a
				// 100×20 label uses a 101×21 bitmap. It is recreated only when that size no longer
				// matches.
				this.MyBitmap.Dispose();
				this.MyBitmap = new Bitmap(this.Width + 1, this.Height + 1);
				SizeChanged = true;
			}

			MyCachedGraphics = Graphics.FromImage(this.MyBitmap);

			// A newly created bitmap is already fully transparent, so clearing is needed only when
			// the bitmap from an earlier paint is reused.
			if ((SizeChanged == false))
			{
				MyCachedGraphics.Clear(Color.Transparent);
			}

			//**********************************************************************
			/* Desenha a borda do controle no bitmap em cache
			 */
			//**********************************************************************
			if (this.MyGraphicsPath != null)
				this.MyGraphicsPath.Dispose();
			this.MyGraphicsPath = this.PBorderStyle.GetGraphicsPath(new Rectangle(0, 0, this.Width, this.Height));

			// The Office2003 scheme is used only when the background is not Transparent. A label
			// always paints in the Default state.
			if ((this.PVisualStyle == ControlVisualStyles.Office2003) && (this.PBackgroundStyle.PaintType != PaintTypes.Transparent))
			{
				this.PBackgroundStyle.PaintOffice2003(MyCachedGraphics, new Rectangle(0, 0, Width, Height), POffice2003Scheme, ControlStates.Default);
			}
			else
			{
				this.PBackgroundStyle.Paint(MyCachedGraphics, new Rectangle(0, 0, Width, Height));
			}

			//**********************************************************************
			/* Desenha a imagem de fundo
			 */
			//**********************************************************************
			this.PBackgroundImageStyle.Paint(MyCachedGraphics, this.PBorderStyle.GetInnerRectangle(new Rectangle(0, 0, Width, Height)), this.RightToLeft, pevent.ClipRectangle);

			//**********************************************************************
			/* Desenha a imagem no controle
			 * */
			//**********************************************************************
			this.PForegroundImageStyle.Paint(MyCachedGraphics, this.PBorderStyle.GetInnerRectangle(new Rectangle(0, 0, Width, Height)), this.RightToLeft);

			//**********************************************************************
			/* Transfere o Bitmap com o controle para a tela
			 */
			//**********************************************************************
			MyCachedBrush = new TextureBrush(this.MyBitmap);
			// The background and images are drawn into the cache, then copied to the screen only
			// inside the border path, so areas outside the shape stay unpainted. The brush tiles
			// from 0,0, matching the cache's origin. The border reuses the same brush. The text is
			// drawn last, directly on screen, on top of everything.
			pevent.Graphics.FillPath(MyCachedBrush, this.MyGraphicsPath);
			this.PBorderStyle.Paint(pevent.Graphics, new Rectangle(0, 0, Width, Height), MyCachedBrush, this.PVisualStyle == ControlVisualStyles.Office2003, Office2003BorderColors.MenuBorder);
			this.PTextStyle.Paint(pevent.Graphics, this.PBorderStyle.GetInnerRectangle(new Rectangle(0, 0, Width, Height)), this.RightToLeft);


			MyCachedGraphics.Dispose();
			MyCachedBrush.Dispose();
		}

		/// <summary>
		/// OnSystemColorChanged is fired when changed the color of the system
		/// </summary>
		/// <param name="e">The e is ignored</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			// The background image bitmap is refreshed before the base call, so the repaint that
			// follows uses the new system colors.
			this.PBackgroundImageStyle.RefreshBitmap();
			base.OnSystemColorsChanged(e);
		}
		#endregion "  Protected Methods  "

	}
}
