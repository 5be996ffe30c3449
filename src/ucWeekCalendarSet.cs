namespace WallPaperCalendar3
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using Point = System.Drawing.Point;
    using Size = System.Drawing.Size;

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class ucWeekCalendarSet : BaseSetControl, IComponentConnector
    {
        private bool _contentLoaded;
        internal Grid gMain;
        internal TextBox edtLeft;
        internal TextBox edtTop;
        internal TextBox edtWidth;
        internal TextBox edtHeight;
        internal CheckBox cbShowCnCander;
        internal ComboBox cmbCnSpace;
        internal CheckBox cbShowYear;
        internal CheckBox cbShowWeekNum;
        internal CheckBox cbShowToday;
        internal Border btnTodayColor;
        internal TextBlock labTodayStyle;
        internal ComboBox cmbTodayStyle;
        internal Button btnYearStyle;
        internal Button btnCnYearStyle;
        internal Button btnDayStyle;
        internal Button btnCnDayStyle;
        internal Button btnWeekStyle;
        internal Button btnWeekNumStyle;
        internal Button btnWeekEndColor;
        internal TextBlock btnAllColor;
        internal ComboBox cmbWeekOrder;
        internal ComboBox cmbWeekShowStyle;

        public ucWeekCalendarSet()
        {
            this.InitializeComponent();
        }

        public ucWeekCalendarSet(ProgramElement Element)
        {
            this.InitializeComponent();
            this._Element = Element;
            this._Element.PropertyChanged += new PropertyChangedEventHandler(this._Element_PropertyChanged);
            this.edtTop.TextChanged += new TextChangedEventHandler(this.Location_TextChanged);
            this.edtLeft.TextChanged += new TextChangedEventHandler(this.Location_TextChanged);
            this.edtWidth.TextChanged += new TextChangedEventHandler(this.Size_TextChanged);
            this.edtHeight.TextChanged += new TextChangedEventHandler(this.Size_TextChanged);
            this.edtTop.KeyDown += new KeyEventHandler(this.TextKeyDown);
            this.edtLeft.KeyDown += new KeyEventHandler(this.TextKeyDown);
            this.edtWidth.KeyDown += new KeyEventHandler(this.TextKeyDown);
            this.edtHeight.KeyDown += new KeyEventHandler(this.TextKeyDown);
            this.cbShowCnCander.Checked += new RoutedEventHandler(this.cbShowCnCander_Checked);
            this.cbShowCnCander.Unchecked += new RoutedEventHandler(this.cbShowCnCander_Unchecked);
            this.cmbCnSpace.SelectionChanged += new SelectionChangedEventHandler(this.cmbCnSpace_SelectionChanged);
            this.cbShowYear.Checked += new RoutedEventHandler(this.cbShowYear_Checked);
            this.cbShowYear.Unchecked += new RoutedEventHandler(this.cbShowYear_Unchecked);
            this.cbShowWeekNum.Checked += new RoutedEventHandler(this.cbShowWeekNum_Checked);
            this.cbShowWeekNum.Unchecked += new RoutedEventHandler(this.cbShowWeekNum_Unchecked);
            this.cbShowToday.Checked += new RoutedEventHandler(this.cbShowToday_Checked);
            this.cbShowToday.Unchecked += new RoutedEventHandler(this.cbShowToday_Unchecked);
            this.btnTodayColor.MouseLeftButtonDown += new MouseButtonEventHandler(this.btnTodayColor_MouseLeftButtonDown);
            this.cmbTodayStyle.SelectionChanged += new SelectionChangedEventHandler(this.cmbTodayStyle_SelectionChanged);
            this.btnYearStyle.Click += new RoutedEventHandler(this.btnYearStyle_Click);
            this.btnCnYearStyle.Click += new RoutedEventHandler(this.btnCnYearStyle_Click);
            this.btnDayStyle.Click += new RoutedEventHandler(this.btnDayStyle_Click);
            this.btnCnDayStyle.Click += new RoutedEventHandler(this.btnCnDayStyle_Click);
            this.btnWeekStyle.Click += new RoutedEventHandler(this.btnWeekStyle_Click);
            this.btnWeekNumStyle.Click += new RoutedEventHandler(this.btnWeekNumStyle_Click);
            this.btnWeekEndColor.Click += new RoutedEventHandler(this.btnWeekEndColor_Click);
            this.btnAllColor.MouseLeftButtonDown += new MouseButtonEventHandler(this.btnAllColor_MouseLeftButtonDown);
            this.cmbWeekOrder.SelectionChanged += new SelectionChangedEventHandler(this.cmbWeekOrder_SelectionChanged);
            this.cmbWeekShowStyle.SelectionChanged += new SelectionChangedEventHandler(this.cmbWeekShowStyle_SelectionChanged);
            this.Loaded += new RoutedEventHandler(this.ucWeekCalendarSet_Loaded);
        }

        private void _Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this._IsDataToForm = true;
            if (!sender.Equals(this))
            {
                switch (e.PropertyName)
                {
                    case "Location":
                        this.edtTop.Text = this._Element.Location.Y.ToString();
                        this.edtLeft.Text = this._Element.Location.X.ToString();
                        break;

                    case "Size":
                        this.edtWidth.Text = this._Element.Size.Width.ToString();
                        this.edtHeight.Text = this._Element.Size.Height.ToString();
                        break;

                    case "TodayColor":
                        this.btnTodayColor.Background = new SolidColorBrush(ComFun.ColorChange((this._Element as WeekCalendar).TodayColor));
                        break;

                    case "TodayStyle":
                        this.cmbTodayStyle.SelectedIndex = (int)(this._Element as WeekCalendar).TodayStyle;
                        break;

                    case "ShowToday":
                        this.cbShowToday.IsChecked = (this._Element as WeekCalendar).ShowToday;
                        break;

                    case "ShowWeekNum":
                        this.cbShowWeekNum.IsChecked = (this._Element as WeekCalendar).ShowWeekNum;
                        break;

                    case "ShowYear":
                        this.cbShowYear.IsChecked = (this._Element as WeekCalendar).ShowYear;
                        break;

                    case "ShowCnCander":
                        this.cbShowCnCander.IsChecked = (this._Element as WeekCalendar).ShowCnCander;
                        break;

                    case "WeekOrder":
                        this.cmbWeekOrder.SelectedIndex = (int)(this._Element as WeekCalendar).WeekOrder;
                        break;

                    case "WeekShowStyle":
                        this.cmbWeekShowStyle.SelectedIndex = (int)(this._Element as WeekCalendar).WeekShowStyle;
                        break;

                    default:
                        this.DataToForm();
                        break;
                }
            }
            this._IsDataToForm = false;
        }

        private void btnAllColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    (this._Element as WeekCalendar).DayStyle.Color = dialog.Color;
                    (this._Element as WeekCalendar).CnDayStyle.Color = dialog.Color;
                    (this._Element as WeekCalendar).WeekStyle.Color = dialog.Color;
                    (this._Element as WeekCalendar).YearStyle.Color = dialog.Color;
                    (this._Element as WeekCalendar).CnYearStyle.Color = dialog.Color;
                    (this._Element as WeekCalendar).WeekEndColor = dialog.Color;
                    (this._Element as WeekCalendar).TodayColor = dialog.Color;
                    (this._Element as WeekCalendar).WeekNumStyle.Color = dialog.Color;
                    (this._Element as WeekCalendar).SetProperty(this, "WeekNumStyle", (this._Element as WeekCalendar).WeekNumStyle);
                }
            }
        }

        private void btnCnDayStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle style = ComFun.SetFontStyle((this._Element as WeekCalendar).CnDayStyle);
            if (style != null)
            {
                (this._Element as WeekCalendar).SetProperty(this, "CnDayStyle", style);
            }
        }

        private void btnCnYearStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle style = ComFun.SetFontStyle((this._Element as WeekCalendar).CnYearStyle);
            if (style != null)
            {
                (this._Element as WeekCalendar).SetProperty(this, "CnYearStyle", style);
            }
        }

        private void btnDayStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle style = ComFun.SetFontStyle((this._Element as WeekCalendar).DayStyle);
            if (style != null)
            {
                (this._Element as WeekCalendar).SetProperty(this, "DayStyle", style);
            }
        }

        protected override void DataToForm()
        {
            base.DataToForm();
            this._IsDataToForm = true;
            this.edtTop.Text = this._Element.Location.Y.ToString();
            this.edtLeft.Text = this._Element.Location.X.ToString();
            this.edtWidth.Text = this._Element.Size.Width.ToString();
            this.edtHeight.Text = this._Element.Size.Height.ToString();
            this.cbShowCnCander.IsChecked = (this._Element as WeekCalendar).ShowCnCander;
            this.cmbCnSpace.IsEnabled = (this._Element as WeekCalendar).ShowCnCander;
            switch ((this._Element as WeekCalendar).CnSpace)
            {
                case System.Windows.Forms.AnchorStyles.Bottom:
                    this.cmbCnSpace.SelectedIndex = 1;
                    break;

                case System.Windows.Forms.AnchorStyles.Right:
                    this.cmbCnSpace.SelectedIndex = 0;
                    break;
            }
            this.cbShowYear.IsChecked = (this._Element as WeekCalendar).ShowYear;
            this.cbShowWeekNum.IsChecked = (this._Element as WeekCalendar).ShowWeekNum;
            this.cbShowToday.IsChecked = (this._Element as WeekCalendar).ShowToday;
            this.btnTodayColor.IsEnabled = (this._Element as WeekCalendar).ShowToday;
            this.labTodayStyle.IsEnabled = (this._Element as WeekCalendar).ShowToday;
            this.cmbTodayStyle.IsEnabled = (this._Element as WeekCalendar).ShowToday;
            this.btnTodayColor.Background = new SolidColorBrush(ComFun.ColorChange((this._Element as WeekCalendar).TodayColor));
            this.cmbTodayStyle.SelectedIndex = (int)(this._Element as WeekCalendar).TodayStyle;
            this.cmbWeekOrder.SelectedIndex = (int)(this._Element as WeekCalendar).WeekOrder;
            this.cmbWeekShowStyle.SelectedIndex = (int)(this._Element as WeekCalendar).WeekShowStyle;
            this._IsDataToForm = false;
        }

        private void btnTodayColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
                {
                    dialog.Color = (this._Element as WeekCalendar).TodayColor;
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        (this._Element as WeekCalendar).SetProperty(this, "TodayColor", dialog.Color);
                    }
                }
            }
        }

        private void btnWeekEndColor_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
            {
                dialog.Color = (this._Element as WeekCalendar).WeekEndColor;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    (this._Element as WeekCalendar).SetProperty(this, "WeekEndColor", dialog.Color);
                }
            }
        }

        private void btnWeekNumStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle style = ComFun.SetFontStyle((this._Element as WeekCalendar).WeekNumStyle);
            if (style != null)
            {
                (this._Element as WeekCalendar).SetProperty(this, "WeekNumStyle", style);
            }
        }

        private void btnWeekStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle style = ComFun.SetFontStyle((this._Element as WeekCalendar).WeekStyle);
            if (style != null)
            {
                (this._Element as WeekCalendar).SetProperty(this, "WeekStyle", style);
            }
        }

        private void btnYearStyle_Click(object sender, RoutedEventArgs e)
        {
            FontStyle style = ComFun.SetFontStyle((this._Element as WeekCalendar).YearStyle);
            if (style != null)
            {
                (this._Element as WeekCalendar).SetProperty(this, "YearStyle", style);
            }
        }

        private void cbShowCnCander_Checked(object sender, RoutedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "ShowCnCander", true);
            }
            this.cmbCnSpace.IsEnabled = true;
        }

        private void cbShowCnCander_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "ShowCnCander", false);
            }
            this.cmbCnSpace.IsEnabled = false;
        }

        private void cbShowToday_Checked(object sender, RoutedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "ShowToday", true);
            }
            this.btnTodayColor.IsEnabled = true;
            this.labTodayStyle.IsEnabled = true;
            this.cmbTodayStyle.IsEnabled = true;
        }

        private void cbShowToday_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "ShowToday", false);
            }
            this.btnTodayColor.IsEnabled = false;
            this.labTodayStyle.IsEnabled = false;
            this.cmbTodayStyle.IsEnabled = false;
        }

        private void cbShowWeekNum_Checked(object sender, RoutedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "ShowWeekNum", true);
            }
        }

        private void cbShowWeekNum_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "ShowWeekNum", false);
            }
        }

        private void cbShowYear_Checked(object sender, RoutedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "ShowYear", true);
            }
        }

        private void cbShowYear_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "ShowYear", false);
            }
        }

        private void cmbCnSpace_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                if (this.cmbCnSpace.SelectedIndex == 0)
                {
                    (this._Element as WeekCalendar).SetProperty(this, "CnSpace", System.Windows.Forms.AnchorStyles.Right);
                }
                else
                {
                    (this._Element as WeekCalendar).SetProperty(this, "CnSpace", System.Windows.Forms.AnchorStyles.Bottom);
                }
            }
        }

        private void cmbTodayStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "TodayStyle", (EnumTodayStyle)this.cmbTodayStyle.SelectedIndex);
            }
        }

        private void cmbWeekOrder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "WeekOrder", (EnumWeekOrder)this.cmbWeekOrder.SelectedIndex);
            }
        }

        private void cmbWeekShowStyle_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this._IsDataToForm)
            {
                (this._Element as WeekCalendar).SetProperty(this, "WeekShowStyle", (EnumWeekStyle)this.cmbWeekShowStyle.SelectedIndex);
            }
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                Uri resourceLocator = new Uri("/壁纸月历;component/calendars/weekcalendar/ucweekcalendarset.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.gMain = (Grid)target;
                    break;

                case 2:
                    this.edtLeft = (TextBox)target;
                    break;

                case 3:
                    this.edtTop = (TextBox)target;
                    break;

                case 4:
                    this.edtWidth = (TextBox)target;
                    break;

                case 5:
                    this.edtHeight = (TextBox)target;
                    break;

                case 6:
                    this.cbShowCnCander = (CheckBox)target;
                    break;

                case 7:
                    this.cmbCnSpace = (ComboBox)target;
                    break;

                case 8:
                    this.cbShowYear = (CheckBox)target;
                    break;

                case 9:
                    this.cbShowWeekNum = (CheckBox)target;
                    break;

                case 10:
                    this.cbShowToday = (CheckBox)target;
                    break;

                case 11:
                    this.btnTodayColor = (Border)target;
                    break;

                case 12:
                    this.labTodayStyle = (TextBlock)target;
                    break;

                case 13:
                    this.cmbTodayStyle = (ComboBox)target;
                    break;

                case 14:
                    this.btnYearStyle = (Button)target;
                    break;

                case 15:
                    this.btnCnYearStyle = (Button)target;
                    break;

                case 0x10:
                    this.btnDayStyle = (Button)target;
                    break;

                case 0x11:
                    this.btnCnDayStyle = (Button)target;
                    break;

                case 0x12:
                    this.btnWeekStyle = (Button)target;
                    break;

                case 0x13:
                    this.btnWeekNumStyle = (Button)target;
                    break;

                case 20:
                    this.btnWeekEndColor = (Button)target;
                    break;

                case 0x15:
                    this.btnAllColor = (TextBlock)target;
                    break;

                case 0x16:
                    this.cmbWeekOrder = (ComboBox)target;
                    break;

                case 0x17:
                    this.cmbWeekShowStyle = (ComboBox)target;
                    break;

                default:
                    this._contentLoaded = true;
                    break;
            }
        }

        private void Location_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (!this._IsDataToForm)
            {
                try
                {
                    Point point = new Point(int.Parse(this.edtLeft.Text), int.Parse(this.edtTop.Text));
                    this._Element.SetProperty(this, "Location", point);
                }
                catch
                {
                }
            }
        }

        private void Size_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (!this._IsDataToForm)
            {
                try
                {
                    Size size = new Size(int.Parse(this.edtWidth.Text), int.Parse(this.edtHeight.Text));
                    this._Element.SetProperty(this, "Size", size);
                }
                catch
                {
                }
            }
        }

        private void TextKeyDown(object sender, KeyEventArgs e)
        {
            ComFun.TextBox_KeyDown(sender, e);
        }

        private void ucWeekCalendarSet_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataToForm();
        }
    }
}
