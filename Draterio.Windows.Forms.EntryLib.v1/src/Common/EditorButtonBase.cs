/*
 * Draws an editor button in one of several visual styles and forwards style changes to the hosting
 * control for repainting. Each style object gets the button as its Parent, so changes in a style
 * or in a button property reach the host through DoRefresh. Drawing reads MyButtonRectangle,
 * MyInnerRectangle and MyControlState, which are internal and set from outside this class.
 * DrawStandardButton picks the path: each path clones the stored styles, lets the state style for
 * Disabled, Hover or Pressed adjust the clones, and paints background, image and text in that
 * order. The standard path also paints the background and border into bitmaps before copying them
 * to the target.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1.Common
{
	[Serializable]
	public class EditorButtonBase : IRefreshable,IDisposable
	{
		/// <summary>
		/// Each style is created here and disposed in Dispose; the property setters replace them.
		/// </summary>
		protected PaintStyle PBackgroundStyle=new PaintStyle();
		protected ForegroundImageStyle PForegroundImageStyle=new ForegroundImageStyle();
		protected TextStyle PTextStyle=new TextStyle();
		protected EditorButtonStateStyles PStateStyles=new EditorButtonStateStyles();
		protected EditorButtonVisualStyles PVisualStyle=EditorButtonVisualStyles.Office2003;
		protected bool PEnableThemes=true;
		protected BorderTypes PBorderType=BorderTypes.Solid;
		protected Color PBorderColor=SystemColors.ActiveCaption;
		protected Office2003Schemes POffice2003Scheme=Office2003Schemes.ButtonBar;
		/// <summary>
		/// Has no initializer, so it starts as the enum's default value.
		/// </summary>
		protected SmoothingModes PBorderSmoothingMode;
		protected Cursor PCursor=Cursors.Default;
		/// <summary>
		/// Host that receives refresh requests; null until the button is attached.
		/// </summary>
		internal IRefreshable Parent;
		/// <summary>
		/// Button bounds in the host's coordinates; every draw method paints into this rectangle.
		/// </summary>
		internal Rectangle MyButtonRectangle=Rectangle.Empty;
		internal ControlStates MyControlState;
		/// <summary>
		/// Rebuilt by each standard draw; the old path is disposed before it is replaced.
		/// </summary>
		internal System.Drawing.Drawing2D.GraphicsPath MyGraphicsPath=new System.Drawing.Drawing2D.GraphicsPath();
		/// <summary>
		/// Distance rectangle passed to the border style to find the area inside the border.
		/// </summary>
		internal Rectangle MyInnerRectangle=Rectangle.Empty;
		/// <summary>
		/// Template border whose clone gets BorderColor, BorderType and BorderSmoothingMode applied
		/// on each standard draw.
		/// </summary>
		internal BorderStyle MyBorderStyle=new BorderStyle();

		public EditorButtonBase()
		{
			// Each style is told its parent so changes in it can reach this button's parent
			// through DoRefresh.
			PBackgroundStyle.Parent=this;
			PForegroundImageStyle.Parent=this;
			PTextStyle.Parent=this;
			PStateStyles.Parent=this;
		}
		
		/// <summary>
		/// A button not yet attached to a parent ignores refresh requests.
		/// </summary>
		public void DoRefresh()
		{
			if(Parent!=null)
			{
				Parent.DoRefresh();
			}
		}
		/// <summary>
		/// Forwards a request to repaint only part of the host.
		/// </summary>
		public void DoRefresh(Rectangle RefreshRactangle)
		{
			if(Parent!=null)
			{
				Parent.DoRefresh(RefreshRactangle);
			}
		}
		/// <summary>
		/// Disposes the style objects, path and border the button owns; Parent and Cursor are not
		/// disposed here.
		/// </summary>
		public void Dispose()
		{
			PBackgroundStyle.Dispose();
			PForegroundImageStyle.Dispose();
			PTextStyle.Dispose();
			PStateStyles.Dispose();
			MyGraphicsPath.Dispose();
			MyBorderStyle.Dispose();
		}
		
		/// <summary>
		/// Setters that take a style object also make the button its Parent, so assigning null
		/// throws when Parent is set.
		/// </summary>
		[Category("Appearance"),Description("Indicates the BackgroundStyle of the button.")]
		public PaintStyle BackgroundStyle
		{
			get
			{
				return(PBackgroundStyle);
			}
			set
			{
				PBackgroundStyle=value;
				// A replaced style gets this button as its parent so its later changes also
				// trigger a refresh.
				PBackgroundStyle.Parent=this;
				DoRefresh();
			}
		}
		
		[Category("Appearance"),Description("Indicates the ForegroundImageStyle of the button.")]
		public ForegroundImageStyle ForegroundImageStyle
		{
			get
			{
				return(PForegroundImageStyle);
			}
			set
			{
				PForegroundImageStyle=value;
				PForegroundImageStyle.Parent=this;
				DoRefresh();
			}
		}
		
		[Category("Appearance"),Description("Indicates the TextStyle of the button.")]
		public TextStyle TextStyle
		{
			get
			{
				return(PTextStyle);
			}
			set
			{
				PTextStyle=value;
				PTextStyle.Parent=this;
				DoRefresh();
			}
		}
		
		[Category("Appearance"),Description("Indicates the type of the Border to be drawn around the button."),DefaultValue(BorderTypes.Solid)]
		public BorderTypes BorderType
		{
			get
			{
				return(PBorderType);
			}
			set
			{
				// None is rejected silently and the border type stays as it was.
				if(value==BorderTypes.None) return;				
				PBorderType=value;
				DoRefresh();
			}
		}
		
		/// <summary>
		/// Custom draws nothing in DrawStandardButton; Standard and Office2003 share one path and
		/// differ only in how the background is painted.
		/// </summary>
		[Category("Appearance"),Description("Indicates the Visual Style of the button."),DefaultValue(EditorButtonVisualStyles.Office2003)]
		public EditorButtonVisualStyles VisualStyle
		{
			get
			{
				return(PVisualStyle);
			}
			set
			{
				PVisualStyle=value;
				DoRefresh();
			}
		}

		/// <summary>
		/// Read only by the System visual style.
		/// </summary>
		[Category("Appearance"),Description("Causes the button to be drawn themed on supported environments."),DefaultValue(true)]
		public bool EnableThemes
		{
			get
			{
				return(PEnableThemes);
			}
			set
			{
				PEnableThemes=value;
				DoRefresh();
			}
		}
		
		[Category("Appearance"),Description("Indicates the Color of the Border to be drawn.")]
		public Color BorderColor
		{
			get
			{
				return(PBorderColor);
			}
			set
			{
				PBorderColor=value;
				DoRefresh();
			}
		}
		/// <summary>
		/// Designer hooks: the colour is persisted only when it differs from the ActiveCaption
		/// default.
		/// </summary>
		public bool ShouldSerializeBorderColor(){return !PBorderColor.Equals(SystemColors.ActiveCaption);}
		/// <summary>
		/// Assigning through the property also triggers a refresh.
		/// </summary>
		public void  ResetBorderColor(){BorderColor=SystemColors.ActiveCaption;}

		[Category("Appearance"),Description("Indicates the StateStyles of the button.")]
		public EditorButtonStateStyles StateStyles
		{
			get
			{
				return(PStateStyles);
			}
			set
			{
				PStateStyles=value;
				PStateStyles.Parent=this;
				DoRefresh();
			}
		}
		
		/// <summary>
		/// Read only when VisualStyle is Office2003 and the stored background is not Transparent.
		/// </summary>
		[Category("Appearance"),Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003."),DefaultValue(Office2003Schemes.ButtonBar)]
		public Office2003Schemes Office2003Scheme
		{
			get
			{
				return(POffice2003Scheme);
			}
			set
			{
				POffice2003Scheme=value;
				DoRefresh();
			}
		}

		/// <summary>
		/// Changing it triggers a refresh like any other property.
		/// </summary>
		[Category("Appearance"),Description("The cursor that appears when mouse passes over the Button.")]
		public Cursor Cursor
		{
			get
			{
				return(PCursor);
			}
			set
			{
				PCursor=value;
				DoRefresh();
			}
		}
		public bool ShouldSerializeCursor(){return !PCursor.Equals(Cursors.Default);}
		public void  ResetCursor(){Cursor=Cursors.Default;}

		[Category("Appearance"),Description("Indicates the SmoothingMode to be used while the border is being drawn."),DefaultValue(SmoothingModes.Default)]
		public SmoothingModes BorderSmoothingMode
		{
			get
			{
				return(PBorderSmoothingMode);
			}
			set
			{
				PBorderSmoothingMode=value;
				DoRefresh();
			}
		}
		
		/// <summary>
		/// Entry point for drawing; MyButtonRectangle, MyInnerRectangle and MyControlState must
		/// already be set.
		/// </summary>
		protected void DrawStandardButton(Graphics MyGraphics,RightToLeft MyRightToLeft)
		{
			switch(PVisualStyle)
			{
				case EditorButtonVisualStyles.Custom:
					break;
				case EditorButtonVisualStyles.System:
					DrawSystemStandardButton(MyGraphics,MyRightToLeft);
					break;
				case EditorButtonVisualStyles.Standard:
				case EditorButtonVisualStyles.Office2003:
					DrawStandardStandardButton(MyGraphics,MyRightToLeft);
					break;
			}
		}
		protected void DrawSystemStandardButton(Graphics MyGraphics,RightToLeft MyRightToLeft)
		{
			// Themed drawing needs both the property and an application theme active; otherwise
			// classic ControlPaint drawing is used.
			if(PEnableThemes && XPThemes.IsAppThemed()==true)
			{
				XPButtonAppearance MyAppearance=new XPButtonAppearance(MyButtonRectangle);
				XPButtonStates MyState=XPButtonStates.Normal;

				// Focus maps to the themed Defaulted look; Default keeps Normal.
				switch(MyControlState)
				{
					case ControlStates.Disabled:
						MyState=XPButtonStates.Disabled;
						break;
					case ControlStates.Focus:
						MyState=XPButtonStates.Defaulted;
						break;
					case ControlStates.Hover:
						MyState=XPButtonStates.Hot;
						break;		
					case ControlStates.Pressed:
						MyState=XPButtonStates.Pressed;
						break;	
				}
				MyAppearance.State=MyState;
				MyAppearance.DrawBackground(MyGraphics);
			}
			else
			{
				// The classic frame starts two pixels in from the left and is two pixels narrower.
				Rectangle MyCleanRectangle=new Rectangle(MyButtonRectangle.Left+2,MyButtonRectangle.Top,MyButtonRectangle.Width-2,MyButtonRectangle.Height);
				// The inset area is filled first so the classic frame is drawn on a plain
				// background.
				MyGraphics.FillRectangle(SystemBrushes.Control,MyCleanRectangle);
				switch(MyControlState)
				{
					case ControlStates.Disabled:
						ControlPaint.DrawButton(MyGraphics,MyCleanRectangle,ButtonState.Inactive);
						break;
					case ControlStates.Default:
					case ControlStates.Hover:
					case ControlStates.Focus:
						ControlPaint.DrawButton(MyGraphics,MyCleanRectangle,ButtonState.Normal);
						break;		
					case ControlStates.Pressed:
						ControlPaint.DrawButton(MyGraphics,MyCleanRectangle,ButtonState.Pushed);
						break;	
				}
			}
			Rectangle MyDrawRectangle=MyButtonRectangle;
			// Image and text are inset three pixels on each side: a 40 by 20 button paints them in
			// a 34 by 14 area at offset 3, 3.
			MyDrawRectangle.Inflate(-3,-3);

			// Clones are adjusted for the state so the state styles never change the button's
			// stored styles.
			TextStyle MyTextStyle=(TextStyle)PTextStyle.Clone();
			ForegroundImageStyle MyForegroundImageStyle=(ForegroundImageStyle)PForegroundImageStyle.Clone();
			
			// Default and Focus use the unmodified styles.
			switch(MyControlState)
			{
				case ControlStates.Disabled:
					PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle);
					break;
				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
					break;		
				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
					break;
			}
			// The image is painted before the text, so the text lies on top.
			MyForegroundImageStyle.Paint(MyGraphics,MyDrawRectangle,MyRightToLeft);
			MyTextStyle.Paint(MyGraphics,MyDrawRectangle,MyRightToLeft);
		}
		private void DrawStandardStandardButton(Graphics MyGraphics,RightToLeft MyRightToLeft)
		{
			// Background and border are cloned here too, so their per-state changes stay local to
			// this draw.
			PaintStyle MyBackgroundStyle=(PaintStyle)PBackgroundStyle.Clone();
			BorderStyle MyBorderStyle=(BorderStyle)this.MyBorderStyle.Clone();
			// Button-level border settings go on the clone before the state style runs, so a state
			// style can override them.
			MyBorderStyle.BorderColor=PBorderColor;
			MyBorderStyle.BorderType=PBorderType;
			MyBorderStyle.SmoothingMode=PBorderSmoothingMode;
			TextStyle MyTextStyle = (TextStyle)PTextStyle.Clone();
			ForegroundImageStyle MyForegroundImageStyle=(ForegroundImageStyle)PForegroundImageStyle.Clone();

			// Focus, like Default, gets no state adjustments on this path.
			switch(MyControlState)
			{
				case ControlStates.Disabled:
					PStateStyles.DisabledStyle.UpdateBorderStyle(MyBorderStyle);
					// The extra true argument is passed only in the disabled state.
					PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle,true);
					PStateStyles.DisabledStyle.UpdatePaintStyle(MyBackgroundStyle);
					PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle,true);
					break;
				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateBorderStyle(MyBorderStyle);
					PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.HoverStyle.UpdatePaintStyle(MyBackgroundStyle);
					PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
					break;		
				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateBorderStyle(MyBorderStyle);
					PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.PressedStyle.UpdatePaintStyle(MyBackgroundStyle);
					PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
					break;
			}
			// Background and border are drawn first, then image and text inside the border's inner
			// rectangle.
			DrawStandardStandardButtonBackground(MyGraphics,MyButtonRectangle,MyInnerRectangle,MyBorderStyle,MyBackgroundStyle,MyControlState);
			MyForegroundImageStyle.Paint(MyGraphics,MyBorderStyle.GetInnerRectangle(MyButtonRectangle,MyInnerRectangle),MyRightToLeft);
			MyTextStyle.Paint(MyGraphics,MyBorderStyle.GetInnerRectangle(MyButtonRectangle,MyInnerRectangle),MyRightToLeft);
			// The path is built at origin 0,0 so it matches the button in its own coordinates
			// rather than the host's.
			if(MyGraphicsPath!=null)
				MyGraphicsPath.Dispose();
			MyGraphicsPath=MyBorderStyle.GetGraphicsPath(new Rectangle(0,0,MyButtonRectangle.Width,MyButtonRectangle.Height));
		}
		internal void DrawStandardStandardButtonBackground(Graphics MyGraphics,Rectangle MyDrawRectangle,Rectangle MyDistanceRectangle,BorderStyle MyDrawBorderStyle,PaintStyle MyDrawBackgroundStyle,ControlStates MyDrawControlState)
		{
			// One extra pixel in each direction leaves room for the border drawn at the right and
			// bottom edges.
			Bitmap MyBitmap=new Bitmap(MyDrawRectangle.Width+1,MyDrawRectangle.Height+1);
			// For a 40 by 20 button both bitmaps are 41 by 21 pixels.
			Bitmap MyCompositeBitmap=new Bitmap(MyDrawRectangle.Width+1,MyDrawRectangle.Height+1);
			// All drawing below uses bitmap coordinates with origin 0,0, so path, background and
			// border line up wherever the button sits.
			Graphics MyBitmapGraphics=Graphics.FromImage(MyBitmap);
			Graphics MyCompositeBitmapGraphics=Graphics.FromImage(MyCompositeBitmap);
			// Local path for this draw only; it is disposed at the end and leaves the
			// MyGraphicsPath field alone.
			System.Drawing.Drawing2D.GraphicsPath MyGraphicsPath=MyDrawBorderStyle.GetGraphicsPath(new Rectangle(0,0,MyDrawRectangle.Width,MyDrawRectangle.Height),MyDistanceRectangle);
			// The Office 2003 scheme is used only when the stored background is not transparent;
			// the check reads the stored style, not the state-adjusted clone.
			if(PVisualStyle==EditorButtonVisualStyles.Office2003 && PBackgroundStyle.PaintType!=PaintTypes.Transparent)
				MyDrawBackgroundStyle.PaintOffice2003(MyBitmapGraphics,new Rectangle(0,0,MyDrawRectangle.Width,MyDrawRectangle.Height),this.POffice2003Scheme,MyDrawControlState);
			else
				MyDrawBackgroundStyle.Paint(MyBitmapGraphics,new Rectangle(0,0,MyDrawRectangle.Width,MyDrawRectangle.Height));
			// The background is painted to a bitmap and then filled through the border path so it
			// is clipped to the border's shape.
			TextureBrush MyTextureBrush=new TextureBrush(MyBitmap);
			MyCompositeBitmapGraphics.FillPath(MyTextureBrush,MyGraphicsPath);
			// The border gets the same texture brush, a flag that is true for the Office 2003
			// style, and ToolStripEnd as the colour passed with it.
			MyDrawBorderStyle.Paint(MyCompositeBitmapGraphics,new Rectangle(0,0,MyDrawRectangle.Width,MyDrawRectangle.Height),MyDistanceRectangle,MyTextureBrush,(PVisualStyle==EditorButtonVisualStyles.Office2003),Office2003BorderColors.ToolStripEnd);
			// The composite is drawn unscaled at the button's top-left corner.
			MyGraphics.DrawImageUnscaled(MyCompositeBitmap,MyDrawRectangle.Left,MyDrawRectangle.Top);

			// Every GDI+ object created above is released once the composite has been drawn.
			MyGraphicsPath.Dispose();
			MyBitmapGraphics.Dispose();
			MyCompositeBitmapGraphics.Dispose();
			MyBitmap.Dispose();
			MyCompositeBitmap.Dispose();
			MyTextureBrush.Dispose();
		}
	}
}
