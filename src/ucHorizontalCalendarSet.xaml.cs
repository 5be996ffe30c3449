/*
 * Settings panel that edits a horizontal calendar element. Each control change is written to the
 * element through SetProperty, with this panel as the first argument. The element's
 * PropertyChanged notifications are written back into the controls. The _IsDataToForm flag is
 * raised while the panel fills its own controls, so the change handlers that fire during filling
 * do not send the same values back. DataToForm runs on Loaded and for any notification without its
 * own case.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;

using Brushes = System.Windows.Media.Brushes;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucHorizontalCalendarSet.xaml 的交互逻辑
    /// </summary>
    public partial class ucHorizontalCalendarSet : BaseSetControl
    {
        /// <summary>
        /// Only builds the controls: no element is set and no handlers are wired, so nothing is
        /// read or written.
        /// </summary>
        public ucHorizontalCalendarSet()
        {
            InitializeComponent();
        }
        public ucHorizontalCalendarSet(ProgramElement Element)
        {
            InitializeComponent();

			// The handlers below cast the element to HorizontalCalendar, so the element passed in
			// must be one for them to work.
			_Element = Element;
			_Element.PropertyChanged += _Element_PropertyChanged;

			// Top/Left share one handler and Width/Height another, because each value needs both
			// of its boxes parsed together.
			edtTop.TextChanged += Location_TextChanged;
			edtLeft.TextChanged += Location_TextChanged;
			edtWidth.TextChanged += Size_TextChanged;
			edtHeight.TextChanged += Size_TextChanged;
			edtTop.KeyDown += TextKeyDown;
			edtLeft.KeyDown += TextKeyDown;
			edtWidth.KeyDown += TextKeyDown;
			edtHeight.KeyDown += TextKeyDown;

			cbShowCnCander.Checked += cbShowCnCander_Checked;
            cbShowCnCander.Unchecked += cbShowCnCander_Unchecked;
            cmbCnSpace.SelectionChanged += cmbCnSpace_SelectionChanged;
            
            cbShowYear.Checked += cbShowYear_Checked;
            cbShowYear.Unchecked += cbShowYear_Unchecked;

            cbShowToday.Checked += cbShowToday_Checked;
            cbShowToday.Unchecked += cbShowToday_Unchecked;
            btnTodayColor.MouseLeftButtonDown += btnTodayColor_MouseLeftButtonDown;
            cmbTodayStyle.SelectionChanged += cmbTodayStyle_SelectionChanged;

            btnYearStyle.Click += btnYearStyle_Click;
            btnCnYearStyle.Click += btnCnYearStyle_Click;
            btnDayStyle.Click += btnDayStyle_Click;
            btnCnDayStyle.Click += btnCnDayStyle_Click;
            btnWeekEndColor.Click += btnWeekEndColor_Click;
            btnAllColor.MouseLeftButtonDown += btnAllColor_MouseLeftButtonDown;
            Loaded += ucHorizontalCalendarSet_Loaded;
        }
        private void cmbCnSpace_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                // Index 0 maps to AnchorStyles.Right and any other index to Bottom; DataToForm
                // applies the reverse mapping.
                if (cmbCnSpace.SelectedIndex == 0)
                {
                    (_Element as HorizontalCalendar).SetProperty(this, "CnSpace", System.Windows.Forms.AnchorStyles.Right);
                }
                else
                {
                    (_Element as HorizontalCalendar).SetProperty(this, "CnSpace", System.Windows.Forms.AnchorStyles.Bottom);
                }
            }
        }
        private void btnAllColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Sets all six colours in one pass by assigning the element's members directly, not
            // through SetProperty, and the dialog is not seeded with a current colour. Cancelling
            // changes nothing.
            using (ColorDialog cd = new ColorDialog())
            {
                if (cd.ShowDialog() == DialogResult.OK)
                {
                    (_Element as HorizontalCalendar).DayStyle.Color = cd.Color;
                    (_Element as HorizontalCalendar).CnDayStyle.Color = cd.Color;
                    (_Element as HorizontalCalendar).YearStyle.Color = cd.Color;
                    (_Element as HorizontalCalendar).CnYearStyle.Color = cd.Color;
                    (_Element as HorizontalCalendar).WeekEndColor = cd.Color;

                    (_Element as HorizontalCalendar).TodayColor = cd.Color;
                }
            }
        }
        private void btnWeekEndColor_Click(object sender, RoutedEventArgs e)
        {
            using (ColorDialog cd = new ColorDialog())
            {
                // Seeding the dialog with the current weekend colour means an OK without a new
                // pick writes back the same value.
                cd.Color = (_Element as HorizontalCalendar).WeekEndColor;
                if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    (_Element as HorizontalCalendar).SetProperty(this, "WeekEndColor", cd.Color);
                }
            }
        }
        private void btnCnDayStyle_Click(object sender, RoutedEventArgs e)
        {
            // A null result from ComFun.SetFontStyle leaves the style unchanged.
            var tFontStyle = ComFun.SetFontStyle((_Element as HorizontalCalendar).CnDayStyle);
            if (tFontStyle != null)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "CnDayStyle", tFontStyle);
            }
        }

        private void btnDayStyle_Click(object sender, RoutedEventArgs e)
        {
            var tFontStyle = ComFun.SetFontStyle((_Element as HorizontalCalendar).DayStyle);
            if (tFontStyle != null)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "DayStyle", tFontStyle);
            }
        }

        private void btnCnYearStyle_Click(object sender, RoutedEventArgs e)
        {
            var tFontStyle = ComFun.SetFontStyle((_Element as HorizontalCalendar).CnYearStyle);
            if (tFontStyle != null)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "CnYearStyle", tFontStyle);
            }
        }

        private void btnYearStyle_Click(object sender, RoutedEventArgs e)
        {
            var tFontStyle = ComFun.SetFontStyle((_Element as HorizontalCalendar).YearStyle);
            if (tFontStyle != null)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "YearStyle", tFontStyle);
            }
        }

        private void cmbTodayStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast relies on the combo items being in the same order as the EnumTodayStyle
            // values; for example, index 1 becomes the member whose value is 1.
            if (!_IsDataToForm)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "TodayStyle", (EnumTodayStyle)cmbTodayStyle.SelectedIndex);
            }
        }

        private void cbShowToday_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "ShowToday", false);
            }
            // The dependent controls are toggled outside the flag check, so they also follow the
            // checkbox when DataToForm sets it.
            btnTodayColor.IsEnabled = false;
            labTodayStyle.IsEnabled = false;
            cmbTodayStyle.IsEnabled = false;
        }

        private void cbShowToday_Checked(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "ShowToday", true);
            }
            btnTodayColor.IsEnabled = true;
            labTodayStyle.IsEnabled = true;
            cmbTodayStyle.IsEnabled = true;
        }

        private void cbShowWeekNum_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "ShowWeekNum", false);
            }
        }

        private void cbShowWeekNum_Checked(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "ShowWeekNum", true);
            }
        }

        private void cbShowYear_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "ShowYear", false);
            }
        }

        private void cbShowYear_Checked(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "ShowYear", true);
            }
        }

        private void cbShowCnCander_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "ShowCnCander", false);
            }
            // This runs even while the form is being filled, so the CnSpace selector is enabled
            // only when the checkbox is checked.
            cmbCnSpace.IsEnabled = false;
        }

        private void cbShowCnCander_Checked(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as HorizontalCalendar).SetProperty(this, "ShowCnCander", true);
            }
            cmbCnSpace.IsEnabled = true;
        }

        private void TextKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Key filtering for the number boxes is left to ComFun.TextBox_KeyDown.
            ComFun.TextBox_KeyDown(sender, e);
        }

        private void Size_TextChanged(object sender, TextChangedEventArgs e)
        {
            // ComFun's text handler runs even while the form is being filled; only the write to
            // the element is gated by the flag.
            ComFun.TextBox_TextChanged(sender, e);
            if (!_IsDataToForm)
            {
                try
                {
                    // Both boxes are parsed on every change. If either is empty, holds a space or
                    // letters, or overflows Int32, Parse throws and the catch drops the edit. For
                    // example, Width "120" with Height "" sends nothing, while "120" and "40" send
                    // Size(120, 40).
                    System.Drawing.Size tSize = new System.Drawing.Size(
                        Int32.Parse(edtWidth.Text),
                        Int32.Parse(edtHeight.Text)
                        );//如果类型不对，这会出错。最后输出一个空格就出错。要限制
                    _Element.SetProperty(this, "Size", tSize);
                }
                catch
                {

                }
            }
        }

        private void Location_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (!_IsDataToForm)
            {
                try
                {
                    // X comes from Left and Y from Top, so Left "10" with Top "25" gives Point(10,
                    // 25).
                    System.Drawing.Point tLocation = new System.Drawing.Point(
                        Int32.Parse(edtLeft.Text),
                        Int32.Parse(edtTop.Text)
                        );//如果类型不对，这会出错。最后输出一个空格就出错。要限制
                    _Element.SetProperty(this, "Location", tLocation);
                }
                catch
                {

                }
            }
        }

        private void ucHorizontalCalendarSet_Loaded(object sender, RoutedEventArgs e)
        {
            DataToForm();
        }
        private void _Element_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The flag is raised before the sender check, so each control assignment below, which
            // fires that control's own change handler, stays in the panel.
            _IsDataToForm = true;
            // Every SetProperty call in this panel passes this as the first argument.
            // Notifications whose sender is this panel are skipped, so a box is not rewritten
            // while the user is typing in it.
            if (!sender.Equals(this))
            {
                switch (e.PropertyName)
                {
                    case "Location":
                        {
                            edtTop.Text = _Element.Location.Y.ToString();
                            edtLeft.Text = _Element.Location.X.ToString();
                            break;
                        }
                    case "Size":
                        {
                            edtWidth.Text = _Element.Size.Width.ToString();
                            edtHeight.Text = _Element.Size.Height.ToString();
                            break;
                        }
                    case "TodayColor":
                        btnTodayColor.Background = new SolidColorBrush(ComFun.ColorChange((_Element as HorizontalCalendar).TodayColor));
                        break;
                    case "TodayStyle":
                        cmbTodayStyle.SelectedIndex = (int)(_Element as HorizontalCalendar).TodayStyle;
                        break;
                    case "ShowToday":
                        cbShowToday.IsChecked = (_Element as HorizontalCalendar).ShowToday;
                        break;
                    case "ShowYear":
                        cbShowYear.IsChecked = (_Element as HorizontalCalendar).ShowYear;
                        break;
                    case "ShowCnCander":
                        cbShowCnCander.IsChecked = (_Element as HorizontalCalendar).ShowCnCander;
                        break;
                    // Properties without their own case, such as the font styles or CnSpace,
                    // refresh the whole panel. DataToForm also lowers the flag, and the line after
                    // the switch lowers it again.
                    default: DataToForm(); break;
                }
            }
            _IsDataToForm = false;
        }

        private void btnTodayColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Ignored while the form is being filled; the dialog starts at the current today
            // colour.
            if (!_IsDataToForm)
            {
                using (ColorDialog cd = new ColorDialog())
                {
                    cd.Color = (_Element as HorizontalCalendar).TodayColor;
                    if (cd.ShowDialog() == DialogResult.OK)
                    {
                        (_Element as HorizontalCalendar).SetProperty(this, "TodayColor", cd.Color);

                    }
                }
            }
        }

        #region 数据到窗体控件
        /// <summary>
        /// 数据到应用层界面。有两次数据添加到界面（初始化和修改数据库后刷新界面）
        /// </summary>
        protected override void DataToForm()
        {
            base.DataToForm();

            // Each assignment below fires a change handler. The raised flag keeps those handlers
            // from writing back, while the Checked/Unchecked handlers still adjust the enabled
            // states.
            _IsDataToForm = true;
            edtTop.Text = _Element.Location.Y.ToString();
            edtLeft.Text = _Element.Location.X.ToString();
            edtWidth.Text = _Element.Size.Width.ToString();
            edtHeight.Text = _Element.Size.Height.ToString();

            cbShowCnCander.IsChecked = (_Element as HorizontalCalendar).ShowCnCander;
            cmbCnSpace.IsEnabled = (_Element as HorizontalCalendar).ShowCnCander;

            // Only Bottom and Right have a case; any other CnSpace value leaves the current
            // selection as it is.
            switch ((_Element as HorizontalCalendar).CnSpace)
            {
                case AnchorStyles.Bottom:
                    cmbCnSpace.SelectedIndex = 1; break;
                case AnchorStyles.Right:
                    cmbCnSpace.SelectedIndex = 0; break;
                default:break;
            }
            
            cbShowYear.IsChecked = (_Element as HorizontalCalendar).ShowYear;

            cbShowToday.IsChecked = (_Element as HorizontalCalendar).ShowToday;
            // The enabled states are set directly because assigning an IsChecked value that
            // already matches raises no Checked or Unchecked event.
            btnTodayColor.IsEnabled = (_Element as HorizontalCalendar).ShowToday;
            labTodayStyle.IsEnabled = (_Element as HorizontalCalendar).ShowToday;
            cmbTodayStyle.IsEnabled = (_Element as HorizontalCalendar).ShowToday;
            // ComFun.ColorChange converts the stored colour so it can be used in a WPF brush.
            btnTodayColor.Background = new SolidColorBrush(ComFun.ColorChange((_Element as HorizontalCalendar).TodayColor));
            cmbTodayStyle.SelectedIndex = (int)(_Element as HorizontalCalendar).TodayStyle;

            _IsDataToForm = false;

        }
        #endregion
    }
}
