/*
 * Managed mirrors of native layouts for sizes, rectangles, margins, background-drawing options,
 * logical fonts and text metrics. Each is declared with sequential layout so its fields marshal in
 * declaration order, and several convert to and from the matching System.Drawing types.
 * XPTextMetric wraps a filled TEXTMETRIC and exposes its fields as read-only properties. It widens
 * the integer fields to long and turns the byte flags into bools.
 */
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Printing;

namespace Draterio.Windows.Forms.EntryLib.v1 
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct SIZE
	{
        internal int width;
        internal int height;
        internal SIZE(int width, int height) 
		{
            this.width = width;
            this.height = height;
        }
        /// <summary>
        /// Copies Width and Height field for field, so SIZE(Size) followed by ToSize gives back an
        /// equal Size.
        /// </summary>
        internal SIZE(Size size) 
		{
            width = size.Width;
            height = size.Height;
        }
        internal Size ToSize() 
		{
            return new Size(width, height);
        }
    }
    /// <summary>
    /// Stores the four edges rather than an origin and a size, so width and height have to be
    /// derived when converting.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT 
	{
        internal int left;
        internal int top;
        internal int right;
        internal int bottom;
        internal RECT(int left, int top, int right, int bottom) 
		{
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
        /// <summary>
        /// Rectangle.Right is Left plus Width and Bottom is Top plus Height, so the stored right
        /// and bottom edges lie just outside the last covered pixel.
        /// </summary>
        internal RECT(Rectangle rect) 
		{
            left = rect.Left;
            top = rect.Top;
            right = rect.Right;
            bottom = rect.Bottom;
        }
        /// <summary>
        /// Subtracts edges to get the size back; for example, RECT(10, 20, 50, 80) yields a
        /// Rectangle at (10, 20) with width 40 and height 60.
        /// </summary>
        internal Rectangle ToRectangle() 
		{
            return new Rectangle(left, top, right - left, bottom - top);
        }
    }
    /// <summary>
    /// The fields are ordered left, right, top, bottom, which is also the parameter order of the
    /// Margins constructor, so ToMargins passes them through by position.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct MARGINS 
	{
        internal int cxLeftWidth;
        internal int cxRightWidth;
        internal int cyTopHeight;
        internal int cyBottomHeight;
        internal Margins ToMargins()
		{
            return new Margins(cxLeftWidth, cxRightWidth, cyTopHeight, cyBottomHeight);
        }
    }
    [StructLayout(LayoutKind.Sequential)]
    internal struct DTBGOPTS 
	{
        internal int dwSize;
        internal int dwFlags;
        internal RECT rcClip;
        /// <summary>
        /// Stores size, flags and clip exactly as given; the constructor computes none of them, so
        /// the caller supplies the size value.
        /// </summary>
        public DTBGOPTS(int size, int flags, RECT clip) 
		{
            dwSize = size;
            dwFlags = flags;
            rcClip = clip;
        }
    }
    /// <summary>
    /// CharSet.Ansi makes the face name marshal as single-byte characters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
    internal struct LOGFONT
	{
        /// <summary>
        /// C# int is 32 bits, so each of these fields takes four bytes when marshalled.
        /// </summary>
        internal int lfHeight;
        internal int lfWidth;
        internal int lfEscapement;
        internal int lfOrientation;
        internal int lfWeight;
        internal byte lfItalic;
        internal byte lfUnderline;
        internal byte lfStrikeOut;
        internal byte lfCharSet;
        internal byte lfOutPrecision;
        internal byte lfClipPrecision;
        internal byte lfQuality;
        internal byte lfPitchAndFamily;
        /// <summary>
        /// ByValTStr with SizeConst 32 marshals the name as an inline fixed buffer that includes
        /// the terminating null, so a longer name is truncated to fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
        internal string lfFaceName;
        /// <summary>
        /// Passes this struct to Font.FromLogFont, which builds a GDI+ Font from the logical font
        /// fields.
        /// </summary>
        internal Font ToFont() 
		{
            return Font.FromLogFont(this);
        }
    }
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
    internal struct TEXTMETRIC
	{
        /// <summary>
        /// These fields are 32-bit in C#, so each occupies four bytes in the marshalled layout.
        /// </summary>
        public int tmHeight;
        public int tmAscent;
        public int tmDescent;
        public int tmInternalLeading;
        public int tmExternalLeading;
        public int tmAveCharWidth;
        public int tmMaxCharWidth;
        public int tmWeight;
        public int tmOverhang;
        public int tmDigitizedAspectX;
        public int tmDigitizedAspectY;
        /// <summary>
        /// Because the struct is marked CharSet.Ansi, each char field marshals as one byte, not
        /// two.
        /// </summary>
        public char tmFirstChar;
        public char tmLastChar;
        public char tmDefaultChar;
        public char tmBreakChar;
        public byte tmItalic;
        public byte tmUnderlined;
        public byte tmStruckOut;
        public byte tmPitchAndFamily;
        public byte  tmCharSet;
    }
    /// <summary>
    /// Holds a copy of the TEXTMETRIC passed to the constructor, and no property writes to it.
    /// </summary>
    internal struct XPTextMetric
	{
        private TEXTMETRIC textMetric;
        internal XPTextMetric(TEXTMETRIC textMetric) 
		{
            this.textMetric = textMetric;
        }
        /// <summary>
        /// Widens the 32-bit metric to long; the value itself is unchanged.
        /// </summary>
        public long Height 
		{
            get {return textMetric.tmHeight;}
        }
        public long Ascent 
		{
            get {return textMetric.tmAscent;}
        }
        public long Descent 
		{
            get {return textMetric.tmDescent;}
        }
        public long InternalLeading 
		{
            get {return textMetric.tmInternalLeading;}
        }
        public long ExternalLeading 
		{
            get {return textMetric.tmExternalLeading;}
        }
        public long AveCharWidth 
		{
            get {return textMetric.tmAveCharWidth;}
        }
        public long MaxCharWidth 
		{
            get {return textMetric.tmMaxCharWidth;}
        }
        public long Weight 
		{
            get {return textMetric.tmWeight;}
        }
        public long Overhang 
		{
            get {return textMetric.tmOverhang;}
        }
        public long DigitizedAspectX 
		{
            get {return textMetric.tmDigitizedAspectX;}
        }
        public long DigitizedAspectY 
		{
            get {return textMetric.tmDigitizedAspectY;}
        }
        public char FirstChar 
		{
            get {return textMetric.tmFirstChar;}
        }
        public char LastChar 
		{
            get {return textMetric.tmLastChar;}
        }
        public char DefaultChar 
		{
            get {return textMetric.tmDefaultChar;}
        }
        public char BreakChar 
		{
            get {return textMetric.tmBreakChar;}
        }
        /// <summary>
        /// Any nonzero byte counts as set, so a tmItalic of 1 or of 255 both give true and only 0
        /// gives false.
        /// </summary>
        public bool Italic 
		{
            get 
			{
                if(textMetric.tmItalic==0) 
				{
                    return false;
                }
				else 
				{
                    return true;
                }
            }
        }
        public bool Underlined 
		{
            get 
			{
                if(textMetric.tmUnderlined==0) 
				{
                    return false;
                }
				else 
				{
                    return true;
                }
            }
        }
        public bool StruckOut 
		{
            get
			{
                if(textMetric.tmStruckOut==0) 
				{
                    return false;
                }
				else 
				{
                    return true;
                }
            }
        }
        /// <summary>
        /// Returned as the raw byte with no decoding; unlike the flag properties, it is not
        /// converted to bool.
        /// </summary>
        public byte PitchAndFamily 
		{
            get {return textMetric.tmPitchAndFamily;}
        }
        public byte  CharSet 
		{
            get {return textMetric.tmCharSet;}
        }
    }
}
