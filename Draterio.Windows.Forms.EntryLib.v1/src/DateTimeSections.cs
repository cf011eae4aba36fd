/*
 * Splits a masked date/time entry into sections that each edit one part of the owner's Value.
 * Digits typed into a section build up PText, and after every digit ParseInput rebuilds a date and
 * hands it to SetOwnerDate, which rejects dates outside the validation range and otherwise stores
 * the value and raises SectionValueChanged. Once a section holds its full count of digits it
 * clears its edit state and moves the owner's SelectionPosition on. Increment and Decrement shift
 * the date with DateTime arithmetic through the same range check, and SectionsCollection builds
 * sections by type and wires their change handler.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal delegate void SectionValueChangedHandler(BaseDateTimeSection sender);

	/// <summary>
	/// One part (day, month, year, hour, …, or a separator) of a masked date/time ELEntryBox.
	/// Typed digits collect in PText while InEdit; CommitChanges writes them to the owner's value.
	/// </summary>
	internal abstract class BaseDateTimeSection
	{
		protected ELEntryBox POwner;
		protected string PText = string.Empty;
		/// <summary>
		/// Number of digits typed in the current edit; InsertDigit compares it with the section's
		/// digit limit.
		/// </summary>
		protected int PCharPos = 0;
		internal bool InEdit = false;
		/// <summary>
		/// Pattern of this part, such as "dd", "MMM" or "yyyy"; the Text getters pick their output
		/// from it.
		/// </summary>
		internal string SectionFormat = string.Empty;
		internal bool Selected = false;
		internal Rectangle Bounds = Rectangle.Empty;

		internal event SectionValueChangedHandler SectionValueChanged;

		protected BaseDateTimeSection(ELEntryBox owner)
		{
			POwner = owner;
		}

		public virtual string Text
		{
			get { return PText; }
			set { PText = value; }
		}

		public virtual bool Increment(int delta) { return false; }
		public virtual bool Decrement(int delta) { return false; }
		public virtual bool InsertChar(char inputKey) { return false; }

		/// <summary>
		/// Ends an edit without touching the owner's value, which ParseInput has already written;
		/// the base returns false, so a Separator never reports a change.
		/// </summary>
		internal virtual bool CommitChanges()
		{
			PText = string.Empty;
			PCharPos = 0;
			InEdit = false;
			return false;
		}

		/// <summary>
		/// While Bounds is still Rectangle.Empty no point matches.
		/// </summary>
		internal bool Hittest(int x, int y)
		{
			return Bounds.Contains(x, y);
		}

		protected void OnSectionValueChanged()
		{
			if (SectionValueChanged != null)
				SectionValueChanged(this);
		}

		/// <summary>The owner's date, or now when it holds none.</summary>
		protected DateTime OwnerDate
		{
			// Any Value that is not a DateTime, such as null, falls back to the current time, so
			// editing an empty box starts from now.
			get { return POwner.Value is DateTime ? (DateTime)POwner.Value : DateTime.Now; }
		}

		/// <summary>Sets the owner's date when it lies in the allowed range.</summary>
		protected bool SetOwnerDate(DateTime value)
		{
			DateTimeValidationStyle MyStyle = POwner.ValidationStyle.DateTimeValidationStyle;
			// Both limits are inclusive; an out-of-range date returns false and leaves Value and
			// subscribers untouched.
			if (value < MyStyle.Minimum || value > MyStyle.Maximum)
				return false;
			POwner.Value = value;
			OnSectionValueChanged();
			return true;
		}

		/// <summary>Digit entry shared by the day, month and year parts: up to maxDigits digits, then the next part.</summary>
		protected bool InsertDigit(char inputKey, int maxDigits)
		{
			// A non-digit returns false with the section unchanged.
			if (!char.IsDigit(inputKey))
				return false;
			InEdit = true;
			PText += inputKey.ToString();
			PCharPos += 1;
			// The value is applied after every digit, not only when the section is full: typing 1
			// then 5 into a dd section sets day 1, then day 15.
			ParseInput();
			// At the limit the edit ends here, so a later CommitChanges sees an empty PText and
			// returns false.
			if (PCharPos >= maxDigits)
			{
				PText = string.Empty;
				PCharPos = 0;
				InEdit = false;
				POwner.SelectionPosition += 1;
			}
			return true;
		}

		protected virtual void ParseInput() { }
	}

	internal class Separator : BaseDateTimeSection
	{
		public Separator(ELEntryBox owner) : base(owner) { }
	}

	internal class DaySection : BaseDateTimeSection
	{
		public DaySection(ELEntryBox owner) : base(owner) { }

		public override string Text
		{
			get
			{
				// While editing, the raw typed digits are shown instead of the formatted day.
				if (InEdit) return PText;
				DateTime MyDate = OwnerDate;
				switch (SectionFormat)
				{
					case "dd": return MyDate.Day.ToString("00");
					case "ddd": return POwner.ValidationStyle.DateTimeValidationStyle.MyDateTimeFormat.GetAbbreviatedDayName(MyDate.DayOfWeek);
					case "dddd": return POwner.ValidationStyle.DateTimeValidationStyle.MyDateTimeFormat.GetDayName(MyDate.DayOfWeek);
					// Any other pattern, such as "d", gives the day without padding.
					default: return MyDate.Day.ToString();
				}
			}
			set { base.Text = value; }
		}

		/// <summary>
		/// AddDays rolls over month and year ends, so 31 Jan plus one gives 1 Feb.
		/// </summary>
		public override bool Increment(int delta) { return SetOwnerDate(OwnerDate.AddDays(delta)); }
		public override bool Decrement(int delta) { return SetOwnerDate(OwnerDate.AddDays(-delta)); }
		public override bool InsertChar(char inputKey) { return InsertDigit(inputKey, 2); }

		protected override void ParseInput()
		{
			DateTime MyDate = OwnerDate;
			int MyDay = int.Parse(PText);
			// Clamped to the owner's month: in a 28-day month typing 3 then 1 gives day 3, then 31
			// clamped to 28, and "00" gives day 1.
			MyDay = Math.Max(1, Math.Min(MyDay, DateTime.DaysInMonth(MyDate.Year, MyDate.Month)));
			SetOwnerDate(new DateTime(MyDate.Year, MyDate.Month, MyDay, MyDate.Hour, MyDate.Minute, MyDate.Second));
		}

		internal override bool CommitChanges()
		{
			// True only when digits were typed and not yet cleared by reaching the digit limit.
			bool MyResult = PText.Length > 0;
			base.CommitChanges();
			return MyResult;
		}
	}

	internal class MonthSection : BaseDateTimeSection
	{
		public MonthSection(ELEntryBox owner) : base(owner) { }

		public override string Text
		{
			get
			{
				if (InEdit) return PText;
				DateTime MyDate = OwnerDate;
				switch (SectionFormat)
				{
					case "MM": return MyDate.Month.ToString("00");
					case "MMM": return POwner.ValidationStyle.DateTimeValidationStyle.MyDateTimeFormat.GetAbbreviatedMonthName(MyDate.Month);
					case "MMMM": return POwner.ValidationStyle.DateTimeValidationStyle.MyDateTimeFormat.GetMonthName(MyDate.Month);
					default: return MyDate.Month.ToString();
				}
			}
			set { base.Text = value; }
		}

		/// <summary>
		/// AddMonths keeps the day where it can and otherwise takes the month's last day, so 31 Jan
		/// plus one month lands at the end of February.
		/// </summary>
		public override bool Increment(int delta) { return SetOwnerDate(OwnerDate.AddMonths(delta)); }
		public override bool Decrement(int delta) { return SetOwnerDate(OwnerDate.AddMonths(-delta)); }
		public override bool InsertChar(char inputKey) { return InsertDigit(inputKey, 2); }

		protected override void ParseInput()
		{
			DateTime MyDate = OwnerDate;
			// A first digit of 0 is applied as month 1 until the second digit arrives.
			int MyMonth = Math.Max(1, Math.Min(int.Parse(PText), 12));
			// The day is cut to the new month's length so the DateTime constructor does not throw:
			// 31 Mar with 04 typed gives 30 Apr.
			int MyDay = Math.Min(MyDate.Day, DateTime.DaysInMonth(MyDate.Year, MyMonth));
			SetOwnerDate(new DateTime(MyDate.Year, MyMonth, MyDay, MyDate.Hour, MyDate.Minute, MyDate.Second));
		}

		internal override bool CommitChanges()
		{
			bool MyResult = PText.Length > 0;
			base.CommitChanges();
			return MyResult;
		}
	}

	internal class YearSection : BaseDateTimeSection
	{
		public YearSection(ELEntryBox owner) : base(owner) { }

		public override string Text
		{
			get
			{
				if (InEdit) return PText;
				DateTime MyDate = OwnerDate;
				if (SectionFormat.Length <= 2)
					return (MyDate.Year % 100).ToString(SectionFormat == "yy" ? "00" : "0");
				return MyDate.Year.ToString("0000");
			}
			set { base.Text = value; }
		}

		public override bool Increment(int delta) { return SetOwnerDate(OwnerDate.AddYears(delta)); }
		public override bool Decrement(int delta) { return SetOwnerDate(OwnerDate.AddYears(-delta)); }
		public override bool InsertChar(char inputKey) { return InsertDigit(inputKey, SectionFormat.Length <= 2 ? 2 : 4); }

		/// <summary>Applies the typed year once it is complete (two digits for yy, four for yyyy).</summary>
		protected override void ParseInput()
		{
			int MyDigits = SectionFormat.Length <= 2 ? 2 : 4;
			// A partial entry changes nothing, so typing 2 then 0 into yyyy leaves the year alone
			// until four digits are in.
			if (PText.Length < MyDigits)
				return;
			DateTime MyDate = OwnerDate;
			int MyYear = int.Parse(PText);
			if (MyDigits == 2)
				MyYear = POwner.ValidationStyle.DateTimeValidationStyle.MyDateTimeFormat.Calendar.ToFourDigitYear(MyYear);
			// Keeps a typed 0000 at year 1, the lowest year DateTime accepts.
			MyYear = Math.Max(1, MyYear);
			// 29 Feb moved into a non-leap year becomes 28 Feb.
			int MyDay = Math.Min(MyDate.Day, DateTime.DaysInMonth(MyYear, MyDate.Month));
			SetOwnerDate(new DateTime(MyYear, MyDate.Month, MyDay, MyDate.Hour, MyDate.Minute, MyDate.Second));
		}

		internal override bool CommitChanges()
		{
			bool MyResult = PText.Length > 0;
			base.CommitChanges();
			return MyResult;
		}
	}

	/// <summary>The parts of a masked date/time entry, in display order.</summary>
	internal class SectionsCollection : CollectionBase
	{
		private ELEntryBox POwner;

		public SectionsCollection(ELEntryBox owner)
		{
			POwner = owner;
		}

		public BaseDateTimeSection this[int index]
		{
			get { return (BaseDateTimeSection)List[index]; }
		}

		public BaseDateTimeSection Add(Type sectionType, SectionValueChangedHandler handler)
		{
			// sectionType must derive from BaseDateTimeSection and have a constructor taking an
			// ELEntryBox, or the creation or the cast throws.
			BaseDateTimeSection MySection = (BaseDateTimeSection)Activator.CreateInstance(sectionType, new object[] { POwner });
			// The handler is attached before the section is stored; a null handler leaves the
			// section without subscribers.
			if (handler != null)
				MySection.SectionValueChanged += handler;
			List.Add(MySection);
			// Returned so the caller can set SectionFormat and the other fields.
			return MySection;
		}
	}
}
