// The theme part, state and property identifiers that the XP appearance classes pass to uxtheme.dll.
// Values are those of the Windows SDK headers uxtheme.h, vssym32.h (tmschema.h), winuser.h and commctrl.h.
using System;
using System.Runtime.InteropServices;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal partial class XPThemes
	{
		// TMT_* colour property ids (XPAppearanceColors.XPPartColors)
		internal const int TMT_BORDERCOLOR = 3801, TMT_FILLCOLOR = 3802, TMT_TEXTCOLOR = 3803,
			TMT_EDGELIGHTCOLOR = 3804, TMT_EDGEHIGHLIGHTCOLOR = 3805, TMT_EDGESHADOWCOLOR = 3806,
			TMT_EDGEDKSHADOWCOLOR = 3807, TMT_EDGEFILLCOLOR = 3808, TMT_TRANSPARENTCOLOR = 3809,
			TMT_GRADIENTCOLOR1 = 3810, TMT_GRADIENTCOLOR2 = 3811, TMT_GRADIENTCOLOR3 = 3812,
			TMT_GRADIENTCOLOR4 = 3813, TMT_GRADIENTCOLOR5 = 3814, TMT_SHADOWCOLOR = 3815,
			TMT_GLOWCOLOR = 3816, TMT_TEXTBORDERCOLOR = 3817, TMT_TEXTSHADOWCOLOR = 3818,
			TMT_GLYPHTEXTCOLOR = 3819, TMT_GLYPHTRANSPARENTCOLOR = 3820, TMT_FILLCOLORHINT = 3821,
			TMT_BORDERCOLORHINT = 3822, TMT_ACCENTCOLORHINT = 3823;

		/// <summary>
		/// Same value as XPButtonParts.BP_CHECKBOX.
		/// </summary>
		internal const int BP_CHECKBOX = 3;
		/// <summary>
		/// Same value as XPConsts.ILC_COLOR32.
		/// </summary>
		internal const uint ILC_COLOR32 = 0x0020;
	}

	internal class XPConsts
	{
		internal const uint ILC_COLOR32 = 0x0020;
	}

	internal class XPControlParts
	{
		internal const int SPIN_UP = 1;       // SPNP_UP
		internal const int RADIO_BUTTON = 2;  // BP_RADIOBUTTON
	}

	/// <summary>
	/// Sequential layout keeps the fields in their declared order, so the struct lines up with its
	/// native counterpart.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct INTLIST
	{
		public int iValueCount;
		/// <summary>
		/// ByValArray marshals the array inline as exactly 402 ints after the count, so an array
		/// passed in must have 402 elements or marshalling throws.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 402)]
		public int[] iValues;
	}

	internal enum XPSizeType { Minimum = 0, TrueSize = 1, Draw = 2 }

	/// <summary>
	/// Each option is a single bit, combined with |; None is 0.
	/// </summary>
	[Flags]
	internal enum XPDrawBgOpts
	{
		None = 0, ClipRect = 0x1, DrawSolid = 0x2, OmitBorder = 0x4, OmitContent = 0x8,
		ComputingRegion = 0x10, MirrorDC = 0x20, NoMirror = 0x40
	}

	[Flags]
	internal enum XPEdges : uint
	{
		/// <summary>
		/// Each combined edge is one outer bit plus one inner bit: Raised 0x5 =
		/// RaisedOuter|RaisedInner, Etched 0x6 = SunkenOuter|RaisedInner, Bump 0x9 =
		/// RaisedOuter|SunkenInner, Sunken 0xA = SunkenOuter|SunkenInner.
		/// </summary>
		RaisedOuter = 0x1, SunkenOuter = 0x2, RaisedInner = 0x4, SunkenInner = 0x8,
		Raised = 0x5, Etched = 0x6, Bump = 0x9, Sunken = 0xA
	}

	[Flags]
	internal enum XPEdgeFlags : uint
	{
		/// <summary>
		/// Rect 0xF is Left|Top|Right|Bottom. Diagonal and the values from Middle on are bits above
		/// the side bits, so they can be added to any side combination.
		/// </summary>
		Left = 0x1, Top = 0x2, Right = 0x4, Bottom = 0x8, Rect = 0xF, Diagonal = 0x10,
		Middle = 0x800, Soft = 0x1000, Adjust = 0x2000, Flat = 0x4000, Mono = 0x8000
	}

	[Flags]
	internal enum XPHitTestBgOpts
	{
		/// <summary>
		/// ResizingBorder 0xF0 is the four resizing sides together. BackgroundSeg is 0, so it is
		/// the value when no option is set and cannot be tested as a bit.
		/// </summary>
		BackgroundSeg = 0x0, FixedBorder = 0x2, Caption = 0x4, ResizingBorderLeft = 0x10,
		ResizingBorderTop = 0x20, ResizingBorderRight = 0x40, ResizingBorderBottom = 0x80,
		ResizingBorder = 0xF0, SizingTemplate = 0x100, SystemSizingMargins = 0x200
	}

	internal enum XPHitTestBgReturnOpts
	{
		/// <summary>
		/// Not flags: a hit-test result is exactly one of these codes, so compare with == rather
		/// than testing bits.
		/// </summary>
		NoWhere = 0, Client = 1, Caption = 2, Left = 10, Right = 11, Top = 12, TopLeft = 13,
		TopRight = 14, Bottom = 15, BottomLeft = 16, BottomRight = 17
	}

	internal enum XPPropertyOrigin { State = 0, Part = 1, Class = 2, Global = 3, NotFound = 4 }

	[Flags]
	internal enum XPAppProperties { None = 0, AllowNonClient = 0x1, AllowControls = 0x2, AllowWebContent = 0x4 }

	/// <summary>
	/// EnableTab 0x6 is Enable|UseTabTexture; Disable 0x1 is a bit of its own.
	/// </summary>
	[Flags]
	internal enum XPDialogTexture { Disable = 0x1, Enable = 0x2, UseTabTexture = 0x4, EnableTab = 0x6 }

	internal enum XPBoolProperty
	{
		/// <summary>
		/// Each property family keeps its own block of ids (bool 2201…, int 2401…, filename 3001…,
		/// string 3201, point 3401…, margins 3601…, enum 4001…), so no id is shared between
		/// families.
		/// </summary>
		Transparent = 2201, AutoSize = 2202, BorderOnly = 2203, Composited = 2204, BackgroundFill = 2205,
		GlyphTransparent = 2206, GlyphOnly = 2207, AlwaysShowSizingBar = 2208, MirrorImage = 2209,
		UniformSizing = 2210, IntegralSizing = 2211, SourceGrow = 2212, SourceShrink = 2213
	}

	internal enum XPIntProperty
	{
		ImageCount = 2401, AlphaLevel = 2402, BorderSize = 2403, RoundCornerWidth = 2404, RoundCornerHeight = 2405,
		GradientRatio1 = 2406, GradientRatio2 = 2407, GradientRatio3 = 2408, GradientRatio4 = 2409, GradientRatio5 = 2410,
		ProgressChunkSize = 2411, ProgressSpaceSize = 2412, Saturation = 2413, TextBorderSize = 2414,
		AlphaThreshold = 2415, Width = 2416, Height = 2417, GlyphIndex = 2418, TrueSizeStretchMark = 2419,
		MinDpi1 = 2420, MinDpi2 = 2421, MinDpi3 = 2422, MinDpi4 = 2423, MinDpi5 = 2424
	}

	internal enum XPEnumProperty
	{
		BackgroundType = 4001, BorderType = 4002, FillType = 4003, SizingType = 4004, HAlign = 4005,
		ContentAlignment = 4006, VAlign = 4007, OffsetType = 4008, IconEffect = 4009, TextShadowType = 4010,
		ImageLayout = 4011, GlyphType = 4012, ImageSelectType = 4013, GlyphFontSizingType = 4014,
		TrueSizeScalingType = 4015
	}

	internal enum XPFilenameProperty
	{
		ImageFile = 3001, ImageFile1 = 3002, ImageFile2 = 3003, ImageFile3 = 3004, ImageFile4 = 3005,
		ImageFile5 = 3006, StockImageFile = 3007, GlyphImageFile = 3008
	}

	internal enum XPPointProperty
	{
		Offset = 3401, TextShadowOffset = 3402, MinSize = 3403, MinSize1 = 3404, MinSize2 = 3405,
		MinSize3 = 3406, MinSize4 = 3407, MinSize5 = 3408, NormalSize = 3409
	}

	internal enum XPMarginsProperty { SizingMargins = 3601, ContentMargins = 3602, CaptionMargins = 3603 }

	internal enum XPStringProperty { TMT_TEXT = 3201 }

	internal enum XPFontProperty { TMT_FONT = 210 }

	internal enum XPSysFontProperty
	{
		/// <summary>
		/// The system-metric ids use lower blocks of their own: fonts 801…, bool 1001, sizes 1201…
		/// and strings 1401….
		/// </summary>
		CaptionFont = 801, SmallCaptionFont = 802, MenuFont = 803, StatusFont = 804, MessageBoxFont = 805, IconTitleFont = 806
	}

	internal enum XPSysBoolProperty { FlatMenus = 1001 }

	internal enum XPSysSizeProperty
	{
		SizingBorderWidth = 1201, ScrollBarWidth = 1202, ScrollBarHeight = 1203, CaptionBarWidth = 1204,
		CaptionBarHeight = 1205, SmallCaptionBarWidth = 1206, SmallCaptionBarHeight = 1207,
		MenuBarWidth = 1208, MenuBarHeight = 1209
	}

	internal enum XPSysStringProperty { CssName = 1401, XmlName = 1402 }

	/// <summary>
	/// These value enums are not flags: each starts at 0 and names exactly one choice, so values
	/// must not be combined.
	/// </summary>
	internal enum XPBackgroundType { ImageFile = 0, BorderFill = 1, None = 2 }
	internal enum XPBorderType { Rect = 0, RoundRect = 1, Ellipse = 2 }
	internal enum XPFillType { Solid = 0, VertGradient = 1, HorzGradient = 2, RadialGradient = 3, TileImage = 4 }
	internal enum XPSizingType { TrueSize = 0, Stretch = 1, Tile = 2 }
	internal enum XPHAlign { Left = 0, Center = 1, Right = 2 }
	internal enum XPContentAlignment { Left = 0, Center = 1, Right = 2 }
	internal enum XPOffsetType
	{
		TopLeft = 0, TopRight = 1, TopMiddle = 2, BottomLeft = 3, BottomRight = 4, BottomMiddle = 5,
		MiddleLeft = 6, MiddleRight = 7, LeftOfCaption = 8, RightOfCaption = 9, LeftOfLastButton = 10,
		RightOfLastButton = 11, AboveLastButton = 12, BelowLastButton = 13
	}
	internal enum XPIconEffect { None = 0, Glow = 1, Shadow = 2, Pulse = 3, Alpha = 4 }
	internal enum XPTextShadowType { None = 0, Single = 1, Continuous = 2 }
	internal enum XPGlyphType { None = 0, ImageGlyph = 1, FontGlyph = 2 }
	internal enum XPImageSelectType { None = 0, Size = 1, Dpi = 2 }
	internal enum XPGlyphFontSizingType { None = 0, Size = 1, Dpi = 2 }
	internal enum XPImageLayout { Vertical = 0, Horizontal = 1 }

	// DT_* text format flags, split by the XPStringFormat setting they belong to.
	[Flags]
	internal enum XPStringAlignment { Left = 0x0, Top = 0x0, Center = 0x1, Right = 0x2, VCenter = 0x4, Bottom = 0x8 }
	/// <summary>
	/// Not flags: left-to-right is the absence of any bit, and only RightToLeft adds one.
	/// </summary>
	internal enum XPStringDirection { LeftToRight = 0x0, RightToLeft = 0x20000 }
	/// <summary>
	/// Show is 0, so prefixes are processed when no value is set. None draws '&amp;' literally, and
	/// Hide processes the prefix without underlining it.
	/// </summary>
	internal enum XPHotkeyPrefix { Show = 0x0, None = 0x800, Hide = 0x100000 }
	/// <summary>
	/// Every trimming value is its own bit, and None is 0.
	/// </summary>
	[Flags]
	internal enum XPStringTrimming { None = 0x0, WordBreak = 0x10, PathEllipsis = 0x4000, EndEllipsis = 0x8000, WordEllipsis = 0x40000 }
	[Flags]
	internal enum XPStringFormatFlags
	{
		/// <summary>
		/// CalcRect makes DrawText measure the text and return its rectangle without drawing.
		/// SingleLine is required for XPStringAlignment.VCenter and Bottom to have any effect in
		/// DrawText.
		/// </summary>
		None = 0x0, SingleLine = 0x20, ExpandTabs = 0x40, TabStop = 0x80, NoClip = 0x100,
		ExternalLeading = 0x200, CalcRect = 0x400, EditControl = 0x2000
	}

	// Part ids
	internal enum XPButtonParts { BP_PUSHBUTTON = 1, BP_RADIOBUTTON = 2, BP_CHECKBOX = 3, BP_GROUPBOX = 4, BP_USERBUTTON = 5 }
	/// <summary>
	/// SPIN_UP here and XPControlParts.SPIN_UP are both 1.
	/// </summary>
	internal enum XPSpinParts { SPIN_UP = 1, SPIN_DOWN = 2, SPIN_UPHORZ = 3, SPIN_DOWNHORZ = 4 }
	internal enum XPToolBarParts
	{
		TP_BUTTON = 1, TP_DROPDOWNBUTTON = 2, TP_SPLITBUTTON = 3, TP_SPLITBUTTONDROPDOWN = 4,
		TP_SEPARATOR = 5, TP_SEPARATORVERT = 6
	}
	/// <summary>
	/// Same names and values as XPToolBarParts, member for member, so a value converts between the
	/// two by a cast.
	/// </summary>
	internal enum XPTOOLBARPARTS
	{
		TP_BUTTON = 1, TP_DROPDOWNBUTTON = 2, TP_SPLITBUTTON = 3, TP_SPLITBUTTONDROPDOWN = 4,
		TP_SEPARATOR = 5, TP_SEPARATORVERT = 6
	}

	// State ids
	internal enum XPButtonStates { Normal = 1, Hot = 2, Pressed = 3, Disabled = 4, Defaulted = 5 }
	/// <summary>
	/// State ids start at 1. There are four states per check value: id = group × 4 + (Normal 1, Hot
	/// 2, Pressed 3, Disabled 4), with Unchecked, Checked and Mixed as groups 0 to 2. So CheckedHot
	/// = 1 × 4 + 2 = 6.
	/// </summary>
	internal enum XPCheckBoxStates
	{
		UncheckedNormal = 1, UncheckedHot = 2, UncheckedPressed = 3, UncheckedDisabled = 4,
		CheckedNormal = 5, CheckedHot = 6, CheckedPressed = 7, CheckedDisabled = 8,
		MixedNormal = 9, MixedHot = 10, MixedPressed = 11, MixedDisabled = 12
	}
	internal enum XPRadioButtonStates
	{
		/// <summary>
		/// Same numbering as the first eight check-box states; radio buttons have no mixed group.
		/// </summary>
		UncheckedNormal = 1, UncheckedHot = 2, UncheckedPressed = 3, UncheckedDisabled = 4,
		CheckedNormal = 5, CheckedHot = 6, CheckedPressed = 7, CheckedDisabled = 8
	}
	internal enum XPDropDownButtonStates { Normal = 1, Hot = 2, Pressed = 3, Disabled = 4 }
	internal enum XPSpinUpStates { Normal = 1, Hot = 2, Pressed = 3, Disabled = 4 }
	internal enum XPSpinDownStates { Normal = 1, Hot = 2, Pressed = 3, Disabled = 4 }
	/// <summary>
	/// Toolbar buttons add Checked 5 and HotChecked 6 after the four common states; both
	/// split-button enums use the same values.
	/// </summary>
	internal enum XPToolBarButtonStates { Normal = 1, Hot = 2, Pressed = 3, Disabled = 4, Checked = 5, HotChecked = 6 }
	internal enum XPToolBarSplitButtonStates { Normal = 1, Hot = 2, Pressed = 3, Disabled = 4, Checked = 5, HotChecked = 6 }
	internal enum XPToolBarSplitButtonDropDownStates { Normal = 1, Hot = 2, Pressed = 3, Disabled = 4, Checked = 5, HotChecked = 6 }
}
