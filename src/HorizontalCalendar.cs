/*
 * Renders one month as a horizontal strip of day cells. The strip can be topped by a header with
 * the Gregorian year and month and the lunar year and month. The class also serializes its display
 * settings. BuildImage is the entry point: it stores the date and computes the cell size in
 * _OneWidth and _OneHeight, which DrawYear, DrawOneMonth and DrawOneDay all read, so those helpers
 * work only after that setup. DrawOneMonth places one DrawOneDay bitmap per day side by side;
 * BuildImage puts the header above, adds an optional shadow and stretches the result to the
 * inherited output size.
 */
using System;
using System.Runtime.Serialization;
using ZensaTec;
using ZensaTec.ChineseCalendar;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace WallPaperCalendar3
{
    /// <summary>
    /// Persisted through the SerializationInfo constructor and GetObjectData, which must read and
    /// write the same keys with the same types; each setting property also raises OnPropertyChanged
    /// with its own name when assigned.
    /// </summary>
    [Serializable()]
    public class HorizontalCalendar : Calendar
    {
        /// <summary>
        /// Turns on the lunar label in each day cell and the lunar year and month in the header;
        /// BuildImage also enlarges every cell by half a base unit for it.
        /// </summary>
        public bool ShowCnCander
        {
            get { return _ShowCnCander; }
            set
            {
                _ShowCnCander = value;
                OnPropertyChanged("ShowCnCander");
            }

        }

        /// <summary>
        /// Only Bottom and Right place the lunar day label. Any other value leaves the cell at its
        /// base size and draws no lunar day text, though the header still shows the lunar year.
        /// </summary>
        public AnchorStyles CnSpace
        {
            get { return this._CnSpace; }
            set
            {
                _CnSpace = value;
                OnPropertyChanged("CnSpace");
            }

        }
        public FontStyle DayStyle
        {
            get { return this._DayStyle; }
            set
            {
                _DayStyle = value;
                OnPropertyChanged("DayStyle");
            }

        }
        public FontStyle CnDayStyle
        {
            get { return this._CnDayStyle; }
            set
            {
                _CnDayStyle = value;
                OnPropertyChanged("CnDayStyle");
            }

        }
        public FontStyle YearStyle
        {
            get { return this._YearStyle; }
            set
            {
                _YearStyle = value;
                OnPropertyChanged("YearStyle");
            }
        }

        public FontStyle CnYearStyle
        {
            get
            {
                return _CnYearStyle;
            }
            set
            {
                _CnYearStyle = value;
                OnPropertyChanged("CnYearStyle");
            }
        }

        /// <summary>
        /// When false, the header is omitted, and the first lunar day of a month shows the lunar
        /// month name instead of the day text.
        /// </summary>
        public bool ShowYear
        {
            get { return this._ShowYear; }
            set
            {
                _ShowYear = value;
                OnPropertyChanged("ShowYear");
            }

        }
        /// <summary>
        /// Saturday and Sunday cells get WeekEndColor for both the number and the lunar text,
        /// unless the today highlight recolors them afterwards.
        /// </summary>
        public bool ShowWeekEnd
        {
            get
            {
                return _ShowWeekEnd;
            }
            set
            {
                _ShowWeekEnd = value;
                OnPropertyChanged("ShowWeekEnd");
            }
        }

        public Color WeekEndColor
        {
            get
            {
                return _WeekEndColor;
            }
            set
            {
                _WeekEndColor = value;
                OnPropertyChanged("WeekEndColor");
            }
        }

        public bool ShowToday
        {
            get { return _ShowToday; }
            set
            {
                _ShowToday = value;
                OnPropertyChanged("ShowToday");
            }
        }

        /// <summary>
        /// Highlight recolors the current day's text; every other value draws a ring in the cell
        /// instead.
        /// </summary>
        public EnumTodayStyle TodayStyle
        {
            get { return this._TodayStyle; }
            set
            {
                _TodayStyle = value;
                OnPropertyChanged("TodayStyle");
            }
        }
        /// <summary>
        /// 今天颜色
        /// </summary>		
        public System.Drawing.Color TodayColor
        {
            get { return this._TodayColor; }
            set
            {
                _TodayColor = value;
                OnPropertyChanged("TodayColor");
            }
        }

        bool _ShowCnCander = true;
        AnchorStyles _CnSpace = AnchorStyles.Bottom;

        /// <summary>
        /// Each FontStyle pairs the Font and the brush Color used for one kind of text.
        /// </summary>
        FontStyle _DayStyle = new FontStyle
        {
            Font = new Font("Arial", 18),
            Color = System.Drawing.Color.White
        };

        FontStyle _CnDayStyle = new FontStyle
        {
            Font = new Font("宋体", 9),
            Color = System.Drawing.Color.White
        };

        FontStyle _YearStyle = new FontStyle
        {
            Font = new Font("Arial", 18),
            Color = System.Drawing.Color.White
        };

        FontStyle _CnYearStyle = new FontStyle
        {
            Font = new Font("隶书", 18),
            Color = System.Drawing.Color.White
        };

        bool _ShowYear = true;

        bool _ShowWeekEnd = true;

        System.Drawing.Color _WeekEndColor = System.Drawing.Color.Orange;

        /// <summary>
        /// Holds the enum's default value until set or deserialized.
        /// </summary>
        EnumTodayStyle _TodayStyle;
        bool _ShowToday = true;
        System.Drawing.Color _TodayColor = System.Drawing.Color.Red;

        /// <summary>
        /// Cell unit in pixels: a day cell is 4 units wide and 3 high before lunar space is added,
        /// so changing it rescales every cell, the lunar label offsets and the today ring.
        /// </summary>
        int _BaseSize = 12;
        /// <summary>
        /// _OneWidth and _OneHeight are set by each BuildImage call and are zero before it, which
        /// would make new Bitmap throw in the helpers; _CurDate selects the month drawn and the day
        /// treated as today.
        /// </summary>
        int _OneWidth = 0;
        int _OneHeight = 0;
        DateTime _CurDate;

        public HorizontalCalendar()
        {
        }

        /// <summary>
        /// Restores base state first, then reads the keys GetObjectData writes; a missing key makes
        /// GetValue throw, so any new setting needs a matching write there.
        /// </summary>
        public HorizontalCalendar(SerializationInfo si, StreamingContext context)
            : base(si, context)
        {
            _ShowCnCander = (bool)si.GetValue("ShowCnCander", typeof(bool));

            _CnSpace = (AnchorStyles)si.GetValue("CnSpace", typeof(AnchorStyles));

            _DayStyle = (FontStyle)si.GetValue("DayStyle", typeof(FontStyle));

            _CnDayStyle = (FontStyle)si.GetValue("CnDayStyle", typeof(FontStyle));

            _YearStyle = (FontStyle)si.GetValue("YearStyle", typeof(FontStyle));

            _CnYearStyle = (FontStyle)si.GetValue("CnYearStyle", typeof(FontStyle));

            _ShowYear = (bool)si.GetValue("ShowYear", typeof(bool));

            _ShowWeekEnd = (bool)si.GetValue("ShowWeekEnd", typeof(bool));

            _WeekEndColor = (System.Drawing.Color)si.GetValue("WeekEndColor", typeof(System.Drawing.Color));

            _ShowToday = (bool)si.GetValue("ShowToday", typeof(bool));
            _TodayStyle = (EnumTodayStyle)si.GetValue("TodayStyle", typeof(EnumTodayStyle));
            _TodayColor = (System.Drawing.Color)si.GetValue("TodayColor", typeof(System.Drawing.Color));
        }

        /// <summary>
        /// Writes the base state first, then each setting under the key the constructor expects.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("ShowCnCander", _ShowCnCander);

            info.AddValue("CnSpace", this._CnSpace);

            info.AddValue("DayStyle", this._DayStyle);

            info.AddValue("CnDayStyle", this._CnDayStyle);

            info.AddValue("YearStyle", this._YearStyle);
            info.AddValue("CnYearStyle", this._CnYearStyle);

            info.AddValue("ShowYear", _ShowYear);

            info.AddValue("ShowWeekEnd", this._ShowWeekEnd);
            info.AddValue("WeekEndColor", this._WeekEndColor);

            info.AddValue("ShowToday", this._ShowToday);
            info.AddValue("TodayStyle", this._TodayStyle);
            info.AddValue("TodayColor", this._TodayColor);
        }

        /// <summary>
        /// Builds the image for the month of Date, treating Date as today; it returns a new bitmap
        /// of the inherited _Size and disposes every intermediate bitmap it creates directly.
        /// </summary>
        public override Bitmap BuildImage(DateTime Date)
        {
            this._CurDate = Date;

            // Cell size must be set before DrawYear and DrawOneMonth run. With the default base of
            // 12 and the lunar label at the bottom, cells are 48 by 42, so a 31-day month gives a
            // 1488-pixel-wide strip; with the label on the right, cells are 54 by 36.
            this._OneWidth = this._BaseSize * 4;
            this._OneHeight = this._BaseSize * 3;
            if (this._ShowCnCander)
            {
                if (this._CnSpace == AnchorStyles.Bottom)
                {
                    this._OneHeight += this._BaseSize / 2;
                }
                else if (this._CnSpace == AnchorStyles.Right)
                {
                    this._OneWidth += this._BaseSize / 2;
                }
            }
            Bitmap YearBitmap = null;
            int YearHeight = 0;
            // DrawYear returns a strip as wide as the month and one cell high, so YearHeight
            // equals _OneHeight when shown and 0 otherwise.
            if (this._ShowYear)
            {
                YearBitmap = this.DrawYear();
                YearHeight = YearBitmap.Height;
            }

            int CurYear = this._CurDate.Year;
            int CurMonth = this._CurDate.Month;
            Bitmap MonthBitmap = this.DrawOneMonth(CurYear, CurMonth);
            int w = MonthBitmap.Width;
            // Header and month strip share the same width, so the canvas takes that width and the
            // sum of both heights.
            int h = YearHeight + MonthBitmap.Height;
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                {
                    g.CompositingMode = CompositingMode.SourceOver;
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

                    if (YearBitmap != null)
                    {
                        g.DrawImage(YearBitmap, 0, 0, w, YearHeight);
                        // Shifts the origin down so the month strip lands below the header;
                        // without a header it starts at the top.
                        g.TranslateTransform(0, YearHeight);
                    }
                    g.DrawImage(MonthBitmap, 0, 0, MonthBitmap.Width, MonthBitmap.Height);
                }
            }
            if (YearBitmap != null)
            {
                YearBitmap.Dispose();
            }

            if (MonthBitmap != null)
            {
                MonthBitmap.Dispose();
            }
            /////////////////////////////   输出 调整大小 草图

            {
                int ImageSizeW = this._Size.Width;
                {
                    int ImageSizeH = this._Size.Height;
                    // The shadow is added before scaling, so it is stretched along with the
                    // calendar.
                    if (this._Shadow.Enabled)
                    {
                        // GetShadow builds a shadow helper from the inherited _Shadow settings;
                        // the bitmap AddBitmapShadow returns replaces bmp.
                        ZensaTec.RenmeTix.BitmapShadow shadow = ComFun.GetShadow(this._Shadow);
                        bmp = shadow.AddBitmapShadow(bmp);
                    }
                    {
                        Bitmap outbmp = new Bitmap(ImageSizeW, ImageSizeH);
                        using (Graphics g = Graphics.FromImage(outbmp))
                        {
                            {
                                g.CompositingMode = CompositingMode.SourceOver;
                                g.CompositingQuality = CompositingQuality.HighQuality;
                                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                                g.SmoothingMode = SmoothingMode.HighQuality;
                                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

                                // Stretches to exactly _Size with no regard to aspect ratio.
                                // Example: a 1488 by 84 image drawn into 1000 by 100 is squeezed
                                // horizontally and stretched vertically.
                                g.DrawImage(bmp, 0, 0, ImageSizeW, ImageSizeH);


                            }
                        }
                        if (bmp != null)
                        {
                            // bmp is no longer needed once copied into outbmp.
                            bmp.Dispose();
                        }

                        return outbmp;
                    }
                }
            }
        }



        /// <summary>
        /// Returns a new settings control bound to this calendar instance.
        /// </summary>
        public override BaseSetControl GetSetControl()
        {
            return new ucHorizontalCalendarSet(this);
        }



        /// <summary>
        /// Draws one cell of _OneWidth by _OneHeight in this order: the today ring or highlight,
        /// then the day number, then the lunar label. Colors are chosen weekend first, then the
        /// today highlight, so today wins on a weekend.
        /// </summary>
        private Bitmap DrawOneDay(int Year, int Month, int Day)
        {
            DateTime dt = new DateTime(Year, Month, Day);

            Color Color = this._DayStyle.Color;
            Color LunarColor = this._CnDayStyle.Color;
            // The cast gives 0 for Sunday and 6 for Saturday.
            int wd = (int)dt.DayOfWeek;

            if (this._ShowWeekEnd)
            {
                if (wd == 0 || wd == 6)
                {
                    Color = this._WeekEndColor;
                    LunarColor = this._WeekEndColor;
                }
            }

            // These locals keep the base 4 by 3 unit area without the lunar extension, so the day
            // number is centered in that area and the lunar label uses the added space.
            int OneWidth = this._BaseSize * 4;
            int OneHeight = this._BaseSize * 3;

            Bitmap bmp = new Bitmap(this._OneWidth, this._OneHeight);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                {
                    g.CompositingMode = CompositingMode.SourceOver;
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

                    DateTime TempDate = new DateTime(Year, Month, Day);
                    // Only the day equal to the date passed to BuildImage counts as today,
                    // whatever the system clock says.
                    if (TempDate.Date == this._CurDate.Date)
                    {
                        if (this._ShowToday)
                        {
                            EnumTodayStyle TodayStyle = this.TodayStyle;
                            System.Drawing.Color TodayColor = this.TodayColor;
                            switch (TodayStyle)
                            {
                                case EnumTodayStyle.Highlight:
                                    {
                                        Color = TodayColor;
                                        LunarColor = TodayColor;
                                        break;
                                    }
                                default:
                                    {
                                        // Centers the origin in the cell; the ring's diameter is
                                        // the shorter cell side minus 6. Example: a 48 by 42 cell
                                        // gives a 36-pixel circle centered in the cell.
                                        g.TranslateTransform(this._OneWidth / 2, this._OneHeight / 2);
                                        using (Pen LinePen = new System.Drawing.Pen(TodayColor, 3))
                                        {
                                            int minarc = Math.Min(this._OneWidth, this._OneHeight);
                                            g.DrawEllipse(LinePen, -(minarc / 2) + 3, -(minarc / 2) + 3, minarc - 6, minarc - 6);
                                        }
                                        // Resets the transform so the following text is positioned
                                        // from the cell's top-left corner.
                                        g.ResetTransform();
                                        break;
                                    }
                            }
                        }
                    }
                    //画日子
                    using (Brush DayBrush = new SolidBrush(Color))
                    {
                        Rectangle ShowSizer = new Rectangle(0, 0, OneWidth, OneHeight);

                        using (StringFormat sf = new StringFormat())
                        {
                            {

                                sf.Alignment = StringAlignment.Center;
                                sf.LineAlignment = StringAlignment.Center;
                                sf.Trimming = StringTrimming.EllipsisCharacter;
                                sf.FormatFlags = StringFormatFlags.NoWrap;

                                g.DrawString(Day.ToString(), this._DayStyle.Font, DayBrush, ShowSizer, sf);

                            }
                        }
                    }

                    //画农历
                    if (this._ShowCnCander)
                    {
                        ZensaTec.ChineseCalendarInfo ComAddInfo = new ZensaTec.ChineseCalendarInfo(dt);
                        // Label priority: a solar term name wins; otherwise, with the header
                        // hidden, the first lunar day shows the lunar month name; otherwise the
                        // lunar day text is shown.
                        string LunarStr = ComAddInfo.LunarDayText;
                        if (!this._ShowYear)
                        {
                            if (ComAddInfo.LunarDay == 1)
                            {
                                LunarStr = ComAddInfo.LunarMonthText + "月";
                            }
                        }
                        ChinaCalendar chinaCalendar = new ChinaCalendar(dt);
                        // An empty term name means the day is not a solar term.
                        if (chinaCalendar.GetTermName != "")
                        {
                            LunarStr = chinaCalendar.GetTermName;
                        }

                        using (StringFormat sf = new StringFormat())
                        {
                            {
                                sf.Alignment = StringAlignment.Center;
                                sf.LineAlignment = StringAlignment.Center;
                                sf.Trimming = StringTrimming.EllipsisCharacter;
                                sf.FormatFlags = StringFormatFlags.NoWrap;
                                if (this._CnSpace == AnchorStyles.Bottom)
                                {
                                    // Bottom: the label band starts one base unit above the bottom
                                    // of the base area and is two units high, so with defaults it
                                    // runs from 24 to 48 pixels down in a 42-pixel-high cell.
                                    g.TranslateTransform(0, OneHeight - this._BaseSize);
                                    using (Brush LunarBrush = new SolidBrush(LunarColor))
                                    {
                                        Rectangle ShowSizer = new Rectangle(0, 0, this._OneWidth, this._BaseSize * 2);
                                        g.DrawString(LunarStr, this._CnDayStyle.Font, LunarBrush, ShowSizer, sf);
                                    }
                                    g.ResetTransform();
                                }
                                else if (this._CnSpace == AnchorStyles.Right)
                                {
                                    // Right: the label band starts two units left of the base
                                    // width (24 pixels with defaults), is three units wide and
                                    // runs the full cell height, with vertical text.
                                    g.TranslateTransform(OneWidth - this._BaseSize * 2, 0);
                                    using (Brush LunarBrush = new SolidBrush(LunarColor))
                                    {
                                        // This replaces NoWrap, so text in this branch is allowed
                                        // to wrap.
                                        sf.FormatFlags = StringFormatFlags.DirectionVertical;
                                        Rectangle ShowSizer = new Rectangle(0, 0, this._BaseSize * 3, this._OneHeight);

                                        g.DrawString(LunarStr, this._CnDayStyle.Font, LunarBrush, ShowSizer, sf);
                                    }
                                    g.ResetTransform();
                                }
                            }
                        }
                    }
                }
            }
            return bmp;
        }

        /// <summary>
        /// Lays out one cell per day from left to right; the strip is _OneWidth times the day count
        /// wide and one cell high, for example 28 cells for February in a common year.
        /// </summary>
        private Bitmap DrawOneMonth(int Year, int Month)
        {
            //日期列表面板 
            int Days = DateTime.DaysInMonth(Year, Month);

            int h = this._OneHeight;
            int w = this._OneWidth * Days;
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                {
                    g.CompositingMode = CompositingMode.SourceOver;
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

                    for (int i = 0; i < Days; i++)
                    {
                        // Moves the origin to cell i and resets it after drawing, so offsets do
                        // not accumulate; each day bitmap is disposed right after it is copied.
                        g.TranslateTransform(this._OneWidth * i, 0);
                        using (Bitmap imgTemp = this.DrawOneDay(Year, Month, i + 1))
                        {
                            g.DrawImage(imgTemp, 0, 0, imgTemp.Width, imgTemp.Height);
                        }
                        g.ResetTransform();
                    }
                }
            }
            return bmp;
        }

        /// <summary>
        /// Draws the header for _CurDate's month: the year and month numbers left-aligned, then the
        /// lunar year and month after the measured width of that first string, then a 3-pixel rule
        /// in the year color.
        /// </summary>
        private Bitmap DrawYear()
        {
            int Days = DateTime.DaysInMonth(this._CurDate.Year, this._CurDate.Month);

            Bitmap bmp = new Bitmap(this._OneWidth * Days, this._OneHeight);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                {
                    g.CompositingMode = CompositingMode.SourceOver;
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;


                    //draw year
                    SizeF Year_size = System.Drawing.SizeF.Empty;
                    Rectangle ShowSizer = new Rectangle(0, 0, this._OneWidth * Days, this._OneHeight);
                    int Year = this._CurDate.Year;
                    int Month = this._CurDate.Month;
                    using (Brush YearBrush = new SolidBrush(this._YearStyle.Color))
                    {
                        using (StringFormat sf = new StringFormat())
                        {
                            {
                                sf.Alignment = StringAlignment.Near;
                                sf.LineAlignment = StringAlignment.Center;
                                sf.Trimming = StringTrimming.EllipsisCharacter;
                                sf.FormatFlags = StringFormatFlags.NoWrap;

                                g.DrawString(Year.ToString() + " " + Month.ToString(), this._YearStyle.Font, YearBrush, ShowSizer, sf);

                                // The measured width gives the x position where the lunar text
                                // starts.
                                Year_size = g.MeasureString(Year.ToString() + " " + Month.ToString(), this._YearStyle.Font);
                            }
                        }
                    }

                    if (this._ShowCnCander)
                    {
                        ZensaTec.ChineseCalendarInfo ComAddInfo = new ZensaTec.ChineseCalendarInfo(this._CurDate);
                        // Combines the sexagenary year, the zodiac animal with "年", a space, and
                        // the lunar month with "月"; the month comes from _CurDate, not from each
                        // day.
                        string LunarStr = ComAddInfo.LunarYearSexagenary;
                        LunarStr += ComAddInfo.LunarYearAnimal + "年" + " ";
                        LunarStr += ComAddInfo.LunarMonthText + "月";

                        using (Brush Cn_Brush = new SolidBrush(this._CnYearStyle.Color))
                        {
                            using (StringFormat sf = new StringFormat())
                            {
                                {
                                    sf.Alignment = StringAlignment.Near;
                                    sf.LineAlignment = StringAlignment.Center;
                                    sf.Trimming = StringTrimming.EllipsisCharacter;
                                    sf.FormatFlags = StringFormatFlags.NoWrap;

                                    if (Year_size != System.Drawing.SizeF.Empty)
                                    {
                                        // The lunar rectangle starts at the measured width and
                                        // keeps the full strip width.
                                        Rectangle LunarRect = new Rectangle(Year_size.ToSize().Width, 0, this._OneWidth * Days, this._OneHeight);
                                        g.DrawString(" " + LunarStr, this._CnYearStyle.Font, Cn_Brush, LunarRect, sf);
                                    }
                                    else
                                    {
                                        g.DrawString(" " + LunarStr, this._CnYearStyle.Font, Cn_Brush, ShowSizer, sf);
                                    }
                                }
                            }
                        }
                    }
                    //draw line
                    using (Pen line = new Pen(this._YearStyle.Color, 3))
                    {
                        // The rule lies at y equal to the header height, along the bottom edge of
                        // the header bitmap.
                        g.DrawLine(line, 0, this._OneHeight, this._OneWidth * Days, this._OneHeight);
                    }

                }
            }
            return bmp;
        }


    }
}
