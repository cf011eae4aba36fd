/*
 * Declares static P/Invoke entry points into uxtheme.dll for reading and drawing visual-style
 * parts, plus three comctl32.dll image-list calls and user32's GetDesktopWindow. A typical call
 * sequence opens a theme handle with OpenThemeData for a window and class list. That handle is
 * then passed as hTheme to the Draw and Get functions, together with a part id and state id, and
 * released with CloseThemeData. Most entry points are declared void, so callers get no status code
 * back and learn results only through ref and out parameters. Structures passed by ref or out,
 * such as RECT, MARGINS and LOGFONT, must keep the native field layout for the marshaller to fill
 * them correctly.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Printing;

namespace Draterio.Windows.Forms.EntryLib.v1 
{
    /// <summary>
    /// A holder class with only static extern members. It is internal, so only this assembly can
    /// call the native functions directly.
    /// </summary>
    internal class UxThemeMethods
    { 
        /// <summary>
        /// OpenThemeData returns a theme handle, or IntPtr.Zero when no theme data matches the
        /// class list. Each non-zero handle should later be released through CloseThemeData.
        /// Callers that use the handle without checking it pass a null theme to every later call.
        /// </summary>
        [DllImport("uxtheme.dll")]
        internal static extern IntPtr OpenThemeData(IntPtr hwnd, [MarshalAs(UnmanagedType.LPTStr)]string pszClassList);
        
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void CloseThemeData(IntPtr hTheme);

        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, ref RECT pClipRect);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void DrawThemeBackgroundEx(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, ref DTBGOPTS pOptions);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void DrawThemeEdge(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pDestRect, uint uEdge, uint uFlags, out RECT pContentRect);
 
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void DrawThemeIcon(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pRect, IntPtr himl, int iImageIndex);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void DrawThemeText(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, [MarshalAs(UnmanagedType.LPTStr)]string pszText, int characterCount, int dwTextFlags, Int32 dwTextFlags2, ref RECT pRect);

        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void DrawThemeParentBackground(IntPtr hwnd, IntPtr hdc, ref RECT prc);

        //======================================================================
        [DllImport("uxtheme.dll")]internal static extern void EnableThemeDialogTexture(IntPtr hwnd, Int32 dwFlags);
 
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void EnableTheming(bool fEnable);
  
        //======================================================================
        [DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
        internal static extern void GetCurrentThemeName(System.Text.StringBuilder pszThemeFileName, int dwMaxNameChars, System.Text.StringBuilder pszColorBuff, int cchMaxColorChars, System.Text.StringBuilder pszSizeBuff, int cchMaxSizeChars);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern int GetThemeAppProperties();
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref RECT pBoundingRect, out RECT pContentRect);

        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeBackgroundExtent(IntPtr hTheme, IntPtr hdc, Int32 iPartId, Int32 iStateId, ref RECT pBoundingRect, out RECT pContentRect);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeBackgroundRegion(IntPtr hTheme, IntPtr hdc, int iPartId, Int32 iStateId, ref RECT pRect, out IntPtr pRegion);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeBool(IntPtr hTheme, Int32 iPartId, Int32 iStateId, Int32 iPropId, [MarshalAs(UnmanagedType.Bool)]out Boolean pfVal);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeColor(IntPtr hTheme, Int32 iPartId, Int32 iStateId, Int32 propertyType, out Int32 colorRef);
  
        //======================================================================
        [DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
        internal static extern void GetThemeDocumentationProperty([MarshalAs(UnmanagedType.LPWStr)]String pszThemeName, [MarshalAs(UnmanagedType.LPWStr)]String pszPropertyName, StringBuilder pszValueBuff, Int32 cchMaxValChars);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeEnumValue(IntPtr hTheme, Int32 iPartId, Int32 iStateId, Int32 iPropId, out Int32 piVal);

        //======================================================================
        [DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
        internal static extern void GetThemeFilename(IntPtr hTheme, Int32 iPartId, Int32 iStateId, Int32 iPropId, System.Text.StringBuilder pszThemeFilename, Int32 cchMaxBuffChars);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeFont(IntPtr hTheme, IntPtr hdc, Int32 iPartId, Int32 iStateId, Int32 iPropId, ref LOGFONT pFont);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeInt(IntPtr hTheme, Int32 iPartId, Int32 iStateId, Int32 iPropId, out Int32 piVal);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeIntList(IntPtr hTheme, Int32 iPartId, Int32 iStateId, Int32 iPropId, out INTLIST pIntList);

        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeMargins(IntPtr hTheme, IntPtr hdc, Int32 iPartId, Int32 iStateId, Int32 iPropId, ref RECT prc, out MARGINS pMargins);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeMetric(IntPtr hTheme, IntPtr hdc, Int32 iPartId, Int32 iStateId, Int32 iPropId, out Int32 piVal);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemePartSize(IntPtr hTheme, IntPtr hdc, Int32 iPartId, Int32 iStateId, ref RECT prc, XPSizeType eSize, out SIZE psz);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemePosition(IntPtr hTheme, Int32 iPartId, Int32 iStateId, Int32 iPropId, out Point pPoint);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemePropertyOrigin(IntPtr hTheme, Int32 iPartId, Int32 iStateId, Int32 iPropId, out XPPropertyOrigin pOrigin);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeRect(IntPtr hTheme, Int32 iPartId, Int32 iStateId, Int32 iPropId, out RECT pRect);
  
        //======================================================================
        [DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
        internal static extern void GetThemeString(IntPtr hTheme, Int32 iPartId, Int32 iStateId, Int32 iPropId, System.Text.StringBuilder pszBuff, Int32 cchMaxBuffChars);

        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern bool GetThemeSysBool(IntPtr hTheme, Int32 iBoolID);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern int GetThemeSysColor(IntPtr hTheme, int iColorID);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern IntPtr GetThemeSysColorBrush(IntPtr hTheme, int iColorID);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeSysFont(IntPtr hTheme, Int32 iFontID, out LOGFONT plf);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeSysInt(IntPtr hTheme, Int32 iIntID, out Int32 piValue);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern int GetThemeSysSize(IntPtr hTheme, Int32 iSizeID);
  
        //======================================================================
        [DllImport("uxtheme.dll", CharSet = CharSet.Auto)]
        internal static extern void GetThemeSysString(IntPtr hTheme, Int32 iStringID, System.Text.StringBuilder pszStringBuff, Int32 cchMaxStringChars);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeTextExtent(IntPtr hTheme, IntPtr hdc, int iPartId, Int32 iStateId, [MarshalAs(UnmanagedType.LPWStr)]String pszText, Int32 iCharCount, Int32 dwTextFlags, ref RECT pBoundingRect, out RECT pExtentRect);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void GetThemeTextMetrics(IntPtr hTheme, IntPtr hdc, Int32 iPartId, Int32 iStateId, out TEXTMETRIC ptm);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern IntPtr GetWindowTheme(IntPtr hWnd);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void HitTestThemeBackground(IntPtr hTheme, IntPtr hdc, Int32 iPartId, Int32 iStateId, Int32 dwOptions, ref RECT pRect, IntPtr hrgn, Point ptTest, out Int32 pwHitTestCode);

        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern bool IsAppThemed();
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern bool IsThemeActive();

        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern bool IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, Int32 iPartId, Int32 iStateId);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern bool IsThemeDialogTextureEnabled(IntPtr hwnd);
   
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern bool IsThemePartDefined(IntPtr hTheme, Int32 iPartId, Int32 iStateId);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void SetThemeAppProperties(Int32 dwFlags);
  
        //======================================================================
        [DllImport("uxtheme.dll")]
        internal static extern void SetWindowTheme(IntPtr hwnd, [MarshalAs(UnmanagedType.LPTStr)]string pszSubAppName, [MarshalAs(UnmanagedType.LPTStr)]string pszSubIdList);

        //======================================================================
        [DllImport("comctl32.dll")]
        internal static extern Int32 ImageList_Add(IntPtr himl, IntPtr hbmImage, IntPtr hbmMask);
  
        //======================================================================
        [DllImport("comctl32.dll")]
        internal static extern IntPtr ImageList_Create(int cx, int cy, uint flags, int cInitial, int cGrow);
  
        //======================================================================
        [DllImport("comctl32.dll")]
        internal static extern bool ImageList_Destroy(IntPtr himl);
  
        //======================================================================
        [DllImport("user32.dll")]
        internal static extern IntPtr GetDesktopWindow();
        /// <summary>
        /// The private constructor prevents instances, since every member is static.
        /// </summary>
        private UxThemeMethods() { }
    }//=========== End of Class ==============================================================
}//=============== End of Namespace = ========================================================
