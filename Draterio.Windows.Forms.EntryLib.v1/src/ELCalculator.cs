/*
 * A panel-based control that hosts one calculator child control and forwards its settings to it.
 * Most property setters store the value in a P-prefixed field and then push it into the child's
 * display, OK and Cancel buttons or number format. Value has no field of its own and reads and
 * writes the child directly. Clicks on the child's OK and Cancel buttons are raised again as this
 * control's own events. On every size change and background paint, PositionCalculator recomputes
 * the child's bounds from the header, footer and border settings, using AdjustBorderType to step
 * inside the border.
 */
using System;
using System.ComponentModel;
using System.Reflection; 
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1.Design;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using Draterio.Windows.Forms.EntryLib.v1.Calculation;

namespace Draterio.Windows.Forms.EntryLib.v1 {
    [Designer(typeof(ELCalculatorDesigner)), LicenseProviderAttribute(typeof(EntryLibLicenseProvider)), ToolboxItem(true), ToolboxBitmap(typeof(ELCalculator), "ELCalculator.ico")]
    public class ELCalculator : ELPanelControlBase {
		protected LeftRightAlignment PDisplayScrollBarPosition = LeftRightAlignment.Left;
		private CalculatorControl MyCalculatorControl = new CalculatorControl();
		protected bool PShowOkCancel = true;
		protected string PDecimalSeparator = "";
		protected string PThousandSeparator = "";
		protected CalculatorButtonVisualStyles PButtonVisualStyle = CalculatorButtonVisualStyles.Office2003;
		protected bool PEnableThemes = true;


		/// <summary>
		/// The license is checked only when the constructor is called from code outside this
		/// assembly. The control is made selectable so it can receive focus, which OnGotFocus then
		/// passes to the child. The child starts with empty bounds until PositionCalculator sizes
		/// it.
		/// </summary>
		public ELCalculator() {
			// Verify license:
			if (Assembly.GetCallingAssembly() != typeof(ELCalculator).Assembly) {
				EntryLibLicenseProvider.CheckLicense(typeof(ELCalculator), this);
			}
			SetStyle(ControlStyles.Selectable, true);
			MyCalculatorControl.Bounds = Rectangle.Empty;
			MyCalculatorControl.ScaleFont = false; // The font is inherited

			MyCalculatorControl.buttonOK.Click += new EventHandler(buttonOK_Click);
			MyCalculatorControl.buttonCancel.Click += new EventHandler(buttonCancel_Click);
			Controls.Add(MyCalculatorControl);
		}

		[Description("Occurs whenever the Ok button is clicked."), Category("Action")] public event EventHandler OkButtonClick;
		[Description("Occurs whenever the Cancel button is clicked."), Category("Action")] public event EventHandler CancelButtonClick;

		/// <summary>
		/// Hides the inherited Font so it shows in the property grid and is serialized. The setter
		/// also copies the font into the child, which does not scale it.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)] new public Font Font {
			get { return base.Font; }
			set {
				base.Font = value;
				// Propagate to Calculator Control:
				MyCalculatorControl.Font = value;
			}
		}
		/// <summary>
		/// Only Right puts the display's scroll bar on the right. Left, or any other value, puts it
		/// on the left.
		/// </summary>
		[DefaultValue(LeftRightAlignment.Left), Category("Appearance"), Description("Indicates the position of the ScrollBar in Display.")] public LeftRightAlignment DisplayScrollBarPosition {
			get { return PDisplayScrollBarPosition; }
			set {
				PDisplayScrollBarPosition = value;
				if (PDisplayScrollBarPosition==LeftRightAlignment.Right) {
					MyCalculatorControl.display1.ScrollBarOnRight=true;
				}
				else {
					MyCalculatorControl.display1.ScrollBarOnRight=false;
				}
			}
		}

		/// <summary>
		/// Only the OK and Cancel buttons are affected. Office2003 maps to the matching button
		/// style, and every other value maps to System.
		/// </summary>
		[DefaultValue(CalculatorButtonVisualStyles.Office2003), Description("Indicates the VisualStyle of the buttons in Calculator."), Category("Appearance")] public CalculatorButtonVisualStyles ButtonVisualStyle {
			get { return PButtonVisualStyle; }
			set {
				PButtonVisualStyle = value;
				if (PButtonVisualStyle == CalculatorButtonVisualStyles.Office2003) {
					MyCalculatorControl.buttonOK.VisualStyle = ButtonVisualStyles.Office2003;
					MyCalculatorControl.buttonCancel.VisualStyle = ButtonVisualStyles.Office2003;
				} else {
					MyCalculatorControl.buttonOK.VisualStyle = ButtonVisualStyles.System;
					MyCalculatorControl.buttonCancel.VisualStyle = ButtonVisualStyles.System;
				}
			}
		}
		[DefaultValue(true), Category("Appearance"), Description("Causes the control to be drawn themed on supported environments.")] public bool EnableThemes {
			get { return PEnableThemes; }
			set {
				PEnableThemes = value;
				MyCalculatorControl.buttonOK.EnableThemes = value;
				MyCalculatorControl.buttonCancel.EnableThemes = value;
			}
		}

		[Description("Indicates whether Ok and Cancel buttons will be shown."), DefaultValue(true), Category("Appearance")] public bool ShowOkCancel {
			get { return PShowOkCancel; }
			set {
				PShowOkCancel = value;
				MyCalculatorControl.ShowOkCancel = PShowOkCancel;
			}
		}

		/// <summary>
		/// The array must hold exactly 29 captions. Any other length throws ArgumentException
		/// before the child's captions are touched. A valid array is followed by a refresh, so the
		/// new texts are drawn.
		/// </summary>
		[Description("Indicates the texts of the Calculator buttons."), Category("Appearance")] public string[] ButtonTexts {
			get { return MyCalculatorControl.ButtonCaptions; }
			set {
				if (value.Length != 29) {
					throw new ArgumentException("Wrong string array size, please fill all the button text values!");
				}
				MyCalculatorControl.ButtonCaptions = value;
				DoRefresh();
			}
		}

		/// <summary>
		/// An empty string copies the separator from Application.CurrentCulture at the moment of
		/// setting. A later culture change is not picked up until the property is set again.
		/// </summary>
		[Category("Behavior"), Description("Indicates the character used as Decimal Separator, empty string means it will be defined by the system."), DefaultValue("")] public string DecimalSeparator {
			get { return PDecimalSeparator; }
			set {
				PDecimalSeparator = value;
				if (PDecimalSeparator == "") {
					MyCalculatorControl.MyNfi.NumberDecimalSeparator = Application.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				} else {
					MyCalculatorControl.MyNfi.NumberDecimalSeparator = PDecimalSeparator;
				}
			}
		}
		/// <summary>
		/// Sets the number group separator of the child's format info. An empty string falls back
		/// to the current culture's group separator in the same way as DecimalSeparator.
		/// </summary>
		[Category("Behavior"), Description("Indicates the character used as Decimal Separator, empty string means it will be defined by the system."), DefaultValue("")] public string ThousandSeparator {
			get { return PThousandSeparator; }
			set {
				PThousandSeparator = value;
				if (PThousandSeparator == "") {
					MyCalculatorControl.MyNfi.NumberGroupSeparator = Application.CurrentCulture.NumberFormat.NumberGroupSeparator;
				} else {
					MyCalculatorControl.MyNfi.NumberGroupSeparator = PThousandSeparator;
				}
			}
		}

		[Bindable(true), DefaultValue(0.0), Category("Data"), Description("Represents the value that the control holds.")] public double Value {
			get { return MyCalculatorControl.Value; }
			set { MyCalculatorControl.Value = value; }
		}


		/// <summary>
		/// Repositioning on every background paint means header, footer or border changes that
		/// cause a repaint also move the child. PositionCalculator assigns bounds only when they
		/// differ, so this does not cause repeated layout.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent) {
			base.OnPaintBackground(pevent);
			PositionCalculator();
		}

		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged (e);
			PositionCalculator();
		}

		/// <summary>
		/// Focus is passed straight to the child so keyboard input reaches the calculator. OnClick
		/// selects this control, which in turn lands focus on the child.
		/// </summary>
		protected override void OnGotFocus(EventArgs e) {
			base.OnGotFocus (e);
			MyCalculatorControl.Select();
		}

		protected override void OnClick(EventArgs e) {
			base.OnClick (e);
			this.Select();
		}


		/// <summary>
		/// The event is raised with this control as sender rather than the inner button. It is
		/// raised only when there are subscribers.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e) {
			if (OkButtonClick != null) {
				OkButtonClick(this, e);
			}
		}
		
		private void buttonCancel_Click(object sender, EventArgs e) {
			if (CancelButtonClick != null) {
				CancelButtonClick(this, e);
			}
		}

		/// <summary>
		/// When both header and footer are visible, the full client area is used minus their
		/// heights, and only the sides are inset for the border. Example: with a 200x150 control,
		/// header 20, footer 15 and a Solid border, the rectangle is (0,20,200,115), then
		/// (1,20,198,115). Otherwise the rectangle starts from the container's inner rectangle.
		/// </summary>
		private void PositionCalculator() {
			Rectangle MyCalculatorRectangle = MyContainerInnerRectangle;
			if (PHeaderStyle.Visible && PFooterStyle.Visible) { // Position the panel just with header and footer
				MyCalculatorRectangle = new Rectangle(0, 0, Width, Height);
				MyCalculatorRectangle.Y += PHeaderStyle.Height;
				MyCalculatorRectangle.Height -= PHeaderStyle.Height;
				MyCalculatorRectangle.Height -= PFooterStyle.Height;
				AdjustBorderType(ref MyCalculatorRectangle, false);
			} else { // Position the panel using borders
				// If any one of the four corners has a rectangular shape, the inner rectangle is
				// replaced by the full client area shrunk on all four sides by the border.
				if (PContainerStyle.BorderStyle.BorderShape.BottomLeft == BorderShapes.Rectangle || PContainerStyle.BorderStyle.BorderShape.BottomRight == BorderShapes.Rectangle || PContainerStyle.BorderStyle.BorderShape.TopLeft == BorderShapes.Rectangle || PContainerStyle.BorderStyle.BorderShape.TopRight == BorderShapes.Rectangle) {
					MyCalculatorRectangle = new Rectangle(0, 0, Width, Height);
					AdjustBorderType(ref MyCalculatorRectangle, true);
				}
				if (PHeaderStyle.Visible) {
					MyCalculatorRectangle.Y += PHeaderStyle.Height;
					MyCalculatorRectangle.Height -= PHeaderStyle.Height;
				}
				if (PFooterStyle.Visible) {
					MyCalculatorRectangle.Height -= PFooterStyle.Height;
				}
			}
			// Bounds are assigned only when they change, so repaints that leave the layout
			// unchanged do not resize the child.
			if (!MyCalculatorControl.Bounds.Equals(MyCalculatorRectangle)) {
				MyCalculatorControl.Bounds = MyCalculatorRectangle;
			}
		}

		/// <summary>
		/// Shrinks the rectangle by the border width. Single-line borders take 1 px per side and
		/// double borders take 2 px. DoubleInner3D and DoubleOuter3D add 1 px back to the width: a
		/// width of 200 becomes X 2 with width 197, so the right inset is only 1 px. Unlisted
		/// border types leave the rectangle unchanged. Height is shrunk only when AdjustHeight is
		/// true.
		/// </summary>
		private void AdjustBorderType(ref Rectangle MyRectangle, bool AdjustHeight) {
			switch (PContainerStyle.BorderStyle.BorderType) {
				case BorderTypes.Solid:
				case BorderTypes.Inner3D:
				case BorderTypes.Outer3D:
				case BorderTypes.Dot:
				case BorderTypes.Dash:
					MyRectangle.Inflate(-1, 0);
					if (AdjustHeight) {
						MyRectangle.Inflate(0, -1);
					}
					break;
				case BorderTypes.DoubleInner3D:
				case BorderTypes.DoubleOuter3D:
					MyRectangle.Inflate(-2, 0);
					MyRectangle.Width += 1;
					if (AdjustHeight) {
						MyRectangle.Inflate(0, -2);
					}
					break;
				case BorderTypes.DoubleSolid:
					MyRectangle.Inflate(-2, 0);
					if (AdjustHeight) {
						MyRectangle.Inflate(0, -2);
					}
					break;
			}
		}
	

	}
}
