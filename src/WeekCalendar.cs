/*
 * Renders a one-week wallpaper calendar as a bitmap and carries its display settings through
 * property-change notification and custom serialization. BuildImage is the entry point. It records
 * the date and sizes one day cell from _BaseSize, enlarging it for lunar text. It then builds
 * separate bitmaps for the optional year/lunar header, the weekday-name row, the seven-day row and
 * the week number, stacks them, adds an optional shadow and scales the result to the inherited
 * _Size. The private Draw* helpers read the cell size and current date that BuildImage stores in
 * fields, so they depend on BuildImage having set them first.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime.Serialization;

using ZensaTec;
using ZensaTec.ChineseCalendar;

namespace WallPaperCalendar3
{
    /// <summary>
    /// Each setting must be written in GetObjectData and read back under the same key in the
    /// deserialization constructor, or it won't survive a save and load.
    /// </summary>
    [Serializable]
    public class WeekCalendar : Calendar
    {
        /// <summary>
        /// Turns on lunar text in each day cell and in the year header; while true, BuildImage also
        /// enlarges each cell on the side chosen by CnSpace.
        /// </summary>
        bool _ShowCnCander = true;
        public bool ShowCnCander
        {
            set
            {
                _ShowCnCander = value;
                this.OnPropertyChanged("ShowCnCander");
            }
            get { return _ShowCnCander; }
        }
        
        /// <summary>
        /// Places lunar text inside a day cell. Bottom adds _BaseSize/2 to the cell height and puts
        /// the text under the day number. Right adds it to the width and draws vertical text beside
        /// the number. Any other value adds no space, and DrawOneDay then draws no lunar text at
        /// all.
        /// </summary>
        private System.Windows.Forms.AnchorStyles _CnSpace = System.Windows.Forms.AnchorStyles.Bottom;
        public System.Windows.Forms.AnchorStyles CnSpace
        {
            set
            {
                _CnSpace = value;
                this.OnPropertyChanged("CnSpace");
            }
            get { return _CnSpace; }
        }

        /// <summary>
        /// Font and color of the Gregorian day number; the color gives way to WeekEndColor on
        /// weekends and to TodayColor when today is highlighted.
        /// </summary>
        FontStyle _DayStyle = new FontStyle() { Font = new Font("Arial", 18), Color = Color.White };
        public FontStyle DayStyle
        {
            set
            {
                _DayStyle = value;
                this.OnPropertyChanged("DayStyle");
            }
            get { return _DayStyle; }
        }
        
        /// <summary>
        /// Style of the lunar day text, with the same weekend and today color overrides as
        /// DayStyle.
        /// </summary>
        FontStyle _CnDayStyle = new FontStyle() { Font = new Font("宋体", 9), Color = Color.White };
        public FontStyle CnDayStyle
        {
            set
            {
                _CnDayStyle = value;
                this.OnPropertyChanged("CnDayStyle");
            }
            get { return _CnDayStyle; }
        }
        
        /// <summary>
        /// Style of the weekday-name row; weekend columns use WeekEndColor instead while
        /// ShowWeekEnd is true.
        /// </summary>
        FontStyle _WeekStyle = new FontStyle() { Font = new Font("宋体", 9), Color = Color.White };
        public FontStyle WeekStyle
        {
            set
            {
                _WeekStyle = value;
                this.OnPropertyChanged("WeekStyle");
            }
            get { return _WeekStyle; }
        }

        /// <summary>
        /// Style of the left-aligned Gregorian year and month in the header; its color also draws
        /// the 3-pixel rule under the header.
        /// </summary>
        FontStyle _YearStyle = new FontStyle() { Font = new Font("Arial", 18), Color = Color.White };
        public FontStyle YearStyle
        {
            set
            {
                _YearStyle = value;
                this.OnPropertyChanged("YearStyle");
            }
            get { return _YearStyle; }
        }

        /// <summary>
        /// Style of the right-aligned lunar year and month in the header, drawn only while
        /// ShowCnCander is true.
        /// </summary>
        FontStyle _CnYearStyle = new FontStyle() { Font = new Font("隶书", 18), Color = Color.White};
        public FontStyle CnYearStyle
        {
            set
            {
                _CnYearStyle = value;
                this.OnPropertyChanged("CnYearStyle");
            }
            get { return _CnYearStyle; }
        }

        /// <summary>
        /// Shows the header row. When false and lunar text is on, a cell on the first lunar day
        /// shows the lunar month name followed by "月" instead of the lunar day text.
        /// </summary>
        bool _ShowYear = true;
        public bool ShowYear
        {
            set
            {
                _ShowYear = value;
                this.OnPropertyChanged("ShowYear");
            }
            get { return _ShowYear; }
        }

        /// <summary>
        /// When true, Sunday and Saturday (DayOfWeek values 0 and 6) are painted in WeekEndColor,
        /// both in the header row and in the day cells.
        /// </summary>
        bool _ShowWeekEnd = true;
        public bool ShowWeekEnd
        {
            set
            {
                _ShowWeekEnd = value;
                this.OnPropertyChanged("ShowWeekEnd");
            }
            get { return _ShowWeekEnd; }
        }

        Color _WeekEndColor = Color.Orange;
        public Color WeekEndColor
        {
            set
            {
                _WeekEndColor = value;
                this.OnPropertyChanged("WeekEndColor");
            }
            get { return _WeekEndColor; }
        }
        
        /// <summary>
        /// Marks the cell whose date equals the date given to BuildImage; TodayStyle picks how.
        /// </summary>
        bool _ShowToday = true;
        public bool ShowToday
        {
            set
            {
                _ShowToday = value;
                this.OnPropertyChanged("ShowToday");
            }
            get { return _ShowToday; }
        }

        /// <summary>
        /// Highlight recolors the day number and lunar text with TodayColor; every other value
        /// draws a TodayColor circle around the cell instead. Holds the enum's zero value until set
        /// or deserialized.
        /// </summary>
        private EnumTodayStyle _TodayStyle;
        public EnumTodayStyle TodayStyle
        {
            set
            {
                _TodayStyle = value;
                this.OnPropertyChanged("TodayStyle");
            }
            get { return _TodayStyle; }
        }
        
        /// <summary>
        /// Used for both today styles: text color under Highlight, pen color for the circle
        /// otherwise.
        /// </summary>
        Color _TodayColor = Color.Red;
        public Color TodayColor
        {
            set
            {
                _TodayColor = value;
                this.OnPropertyChanged("TodayColor");
            }
            get { return _TodayColor; }
        }

        /// <summary>
        /// Decides which weekday sits in column 0. DrawWeek shifts header columns by +1 for
        /// Saturday and -1 for Monday. DrawOneMonth and DrawWeekNum pass this value to DayOfWeek to
        /// find the first day of the shown week.
        /// </summary>
        EnumWeekOrder _WeekOrder;
        public EnumWeekOrder WeekOrder
        {
            set
            {
                _WeekOrder = value;
                this.OnPropertyChanged("WeekOrder");
            }
            get { return _WeekOrder; }
        }

        /// <summary>
        /// Adds a week-number strip left of the day row; BuildImage widens the image by _BaseSize
        /// when this is true.
        /// </summary>
        private bool _ShowWeekNum;
        public bool ShowWeekNum
        {
            set
            {
                _ShowWeekNum = value;
                this.OnPropertyChanged("ShowWeekNum");
            }
            get { return _ShowWeekNum; }
        }

        /// <summary>
        /// Style of the week number drawn by DrawWeekNum.
        /// </summary>
        FontStyle _WeekNumStyle = new FontStyle() { Font = new Font("Arial", 12), Color = Color.Silver };
        public FontStyle WeekNumStyle
        {
            set
            {
                _WeekNumStyle = value;
                this.OnPropertyChanged("WeekNumStyle");
            }
            get { return _WeekNumStyle; }
        }

        /// <summary>
        /// Chooses the weekday naming: Cn, CnZy (the Cn names prefixed with "周"), En or English;
        /// any other value keeps ChineseWeekName.
        /// </summary>
        private EnumWeekStyle _WeekShowStyle;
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
        /// Pixel unit from which every cell, strip and header size is derived; at 12 a plain cell
        /// is 48 by 36.
        /// </summary>
        private int _BaseSize = 12;
        /// <summary>
        /// Size of one day cell. It is recomputed at the start of each BuildImage call and read by
        /// every Draw* helper: 48 by 36, plus 6 on one side when lunar text is on.
        /// </summary>
        int _OneWidth;
        int _OneHeight;
        /// <summary>
        /// Date being rendered, set by BuildImage. DrawYear takes the header text from it, and
        /// DrawOneDay compares each cell's date with it for the today mark.
        /// </summary>
        DateTime _CurDate;

        public WeekCalendar()
            : base()
        { }

        /// <summary>
        /// SerializationInfo.GetValue throws when a name is missing, so stored data lacking any key
        /// read here cannot be loaded. Field initializers still run before this body, so _BaseSize
        /// is 12 again after loading.
        /// </summary>
        public WeekCalendar(SerializationInfo si, StreamingContext context)
            : base(si, context)
        {
            // Fields are assigned directly, so no OnPropertyChanged is raised while loading.
            _ShowCnCander =(bool)si.GetValue("ShowCnCander",typeof(bool));
            _CnSpace = (System.Windows.Forms.AnchorStyles)si.GetValue("CnSpace", typeof(System.Windows.Forms.AnchorStyles));
            _DayStyle = (FontStyle)si.GetValue("DayStyle", typeof(FontStyle));
            _CnDayStyle = (FontStyle)si.GetValue("CnDayStyle", typeof(FontStyle));
            _WeekStyle = (FontStyle)si.GetValue("WeekStyle", typeof(FontStyle));
            _YearStyle = (FontStyle)si.GetValue("YearStyle", typeof(FontStyle));
            _CnYearStyle = (FontStyle)si.GetValue("CnYearStyle", typeof(FontStyle));
            _ShowYear = (bool)si.GetValue("ShowYear", typeof(bool));
            _ShowWeekEnd = (bool)si.GetValue("ShowWeekEnd", typeof(bool));
            _WeekEndColor = (Color)si.GetValue("WeekEndColor", typeof(Color));
            _ShowToday = (bool)si.GetValue("ShowToday", typeof(bool));
            _TodayStyle = (EnumTodayStyle)si.GetValue("TodayStyle", typeof(EnumTodayStyle));
            _TodayColor = (Color)si.GetValue("TodayColor", typeof(Color));
            _WeekOrder = (EnumWeekOrder)si.GetValue("WeekOrder", typeof(EnumWeekOrder));
            _ShowWeekNum = (bool)si.GetValue("ShowWeekNum", typeof(bool));
            _WeekNumStyle = (FontStyle)si.GetValue("WeekNumStyle", typeof(FontStyle));

            _WeekShowStyle = (EnumWeekStyle)si.GetValue("WeekShowStyle", typeof(EnumWeekStyle));
        }

        /// <summary>
        /// The base data is written first, then one value per setting under the names the
        /// deserialization constructor reads. Cell size, current date and _BaseSize are not stored;
        /// they are recomputed or reinitialized.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ShowCnCander", _ShowCnCander);
            info.AddValue("CnSpace", _CnSpace);
            info.AddValue("DayStyle", _DayStyle);
            info.AddValue("CnDayStyle", _CnDayStyle);
            info.AddValue("WeekStyle", _WeekStyle);
            info.AddValue("YearStyle", _YearStyle);
            info.AddValue("CnYearStyle", _CnYearStyle);
            info.AddValue("ShowYear", _ShowYear);
            info.AddValue("ShowWeekEnd", _ShowWeekEnd);
            info.AddValue("WeekEndColor", _WeekEndColor);
            info.AddValue("ShowToday", _ShowToday);
            info.AddValue("TodayStyle", _TodayStyle);
            info.AddValue("TodayColor", _TodayColor);
            info.AddValue("WeekOrder", _WeekOrder);
            info.AddValue("ShowWeekNum", _ShowWeekNum);
            info.AddValue("WeekNumStyle", _WeekNumStyle);

            info.AddValue("WeekShowStyle", _WeekShowStyle);
        }

        /// <summary>
        /// Returns a new bitmap sized to _Size that the caller owns; every intermediate bitmap made
        /// here is disposed before returning.
        /// </summary>
        public override Bitmap BuildImage(System.DateTime Date)
        {
            // These fields must be set before any Draw* call, because the helpers read them
            // instead of taking parameters.
            _CurDate = Date;
            _OneWidth = _BaseSize * 4;
            _OneHeight = _BaseSize * 3;

            // Example at base 12: with lunar text at the bottom a cell is 48 by 42 (12/2 = 6 added
            // to 36); with it at the right, a cell is 54 by 36.
            if (_ShowCnCander)
            {
                if (_CnSpace == System.Windows.Forms.AnchorStyles.Bottom)
                {
                    _OneHeight += _BaseSize / 2;
                }
                else if (_CnSpace == System.Windows.Forms.AnchorStyles.Right)
                {
                    _OneWidth += _BaseSize / 2;
                }
            }
            Bitmap ImgYear = null;
            int YearHeight=0;
            if (_ShowYear)
            {
                // The header is built first because its height offsets everything drawn below it.
                ImgYear = DrawYear();
                YearHeight = ImgYear.Height;
            }
            Bitmap ImgWeek = DrawWeek();
            int year = _CurDate.Year;
            int month = _CurDate.Month;
            // Only the single week containing the date is drawn, as one row of seven cells.
            Bitmap ImgMonth = DrawOneMonth(year, month, _CurDate.Day);
            // Built on every call, but placed in the image only when ShowWeekNum is true.
            Bitmap ImgWeekNum = DrawWeekNum(year, month, _CurDate.Day);

            // Example without lunar text, header shown: 336 by 108, since the header, weekday row
            // and day row are each 36 tall. The week-number option adds only _BaseSize (12) to the
            // width, though the strip from DrawWeekNum is 2*_BaseSize wide.
            int width = ImgWeek.Width;
            int height = YearHeight + ImgWeek.Height + ImgMonth.Height;
            if (ShowWeekNum)
            {
                width += _BaseSize;
            }
            Bitmap NewImage = new Bitmap(width, height);
            try
            {
                using (Graphics G1 = Graphics.FromImage(NewImage))
                {
                    // Same quality settings as in every helper: anti-aliased grid-fit text and
                    // high-quality bicubic scaling for the DrawImage calls.
                    G1.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                    G1.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    G1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    G1.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                    G1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    G1.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                    // The header is stretched to the full width, so with week numbers it is scaled
                    // from 336 to 348. The translation then moves all later drawing below it.
                    if (ImgYear != null)
                    {
                        G1.DrawImage(ImgYear, 0, 0, width, YearHeight);
                        G1.TranslateTransform(0, YearHeight);
                    }
                    // Translations accumulate here. The header row is drawn ImgWeekNum.Width -
                    // _BaseSize (12) to the right, then the origin moves down one row for the
                    // strip. The origin then moves right by the same 12, so the day row lines up
                    // under the header; the right half of the strip lies under the first column.
                    if (ShowWeekNum)
                    {
                        G1.DrawImage(ImgWeek,ImgWeekNum.Width-_BaseSize,0,ImgWeek.Width,ImgWeek.Height);
                        G1.TranslateTransform(0, ImgWeek.Height);
                        G1.DrawImage(ImgWeekNum, 0, 0, ImgWeekNum.Width, ImgWeekNum.Height);
                        G1.TranslateTransform(ImgWeekNum.Width-_BaseSize, 0);
                        G1.DrawImage(ImgMonth, 0, 0, ImgMonth.Width, ImgMonth.Height);
                    }
                    else
                    {
                        // Without week numbers both rows are drawn at natural size from the left
                        // edge, one under the other.
                        G1.DrawImage(ImgWeek, 0, 0);
                        G1.TranslateTransform(0, ImgWeek.Height);
                        G1.DrawImage(ImgMonth, 0, 0);
                    }
                }
            }
            finally
            {
                // The four intermediate bitmaps are released whether or not composing them
                // succeeded.
                if (ImgYear != null)
                {
                    ImgYear.Dispose();
                }
                if (ImgWeek != null)
                {
                    ImgWeek.Dispose();
                }
                if (ImgMonth != null)
                {
                    ImgMonth.Dispose();
                }
                if (ImgWeekNum != null)
                {
                    ImgWeekNum.Dispose();
                }
            }
            int fullwidth = _Size.Width;
            int fullheight = _Size.Height;
            // With a shadow enabled, NewImage is replaced by the bitmap AddBitmapShadow returns,
            // built from the inherited _Shadow settings.
            if (_Shadow.Enabled)
            {
                ZensaTec.RenmeTix.BitmapShadow bsd = ComFun.GetShadow(_Shadow);
                NewImage = bsd.AddBitmapShadow(NewImage);
            }
            // The composed image is stretched to the inherited _Size whatever its natural size.
            // _BaseSize thus sets the drawing resolution and _Size the output size; the aspect
            // ratio is not kept.
            Bitmap backimg = new Bitmap(fullwidth, fullheight);
            using (Graphics G2 = Graphics.FromImage(backimg))
            {
                G2.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                G2.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                G2.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                G2.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                G2.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                G2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                G2.DrawImage(NewImage, 0, 0, fullwidth, fullheight);
            }
            // After scaling, only backimg is needed; NewImage, possibly the shadowed copy, is
            // released here.
            if (NewImage != null)
            {
                NewImage.Dispose();
            }
            return backimg;
        }

        public override BaseSetControl GetSetControl()
        {
            // Each call makes a new settings control and hands it this instance.
            return new ucWeekCalendarSet(this);
        }

        #region 私有函数

        //显示指定月份的某一天
        Bitmap DrawOneDay(int Year, int Month, int Day)
        {
            // Draws one cell of _OneWidth by _OneHeight. The DateTime constructor throws for
            // impossible dates, so callers pass components taken from a real DateTime.
            DateTime date = new DateTime(Year, Month, Day);
            Color dayColor =  _DayStyle.Color;
            Color cndayColor = _CnDayStyle.Color;
            // DayOfWeek casts to 0 for Sunday through 6 for Saturday, which is what the weekend
            // test checks.
            int week = (int)date.DayOfWeek;
            if (_ShowWeekEnd)
            {
                if (week == 0 || week == 6)
                {
                    dayColor = _WeekEndColor;
                    cndayColor = _WeekEndColor;
                }
            }
            // The day number always uses the plain 48 by 36 area, even in an enlarged cell,
            // leaving the extra _BaseSize/2 for lunar text.
            int DayWidth = _BaseSize * 4;
            int DayHeight = _BaseSize * 3;
            Bitmap Img = new Bitmap(_OneWidth, _OneHeight);
            using (Graphics G = Graphics.FromImage(Img))
            {
                G.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                G.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                G.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                G.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                DateTime date1 = new DateTime(Year, Month, Day);
                // Only the date parts are compared, so the time of day in BuildImage's argument
                // doesn't matter. This check runs after the weekend check, so a highlighted today
                // overrides the weekend color.
                if (date1.Date == _CurDate.Date && _ShowToday)
                {
                    switch (TodayStyle)
                    {
                        case EnumTodayStyle.Highlight:
                            dayColor = this.TodayColor;
                            cndayColor = this.TodayColor;
                            break;

                        default:
                            // The circle is centered on the cell and sized to its shorter side
                            // minus 6, keeping the 3-pixel pen inside. For a 48 by 42 cell,
                            // minSide is 42 and the ellipse spans -18 to 18 around the center, 36
                            // across. It is drawn before the text, so the number lies over it.
                            G.TranslateTransform(_OneWidth / 2, _OneHeight / 2);
                            using (Pen pen = new Pen(TodayColor, 3))
                            {
                                int minSide = Math.Min(_OneWidth, _OneHeight);
                                G.DrawEllipse(pen, -minSide/2+3, -minSide/2+3, minSide-6, minSide-6);
                            }
                            G.ResetTransform();
                            break;
                    }
                }

                using (Brush brush = new SolidBrush(dayColor))
                {
                    Rectangle R1 = new Rectangle(0, 0, DayWidth, DayHeight);
                    using (StringFormat format = new StringFormat())
                    {
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;
                        format.Trimming = StringTrimming.EllipsisCharacter;
                        format.FormatFlags = StringFormatFlags.NoWrap;

                        // Centered in the 48 by 36 area without wrapping; a number too wide for it
                        // is cut with an ellipsis.
                        G.DrawString(Day.ToString(), _DayStyle.Font, brush, R1, format);
                    }
                }
                if (_ShowCnCander)
                {
                    ChineseCalendarInfo cI = new ChineseCalendarInfo(date);
                    // Text priority: a solar term name wins over everything. Otherwise, on the
                    // first lunar day with the header hidden, the lunar month name appears.
                    // Otherwise the lunar day text is shown. An empty term name means the day has
                    // no term.
                    string str1 = cI.LunarDayText;
                    if (!_ShowYear && cI.LunarDay == 1)
                    {
                        str1 = cI.LunarMonthText + "月";
                    }
                    ChinaCalendar cc = new ChinaCalendar(date);
                    if (cc.GetTermName!="")
                    {
                        str1 = cc.GetTermName;
                    }
                    using (StringFormat format1 = new StringFormat())
                    {
                        format1.Alignment = StringAlignment.Center;
                        format1.LineAlignment = StringAlignment.Center;
                        format1.Trimming = StringTrimming.EllipsisCharacter;
                        format1.FormatFlags = StringFormatFlags.NoWrap;
                        // Bottom placement: the text box starts DayHeight - _BaseSize down (24)
                        // and is 2*_BaseSize tall, so its center is at y 36, the bottom of the
                        // number area. In a 42-tall cell the box runs past the bitmap edge and is
                        // clipped there.
                        if (_CnSpace == System.Windows.Forms.AnchorStyles.Bottom)
                        {
                            G.TranslateTransform(0, DayHeight - _BaseSize);
                            using (Brush brush1 = new SolidBrush(cndayColor))
                            {
                                Rectangle R2 = new Rectangle(0, 0, _OneWidth, _BaseSize*2);

                                G.DrawString(str1, _CnDayStyle.Font, brush1, R2, format1);
                            }
                            G.ResetTransform();
                        }
                        else if (_CnSpace == System.Windows.Forms.AnchorStyles.Right)
                        {
                            // Right placement: the box starts 2*_BaseSize left of DayWidth (x 24)
                            // and is 3*_BaseSize wide, so in a 54-wide cell its center is at x 42.
                            // Assigning DirectionVertical replaces NoWrap and runs the text top to
                            // bottom.
                            G.TranslateTransform(DayWidth-_BaseSize*2,0);
                            using (Brush brush1 = new SolidBrush(cndayColor))
                            {
                                format1.FormatFlags = StringFormatFlags.DirectionVertical;
                                Rectangle R2 = new Rectangle(0, 0, _BaseSize*3 ,_OneHeight );

                                G.DrawString(str1, _CnDayStyle.Font, brush1, R2, format1);
                            }
                            G.ResetTransform();
                        }
                    }
                }

            }
            return Img;
        }

        //绘制一个月的天
        Bitmap DrawOneMonth(int Year, int Month, int Day)
        {
            // Despite its name, this draws one row of seven days, the week around the date.
            DateTime date = new DateTime(Year, Month, Day);
            // Stepping back by the value DayOfWeek gives for the date under WeekOrder yields
            // sdate, which goes in column 0. If that value is 3, sdate is three days earlier and
            // the date itself lands in column 3.
            int weeks = DayOfWeek(date, WeekOrder);
            DateTime sdate = date.AddDays(-weeks);
            int firstweek = 0;
            int days = 7;
            int rows = 1;
            int height = _OneHeight * rows;
            int width = _OneWidth * 7;
            Bitmap NewImage = new Bitmap(width, height);
            using (Graphics G = Graphics.FromImage(NewImage))
            {
                G.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                G.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                G.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                G.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                int w = 0;
                int wx = firstweek;
                DateTime daytime = sdate;
                // The row counter w advances only after the seventh cell, when the loop ends, so
                // every cell is in row 0. Each cell is built from daytime's own parts, so a week
                // crossing a month or year end is drawn correctly.
                for (int i = 1; i <= days; i++)
                {
                    // The offset is column times _OneWidth. ResetTransform after each cell keeps
                    // offsets from accumulating.
                    G.TranslateTransform((float)wx * _OneWidth, (float)w * _OneHeight);
                    using (Bitmap ImgOne = DrawOneDay(daytime.Year, daytime.Month, daytime.Day))
                    {
                        G.DrawImage(ImgOne, 0, 0, ImgOne.Width, ImgOne.Height);
                    }
                    G.ResetTransform();
                    wx++;
                    if (wx > 6)
                    {
                        wx = 0;
                        w++;
                    }
                    daytime = daytime.AddDays(1);
                }
            }
            return NewImage;
        }

        //绘制星期
        Bitmap DrawWeek()
        {
            // Header row as wide as seven cells and one cell tall, with each name centered in its
            // column.
            Bitmap NewImage = new Bitmap(_OneWidth * 7, _OneHeight);
            using (Graphics G = Graphics.FromImage(NewImage))
            {
                G.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                G.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                G.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                G.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                using (Brush brush = new SolidBrush(_WeekStyle.Color))
                {
                    using (Brush brushOff = new SolidBrush(_WeekEndColor))
                    {
                        using (StringFormat format = new StringFormat())
                        {
                            format.Alignment = StringAlignment.Center;
                            format.LineAlignment = StringAlignment.Center;
                            format.Trimming = StringTrimming.EllipsisCharacter;
                            format.FormatFlags = StringFormatFlags.NoWrap;
                            for (int w = 0; w < 7; w++)
                            {
                                // The index w selects from the name arrays and is tested against 0
                                // and 6, the same weekend test DrawOneDay applies to DayOfWeek
                                // values.
                                Brush br2 = brush;
                                if (_ShowWeekEnd)
                                {
                                    if (w == 0 || w == 6)
                                    {
                                        br2 = brushOff;
                                    }
                                }
                                string wn = ChineseCalendarInfo.ChineseWeekName[w];
                                switch (WeekShowStyle)
                                {
                                    case EnumWeekStyle.Cn:
                                        wn = ChineseCalendarInfo.CnWeekName[w];
                                        break;
                                    case EnumWeekStyle.CnZy:
                                        wn = "周" + ChineseCalendarInfo.CnWeekName[w];
                                        break;
                                    case EnumWeekStyle.En:
                                        wn = ChineseCalendarInfo.EnWeekName[w];
                                        break;
                                    case EnumWeekStyle.English:
                                        wn = ChineseCalendarInfo.EnglishWeekName[w];

                                        break;
                                }
                                // Maps name index w to a column. Saturday order shifts right with
                                // wrap: w=6 becomes 7, then 0. Monday order shifts left: w=0
                                // becomes -1, then 6, and w=1 becomes 0. Other orders keep w as
                                // the column. These shifts must agree with how DayOfWeek places
                                // days in DrawOneMonth, or names and days won't line up.
                                int w2 = w;
                                if (WeekOrder == EnumWeekOrder.Saturday)
                                {
                                    w2 = w2 + 1;
                                }
                                else if(WeekOrder== EnumWeekOrder.Monday)
                                {
                                    w2 = w2 - 1;
                                }
                                if (w2< 0)
                                {
                                    w2 = 6;
                                }
                                if(w2>6)
                                {
                                    w2 = 0;
                                }
                                // Each name's offset is reset after drawing, so w2 * _OneWidth is
                                // always measured from the left edge.
                                G.TranslateTransform(w2 * _OneWidth, 0);
                                Rectangle R1 = new Rectangle(0, 0, _OneWidth, _OneHeight);

                                G.DrawString(wn, _WeekStyle.Font, br2, R1, format);
                                G.ResetTransform();
                            }
                        }
                    }
                }
            }
            return NewImage;
        }

        //绘制年月
        Bitmap DrawYear()
        {
            // Header as wide as seven cells and one cell tall, with text taken from _CurDate, so
            // BuildImage must set that first.
            Bitmap NewImage = new Bitmap(_OneWidth * 7, _OneHeight);
            using (Graphics G = Graphics.FromImage(NewImage))
            {
                G.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                G.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                G.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                G.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                Rectangle R1 = new Rectangle(0, 0, _OneWidth * 7, _OneHeight);
                int CurYear = _CurDate.Year;
                int CurMonth = _CurDate.Month;
                using (Brush brush = new SolidBrush(_YearStyle.Color))
                {
                    using (StringFormat format = new StringFormat())
                    {
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Center;
                        format.Trimming = StringTrimming.EllipsisCharacter;
                        format.FormatFlags = StringFormatFlags.NoWrap;

                        // The Gregorian year and month numbers, separated by a space, left-aligned
                        // and vertically centered.
                        G.DrawString(CurYear.ToString() + " " + CurMonth.ToString(), _YearStyle.Font, brush, R1, format);
                    }
                }
                if (_ShowCnCander)
                {
                    ChineseCalendarInfo cI = new ChineseCalendarInfo(_CurDate);
                    // Lunar text: sexagenary year name, zodiac animal, "年 ", lunar month text,
                    // then "月". It is right-aligned in the same rectangle as the Gregorian text,
                    // so the two share the row from opposite ends.
                    string Cnlunar = cI.LunarYearSexagenary;
                    Cnlunar = Cnlunar + cI.LunarYearAnimal + "年 ";
                    Cnlunar = Cnlunar + cI.LunarMonthText + "月";

                    using (Brush brush = new SolidBrush(_CnYearStyle.Color))
                    {
                        using (StringFormat format = new StringFormat())
                        {
                            format.Alignment = StringAlignment.Far;
                            format.LineAlignment = StringAlignment.Center;
                            format.Trimming = StringTrimming.EllipsisCharacter;
                            format.FormatFlags = StringFormatFlags.NoWrap;

                            G.DrawString(Cnlunar, _CnYearStyle.Font, brush, R1, format);
                        }
                    }
                }
                // The rule lies at y = _OneHeight, the bitmap's bottom edge; with a 3-pixel pen
                // centered there, only the part above the edge appears.
                using (Pen pen = new Pen(_YearStyle.Color, 3))
                {
                    G.DrawLine(pen, 0, _OneHeight, _OneWidth * 7, _OneHeight);
                }
            }
            return NewImage;
        }

        //绘制周数
        Bitmap DrawWeekNum(int Year, int Month, int Day)
        {
            // Both dates are built from the same Year, and the week start comes from the same
            // DayOfWeek step as DrawOneMonth, so the number belongs to the drawn row.
            DateTime yearfirst = new DateTime(Year, 1, 1);
            DateTime date = new DateTime(Year, Month, Day);
            int weeks = DayOfWeek(date, WeekOrder);
            DateTime sdate = date.AddDays(-weeks);
            // Adding Jan 1's column in the week order (as in DrawWeek) to the day of year of the
            // week's first day counts as if the year's first week were padded back to its first
            // column.
            int weekint = DayOfWeek(yearfirst, WeekOrder) + sdate.DayOfYear;
            // Ceiling division by 7, with weeks reused to receive the remainder. Example: if
            // DayOfWeek gives 3 for the first of the year and the shown week starts on the fifth
            // day of the year, weekint is 8. 8/7 is 1 remainder 1, so the number is 2.
            int firstweek =  Math.DivRem(weekint , 7, out weeks);
            if (weeks > 0)
            {
                firstweek = firstweek + 1;
            }
            // One number in a strip 2*_BaseSize wide and one cell tall; with days at 1 the loop
            // runs once.
            int days = 1;
            int rows = 1;

            int height = _OneHeight * rows;
            int width = _BaseSize*2;
            Bitmap NewImage = new Bitmap(width, height);
            using (Graphics G = Graphics.FromImage(NewImage))
            {
                G.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                G.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                G.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                G.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                for (int w = 0; w < days; w++)
                {
                    int w2 = firstweek + w;
                    G.TranslateTransform(0, w * _OneHeight);
                    using (Brush brush = new SolidBrush(WeekNumStyle.Color))
                    {
                        Rectangle R1 = new Rectangle(0, 0, _BaseSize*2, _OneHeight);

                        using (StringFormat format = new StringFormat())
                        {
                            format.Alignment = StringAlignment.Center;
                            format.LineAlignment = StringAlignment.Center;
                            format.Trimming = StringTrimming.EllipsisCharacter;
                            format.FormatFlags = StringFormatFlags.NoWrap;

                            // The number is centered in the strip without wrapping and cut with an
                            // ellipsis if it doesn't fit.
                            G.DrawString(w2.ToString(), WeekNumStyle.Font, brush, R1, format);
                        }
                    }
                    G.ResetTransform();
                }
            }
            return NewImage;
        }

        #endregion
    }

}
