using System;
using System.Text;

namespace ElriNia
{
    /// <summary>
    /// Defines the interval at which a PeriodicEvent will repeat, or Never for a one-time event
    /// </summary>
    [Serializable]
    public class PeriodicEvent
    {
        private EventInterval _ei;
        private DateTime _timeOfDay;
        private DayOfWeek _weeklyDay;
        private DayOfWeek _monthlyDay;
        private WeekOfMonth _monthlyWeek;

        /// <summary>
        /// The interval (Never, Daily, Weekly or Monthly)
        /// </summary>
        public EventInterval Interval
        {
            get { return _ei; }
            set { _ei = value; }
        }

        /// <summary>
        /// The day and time
        /// </summary>
        public DateTime TimeOfDay
        {
            get { return _timeOfDay; }
            set { _timeOfDay = value; }
        }

        /// <summary>
        /// The day of the week on which the event will occur
        /// </summary>
        public DayOfWeek WeeklyDay
        {
            get { return _weeklyDay; }
            set { _weeklyDay = value; }
        }

        /// <summary>
        /// The day of the week on which the event will occur
        /// </summary>
        public DayOfWeek MonthlyDay
        {
            get { return _monthlyDay; }
            set { _monthlyDay = value; }
        }

        /// <summary>
        /// The week (1st, 2nd, 3rd, or last) on which the event will occur
        /// </summary>
        public WeekOfMonth MonthlyWeek
        {
            get { return _monthlyWeek; }
            set { _monthlyWeek = value; }
        }

        /// <summary>
        /// Default CTOR
        /// </summary>
        public PeriodicEvent()
        {
            Interval = EventInterval.Never;
            // A Never event is parked at 1 January 3000, so any comparison with a real date puts
            // it last.
            TimeOfDay = new DateTime(3000, 1, 1);			// incase we're never
            WeeklyDay = DayOfWeek.Sunday;
            MonthlyDay = DayOfWeek.Sunday;
            MonthlyWeek = WeekOfMonth.First;
        }

        /// <summary>
        /// Used to determine the next occurrence of this event
        /// </summary>
        /// <returns>The next Date & Time of the event</returns>
        public DateTime CalculateNextEvent()
        {
            // Besides returning the result, this overwrites TimeOfDay with the computed date and
            // time. Only its clock time is read back as input, except in the Second and Third
            // monthly cases, which also read its Day.
            DateTime dt, now;

            if (this.Interval == EventInterval.Never)
            {
                dt = new DateTime(3000, 1, 1);					// incase we're never
                // Never keeps the stored clock time but always moves the date to 1 January 3000.
                TimeOfDay = dt.Add(TimeOfDay.TimeOfDay);
            }
            else
            {
                // The base date is today, or tomorrow once the current time of day has reached the
                // event's time of day. At 09:10, an event set for 09:45 stays on today.
                now = DateTime.Now;
                dt = now.Date;

                // if the time the event would've happened happened already, use tomorrow as base
                if (now.TimeOfDay >= TimeOfDay.TimeOfDay)
                {
                    dt = DateTime.Now.Date;
                    dt = dt.AddDays(1);
                }

                // create the Date with the Date of desired day and TimeOfDay
                dt = dt.Date;
                // TimeOfDay now carries the base date. The Second and Third monthly cases compare
                // against TimeOfDay.Day, so this has to happen before the switch.
                TimeOfDay = dt.Add(TimeOfDay.TimeOfDay);

                if (Interval == EventInterval.Daily)
                {
                    // do this for day since we'll be modifying date by looping through days of week
                    dt = dt.Date;
                    TimeOfDay = dt.Add(TimeOfDay.TimeOfDay);
                }
                else if (Interval == EventInterval.Weekly)
                {
                    //advance day by day until we find desired day of week
                    while (dt.DayOfWeek != WeeklyDay)
                    {
                        // This takes at most six steps. The base date itself is kept when it
                        // already falls on WeeklyDay.
                        dt = dt.AddDays(1);
                        dt = dt.Date;
                    }
                    dt = dt.Date;
                    TimeOfDay = dt.Add(TimeOfDay.TimeOfDay);
                }
                else if (Interval == EventInterval.Monthly)
                {
                    switch (MonthlyWeek)
                    {
                        case WeekOfMonth.First:
                            // This finds the next MonthlyDay on or after the base date. A day
                            // above 7 means this month's first one is past, so the search restarts
                            // on the 1st of the following month. Example: if it lands on 16 March,
                            // the search restarts from 1 April.
                            dt = NextDayOfWeek(dt, MonthlyDay);
                            // make sure this occurs In the 1st week
                            if (dt.Day > 7)
                            {
                                // start all over with 1st day of this month
                                // and go to next month
                                dt = new DateTime(dt.Year, dt.Month, 1);
                                dt = dt.AddMonths(1);
                                dt = NextDayOfWeek(dt, MonthlyDay);
                            }
                            break;

                        case WeekOfMonth.Second:
                            // Days 8 to 14 hold exactly one of each weekday, so the result is the
                            // second MonthlyDay of the base month.
                            dt = new DateTime(dt.Year, dt.Month, 8);
                            dt = NextDayOfWeek(dt, MonthlyDay);
                            // make sure it doesn't occur before valid window
                            if (dt.Day < TimeOfDay.Day)
                            {
                                // That date is before the base day, so the second one of the next
                                // month is taken instead. Example: base 20 May and second Tuesday
                                // on 13 May, so the event moves to June.
                                dt = new DateTime(dt.Year, dt.Month, 8);
                                dt = dt.AddMonths(1);
                                dt = NextDayOfWeek(dt, MonthlyDay);
                            }
                            break;

                        case WeekOfMonth.Third:
                            // Days 15 to 21 hold the third of each weekday, with the same
                            // next-month fallback as the second week.
                            dt = new DateTime(dt.Year, dt.Month, 15);
                            dt = NextDayOfWeek(dt, MonthlyDay);
                            if (dt.Day < TimeOfDay.Day)
                            {
                                dt = new DateTime(dt.Year, dt.Month, 15);
                                dt = dt.AddMonths(1);
                                dt = NextDayOfWeek(dt, MonthlyDay);
                            }
                            break;

                        case WeekOfMonth.Last:
                            now = DateTime.Now;
                            DateTime baseDay = dt;
                            // This is looked up in the base date's month. If it falls before the base
                            // date, the month after the base date is used instead.
                            dt = LastDayOfWeekInMonth(baseDay, MonthlyDay);
                            // already passed this month, use next month
                            if (dt < baseDay)
                                dt = LastDayOfWeekInMonth(baseDay.AddMonths(1), MonthlyDay);
                            break;
                    }//switch
                    dt = dt.Date;
                    TimeOfDay = dt.Add(TimeOfDay.TimeOfDay);
                }//else of daily/weekly
            }
            return TimeOfDay;
        }

        /// <summary>
        /// Given a DayOfWeek and a starting proviso, return the date of the next weekday. 
        /// </summary>
        /// <param name="day">The starting proviso</param>
        /// <param name="dow">The desired day of the week</param>
        /// <returns>The desired DateTime value</returns>
        private DateTime NextDayOfWeek(DateTime day, DayOfWeek dow)
        {
            // Returns day itself when it already matches. Otherwise the result is at most six days
            // later, and day's time of day is kept.
            DateTime dt = day;
            while (dt.DayOfWeek != dow)
                dt = dt.AddDays(1);
            return dt;
        }

        /// <summary>
        /// Given a DayOfWeek and a day in a month, calculate the last day of
        /// that week in the given month
        /// </summary>
        /// <param name="day">The given day in the month</param>
        /// <param name="dow">The desired day of the week</param>
        /// <returns>The Date of last day of week in month</returns>
        private DateTime LastDayOfWeekInMonth(DateTime day, DayOfWeek dow)
        {
            // This steps back from the month's last day to the latest dow on or before it.
            // Example: the month ends on a Wednesday (3) and dow is Friday (5), so delta 2 becomes
            // -5, five days back. delta always lies in -6..0.
            DateTime dt = new DateTime(day.Year, day.Month, 1);
            dt = dt.AddMonths(1);					// start with first day of next month
            dt = dt.AddDays(-1);					// move to last day of previous
            DayOfWeek given = dt.DayOfWeek;
            int delta = (int)dow - (int)given;
            if (delta > 0)
                delta -= 7;
            System.Diagnostics.Debug.Assert(delta <= 0);
            dt = dt.AddDays(delta);
            return dt;
        }

        public override string ToString()
        {
            // Never prints only the interval name, and Daily has no day part.
            StringBuilder sb = new StringBuilder();
            sb.Append(Interval.ToString());
            if (Interval != EventInterval.Never)
            {
                if (Interval == EventInterval.Monthly)
                {
                    sb.Append(" on ");
                    sb.Append(MonthlyWeek.ToString());
                    sb.Append(" ");
                    sb.Append(MonthlyDay.ToString());
                }
                else if (Interval == EventInterval.Weekly)
                {
                    sb.Append(" on ");
                    sb.Append(WeeklyDay.ToString());
                }
                sb.Append(" at ");
                // This is the current culture's short time pattern, so the output varies with
                // regional settings.
                sb.Append(TimeOfDay.ToString("t"));
            }//not never
            return sb.ToString();
        }

    }// PeriodicEvent
}
