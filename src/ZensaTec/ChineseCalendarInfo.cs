using System;

namespace ZensaTec
{
    // PLACEHOLDER (issue 4 replaces it)
    public class ChineseCalendarInfo
    {
        public ChineseCalendarInfo(DateTime Date) { }
        public int LunarDay { get { return 0; } }
        public string LunarDayText { get { return ""; } }
        public string LunarMonthText { get { return ""; } }
        public string LunarYearSexagenary { get { return ""; } }
        public string LunarYearAnimal { get { return ""; } }
        public static string[] ChineseWeekName = new string[7];
        public static string[] CnWeekName = new string[7];
        public static string[] EnWeekName = new string[7];
        public static string[] EnglishWeekName = new string[7];
    }
}
