/*
 * Renders a month calendar as a bitmap, with optional lunar dates, a year header, weekday captions
 * and week numbers, and saves its display settings through custom serialization. BuildImage is the
 * entry point: it stores the date and sizes one day cell from _BaseSize and the lunar-text
 * placement. It then asks DrawYear, DrawWeek, DrawOneMonth and DrawWeekNum for separate bitmaps
 * and stacks them with translate transforms, and DrawOneMonth draws each day through DrawOneDay.
 * The helpers read _CurDate, _OneWidth and _OneHeight, which only BuildImage sets, so they must
 * run after it has set them. The composed image is optionally shadowed and then stretched to the
 * base class's _Size.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ZensaTec;
using ZensaTec.RenmeTix;

namespace WallPaperCalendar3
{
    /// <summary>
    /// Restored through the SerializationInfo constructor below, and each setting written in
    /// GetObjectData has a matching read there under the same key string.
    /// </summary>
    [Serializable()]
    public class ClassicCalendar : Calendar
    {
        #region 参数
        //是否显示农历
        private bool _ShowCnCander = true;
        /// <summary>
        /// Turns the lunar text on or off in both the day cells and the year header; when on,
        /// BuildImage also enlarges each cell by half of _BaseSize in the direction given by
        /// CnSpace.
        /// </summary>
        public bool ShowCnCander
        {
            get
            {
                return _ShowCnCander;
            }
            set
            {
                // Like every setter in this class, it stores the value and raises
                // OnPropertyChanged with the property name, with no equality check, so assigning
                // an unchanged value still notifies.
                _ShowCnCander = value;
                OnPropertyChanged("ShowCnCander");
            }
        }
		    
        //农历的显示位置
        private AnchorStyles _CnSpace = AnchorStyles.Bottom;
        /// <summary>
        /// Only Bottom and Right are acted on. Any other AnchorStyles value leaves the cell at its
        /// base size and makes DrawOneDay draw no lunar text, though DrawYear still shows the lunar
        /// year.
        /// </summary>
        public AnchorStyles CnSpace
        {
            get
            {
                return _CnSpace;
            }
            set
            {
                _CnSpace = value;
                OnPropertyChanged("CnSpace");
            }
        }
		
        //日期样式
        private FontStyle _DayStyle = new FontStyle()
        {
            Font = new Font("Arial", 18),
            Color = Color.White
        };

        /// <summary>
        /// Font and colour of the Gregorian day number; DrawOneDay replaces the colour with
        /// WeekEndColor or TodayColor when those rules apply.
        /// </summary>
        public FontStyle DayStyle
        {
            get
            {
                return _DayStyle;
            }
            set
            {
                _DayStyle = value;
                OnPropertyChanged("DayStyle");
            }
        }

        //农历日期样式
        private FontStyle _CnDayStyle = new FontStyle()
        {
            Font = new Font("宋体", 9),
            Color = Color.White
        };

        /// <summary>
        /// Font and colour of the lunar day text under or beside each number; its colour follows
        /// the same weekend and today overrides as the day number.
        /// </summary>
        public FontStyle CnDayStyle
        {
            get
            {
                return _CnDayStyle;
            }
            set
            {
                _CnDayStyle = value;
                OnPropertyChanged("CnDayStyle");
            }
        }
		
        //周栏样式
        private FontStyle _WeekStyle = new FontStyle()
        {
            Font = new Font("宋体", 9),
            Color = Color.White
        };

        /// <summary>
        /// Used by DrawWeek for the weekday captions; weekend captions keep this font but take
        /// WeekEndColor when ShowWeekEnd is set.
        /// </summary>
        public FontStyle WeekStyle
        {
            get
            {
                return _WeekStyle;
            }
            set
            {
                _WeekStyle = value;
                OnPropertyChanged("WeekStyle");
            }
        }

        //年份样式
        private FontStyle _YearStyle = new FontStyle()
        {
            Font = new Font("Arial", 18),
            Color = Color.White
        };

        /// <summary>
        /// Font and colour of the left-aligned year and month text in DrawYear; the colour is also
        /// used for the 3-pixel rule under the header.
        /// </summary>
        public FontStyle YearStyle
        {
            get
            {
                return _YearStyle;
            }
            set
            {
                _YearStyle = value;
                OnPropertyChanged("YearStyle");
            }
        }

        //农历年份样式
        private FontStyle _CnYearStyle = new FontStyle()
        {
            Font = new Font("隶书", 18),
            Color =Color.White
        };

        /// <summary>
        /// Right-aligned lunar year and month text in the header, drawn only when ShowCnCander is
        /// set.
        /// </summary>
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

        //是否显示年份
        private bool _ShowYear = true;

        /// <summary>
        /// Controls whether BuildImage adds the DrawYear header. When it is off, DrawOneDay shows
        /// the lunar month name on the first lunar day, so the month change is still marked in the
        /// grid.
        /// </summary>
        public bool ShowYear
        {
            get
            {
                return _ShowYear;
            }
            set
            {
                _ShowYear = value;
                OnPropertyChanged("ShowYear");
            }
        }
		
        //是否突出显示周末
        private bool _ShowWeekEnd = true;

        /// <summary>
        /// Applies to the day cells by DayOfWeek values 0 and 6 (Sunday and Saturday) and to the
        /// weekday captions by caption index 0 and 6.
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

        //周末显示颜色
        private Color _WeekEndColor = Color.Orange;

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

        //是否突出显示当日
        private bool _ShowToday =true;

        /// <summary>
        /// Today means the date passed to BuildImage, not the system clock.
        /// </summary>
        public bool ShowToday
        {
            get
            {
                return _ShowToday;
            }
            set
            {
                _ShowToday = value;
                OnPropertyChanged("ShowToday");
            }
        }

        //当日突出显示样式
        private EnumTodayStyle _TodayStyle;

        /// <summary>
        /// Highlight recolours today's number and lunar text with TodayColor; any other value draws
        /// a TodayColor ring behind the number instead.
        /// </summary>
        public EnumTodayStyle TodayStyle
        {
            get
            {
                return _TodayStyle;
            }
            set
            {
                _TodayStyle = value;
                OnPropertyChanged("TodayStyle");
            }
        }

        //当日突出显示颜色
        private Color _TodayColor = Color.Red;

        public Color TodayColor
        {
            get
            {
                return _TodayColor;
            }
            set
            {
                _TodayColor = value;
                OnPropertyChanged("TodayColor");
            }
        }

        //每周起始日
        private EnumWeekOrder _WeekOrder;

        /// <summary>
        /// Chooses the first column of the week. Saturday shifts every DayOfWeek value right by one
        /// and Monday left by one, wrapping 7 to 0 and -1 to 6; any other value keeps Sunday in
        /// column 0. DrawOneMonth, DrawWeek and DrawWeekNum each repeat this mapping, so they must
        /// be changed together.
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
                OnPropertyChanged("WeekOrder");
            }
        }

        //是否显示周数
        private bool _ShowWeekNum = false;

        /// <summary>
        /// Adds the DrawWeekNum column to the left of the grid and widens the composed image by
        /// _BaseSize.
        /// </summary>
        public bool ShowWeekNum
        {
            get
            {
                return _ShowWeekNum;
            }
            set
            {
                _ShowWeekNum = value;
                OnPropertyChanged("ShowWeekNum");
            }
        }

        //周数显示样式
        private FontStyle _WeekNumStyle = new FontStyle()
        {
            Font = new Font("Arial", 12),
            Color = Color.Silver
        };

        /// <summary>
        /// Font and colour of the week-number labels drawn by DrawWeekNum, one label per grid row.
        /// </summary>
        public FontStyle WeekNumStyle
        {
            get
            {
                return _WeekNumStyle;
            }
            set
            {
                _WeekNumStyle = value;
                OnPropertyChanged("WeekNumStyle");
            }
        }

        //时间
        private DateTime _CurDate;

        //一天显示区域宽

        private int _OneWidth;
        /// <summary>
        /// One day cell's size in pixels, recomputed at the start of every BuildImage call together
        /// with _CurDate. Every Draw helper sizes its bitmap from these fields, so none of them can
        /// run before BuildImage has set them.
        /// </summary>
        private int _OneHeight;
	    #endregion

        //基础尺寸
        private int _BaseSize = 12;

        //显示星期
        private EnumWeekStyle _WeekShowStyle;

        /// <summary>
        /// Selects which name table DrawWeek reads captions from; a value outside the four handled
        /// cases keeps the ChineseWeekName entry.
        /// </summary>
        public EnumWeekStyle WeekShowStyle
        {
            get
            {
                return _WeekShowStyle;
            }
            set
            {
                _WeekShowStyle = value;
                OnPropertyChanged("WeekShowStyle");
            }
        }

        #region 构造函数
        /// <summary>
        /// Relies on the field initializers for defaults: lunar text at the bottom, white 18-point
        /// Arial day numbers, year header, weekend and today highlighting on, and week numbers off.
        /// </summary>
        public ClassicCalendar()
        {

        }

        /// <summary>
        /// Counterpart of GetObjectData: the base state is restored first, then each setting is
        /// read by the key it was written under. SerializationInfo.GetValue throws when a key is
        /// absent, so saved data missing one of these keys cannot be loaded here. Field
        /// initializers still run before this body, so _BaseSize is 12, and the cell fields are
        /// rebuilt by BuildImage rather than stored.
        /// </summary>
        public ClassicCalendar(
            SerializationInfo si, StreamingContext context)
            : base(si, context)
        {
            _ShowCnCander = (bool)si.GetValue("ShowCnCander", typeof(bool));
            _CnSpace = (AnchorStyles)si.GetValue("CnSpace", typeof(AnchorStyles));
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
            _WeekShowStyle  = (EnumWeekStyle)si.GetValue("WeekShowStyle", typeof(EnumWeekStyle));
        }

        /// <summary>
        /// Writes the base state first and then the seventeen display settings. A new setting needs
        /// both an AddValue here and a matching GetValue in the constructor above. The working
        /// fields _CurDate, _OneWidth, _OneHeight and _BaseSize are not written.
        /// </summary>
        public override void GetObjectData(
            SerializationInfo info, StreamingContext context)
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
            info.AddValue("WeekShowStyle",_WeekShowStyle);

            
        }

        #endregion

        /// <summary>
        /// Returns a new bitmap that the caller owns; the intermediate bitmaps built here are
        /// disposed before it returns.
        /// </summary>
        public override Bitmap BuildImage(DateTime Date)
        {
            _CurDate = Date;

            //单个日期显示尺寸
            _OneWidth = _BaseSize * 4;
            // With _BaseSize 12 the cell is 48 wide by 36 high. With lunar text at the bottom the
            // height grows to 42; on the right the width grows to 54.
            _OneHeight = _BaseSize * 3;
            if (_ShowCnCander == true)
            {
                if (_CnSpace == AnchorStyles.Bottom)
                {
                    _OneHeight = _OneHeight + _BaseSize / 2;
                }
                else if (_CnSpace == AnchorStyles.Right)
                {
                    _OneWidth = _OneWidth + _BaseSize / 2;
                }
            }


            //***************增加年农历月信息
            Bitmap mBmpY = null;
            // H stays 0 without the header, so the header adds nothing to the total height and no
            // offset is applied before the weekday strip.
            int H = 0;
            if (_ShowYear == true)
            {
                mBmpY = DrawYear();
                H = mBmpY.Height;
            }

            //***************增加一就天期之周栏信息
            Bitmap mBmpWeek = DrawWeek();

            //增加本月日期信息
            int Year = _CurDate.Year;
            int Month = _CurDate.Month;
            // DrawWeekNum is built even when week numbers are hidden, and it is disposed with the
            // others in the finally block; it uses the same row rule as DrawOneMonth, so the two
            // bitmaps have equal heights.
            Bitmap BmpMonth = DrawOneMonth(Year, Month);
            Bitmap BmpWeekNum = DrawWeekNum(Year, Month);

            //增加周数信息
            int w = mBmpWeek.Width;
            // Height stacks header, weekday strip and day grid; width is the strip's seven cells.
            // Example with lunar text at the bottom and a six-row month: 42 + 42 + 6 × 42 = 336
            // high by 7 × 48 = 336 wide.
            int h = H + mBmpWeek.Height + BmpMonth.Height;

            if (ShowWeekNum == true)
            {
                // The week-number bitmap is 2 × _BaseSize wide, but only _BaseSize is added here.
                // The strip and grid are drawn from x = BmpWeekNum.Width - _BaseSize, so the
                // number column and the first day column share _BaseSize pixels.
                w = w + _BaseSize;
            }

            Bitmap mBmp = new Bitmap(w, h);

            try
            {
                using (Graphics Gs = Graphics.FromImage(mBmp))
                {
                    // Every drawing surface in this class uses these same high-quality
                    // compositing, interpolation and anti-aliased text settings.
                    Gs.CompositingMode = CompositingMode.SourceOver;
                    Gs.CompositingQuality = CompositingQuality.HighQuality;
                    Gs.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    Gs.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    Gs.SmoothingMode = SmoothingMode.HighQuality;
                    Gs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                    if (mBmpY != null)
                    {
                        // The header is stretched to the full width, including any week-number
                        // margin. The origin then moves below it, so everything after is drawn
                        // relative to the top of the weekday strip.
                        Gs.DrawImage(mBmpY, 0, 0, w, H);
                        Gs.TranslateTransform(0, H);
                    }


                    if (ShowWeekNum == true)
                    {
                        // Transforms accumulate. The strip is drawn offset right, the origin drops
                        // by the strip's height, the number column is drawn at the left edge, and
                        // a second translation moves right by the same offset before the grid, so
                        // strip and grid stay aligned.
                        Gs.DrawImage(mBmpWeek, BmpWeekNum.Width - _BaseSize, 0, mBmpWeek.Width, mBmpWeek.Height);
                        Gs.TranslateTransform(0, mBmpWeek.Height);
                        Gs.DrawImage(BmpWeekNum, 0, 0, BmpWeekNum.Width, BmpWeekNum.Height);
                        Gs.TranslateTransform(BmpWeekNum.Width - _BaseSize, 0);
                        Gs.DrawImage(BmpMonth, 0, 0, BmpMonth.Width, BmpMonth.Height);

                    }
                    else
                    {
                        // Without week numbers the strip and grid are drawn at their own sizes,
                        // one directly under the other.
                        Gs.DrawImage(mBmpWeek, 0, 0);
                        Gs.TranslateTransform(0, mBmpWeek.Height);
                        Gs.DrawImage(BmpMonth, 0, 0);
                    }

                }
            }
            finally
            {
                // The intermediate bitmaps are released even if composing throws; mBmpY is null
                // when the header is off.
                if (mBmpY != null) { mBmpY.Dispose(); }
                mBmpWeek.Dispose();
                BmpMonth.Dispose();
                BmpWeekNum.Dispose() ;
            }




            //缩放
            w = _Size.Width;
            h = _Size.Height;
            // The shadow step replaces mBmp with the bitmap it returns, so the shadowed image is
            // the one stretched and disposed below.
            if (_Shadow.Enabled == true)
            {
                BitmapShadow MyShadow = ComFun.GetShadow(_Shadow);
                mBmp = MyShadow.AddBitmapShadow(mBmp);
            }

            Bitmap mBmpBg = new Bitmap(w, h);
            using (Graphics Gs = Graphics.FromImage(mBmpBg))
            {
                Gs.CompositingMode = CompositingMode.SourceOver;
                Gs.CompositingQuality = CompositingQuality.HighQuality;
                Gs.InterpolationMode = InterpolationMode.HighQualityBicubic;
                Gs.PixelOffsetMode = PixelOffsetMode.HighQuality;
                Gs.SmoothingMode = SmoothingMode.HighQuality;
                Gs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                // The image is stretched to _Size without keeping its aspect ratio; a 336 × 336
                // calendar drawn into a 400 × 300 area is squeezed vertically.
                Gs.DrawImage(mBmp, 0, 0, w, h);
            }
            if (mBmp != null) { mBmp.Dispose(); }

            return mBmpBg;
        }

        public override BaseSetControl GetSetControl()
        {
            // Returns a new settings control bound to this calendar instance.
            return new ucClassicCalendarSet(this);
        }

        /// <summary>
        /// Draws one cell of _OneWidth × _OneHeight. It picks colours by the weekend and today
        /// rules, draws the optional today ring, then the day number, then the lunar day or solar
        /// term. The caller disposes the returned bitmap.
        /// </summary>
        private Bitmap DrawOneDay(int Year, int Month, int Day)
        {
            DateTime CurDate = new DateTime(Year, Month, Day);
            Color ColorDay = _DayStyle.Color;
            Color CnCalendarColor = _CnDayStyle.Color;

            int DayOfWeek = (int)CurDate.DayOfWeek;
            // DayOfWeek 0 and 6 are Sunday and Saturday whatever WeekOrder is, so weekend
            // colouring follows the real day, not the column.
            if (_ShowWeekEnd == true)
            {
                if (DayOfWeek == 0 || DayOfWeek == 6)
                {
                    ColorDay = _WeekEndColor;
                    CnCalendarColor = _WeekEndColor;
                }
            }

            int BmpW = _BaseSize * 4;
            // The number is centred in the base 4 × 3 _BaseSize box (48 × 36), not the full cell,
            // so the extra half-size strip added for lunar text stays below or to the right of it.
            int BmpH = _BaseSize * 3;
            Bitmap mBmp = new Bitmap(_OneWidth, _OneHeight);
            using (Graphics Gs = Graphics.FromImage(mBmp))
            {
                Gs.CompositingMode = CompositingMode.SourceOver;
                Gs.CompositingQuality = CompositingQuality.HighQuality;
                Gs.InterpolationMode = InterpolationMode.HighQualityBicubic;
                Gs.PixelOffsetMode = PixelOffsetMode.HighQuality;
                Gs.SmoothingMode = SmoothingMode.HighQuality;
                Gs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                DateTime CurOneDate = new DateTime(Year, Month, Day);
                //************
                //对今日处理
                if (CurOneDate.Date == _CurDate.Date)
                {
                    // The today rule runs after the weekend rule, so on a weekend today's colour
                    // wins.
                    if (_ShowToday == true)
                    {
                        if (TodayStyle == EnumTodayStyle.Highlight)
                        {
                            ColorDay = TodayColor;
                            CnCalendarColor = TodayColor;
                        }
                        else
                        {
                            // The ring is centred in the cell. For a 48 × 42 cell the origin moves
                            // to (24, 21), R is 42, and the 36-pixel circle is inset by 3 on each
                            // side, which keeps the 3-pixel pen inside. It is drawn before the
                            // number, so the number sits on top.
                            Gs.TranslateTransform(_OneWidth / 2, _OneHeight / 2);
                            using (Pen CirclePen = new Pen(TodayColor, 3))
                            {
                                int R = Math.Min(_OneWidth, _OneHeight);
                                Gs.DrawEllipse(CirclePen,
                                    -R / 2 + 3, -R / 2 + 3, R - 6, R - 6);
                            }
                            // The reset returns the origin to the cell corner before the number
                            // and the lunar text are positioned.
                            Gs.ResetTransform();
                        }
                    }
                }
                //*************
                //画出日信息

                using (Brush MyBrush = new SolidBrush(ColorDay))
                {
                    Rectangle rt = new Rectangle(0, 0, BmpW, BmpH);
                    using (StringFormat CenterStr = new StringFormat())
                    {
                        CenterStr.Alignment = StringAlignment.Center;
                        CenterStr.LineAlignment = StringAlignment.Center;
                        CenterStr.Trimming = StringTrimming.EllipsisCharacter;
                        CenterStr.FormatFlags = (StringFormatFlags.NoWrap);
                        Gs.DrawString(Day.ToString(), _DayStyle.Font, MyBrush, rt, CenterStr);
                    }

                }

                //**************************
                //画出农历信息
                if (_ShowCnCander == true)
                {
                    ChineseCalendarInfo ChineseCalendar = new ChineseCalendarInfo(CurDate);
                    string LunarDayText = ChineseCalendar.LunarDayText;
                    // Without the year header, the first lunar day shows the lunar month name and
                    // 月 in place of the day text.
                    if (_ShowYear == false && ChineseCalendar.LunarDay == 1)
                    {
                        LunarDayText = ChineseCalendar.LunarMonthText + "月";
                    }
                    //**************
                    //节气
                    ZensaTec.ChineseCalendar.ChinaCalendar _chinaCalendar = 
                        new ZensaTec.ChineseCalendar.ChinaCalendar(CurDate);
                    // A solar term name, when the date has one, replaces both the lunar day text
                    // and the month name.
                    if (_chinaCalendar.GetTermName != "")
                    {
                        LunarDayText =_chinaCalendar.GetTermName;
                    }
                    //***************
                    using (StringFormat CenterStr = new StringFormat())
                    {
                        CenterStr.Alignment = StringAlignment.Center;
                        CenterStr.LineAlignment = StringAlignment.Center;
                        CenterStr.Trimming = StringTrimming.EllipsisCharacter;
                        CenterStr.FormatFlags = (StringFormatFlags.NoWrap);
                        if (_CnSpace == AnchorStyles.Bottom)
                        {
                            // Bottom placement: the box starts at y = BmpH - _BaseSize (24) and is
                            // 2 × _BaseSize high, so in a 42-pixel cell it spans 24 to 48, centred
                            // at 36, and anything past 42 falls outside the bitmap.
                            Gs.TranslateTransform(0, BmpH - _BaseSize);
                            using (Brush Br = new SolidBrush(CnCalendarColor))
                            {
                                Rectangle rt2 = new Rectangle(0, 0, _OneWidth, _BaseSize * 2);
                                Gs.DrawString(LunarDayText, _CnDayStyle.Font, Br, rt2, CenterStr);
                            }
                            Gs.ResetTransform();
                        }
                        else if (_CnSpace == AnchorStyles.Right)
                        {
                            // Right placement: the box starts at x = BmpW - 2 × _BaseSize (24) and
                            // is 3 × _BaseSize wide, spanning 24 to 60 in a 54-pixel cell, so its
                            // centre at 42 lies right of the number's centre at 24.
                            Gs.TranslateTransform(BmpW - _BaseSize * 2, 0);
                            using (Brush Br = new SolidBrush(CnCalendarColor))
                            {
                                // Assigning the flags replaces NoWrap with DirectionVertical
                                // alone, so this text reads top to bottom and may wrap.
                                CenterStr.FormatFlags = StringFormatFlags.DirectionVertical;
                                Rectangle rt2 = new Rectangle(0, 0, _BaseSize * 3, _OneHeight);
                                Gs.DrawString(LunarDayText, _CnDayStyle.Font, Br, rt2, CenterStr);
                            }
                            Gs.ResetTransform();
                        }
                    }

                }



            }
            return mBmp;
        }

        /// <summary>
        /// Lays the month out as a 7-column grid of DrawOneDay cells. CurWeek is the first day's
        /// column after the WeekOrder shift; for example, a month starting on Sunday lands in
        /// column 6 in Monday order.
        /// </summary>
        private Bitmap DrawOneMonth(int Year, int Month)
        {
            DateTime CurDate = new DateTime(Year, Month, 1);
            int CurWeek = (int)CurDate.DayOfWeek;
            if (WeekOrder == EnumWeekOrder.Saturday)
            {
                CurWeek = CurWeek + 1;
            }
            else if (WeekOrder == EnumWeekOrder.Monday)
            {
                CurWeek = CurWeek - 1;
            }
            // Only one step of wrap is needed, because the shift is at most one in either
            // direction.
            if (CurWeek < 0) { CurWeek = 6; }
            if (CurWeek > 6) { CurWeek = 0; }



            int DayCount = DateTime.DaysInMonth(Year, Month);
            //本月行数
            int EndH = 0;
            int EndW = 0;
            // Rows = ceiling((days + leading blanks) / 7). Example: 31 days starting in column 5
            // give 36 / 7 = 5 rem 1, so 6 rows; 28 days starting in column 0 give exactly 4.
            EndH = Math.DivRem(DayCount + CurWeek, 7, out EndW);
            if (EndW > 0)
            {
                EndH = EndH + 1;
            }

            //日期总高度
            int BmpH = _OneHeight * EndH;
            //日期总宽
            int BmpW = _OneWidth * 7;

            Bitmap mBmp = new Bitmap(BmpW, BmpH);

            using (Graphics Gs = Graphics.FromImage(mBmp))
            {
                Gs.CompositingMode = CompositingMode.SourceOver;
                Gs.CompositingQuality = CompositingQuality.HighQuality;
                Gs.InterpolationMode = InterpolationMode.HighQualityBicubic;
                Gs.PixelOffsetMode = PixelOffsetMode.HighQuality;
                Gs.SmoothingMode = SmoothingMode.HighQuality;
                Gs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                //整体生成每个月的Bitmap
                int Row = 0;
                int Col = CurWeek;
                // Col starts at the first day's column and wraps to 0 on a new row after column 6.
                // Each cell is drawn at its own translated origin, and the reset keeps offsets
                // from accumulating.
                for (int i = 1; i <= DayCount; i++)
                {
                    Gs.TranslateTransform(Col * _OneWidth, Row * _OneHeight);
                    //================
                    using (Bitmap OneDate = DrawOneDay(Year, Month, i))
                    {
                        // Each day bitmap is copied at its natural size and disposed as soon as it
                        // is drawn.
                        Gs.DrawImage(OneDate, 0, 0, OneDate.Width, OneDate.Height);
                    }
                    Gs.ResetTransform();
                    //================
                    Col = Col + 1;
                    if (Col > 6)
                    {
                        Col = 0;
                        Row = Row + 1;
                    }


                }
            }
                return mBmp;

        }


        /// <summary>
        /// Draws the weekday caption strip, one cell per weekday. Caption index i is treated as a
        /// DayOfWeek value: weekend colouring uses i 0 and 6, and its column comes from the same
        /// WeekOrder shift used for dates, so captions line up with the days below.
        /// </summary>
        private Bitmap DrawWeek()
        {
            Bitmap mBmp = new Bitmap(_OneWidth * 7,_OneHeight);
            using (Graphics Gs =  Graphics.FromImage(mBmp))
            {
                Gs.CompositingMode = CompositingMode.SourceOver;
                Gs.CompositingQuality = CompositingQuality.HighQuality;
                Gs.InterpolationMode = InterpolationMode.HighQualityBicubic;
                Gs.PixelOffsetMode = PixelOffsetMode.HighQuality;
                Gs.SmoothingMode = SmoothingMode.HighQuality;
                Gs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            
                using (Brush WeekBrush = new SolidBrush(_WeekStyle.Color))
	            {
                    using (Brush WeekBrushEnd = new SolidBrush(_WeekEndColor))
	                {
                        using (StringFormat CenterStr = new StringFormat())
                        {
                            CenterStr.Alignment = StringAlignment.Center;
                            CenterStr.LineAlignment = StringAlignment.Center;
                            CenterStr.Trimming = StringTrimming.EllipsisCharacter;
                            CenterStr.FormatFlags = (StringFormatFlags.NoWrap);


                            for (int i = 0; i < 7; i++)
                            {
                                Brush CurrentBrush = WeekBrush;
                                if (_ShowWeekEnd == true)
                                {
                                    if (i == 0 || i == 6)
                                    {
                                        CurrentBrush = WeekBrushEnd;
                                    }
                                }
                                // ChineseWeekName is the default caption; the switch replaces it
                                // for the four listed styles, and CnZy prefixes 周 to the
                                // CnWeekName entry.
                                string WeekCaption = ChineseCalendarInfo.ChineseWeekName[i];
                                switch (WeekShowStyle)
                                {
                                    case EnumWeekStyle.Cn:
                                        WeekCaption = ChineseCalendarInfo.CnWeekName[i];
                                        break;
                                    case EnumWeekStyle.CnZy:
                                        WeekCaption = "周" + ChineseCalendarInfo.CnWeekName[i];
                                        break;
                                    case EnumWeekStyle.En:
                                        WeekCaption = ChineseCalendarInfo.EnWeekName[i];
                                        break;
                                    case EnumWeekStyle.English:
                                        WeekCaption = ChineseCalendarInfo.EnglishWeekName[i];
                                        break;
                                }
                                // Example: in Monday order i = 1 goes to column 0 and i = 0 wraps
                                // to column 6; in Saturday order i = 6 wraps to column 0.
                                int W = i;
                                if (WeekOrder == EnumWeekOrder.Saturday)
                                {
                                    W = W + 1;
                                }
                                else if (WeekOrder == EnumWeekOrder.Monday)
                                {
                                    W = W - 1;
                                }
                                if (W < 0) { W = 6; }
                                if (W > 6) { W = 0; }
                                Gs.TranslateTransform(W * _OneWidth, 0);
                                Rectangle rt = new Rectangle(0, 0, _OneWidth, _OneHeight);
                                Gs.DrawString(WeekCaption, _WeekStyle.Font, CurrentBrush, rt, CenterStr);
                                Gs.ResetTransform();
                            }
                        }
	                }
	            }
            }

            return mBmp;
        }
        /// <summary>
        /// Builds the header, one cell high and seven wide. The Gregorian text and the lunar text
        /// share one rectangle, left- and right-aligned respectively, and are both vertically
        /// centred.
        /// </summary>
        private Bitmap DrawYear()
        {
            Bitmap mBmp = new Bitmap(_OneWidth * 7, _OneHeight);
            using (Graphics Gs = Graphics.FromImage(mBmp))
            {
                Gs.CompositingMode = CompositingMode.SourceOver;
                Gs.CompositingQuality = CompositingQuality.HighQuality;
                Gs.InterpolationMode = InterpolationMode.HighQualityBicubic;
                Gs.PixelOffsetMode = PixelOffsetMode.HighQuality;
                Gs.SmoothingMode = SmoothingMode.HighQuality;
                Gs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                Rectangle rt = new Rectangle(0, 0, _OneWidth * 7, _OneHeight);
                int Year = _CurDate.Year;
                int Month = _CurDate.Month;
                using (Brush YearBrush = new SolidBrush(_YearStyle.Color))
                {
                    using (StringFormat CenterStr = new StringFormat())
                    {
                        CenterStr.Alignment = StringAlignment.Near;
                        CenterStr.LineAlignment = StringAlignment.Center;
                        CenterStr.Trimming = StringTrimming.EllipsisCharacter;
                        CenterStr.FormatFlags = (StringFormatFlags.NoWrap);

                        // The month number is written without zero padding, separated from the
                        // year by one space.
                        Gs.DrawString(Year.ToString()+" "+Month .ToString(), _YearStyle.Font, YearBrush  , rt, CenterStr);
                    }
                }

                if (_ShowCnCander == true)
                {
                    ChineseCalendarInfo mChineseCalendarInfo = new ChineseCalendarInfo(_CurDate);
                    // The lunar text is the sexagenary year, the animal and 年, then the lunar
                    // month text and 月, all taken from _CurDate.
                    string CnDate = mChineseCalendarInfo.LunarYearSexagenary;
                    CnDate = CnDate + mChineseCalendarInfo.LunarYearAnimal + "年 ";
                    CnDate = CnDate + mChineseCalendarInfo.LunarMonthText + "月";
                    using (Brush YearBrush = new SolidBrush(_CnYearStyle.Color))
                    {
                        using (StringFormat CenterStr = new StringFormat())
                        {
                            CenterStr.Alignment = StringAlignment.Far;
                            CenterStr.LineAlignment = StringAlignment.Center;
                            CenterStr.Trimming = StringTrimming.EllipsisCharacter;
                            CenterStr.FormatFlags = (StringFormatFlags.NoWrap);

                            Gs.DrawString(CnDate, _CnYearStyle.Font, YearBrush , rt, CenterStr);
                        }
                    }
                }

                using (Pen LinePen = new Pen(_YearStyle.Color, 3))
                {
                    // The rule lies on y = _OneHeight, the bitmap's bottom edge, so only the upper
                    // part of the 3-pixel stroke is visible; BuildImage places the weekday strip
                    // directly below it.
                    Gs.DrawLine(LinePen, 0, _OneHeight, _OneWidth * 7 , _OneHeight);
                }
            }
            return mBmp;
        }

        //绘制周数
        private Bitmap DrawWeekNum(int Year,int Month)
        {
            //计算出本月起始的周数
            DateTime CurYearDate = new DateTime(Year, 1, 1);
            DateTime CurMonthDate = new DateTime(Year, Month, 1);
            // Week of the year for the month's 1st is Jan 1's column (0-6 in the week order, as
            // in DrawOneMonth) plus the day of year, divided by 7 and rounded up. Example:
            // Jan 1 on a Sunday in Sunday order and March 1 in a non-leap year (day 60) give
            // 60 / 7 = 8 rem 4, so week 9.
            int CurWeek = DayOfWeek(CurYearDate, WeekOrder) + CurMonthDate.DayOfYear;
            // DivRem writes the quotient to CurrentWeek and reuses CurWeek for the remainder,
            // which then decides the round-up.
            int CurrentWeek = Math.DivRem(CurWeek, 7, out CurWeek);
            if (CurWeek > 0)
            {
                CurrentWeek++;
            }
            //看本月起始位置
            int CurDay = (int)CurMonthDate.DayOfWeek;
            // Same column shift as DrawOneMonth, so the row count below equals the grid's and the
            // column's height matches the day grid.
            if (WeekOrder == EnumWeekOrder.Saturday)
            {
                CurDay = CurDay + 1;
            }
            else if (WeekOrder == EnumWeekOrder.Monday)
            {
                CurDay = CurDay - 1;
            }
            if (CurDay < 0) { CurDay = 6; }
            if (CurDay > 6) { CurDay = 0; }

            int DayCount = DateTime.DaysInMonth(Year, Month);
            //本月行数
            int EndH = 0;
            int EndW = 0;
            // Same row rule as DrawOneMonth: ceiling((days + leading blanks) / 7).
            EndH = Math.DivRem(DayCount + CurDay, 7, out EndW);
            if (EndW > 0)
            {
                EndH = EndH + 1;
            }

            //日期总高度
            int BmpH = _OneHeight * EndH;
            //日期总宽
            int BmpW = _BaseSize*2 ;

            // The column is 2 × _BaseSize (24) wide and one cell high per row.
            Bitmap mBmp = new Bitmap(BmpW , BmpH);
            using (Graphics Gs = Graphics.FromImage(mBmp))
            {
                Gs.CompositingMode = CompositingMode.SourceOver;
                Gs.CompositingQuality = CompositingQuality.HighQuality;
                Gs.InterpolationMode = InterpolationMode.HighQualityBicubic;
                Gs.PixelOffsetMode = PixelOffsetMode.HighQuality;
                Gs.SmoothingMode = SmoothingMode.HighQuality;
                Gs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                for (int i = 0; i < EndH; i++)
                {
                    // Each label is the starting week plus the row index, so a six-row month
                    // starting in week 9 shows 9 through 14.
                    int W = CurrentWeek + i;
                    Gs.TranslateTransform(0, i * _OneHeight);
                    // A brush and string format are created for each row and disposed before the
                    // transform is reset for the next row.
                    using (Brush MyBrush =new SolidBrush (WeekNumStyle.Color ))
                {
                    Rectangle rt = new Rectangle(0, 0, _BaseSize*2, _OneHeight );
                    using (StringFormat CenterStr = new StringFormat())
                    {
                        CenterStr.Alignment = StringAlignment.Center;
                        CenterStr.LineAlignment = StringAlignment.Center;
                        CenterStr.Trimming = StringTrimming.EllipsisCharacter;
                        CenterStr.FormatFlags = (StringFormatFlags.NoWrap);
                        Gs.DrawString(W.ToString(), WeekNumStyle.Font, MyBrush , rt, CenterStr);
                    }
                }
                    Gs.ResetTransform();
                }

            }

            return mBmp;
        }
    }
}
