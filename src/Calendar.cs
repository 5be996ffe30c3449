/*
 * Renders a bitmap that carries only the word Calendar and the short date, and offers protected
 * helpers for drawing a calendar: the column of a date in a week starting on a chosen day, the
 * first date of that week, lunar day text, weekday names, festival text and pixel sizes rounded up
 * from measured text. BeginPreview and EndPreview show and hide the shared ComVar.CalendarPreview
 * form bound to this element. Serialization adds nothing beyond the base element.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using ZensaTec;
using System.Runtime.Serialization;
namespace WallPaperCalendar3
{
    /// <summary>
    /// 日历类
    /// </summary>
    [Serializable]
    public class Calendar : ProgramElement
    {
        public Calendar():base()
        {
        }

        public Calendar(System.Runtime.Serialization.SerializationInfo si, StreamingContext context)
            : base(si, context)
        {
        }

        /// <summary>
        /// Returns a new bitmap that the caller owns and must dispose. A zero width or height
        /// yields a 1x1 bitmap, because a Bitmap cannot be created with a zero dimension.
        /// </summary>
        public override Bitmap BuildImage(DateTime Date)
        {
            if (Size.Width.Equals(0) || Size.Height.Equals(0))
            {
                return(new Bitmap(1, 1));
            }
            else
            {
                Bitmap tmpBitMap = new Bitmap(Size.Width,Size.Height);
                Graphics g = Graphics.FromImage(tmpBitMap);
                // Any exception while drawing is swallowed, so the bitmap comes back blank or
                // part-drawn instead of failing; the finally block releases the Graphics either
                // way.
                try
                {
                    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                    // Font and brush live only for the single DrawString call at the bitmap's
                    // origin.
                    using (Font font = new Font("宋体", 12))
                    using (Brush brush = new SolidBrush(Color.Red))
                    {
                        g.DrawString("Calendar" + Date.ToShortDateString(), font, brush, 0, 0);
                    }
                }
                catch { }
                finally
                {
                    g.Dispose();
                }
                return (tmpBitMap);
            }
        }

        /// <summary>
        /// 获取星期几
        /// </summary>
        protected int DayOfWeek(DateTime Date, EnumWeekOrder WeekOrder)
        {
            // Starts from .NET numbering, Sunday 0 to Saturday 6, and shifts it so the chosen
            // first day becomes column 0. Monday order: Monday 1 becomes 0, Sunday becomes -1 and
            // wraps to 6. Saturday order: Saturday becomes 7 and wraps to 0, Sunday becomes 1. Any
            // other order keeps Sunday as 0.
            int tmpDayOfWeek = (int)Date.DayOfWeek;

            if (WeekOrder == EnumWeekOrder.Monday)
            {
                tmpDayOfWeek = tmpDayOfWeek - 1;
            }
            else if (WeekOrder == EnumWeekOrder.Saturday)
            {
                tmpDayOfWeek = tmpDayOfWeek + 1;
            }
            // The shift is at most one step, so one wrap in each direction keeps the result within
            // 0 to 6.
            if (tmpDayOfWeek > 6) tmpDayOfWeek = 0;
            if (tmpDayOfWeek < 0) tmpDayOfWeek = 6;

            return tmpDayOfWeek;

        }

        /// <summary>
        /// 本周的第一天
        /// </summary>
        protected DateTime FirstDayOfWeek(DateTime Date, EnumWeekOrder WeekOrder)
        {
            DateTime First = DateTime.MinValue;
            // Steps back by the column: a Wednesday with Monday order is column 2, giving the
            // Monday two days earlier, with the time of day kept.
            int Column = DayOfWeek(Date, WeekOrder);
            First = Date.AddDays(-Column);
            return First;
        }


        /// <summary>
        /// 取得中文农历日期
        /// </summary>
        protected string GetCnDayStr(DateTime Date, bool ShowTerm, bool ShowMonth)
        {
            // Precedence is solar term name, then month name on the first lunar day, then plain
            // lunar day text; each later check overwrites r.
            ChineseCalendarInfo cInfo = new ChineseCalendarInfo(Date);
            string r = cInfo.LunarDayText;
            if (ShowMonth && cInfo.LunarDay == 1)
            {
                r = cInfo.LunarMonthText + "月";
            }
            if (ShowTerm)
            {
                ZensaTec.ChineseCalendar.ChinaCalendar chinaCalendar = new ZensaTec.ChineseCalendar.ChinaCalendar(Date);
                // An empty term name leaves the month or day text in place.
                if (chinaCalendar.GetTermName != "")
                {
                    r = chinaCalendar.GetTermName;
                }
            }
            return r;
        }

        /// <summary>
        /// 获取星期时间
        /// </summary>
        protected string GetWeekStr(DateTime Date, EnumWeekStyle WeekShowStyle)
        {
            // Indexes by .NET DayOfWeek with Sunday as 0, not by the week-order column;
            // ChineseWeekName stays as the result for any style the switch does not list.
            string r = ChineseCalendarInfo.ChineseWeekName[(int)Date.DayOfWeek];
            switch (WeekShowStyle)
            {
                case EnumWeekStyle.Cn:
                    r = ChineseCalendarInfo.CnWeekName[(int)Date.DayOfWeek];
                    break;
                case EnumWeekStyle.En:
                    r = ChineseCalendarInfo.EnWeekName[(int)Date.DayOfWeek];
                    break;
                case EnumWeekStyle.English:
                    r = ChineseCalendarInfo.EnglishWeekName[(int)Date.DayOfWeek];
                    break;
            }
            return r;
        }

        /// <summary>
        /// 获取节日信息
        /// </summary>
        protected string GetFestivalsStr(DateTime Date, bool ShowCountdown, string ConnectionStr)
        {
            // Festivals for the date come from all user programs, then the static
            // Festivals.GetFestivalsStr formats them, receiving the countdown flag and
            // ConnectionStr unchanged.
            Festivals tmpFestivals = ComVar.AllUserPrograms.GetFestivals(Date);
            string str = Festivals.GetFestivalsStr(tmpFestivals, Date, ShowCountdown, ConnectionStr);
            return str;
        }

        protected Size GetSize(SizeF DrawSize)
        {
            // Rounds each measured dimension up so the text fits: 10.2 x 15.0 becomes 11 x 15.
            int fWidth = (int)Math.Ceiling(DrawSize.Width);
            int fHeight = (int)Math.Ceiling(DrawSize.Height);
            return new Size(fWidth, fHeight);
        }

        public override BaseSetControl GetSetControl()
        {
            return new ucCalendarSet(this);
        }
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
        {
            // Calendar holds no fields of its own, so only the base element's data is written.
            base.GetObjectData(info, context);
        }

        public override void BeginPreview(DateTime Date)
        {
            // Element is assigned first because DataToForm, run last, loads the form from it; the
            // shared form is hidden before being shown with the preview manager as owner.
            ComVar.CalendarPreview.Element = this;
            ComVar.CalendarPreview.Visible = false;
            ComVar.CalendarPreview.Show(frmPreviewManage.PreviewManage);
            ComVar.CalendarPreview.DataToForm();
        }

        public override void EndPreview(DateTime Date)
        {
            // Only hides the shared form without closing it, so the next BeginPreview can show it
            // again.
            ComVar.CalendarPreview.Visible = false;
        }
    }
}
