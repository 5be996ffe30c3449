/*
 * Describes one festival or anniversary as a date pattern in which a Year, Month or Day of zero or
 * below acts as a wildcard, and answers questions about that pattern for a given date. OnTime
 * tests whether a date matches the pattern. IsExpired tests whether a pattern with a fixed year
 * lies wholly in the past. GetDetails renders the pattern as text. GetCountdownDays uses
 * GetRecentDate to find the next matching date after the given one, then turns the gap into whole
 * days capped by CountdownMaxDays.
 */
using System;
using System.Xml.Serialization;

namespace WallPaperCalendar3
{
    #region Festival
    [Serializable]
    public class Festival
    {
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// 年
        /// </summary>
        public int Year
        {
            get
            {
                return _Year;
            }
            set
            {
                _Year = value;
            }
        }

        /// <summary>
        /// 月
        /// </summary>
        public int Month
        {
            get
            {
                return _Month;
            }
            set
            {
                _Month = value;
            }
        }

        /// <summary>
        /// 日
        /// </summary>
        public int Day
        {
            get
            {
                return _Day;
            }
            set
            {
                _Day = value;
            }
        }

        /// <summary>
        /// Defaults to false; IsExpired computes expiry but does not read this flag.
        /// </summary>
        bool _AutoDeleteWhenExpired = false;
        /// <summary>
        /// 已过节日是否自动删除
        /// </summary>
        public bool AutoDeleteWhenExpired
        {
            get
            {
                return _AutoDeleteWhenExpired;
            }
            set
            {
                _AutoDeleteWhenExpired = value;
            }
        }

        /// <summary>
        /// When false, GetCountdownDays returns -1 without searching for a date.
        /// </summary>
        bool _Countdown;
        /// <summary>
        /// 倒数日
        /// </summary>
        public bool Countdown
        {
            get
            {
                return _Countdown;
            }
            set
            {
                _Countdown = value;
            }
        }

        /// <summary>
        /// 倒数日最大天数
        /// </summary>
        public int CountdownMaxDays
        {
            get
            {
                return _CountdownMaxDays;
            }
            set
            {
                _CountdownMaxDays = value;
            }
        }

        /// <summary>
        /// Default display name of a newly constructed festival.
        /// </summary>
        String _Name = "新节日";

        /// <summary>
        /// Year, month and day start as the date the instance is created, so a new festival matches
        /// that day until edited; a value of zero or below in any of them means every year, month
        /// or day.
        /// </summary>
        int _Year = DateTime.Today.Year;

        int _Month = DateTime.Today.Month;

        int _Day = DateTime.Today.Day;

        /// <summary>
        /// Inclusive upper bound on the day count GetCountdownDays reports; farther dates yield -1.
        /// </summary>
        int _CountdownMaxDays = 10;


        /// <summary>
        /// Returns the first date strictly after Date that fits the pattern, or DateTime.MinValue
        /// when none is found. A wildcard year searches only Date's year and the next; a wildcard
        /// month searches January to December. Example: Day 31 with no month or year, from 10 April
        /// 2023: January and March 2023 are not after Date, February and April are skipped as too
        /// short, so the result is 31 May 2023.
        /// </summary>
        private DateTime GetRecentDate(DateTime Date)
        {
            DateTime result = DateTime.MinValue;
            {
                // A wildcard day has no single next date, so the method returns MinValue.
                if (this._Day > 0)
                {
                    int MaxYear = Date.Year + 1;
                    int MinYear = Date.Year;
                    if (!(this._Year <= 0))
                    {
                        MaxYear = this._Year;
                        MinYear = this._Year;
                    }
                    int MaxMonth = 12;
                    int MinMonth = 1;
                    if (!(this._Month <= 0))
                    {
                        MaxMonth = this._Month;
                        MinMonth = this._Month;
                    }

                    // Years and months are scanned in calendar order, so the first hit is the
                    // earliest match. Example: 29 February every year, searched from 1 March 2021,
                    // finds nothing in 2021 or 2022 and returns MinValue.
                    for (int y = MinYear; y <= MaxYear; y++)
                    {
                        for (int m = MinMonth; m <= MaxMonth; m++)
                        {
                            // Skipping impossible days keeps the DateTime constructor from
                            // throwing for dates like 30 February.
                            if (this._Day > DateTime.DaysInMonth(y, m))
                            {
                                continue;
                            }

                            DateTime TempDate = new DateTime(y, m, this._Day);

                            // Strictly later: TempDate is at midnight, so when Date carries a time
                            // of day, the same calendar day counts as already past.
                            if (TempDate > Date)
                            {
                                result = TempDate;

                                break;
                            }
                        }
                        // Ends the year loop once the month loop has found a date; MinValue means
                        // no match yet.
                        if (result > DateTime.MinValue)
                        {
                            break;
                        }
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// A date matches when each component is a wildcard or equal. Example: Year 0, Month 5, Day
        /// 1 matches 1 May of any year.
        /// </summary>
        public bool OnTime(DateTime Date)
        {
            bool bYear = this._Year <= 0 || this._Year == Date.Year;
            bool bMonth = this._Month <= 0 || this._Month == Date.Month;
            bool bDay = this._Day <= 0 || this._Day == Date.Day;
            return bYear && bMonth && bDay;
        }

        /// <summary>
        /// Builds a label from the three components, using "每年", "每月" or "每日" for wildcards, so
        /// Year 0, Month 5, Day 1 gives "每年5月1日".
        /// </summary>
        public string GetDetails()
        {
            string details = "";

            string TempStr = "每年";
            {
                if (this._Year > 0)
                {
                    TempStr = this._Year.ToString() + "年";
                }
                details += TempStr;
            }

            TempStr = "每月";
            {
                if (this._Month > 0)
                {
                    TempStr = this._Month.ToString() + "月";
                }
                details += TempStr;
            }

            TempStr = "每日";
            {
                if (this._Day > 0)
                {
                    TempStr = this._Day.ToString() + "日";
                }
                details += TempStr;
            }
            return details;
        }

        /// <summary>
        /// A wildcard year never expires. With a fixed year, earlier years are expired and later
        /// ones are not. Within the same year, a wildcard month is treated as December, and the
        /// month comparison decides. Within the same month, the day comparison decides.
        /// </summary>
        public bool IsExpired(DateTime Date)
        {
            bool result = false;
            {
                if (this._Year > 0)
                {
                    if (this._Year == Date.Year)
                    {
                        int month = 12;
                        if (this._Month > 0)
                        {
                            month = this._Month;
                        }

                        if (month == Date.Month)
                        {
                            // Expired only once Date has moved past the festival day; the festival
                            // day itself is not expired.
                            if (this._Day > 0)
                            {
                                if (this._Day < Date.Day)
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                // A wildcard day spans the whole month, so it expires only after
                                // the last day; the month-length table is corrected to 29 for
                                // February in a leap year.
                                int Maxday = ComVar.MaxDayOfMonth[month];
                                if (month == 2 && DateTime.IsLeapYear(this._Year))
                                {
                                    Maxday = 29;
                                }
                                result = new DateTime(this._Year, month, Maxday) < Date.Date;
                            }
                        }
                        else if (month > Date.Month)
                        {
                            result = false;
                        }
                        else if (month < Date.Month)
                        {
                            result = true;
                        }
                    }
                    else if (this._Year > Date.Year)
                    {
                        result = false;
                    }
                    else if (this._Year < Date.Year)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <param name="Date"></param>
        /// <returns>返回倒数日，大于最大时间或不倒数则返回-1</returns>
        public int GetCountdownDays(DateTime Date)
        {
            // Example: with countdown on, next match 3 May 00:00 and Date 1 May 08:00, the span is
            // 1 day 16 hours and Span.Days truncates it to 1; from 2 May 08:00 the same match
            // gives 0.
            int result = -1;
            if (this._Countdown)
            {
                DateTime RecentDate = GetRecentDate(Date);

                if (RecentDate > DateTime.MinValue)
                {
                    TimeSpan Span = RecentDate - Date;
                    int Days = Span.Days;
                    // Days above CountdownMaxDays come back as -1, the same value as a disabled
                    // countdown or no upcoming date.
                    if (Days <= this._CountdownMaxDays)
                    {
                        result = Days;
                    }
                    else
                    {
                        result = -1;
                    }
                }
                else
                {
                    result = -1;
                }
            }
            return result;
        }


    }

    #endregion
}
