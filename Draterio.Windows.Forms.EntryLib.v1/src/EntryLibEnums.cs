namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>How an ELEntryBox checks what is typed.</summary>
	public enum ValidationTypes
	{
		String,
		Numeric,
		Mask,
		DateTime
	}

	/// <summary>Which empty value an entry may hold.</summary>
	public enum NullTypes
	{
		NoNulls,
		AllowNull,
		AllowDBNull
	}

	/// <summary>The .NET numeric type that a numeric entry holds.</summary>
	public enum NumericTypes
	{
		Byte,
		SByte,
		Int16,
		UInt16,
		Int32,
		UInt32,
		Int64,
		UInt64,
		Single,
		Double,
		Decimal
	}

	public enum NumericFormatTypes
	{
		General,
		Numeric,
		Currency,
		Percent
	}

	/// <summary>Where the currency or percent symbol stands.</summary>
	public enum SymbolAlignment
	{
		BeforeValue,
		AfterValue
	}

	/// <summary>The clipboard action that a ValidateText event checks.</summary>
	public enum TextBoxDataActions
	{
		None,
		Paste,
		Copy,
		Cut
	}

	public enum ListBoxTypes
	{
		Standard,
		Checked
	}

	/// <summary>Which items an IndexCollection lists.</summary>
	internal enum CollectionKind
	{
		Normal,
		Selected,
		Checked
	}

	/// <summary>How dates are picked on the calendar.</summary>
	public enum SelectionStyles
	{
		Single,
		Range,
		Free
	}

	public enum TabVisualStyles
	{
		Standard,
		Office2003
	}

	public enum TabCaptionBorderStyles
	{
		Round,
		Chamfer,
		Office2003
	}

	public enum TabBorderTypes
	{
		Solid,
		Dash,
		Dot
	}
}
