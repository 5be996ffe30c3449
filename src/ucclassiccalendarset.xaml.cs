/*
 * Settings panel for a ClassicCalendar element. It copies the element's position, size, display
 * switches, colors and font styles into controls, and sends user edits back through SetProperty
 * with itself as the sender. Two guards keep the two directions apart. _Element_PropertyChanged
 * ignores notifications whose sender is this control, and _IsDataToForm stays true while the form
 * is being filled, so the control handlers this triggers skip writing back. DataToForm runs on
 * Loaded for a full refresh, and again for any property name the change handler has no case for.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucClassicCalendarSet.xaml 的交互逻辑
    /// </summary>
    public partial class ucClassicCalendarSet : BaseSetControl
    {
        /// <summary>
        /// This constructor leaves _Element unset and attaches no handlers, so a panel made this
        /// way shows only the XAML defaults and edits no element.
        /// </summary>
        public ucClassicCalendarSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The element subscription and every control handler are attached here, but filling the
        /// form waits for Loaded. The _IsDataToForm checks in the handlers keep that first fill
        /// from being sent back to the element.
        /// </summary>
        public ucClassicCalendarSet(ProgramElement Element)
            : base()
        {
            InitializeComponent();
            this._Element = Element;
            this._Element.PropertyChanged += new PropertyChangedEventHandler(_Element_PropertyChanged);
            edtTop.TextChanged += new TextChangedEventHandler(Location_TextChanged);
            edtLeft.TextChanged += new TextChangedEventHandler(Location_TextChanged);

            edtWidth.TextChanged += new TextChangedEventHandler(Size_TextChanged);
            edtHeight.TextChanged += new TextChangedEventHandler(Size_TextChanged);

            edtTop.KeyDown += new KeyEventHandler(TextKeyDown);
            edtLeft.KeyDown += new KeyEventHandler(TextKeyDown);
            edtWidth.KeyDown += new KeyEventHandler(TextKeyDown);
            edtHeight.KeyDown += new KeyEventHandler(TextKeyDown);

            cbShowCnCander.Checked += new RoutedEventHandler(cbShowCnCander_Checked);
            cbShowCnCander.Unchecked += new RoutedEventHandler(cbShowCnCander_Unchecked);

            cmbCnSpace.SelectionChanged += new SelectionChangedEventHandler(cmbCnSpace_SelectionChanged);

            cbShowYear.Checked += new RoutedEventHandler(cbShowYear_Checked);
            cbShowYear.Unchecked += new RoutedEventHandler(cbShowYear_Unchecked);

            cbShowWeekNum.Checked += new RoutedEventHandler(cbShowWeekNum_Checked);
            cbShowWeekNum.Unchecked += new RoutedEventHandler(cbShowWeekNum_Unchecked);

            cbShowToday.Checked += new RoutedEventHandler(cbShowToday_Checked);
            cbShowToday.Unchecked += new RoutedEventHandler(cbShowToday_Unchecked);

            btnTodayColor.MouseLeftButtonDown += new MouseButtonEventHandler(btnTodayColor_MouseLeftButtonDown);

            cmbTodayStyle.SelectionChanged += new SelectionChangedEventHandler(cmbTodayStyle_SelectionChanged);

            btnYearStyle.Click += new RoutedEventHandler(btnYearStyle_Click);
            btnCnYearStyle.Click += new RoutedEventHandler(btnCnYearStyle_Click);
            btnDayStyle.Click += new RoutedEventHandler(btnDayStyle_Click);
            btnCnDayStyle.Click += new RoutedEventHandler(btnCnDayStyle_Click);
            btnWeekStyle.Click += new RoutedEventHandler(btnWeekStyle_Click);
            btnWeekNumStyle.Click += new RoutedEventHandler(btnWeekNumStyle_Click);
            btnWeekEndColor.Click += new RoutedEventHandler(btnWeekEndColor_Click);

            btnAllColor.MouseLeftButtonDown += new MouseButtonEventHandler(btnAllColor_MouseLeftButtonDown);

            cmbWeekOrder.SelectionChanged += new SelectionChangedEventHandler(cmbWeekOrder_SelectionChanged);
            cmbWeekShowStyle.SelectionChanged += new SelectionChangedEventHandler(cmbWeekShowStyle_SelectionChanged);
            
            this.Loaded += new RoutedEventHandler(ucClassicCalendarSet_Loaded);
        }

        void cmbCnSpace_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                // Index 0 maps to AnchorStyles.Right and any other index, including 1, maps to
                // Bottom. DataToForm does the reverse mapping.
                if (cmbCnSpace.SelectedIndex == 0)
                {
                    (_Element as ClassicCalendar).SetProperty(this, "CnSpace", System.Windows.Forms.AnchorStyles.Right);
                }
                else
                {
                    (_Element as ClassicCalendar).SetProperty(this, "CnSpace", System.Windows.Forms.AnchorStyles.Bottom);
                }
            }
        }

        void cmbWeekShowStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected index is cast straight to EnumWeekStyle, so the combo's items must be
            // listed in the same order as the enum's values: index 2 becomes the enum value 2. The
            // week-order and today-style combos below use the same positional cast.
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "WeekShowStyle", (EnumWeekStyle)cmbWeekShowStyle.SelectedIndex);
            }
        }

        void cmbWeekOrder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "WeekOrder", (EnumWeekOrder)cmbWeekOrder.SelectedIndex);
            }
        }

        /// <summary>
        /// One chosen color is applied to the day, lunar day, week, year, lunar year and
        /// week-number styles and to the weekend and today colors. The style colors are assigned
        /// directly, and the closing SetProperty call reports the change under the name
        /// WeekNumStyle. Unlike the other color dialogs, this one does not start from a current
        /// color. Cancelling changes nothing.
        /// </summary>
        void btnAllColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            using (System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog())
            {
                if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    (_Element as ClassicCalendar).DayStyle.Color = cd.Color;

                    (_Element as ClassicCalendar).CnDayStyle.Color = cd.Color;

                    (_Element as ClassicCalendar).WeekStyle.Color = cd.Color;

                    (_Element as ClassicCalendar).YearStyle.Color = cd.Color;

                    (_Element as ClassicCalendar).CnYearStyle.Color = cd.Color;

                    (_Element as ClassicCalendar).WeekEndColor = cd.Color;

                    (_Element as ClassicCalendar).TodayColor = cd.Color;

                    (_Element as ClassicCalendar).WeekNumStyle.Color = cd.Color;
                    (_Element as ClassicCalendar).SetProperty(this, "WeekNumStyle", (_Element as ClassicCalendar).WeekNumStyle);
                }
            }
        }

        void btnWeekEndColor_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog())
            {
                // The dialog starts at the current weekend color, so pressing OK without picking a
                // new one keeps that color.
                cd.Color = (_Element as ClassicCalendar).WeekEndColor;
                if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    (_Element as ClassicCalendar).SetProperty(this, "WeekEndColor", cd.Color);
                }
            }
        }

        void btnWeekNumStyle_Click(object sender, RoutedEventArgs e)
        {
            // ComFun.SetFontStyle receives the current style, and a null result is treated as no
            // change. The five style buttons below follow the same pattern, each for its own
            // property.
            FontStyle f = ComFun.SetFontStyle((_Element as ClassicCalendar).WeekNumStyle);
            if (f != null)
            {
                (_Element as ClassicCalendar).SetProperty(this, "WeekNumStyle", f);
            }
        }

        void btnWeekStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle f = ComFun.SetFontStyle((_Element as ClassicCalendar).WeekStyle);
            if (f != null)
            {
                (_Element as ClassicCalendar).SetProperty(this, "WeekStyle", f);
            }
        }

        void btnCnDayStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle f = ComFun.SetFontStyle((_Element as ClassicCalendar).CnDayStyle);
            if (f != null)
            {
                (_Element as ClassicCalendar).SetProperty(this, "CnDayStyle", f);
            }
        }

        void btnDayStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle f = ComFun.SetFontStyle((_Element as ClassicCalendar).DayStyle);
            if (f != null)
            {
                (_Element as ClassicCalendar).SetProperty(this, "DayStyle", f);
            }
        }

        void btnCnYearStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle f = ComFun.SetFontStyle((_Element as ClassicCalendar).CnYearStyle);
            if (f != null)
            {
                (_Element as ClassicCalendar).SetProperty(this, "CnYearStyle", f);
            }
        }

        void btnYearStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle f = ComFun.SetFontStyle((_Element as ClassicCalendar).YearStyle);
            if (f != null)
            {
                (_Element as ClassicCalendar).SetProperty(this, "YearStyle", f);
            }
        }

        void cmbTodayStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "TodayStyle", (EnumTodayStyle)cmbTodayStyle.SelectedIndex);
            }
        }

        void cbShowToday_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "ShowToday", false);
            }

            // These lines sit outside the guard, so the today color and style controls also follow
            // the checkbox when a refresh from the element unchecks it.
            btnTodayColor.IsEnabled = false;
            labTodayStyle.IsEnabled = false;
            cmbTodayStyle.IsEnabled = false;
        }

        void cbShowToday_Checked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "ShowToday", true);
            }

            btnTodayColor.IsEnabled = true;
            labTodayStyle.IsEnabled = true;
            cmbTodayStyle.IsEnabled = true;
        }

        void cbShowWeekNum_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "ShowWeekNum", false);
            }
        }

        void cbShowWeekNum_Checked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "ShowWeekNum", true);
            }
        }

        void cbShowYear_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "ShowYear", false);
            }
        }

        void cbShowYear_Checked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "ShowYear", true);
            }
        }

        void cbShowCnCander_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "ShowCnCander", false);
            }

            // As with the today controls, the lunar spacing combo follows the checkbox state
            // whether the change came from the user or from a refresh.
            cmbCnSpace.IsEnabled = false;
        }

        void cbShowCnCander_Checked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as ClassicCalendar).SetProperty(this, "ShowCnCander", true);
            }

            cmbCnSpace.IsEnabled = true;
        }

        private void TextKeyDown(object sender, KeyEventArgs e)
        {
            // All four numeric boxes share ComFun.TextBox_KeyDown for key handling.
            ComFun.TextBox_KeyDown(sender, e);
        }

        private void Size_TextChanged(object sender, TextChangedEventArgs e)
        {
            // ComFun.TextBox_TextChanged runs on every change, even during a refresh; only the
            // write-back below is guarded.
            ComFun.TextBox_TextChanged(sender, e);
            if (_IsDataToForm == false)
            {
                // Both boxes must parse as integers. While either is empty or non-numeric,
                // int.Parse throws, the exception is discarded and the element keeps its old size.
                // For example, width 120 with an empty height sends nothing; once 80 is typed into
                // height, Size(120, 80) is sent.
                try
                {
                    System.Drawing.Size s = new System.Drawing.Size(int.Parse(edtWidth.Text), int.Parse(edtHeight.Text));
                    _Element.SetProperty( this, "Size", s);
                }
                catch { }
            }
        }

        private void Location_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (_IsDataToForm == false)
            {
                try
                {
                    // The point takes X from the left box and Y from the top box. The same rule as
                    // for Size applies: nothing is sent until both boxes parse.
                    System.Drawing.Point p = new System.Drawing.Point(int.Parse(edtLeft.Text), int.Parse(edtTop.Text));
                    _Element.SetProperty( this, "Location", p);
                }
                catch { }
            }
        }

        void ucClassicCalendarSet_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataToForm();
        }

        /// <summary>
        /// Changes made by this control carry it as the sender and are skipped, so a user edit is
        /// not written back into the box being typed in.
        /// </summary>
        void _Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The flag is set before the sender check and cleared at the end, so control events
            // raised by the assignments below do not call SetProperty again.
            _IsDataToForm = true;
            if (sender.Equals(this) == false)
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

                    case "TodayColor":
                        btnTodayColor.Background = new System.Windows.Media.SolidColorBrush(ComFun.ColorChange((_Element as ClassicCalendar).TodayColor));
                        break;
                    case "TodayStyle":
                        cmbTodayStyle.SelectedIndex = (int)(_Element as ClassicCalendar).TodayStyle;
                        break;

                    case "ShowToday":
                        // Setting IsChecked raises Checked or Unchecked only when the value
                        // differs. That handler then updates the enabled state of the today
                        // controls.
                        cbShowToday.IsChecked = (_Element as ClassicCalendar).ShowToday;
                        break;
                    case "ShowWeekNum":
                        cbShowWeekNum.IsChecked = (_Element as ClassicCalendar).ShowWeekNum;
                        break;
                    case "ShowYear":
                        cbShowYear.IsChecked = (_Element as ClassicCalendar).ShowYear;
                        break;
                    case "ShowCnCander":
                        cbShowCnCander.IsChecked = (_Element as ClassicCalendar).ShowCnCander;
                        break;

                    case "WeekOrder":
                        cmbWeekOrder.SelectedIndex = (int)(_Element as ClassicCalendar).WeekOrder;
                        break;
                    case "WeekShowStyle":
                        cmbWeekShowStyle.SelectedIndex = (int)(_Element as ClassicCalendar).WeekShowStyle;
                        break;

                    default:
                        // Names with no case of their own, such as YearStyle, WeekEndColor or
                        // CnSpace, trigger a full refresh. DataToForm clears _IsDataToForm itself,
                        // and the line after the switch clears it again.
                        this.DataToForm();
                        break;
                }
            }

            _IsDataToForm = false;
        }

        void btnTodayColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This button reacts to MouseLeftButtonDown rather than Click, and its dialog starts
            // at the current today color.
            if (_IsDataToForm == false)
            {
                using (System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog())
                {
                    cd.Color = (_Element as ClassicCalendar).TodayColor;

                    if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        (_Element as ClassicCalendar).SetProperty(this, "TodayColor", cd.Color);
                    }
                }
            }
        }

        protected override void DataToForm()
        {
            // The base refresh runs before the flag is raised.
            base.DataToForm();
            _IsDataToForm = true;

            // Each assignment below can fire a control handler. With _IsDataToForm true, those
            // handlers only adjust the UI and do not call SetProperty.
            edtTop.Text = _Element.Location.Y.ToString();
            edtLeft.Text = _Element.Location.X.ToString();
            edtWidth.Text = _Element.Size.Width.ToString();
            edtHeight.Text = _Element.Size.Height.ToString();

            cbShowCnCander.IsChecked = (_Element as ClassicCalendar).ShowCnCander;
            cmbCnSpace.IsEnabled = (_Element as ClassicCalendar).ShowCnCander;
            // Only Right and Bottom have a mapping; any other CnSpace value leaves the combo's
            // previous selection in place.
            switch ((_Element as ClassicCalendar).CnSpace)
            {
                case System.Windows.Forms.AnchorStyles.Right:
                    cmbCnSpace.SelectedIndex = 0;
                    break;
                case System.Windows.Forms.AnchorStyles.Bottom:
                    cmbCnSpace.SelectedIndex = 1;
                    break;
            }

            cbShowYear.IsChecked = (_Element as ClassicCalendar).ShowYear;
            cbShowWeekNum.IsChecked = (_Element as ClassicCalendar).ShowWeekNum;

            cbShowToday.IsChecked = (_Element as ClassicCalendar).ShowToday;
            // IsEnabled is set directly because assigning IsChecked raises no Checked or Unchecked
            // event when the value is unchanged, so those handlers would not run.
            btnTodayColor.IsEnabled = (_Element as ClassicCalendar).ShowToday;
            labTodayStyle.IsEnabled = (_Element as ClassicCalendar).ShowToday;
            cmbTodayStyle.IsEnabled = (_Element as ClassicCalendar).ShowToday;

            // ComFun.ColorChange turns the element's System.Drawing color into the WPF color that
            // SolidColorBrush needs.
            btnTodayColor.Background = new System.Windows.Media.SolidColorBrush(ComFun.ColorChange((_Element as ClassicCalendar).TodayColor));
            cmbTodayStyle.SelectedIndex = (int)(_Element as ClassicCalendar).TodayStyle;


            // SelectedIndex takes the enum's numeric value, the reverse of the casts in the
            // selection handlers.
            cmbWeekOrder.SelectedIndex = (int)(_Element as ClassicCalendar).WeekOrder;
            cmbWeekShowStyle.SelectedIndex = (int)(_Element as ClassicCalendar).WeekShowStyle;
            // The flag is cleared last so that later user edits are written back again.
            _IsDataToForm = false;

        }
    }
}
