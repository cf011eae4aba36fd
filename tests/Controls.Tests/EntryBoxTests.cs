/*
 * Tests of ELEntryBox for each of its validation types (numeric, mask, date and time, string
 * casing), each run with the box shown inside a UiHost that is disposed when the test ends. Keys
 * reach the box in two ways: UiHost.Type sends text to the inner TextBox that Inner finds, and the
 * masked date and time tests call the non-public ProcessCmdKey by reflection. The results are read
 * back through the box's Value and Text and through the inner box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1;
using Xunit;

namespace Controls.Tests
{
    public class EntryBoxTests
    {
        /// <summary>
        /// Only the box's direct children are searched, and First throws if none of them is a
        /// TextBox.
        /// </summary>
        private static TextBox Inner(ELEntryBox box)
        {
            return box.Controls.OfType<TextBox>().First();
        }

        [Fact]
        public void NumericEntryRefusesLettersAndReportsTheValue()
        {
            ELEntryBox box = new ELEntryBox();
            box.ValidationStyle.ValidationType = ValidationTypes.Numeric;
            int changes = 0;
            box.ValueChanged += (s, e) => changes++;
            // The button sits 40 pixels down so it does not cover the box; focusing it later moves
            // focus out of the entry box.
            Button next = new Button { Top = 40 };
            using (new UiHost(box, next))
            {
                // The letter is refused, so "4x2" leaves "42". Assert.Equal compares the boxed
                // Value by Equals, so Value must be an Int32 here; an Int64 42 would not match.
                UiHost.Type(Inner(box), "4x2");
                Assert.Equal("42", Inner(box).Text);
                Assert.Equal(42, box.Value);
                next.Focus();
                // The test waits up to 2000 ms for exactly one ValueChanged after focus leaves; a
                // second event before the check would keep the count from ever equalling one.
                Assert.True(UiHost.WaitFor(() => changes == 1, 2000));
            }
        }

        [Fact]
        public void MaskEntryKeepsLiteralsAndRefusesWrongCharacters()
        {
            ELEntryBox box = new ELEntryBox();
            box.ValidationStyle.ValidationType = ValidationTypes.Mask;
            box.ValidationStyle.MaskValidationStyle.Mask = "000-00-0000";
            using (new UiHost(box))
            {
                // Five digits fill only the first two sections of the mask, so the entry is not
                // yet valid. The "x" in the next call is refused and "6789" fills the last four
                // slots, keeping both dashes.
                UiHost.Type(Inner(box), "12345");
                Assert.False(box.IsEntryValid());
                UiHost.Type(Inner(box), "x6789");
                Assert.Equal("123-45-6789", Inner(box).Text);
                Assert.Equal("123456789", box.UnMaskedText);
                Assert.True(box.IsEntryValid());
            }
        }

        [Fact]
        public void DateEntryOutsideTheRangeFallsBackToTheNearestAllowedDay()
        {
            ELEntryBox box = new ELEntryBox();
            box.ValidationStyle.ValidationType = ValidationTypes.DateTime;
            // Only a maximum is set: 4 March 2020 is kept as it is, while June 2021 is past the
            // maximum and becomes 31 December 2020.
            box.ValidationStyle.DateTimeValidationStyle.Maximum = new DateTime(2020, 12, 31);
            using (new UiHost(box))
            {
                box.Value = new DateTime(2020, 3, 4);
                Assert.Equal(new DateTime(2020, 3, 4), box.Value);
                box.Value = new DateTime(2021, 6, 1);
                Assert.Equal(new DateTime(2020, 12, 31), box.Value);
            }
        }

        [Fact]
        public void MaskedDateEntryStepsAndTypesSectionBySection()
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The culture is set before the box is built so that the short date is M/d/yyyy, and
            // it is put back once the host is up.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            ELEntryBox box = new ELEntryBox();
            box.ValidationStyle.ValidationType = ValidationTypes.DateTime;
            box.ValidationStyle.DateTimeValidationStyle.FormatType = DateTimeFormatTypes.ShortDate;
            box.ValidationStyle.DateTimeValidationStyle.EntryType = DateTimeEntryTypes.Masked;
            box.Value = new DateTime(2024, 1, 31);
            // An empty Message is passed because only the key matters to these tests; the return
            // value is ignored.
            System.Reflection.MethodInfo key = typeof(ELEntryBox).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Func<Keys, object> press = k => key.Invoke(box, new object[] { new Message(), k });
            using (new UiHost(box))
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                box.Focus();
                // The WaitFor result is not asserted, so a box that never gets focus fails later
                // at the value checks.
                UiHost.WaitFor(() => box.Focused, 1000);
                // M/d/yyyy: the month is the first section.
                press(Keys.Up);
                // Up raises the month from January to February, and 2024 is a leap year, so day 31
                // becomes 29. Typing 1 then 2 sets the month to 12 and the day stays 29.
                Assert.Equal(new DateTime(2024, 2, 29), box.Value);
                press(Keys.D1);
                press(Keys.D2);
                Assert.Equal(new DateTime(2024, 12, 29), box.Value);
            }
        }

        [Fact]
        public void EmptyTextFollowsTheNullType()
        {
            ELEntryBox box = new ELEntryBox();
            box.ValidationStyle.ValidationType = ValidationTypes.Numeric;
            using (new UiHost(box))
            {
                UiHost.Type(Inner(box), "7");
                // With the default null type, clearing the text gives 0; once AllowNull is set,
                // the same clearing gives null.
                Inner(box).Text = "";
                Assert.Equal(0, box.Value);
                box.ValidationStyle.NullType = NullTypes.AllowNull;
                UiHost.Type(Inner(box), "7");
                Inner(box).Text = "";
                Assert.Null(box.Value);
            }
        }
    

        [Fact]
        public void MaskedTimeEntryTakesZerosAsTyped()
        {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // en-GB makes the long time pattern HH:mm:ss with a 24-hour hour, so the value starts
            // at 14:30:45.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB");
            ELEntryBox box = new ELEntryBox();
            box.ValidationStyle.ValidationType = ValidationTypes.DateTime;
            box.ValidationStyle.DateTimeValidationStyle.FormatType = DateTimeFormatTypes.LongTime;
            box.ValidationStyle.DateTimeValidationStyle.EntryType = DateTimeEntryTypes.Masked;
            box.Value = new DateTime(2024, 1, 31, 14, 30, 45);
            System.Reflection.MethodInfo key = typeof(ELEntryBox).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            Func<Keys, object> press = k => key.Invoke(box, new object[] { new Message(), k });
            using (new UiHost(box))
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                box.Focus();
                UiHost.WaitFor(() => box.Focused, 1000);
                // HH:mm:ss: "0" then "5" in the hour is five o'clock, and the caret moves on to the minute.
                press(Keys.D0);
                press(Keys.D5);
                Assert.Equal(new TimeSpan(5, 30, 45), ((DateTime)box.Value).TimeOfDay);
                // After the hour is complete the caret is on the minute, so Right moves it to the
                // second; typing 0 there turns 45 seconds into 0 and leaves 30 minutes as they
                // were.
                press(Keys.Right);
                press(Keys.D0);
                Assert.Equal(new TimeSpan(5, 30, 0), ((DateTime)box.Value).TimeOfDay);
            }
        }

        [Fact]
        public void NumericEntryReadsParenthesesAsNegativeAndTakesUnsignedTypes()
        {
            ELEntryBox signed = new ELEntryBox();
            signed.ValidationStyle.ValidationType = ValidationTypes.Numeric;
            // With parentheses allowed, "(5)" is read as -5.
            signed.ValidationStyle.NumericValidationStyle.AllowParenthesess = true;
            ELEntryBox unsigned = new ELEntryBox { Top = 40 };
            unsigned.ValidationStyle.ValidationType = ValidationTypes.Numeric;
            // A UInt32 type makes Value a uint, which is why it is compared with 42u rather than
            // 42.
            unsigned.ValidationStyle.NumericValidationStyle.NumericType = NumericTypes.UInt32;
            using (new UiHost(signed, unsigned))
            {
                UiHost.Type(Inner(signed), "(5)");
                Assert.Equal(-5, signed.Value);
                UiHost.Type(Inner(unsigned), "4x2");
                Assert.Equal("42", Inner(unsigned).Text);
                Assert.Equal(42u, unsigned.Value);
            }
        }

        [Fact]
        public void ProperCasingKeepsEveryDotAndBlank()
        {
            ELEntryBox box = new ELEntryBox();
            box.ValidationStyle.StringValidationStyle.CharacterCasing = Draterio.Windows.Forms.EntryLib.v1.CharacterCasing.Proper;
            using (new UiHost(box))
            {
                // Each word after a dot starts with a capital, and the double dot and the trailing
                // blank stay in the text.
                UiHost.Type(Inner(box), "one..two. ");
                Assert.Equal("One..Two. ", box.Value);
            }
        }

        [Fact]
        public void ASubStyleSetBeforeTheStyleMeetsItsBoxIsKept()
        {
            ValidationStyle style = new ValidationStyle();
            // The string sub-style is replaced and set to upper case while the style stands alone;
            // assigning the style to the box afterwards must keep it.
            style.StringValidationStyle = new StringValidationStyle();
            style.StringValidationStyle.CharacterCasing = Draterio.Windows.Forms.EntryLib.v1.CharacterCasing.Upper;
            ELEntryBox box = new ELEntryBox { ValidationStyle = style };
            using (new UiHost(box))
            {
                UiHost.Type(Inner(box), "ab");
                Assert.Equal("AB", box.Value);
            }
        }

        [Fact]
        public void AReplacedStyleOfTheActiveTypeTakesOver()
        {
            ELEntryBox box = new ELEntryBox();
            using (new UiHost(box))
            {
                // No ValidationType is set, yet the new string style applies to the typing, so
                // assigning it to a live box takes over from the old one.
                StringValidationStyle upper = new StringValidationStyle();
                upper.CharacterCasing = Draterio.Windows.Forms.EntryLib.v1.CharacterCasing.Upper;
                box.ValidationStyle.StringValidationStyle = upper;
                UiHost.Type(Inner(box), "ab");
                Assert.Equal("AB", Inner(box).Text);
            }
        }

        [Fact]
        public void ACasedKeyReplacesTheSelectionWhereItIs()
        {
            ELEntryBox box = new ELEntryBox { Width = 200 };
            box.ValidationStyle.StringValidationStyle.CharacterCasing = Draterio.Windows.Forms.EntryLib.v1.CharacterCasing.Upper;
            using (new UiHost(box))
            {
                UiHost.Type(Inner(box), "ABCD");
                // Select(1, 2) covers "BC". The typed "x" becomes "X" and replaces that selection
                // in place, leaving the caret at 2, just after the X.
                Inner(box).Select(1, 2);
                UiHost.Type(Inner(box), "x");
                Assert.Equal("AXD", Inner(box).Text);
                Assert.Equal(2, Inner(box).SelectionStart);
            }
        }
    }
}
