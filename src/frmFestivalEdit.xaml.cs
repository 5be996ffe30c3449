/*
 * A modal dialog that edits one festival's name, date and countdown settings. The date is picked
 * with three cascading combo boxes in which index 0 means "every" (每). Choosing a year rebuilds
 * the month list, and choosing a month rebuilds the day list with that month's length. The chosen
 * year and day then decide whether auto-delete and countdown may be ticked. DataToForm copies the
 * festival into the controls and FormToData copies them back. The passed-in festival is written
 * only inside the OK handler, which then sets DialogResult to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WallPaperCalendar3
{
    /// <summary>
    /// frmFestivalEdit.xaml 的交互逻辑
    /// </summary>
    public partial class frmFestivalEdit : Window
    {
        /// <summary>
        /// The festival being edited: the object the caller passed in, or a new one created by
        /// DataToForm when null was passed.
        /// </summary>
        private Festival _CurData = null;

        public frmFestivalEdit(Festival CurData)
        {
            InitializeComponent();
            // Selection handlers are attached before InitializeYear so that setting the year index
            // fires the cascade that fills the month and day lists.
            cmbYear.SelectionChanged += new SelectionChangedEventHandler(cmbYear_SelectionChanged);
            cmbMonth.SelectionChanged += new SelectionChangedEventHandler(cmbMonth_SelectionChanged);
            cmbDay.SelectionChanged += new SelectionChangedEventHandler(cmbDay_SelectionChanged);

            InitializeYear();
            MainHeader.MouseLeftButtonDown += new MouseButtonEventHandler(MainHeader_MouseLeftButtonDown);
            btnClose.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter12);
            btnClose.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave12);
            btnClose.MouseLeftButtonDown += new MouseButtonEventHandler(btnClose_MouseLeftButtonDown);
            edtCountdownMaxDays.KeyDown += new KeyEventHandler(edtCountdownMaxDays_KeyDown);
            edtCountdownMaxDays.TextChanged += new TextChangedEventHandler(edtCountdownMaxDays_TextChanged);
            cbCountdown.Checked += new RoutedEventHandler(cbCountdown_Checked);
            cbCountdown.Unchecked += new RoutedEventHandler(cbCountdown_Unchecked);
            btnOK.Click += new RoutedEventHandler(btnOK_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            // DataToForm runs only after the lists are populated, because it selects entries by
            // index.
            _CurData = CurData;
            DataToForm();
            edtFestivalName.SelectAll();
            edtFestivalName.Focus();
        }

        void cbCountdown_Unchecked(object sender, RoutedEventArgs e)
        {
            pnlCountdown.IsEnabled = false;
            pnlCountdown.Opacity = 0.5;
        }

        void cbCountdown_Checked(object sender, RoutedEventArgs e)
        {
            pnlCountdown.IsEnabled = true;
            pnlCountdown.Opacity = 1;
        }

        void edtCountdownMaxDays_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
        }

        void edtCountdownMaxDays_KeyDown(object sender, KeyEventArgs e)
        {
            ComFun.TextBox_KeyDown(sender, e);
        }

        void cmbDay_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 means "every day", and -1 occurs while the list is being rebuilt; countdown
            // is allowed only for a specific day, so it is unticked and disabled.
            if (cmbDay.SelectedIndex <= 0)
            {
                cbCountdown.IsChecked = false;
                cbCountdown.IsEnabled = false;
            }
            else
            {
                cbCountdown.IsEnabled = true;
            }
        }

        void cmbMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitializeDay();
        }

        void cmbYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitializeMonth();
            // Auto-delete is allowed only for a specific year, so it is unticked and disabled when
            // "every year" is chosen.
            if (cmbYear.SelectedIndex <= 0)
            {
                cbAutoDeleteWhenExpired.IsChecked = false;
                cbAutoDeleteWhenExpired.IsEnabled = false;
            }
            else
            {
                cbAutoDeleteWhenExpired.IsEnabled = true;
            }
        }

        /// <summary>
        /// 初始化年
        /// </summary>
        private void InitializeYear()
        {
            cmbYear.Items.Clear();
            cmbYear.Items.Add("每");
            // Index 1 is 2010 and the last entry is fifty years past the current year; elsewhere
            // index and year convert as year = index + 2009.
            for (int item = 2010; item <= DateTime.Today.Year + 50; item++)
            {
                cmbYear.Items.Add(item.ToString());
            }
            cmbYear.SelectedIndex = 0;
        }

        /// <summary>
        /// 初始化月
        /// </summary>
        private void InitializeMonth()
        {
            cmbMonth.Items.Clear();
            cmbMonth.Items.Add("每");
            for (int item = 1; item <= 12; item++)
            {
                cmbMonth.Items.Add(item.ToString());
            }
            cmbMonth.SelectedIndex = 0;
        }

        /// <summary>
        /// 初始化日
        /// </summary>
        private void InitializeDay()
        {
            cmbDay.Items.Clear();
            cmbDay.Items.Add("每");
            int maxday = 31;//月的最大天数
            // Index 2 is February because index 0 is "every". A specific year gives 29 days in a
            // leap year, for example index 3 maps to 2012, which is a leap year; "every year" gets
            // 28 days.
            if (cmbMonth.SelectedIndex == 2)
            {
                maxday = 28;
                int yearIndex = cmbYear.SelectedIndex;
                if (yearIndex > 0)
                {
                    yearIndex += 2010 - 1;
                    if (DateTime.IsLeapYear(yearIndex))
                    {
                        maxday = 29;
                    }
                }
            }
            else if (cmbMonth.SelectedIndex > 0)
            {
                // Other specific months take their length from ComVar.MaxDayOfMonth, looked up by
                // month number; "every month" offers all 31 days.
                maxday = ComVar.MaxDayOfMonth[cmbMonth.SelectedIndex];
            }
            else
            {
                maxday = 31;
            }
            for (int item = 1; item <=maxday; item++)
            {
                cmbDay.Items.Add(item.ToString());
            }
            cmbDay.SelectedIndex = 0;
        }

        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        void btnOK_Click(object sender, RoutedEventArgs e)
        {
            labErrInfo.Text = "";
            // A blank or whitespace-only name is rejected before anything is written.
            if (edtFestivalName.Text.Trim() == "")
            {
                labErrInfo.Text = "输入不能为空！";
                edtFestivalName.SelectAll();
                edtFestivalName.Focus();
                return;
            }
            // The values are checked on a new festival first, so the caller's object is written
            // only when they are accepted.
            Festival Target = _CurData;
            _CurData = new Festival();
            FormToData();
            bool Expired = _CurData.IsExpired(DateTime.Today);
            _CurData = Target;
            if (Expired)
            {
                labErrInfo.Text = "输入的时间已过期！";
                return;
            }
            FormToData();
            // Setting DialogResult closes the dialog and makes ShowDialog return true to the
            // caller.
            DialogResult = true;
        }

        void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        void MainHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only single clicks on the header start dragging the window.
            if (e.ClickCount == 1)
            {
                this.DragMove();
            }
        }

        private void DataToForm()
        {
            if (_CurData != null)
            {
                edtFestivalName.Text = _CurData.Name;
                if (_CurData.Year > 0)
                {
                    // Year 2012 selects index 3, the inverse of FormToData. Year is set before
                    // month, and month before day, because each selection rebuilds the lists after
                    // it and resets their index to 0. The auto-delete and countdown boxes are set
                    // afterwards because the year and day handlers may clear them.
                    cmbYear.SelectedIndex = _CurData.Year - 2010 + 1;
                }
                else
                {
                    cmbYear.SelectedIndex = 0;
                }
                cmbMonth.SelectedIndex = _CurData.Month;
                cmbDay.SelectedIndex = _CurData.Day;
                cbAutoDeleteWhenExpired.IsChecked = _CurData.AutoDeleteWhenExpired;
                cbCountdown.IsChecked = _CurData.Countdown;
                if (_CurData.Countdown)
                {
                    pnlCountdown.IsEnabled = true;
                    pnlCountdown.Opacity = 1;
                }
                else
                {
                    pnlCountdown.IsEnabled = false;
                    pnlCountdown.Opacity = 0.5;
                }
                edtCountdownMaxDays.Text = _CurData.CountdownMaxDays.ToString();
            }
            else
            {
                // With no festival given, editing starts from a new one and the controls keep
                // their defaults.
                _CurData = new Festival();
            }
        }

        private void FormToData()
        {
            _CurData.Name = edtFestivalName.Text.Trim();
            if (cmbYear.SelectedIndex == 0)
            {
                _CurData.Year = 0;
            }
            else
            {
                _CurData.Year = cmbYear.SelectedIndex + 2010 - 1;
            }
            // Month and day are stored as combo indexes, so 0 means every month or every day.
            _CurData.Month = cmbMonth.SelectedIndex;
            _CurData.Day = cmbDay.SelectedIndex;
            _CurData.AutoDeleteWhenExpired = cbAutoDeleteWhenExpired.IsChecked.Value;
            _CurData.Countdown = cbCountdown.IsChecked.Value;
            try
            {
                // Text that does not parse, such as an empty box, stores 0.
                _CurData.CountdownMaxDays = int.Parse(edtCountdownMaxDays.Text);
            }
            catch 
            {
                _CurData.CountdownMaxDays = 0;
            }

        }
    }
}
