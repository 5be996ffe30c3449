using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;
using ZensaTec;
using ZensaTec.ChineseCalendar;

namespace WallPaperCalendar3.Tests
{
    public class LunarCalendarTests
    {
        /// <summary>
        /// 如启动时那样载入配置（新的临时文件）
        /// </summary>
        public LunarCalendarTests()
        {
            ComFun.LoadConfig(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cfg"));
        }

        [Theory]
        [InlineData("2026-02-17", "丙午", "马", "正", "初一")] // 春节
        [InlineData("2026-02-16", "乙巳", "蛇", "腊", "廿九")] // 除夕，农历年未换
        [InlineData("2025-08-01", "乙巳", "蛇", "闰六", "初八")] // 闰月
        [InlineData("2025-10-06", "乙巳", "蛇", "八", "十五")] // 中秋，闰月之后的月
        public void LunarDateOfPublishedDays(string Date, string Year, string Animal, string Month, string Day)
        {
            ChineseCalendarInfo info = new ChineseCalendarInfo(DateTime.Parse(Date));
            Assert.Equal(Year + Animal + Month + Day,
                info.LunarYearSexagenary + info.LunarYearAnimal + info.LunarMonthText + info.LunarDayText);
        }

        [Theory]
        [InlineData("2026-02-04", "立春")] // 北京时间04:02，世界时仍是2月3日
        [InlineData("2026-02-03", "")]
        [InlineData("2025-12-21", "冬至")] // 北京时间23:03
        [InlineData("2025-03-20", "春分")] // 黄经由359°越过0°
        public void SolarTermOfPublishedDays(string Date, string Term)
        {
            Assert.Equal(Term, new ChinaCalendar(DateTime.Parse(Date)).GetTermName);
        }

        /// <summary>
        /// 系统方案 Index 的日历，如方案绘制前那样配上方案的阴影
        /// </summary>
        private static Calendar SchemeCalendar(int Index)
        {
            Program pro = ComFun.GetSystemPrograms()[Index];
            pro.Calendar.Shadow = pro.Shadow;
            return pro.Calendar;
        }

        private static byte[] Picture(Calendar Cal, string Date)
        {
            using (Bitmap b = Cal.BuildImage(DateTime.Parse(Date)))
            using (MemoryStream ms = new MemoryStream())
            {
                b.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 2026-02-16（乙巳蛇年腊月）与2026-02-17（丙午马年正月）同月同周，只有农历年月一行不同；
        /// 农历日的字改为透明后画面须变
        /// </summary>
        private static void AssertDrawsLunar(Calendar Cal, FontStyle CnDayStyle)
        {
            byte[] Picture17 = Picture(Cal, "2026-02-17");
            Assert.NotEqual(Picture(Cal, "2026-02-16"), Picture17);
            CnDayStyle.Color = Color.Transparent;
            Assert.NotEqual(Picture17, Picture(Cal, "2026-02-17"));
        }

        [Fact]
        public void ClassicCalendarDrawsLunarText()
        {
            ClassicCalendar cal = (ClassicCalendar)SchemeCalendar(0);
            cal.ShowToday = false;
            AssertDrawsLunar(cal, cal.CnDayStyle);
        }

        [Fact]
        public void HorizontalCalendarDrawsLunarText()
        {
            HorizontalCalendar cal = (HorizontalCalendar)SchemeCalendar(1);
            cal.ShowToday = false;
            AssertDrawsLunar(cal, cal.CnDayStyle);
        }

        [Fact]
        public void WeekCalendarDrawsLunarText()
        {
            WeekCalendar cal = (WeekCalendar)SchemeCalendar(2);
            cal.ShowToday = false;
            AssertDrawsLunar(cal, cal.CnDayStyle);
        }

        [Fact]
        public void VerticalCalendarDrawsLunarAndFestivalText()
        {
            VerticalCalendar cal = (VerticalCalendar)SchemeCalendar(3);
            cal.ShowToday = false;
            AssertDrawsLunar(cal, cal.CnDayStyle);

            byte[] before = Picture(cal, "2026-02-17");
            ComVar.CurUserPrograms.UserFestivals.Add("测试",
                new Festivals { new Festival { Name = "测试节", Year = 2026, Month = 2, Day = 17 } });
            Assert.NotEqual(before, Picture(cal, "2026-02-17"));
        }
    }
}
