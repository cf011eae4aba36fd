/*
 * Runs NumberFormatter, PhoneMask, DialRule and PeriodicEvent on fixed inputs. As used here,
 * NumberFormatter takes a country code (1 or 44), the dial plan length and the trunk access digit
 * "9".
 */
using System;
using Xunit;

namespace ElriNia.Tests
{
	/// <summary>
	/// Number handling: NumberFormatter with the shipped country list and masks, and dial rules.
	/// </summary>
	public class NumberTests
	{
		[Theory]
		[InlineData("2125551234", "(212) 555-1234")]          // a local mask
		[InlineData("9 1 212 555 1234", "(212) 555-1234")]    // trunk access and national prefix dropped
		[InlineData("011 44 20 7946 0000", "+44 (2079) 460000")] // international prefix: country and its mask
		[InlineData("+61 2 9876 5432", "+61 2 9876 5432")]    // "+" form
		[InlineData("S5551234", "555-1234")]                  // leading sync letter dropped
		public void FormatsUsNumbers(string dialed, string shown)
		{
			var fmt = new NumberFormatter(1, 4, "9");
			Assert.Equal(shown, fmt.FormatNumber(dialed));
		}

		[Fact]
		public void ExtensionsOfTheDialPlanLengthStayAsDialed()
		{
			// Five digits match a dial plan length of 5 and stay as dialed. With a length of 4,
			// the same digits are formatted as "1-2345".
			Assert.Equal("12345", new NumberFormatter(1, 5, "9").FormatNumber("12345"));
			Assert.Equal("1-2345", new NumberFormatter(1, 4, "9").FormatNumber("12345"));
		}

		[Fact]
		public void CountryListAndMasksAreShipped()
		{
			var fmt = new NumberFormatter(44, 4, "9");
			// With country 44, the shipped list gives that country "00" as its international
			// prefix.
			Assert.Equal("00", fmt.CountryCodes.Find("44").IddPrefix);
			Assert.Equal("(01632) 960001", fmt.FormatNumber("01632 960001"));
		}

		[Theory]
		[InlineData("9xxx", "9123", true)]
		[InlineData("9xxx", "91234", false)]
		[InlineData("9xxx", "8123", false)]
		[InlineData("911", "911", true)]
		[InlineData("xxxx", "1234", true)]     // any four-digit number
		public void DialRulesMatch(string rule, string number, bool match)
		{
			Assert.Equal(match, new DialRule(rule).isMatch(number));
		}

		[Fact]
		public void EmptyAndPartlyTypedNumbersAreFormatted()
		{
			// An empty number stays empty. A partial number fills the mask only as far as its
			// digits go, so "21255" gives "(212) 55".
			Assert.Equal("", new NumberFormatter(1, 4, "9").FormatNumber(""));
			Assert.Equal("(212) 55", new PhoneMask("(nnn) nnn-nnnn").formatNumber("21255"));
		}

		[Fact]
		public void DailyEventLaterInTheHourIsToday()
		{
			// A time one minute ahead is still to come today, so the next daily event is exactly
			// that time, not the same time tomorrow.
			DateTime at = DateTime.Now.AddMinutes(1);
			var ev = new PeriodicEvent { Interval = EventInterval.Daily, TimeOfDay = at };
			Assert.Equal(at, ev.CalculateNextEvent());
		}

		[Fact]
		public void PhoneMaskFormatsDigits()
		{
			var mask = new PhoneMask("(nnn) nnn-nnnn");
			// Separators in the input are not compared with the mask's separators. Seven digits do
			// not fit the ten-digit mask.
			Assert.True(mask.isMatch("212-555-1234"));
			Assert.False(mask.isMatch("5551234"));
			Assert.Equal("(212) 555-1234", mask.formatNumber("2125551234"));
		}
	}
}
