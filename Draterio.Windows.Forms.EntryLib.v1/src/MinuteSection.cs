/*
 * The minute part of a date/time entry box. It shows the owner's minute, steps it by whole minutes
 * within both DateTime and validation limits, and accepts typed digits. When the owner's Value is
 * not a DateTime, DateTime.Now is used as the base. The first typed digit enters edit mode and
 * writes the value. The second digit is appended and moves the selection onward. CommitChanges
 * parses the collected text and resets the edit state.
 */
using System;

namespace Draterio.Windows.Forms.EntryLib.v1 {
	internal class MinuteSection : BaseDateTimeSection {
		public MinuteSection(ELEntryBox owner):base(owner) {} // Empty constructor

		/// <summary>
		/// While editing, the raw typed text is shown instead of the value's minute. The "mm"
		/// format pads to two digits, so 5 becomes "05".
		/// </summary>
		public override string Text {
			get {
				DateTime MyDateTime = DateTime.Now;
				if (POwner.Value is DateTime) MyDateTime = (DateTime) POwner.Value;
				
				// Value to show:
				string RetVal = string.Empty;
					
				if (!InEdit) {
					RetVal = MyDateTime.Minute.ToString();
				} else {
					RetVal = PText;
				}
				if (SectionFormat == "mm") {
					RetVal = RetVal.PadLeft(2, '0');
				}
				return RetVal;
			}
			set { base.Text = value; }
		}

		/// <summary>
		/// First checks that adding the delta cannot pass DateTime.MaxValue, then checks it against
		/// the validation maximum. Example: with a maximum of 12:30, a value of 12:25 and a delta
		/// of 10, 12:20 is less than 12:25, so it returns false and the value is unchanged.
		/// </summary>
		public override bool Increment(int delta) {
			DateTime MyDateTime = DateTime.Now;
			if (POwner.Value is DateTime) MyDateTime = (DateTime) POwner.Value;

			TimeSpan MyTimeSpan = new TimeSpan(0, delta, 0);
			DateTime MyMaximumDateTime = DateTime.MaxValue;
			if (MyMaximumDateTime.Subtract(MyTimeSpan) >= MyDateTime) { // We prevent a system overflow
				if (POwner.ValidationStyle.DateTimeValidationStyle.Maximum.Subtract(MyTimeSpan) >= MyDateTime) {
					POwner.Value = MyDateTime.Add(MyTimeSpan);
					OnSectionValueChanged();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Mirrors Increment against DateTime.MinValue and the validation minimum. It returns
		/// false, leaving the value unchanged, if either limit would be crossed.
		/// </summary>
		public override bool Decrement(int delta) {
			DateTime MyDateTime = DateTime.Now;
			if (POwner.Value is DateTime) MyDateTime = (DateTime) POwner.Value;

			TimeSpan MyTimeSpan = new TimeSpan(0, delta, 0);
			DateTime MyMinimumDateTime = DateTime.MinValue;
			if (MyMinimumDateTime.Add(MyTimeSpan) <= MyDateTime) { // We prevent a system overflow
				if (POwner.ValidationStyle.DateTimeValidationStyle.Minimum.Add(MyTimeSpan) <= MyDateTime) {
					POwner.Value = MyDateTime.Subtract(MyTimeSpan);
					OnSectionValueChanged();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// PCharPos counts digits typed. Only the first digit is parsed immediately. The second is
		/// appended and left for CommitChanges to parse.
		/// </summary>
		public override bool InsertChar(char inputKey) {
			if (char.IsDigit(inputKey)) {
				PCharPos++;
				if (PCharPos > 1) { // We are in the second character
					PText += inputKey.ToString();
					POwner.SelectionPosition += 1; // Go to next section, if available!
					return true;
				}
				else { // We are in the first char
					InEdit = true;
					PText += inputKey.ToString();
					ParseInput();
					return true;
				}
			} else { // Non numeric char
				return false;
			}
		}

		internal override bool CommitChanges() {
			if (PText.Length > 0) {
				ParseInput();
				PText = string.Empty;
				PCharPos = 0;
				InEdit = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Values above 59 keep only the second digit, so "75" becomes "5" and gives minute 5. Year
		/// to second are kept from the current value, while milliseconds become zero.
		/// </summary>
		private void ParseInput() {
			DateTime MyDateTime = DateTime.Now;
			if (POwner.Value is DateTime) MyDateTime = (DateTime) POwner.Value;

			int ReadedDate = int.Parse(PText);
			if (ReadedDate < 0) {
				ReadedDate = 0;
				PText = "0";
			}
			else if (ReadedDate > 59) {
				PText = PText.Substring(1, 1);
				ReadedDate = int.Parse(PText);
			}
			POwner.Value = new DateTime(MyDateTime.Year, MyDateTime.Month, MyDateTime.Day, MyDateTime.Hour, ReadedDate, MyDateTime.Second);
		}
	}
}
