/*
 * Base control that paints a shaped background and uses the same shape for hit testing. Each
 * OnPaintBackground builds the border's GraphicsPath, renders the background and background image
 * into an offscreen bitmap, then fills the path with that bitmap as a texture before drawing the
 * border. OnMouseMove then checks the stored path to switch cursors, and OnClick and OnDoubleClick
 * check it to ignore clicks outside the shape. The three style objects get this control as Parent
 * so that edits to them can reach it.
 */
using System;
using System.ComponentModel;
using ELDesign = Draterio.Windows.Forms.EntryLib.v1.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace Draterio.Windows.Forms.EntryLib.v1
{
	[ToolboxItem(false)]
	public class ELShapeControlBase : ELControlBase
	{
		#region " Constructors "
		/// <summary>
		/// The style objects already exist from their field initializers when this body runs;
		/// setting their Parent here lets later edits to them reach this control.
		/// </summary>
		public ELShapeControlBase()
		{
			InitializeComponent();
			PBackgroundStyle.GradientAngle = 45f;
			PBackgroundStyle.Parent = this;
			PBorderStyle.Parent = this;
			PBackgroundImageStyle.Parent = this;
		}
		#endregion " Constructors "
		#region " Variables "
		private System.ComponentModel.Container components;
		protected Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle PBackgroundStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle();
		protected Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle PBorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();
		protected Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle PBackgroundImageStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle();
		protected Common.Office2003Schemes POffice2003Scheme = Common.Office2003Schemes.ButtonBar;
		protected ControlVisualStyles PVisualStyle = ControlVisualStyles.Office2003;
		protected System.Windows.Forms.Cursor PCursor = System.Windows.Forms.Cursors.Default;
		/// <summary>
		/// Inner area of the border, recomputed during each background paint; empty until the first
		/// paint.
		/// </summary>
		protected System.Drawing.Rectangle MyContainerInnerRectangle = System.Drawing.Rectangle.Empty;
		/// <summary>
		/// Protected switch that lets a derived control skip painting the background image inside
		/// the border.
		/// </summary>
		protected System.Boolean ShouldDrawContainerBackgroundImage = true;
		/// <summary>
		/// Shape outline from the last background paint, read by CheckPointInPath; Dispose sets it
		/// to null.
		/// </summary>
		private System.Drawing.Drawing2D.GraphicsPath MyGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
		/// <summary>
		/// Offscreen canvas for background painting, kept one pixel wider and taller than the
		/// control.
		/// </summary>
		private System.Drawing.Bitmap MyBitmap = new System.Drawing.Bitmap(1, 1);
		/// <summary>
		/// Pointer position from the last OnMouseMove, read by the click handlers; it is (0,0)
		/// before any move.
		/// </summary>
		private System.Drawing.Point MyCursorPosition = System.Drawing.Point.Empty;
		/// <summary>
		/// Cursor shown while the pointer is outside the shape, captured in OnMouseEnter.
		/// </summary>
		private System.Windows.Forms.Cursor MyOldCursor = System.Windows.Forms.Cursors.Default;
		#endregion " Variables "
		#region " Overrides "
		protected override void Dispose(bool disposing)
		{
			if ( disposing )
			{
				if ( MyGraphicsPath != null )
				{
					MyGraphicsPath.Dispose();
					MyGraphicsPath = null;
				}
				if ( MyBitmap != null )
				{
					MyBitmap.Dispose();
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override System.Windows.Forms.ImageLayout BackgroundImageLayout {
			get {
				return base.BackgroundImageLayout;
			}
			set {
				base.BackgroundImageLayout = value;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override System.Windows.Forms.RightToLeft RightToLeft {
			get {
				return base.RightToLeft;
			}
			set {
				base.RightToLeft = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override System.Drawing.Color BackColor {
			get {
				return Color.Transparent;
			}
			// Reads always return Transparent. A set value is stored as the background style's
			// SolidColor, so the color is painted through PBackgroundStyle rather than by the base
			// control.
			set {
				PBackgroundStyle.SolidColor = value;
				base.BackColor = Color.Transparent;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override System.String Text {
			get {
				return base.Text;
			}
			set {
				base.Text = value;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override System.Drawing.Image BackgroundImage {
			get {
				return PBackgroundImageStyle.Image;
			}
			// Routed to the background image style, which paints the image inside the border
			// during OnPaintBackground.
			set {
				PBackgroundImageStyle.Image = value;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public override System.Drawing.Font Font {
			get {
				return base.Font;
			}
			set {
				base.Font = value;
			}
		}
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override System.Drawing.Color ForeColor {
			get {
				return base.ForeColor;
			}
			set {
				base.ForeColor = value;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public System.Windows.Forms.Cursor Cursor {
			get {
				return PCursor;
			}
			set {
				PCursor = value;
				base.Cursor = value;
			}
		}
		#endregion " Overrides "
		#region " Properties "
		/// <summary>
		/// Indicates the Style of the background of the control.
		/// </summary>
		[Description("Indicates the BackgroundStyle of the control.")]
		[Category("Appearance")]
		public Draterio.Windows.Forms.EntryLib.v1.Common.PaintStyle BackgroundStyle {
			get {
				return PBackgroundStyle;
			}
			set {
				// The new style must not be null, because its Parent is set right away; relinking
				// Parent makes later edits to it refresh this control.
				PBackgroundStyle = value;
				PBackgroundStyle.Parent = this;
				this.Refresh();
			}
		}
		/// <summary>
		/// Indicates the Style of the border of the control.
		/// </summary>
		[Category("Appearance")]
		[Description("Indicates the BorderStyle of the control.")]
		public Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle BorderStyle {
			get {
				return PBorderStyle;
			}
			set {
				PBorderStyle = value;
				PBorderStyle.Parent = this;
				this.Refresh();
			}
		}
		/// <summary>
		/// Indicates the Style of the background image of the control
		/// </summary>
		[Description("Indicates the BackgroundImageStyle of the control.")]
		[Category("Appearance")]
		public Draterio.Windows.Forms.EntryLib.v1.Common.BackgroundImageStyle BackgroundImageStyle {
			get {
				return PBackgroundImageStyle;
			}
			set {
				PBackgroundImageStyle = value;
				PBackgroundImageStyle.Parent = this;
				this.Refresh();
			}
		}
		/// <summary>
		/// Indicates which Office2003 color scheme should be used by the control while it is painted on Office2003 style
		/// </summary>
		[Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.")]
		[DefaultValue(Common.Office2003Schemes.ButtonBar)]
		[Category("Appearance")]
		public Common.Office2003Schemes Office2003Scheme {
			get {
				return POffice2003Scheme;
			}
			set {
				POffice2003Scheme = value;
				this.DoRefresh();
			}
		}
		/// <summary>
		/// Indicates whether the control painted using Office2003 theme or not.
		/// </summary>
		[DefaultValue(ControlVisualStyles.Office2003)]
		[Category("Appearance")]
		[Description("Indicates the VisualStyle of the Control.")]
		public ControlVisualStyles VisualStyle {
			get {
				return PVisualStyle;
			}
			set {
				PVisualStyle = value;
				this.DoRefresh();
			}
		}
		#endregion " Properties "
		#region " Events "
		protected override void OnMouseEnter(EventArgs e)
		{
			
			base.OnMouseEnter(e);
			// Saves the cursor in force around this control so it can be restored while the
			// pointer is inside the bounds but outside the shape.
			if (this.Parent != null)
			{
				MyOldCursor = Parent.Cursor;
			}
			else
			{
				MyOldCursor = base.Cursor;
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			
			base.OnMouseMove(e);
			MyCursorPosition = new Point(e.X, e.Y);
			// Shows the control's own Cursor only over the shaped area; outside the path the saved
			// surrounding cursor is used.
			if (this.CheckPointInPath(e.X, e.Y) == true)
			{
				base.Cursor = PCursor;
			}
			else
			{
				base.Cursor = MyOldCursor;
			}
		}
		protected override void OnClick(EventArgs e)
		{
			// Click is raised only if the last mouse-move position lies inside the shape path, so
			// clicks outside the border shape are swallowed.
			if (this.CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) == false)
			{
				
				return;
			}
			base.OnClick(e);
		}
		protected override void OnDoubleClick(EventArgs e)
		{
			if (this.CheckPointInPath(MyCursorPosition.X, MyCursorPosition.Y) == false)
			{
				
				return;
			}
			base.OnDoubleClick(e);
		}
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{
			// The parent's background is painted first only when the paint type is transparent or
			// any BorderShape corner value is nonzero.
			if (PBackgroundStyle.PaintType == Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent || PBorderStyle.BorderShape.BottomLeft != 0 || PBorderStyle.BorderShape.BottomRight != 0 || PBorderStyle.BorderShape.TopLeft != 0 || PBorderStyle.BorderShape.TopRight != 0)
			{
				base.OnPaintBackground(pevent);
			}
			MyGraphicsPath.Reset();
			Graphics mybitmapgraphics;
			TextureBrush mybitmapBrush;
			// For a 100×50 control the bitmap is 101×51. It is recreated only when the control
			// size no longer matches, so repeated paints reuse it.
			if (MyBitmap.Size.Width != this.Width + 1 || MyBitmap.Size.Height != this.Height + 1)
			{
				MyBitmap.Dispose();
				MyBitmap = new Bitmap((this.Width + 1), (this.Height + 1));
			}
			mybitmapgraphics = System.Drawing.Graphics.FromImage(MyBitmap);
			if (MyGraphicsPath != null)
				MyGraphicsPath.Dispose();
			// The previous path is disposed and replaced with one built from the current bounds,
			// so hit testing follows the size and border shape of the last paint.
			MyGraphicsPath = PBorderStyle.GetGraphicsPath(new Rectangle(0, 0, this.Width, this.Height));
			
			
			// Office2003 painting uses the scheme colors in the default state; a transparent paint
			// type goes to the plain Paint call even under Office2003.
			if (PVisualStyle == ControlVisualStyles.Office2003 && PBackgroundStyle.PaintType != Common.PaintTypes.Transparent)
			{
				PBackgroundStyle.PaintOffice2003(mybitmapgraphics, new Rectangle(0, 0, this.Width, this.Height), POffice2003Scheme, ControlStates.Default);
			}
			else
			{
				PBackgroundStyle.Paint(mybitmapgraphics, new Rectangle(0, 0, this.Width, this.Height));
			}
			// Stored for derived controls. The background image is confined to this inner area and
			// is also given the paint clip rectangle.
			MyContainerInnerRectangle = PBorderStyle.GetInnerRectangle(new Rectangle(0, 0, this.Width, this.Height));
			if (this.ShouldDrawContainerBackgroundImage)
			{
				PBackgroundImageStyle.Paint(mybitmapgraphics, this.MyContainerInnerRectangle, this.RightToLeft, pevent.ClipRectangle);
			}
			// Filling the path with a bitmap texture copies only the shaped part of the offscreen
			// image to the screen; the border painter receives the same brush.
			mybitmapBrush = new TextureBrush(MyBitmap);
			pevent.Graphics.FillPath(mybitmapBrush, MyGraphicsPath);
			PBorderStyle.Paint(pevent.Graphics, new Rectangle(0, 0, this.Width, this.Height), mybitmapBrush, PVisualStyle == ControlVisualStyles.Office2003, Draterio.Windows.Forms.EntryLib.v1.Common.Office2003BorderColors.MenuBorder);
			// The graphics and brush are created per paint and released here, while the bitmap and
			// path are kept for reuse and hit testing.
			mybitmapgraphics.Dispose();
			mybitmapBrush.Dispose();
		}
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			// The image style is updated before the base call, which raises the
			// SystemColorsChanged event.
			PBackgroundImageStyle.RefreshBitmap();
			base.OnSystemColorsChanged(e);
		}
		#endregion " Events "
		// private methods
		private bool CheckPointInPath(int MyX, int MyY)
		{
			// The path is null only after Dispose, and then any point counts as outside.
			if (MyGraphicsPath == null)
			{
				
				return false;
			}
			if (MyGraphicsPath.IsVisible(MyX, MyY))
			{
				
				return true;
			}
			return false;
		}
	} // class ELShapeControlBase
} // namespace
