/*
 * Checks the lunar date and solar term of chosen days, and checks that each system calendar scheme
 * draws lunar text. Pictures of one calendar are compared as PNG bytes before and after a style or
 * date change, so any drawn difference shows. SchemeCalendar takes a system scheme's calendar with
 * the scheme's shadow, and Picture and WeekNumStrip render one date. The two assert helpers drive
 * the comparisons for lunar text and week numbers.
 */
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
            // xUnit creates a new instance for each test, so every test starts on its own new
            // configuration.
            ComFun.LoadConfig(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cfg"));
        }

        [Theory]
        [InlineData("2026-02-17", "丙午", "马", "正", "初一")] // 春节
        [InlineData("2026-02-16", "乙巳", "蛇", "腊", "廿九")] // 除夕，农历年未换
        [InlineData("2025-08-01", "乙巳", "蛇", "闰六", "初八")] // 闰月
        [InlineData("2025-10-06", "乙巳", "蛇", "八", "十五")] // 中秋，闰月之后的月
        public void LunarDateOfPublishedDays(string Date, string Year, string Animal, string Month, string Day)
        {
            // The four parts are joined into one string, so a single assert reports the whole
            // lunar date at once.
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
            // GetTermName gives an empty string on a day that starts no solar term, as the
            // 2026-02-03 case expects.
            Assert.Equal(Term, new ChinaCalendar(DateTime.Parse(Date)).GetTermName);
        }

        /// <summary>
        /// 系统方案 Index 的日历，如方案绘制前那样配上方案的阴影
        /// </summary>
        private static Calendar SchemeCalendar(int Index)
        {
            // Index picks the system scheme: 0 classic, 1 horizontal, 2 week and 3 vertical
            // calendar, as the casts in the tests require.
            Program pro = ComFun.GetSystemPrograms()[Index];
            pro.Calendar.Shadow = pro.Shadow;
            return pro.Calendar;
        }

        private static byte[] Picture(Calendar Cal, string Date)
        {
            // Encoding to PNG turns the picture into bytes, so two renderings can be compared as
            // byte arrays.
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
            // The 2-16 and 2-17 pictures differ only if the lunar year and month line is drawn.
            // The second check needs the lunar day text itself, since making its colour
            // transparent must change the 2-17 picture.
            byte[] Picture17 = Picture(Cal, "2026-02-17");
            Assert.NotEqual(Picture(Cal, "2026-02-16"), Picture17);
            // CnDayStyle is the style object the calendar itself uses, so setting its colour here
            // changes how Cal draws.
            CnDayStyle.Color = Color.Transparent;
            Assert.NotEqual(Picture17, Picture(Cal, "2026-02-17"));
        }

        [Fact]
        public void ClassicCalendarDrawsLunarText()
        {
            ClassicCalendar cal = (ClassicCalendar)SchemeCalendar(0);
            // ShowToday is turned off so that no today marking enters the pictures being compared.
            cal.ShowToday = false;
            AssertDrawsLunar(cal, cal.CnDayStyle);
        }

        /// <summary>
        /// 左侧周数栏（x 小于 _BaseSize 12，在 400 宽中不到 12 像素）
        /// </summary>
        private static Color[] WeekNumStrip(Calendar Cal, string Date)
        {
            using (Bitmap b = Cal.BuildImage(DateTime.Parse(Date)))
            {
                // Colours are stored column by column, Height entries per column, so two strips
                // are equal only when all 10 columns match pixel for pixel.
                Color[] Strip = new Color[10 * b.Height];
                for (int x = 0; x < 10; x++)
                    for (int y = 0; y < b.Height; y++)
                        Strip[x * b.Height + y] = b.GetPixel(x, y);
                return Strip;
            }
        }

        /// <summary>
        /// 2023-01-01 是周日，周一为首时在首周末列；2022-01-01 是周六，周日为首时在首周末列。
        /// 两年的1月2日都在第2周，1月都排六行、周数 1 到 6，周数栏须相同
        /// </summary>
        private static void AssertSameWeekNumbers(Calendar Cal, Action<EnumWeekOrder> SetWeekOrder)
        {
            // The setter is passed in because ClassicCalendar and WeekCalendar each have their own
            // WeekOrder property, so one helper serves both.
            SetWeekOrder(EnumWeekOrder.Monday);
            Color[] Monday2023 = WeekNumStrip(Cal, "2023-01-02");
            SetWeekOrder(EnumWeekOrder.Sunday);
            Assert.Equal(WeekNumStrip(Cal, "2022-01-02"), Monday2023);
            // At least one non-transparent pixel shows the week numbers were drawn, so the
            // equality above is not between two empty strips.
            Assert.Contains(Monday2023, c => c.A > 0);
        }

        [Fact]
        public void WeekNumbersCountFromTheWeekOfJanuaryFirst()
        {
            ClassicCalendar cal = (ClassicCalendar)SchemeCalendar(0);
            cal.ShowToday = false;
            // The year is hidden so that it, which differs between 2022 and 2023, cannot enter the
            // compared strip.
            cal.ShowYear = false;
            cal.ShowWeekNum = true;
            AssertSameWeekNumbers(cal, o => cal.WeekOrder = o);

            WeekCalendar week = (WeekCalendar)SchemeCalendar(2);
            week.ShowToday = false;
            week.ShowYear = false;
            week.ShowWeekNum = true;
            AssertSameWeekNumbers(week, o => week.WeekOrder = o);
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

            // 公历年不显示时，农历年月仍画在顶上
            cal.YearStyle.Display = false;
            cal.CnYearStyle.Display = true;
            byte[] LunarYear = Picture(cal, "2026-02-17");
            cal.CnYearStyle.Color = Color.Transparent;
            Assert.NotEqual(LunarYear, Picture(cal, "2026-02-17"));

            byte[] before = Picture(cal, "2026-02-17");
            // The new group goes into the current user's festivals, which the calendar picks up at
            // its next drawing. A festival on the drawn date must therefore change the picture.
            ComVar.CurUserPrograms.UserFestivals.Add("测试",
                new Festivals { new Festival { Name = "测试节", Year = 2026, Month = 2, Day = 17 } });
            Assert.NotEqual(before, Picture(cal, "2026-02-17"));
        }
    }
}
