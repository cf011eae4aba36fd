/*
 * Wraps the Windows visual-style (uxtheme) API for Windows Forms drawing code. Each wrapper
 * asserts an unrestricted SecurityPermission, calls the matching UxThemeMethods entry point, and
 * turns any exception into a neutral fallback value such as IntPtr.Zero, false, an empty string,
 * Rectangle.Empty, null, -1 or 0. The drawing and measuring wrappers share one sequence: save the
 * Graphics state, map the rectangle's origin from world to device coordinates, build a RECT that
 * keeps the original width and height, take the HDC, make the native call, then release the HDC
 * and restore the state in finally. Callers that hold a theme handle get it from OpenThemeData,
 * pass it to the part/state methods and give it back through CloseThemeData. The system-property
 * helpers (fonts, sizes, strings, flat menus, colours) open and close their own handle on each
 * call, and their shorter overloads supply the window class and a zero window handle.
 */
namespace Draterio.Windows.Forms.EntryLib.v1
{
	using System;
	using System.Drawing;
	using System.Text;
	using System.Runtime.InteropServices;
	using System.Drawing.Printing;	// Contains the Margins class
	using Drawing2D = System.Drawing.Drawing2D;

	using System.Security;
	using System.Security.Permissions;	// for SecurityPermission

	/// <summary>
	/// This wrapper class encapsulates the unmanaged DLL UxTheme.dll
	/// </summary>

	/// Ported Win32 interface methods
	internal partial class XPThemes
	{
		/// <summary>
		/// ExactSpelling binds to the export named exactly GetDeviceCaps, with no A or W suffix
		/// lookup. Unlike the wrappers below, it runs with no permission assert and no exception
		/// guard, so failures reach the caller.
		/// </summary>
		[DllImport("gdi32", CharSet=System.Runtime.InteropServices.CharSet.Auto, ExactSpelling=true)]
		public static extern int GetDeviceCaps(IntPtr hDC, int nIndex);

		/// <summary>
		/// Frees a GDI object handle. It is used to free the region handles in
		/// GetThemeBackgroundRegion and HitTestThemeBackground and the bitmap passed to
		/// AddToImageList, once the native side or Region.FromHrgn has made its own copy.
		/// </summary>
		[DllImport("gdi32", ExactSpelling=true)]
		private static extern bool DeleteObject(IntPtr hObject);

		/// <summary>
		/// Dummy constructor.  Can't create an instance of a class with all static members
		/// </summary>
		private XPThemes() {}

		/// <summary>
		/// Opens the theme.
		/// Openes and provides access to the theme data for a window and a class
		/// </summary>
		/// <param name="handle">
		/// The handle to the window for which to open the theme data.
        /// </param>
		/// <param name="className">
		/// The text string containing the class name.
		///	The class name identifies the part of the window that is to be themed.
		///	For a list of the class names, see XPControlClasses.
		///	</param>
		/// <returns>The theme data handle, or IntPtr.Zero on failure</returns>
		internal static IntPtr OpenThemeData(IntPtr handle, String className)
		{
			// Starts at IntPtr.Zero so that a call which throws before assigning it reports the
			// same zero handle as a native failure.
			IntPtr retval = IntPtr.Zero;
			try
			{
				// Under code access security, asserting this permission stops the security stack
				// walk at this frame, so callers further up need no unmanaged-code permission.
				// Every wrapper in the class repeats this assert just before its native call.
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				retval = UxThemeMethods.OpenThemeData(handle, className);
			}
			catch{}
			return retval;
		}

		/// <summary>
		/// Opens the theme.
		/// Openes and provides access to the theme data for a window and a class
		/// </summary>
		/// <param name="className">
		/// The  text string containing the class name.
		///	The class name identifies the part of the window that is to be themed.
		///	For a list of the class names, see XPControlClasses.
		///	</param>
		/// <returns>The theme data handle, or IntPtr.Zero on failure</returns>
		internal static IntPtr OpenThemeData(String className)
		{
			// A zero window handle opens theme data for the class alone, with no window tied to
			// it.
			return OpenThemeData(IntPtr.Zero, className);
		}

		/// <summary>
		/// Closes the theme data handle.
		/// </summary>
		/// <param name="hTheme">
		/// Handle to the open theme data.
		/// </param>
		/// <returns>Indicates success</returns>
		internal static bool CloseThemeData(IntPtr hTheme)
		{
			// The result is true whenever the native call returns without an exception. Whatever
			// the native function itself reports is not examined.
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				// The handle comes from OpenThemeData. After this call it must not be passed to
				// any of the part/state methods.
				UxThemeMethods.CloseThemeData(hTheme);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// You should call this function to determine whether a theme is active.
		/// </summary>
		/// <returns>Indicates if a theme is active</returns>
		public static bool IsThemeActive()
		{
			// Any exception, for example when the theme library cannot be loaded, is reported as
			// no active theme, so callers can branch on the result without their own guard.
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				return UxThemeMethods.IsThemeActive();
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// You should call this function to determine whether 
		/// the current application is themed.
		/// </summary>
		/// <returns>Indicates if the application is themed</returns>
		public static bool IsAppThemed()
		{
			// Same fallback as IsThemeActive: an exception reads as an application that is not
			// themed.
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				return UxThemeMethods.IsAppThemed();
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Draws the background of one part in one state into rect, clipped to clipRect, on the
		/// Graphics's device context. Example: after graphics.TranslateTransform(10, 20), rect (5,
		/// 5, 30, 15) becomes the RECT left 15, top 25, right 45, bottom 40. Exceptions are
		/// swallowed and nothing is drawn.
		/// </summary>
		internal static void DrawThemeBackground(
			IntPtr hTheme,
			Graphics graphics,
			int partId,
			int stateId,
			Rectangle rect,
			Rectangle clipRect)
		{
			IntPtr hdc = IntPtr.Zero;
			// The snapshot is taken before the HDC is borrowed and put back in finally, after the
			// HDC has been released.
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				// Only the origins are mapped into device coordinates; width and height keep the
				// sizes of the rectangles, so a scale or rotation transform is not applied to the
				// size.
				Point[] points = new Point[2];
				points[0] = rect.Location;
				points[1] = clipRect.Location;
				// One call maps both origins, rect's into element 0 and clipRect's into element 1,
				// using the Graphics's current world, page and unit transforms.
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				// The constructor's values are all overwritten next. Right and bottom are the
				// device origin plus the unscaled width and height.
				RECT paintRect = new RECT(rect);
				paintRect.left = points[0].X;
				paintRect.top  = points[0].Y;
				paintRect.right = points[0].X + rect.Width;
				paintRect.bottom = points[0].Y + rect.Height;
				RECT clippingRect = new RECT(clipRect);
				clippingRect.left = points[1].X;
				clippingRect.top  = points[1].Y;
				clippingRect.right = points[1].X + clipRect.Width;
				clippingRect.bottom = points[1].Y + clipRect.Height;

				// get hdc
				hdc = graphics.GetHdc();
				// Nothing may draw through the Graphics between GetHdc and ReleaseHdc, because
				// GDI+ locks the Graphics while its device context is out. That is why the
				// rectangles are computed before the handle is taken.
				UxThemeMethods.DrawThemeBackground(hTheme, 
					hdc, 
					partId, 
					stateId, 
					ref paintRect, 
					ref clippingRect);
			}
			catch {}
			finally
			{
				// The test covers a throw from TransformPoints or RECT construction, which happens
				// before GetHdc. In that case there is no handle to give back.
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				// This runs after ReleaseHdc because a Graphics with an outstanding HDC rejects
				// calls such as Restore.
				graphics.Restore(state);
			}
		}


		/// <summary>
		/// Works like DrawThemeBackground, but the clip rectangle and the option flags travel
		/// inside a DTBGOPTS structure instead of as a separate RECT argument.
		/// </summary>
		internal static void DrawThemeBackgroundEx(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			Rectangle rect, 
			Rectangle clipRect,
			XPDrawBgOpts opts)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				// Uses the same origin-only mapping as DrawThemeBackground, with rect's origin in
				// element 0 and clipRect's in element 1.
				Point[] points = new Point[2];
				points[0] = rect.Location;
				points[1] = clipRect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT paintRect = new RECT(rect);
				paintRect.left   = points[0].X;
				paintRect.top    = points[0].Y;
				paintRect.right  = points[0].X + rect.Width;
				paintRect.bottom = points[0].Y + rect.Height;
				RECT clippingRect = new RECT(clipRect);
				clippingRect.left = points[1].X;
				clippingRect.top  = points[1].Y;
				clippingRect.right = points[1].X + clipRect.Width;
				clippingRect.bottom = points[1].Y + clipRect.Height;
				DTBGOPTS dtbopts = new DTBGOPTS();
				// Passes the XPDrawBgOpts bits through as raw integer flags, with no validation.
				dtbopts.dwFlags = (int) opts;
				// The clip rectangle is carried in device coordinates, just like paintRect.
				dtbopts.rcClip = clippingRect;
				// dwSize holds the marshalled size of the structure, which the native side uses to
				// recognise the structure's layout.
				dtbopts.dwSize = Marshal.SizeOf(dtbopts);

				// get hdc
				hdc = graphics.GetHdc();
				UxThemeMethods.DrawThemeBackgroundEx(hTheme, 
					hdc, 
					partId, 
					stateId, 
					ref paintRect, 
					ref dtbopts);
			}
			catch {}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}


		/// <summary>
		/// Draws an edge on the part and returns the content rectangle that the native call writes
		/// back. That rectangle is in the device coordinates of the RECT passed in and is not
		/// mapped back to world space. An exception gives Rectangle.Empty.
		/// </summary>
		internal static Rectangle DrawThemeEdge(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			Rectangle rect, 
			uint uEdge, 
			uint uFlags)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				// Only rect's origin is mapped, and the edge is drawn over a box of the original
				// width and height.
				RECT paintRect = new RECT(rect);
				paintRect.left   = points[0].X;
				paintRect.top    = points[0].Y;
				paintRect.right  = points[0].X + rect.Width;
				paintRect.bottom = points[0].Y + rect.Height;

				// get hdc
				hdc = graphics.GetHdc();

				RECT contentRect = new RECT();
				UxThemeMethods.DrawThemeEdge(hTheme, 
					hdc, 
					partId, 
					stateId, 
					ref paintRect, 
					uEdge, 
					uFlags, 
					out contentRect);
				// The return runs before finally, so the HDC is released and the state restored
				// even on this success path.
				return contentRect.ToRectangle();
			}
			catch 
			{
				return Rectangle.Empty;
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// Draws entry imgIndex of the native image list imgList into rect for the given part and
		/// state. A list built with CreateImageList and AddToImageList below supplies both values.
		/// </summary>
		internal static void DrawThemeIcon(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			Rectangle rect, 
			IntPtr imgList,
			int imgIndex)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT paintRect = new RECT(rect);
				paintRect.left   = points[0].X;
				paintRect.top    = points[0].Y;
				paintRect.right  = points[0].X + rect.Width;
				paintRect.bottom = points[0].Y + rect.Height;

				// get hdc
				hdc = graphics.GetHdc();
				// Exceptions are swallowed, so an invalid list handle or index leaves the area
				// undrawn and the caller is not told.
				UxThemeMethods.DrawThemeIcon(hTheme, 
					hdc, 
					partId,
					stateId,
					ref paintRect,
					imgList,
					imgIndex);
			}
			catch {}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// Draws text within rect using the part's themed font and colours. strFormatFlags is
		/// passed through unchanged as the first flags argument. A null text throws at text.Length
		/// after the HDC is taken; the catch swallows it and finally still releases the handle.
		/// </summary>
		internal static void DrawThemeText(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			Rectangle rect, 
			String text,
			int strFormatFlags,
			bool enabled)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT paintRect = new RECT(rect);
				paintRect.left   = points[0].X;
				paintRect.top    = points[0].Y;
				paintRect.right  = points[0].X + rect.Width;
				paintRect.bottom = points[0].Y + rect.Height;

				// get hdc
				hdc = graphics.GetHdc();
				// Maps enabled to 0 and disabled to 1 for the second flags argument of the native
				// call.
				int disabled = (enabled ? 0 : 1);
				// Passes the length explicitly as text.Length, so the native call reads exactly
				// that many characters.
				UxThemeMethods.DrawThemeText(hTheme, 
					hdc, 
					partId, 
					stateId, 
					text,
					text.Length,
					strFormatFlags,
					disabled,
					ref paintRect);
			}
			catch {}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// Paints the parent window's background, as seen under hwnd, into rect. A control can use
		/// this to fake transparency before drawing its own themed parts.
		/// </summary>
		public static void DrawThemeParentBackground(
			IntPtr hwnd, 
			Graphics graphics, 
			Rectangle rect)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT paintRect = new RECT(rect);
				paintRect.left   = points[0].X;
				paintRect.top    = points[0].Y;
				paintRect.right  = points[0].X + rect.Width;
				paintRect.bottom = points[0].Y + rect.Height;

				// get hdc
				hdc = graphics.GetHdc();
				// The window handle, not a theme handle, is what tells the native call which
				// parent to paint.
				UxThemeMethods.DrawThemeParentBackground(
					hwnd, 
					hdc, 
					ref paintRect);
			}
			catch {}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// Casts the XPDialogTexture value to its integer bits for the native call. Exceptions are
		/// swallowed, so the caller cannot tell whether the texture was applied.
		/// </summary>
		public static void EnableThemeDialogTexture(
			IntPtr hwnd, 
			XPDialogTexture opts)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				UxThemeMethods.EnableThemeDialogTexture(hwnd, (int) opts);
			}
			catch {}
		}

		/// <summary>
		/// Passes the flag straight through and swallows any exception, so no result comes back to
		/// the caller.
		/// </summary>
		public static void EnableTheming(bool enable)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				UxThemeMethods.EnableTheming(enable);
			}
			catch {}
		}

		/// <summary>
		/// Returns the current theme file name and sets colorName and size through the out
		/// parameters. Each buffer's Capacity (500, 100 and 100 characters) is passed as its
		/// maximum length. Both the success and failure paths assign non-null strings to every out
		/// value.
		/// </summary>
		public static String GetCurrentThemeName(out String colorName, out String size)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				StringBuilder themeFileName = new StringBuilder(500);
				StringBuilder colorBuff     = new StringBuilder(100);
				StringBuilder sizeBuff      = new StringBuilder(100);

				UxThemeMethods.GetCurrentThemeName(
					themeFileName, 
					themeFileName.Capacity,
					colorBuff, 
					colorBuff.Capacity,
					sizeBuff, 
					sizeBuff.Capacity);

				// ToString copies only up to the terminating character that the native call wrote
				// into the builder.
				colorName = colorBuff.ToString();
				size = sizeBuff.ToString();
				return themeFileName.ToString();
			}
			catch
			{
				colorName = "";
				size = "";
				// An empty string signals failure, and callers such as GetThemeDisplayName pass it
				// on unchanged as the theme name.
				return "";
			}
		}

		/// <summary>
		/// Makes the same native query as the overload above. The colour and size buffers are still
		/// filled, but only the file name is returned.
		/// </summary>
		public static String GetCurrentThemeName()
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				StringBuilder themeFileName = new StringBuilder(500);
				StringBuilder colorBuff     = new StringBuilder(100);
				StringBuilder sizeBuff      = new StringBuilder(100);

				UxThemeMethods.GetCurrentThemeName(
					themeFileName, 
					themeFileName.Capacity,
					colorBuff, 
					colorBuff.Capacity,
					sizeBuff, 
					sizeBuff.Capacity);
				return themeFileName.ToString();
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Returns the application's theme property bits. On failure the result is 0, which carries
		/// no flags whether or not the enum names it.
		/// </summary>
		public static XPAppProperties GetThemeAppProperties()
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				return (XPAppProperties) UxThemeMethods.GetThemeAppProperties();
			}
			catch
			{
				return 0;
			}
		}

		/// <summary>
		/// Returns the inner content area of the part for the bounding rect, in device coordinates
		/// as the native call reports it. Rectangle.Empty means an exception occurred.
		/// </summary>
		internal static Rectangle GetThemeBackgroundContentRect(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			Rectangle rect)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT pxRect = new RECT(rect);
				pxRect.left   = points[0].X;
				pxRect.top    = points[0].Y;
				pxRect.right  = points[0].X + rect.Width;
				pxRect.bottom = points[0].Y + rect.Height;

				// get hdc
				hdc = graphics.GetHdc();
				RECT contentRect = new RECT();
				// pxRect is the bounding rectangle in and contentRect the area inside the part's
				// borders out.
				UxThemeMethods.GetThemeBackgroundContentRect(
					hTheme, 
					hdc, 
					partId, 
					stateId, 
					ref pxRect,
					out contentRect);
				return contentRect.ToRectangle();
			}
			catch 
			{
				return Rectangle.Empty;
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// Works the other way round from GetThemeBackgroundContentRect: rect is taken as the
		/// content area, and the result is the full background rectangle the part needs around it.
		/// Rectangle.Empty means an exception occurred.
		/// </summary>
		internal static Rectangle GetThemeBackgroundExtent(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			Rectangle rect)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT pxRect = new RECT(rect);
				pxRect.left   = points[0].X;
				pxRect.top    = points[0].Y;
				pxRect.right  = points[0].X + rect.Width;
				pxRect.bottom = points[0].Y + rect.Height;

				// get hdc
				hdc = graphics.GetHdc();
				RECT contentRect = new RECT();
				UxThemeMethods.GetThemeBackgroundExtent(
					hTheme, 
					hdc, 
					partId, 
					stateId, 
					ref pxRect,
					out contentRect);
				return contentRect.ToRectangle();
			}
			catch 
			{
				return Rectangle.Empty;
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// Builds a managed Region for the part's background shape within rect, or returns null if
		/// any step throws. The caller owns the returned Region and must dispose it.
		/// </summary>
		internal static Region GetThemeBackgroundRegion(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			Rectangle rect)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT pxRect = new RECT(rect);
				pxRect.left   = points[0].X;
				pxRect.top    = points[0].Y;
				pxRect.right  = points[0].X + rect.Width;
				pxRect.bottom = points[0].Y + rect.Height;

				// get hdc
				hdc = graphics.GetHdc();

				IntPtr hRegion = IntPtr.Zero;
				UxThemeMethods.GetThemeBackgroundRegion(
					hTheme, 
					hdc, 
					partId, 
					stateId, 
					ref pxRect,
					out hRegion);

				// Region.FromHrgn builds its own region from the handle, so the GDI region can be
				// freed at once without affecting the result.
				Region result = Region.FromHrgn(hRegion);
				// Without this the GDI region handle from the native call would stay allocated for
				// the life of the process.
				DeleteObject(hRegion);
				return result;
			}
			catch 
			{
				return null;
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// A property that is false and a call that fails both return false, so a false result
		/// alone does not prove the property is defined.
		/// </summary>
		internal static bool GetThemeBool(
			IntPtr hTheme, 
			int partId, 
			int stateId, 
			XPBoolProperty boolProperty)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				bool retVal = false;
				// The native call receives the XPBoolProperty value as its integer property id.
				UxThemeMethods.GetThemeBool(hTheme,
					partId,
					stateId,
					(int) boolProperty,
					out retVal);
				return retVal;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Reads a colour property and converts the native colour value with
		/// ColorTranslator.FromWin32. Example: 0x000000FF, whose low byte is red, becomes
		/// Color.Red. Failure returns Color.Empty, which callers can tell apart from black.
		/// </summary>
		internal static Color GetThemeColor(
			IntPtr hTheme, 
			int partId, 
			int stateId, 
			int colorId)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				int retVal = 0;
				UxThemeMethods.GetThemeColor(
					hTheme, 
					partId, 
					stateId, 
					colorId, 
					out retVal);
				return ColorTranslator.FromWin32(retVal);
			}
			catch
			{
				return Color.Empty;
			}
		}

		/// <summary>
		/// Reads one documentation entry, named by propertyName, from a theme file. The result
		/// buffer holds up to 500 characters, and an empty string means an exception occurred.
		/// </summary>
		internal static String GetThemeDocumentationProperty(
			String themeName, 
			String propertyName)
		{	
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				StringBuilder valueBuff = new StringBuilder(500);
				UxThemeMethods.GetThemeDocumentationProperty(
					themeName, 
					propertyName,
					valueBuff, 
					valueBuff.Capacity);
				return valueBuff.ToString();
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// The property names passed by this and the following helpers are plain literals handed to
		/// the native lookup.
		/// </summary>
		public static String GetThemeDisplayName(String themeName)
		{
			return GetThemeDocumentationProperty(themeName, "DISPLAYNAME");
		}

		/// <summary>
		/// Chains two calls. If GetCurrentThemeName fails, it returns an empty string, and that
		/// empty string is passed on as the theme name.
		/// </summary>
		public static String GetThemeDisplayName()
		{
			return GetThemeDisplayName(GetCurrentThemeName());
		}

		/// <summary>
		/// Same pattern as GetThemeDisplayName, with a different property name.
		/// </summary>
		public static String GetThemeToolTip(String themeName)
		{
			return GetThemeDocumentationProperty(themeName, "TOOLTIP");
		}

		/// <summary>
		/// Like the other parameterless helpers, this one resolves the current theme file first and
		/// then reads the property from it.
		/// </summary>
		public static String GetThemeToolTip()
		{
			return GetThemeToolTip(GetCurrentThemeName());
		}

		public static String GetThemeCompany(String themeName)
		{
			return GetThemeDocumentationProperty(themeName, "COMPANY");
		}

		public static String GetThemeCompany()
		{
			return GetThemeCompany(GetCurrentThemeName());
		}

		public static String GetThemeAuthor(String themeName)
		{
			return GetThemeDocumentationProperty(themeName, "AUTHOR");
		}

		public static String GetThemeAuthor()
		{
			return GetThemeAuthor(GetCurrentThemeName());
		}

		public static String GetThemeCopyright(String themeName)
		{
			return GetThemeDocumentationProperty(themeName, "COPYRIGHT");
		}

		public static String GetThemeCopyright()
		{
			return GetThemeCopyright(GetCurrentThemeName());
		}

		public static String GetThemeUrl(String themeName)
		{
			return GetThemeDocumentationProperty(themeName, "URL");
		}

		public static String GetThemeUrl()
		{
			return GetThemeUrl(GetCurrentThemeName());
		}

		public static String GetThemeVersion(String themeName)
		{
			return GetThemeDocumentationProperty(themeName, "VERSION");
		}

		public static String GetThemeVersion()
		{
			return GetThemeVersion(GetCurrentThemeName());
		}

		public static String GetThemeDescription(String themeName)
		{
			return GetThemeDocumentationProperty(themeName, "DESCRIPTION");
		}

		public static String GetThemeDescription()
		{
			return GetThemeDescription(GetCurrentThemeName());
		}

		/// <summary>
		/// Returns the enum property as a raw int. The preset -1 and the catch value -1 both serve
		/// as the failure sentinel.
		/// </summary>
		internal static int GetThemeEnumValue(
			IntPtr hTheme, 
			int partId, 
			int stateId,
			XPEnumProperty enumProperty)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				int retVal = -1;
				UxThemeMethods.GetThemeEnumValue(hTheme, 
					partId, 
					stateId,
					(int)enumProperty, 
					out retVal);
				return retVal;
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Reads a file-name property into a 100-character buffer and returns an empty string when
		/// an exception occurs.
		/// </summary>
		internal static String GetThemeFilename(IntPtr hTheme, 
			int partId, 
			int stateId, 
			int propId)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				StringBuilder valueBuff = new StringBuilder(100);

				UxThemeMethods.GetThemeFilename(hTheme,
					partId,
					stateId,
					propId,
					valueBuff,
					valueBuff.Capacity);
				return valueBuff.ToString();
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Reads a font property into a LOGFONT and converts it with ToFont. The HDC is supplied
		/// because font properties are resolved against a device context. It returns null on
		/// failure, and the caller owns and must dispose any Font returned.
		/// </summary>
		internal static Font GetThemeFont(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			int propId)
		{
			IntPtr hdc = IntPtr.Zero;
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				LOGFONT font = new LOGFONT();

				// get hdc
				hdc = graphics.GetHdc();

				UxThemeMethods.GetThemeFont(hTheme, 
					hdc,
					partId,
					stateId,
					propId,
					ref font);
				return font.ToFont();
			}
			catch
			{
				return null;
			}
			finally
			{
				graphics.ReleaseHdc(hdc);
			}
		}


		/// <summary>
		/// Returns the integer property, or -1 when the call throws. The preset -1 is what remains
		/// in retVal if the native call leaves it unchanged.
		/// </summary>
		internal static int GetThemeInt(
			IntPtr hTheme, 
			int partId, 
			int stateId, 
			int propId)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				int retVal = -1;
				UxThemeMethods.GetThemeInt(
					hTheme, 
					partId,
					stateId,
					propId,
					out retVal);
				return retVal;
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Returns the iValues array copied out of the native INTLIST, or null when the call
		/// throws.
		/// </summary>
		internal static int[] GetThemeIntList(
			IntPtr hTheme, 
			int partId, 
			int stateId, 
			int propId)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				INTLIST list = new INTLIST();
				UxThemeMethods.GetThemeIntList(
					hTheme, 
					partId,
					stateId,
					propId, 
					out list);
				return list.iValues;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the part's margins as a System.Drawing.Printing.Margins built by ToMargins. The
		/// rect is mapped to device coordinates like the drawing methods, and null means an
		/// exception occurred.
		/// </summary>
		internal static Margins GetThemeMargins(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			int propId, 
			Rectangle rect)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT pxRect = new RECT(rect);
				pxRect.left   = points[0].X;
				pxRect.top    = points[0].Y;
				pxRect.right  = points[0].X + rect.Width;
				pxRect.bottom = points[0].Y + rect.Height;

				MARGINS margins = new MARGINS();
			
				// get hdc
				hdc = graphics.GetHdc();
				UxThemeMethods.GetThemeMargins(hTheme, 
					hdc,
					partId,
					stateId, 
					propId,
					ref pxRect,
					out margins);
				return margins.ToMargins();
			}
			catch
			{
				return null;
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// Reads a size metric that the native call resolves against the Graphics's device context.
		/// A failure returns 0, which cannot be told apart from a real zero.
		/// </summary>
		internal static int GetThemeMetric(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			int propId)
		{
			IntPtr hdc = IntPtr.Zero;
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				int retVal = 0;
				hdc = graphics.GetHdc();

				UxThemeMethods.GetThemeMetric(
					hTheme, 
					hdc,
					partId,
					stateId, 
					propId,
					out retVal);
				return retVal;
			}
			catch
			{
				return 0;
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
			}
		}

		/// <summary>
		/// Asks for the part's size of the requested kind within rect. The XPSizeType value is
		/// passed straight to the native declaration, and Size.Empty means an exception occurred.
		/// </summary>
		internal static Size GetThemePartSize(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			Rectangle rect,
			XPSizeType sizeType)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT pxRect = new RECT(rect);
				pxRect.left   = points[0].X;
				pxRect.top    = points[0].Y;
				pxRect.right  = points[0].X + rect.Width;
				pxRect.bottom = points[0].Y + rect.Height;

				// get hdc
				hdc = graphics.GetHdc();
				SIZE size = new SIZE();
				UxThemeMethods.GetThemePartSize(hTheme, 
					hdc, 
					partId, 
					stateId, 
					ref pxRect, 
					sizeType,
					out size);
				return size.ToSize();
			}
			catch 
			{
				return Size.Empty;
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// System.Drawing.Point has two int fields, the same layout as the native POINT, so it is
		/// used as the out argument directly. An exception returns Point.Empty.
		/// </summary>
		internal static Point GetThemePosition(
			IntPtr hTheme, 
			int partId, 
			int stateId, 
			int propId)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				Point retVal = new Point();
				UxThemeMethods.GetThemePosition(
					hTheme, 
					partId,
					stateId,
					propId,
					out retVal);
				return retVal;
			}
			catch
			{
				return Point.Empty;
			}
		}

		/// <summary>
		/// Reports where a property's value comes from for an appearance object. The
		/// ArgumentNullException is thrown before the try, so it is not swallowed. The method opens
		/// its own theme handle for appearance.ControlClass and closes it on both the success and
		/// the failure path.
		/// </summary>
		internal static XPPropertyOrigin GetThemePropertyOrigin(
			IntPtr hwnd,
			XPAppearance appearance,
			int propId)
		{
			if (appearance == null)
			{
				throw new ArgumentNullException();
			}
			IntPtr hTheme = IntPtr.Zero;
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				hTheme = OpenThemeData(hwnd, appearance.ControlClass);
				XPPropertyOrigin origin = XPPropertyOrigin.NotFound;
				Type appearanceType = appearance.GetType();
				// Finds the state by reflection. If the runtime type has no public State property,
				// the state id defaults to 1.
				System.Reflection.PropertyInfo pInfo = appearanceType.GetProperty("State");
				if (pInfo == null)
				{
					UxThemeMethods.GetThemePropertyOrigin(hTheme, 
						appearance.PartId, 
						1, 
						propId, 
						out origin);
				}
				else
				{
					// The unboxing cast succeeds for an int or an int-based enum. Any other type
					// throws InvalidCastException, which ends in the catch as NotFound.
					UxThemeMethods.GetThemePropertyOrigin(hTheme, 
						appearance.PartId, 
						(int) pInfo.GetValue(appearance, null), 
						propId, 
						out origin);
				}
				
				CloseThemeData(hTheme);
				return origin;
			}
			catch
			{
				// A zero handle reaches here when OpenThemeData failed or the throw came before
				// it. CloseThemeData then just absorbs any error.
				CloseThemeData(hTheme);
				return XPPropertyOrigin.NotFound;
			}
		}

		internal static XPPropertyOrigin GetThemePropertyOrigin(
			XPAppearance appearance,
			int propId)
		{
			// A zero window handle makes the theme lookup depend only on the appearance's control
			// class.
			return GetThemePropertyOrigin(IntPtr.Zero, appearance, propId);
		}


		/// <summary>
		/// Reads a rectangle property and converts the native RECT with ToRectangle.
		/// Rectangle.Empty means an exception occurred.
		/// </summary>
		internal static Rectangle GetThemeRect(
			IntPtr hTheme, 
			int partId, 
			int stateId, 
			int propId)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				RECT retVal = new RECT();
				UxThemeMethods.GetThemeRect(
					hTheme, 
					partId,
					stateId,
					propId,
					out retVal);
				return retVal.ToRectangle();
			}
			catch
			{
				return Rectangle.Empty;
			}
		}

		/// <summary>
		/// Reads a string property into a 100-character buffer. An empty string means an exception
		/// occurred, or that the property itself is empty.
		/// </summary>
		internal static String GetThemeString(
			IntPtr hTheme, 
			int partId, 
			int stateId, 
			int propId)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				StringBuilder valueBuff = new StringBuilder(100);

				UxThemeMethods.GetThemeString(
					hTheme,
					partId,
					stateId,
					propId,
					valueBuff,
					valueBuff.Capacity);
				return valueBuff.ToString();
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Opens a theme for className and reads only the FlatMenus system boolean. The handle is
		/// closed in finally, whichever way the method exits.
		/// </summary>
		internal static bool GetThemeSysBool(IntPtr hwnd, String className)
		{
			IntPtr hTheme = IntPtr.Zero;
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				hTheme = OpenThemeData(hwnd, className);
				return UxThemeMethods.GetThemeSysBool(hTheme, 
					(int) XPSysBoolProperty.FlatMenus);
			}
			catch
			{
				return false;
			}
			finally
			{
				CloseThemeData(hTheme);
			}
		}

		/// <summary>
		/// Thin alias that gives the flat-menu query a readable public name.
		/// </summary>
		public static bool HasFlatMenus(IntPtr hwnd, String className)
		{
			return GetThemeSysBool(hwnd, className);
		}

		/// <summary>
		/// Uses XPControlClasses.WINDOW_CLASS as the class whose theme answers the query.
		/// </summary>
		public static bool HasFlatMenus(IntPtr hwnd)
		{
			return GetThemeSysBool(hwnd, 
				XPControlClasses.WINDOW_CLASS);
		}

		/// <summary>
		/// No window and the window class, so the answer reflects the current theme as a whole.
		/// </summary>
		public static bool HasFlatMenus()
		{
			return GetThemeSysBool(IntPtr.Zero, 
				XPControlClasses.WINDOW_CLASS);
		}

		/// <summary>
		/// Opens a theme for the class, reads one system colour and converts it with
		/// ColorTranslator.FromWin32. Color.Empty means an exception occurred.
		/// </summary>
		internal static Color GetThemeSysColor(
			IntPtr hwnd,
			String className, 
			XPSystemColors.XPSysColor colorId)
		{
			IntPtr hTheme = IntPtr.Zero;
			int color = 0;
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				hTheme = OpenThemeData(hwnd, className);
				color = UxThemeMethods.GetThemeSysColor(hTheme, 
					(int) colorId);
				// The handle is closed directly through UxThemeMethods instead of the
				// CloseThemeData wrapper, before the colour is converted.
				UxThemeMethods.CloseThemeData(hTheme);
				return ColorTranslator.FromWin32(color);
			}
			catch
			{
				return Color.Empty;
			}
		}

		/// <summary>
		/// Behaves exactly like the overload above with a zero window handle.
		/// </summary>
		internal static Color GetThemeSysColor(
			String className,
			XPSystemColors.XPSysColor colorId)
		{
			IntPtr hTheme = IntPtr.Zero;
			int color = 0;
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				hTheme = OpenThemeData(IntPtr.Zero, className);
				color = UxThemeMethods.GetThemeSysColor(hTheme, 
					(int) colorId);
				UxThemeMethods.CloseThemeData(hTheme);
				return ColorTranslator.FromWin32(color);
			}
			catch
			{
				return Color.Empty;
			}
		}

		/// <summary>
		/// Opens a theme for the class and converts one of its system fonts with ToFont. The caller
		/// owns and must dispose any Font returned, and null means theming is off or the call
		/// failed.
		/// </summary>
		internal static Font GetThemeSysFont(
			IntPtr hwnd, 
			String className,
			XPSysFontProperty fontProperty)
		{
			// The early return happens only when both checks are false, so either an active theme
			// or a themed application is enough to go on.
			if (!IsThemeActive() && !IsAppThemed())
			{
				return null;
			}
			IntPtr hTheme = IntPtr.Zero;
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
			
				hTheme = OpenThemeData(hwnd, className);
				LOGFONT logFont = new LOGFONT();

				UxThemeMethods.GetThemeSysFont(
					hTheme,
					(int) fontProperty, 
					out logFont);

				return logFont.ToFont();
			}
			catch
			{
				return null;
			}
			finally
			{
				// Runs on every path after the early return, including when OpenThemeData left
				// hTheme at zero.
				CloseThemeData(hTheme);
			}
		}


		/// <summary>
		/// Each of the font helpers from here on differs only in the XPSysFontProperty it requests
		/// and in which window and class it defaults.
		/// </summary>
		public static Font GetCaptionFont(IntPtr hwnd, String className)
		{
			return GetThemeSysFont(hwnd, 
				className, 
				XPSysFontProperty.CaptionFont);
		}

		/// <summary>
		/// Defaults the class to XPControlClasses.WINDOW_CLASS.
		/// </summary>
		public static Font GetCaptionFont(IntPtr hwnd)
		{
			return GetThemeSysFont(hwnd, 
				XPControlClasses.WINDOW_CLASS, 
				XPSysFontProperty.CaptionFont);
		}

		/// <summary>
		/// Uses a zero window handle and the window class, so the font comes from the current theme
		/// rather than from a particular window.
		/// </summary>
		public static Font GetCaptionFont()
		{
			return GetThemeSysFont(IntPtr.Zero, 
				XPControlClasses.WINDOW_CLASS, 
				XPSysFontProperty.CaptionFont);
		}

		/// <summary>
		/// Same pattern as GetCaptionFont, but for the small caption font.
		/// </summary>
		public static Font GetSmallCaptionFont(IntPtr hwnd, String className)
		{
			return GetThemeSysFont(hwnd, className, 
				XPSysFontProperty.SmallCaptionFont);
		}

		public static Font GetSmallCaptionFont(IntPtr hwnd)
		{
			return GetThemeSysFont(hwnd, 
				XPControlClasses.WINDOW_CLASS, 
				XPSysFontProperty.SmallCaptionFont);
		}

		public static Font GetSmallCaptionFont()
		{
			return GetThemeSysFont(IntPtr.Zero, 
				XPControlClasses.WINDOW_CLASS, 
				XPSysFontProperty.SmallCaptionFont);
		}

		/// <summary>
		/// Same pattern, requesting MenuFont.
		/// </summary>
		public static Font GetMenuFont(IntPtr hwnd, String className)
		{
			return GetThemeSysFont(
				hwnd, 
				className,
				XPSysFontProperty.MenuFont);
		}

		public static Font GetMenuFont(IntPtr hwnd)
		{
			return GetThemeSysFont(hwnd, XPControlClasses.WINDOW_CLASS,
				XPSysFontProperty.MenuFont);
		}

		public static Font GetMenuFont()
		{
			return GetThemeSysFont(IntPtr.Zero, XPControlClasses.WINDOW_CLASS,
				XPSysFontProperty.MenuFont);
		}

		/// <summary>
		/// Same pattern, requesting StatusFont.
		/// </summary>
		public static Font GetStatusFont(IntPtr hwnd, String className)
		{
			return GetThemeSysFont(hwnd, className,
				XPSysFontProperty.StatusFont);
		}

		public static Font GetStatusFont(IntPtr hwnd)
		{
			return GetThemeSysFont(hwnd, XPControlClasses.WINDOW_CLASS,
				XPSysFontProperty.StatusFont);
		}

		public static Font GetStatusFont()
		{
			return GetThemeSysFont(IntPtr.Zero, XPControlClasses.WINDOW_CLASS,
				XPSysFontProperty.StatusFont);
		}

		/// <summary>
		/// Same pattern, requesting MessageBoxFont.
		/// </summary>
		public static Font GetMessageBoxFont(IntPtr hwnd, String className)
		{
			return GetThemeSysFont(hwnd, className,
				XPSysFontProperty.MessageBoxFont);
		}

		public static Font GetMessageBoxFont(IntPtr hwnd)
		{
			return GetThemeSysFont(hwnd, XPControlClasses.WINDOW_CLASS,
				XPSysFontProperty.MessageBoxFont);
		}

		public static Font GetMessageBoxFont()
		{
			return GetThemeSysFont(IntPtr.Zero, XPControlClasses.WINDOW_CLASS,
				XPSysFontProperty.MessageBoxFont);
		}

		/// <summary>
		/// Same pattern, requesting IconTitleFont.
		/// </summary>
		public static Font GetIconTitleFont(IntPtr hwnd, String className)
		{
			return GetThemeSysFont(hwnd, className,
				XPSysFontProperty.IconTitleFont);
		}

		public static Font GetIconTitleFont(IntPtr hwnd)
		{
			return GetThemeSysFont(hwnd, XPControlClasses.WINDOW_CLASS,
				XPSysFontProperty.IconTitleFont);
		}

		public static Font GetIconTitleFont()
		{
			return GetThemeSysFont(IntPtr.Zero, 
				XPControlClasses.WINDOW_CLASS,
				XPSysFontProperty.IconTitleFont);
		}

		/// <summary>
		/// Opens a theme for the class, reads the one system integer named by the constant below
		/// and closes the handle in finally. 0 means an exception occurred.
		/// </summary>
		internal static int GetThemeSysInt(IntPtr hwnd, String className)
		{
			IntPtr hTheme = IntPtr.Zero;
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				hTheme = OpenThemeData(hwnd, className);
				int retrurnValue = 0;
				// TMT_MINCOLORDEPTH
				UxThemeMethods.GetThemeSysInt(hTheme, 
					1301,
					out retrurnValue);
				return retrurnValue;
			}
			catch
			{
				return 0;
			}
			finally
			{
				CloseThemeData(hTheme);
			}
		}

		/// <summary>
		/// Exposes GetThemeSysInt under a name that describes the value it returns.
		/// </summary>
		public static int GetMinColorDepth(IntPtr hwnd, String className)
		{
			return GetThemeSysInt(hwnd, className);
		}

		public static int GetMinColorDepth(IntPtr hwnd)
		{
			return GetThemeSysInt(hwnd, 
				XPControlClasses.WINDOW_CLASS);
		}

		public static int GetMinColorDepth()
		{
			return GetThemeSysInt(IntPtr.Zero, 
				XPControlClasses.WINDOW_CLASS);
		}

		/// <summary>
		/// Reads one system size for the class, chosen by sizeProperty, and closes the handle in
		/// finally. 0 means an exception occurred.
		/// </summary>
		internal static int GetThemeSysSize(
			IntPtr hwnd, 
			String className, 
			XPSysSizeProperty sizeProperty)
		{
			IntPtr hTheme = IntPtr.Zero;
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				hTheme = OpenThemeData(hwnd, className);
				return UxThemeMethods.GetThemeSysSize(
					hTheme, 
					(int) sizeProperty);
			}
			catch
			{
				return 0;
			}
			finally
			{
				CloseThemeData(hTheme);
			}
		}

		/// <summary>
		/// Returns the sizing border width from the theme for className.
		/// </summary>
		public static int GetSizingBorderWidth(IntPtr hwnd, String className)
		{
			return GetThemeSysSize(hwnd, className, 
				XPSysSizeProperty.SizingBorderWidth);
		}

		public static int GetSizingBorderWidth(IntPtr hwnd)
		{
			return GetThemeSysSize(hwnd, 
				XPControlClasses.WINDOW_CLASS, 
				XPSysSizeProperty.SizingBorderWidth);
		}

		public static int GetSizingBorderWidth()
		{
			return GetThemeSysSize(IntPtr.Zero, 
				XPControlClasses.WINDOW_CLASS, 
				XPSysSizeProperty.SizingBorderWidth);
		}

		/// <summary>
		/// Makes two independent calls, each opening and closing its own theme handle, and combines
		/// them into one Size. If one call fails, that component is 0 while the other may still
		/// hold a real value.
		/// </summary>
		public static Size GetScrollBarSize(IntPtr hwnd, String className)
		{
			return new Size(
				GetThemeSysSize(hwnd, 
				className, 
				XPSysSizeProperty.ScrollBarWidth),
				GetThemeSysSize(hwnd, 
				className, 
				XPSysSizeProperty.ScrollBarHeight));
		}

		public static Size GetScrollBarSize(IntPtr hwnd)
		{
			return new Size(
				GetThemeSysSize(hwnd, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.ScrollBarWidth),
				GetThemeSysSize(hwnd, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.ScrollBarHeight));
		}

		public static Size GetScrollBarSize()
		{
			return new Size(
				GetThemeSysSize(IntPtr.Zero, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.ScrollBarWidth),
				GetThemeSysSize(IntPtr.Zero, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.ScrollBarHeight));
		}

		/// <summary>
		/// Same two-call pattern, pairing the caption bar width and height.
		/// </summary>
		public static Size GetCaptionBarSize(IntPtr hwnd, String className)
		{
			return new Size(
				GetThemeSysSize(hwnd, className, 
					XPSysSizeProperty.CaptionBarWidth),
				GetThemeSysSize(hwnd, className, 
					XPSysSizeProperty.CaptionBarHeight));
		}

		public static Size GetCaptionBarSize(IntPtr hwnd)
		{
			return new Size(
				GetThemeSysSize(hwnd, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.CaptionBarWidth),
				GetThemeSysSize(hwnd, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.CaptionBarHeight));
		}

		public static Size GetCaptionBarSize()
		{
			return new Size(
				GetThemeSysSize(IntPtr.Zero, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.CaptionBarWidth),
				GetThemeSysSize(IntPtr.Zero, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.CaptionBarHeight));
		}

		/// <summary>
		/// Same two-call pattern for the small caption bar.
		/// </summary>
		public static Size GetSmallCaptionBarSize(IntPtr hwnd, String className)
		{
			return new Size(
				GetThemeSysSize(hwnd, className, 
				XPSysSizeProperty.SmallCaptionBarWidth),
				GetThemeSysSize(hwnd, className, 
				XPSysSizeProperty.SmallCaptionBarHeight));
		}

		public static Size GetSmallCaptionBarSize(IntPtr hwnd)
		{
			return new Size(
				GetThemeSysSize(hwnd, XPControlClasses.WINDOW_CLASS, 
				XPSysSizeProperty.SmallCaptionBarWidth),
				GetThemeSysSize(hwnd, XPControlClasses.WINDOW_CLASS, 
				XPSysSizeProperty.SmallCaptionBarHeight));
		}

		public static Size GetSmallCaptionBarSize()
		{
			return new Size(
				GetThemeSysSize(IntPtr.Zero, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.SmallCaptionBarWidth),
				GetThemeSysSize(IntPtr.Zero, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.SmallCaptionBarHeight));
		}

		/// <summary>
		/// Same two-call pattern for the menu bar.
		/// </summary>
		public static Size GetMenuBarSize(IntPtr hwnd, String className)
		{
			return new Size(
				GetThemeSysSize(hwnd, className, 
					XPSysSizeProperty.MenuBarWidth),
				GetThemeSysSize(hwnd, className, 
					XPSysSizeProperty.MenuBarHeight));
		}

		public static Size GetMenuBarSize(IntPtr hwnd)
		{
			return new Size(
				GetThemeSysSize(hwnd, XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.MenuBarWidth),
				GetThemeSysSize(hwnd, XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.MenuBarHeight));
		}

		public static Size GetMenuBarSize()
		{
			return new Size(
				GetThemeSysSize(IntPtr.Zero, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.MenuBarWidth),
				GetThemeSysSize(IntPtr.Zero, 
					XPControlClasses.WINDOW_CLASS, 
					XPSysSizeProperty.MenuBarHeight));
		}

		/// <summary>
		/// Reads one system string for the class into a 100-character buffer and closes the handle
		/// in finally. An empty string means an exception occurred.
		/// </summary>
		internal static String GetThemeSysString(
			IntPtr hwnd, 
			String className, 
			XPSysStringProperty stringProperty)
		{
			IntPtr hTheme = IntPtr.Zero;
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				hTheme = OpenThemeData(hwnd, className);
				StringBuilder valueBuff = new StringBuilder(100);
				UxThemeMethods.GetThemeSysString(
					hTheme, 
					(int) stringProperty,
					valueBuff,
					valueBuff.Capacity);
				return valueBuff.ToString();
			}
			catch
			{
				return "";
			}
			finally
			{
				CloseThemeData(hTheme);
			}
		}

		/// <summary>
		/// Returns the theme's CssName system string.
		/// </summary>
		public static String GetCssName(IntPtr hwnd, String className)
		{
			return GetThemeSysString(hwnd, className, 
				XPSysStringProperty.CssName);
		}

		public static String GetCssName(IntPtr hwnd)
		{
			return GetThemeSysString(hwnd, 
				XPControlClasses.WINDOW_CLASS, 
				XPSysStringProperty.CssName);
		}

		public static String GetCssName()
		{
			return GetThemeSysString(IntPtr.Zero, 
				XPControlClasses.WINDOW_CLASS, 
				XPSysStringProperty.CssName);
		}

		/// <summary>
		/// Returns the theme's XmlName system string.
		/// </summary>
		public static String GetXmlName(IntPtr hwnd, String className)
		{
			return GetThemeSysString(hwnd, className, 
				XPSysStringProperty.XmlName);
		}

		public static String GetXmlName(IntPtr hwnd)
		{
			return GetThemeSysString(hwnd, 
				XPControlClasses.WINDOW_CLASS, 
				XPSysStringProperty.XmlName);
		}

		public static String GetXmlName()
		{
			return GetThemeSysString(IntPtr.Zero, 
				XPControlClasses.WINDOW_CLASS, 
				XPSysStringProperty.XmlName);
		}

		/// <summary>
		/// Measures text as the part would draw it inside rect and returns the bounding rectangle
		/// reported by the native call. A null text throws at text.Length after the HDC is taken,
		/// which returns Rectangle.Empty with the handle still released.
		/// </summary>
		internal static Rectangle GetThemeTextExtent(
			IntPtr hTheme,
			Graphics graphics, 
			int partId, 
			int stateId, 
			String text,
			int strFormatFlags,
			Rectangle rect)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT pxRect = new RECT(rect);
				pxRect.left   = points[0].X;
				pxRect.top    = points[0].Y;
				pxRect.right  = points[0].X + rect.Width;
				pxRect.bottom = points[0].Y + rect.Height;

				// get hdc
				hdc = graphics.GetHdc();
				RECT extentRect = new RECT();
				UxThemeMethods.GetThemeTextExtent(
					hTheme, 
					hdc, 
					partId, 
					stateId, 
					text, text.Length,
					strFormatFlags,
					ref pxRect,
					out extentRect);
				return extentRect.ToRectangle();
			}
			catch 
			{
				return Rectangle.Empty;
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// Returns the TEXTMETRIC of the part's themed font for this device context. A zero-filled
		/// structure means an exception occurred, so a TmHeight of 0 is the sign to look for.
		/// </summary>
		internal static TEXTMETRIC GetThemeTextMetrics(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId)
		{
			IntPtr hdc = IntPtr.Zero;

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				// No coordinate mapping is needed because no rectangle is involved, so the
				// Graphics state is not saved either.
				hdc = graphics.GetHdc();
				TEXTMETRIC tm = new TEXTMETRIC();
				UxThemeMethods.GetThemeTextMetrics(
					hTheme, 
					hdc, 
					partId, 
					stateId, 
					out tm);
				return tm;
			}
			catch 
			{
				return new TEXTMETRIC();
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
			}
		}

		/// <summary>
		/// Returns the theme handle the system has attached to the window, or zero. The handle is
		/// not opened here, so nothing in this method closes it.
		/// </summary>
		internal static IntPtr GetWindowTheme(IntPtr hWnd)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				return UxThemeMethods.GetWindowTheme(hWnd);
			}
			catch
			{
				return IntPtr.Zero;
			}
		}

		/// <summary>
		/// Tests whether point hits the part's background within rect, optionally limited to
		/// region. It returns the native result cast to XPHitTestBgReturnOpts, or NoWhere on any
		/// exception.
		/// </summary>
		internal static XPHitTestBgReturnOpts HitTestThemeBackground(
			IntPtr hTheme, 
			Graphics graphics, 
			int partId, 
			int stateId, 
			XPHitTestBgOpts opts,
			Rectangle rect,
			Region region,
			Point point)
		{
			IntPtr hdc = IntPtr.Zero;
			Drawing2D.GraphicsState state = graphics.Save();

			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();

				Point[] points = new Point[2];
				points[0] = rect.Location;
				graphics.TransformPoints(Drawing2D.CoordinateSpace.World,
					Drawing2D.CoordinateSpace.Device,
					points);

				RECT pxRect = new RECT(rect);
				pxRect.left   = points[0].X;
				pxRect.top    = points[0].Y;
				pxRect.right  = points[0].X + rect.Width;
				pxRect.bottom = points[0].Y + rect.Height;
				// GetHrgn needs the Graphics, so it must run before GetHdc locks it. A null region
				// passes a zero handle.
				IntPtr hRegion = (region == null) ? IntPtr.Zero : region.GetHrgn(graphics);

				// get hdc
				hdc = graphics.GetHdc();
				int returnVal = 0;
				UxThemeMethods.HitTestThemeBackground(
					hTheme, 
					hdc, 
					partId, 
					stateId, 
					(int)opts,
					ref pxRect,
					hRegion,
					point,
					out returnVal);
				// The handle from GetHrgn belongs to this method, so it is deleted once the native
				// call has finished with it.
				if (hRegion != IntPtr.Zero)
				{
					DeleteObject(hRegion);
				}
				return (XPHitTestBgReturnOpts) returnVal;
			}
			catch 
			{
				return XPHitTestBgReturnOpts.NoWhere;
			}
			finally
			{
				if (hdc != IntPtr.Zero)
				{
					graphics.ReleaseHdc(hdc);
				}
				graphics.Restore(state);
			}
		}

		/// <summary>
		/// Reports whether parts of the background let the parent show through. false also means
		/// the call threw.
		/// </summary>
		internal static bool IsThemeBackgroundPartiallyTransparent(
			IntPtr hTheme, 
			int partId, 
			int stateId)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				return UxThemeMethods.IsThemeBackgroundPartiallyTransparent(
					hTheme, 
					partId, 
					stateId);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Takes a window handle, not a theme handle. false also means the call threw.
		/// </summary>
		public static bool IsThemeDialogTextureEnabled(IntPtr hwnd)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				return UxThemeMethods.IsThemeDialogTextureEnabled(hwnd);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Tells whether the theme defines the part and state, so callers can choose a non-themed
		/// path. false also means the call threw.
		/// </summary>
		internal static bool IsThemePartDefined(
			IntPtr hTheme, 
			int partId, 
			int stateId)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				return UxThemeMethods.IsThemePartDefined(
					hTheme, 
					partId, 
					stateId);
			}
			catch
			{
				return false;
			}
		}


		/// <summary>
		/// Casts the XPAppProperties flags to int and swallows any failure, so the caller gets no
		/// confirmation.
		/// </summary>
		public static void SetThemeAppProperties(XPAppProperties appProp)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				UxThemeMethods.SetThemeAppProperties((int) appProp);
			}
			catch {}
		}


		/// <summary>
		/// Passes both strings through unchanged and swallows any failure.
		/// </summary>
		public static void SetWindowTheme(IntPtr hwnd, String appName, String className)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				UxThemeMethods.SetWindowTheme(hwnd, appName, className);
			}
			catch {}
		}

		/// <summary>
		/// Creates a native image list of width by height images with the given flags. It starts
		/// with room for one image and grows by one, and returns zero on failure. The list must
		/// later be freed with DestroyImageList.
		/// </summary>
		internal static IntPtr CreateImageList(
			int width, int height, uint flags)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				return UxThemeMethods.ImageList_Create(width, 
					height, 
					flags, 
					1, 1);
			}
			catch
			{
				return IntPtr.Zero;
			}
		}

		internal static int AddToImageList(IntPtr imgHandle, IntPtr hBitmap)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				// No mask bitmap is supplied; the result is the new image index, or -1 on failure.
				// The list keeps its own copy, so the bitmap handed in is deleted here.
				int index = UxThemeMethods.ImageList_Add(imgHandle, hBitmap, IntPtr.Zero);
				// If ImageList_Add throws, this delete is skipped and the catch returns -1 without
				// freeing the bitmap.
				DeleteObject(hBitmap);
				// An exception also yields -1, so -1 is the only failure value callers need to
				// test.
				return index;
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Frees a list from CreateImageList. Afterwards the handle must not be passed to
		/// DrawThemeIcon or AddToImageList.
		/// </summary>
		internal static void DestroyImageList(IntPtr imgHandle)
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				UxThemeMethods.ImageList_Destroy(imgHandle);
			}
			catch {}
		}

		/// <summary>
		/// Returns the desktop window handle, or zero if the call throws.
		/// </summary>
		internal static IntPtr GetDesktopWindow()
		{
			try
			{
				SecurityPermission thisPermission = new SecurityPermission(PermissionState.Unrestricted);
				thisPermission.Assert();
				return UxThemeMethods.GetDesktopWindow();
			}
			catch
			{
				return IntPtr.Zero;
			}
		
		}

	}
}
