/*
 * Draws a panel control with an optional header bar, an optional footer bar and a container area
 * between them, each styled by its own style object and each bar carrying a row of clickable
 * buttons. OnPaintBackground composes all three layers into an off-screen bitmap, fills the
 * container's border path with that bitmap as a texture, and then draws the buttons on top. The
 * same paint pass stores each button's rectangle, and the mouse handlers use those stored
 * rectangles for cursor choice, hover and pressed state, tooltips and the HeaderButtonClick and
 * FooterButtonClick events. Expanded collapses the control to its header height and restores it,
 * and FlashHeader and FlashFooter start a timer-driven blink of a bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Threading;
using Draterio.Windows.Forms.EntryLib.v1.Common;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Hidden from the toolbox; serves as the shared base for panel-style controls that need a
	/// header, footer and container.
	/// </summary>
	[ToolboxItem(false)] public class ELPanelControlBase : ELControlBase
	{

		/// <summary>
		/// Default button width, used when the style's ButtonSize.Width is not positive and the
		/// bar's inner height is greater than 16.
		/// </summary>
		private const int ButtonWidth = 16;


		public delegate void ELHeaderButtonClickEventHandler(object sender, ELHeaderButtonClickEventArgs e);
		/// <summary>
		/// Backing delegates for the two click events; the accessors below combine and remove
		/// handlers under a lock.
		/// </summary>
		private ELHeaderButtonClickEventHandler ELHeaderButtonClickEvent;
		private ELHeaderButtonClickEventHandler ELFooterButtonClickEvent;
		/// <summary>
		/// The three style objects are linked back to this control through Parent, both in the
		/// constructor and whenever a setter replaces one.
		/// </summary>
		protected HeaderStyle PHeaderStyle = new HeaderStyle();
		protected HeaderStyle PFooterStyle = new HeaderStyle();
		protected ContainerStyle PContainerStyle = new ContainerStyle();
		protected bool PExpanded = true;
		/// <summary>
		/// Recomputed from the container border style on every background paint; derived classes
		/// can read it as the area inside the border.
		/// </summary>
		protected Rectangle MyContainerInnerRectangle = Rectangle.Empty;
		/// <summary>
		/// Checked by OnPaintBackground before it paints the container image and background; a
		/// derived class can clear either one to skip that layer.
		/// </summary>
		protected bool ShouldDrawContainerImage = true;
		protected bool ShouldDrawContainerBackground = true;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Border outline from the most recent paint; used both to fill the control and for hit
		/// testing in CheckPointInPath.
		/// </summary>
		private GraphicsPath MyGraphicsPath = new GraphicsPath();
		/// <summary>
		/// Off-screen canvas sized one pixel larger than the control in each direction; it is
		/// recreated whenever the control's size changes.
		/// </summary>
		private System.Drawing.Bitmap MyBitmap = new Bitmap(1, 1);

		private System.Windows.Forms.Cursor MyOldCursor = Cursors.Default;


		/// <summary>
		/// True while the header is drawn in its flash colour; the counter records how many times
		/// the header has turned on in the current flash run.
		/// </summary>
		private bool MyHeaderFlashState = false;
		private int MyHeaderFlashCounter = 0;
		private bool MyFooterFlashState = false;
		private int MyFooterFlashCounter = 0;

		private System.Timers.Timer MyHeaderTimer = new System.Timers.Timer();
		private System.Timers.Timer MyFooterTimer = new System.Timers.Timer();

		/// <summary>
		/// Holds the full size while the control is collapsed and is Size.Empty while it is
		/// expanded.
		/// </summary>
		private Size MyExpandedSize = Size.Empty;

		private ToolTip MyToolTip;
		/// <summary>
		/// The button whose tooltip is currently set, so SetToolTip runs once on entering a button
		/// instead of on every mouse move.
		/// </summary>
		private ELHeaderButton MyLastToolTipButton = null;


		//Event: HeaderButtonClick
		[Description("Occurs when a Header button is clicked."), Category("Action")]
		public event ELHeaderButtonClickEventHandler HeaderButtonClick 
		{
			// Synchronized locks the instance for the duration of add and remove, so concurrent
			// subscriptions cannot lose a handler.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				ELHeaderButtonClickEvent = (ELHeaderButtonClickEventHandler)System.Delegate.Combine(ELHeaderButtonClickEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				ELHeaderButtonClickEvent = (ELHeaderButtonClickEventHandler)System.Delegate.Remove(ELHeaderButtonClickEvent, value);
			}
		}
		//Event: FooterButtonClick
		[Description("Occurs when a Footer button is clicked.") , Category("Action")]
		public event ELHeaderButtonClickEventHandler FooterButtonClick 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add 
			{
				ELFooterButtonClickEvent = (ELHeaderButtonClickEventHandler)System.Delegate.Combine(ELFooterButtonClickEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove 
			{
				ELFooterButtonClickEvent = (ELHeaderButtonClickEventHandler)System.Delegate.Remove(ELFooterButtonClickEvent, value);
			}
		}


		public ELPanelControlBase() : base()
		{
			InitializeComponent();
			// Sets default gradient angles and a solid flash colour for both bars.
			PFooterStyle.BackgroundStyle.GradientAngle = 0;
			PContainerStyle.BackgroundStyle.GradientAngle = 45;
			PHeaderStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(253, 240, 191);
			PHeaderStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;
			PFooterStyle.FlashStyle.GradientAngle = 0;
			PFooterStyle.FlashStyle.SolidColor = System.Drawing.Color.FromArgb(253, 240, 191);
			PFooterStyle.FlashStyle.PaintType = Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Solid;

			// Each tick switches a bar on or off, so one full on/off blink takes 300 ms.
			MyHeaderTimer.Interval = 150;
			MyFooterTimer.Interval = 150;
			// Elapsed is marshalled to the control's UI thread, since the flash steps repaint it.
			MyHeaderTimer.SynchronizingObject = this;
			MyFooterTimer.SynchronizingObject = this;
			MyHeaderTimer.Elapsed += new System.Timers.ElapsedEventHandler(MyHeaderTimer_Elapsed);
			MyFooterTimer.Elapsed += new System.Timers.ElapsedEventHandler(MyFooterTimer_Elapsed);


			// Links each style back to this control; the property setters repeat this when a style
			// is replaced.
			PHeaderStyle.Parent = this;
			PFooterStyle.Parent = this;
			PContainerStyle.Parent = this;

			MyToolTip = new ToolTip();
		}

		/// <summary>
		/// Releases the path, bitmap and tooltip along with the designer container, and only when
		/// called with disposing set to true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(MyGraphicsPath != null)
				{
					MyGraphicsPath.Dispose();
					MyGraphicsPath = null;
				}
				if(MyBitmap != null)
				{
					MyBitmap.Dispose();
				}
				if(MyToolTip != null)
				{
					MyToolTip.Dispose();
				}
			}


			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region " Designer generated code "

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// The overrides below hide inherited properties from the designer's property grid and pass
		/// values straight through to the base.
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
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}
		/// <summary>
		/// The getter always reports Transparent, and the setter always leaves the base colour
		/// Transparent, whatever value is assigned.
		/// </summary>
		[Browsable(false)]
		public override Color BackColor
		{
			get
			{
				return Color.Transparent;
			}
			set
			{
				base.BackColor = value;
				base.BackColor = Color.Transparent;
			}
		}
		[Browsable(false)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		[Browsable(false)]
		public override Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}
		[Browsable(false)]
		public override Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}
		[Browsable(false)]
		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}

			set
			{
				base.ForeColor = value;
			}
		}
		/// <summary>
		/// Replacing a style re-parents it and repaints at once; the old style object is not
		/// touched.
		/// </summary>
		[Category("Appearance"), Description("Indicates the HeaderStyle of the control.")]
		public HeaderStyle HeaderStyle
		{
			get
			{
				return PHeaderStyle;
			}
			set
			{
				PHeaderStyle = value;
				PHeaderStyle.Parent = this;
				Refresh();
			}
		}
		[Category("Appearance"), Description("Indicates the FooterStyle of the control.")]
		public HeaderStyle FooterStyle
		{
			get
			{
				return PFooterStyle;
			}
			set
			{
				PFooterStyle = value;
				PFooterStyle.Parent = this;
				Refresh();
			}
		}
		[Category("Appearance"), Description("Indicates the ContainerStyle of the control.")]
		public ContainerStyle ContainerStyle
		{
			get
			{
				return PContainerStyle;
			}
			set
			{
				PContainerStyle = value;
				PContainerStyle.Parent = this;
				Refresh();
			}
		}
		/// <summary>
		/// Hidden from the property grid; the setter does nothing when the value is unchanged or
		/// the header is hidden.
		/// </summary>
		[Browsable(false)]
		public bool Expanded
		{
			get
			{
				return PExpanded;
			}
			set
			{
				// Without a visible header a collapsed control would have no height of its own to
				// shrink to, so the setter refuses to collapse.
				if(PExpanded == value || !PHeaderStyle.Visible)
				{
					return;
				}
				PExpanded = value;
				if(PExpanded)
				{
					base.Size = MyExpandedSize;
					MyExpandedSize = Size.Empty;
				}
				else
				{
					// Example: a 200x300 panel with a 24-pixel header collapses to 200x24 and
					// stores 200x300, which expanding later restores.
					MyExpandedSize = base.Size;
					base.Size = new Size(Width, PHeaderStyle.Height);
				}
			}
		}
		/// <summary>
		/// Hides Control.Size rather than overriding it, so assignments made through this type are
		/// ignored while collapsed, but assignments through a Control reference reach the base
		/// directly.
		/// </summary>
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				if(PExpanded)
				{
					base.Size = value;
				}
			}
		}
		/// <summary>
		/// Tests a point against the border path from the last paint; returns false once the path
		/// has been disposed and set to null.
		/// </summary>
		private bool CheckPointInPath(int MyX, int MyY)
		{
			if(MyGraphicsPath == null)
			{
				return false;
			}
			if(MyGraphicsPath.IsVisible(MyX, MyY))
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Chooses the cursor from the region under the mouse, then updates the hover and pressed
		/// state of the buttons in both bars.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			bool MyButtonFound = false;
			Point MyCursorPosition = new Point(e.X, e.Y);
			base.OnMouseMove(e);
			// The footer is tested first and only while expanded, so where a small control's
			// header and footer bands overlap, the footer wins.
			if(PFooterStyle.Visible && PExpanded && e.Y > Height - PFooterStyle.Height) // check if inside footer first
			{
				foreach(ELHeaderButton MyButton in PFooterStyle.ButtonStyle.Buttons)
				{
					switch(MyButton.VisualStyle)
					{
						// System-style buttons are hit-tested by rectangle; Standard and
						// Office2003 buttons use their own path, which lies in button-local
						// coordinates, hence the offset by the rectangle's top-left corner.
						case EditorButtonVisualStyles.System:
							if(MyButton.MyButtonRectangle.Contains(MyCursorPosition))
							{
								base.Cursor = MyButton.Cursor;
								MyButtonFound = true;
							}
							break;
						case EditorButtonVisualStyles.Standard:
						case EditorButtonVisualStyles.Office2003:
							if(MyButton.MyGraphicsPath.IsVisible(new Point(MyCursorPosition.X - MyButton.MyButtonRectangle.Left, MyCursorPosition.Y - MyButton.MyButtonRectangle.Top)))
							{
								base.Cursor = MyButton.Cursor;
								MyButtonFound = true;
							}
							break;
					}
					// Stops at the first button hit, so with overlapping buttons the earliest one
					// in the collection decides the cursor.
					if(MyButtonFound)
					{
						break;
					}
				}
				if(!MyButtonFound)
				{
					base.Cursor = PFooterStyle.Cursor;
				}
			}
			else if(PHeaderStyle.Visible && (e.Y < PHeaderStyle.Height)) // check if inside header
			{
				foreach(ELHeaderButton MyButton in PHeaderStyle.ButtonStyle.Buttons)
				{
					switch(MyButton.VisualStyle)
					{
						case EditorButtonVisualStyles.System:
							if(MyButton.MyButtonRectangle.Contains(MyCursorPosition))
							{
								base.Cursor = MyButton.Cursor;
								MyButtonFound = true;
							}
							break;
						case EditorButtonVisualStyles.Standard:
						case EditorButtonVisualStyles.Office2003:
							if(MyButton.MyGraphicsPath.IsVisible(new Point(MyCursorPosition.X - MyButton.MyButtonRectangle.Left, MyCursorPosition.Y - MyButton.MyButtonRectangle.Top)))
							{
								base.Cursor = MyButton.Cursor;
								MyButtonFound = true;
							}
							break;
					}
					if(MyButtonFound)
					{
						break;
					}
				}
				if(!MyButtonFound)
				{
					base.Cursor = PHeaderStyle.Cursor;
				}
			}
			else
			{
				// Anything outside both bands, including the footer area while collapsed, takes
				// the container's cursor.
				base.Cursor = PContainerStyle.Cursor;
			}
			// Button states are refreshed for every visible bar, not only for the bar under the
			// mouse, so buttons the cursor has left go back to Default.
			if(PHeaderStyle.Visible)
			{
				CheckMouseMove(PHeaderStyle.ButtonStyle.Buttons, MyCursorPosition, e);
			}
			if(PFooterStyle.Visible)
			{
				CheckMouseMove(PFooterStyle.ButtonStyle.Buttons, MyCursorPosition, e);
			}
		}

		/// <summary>
		/// For each enabled button, a cursor inside the button sets Hover when no mouse button is
		/// held and Pressed when the left button is held; a cursor outside sets it back to Default.
		/// Only the rectangle of a button whose state changes is invalidated.
		/// </summary>
		private void CheckMouseMove(ELHeaderButtonCollection MyButtonCollection, Point MyCursorPosition, MouseEventArgs e)
		{
			foreach(ELHeaderButton Button in MyButtonCollection)
			{
				if(Button.Enabled)
				{
					switch(Button.VisualStyle)
					{
						case EditorButtonVisualStyles.System:
							if(Button.MyButtonRectangle.Contains(MyCursorPosition))
							{
								// e.Button equal to 0 means no mouse button is down.
								if(Button.MyControlState != ControlStates.Hover && e.Button == 0)
								{
									Button.MyControlState = ControlStates.Hover;
									this.Invalidate(Button.MyButtonRectangle);
								}
								else if(Button.MyControlState != ControlStates.Pressed && e.Button == MouseButtons.Left)
								{
									Button.MyControlState = ControlStates.Pressed;
									this.Invalidate(Button.MyButtonRectangle);
								}
								// The tooltip is assigned to the whole control, so only one
								// button's text can be active at a time.
								if(Button.ToolTip.Trim() != "" && MyLastToolTipButton != Button)
								{
									MyToolTip.SetToolTip(this, Button.ToolTip);
									MyToolTip.Active = true;
									MyLastToolTipButton = Button;
								}
							}
							else
							{
								// Leaving a button that has tooltip text clears every tooltip on
								// the control and forgets the last button, so re-entering it sets
								// the text again.
								if(Button.MyControlState != ControlStates.Default)
								{
									Button.MyControlState = ControlStates.Default;
									this.Invalidate(Button.MyButtonRectangle);
									if(Button.ToolTip.Trim() != "")
									{
										MyToolTip.RemoveAll();
										MyLastToolTipButton = null;
									}
								}
							}
							break;
						case EditorButtonVisualStyles.Standard:
						case EditorButtonVisualStyles.Office2003:
							if(Button.MyGraphicsPath.IsVisible(new Point(MyCursorPosition.X - Button.MyButtonRectangle.Left, MyCursorPosition.Y - Button.MyButtonRectangle.Top)))
							{
								if(Button.MyControlState != ControlStates.Hover && e.Button == 0)
								{
									Button.MyControlState = ControlStates.Hover;
									this.Invalidate(Button.MyButtonRectangle);
								}
								else if(Button.MyControlState != ControlStates.Pressed && e.Button == MouseButtons.Left)
								{
									Button.MyControlState = ControlStates.Pressed;
									this.Invalidate(Button.MyButtonRectangle);
								}
								if(Button.ToolTip.Trim() != "" && MyLastToolTipButton != Button)
								{
									MyToolTip.SetToolTip(this, Button.ToolTip);
									MyToolTip.Active = true;
									MyLastToolTipButton = Button;
								}
							}
							else
							{
								if(Button.MyControlState != ControlStates.Default)
								{
									Button.MyControlState = ControlStates.Default;
									this.Invalidate(Button.MyButtonRectangle);
									if(Button.ToolTip.Trim() != "")
									{
										MyToolTip.RemoveAll();
										MyLastToolTipButton = null;
									}
								}
							}
							break;
					}
				}
			}
		}
		/// <summary>
		/// Returns any hovered or pressed button to Default when the mouse leaves; footer buttons
		/// are skipped while collapsed.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if(PHeaderStyle.Visible)
			{
				foreach(ELHeaderButton Button in PHeaderStyle.ButtonStyle.Buttons)
				{
					if(Button.MyControlState == ControlStates.Hover || Button.MyControlState == ControlStates.Pressed)
					{
						Button.MyControlState = ControlStates.Default;
						this.Invalidate(Button.MyButtonRectangle);
					}
				}
			}
			if(PFooterStyle.Visible && PExpanded)
			{
				foreach(ELHeaderButton Button in PFooterStyle.ButtonStyle.Buttons)
				{
					if(Button.MyControlState == ControlStates.Hover || Button.MyControlState == ControlStates.Pressed)
					{
						Button.MyControlState = ControlStates.Default;
						this.Invalidate(Button.MyButtonRectangle);
					}
				}
			}
		}
		/// <summary>
		/// Clicks are raised on left-button press, not on release, and footer buttons are tested
		/// only while expanded.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Point MyCursorPosition = new Point(e.X, e.Y);
			if(e.Button == MouseButtons.Left)
			{
				if(PHeaderStyle.Visible)
				{
					CheckMouseDown(PHeaderStyle.ButtonStyle.Buttons, MyCursorPosition, true);
				}
				if(PFooterStyle.Visible && PExpanded)
				{
					CheckMouseDown(PFooterStyle.ButtonStyle.Buttons, MyCursorPosition, false);
				}
			}
		}

		/// <summary>
		/// Header chooses between HeaderButtonClick and FooterButtonClick. The event is raised only
		/// when a button moves into Pressed, so pressing a button that is still Pressed raises
		/// nothing until a mouse move with no button held returns it to Hover.
		/// </summary>
		private void CheckMouseDown(ELHeaderButtonCollection MyButtonCollection, Point MyCursorPosition, bool Header)
		{

			foreach(ELHeaderButton Button in MyButtonCollection)
			{
				if(Button.Enabled)
				{
					switch(Button.VisualStyle)
					{
						case EditorButtonVisualStyles.System:
							if(Button.MyButtonRectangle.Contains(MyCursorPosition))
							{
								if(Button.MyControlState != ControlStates.Pressed)
								{
									Button.MyControlState = ControlStates.Pressed;
									this.Invalidate(Button.MyButtonRectangle);
									if(Header)
									{
										OnHeaderButtonClick(new ELHeaderButtonClickEventArgs(Button));
									}
									else
									{
										OnFooterButtonClick(new ELHeaderButtonClickEventArgs(Button));
									}
								}
							}
							break;
						case EditorButtonVisualStyles.Standard:
						case EditorButtonVisualStyles.Office2003:
							if(Button.MyGraphicsPath.IsVisible(new Point(MyCursorPosition.X - Button.MyButtonRectangle.Left, MyCursorPosition.Y - Button.MyButtonRectangle.Top)))
							{
								if(Button.MyControlState != ControlStates.Pressed)
								{
									Button.MyControlState = ControlStates.Pressed;
									this.Invalidate(Button.MyButtonRectangle);
									if(Header)
									{
										OnHeaderButtonClick(new ELHeaderButtonClickEventArgs(Button));
									}
									else
									{
										OnFooterButtonClick(new ELHeaderButtonClickEventArgs(Button));
									}
								}
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Records the parent's cursor, or this control's own cursor when there is no parent, at
		/// the moment the mouse enters.
		/// </summary>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			if(Parent != null)
			{
				MyOldCursor = Parent.Cursor;
			}
			else
			{
				MyOldCursor = base.Cursor;
			}
		}

		/// <summary>
		/// Raises HeaderButtonClick with this control as sender; derived classes can override it to
		/// act before or instead of the handlers.
		/// </summary>
		protected virtual void OnHeaderButtonClick(ELHeaderButtonClickEventArgs e)
		{
			if(ELHeaderButtonClickEvent != null)
			{
				ELHeaderButtonClickEvent(this, e);
			}
		}
		protected virtual void OnFooterButtonClick(ELHeaderButtonClickEventArgs e)
		{
			if(ELFooterButtonClickEvent != null)
			{
				ELFooterButtonClickEvent(this, e);
			}
		}
		/// <summary>
		/// The timer is stopped before stepping so a step never overlaps the next tick;
		/// StepHeaderFlash restarts it when more steps remain. The SynchronizingObject set in the
		/// constructor raises Elapsed on the UI thread.
		/// </summary>
		private void MyHeaderTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			MyHeaderTimer.Stop();
			StepHeaderFlash();
		}
		/// <summary>
		/// One step of the header blink: it toggles the on state, repaints the header band, and
		/// restarts the timer while more steps remain. Hiding the header ends the run with the bar
		/// off.
		/// </summary>
		private void StepHeaderFlash()
		{
			if(!PHeaderStyle.Visible)
			{
				MyHeaderFlashState = false;
				return;
			}
			if(!MyHeaderFlashState)
			{
				MyHeaderFlashState = true;
				DoRefresh(new Rectangle(0, 0, Width, PHeaderStyle.Height));
				MyHeaderFlashCounter ++;
			}
			else
			{
				MyHeaderFlashState = false;
				DoRefresh(new Rectangle(0, 0, Width, PHeaderStyle.Height));
			}
			// Trace from FlashHeader: on (1), off, on (2), off, and so on until on (5) still
			// restarts because the state is on, and the final off with a counter of 5 stops. That
			// gives five blinks, ten repaints, the first immediate and the rest 150 ms apart.
			if(MyHeaderFlashCounter < 5 || MyHeaderFlashState)
			{
				MyHeaderTimer.Start();
			}
		}
		private void MyFooterTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			MyFooterTimer.Stop();
			StepFooterFlash();
		}

		/// <summary>
		/// Same sequence as StepHeaderFlash, applied to the band at the bottom of the control.
		/// </summary>
		private void StepFooterFlash()
		{
			if(!PFooterStyle.Visible)
			{
				MyFooterFlashState = false;
				return;
			}
			if(!MyFooterFlashState)
			{
				MyFooterFlashState = true;
				DoRefresh(new Rectangle(0, this.Height - PFooterStyle.Height, Width, PFooterStyle.Height));
				MyFooterFlashCounter ++;
			}
			else
			{
				MyFooterFlashState = false;
				DoRefresh(new Rectangle(0, this.Height - PFooterStyle.Height, Width, PFooterStyle.Height));
			}
			if(MyFooterFlashCounter < 5 || MyFooterFlashState)
			{
				MyFooterTimer.Start();
			}
		}

		/// <summary>
		/// Builds the header, footer and container layers in MyBitmap, then paints that bitmap
		/// through the border path and draws the buttons on top. The header and footer layers are
		/// built only when their band intersects the clip rectangle, and button rectangles are
		/// recalculated only then.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			int MyVisibleControlSpace = 0;
			int MyVisibleControlHeight = this.Height;

			// The inherited background is painted first only when some layer is transparent or any
			// container corner shape value is not zero, so the parent's background can show
			// through those parts.
			if(PContainerStyle.BackgroundStyle.PaintType == PaintTypes.Transparent || PHeaderStyle.BackgroundStyle.PaintType == PaintTypes.Transparent || PFooterStyle.BackgroundStyle.PaintType == PaintTypes.Transparent || PContainerStyle.BorderStyle.BorderShape.BottomLeft != 0 || PContainerStyle.BorderStyle.BorderShape.BottomRight != 0 || PContainerStyle.BorderStyle.BorderShape.TopLeft != 0 || PContainerStyle.BorderStyle.BorderShape.TopRight != 0)
			{
				base.OnPaintBackground(pevent);
			}
			Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle MyContainerBorderStyle = new Draterio.Windows.Forms.EntryLib.v1.Common.BorderStyle();

			if(MyBitmap.Size.Width != Width + 1 || MyBitmap.Size.Height != Height + 1)
			{
				MyBitmap.Dispose();
				MyBitmap = new Bitmap(Width + 1, Height + 1);
			}
			Graphics MyGraphics = Graphics.FromImage(MyBitmap);
			if(PHeaderStyle.Visible)
			{
				// MyVisibleControlSpace becomes the container's top edge; the footer height is
				// subtracted further down, leaving the container's height.
				MyVisibleControlSpace = PHeaderStyle.Height;
				MyVisibleControlHeight = MyVisibleControlHeight - MyVisibleControlSpace;
			}

			if(PHeaderStyle.Visible && pevent.ClipRectangle.IntersectsWith(new Rectangle(0, 0, Width, PHeaderStyle.Height)))
			{
				// The header takes the container's top corner shapes and edge radius with square
				// bottom corners, so its inner rectangle follows the rounded top of the border.
				MyContainerBorderStyle.BorderShape.BottomLeft = BorderShapes.Rectangle;
				MyContainerBorderStyle.BorderShape.BottomRight = BorderShapes.Rectangle;
				MyContainerBorderStyle.BorderShape.TopLeft = PContainerStyle.BorderStyle.BorderShape.TopLeft;
				MyContainerBorderStyle.BorderShape.TopRight = PContainerStyle.BorderStyle.BorderShape.TopRight;
				MyContainerBorderStyle.EdgeRadius = PContainerStyle.BorderStyle.EdgeRadius;

				Rectangle MyHeaderRectangle = MyContainerBorderStyle.GetInnerRectangle(new Rectangle(0, 0, Width, PHeaderStyle.Height));
				// While flashing, the flash style replaces the background; in Office2003 style it
				// is drawn with the scheme's Hover colours.
				if(MyHeaderFlashState)
				{
					//FLASHING
					if(PHeaderStyle.VisualStyle == ControlVisualStyles.Office2003)
					{
						PHeaderStyle.FlashStyle.PaintOffice2003(MyGraphics, new Rectangle(0, 0, Width, PHeaderStyle.Height), PHeaderStyle.Office2003Scheme, ControlStates.Hover);
					}
					else
					{
						PHeaderStyle.FlashStyle.Paint(MyGraphics, new Rectangle(0, 0, Width, PHeaderStyle.Height));
					}
				}
				else if(PHeaderStyle.VisualStyle == ControlVisualStyles.Office2003 && PHeaderStyle.BackgroundStyle.PaintType != Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent)
				{
					//BackgroundStyle
					PHeaderStyle.BackgroundStyle.PaintOffice2003(MyGraphics, new Rectangle(0, 0, Width, PHeaderStyle.Height), PHeaderStyle.Office2003Scheme, ControlStates.Default);
				}
				else
				{
					//BackgroundStyle
					PHeaderStyle.BackgroundStyle.Paint(MyGraphics, new Rectangle(0, 0, Width, PHeaderStyle.Height));
				}
				PHeaderStyle.BackgroundImageStyle.Paint(MyGraphics, MyHeaderRectangle, RightToLeft, pevent.ClipRectangle);

				// Button height is the configured height capped at the inner header height, or the
				// full inner height when none is configured. Width is the configured width capped
				// at that same height, or else 16, or the inner height if smaller. Example: an
				// inner height of 20 with no size set gives 16x20; an inner height of 12 gives
				// 12x12.
				Size MyButtonSize = Size.Empty;
				if(PHeaderStyle.ButtonStyle.ButtonSize.Height > 0)
				{
					if(MyHeaderRectangle.Height > PHeaderStyle.ButtonStyle.ButtonSize.Height)
					{
						MyButtonSize.Height = PHeaderStyle.ButtonStyle.ButtonSize.Height;
					}
					else
					{
						MyButtonSize.Height = MyHeaderRectangle.Height;
					}
				}
				else
				{
					MyButtonSize.Height = MyHeaderRectangle.Height;
				}

				if(PHeaderStyle.ButtonStyle.ButtonSize.Width > 0)
				{
					if(MyHeaderRectangle.Height > PHeaderStyle.ButtonStyle.ButtonSize.Width)
					{
						MyButtonSize.Width = PHeaderStyle.ButtonStyle.ButtonSize.Width;
					}
					else
					{
						MyButtonSize.Width = MyHeaderRectangle.Height;
					}
				}
				else if(MyHeaderRectangle.Height > ButtonWidth)
				{
					MyButtonSize.Width = ButtonWidth;
				}
				else
				{
					MyButtonSize.Width = MyHeaderRectangle.Height;
				}

				// Each button is centred vertically and takes a slot from the right or left end of
				// the remaining rectangle, after RtlTranslateLeftRight has swapped the side for
				// right-to-left layout. Example: inner X 2, width 196, button 16, gap 2,
				// right-aligned gives buttons at X 182 and 164. The remaining rectangle is left
				// for the image and text.
				foreach(ELHeaderButton MyButton in PHeaderStyle.ButtonStyle.Buttons)
				{
					if(RtlTranslateLeftRight(PHeaderStyle.ButtonStyle.ButtonAlignment) == LeftRightAlignment.Right)
					{
						MyButton.MyButtonRectangle = new Rectangle(MyHeaderRectangle.Right - MyButtonSize.Width, (MyHeaderRectangle.Height - MyButtonSize.Height) / 2 + MyHeaderRectangle.Top, MyButtonSize.Width, MyButtonSize.Height);
						MyHeaderRectangle.Width = MyHeaderRectangle.Width - MyButtonSize.Width - PHeaderStyle.ButtonStyle.ButtonGap;
					}
					else
					{
						MyButton.MyButtonRectangle = new Rectangle(MyHeaderRectangle.Left, (MyHeaderRectangle.Height - MyButtonSize.Height) / 2 + MyHeaderRectangle.Top, MyButtonSize.Width, MyButtonSize.Height);
						MyHeaderRectangle = new Rectangle(MyHeaderRectangle.Left + MyButtonSize.Width + PHeaderStyle.ButtonStyle.ButtonGap, MyHeaderRectangle.Top, MyHeaderRectangle.Width - MyButtonSize.Width - PHeaderStyle.ButtonStyle.ButtonGap, MyHeaderRectangle.Height);
					}
				}

				// The foreground image and text are painted after the button slots have been
				// removed, so they never run under the buttons.
				PHeaderStyle.ForegroundImageStyle.Paint(MyGraphics, MyHeaderRectangle, RightToLeft);
				PHeaderStyle.TextStyle.Paint(MyGraphics, MyHeaderRectangle, RightToLeft);
			}
			// Example: Height 300, header 24, footer 20 gives a container band at Y 24 with height
			// 256.
			if(PFooterStyle.Visible && PExpanded)
			{
				MyVisibleControlHeight -= PFooterStyle.Height;
			}

			if(PFooterStyle.Visible && PExpanded && pevent.ClipRectangle.IntersectsWith(new Rectangle(0, this.Height - PFooterStyle.Height, Width, PFooterStyle.Height)))
			{
				// The footer takes the container's bottom corner shapes with square top corners,
				// the mirror image of the header.
				MyContainerBorderStyle.BorderShape.BottomLeft = PContainerStyle.BorderStyle.BorderShape.BottomLeft;
				MyContainerBorderStyle.BorderShape.BottomRight = PContainerStyle.BorderStyle.BorderShape.BottomRight;
				MyContainerBorderStyle.BorderShape.TopLeft = BorderShapes.Rectangle;
				MyContainerBorderStyle.BorderShape.TopRight = BorderShapes.Rectangle;
				Rectangle MyFooterRectangle = MyContainerBorderStyle.GetInnerRectangle(new Rectangle(0, this.Height - PFooterStyle.Height, Width, PFooterStyle.Height));
				if(MyFooterFlashState)
				{
					//FLASHING
					if(PFooterStyle.VisualStyle == ControlVisualStyles.Office2003)
					{
						PFooterStyle.FlashStyle.PaintOffice2003(MyGraphics, new Rectangle(0, this.Height - PFooterStyle.Height, Width, PFooterStyle.Height), PFooterStyle.Office2003Scheme, ControlStates.Hover);
					}
					else
					{
						PFooterStyle.FlashStyle.Paint(MyGraphics, new Rectangle(0, Height - PFooterStyle.Height, Width, PFooterStyle.Height));
					}
				}
				else if(PFooterStyle.VisualStyle == ControlVisualStyles.Office2003 && PFooterStyle.BackgroundStyle.PaintType != Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent)
				{
					//BackgroundStyle
					PFooterStyle.BackgroundStyle.PaintOffice2003(MyGraphics, new Rectangle(0, Height - PFooterStyle.Height, Width, PFooterStyle.Height), PFooterStyle.Office2003Scheme, ControlStates.Default);
				}
				else
				{
					//BackgroundStyle
					PFooterStyle.BackgroundStyle.Paint(MyGraphics, new Rectangle(0, Height - PFooterStyle.Height, Width, PFooterStyle.Height));
				}
				PFooterStyle.BackgroundImageStyle.Paint(MyGraphics, MyFooterRectangle, RightToLeft, pevent.ClipRectangle);

				Size MyButtonSize = Size.Empty;
				if(PFooterStyle.ButtonStyle.ButtonSize.Height > 0)
				{
					if(MyFooterRectangle.Height > PFooterStyle.ButtonStyle.ButtonSize.Height)
					{
						MyButtonSize.Height = PFooterStyle.ButtonStyle.ButtonSize.Height;
					}
					else
					{
						MyButtonSize.Height = MyFooterRectangle.Height;
					}
				}
				else
				{
					MyButtonSize.Height = MyFooterRectangle.Height;
				}
				if(PFooterStyle.ButtonStyle.ButtonSize.Width > 0)
				{
					if(MyFooterRectangle.Height > PFooterStyle.ButtonStyle.ButtonSize.Width)
					{
						MyButtonSize.Width = PFooterStyle.ButtonStyle.ButtonSize.Width;
					}
					else
					{
						MyButtonSize.Width = MyFooterRectangle.Height;
					}
				}
				else if(MyFooterRectangle.Height > ButtonWidth)
				{
					MyButtonSize.Width = ButtonWidth;
				}
				else
				{
					MyButtonSize.Width = MyFooterRectangle.Height;
				}

				foreach(ELHeaderButton MyButton in PFooterStyle.ButtonStyle.Buttons)
				{
					if(RtlTranslateLeftRight(PFooterStyle.ButtonStyle.ButtonAlignment) == LeftRightAlignment.Right)
					{
						MyButton.MyButtonRectangle = new Rectangle(MyFooterRectangle.Right - MyButtonSize.Width, (MyFooterRectangle.Height - MyButtonSize.Height) / 2 + MyFooterRectangle.Top, MyButtonSize.Width, MyButtonSize.Height);
						MyFooterRectangle.Width = MyFooterRectangle.Width - MyButtonSize.Width - PFooterStyle.ButtonStyle.ButtonGap;
					}
					else
					{
						MyButton.MyButtonRectangle = new Rectangle(MyFooterRectangle.Left, (MyFooterRectangle.Height - MyButtonSize.Height) / 2 + MyFooterRectangle.Top, MyButtonSize.Width, MyButtonSize.Height);
						MyFooterRectangle = new Rectangle(MyFooterRectangle.Left + MyButtonSize.Width + PFooterStyle.ButtonStyle.ButtonGap, MyFooterRectangle.Top, MyFooterRectangle.Width - MyButtonSize.Width - PFooterStyle.ButtonStyle.ButtonGap, MyFooterRectangle.Height);
					}
				}
				// A derived class can return true from OnPaintFooterHint to draw its own footer
				// content in place of the footer image and text.
				if(!OnPaintFooterHint(MyGraphics, MyFooterRectangle))
				{
					PFooterStyle.ForegroundImageStyle.Paint(MyGraphics, MyFooterRectangle, RightToLeft);
					PFooterStyle.TextStyle.Paint(MyGraphics, MyFooterRectangle, RightToLeft);
				}
			}

			if(MyVisibleControlHeight > 0)
			{
				// The container is painted only while expanded and only when its band meets the
				// clip rectangle; each layer can be switched off with its flag.
				if(ShouldDrawContainerImage || ShouldDrawContainerBackground)
				{
					if(PExpanded && pevent.ClipRectangle.IntersectsWith(new Rectangle(0, MyVisibleControlSpace, Width, MyVisibleControlHeight)))
					{
						if(ShouldDrawContainerBackground)
						{
							if(PContainerStyle.VisualStyle == ControlVisualStyles.Office2003 && PContainerStyle.BackgroundStyle.PaintType != Draterio.Windows.Forms.EntryLib.v1.Common.PaintTypes.Transparent)
							{
								PContainerStyle.BackgroundStyle.PaintOffice2003(MyGraphics, new Rectangle(0, MyVisibleControlSpace, Width, MyVisibleControlHeight), PContainerStyle.Office2003Scheme, ControlStates.Default);
							}
							else
							{
								PContainerStyle.BackgroundStyle.Paint(MyGraphics, new Rectangle(0, MyVisibleControlSpace, Width, MyVisibleControlHeight));
							}
						}
						if(ShouldDrawContainerImage)
						{
							PContainerStyle.BackgroundImageStyle.Paint(MyGraphics, new Rectangle(0, MyVisibleControlSpace, Width, MyVisibleControlHeight), RightToLeft, pevent.ClipRectangle);
						}
					}
				}
			}

			// Starts from Height + 1 when the border type is None and Height otherwise, then takes
			// the smallest visible bar height. Example: Height 300 with a border, header 24 and
			// footer 20 gives 20. The result sets the height of the second rectangle passed to the
			// border style.
			int MyBorderSpace = 0;
			if(PContainerStyle.BorderStyle.BorderType == BorderTypes.None)
			{
				MyBorderSpace = Height + 1;
			}
			else
			{
				MyBorderSpace = Height;
			}
			if(PHeaderStyle.Visible && PHeaderStyle.Height < MyBorderSpace)
			{
				MyBorderSpace = PHeaderStyle.Height;
			}
			if(PFooterStyle.Visible && PFooterStyle.Height < MyBorderSpace)
			{
				MyBorderSpace = PFooterStyle.Height;
			}
			Rectangle MyBorderRectangle = new Rectangle(0, 0, Width, MyBorderSpace);

			// The previous path is released before being replaced by a new one from the border
			// style.
			MyGraphicsPath.Reset();
			if (MyGraphicsPath != null)
				MyGraphicsPath.Dispose();
			MyGraphicsPath = PContainerStyle.BorderStyle.GetGraphicsPath(new Rectangle(0, 0, Width, Height), MyBorderRectangle);
			MyContainerInnerRectangle = PContainerStyle.BorderStyle.GetInnerRectangle(new Rectangle(0, 0, Width, Height), MyBorderRectangle);

			// Filling the border path with a texture of the composed bitmap clips all three layers
			// to the border shape in one draw; the border is then painted with the same brush.
			TextureBrush MyBackBrush = new TextureBrush(MyBitmap);
			pevent.Graphics.FillPath(MyBackBrush, MyGraphicsPath);
			PContainerStyle.BorderStyle.Paint(pevent.Graphics, new Rectangle(0, 0, Width, Height), MyBorderRectangle, MyBackBrush, PContainerStyle.VisualStyle == ControlVisualStyles.Office2003, Office2003BorderColors.MenuBorder);

			// Buttons are drawn straight onto the paint surface after the fill, footer first, and
			// only those whose rectangles meet the clip rectangle.
			if(PFooterStyle.Visible && PExpanded)
			{
				foreach(ELHeaderButton MyButton in PFooterStyle.ButtonStyle.Buttons)
				{
					if(MyButton.MyButtonRectangle.IntersectsWith(pevent.ClipRectangle))
					{
						MyButton.DrawButton(pevent.Graphics, RightToLeft);
					}
				}
			}
			if(PHeaderStyle.Visible)
			{
				foreach(ELHeaderButton MyButton in PHeaderStyle.ButtonStyle.Buttons)
				{
					if(MyButton.MyButtonRectangle.IntersectsWith(pevent.ClipRectangle))
					{
						MyButton.DrawButton(pevent.Graphics, RightToLeft);
					}
				}
			}

			MyGraphics.Dispose();
			MyBackBrush.Dispose();
		}


		/// <summary>
		/// Hook for the footer's content area after button slots are removed; returning false keeps
		/// the default footer image and text.
		/// </summary>
		protected virtual bool OnPaintFooterHint(Graphics MyGraphics, Rectangle MyRectangle)
		{
			return false;
		}


		/// <summary>
		/// Rebuilds the cached background-image bitmaps of all three styles before the base class
		/// handles the colour change.
		/// </summary>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			PHeaderStyle.BackgroundImageStyle.RefreshBitmap();
			PFooterStyle.BackgroundImageStyle.RefreshBitmap();
			PContainerStyle.BackgroundImageStyle.RefreshBitmap();
			base.OnSystemColorsChanged(e);
			 
		}

		/// <summary>
		/// Routes a header change to OnPositionChild, which does nothing in this class; being
		/// internal virtual, it can be overridden by derived classes in the same assembly.
		/// </summary>
		private void HeaderChanged(object sender, EventArgs e)
		{
			OnPositionChild();
		}

		internal virtual void OnPositionChild()
		{
		}

		/// <summary>
		/// Restarts the header blink from zero; the first step and its repaint run at once on the
		/// calling thread, and later steps follow on timer ticks.
		/// </summary>
		public void FlashHeader()
		{
			MyHeaderFlashCounter = 0;
			MyHeaderFlashState = false;
			StepHeaderFlash();
		}
		public void FlashFooter()
		{
			MyFooterFlashCounter = 0;
			MyFooterFlashState = false;
			StepFooterFlash();
		}
	}
}
