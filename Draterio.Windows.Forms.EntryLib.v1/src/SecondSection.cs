using System;
namespace Draterio.Windows.Forms.EntryLib.v1
{
	/// <summary>
	/// Represents the second section of a DateTimeEntryBox.
	/// </summary>
	internal class SecondSection : BaseDateTimeSection
	{
		#region Constructors

		public SecondSection(ELEntryBox owner)
			: base(owner)
		{
		}

		#endregion

		#region Instance methods

		/// <summary>
		/// Gets or sets the section value as text.
		/// </summary>
		public override string Text
		{
			get
			{
				// When the owner holds no DateTime, the current time is used, so the section shows
				// the current second.
				DateTime value = DateTime.Now;
				if (this.POwner.Value is DateTime)
				{
					value = (DateTime)this.POwner.Value;
				}

				string result = string.Empty;
				if (!this.InEdit)
				{
					result = value.Second.ToString();
				}
				else
				{
					result = this.PText;
				}

				// With the "ss" format, 7 is shown as "07"; other formats show "7".
				if (this.SectionFormat == "ss")
				{
					return result.PadLeft(2, '0');
				}
				else
				{
					return result;
				}
			}
			set
			{
				base.Text = value;
			}
		}

		#region IDateTimeSection

		/// <summary>
		/// Increments the value of the section.
		/// </summary>
		/// <param name="delta">Amount to increment.</param>
		/// <returns>True if section value does not exceed maximum value, otherwise false.</returns>
		public override bool Increment(int delta)
		{
			DateTime value = DateTime.Now;
			if (this.POwner.Value is DateTime)
			{
				value = (DateTime)this.POwner.Value;
			}

			// The limits are checked by subtracting from them, so value.Add never passes
			// DateTime.MaxValue. With a Maximum of 12:00:00, a value of 11:59:58 and a delta of 5,
			// 11:59:55 < value, so nothing changes. Passing 59 carries into the minute, because
			// the whole DateTime is shifted.
			TimeSpan delta2 = new TimeSpan(0, 0, delta);
			if (DateTime.MaxValue.Subtract(delta2) >= value && this.POwner.ValidationStyle.DateTimeValidationStyle.Maximum.Subtract(delta2) >= value)
			{
				this.POwner.Value = value.Add(delta2);
				this.OnSectionValueChanged();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Decrements the value of the section.
		/// </summary>
		/// <param name="delta">Amount to decrement.</param>
		/// <returns>True if section value does not exceed minimum value, otherwise false.</returns>
		public override bool Decrement(int delta)
		{
			DateTime value = DateTime.Now;
			if (this.POwner.Value is DateTime)
			{
				value = (DateTime)this.POwner.Value;
			}

			TimeSpan delta2 = new TimeSpan(0, 0, delta);
			// This mirrors Increment: the limits are checked by adding to them, so value.Subtract
			// never goes below DateTime.MinValue.
			if (DateTime.MinValue.Add(delta2) <= value && this.POwner.ValidationStyle.DateTimeValidationStyle.Minimum.Add(delta2) <= value)
			{
				this.POwner.Value = value.Subtract(delta2);
				this.OnSectionValueChanged();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Inserts a character in the section.
		/// </summary>
		/// <param name="inputKey">Character to insert.</param>
		/// <returns>True if the section is updated, false if the character was rejected.</returns>
		public override bool InsertChar(char inputKey)
		{
			if (char.IsDigit(inputKey))
			{
				// The first digit starts editing and is applied at once. Later digits are only
				// appended and move the caret; they take effect in CommitChanges.
				this.PCharPos += 1;

				if (this.PCharPos > 1)
				{
					this.PText += inputKey.ToString();
					this.POwner.SelectionPosition += 1;
					return true;
				}

				this.InEdit = true;
				this.PText += inputKey.ToString();

				this.ParseInput();
				return true;
			}

			return false;
		}

		#endregion

		internal override bool CommitChanges()
		{
			// Returns false when nothing was typed. After parsing, the edit state is cleared so
			// the next key starts a new entry.
			if (this.PText.Length > 0)
			{
				this.ParseInput();

				//Restore Section data to original (old) value
				this.PText = string.Empty;
				this.PCharPos = 0;
				this.InEdit = false;
				return true;
			}
			return false;
		}

		private void ParseInput()
		{
			DateTime value = DateTime.Now;
			if (this.POwner.Value is DateTime)
			{
				value = (DateTime)this.POwner.Value;
			}

			// A negative number becomes 0. A number above 59 keeps only its second digit, so "75" becomes 5.
			int val = int.Parse(this.PText);
			if (val < 0)
			{
				val = 0;
				this.PText = "0";
			}
			else if (val > 59)
			{
				this.PText = this.PText.Substring(1, 1);
				val = int.Parse(this.PText);
			}

			// Only the second changes. Milliseconds drop to 0 and Kind becomes Unspecified,
			// because a new DateTime is built.
			this.POwner.Value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, val);
		}
		#endregion
	}
}
