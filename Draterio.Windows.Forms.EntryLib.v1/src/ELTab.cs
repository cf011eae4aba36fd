/*
 * Implements a tab control that draws its own tab headers and hosts ELTabPage child controls,
 * keeping the TabPages collection and Controls in step. OnPaint rotates an offscreen canvas so
 * that headers are always laid out as if they ran along the top, whatever the caption alignment
 * and right-to-left setting. PaintTabsArea measures each page with MeasureTab, places the headers
 * from TabsOffset onward, paints them with PaintTabHeader and then draws the close and scroll
 * buttons. Every paint stores header and button rectangles in control coordinates, and the mouse
 * handlers hit-test against those stored rectangles, so hit testing reflects the most recent
 * paint. Selection runs through SelectedTabPageIndex, which calls UpdateTabSelection to size and
 * raise the pages before SelectedTabPageChanged fires.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Reflection;
	using System.Windows.Forms;

	using Draterio.Windows.Forms.EntryLib.v1.Design;
	using Draterio.Windows.Forms.EntryLib.v1.Common;


	/// <summary>
	/// Represents an ELTab control.
	/// </summary>
	[
	ToolboxItem(true),
	LicenseProvider(typeof(EntryLibLicenseProvider)),
	Designer(typeof(ELTabDesigner)),
	ToolboxBitmap(typeof(ELTab),"ELTab.ico")
	]
	public class ELTab : Draterio.Windows.Forms.EntryLib.v1.ELControlBase
	{
		#region Definitions
			protected TabBorderTypes PBorderType;
			protected bool PShowCloseButton;
			protected ELTabButtonStyle PTabButtonStyle = new ELTabButtonStyle();
			protected ELTabCaptionStyle PTabCaptionStyle = new ELTabCaptionStyle();
			protected Office2003Schemes POffice2003Scheme = Office2003Schemes.ButtonBar;
			protected TabVisualStyles PVisualStyle = TabVisualStyles.Office2003;
			/// <summary>
			/// Index into PTabPages of the selected page. -1 means no selection, and removing pages
			/// can leave this index past the end of the collection.
			/// </summary>
			protected int PSelectedTabPageIndex = -1;
			protected SmoothingModes PBorderSmoothingMode = SmoothingModes.AntiAlias;
			protected ELTabPageCollection PTabPages = new ELTabPageCollection();
			protected Color PBorderColor = SystemColors.ActiveCaption;
			protected Cursor PCursor = System.Windows.Forms.Cursors.Default;
			protected PaintStyle PBackgroundStyle = new PaintStyle();
			/// <summary>
			/// Default header thickness in pixels, used until the first paint measures the real tab
			/// height.
			/// </summary>
			private const int DEF_TABS_AREA_HEIGHT = 24;
			private const int DEF_TABS_AREA_WIDTH = 24;
			private const int DEF_TAB_OUTER_MARGIN = 3;
			private const int DEF_TAB_INNER_PADDING = 2;
			/// <summary>
			/// Thickness of the header strip. PaintTabsArea resets it to the tallest measured tab,
			/// and GetDisplayRectangle and GetCaptionAreaRectangle subtract it from the client
			/// area.
			/// </summary>
			internal int TabsHeaderHeight = DEF_TABS_AREA_HEIGHT;
			/// <summary>
			/// Button rectangles in control coordinates, recorded during painting and read by the
			/// mouse handlers. An empty rectangle means the button is not currently shown.
			/// </summary>
			internal Rectangle RectClose = Rectangle.Empty;
			internal Rectangle RectLeft = Rectangle.Empty;
			internal Rectangle RectRight = Rectangle.Empty;
			/// <summary>
			/// Control-space bounds of the strip reserved for the buttons. A mouse-down inside this
			/// strip that misses every button does not select a tab.
			/// </summary>
			private Rectangle MyButtonsOnlyBounds = Rectangle.Empty;
			private ControlStates MyCloseButtonState;
			private ControlStates MyLeftButtonState = ControlStates.Disabled;
			private ControlStates MyRightButtonState = ControlStates.Disabled;
			private StringFormat formatCaption;
			/// <summary>
			/// Number of visible pages skipped at the start of the strip. The scroll buttons change
			/// it, and PaintTabsArea lays out tabs from this position.
			/// </summary>
			private int TabsOffset = 0;
			/// <summary>
			/// Number of laid-out tabs that overrun the available strip length. It is recomputed on
			/// every paint and enables scrolling toward the end.
			/// </summary>
			private int PartiallyVisibleCount = 0;
			/// <summary>
			/// Number of visible pages skipped because of TabsOffset. It is recomputed on every
			/// paint and enables scrolling back toward the start.
			/// </summary>
			private int SkippedCount = 0;		
			/// <summary>
			/// True when tabs are laid out from the far end of the rotated drawing axis.
			/// PaintTabsArea recomputes it, and OnMouseUp uses it to swap the scroll directions of
			/// the two buttons.
			/// </summary>
			private bool MyInvertOrder = false;
		#endregion

		public ELTab()
		{
			// The license check runs only when the control is created from another assembly, so
			// the library can construct ELTab internally without it.
			if (Assembly.GetCallingAssembly() != typeof(ELTab).Assembly)
				EntryLibLicenseProvider.CheckLicense(typeof(ELTab), this);	
             
			#region Member Initialization 
				formatCaption = new StringFormat(StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap);

				// Each style object and the page collection gets this control as its Parent. The
				// CollectionChanged subscription must exist before any page is added, otherwise
				// added pages would never reach Controls.
				PTabButtonStyle.Parent = this;
				PTabCaptionStyle.Parent = this;
				PBackgroundStyle.Parent = this;
				PTabPages.Parent = this;
				PTabPages.CollectionChanged += new CollectionChangeEventHandler(PTabPages_CollectionChanged);

			#endregion
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Pages are removed one at a time from the front, so each removal raises
				// CollectionChanged and takes the page out of Controls before the page is
				// disposed.
				while (PTabPages.Count > 0)
				{
					ELTabPage page = PTabPages[0];
					PTabPages.Remove(page);
					page.Dispose();
				}

				PTabCaptionStyle.Dispose();
				PTabButtonStyle.Dispose();
			}

			base.Dispose(disposing);
		}


		#region Events
			#region Event Delegates Declaration
				public delegate void ELTabPageClosingEventHandler(object sender, ELTabPageClosingEventArgs e);
				public delegate void ELTabPageClosedEventHandler(object sender, ELTabPageClosedEventArgs e);
				public delegate void ELSelectedTabPageChangingHandler(object sender, ELTabPageChangingEventArgs e);
			#endregion

			#region Event Declaration
				[Category("Action")]
	            [Description("Occures when the TabPage is about to close.")]
				public event ELTabPageClosingEventHandler TabPageClosing = null;

				[Category("Action")]
	            [Description("Occurs when the TabPage is closed.")]
				public event ELTabPageClosedEventHandler TabPageClosed = null;

				[Category("Action")]
	            [Description("Occurs when the selected TabPage is about to change.")]
				public event ELSelectedTabPageChangingHandler SelectedTabPageChanging = null;

				[Category("Action")]
				[Description("Occurs when the selected TabPage has changed.")]
				public event EventHandler SelectedTabPageChanged = null;
			#endregion

			#region Virtual Event Methods
			#endregion

			#region Helper Methods
				/// <summary>
				/// Keeps TabPages in step when a page control is removed directly through Controls.
				/// Other controls, and pages no longer in the collection, are ignored.
				/// </summary>
				protected override void OnControlRemoved(ControlEventArgs e)
				{
					base.OnControlRemoved (e);

					if (e.Control is ELTabPage)
						if (e.Control != null && PTabPages.Contains((ELTabPage)e.Control))
							PTabPages.Remove((ELTabPage)e.Control);
				}
				/// <summary>
				/// When the pointer leaves the control, a button left in Hover or Pressed state
				/// returns to Default and only that button's rectangle is repainted. Disabled
				/// buttons stay disabled.
				/// </summary>
				protected override void OnMouseLeave(EventArgs e)
				{
					base.OnMouseLeave (e);

					if (RectLeft != Rectangle.Empty && MyLeftButtonState != ControlStates.Disabled && MyLeftButtonState != ControlStates.Default) 
					{
						MyLeftButtonState = ControlStates.Default;
						DoRefresh(RectLeft);
					}
					if (RectRight != Rectangle.Empty && MyRightButtonState != ControlStates.Disabled && MyRightButtonState != ControlStates.Default) 
					{
						MyRightButtonState = ControlStates.Default;
						DoRefresh(RectRight);
					}
					if (RectClose != Rectangle.Empty && MyCloseButtonState != ControlStates.Disabled && MyCloseButtonState != ControlStates.Default) 
					{
						MyCloseButtonState = ControlStates.Default;
						DoRefresh(RectClose);
					}
				}
			#endregion
		#endregion

		#region EntryLib Overrides

			#region Members

			#endregion

			#region Implementation

				#region Event Methods
				#endregion

				#region Helper Methods
					/// <summary>
					/// Hidden from designer serialization, so pages are persisted through TabPages
					/// rather than Controls.
					/// </summary>
					[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
					public new Control.ControlCollection Controls 
					{ 
						get { return base.Controls; } 
					}
				#endregion
			#endregion
		#endregion 

		#region Control Overrides
			#region Members

			#endregion

			#region Implementation
				#region Event Methods
				#endregion

				#region Helper Methods
					[Browsable(false)]
					[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
					public override ImageLayout BackgroundImageLayout 
					{ 
						get { return base.BackgroundImageLayout; }
						set { base.BackgroundImageLayout = value; }
					}
				
					[Browsable(false)]
					[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
					public new Font Font 
					{ 
						get { return base.Font; }
						set { base.Font = value; }
					}
				
					/// <summary>
					/// The background colour is pinned to Transparent: the getter always returns it
					/// and the setter ignores the value it is given.
					/// </summary>
					[Browsable(false)]
					[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
					public new Color BackColor 
					{ 
						get { return Color.Transparent; }
						set { base.BackColor = Color.Transparent; }
					}
				
					[Browsable(false)]
					[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
					public new string Text 
					{ 
						get { return base.Text; }
						set { base.Text = value; }
					}
				
					[Browsable(false)]
					[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
					public new Image BackgroundImage 
					{ 
						get { return base.BackgroundImage; }
						set { base.BackgroundImage = value; }
					}
				
					[Browsable(false)]
					[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
					public new Color ForeColor 
					{ 
						get { return base.ForeColor; }
						set { base.ForeColor = value; }
					}

					/// <summary>
					/// The base background is painted only for a transparent paint type. Otherwise
					/// OnPaint fills the background itself through PBackgroundStyle.
					/// </summary>
					protected override void OnPaintBackground(PaintEventArgs pevent) 
					{
						if (PBackgroundStyle.PaintType == PaintTypes.Transparent)
							base.OnPaintBackground (pevent);
					}
	
					/// <summary>
					/// Tabs are drawn into a client-sized bitmap through a rotation transform and
					/// then copied to the screen, while the background and border are drawn
					/// straight onto e.Graphics. The transform maps the header strip, always drawn
					/// along the top of the bitmap, onto the edge selected by CaptionAlignment.
					/// </summary>
					protected override void OnPaint(PaintEventArgs e)
					{
						base.OnPaint (e);

						Size canvasSize = this.ClientSize;
						Bitmap canvas = new Bitmap(canvasSize.Width, ClientSize.Height);
						Graphics g = Graphics.FromImage(canvas);

						// allow only the invalidated area to be drawn on.
						g.SetClip(e.ClipRectangle);

						#region Effect the Transform matrix to mirror/rotate text and image contents
							// Bottom maps drawing point (x,y) to (W-x, H-y). Tabs on the left use
							// translate (0,H) with a -90 rotation, mapping (x,y) to (y, H-x). Tabs
							// on the right use translate (W,0) with a 90 rotation, mapping (x,y)
							// to (W-y, x). Right-to-left swaps which of these two applies to Left
							// and Right.
							switch (PTabCaptionStyle.CaptionAlignment)
							{
								case TabAlignment.Bottom:
								
									g.TranslateTransform(ClientSize.Width, ClientSize.Height);
									g.RotateTransform(180);
								
									break;
								case TabAlignment.Left:
								case TabAlignment.Right:
								
									if ((RightToLeft == RightToLeft.No && PTabCaptionStyle.CaptionAlignment == TabAlignment.Left) ||
										(RightToLeft == RightToLeft.Yes && PTabCaptionStyle.CaptionAlignment == TabAlignment.Right))
									{
										g.TranslateTransform(0, ClientSize.Height);
										g.RotateTransform(-90);
									}
									else
									{
										g.TranslateTransform(ClientSize.Width, 0);
										g.RotateTransform(90);
									}
									break;
							}
						#endregion

						#region Background Area
							// With no selection or no visible page, the whole control is filled.
							// Otherwise only the header strip is filled, because the selected page
							// covers the content area.
							if (SelectedTabPage == null || GetVisibleTabPagesCount() == 0)
							{
								if (PBackgroundStyle.PaintType != PaintTypes.Transparent)
									if (PVisualStyle == TabVisualStyles.Office2003)
										PBackgroundStyle.PaintOffice2003(e.Graphics,
											new Rectangle(0,0,Width - 1,Height - 1),
											POffice2003Scheme, ControlStates.Default);
									else
										PBackgroundStyle.Paint(e.Graphics,
										new Rectangle(0,0,Width - 1,Height - 1));
							}
							else if (PBackgroundStyle.PaintType != PaintTypes.Transparent)
							{
								Rectangle captionArea = GetCaptionAreaRectangle();

								if(captionArea.Width != 0 && captionArea.Height != 0)
									if (PVisualStyle == TabVisualStyles.Office2003)
										PBackgroundStyle.PaintOffice2003(e.Graphics,
											captionArea,
											POffice2003Scheme, ControlStates.Default);
									else
										PBackgroundStyle.Paint(e.Graphics, captionArea);
							}
						#endregion

						#region Tabs Area
							// PaintTabsArea must run after the transform is set, because it
							// records header and button rectangles by passing g.Transform to
							// TransformRect.
							PaintTabsArea(g);
						
							e.Graphics.DrawImageUnscaled(canvas, 0, 0,canvas.Width,canvas.Height);
						#endregion

						#region Box Border 
							// setup border pen
							Pen p = new System.Drawing.Pen(PBorderColor);

							// The Office2003 visual style overrides BorderColor with the menu
							// border colour.
							if (PVisualStyle == TabVisualStyles.Office2003)
								p.Color =  Office2003Colors.MenuBorder;

							switch (PBorderType)
							{
								case TabBorderTypes.Dash:
									p.DashStyle = DashStyle.Dash;
									break;
								case TabBorderTypes.Dot:
									p.DashStyle = DashStyle.Dot;
									break;
							}

							// draw border
							Rectangle boxBorder = GetDisplayRectangle();
						
							boxBorder.Width -= 1;
							boxBorder.Height -= 1;

							// With no visible pages, the border encloses the whole control. With
							// visible pages but no selection, it encloses only the content area.
							if (SelectedTabPage == null || GetVisibleTabPagesCount() == 0)
								if (GetVisibleTabPagesCount() == 0)
									e.Graphics.DrawRectangle(p, new Rectangle(0,0,Width - 1, Height -1));
								else
									e.Graphics.DrawRectangle(p, boxBorder);
							else 
							{							
								switch (PTabCaptionStyle.CaptionAlignment)
								{
									case TabAlignment.Top:
                        
										e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
										boxBorder.Left, boxBorder.Bottom);
                        
										e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Bottom,
										boxBorder.Right, boxBorder.Bottom);
                        
										e.Graphics.DrawLine(p, boxBorder.Right, boxBorder.Top,
										boxBorder.Right, boxBorder.Bottom);

										if (SelectedTabPage.CaptionDrawRectangle != Rectangle.Empty)
										{
											// For tabs on top, the caption rectangle is already in
											// control coordinates, so the top edge is drawn in two
											// pieces, one on each side of the selected tab.
											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
											SelectedTabPage.CaptionDrawRectangle.Left, SelectedTabPage.CaptionDrawRectangle.Bottom);

											e.Graphics.DrawLine(p, SelectedTabPage.CaptionDrawRectangle.Right, SelectedTabPage.CaptionDrawRectangle.Bottom,
												boxBorder.Right, boxBorder.Top);
										}
										else
											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
											boxBorder.Right, boxBorder.Top);
                        
										break;
                    
									case TabAlignment.Bottom:
                        
										e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
										boxBorder.Left, boxBorder.Bottom);
                        
										e.Graphics.DrawLine(p, boxBorder.Right, boxBorder.Top,
										boxBorder.Right, boxBorder.Bottom);
                        
										e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
										boxBorder.Right, boxBorder.Top);

										if (SelectedTabPage.CaptionDrawRectangle != Rectangle.Empty)
										{
											// For tabs at the bottom, drawing x maps to W-x, so
											// the gap is the mirrored span of the caption.
											// Example: Left 0, Right 199 and caption x-span
											// 40..100 leave the bottom edge open from 99 to 159.
											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Bottom, 
											boxBorder.Left + boxBorder.Right - SelectedTabPage.CaptionDrawRectangle.Right, boxBorder.Bottom);

											e.Graphics.DrawLine(p, boxBorder.Right - SelectedTabPage.CaptionDrawRectangle.Left, boxBorder.Bottom, 
												boxBorder.Right, boxBorder.Bottom);
										}
										else
											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Bottom,
											boxBorder.Right, boxBorder.Bottom);
                    
										break;
                    
									case TabAlignment.Left:
                        
                        
										// Inside the Left case this condition reduces to
										// right-to-left being off. Tabs then sit on the left edge
										// under the -90 rotation, and the gap runs from
										// Top+Bottom-caption.Right to Bottom-caption.Left.
										if ((RightToLeft == RightToLeft.No && PTabCaptionStyle.CaptionAlignment == TabAlignment.Left) ||
											(RightToLeft == RightToLeft.Yes && PTabCaptionStyle.CaptionAlignment == TabAlignment.Right))
										{
											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Bottom,
												boxBorder.Right, boxBorder.Bottom);

											e.Graphics.DrawLine(p, boxBorder.Right, boxBorder.Top,
												boxBorder.Right, boxBorder.Bottom);

											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
												boxBorder.Right, boxBorder.Top);

											if (SelectedTabPage.CaptionDrawRectangle != Rectangle.Empty)
											{
												e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
													boxBorder.Left, boxBorder.Top + boxBorder.Bottom - SelectedTabPage.CaptionDrawRectangle.Right);

												e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Bottom, 
													boxBorder.Left, boxBorder.Bottom - SelectedTabPage.CaptionDrawRectangle.Left);

											}
											else
												e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
													boxBorder.Left, boxBorder.Bottom);
											
										}
										else
										{
											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Bottom,
												boxBorder.Right, boxBorder.Bottom);

											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
												boxBorder.Right, boxBorder.Top);

											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
												boxBorder.Left, boxBorder.Bottom);

											if (SelectedTabPage.CaptionDrawRectangle != Rectangle.Empty)
											{
												// Tabs sit on the right edge under the +90 rotation,
												// where drawing x maps directly to screen y, so the
												// gap runs from caption.Left to caption.Right.
												e.Graphics.DrawLine(p, boxBorder.Right, boxBorder.Top,
													boxBorder.Right, SelectedTabPage.CaptionDrawRectangle.Left);

												e.Graphics.DrawLine(p, boxBorder.Right, boxBorder.Bottom, 
													boxBorder.Right, SelectedTabPage.CaptionDrawRectangle.Right);

											}
											else
												e.Graphics.DrawLine(p, boxBorder.Right, boxBorder.Top,
													boxBorder.Right, boxBorder.Bottom);
										}
											
										break;
								
									case TabAlignment.Right:
                      
										// Inside the Right case this condition reduces to
										// right-to-left being on, which places tabs on the left
										// edge under the same mirrored mapping as Left without
										// right-to-left.
										if ((RightToLeft == RightToLeft.No && PTabCaptionStyle.CaptionAlignment == TabAlignment.Left) ||
											(RightToLeft == RightToLeft.Yes && PTabCaptionStyle.CaptionAlignment == TabAlignment.Right))
										{
											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Bottom,
												boxBorder.Right, boxBorder.Bottom);

											e.Graphics.DrawLine(p, boxBorder.Right, boxBorder.Top,
												boxBorder.Right, boxBorder.Bottom);

											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
												boxBorder.Right, boxBorder.Top);

											if (SelectedTabPage.CaptionDrawRectangle != Rectangle.Empty)
											{
												e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
													boxBorder.Left, boxBorder.Top + boxBorder.Bottom - SelectedTabPage.CaptionDrawRectangle.Right);

												e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Bottom, 
													boxBorder.Left, boxBorder.Bottom - SelectedTabPage.CaptionDrawRectangle.Left);

											}
											else
												e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
													boxBorder.Left, boxBorder.Bottom);
										}
										else
										{
											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Bottom,
												boxBorder.Right, boxBorder.Bottom);

											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
												boxBorder.Right, boxBorder.Top);

											e.Graphics.DrawLine(p, boxBorder.Left, boxBorder.Top,
												boxBorder.Left, boxBorder.Bottom);

											if (SelectedTabPage.CaptionDrawRectangle != Rectangle.Empty)
											{
												e.Graphics.DrawLine(p, boxBorder.Right, boxBorder.Top,
													boxBorder.Right, SelectedTabPage.CaptionDrawRectangle.Left);

												e.Graphics.DrawLine(p, boxBorder.Right, boxBorder.Bottom, 
													boxBorder.Right, SelectedTabPage.CaptionDrawRectangle.Right);

											}
											else
												e.Graphics.DrawLine(p, boxBorder.Right, boxBorder.Top,
													boxBorder.Right, boxBorder.Bottom);
										}
									
										break;
								}
							}
                  
							p.Dispose();
							g.Dispose();
							canvas.Dispose();

						#endregion
					}

					/// <summary>
					/// For each enabled button, the state switches between Hover and Default as the
					/// pointer enters or leaves its rectangle. A repaint happens only on a change,
					/// so moving within one state redraws nothing.
					/// </summary>
					protected override void OnMouseMove(MouseEventArgs e)
					{
						base.OnMouseMove (e);

						if (MyCloseButtonState != ControlStates.Disabled)
							if (RectClose.Contains(e.X, e.Y))
							{
								if (MyCloseButtonState != ControlStates.Hover)
								{
									MyCloseButtonState = ControlStates.Hover;
									DoRefresh(RectClose);
								}
							}
							else if (MyCloseButtonState != ControlStates.Default)
							{
								MyCloseButtonState = ControlStates.Default;
								DoRefresh(RectClose);
							}

						if (MyLeftButtonState != ControlStates.Disabled)
							if (RectLeft.Contains(e.X, e.Y))
							{
								if (MyLeftButtonState != ControlStates.Hover)
								{
									MyLeftButtonState = ControlStates.Hover;
									DoRefresh(RectLeft);
								}
							}
							else if (MyLeftButtonState != ControlStates.Default)
							{
								MyLeftButtonState = ControlStates.Default;
								DoRefresh(RectLeft);
							}

						if (MyRightButtonState != ControlStates.Disabled)
							if (RectRight.Contains(e.X, e.Y))
							{
								if (MyRightButtonState != ControlStates.Hover)
								{
									MyRightButtonState = ControlStates.Hover;
									DoRefresh(RectRight);
								}
							}
							else if (MyRightButtonState != ControlStates.Default)
							{
								MyRightButtonState = ControlStates.Default;
								DoRefresh(RectRight);
							}
						// The button cursor applies only over an enabled button. Everywhere else
						// the control shows the cursor kept by its own Cursor property, which is
						// stored in PCursor rather than in the base class.
						if ((RectClose.Contains(e.X, e.Y) && MyCloseButtonState != ControlStates.Disabled) || 
							(RectLeft.Contains(e.X, e.Y) && MyLeftButtonState != ControlStates.Disabled) || 
							(RectRight.Contains(e.X, e.Y) && MyRightButtonState != ControlStates.Disabled))
							base.Cursor = PTabButtonStyle.Cursor;
						else
							base.Cursor = PCursor;
					}

					protected override void OnMouseDown(MouseEventArgs e)
					{
						// The control takes focus before the base handler raises MouseDown.
						this.Select();

						base.OnMouseDown (e);

						if (e.Button == MouseButtons.Left)
						{
							// Pressing a button only marks it Pressed. The close or scroll action
							// itself happens in OnMouseUp, and only if the pointer is still over
							// that button.
							if (RectClose.Contains(e.X, e.Y) && MyCloseButtonState != ControlStates.Disabled) 
							{
								MyCloseButtonState = ControlStates.Pressed;
								DoRefresh(RectClose);
							}
							else if (RectLeft.Contains(e.X, e.Y) && MyLeftButtonState != ControlStates.Disabled) 
							{
								MyLeftButtonState = ControlStates.Pressed;
								DoRefresh(RectLeft);
							}
							else if (RectRight.Contains(e.X, e.Y) && MyRightButtonState != ControlStates.Disabled) 
							{
								MyRightButtonState = ControlStates.Pressed;
								DoRefresh(RectRight);
							}
							else if (!MyButtonsOnlyBounds.Contains(e.X, e.Y)) 
							{
								// A hit on a page that is not selected raises
								// SelectedTabPageChanging with the current and new pages. The
								// switch happens through the page's Selected property unless a
								// handler sets Cancel.
								ELTabPage selTabPage = GetPageByPoint(new Point(e.X, e.Y));

								if (selTabPage != null && !selTabPage.Selected) 
								{
									ELTabPageChangingEventArgs tabPageChangingEventArgs = new ELTabPageChangingEventArgs(SelectedTabPage, selTabPage, false);

									if (this.SelectedTabPageChanging != null)
										this.SelectedTabPageChanging(this, tabPageChangingEventArgs);

									if (!tabPageChangingEventArgs.Cancel)
										selTabPage.Selected = true;
								}
							}
						}

					}
					protected override void OnMouseUp(MouseEventArgs e)
					{
						base.OnMouseUp (e);

						if (e.Button == MouseButtons.Left)
						{
							// Closing acts only on the selected page, and never in design mode. A
							// TabPageClosing handler can cancel it before anything changes.
							if (RectClose.Contains(e.X, e.Y) && MyCloseButtonState != ControlStates.Disabled && !DesignMode)
							{
								MyCloseButtonState = ControlStates.Hover;
								DoRefresh(RectClose);

								if (this.SelectedTabPage != null)
								{
									if (this.TabPageClosing != null) 
									{
										ELTabPageClosingEventArgs e2 = new ELTabPageClosingEventArgs(SelectedTabPage, false);

										this.TabPageClosing(this, e2);

										if (e2.Cancel)
											return;
									}

									// Closing hides the page instead of removing or disposing it,
									// so ShowTab can bring it back. TabsOffset is reset so the
									// shortened strip lays out again from its first tab.
									TabsOffset = 0;
									SelectedTabPage.Visible = false;

									if (this.TabPageClosed != null) 
									{
										ELTabPageClosedEventArgs e2 = new ELTabPageClosedEventArgs(SelectedTabPage);

										this.TabPageClosed(this, e2);
									}
								}
							}
							else if (RectLeft.Contains(e.X, e.Y) && MyLeftButtonState != ControlStates.Disabled) 
							{
								MyLeftButtonState = ControlStates.Hover;
								DoRefresh(RectLeft);

								// In normal order the left button scrolls back by lowering
								// TabsOffset. In inverted order the tabs run the other way on
								// screen, so the left button raises TabsOffset while some tab is
								// still cut off.
								if (TabsOffset > 0 && !MyInvertOrder) 
								{
									this.TabsOffset--;
									DoRefresh(this.ClientRectangle);
								}
								else if (PartiallyVisibleCount > 0 && MyInvertOrder) 
								{
									this.TabsOffset++;
									DoRefresh(ClientRectangle);							
								}
							}
							else if (RectRight.Contains(e.X, e.Y) && MyRightButtonState != ControlStates.Disabled) 
							{
								MyRightButtonState = ControlStates.Hover;
								DoRefresh(RectRight);

								// In normal order the right button raises TabsOffset while a tab
								// is cut off. In inverted order it lowers TabsOffset, mirroring
								// the left button.
								if (PartiallyVisibleCount > 0 && !MyInvertOrder) 
								{
									this.TabsOffset++;
									DoRefresh(ClientRectangle);							
								}
								else if (TabsOffset > 0 && MyInvertOrder) 
								{
									this.TabsOffset--;
									DoRefresh(ClientRectangle);
								}
							}
						}
					}

					/// <summary>
					/// A change of direction or size alters the content area, so pages are resized
					/// to the new DisplayRectangle and everything is repainted.
					/// </summary>
					protected override void OnRightToLeftChanged(EventArgs e)
					{
						base.OnRightToLeftChanged (e);

						UpdateTabSelection(false);
					}

					protected override void OnResize(EventArgs e)
					{
						base.OnResize (e);

						UpdateTabSelection(false);
					}
				#endregion

				#region Helper Methods

					/// <summary>
					/// Page bounds come from this rectangle. Example: tabs on top, client 200x150
					/// and header height 24 give GetDisplayRectangle (0,24,200,126), which is
					/// deflated here to (1,25,198,124), leaving the one-pixel border visible.
					/// </summary>
					public override Rectangle DisplayRectangle 
					{
						get
						{
							// ensure that the page content area is immediately below the tab labels 
							// (instead of leaving the height of a tab label's empty)
							Rectangle rect = GetDisplayRectangle();

							// deflate by one pixel on each edge so the
							// "border" of the tabpage shows.
							rect.Inflate(-1, -1);
							return rect;
						}
					}

					[RefreshProperties(RefreshProperties.Repaint), Category("Behavior")]
					[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
					public ELTabPage SelectedTabPage 
					{ 
						get 
						{ 
							// Returns null, rather than throwing, when the stored index points
							// past the collection, which can happen after pages are removed.
							if (PSelectedTabPageIndex == -1 || PSelectedTabPageIndex > PTabPages.Count - 1)
								return null;
							else
								return PTabPages[PSelectedTabPageIndex]; 
						} 
						set 
						{ 
							// Setting null is ignored. Any other value is turned into an index and
							// goes through SelectedTabPageIndex, so its range check applies.
							if (value == null)
								return;

							int selectedTabPageIndex = PTabPages.IndexOf(value);

							this.SelectedTabPageIndex = selectedTabPageIndex;
						}
					}

					[Category("Behavior")]
					[Description("Gets or Sets index of the TabPage being selected.")]
					[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
					public int SelectedTabPageIndex 
					{ 
						get { return PSelectedTabPageIndex; }
						set
						{ 
							// Accepts -1 through Count-1 only, and anything else throws.
							if (value < -1 || value >= PTabPages.Count)
								throw new ArgumentOutOfRangeException("SelectedTabPageIndex", value, "There is no TabPage in the given index.");

							if (PSelectedTabPageIndex != value)
							{
								PSelectedTabPageIndex = value;

								// The change handler runs for any real page index, and for -1 only
								// when the collection is empty. Example: with 3 pages, setting -1
								// updates the field silently, with no relayout and no
								// SelectedTabPageChanged; with 0 pages, setting -1 raises the
								// event.
								if (value > -1 || !(value == -1 && PTabPages.Count > 0))
									OnSelectedTabPageChanged();
							}
						} 
					}

					/// <summary>
					/// Determines whether the Cursor property will be serialized.
					/// </summary>
					/// <returns></returns>
					public bool ShouldSerializeCursor() 
					{
						return !PCursor.Equals(System.Windows.Forms.Cursors.Default);
					}

					/// <summary>
					/// Resets the Cursor property to its default values.
					/// </summary>
					public override void ResetCursor() 
					{
						// Goes through the new Cursor property, so PCursor is reset and the
						// control repaints.
						this.Cursor = System.Windows.Forms.Cursors.Default;
					}

					/// <summary>
					/// Determines whether the TabPages property will be serialized.
					/// </summary>
					/// <returns></returns>
					public bool ShouldSerializeTabPages()
					{
						return PTabPages.Count != 0;
					}

					/// <summary>
					/// Resets the TabPages property to its default values.
					/// </summary>
					public void ResetTabPages()
					{
						this.TabPages.Clear();
					}

					/// <summary>
					/// Determines whether the BorderColor property will be serialized.
					/// </summary>
					/// <returns></returns>
					public bool ShouldSerializeBorderColor() 
					{
						return !PBorderColor.Equals(SystemColors.ActiveCaption);
					}

					/// <summary>
					/// Resets the BorderColor property to its default values.
					/// </summary>
					public void ResetBorderColor() 
					{
						this.BorderColor = SystemColors.ActiveCaption;
					}

					/// <summary>
					/// Removes a given tabpage element from collection without actually calling Dispose. It just becomes invisible.
					/// </summary>
					/// <param name="page">A tabpage to remove.</param>
					public void HideTab(ELTabPage page)
					{
						if (page == null)
							throw new ArgumentNullException("page");
						else if (page.Parent != this)
							throw new ArgumentException("The page does not belong to the current tab control.", "page");
					
						page.Visible = false;
						
					}

					/// <summary>
					/// Makes a given tabpage element visible again.
					/// </summary>
					/// <param name="page">A tabpage to show.</param>
					public void ShowTab(ELTabPage page)
					{
						if (page == null)
							throw new ArgumentNullException("page");
						else if (page.Parent != this)
							throw new ArgumentException("The page does not belong to the current tab control.", "page");

						page.Visible = true;					
					}

					/// <summary>
					/// Lays out the headers in rotated drawing coordinates along x, from 0 to the
					/// strip length. It updates each page's layout fields, paints the headers,
					/// draws the buttons, and may change TabsOffset or TabsHeaderHeight, which both
					/// trigger another paint.
					/// </summary>
					protected void PaintTabsArea(Graphics g) 
					{
						int MyHeight = 0;
						// Inverted order starts tabs at the far end of the drawing axis so they
						// begin where the rotated strip starts on screen. The result is: Top false
						// (RTL true), Bottom true (RTL false), Left true (RTL false), Right false
						// (RTL true).
						MyInvertOrder = PTabCaptionStyle.CaptionAlignment == TabAlignment.Left || PTabCaptionStyle.CaptionAlignment == TabAlignment.Bottom;

						if (PTabCaptionStyle.CaptionAlignment == TabAlignment.Top || PTabCaptionStyle.CaptionAlignment == TabAlignment.Bottom)
							MyInvertOrder ^= this.RightToLeft == RightToLeft.Yes;

						if (this.PTabCaptionStyle.CaptionAlignment == TabAlignment.Right && this.RightToLeft == RightToLeft.Yes)
							MyInvertOrder = true;

						if (this.PTabCaptionStyle.CaptionAlignment == TabAlignment.Left && this.RightToLeft == RightToLeft.Yes)
							MyInvertOrder = false;

						int tabAreaLength = GetTabsAreaLength();
						int xPos = MyInvertOrder ? tabAreaLength - 1 : 0;
						int availableTabsLength = tabAreaLength;

						RectangleF rCanvas = this.ClientRectangle;

						// adjust canvas size depending on where the tab header is located
						// reserve also some additional space based on the number of buttons to be displayed.
						int reservedButtonSpace = 45;

						if (!PShowCloseButton)
							reservedButtonSpace = 30;

						// The button strip sits at the end of the drawing axis, or at its start
						// when inverted, and is excluded from the clip so tabs never paint under
						// the buttons. Example: tabs on top, width 300 and close button shown give
						// the strip (255,0,45,24).
						Rectangle tabsArea = new Rectangle(MyInvertOrder ? 0 : tabAreaLength - reservedButtonSpace, 0, reservedButtonSpace, this.TabsHeaderHeight);
						this.MyButtonsOnlyBounds = TransformRect(g.Transform, tabsArea);
						g.SetClip(tabsArea, CombineMode.Exclude);

						int tabNumber = 0;

						// this obviously means that upper location of tab area should be shifted down a bit,
						// so these buttons can take some space.
						switch (PTabCaptionStyle.CaptionAlignment)
						{
							case TabAlignment.Top:
							case TabAlignment.Bottom:
								if (MyInvertOrder)
									rCanvas.X += reservedButtonSpace;

								rCanvas.Width -= reservedButtonSpace;
								break;
							default:
                    
								if (MyInvertOrder)
									rCanvas.Y += reservedButtonSpace;

								rCanvas.Height -= reservedButtonSpace;
								break;
						}

						PartiallyVisibleCount = 0;
						this.SkippedCount = 0;
						int visibleTabsCount = 0;
						availableTabsLength -= reservedButtonSpace;
						int toolargelength = -1;
						bool first = true;

						// Every page is reset and measured, hidden ones included. Passing the
						// running maximum height means each tab is at least as tall as every tab
						// before it.
						lock (this.PTabPages)
						{
							for(int i = 0;i < PTabPages.Count;i++)
							{
								ELTabPage page = PTabPages[i];

								Size sz = page.MeasuredSize;

								page.PartiallyVisible = false;
								page.VisibleIndex = -1;
								page.RectangleHeader = Rectangle.Empty;
								page.CaptionDrawRectangle = Rectangle.Empty;

								
								sz = this.MeasureTab(g, page, MyHeight);

								if (MyHeight < sz.Height)
									MyHeight = sz.Height;

								if (page.Visible)
								{
									// Visible pages before TabsOffset are counted but not placed.
									// toolargelength keeps the width of the last one skipped, for
									// the scroll-back check further down.
									if (tabNumber < this.TabsOffset)
									{
										toolargelength = sz.Width;
										// If we need to scroll to make at least one tab visible then remember this tabpage as one being skipped. 
										++this.SkippedCount;
										++tabNumber;
									}
									else
									{
										page.VisibleIndex = visibleTabsCount++;

										if (MyInvertOrder)
										{
											xPos -= sz.Width;

											// Office2003 tabs overlap their neighbours by three
											// quarters of their height, giving the slanted look.
											// In inverted order, the first tab placed is exempt.
											if (PTabCaptionStyle.BorderStyle == TabCaptionBorderStyles.Office2003 && !first)
												xPos += sz.Height / 4 * 3;
											else
												first = false;
										}

										availableTabsLength -= sz.Width;

										Rectangle boxTabPage = 
											new Rectangle(xPos, 0,
											sz.Width, sz.Height);

										if (MyInvertOrder)
										{
											// A tab is partially visible when its far edge crosses
											// the usable edge of rCanvas. For left and right
											// alignment, rCanvas keeps the strip length in its Y
											// and Height, so its Top and Bottom are compared with
											// the drawing x edges.
											if (PTabCaptionStyle.CaptionAlignment == TabAlignment.Top || PTabCaptionStyle.CaptionAlignment == TabAlignment.Bottom)
												page.PartiallyVisible = !(rCanvas.Left <= boxTabPage.Left);
											else
												page.PartiallyVisible = !(rCanvas.Top <= boxTabPage.Left);
										}
										else
											if (PTabCaptionStyle.CaptionAlignment == TabAlignment.Top || PTabCaptionStyle.CaptionAlignment == TabAlignment.Bottom)
												page.PartiallyVisible = !(rCanvas.Right >= boxTabPage.Right);
											else
												page.PartiallyVisible = !(rCanvas.Bottom >= boxTabPage.Right);
							
										if (page.PartiallyVisible)
											++PartiallyVisibleCount;

										// Tabs up to and including the first partially visible one
										// get a drawing rectangle, so that tab shows cut off by
										// the clip and later tabs are not drawn. RectangleHeader
										// still records every placed tab.
										if (PartiallyVisibleCount < 2)
											page.CaptionDrawRectangle = boxTabPage;

										page.RectangleHeader = TransformRect(g.Transform, boxTabPage);

										if (!MyInvertOrder)
										{
											// In normal order xPos advances by the full width,
											// less the Office2003 overlap. Example: width 80 and
											// height 20 advance xPos by 80-15 = 65.
											xPos += sz.Width;

											if (PTabCaptionStyle.BorderStyle == TabCaptionBorderStyles.Office2003)
												xPos -= sz.Height / 4 * 3;
										}
									}
								}
							}
						}

						// Tabs measured before the tallest one are raised to the final height so
						// every drawn header is equally tall. Those raised tabs are also moved 3
						// pixels along the axis.
						foreach (ELTabPage page in this.PTabPages)
						{

							if (page.CaptionDrawRectangle != Rectangle.Empty)
							{
								Size sz = page.MeasuredSize;

								if (sz.Height < MyHeight)
								{
									page.MeasuredSize = new Size(page.MeasuredSize.Width, MyHeight);
									page.CaptionDrawRectangle = new Rectangle(page.CaptionDrawRectangle.X + 3, page.CaptionDrawRectangle.Y, page.CaptionDrawRectangle.Width, page.MeasuredSize.Height);
								}
							}
						}

						/* Painting pages */
						for (int i = this.PTabPages.Count - 1; i >-1;i--)
							if (this.PTabPages[i].CaptionDrawRectangle != Rectangle.Empty && !this.PTabPages[i].Selected)
								this.PaintTabHeader(g, this.PTabPages[i].CaptionDrawRectangle, this.PTabPages[i]);

						if (this.SelectedTabPage != null && this.SelectedTabPage.CaptionDrawRectangle != Rectangle.Empty)
							this.PaintTabHeader(g, this.SelectedTabPage.CaptionDrawRectangle, this.SelectedTabPage);

						// we've hidden some pages, we need to scroll back
						if (availableTabsLength > 0 && tabNumber > 0 && toolargelength <= availableTabsLength)
						{
							this.TabsOffset--;
							this.DoRefresh();
							return;
						}

						g.ResetClip();

						int buttonVerticalPos = 0;

						// A 14-pixel button is centred across the header. Example: height 24 gives
						// offset (24-14)/2 = 5.
						if (MyHeight > 14)
							buttonVerticalPos = (MyHeight - 14) / 2;

						// draw the close button
						Rectangle boxClose = Rectangle.Empty;

						// The close button appears only while some page is visible. It sits at the
						// far end of the axis, or at 0 when inverted, and its control-space
						// rectangle is stored for hit testing.
						if (this.PShowCloseButton && GetVisibleTabPagesCount() > 0)
						{
							if (MyInvertOrder)
								boxClose = new Rectangle(0, buttonVerticalPos, 14, 14);
							else
								boxClose = new Rectangle(tabAreaLength - 14, buttonVerticalPos, 14, 14);

							PTabButtonStyle.DrawButton(g, boxClose, this.MyCloseButtonState, PVisualStyle, ELTabButtonTypes.Close, PTabCaptionStyle.CaptionAlignment);
						
							this.RectClose = TransformRect(g.Transform, boxClose);
						}
						else
							this.RectClose = Rectangle.Empty;

						// draw the left and right buttons
						if (PartiallyVisibleCount > 0 || tabNumber > 0) 
						{
							if (MyInvertOrder)
								if (PShowCloseButton)
									boxClose = new Rectangle(30, buttonVerticalPos, 14, 14);
								else
									boxClose = new Rectangle(15, buttonVerticalPos, 14, 14);
							else
								if (PShowCloseButton)
									boxClose = new Rectangle(tabAreaLength - 29, buttonVerticalPos, 14, 14);
								else
									boxClose = new Rectangle(tabAreaLength - 14, buttonVerticalPos, 14, 14);

							// The right button is enabled when it has somewhere to scroll: tabs
							// cut off in normal order, or tabs skipped in inverted order. Only the
							// switch between Disabled and Default is made here, so a current Hover
							// or Pressed state survives repainting.
							if ((!MyInvertOrder && PartiallyVisibleCount > 0) || (MyInvertOrder && SkippedCount > 0))
							{
								if (MyRightButtonState == ControlStates.Disabled)
									MyRightButtonState = ControlStates.Default;
							}
							else
								if (MyRightButtonState != ControlStates.Disabled)
								MyRightButtonState = ControlStates.Disabled;

							PTabButtonStyle.DrawButton(g, boxClose, this.MyRightButtonState, PVisualStyle, ELTabButtonTypes.Right, this.PTabCaptionStyle.CaptionAlignment);
							this.RectRight = TransformRect(g.Transform, boxClose);
						
							if (MyInvertOrder)
								if (PShowCloseButton)
									boxClose = new Rectangle(15, buttonVerticalPos, 14, 14);
								else
									boxClose = new Rectangle(0, buttonVerticalPos, 14, 14);
							else
								if (PShowCloseButton)
									boxClose = new Rectangle(tabAreaLength - 44, buttonVerticalPos, 14, 14);
								else
									boxClose = new Rectangle(tabAreaLength - 29, buttonVerticalPos, 14, 14);

							// The left button is enabled under the opposite conditions to the
							// right button, matching the directions OnMouseUp gives each button.
							if ((MyInvertOrder && PartiallyVisibleCount > 0) || (!MyInvertOrder && SkippedCount > 0))
							{
								if (MyLeftButtonState == ControlStates.Disabled)
									MyLeftButtonState = ControlStates.Default;
							}
							else
								if (MyLeftButtonState != ControlStates.Disabled)
								MyLeftButtonState = ControlStates.Disabled;

							PTabButtonStyle.DrawButton(g, boxClose, this.MyLeftButtonState, PVisualStyle, ELTabButtonTypes.Left, PTabCaptionStyle.CaptionAlignment);
							this.RectLeft = TransformRect(g.Transform, boxClose);
						}
						else
						{
							this.RectRight = Rectangle.Empty;
							this.RectLeft = Rectangle.Empty;
						}


						// adjust the height of the current tab cpation area
						// to match highest TabPage found, but just switch tabs only 
						// if height was different in the first place.
						if (MyHeight != this.TabsHeaderHeight)
						{
							this.TabsHeaderHeight = MyHeight;
					
							// do not assume the height is only changing from "default" to some
							// specific one - otherwise incorrect index will be chosen as "current"
							// page due to inactive tab switching buttons.
							this.UpdateTabSelection(false);
						}
					}

					/// <summary>
					/// Renders one header into a private bitmap one pixel larger than rect, so its
					/// right and bottom border lines fit, then copies the bitmap onto the rotated
					/// canvas at rect. It also leaves the page's outline path, in bitmap-local
					/// coordinates, for GetPageByPoint.
					/// </summary>
					protected void PaintTabHeader(Graphics g, Rectangle rect, ELTabPage page) 
					{
						if (rect.Width == 0 || rect.Height == 0)
							return;

						// Unselected tabs with non-Office2003 borders are drawn 3 pixels shorter,
						// from a lower top, so the selected tab stands taller.
						if (!page.Selected && PTabCaptionStyle.BorderStyle != TabCaptionBorderStyles.Office2003)
						{
							rect.Y += 3;
							rect.Height -= 3;
						}

						Bitmap MyBitmap = new Bitmap(rect.Width + 1, rect.Height + 1);
						Graphics MyGraphics = Graphics.FromImage(MyBitmap);
						Bitmap MyFillTexture = new Bitmap(rect.Width + 1, rect.Height + 1);
						Graphics MyFillTextureGraphics = Graphics.FromImage(MyFillTexture);

	
						Rectangle MyBox = new Rectangle(0, 0, 15, 15);
	
						Rectangle BoxText = new Rectangle(0, 1, MyBitmap.Width, MyBitmap.Height);

						Common.BorderStyle MyBorder = new Common.BorderStyle();
						// The background and text styles are cloned so the focus overrides for the
						// selected page do not alter the shared caption or page styles. The clones
						// are disposed at the end.
						PaintStyle MyBack = (PaintStyle)PTabCaptionStyle.BackgroundStyle.Clone();
						TextStyle MyText = (TextStyle)page.CaptionTextStyle.Clone();

						if (page.Selected)
						{
							PTabCaptionStyle.StateStyles.FocusStyle.UpdatePaintStyle(MyBack);
							PTabCaptionStyle.StateStyles.FocusStyle.UpdateTextStyle(MyText);
						}

						// Round and Chamfer shape only the two top corners. Other border styles
						// keep the default shape of a new BorderStyle.
						switch (PTabCaptionStyle.BorderStyle)
						{
							case TabCaptionBorderStyles.Round:
								MyBorder.BorderShape.TopLeft = BorderShapes.Round;
								MyBorder.BorderShape.TopRight = BorderShapes.Round;
								break;
							case TabCaptionBorderStyles.Chamfer:
								MyBorder.BorderShape.TopLeft = BorderShapes.Chamfer;
								MyBorder.BorderShape.TopRight = BorderShapes.Chamfer;
								break;
						}

						switch (PBorderType)
						{
							case TabBorderTypes.Solid:
								MyBorder.BorderType = BorderTypes.Solid;
								break;
							case TabBorderTypes.Dot:
								MyBorder.BorderType = BorderTypes.Dot;
								break;
							case TabBorderTypes.Dash:
								MyBorder.BorderType = BorderTypes.Dash;
								break;
						}

						MyBorder.SmoothingMode = this.PBorderSmoothingMode;
						MyBorder.BorderColor = this.PBorderColor;

						// The previous outline path is disposed before a new one replaces it,
						// because a fresh path is built on every paint.
						if (page.MyGraphicsPath != null)
							page.MyGraphicsPath.Dispose();

						if (PTabCaptionStyle.BorderStyle == TabCaptionBorderStyles.Office2003)
							page.MyGraphicsPath = GetOffice2003GraphicsPath(BoxText);
						else
							page.MyGraphicsPath = MyBorder.GetGraphicsPath(BoxText, MyBox);


						// Under the Office2003 visual style, a page in Focus state is filled with
						// the TitleBar scheme in Default state. Other pages use the control's
						// scheme with their own state.
						if (PVisualStyle == TabVisualStyles.Office2003)
							if (page.MyTabPageState == ControlStates.Focus)
								PTabCaptionStyle.BackgroundStyle.PaintOffice2003(MyFillTextureGraphics,
									BoxText,
									Office2003Schemes.TitleBar, ControlStates.Default);
							else
								PTabCaptionStyle.BackgroundStyle.PaintOffice2003(MyFillTextureGraphics,
									BoxText,
									this.POffice2003Scheme, page.MyTabPageState);
						else
							MyBack.Paint(MyFillTextureGraphics,
							BoxText);

						// The background is painted onto a separate texture bitmap and then
						// applied with a TextureBrush, so the fill takes the shape of the outline
						// path.
						TextureBrush MyBrush = new TextureBrush(MyFillTexture);
						MyGraphics.FillPath(MyBrush, page.MyGraphicsPath);

						if (PVisualStyle == TabVisualStyles.Office2003)
							MyBorder.PaintWithGraphicsPath(MyGraphics, page.MyGraphicsPath, MyBrush, true, Office2003BorderColors.MenuBorder);
						else
							MyBorder.PaintWithGraphicsPath(MyGraphics, page.MyGraphicsPath, MyBrush, false, Office2003BorderColors.MenuBorder);

						// The text area is inset by 2 pixels on each side. The Office2003 slant
						// then takes a further height-wide strip: from the left start without
						// right-to-left, and from the width with right-to-left.
						BoxText.X += 2;
						BoxText.Y += 2;
						BoxText.Width -= 4;
						BoxText.Height -= 4;

						if (PTabCaptionStyle.BorderStyle == TabCaptionBorderStyles.Office2003)
						{
							if (this.RightToLeft == RightToLeft.No)
							{
								BoxText.X += BoxText.Height;
								BoxText.Width -= BoxText.Height;
							}
							else
							{
								BoxText.Width -= BoxText.Height;
								BoxText.X -= BoxText.Height / 4;
							}
						}
						System.Drawing.Drawing2D.GraphicsState gs = MyGraphics.Save();

						// The canvas is already turned 180 degrees for bottom tabs, so the bitmap
						// graphics are turned back by -180 to keep images and text upright. Save
						// and Restore keep this rotation out of later drawing.
						if (PTabCaptionStyle.CaptionAlignment == TabAlignment.Bottom)
						{
							System.Drawing.Drawing2D.Matrix matrix = MyGraphics.Transform;
							MyGraphics.TranslateTransform(MyBitmap.Width, MyBitmap.Height);
							MyGraphics.RotateTransform(-180);

							BoxText = this.TransformRect(matrix, BoxText);

							if (this.PTabCaptionStyle.BorderStyle == TabCaptionBorderStyles.Office2003)
								BoxText.X -= BoxText.Height;
						}

						page.CaptionImageStyle.Paint(MyGraphics, BoxText, this.RightToLeft);
						MyText.Paint(MyGraphics, BoxText, this.RightToLeft);

						MyGraphics.Restore(gs);

						g.DrawImageUnscaled(MyBitmap, rect.X, rect.Y);

						MyGraphics.Dispose();
						MyBitmap.Dispose();
						MyFillTextureGraphics.Dispose();
						MyFillTexture.Dispose();
						MyBorder.Dispose();
						MyBack.Dispose();
						MyText.Dispose();
						MyBrush.Dispose();
					}

					/// <summary>
					/// Builds the slanted Office2003 tab outline: a diagonal edge rising over
					/// roughly the tab height, a 9-pixel arc at the opposite top corner, the
					/// straight far side down to the bottom, and a closing bottom edge.
					/// Right-to-left mirrors the slant to the right side and widens the shape by 6
					/// pixels.
					/// </summary>
					private GraphicsPath GetOffice2003GraphicsPath(Rectangle MyRectangle)
					{ 
						GraphicsPath MyGraphicsPath = new GraphicsPath(); 
	
						int xMyRadius = 9; 
	
						MyRectangle.X -= 3; 
	
						if (this.RightToLeft == RightToLeft.Yes) 
							MyRectangle.Width += 6; 
	
						if (this.RightToLeft == RightToLeft.Yes) 
						{ 
							MyGraphicsPath.AddLine(MyRectangle.Right, MyRectangle.Bottom, MyRectangle.Right - MyRectangle.Height - 3, MyRectangle.Top + 3); 
							MyGraphicsPath.AddLine(MyRectangle.Right - MyRectangle.Height - 3, MyRectangle.Top + 3, MyRectangle.Right - MyRectangle.Height - 9, MyRectangle.Top); 
		
							MyGraphicsPath.AddArc(MyRectangle.Left + 3 + 1, MyRectangle.Top, xMyRadius, xMyRadius, 270, -90); 
		
							MyGraphicsPath.AddLines(new Point[]  
								{ 
									new Point(MyRectangle.Left + 3 + 1, MyRectangle.Top + MyRectangle.Height - 1), 
									new Point(MyRectangle.Left + 3 + MyRectangle.Width / 2, MyRectangle.Top + MyRectangle.Height - 1) 
								}); 
		
							MyGraphicsPath.CloseFigure(); 
						} 
						else 
						{ 
							MyGraphicsPath.AddLine(MyRectangle.Left, MyRectangle.Bottom, MyRectangle.Height - 3, MyRectangle.Top + 3); 
							MyGraphicsPath.AddLine(MyRectangle.Left + MyRectangle.Height, MyRectangle.Top + 3, MyRectangle.Left + MyRectangle.Height + 6, MyRectangle.Top); 
		
							MyGraphicsPath.AddArc(MyRectangle.Width - 1 - xMyRadius, MyRectangle.Top, xMyRadius, xMyRadius, 270, 90); 
		
							MyGraphicsPath.AddLines(new Point[]  
								{ 
									new Point(MyRectangle.Right + 3 - 1, MyRectangle.Top + MyRectangle.Height - 1), 
									new Point(MyRectangle.Left + MyRectangle.Width / 2, MyRectangle.Top + MyRectangle.Height - 1) 
								}); 
		
							MyGraphicsPath.CloseFigure(); 
						} 
						return MyGraphicsPath; 
					} 
	
					/// <summary>
					/// Counts only pages whose Visible flag is set, so pages hidden with HideTab or
					/// closed with the close button are excluded.
					/// </summary>
					internal int GetVisibleTabPagesCount() 
					{ 
						int visibleCount = 0; 
	
						if (this.PTabPages.Count > 0) 
						{ 
							for (int idx = 0; idx < PTabPages.Count; idx++) 
							{ 
								if (PTabPages[idx].Visible) 
									visibleCount++; 
							} 
						} 
	
						return visibleCount; 
					} 

					/// <summary>
					/// Starts from 7x9 pixels of padding. Example: text measuring 50x13 with no
					/// image gives 57x22; a running maximum of 24 raises it to 57x24; the
					/// Office2003 border adds the height to the width, giving 81x24, which is also
					/// stored as the page's MeasuredSize.
					/// </summary>
					protected Size MeasureTab(Graphics g, ELTabPage page, int MyMaxHeight) 
					{ 
						Size TabPageSize = new Size(7, 9); 
	
						// A fixed CaptionSize is used only when both its dimensions are non-zero.
						// Otherwise the size comes from the text plus any image.
						if (PTabCaptionStyle.CaptionSize.Width == 0 || PTabCaptionStyle.CaptionSize.Height == 0) 
						{ 
							SizeF szTextSize = page.CaptionTextStyle.MeasureString(g, this.RightToLeft); 
		
							TabPageSize.Width = TabPageSize.Width + (int)szTextSize.Width; 
							TabPageSize.Height = TabPageSize.Height + (int)szTextSize.Height; 
		
							// The image width is taken from ImageSize when it is set and an image
							// source exists, then from the image itself, then from the image list,
							// but only when ImageIndex is within that list.
							if (page.CaptionImageStyle.ImageSize.Height != 0 && page.CaptionImageStyle.ImageSize.Width != 0 && (page.CaptionImageStyle.Image != null || page.CaptionImageStyle.ImageList != null)) 
							{ 
								TabPageSize.Width = TabPageSize.Width + page.CaptionImageStyle.ImageSize.Width; 
			
								if (TabPageSize.Height < page.CaptionImageStyle.ImageSize.Height) 
									TabPageSize.Height = page.CaptionImageStyle.ImageSize.Height; 
							} 
							else if (page.CaptionImageStyle.Image != null) 
							{ 
								TabPageSize.Width += page.CaptionImageStyle.Image.Width; 
		
								if (TabPageSize.Height < page.CaptionImageStyle.Image.Height) 
									TabPageSize.Height = page.CaptionImageStyle.Image.Height; 
							} 
							else if (page.CaptionImageStyle.ImageList != null && page.CaptionImageStyle.ImageIndex < page.CaptionImageStyle.ImageList.Images.Count && page.CaptionImageStyle.ImageIndex > -1) 
							{ 
								TabPageSize.Width += page.CaptionImageStyle.ImageList.ImageSize.Width; 
		
								if (TabPageSize.Height < page.CaptionImageStyle.ImageList.ImageSize.Height) 
									TabPageSize.Height = page.CaptionImageStyle.ImageList.ImageSize.Height; 
							} 
						} 
						else 
						{ 
							TabPageSize.Width = TabPageSize.Width + PTabCaptionStyle.CaptionSize.Width; 
							TabPageSize.Height = TabPageSize.Height + PTabCaptionStyle.CaptionSize.Height; 
						} 
	
						if (MyMaxHeight > TabPageSize.Height) 
							TabPageSize.Height = MyMaxHeight; 
	
						if (PTabCaptionStyle.BorderStyle == TabCaptionBorderStyles.Office2003) 
							TabPageSize.Width += TabPageSize.Height; 
	
						page.MeasuredSize = TabPageSize; 
	
						return TabPageSize; 
					} 
	
					/// <summary>
					/// The selected page is tested first because it is drawn on top of overlapping
					/// neighbours. Scanning stops at the first selected page, whether or not it was
					/// hit.
					/// </summary>
					public ELTabPage GetPageByPoint(Point point) 
					{ 
						for (int i = 0; i < PTabPages.Count; i++) 
						{ 
							if (PTabPages[i].Selected) 
							{ 
								// rectangle test 
								Point transformPoint = TransformPoint(point, PTabPages[i].RectangleHeader); 
			
								// A hit needs both the control-space header rectangle and the
								// outline path. The point is first converted into the bitmap-local
								// coordinates in which the path was built.
								if (PTabPages[i].RectangleHeader.Contains(point) && PTabPages[i].MyGraphicsPath.IsVisible(transformPoint)) 
									return PTabPages[i]; 
								else break; 
							} 
						} 
	
						for (int i = 0; i < PTabPages.Count; i++) 
						{ 
							if (!PTabPages[i].Selected) 
							{ 
								// rectangle test 
								Point transformPoint = TransformPoint(point, PTabPages[i].RectangleHeader); 
			
								if (PTabPages[i].RectangleHeader.Contains(point) && PTabPages[i].MyGraphicsPath.IsVisible(transformPoint)) 
									return PTabPages[i]; 
							} 
						} 
		
						return null; 
					} 

					/// <summary>
					/// Inverts the canvas rotation for a single header. Example: tabs on the left
					/// without right-to-left, header (0,140,24,50) and point (5,150) give local
					/// point (190-150, 5) = (40,5).
					/// </summary>
					private Point TransformPoint(Point MyTransformPoint, Rectangle MyHeaderRectangle) 
					{ 
						Point TransformedPoint = Point.Empty; 
	
						if (this.PTabCaptionStyle.CaptionAlignment == TabAlignment.Top) 
						{ 
							TransformedPoint = new Point(MyTransformPoint.X - MyHeaderRectangle.X, MyTransformPoint.Y); 
						} 
						else if (this.PTabCaptionStyle.CaptionAlignment == TabAlignment.Bottom) 
						{ 
							// Bottom tabs are mirrored both ways, so local x is measured back from
							// the header's right edge and local y from the control's height.
							TransformedPoint = new Point(MyHeaderRectangle.Right - MyTransformPoint.X, this.Height - MyTransformPoint.Y); 
						} 
						else if ((this.PTabCaptionStyle.CaptionAlignment == TabAlignment.Left && this.RightToLeft == RightToLeft.Yes) || 
							(this.PTabCaptionStyle.CaptionAlignment == TabAlignment.Right && this.RightToLeft == RightToLeft.No)) 
						{ 
							TransformedPoint = new Point(MyTransformPoint.Y - MyHeaderRectangle.Top, this.Width - MyTransformPoint.X); 
						} 
						else 
						{ 
							TransformedPoint = new Point(MyHeaderRectangle.Bottom - MyTransformPoint.Y, MyTransformPoint.X); 
						} 
	
						return TransformedPoint; 
					} 

					/// <summary>
					/// A rotation can swap which corner is top-left, so both corners are
					/// transformed and the rectangle is rebuilt from their minimum and maximum.
					/// Example: with tabs on the left and H = 200, drawing (10,0,50,24) maps to
					/// corners (0,190) and (24,140), giving (0,140,24,50).
					/// </summary>
					protected Rectangle TransformRect(Matrix matrix, Rectangle rect) 
					{ 
						if (matrix == null) 
							return rect; 
	
						Point[] pts = new Point[] { new Point(rect.X, rect.Y), new Point(rect.Right, rect.Bottom) }; 
						matrix.TransformPoints(pts); 
	
						int left = Math.Min(pts[0].X, pts[1].X); 
						int right = Math.Max(pts[0].X, pts[1].X); 
						int top = Math.Min(pts[0].Y, pts[1].Y); 
						int bottom = Math.Max(pts[0].Y, pts[1].Y); 
	
						return new Rectangle(left, top, right - left, bottom - top); 
					}

					/// <summary>
					/// Returns the tabs area, depending on a caption alignment.
					/// </summary>
					/// <returns>An area considered a tabs area (its width or height)</returns>
					protected int GetTabsAreaLength() 
					{ 
						Size clientSize = ClientSize; 
						int retValue = 0;
	
						// The strip runs along the width for top and bottom tabs and along the
						// height for left and right tabs. Any other alignment value gives 0.
						switch (PTabCaptionStyle.CaptionAlignment) 
						{ 
							case TabAlignment.Top: 
							case TabAlignment.Bottom: 
								retValue = clientSize.Width; 
								break; 
							case TabAlignment.Left: 
							case TabAlignment.Right: 
								retValue = clientSize.Height; 
								break; 
						} 
	
						return retValue; 
					} 
	
					// obtain content area rectangle - part of the TabControl that is used for TabPage display.
					protected Rectangle GetDisplayRectangle() 
					{ 
						// The content area is the client area minus the header strip on whichever
						// edge the tabs sit. Example: bottom tabs with client 200x150 and header
						// 24 give (0,0,200,126).
						Rectangle retValue; 

						switch (PTabCaptionStyle.CaptionAlignment) 
						{ 
							case TabAlignment.Bottom: 
								retValue = this.ClientRectangle; 
								retValue.Height -= this.TabsHeaderHeight; 
								break; 
							case TabAlignment.Left: 
							case TabAlignment.Right: 
								if ((this.RightToLeft == RightToLeft.No && this.PTabCaptionStyle.CaptionAlignment == TabAlignment.Left) || 
									(this.RightToLeft == RightToLeft.Yes && this.PTabCaptionStyle.CaptionAlignment == TabAlignment.Right)) 
								{ 
									retValue = this.ClientRectangle; 
									retValue.X += this.TabsHeaderHeight; 
									retValue.Width -= this.TabsHeaderHeight; 
								} 
								else 
								{ 
									retValue = this.ClientRectangle; 
									// When the tabs sit on the right edge, the content loses one
									// pixel less than the header height.
									retValue.Width -= (this.TabsHeaderHeight - 1); 
								} 
								break; 
							default: // TabAlignment.Top: 
								retValue = this.ClientRectangle; 
								retValue.Y += this.TabsHeaderHeight; 
								retValue.Height -= this.TabsHeaderHeight; 
								break; 
						} 
		
						return retValue; 
					} 
	
					// obtain a rectangle that should be drawn with a Background color
					protected Rectangle GetCaptionAreaRectangle() 
					{ 
						Rectangle retValue = this.ClientRectangle; 
		
						switch (this.PTabCaptionStyle.CaptionAlignment) 
						{ 
							case TabAlignment.Bottom: 
								// Example: client 200x150 with header 24 puts the bottom strip at
								// (0,125,200,24).
								retValue.Y = this.ClientRectangle.Bottom - this.TabsHeaderHeight - 1; 
								retValue.Height = this.TabsHeaderHeight; 
								break; 
							case TabAlignment.Left: 
							case TabAlignment.Right: 
								if ((this.RightToLeft == RightToLeft.No && this.PTabCaptionStyle.CaptionAlignment == TabAlignment.Left) || 
									(this.RightToLeft == RightToLeft.Yes && this.PTabCaptionStyle.CaptionAlignment == TabAlignment.Right)) 
								{ 
									retValue.Width = this.TabsHeaderHeight; 
								} 
								else 
								{ 
									retValue.X = this.ClientRectangle.Width - this.TabsHeaderHeight - 1; 
									retValue.Width = this.TabsHeaderHeight; 
								} 
								break; 
							default: // TabAlignment.Top: 
								retValue.Height = this.TabsHeaderHeight; 
								break; 
						} 
	
						return retValue; 
					} 
	
					// Called only when we're sure about the page / view update. 
					internal void UpdateTabSelection(bool uiselected) 
					{ 
						// Every page gets the same bounds. Only the selected page is forced
						// visible and brought to the front, so it covers the others.
						int index = PSelectedTabPageIndex; 
	
						// figure out the size of the page 
						Rectangle displayRect = this.DisplayRectangle; 
	
						// make the selected page visible 
						if (index != -1 && index < PTabPages.Count) 
						{ 
							// PSelectedTabPageIndex has been range-checked by the setter, but
							// removing pages can leave it past the end, so it is checked again.
							ELTabPage tabPage = PTabPages[index]; 
							tabPage.Bounds = displayRect; 
							tabPage.Visible = true; 
							tabPage.BringToFront(); 
		
							// If the selectedtabpage is only partially visible (i.e. the user has scrolled 
							// the tab out of view), bump up the TabsOffset 
							if (tabPage.PartiallyVisible && tabPage.VisibleIndex > 0) 
								this.TabsOffset++; 
						} 
	
						for (int i = 0; i < PTabPages.Count; i++) 
						{ 
							if (i != index)
								PTabPages[i].Bounds = displayRect;
						}

						// Invalidates the child pages as well, so the resized pages repaint.
						Invalidate(true);
					}

					/// <summary>
					/// Pages are laid out before SelectedTabPageChanged is raised, so handlers see
					/// the new page already sized and in front.
					/// </summary>
					protected void OnSelectedTabPageChanged()
					{
						UpdateTabSelection(true);

						if (this.SelectedTabPageChanged != null)
							SelectedTabPageChanged(this, EventArgs.Empty);
					}

					/// <summary>
					/// Adding a page to TabPages adds it to Controls, and removing it removes it
					/// from Controls. Every change, of any kind, triggers a repaint.
					/// </summary>
					private void PTabPages_CollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
					{
						if (e.Action == CollectionChangeAction.Add)
							this.Controls.Add((Control)e.Element);
						else if (e.Action == CollectionChangeAction.Remove)
							this.Controls.Remove((Control)e.Element);

						this.DoRefresh();
					}
				#endregion

			#endregion
		#endregion

		#region ELTab Public Properties

			[Category("Appearance")]
			[Description("Indicates the BackgroundStyle of the control.")]
			public PaintStyle BackgroundStyle
			{
				get { return PBackgroundStyle; }
				// The new style gets this control as its Parent, as in the constructor, and the
				// whole control is refreshed immediately.
				set
				{
					PBackgroundStyle = value;
					PBackgroundStyle.Parent = this;
					Refresh();
				}
			}

			/// <summary>
			/// Gets or sets the cursor that appears when the mouse passes over the TabControl.
			/// </summary>
			[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
			Category("Appearance"), 
			Description("The cursor that appears when mouse passes over the Caption area.")
			]
			public new Cursor Cursor
			{
				get { return PCursor; }
				// The value is applied to the base cursor only in OnMouseMove, so the new cursor
				// shows on the next mouse movement over a non-button area.
				set 
				{ 
					PCursor = value;
					DoRefresh(); 
				}
			}

			[
			DefaultValue(false),
			Category("Appearance"), 
			Description("Indicates whether the TabClose button should be shown.")
			]
			public bool ShowCloseButton
			{
				get { return PShowCloseButton; }
				set
				{
					PShowCloseButton = value;
					DoRefresh();
				}
			}

			[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
			Category("Appearance"),
			Description("Collection of ELTabPages in ELTab control.")
			]
			public ELTabPageCollection TabPages
			{
				get { return PTabPages; }
			}

			/// <summary>
			/// Gets or sets the color of the border.
			/// </summary>
			[
			Category("Appearance"), 
			Description("Indicates the Color of the Border to be drawn.")
			]
			public Color BorderColor 
			{ 
				get { return PBorderColor; }
				set 
				{ 
					PBorderColor = value;
					DoRefresh(); 
				}
			}

			[
			DefaultValue(TabBorderTypes.Solid),
			Category("Appearance"), 
			Description("Indicates the BorderType to be used while drawing the Border.")
			]
			public TabBorderTypes BorderType 
			{ 
				get { return PBorderType; }
				set 
				{ 
					PBorderType = value; 
					DoRefresh();
				}
			}

			[
			DefaultValue(SmoothingModes.AntiAlias),
			Category("Appearance"), 
			Description("Indicates the Smoothing to be used while drawing the Border.")
			]
			public SmoothingModes BorderSmoothingMode 
			{ 
				get { return PBorderSmoothingMode; }
				set 
				{ 
					PBorderSmoothingMode = value; 
					DoRefresh(); 
				}
			}

			/// <summary>
			/// Indicates the Office 2003 color scheme set to be used by the control.
			/// Applied only while VisualStyle is set to Office2003.
			/// </summary>
			[
			DefaultValue(Office2003Schemes.ButtonBar),
			Category("Appearance"),
			Description("Indicates the Office2003 Color Scheme to be used by the control if VisualStyle is Office2003.")
			]
			public Office2003Schemes Office2003Scheme 
			{ 
				get { return POffice2003Scheme; }
				set 
				{ 
					POffice2003Scheme = value; 
					DoRefresh(); 
				}
			}

			/// <summary>
			/// Indicates the rendered style of this control.
			/// </summary>
			[
			DefaultValue(TabVisualStyles.Office2003),
			Category("Appearance"), 
			Description("Indicates the VisualStyle of the Control.")
			]
			public TabVisualStyles VisualStyle 
			{ 
				get { return PVisualStyle; }
				set 
				{ 
					PVisualStyle = value; 
					DoRefresh(); 
				}
			}

			[
			Category("Appearance"),
			Description("Indicates the CaptionStyle of the TabPages.")
			]
			public ELTabCaptionStyle TabCaptionStyle 
			{ 
				get { return PTabCaptionStyle; }
				// A replacement caption style gets this control as its Parent. Alignment, border
				// style and caption size all come from this object, so the repaint re-lays out the
				// whole strip.
				set 
				{ 
					PTabCaptionStyle = value; 
					PTabCaptionStyle.Parent = this;
					DoRefresh();
				}
			}

			[
			Category("Appearance"),
			Description("Indicates the ButtonStyle of the TabButtons.")
			]
			public ELTabButtonStyle TabButtonStyle 
			{ 
				get { return PTabButtonStyle; }
				// A replacement button style gets this control as its Parent. It provides the
				// button cursor and draws the close and scroll buttons on the next paint.
				set 
				{ 
					PTabButtonStyle = value; 
					PTabButtonStyle.Parent = this;
					DoRefresh();
				}
			}
		#endregion
	}
}
