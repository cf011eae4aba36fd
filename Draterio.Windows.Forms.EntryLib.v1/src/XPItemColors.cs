/*
 * Derives menu and toolbar colors from the current system colors and keeps them current. The
 * static constructor subscribes to user preference changes and then computes every color once, and
 * each later preference change recomputes them all. The public getters return a derived color only
 * when the display is judged high color. Otherwise they fall back to a plain system color or
 * black.
 */
using System;
using System.Drawing;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Security;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal class XPItemColors
	{
		/// <summary>
		/// Set by ResetColors. When it is false, every getter that checks it returns its fallback
		/// color.
		/// </summary>
		private static bool PHighColor;
		private static Color PDisabledToolShadow;
		private static Color PFloaterBorder;
		private static Color PHighlightMouseDown;
		private static Color PHighlightMouseOver;
		private static Color PHighlightstateToolPressed;
		private static Color PMenuDroppedBackColor;
		private static Color PMenuDroppedBorder;
		private static Color PMenuIconAreaExpanded;
		private static Color PRaisedPictureShadow;
		private static Color PToolBar;
		private static Color PToolSeparator;
		static XPItemColors()
		{
			XPItemColors.PHighColor = true;
			try
			{
				// If the permission assert or the subscription fails, the failure is ignored and
				// colors are still computed below, but they are then never recomputed on
				// preference changes.
				new UIPermission(UIPermissionWindow.AllWindows).Assert();
				XPItemColors.InitUserPreferenceChanged();
			}
			catch
			{
			}
			XPItemColors.ResetColors();
		}

		private XPItemColors()
		{
		}

		public static bool HighColor
		{
			get
			{
				return XPItemColors.PHighColor;
			}
		}

		public static Color DisabledToolShadow
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PDisabledToolShadow;
				}
				return SystemColors.ControlDark;
			}
		}

		public static Color FloaterBorder
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PFloaterBorder;
				}
				return SystemColors.ControlDark;
			}
		}

		public static Color FloaterCaption
		{
			get
			{
				return SystemColors.ControlDark;
			}
		}

		public static Color HighlightBorder
		{
			get
			{
				return SystemColors.Highlight;
			}
		}

		public static Color HighlightMouseDown
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PHighlightMouseDown;
				}
				return SystemColors.Highlight;
			}
		}

		public static Color HighlightMouseOver
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PHighlightMouseOver;
				}
				return SystemColors.Window;
			}
		}

		public static Color HighlightStateToolPressed
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PHighlightstateToolPressed;
				}
				return SystemColors.Window;
			}
		}

		public static Color MenuBar
		{
			get
			{
				return SystemColors.Control;
			}
		}

		public static Color MenuDroppedBackColor
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PMenuDroppedBackColor;
				}
				return SystemColors.Window;
			}
		}

		public static Color MenuDroppedBorder
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PMenuDroppedBorder;
				}
				return Color.Black;
			}
		}

		public static Color MenuIconArea
		{
			get
			{
				return SystemColors.Control;
			}
		}

		public static Color MenuIconAreaExpanded
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PMenuIconAreaExpanded;
				}
				return SystemColors.Control;
			}
		}

		public static Color RaisedPictureShadow
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PRaisedPictureShadow;
				}
				return SystemColors.Highlight;
			}
		}

		public static Color ToolBar
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PToolBar;
				}
				return SystemColors.Control;
			}
		}

		public static Color ToolSeparator
		{
			get
			{
				if (XPItemColors.PHighColor)
				{
					return XPItemColors.PToolSeparator;
				}
				return SystemColors.ControlDark;
			}
		}

		/// <summary>
		/// Converts a hue in degrees, with luminance and saturation in the 0 to 1 range, to a
		/// color. With zero saturation every channel is luminance times 255, so luminance 0.5 gives
		/// 127, 127, 127. Otherwise two ramp endpoints are built, and each channel samples the ramp
		/// at the hue shifted up by 120 degrees, unshifted, or shifted down by 120.
		/// </summary>
		public static Color ColorFromHLS(float hue, float luminance, float saturation)
		{
			int b;
			int g;
			int r;
			if (saturation == 0f)
			{
				int lum = (int)(luminance * 255);
				r = lum;
				g = lum;
				b = lum;
			}
			else
			{
				float magic;
				float magic1;
				// Example: luminance 0.25 and saturation 0.5 give magic 0.375 and magic1 0.125. At
				// hue 0 the middle channel is 0.125 times 255, which truncates to 31.
				if (luminance <= 0.5f)
				{
					magic = luminance + luminance * saturation;
				}
				else
				{
					magic = luminance + saturation - luminance * saturation;
				}
				magic1 = 2f * luminance - magic;
				b = (int)(XPItemColors.ToRGBHelper(magic1, magic, (float)(hue + 120)));
				g = (int)(XPItemColors.ToRGBHelper(magic1, magic, hue));
				r = (int)(XPItemColors.ToRGBHelper(magic1, magic, (float)(hue - 120)));
			}
			// Clamping matters because callers add to or subtract from brightness. That can push
			// luminance outside 0 to 1 and a channel above 255 or below 0, which Color.FromArgb
			// rejects.
			b = Math.Max(0, Math.Min(255, b));
			g = Math.Max(0, Math.Min(255, g));
			r = Math.Max(0, Math.Min(255, r));
			return Color.FromArgb(b, g, r);
		}

		/// <summary>
		/// Returns false only when a screen device context is obtained and the capability it
		/// reports is 8 or less. A null context or any exception gives true.
		/// </summary>
		private static bool DisplaySupportsHighColor()
		{
			IntPtr hdc = IntPtr.Zero;
			try
			{
				new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
				using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
				{
					hdc = g.GetHdc();
					try
					{
						if (hdc != IntPtr.Zero)
						{
							int planes = XPThemes.GetDeviceCaps(hdc, 12);
							if (planes <= 8)
							{
								return false;
							}
							return true;
						}
					}
					finally
					{
						if (hdc != IntPtr.Zero)
						{
							// The handle from GetHdc is released on every exit from the inner
							// block, both returns included.
							g.ReleaseHdc(hdc);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			return true;
		}

		private static void InitUserPreferenceChanged()
		{
			SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(XPItemColors.UserPreferenceChanged);
		}

		/// <summary>
		/// Recomputes the high-color flag and every cached color from the current system colors.
		/// Most colors are weighted blends of two or three system colors, sometimes plus a fixed
		/// offset. Each channel is truncated to an int before the parts are summed.
		/// </summary>
		private static void ResetColors()
		{
			XPItemColors.PHighColor = XPItemColors.DisplaySupportsHighColor();
			Color temp = SystemColors.Control;
			// Lightens Control by raising its brightness before converting back. The three lines
			// that follow darken Menu the same way.
			XPItemColors.PToolBar = XPItemColors.ColorFromHLS(temp.GetHue(), temp.GetBrightness() + 0.03921569f, temp.GetSaturation());
			temp = SystemColors.Menu;
			XPItemColors.PMenuDroppedBorder = XPItemColors.ColorFromHLS(temp.GetHue(), temp.GetBrightness() - 0.2156863f, temp.GetSaturation());
			temp = SystemColors.Menu;
			XPItemColors.PDisabledToolShadow = XPItemColors.ColorFromHLS(temp.GetHue(), temp.GetBrightness() - 0.2156863f, temp.GetSaturation());
			temp = SystemColors.Menu;
			XPItemColors.PToolSeparator = XPItemColors.ColorFromHLS(temp.GetHue(), temp.GetBrightness() - 0.1176471f, temp.GetSaturation());
			int red = 58;
			int green = 58;
			int blue = 58;
			temp = SystemColors.ControlText;
			int red1 = (int)(temp.R * 0.2);
			int green1 = (int)(temp.G * 0.2);
			int blue1 = (int)(temp.B * 0.2);
			temp = SystemColors.ControlDark;
			int red2 = (int)(temp.R * 0.5);
			int green2 = (int)(temp.G * 0.5);
			int blue2 = (int)(temp.B * 0.5);
			// Blends a fixed 58 per channel with a fifth of ControlText and half of ControlDark.
			XPItemColors.PMenuDroppedBorder = Color.FromArgb(red + red1 + red2, green + green1 + green2, blue + blue1 + blue2);
			red = (int)(temp.R * 0.85);
			green = (int)(temp.G * 0.85);
			blue = (int)(temp.B * 0.85);
			temp = SystemColors.ControlText;
			red1 = (int)(temp.R * 0.15);
			green1 = (int)(temp.G * 0.15);
			blue1 = (int)(temp.B * 0.15);
			// Here temp still held ControlDark when the first part was taken, so this is 85
			// percent ControlDark plus 15 percent ControlText.
			XPItemColors.PFloaterBorder = Color.FromArgb(red + red1, green + green1, blue + blue1);
			temp = SystemColors.Control;
			red = (int)(temp.R * 0.14);
			green = (int)(temp.G * 0.14);
			blue = (int)(temp.B * 0.14);
			temp = SystemColors.Window;
			red1 = (int)(temp.R * 0.86);
			green1 = (int)(temp.G * 0.86);
			blue1 = (int)(temp.B * 0.86);
			XPItemColors.PMenuDroppedBackColor = Color.FromArgb(red + red1, green + green1, blue + blue1);
			temp = SystemColors.Highlight;
			red = (int)(temp.R * 0.3);
			green = (int)(temp.G * 0.3);
			blue = (int)(temp.B * 0.3);
			temp = SystemColors.Window;
			red1 = (int)(temp.R * 0.7);
			green1 = (int)(temp.G * 0.7);
			blue1 = (int)(temp.B * 0.7);
			// Example: a Highlight red of 100 and a Window red of 255 give 30 plus 178, so 208.
			XPItemColors.PHighlightMouseOver = Color.FromArgb(red + red1, green + green1, blue + blue1);
			temp = SystemColors.Highlight;
			red = (int)(temp.R * 0.5);
			green = (int)(temp.G * 0.5);
			blue = (int)(temp.B * 0.5);
			temp = SystemColors.Window;
			red1 = (int)(temp.R * 0.5);
			green1 = (int)(temp.G * 0.5);
			blue1 = (int)(temp.B * 0.5);
			XPItemColors.PHighlightMouseDown = Color.FromArgb(red + red1, green + green1, blue + blue1);
			temp = SystemColors.Highlight;
			red = (int)(temp.R * 0.1);
			green = (int)(temp.G * 0.1);
			blue = (int)(temp.B * 0.1);
			temp = SystemColors.Control;
			red1 = (int)(temp.R * 0.4);
			green1 = (int)(temp.G * 0.4);
			blue1 = (int)(temp.B * 0.4);
			temp = SystemColors.Window;
			int red3 = (int)(temp.R * 0.5);
			int green3 = (int)(temp.G * 0.5);
			int blue3 = (int)(temp.B * 0.5);
			// A three-way blend of a tenth of Highlight, 40 percent Control and half of Window.
			XPItemColors.PHighlightstateToolPressed = Color.FromArgb(red + red1 + red3, green + green1 + green3, blue + blue1 + blue3);
			temp = SystemColors.Control;
			red = (int)(temp.R * 0.68);
			green = (int)(temp.G * 0.68);
			blue = (int)(temp.B * 0.68);
			temp = SystemColors.Window;
			red1 = (int)(temp.R * 0.16);
			green1 = (int)(temp.G * 0.16);
			blue1 = (int)(temp.B * 0.16);
			// Adds a fixed 39 per channel on top of 68 percent Control and 16 percent Window.
			XPItemColors.PMenuIconAreaExpanded = Color.FromArgb(red + red1 + 39, green + green1 + 39, blue + blue1 + 39);
			red = 135;
			green = 135;
			blue = 135;
			temp = SystemColors.Highlight;
			red1 = (int)(temp.R * 0.2);
			green1 = (int)(temp.G * 0.2);
			blue1 = (int)(temp.B * 0.2);
			XPItemColors.PRaisedPictureShadow = Color.FromArgb(red + red1, green + green1, blue + blue1);
		}

		/// <summary>
		/// Samples a linear ramp between rm1 and rm2 at hue rh in degrees and scales the result to
		/// 0 to 255. The hue is wrapped by one turn at most, and exactly 360 is not wrapped. The
		/// ramp rises from 0 to 60, holds rm2 up to 180, falls back to rm1 by 240 and stays at rm1
		/// beyond that, so rh 90 returns rm2 times 255.
		/// </summary>
		private static float ToRGBHelper(float rm1, float rm2, float rh)
		{
			if (rh > 360f)
			{
				rh -= 360f;
			}
			else if (rh < 0f)
			{
				rh += 360f;
			}
			if (rh < 60f)
			{
				rm1 += (rm2 - rm1) * rh / 60f;
			}
			else if (rh < 180f)
			{
				rm1 = rm2;
			}
			else if (rh < 240f)
			{
				rm1 += (rm2 - rm1) * (240f - rh) / 60f;
			}
			return rm1 * 255f;
		}

		/// <summary>
		/// Runs for every preference category the event reports, so any change recomputes all
		/// colors.
		/// </summary>
		private static void UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
		{
			XPItemColors.ResetColors();
		}
	}
}
