using System;
using System.Globalization;
using System.Linq;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Allows creation of named date intervals for use in QsearchCriteria.
    /// </summary>
    public sealed class DateIntervalBuilder
    {
        /// <summary>
        /// Provides the method for retrieval of the current DateTime.
        /// </summary>
        public delegate DateTime DateTimeProvider();

        /// <summary>
        /// Gets or sets the method to call to retrieve the current DateTime.
        /// </summary>
        public DateTimeProvider GetCurrentDateTime;

        /// <summary>
        /// Ends of intervals are computed as "start of next period minus EndOfDayMargin". With the
        /// default margin of 1 second, today ends at 23:59:59.
        /// </summary>
        private static readonly TimeSpan OneDay = new TimeSpan(1, 0, 0, 0);
        private static readonly TimeSpan TwoDays = new TimeSpan(2, 0, 0, 0);
        private static readonly TimeSpan OneWeek = new TimeSpan(7, 0, 0, 0);
        private static readonly TimeSpan TwoWeeks = new TimeSpan(14, 0, 0, 0);
        private const int NumberOfDaysInAWeek = 7;
        /// <summary>
        /// One second is the default gap between an interval's end and the start of the next
        /// period. This gap keeps adjacent intervals from sharing a boundary instant.
        /// </summary>
        private static readonly TimeSpan defaultEndOfDayMargin = new TimeSpan(0, 0, 1);

        private TimeSpan endOfDayMargin = defaultEndOfDayMargin;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateIntervalBuilder"/> class.
        /// </summary>
        public DateIntervalBuilder()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateIntervalBuilder"/> class.
        /// </summary>
        /// <param name="getCurrentDateTimeMethod">The method to use for finding the current DateTime.</param>
        public DateIntervalBuilder(DateTimeProvider getCurrentDateTimeMethod)
        {
            GetCurrentDateTime = getCurrentDateTimeMethod;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DateIntervalBuilder"/> class.
        /// </summary>
        /// <param name="getCurrentDateTimeMethod">The method to use for finding the current DateTime.</param>
        /// <param name="endOfDayMargin">The margin for last possible start of the last DateTime of a day.</param>
        public DateIntervalBuilder(DateTimeProvider getCurrentDateTimeMethod, TimeSpan? endOfDayMargin)
        {
            GetCurrentDateTime = getCurrentDateTimeMethod;
            if (endOfDayMargin.HasValue)
            {
                this.endOfDayMargin = endOfDayMargin.Value;
            }
        }

        /// <summary>
        /// Gets or sets the margin for the last start of the last DateTime of a day. The inclusion of a complete day
        /// in a date interval is calcutated as `start of day+1 day-end of day margin`.
        /// </summary>
        public TimeSpan EndOfDayMargin
        {
            get { return endOfDayMargin; }
            set { endOfDayMargin = value; }
        }

        /// <summary>
        /// Gets the current date and time.
        /// </summary>
        private DateTime GetTime()
        {
            // A provider set on the builder replaces the clock. This lets callers pin "now", for
            // example in tests.
            if (GetCurrentDateTime != null) return GetCurrentDateTime();
            return Time.Now;
        }

        #region Today

        /// <summary>
        /// Returns a named date interval that contains today.
        /// The end of the interval is the start of the next day minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> Today(string name)
        {
            DateTime todayStart = GetTime().Date;
            // Example: if now is 2020-03-10 15:30, the interval runs from 2020-03-10 00:00 to
            // 2020-03-10 23:59:59 with the default margin.
            DateTime todayEnd = todayStart + OneDay - EndOfDayMargin;
            return NamedValueSet<DateTime>.NewInterval(todayStart, todayEnd, name);
        }

        #endregion

        #region Day

        /// <summary>
        /// Returns a named date interval that contains tomorrow.
        /// The end of the interval is the start of the day after tomorrow minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> Tomorrow(string name)
        {
            DateTime tomorrowStart = GetTime().Date + OneDay;
            DateTime tomorrowEnd = tomorrowStart + OneDay - EndOfDayMargin;
            return NamedValueSet<DateTime>.NewInterval(tomorrowStart, tomorrowEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains yesterday.
        /// The end of the interval is the start of today minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> Yesterday(string name)
        {
            DateTime yesterdayStart = GetTime().Date - OneDay;
            DateTime yesterdayEnd = yesterdayStart + OneDay - EndOfDayMargin;
            return NamedValueSet<DateTime>.NewInterval(yesterdayStart, yesterdayEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains the day two days before the current day.
        /// The end of the interval is the start of the previous day minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> TwoDaysAgo(string name)
        {
            DateTime twoDaysAgoStart = GetTime().Date - TwoDays;
            DateTime twoDaysAgoEnd = twoDaysAgoStart + OneDay - EndOfDayMargin;
            return NamedValueSet<DateTime>.NewInterval(twoDaysAgoStart, twoDaysAgoEnd, name);
        }

        /// <summary>
        /// Returns an interval that starts at the start of the day 'dayCount' days before the current day.
        /// </summary>
        /// <param name="dayCount">Number of days to return interval for. Must be 1 or greater.</param>
        /// <param name="includeEntireCurrentDay">If true, interval ends at the end of the current day (the start of the next day minus the end of day margin); otherwise it ends at the end of yesterday.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LastXDays(int dayCount, bool includeEntireCurrentDay, string name)
        {
            if (dayCount < 1)
                throw new ArgumentOutOfRangeException("dayCount", dayCount, "Day count must be 1 or greater.");

            DateTime currentDay = GetTime().Date;
            // Example with dayCount 3 on 2020-03-10: the start is 2020-03-07 00:00. With
            // includeEntireCurrentDay false, the end is 2020-03-09 23:59:59, which covers three
            // whole days.
            DateTime startOfInterval = currentDay.AddDays(-dayCount);
            DateTime endOfInterval = includeEntireCurrentDay
                                         ? currentDay + OneDay - EndOfDayMargin
                                         : currentDay - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that ends at the end of the day 'dayCount' days after the current day.
        /// </summary>
        /// <param name="dayCount">Number of days to return interval for. Must be 1 or greater.</param>
        /// <param name="includeEntireCurrentDay">If true, interval starts at the start of the current day; otherwise it starts at the start of the next day.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> NextXDays(int dayCount, bool includeEntireCurrentDay, string name)
        {
            if (dayCount < 1)
                throw new ArgumentOutOfRangeException("dayCount", dayCount, "Day count must be 1 or greater.");

            DateTime currentDay = GetTime().Date;
            DateTime startOfInterval = includeEntireCurrentDay
                                           ? currentDay
                                           : currentDay + OneDay;
            // The end is the last day covered, which is dayCount days after today. Example with
            // dayCount 3 on 2020-03-10: the end is 2020-03-13 23:59:59.
            DateTime endOfInterval = currentDay.AddDays(dayCount) + OneDay - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        #endregion

        #region Week

        /// <summary>
        /// Walks back from the date to the culture's first day of the week, at midnight. The
        /// difference is wrapped into the range 0 to 6.
        /// </summary>
        private static DateTime GetWeekStartForDate(CultureInfo culture, DateTime date)
        {
            int startWeekDay = (int) culture.DateTimeFormat.FirstDayOfWeek;
            int thisWeekDay = (int) date.DayOfWeek;
            int diff = thisWeekDay - startWeekDay;
            // Example where the week starts on Monday (1) and the date is a Sunday (0): diff is
            // -1, which becomes 6, so the week start is six days earlier.
            if (diff < 0)
            {
                diff += NumberOfDaysInAWeek;
            }

            DateTime weekStart = date.Date.AddDays(-diff);
            return weekStart;
        }

        /// <summary>
        /// Returns a named date interval that contains the current week (according to the specified culture).
        /// The end of the interval is the start of the following week minus the end of day margin.
        /// </summary>
        /// <param name="culture">The culture to use to determine the current week start.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> CurrentWeek(CultureInfo culture, string name)
        {
            if (culture == null) throw new ArgumentNullException("culture", "Culture is required to determine the first day of the week.");
            DateTime weekStart = GetWeekStartForDate(culture, GetTime());
            DateTime weekEnd = weekStart + OneWeek - EndOfDayMargin;
            return NamedValueSet<DateTime>.NewInterval(weekStart, weekEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains the following week according to the specified culture.
        /// The end of the interval is the start of the week after the following week minus the end of day margin.
        /// </summary>
        /// <param name="culture">The culture to use to determine the current week start.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> NextWeek(CultureInfo culture, string name)
        {
            if (culture == null) throw new ArgumentNullException("culture", "Culture is required to determine the first day of the week.");
            DateTime weekStart = GetWeekStartForDate(culture, GetTime()) + OneWeek;
            DateTime weekEnd = weekStart + OneWeek - EndOfDayMargin;
            return NamedValueSet<DateTime>.NewInterval(weekStart, weekEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains the last completed week according to the specified culture.
        /// The end of the interval is the start of the current week minus the end of day margin.
        /// </summary>
        /// <param name="culture">The culture to use to determine the current week start.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LastWeek(CultureInfo culture, string name)
        {
            if (culture == null) throw new ArgumentNullException("culture", "Culture is required to determine the first day of the week.");
            DateTime weekStart = GetWeekStartForDate(culture, GetTime()) - OneWeek;
            DateTime weekEnd = weekStart + OneWeek - EndOfDayMargin;
            return NamedValueSet<DateTime>.NewInterval(weekStart, weekEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains the week preceeding the last completed week according to the specified culture.
        /// The end of the interval is the start of the last completed week minus the end of day margin.
        /// </summary>
        /// <param name="culture">The culture to use to determine the current week start.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> TwoWeeksAgo(CultureInfo culture, string name)
        {
            if (culture == null) throw new ArgumentNullException("culture", "Culture is required to determine the first day of the week.");
            DateTime weekStart = GetWeekStartForDate(culture, GetTime()) - TwoWeeks;
            DateTime weekEnd = weekStart + OneWeek - EndOfDayMargin;
            return NamedValueSet<DateTime>.NewInterval(weekStart, weekEnd, name);
        }

        /// <summary>
        /// Returns an interval that starts at the start of the week that is 'weekCount' weeks before the current week (using the specified culture).
        /// </summary>
        /// <param name="culture">The culture to use for calculations.</param>
        /// <param name="weekCount">Week count. Must be 1 or greater.</param>
        /// <param name="includeEntireCurrentWeek">If true, interval ends at the end of the current week (the start of the following week minus the end of day margin);
        /// otherwise it ends at the end of the previous week.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LastXWeeks(CultureInfo culture, int weekCount, bool includeEntireCurrentWeek, string name)
        {
            if (culture == null) throw new ArgumentNullException("culture", "Culture is required to determine the first day of the week.");
            if (weekCount < 1)
                throw new ArgumentOutOfRangeException("weekCount", weekCount, "Week count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime weekStart = GetWeekStartForDate(culture, currentDateTime);
            // Goes weekCount whole weeks back from the start of the current week. Example with
            // weekCount 2: the start is 14 days before the current week's start.
            DateTime startOfInterval = weekStart.AddDays(-weekCount * NumberOfDaysInAWeek);
            DateTime endOfInterval = includeEntireCurrentWeek
                                         ? weekStart + OneWeek - EndOfDayMargin
                                         : weekStart - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that starts at the start of the week that is 'weekCount' weeks before the current week (using the specified culture)
        /// and ends at the current day.
        /// </summary>
        /// <param name="culture">The culture to use for calculations.</param>
        /// <param name="weekCount">Week count. Must be 1 or greater.</param>
        /// <param name="includeToday">If true, interval ends at the end of the current day (the start of the next day minus the end of day margin);
        /// otherwise it ends at yesterday.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LastXWeeksTillToday(CultureInfo culture, int weekCount, bool includeToday, string name)
        {
            if (culture == null) throw new ArgumentNullException("culture", "Culture is required to determine the first day of the week.");
            if (weekCount < 1)
                throw new ArgumentOutOfRangeException("weekCount", weekCount, "Week count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime weekStart = GetWeekStartForDate(culture, currentDateTime);
            DateTime startOfInterval = weekStart.AddDays(-weekCount * NumberOfDaysInAWeek);
            // Unlike LastXWeeks, the end tracks today rather than the week boundary. The interval
            // therefore covers part of the current week.
            DateTime endOfInterval = includeToday
                                         ? currentDateTime.Date + OneDay - EndOfDayMargin
                                         : currentDateTime.Date - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that starts at the start of the first week after the current week (using the specified culture)
        /// and ends at 'weekCount' weeks from the current week.
        /// </summary>
        /// <param name="culture">The culture to use to determine the start of the first day of the week.</param>
        /// <param name="weekCount">Week count. Must be 1 or greater.</param>
        /// <param name="includeEntireCurrentWeek">If true, interval starts at the start of the current week; otherwise it starts at the start of the next week.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> NextXWeeks(CultureInfo culture, int weekCount, bool includeEntireCurrentWeek, string name)
        {
            if (culture == null) throw new ArgumentNullException("culture", "Culture is required to determine the first day of the week.");
            if (weekCount < 1)
                throw new ArgumentOutOfRangeException("weekCount", weekCount, "Week count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime weekStart = GetWeekStartForDate(culture, currentDateTime);
            DateTime followingWeekStart = weekStart + OneWeek;
            DateTime startOfInterval = includeEntireCurrentWeek ? weekStart : followingWeekStart;
            // The end lies weekCount weeks past the start of the following week. Example with
            // weekCount 1: the interval ends just before the week after next begins.
            DateTime endOfInterval = followingWeekStart.AddDays(weekCount * NumberOfDaysInAWeek) - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that starts at the current or the next day
        /// and ends at the end of the week that is 'weekCount' weeks after the current week (using the specified culture).
        /// </summary>
        /// <param name="culture">The culture to use to determine the start of the first day of the week.</param>
        /// <param name="weekCount">Week count. Must be 1 or greater.</param>
        /// <param name="includeToday">If true, interval starts at the start of the current day; otherwise it starts at the start of the next day.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> NextXWeeksFromToday(CultureInfo culture, int weekCount, bool includeToday, string name)
        {
            if (culture == null) throw new ArgumentNullException("culture", "Culture is required to determine the first day of the week.");
            if (weekCount < 1)
                throw new ArgumentOutOfRangeException("weekCount", weekCount, "Week count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime weekStart = GetWeekStartForDate(culture, currentDateTime);
            DateTime followingWeekStart = weekStart + OneWeek;
            // The start is today or tomorrow, while the end is still aligned to a week boundary.
            DateTime startOfInterval = includeToday ? currentDateTime.Date : currentDateTime.Date + OneDay;
            DateTime endOfInterval = followingWeekStart.AddDays(weekCount * NumberOfDaysInAWeek) - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that matches the earlier part of the current week (using the specified culture) or an empty interval
        /// if today is the first day of week.
        /// </summary>
        /// <param name="culture">The culture to use to determine the start of the first day of the week.</param>
        /// <param name="includeToday">If true, interval ends at the end of the current day; otherwise it ends at the end of yesterday.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> EarlierInTheCurrentWeek(CultureInfo culture, bool includeToday, string name)
        {
            if (culture == null) throw new ArgumentNullException("culture", "Culture is required to determine the first day of the week.");

            DateTime currentDate = GetTime().Date;
            DateTime weekStart = GetWeekStartForDate(culture, currentDate);
            DateTime startOfInterval = weekStart;
            DateTime endOfInterval = includeToday
                                         ? currentDate + OneDay - EndOfDayMargin
                                         : currentDate - EndOfDayMargin;

            // When includeToday is false and today is the first day of the week, the end falls
            // before the start. A zero-length interval is returned at the week start instead.
            if (endOfInterval < startOfInterval)
            {
                return NamedValueSet<DateTime>.NewInterval(startOfInterval, startOfInterval, name);
            }

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that matches the later part of the current week (using the specified culture) or an empty interval
        /// if today is the last day of week.
        /// </summary>
        /// <param name="culture">The culture to use to determine the start of the first day of the week.</param>
        /// <param name="includeToday">If true, interval starts at the start of the current day; otherwise it starts at the start of tomorrow.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LaterInTheCurrentWeek(CultureInfo culture, bool includeToday, string name)
        {
            if (culture == null) throw new ArgumentNullException("culture", "Culture is required to determine the first day of the week.");

            DateTime currentDate = GetTime().Date;
            DateTime nextWeekStart = GetWeekStartForDate(culture, currentDate) + OneWeek;
            DateTime startOfInterval = includeToday
                                           ? currentDate
                                           : currentDate + OneDay;
            DateTime endOfInterval = nextWeekStart - EndOfDayMargin;

            // When includeToday is false and today is the last day of the week, tomorrow is
            // already past the end. A zero-length interval is returned at tomorrow.
            if (endOfInterval < startOfInterval)
            {
                return NamedValueSet<DateTime>.NewInterval(startOfInterval, startOfInterval, name);
            }

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        #endregion

        #region Month

        /// <summary>
        /// Returns midnight on the 1st of the date's month. Any time of day is dropped.
        /// </summary>
        private DateTime GetMonthStartForDate(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }

        private DateTime GetMonthEndForDate(DateTime date)
        {
            // Adding a month to the 1st handles varying month lengths. Example: for February 2020,
            // the end is 2020-02-29 23:59:59.
            return GetMonthStartForDate(date).AddMonths(1) - EndOfDayMargin;
        }

        /// <summary>
        /// Returns a named date interval that contains the current month.
        /// The end of the interval is the start of the following month minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> CurrentMonth(string name)
        {
            DateTime monthStart = GetMonthStartForDate(GetTime());
            DateTime monthEnd = GetMonthEndForDate(monthStart);
            return NamedValueSet<DateTime>.NewInterval(monthStart, monthEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains the following month.
        /// The end of the interval is the start of the month after the following minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> NextMonth(string name)
        {
            // AddMonths is applied before truncating to the 1st. If the day does not exist in the
            // target month, AddMonths clamps it, and the result is still the right month.
            DateTime monthStart = GetMonthStartForDate(GetTime().AddMonths(1));
            DateTime monthEnd = GetMonthEndForDate(monthStart);
            return NamedValueSet<DateTime>.NewInterval(monthStart, monthEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains the previous month.
        /// The end of the interval is the start of the current month minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LastMonth(string name)
        {
            DateTime monthStart = GetMonthStartForDate(GetTime().AddMonths(-1));
            DateTime monthEnd = GetMonthEndForDate(monthStart);
            return NamedValueSet<DateTime>.NewInterval(monthStart, monthEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains the month two months before the current month.
        /// The end of the interval is the start of the last month minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> TwoMonthsAgo(string name)
        {
            DateTime monthStart = GetMonthStartForDate(GetTime().AddMonths(-2));
            DateTime monthEnd = GetMonthEndForDate(monthStart);
            return NamedValueSet<DateTime>.NewInterval(monthStart, monthEnd, name);
        }

        /// <summary>
        /// Returns an interval that starts at the first day of the month 'monthCount' months before the current month.
        /// </summary>
        /// <param name="monthCount">Month count. Must be 1 or greater.</param>
        /// <param name="includeEntireCurrentMonth">If true, interval ends at the end of the current month (the start of the following month minus the end of day margin);
        /// otherwise it ends at the end of the previous month.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LastXMonths(int monthCount, bool includeEntireCurrentMonth, string name)
        {
            if (monthCount < 1)
                throw new ArgumentOutOfRangeException("monthCount", monthCount, "Month count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime monthStart = GetMonthStartForDate(currentDateTime);
            // Example with monthCount 2 in March 2020: the start is 2020-01-01.
            DateTime startOfInterval = monthStart.AddMonths(-monthCount);
            DateTime endOfInterval = includeEntireCurrentMonth
                                         ? GetMonthEndForDate(currentDateTime)
                                         : monthStart - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that starts at the first day of the month 'monthCount' months before the current month
        /// and ends at the current day.
        /// </summary>
        /// <param name="monthCount">Month count. Must be 1 or greater.</param>
        /// <param name="includeToday">If true, interval ends at the end of the current day (the start of the next day minus the end of day margin);
        /// otherwise it ends at yesterday.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LastXMonthsTillToday(int monthCount, bool includeToday, string name)
        {
            if (monthCount < 1)
                throw new ArgumentOutOfRangeException("monthCount", monthCount, "Month count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime monthStart = GetMonthStartForDate(currentDateTime);
            DateTime startOfInterval = monthStart.AddMonths(-monthCount);
            DateTime endOfInterval = includeToday
                                         ? currentDateTime.Date + OneDay - EndOfDayMargin
                                         : currentDateTime.Date - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that starts at the first day of the month after the current month
        /// and ends at the last day of month 'monthCount' from the current month.
        /// </summary>
        /// <param name="monthCount">Month count. Must be 1 or greater.</param>
        /// <param name="includeEntireCurrentMonth">If true, interval starts at the first day of the current month; otherwise it starts at the first day of the next month.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> NextXMonths(int monthCount, bool includeEntireCurrentMonth, string name)
        {
            if (monthCount < 1)
                throw new ArgumentOutOfRangeException("monthCount", monthCount, "Month count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime thisMonthStart = GetMonthStartForDate(currentDateTime);
            DateTime followingMonthStart = thisMonthStart.AddMonths(1);
            DateTime startOfInterval = includeEntireCurrentMonth ? thisMonthStart : followingMonthStart;
            // Example with monthCount 1 in March 2020: the following month starts 2020-04-01, and
            // the end is 2020-04-30 23:59:59.
            DateTime endOfInterval = followingMonthStart.AddMonths(monthCount) - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that starts at the current or the next day
        /// and ends at the last day of month 'monthCount' from the current month.
        /// </summary>
        /// <param name="monthCount">Month count. Must be 1 or greater.</param>
        /// <param name="includeToday">If true, interval starts at the start of the current day; otherwise it starts at the start of the next day.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> NextXMonthsFromToday(int monthCount, bool includeToday, string name)
        {
            if (monthCount < 1)
                throw new ArgumentOutOfRangeException("monthCount", monthCount, "Month count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime thisMonthStart = GetMonthStartForDate(currentDateTime);
            DateTime followingMonthStart = thisMonthStart.AddMonths(1);
            DateTime startOfInterval = includeToday ? currentDateTime.Date : currentDateTime.Date + OneDay;
            DateTime endOfInterval = followingMonthStart.AddMonths(monthCount) - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that matches the earlier part of the current month or an empty interval
        /// if today is the first day of month.
        /// </summary>
        /// <param name="includeToday">If true, interval ends at the end of the current day; otherwise it ends at the end of yesterday.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> EarlierInTheCurrentMonth(bool includeToday, string name)
        {
            DateTime currentDate = GetTime().Date;
            DateTime monthStart = GetMonthStartForDate(currentDate);
            DateTime startOfInterval = monthStart;
            DateTime endOfInterval = includeToday
                                         ? currentDate + OneDay - EndOfDayMargin
                                         : currentDate - EndOfDayMargin;

            // When includeToday is false and today is the 1st, the end comes before the month
            // start. A zero-length interval is returned at the month start instead.
            if (endOfInterval < startOfInterval)
            {
                return NamedValueSet<DateTime>.NewInterval(startOfInterval, startOfInterval, name);
            }

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that matches the later part of the current month or an empty interval
        /// if today is the last day of month.
        /// </summary>
        /// <param name="includeToday">If true, interval starts at the start of the current day; otherwise it starts at the start of tomorrow.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LaterInTheCurrentMonth(bool includeToday, string name)
        {
            DateTime currentDate = GetTime().Date;
            DateTime startOfInterval = includeToday
                                           ? currentDate
                                           : currentDate + OneDay;
            DateTime endOfInterval = GetMonthEndForDate(currentDate);

            // When includeToday is false and today is the last day of the month, the start is past
            // the end. A zero-length interval is returned at the start instead.
            if (endOfInterval < startOfInterval)
            {
                return NamedValueSet<DateTime>.NewInterval(startOfInterval, startOfInterval, name);
            }

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }
        #endregion

        #region Year

        private DateTime GetYearStartForDate(DateTime date)
        {
            return new DateTime(date.Year, 1, 1);
        }

        private DateTime GetYearEndForDate(DateTime date)
        {
            // Example for 2020: the end is 2020-12-31 23:59:59 with the default margin.
            return GetYearStartForDate(date).AddYears(1) - EndOfDayMargin;
        }

        /// <summary>
        /// Returns a named date interval that contains the current year.
        /// The end of the interval is the start of the following year minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> CurrentYear(string name)
        {
            DateTime yearStart = GetYearStartForDate(GetTime());
            DateTime yearEnd = GetYearEndForDate(yearStart);
            return NamedValueSet<DateTime>.NewInterval(yearStart, yearEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains the following year.
        /// The end of the interval is the start of the year after the following year minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> NextYear(string name)
        {
            // AddYears on 29 February lands on 28 February in a non-leap year, which is still the
            // right year.
            DateTime yearStart = GetYearStartForDate(GetTime().AddYears(1));
            DateTime yearEnd = GetYearEndForDate(yearStart);
            return NamedValueSet<DateTime>.NewInterval(yearStart, yearEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains the previous year.
        /// The end of the interval is the start of the current year minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LastYear(string name)
        {
            DateTime yearStart = GetYearStartForDate(GetTime().AddYears(-1));
            DateTime yearEnd = GetYearEndForDate(yearStart);
            return NamedValueSet<DateTime>.NewInterval(yearStart, yearEnd, name);
        }

        /// <summary>
        /// Returns a named date interval that contains the year two years before the current year.
        /// The end of the interval is the start of the previous year minus the end of day margin.
        /// </summary>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> TwoYearsAgo(string name)
        {
            DateTime yearStart = GetYearStartForDate(GetTime().AddYears(-2));
            DateTime yearEnd = GetYearEndForDate(yearStart);
            return NamedValueSet<DateTime>.NewInterval(yearStart, yearEnd, name);
        }

        /// <summary>
        /// Returns an interval that starts at the first day of the year 'yearCount' years before the current year.
        /// </summary>
        /// <param name="yearCount">Year count. Must be 1 or greater.</param>
        /// <param name="includeEntireCurrentYear">If true, interval ends at the end of the current year (the start of the following year minus the end of day margin);
        /// otherwise it ends at the end of the previous year.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LastXYears(int yearCount, bool includeEntireCurrentYear, string name)
        {
            if (yearCount < 1)
                throw new ArgumentOutOfRangeException("yearCount", yearCount, "Year count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime yearStart = GetYearStartForDate(currentDateTime);
            // Example with yearCount 2 in 2020: the start is 2018-01-01.
            DateTime startOfInterval = yearStart.AddYears(-yearCount);
            DateTime endOfInterval = includeEntireCurrentYear
                                         ? GetYearEndForDate(currentDateTime)
                                         : yearStart - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that starts at the first day of the year 'yearCount' years before the current year
        /// and ends at the current day.
        /// </summary>
        /// <param name="yearCount">Year count. Must be 1 or greater.</param>
        /// <param name="includeToday">If true, interval ends at the end of the current day (the start of the next day minus the end of day margin);
        /// otherwise it ends at yesterday.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LastXYearsTillToday(int yearCount, bool includeToday, string name)
        {
            if (yearCount < 1)
                throw new ArgumentOutOfRangeException("yearCount", yearCount, "Year count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime yearStart = GetYearStartForDate(currentDateTime);
            DateTime startOfInterval = yearStart.AddYears(-yearCount);
            DateTime endOfInterval = includeToday
                                         ? currentDateTime.Date + OneDay - EndOfDayMargin
                                         : currentDateTime.Date - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that starts at the first day of the year after the current year
        /// and ends at the last day of year 'yearCount' from the current year.
        /// </summary>
        /// <param name="yearCount">Year count. Must be 1 or greater.</param>
        /// <param name="includeEntireCurrentYear">If true, interval starts at the first day of the current year; otherwise it starts at the first day of the next year.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> NextXYears(int yearCount, bool includeEntireCurrentYear, string name)
        {
            if (yearCount < 1)
                throw new ArgumentOutOfRangeException("yearCount", yearCount, "Year count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime thisYearStart = GetYearStartForDate(currentDateTime);
            DateTime followingYearStart = thisYearStart.AddYears(1);
            DateTime startOfInterval = includeEntireCurrentYear ? thisYearStart : followingYearStart;
            // Example with yearCount 1 in 2020: the end is 2021-12-31 23:59:59.
            DateTime endOfInterval = followingYearStart.AddYears(yearCount) - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }


        /// <summary>
        /// Returns an interval that starts at the current or the next day
        /// and ends at the last day of year 'yearCount' from the current year.
        /// </summary>
        /// <param name="yearCount">Year count. Must be 1 or greater.</param>
        /// <param name="includeToday">If true, interval starts at the start of the current day; otherwise it starts at the start of the next day.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> NextXYearsFromToday(int yearCount, bool includeToday, string name)
        {
            if (yearCount < 1)
                throw new ArgumentOutOfRangeException("yearCount", yearCount, "Year count must be 1 or greater.");

            DateTime currentDateTime = GetTime();
            DateTime thisYearStart = GetYearStartForDate(currentDateTime);
            DateTime followingYearStart = thisYearStart.AddYears(1);
            DateTime startOfInterval = includeToday ? currentDateTime.Date : currentDateTime.Date + OneDay;
            DateTime endOfInterval = followingYearStart.AddYears(yearCount) - EndOfDayMargin;

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }


        /// <summary>
        /// Returns an interval that matches the earlier part of the current year or an empty interval
        /// if today is the first day of the year.
        /// </summary>
        /// <param name="includeToday">If true, interval ends at the end of the current day; otherwise it ends at the end of yesterday.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> EarlierInTheCurrentYear(bool includeToday, string name)
        {
            DateTime currentDate = GetTime().Date;
            DateTime yearStart = GetYearStartForDate(currentDate);
            DateTime startOfInterval = yearStart;
            DateTime endOfInterval = includeToday
                                         ? currentDate + OneDay - EndOfDayMargin
                                         : currentDate - EndOfDayMargin;

            // When includeToday is false and today is 1 January, the end comes before the year
            // start. A zero-length interval is returned at the year start instead.
            if (endOfInterval < startOfInterval)
            {
                return NamedValueSet<DateTime>.NewInterval(startOfInterval, startOfInterval, name);
            }

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }

        /// <summary>
        /// Returns an interval that matches the later part of the current year or an empty interval
        /// if today is the last day of the year.
        /// </summary>
        /// <param name="includeToday">If true, interval starts at the start of the current day; otherwise it starts at the start of tomorrow.</param>
        /// <param name="name">Name of the builder result.</param>
        public NamedValueSet<DateTime> LaterInTheCurrentYear(bool includeToday, string name)
        {
            DateTime currentDate = GetTime().Date;
            DateTime startOfInterval = includeToday
                                           ? currentDate
                                           : currentDate + OneDay;
            DateTime endOfInterval = GetYearEndForDate(currentDate);

            // When includeToday is false and today is 31 December, the start is past the end. A
            // zero-length interval is returned at the start instead.
            if (endOfInterval < startOfInterval)
            {
                return NamedValueSet<DateTime>.NewInterval(startOfInterval, startOfInterval, name);
            }

            return NamedValueSet<DateTime>.NewInterval(startOfInterval, endOfInterval, name);
        }
        #endregion
    }
}
