/*
 * Draws and measures a check box through the visual-styles theme API, behind the
 * XPIncludeTextAppearance overrides. Every method that queries the theme opens theme data for the
 * button class on PWindowHandle. It then makes one XPThemes call using the check-box part, with
 * the current State as the state id, and closes the handle afterwards. Drawing methods return
 * early for a zero-sized appearance. The nested colors object reads State whenever a color is
 * requested, so colors follow the current state.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Draterio.Windows.Forms.EntryLib.v1.Common;
using System.Drawing.Printing;
using System.ComponentModel.Design;
namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Summary description for XPCheckBoxAppearance.
	/// </summary>
	internal class XPCheckBoxAppearance : XPIncludeTextAppearance
	{
		#region Constructors

		/// <summary>
		/// Like the parameterless constructor, this one creates the colors object, but uses the
		/// given bounds.
		/// </summary>
		public XPCheckBoxAppearance(Rectangle bounds) : base()
			{
				base.PBounds = bounds;
				// The colors object keeps a reference to this appearance, so it reads State each
				// time a color is requested.
				PColors = new XPCheckBoxColors(this);
			}
		public XPCheckBoxAppearance() : base()
			{
				// Without given bounds, the appearance starts at the origin with a size of 75 by
				// 23.
				base.PBounds = new System.Drawing.Rectangle(0, 0, 75, 23);
				PColors = new XPCheckBoxColors(this);
			}
		#endregion

		#region Fields
		
		private XPCheckBoxStates PState;
		private XPCheckBoxColors PColors;

		#endregion

		#region Properties
		
		public override string ControlClass
			{
				get 
				{ 
					// Check boxes are drawn from the button theme class.
					return XPControlClasses.BUTTON_CLASS; 
				}
			}
			
		public virtual XPCheckBoxStates State
			{
				get 
				{
					return PState; 
				}
				set 
				{
					// Only stores the value; nothing is redrawn until a draw method is called
					// again. The integer value of State is passed as the theme state id.
					PState = value;
				}
			}
			
		public override XPAppearanceColors Colors
			{
				get 
				{ 
					// Read-only; returns the nested colors object created in the constructor.
					return PColors; 
				}

			}
			
		#endregion

		#region Methods
		public override void DrawBackground(Graphics graphics,Rectangle clipRect)
			{
				if (graphics == null) 
				{
					// graphics is checked first, so a null Graphics throws even for a zero-sized
					// appearance.
					throw new System.ArgumentNullException();
				}
				// A zero-sized appearance or a zero-sized clip rectangle draws nothing.
				if ((PBounds.Width == 0) || (PBounds.Height == 0)) 
				{
					return;
				}
				if ((clipRect.Width == 0) || (clipRect.Height == 0)) 
				{
					return;
				}
				
				// Call the windows themes dll to draw the background
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS);
				// Draws the check-box part in the current state across the full bounds, limited to
				// clipRect.
				XPThemes.DrawThemeBackground(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, this.PBounds, clipRect);
				XPThemes.CloseThemeData(hTheme);
			}

		public override void DrawBackground(Graphics graphics, Rectangle clipRect, XPDrawBgOpts opts) 
			{
				if (graphics == null) 
				{
					throw new System.ArgumentNullException();
				}
				if ((PBounds.Width == 0) || (PBounds.Height == 0)) 
				{
					return;
				}
				if ((clipRect.Width == 0) || (clipRect.Height == 0)) 
				{
					return;
				}

				// Call the windows themes dll to draw the background
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS);
				// Works like the overload above, but forwards the extra drawing options.
				XPThemes.DrawThemeBackgroundEx(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, this.PBounds, clipRect, opts);
				XPThemes.CloseThemeData(hTheme);
			}
		public override void DrawImage(Graphics graphics,Rectangle imgRect)
			{
				if(graphics == null)
				{
					throw new System.ArgumentNullException();
				}
				// The image comes from PImage rather than a parameter, yet a missing image is
				// still reported as ArgumentNullException.
				if(PImage == null)
				{
					throw new System.ArgumentNullException();
				}

				// The image is copied to a Bitmap so that its HBITMAP can be added to a one-entry
				// image list, which the theme call draws from.
				Bitmap bmp = new Bitmap(PImage,new Size(PImage.Width,PImage.Height));
				
				IntPtr imageList = XPThemes.CreateImageList(PImage.Width,PImage.Height, 32);
				
				XPThemes.AddToImageList(imageList, bmp.GetHbitmap());
				
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS);
				// Draws entry 0, which is the only image in the list.
				XPThemes.DrawThemeIcon(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, imgRect, imageList, 0);
				XPThemes.CloseThemeData(hTheme);

				// The image list and the bitmap are released only after the icon has been drawn.
				XPThemes.DestroyImageList(imageList);
				bmp.Dispose();
			}

		public override void DrawText(Graphics graphics,Rectangle textRect,XPStringFormat strFormat,bool enabled)
			{
				if(graphics == null)
				{
					throw new System.ArgumentNullException();
				}
				// Drawing is skipped when the appearance has no area, but textRect itself is not
				// checked.
				if ((PBounds.Width == 0) || (PBounds.Height == 0)) 
				{
					return;
				}
				// Call the windows themes dll to draw the text
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				// Draws PText rather than a parameter. The format is passed as its hash code, and
				// enabled is forwarded to the theme text call.
				XPThemes.DrawThemeText(hTheme,graphics,XPThemes.BP_CHECKBOX,(int)PState,textRect, PText, strFormat.GetHashCode(),enabled);
				XPThemes.CloseThemeData(hTheme);
			}
		public override Rectangle DrawEdge(Graphics graphics,XPEdges edge,XPEdgeFlags edgeFlags)
			{
				if(graphics == null) {throw new System.ArgumentNullException(); }
				// A zero-sized appearance returns Rectangle.Empty without opening the theme.
				if((PBounds.Width == 0) || (PBounds.Height == 0)) { return Rectangle.Empty; }

				// Call the windows themes dll to draw the edge
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				// The edge and flag enums are cast to unsigned values for the call, and the
				// rectangle the call returns is passed back to the caller.
				Rectangle contentRect = XPThemes.DrawThemeEdge(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, PBounds, (uint)edge, (uint)edgeFlags);
				XPThemes.CloseThemeData(hTheme);
				return contentRect;
			}
    
		public override System.Drawing.Rectangle GetBackgroundContentRect(Graphics graphics)
			{
				if(graphics == null) 
				{
					throw new System.ArgumentNullException();
				}
				if ((PBounds.Width == 0) || (PBounds.Height == 0)) 
				{
					return Rectangle.Empty;
				}

				// Call the windows themes dll to get the background content rectangle
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS);  
				// Returns the content rectangle of the background for the full bounds in the
				// current state.
				Rectangle contentRect = XPThemes.GetThemeBackgroundContentRect(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, PBounds);
				XPThemes.CloseThemeData(hTheme);

				return contentRect;
			}
		public override Rectangle GetBackgroundExtent(Graphics graphics, Rectangle contentRect)
			{
				// There is no bounds check here, because the extent is computed from the caller's
				// content rectangle rather than PBounds.
				if(graphics == null) { throw new System.ArgumentNullException(); }
	
				// Call the windows themes dll to get the background extent
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS);  
				Rectangle bgRect = XPThemes.GetThemeBackgroundExtent(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, contentRect);
				XPThemes.CloseThemeData(hTheme);

				return bgRect;
			}
		public override Region GetBackgroundRegion(Graphics graphics)
			{
				if(graphics == null) 
				{
					throw new System.ArgumentNullException();
				}
				if ((PBounds.Width == 0) || (PBounds.Height == 0)) 
				{
					// A zero-sized appearance yields null rather than an empty region.
					return null;
				}

				// Call the windows themes dll to get the background region
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				Region bgRegion = XPThemes.GetThemeBackgroundRegion(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, PBounds);
				XPThemes.CloseThemeData(hTheme);

				return bgRegion;
			}
			
		internal override bool GetThemeBool(XPBoolProperty boolProperty)
			{
				//Calld the windows api dll to get boolean. 
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				// These simple property getters take no Graphics and skip the bounds check; they
				// send only part, state and property id.
				bool boolean = XPThemes.GetThemeBool(hTheme, XPThemes.BP_CHECKBOX, (int)PState, boolProperty);
				XPThemes.CloseThemeData(hTheme);

				return boolean;
			}
			
		internal override int GetThemeEnumValue(XPEnumProperty enumProperty)
			{
				//Calld the windows api dll to get enum value. 
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				int enumVal = XPThemes.GetThemeEnumValue(hTheme, XPThemes.BP_CHECKBOX, (int)PState, enumProperty);
				XPThemes.CloseThemeData(hTheme);

				return enumVal;
			}
			
		internal override string GetThemeFilename(XPFilenameProperty filenameProperty)
			{
				//Calld the windows api dll to get filename
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 

				string filename = XPThemes.GetThemeFilename(hTheme, XPThemes.BP_CHECKBOX, (int)PState, (int)filenameProperty);
				XPThemes.CloseThemeData(hTheme);

				return filename;
			}

		internal override Font GetThemeFont(Graphics graphics)
			{
				if(graphics == null) { throw new System.ArgumentNullException(); }
				
				// Call the windows themes dll to get font
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				// The font property id is fixed here rather than taken from the caller.
				Font font = XPThemes.GetThemeFont(hTheme, graphics,  XPThemes.BP_CHECKBOX, (int)PState, 2601);
				XPThemes.CloseThemeData(hTheme);

				return font;
			}
		internal override int GetThemeInt(XPIntProperty intProperty)
			{
				//Calld the windows api dll to get Int32
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 

				int intVal = XPThemes.GetThemeInt(hTheme, XPThemes.BP_CHECKBOX, (int)PState, (int)intProperty);
				XPThemes.CloseThemeData(hTheme);

				 return intVal;
			}

		internal override Margins GetThemeMargins(Graphics graphics,Rectangle rect,XPMarginsProperty marginsProperty)
			{
				if(graphics == null) { throw new System.ArgumentNullException(); }
				
				// Call the windows themes dll to get the margins
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				// The margins are read for the caller's rect rather than PBounds.
				Margins margins = XPThemes.GetThemeMargins(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, (int)marginsProperty, rect);
				XPThemes.CloseThemeData(hTheme);

				return margins;
			}
			
		internal override Point GetThemePosition(XPPointProperty pointProperty)
			{
				//Calld the windows api dll to get the position
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				Point position = XPThemes.GetThemePosition(hTheme, XPThemes.BP_CHECKBOX, (int)PState, (int)pointProperty);
				XPThemes.CloseThemeData(hTheme);

				return position;
			}
			
		internal override string GetThemeString()
			{
				//Calld the windows api dll to get string value. 
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 

				// As with the font, the string property id is fixed here instead of passed in.
				string str = XPThemes.GetThemeString(hTheme, XPThemes.BP_CHECKBOX, (int)PState, 3201);
				XPThemes.CloseThemeData(hTheme);

				return str;
			}
		public override Size GetThemeSize(Graphics graphics,XPSizeType sizeType)
			{
				if(graphics == null) 
				{
					throw new System.ArgumentNullException();
				}
				if ((PBounds.Width == 0) || (PBounds.Height == 0)) 
				{
					// A zero-sized appearance returns Size.Empty. Otherwise the part size is
					// measured against PBounds for the given size type.
					return Size.Empty;
				}
				
				// Call the windows themes dll to get the part size
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				Size size = XPThemes.GetThemePartSize(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, this.PBounds , sizeType);
				XPThemes.CloseThemeData(hTheme);

				return size;
				} 
		public override Rectangle  GetTextExtent(Graphics graphics,string text,XPStringFormat strFormat, Rectangle rect)
			{
				if(graphics == null)
				{
					throw new System.ArgumentNullException();
				}
				//Calld the windows api dll to get the calculated Rectangle for the teext.
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS);
				// Measures the caller's text within rect, so unlike DrawText it does not use
				// PText.
				Rectangle textExtent = XPThemes.GetThemeTextExtent(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, text, strFormat.GetHashCode(), rect);
				XPThemes.CloseThemeData(hTheme);

				return textExtent;
			}
		public override XPTextMetric GetTextMetrics(Graphics graphics)
			{
				if(graphics == null)
				{
					throw new System.ArgumentNullException();
				}
				// Call the windows themes dll to get the text metrics
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				// The raw metrics from the theme call are wrapped in an XPTextMetric before the
				// handle is closed.
				XPTextMetric metrics = new XPTextMetric(XPThemes.GetThemeTextMetrics(hTheme,graphics,XPThemes.BP_CHECKBOX,(int)PState));
				XPThemes.CloseThemeData(hTheme);

				return metrics;
			}
		public override XPHitTestBgReturnOpts HitTestThemeBackground(Graphics graphics, XPHitTestBgOpts opts,Rectangle rect,Region region, Point point)
			{
				if(graphics == null) 
				{
					throw new System.ArgumentNullException();
				}
				// Call the windows themes dll to hit test the background
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				// Hit-tests point against the caller's rect and region; PBounds is not used.
				XPHitTestBgReturnOpts retOpts = XPThemes.HitTestThemeBackground(hTheme, graphics, XPThemes.BP_CHECKBOX, (int)PState, opts, rect, region, point); 
				XPThemes.CloseThemeData(hTheme);

				return retOpts;
			}
		public override bool IsBackgroundPartiallyTransparent()
			{
				// Call the windows themes dll to check the background transparency
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				// Like the other queries, this answers for the current State only.
				bool isBgPartiallyTransparent = XPThemes.IsThemeBackgroundPartiallyTransparent(hTheme, XPThemes.BP_CHECKBOX, (int)PState);
				XPThemes.CloseThemeData(hTheme);
				return isBgPartiallyTransparent;
			}
		public override bool IsDefined()
			{
				// Call the windows themes dll to check whether the part is defined
				IntPtr hTheme = XPThemes.OpenThemeData(this.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
				bool isPartDefined = XPThemes.IsThemePartDefined(hTheme, XPThemes.BP_CHECKBOX, (int)PState);
				XPThemes.CloseThemeData(hTheme);
				return isPartDefined;
			}
		#endregion
		#region XPCheckBoxColors
		/// <summary>
		/// Nested inside the appearance class so that it can read the outer class's private PState
		/// whenever a color is asked for.
		/// </summary>
		private class XPCheckBoxColors : XPAppearanceColors
			{
				private XPCheckBoxAppearance Appearance;
				
				public XPCheckBoxColors(XPCheckBoxAppearance appearance)
				{
					this.Appearance = appearance;
				}
				protected internal override Color GetThemeColor(XPPartColors colorType)
				{
					//Call the windows api dll to get the color. 
					IntPtr hTheme = XPThemes.OpenThemeData(Appearance.PWindowHandle,XPControlClasses.BUTTON_CLASS); 
					// Reads the appearance's current state on every call, so colors follow State
					// changes without rebuilding this object.
					Color color = XPThemes.GetThemeColor(hTheme, XPThemes.BP_CHECKBOX, (int)this.Appearance.PState, (int)colorType);
					XPThemes.CloseThemeData(hTheme);

					return color;
				}
			}
		#endregion
	}
}
