using Draterio.Windows.Forms.EntryLib.v1.Common;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using BorderStyle = Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Represents an HeaderButton
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(ELHeaderButtonConverter))]
	public class ELHeaderButton : EditorButtonBase, IStyleManager
	{

		#region "  Protected Members  "

		/// <summary>
		/// The type of the Header Button
		/// </summary>
		protected HeaderButtonTypes PButtonType;

		/// <summary>
		/// The arrow color
		/// </summary>
		protected Color PArrowColor = SystemColors.ControlText;

		/// <summary>
		/// The Tag Value
		/// </summary>
		protected string PKey = "";

		/// <summary>
		/// Indicates if the button is enabled
		/// </summary>
		protected bool PEnabled = true;

		/// <summary>
		/// Text to show as tooltip
		/// </summary>
		protected string PToolTip = "";

		#endregion "  Protected Members  "

		#region "  Private Members  "

		/// <summary>
		/// The object that manages the style of this control
		/// </summary>
		private ELStyleManager PStyleManager;

		#endregion "  Private Members  "

		#region "  Constructor and Destructor  "

		/// <summary>
		/// Creates an instance of ELHeaderButton
		/// </summary>
		public ELHeaderButton()
			: base()
		{
			// Set the default Gradient Angle
			this.BackgroundStyle.GradientAngle = 45;
		}

		#endregion "  Contructor and Destructor "

		#region "  Public Propertyes  "


		/// <summary>
		/// Gets or sets the ELStyleManager for this object
		/// </summary>
		[DefaultValue(null), Category("Style Manager"), Description("Indicates the ELStyleManager who manages the style of this control/component.")]
		public ELStyleManager StyleManager
		{
			get
			{
				return this.PStyleManager;
			}
			set
			{
				// The old manager is released before the new one is stored, so only one manager
				// styles this button at a time; assigning null just detaches it.
				if ((this.PStyleManager != null))
				{
					this.PStyleManager.ExcludeClass(this);
				}

				this.PStyleManager = value;

				if ((this.PStyleManager != null))
				{
					this.PStyleManager.IncludeClass(this);
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of the Header Button
		/// </summary>
		[Description("Indicates the type of the Header Button."), Category("Appearance"), DefaultValue(HeaderButtonTypes.Standard)]
		public HeaderButtonTypes ButtonType
		{
			get
			{
				return this.PButtonType;
			}
			set
			{
				this.PButtonType = value;
				// Only the button's own rectangle is redrawn when the type changes.
				DoRefresh(MyButtonRectangle);
			}
		}

		/// <summary>
		/// Gets or sets the color of arrow (use on Spin and DropDownButton)
		/// </summary>
		[Description("Indicates the Color of the Arrow for DropDown and Spin Button types to be drawn."), Category("Appearance")]
		public Color ArrowColor
		{
			get
			{
				return this.PArrowColor;
			}
			set
			{
				this.PArrowColor = value;
				DoRefresh(MyButtonRectangle);
			}
		}

		/// <summary>
		/// Determines if <see cref="ArrowColor" /> value has changed from the default value
		/// </summary>
		/// <returns>True if <see cref="ArrowColor" /> value has changed from the default value</returns>
		public bool ShouldSerializeArrowColor()
		{
			// Pairs with ResetArrowColor: the designer writes ArrowColor into code only when it
			// differs from SystemColors.ControlText, the value the field starts with.
			if ((this.PArrowColor.Equals(SystemColors.ControlText) == false))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Resets the <see cref="ArrowColor" /> property 
		/// </summary>
		public void ResetArrowColor()
		{
			this.ArrowColor = SystemColors.ControlText;
		}

		/// <summary>
		/// Gets or sets the key of the button where you can allocate a value to be used to pass as parameter to the ButtonClick event.
		/// </summary>
		[Category("Behavior"), DefaultValue(""), Description("Indicates a string value to be used to define the button.")]
		public string Key
		{
			get
			{
				return this.PKey;
			}
			set
			{
				this.PKey = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if button is enabled/disabled
		/// </summary>
		[Description("Indicates whether button is enabled."), DefaultValue(true), Category("Behavior")]
		public bool Enabled
		{
			get
			{
				return PEnabled;
			}
			set
			{
				PEnabled = value;
				// The state changes only when it conflicts with the new flag. Enabling resets only
				// a Disabled state, so Hover or Pressed are kept; disabling overrides any state. A
				// refresh happens only when the state actually changes.
				if ((this.PEnabled == true) && (this.MyControlState == ControlStates.Disabled))
				{
					this.MyControlState = ControlStates.Default;
					this.DoRefresh();
				}
				else if ((this.PEnabled == false) && (this.MyControlState != ControlStates.Disabled))
				{
					this.MyControlState = ControlStates.Disabled;
					this.DoRefresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text shown as tooltip when the mouse hovers this button.
		/// </summary>
		[Category("Appearance"), DefaultValue(""), Description("Indicates a string value to be used to show as tooltip text when mouse hovers this button.")]
		public string ToolTip
		{
			get
			{
				return this.PToolTip;
			}
			set
			{
				this.PToolTip = value;
			}
		}

		/// <summary>
		/// Gets the actual position of the HeaderButton in control
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Gets the actual position of the HeaderButton in control.")]
		public Rectangle Bounds
		{
			get { return MyButtonRectangle; }
		}

		#endregion "  Public Propertyes  "

		#region "  Friend Methods  "

		/// <summary>
		/// Draws the control
		/// </summary>
		/// <param name="MyGraphics">The Graphics to draw</param>
		/// <param name="MyRightToLeft">The form orientation</param>
		internal void DrawButton(System.Drawing.Graphics MyGraphics, System.Windows.Forms.RightToLeft MyRightToLeft)
		{
			// Any button type other than Standard and DropDown draws nothing here.
			switch (this.PButtonType)
			{
				case HeaderButtonTypes.Standard:
					this.DrawStandardButton(MyGraphics, MyRightToLeft);
					break;
				case HeaderButtonTypes.DropDown:
					this.DrawDropDownButton(MyGraphics);
					break;
				default:
					break;
			}
		}

		#endregion "  Friend Methods  "

		#region "  Private Methods  "

		/// <summary>
		/// Draws the Combobox button
		/// </summary>
		/// <param name="MyGraphics">The graphics to draw the button</param>
		private void DrawDropDownButton(Graphics MyGraphics)
		{
			// Standard and Office2003 share the same custom drawing; any other visual style draws
			// nothing.
			switch (this.PVisualStyle)
			{
				case Common.EditorButtonVisualStyles.System:
					DrawSystemDropDownButton(MyGraphics);
					break;
				case Common.EditorButtonVisualStyles.Standard:
				case Common.EditorButtonVisualStyles.Office2003:
					DrawStandardDropDownButton(MyGraphics);
					break;
			}
		}

		/// <summary>
		/// Draws the DropDown using System Theme
		/// </summary>
		/// <param name="MyGraphics">The graphics to draw the button</param>
		private void DrawSystemDropDownButton(Graphics MyGraphics)
		{
			XPDropDownButtonAppearance DropDownButton;
			XPDropDownButtonStates MyState;
			ButtonState MyButtonState;

			// Themed drawing needs both this button's EnableThemes flag and an application that is
			// themed. Otherwise the classic ControlPaint combo button is drawn.
			if ((this.PEnableThemes == true) && (XPThemes.IsAppThemed() == true))
			{
				DropDownButton = new XPDropDownButtonAppearance(this.MyButtonRectangle);
				MyState = XPDropDownButtonStates.Normal;

				switch (MyControlState)
				{
					case ControlStates.Disabled:
						MyState = XPDropDownButtonStates.Disabled;
						break;
					case ControlStates.Hover:
						MyState = XPDropDownButtonStates.Hot;
						break;
					case ControlStates.Pressed:
						MyState = XPDropDownButtonStates.Pressed;
						break;
					case ControlStates.Default:
						break;
				}

				DropDownButton.State = MyState;
				DropDownButton.DrawBackground(MyGraphics);
			}
			else
			{
				MyButtonState = ButtonState.Normal;

				switch (MyControlState)
				{
					case ControlStates.Disabled:
						MyButtonState = ButtonState.Inactive;
						break;
					// ButtonState has no hot state, so hover draws the same as Normal in the
					// classic fallback.
					case ControlStates.Hover:
						MyButtonState = ButtonState.Normal;
						break;
					case ControlStates.Pressed:
						MyButtonState = ButtonState.Pushed;
						break;
					case ControlStates.Default:
						break;
				}

				ControlPaint.DrawComboButton(MyGraphics, this.MyButtonRectangle, MyButtonState);
			}
		}

		/// <summary>
		/// Draws the DropDown using Standard Theme
		/// </summary>
		/// <param name="MyGraphics">The graphics to draw the button</param>
		private void DrawStandardDropDownButton(Graphics MyGraphics)
		{
			// The styles are cloned so that laying the Disabled, Hover or Pressed state styles
			// over them never changes the button's stored styles. In the Default state the clones
			// are used unchanged.
			PaintStyle MyTempBackgroundStyle = (PaintStyle)this.PBackgroundStyle.Clone();
			BorderStyle MyTempBorderStyle = (BorderStyle)this.MyBorderStyle.Clone();
			// The button's own border color and type replace the cloned values first, so a state
			// style can still override them afterwards.
			MyTempBorderStyle.BorderColor = this.PBorderColor;
			MyTempBorderStyle.BorderType = this.PBorderType;
			TextStyle MyTempTextStyle = (TextStyle)this.PTextStyle.Clone();
			ForegroundImageStyle MyTempForeImageStyle = (ForegroundImageStyle)this.PForegroundImageStyle.Clone();

			switch (MyControlState)
			{
				case ControlStates.Disabled:
					this.PStateStyles.DisabledStyle.UpdateBorderStyle(MyTempBorderStyle);
					this.PStateStyles.DisabledStyle.UpdateForegroundImageStyle(MyTempForeImageStyle, true);
					this.PStateStyles.DisabledStyle.UpdatePaintStyle(MyTempBackgroundStyle);
					this.PStateStyles.DisabledStyle.UpdateTextStyle(MyTempTextStyle, true);
					break;
				case ControlStates.Hover:
					this.PStateStyles.HoverStyle.UpdateBorderStyle(MyTempBorderStyle);
					this.PStateStyles.HoverStyle.UpdateForegroundImageStyle(MyTempForeImageStyle);
					this.PStateStyles.HoverStyle.UpdatePaintStyle(MyTempBackgroundStyle);
					this.PStateStyles.HoverStyle.UpdateTextStyle(MyTempTextStyle);
					break;
				case ControlStates.Pressed:
					this.PStateStyles.PressedStyle.UpdateBorderStyle(MyTempBorderStyle);
					this.PStateStyles.PressedStyle.UpdateForegroundImageStyle(MyTempForeImageStyle);
					this.PStateStyles.PressedStyle.UpdatePaintStyle(MyTempBackgroundStyle);
					this.PStateStyles.PressedStyle.UpdateTextStyle(MyTempTextStyle);
					break;
			}

			DrawStandardStandardButtonBackground(MyGraphics, this.MyButtonRectangle, this.MyInnerRectangle, MyTempBorderStyle, MyTempBackgroundStyle, this.MyControlState);
			DrawDownArrow(MyGraphics, MyTempBorderStyle.GetInnerRectangle(this.MyButtonRectangle, this.MyInnerRectangle));
			// The path is built in button-local coordinates with its origin at 0,0, unlike the
			// drawing above, which uses MyButtonRectangle.
			if (MyGraphicsPath != null)
				MyGraphicsPath.Dispose();
			MyGraphicsPath = MyTempBorderStyle.GetGraphicsPath(new Rectangle(0, 0, this.MyButtonRectangle.Width, this.MyButtonRectangle.Height));
		}

		/// <summary>
		/// Draws the Down Arrow
		/// </summary>
		/// <param name="MyGraphics">The graphics to draw the arrow.</param>
		/// <param name="MyRectangle">The rectangle in which the button will be drawn.</param>
		private void DrawDownArrow(Graphics MyGraphics, Rectangle MyRectangle)
		{
			//**********************************************************************
			/* Draw the down arrow
			 * 
			 * *....*
			 *  *..*
			 *   **
			 */
			//**********************************************************************
			int DeltaX = 0;
			int DeltaY = 0;

			// Centres an arrow 5 pixels wide and 3 rows high. For a rectangle 17 wide at Left 100,
			// (17 - 4) / 2 = 6, so the rows span x 106–110, 107–109 and 108. Integer division puts
			// any odd spare pixel on the right.
			DeltaX = (MyRectangle.Width - 4) / 2 + MyRectangle.Left;
			DeltaY = (MyRectangle.Height - 3) / 2 + MyRectangle.Top;

			Pen MyPen = new Pen(this.PArrowColor, 1);

			MyGraphics.DrawLine(MyPen, DeltaX, DeltaY, DeltaX + 4, DeltaY);
			MyGraphics.DrawLine(MyPen, DeltaX + 1, DeltaY + 1, DeltaX + 3, DeltaY + 1);
			MyGraphics.DrawLine(MyPen, DeltaX + 2, DeltaY + 1, DeltaX + 2, DeltaY + 2);

			MyPen.Dispose();
		}

		/// <summary>
		/// Draws the Up Arrow
		/// </summary>
		/// <param name="MyGraphics">The graphics to draw the arrow.</param>
		/// <param name="MyRectangle">The rectangle in which the button will be drawn.</param>
		private void DrawUpArrow(Graphics MyGraphics, Rectangle MyRectangle)
		{
			int DeltaX;
			int DeltaY;

			//**********************************************************************
			/* Draw the up arrow
			 * 
			 *  **
			 * *..*
			 *******
			 */
			//**********************************************************************

			DeltaX = (MyRectangle.Width - 5) / 2 + MyRectangle.Left;
			// The up arrow subtracts 5 where the down arrow subtracts 4. For a width of 16, this
			// arrow starts at Left + 5 and the down arrow at Left + 6. For a width of 17, both
			// start at Left + 6.
			DeltaY = (MyRectangle.Height - 3) / 2 + MyRectangle.Top;

			Pen MyPen = new Pen(this.PArrowColor, 1);

			MyGraphics.DrawLine(MyPen, DeltaX + 2, DeltaY, DeltaX + 2, DeltaY + 1);
			MyGraphics.DrawLine(MyPen, DeltaX + 1, DeltaY + 1, DeltaX + 3, DeltaY + 1);
			MyGraphics.DrawLine(MyPen, DeltaX, DeltaY + 2, DeltaX + 4, DeltaY + 2);

			MyPen.Dispose();
		}

		#endregion "  Private Methods  "

	}
}
