/*
 * Paints a small button that sits inside an entry box and appears as a plain button, a drop-down
 * button with a down arrow, or a spin button split into upper and lower halves. Public properties
 * hold shortcuts, a key, a tooltip, the enabled flag and a drop-down control. Setters that change
 * appearance call DoRefresh. DrawButton is the painting entry point: it picks a path by
 * ButtonType, then by visual style, choosing system drawing (themed, or classic ControlPaint) or
 * styled drawing. Styled drawing clones the base styles and applies the state style for the
 * current control state. For spin buttons, the inherited rectangle and state drive the upper half,
 * and MyButtonRectangle2 and MyControlState2 drive the lower half on their own.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using System.ComponentModel;
using System.ComponentModel.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using BorderStyle = Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// The type converter lets the designer edit and serialize these buttons. The class registers
	/// itself with an ELStyleManager through IStyleManager.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(ELEntryBoxButtonConverter))]
	public class ELEntryBoxButton: EditorButtonBase, IStyleManager
	{
		/// <summary>
		/// Selects which branch of DrawButton paints the button.
		/// </summary>
		protected EntryBoxButtonTypes PButtonType = EntryBoxButtonTypes.Standard;
		protected Shortcut PSecondShortcut = Shortcut.None;
		protected Color PArrowColor = Color.FromKnownColor(KnownColor.ControlText);
		protected LeftRightAlignment PButtonPosition = LeftRightAlignment.Right;
		protected Control PDropDownControl;
		protected bool PDropDownShadow = false;
		protected string PKey = "";
		protected Shortcut PShortcut = Shortcut.None;
		protected bool PEnabled = true;
		protected string PToolTip = "";
		
		/// <summary>
		/// Hover, pressed or disabled state of the lower spin half, read only by the spin drawing
		/// methods. The inherited MyControlState covers the upper half.
		/// </summary>
		internal ControlStates MyControlState2 = ControlStates.Default;
		/// <summary>
		/// Bounds of the lower spin half. It is empty until assigned, and it only matters when
		/// ButtonType is Spin.
		/// </summary>
		internal Rectangle MyButtonRectangle2 = Rectangle.Empty;
		internal BorderStyle MyBorderStyle2 = new BorderStyle();
		private ELStyleManager PStyleManager = null;
		
		public ELEntryBoxButton()
		{
		}
		
		[Category("Style Manager"), Description("Indicates the ELStyleManager who manages the style of this control/component."), DefaultValue(null)]
		public ELStyleManager StyleManager {
			get {
				return PStyleManager;
			}
			// The old manager gets ExcludeClass before the field changes, so the button is never
			// registered with two managers. Assigning the same manager again excludes it and then
			// includes it again. Assigning null only detaches it.
			set {
				if ((PStyleManager != null)) {
					PStyleManager.ExcludeClass(this);
				}
				PStyleManager = value;
				if ((PStyleManager != null)) {
					PStyleManager.IncludeClass(this);
				}
			}
		}
		
		/// <summary>
		/// Shortcut changes only store the value. They do not redraw, because painting never reads
		/// them.
		/// </summary>
		[Description("Indicates the Shurtcut Key of the button.")]
		[Category("Behavior")]
		[DefaultValue(Shortcut.None)]
		public Shortcut Shortcut {
			get { return PShortcut; }
			set { PShortcut = value; }
		}
		
		[Category("Appearance")]
		[Description("Indicates the type of the ELEntryBoxButton.")]
		[DefaultValue(EntryBoxButtonTypes.Standard)]
		public EntryBoxButtonTypes ButtonType {
			get { return PButtonType; }
			// Redraws because DrawButton chooses its drawing path from this value.
			set {
				PButtonType = value;
				this.DoRefresh();
			}
		}
		
		[Category("Appearance")]
		[Description("Indicates the Color of the Arrow for DropDown and Spin Button types to be drawn.")]
		public Color ArrowColor {
			get { return PArrowColor; }
			set {
				PArrowColor = value;
				DoRefresh();
			}
		}
		
		/// <summary>
		/// Follows the designer's ShouldSerialize naming pattern, so ArrowColor is written only
		/// when it differs from ControlText. Color.Equals also compares the known-color identity,
		/// so an ARGB color that looks identical but is not the known color still counts as
		/// different.
		/// </summary>
		public bool ShouldSerializeArrowColor()
		{
			return (PArrowColor.Equals(Color.FromKnownColor(KnownColor.ControlText)) == false);
		}
		
		/// <summary>
		/// Goes through the property setter so that the reset also redraws the button.
		/// </summary>
		public void ResetArrowColor()
		{
			ArrowColor = Color.FromKnownColor(KnownColor.ControlText);
		}
		
		[Description("Indicates the position of the ELEntryBoxButton."), Category("Appearance"), DefaultValue(LeftRightAlignment.Right)]
		public LeftRightAlignment ButtonPosition {
			get { return PButtonPosition; }
			set {
				PButtonPosition = value;
				this.DoRefresh();
			}
		}
		
		/// <summary>
		/// Only meaningful for spin buttons, where Shortcut belongs to the upper half and this
		/// value to the lower half.
		/// </summary>
		[Description("Indicates the Shurtcut Key of the bottom button of Spin Button."), Category("Behavior"), DefaultValue(Shortcut.None)]
		public Shortcut SecondShortcut {
			get { return PSecondShortcut; }
			set { PSecondShortcut = value; }
		}
		
		[Description("Indicates a string value to be used to define the button."), DefaultValue(""), Category("Behavior")]
		public string Key {
			get { return PKey; }
			set { PKey = value; }
		}
		
		[Description("Indicates whether button is enabled."), Category("Behavior"), DefaultValue(true)]
		public bool Enabled {
			get { return PEnabled; }
			set {
				PEnabled = value;
				DoRefresh();
			}
		}
		
		[Description("Indicates the DropDown control to be shown when the button type is DropDown."), Category("DropDown"), DefaultValue(null)]
		public Control DropDownControl {
			get { return PDropDownControl; }
			set { PDropDownControl = value; }
		}
		
		[Description("Indicates whether shadow should be shown for DropDown window in supported OSs."), DefaultValue(false), Category("DropDown")]
		public bool DropDownShadow {
			get { return PDropDownShadow; }
			set { PDropDownShadow = value; }
		}
		
		[Category("Appearance")]
		[Description("Indicates a string value to be used to show as tooltip text when mouse hovers this button."), DefaultValue("")]
		public string ToolTip {
			get { return PToolTip; }
			set { PToolTip = value; }
		}
		
		/// <summary>
		/// For Spin, this merges both halves: left, top and height come from the upper top down to
		/// the lower bottom, and width comes from the lower half. Example: upper (100,2,15,8) and
		/// lower (100,10,15,8) give (100,2,15,16). It is computed, so the designer hides it.
		/// </summary>
		[Description("Gets the actual position of the EntryBoxButton in EntryBox control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Rectangle Bounds {
			get {
				if ((ButtonType == EntryBoxButtonTypes.Spin)) {
					return new Rectangle(MyButtonRectangle.Left, MyButtonRectangle.Top, MyButtonRectangle2.Width, MyButtonRectangle2.Bottom - MyButtonRectangle.Top);
				}
				return MyButtonRectangle;
			}
		}
		
		/// <summary>
		/// Returns early when no area is laid out, so an unlaid button draws nothing. Only the
		/// standard path uses the RightToLeft argument. A ButtonType outside the three cases draws
		/// nothing.
		/// </summary>
		internal void DrawButton(Graphics MyGraphics, RightToLeft MyRightToLeft)
		{
			if (Bounds.Width <= 0 || Bounds.Height <= 0) {
				return;
			}
			switch (PButtonType) {
				case EntryBoxButtonTypes.Standard:
					DrawStandardButton(MyGraphics, MyRightToLeft);
					break;
				case EntryBoxButtonTypes.DropDown:
					DrawDropDownButton(MyGraphics);
					break;
				case EntryBoxButtonTypes.Spin:
					DrawSpinButton(MyGraphics);
					break;
			}
		}
		
		/// <summary>
		/// Standard and Office2003 share the styled path. Any other visual style draws nothing.
		/// </summary>
		private void DrawDropDownButton(Graphics MyGraphics)
		{
			switch (PVisualStyle) {
				case EditorButtonVisualStyles.System:
					DrawSystemDropDownButton(MyGraphics);
					break;
				case EditorButtonVisualStyles.Standard:
				case EditorButtonVisualStyles.Office2003:
					DrawStandardDropDownButton(MyGraphics);
					break;
			}
		}
		
		private void DrawSystemDropDownButton(Graphics MyGraphics)
		{
			// Uses the XP theme renderer only when themes are enabled on the button and the
			// application is themed. Otherwise it falls back to the classic ControlPaint combo
			// button.
			if (this.PEnableThemes == true && XPThemes.IsAppThemed() == true) {
				XPDropDownButtonAppearance MyAppearance = new XPDropDownButtonAppearance(this.MyButtonRectangle);
				
				XPDropDownButtonStates MyState = XPDropDownButtonStates.Normal;
				switch (this.MyControlState) {
					case ControlStates.Disabled:
						MyState = XPDropDownButtonStates.Disabled;
						break;
					case ControlStates.Hover:
						MyState = XPDropDownButtonStates.Hot;
						break;
					case ControlStates.Pressed:
						MyState = XPDropDownButtonStates.Pressed;
						break;
				}
				MyAppearance.State = MyState;
				MyAppearance.DrawBackground(MyGraphics);
			} else {
				// ButtonState has no hot value, so Hover draws as Normal, and every unlisted state
				// also draws as Normal.
				ButtonState MyState = default(ButtonState);
				switch (this.MyControlState) {
					case ControlStates.Disabled:
						MyState = ButtonState.Inactive;
						break;
					case ControlStates.Hover:
						MyState = ButtonState.Normal;
						break;
					case ControlStates.Pressed:
						MyState = ButtonState.Pushed;
						break;
					default:
						MyState = ButtonState.Normal;
						break;
				}
				ControlPaint.DrawComboButton(MyGraphics, this.MyButtonRectangle, MyState);
			}
		}
		
		private void DrawStandardDropDownButton(Graphics MyGraphics)
		{
			// Works on clones so the per-state overrides below never change the stored styles. The
			// border first takes its color, type and smoothing from the button's own properties,
			// and the state style may then override them.
			PaintStyle MyBackgroundStyle = (PaintStyle)(this.PBackgroundStyle.Clone());
			BorderStyle MyBorder = (BorderStyle)(this.MyBorderStyle.Clone());
			MyBorder.BorderColor = this.PBorderColor;
			MyBorder.BorderType = this.PBorderType;
			MyBorder.SmoothingMode = this.PBorderSmoothingMode;
			TextStyle MyTextStyle = (TextStyle)(this.PTextStyle.Clone());
			ForegroundImageStyle MyForegroundImageStyle = (ForegroundImageStyle)(this.PForegroundImageStyle.Clone());
			
			// The Default state leaves the cloned base styles as they are.
			switch (this.MyControlState) {
				case ControlStates.Disabled:
					PStateStyles.DisabledStyle.UpdateBorderStyle(MyBorder);
					PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyForegroundImageStyle, true);
					PStateStyles.DisabledStyle.UpdatePaintStyle(MyBackgroundStyle);
					PStateStyles.DisabledStyle.UpdateTextStyle(MyTextStyle, true);
					break;
				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateBorderStyle(MyBorder);
					PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.HoverStyle.UpdatePaintStyle(MyBackgroundStyle);
					PStateStyles.HoverStyle.UpdateTextStyle(MyTextStyle);
					break;
				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateBorderStyle(MyBorder);
					PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyForegroundImageStyle);
					PStateStyles.PressedStyle.UpdatePaintStyle(MyBackgroundStyle);
					PStateStyles.PressedStyle.UpdateTextStyle(MyTextStyle);
					break;
			}
			
			DrawStandardStandardButtonBackground(MyGraphics, this.MyButtonRectangle, this.MyInnerRectangle, MyBorder, MyBackgroundStyle, this.MyControlState);

			
			// The arrow is centered in the border's inner rectangle, so it stays clear of the
			// border whatever its thickness.
			DrawDownArrow(MyGraphics, MyBorder.GetInnerRectangle(this.MyButtonRectangle, this.MyInnerRectangle));
			
			// The path is rebuilt on every paint in button-local coordinates (origin 0,0), using
			// the border after state overrides. The previous path is disposed before it is
			// replaced.
			if (MyGraphicsPath != null)
				MyGraphicsPath.Dispose();
			MyGraphicsPath = MyBorder.GetGraphicsPath(new Rectangle(0, 0, this.MyButtonRectangle.Width, this.MyButtonRectangle.Height));
		}
		
		private void DrawSpinButton(Graphics MyGraphics)
		{
			switch (PVisualStyle) {
				case EditorButtonVisualStyles.System:
					DrawSystemSpinButton(MyGraphics);
					break;
				case EditorButtonVisualStyles.Standard:
				case EditorButtonVisualStyles.Office2003:
					DrawStandardSpinButton(MyGraphics);
					break;
			}
		}
		
		/// <summary>
		/// Each half maps its own state (MyControlState for the upper half, MyControlState2 for the
		/// lower half), so one arrow can be hot or pressed while the other is not.
		/// </summary>
		private void DrawSystemSpinButton(Graphics MyGraphics)
		{
			if (this.PEnableThemes == true && XPThemes.IsAppThemed() == true) {
				
				XPSpinUpAppearance MyAppearance = new XPSpinUpAppearance(this.MyButtonRectangle);
				
				XPSpinUpStates MyState = XPSpinUpStates.Normal;
				switch (this.MyControlState) {
					case ControlStates.Disabled:
						MyState = XPSpinUpStates.Disabled;
						break;
					case ControlStates.Hover:
						MyState = XPSpinUpStates.Hot;
						break;
					case ControlStates.Pressed:
						MyState = XPSpinUpStates.Pressed;
						break;
				}
				MyAppearance.State = MyState;
				MyAppearance.DrawBackground(MyGraphics);
			} else {
				ButtonState MyState = default(ButtonState);
				switch (this.MyControlState) {
					case ControlStates.Disabled:
						MyState = ButtonState.Inactive;
						break;
					case ControlStates.Hover:
						MyState = ButtonState.Normal;
						break;
					case ControlStates.Pressed:
						MyState = ButtonState.Pushed;
						break;
					default:
						MyState = ButtonState.Normal;
						break;
				}
				ControlPaint.DrawScrollButton(MyGraphics, this.MyButtonRectangle, ScrollButton.Up, MyState);
			}
			
			if (this.PEnableThemes == true && XPThemes.IsAppThemed() == true) {
				XPSpinDownAppearance MyAppearance = new XPSpinDownAppearance(this.MyButtonRectangle2);
				
				XPSpinDownStates MyState = XPSpinDownStates.Normal;
				switch (this.MyControlState2) {
					case ControlStates.Disabled:
						MyState = XPSpinDownStates.Disabled;
						break;
					case ControlStates.Hover:
						MyState = XPSpinDownStates.Hot;
						break;
					case ControlStates.Pressed:
						MyState = XPSpinDownStates.Pressed;
						break;
				}
				MyAppearance.State = MyState;
				MyAppearance.DrawBackground(MyGraphics);
			} else {
				ButtonState MyState = default(ButtonState);
				switch (this.MyControlState2) {
					case ControlStates.Disabled:
						MyState = ButtonState.Inactive;
						break;
					case ControlStates.Hover:
						MyState = ButtonState.Normal;
						break;
					case ControlStates.Pressed:
						MyState = ButtonState.Pushed;
						break;
					default:
						MyState = ButtonState.Normal;
						break;
				}
				ControlPaint.DrawScrollButton(MyGraphics, this.MyButtonRectangle2, ScrollButton.Down, MyState);
			}
		}
		
		/// <summary>
		/// Each half is painted as a full-height button, with the height of both halves, into its
		/// own bitmap using its own state. Only the matching slice of each bitmap is then copied to
		/// the screen, so the two halves share one continuous border shape but can show different
		/// states. Example: upper top 2 and height 8, lower top 10 and height 8. Both bitmaps are
		/// drawn 16 high. The upper copy takes source rows 0 to 7, and the lower copy takes rows 8
		/// to 15.
		/// </summary>
		private void DrawStandardSpinButton(Graphics MyGraphics)
		{
			// The bitmap is sized to hold the full-height background drawn at origin 0,0.
			Bitmap MyBitmap = new Bitmap(MyButtonRectangle.Width + MyButtonRectangle2.Width + 1, MyButtonRectangle.Height + MyButtonRectangle2.Height + 1);
			Graphics MyBitmapGraphics = Graphics.FromImage(MyBitmap);
			
			PaintStyle MyBackgroundStyle = (PaintStyle)(this.PBackgroundStyle.Clone());
			BorderStyle MyBorder = (BorderStyle)(this.MyBorderStyle.Clone());
			MyBorder.BorderColor = this.PBorderColor;
			MyBorder.BorderType = this.PBorderType;
			MyBorder.SmoothingMode = this.PBorderSmoothingMode;
			
			switch (this.MyControlState) {
				case ControlStates.Disabled:
					PStateStyles.DisabledStyle.UpdateBorderStyle(MyBorder);
					PStateStyles.DisabledStyle.UpdatePaintStyle(MyBackgroundStyle);
					break;
				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateBorderStyle(MyBorder);
					PStateStyles.HoverStyle.UpdatePaintStyle(MyBackgroundStyle);
					break;
				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateBorderStyle(MyBorder);
					PStateStyles.PressedStyle.UpdatePaintStyle(MyBackgroundStyle);
					break;
			}
			
			DrawStandardStandardButtonBackground(MyBitmapGraphics, new Rectangle(0, 0, this.MyButtonRectangle.Width, this.MyButtonRectangle.Height + this.MyButtonRectangle2.Height), this.MyInnerRectangle, MyBorder, MyBackgroundStyle, this.MyControlState);

			// A second bitmap and fresh clones are needed because the first pass already applied
			// the upper half's state overrides.
			Bitmap MyBitmap2 = new Bitmap(MyButtonRectangle.Width + MyButtonRectangle2.Width + 1, MyButtonRectangle.Height + MyButtonRectangle2.Height + 1);
			Graphics MyBitmapGraphics2 = Graphics.FromImage(MyBitmap2);
			
			MyBackgroundStyle = (PaintStyle)(this.PBackgroundStyle.Clone());
			MyBorder = (BorderStyle)(this.MyBorderStyle.Clone());
			MyBorder.BorderColor = this.PBorderColor;
			MyBorder.BorderType = this.PBorderType;
			
			switch (this.MyControlState2) {
				case ControlStates.Disabled:
					PStateStyles.DisabledStyle.UpdateBorderStyle(MyBorder);
					PStateStyles.DisabledStyle.UpdatePaintStyle(MyBackgroundStyle);
					break;
				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateBorderStyle(MyBorder);
					PStateStyles.HoverStyle.UpdatePaintStyle(MyBackgroundStyle);
					break;
				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateBorderStyle(MyBorder);
					PStateStyles.PressedStyle.UpdatePaintStyle(MyBackgroundStyle);
					break;
			}
			
			DrawStandardStandardButtonBackground(MyBitmapGraphics2, new Rectangle(0, 0, this.MyButtonRectangle.Width, this.MyButtonRectangle.Height + this.MyButtonRectangle2.Height), this.MyInnerRectangle, MyBorder, MyBackgroundStyle, this.MyControlState2);
			
			if (MyGraphicsPath != null)
				MyGraphicsPath.Dispose();
			MyGraphicsPath = MyBorder.GetGraphicsPath(new Rectangle(0, 0, this.MyButtonRectangle.Width, this.MyButtonRectangle.Height + this.MyButtonRectangle2.Height));
			
			// The upper slice is copied from the top of the first bitmap. The lower slice starts
			// at the lower half's offset below the upper top.
			MyGraphics.DrawImage(MyBitmap, this.MyButtonRectangle.Left, this.MyButtonRectangle.Top, new Rectangle(0, 0, this.MyButtonRectangle.Width, this.MyButtonRectangle.Height), GraphicsUnit.Pixel);
			MyGraphics.DrawImage(MyBitmap2, this.MyButtonRectangle2.Left, this.MyButtonRectangle2.Top, new Rectangle(0, this.MyButtonRectangle2.Top - this.MyButtonRectangle.Top, this.MyButtonRectangle2.Width, this.MyButtonRectangle2.Height), GraphicsUnit.Pixel);
			
			// Arrows are drawn after both slices so they sit on top of the backgrounds.
			Rectangle MyArrowRectangle = MyBorder.GetInnerRectangle(this.MyButtonRectangle, this.MyInnerRectangle);
			DrawUpArrow(MyGraphics, MyArrowRectangle);
			MyArrowRectangle = MyBorder.GetInnerRectangle(this.MyButtonRectangle2, this.MyInnerRectangle);
			DrawDownArrow(MyGraphics, MyArrowRectangle);
			
			// Draws a one-pixel divider along the top edge of the lower half. Office2003 uses the
			// toolbar end color instead of the border color.
			Pen MyBorderPen = new Pen(MyBorder.BorderColor, 1);
			if ((PVisualStyle == EditorButtonVisualStyles.Office2003)) {
				MyBorderPen.Color = Office2003Colors.ToolStripEnd;
			}
			
			MyGraphics.DrawLine(MyBorderPen, this.MyButtonRectangle2.Left, this.MyButtonRectangle2.Top, this.MyButtonRectangle2.Right - 1, this.MyButtonRectangle2.Top);
			MyBorderPen.Dispose();
			
			// The bitmaps, their graphics objects and the pen are created on every paint, so they
			// are released here.
			MyBitmapGraphics.Dispose();
			MyBitmapGraphics2.Dispose();
			MyBitmap.Dispose();
			MyBitmap2.Dispose();
		}
		
		/// <summary>
		/// Draws a 5-pixel-wide, 3-row downward triangle centered in the rectangle. Integer
		/// division puts any odd leftover pixel on the right or bottom. Example: rectangle
		/// (100,2,15,16) gives X=105 and Y=8, so rows span 105–109 at y=8, 106–108 at y=9, and the
		/// tip is at 107.
		/// </summary>
		private void DrawDownArrow(Graphics MyGraphics, Rectangle MyRectangle)
		{
			int WorkingX = 0;
			int WorkingY = 0;
			
			WorkingX = ((MyRectangle.Width - 5) / 2 + MyRectangle.Left);
			WorkingY = ((MyRectangle.Height - 3) / 2 + MyRectangle.Top);
			
			Pen MyPen = new Pen(PArrowColor, 1);
			
			MyGraphics.DrawLine(MyPen, WorkingX, WorkingY, WorkingX + 4, WorkingY);
			MyGraphics.DrawLine(MyPen, WorkingX + 1, WorkingY + 1, WorkingX + 3, WorkingY + 1);
			MyGraphics.DrawLine(MyPen, WorkingX + 2, WorkingY + 1, WorkingX + 2, WorkingY + 2);
			
			MyPen.Dispose();
		}
		
		/// <summary>
		/// Mirror image of DrawDownArrow with the same centering math. The tip is on the top row
		/// and the full 5-pixel row is two rows below it.
		/// </summary>
		private void DrawUpArrow(Graphics MyGraphics, Rectangle MyRectangle)
		{
			int WorkingX = 0;
			int WorkingY = 0;
			
			WorkingX = ((MyRectangle.Width - 5) / 2 + MyRectangle.Left);
			WorkingY = ((MyRectangle.Height - 3) / 2 + MyRectangle.Top);
			
			Pen MyPen = new Pen(PArrowColor, 1);
			
			MyGraphics.DrawLine(MyPen, WorkingX + 2, WorkingY, WorkingX + 2, WorkingY + 1);
			MyGraphics.DrawLine(MyPen, WorkingX + 1, WorkingY + 1, WorkingX + 3, WorkingY + 1);
			MyGraphics.DrawLine(MyPen, WorkingX, WorkingY + 2, WorkingX + 4, WorkingY + 2);
			
			MyPen.Dispose();
		}
	}
}
