using System;
using System.Drawing;


namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Provides correctly themed Windows system colors.
	/// </summary>
	internal class XPSystemColors
	{
		/// <summary>
		/// The constructor is private and every member is static. The class cannot be instantiated
		/// and is used only through its static methods.
		/// </summary>
		private XPSystemColors()
		{}

		/// <summary>
		/// Gets the current theme specific color of the scroll bar region.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the scroll bar region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetScrollBarColor(IntPtr hwnd, string className)
		{
			// Each colour has three overloads. One takes a window handle and a class list, one
			// takes a class list only, and one takes neither. All three pass the same XPSysColor
			// member. Adding or renaming a colour means keeping the three sets in step.
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.ScrollBar);
		}

		/// <summary>
		/// Gets the current theme specific color of the background region.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the background region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetBackgroundColor(IntPtr hwnd, string className)
		{
			// This class stores nothing. Every call makes a fresh lookup through XPThemes, so
			// repeated calls return whatever the theme provides at that moment.
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.Background);
		}

		/// <summary>
		/// Gets the current theme specific color of the active title bar.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the active title bar, or the system color if the values could not be found in the theme.</returns>
		public static Color GetActiveCaptionColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.ActiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of the inactive title bar.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the inactive title bar, or the system color if the values could not be found in the theme.</returns>
		public static Color GetInactiveCaptionColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.InactiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of the menu background region.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the menu background region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetMenuColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.Menu);
		}

		/// <summary>
		/// Gets the current theme specific color of the window background region.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the window background region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetWindowColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.Window);
		}

		/// <summary>
		/// Gets the current theme specific color of the region around windows that have sizing handles.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the border region around windows with sizing handles, or the system color if the values could not be found in the theme.</returns>
		public static Color GetWindowFrameColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.WindowFrame);
		}

		/// <summary>
		/// Gets the current theme specific color of menu text.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of menu text, or the system color if the values could not be found in the theme.</returns>
		public static Color GetMenuTextColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.MenuText);
		}

		/// <summary>
		/// Gets the current theme specific color of "in-progress" text.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of "in-progress" text, or the system color if the values could not be found in the theme.</returns>
		public static Color GetWindowTextColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.WindowText);
		}

		/// <summary>
		/// Gets the current theme specific color of text in caption, size box, or scroll bar arrow box.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of text in caption, size box, or scroll bar arrow box, or the system color if the values could not be found in the theme.</returns>
		public static Color GetCaptionTextColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.CaptionText);
		}

		/// <summary>
		/// Gets the current theme specific color of the active window border.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the active window border, or the system color if the values could not be found in the theme.</returns>
		public static Color GetActiveBorderColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.ActiveBorder);
		}

		/// <summary>
		/// Gets the current theme specific color of the inactive window border.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the inactive window border, or the system color if the values could not be found in the theme.</returns>
		public static Color GetInactiveBorderColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.InactiveBorder);
		}

		/// <summary>
		/// Gets the current theme specific color of the background color of multiple document interface (MDI) applications.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the background in an MDI area, or the system color if the value could not be found in the theme.</returns>
		public static Color GetAppWorkspaceColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.AppWorkspace);
		}

		/// <summary>
		/// Gets the current theme specific color of background of selected items, occupies entire width of cell.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The background color of items, or the system color if the value could not be found in the theme.</returns>
		public static Color GetHighLightColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.HighLight);
		}

		/// <summary>
		/// Gets the current theme specific color of selected menu item text.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the text of selected items, or the system color if the value could not be found in the theme.</returns>
		public static Color GetHighLightTextColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.HighLightText);
		}

		/// <summary>
		/// Gets the current theme specific color of face shading on push buttons.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the face shading of push buttons, or the system color if the value could not be found in the theme.</returns>
		public static Color GetBtnFaceColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.BtnFace);
		}

		/// <summary>
		/// Gets the current theme specific color of edge shading on push buttons.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the edge shading of push buttons, or the system color if the value could not be found in the theme.</returns>
		public static Color GetBtnShadowColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.BtnShadow);
		}

		/// <summary>
		/// Gets the current theme specific color of grayed (disabled) text.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of grayed (disabled) text (if the current display driver does not support a solid gray color), or the system color if the value could not be found in the theme.</returns>
		public static Color GetGrayTextColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.GrayText);
		}

		/// <summary>
		/// Gets the current theme specific color of text on push buttons.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of text on push buttons, or the system color if the value could not be found in the theme.</returns>
		public static Color GetBtnTextColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.BtnText);
		}

		/// <summary>
		/// Gets the current theme specific color of text in inactive captions.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the text in inactive captions, or the system color if the value could not be found in the theme.</returns>
		public static Color GetInactiveCaptionTextColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.InactiveCaptionText);
		}

		/// <summary>
		/// Gets the current theme specific color of highlight color for 3-D display elements. 
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color for hot-tracking items with Windows Internet Explorer 4.0 or later, single-clicked items with Shell32.dll version 4.71 or later, or the system color if the values could not be found in the theme.</returns>
		public static Color GetBtnHighLightColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.BtnHighLight);
		}

		/// <summary>
		/// Gets the current theme specific color of dark shadow for 3-D display elements. 
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of dark shadow for 3-D display elements, or the system color if the value could not be found in the theme.</returns>
		public static Color GetDKShadow3DColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.DKShadow3D);
		}

		/// <summary>
		/// Gets the current theme specific color of light color for 3-D display elements (for edges facing the light source).
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the light color for 3-D display elements, or the system color if the value could not be found in the theme.</returns>
		public static Color GetLight3DColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.Light3D);
		}

		/// <summary>
		/// Gets the current theme specific color of tooltip text.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of tooltip text, or the system color if the value could not be found in the theme.</returns>
		public static Color GetInfoTextColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.InfoText);
		}

		/// <summary>
		/// Gets the current theme specific color of tooltip background.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of tooltip background, or the system color if the value could not be found in the theme.</returns>
		public static Color GetInfoBkColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.InfoBk);
		}

		/// <summary>
		/// Gets the current theme specific color of alternate push button face color.  You can specify that buttons in a dialog have an alternative look by calling SetSysColorsTemp() with this color.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The push button face color, or the system color if the value could not be found in the theme.</returns>
		public static Color GetButtonAlternateFaceColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.ButtonAlternateFace);
		}

		/// <summary>
		/// Gets the current theme specific color of hot-tracked item.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of a hot-tracked item, or the system color if the value could not be found in the theme.</returns>
		public static Color GetHotTrackingColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.HotTracking);
		}

		/// <summary>
		/// Gets the current theme specific color of right side color in gradient of active window's title bar. ActiveTitle must be TRUE for this to have any effect.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The gradient title bar color, or the system color if the value could not be found in the theme.</returns>
		public static Color GetGradientActiveCaptionColor(IntPtr hwnd, string className)
		{
			// GradientActiveCaption is a separate lookup from ActiveCaption. A caller drawing a
			// title bar gradient needs to fetch both.
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.GradientActiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of right side color in gradient of inactive window's title bar.  InactiveTitle must be TRUE for this to have any effect.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The gradient title bar color, or the system color if the value could not be found in the theme.</returns>
		public static Color GetGradientInactiveCaptionColor(IntPtr hwnd, string className)
		{
			// GradientInactiveCaption is likewise fetched apart from InactiveCaption.
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.GradientInactiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of highlight color for menu items when the menu appears as a flat menu. The highlighted menu item is outlined with HighLight. Windows 2000:  This value is not supported.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of highlight color for menu items when the menu appears as a flat menu, or the system color if the value could not be found in the theme.</returns>
		public static Color GetMenuHiLightColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.MenuHiLight);
		}

		/// <summary>
		/// Gets the current theme specific background color of the menu bar when menus appear as flat menus.  However, the menu items themselves retain their respective COLOR_MENU and COLOR_MENUTEXT colors. Windows 2000:  This value is not supported.
		/// </summary>
		/// <param name="hwnd">The window handle of the control.</param>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the background color of the menu bar when menus appear as flat menus, or the system color if the value could not be found in the theme.</returns>
		public static Color GetMenuBarColor(IntPtr hwnd, string className)
		{
			return XPThemes.GetThemeSysColor(hwnd, className, XPSysColor.MenuBar);
		}

		/// <summary>
		/// Gets the current theme specific color of the scroll bar region.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the scroll bar region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetScrollBarColor(string className)
		{
			// This set passes no window handle. The colour depends only on the class list and the
			// current theme, not on any particular window.
			return XPThemes.GetThemeSysColor(className, XPSysColor.ScrollBar);
		}

		/// <summary>
		/// Gets the current theme specific color of the background region.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the background region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetBackgroundColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.Background);
		}

		/// <summary>
		/// Gets the current theme specific color of the active title bar.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the active title bar, or the system color if the values could not be found in the theme.</returns>
		public static Color GetActiveCaptionColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.ActiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of the inactive title bar.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the inactive title bar, or the system color if the values could not be found in the theme.</returns>
		public static Color GetInactiveCaptionColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.InactiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of the menu background region.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the menu background region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetMenuColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.Menu);
		}

		/// <summary>
		/// Gets the current theme specific color of the window background region.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the window background region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetWindowColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.Window);
		}

		/// <summary>
		/// Gets the current theme specific color of the region around windows that have sizing handles.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the border region around windows with sizing handles, or the system color if the values could not be found in the theme.</returns>
		public static Color GetWindowFrameColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.WindowFrame);
		}

		/// <summary>
		/// Gets the current theme specific color of menu text.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of menu text, or the system color if the values could not be found in the theme.</returns>
		public static Color GetMenuTextColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.MenuText);
		}

		/// <summary>
		/// Gets the current theme specific color of "in-progress" text.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of "in-progress" text, or the system color if the values could not be found in the theme.</returns>
		public static Color GetWindowTextColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.WindowText);
		}

		/// <summary>
		/// Gets the current theme specific color of text in caption, size box, or scroll bar arrow box.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of text in caption, size box, or scroll bar arrow box, or the system color if the values could not be found in the theme.</returns>
		public static Color GetCaptionTextColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.CaptionText);
		}

		/// <summary>
		/// Gets the current theme specific color of the active window border.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the active window border, or the system color if the values could not be found in the theme.</returns>
		public static Color GetActiveBorderColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.ActiveBorder);
		}

		/// <summary>
		/// Gets the current theme specific color of the inactive window border.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the inactive window border, or the system color if the values could not be found in the theme.</returns>
		public static Color GetInactiveBorderColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.InactiveBorder);
		}

		/// <summary>
		/// Gets the current theme specific color of the background color of multiple document interface (MDI) applications.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the background in an MDI area, or the system color if the value could not be found in the theme.</returns>
		public static Color GetAppWorkspaceColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.AppWorkspace);
		}

		/// <summary>
		/// Gets the current theme specific color of background of selected items, occupies entire width of cell.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The background color of items, or the system color if the value could not be found in the theme.</returns>
		public static Color GetHighLightColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.HighLight);
		}

		/// <summary>
		/// Gets the current theme specific color of selected menu item text.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the text of selected items, or the system color if the value could not be found in the theme.</returns>
		public static Color GetHighLightTextColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.HighLightText);
		}

		/// <summary>
		/// Gets the current theme specific color of face shading on push buttons.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the face shading of push buttons, or the system color if the value could not be found in the theme.</returns>
		public static Color GetBtnFaceColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.BtnFace);
		}

		/// <summary>
		/// Gets the current theme specific color of edge shading on push buttons.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the edge shading of push buttons, or the system color if the value could not be found in the theme.</returns>
		public static Color GetBtnShadowColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.BtnShadow);
		}

		/// <summary>
		/// Gets the current theme specific color of grayed (disabled) text.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of grayed (disabled) text (if the current display driver does not support a solid gray color), or the system color if the value could not be found in the theme.</returns>
		public static Color GetGrayTextColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.GrayText);
		}

		/// <summary>
		/// Gets the current theme specific color of text on push buttons.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of text on push buttons, or the system color if the value could not be found in the theme.</returns>
		public static Color GetBtnTextColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.BtnText);
		}

		/// <summary>
		/// Gets the current theme specific color of text in inactive captions.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the text in inactive captions, or the system color if the value could not be found in the theme.</returns>
		public static Color GetInactiveCaptionTextColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.InactiveCaptionText);
		}

		/// <summary>
		/// Gets the current theme specific color of highlight color for 3-D display elements. 
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color for hot-tracking items with Windows Internet Explorer 4.0 or later, single-clicked items with Shell32.dll version 4.71 or later, or the system color if the values could not be found in the theme.</returns>
		public static Color GetBtnHighLightColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.BtnHighLight);
		}

		/// <summary>
		/// Gets the current theme specific color of dark shadow for 3-D display elements. 
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of dark shadow for 3-D display elements, or the system color if the value could not be found in the theme.</returns>
		public static Color GetDKShadow3DColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.DKShadow3D);
		}

		/// <summary>
		/// Gets the current theme specific color of light color for 3-D display elements (for edges facing the light source).
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the light color for 3-D display elements, or the system color if the value could not be found in the theme.</returns>
		public static Color GetLight3DColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.Light3D);
		}

		/// <summary>
		/// Gets the current theme specific color of tooltip text.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of tooltip text, or the system color if the value could not be found in the theme.</returns>
		public static Color GetInfoTextColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.InfoText);
		}

		/// <summary>
		/// Gets the current theme specific color of tooltip background.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of tooltip background, or the system color if the value could not be found in the theme.</returns>
		public static Color GetInfoBkColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.InfoBk);
		}

		/// <summary>
		/// Gets the current theme specific color of alternate push button face color.  You can specify that buttons in a dialog have an alternative look by calling SetSysColorsTemp() with this color.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The push button face color, or the system color if the value could not be found in the theme.</returns>
		public static Color GetButtonAlternateFaceColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.ButtonAlternateFace);
		}

		/// <summary>
		/// Gets the current theme specific color of hot-tracked item.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of a hot-tracked item, or the system color if the value could not be found in the theme.</returns>
		public static Color GetHotTrackingColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.HotTracking);
		}

		/// <summary>
		/// Gets the current theme specific color of right side color in gradient of active window's title bar. ActiveTitle must be TRUE for this to have any effect.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The gradient title bar color, or the system color if the value could not be found in the theme.</returns>
		public static Color GetGradientActiveCaptionColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.GradientActiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of right side color in gradient of inactive window's title bar.  InactiveTitle must be TRUE for this to have any effect.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The gradient title bar color, or the system color if the value could not be found in the theme.</returns>
		public static Color GetGradientInactiveCaptionColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.GradientInactiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of highlight color for menu items when the menu appears as a flat menu. The highlighted menu item is outlined with HighLight. Windows 2000:  This value is not supported.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of highlight color for menu items when the menu appears as a flat menu, or the system color if the value could not be found in the theme.</returns>
		public static Color GetMenuHiLightColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.MenuHiLight);
		}

		/// <summary>
		/// Gets the current theme specific background color of the menu bar when menus appear as flat menus.  However, the menu items themselves retain their respective COLOR_MENU and COLOR_MENUTEXT colors. Windows 2000:  This value is not supported.
		/// </summary>
		/// <param name="className">A semi-colon separated list of one or more registered window class names. The first matching class is used.</param>
		/// <returns>The color of the background color of the menu bar when menus appear as flat menus, or the system color if the value could not be found in the theme.</returns>
		public static Color GetMenuBarColor(string className)
		{
			return XPThemes.GetThemeSysColor(className, XPSysColor.MenuBar);
		}

		/// <summary>
		/// Gets the current theme specific color of the scroll bar region.
		/// </summary>
		/// <returns>The color of the scroll bar region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetScrollBarColor()
		{
			// The parameterless set always asks with XPControlClasses.WINDOW_CLASS, whatever
			// control calls it. Use a class-list overload to get a colour for another control
			// class.
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.ScrollBar);
		}

		/// <summary>
		/// Gets the current theme specific color of the background region.
		/// </summary>
		/// <returns>The color of the background region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetBackgroundColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.Background);
		}

		/// <summary>
		/// Gets the current theme specific color of the active title bar.
		/// </summary>
		/// <returns>The color of the active title bar, or the system color if the values could not be found in the theme.</returns>
		public static Color GetActiveCaptionColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.ActiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of the inactive title bar.
		/// </summary>
		/// <returns>The color of the inactive title bar, or the system color if the values could not be found in the theme.</returns>
		public static Color GetInactiveCaptionColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.InactiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of the menu background region.
		/// </summary>
		/// <returns>The color of the menu background region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetMenuColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.Menu);
		}

		/// <summary>
		/// Gets the current theme specific color of the window background region.
		/// </summary>
		/// <returns>The color of the window background region, or the system color if the values could not be found in the theme.</returns>
		public static Color GetWindowColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.Window);
		}

		/// <summary>
		/// Gets the current theme specific color of the region around windows that have sizing handles.
		/// </summary>
		/// <returns>The color of the border region around windows with sizing handles, or the system color if the values could not be found in the theme.</returns>
		public static Color GetWindowFrameColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.WindowFrame);
		}

		/// <summary>
		/// Gets the current theme specific color of menu text.
		/// </summary>
		/// <returns>The color of menu text, or the system color if the values could not be found in the theme.</returns>
		public static Color GetMenuTextColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.MenuText);
		}

		/// <summary>
		/// Gets the current theme specific color of "in-progress" text.
		/// </summary>
		/// <returns>The color of "in-progress" text, or the system color if the values could not be found in the theme.</returns>
		public static Color GetWindowTextColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.WindowText);
		}

		/// <summary>
		/// Gets the current theme specific color of text in caption, size box, or scroll bar arrow box.
		/// </summary>
		/// <returns>The color of text in caption, size box, or scroll bar arrow box, or the system color if the values could not be found in the theme.</returns>
		public static Color GetCaptionTextColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.CaptionText);
		}

		/// <summary>
		/// Gets the current theme specific color of the active window border.
		/// </summary>
		/// <returns>The color of the active window border, or the system color if the values could not be found in the theme.</returns>
		public static Color GetActiveBorderColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.ActiveBorder);
		}

		/// <summary>
		/// Gets the current theme specific color of the inactive window border.
		/// </summary>
		/// <returns>The color of the inactive window border, or the system color if the values could not be found in the theme.</returns>
		public static Color GetInactiveBorderColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.InactiveBorder);
		}

		/// <summary>
		/// Gets the current theme specific color of the background color of multiple document interface (MDI) applications.
		/// </summary>
		/// <returns>The color of the background in an MDI area, or the system color if the value could not be found in the theme.</returns>
		public static Color GetAppWorkspaceColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.AppWorkspace);
		}

		/// <summary>
		/// Gets the current theme specific color of background of selected items, occupies entire width of cell.
		/// </summary>
		/// <returns>The background color of items, or the system color if the value could not be found in the theme.</returns>
		public static Color GetHighLightColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.HighLight);
		}

		/// <summary>
		/// Gets the current theme specific color of selected menu item text.
		/// </summary>
		/// <returns>The color of the text of selected items, or the system color if the value could not be found in the theme.</returns>
		public static Color GetHighLightTextColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.HighLightText);
		}

		/// <summary>
		/// Gets the current theme specific color of face shading on push buttons.
		/// </summary>
		/// <returns>The color of the face shading of push buttons, or the system color if the value could not be found in the theme.</returns>
		public static Color GetBtnFaceColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.BtnFace);
		}

		/// <summary>
		/// Gets the current theme specific color of edge shading on push buttons.
		/// </summary>
		/// <returns>The color of the edge shading of push buttons, or the system color if the value could not be found in the theme.</returns>
		public static Color GetBtnShadowColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.BtnShadow);
		}

		/// <summary>
		/// Gets the current theme specific color of grayed (disabled) text.
		/// </summary>
		/// <returns>The color of grayed (disabled) text (if the current display driver does not support a solid gray color), or the system color if the value could not be found in the theme.</returns>
		public static Color GetGrayTextColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.GrayText);
		}

		/// <summary>
		/// Gets the current theme specific color of text on push buttons.
		/// </summary>
		/// <returns>The color of text on push buttons, or the system color if the value could not be found in the theme.</returns>
		public static Color GetBtnTextColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.BtnText);
		}

		/// <summary>
		/// Gets the current theme specific color of text in inactive captions.
		/// </summary>
		/// <returns>The color of the text in inactive captions, or the system color if the value could not be found in the theme.</returns>
		public static Color GetInactiveCaptionTextColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.InactiveCaptionText);
		}

		/// <summary>
		/// Gets the current theme specific color of highlight color for 3-D display elements. 
		/// </summary>
		/// <returns>The color for hot-tracking items with Windows Internet Explorer 4.0 or later, single-clicked items with Shell32.dll version 4.71 or later, or the system color if the values could not be found in the theme.</returns>
		public static Color GetBtnHighLightColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.BtnHighLight);
		}

		/// <summary>
		/// Gets the current theme specific color of dark shadow for 3-D display elements. 
		/// </summary>
		/// <returns>The color of dark shadow for 3-D display elements, or the system color if the value could not be found in the theme.</returns>
		public static Color GetDKShadow3DColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.DKShadow3D);
		}

		/// <summary>
		/// Gets the current theme specific color of light color for 3-D display elements (for edges facing the light source).
		/// </summary>
		/// <returns>The color of the light color for 3-D display elements, or the system color if the value could not be found in the theme.</returns>
		public static Color GetLight3DColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.Light3D);
		}

		/// <summary>
		/// Gets the current theme specific color of tooltip text.
		/// </summary>
		/// <returns>The color of tooltip text, or the system color if the value could not be found in the theme.</returns>
		public static Color GetInfoTextColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.InfoText);
		}

		/// <summary>
		/// Gets the current theme specific color of tooltip background.
		/// </summary>
		/// <returns>The color of tooltip background, or the system color if the value could not be found in the theme.</returns>
		public static Color GetInfoBkColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.InfoBk);
		}

		/// <summary>
		/// Gets the current theme specific color of alternate push button face color.  You can specify that buttons in a dialog have an alternative look by calling SetSysColorsTemp() with this color.
		/// </summary>
		/// <returns>The push button face color, or the system color if the value could not be found in the theme.</returns>
		public static Color GetButtonAlternateFaceColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.ButtonAlternateFace);
		}

		/// <summary>
		/// Gets the current theme specific color of hot-tracked item.
		/// </summary>
		/// <returns>The color of a hot-tracked item, or the system color if the value could not be found in the theme.</returns>
		public static Color GetHotTrackingColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.HotTracking);
		}

		/// <summary>
		/// Gets the current theme specific color of right side color in gradient of active window's title bar. ActiveTitle must be TRUE for this to have any effect.
		/// </summary>
		/// <returns>The gradient title bar color, or the system color if the value could not be found in the theme.</returns>
		public static Color GetGradientActiveCaptionColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.GradientActiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of right side color in gradient of inactive window's title bar.  InactiveTitle must be TRUE for this to have any effect.
		/// </summary>
		/// <returns>The gradient title bar color, or the system color if the value could not be found in the theme.</returns>
		public static Color GetGradientInactiveCaptionColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.GradientInactiveCaption);
		}

		/// <summary>
		/// Gets the current theme specific color of highlight color for menu items when the menu appears as a flat menu. The highlighted menu item is outlined with HighLight. Windows 2000:  This value is not supported.
		/// </summary>
		/// <returns>The color of highlight color for menu items when the menu appears as a flat menu, or the system color if the value could not be found in the theme.</returns>
		public static Color GetMenuHiLightColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.MenuHiLight);
		}

		/// <summary>
		/// Gets the current theme specific background color of the menu bar when menus appear as flat menus.  However, the menu items themselves retain their respective COLOR_MENU and COLOR_MENUTEXT colors. Windows 2000:  This value is not supported.
		/// </summary>
		/// <returns>The color of the background color of the menu bar when menus appear as flat menus, or the system color if the value could not be found in the theme.</returns>
		public static Color GetMenuBarColor()
		{
			return XPThemes.GetThemeSysColor(XPControlClasses.WINDOW_CLASS, XPSysColor.MenuBar);
		}

		/// <summary>
		/// Each wrapper passes the member unchanged to XPThemes.GetThemeSysColor, so a member's
		/// value, not its name, picks the colour. Values run without gaps from 0 to 30, the COLOR_
		/// indices of GetSysColor. Renumbering or reordering a member changes what every wrapper
		/// using it returns.
		/// </summary>
		internal enum XPSysColor
		{
			/// <summary>
			/// Numbering starts at 0, as COLOR_SCROLLBAR does, so default(XPSysColor) is ScrollBar.
			/// </summary>
			ScrollBar = 0,
			Background = 1,
			ActiveCaption = 2,
			InactiveCaption = 3,
			Menu = 4,
			Window = 5,
			WindowFrame = 6,
			MenuText = 7,
			WindowText = 8,
			CaptionText = 9,
			ActiveBorder = 10,
			InactiveBorder = 11,
			AppWorkspace = 12,
			HighLight = 13,
			HighLightText = 14,
			BtnFace = 15,
			BtnShadow = 16,
			GrayText = 17,
			BtnText = 18,
			InactiveCaptionText = 19,
			BtnHighLight = 20,
			DKShadow3D = 21,
			Light3D = 22,
			InfoText = 23,
			InfoBk = 24,
			ButtonAlternateFace = 25,
			HotTracking = 26,
			GradientActiveCaption = 27,
			GradientInactiveCaption = 28,
			MenuHiLight = 29,
			/// <summary>
			/// MenuBar holds the highest value, 30 (COLOR_MENUBAR). A new colour needs a member here and a wrapper
			/// in each of the three overload sets above.
			/// </summary>
			MenuBar = 30
		}
	}
}
