/*
 * Paints one editor button, either as a drop-down arrow button or as a spin button split into an
 * upper and a lower half. DrawButton chooses by ButtonType and then by the inherited visual style.
 * System uses XP theme parts when themes are enabled and active, and ControlPaint otherwise, while
 * Standard and Office2003 draw with the library's paint, border and state styles. The inherited
 * MyButtonRectangle and MyControlState describe the drop-down button or the upper spin half, and
 * MyButtonRectangle2 and MyControlState2 describe the lower half; all are read as they stand when
 * DrawButton runs. Standard drawing also replaces the inherited MyGraphicsPath with the outline of
 * the button just drawn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using BorderStyle = Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>Represents a customizable ComboBox button of the ELComboBoxButton class.</summary>
	[Serializable()]	
	[TypeConverter(typeof(Draterio.Windows.Forms.EntryLib.v1.ELComboBoxButtonConverter))]
	public class ELComboBoxButton:EditorButtonBase
	{
// Variables Declaration ///////////////////////////////////////////////////////

		protected ELComboBoxButtonTypes PButtonType = ELComboBoxButtonTypes.DropDown;
		protected Color PArrowColor = SystemColors.ControlText;
		protected LeftRightAlignment PButtonPosition = LeftRightAlignment.Right;
		/// <summary>
		/// Size.Empty means no requested size; ShouldSerializeButtonSize and ResetButtonSize treat
		/// it as the default.
		/// </summary>
		protected Size PButtonSize = Size.Empty;

		/// <summary>
		/// State and rectangle of the lower spin half, used only by the spin drawing methods.
		/// </summary>
		internal ControlStates MyControlState2;
		internal Rectangle MyButtonRectangle2 = Rectangle.Empty;
		internal BorderStyle MyBorderStyle2 = new BorderStyle();

////////////////////////////////////////////////////////////////// Variables Declaration //


// Constructors ////////////////////////////////////////////////////////////////
		
		/// <summary>Initializes a new instance of the ELComboBoxButton class.</summary>
		public ELComboBoxButton()
		{
		}

////////////////////////////////////////////////////////////////// Constructors //

// Properties Region //////////////////////////////////////////////////////////////
		/// <summary>Gets and Sets the type of this ELComboBoxButton.</summary>
		[Category("Appearance"),Description("Indicates the type of the ELComboBoxButton."),DefaultValue(ELComboBoxButtonTypes.DropDown)]
		public ELComboBoxButtonTypes ButtonType
		{
			get{return PButtonType;}
			set
			{
				PButtonType = value;
				// Each setter stores the value and calls DoRefresh so the change is redrawn.
				DoRefresh();
			}
		}

		/// <summary>Gets and sets the color of the arrow to be drawn for the DropDown and Spin button types.</summary>
		[Category("Appearance"),Description("Indicates the Color of the Arrow for DropDown and Spin Button types to be drawn.")]
		public Color ArrowColor
		{
			get{return PArrowColor;}
			set
			{
				PArrowColor = value;
				DoRefresh();
			}
		}

		/// <summary>Signals the Control's PropertyGrid to serialize the value of the ArrowColor property.</summary>
		public bool ShouldSerializeArrowColor()
		{
			// Color equality also compares how a color was made, so a plain ARGB color with the
			// same components as ControlText still counts as changed and is written out.
			return (Equals(PArrowColor, SystemColors.ControlText)==false);
		}
		/// <summary>Signals the Control's PropertyGrid to reset the value of the ArrowColor property.</summary>
		public void ResetArrowColor()
		{
			ArrowColor = SystemColors.ControlText;
		}

		/// <summary>Gets and sets the position of the ELComboBoxButton.</summary>
		[Category("Appearance"),Description("Indicates the position of the ELEntryBoxButton."),DefaultValue(LeftRightAlignment.Right)]
		public LeftRightAlignment ButtonPosition
		{
			get{return PButtonPosition;}
			set
			{
				PButtonPosition = value;
				DoRefresh();
			}
		}

		/// <summary>Gets and sets the desired size of the ELComboBoxButton.</summary>
		[Category("Appearance"),Description("Indicates the desired size of the ELComboBoxButton.")]
		public Size ButtonSize
		{
			get{return PButtonSize;}
			set
			{
				PButtonSize = value;
				DoRefresh();
			}
		}

		/// <summary>Signals the Control's PropertyGrid to serialize the value of the ButtonSize property.</summary>
		public bool ShouldSerializeButtonSize()
		{
			return Equals(PButtonSize,Size.Empty)==false;
		}
		/// <summary>Signals the Control's PropertyGrid to reset the value of the ButtonSize property.</summary>
		public void ResetButtonSize()
		{
			ButtonSize = Size.Empty;
		}

////////////////////////////////////////////////////////////////// Properties Region //

// Methods Region /////////////////////////////////////////////////////////////
		/// <summary>Draws this ELComboBoxButton.</summary>
		/// <remarks>Ussualy, you don't ever call this method.</remarks>
		/// <param name="MyGraphics">A Graphics to draw on.</param>
		internal void DrawButton(Graphics MyGraphics)
		{
			// A ButtonType other than DropDown or Spin draws nothing.
			switch(PButtonType)
			{
				case ELComboBoxButtonTypes.DropDown:
					DrawDropDownButton(MyGraphics);
					break;

				case ELComboBoxButtonTypes.Spin:
					DrawSpinButton(MyGraphics);
					break;
			}
		}
		private void DrawDropDownButton(Graphics MyGraphics)
		{
			// System takes the OS look, while Standard and Office2003 share the library's own
			// drawing; any other style draws nothing.
			switch(PVisualStyle)
			{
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
			XPDropDownButtonAppearance aXPDropDownButtonAppearance;
			XPDropDownButtonStates aXPDropDownButtonStates;
			ButtonState aButtonState;

			// Themed drawing needs both PEnableThemes and themes active for the application;
			// otherwise ControlPaint draws the classic button.
			if(PEnableThemes && XPThemes.IsAppThemed()==true)
			{
				aXPDropDownButtonAppearance = new XPDropDownButtonAppearance(MyButtonRectangle);
				aXPDropDownButtonStates = XPDropDownButtonStates.Normal;
				// Normal is preset, so any state not listed keeps it.
				switch(MyControlState)
				{
					case ControlStates.Disabled:
						aXPDropDownButtonStates = XPDropDownButtonStates.Disabled;
						break;

					case ControlStates.Hover:
						aXPDropDownButtonStates = XPDropDownButtonStates.Hot;
						break;

					case ControlStates.Pressed:
						aXPDropDownButtonStates = XPDropDownButtonStates.Pressed;
						break;
				}
				aXPDropDownButtonAppearance.State = aXPDropDownButtonStates;
				aXPDropDownButtonAppearance.DrawBackground(MyGraphics);
			}
			else
			{
				aButtonState = ButtonState.Normal;
				switch(MyControlState)
				{
					case ControlStates.Disabled:
						aButtonState = ButtonState.Inactive;
						break;

					// ButtonState has no hot value, so Hover draws like Normal in the classic
					// look.
					case ControlStates.Hover:
						aButtonState = ButtonState.Normal;
						break;

					case ControlStates.Pressed:
						aButtonState = ButtonState.Pushed;
						break;
				}
				ControlPaint.DrawComboButton(MyGraphics,MyButtonRectangle,aButtonState);
			}
		}
		private void DrawStandardDropDownButton(Graphics MyGraphics)
		{
			// The clones stop the state overrides below from changing the stored base styles,
			// which every later paint starts from again.
			PaintStyle aPaintStyle = (PaintStyle)PBackgroundStyle.Clone();
			BorderStyle aBorderStyle = (BorderStyle)MyBorderStyle.Clone();
			aBorderStyle.BorderColor = PBorderColor;
			aBorderStyle.BorderType = PBorderType;
			aBorderStyle.SmoothingMode = PBorderSmoothingMode;

			TextStyle aTextStyle = (TextStyle)PTextStyle.Clone();
			ForegroundImageStyle aForegroundImageStyle = (ForegroundImageStyle)PForegroundImageStyle.Clone();

			switch(MyControlState)
			{
				case ControlStates.Disabled:
					// Disabled passes true to the image and text updates, unlike Hover and
					// Pressed; any other state keeps the base styles unchanged.
					PStateStyles.DisabledStyle.UpdateBorderStyle(aBorderStyle);
					PStateStyles.DisabledStyle.UpdateForegroundImageStyle(aForegroundImageStyle,true);
					PStateStyles.DisabledStyle.UpdatePaintStyle(aPaintStyle);
					PStateStyles.DisabledStyle.UpdateTextStyle(aTextStyle,true);
					break;

				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateBorderStyle(aBorderStyle);
					PStateStyles.HoverStyle.UpdateForegroundImageStyle(aForegroundImageStyle);
					PStateStyles.HoverStyle.UpdatePaintStyle(aPaintStyle);
					PStateStyles.HoverStyle.UpdateTextStyle(aTextStyle);
					break;

				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateBorderStyle(aBorderStyle);
					PStateStyles.PressedStyle.UpdateForegroundImageStyle(aForegroundImageStyle);
					PStateStyles.PressedStyle.UpdatePaintStyle(aPaintStyle);
					PStateStyles.PressedStyle.UpdateTextStyle(aTextStyle);
					break;
			}

			DrawStandardStandardButtonBackground(MyGraphics,MyButtonRectangle,MyInnerRectangle,aBorderStyle,aPaintStyle,MyControlState);
			// The arrow is centred inside the border's inner area, not in the full button
			// rectangle.
			DrawDownArrow(MyGraphics,aBorderStyle.GetInnerRectangle(MyButtonRectangle,MyInnerRectangle));
			// The previous path is disposed before it is replaced. The new one has the button's
			// size but sits at the origin, not at the button's position.
			if (MyGraphicsPath != null)
				MyGraphicsPath.Dispose();
			MyGraphicsPath = aBorderStyle.GetGraphicsPath(new Rectangle(0,0,MyButtonRectangle.Width,MyButtonRectangle.Height));
		}

		private void DrawSpinButton(Graphics MyGraphics)
		{
			switch(PVisualStyle)
			{
				case EditorButtonVisualStyles.System:
					DrawSystemSpinButton(MyGraphics);
					break;

				case EditorButtonVisualStyles.Standard:
				case EditorButtonVisualStyles.Office2003:
					DrawStandardSpinButton(MyGraphics);
					break;
			}
		}
		private void DrawSystemSpinButton(Graphics MyGraphics)
		{
			XPSpinUpAppearance aXPSpinUpAppearance;
			XPSpinUpStates aXPSpinUpStates;
			ButtonState aButtonState;

			XPSpinDownAppearance aXPSpinDownAppearance;
			XPSpinDownStates aXPSpinDownStates;

			// The two halves are drawn independently, each from its own rectangle and state.
			// Themed mode uses spin-up and spin-down parts, and classic mode uses scroll buttons
			// pointing up and down.
			if(PEnableThemes && XPThemes.IsAppThemed()==true)
			{
				aXPSpinUpAppearance = new XPSpinUpAppearance(MyButtonRectangle);
				aXPSpinUpStates = XPSpinUpStates.Normal;
				switch(MyControlState)
				{
					case ControlStates.Disabled:
						aXPSpinUpStates = XPSpinUpStates.Disabled;
						break;

					case ControlStates.Hover:
						aXPSpinUpStates = XPSpinUpStates.Hot;
						break;

					case ControlStates.Pressed:
						aXPSpinUpStates = XPSpinUpStates.Pressed;
						break;
				}
				aXPSpinUpAppearance.State = aXPSpinUpStates;
				aXPSpinUpAppearance.DrawBackground(MyGraphics);
			}
			else
			{
				aButtonState = ButtonState.Normal;
				switch(MyControlState)
				{
					case ControlStates.Disabled:
						aButtonState = ButtonState.Inactive;
						break;

					case ControlStates.Hover:
						aButtonState = ButtonState.Normal;
						break;

					case ControlStates.Pressed:
						aButtonState = ButtonState.Pushed;
						break;
				}
				ControlPaint.DrawScrollButton(MyGraphics,MyButtonRectangle,ScrollButton.Up,aButtonState);
			}

			if(PEnableThemes && XPThemes.IsAppThemed()==true)
			{
				aXPSpinDownAppearance = new XPSpinDownAppearance(MyButtonRectangle2);
				aXPSpinDownStates = XPSpinDownStates.Normal;
				switch(MyControlState2)
				{
					case ControlStates.Disabled:
						aXPSpinDownStates = XPSpinDownStates.Disabled;
						break;

					case ControlStates.Hover:
						aXPSpinDownStates = XPSpinDownStates.Hot;
						break;

					case ControlStates.Pressed:
						aXPSpinDownStates = XPSpinDownStates.Pressed;
						break;
				}
				aXPSpinDownAppearance.State = aXPSpinDownStates;
				aXPSpinDownAppearance.DrawBackground(MyGraphics);
			}
			else
			{
				ButtonState aButtonState2 = ButtonState.Normal;
				switch(MyControlState2)
				{
					case ControlStates.Disabled:
						aButtonState2 = ButtonState.Inactive;
						break;

					case ControlStates.Hover:
						aButtonState2 = ButtonState.Normal;
						break;

					case ControlStates.Pressed:
						aButtonState2 = ButtonState.Pushed;
						break;
				}
				ControlPaint.DrawScrollButton(MyGraphics,MyButtonRectangle2,ScrollButton.Down,aButtonState2);
			}

		}
		/// <summary>
		/// Draws both halves as one continuous background shape while letting each half show its
		/// own state. The background is painted twice off-screen, once with the upper state and
		/// once with the lower, each time over the full combined height. The matching slice of each
		/// bitmap is then copied onto MyGraphics, and the arrows and a separator line are drawn
		/// directly on top.
		/// </summary>
		private void DrawStandardSpinButton(Graphics MyGraphics)
		{
			Bitmap MyBitmap1 = new Bitmap(MyButtonRectangle.Width + MyButtonRectangle2.Width+1, MyButtonRectangle.Height + MyButtonRectangle2.Height+1);
			Bitmap MyBitmap2;
			Graphics MyBitmapGraphics1 = Graphics.FromImage(MyBitmap1);
			Graphics MyBitmapGraphics2;

			PaintStyle aPaintStyle = (PaintStyle)PBackgroundStyle.Clone();
			BorderStyle aBorderStyle = (BorderStyle)MyBorderStyle.Clone();
				aBorderStyle.BorderColor = PBorderColor;
				aBorderStyle.BorderType = PBorderType;
			switch(MyControlState)
			{
				case ControlStates.Disabled:
					PStateStyles.DisabledStyle.UpdateBorderStyle(aBorderStyle);
					PStateStyles.DisabledStyle.UpdatePaintStyle(aPaintStyle);
					break;

				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateBorderStyle(aBorderStyle);
					PStateStyles.HoverStyle.UpdatePaintStyle(aPaintStyle);
					break;

				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateBorderStyle(aBorderStyle);
					PStateStyles.PressedStyle.UpdatePaintStyle(aPaintStyle);
					break;
			}
			// The background spans the height of both halves, so a border or gradient runs as one
			// shape; only its top slice is taken from this bitmap.
			DrawStandardStandardButtonBackground(MyBitmapGraphics1,new Rectangle(0,0,MyButtonRectangle.Width,MyButtonRectangle.Height+MyButtonRectangle2.Height),MyInnerRectangle,aBorderStyle,aPaintStyle,MyControlState);

			MyBitmap2 = new Bitmap(MyButtonRectangle.Width + MyButtonRectangle2.Width+1, MyButtonRectangle.Height + MyButtonRectangle2.Height+1);
			MyBitmapGraphics2 = Graphics.FromImage(MyBitmap2);
			// Fresh clones, so the lower half's overrides do not build on the upper half's state
			// changes.
			aPaintStyle = (PaintStyle)PBackgroundStyle.Clone();
			aBorderStyle = (BorderStyle)MyBorderStyle.Clone();
			aBorderStyle.BorderColor = PBorderColor;
			aBorderStyle.BorderType = PBorderType;
			switch(MyControlState2)
			{
				case ControlStates.Disabled:
					PStateStyles.DisabledStyle.UpdateBorderStyle(aBorderStyle);
					PStateStyles.DisabledStyle.UpdatePaintStyle(aPaintStyle);
					break;

				case ControlStates.Hover:
					PStateStyles.HoverStyle.UpdateBorderStyle(aBorderStyle);
					PStateStyles.HoverStyle.UpdatePaintStyle(aPaintStyle);
					break;

				case ControlStates.Pressed:
					PStateStyles.PressedStyle.UpdateBorderStyle(aBorderStyle);
					PStateStyles.PressedStyle.UpdatePaintStyle(aPaintStyle);
					break;
			}

			DrawStandardStandardButtonBackground(MyBitmapGraphics2,new Rectangle(0,0,MyButtonRectangle.Width,MyButtonRectangle.Height+MyButtonRectangle2.Height),MyInnerRectangle,aBorderStyle,aPaintStyle,MyControlState2);
			if (MyGraphicsPath != null)
				MyGraphicsPath.Dispose();
			// The stored path covers the whole spin button, both halves together.
			MyGraphicsPath = aBorderStyle.GetGraphicsPath(new Rectangle(0,0,MyButtonRectangle.Width,MyButtonRectangle.Height + MyButtonRectangle2.Height));

			MyGraphics.DrawImage(MyBitmap1,MyButtonRectangle.Left,MyButtonRectangle.Top,new Rectangle(0,0,MyButtonRectangle.Width,MyButtonRectangle.Height),GraphicsUnit.Pixel);
			// The source slice starts at the lower half's offset from the upper one, so the two
			// slices join without a seam. With the upper rectangle at y=2 and the lower at y=11,
			// both 9 high, rows 0 to 8 of bitmap 1 land at y=2 and rows 9 to 17 of bitmap 2 land
			// at y=11.
			MyGraphics.DrawImage(MyBitmap2,MyButtonRectangle2.Left,MyButtonRectangle2.Top,new Rectangle(0,MyButtonRectangle2.Top-MyButtonRectangle.Top,MyButtonRectangle2.Width,MyButtonRectangle2.Height),GraphicsUnit.Pixel);

			Rectangle MyRectangle;
				MyRectangle = aBorderStyle.GetInnerRectangle(MyButtonRectangle,MyInnerRectangle);
			DrawUpArrow(MyGraphics,MyRectangle);

			MyRectangle = aBorderStyle.GetInnerRectangle(MyButtonRectangle2,MyInnerRectangle);
			DrawDownArrow(MyGraphics,MyRectangle);
			// A one-pixel line across the top of the lower half separates the halves; Office2003
			// draws it in the menu border color instead of the border color.
			Pen MyPen = new Pen(aBorderStyle.BorderColor,1);
				if(PVisualStyle == EditorButtonVisualStyles.Office2003)
				{
					MyPen.Color = Office2003Colors.MenuBorder;
				}
				MyGraphics.DrawLine(MyPen,MyButtonRectangle2.Left,MyButtonRectangle2.Top,MyButtonRectangle2.Right-1,MyButtonRectangle2.Top);
				MyPen.Dispose();
			MyBitmapGraphics1.Dispose();
			MyBitmapGraphics2.Dispose();
			MyBitmap1.Dispose();
			MyBitmap2.Dispose();
		}


		/// <summary>
		/// Centres a downward triangle 5 pixels wide and 3 high in MyRectangle, with rows of 5, 3
		/// and 1 pixels. For a 16 by 9 area at (80,2), MyLeft is (16-5)/2+80=85 and MyTop is
		/// (9-3)/2+2=5, so the rows cover x 85-89 at y 5, x 86-88 at y 6 and x 87 at y 7. Integer
		/// division leaves any odd extra pixel on the right or bottom.
		/// </summary>
		private void DrawDownArrow(Graphics MyGraphics, Rectangle MyRectangle)
		{
			int MyLeft=0;
			int MyTop=0;

			MyLeft = ((MyRectangle.Width - 5) / 2) + MyRectangle.Left;
			MyTop = ((MyRectangle.Height - 3) / 2) + MyRectangle.Top;

			// Draw the arrow
			Pen MyPen = new Pen(PArrowColor,1);
			MyGraphics.DrawLine(MyPen,MyLeft,MyTop,MyLeft+4,MyTop);
			MyGraphics.DrawLine(MyPen,MyLeft+1,MyTop+1,MyLeft+3,MyTop+1);
			// This vertical line redraws the middle pixel of the second row and adds the tip on
			// the third.
			MyGraphics.DrawLine(MyPen,MyLeft+2,MyTop+1,MyLeft+2,MyTop+2);
			MyPen.Dispose();
		}

		/// <summary>
		/// Mirror of DrawDownArrow with the same centring: the single-pixel tip is on top and the
		/// 5-pixel row is at the bottom.
		/// </summary>
		private void DrawUpArrow(Graphics MyGraphics, Rectangle MyRectangle)
		{
			int MyLeft=0;
			int MyTop=0;

			MyLeft = ((MyRectangle.Width - 5) / 2) + MyRectangle.Left;
			MyTop = ((MyRectangle.Height - 3) / 2) + MyRectangle.Top;

			// Draw the arrow
			Pen MyPen = new Pen(PArrowColor,1);
			MyGraphics.DrawLine(MyPen,MyLeft+2,MyTop,MyLeft+2,MyTop+1);
			MyGraphics.DrawLine(MyPen,MyLeft+1,MyTop+1,MyLeft+3,MyTop+1);
			MyGraphics.DrawLine(MyPen,MyLeft,MyTop+2,MyLeft+4,MyTop+2);
			MyPen.Dispose();
		}


////////////////////////////////////////////////////////////////// Methods Region //
	}
}
