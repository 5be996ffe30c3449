/*
 * Settings panel that edits a VerticalCalendar element through WPF controls and keeps the controls
 * in step with it. The element constructor wires every control event and puts the seven check
 * boxes into the indeterminate state. It leaves filling the controls to Loaded, which calls
 * DataToForm. User edits go to the element through SetProperty with this panel as sender, and the
 * element's PropertyChanged handler copies back changes that came from elsewhere. While the
 * controls are being filled, _IsDataToForm is true, so the handlers still update enabled state and
 * visibility but send nothing back.
 */
using System;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucVerticalCalendarSet.xaml 的交互逻辑
    /// </summary>
    public partial class ucVerticalCalendarSet : BaseSetControl
    {

        /// <summary>
        /// Only builds the controls. No handlers, no PropertyChanged subscription and no Loaded
        /// hook are added, so nothing here reads _Element.
        /// </summary>
        public ucVerticalCalendarSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The element must be non-null, since its PropertyChanged event is subscribed at once, and
        /// the handlers below treat it as a VerticalCalendar.
        /// </summary>
        public ucVerticalCalendarSet(ProgramElement Element)
        {
            InitializeComponent();
            this._Element = Element;
            _Element.PropertyChanged += new PropertyChangedEventHandler(_Element_PropertyChanged);


            // Top and Left share one handler, and Width and Height share another, because each
            // handler sends a value built from both boxes.
            edtTop.TextChanged+=new TextChangedEventHandler(Location_TextChanged);
            edtLeft.TextChanged += new TextChangedEventHandler(Location_TextChanged);

            edtWidth.TextChanged += new TextChangedEventHandler(Size_TextChanged);
            edtHeight.TextChanged += new TextChangedEventHandler(Size_TextChanged);


            // All five numeric boxes, including edtNearDays further down, share one key filter.
            edtTop.KeyDown += new KeyEventHandler(TextKeyDown);
            edtLeft.KeyDown += new KeyEventHandler(TextKeyDown);


            edtWidth.KeyDown += new KeyEventHandler(TextKeyDown);
            edtHeight.KeyDown += new KeyEventHandler(TextKeyDown);

            // Each optional part has a check box, whose Checked and Unchecked handlers toggle the
            // part's style button, and a button that edits the part's font style.
            cbYear.Checked += new RoutedEventHandler(cbYear_Checked);
            cbYear.Unchecked += new RoutedEventHandler(cbYear_Unchecked);
            btnYear.Click += new RoutedEventHandler(btnYear_Click);

            cbCnYear.Checked += new RoutedEventHandler(cbCnYear_Checked);
            cbCnYear.Unchecked += new RoutedEventHandler(cbCnYear_Unchecked);
            btnCnYear.Click += new RoutedEventHandler(btnCnYear_Click);


            btnDay.Click += new RoutedEventHandler(btnDay_Click);

            cbCnDay.Checked += new RoutedEventHandler(cbCnDay_Checked);
            cbCnDay.Unchecked += new RoutedEventHandler(cbCnDay_Unchecked);
            btnCnDay.Click += new RoutedEventHandler(btnCnDay_Click);

            cbWeek.Checked += new RoutedEventHandler(cbWeek_Checked);
            cbWeek.Unchecked += new RoutedEventHandler(cbWeek_Unchecked);
            btnWeek.Click += new RoutedEventHandler(btnWeek_Click);
            // Only the week part has an extra display-style combo besides its check box and
            // button.
            cmbWeekShowStyle.SelectionChanged += new SelectionChangedEventHandler(cmbWeekShowStyle_SelectionChanged);


            cbFestival.Checked += new RoutedEventHandler(cbFestival_Checked);
            cbFestival.Unchecked += new RoutedEventHandler(cbFestival_Unchecked);
            btnFestival.Click += new RoutedEventHandler(btnFestival_Click);



            cbWeekEnd.Checked += new RoutedEventHandler(cbWeekEnd_Checked);
            cbWeekEnd.Unchecked += new RoutedEventHandler(cbWeekEnd_Unchecked);
            // The weekend and today swatches use MouseLeftButtonDown rather than Click, and each
            // opens a color picker.
            btnWeekEnd.MouseLeftButtonDown += new MouseButtonEventHandler(btnWeekEnd_MouseLeftButtonDown);

            cbToday.Checked += new RoutedEventHandler(cbToday_Checked);
            cbToday.Unchecked += new RoutedEventHandler(cbToday_Unchecked);
            btnToday.MouseLeftButtonDown += new MouseButtonEventHandler(btnToday_MouseLeftButtonDown);


            // The display-area combo decides whether the week-order combo or the near-days panel
            // is visible.
            cmbDisplayArea.SelectionChanged+=new SelectionChangedEventHandler(cmbDisplayArea_SelectionChanged);
            edtNearDays.KeyDown += new KeyEventHandler(TextKeyDown);
            edtNearDays.TextChanged += new TextChangedEventHandler(edtNearDays_TextChanged);
            cmbWeekOrder.SelectionChanged += new SelectionChangedEventHandler(cmbWeekOrder_SelectionChanged);


            btnAllColor.MouseLeftButtonDown += new MouseButtonEventHandler(btnAllColor_MouseLeftButtonDown);

            // Setting null before DataToForm runs means its later true or false assignment is
            // always a change, so Checked or Unchecked fires and the companion buttons get their
            // enabled state. From the default false, an assignment of false would raise nothing.
            cbYear.IsChecked = null;
            cbCnYear.IsChecked = null;
            cbCnDay.IsChecked = null;
            cbWeek.IsChecked = null;
            cbFestival.IsChecked = null;
            cbWeekEnd.IsChecked = null;
            cbToday.IsChecked = null;



            // Filling waits for Loaded. WPF can raise Loaded again when the control is
            // re-attached, and each time the controls are refilled from the element.
            this.Loaded += new RoutedEventHandler(ucVerticalCalendarSet_Loaded);
        }

        void ucVerticalCalendarSet_Loaded(object sender, RoutedEventArgs e)
        {
            DataToForm();
        }

        /// <summary>
        /// Location and Size changes only rewrite their two text boxes, and any other property name
        /// triggers a full DataToForm. Events whose sender is this panel are skipped, since the
        /// controls already show that value.
        /// </summary>
        void _Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Set first, so the TextChanged and Checked handlers triggered by the writes below do
            // not send the same values back.
            _IsDataToForm = true;
            if (!(sender.Equals(this)))
            {
                switch (e.PropertyName)
                {
                    case "Location":
                        edtTop.Text = _Element.Location.Y.ToString();
                        edtLeft.Text = _Element.Location.X.ToString();
                        break;
                    case "Size":
                        edtWidth.Text = _Element.Size.Width.ToString();
                        edtHeight.Text = _Element.Size.Height.ToString();
                        break;
                    default:
                        DataToForm();
                        break;
                }
            }
            // Cleared after the refresh. DataToForm also clears it itself, so the flag is false
            // once either path ends.
            _IsDataToForm = false;
        }




        /// <summary>
        /// 文本框按键
        /// </summary>
        private void TextKeyDown(object sender, KeyEventArgs e)
        {
            ComFun.TextBox_KeyDown(sender, e);
        }

        /// <summary>
        /// 文本框宽度高度输入改变时
        /// </summary>
        private void Size_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs the shared text-box hook before the flag check, so the hook also applies while
            // the controls are being filled.
            ComFun.TextBox_TextChanged(sender, e);
            if (!_IsDataToForm)
            {
                try
                {
                    // Width and height are always sent together, and any parse failure is
                    // swallowed so that nothing is sent. With width "120" and height "", int.Parse
                    // throws FormatException, and a value beyond int range throws
                    // OverflowException. The element keeps its old size until both boxes hold
                    // integers.
                    System.Drawing.Size size = new System.Drawing.Size(int.Parse(edtWidth.Text), int.Parse(edtHeight.Text));
                    _Element.SetProperty(this, "Size", size);
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// 文本框位置输入改变时
        /// </summary>
        private void Location_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (!_IsDataToForm)
            {
                try
                {
                    // X comes from edtLeft and Y from edtTop; for example, Left "40" and Top "15"
                    // send Point(40, 15). Text that does not parse sends nothing.
                    System.Drawing.Point point = new System.Drawing.Point(int.Parse(edtLeft.Text), int.Parse(edtTop.Text));
                    _Element.SetProperty(this, "Location", point);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 年份复选框取消选择
        /// </summary>
        private void cbYear_Unchecked(object sender, RoutedEventArgs e)
        {
            // The style button is disabled even while filling, so it follows the check box in both
            // directions. The Display flag is changed on the element's own YearStyle object, and
            // that same object is passed to SetProperty so the element announces the change.
            btnYear.IsEnabled = false;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).YearStyle.Display = false;
                (_Element as VerticalCalendar).SetProperty(this, "YearStyle", (_Element as VerticalCalendar).YearStyle);
            }
   
        }

        /// <summary>
        /// 年份复选框选中
        /// </summary>
        private void cbYear_Checked(object sender, RoutedEventArgs e)
        {
            // Mirror of cbYear_Unchecked, with Display set to true.
            btnYear.IsEnabled = true;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).YearStyle.Display = true;
                (_Element as VerticalCalendar).SetProperty(this, "YearStyle", (_Element as VerticalCalendar).YearStyle);
            }

        }

        /// <summary>
        /// 年份按钮点击事件
        /// </summary>
        private void btnYear_Click(object sender, RoutedEventArgs e)
        {
            // ComFun.SetFontStyle works from the current YearStyle. A null result means no change;
            // otherwise the returned style replaces YearStyle on the element.
            FontStyle ff = ComFun.SetFontStyle((_Element as VerticalCalendar).YearStyle);

            if (ff != null)
            {
                (_Element as VerticalCalendar).SetProperty(this, "YearStyle", ff);
            }

        }

        /// <summary>
        /// 农历年份复选框取消选择
        /// </summary>
        private void cbCnYear_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same pattern as the year check box, applied to CnYearStyle.
            btnCnYear.IsEnabled = false;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).CnYearStyle.Display = false;
                (_Element as VerticalCalendar).SetProperty(this, "CnYearStyle", (_Element as VerticalCalendar).CnYearStyle);
            }

        }

        /// <summary>
        /// 农历年份复选框选中
        /// </summary>
        private void cbCnYear_Checked(object sender, RoutedEventArgs e)
        {
            btnCnYear.IsEnabled = true;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).CnYearStyle.Display = true;
                (_Element as VerticalCalendar).SetProperty(this, "CnYearStyle", (_Element as VerticalCalendar).CnYearStyle);
            }

        }

        /// <summary>
        /// 农历年份按钮点击事件
        /// </summary>
        private void btnCnYear_Click(object sender, RoutedEventArgs e)
        {
            // Same as btnYear_Click, for CnYearStyle.
            FontStyle ff = ComFun.SetFontStyle((_Element as VerticalCalendar).CnYearStyle);

            if (ff != null)
            {
                (_Element as VerticalCalendar).SetProperty(this, "CnYearStyle", ff);
            }
        }

        /// <summary>
        /// 日期按钮按下事件
        /// </summary>
        private void btnDay_Click(object sender, RoutedEventArgs e)
        {
            // DayStyle has no check box in this panel, and nothing here toggles this button's
            // enabled state; only the style can be edited.
            FontStyle ff = ComFun.SetFontStyle((_Element as VerticalCalendar).DayStyle);

            if (ff != null)
            {
                (_Element as VerticalCalendar).SetProperty(this, "DayStyle", ff);
            }
        }

        /// <summary>
        /// 农历复选框取消选中
        /// </summary>
        private void cbCnDay_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same pattern as the year check box, applied to CnDayStyle.
            btnCnDay.IsEnabled = false;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).CnDayStyle.Display = false;
                (_Element as VerticalCalendar).SetProperty(this, "CnDayStyle", (_Element as VerticalCalendar).CnDayStyle);
            }
        }

        /// <summary>
        /// 农历复选框选中
        /// </summary>
        private void cbCnDay_Checked(object sender, RoutedEventArgs e)
        {
            btnCnDay.IsEnabled = true;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).CnDayStyle.Display = true;
                (_Element as VerticalCalendar).SetProperty(this, "CnDayStyle", (_Element as VerticalCalendar).CnDayStyle);
            }
        }

        /// <summary>
        /// 农历复选框按钮点击事件
        /// </summary>
        private void btnCnDay_Click(object sender, RoutedEventArgs e)
        {
            FontStyle ff = ComFun.SetFontStyle((_Element as VerticalCalendar).CnDayStyle);

            if (ff != null)
            {
                (_Element as VerticalCalendar).SetProperty(this, "CnDayStyle", ff);
            }
        }

        /// <summary>
        /// 星期复选框取消选中
        /// </summary>
        private void cbWeek_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking also disables the week display-style combo, not just the style button,
            // and cbWeek_Checked enables both again.
            btnWeek.IsEnabled = false;
            cmbWeekShowStyle.IsEnabled = false;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).WeekStyle.Display = false;
                (_Element as VerticalCalendar).SetProperty(this, "WeekStyle", (_Element as VerticalCalendar).WeekStyle);
            }
        }

        /// <summary>
        /// 星期复选框选中
        /// </summary>
        private void cbWeek_Checked(object sender, RoutedEventArgs e)
        {
            btnWeek.IsEnabled = true;
            cmbWeekShowStyle.IsEnabled = true;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).WeekStyle.Display = true;
                (_Element as VerticalCalendar).SetProperty(this, "WeekStyle", (_Element as VerticalCalendar).WeekStyle);
            }
        }

        /// <summary>
        /// 星期复选框按钮点击事件
        /// </summary>
        private void btnWeek_Click(object sender, RoutedEventArgs e)
        {
            FontStyle ff = ComFun.SetFontStyle((_Element as VerticalCalendar).WeekStyle);

            if (ff != null)
            {
                (_Element as VerticalCalendar).SetProperty(this, "WeekStyle", ff);
            }
        }

        /// <summary>
        /// 周显示样式选择改变
        /// </summary>
        private void cmbWeekShowStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo index is cast straight to EnumWeekStyle, so the item order must match the
            // enum: index 0 maps to the enum's value 0, and so on. DataToForm applies the reverse
            // cast.
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).SetProperty(this, "WeekShowStyle", (EnumWeekStyle)cmbWeekShowStyle.SelectedIndex);
            }
        }


        /// <summary>
        /// 节日复选框取消选中
        /// </summary>
        private void cbFestival_Unchecked(object sender, RoutedEventArgs e)
        {
            // Same pattern as the year check box, applied to FestivalStyle.
            btnFestival.IsEnabled = false;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).FestivalStyle.Display = false;
                (_Element as VerticalCalendar).SetProperty(this, "FestivalStyle", (_Element as VerticalCalendar).FestivalStyle);
            }
        }

        /// <summary>
        /// 节日复选框选中
        /// </summary>
        private void cbFestival_Checked(object sender, RoutedEventArgs e)
        {
            btnFestival.IsEnabled = true;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).FestivalStyle.Display = true;
                (_Element as VerticalCalendar).SetProperty(this, "FestivalStyle", (_Element as VerticalCalendar).FestivalStyle);
            }
        }

        /// <summary>
        /// 节日按钮按下事件
        /// </summary>
        private void btnFestival_Click(object sender, RoutedEventArgs e)
        {
            FontStyle ff = ComFun.SetFontStyle((_Element as VerticalCalendar).FestivalStyle);

            if (ff != null)
            {
                (_Element as VerticalCalendar).SetProperty(this, "FestivalStyle", ff);
            }
        }

        /// <summary>
        /// 标记周末复选框取消选中
        /// </summary>
        private void cbWeekEnd_Unchecked(object sender, RoutedEventArgs e)
        {
            // Weekend marking is a plain bool on the element, not a style's Display flag, and the
            // color is left untouched when marking is turned off.
            btnWeekEnd.IsEnabled = false;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).SetProperty(this, "ShowWeekEnd", false);
            }
        }

        /// <summary>
        /// 标记周末复选框选中
        /// </summary>
        private void cbWeekEnd_Checked(object sender, RoutedEventArgs e)
        {
            btnWeekEnd.IsEnabled = true;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).SetProperty(this, "ShowWeekEnd", true);
            }
        }

        /// <summary>
        /// 标记周末按钮鼠标点击事件
        /// </summary>
        private void btnWeekEnd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The picker starts at the current WeekEndColor. On OK, the new color is sent first,
            // and the swatch is then repainted from the element's stored value, converted for WPF
            // by ComFun.ColorChange. Cancel changes nothing, and the using block disposes the
            // dialog.
            using (System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog())
            {
                cd.Color = (_Element as VerticalCalendar).WeekEndColor;
                if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    (_Element as VerticalCalendar).SetProperty(this, "WeekEndColor", cd.Color);
                    btnWeekEnd.Background = new SolidColorBrush(ComFun.ColorChange((_Element as VerticalCalendar).WeekEndColor));
                }

            }
        }

        /// <summary>
        /// 标记今天复选框取消选中
        /// </summary>
        private void cbToday_Unchecked(object sender, RoutedEventArgs e)
        {
            btnToday.IsEnabled = false;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).SetProperty(this, "ShowToday", false);
            }
        }

        /// <summary>
        /// 标记今天复选框选中
        /// </summary>
        private void cbToday_Checked(object sender, RoutedEventArgs e)
        {
            btnToday.IsEnabled = true;
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).SetProperty(this, "ShowToday", true);
            }
        }

        /// <summary>
        /// 标记今天按钮鼠标点击事件
        /// </summary>
        private void btnToday_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same flow as the weekend swatch, for TodayColor.
            using (System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog())
            {
                cd.Color = (_Element as VerticalCalendar).TodayColor;
                if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    (_Element as VerticalCalendar).SetProperty(this, "TodayColor", cd.Color);
                    btnToday.Background = new SolidColorBrush(ComFun.ColorChange((_Element as VerticalCalendar).TodayColor));
                }

            }
        }


        /// <summary>
        /// 显示区域选择框改变事件
        /// </summary>
        private void cmbDisplayArea_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both optional controls are hidden first, then at most one is shown: index 0 shows
            // the week-order combo, index 2 shows the near-days panel, and any other index shows
            // neither. This runs even while filling, so the visible options match the loaded
            // DisplayArea.
            cmbWeekOrder.Visibility = System.Windows.Visibility.Collapsed;
            pnlNearDays.Visibility = System.Windows.Visibility.Collapsed;
            switch (cmbDisplayArea.SelectedIndex)
            {
                case 0:
                    cmbWeekOrder.Visibility = System.Windows.Visibility.Visible;
                    break;
                case 2:
                    pnlNearDays.Visibility = System.Windows.Visibility.Visible;
                    break;
            }



            // The index is cast to EnumDisplayArea, so the combo item order must follow the enum.
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).SetProperty(this, "DisplayArea", (EnumDisplayArea)cmbDisplayArea.SelectedIndex);

            }

        }

        /// <summary>
        /// 近几天文本框改变事件
        /// </summary>
        private void edtNearDays_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (!_IsDataToForm)
            {
                try
                {
                    // For example, "7" sends 7; empty or non-numeric text throws and is ignored,
                    // which leaves DisplayDays unchanged.
                    int days= int.Parse(edtNearDays.Text);
                    (_Element as VerticalCalendar).SetProperty(this, "DisplayDays", days);
                }
                catch
                {
                }

            }
        }

        /// <summary>
        /// 周排序选择框改变事件
        /// </summary>
        private void cmbWeekOrder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Cast to EnumWeekOrder by index, as with the other combos.
            if (!_IsDataToForm)
            {
                (_Element as VerticalCalendar).SetProperty(this, "WeekOrder", (EnumWeekOrder)cmbWeekOrder.SelectedIndex);
            }
        }

        /// <summary>
        /// 统一字体颜色按钮鼠标单击事件
        /// </summary>
        private void btnAllColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The six text styles get the chosen color; the weekend and today swatch colors are
            // left as they are. The closing SetProperty call raises PropertyChanged, so the
            // calendar is redrawn with the new color.
            using (System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog())
            {
                // Unlike the swatch pickers, this dialog is not preset from any current color, and
                // Cancel leaves all styles untouched.
                if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    VerticalCalendar cele = _Element as VerticalCalendar;
                    cele.YearStyle.Color = cd.Color;
                    cele.CnYearStyle.Color = cd.Color;
                    cele.DayStyle.Color = cd.Color;
                    cele.CnDayStyle.Color = cd.Color;
                    cele.WeekStyle.Color = cd.Color;
                    cele.FestivalStyle.Color = cd.Color;
                    cele.SetProperty(this, "FestivalStyle", cele.FestivalStyle);
                }
            }
        }

        #region 数据控件互相赋值  DataToForm()

        protected override void DataToForm()
        {
            base.DataToForm();

            // Raised after the base refresh, so every control write below is treated as filling
            // rather than as a user edit.
            _IsDataToForm = true;
            
            //位置
            edtTop.Text = _Element.Location.Y.ToString();
            // Text writes raise TextChanged, which only runs the shared hook because the flag is
            // set.
            edtLeft.Text = _Element.Location.X.ToString();

            //控件宽高
            edtWidth.Text = _Element.Size.Width.ToString();
            edtHeight.Text = _Element.Size.Height.ToString();

            VerticalCalendar cele = _Element as VerticalCalendar;
            //年份设置
            cbYear.IsChecked = cele.YearStyle.Display;

            //农历年份设置
            cbCnYear.IsChecked = cele.CnYearStyle.Display;

            //农历复选框设置
            cbCnDay.IsChecked = cele.CnDayStyle.Display;


            //星期复选框设置
            cbWeek.IsChecked = cele.WeekStyle.Display;
            // Reverse of the cast in the selection handler: the enum value becomes the combo
            // index.
            cmbWeekShowStyle.SelectedIndex = (int)cele.WeekShowStyle;


            //节日复选框设置
            cbFestival.IsChecked = null;
            // Reset to null first so the assignment always raises Checked or Unchecked, even on a
            // refresh where Display has not changed, and btnFestival's enabled state is set again.
            cbFestival.IsChecked = cele.FestivalStyle.Display;

            //标记周末复选框设置
            cbWeekEnd.IsChecked = cele.ShowWeekEnd;
            // The swatch is painted from the stored color whether or not marking is on.
            btnWeekEnd.Background = new SolidColorBrush(ComFun.ColorChange(cele.WeekEndColor));

            //标记今天复选框设置
            cbToday.IsChecked = cele.ShowToday;
            btnToday.Background = new SolidColorBrush(ComFun.ColorChange(cele.TodayColor));


            //显示区域选择框
            cmbDisplayArea.SelectedIndex = (int)cele.DisplayArea;

            //周排序选择框
            cmbWeekOrder.SelectedIndex = (int)cele.WeekOrder;

            //近几天文本框
            edtNearDays.Text = cele.DisplayDays.ToString();
            
            


            // Cleared last. The display-area, week-order and near-days writes above raise their
            // change handlers, which only adjust visibility while the flag is set.
            _IsDataToForm = false;
        }



        #endregion

    }
}
