using System;
using System.Windows.Forms;

namespace Draterio.Windows.Forms.EntryLib.v1
{
    /// <summary>
    /// The class deals with the AM/PM text in the text box portion of the control.
    /// </summary>
    ///  <permission cref="System.Security.PermissionSet">Public
    /// Fully trusted code is defined as 'safe to expose to all callers', despite the level of demand. Partially trusted code must also be aware of the assumptions they make about the permission level of their callers. It is assumed that most code will use implicit Demands in all cases, simply protecting resources to the current set of granted permissions. However, it is also useful for even fully trusted code to explicitly guard the resources they access at the function/method level.
    /// For complete information about Code Access Security, please consult the Redistributable Library Documentation.</permission>
    internal class AMPMSection : BaseDateTimeSection
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">Text Box Portion of the control.</param>
        public AMPMSection(ELEntryBox owner)
            : base(owner)
        {

        }


        /// <summary>
        /// Controls the textual value in the control
        /// A otherwise base of an empty string value
        /// Allows
        /// </summary>
        public override string Text{
            // The getter recomputes the text on every read and stores it in PText, which
            // InsertChar then reads to decide which half of the day is current.
            get{
                PText = string.Empty;
                DateTime MyDate = DateTime.Now;
                // A null or non-DateTime value falls back to the current clock time, so the
                // section still shows AM or PM.
                if (POwner.Value is DateTime)
                {
                    MyDate = (DateTime)POwner.Value;
                }
                
                // Noon itself counts as PM: 12:00 gives TotalHours 12.0, which passes this test.
                if (MyDate.TimeOfDay.TotalHours >= 12)
                {
                    PText = "PM";
                }
                else
                {
                    PText = "AM";
                }
                return PText;
            }
            set{
                base.Text = value;
            }
        }

        /// <summary>
        /// Inserts an for the entered key pressed for the AM and PM
        /// </summary>
        /// <param name="inputKey">The key the user pressed</param>
        /// <returns>
        /// True if the value of the control changed
        /// False if it did not 
        /// </returns>
        public override bool InsertChar(char inputKey)
        {
            // Only letters are considered, and the case is ignored, so 'A' and 'a' act the same;
            // digits and other keys leave the value unchanged and return false.
            if (Char.IsLetter(inputKey))
            {
                String StrNew = inputKey.ToString();
                DateTime MyDate = DateTime.Now;
                if (POwner.Value is DateTime)
                {
                    MyDate = (DateTime)POwner.Value;
                }
                // PText comes from the last read of Text; if Text was not read after the value
                // changed, this comparison uses the earlier half of the day.
                if (StrNew.ToLower() == "a" && PText == "PM")
                {
                    // Moving back twelve hours keeps the hour on the clock face and the minutes;
                    // 15:30 becomes 03:30 on the same date.
                    POwner.Value = MyDate.Subtract(new TimeSpan(12, 0, 0));
                    return true;
                }
                else if (StrNew.ToLower() == "p" && PText == "AM")
                {
                    // Moving forward twelve hours from a morning time stays on the same date;
                    // 09:15 becomes 21:15.
                    POwner.Value = MyDate.Add(new TimeSpan(12, 0, 0));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Increments the date time
        /// </summary>
        /// <param name="delta">The number of positions to move in that direction</param>
        /// <returns>
        /// True if the value of the control changed
        /// False if it did not 
        /// </returns>
        public override bool Increment(int delta)
        {
            // The delta is ignored because there are only two states; any step toggles between AM
            // and PM.
            if (PText == "PM")
            {
                return InsertChar('a');
            }
            return InsertChar('p');
        }


        /// <summary>
        /// Decrements the date time
        /// </summary>
        /// <param name="delta">The number of positions to move in that direction</param>
        /// <returns>
        /// True if the value of the control changed
        /// False if it did not 
        /// </returns>
        public override bool Decrement( int delta )
        {
            // With two states, a step down and a step up reach the same result, so Decrement
            // reuses Increment.
            return Increment(delta);
        }

    }
}
