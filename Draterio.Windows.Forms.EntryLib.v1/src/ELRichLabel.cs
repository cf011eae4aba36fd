using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;
using System.Resources;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using System.Security.Permissions;
using Draterio.Windows.Forms.EntryLib.v1.RichLabel;
using Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	#region ELRichLabel Class

	/// <summary>
	/// A Very glossy Label control.
	/// </summary>
	[ToolboxItem(true), Designer(typeof(Draterio.Windows.Forms.EntryLib.v1.Design.ELRichLabelDesigner)), LicenseProvider(typeof(EntryLibLicenseProvider))]
	[DefaultBindingProperty("Text")]
	[ToolboxBitmap(typeof(Draterio.Windows.Forms.EntryLib.v1.ELRichLabel), "ELRichLabel.ico")]
	public class ELRichLabel : Draterio.Windows.Forms.EntryLib.v1.ELShapeControlBase
	{
		#region Form Designer Code
		private Draterio.Windows.Forms.EntryLib.v1.RichLabel.InnerRichLabel MyInnerRichLabel = new Draterio.Windows.Forms.EntryLib.v1.RichLabel.InnerRichLabel();

		#endregion
		#region Constructor & Initialization

		/// <summary>
		/// The default constructor
		/// </summary>
		public ELRichLabel() : base()
		{
			// The license check runs only when a foreign assembly constructs the control; controls
			// created inside this library skip it.
			if(System.Reflection.Assembly.GetCallingAssembly() != typeof(ELRichLabel).Assembly)
			{
				EntryLibLicenseProvider.CheckLicense(typeof(ELRichLabel), this);
			}

			// The inner label fills the client area, so the container background image is not
			// drawn beneath it.
			this.ShouldDrawContainerBackgroundImage = false;

			// Both the normal and the hover link colors start from the inherited ForeColor, which
			// matches the ControlText defaults checked by the serialization methods below.
			this.MyInnerRichLabel.BackgroundStyle.ForeColor = base.ForeColor;
			this.MyInnerRichLabel.BackgroundStyle.HoverForeColor = base.ForeColor;
			// Link clicks from the inner label are raised again from this control so that handlers
			// see the ELRichLabel as the sender.
			this.MyInnerRichLabel.LinkClick += new Draterio.Windows.Forms.EntryLib.v1.RichLabel.InnerRichLabel.LinkClickHandler(MyInnerRichLabel_LinkClick);


			this.Controls.Add(this.MyInnerRichLabel);
		}

		/// <summary>
		/// Dispose the control
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose(disposing);
		}


		#endregion
		#region Events declaration and Invoking methods.

		///<summary>
		///Occurs when one of the Link items in ELRichLabel is clicked.
		///</summary>
		[Category("Action"), Description("Occurs when one of the Link items in ELRichLabel is clicked.")]
		public event Draterio.Windows.Forms.EntryLib.v1.ELRichLabel.LinkClickEventHandler LinkClick;

		/// <summary>
		/// Delegate for the LinkClickEventHandler Event.
		/// <param name="sender">The control that fired the LinkClickEventHandler event.</param>
		/// <param name="e">An LinkClickEventHandlerEventArgs that provides information about the Links Clicked.</param>
		/// </summary>		
		public delegate void LinkClickEventHandler(object sender, LinkClickEventArgs e);

		#endregion
		#region Overriden Event and Invoking methods


		/// <summary>
		/// Overrides OnPaintBackground and performs all painting as needed.
		/// </summary>
		/// <param name="pevent">Paint Event Arguments</param>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);
			// The inner label is repositioned on every background paint as well as on resize,
			// because border changes repaint without changing size.
			PositionRichLabel();
		}

		/// <summary>
		/// Overrides OnSizeChanged and performs all painting as needed.
		/// </summary>
		/// <param name="e">An EventArgs that provides information about the Size Event.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			PositionRichLabel();
		}

		private void MyInnerRichLabel_LinkClick(object sender, Draterio.Windows.Forms.EntryLib.v1.RichLabel.LinkClickEventArgs e)
		{
			if(LinkClick != null)
			{
				LinkClick(this, e);
			}
		}
		#endregion
		#region Methods and Utility Functions.

		private void PositionRichLabel()
		{
			Rectangle RectToPosition = new Rectangle(0, 0, this.Width, this.Height);

			// If any corner is flat, the inset comes from the border type. Only when all four
			// corners are shaped does the border style compute the inner rectangle itself.
			if(PBorderStyle.BorderShape.BottomLeft == BorderShapes.Rectangle
				|| PBorderStyle.BorderShape.BottomRight == BorderShapes.Rectangle 
				|| PBorderStyle.BorderShape.TopLeft == BorderShapes.Rectangle 
				|| PBorderStyle.BorderShape.TopRight == BorderShapes.Rectangle)
			{
				this.AdjustBorderType(ref RectToPosition, true);
			}
			else
			{
				RectToPosition = PBorderStyle.GetInnerRectangle(RectToPosition);
			}
			
			// Setting Bounds only when the value changes avoids a layout and repaint pass on every
			// paint, which would otherwise loop back into painting.
			if(!MyInnerRichLabel.Bounds.Equals(RectToPosition))
			{
				MyInnerRichLabel.Bounds = RectToPosition;
			}
		}

		private void AdjustBorderType(ref Rectangle MyRectangle, bool AdjustHeight)
		{
			switch(PBorderStyle.BorderType)
			{
				case BorderTypes.Solid : case BorderTypes.Inner3D : case BorderTypes.Outer3D : case BorderTypes.Dot : case BorderTypes.Dash :
					// Single-line borders take 1 pixel from each side, so a 100 by 30 control
					// gives a 98 by 28 inner area. Double borders take 2 pixels from each side.
					MyRectangle.Inflate(-1, 0);
					if(AdjustHeight)
					{
						MyRectangle.Inflate(0, -1);
					}
					break;
				case BorderTypes.DoubleInner3D: case BorderTypes.DoubleOuter3D :
					MyRectangle.Inflate(-2, 0);
					// The 3D double borders give one pixel of width back, so a 100 pixel wide
					// control yields 97 rather than 96.
					MyRectangle.Width += 1;
					if(AdjustHeight)
					{
						MyRectangle.Inflate(0, -2);
					}
					break;
				case BorderTypes.DoubleSolid:
					MyRectangle.Inflate(-2, 0);
					if(AdjustHeight)
					{
						MyRectangle.Inflate(0, -2);
					}
					break;
			}
		}

		#endregion
		#region Properties

		/// <summary>
		/// Indicates the ImageList to be used to pick the Small Images.
		/// </summary>
		[Category("Appearance"), DefaultValue(null), Description("Indicates the ImageList to be used to pick the Small Images.")]
		public ImageList SmallImageList
		{
			get
			{
				return this.MyInnerRichLabel.SmallImageList;
			}
			set
			{
				this.MyInnerRichLabel.SmallImageList = value;
			}
		}

		/// <summary>
		/// Indicates the ImageList to be used to pick the Large Images.
		/// </summary>
		[Category("Appearance"), DefaultValue(null), Description("Indicates the ImageList to be used to pick the Large Images.")]
		public ImageList LargeImageList
		{
			get
			{
				return this.MyInnerRichLabel.LargeImageList;
			}
			set
			{
				this.MyInnerRichLabel.LargeImageList = value;
			}
		}

		/// <summary>
		/// Indicates the Text to be drawn in the RichLabel.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true), Editor(typeof(Draterio.Windows.Forms.EntryLib.v1.RichLabel.Design.RichLabelTextUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public override string Text 
		{
			get
			{
				// The text, colors and image lists are stored only on the inner label; this
				// control forwards every get and set.
				return this.MyInnerRichLabel.Text;
			}
			set
			{
				this.MyInnerRichLabel.Text = value;
			}
		}

		/// <summary>
		/// Indicates the ForeColor of drawing.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
		public override Color ForeColor
		{
			get
			{
				return this.MyInnerRichLabel.BackgroundStyle.ForeColor;
			}
			set
			{
				this.MyInnerRichLabel.BackgroundStyle.ForeColor = value;
			}
		}
	
		public bool ShouldSerializeForeColor()
		{
			return !this.MyInnerRichLabel.BackgroundStyle.ForeColor.Equals(SystemColors.ControlText);
		}

		/// <summary>
		/// Resets the ForeColor to the default value.
		/// </summary>
		public override void ResetForeColor()
		{
			this.ForeColor = SystemColors.ControlText;
		}

		/// <summary>
		/// Override for Value of Font
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
				// The font is set on the base control and on the inner label, so each keeps the
				// same value.
				this.MyInnerRichLabel.Font = value;
			}
		}

		/// <summary>
		/// Indicates the ForeColor of a Link element when it's hovered.
		/// </summary>
		[Category("Appearance"), Description("Indicates the ForeColor of a Link element when it's hovered.")]
		public Color HoverForeColor
		{
			get
			{
				return this.MyInnerRichLabel.BackgroundStyle.HoverForeColor;
			}
			set
			{
				this.MyInnerRichLabel.BackgroundStyle.HoverForeColor = value;
			}
		}
	
		public bool ShouldSerializeHoverForeColor()
		{
			return !this.MyInnerRichLabel.BackgroundStyle.HoverForeColor.Equals(SystemColors.ControlText);
		}

		/// <summary>
		/// Resets the HoverForeColor to the default value.
		/// </summary>
		public void ResetHoverForeColor()
		{
			this.HoverForeColor = SystemColors.ControlText;
		}

		/// <summary>
		/// Indicates the Right-To-Left property of the Control.
		/// </summary>
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				base.RightToLeft = value;
			}
		}

		/// <summary>
		/// A collection of ELRichLabelElementStyle to have a CSS style formatting
		/// to individual elements in RichLabel.
		/// </summary>
		[Category("Appearance"), Description("A collection of ELRichLabelElementStyle to have a CSS style formatting to individual elements in RichLabel."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Draterio.Windows.Forms.EntryLib.v1.RichLabel.ELRichLabelElementStyleCollection ElementStyles
		{
			get
			{
				return this.MyInnerRichLabel.Styles;
			}
		}

		public bool ShouldSerializeElementStyles()
		{
			// The collection is written to designer code only when it holds at least one style.
			return this.MyInnerRichLabel.Styles.Count != 0;
		}

		/// <summary>
		/// Resets the ElementStyles collection to the empty collection
		/// </summary>
		public void ResetElementStyles()
		{
			this.ElementStyles.Clear();
		}
		#endregion
	}
	#endregion
}
