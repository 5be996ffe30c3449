using System;

namespace ZensaTec.ChineseCalendar
{
    // PLACEHOLDER (issue 4 replaces it)
    public class ChinaCalendar
    {
        public ChinaCalendar(DateTime Date) { }
        public string GetTermName { get { return ""; } }
    }
}
