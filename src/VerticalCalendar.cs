/*
 * Renders a vertical calendar as one bitmap: a header row with the Gregorian year and month beside
 * the lunar year and month, then one row per day stacked downward. BuildImage picks the date range
 * from DisplayArea, calls DrawYear for the header and DrawDateArea for the day rows, joins them
 * with a 2-pixel gap, optionally adds a shadow, and stretches the result to the base-class size.
 * DrawDateArea measures sample strings into the shared SizeOf* fields before calling DrawOneDay
 * for each day, which lays out its texts from those fields, so DrawOneDay only gives a correct
 * layout after DrawDateArea has set them in the same render. Settings are properties that raise
 * change notifications and are saved and restored through custom serialization under matching
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace WallPaperCalendar3
{
    /// <summary>
    /// Serialization is custom: each field listed in GetObjectData must also be read in the
    /// serialization constructor under the same key, because SerializationInfo.GetValue throws when
    /// a key was never written.
    /// </summary>
    [Serializable]
    public class VerticalCalendar : Calendar
    {
        #region 属性

        /// <summary>
        /// 年的样式
        /// </summary>
        private FontStyle _YearStyle = new FontStyle()
        {
            Font = new Font("Arial", 18),
            Color = Color.White,
            Display = true
        };

        /// <summary>
        /// Only assigning a new value through this setter raises the change notification, and each
        /// setter in this class passes its own property name; the header's Gregorian text uses this
        /// font and color, and the header separator line takes this color.
        /// </summary>
        public FontStyle YearStyle
        {
            get { return _YearStyle; }
            set
            {
                _YearStyle = value;
                this.OnPropertyChanged("YearStyle");
            }
        }

        /// <summary>
        /// 农历干支年的样式
        /// </summary>
        private FontStyle _CnYearStyle = new FontStyle()
        {
            Font = new Font("隶书", 18),
            Color = Color.White,
            Display = true
        };

        /// <summary>
        /// Font and color of the lunar year text in the header; when Display is false its measured
        /// size is zero, so the header width comes from the Gregorian part alone.
        /// </summary>
        public FontStyle CnYearStyle
        {
            get { return _CnYearStyle; }
            set
            {
                _CnYearStyle = value;
                this.OnPropertyChanged("CnYearStyle");
            }
        }

        /// <summary>
        /// 日期的样式
        /// </summary>
        private FontStyle _DayStyle = new FontStyle()
         {
             Font = new Font("Arial", 18),
             Color = Color.White,
             Display = true,
         };

        /// <summary>
        /// The day-number cell is measured and drawn from this font in every row; DrawOneDay does
        /// not consult its Display flag.
        /// </summary>
        public FontStyle DayStyle
        {
            get { return _DayStyle; }
            set
            {
                _DayStyle = value;
                this.OnPropertyChanged("DayStyle");
            }
        }

        /// <summary>
        /// 农历日期的样式
        /// </summary>
        private FontStyle _CnDayStyle = new FontStyle()
        {
            Font = new Font("宋体", 9),
            Color = Color.White,
            Display = true,
        };

        /// <summary>
        /// When Display is false the lunar column width is zero, so the weekday text moves left to
        /// sit directly beside the day number.
        /// </summary>
        public FontStyle CnDayStyle
        {
            get { return _CnDayStyle; }
            set
            {
                _CnDayStyle = value;
                this.OnPropertyChanged("CnDayStyle");
            }
        }

        /// <summary>
        /// 星期样式
        /// </summary>
        private FontStyle _WeekStyle = new FontStyle()
        {
            Font = new Font("宋体", 9),
            Color = Color.White,
            Display = true,
        };

        /// <summary>
        /// When Display is false both the weekday width and its share of the lunar-and-weekday line
        /// height become zero in DrawDateArea.
        /// </summary>
        public FontStyle WeekStyle
        {
            get { return _WeekStyle; }
            set
            {
                _WeekStyle = value;
                this.OnPropertyChanged("WeekStyle");
            }
        }

        /// <summary>
        /// 星期的显示形式
        /// </summary>
        private EnumWeekStyle _WeekShowStyle;

        /// <summary>
        /// The same value is passed to GetWeekStr both when measuring the column width and when
        /// drawing each row, so both use the same label form.
        /// </summary>
        public EnumWeekStyle WeekShowStyle
        {
            get { return _WeekShowStyle; }
            set
            {
                _WeekShowStyle = value;
                this.OnPropertyChanged("WeekShowStyle");
            }
        }

        /// <summary>
        /// 节日样式
        /// </summary>
        private FontStyle _FestivalStyle = new FontStyle()
        {
            Font = new Font("宋体", 9),
            Color = Color.White,
            Display = true,
        };

        /// <summary>
        /// When Display is false the festival line height is zero, so the lunar and weekday line
        /// moves down to the bottom of each row.
        /// </summary>
        public FontStyle FestivalStyle
        {
            get { return _FestivalStyle; }
            set
            {
                _FestivalStyle = value;
                this.OnPropertyChanged("FestivalStyle");
            }
        }

        /// <summary>
        /// 基本大小
        /// </summary>
        private int _BaseSize = 12;

        /// <summary>
        /// 是否显示周末
        /// </summary>
        private bool _ShowWeekEnd = true;

        /// <summary>
        /// When true, Saturday and Sunday rows use WeekEndColor for all four texts of the day.
        /// </summary>
        public bool ShowWeekEnd
        {
            get { return _ShowWeekEnd; }
            set
            {
                _ShowWeekEnd = value;
                this.OnPropertyChanged("ShowWeekEnd");
            }
        }

        /// <summary>
        /// 周末的颜色
        /// </summary>
        private Color _WeekEndColor = Color.Orange;

        /// <summary>
        /// Ignored while ShowWeekEnd is false; the today color is applied afterwards and overrides
        /// it.
        /// </summary>
        public Color WeekEndColor
        {
            get { return _WeekEndColor; }
            set
            {
                _WeekEndColor = value;
                this.OnPropertyChanged("WeekEndColor");
            }
        }

        /// <summary>
        /// 是否显示当天
        /// </summary>
        private bool _ShowToday = true;

        /// <summary>
        /// When true, the row for DateTime.Today uses TodayColor for all its texts, taking priority
        /// over the weekend color.
        /// </summary>
        public bool ShowToday
        {
            get { return _ShowToday; }
            set
            {
                _ShowToday = value;
                this.OnPropertyChanged("ShowToday");
            }
        }

        /// <summary>
        /// 当天颜色
        /// </summary>
        private Color _TodayColor = Color.Red;

        public Color TodayColor
        {
            get { return _TodayColor; }
            set
            {
                _TodayColor = value;
                this.OnPropertyChanged("TodayColor");
            }
        }

        /// <summary>
        /// 显示区域
        /// </summary>
        private EnumDisplayArea _DisplayArea;

        /// <summary>
        /// Selects the date range in BuildImage; a value not handled by its switch leaves both ends
        /// equal to the given date, giving a single row.
        /// </summary>
        public EnumDisplayArea DisplayArea
        {
            get { return _DisplayArea; }
            set
            {
                _DisplayArea = value;
                this.OnPropertyChanged("DisplayArea");
            }
        }

        /// <summary>
        /// 显示天数
        /// </summary>
        private int _DisplayDays = 10;

        /// <summary>
        /// Used only by the NearDays range, which runs from the given date through DisplayDays - 1
        /// days later, so 10 gives 10 rows; 0 or less puts the last date before the first, no rows
        /// are built, and the zero-height area bitmap is refused by the Bitmap constructor with an
        /// exception.
        /// </summary>
        public int DisplayDays
        {
            get { return _DisplayDays; }
            set
            {
                _DisplayDays = value;
                this.OnPropertyChanged("DisplayDays");
            }
        }

        /// <summary>
        /// 一周第一天
        /// </summary>
        private EnumWeekOrder _WeekOrder;

        /// <summary>
        /// Used only by the OneWeek range, where it decides which weekday starts the seven-row
        /// block.
        /// </summary>
        public EnumWeekOrder WeekOrder
        {
            get
            {
                return _WeekOrder;
            }
            set
            {
                _WeekOrder = value;
                this.OnPropertyChanged("WeekOrder");
            }
        }
        #endregion
        #region 构造函数相关
        /// <summary>
        /// The field initializers above provide every default style, color and count.
        /// </summary>
        public VerticalCalendar() : base() { }
        /// <summary>
        /// C# runs the field initializers before the base constructor, so the defaults are built
        /// first and then overwritten here by the stored values.
        /// </summary>
        public VerticalCalendar(SerializationInfo si, StreamingContext context)
            : base(si, context)
        {
            this._YearStyle = (FontStyle)si.GetValue("YearStyle", typeof(FontStyle));
            this._CnYearStyle = (FontStyle)si.GetValue("CnYearStyle", typeof(FontStyle));
            this._DayStyle = (FontStyle)si.GetValue("DayStyle", typeof(FontStyle));
            this._CnDayStyle = (FontStyle)si.GetValue("CnDayStyle", typeof(FontStyle));
            this._WeekStyle = (FontStyle)si.GetValue("WeekStyle", typeof(FontStyle));
            this._WeekShowStyle = (EnumWeekStyle)si.GetValue("WeekShowStyle", typeof(EnumWeekStyle));
            this._FestivalStyle = (FontStyle)si.GetValue("FestivalStyle", typeof(FontStyle));
            this._ShowWeekEnd = (bool)si.GetValue("ShowWeekEnd", typeof(bool));
            this._WeekEndColor = (Color)si.GetValue("WeekEndColor", typeof(Color));
            this._ShowToday = (bool)si.GetValue("ShowToday", typeof(bool));
            this._TodayColor = (Color)si.GetValue("TodayColor", typeof(Color));
            this._DisplayArea = (EnumDisplayArea)si.GetValue("DisplayArea", typeof(EnumDisplayArea));
            this._DisplayDays = (int)si.GetValue("DisplayDays", typeof(int));
            this._WeekOrder = (EnumWeekOrder)si.GetValue("WeekOrder", typeof(EnumWeekOrder));
        }
        /// <summary>
        /// The base class writes its own values first; the keys here must stay identical to those
        /// read in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("YearStyle", this._YearStyle);
            info.AddValue("CnYearStyle", this._CnYearStyle);
            info.AddValue("DayStyle", this._DayStyle);
            info.AddValue("CnDayStyle", this._CnDayStyle);
            info.AddValue("WeekStyle", this._WeekStyle);
            info.AddValue("WeekShowStyle", this._WeekShowStyle);
            info.AddValue("FestivalStyle", this._FestivalStyle);
            info.AddValue("ShowWeekEnd", this._ShowWeekEnd);
            info.AddValue("WeekEndColor", this._WeekEndColor);
            info.AddValue("ShowToday", this._ShowToday);
            info.AddValue("TodayColor", this._TodayColor);
            info.AddValue("DisplayArea", this._DisplayArea);
            info.AddValue("DisplayDays", this._DisplayDays);
            info.AddValue("WeekOrder", this._WeekOrder);
        }
        #endregion
        #region 内部数据

        /// <summary>
        /// Square cell for the day number, set by DrawDateArea and read by DrawOneDay; the other
        /// SizeOf* fields follow the same order.
        /// </summary>
        private Size SizeOfData = new Size(0, 0);
        /// <summary>
        /// Lunar-day column; its height is the shared height of the lunar-and-weekday line.
        /// </summary>
        private Size SizeOfCnData = new Size(0, 0);
        /// <summary>
        /// Weekday column placed to the right of the lunar column, on the same line.
        /// </summary>
        private Size SizeOfWeek = new Size(0, 0);
        /// <summary>
        /// Festival line beneath the lunar-and-weekday line; zero when festivals are hidden.
        /// </summary>
        private Size SizeOfFestival = new Size(0, 0);
        /// <summary>
        /// Full row size, computed once per DrawDateArea call so every day bitmap has the same size
        /// and rows stack without gaps.
        /// </summary>
        private Size SizeOfOneDay = new Size(0, 0);
        #endregion
        #region 实现基类的抽象与虚方法
        /// <summary>
        /// Computes an inclusive date range, draws the header and day area, combines them
        /// vertically, then scales the combined image to _Size; the caller owns the returned
        /// bitmap.
        /// </summary>
        public override Bitmap BuildImage(DateTime Date)
        {
            DateTime FirstDate = Date;
            DateTime LastDate = Date;
            switch (this._DisplayArea)
            {
                case EnumDisplayArea.NearDays:
                    FirstDate = Date;
                    LastDate = Date.AddDays(this._DisplayDays - 1);
                    break;
                case EnumDisplayArea.OneMonth:
                    FirstDate = new DateTime(Date.Year, Date.Month, 1);
                    // Adding one month to the first day and stepping back one day lands on the
                    // month's last day, so a 30-day month gives rows 1 through 30.
                    LastDate = FirstDate.AddMonths(1).AddDays(-1);
                    break;
                case EnumDisplayArea.OneWeek:
                    int WeekNum = DayOfWeek(Date, this._WeekOrder);  //Date是一周的第几天
                    // Subtracting the offset moves back to the week's first day, for example an
                    // offset of 3 puts FirstDate three days earlier and LastDate three days after
                    // Date, seven rows in all.
                    FirstDate = Date.AddDays(-WeekNum);
                    LastDate = FirstDate.AddDays(6);
                    break;
            }

            //-----------------------构造年
            Bitmap bmp_Year = DrawYear(Date);
            //-----------------------构造区域
            Bitmap bmp_DateArea = DrawDateArea(FirstDate, LastDate);
            // The width is the wider of header and day area; the extra 2 pixels are the gap below
            // the separator line drawn at the header's bottom edge.
            Size size = new Size(Math.Max(bmp_Year.Width, bmp_DateArea.Width),
                bmp_Year.Height + bmp_DateArea.Height + 2);
            Bitmap bmp = new Bitmap(size.Width, size.Height);
            // These using blocks dispose the header and area bitmaps once they have been copied
            // into the combined image.
            using (bmp_Year)
            using (bmp_DateArea)
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                // When both the year and the lunar year are hidden, the header is not drawn, but
                // its height still offsets the day list below.
                if (this._YearStyle.Display || this._CnYearStyle.Display)
                {
                    g.DrawImage(bmp_Year, 0, 0, bmp_Year.Width, bmp_Year.Height);
                    using (Pen pen = new Pen(this._YearStyle.Color, 1.5f))
                    {
                        // The separator spans the full combined width even when the header bitmap
                        // is narrower than the day area.
                        g.DrawLine(pen, 0, bmp_Year.Height, size.Width, bmp_Year.Height);
                    }
                }

                // Shifting the origin lets the day area be drawn at (0,0); the transform is reset
                // so later drawing on g is not offset.
                g.TranslateTransform(0, bmp_Year.Height + 2);
                g.DrawImage(bmp_DateArea, 0, 0, bmp_DateArea.Width, bmp_DateArea.Height);
                g.ResetTransform();
            }


            // When enabled, the shadowed image returned by AddBitmapShadow takes the place of bmp
            // for the scaling step.
            if (this._Shadow.Enabled)
            {
                ZensaTec.RenmeTix.BitmapShadow shadow = ComFun.GetShadow(this._Shadow);
                bmp = shadow.AddBitmapShadow(bmp);
            }
            //------------------------处理大小
            Size asize = this._Size;
            int width = asize.Width;
            int height = asize.Height;
            Bitmap bmpvar = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmpvar))
            {
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                g.DrawImage(bmp, 0, 0, width, height);
            }
            // The intermediate bitmap is disposed here; only the scaled copy leaves the method.
            bmp.Dispose();
            return bmpvar;
        }

        /// <summary>
        /// Each call returns a new settings control bound to this same instance.
        /// </summary>
        public override BaseSetControl GetSetControl()
        {
            return new ucVerticalCalendarSet(this);
        }
        #endregion

        #region 核心算法

        /// <summary>
        /// 绘制年份与农历年月
        /// </summary>
        /// <param name="CurDate"></param>
        private Bitmap DrawYear(DateTime CurDate)
        {
            // Starts at 1x1 so the bitmap created below never has a zero dimension.
            Size yearSize = new Size(1, 1);

            // Year, a space, then the month number without a leading zero.
            string year = CurDate.Year.ToString() + " " + CurDate.Month.ToString();
            Color fclr = _YearStyle.Color;
            Size yearPartSize = new Size(0, 0);

            // The lunar text is sexagenary year, zodiac animal and the character for year, a
            // space, then the lunar month and the character for month; the leading space keeps it
            // apart from the Gregorian part.
            ZensaTec.ChineseCalendarInfo cinfo = new ZensaTec.ChineseCalendarInfo(CurDate);
            string cnyear = cinfo.LunarYearSexagenary;
            cnyear = cnyear + cinfo.LunarYearAnimal + "年 ";
            cnyear = cnyear + cinfo.LunarMonthText + "月";
            cnyear = " " + cnyear;
            Color cclr = _CnYearStyle.Color;
            Size cnYearPartSize = new Size(0, 0);

            // This scratch bitmap only supplies a Graphics object for MeasureString; its 200x200
            // size does not limit the measured results.
            using (Bitmap measureBmp = new Bitmap(200, 200))
            using (Graphics g = Graphics.FromImage(measureBmp))
            {
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                if (this._YearStyle.Display)
                {
                    yearPartSize = GetSize(g.MeasureString(year, _YearStyle.Font));
                }
                else
                {
                    yearPartSize = new Size(0, 0);
                }

                if (this._CnYearStyle.Display)
                {
                    cnYearPartSize = GetSize(g.MeasureString(cnyear, _CnYearStyle.Font));
                }
                else
                {
                    cnYearPartSize = new Size(0, 0);
                }
                // Both parts get the taller of the two heights so their centered texts share one
                // baseline band; for example heights 28 and 24 both become 28.
                yearPartSize = new Size(yearPartSize.Width, Math.Max(yearPartSize.Height, cnYearPartSize.Height));
                cnYearPartSize = new Size(cnYearPartSize.Width, Math.Max(yearPartSize.Height, cnYearPartSize.Height));
                // Clamped to at least 1 in each direction because a Bitmap cannot be zero-sized,
                // which would otherwise happen when both year texts are hidden.
                yearSize = new Size(Math.Max(yearPartSize.Width + cnYearPartSize.Width, 1), Math.Max(yearPartSize.Height, 1));
            }

            Bitmap bmp = new Bitmap(yearSize.Width, yearSize.Height);
            using (Graphics gr = Graphics.FromImage(bmp))
            {
                gr.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                //显示年
                if (this._YearStyle.Display)
                {
                    using (Brush yBrush = new SolidBrush(fclr))
                    {
                        Rectangle layoutRect = new Rectangle(0, 0, yearPartSize.Width, yearPartSize.Height);
                        using (StringFormat strFormat = new StringFormat())
                        {
                            strFormat.Alignment = StringAlignment.Center;
                            strFormat.LineAlignment = StringAlignment.Center;
                            strFormat.Trimming = StringTrimming.EllipsisCharacter;
                            strFormat.FormatFlags = StringFormatFlags.NoWrap;
                            gr.DrawString(year, this._YearStyle.Font, yBrush, layoutRect, strFormat);
                        }
                    }
                }

                // Moves the origin to the right edge of the Gregorian part; when that part is
                // hidden its width is 0 and the lunar text starts at the left edge.
                gr.TranslateTransform(yearPartSize.Width, 0);

                using (Brush cBrush = new SolidBrush(cclr))
                {
                    Rectangle layoutRect = new Rectangle(0, 0, cnYearPartSize.Width, cnYearPartSize.Height);
                    using (StringFormat strFormat = new StringFormat())
                    {
                        strFormat.Alignment = StringAlignment.Near;
                        strFormat.LineAlignment = StringAlignment.Center;
                        strFormat.Trimming = StringTrimming.None;
                        strFormat.FormatFlags = StringFormatFlags.NoWrap;
                        gr.DrawString(cnyear, this._CnYearStyle.Font, cBrush, layoutRect, strFormat);
                    }
                }

                gr.ResetTransform();
            }
            return bmp;
        }

        /// <summary>
        /// 从FirstDate到LastDate往下逐天画日历
        /// </summary>
        /// <param name="FirstDate"></param>
        /// <param name="LastDate"></param>
        private Bitmap DrawDateArea(DateTime FirstDate, DateTime LastDate)
        {
            // Scratch bitmap used only for measuring; the results are stored in the shared SizeOf*
            // fields that DrawOneDay reads.
            using (Bitmap bmp = new Bitmap(300, 50))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                // Two digits give the widest day number; the cell is then made square with the
                // larger side, for example 30x24 becomes 30x30.
                SizeOfData = GetSize(g.MeasureString("88", _DayStyle.Font));
                SizeOfData = new Size(Math.Max(SizeOfData.Width, SizeOfData.Height),
                   Math.Max(SizeOfData.Width, SizeOfData.Height));

                if (this._CnDayStyle.Display)
                {
                    // Measuring a two-character sample sets the lunar column width.
                    SizeOfCnData = GetSize(g.MeasureString("重阳", _CnDayStyle.Font));
                }
                else
                {
                    SizeOfCnData = new Size(0, 0);
                }
                if (this._WeekStyle.Display)
                {
                    // A fixed sample date produces a weekday label in the chosen form, used only
                    // to size the weekday column.
                    string week = GetWeekStr(new DateTime(2010, 7, 15), this._WeekShowStyle);
                    SizeOfWeek = GetSize(g.MeasureString(week, _WeekStyle.Font));
                }
                else
                {
                    SizeOfWeek = new Size(0, 0);
                }
                // Lunar and weekday texts share one line, so each takes the taller height; the
                // second line already sees the updated lunar height.
                SizeOfCnData = new Size(SizeOfCnData.Width, Math.Max(SizeOfCnData.Height, SizeOfWeek.Height));
                SizeOfWeek = new Size(SizeOfWeek.Width, Math.Max(SizeOfCnData.Height, SizeOfWeek.Height));

                if (this._FestivalStyle.Display)
                {
                    // The festival line width comes from a fixed sample string of several festival
                    // names.
                    SizeOfFestival = GetSize(g.MeasureString("元旦节劳动节国庆节春节", _FestivalStyle.Font));
                    SizeOfFestival = new Size(SizeOfFestival.Width, SizeOfFestival.Height);
                }
                else
                {
                    SizeOfFestival = new Size(0, 0);
                }
            }

            // Row width is the day cell plus the wider of the lunar-and-weekday line and the
            // festival line; height is the larger of those two lines stacked or the day cell.
            // Example: day 30x30, lunar 24x14, weekday 30x14, festival 120x14 gives
            // 30+max(54,120)=150 by max(28,30)=30.
            int width = SizeOfData.Width + Math.Max(SizeOfCnData.Width + SizeOfWeek.Width, SizeOfFestival.Width);
            int height = Math.Max(SizeOfCnData.Height + SizeOfFestival.Height, SizeOfData.Height);
            SizeOfOneDay = new Size(width, height);

            Bitmap bmp2;
            List<Bitmap> li = new List<Bitmap>();
            try
            {
                // Comparing .Date values makes the range inclusive at both ends and ignores any
                // time of day in the inputs.
                for (DateTime dt = FirstDate.Date; dt.Date <= LastDate.Date; dt = dt.AddDays(1))
                {
                    Bitmap bb = DrawOneDay(dt);
                    li.Add(bb);
                }
                // Height is row height times the number of days; with no days it is 0, which the
                // Bitmap constructor rejects.
                bmp2 = new Bitmap(SizeOfOneDay.Width, SizeOfOneDay.Height * (li.Count));
                using (Graphics g = Graphics.FromImage(bmp2))
                {
                    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                    for (int i = 0; i < li.Count; i++)
                    {
                        Bitmap b = li[i];
                        // Row i starts at i times the row height, so with height 30 the third row
                        // (i=2) begins at y=60.
                        g.TranslateTransform(0, SizeOfOneDay.Height * i);
                        g.DrawImage(b, 0, 0, b.Width, b.Height);
                        g.ResetTransform();
                    }
                }
            }
            finally
            {
                // The per-day bitmaps are disposed even if composing throws; only bmp2 is
                // returned, and the caller owns it.
                foreach (Bitmap bb in li)
                {
                    bb.Dispose();
                }
            }

            return bmp2;
        }

        /// <summary>
        /// Draws one row at the size stored in SizeOfOneDay, so DrawDateArea must have measured for
        /// the current styles before this runs.
        /// </summary>
        private Bitmap DrawOneDay(DateTime CurDate)
        {
            string day = CurDate.Day.ToString();
            Color dclr = _DayStyle.Color;

            string cnday = GetCnDayStr(CurDate, true, !this._YearStyle.Display);
            Color cclr = _CnDayStyle.Color;

            string week = GetWeekStr(CurDate, this._WeekShowStyle);
            Color wclr = _WeekStyle.Color;

            string sep = ";";
            string festival = GetFestivalsStr(CurDate, false, sep);
            Color fclr = _FestivalStyle.Color;


            // DayOfWeek numbers Sunday as 0 and Saturday as 6, the two values checked below.
            int weekDay = (int)CurDate.DayOfWeek;
            if (this._ShowWeekEnd)
            {
                if (weekDay == 0 || weekDay == 6)
                {
                    dclr = this._WeekEndColor;
                    cclr = this._WeekEndColor;
                    wclr = this._WeekEndColor;
                    fclr = this._WeekEndColor;
                }
            }

            // Checked after the weekend colors so today's color wins when today falls on a
            // weekend.
            if (CurDate.Date == DateTime.Today.Date && this._ShowToday)
            {
                dclr = this._TodayColor;
                cclr = this._TodayColor;
                wclr = this._TodayColor;
                fclr = this._TodayColor;
            }
            
            Bitmap bmp = new Bitmap(this.SizeOfOneDay.Width, this.SizeOfOneDay.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                //------------------------------------绘制天
                using (Brush textBrush = new SolidBrush(dclr))
                {
                    // The day number is centered in the square cell at the left of the row.
                    Rectangle layoutRect = new Rectangle(0, 0, this.SizeOfData.Width, this.SizeOfData.Height);
                    using (StringFormat strFormat = new StringFormat())
                    {
                        strFormat.Alignment = StringAlignment.Center;
                        strFormat.LineAlignment = StringAlignment.Center;
                        strFormat.Trimming = StringTrimming.EllipsisCharacter;
                        strFormat.FormatFlags = StringFormatFlags.NoWrap;
                        g.DrawString(day, this._DayStyle.Font, textBrush, layoutRect, strFormat);
                    }
                }

                //------------------------------------绘制农历
                if (this._CnDayStyle.Display)
                {
                    // The y offset aligns the lunar-and-festival block to the row bottom; for a
                    // 30-pixel row with two 14-pixel lines it is 30-(14+14)=2.
                    g.TranslateTransform(this.SizeOfData.Width, this.SizeOfOneDay.Height
                        - (this.SizeOfCnData.Height + this.SizeOfFestival.Height));
                    using (Brush textBrush = new SolidBrush(cclr))
                    {
                        Rectangle layoutRect = new Rectangle(0, 0, this.SizeOfCnData.Width, this.SizeOfCnData.Height);
                        using (StringFormat strFormat = new StringFormat())
                        {
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.LineAlignment = StringAlignment.Center;
                            strFormat.Trimming = StringTrimming.None;
                            strFormat.FormatFlags = StringFormatFlags.NoWrap;
                            g.DrawString(cnday, this._CnDayStyle.Font, textBrush, layoutRect, strFormat);
                        }
                    }
                    g.ResetTransform();
                }

                //----------------------------------绘制星期
                if (this._WeekStyle.Display)
                {
                    // The weekday sits right of the lunar column on the same line; with the lunar
                    // column hidden its x offset is just the day-cell width.
                    g.TranslateTransform(this.SizeOfData.Width + this.SizeOfCnData.Width, this.SizeOfOneDay.Height
                        - (this.SizeOfCnData.Height + this.SizeOfFestival.Height));
                    using (Brush textBrush = new SolidBrush(wclr))
                    {
                        Rectangle layoutRect = new Rectangle(0, 0, this.SizeOfWeek.Width, this.SizeOfWeek.Height);
                        using (StringFormat strFormat = new StringFormat())
                        {
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.LineAlignment = StringAlignment.Center;
                            strFormat.Trimming = StringTrimming.None;
                            strFormat.FormatFlags = StringFormatFlags.NoWrap;
                            g.DrawString(week, this._WeekStyle.Font, textBrush, layoutRect, strFormat);
                        }
                    }
                    g.ResetTransform();
                }

                //-----------------------------------绘制节日
                if (this._FestivalStyle.Display)
                {
                    // The festival line is aligned to the row bottom, for example at y=30-14=16.
                    g.TranslateTransform(this.SizeOfData.Width, this.SizeOfOneDay.Height - this.SizeOfFestival.Height);
                    using (Brush textBrush = new SolidBrush(fclr))
                    {
                        Rectangle layoutRect = new Rectangle(0, 0, this.SizeOfFestival.Width, this.SizeOfFestival.Height);
                        using (StringFormat strFormat = new StringFormat())
                        {
                            strFormat.Alignment = StringAlignment.Near;
                            strFormat.LineAlignment = StringAlignment.Center;
                            strFormat.Trimming = StringTrimming.None;
                            strFormat.FormatFlags = StringFormatFlags.NoWrap;
                            g.DrawString(festival, this._FestivalStyle.Font, textBrush, layoutRect, strFormat);
                        }
                    }
                    g.ResetTransform();
                }

            }
            return bmp;
        }
        #endregion


    }
}
