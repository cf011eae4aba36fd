/*
 * Handles the hour part of a date-time entry box. It formats the owner's hour for display, steps
 * it by whole hours within the owner's validation limits, and collects typed digits. Each method
 * works from the owner's Value when that is a DateTime, and from the current time otherwise. Typed
 * digits build up in PText, with PCharPos counting them; the first digit starts edit mode and is
 * applied at once, and CommitChanges applies the buffer and clears the edit state.
 */
using System;

namespace Draterio.Windows.Forms.EntryLib.v1
{
	internal class HourSection : BaseDateTimeSection
	{
		public HourSection(ELEntryBox owner) : base(owner) {

		} // End Function HourSection

		public override string Text {
			get {
				DateTime dtRef = DateTime.Now;
				if (POwner.Value is DateTime) {
					dtRef = (DateTime)POwner.Value;
				}
				string HourValue = string.Empty;

				// While editing, the typed text is shown as it is instead of the stored hour.
				if (!InEdit) {
					HourValue = dtRef.Hour.ToString();
					// A format starting with lowercase h shows afternoon hours on a 12-hour clock:
					// 15 becomes "3". Hours 0 to 12 are shown unchanged.
					if (SectionFormat.StartsWith("h") && dtRef.Hour > 12) {
						HourValue = (dtRef.Hour - 12).ToString();
					}
				} else {
					HourValue = PText;
				}
				// "hh" or "HH" pads to two digits, so 3 becomes "03"; the padding is also applied
				// to typed text.
				if (SectionFormat.ToLower() == "hh") {
					HourValue = HourValue.PadLeft(2, '0');
				}
				return HourValue;
			}
			set { base.Text = value; }
		} // End Property Text


		public override bool Increment(int delta) {
			DateTime dtRef = DateTime.Now;
			if (POwner.Value is DateTime) {
				dtRef = (DateTime)POwner.Value;
			}

			TimeSpan ts = new TimeSpan(delta, 0, 0);
			DateTime maxvalue = DateTime.MaxValue;
			// The first test stops Add from going past DateTime.MaxValue, and the second keeps the
			// result at or below the validation Maximum. For example, with the value at 22:00, a
			// Maximum of 23:30 and a delta of 2, 21:30 is below 22:00, so the step is refused.
			if (maxvalue.Subtract(ts) >= dtRef) {
				if (POwner.ValidationStyle.DateTimeValidationStyle.Maximum.Subtract(ts) >= dtRef) {
					POwner.Value = dtRef.Add(ts);
					OnSectionValueChanged();
					return true;
				}
			}
			return false;
		} // End Function Increment

		public override bool Decrement(int delta) {
			DateTime dtRef = DateTime.Now;
			if (POwner.Value is DateTime) {
				dtRef = (DateTime)POwner.Value;
			}
			TimeSpan ts = new TimeSpan(delta, 0, 0);
			DateTime minvalue = DateTime.MinValue;
			// This mirrors Increment, guarding DateTime.MinValue and the validation Minimum before
			// subtracting.
			if (minvalue.Add(ts) <= dtRef) {
				if (POwner.ValidationStyle.DateTimeValidationStyle.Minimum.Add(ts) <= dtRef) {
					POwner.Value = dtRef.Subtract(ts);
					OnSectionValueChanged();
					return true;
				}
			}
			return false;
		} // End Function Decrement

		public override bool InsertChar(char inputKey) {
			if (char.IsDigit(inputKey)) {
				PCharPos += 1;
				// Later digits are only added to the buffer and move the caret; they are parsed
				// when CommitChanges runs.
				if (PCharPos > 1) {
					PText += inputKey.ToString();
					POwner.SelectionPosition += 1;
					return true;
				} else {
					InEdit = true;
					PText += inputKey.ToString();
					// The first digit takes effect right away: typing '3' sets the hour to 3 while
					// edit mode continues.
					ParseInput();
					return true;
				}
			}
			return false;
		} // End Function InsertChar

		internal override bool CommitChanges() {
			if (PText.Length > 0) {
				ParseInput();
				PText = string.Empty;
				PCharPos = 0;
				InEdit = false;
				return true;
			}
			return false;
		} // End Function CommitChanges

		private void ParseInput() {
			DateTime dtRef = DateTime.Now;
			if (POwner.Value is DateTime) {
				dtRef = (DateTime)POwner.Value;
			}

			// A value below 1 becomes 1, and "00" is rewritten to "1". Above 24, only the second
			// digit is kept, so "35" becomes "5".
			int HourValue = int.Parse(PText);
			if (HourValue < 1) {
				HourValue = 1;
				if (PText.Length > 1) {
					PText = "1";
				}
			} else if (HourValue > 24) {
				PText = PText.Substring(1, 1);
				HourValue = int.Parse(PText);
			}
			// Hour 24 makes the DateTime constructor throw, and the catch turns it into midnight
			// of the next day. Any other failure leaves Value unchanged.
			try {
				POwner.Value = new DateTime(dtRef.Year, dtRef.Month, dtRef.Day, HourValue, dtRef.Minute, dtRef.Second);
			} catch {
				if (HourValue == 24) {
					POwner.Value = new DateTime(dtRef.Year, dtRef.Month, dtRef.Day, 0, dtRef.Minute, dtRef.Second).AddDays(1);
				}
			}
		} // End Function ParseInput
	} // End Class HourSection
} // End Namespace Draterio.Windows.Forms.EntryLib
