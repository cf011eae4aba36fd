/*
 * Validation styles for an entry text box, behind one contract: parse text to a value, accept or
 * refuse a typed key, format a value and supply a default. DateTimeValidationStyle parses and
 * formats through a writable copy of the current culture's date format, with optional separator
 * overrides, and refuses dates outside Minimum..Maximum. MaskValidationStyle keeps the typed
 * characters in a MaskedTextProvider. Once MyTextBox is set, its key, focus and clipboard handlers
 * edit the provider and then rewrite the whole text and caret from it. Each style raises a changed
 * event after a property that affects entry is set.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>The rules of one validation type: parse, format and key checks of the entry text.</summary>
	internal interface IValidator
	{
		object Parse(string value);
		/// <summary>
		/// keyChar and caretPos are passed by reference, so a validator could change them; both
		/// validators here leave them alone and only return whether the key is accepted.
		/// </summary>
		bool CheckKey(string text, ref char keyChar, ref int caretPos);
		string ToString(object value);
		string GetDefString(object value);
		object Default { get; }
	}

	internal delegate void ValidateTextEventHandler(object sender, ValidateTextEventArgs e);

	/// <summary>A clipboard action on the entry text; ValidationResult false cancels it.</summary>
	internal class ValidateTextEventArgs : EventArgs
	{
		public string String;
		public bool ValidationResult;
		public TextBoxDataActions Action;

		public ValidateTextEventArgs(string text, bool validationResult, TextBoxDataActions action)
		{
			String = text;
			ValidationResult = validationResult;
			Action = action;
		}
	}

	/// <summary>Date and time entry: format, range, separators and the step of each section.</summary>
	[Serializable]
	[TypeConverter(typeof(DateTimeValidationStyleConverter))]
	public class DateTimeValidationStyle : IValidator
	{
		private DateTimeFormatTypes PFormatType = DateTimeFormatTypes.ShortDate;
		private DateTimeEntryTypes PEntryType = DateTimeEntryTypes.Free;
		private DateTime PMaximum = DateTime.MaxValue;
		private DateTime PMinimum = DateTime.MinValue;
		private string PDateSeparator = "";
		private string PTimeSeparator = "";
		private int PYearIncrement = 1, PMonthIncrement = 1, PDayIncrement = 1, PHourIncrement = 1, PMinuteIncrement = 1, PSecondIncrement = 1;
		/// <summary>
		/// Rebuilt by UpdateFormat at construction and on each separator change; a later change of
		/// the current culture is picked up only then.
		/// </summary>
		internal DateTimeFormatInfo MyDateTimeFormat;

		public DateTimeValidationStyle()
		{
			UpdateFormat();
		}

		private void UpdateFormat()
		{
			// The culture's own DateTimeFormatInfo may be read-only; the clone is writable, so the
			// separators can be overridden.
			MyDateTimeFormat = (DateTimeFormatInfo)CultureInfo.CurrentCulture.DateTimeFormat.Clone();
			if (PDateSeparator != "") MyDateTimeFormat.DateSeparator = PDateSeparator;
			if (PTimeSeparator != "") MyDateTimeFormat.TimeSeparator = PTimeSeparator;
		}

		protected internal event EventHandler FormatTypeChanged;
		protected internal event EventHandler EntryTypeChanged;
		protected internal event EventHandler MaximumChanged;
		protected internal event EventHandler MinimumChanged;
		protected internal event EventHandler DateSeparatorChanged;
		protected internal event EventHandler TimeSeparatorChanged;

		[DefaultValue(DateTimeFormatTypes.ShortDate), Category("Behavior"), Description("Indicates the format of the date/time.")]
		public DateTimeFormatTypes FormatType
		{
			get { return PFormatType; }
			set { PFormatType = value; if (FormatTypeChanged != null) FormatTypeChanged(this, EventArgs.Empty); }
		}

		[DefaultValue(DateTimeEntryTypes.Free), Category("Behavior"), Description("Indicates whether the date/time is typed freely or section by section.")]
		public DateTimeEntryTypes EntryType
		{
			get { return PEntryType; }
			set { PEntryType = value; if (EntryTypeChanged != null) EntryTypeChanged(this, EventArgs.Empty); }
		}

		[Category("Behavior"), Description("Indicates the maximum date/time.")]
		public DateTime Maximum
		{
			get { return PMaximum; }
			set { PMaximum = value; if (MaximumChanged != null) MaximumChanged(this, EventArgs.Empty); }
		}
		/// <summary>
		/// A DateTime cannot be given in a DefaultValue attribute, so the designer uses this pair
		/// instead. Maximum is serialised only when it differs from DateTime.MaxValue, and Reset
		/// goes through the setter, so MaximumChanged fires.
		/// </summary>
		public bool ShouldSerializeMaximum() { return PMaximum != DateTime.MaxValue; }
		public void ResetMaximum() { Maximum = DateTime.MaxValue; }

		[Category("Behavior"), Description("Indicates the minimum date/time.")]
		public DateTime Minimum
		{
			get { return PMinimum; }
			set { PMinimum = value; if (MinimumChanged != null) MinimumChanged(this, EventArgs.Empty); }
		}
		public bool ShouldSerializeMinimum() { return PMinimum != DateTime.MinValue; }
		public void ResetMinimum() { Minimum = DateTime.MinValue; }

		[DefaultValue(""), Category("Behavior"), Description("Indicates the date separator, empty string means it will be defined by the system.")]
		public string DateSeparator
		{
			get { return PDateSeparator; }
			set { PDateSeparator = value; UpdateFormat(); if (DateSeparatorChanged != null) DateSeparatorChanged(this, EventArgs.Empty); }
		}

		[DefaultValue(""), Category("Behavior"), Description("Indicates the time separator, empty string means it will be defined by the system.")]
		public string TimeSeparator
		{
			get { return PTimeSeparator; }
			set { PTimeSeparator = value; UpdateFormat(); if (TimeSeparatorChanged != null) TimeSeparatorChanged(this, EventArgs.Empty); }
		}

		[DefaultValue(1), Category("Behavior")] public int YearIncrement { get { return PYearIncrement; } set { PYearIncrement = value; } }
		[DefaultValue(1), Category("Behavior")] public int MonthIncrement { get { return PMonthIncrement; } set { PMonthIncrement = value; } }
		[DefaultValue(1), Category("Behavior")] public int DayIncrement { get { return PDayIncrement; } set { PDayIncrement = value; } }
		[DefaultValue(1), Category("Behavior")] public int HourIncrement { get { return PHourIncrement; } set { PHourIncrement = value; } }
		[DefaultValue(1), Category("Behavior")] public int MinuteIncrement { get { return PMinuteIncrement; } set { PMinuteIncrement = value; } }
		[DefaultValue(1), Category("Behavior")] public int SecondIncrement { get { return PSecondIncrement; } set { PSecondIncrement = value; } }

		/// <summary>The .NET standard format string of FormatType.</summary>
		private string GetFormat()
		{
			// Standard format strings take their separators from MyDateTimeFormat, so with
			// DateSeparator "." the "d" output uses dots. Any value not listed, ShortDate
			// included, gives "d".
			switch (PFormatType)
			{
				case DateTimeFormatTypes.LongDate: return "D";
				case DateTimeFormatTypes.ShortTime: return "t";
				case DateTimeFormatTypes.LongTime: return "T";
				case DateTimeFormatTypes.ShortDateTime: return "g";
				case DateTimeFormatTypes.LongDateTime: return "F";
				default: return "d";
			}
		}

		/// <summary>Parses the text in the entry's culture; a date outside Minimum..Maximum is refused.</summary>
		object IValidator.Parse(string value)
		{
			// The parse is lenient: any form the culture accepts is read, not only the form
			// GetFormat produces, and surrounding blanks are allowed. Text that does not parse
			// throws FormatException. Minimum and Maximum themselves count as inside the range.
			DateTime MyDate = DateTime.Parse(value, MyDateTimeFormat, DateTimeStyles.AllowWhiteSpaces);
			if (MyDate < PMinimum || MyDate > PMaximum)
				throw new ArgumentOutOfRangeException("value", value, "The date is outside the allowed range.");
			return MyDate;
		}

		/// <summary>A key is let through while the text is made only of digits, letters, separators and blanks.</summary>
		bool IValidator.CheckKey(string text, ref char keyChar, ref int caretPos)
		{
			// The text and caret are not consulted. Letters pass, so month names and AM/PM
			// designators can be typed, and so do digits and blanks.
			if (char.IsLetterOrDigit(keyChar) || char.IsWhiteSpace(keyChar))
				return true;
			string MyChar = keyChar.ToString();
			// Contains tests the key against each character of a separator, so a separator of
			// several characters lets any one of them through.
			return MyDateTimeFormat.DateSeparator.Contains(MyChar) || MyDateTimeFormat.TimeSeparator.Contains(MyChar)
				|| MyChar == "." || MyChar == "/" || MyChar == "-" || MyChar == ":" || MyChar == ",";
		}

		string IValidator.ToString(object value)
		{
			// Null, or any value that is not a DateTime, gives "".
			if (value is DateTime)
				return ((DateTime)value).ToString(GetFormat(), MyDateTimeFormat);
			return "";
		}

		string IValidator.GetDefString(object value)
		{
			return ((IValidator)this).ToString(value);
		}

		object IValidator.Default
		{
			get
			{
				// Today is clamped into the range: when Minimum is later than today, Minimum is
				// returned, and when Maximum is earlier, Maximum.
				DateTime MyToday = DateTime.Today;
				if (MyToday < PMinimum) return PMinimum;
				if (MyToday > PMaximum) return PMaximum;
				return MyToday;
			}
		}
	}

	/// <summary>
	/// Masked entry (0 digit, 9 optional digit, L letter, ? optional letter, A/a alphanumeric,
	/// &amp;/C any character, other characters literal). The editing work is handed to
	/// System.ComponentModel.MaskedTextProvider.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(MaskValidationStyleConverter))]
	public class MaskValidationStyle : IValidator
	{
		/// <summary>
		/// An empty mask means there is no provider: every key is accepted, the entry always counts
		/// as complete, and ShowText empties the text box.
		/// </summary>
		private string PMask = "";
		private char PPromptChar = '_';
		private bool PAllowPrompt = true;
		[NonSerialized]
		private MaskedTextProvider MyProvider;
		[NonSerialized]
		internal ELInnerTextBox MyTextBox;

		public MaskValidationStyle()
		{
			CreateProvider();
		}

		protected internal event EventHandler MaskChanged;
		protected internal event EventHandler PromptCharChanged;
		protected internal event EventHandler AllowPromptChanged;

		private void CreateProvider()
		{
			// No password character and no ASCII-only restriction. A new provider starts empty, so
			// setting Mask, PromptChar or AllowPrompt drops whatever was entered, and ShowText
			// then rewrites the box.
			MyProvider = new MaskedTextProvider(PMask == "" ? "&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&&" : PMask, CultureInfo.CurrentCulture, PAllowPrompt, PPromptChar, '\0', false);
			if (PMask == "")
			{
				MyProvider = null;
			}
			ShowText(0);
		}

		[DefaultValue(""), Category("Behavior"), Description("Indicates the mask.")]
		[Editor(typeof(MaskUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string Mask
		{
			get { return PMask; }
			set { PMask = value ?? ""; CreateProvider(); if (MaskChanged != null) MaskChanged(this, EventArgs.Empty); }
		}

		[DefaultValue('_'), Category("Behavior"), Description("Indicates the character shown for a position not yet filled.")]
		public char PromptChar
		{
			get { return PPromptChar; }
			set { PPromptChar = value; CreateProvider(); if (PromptCharChanged != null) PromptCharChanged(this, EventArgs.Empty); }
		}

		[DefaultValue(true), Category("Behavior"), Description("Indicates whether the prompt character may be typed as input.")]
		public bool AllowPrompt
		{
			get { return PAllowPrompt; }
			set { PAllowPrompt = value; CreateProvider(); if (AllowPromptChanged != null) AllowPromptChanged(this, EventArgs.Empty); }
		}

		/// <summary>
		/// Does nothing until MyTextBox is set; the caret is clamped to 0..text length.
		/// </summary>
		private void ShowText(int caret)
		{
			if (MyTextBox == null)
				return;
			MyTextBox.Text = MyProvider == null ? "" : MyProvider.ToDisplayString();
			MyTextBox.SelectionStart = Math.Max(0, Math.Min(caret, MyTextBox.Text.Length));
			MyTextBox.SelectionLength = 0;
		}

		internal string GetUnmaskedText()
		{
			// Leaves out both prompt characters and literals: mask "00-00" holding "12-3_" gives
			// "123".
			return MyProvider == null ? "" : MyProvider.ToString(false, false);
		}

		internal bool IsEntryValid()
		{
			// MaskCompleted checks only the required positions, so empty optional positions ('9',
			// '?') do not make the entry invalid.
			return MyProvider == null || MyProvider.MaskCompleted;
		}

		/// <summary>Puts text into the mask from position on, skipping literals; characters that do not fit are dropped.</summary>
		internal void PasteText(int position, string text)
		{
			if (MyProvider == null)
				return;
			// Each character goes into the first edit position at or after MyPos, skipping
			// literals; a refused character leaves MyPos, so the next character tries the same
			// place. Example: mask "00-00", pasting "1a23" at 0 puts '1' at 0, refuses 'a', puts
			// '2' at 1 and '3' at 3, and leaves the caret at 4.
			int MyPos = position;
			foreach (char MyChar in text ?? "")
			{
				MyPos = MyProvider.FindEditPositionFrom(MyPos, true);
				// With no edit position left, the remaining characters are dropped and the caret
				// goes to the end of the mask.
				if (MyPos < 0)
					break;
				if (MyProvider.IsEditPosition(MyPos) && MyProvider.Replace(MyChar, MyPos))
					MyPos++;
			}
			ShowText(MyPos < 0 ? MyProvider.Length : MyPos);
		}

		internal void PasteText(int position)
		{
			IDataObject MyData = Clipboard.GetDataObject();
			if (MyData != null && MyData.GetDataPresent(DataFormats.StringFormat))
				PasteText(position, (string)MyData.GetData(DataFormats.StringFormat));
		}

		internal void CopyText()
		{
			// Passing true to SetDataObject keeps the text on the clipboard after the application
			// exits.
			if (MyTextBox != null && MyTextBox.SelectionLength > 0)
				Clipboard.SetDataObject(MyTextBox.SelectedText, true);
		}

		internal void CutText()
		{
			if (MyTextBox == null || MyProvider == null || MyTextBox.SelectionLength == 0)
				return;
			CopyText();
			int MyStart = MyTextBox.SelectionStart;
			// Both indices are inclusive, and the characters after the removed range shift left to
			// fill the gap.
			MyProvider.RemoveAt(MyStart, MyStart + MyTextBox.SelectionLength - 1);
			ShowText(MyStart);
		}

		internal void KeyDown(object sender, KeyEventArgs e)
		{
			if (MyProvider == null || MyTextBox == null)
				return;
			int MyStart = MyTextBox.SelectionStart;
			int MyLength = MyTextBox.SelectionLength;
			// Handled stops the text box from deleting as well; only the provider's result,
			// written back by ShowText, reaches the box.
			if (e.KeyCode == Keys.Delete)
			{
				if (MyLength > 0)
					MyProvider.RemoveAt(MyStart, MyStart + MyLength - 1);
				else if (MyStart < MyProvider.Length)
					MyProvider.RemoveAt(MyStart);
				ShowText(MyStart);
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Back)
			{
				if (MyLength > 0)
				{
					MyProvider.RemoveAt(MyStart, MyStart + MyLength - 1);
					ShowText(MyStart);
				}
				else if (MyStart > 0)
				{
					// The search runs leftward from the character before the caret, so literals
					// are skipped: in "12-3_" with the caret at 3, the '2' at position 1 is
					// removed and the caret moves to 1.
					int MyPos = MyProvider.FindEditPositionFrom(MyStart - 1, false);
					if (MyPos >= 0)
						MyProvider.RemoveAt(MyPos);
					ShowText(MyPos < 0 ? MyStart : MyPos);
				}
				e.Handled = true;
				// SuppressKeyPress keeps the backspace from also arriving as a KeyPress.
				e.SuppressKeyPress = true;
			}
		}

		/// <summary>Types one character into the next edit position; a character the mask refuses is not entered.</summary>
		internal void KeyPress(object sender, KeyPressEventArgs e)
		{
			// Marked handled first, so the text box never inserts the character itself and only
			// ShowText changes the text. A selection is removed before the character is placed,
			// and a refused character leaves the caret at the selection start.
			e.Handled = true;
			if (MyProvider == null || MyTextBox == null || char.IsControl(e.KeyChar))
				return;
			int MyStart = MyTextBox.SelectionStart;
			if (MyTextBox.SelectionLength > 0)
				MyProvider.RemoveAt(MyStart, MyStart + MyTextBox.SelectionLength - 1);
			int MyPos = MyProvider.FindEditPositionFrom(MyStart, true);
			if (MyPos >= 0 && MyProvider.Replace(e.KeyChar, MyPos))
				ShowText(MyPos + 1);
			else
				ShowText(MyStart);
		}

		internal void Enter(object sender, EventArgs e)
		{
			// The caret goes to the first unfilled edit position; a full mask returns -1, which is
			// shown as 0.
			int MyPos = MyProvider == null ? 0 : MyProvider.FindUnassignedEditPositionFrom(0, true);
			ShowText(MyPos < 0 ? 0 : MyPos);
		}

		internal void Leave(object sender, EventArgs e)
		{
			ShowText(0);
		}

		object IValidator.Parse(string value)
		{
			// The text itself is the value; no check is made here.
			return value;
		}

		bool IValidator.CheckKey(string text, ref char keyChar, ref int caretPos)
		{
			// VerifyChar only tests the character at caretPos and does not change the provider;
			// its result hint is discarded.
			return MyProvider == null || MyProvider.VerifyChar(keyChar, caretPos, out MaskedTextResultHint MyHint);
		}

		string IValidator.ToString(object value)
		{
			// With a mask, the value is ignored and the provider's current display text is
			// returned.
			return MyProvider == null ? Convert.ToString(value) : MyProvider.ToDisplayString();
		}

		string IValidator.GetDefString(object value)
		{
			return ((IValidator)this).ToString(value);
		}

		object IValidator.Default
		{
			get { return ""; }
		}
	}
}
