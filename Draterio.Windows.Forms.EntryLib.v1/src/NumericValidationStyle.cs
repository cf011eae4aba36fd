/*
 * Parses, range-checks and formats numeric text for an entry control through the IValidator
 * interface, with the target type chosen by NumericType. The setters for separators, digits,
 * symbol, format type, numeric type, edit type, parentheses and alignment rebuild the shared
 * MyNumberStyle and MyNumberFormat before raising their change events, so parsing and formatting
 * use the new settings. Maximum, Minimum and Increment only store their value. InnerParse strips
 * symbols and parentheses, enforces the decimal-digit limit, parses, and records any in-range
 * result in MyLastCorrect. Display formatting falls back to that value when it is given one that
 * is out of range. Two small EventArgs classes carry an ELEntryBoxButton to handlers.
 */
using System;
using System.Globalization;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// The TypeConverter attribute makes designers and property grids use
    /// NumericValidationStyleConverter for this type. All state is the Behavior properties below
    /// plus the cached style, format and last valid value.
    /// </summary>
    [Serializable]
    [System.ComponentModel.TypeConverterAttribute(typeof(NumericValidationStyleConverter))]
    public class NumericValidationStyle : IValidator
    {
        private NumericFormatTypes PFormatType;
        private bool PAllowParenthesess;
        private EditTypes PEditType;
        /// <summary>
        /// Style flags passed to every Parse call. UpdateStyleAndFormat rebuilds them from
        /// AllowParenthesess, EditType, FormatType, NumericType and the thousand separator.
        /// </summary>
        private NumberStyles MyNumberStyle;
        /// <summary>
        /// Culture data used for both parsing and formatting. Each rebuild replaces it with a new
        /// instance. ToString also writes into it, changing digit counts and, for percent output,
        /// CurrencySymbol; those changes last until the next rebuild.
        /// </summary>
        private NumberFormatInfo MyNumberFormat;
        /// <summary>
        /// An empty string here, or in the separator and symbol fields below, means the current
        /// culture's value is used; see the lower-case accessors.
        /// </summary>
        private string PDecimalSeparator = "";
        private string PThousandSeparator = "";
        /// <summary>
        /// -1 puts no limit on typed decimals and shows zero decimals on display. The decimalDigits
        /// accessor turns it into 0 for NumberFormatInfo.
        /// </summary>
        private int PDecimalDigits = -1;
        private string PCurrencySymbol = "";
        /// <summary>
        /// Bounds are kept as text and read with Double.Parse in the current culture each time
        /// Validate or Default runs. Empty means the NumericType's own limits.
        /// </summary>
        private string PMaximum = "";
        private string PMinimum = "";
        private SymbolAlignment PSymbolAlignment = SymbolAlignment.AfterValue;
        private NumericTypes PNumericType = NumericTypes.Int32;
        private float PIncrement = 1;
        /// <summary>
        /// Last parsed value that passed Validate. IValidator.ToString shows it when asked to
        /// display an out-of-range value. It is null until then, which formats as an empty string.
        /// </summary>
        private object MyLastCorrect;

        public NumericValidationStyle()
        {
            // Builds the style and format up front so Parse and ToString work before any property
            // is set. With the Int32 default, no decimal point is allowed.
            UpdateStyleAndFormat();
        }

        #region Properties
        #region Increment
        /// <summary>
        /// Gets or Sets a value indicating the Increment to use on the Increment and Decrement methods.
        /// </summary>
        [System.ComponentModel.Description("Indicates the increase/decrease value used by SpinButtons.")]
        [System.ComponentModel.DefaultValue(1f)]
        [System.ComponentModel.Category("Behavior")]
        public float Increment
        {
            get
            {
                return PIncrement;
            }
            set
            {
                // Only stored. Unlike the other setters, it neither rebuilds the format nor raises
                // an event.
                PIncrement = value;
            }
        }
        #endregion
        #region Decimal Separator
        /// <summary>
        /// Get or Set a value indicating the decimal separator
        /// if an empty string is specified, the system's decimal separator will be used
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("Indicates the character used as Decimal Separator, empty string means it will be defined by the system.")]
        public string DecimalSeparator
        {
            get
            {
                return PDecimalSeparator;
            }
            set
            {
                // Assigning the current value again does nothing: there is no rebuild and no
                // event.
                if (PDecimalSeparator != value)
                {
                    PDecimalSeparator = value;
                    // The rebuild comes before the event, so handlers already see parsing and
                    // formatting with the new separator.
                    UpdateStyleAndFormat();
                    OnDecimalSeparatorChanged(EventArgs.Empty);
                }
            }
        }
        /// <summary>
        /// Visible to derived types and to this assembly. It is raised only by the DecimalSeparator
        /// setter after a real change, like the other change events below.
        /// </summary>
        protected internal event EventHandler DecimalSeparatorChanged;
        protected virtual void OnDecimalSeparatorChanged(EventArgs args)
        {
            if (DecimalSeparatorChanged != null)
                DecimalSeparatorChanged(this, args);
        }
        private string decimalSeparator
        {
            get
            {
                // Concatenating with an empty string turns null into "", so both null and empty
                // fall back to the current culture's number decimal separator.
                if (PDecimalSeparator + "" == "")
                    return NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                else
                    return DecimalSeparator;
            }
        }
        private string currencyDecimalSeparator
        {
            get
            {
                // Currency text uses the culture's currency decimal separator, which can differ
                // from the number one. An explicit DecimalSeparator overrides both.
                if (PDecimalSeparator + "" == "")
                    return NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
                else
                    return DecimalSeparator;
            }
        }
        #endregion
        #region ThousandSeparator
        /// <summary>
        /// Get or Set a value indicating the character to be used to separate groups of 3 digits in the integer part
        /// if an empty string is specified, the system's group separator will be used
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("Indicates the character used as Decimal Separator, empty string means it will be defined by the system.")]
        [System.ComponentModel.Category("Behavior")]
        public string ThousandSeparator
        {
            get
            {
                return PThousandSeparator;
            }
            set
            {
                if (PThousandSeparator != value)
                {
                    PThousandSeparator = value;
                    UpdateStyleAndFormat();
                    OnThousandSeparatorChanged(EventArgs.Empty);
                }
            }
        }
        protected internal event EventHandler ThousandSeparatorChanged;
        protected virtual void OnThousandSeparatorChanged(EventArgs args)
        {
            if (ThousandSeparatorChanged != null)
                ThousandSeparatorChanged(this, args);
        }
        private string thousandSeparator
        {
            get
            {
                // Null or empty falls back to the culture's number group separator.
                // currencyThousandSeparator below does the same with the currency group separator.
                if (PThousandSeparator + "" == "")
                    return NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
                else
                    return ThousandSeparator;
            }
        }
        private string currencyThousandSeparator
        {
            get
            {
                if (PThousandSeparator + "" == "")
                    return NumberFormatInfo.CurrentInfo.CurrencyGroupSeparator;
                else
                    return ThousandSeparator;
            }
        }
        #endregion
        #region DecimalDigits
        /// <summary>
        /// Get or Set a value indicating the number of maximum decimal digits allowed
        /// if a negative value is specified, values are displayed without decimal digits
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(-1)]
        [System.ComponentModel.Description("Indicates the count of Decimal digits to be allowed.")]
        public int DecimalDigits
        {
            get
            {
                return PDecimalDigits;
            }
            set
            {
                if (PDecimalDigits != value)
                {
                    PDecimalDigits = value;
                    // The field is stored first. A value above 99 then makes this rebuild throw,
                    // because NumberFormatInfo accepts digit counts only from 0 to 99.
                    UpdateStyleAndFormat();
                    OnDecimalDigitsChanged(EventArgs.Empty);
                }
            }
        }
        private int decimalDigits
        {
            get
            {
                // NumberFormatInfo rejects negative digit counts, so the -1 meaning "no decimals
                // on display" is mapped to 0 here.
                if (PDecimalDigits < 0)
                    return 0;
                else
                    return DecimalDigits;
            }
        }
        protected internal event EventHandler DecimalDigitsChanged;
        protected virtual void OnDecimalDigitsChanged(EventArgs args)
        {
            if (DecimalDigitsChanged != null)
                DecimalDigitsChanged(this, args);
        }
        #endregion
        #region CurrencySymbol
        /// <summary>
        /// Get or Set a value indicating the currency symbol to be used
        /// if an empty string is specified, the symbol will be the default for the actual culture
        /// </summary>
        [System.ComponentModel.Description("Indicates the Currency symbol to be used, emtpy string means it'll be retrieved from the system.")]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue("")]
        public string CurrencySymbol
        {
            get
            {
                return PCurrencySymbol;
            }
            set
            {
                if (PCurrencySymbol != value)
                {
                    PCurrencySymbol = value;
                    UpdateStyleAndFormat();
                    OnCurrencySymbolChanged(EventArgs.Empty);
                }
            }
        }
        protected internal event EventHandler CurrencySymbolChanged;
        protected virtual void OnCurrencySymbolChanged(EventArgs args)
        {
            if (CurrencySymbolChanged != null)
                CurrencySymbolChanged(this, args);
        }
        private string currencySymbol
        {
            get
            {
                // Null or empty uses the current culture's currency symbol. UpdateStyleAndFormat
                // copies this into MyNumberFormat only when FormatType is Currency.
                if (PCurrencySymbol + "" == "")
                    return NumberFormatInfo.CurrentInfo.CurrencySymbol;
                else
                    return PCurrencySymbol;
            }
        }
        #endregion
        #region FormatType
        /// <summary>
        /// Get or Set a value indicating the NumericFormatType to be applied.
        /// </summary>
        [System.ComponentModel.DefaultValue(NumericFormatTypes.General)]
        [System.ComponentModel.Description("Indicates the value NumericFormat type.")]
        [System.ComponentModel.Category("Behavior")]
        public NumericFormatTypes FormatType
        {
            get
            {
                return PFormatType;
            }
            set
            {
                if (PFormatType != value)
                {
                    PFormatType = value;
                    // Switching format type changes which symbol the rebuild puts in
                    // CurrencySymbol and whether AllowCurrencySymbol is set.
                    UpdateStyleAndFormat();
                    OnFormatTypeChanged(EventArgs.Empty);
                }
            }
        }
        protected internal event EventHandler FormatTypeChanged;
        protected virtual void OnFormatTypeChanged(EventArgs args)
        {
            if (FormatTypeChanged != null)
                FormatTypeChanged(this, args);
        }
        #endregion
        #region NumericType
        /// <summary>
        /// Get or Set a value indicating the NumericType to be used.
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue(NumericTypes.Int32)]
        [System.ComponentModel.Description("Indicates the NumericType.")]
        public NumericTypes NumericType
        {
            get
            {
                return PNumericType;
            }
            set
            {
                if (PNumericType != value)
                {
                    PNumericType = value;
                    // The rebuild matters here because integer types drop AllowDecimalPoint, so
                    // text with a decimal point stops parsing for them.
                    UpdateStyleAndFormat();
                    OnNumericTypeChanged(EventArgs.Empty);
                }
            }
        }
        protected internal event EventHandler NumericTypeChanged;
        protected virtual void OnNumericTypeChanged(EventArgs args)
        {
            if (NumericTypeChanged != null)
                NumericTypeChanged(this, args);
        }
        #endregion
        #region AllowParenthesess
        /// <summary>
        /// Get or Set a value indicating that the control should accept parenthesess as negative values.
        /// </summary>
        [System.ComponentModel.Description("Indicates whether parenthesess would be accepted as a negative value.")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Behavior")]
        public bool AllowParenthesess
        {
            get
            {
                return PAllowParenthesess;
            }
            set
            {
                if (PAllowParenthesess != value)
                {
                    PAllowParenthesess = value;
                    // Turns on parenthesis handling in InnerParse. It also switches the negative
                    // patterns to parentheses on display.
                    UpdateStyleAndFormat();
                    OnAllowParenthesessChanged(EventArgs.Empty);
                }
            }
        }
        protected internal event EventHandler AllowParenthesessChanged;
        protected virtual void OnAllowParenthesessChanged(EventArgs args)
        {
            if (AllowParenthesessChanged != null)
                AllowParenthesessChanged(this, args);
        }
        #endregion
        #region EditType
        /// <summary>
        /// Get or Set a value indicating the format style to be displayed while editing.
        /// </summary>
        [System.ComponentModel.Description("Indicates the formatting style while editing the control.")]
        [System.ComponentModel.DefaultValue(EditTypes.General)]
        [System.ComponentModel.Category("Behavior")]
        public EditTypes EditType
        {
            get
            {
                return PEditType;
            }
            set
            {
                if (PEditType != value)
                {
                    PEditType = value;
                    // Edit type decides which style flags are added (parentheses, currency symbol,
                    // thousands) and which format GetDefString uses.
                    UpdateStyleAndFormat();
                    OnEditTypeChanged(EventArgs.Empty);
                }
            }
        }
        protected internal event EventHandler EditTypeChanged;
        protected virtual void OnEditTypeChanged(EventArgs args)
        {
            if (EditTypeChanged != null)
                EditTypeChanged(this, args);
        }
        #endregion
        #region Maximum
        /// <summary>
        /// Get or Set a value indicating the Maximum value the control can hold
        /// if an empty string is specified, the value will be checked against the default constants
        /// </summary>
        [System.ComponentModel.Description("Indicates the Maximum value that can be.")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Category("Behavior")]
        public string Maximum
        {
            get
            {
                return PMaximum;
            }
            set
            {
                if (PMaximum != value)
                {
                    // No rebuild here: bounds are read only when Validate or Default runs, so a
                    // new Maximum takes effect on the next parse or display.
                    PMaximum = value;
                    OnMaximumChanged(EventArgs.Empty);
                }
            }
        }
        protected internal event EventHandler MaximumChanged;
        protected virtual void OnMaximumChanged(EventArgs args)
        {
            if (MaximumChanged != null)
                MaximumChanged(this, args);
        }
        #endregion
        #region Minimum
        /// <summary>
        /// Get or Set a value indicating the Minimum value the control can hold
        /// if an empty string is specified, the value will be checked against the default constants
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("Indicates the Minimum value that can be.")]
        [System.ComponentModel.Category("Behavior")]
        public string Minimum
        {
            get
            {
                return PMinimum;
            }
            set
            {
                if (PMinimum != value)
                {
                    // Like Maximum, this is not part of the rebuild. It also feeds
                    // IValidator.Default.
                    PMinimum = value;
                    OnMinimumChanged(EventArgs.Empty);
                }
            }
        }
        protected internal event EventHandler MinimumChanged;
        protected virtual void OnMinimumChanged(EventArgs args)
        {
            if (MinimumChanged != null)
                MinimumChanged(this, args);
        }
        #endregion
        #region SymbolAlignment
        /// <summary>
        /// Get or Set a value indicating whether the currency or percent symbol
        /// is placed before or after the value.
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("Indicates how the SymbolAlignment should be.")]
        [System.ComponentModel.DefaultValue(SymbolAlignment.AfterValue)]
        public SymbolAlignment SymbolAlignment
        {
            get
            {
                return PSymbolAlignment;
            }
            set
            {
                if (PSymbolAlignment != value)
                {
                    PSymbolAlignment = value;
                    // The rebuild itself does not read the alignment. ToString and InnerParse read
                    // SymbolAlignment directly.
                    UpdateStyleAndFormat();
                    OnSymbolAlignmentChanged(EventArgs.Empty);
                }
            }
        }
        protected internal event EventHandler SymbolAlignmentChanged;
        protected virtual void OnSymbolAlignmentChanged(EventArgs args)
        {
            if (SymbolAlignmentChanged != null)
                SymbolAlignmentChanged(this, args);
        }
        #endregion
        #endregion
        #region IValidator Members
        /// <summary>
        /// All parsing goes through InnerParse, which CheckKey also calls.
        /// </summary>
        object IValidator.Parse(string value)
        {
            return InnerParse(value);
        }
        /// <summary>
        /// Turns control text into a boxed value of NumericType, or throws FormatException or
        /// OverflowException when it cannot. value must not be null. Some partial input is
        /// tolerated and never reaches MyLastCorrect.
        /// </summary>
        private object InnerParse(string value)
        {
            // Spaces are removed everywhere, including the space ToString puts between value and
            // symbol, so "12.00 $" becomes "12.00$".
            string textValue = value.Replace(" ", "");
            string symbol;
            if (FormatType == NumericFormatTypes.Currency || FormatType == NumericFormatTypes.Percent)
            {
                // In Percent mode the symbol read is PercentSymbol, which UpdateStyleAndFormat
                // fixes to "%".
                symbol = (FormatType == NumericFormatTypes.Currency ? MyNumberFormat.CurrencySymbol : MyNumberFormat.PercentSymbol);
                // Only the end the symbol is aligned to is checked. RemoveFirst and RemoveLast
                // also strip a partly typed symbol.
                if (this.SymbolAlignment == SymbolAlignment.BeforeValue)
                    textValue = RemoveFirst(textValue, symbol);
                else
                    textValue = RemoveLast(textValue, symbol);
            }
            textValue = textValue.Trim();
            // A lone minus is let through only when AllowParenthesess is off. In that case the
            // original string is returned unparsed, so typing the sign first is accepted. With
            // parentheses on, "-" reaches Parse and fails.
            if (this.AllowParenthesess)
            {
                // With both parentheses present, each is stripped once from its own end and a
                // leading minus sign takes their place. The lone-parenthesis cases below then
                // remove an unmatched one left mid-typing.
                if (textValue.IndexOf(")") > -1 && textValue.IndexOf("(") > -1)
                {
                    // Example: "(12)" becomes "12)", then "12", then "-12".
                    textValue = RemoveFirst(textValue, "(");
                    textValue = RemoveLast(textValue, ")");
                    textValue = "-" + textValue;
                }
                if (textValue.IndexOf(")") < 0)
                    textValue = RemoveFirst(textValue, "(");
                if (textValue.IndexOf("(") < 0)
                    textValue = RemoveLast(textValue, ")");
            }
            else if (textValue.Trim() == "-")
                return value;
            // Empty text, e.g. after everything was deleted, returns a boxed Int32 0 whatever
            // NumericType is.
            if (textValue.Trim() == "")
                return 0;
            // Split treats each character of the separator as a split point. The last part is
            // taken as the fraction.
            string[] vls = textValue.Split(decimalSeparator.ToCharArray());
            // Example with DecimalDigits 2 and separator ".": "3.141" splits into "3" and "141",
            // and 3 > 2, so FormatException. With DecimalDigits 0, any separator fails. With a
            // negative value, this check never fires.
            if (vls.Length > 1 && vls[vls.Length - 1].Length > this.DecimalDigits && this.DecimalDigits > 0 || vls.Length > 1 && this.DecimalDigits == 0)
                throw new FormatException();
            object ret = null;
            // Each case parses with the cached style and format. For example, "300" as Byte throws
            // OverflowException, and text with a decimal point fails for integer types when the
            // style lacks AllowDecimalPoint.
            switch (NumericType)
            {
                case NumericTypes.Byte:
                    ret = byte.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                case NumericTypes.Decimal:
                    ret = decimal.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                case NumericTypes.Double:
                    ret = double.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                case NumericTypes.Int16:
                    ret = short.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                case NumericTypes.Int32:
                    ret = int.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                case NumericTypes.Int64:
                    ret = long.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                case NumericTypes.SByte:
                    ret = sbyte.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                case NumericTypes.Single:
                    ret = float.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                case NumericTypes.UInt16:
                    ret = ushort.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                case NumericTypes.UInt32:
                    ret = uint.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                case NumericTypes.UInt64:
                    ret = ulong.Parse(textValue, MyNumberStyle, MyNumberFormat);
                    break;
                // Any other type has no parse case and returns null here.
                default:
                    ret = null;
                    break;
            }
            // Out-of-range results are still returned to the caller. Only in-range ones become the
            // fallback that IValidator.ToString shows.
            if (Validate(ret))
                MyLastCorrect = ret;
            
            return ret;
        }
        /// <summary>
        /// Removes subStr from the start. Otherwise it removes the leading run of str that matches
        /// the start of subStr, so a partly typed symbol goes too. Example with subStr "ab": "a5"
        /// loses "a" and becomes "5", while "5" is returned unchanged.
        /// </summary>
        private string RemoveFirst(string str, string subStr)
        {
            if (str.Trim().StartsWith(subStr))
                str = str.Remove(0, subStr.Length);
            else
            {
                int i;
                for (i = 0; i < Math.Min(str.Length, subStr.Length); i++)
                    if (str[i] != subStr[i])
                        break;
                if (i > 0)
                    str = str.Remove(0, i);
            }
            return str;
        }
        /// <summary>
        /// Mirror of RemoveFirst for the end. It removes subStr, or else grows prefixes of subStr
        /// while str still ends with them and cuts the last match. Example with subStr "ab": "5a"
        /// ends with "a" but not "ab", so one character goes and "5" remains.
        /// </summary>
        private string RemoveLast(string str, string subStr)
        {
            if (str.Trim().EndsWith(subStr))
                str = str.Remove(str.Length - subStr.Length, subStr.Length);
            else
            {
                int i;
                for (i = 0; i < subStr.Length; i++)
                    if (!str.EndsWith(subStr.Substring(0, i + 1)))
                        break;
                if (i > 0)
                    str = str.Remove(str.Length - i, i);
            }
            return str;
        }
        /// <summary>
        /// Formats for display. An out-of-range value is replaced by MyLastCorrect, and with no
        /// valid value yet the result is empty.
        /// </summary>
        string IValidator.ToString(object value)
        {
            if (Validate(value))
                return ToString(value, GetFormatValue());
            else
                return ToString(MyLastCorrect, GetFormatValue());
        }
        /// <summary>
        /// Text for editing. EditType General gives plain "G", so there are no group separators or
        /// symbol. Otherwise the same format as the display is used.
        /// </summary>
        string IValidator.GetDefString(object value)
        {
            return ToString(value, EditType == EditTypes.General ? "G" : GetFormatValue());
        }
        /// <summary>
        /// keyChar and caretPos are left unchanged. The key is accepted exactly when the text
        /// parses, and any exception counts as rejection. Parsing here also updates MyLastCorrect
        /// as a side effect.
        /// </summary>
        bool IValidator.CheckKey(string text, ref char keyChar, ref int caretPos)
        {
            try
            {
                InnerParse(text);
                return true;
            }
            catch
            {
                return false;
            }
        }
        object IValidator.Default
        {
            get
            {
                // Example: Minimum "" with Int32 gives Int32.MinValue, which the next line clamps
                // to 0; Minimum "5" gives 5. Maximum is not consulted, and bad Minimum text throws
                // FormatException.
                double mi = (Minimum == "" ? MinValue() : Double.Parse(Minimum));
                mi = Math.Max(mi, 0);
                switch (NumericType)
                {
                    case NumericTypes.Byte:
                        return (byte)mi;
                    case NumericTypes.Decimal:
                        return (decimal)mi;
                    case NumericTypes.Double:
                        return mi;
                    case NumericTypes.Int16:
                        return (short)mi;
                    case NumericTypes.Int32:
                        return (int)mi;
                    case NumericTypes.Int64:
                        return (long)mi;
                    case NumericTypes.SByte:
                        return (sbyte)mi;
                    case NumericTypes.Single:
                        return (float)mi;
                    case NumericTypes.UInt16:
                        return (ushort)mi;
                    // Types without a case here, UInt32 and UInt64 among them, get mi as a boxed
                    // double.
                    default:
                        return mi;
                }
            }
        }
        #region Extras
        /// <summary>
        /// Maps FormatType to a standard .NET numeric format string. Any other type, General
        /// included, uses "G".
        /// </summary>
        private string GetFormatValue()
        {
            string fmt = "G";

            switch (FormatType)
            {
                case NumericFormatTypes.Currency: fmt = "C"; break;
                case NumericFormatTypes.Percent: fmt = "P"; break;
                case NumericFormatTypes.Numeric:
                    fmt = "N";
                    break;
                default: fmt = "G"; break;
            }
            return fmt;
        }
        /// <summary>
        /// Formats value as NumericType with MyNumberFormat, then moves any currency or percent
        /// symbol to the side given by SymbolAlignment, with one space between. Null gives an empty
        /// string. It writes into MyNumberFormat, and those changes stay until the next rebuild.
        /// </summary>
        private string ToString(object value, string format)
        {
            if (value == null) return "";
            string ret = "";
            // Display uses zero decimals when DecimalDigits is negative.
            if (DecimalDigits < 0)
            {
                MyNumberFormat.NumberDecimalDigits = 0;
                MyNumberFormat.CurrencyDecimalDigits = 0;
                MyNumberFormat.PercentDecimalDigits = 0;
            }
            // "P" would multiply the value by 100, so percent values go through "C" with the
            // percent symbol as currency symbol. That way 12 shows as 12 with a % sign, not 1,200.
            if (format == "P")
            {
                MyNumberFormat.CurrencySymbol = MyNumberFormat.PercentSymbol;
                format = "C";
            }

            // Convert.To* throws for values that don't fit, e.g. 300 as Byte. A NumericType
            // without a case leaves ret empty.
            switch (NumericType)
            {
                case NumericTypes.Byte:
                    ret = Convert.ToByte(value).ToString(format, MyNumberFormat);
                    break;
                case NumericTypes.Decimal:
                    ret = Convert.ToDecimal(value).ToString(format, MyNumberFormat);
                    break;
                case NumericTypes.Double:
                    ret = Convert.ToDouble(value).ToString(format, MyNumberFormat);
                    break;
                case NumericTypes.Int16:
                    ret = Convert.ToInt16(value).ToString(format, MyNumberFormat);
                    break;
                case NumericTypes.Int32:
                    ret = Convert.ToInt32(value).ToString(format, MyNumberFormat);
                    break;
                case NumericTypes.Int64:
                    ret = Convert.ToInt64(value).ToString(format, MyNumberFormat);
                    break;
                case NumericTypes.SByte:
                    ret = Convert.ToSByte(value).ToString(format, MyNumberFormat);
                    break;
                case NumericTypes.Single:
                    ret = Convert.ToSingle(value).ToString(format, MyNumberFormat);
                    break;
                case NumericTypes.UInt16:
                    ret = Convert.ToUInt16(value).ToString(format, MyNumberFormat);
                    break;
                case NumericTypes.UInt32:
                    ret = Convert.ToUInt32(value).ToString(format, MyNumberFormat);
                    break;
                case NumericTypes.UInt64:
                    ret = Convert.ToUInt64(value).ToString(format, MyNumberFormat);
                    break;
            }
            // The invariant currency patterns of a new NumberFormatInfo put the symbol before the
            // digits, so it is cut out here and re-added. Example with symbol "$", AfterValue,
            // separator "." and two digits: 5 gives "$5.00", which becomes "5.00 $". With
            // parentheses, -5 gives "($5.00)", which becomes "(5.00) $".
            if (format != "G")
                if (FormatType == NumericFormatTypes.Currency || FormatType == NumericFormatTypes.Percent)
                {
                    string symbol = "" + (FormatType == NumericFormatTypes.Currency ? MyNumberFormat.CurrencySymbol : MyNumberFormat.PercentSymbol);
                    if (ret.IndexOf(symbol) >= 0)
                        ret = ret.Remove(ret.IndexOf(symbol), symbol.Length);
                    if (SymbolAlignment == SymbolAlignment.BeforeValue)
                        ret = symbol + " " + ret;
                    else
                        ret = ret + " " + symbol;
                }
            return ret;
        }
        private bool Validate(object value)
        {
            try
            {
                double v = Convert.ToDouble(value);
                double max = (Maximum == "" ? MaxValue() : Double.Parse(Maximum));
                double min = (Minimum == "" ? MinValue() : Double.Parse(Minimum));
                // Bounds are inclusive. Because the comparison is in double, Int64 and UInt64
                // values near their limits lose precision.
                if (v > max || v < min)
                    return false;
                else
                    return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Upper limits of each type as double, used when Maximum is empty. Decimal.MaxValue
        /// becomes roughly 7.9e28.
        /// </summary>
        private double MaxValue()
        {
            switch (NumericType)
            {
                case NumericTypes.Byte:
                    return Byte.MaxValue;
                case NumericTypes.Decimal:
                    return (double)Decimal.MaxValue;
                case NumericTypes.Double:
                    return Double.MaxValue;
                case NumericTypes.Int16:
                    return Int16.MaxValue;
                case NumericTypes.Int32:
                    return Int32.MaxValue;
                case NumericTypes.Int64:
                    return Int64.MaxValue;
                case NumericTypes.SByte:
                    return SByte.MaxValue;
                case NumericTypes.Single:
                    return Single.MaxValue;
                case NumericTypes.UInt16:
                    return UInt16.MaxValue;
                case NumericTypes.UInt32:
                    return UInt32.MaxValue;
                case NumericTypes.UInt64:
                    return UInt64.MaxValue;
                // Types not listed get a limit of 0 here. With an
                // empty Maximum, only values up to 0 would then validate.
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Lower limits used when Minimum is empty. UInt32 and UInt64 fall to the default 0, which
        /// is their real minimum.
        /// </summary>
        private double MinValue()
        {
            switch (NumericType)
            {
                case NumericTypes.Byte:
                    return Byte.MinValue;
                case NumericTypes.Decimal:
                    return (double)Decimal.MinValue;
                case NumericTypes.Double:
                    return Double.MinValue;
                case NumericTypes.Int16:
                    return Int16.MinValue;
                case NumericTypes.Int32:
                    return Int32.MinValue;
                case NumericTypes.Int64:
                    return Int64.MinValue;
                case NumericTypes.SByte:
                    return SByte.MinValue;
                case NumericTypes.Single:
                    return Single.MinValue;
                case NumericTypes.UInt16:
                    return UInt16.MinValue;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// True for the eight integer types. Decimal, Double and Single count as non-integer and
        /// get AllowDecimalPoint.
        /// </summary>
        private bool IsInteger
        {
            get
            {
                return
                    NumericType == NumericTypes.Byte ||
                    NumericType == NumericTypes.SByte ||
                    NumericType == NumericTypes.Int16 ||
                    NumericType == NumericTypes.Int32 ||
                    NumericType == NumericTypes.Int64 ||
                    NumericType == NumericTypes.UInt16 ||
                    NumericType == NumericTypes.UInt32 ||
                    NumericType == NumericTypes.UInt64;
            }
        }
        /// <summary>
        /// Recomputes MyNumberStyle and builds a new MyNumberFormat from the current properties.
        /// The constructor calls it, as does every setter except Increment, Maximum and Minimum.
        /// </summary>
        private void UpdateStyleAndFormat()
        {
            // The style is reset to AllowLeadingSign only when parentheses are off. With them on,
            // the flags from earlier rebuilds stay and the lines below only add more.
            if (!this.AllowParenthesess)
                MyNumberStyle = NumberStyles.AllowLeadingSign;
            // Parentheses are parsed as a sign only in Formatted edit mode. Otherwise InnerParse
            // has already turned them into a minus.
            if (this.AllowParenthesess && this.EditType == EditTypes.Formatted)
                MyNumberStyle |= NumberStyles.AllowParentheses;
            // && binds tighter than ||, so Percent adds AllowCurrencySymbol in any edit mode,
            // while Currency adds it only in Formatted mode.
            if (this.EditType == EditTypes.Formatted &&
                this.FormatType == NumericFormatTypes.Currency ||
                this.FormatType == NumericFormatTypes.Percent)
                MyNumberStyle |= NumberStyles.AllowCurrencySymbol;
            if (!IsInteger)
                MyNumberStyle |= NumberStyles.AllowDecimalPoint;
            // With an empty ThousandSeparator the culture's group separator is used, so this is
            // false only if that separator is empty too.
            if (this.EditType == EditTypes.Formatted && thousandSeparator != "")
                MyNumberStyle |= NumberStyles.AllowThousands;

            // A fresh instance starts with invariant-culture values, so settings not copied below,
            // such as signs and positive patterns, are invariant. It also discards what ToString
            // wrote into the old instance.
            MyNumberFormat = new NumberFormatInfo();
            if (this.FormatType == NumericFormatTypes.Currency)
                MyNumberFormat.CurrencySymbol = currencySymbol;
            else if (FormatType == NumericFormatTypes.Percent)
                MyNumberFormat.CurrencySymbol = System.Globalization.CultureInfo.CurrentCulture.NumberFormat. PercentSymbol;

            MyNumberFormat.NumberDecimalSeparator = decimalSeparator;
            MyNumberFormat.CurrencyDecimalSeparator = currencyDecimalSeparator;
            MyNumberFormat.PercentDecimalSeparator = decimalSeparator;

            // Digit counts come from decimalDigits, so -1 becomes 0.
            MyNumberFormat.NumberDecimalDigits = decimalDigits;
            MyNumberFormat.CurrencyDecimalDigits = decimalDigits;
            MyNumberFormat.PercentDecimalDigits = decimalDigits;

            // PercentSymbol is fixed to "%" whatever the culture. InnerParse and ToString read
            // this one in Percent mode.
            MyNumberFormat.PercentSymbol = "%";

            MyNumberFormat.NumberGroupSeparator = thousandSeparator;
            MyNumberFormat.CurrencyGroupSeparator = currencyThousandSeparator;
            MyNumberFormat.PercentGroupSeparator = thousandSeparator;

            // For Number and Currency, pattern 0 shows negatives as (n) and pattern 1 as -n.
            // Percent output goes through "C", so the currency pattern is the one seen.
            MyNumberFormat.NumberNegativePattern = (AllowParenthesess ? 0 : 1);
            MyNumberFormat.CurrencyNegativePattern = (AllowParenthesess ? 0 : 1);
            MyNumberFormat.PercentNegativePattern = (AllowParenthesess ? 0 : 1);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Event data naming the ELEntryBoxButton passed in. The button is fixed at construction and
    /// exposed read-only.
    /// </summary>
    public class ELEntryBoxDropDownEventArgs : EventArgs
    {
        protected ELEntryBoxButton PELEntryBoxButton;
        public ELEntryBoxDropDownEventArgs(ELEntryBoxButton eLEntryBoxButton)
        {
            PELEntryBoxButton = eLEntryBoxButton;
        }
        public ELEntryBoxButton ELEntryBoxButton
        {
            get
            {
                return PELEntryBoxButton;
            }
        }
    }
    /// <summary>
    /// Event data for a button click, carrying the button and the ELEntryBoxButtonParts value
    /// passed in. Both are read-only after construction.
    /// </summary>
    public class ELEntryBoxButtonClickEventArgs : EventArgs
    {
        protected ELEntryBoxButton PELEntryBoxButton;
        protected ELEntryBoxButtonParts PButtonPart;
        public ELEntryBoxButtonClickEventArgs(ELEntryBoxButton ELEntryBoxButton, ELEntryBoxButtonParts buttonPart)
        {
            PELEntryBoxButton = ELEntryBoxButton;
            PButtonPart = buttonPart;
        }
        public ELEntryBoxButton ELEntryBoxButton
        {
            get
            {
                return PELEntryBoxButton;
            }
        }
        public ELEntryBoxButtonParts ButtonPart
        {
            get
            {
                return PButtonPart;
            }
        }

    }
}
