/*
 * Finds which solar term, if any, falls on a date. It works out the sun's apparent longitude at
 * the start and end of that Beijing day and reports the term whose 15° boundary lies between them.
 */
using System;

namespace ZensaTec.ChineseCalendar
{
    /// <summary>
    /// 节气：太阳视黄经到达15°的整数倍之时，按北京时间（UTC+8）定其日期
    /// </summary>
    public class ChinaCalendar
    {
        /// <summary>
        /// 节气名，自春分（黄经0°）起每15°一个
        /// </summary>
        private static readonly string[] _TermNames =
        {
            "春分", "清明", "谷雨", "立夏", "小满", "芒种", "夏至", "小暑", "大暑", "立秋", "处暑", "白露",
            "秋分", "寒露", "霜降", "立冬", "小雪", "大雪", "冬至", "小寒", "大寒", "立春", "雨水", "惊蛰"
        };

        private DateTime _Date;

        public ChinaCalendar(DateTime Date)
        {
            // The time of day is dropped so the check always covers the whole day from midnight.
            _Date = Date.Date;
        }

        /// <summary>
        /// 当日的节气名，当日无节气为""
        /// </summary>
        public string GetTermName
        {
            get
            {
                // 北京时间当日0时与次日0时（世界时前一日16时起）的黄经落在不同的15°段，则节气在当日
                DateTime Start = _Date.AddHours(-8);
                int Term = (int)Math.Floor(SunLongitude(Start) / 15);
                int NextTerm = (int)Math.Floor(SunLongitude(Start.AddDays(1)) / 15);
                // The sun moves about 1° a day, so at most one boundary falls within a day, and
                // NextTerm names the term that begins there. For example, longitudes of 359.6° and
                // 0.6° give 23 and 0, which yields 春分.
                return Term == NextTerm ? "" : _TermNames[NextTerm];
            }
        }

        /// <summary>
        /// 世界时 Utc 时刻的太阳视黄经（度，0～360），Meeus《天文算法》第25章低精度公式，误差约0.01°
        /// （约一刻钟）；力学时与世界时之差（约一分钟）略去
        /// </summary>
        private static double SunLongitude(DateTime Utc)
        {
            // T counts Julian centuries of 36525 days from the epoch written here. Utc is taken as
            // universal time.
            double T = (Utc - new DateTime(2000, 1, 1, 12, 0, 0)).TotalDays / 36525;
            double L0 = 280.46646 + 36000.76983 * T + 0.0003032 * T * T;
            double M = (357.52911 + 35999.05029 * T - 0.0001537 * T * T) * Math.PI / 180;
            double C = (1.914602 - 0.004817 * T - 0.000014 * T * T) * Math.Sin(M)
                + (0.019993 - 0.000101 * T) * Math.Sin(2 * M) + 0.000289 * Math.Sin(3 * M);
            double Omega = (125.04 - 1934.136 * T) * Math.PI / 180;
            double Lambda = L0 + C - 0.00569 - 0.00478 * Math.Sin(Omega);
            // In C#, % keeps the sign of the dividend, so adding 360 and applying % again maps any
            // angle into 0–360. For example, -10 becomes 350.
            return (Lambda % 360 + 360) % 360;
        }
    }
}
