using System;
using System.Linq;
using System.Windows.Forms;
using Draterio.Windows.Forms.EntryLib.v1;
using Xunit;

namespace Controls.Tests
{
    public class EntryBoxTests
    {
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
            Button next = new Button { Top = 40 };
            using (new UiHost(box, next))
            {
                UiHost.Type(Inner(box), "4x2");
                Assert.Equal("42", Inner(box).Text);
                Assert.Equal(42, box.Value);
                next.Focus();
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
        public void EmptyTextFollowsTheNullType()
        {
            ELEntryBox box = new ELEntryBox();
            box.ValidationStyle.ValidationType = ValidationTypes.Numeric;
            using (new UiHost(box))
            {
                UiHost.Type(Inner(box), "7");
                Inner(box).Text = "";
                Assert.Equal(0, box.Value);
                box.ValidationStyle.NullType = NullTypes.AllowNull;
                UiHost.Type(Inner(box), "7");
                Inner(box).Text = "";
                Assert.Null(box.Value);
            }
        }
    }
}
