/*
 * Converts a Gregorian date into a Chinese lunisolar month, day and sexagenary year with
 * ChineseLunisolarCalendar, and formats them as Chinese text. The constructor does every calendar
 * lookup once, and the properties only format the stored numbers. Public arrays supply the week
 * names for the different week styles.
 */
using System;
using System.Globalization;

namespace ZensaTec
{
    /// <summary>
    /// 农历信息：农历月日、干支年、生肖（由 ChineseLunisolarCalendar 推算），及星期名
    /// </summary>
    public class ChineseCalendarInfo
    {
        /// <summary>
        /// A single shared instance. Its methods throw ArgumentOutOfRangeException for dates
        /// outside the range the calendar supports, and that exception reaches whoever constructs
        /// this class.
        /// </summary>
        private static readonly ChineseLunisolarCalendar _Calendar = new ChineseLunisolarCalendar();

        /// <summary>
        /// 星期名，以 DayOfWeek 为下标（星期日在先）
        /// </summary>
        public static string[] ChineseWeekName = { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六" };
        public static string[] CnWeekName = { "日", "一", "二", "三", "四", "五", "六" };
        public static string[] EnWeekName = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
        public static string[] EnglishWeekName = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };

        private int _LunarMonth;
        private bool _LeapMonth;
        private int _LunarDay;
        private int _Sexagenary;

        public ChineseCalendarInfo(DateTime Date)
        {
            int Year = _Calendar.GetYear(Date);
            int Month = _Calendar.GetMonth(Date);
            // GetLeapMonth 给出闰月在该年中的序号（闰六月为7），闰月及其后各月的序号都多一
            int LeapMonth = _Calendar.GetLeapMonth(Year);
            // In a year with a leap sixth month, GetLeapMonth is 7. Index 7 becomes leap month 6
            // and index 8 becomes the ordinary seventh month, while indexes below 7 are unchanged.
            if (LeapMonth > 0 && Month >= LeapMonth)
            {
                _LeapMonth = Month == LeapMonth;
                Month = Month - 1;
            }
            _LunarMonth = Month;
            _LunarDay = _Calendar.GetDayOfMonth(Date);
            _Sexagenary = _Calendar.GetSexagenaryYear(Date);
        }

        /// <summary>
        /// 农历日（1～30）
        /// </summary>
        public int LunarDay
        {
            get { return _LunarDay; }
        }

        /// <summary>
        /// 农历日：初一……初十、十一……二十、廿一……三十
        /// </summary>
        public string LunarDayText
        {
            get
            {
                if (_LunarDay == 20)
                {
                    return "二十";
                }
                if (_LunarDay == 30)
                {
                    return "三十";
                }
                // Tens prefix: days 1–10 get 初, 11–19 get 十, 21–29 get 廿. For day 23, 22 / 10 = 2
                // gives 廿 and 22 % 10 = 2 gives 三. Days 20 and 30 are handled above because this
                // formula would give 十十 and 廿十.
                return "初十廿"[(_LunarDay - 1) / 10].ToString() + "一二三四五六七八九十"[(_LunarDay - 1) % 10];
            }
        }

        /// <summary>
        /// 农历月（不带“月”）：正、二……十、冬、腊，闰月前加“闰”
        /// </summary>
        public string LunarMonthText
        {
            // _LunarMonth is 1–12 after the leap adjustment, so 11 gives 冬 and 12 gives 腊.
            get { return (_LeapMonth ? "闰" : "") + "正二三四五六七八九十冬腊"[_LunarMonth - 1]; }
        }

        /// <summary>
        /// 农历干支年，如丙午
        /// </summary>
        public string LunarYearSexagenary
        {
            get
            {
                // GetCelestialStem and GetTerrestrialBranch return 1-based positions, hence the -1
                // when indexing the ten stems and twelve branches.
                return "甲乙丙丁戊己庚辛壬癸"[_Calendar.GetCelestialStem(_Sexagenary) - 1].ToString()
                    + "子丑寅卯辰巳午未申酉戌亥"[_Calendar.GetTerrestrialBranch(_Sexagenary) - 1];
            }
        }

        /// <summary>
        /// 农历年的生肖，如马
        /// </summary>
        public string LunarYearAnimal
        {
            // Uses the same branch as the year name, so a 午 year gives 马.
            get { return "鼠牛虎兔龙蛇马羊猴鸡狗猪"[_Calendar.GetTerrestrialBranch(_Sexagenary) - 1].ToString(); }
        }
    }
}
