/*
 * Edits the current user's Preferences directly. The constructor takes the Preferences object from
 * ComVar.CurUserPrograms, fills every control through DataToForm, and only then attaches handlers
 * that write each control's value back to that object. There is no separate apply step: the values
 * are saved with the configuration when App exits. The auto-run checkbox also applies its setting
 * at once through ComFun.SetAutoRun.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucSystemSet.xaml 的交互逻辑：编辑当前用户的参数设置
    /// </summary>
    public partial class ucSystemSet : BaseSetControl
    {
        private Preferences _Preferences;
        /// <summary>
        /// 由 frmManage 构造，此时 ComVar.CurUserPrograms 已读入
        /// </summary>
        public ucSystemSet()
            : base()
        {
            InitializeComponent();
            _Preferences = ComVar.CurUserPrograms.Preferences;
            // 先填入再挂事件，填入时不写回
            DataToForm();
            cbAutoRun.Checked += new RoutedEventHandler(cbAutoRun_Changed);
            cbAutoRun.Unchecked += new RoutedEventHandler(cbAutoRun_Changed);
            cmbSwitchingMode.SelectionChanged += new SelectionChangedEventHandler(cmbSwitchingMode_SelectionChanged);
            cmbSwitchingFrequency.SelectionChanged += new SelectionChangedEventHandler(cmbSwitchingFrequency_SelectionChanged);
            cbAlphaOnMouseLeave.Checked += new RoutedEventHandler(cbAlphaOnMouseLeave_Changed);
            cbAlphaOnMouseLeave.Unchecked += new RoutedEventHandler(cbAlphaOnMouseLeave_Changed);
            sidAlphaOfMouseLeave.ValueChanged += new RoutedPropertyChangedEventHandler<double>(sidAlphaOfMouseLeave_ValueChanged);
            cbAutoUpdate.Checked += new RoutedEventHandler(cbAutoUpdate_Changed);
            cbAutoUpdate.Unchecked += new RoutedEventHandler(cbAutoUpdate_Changed);
            btnCheckUpdate.Click += new RoutedEventHandler(btnCheckUpdate_Click);
        }

        void cbAutoRun_Changed(object sender, RoutedEventArgs e)
        {
            // IsChecked is bool?, so == true turns an indeterminate null into false.
            _Preferences.AutoRun = cbAutoRun.IsChecked == true;
            // Applied on every check change, so auto-run takes effect immediately rather than when
            // the configuration is saved.
            ComFun.SetAutoRun(_Preferences.AutoRun);
        }

        /// <summary>
        /// SelectedIndex 直接转换为枚举，XAML 中的顺序须与 EnumSwitchingMode 一致
        /// </summary>
        void cmbSwitchingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With no item selected, SelectedIndex is -1 and the unchecked cast stores
            // (EnumSwitchingMode)-1.
            _Preferences.SwitchingMode = (EnumSwitchingMode)cmbSwitchingMode.SelectedIndex;
        }

        /// <summary>
        /// XAML 中的顺序须与 EnumSwitchingFrequency 一致
        /// </summary>
        void cmbSwitchingFrequency_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _Preferences.SwitchingFrequency = (EnumSwitchingFrequency)cmbSwitchingFrequency.SelectedIndex;
        }

        void cbAlphaOnMouseLeave_Changed(object sender, RoutedEventArgs e)
        {
            _Preferences.AlphaOnMouseLeave = cbAlphaOnMouseLeave.IsChecked == true;
            // Enables the slider only while fading on mouse leave is switched on.
            sidAlphaOfMouseLeave.IsEnabled = _Preferences.AlphaOnMouseLeave;
        }

        /// <summary>
        /// frmManage 在每次鼠标离开时读取，下一次淡出即生效
        /// </summary>
        void sidAlphaOfMouseLeave_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _Preferences.AlphaOfMouseLeave = sidAlphaOfMouseLeave.Value;
        }

        void cbAutoUpdate_Changed(object sender, RoutedEventArgs e)
        {
            _Preferences.AutoUpdate = cbAutoUpdate.IsChecked == true;
        }

        void btnCheckUpdate_Click(object sender, RoutedEventArgs e)
        {
            ComFun.CheckUpdate();
        }

        protected override void DataToForm()
        {
            cbAutoRun.IsChecked = _Preferences.AutoRun;
            // Enum values set the combo items by position, the reverse of the handlers' casts, so
            // both sides rely on the same ordering.
            cmbSwitchingMode.SelectedIndex = (int)_Preferences.SwitchingMode;
            cmbSwitchingFrequency.SelectedIndex = (int)_Preferences.SwitchingFrequency;
            cbAlphaOnMouseLeave.IsChecked = _Preferences.AlphaOnMouseLeave;
            // Set here because the Checked handler that would enable the slider is not yet
            // attached when the constructor calls this method.
            sidAlphaOfMouseLeave.IsEnabled = _Preferences.AlphaOnMouseLeave;
            sidAlphaOfMouseLeave.Value = _Preferences.AlphaOfMouseLeave;
            cbAutoUpdate.IsChecked = _Preferences.AutoUpdate;
        }
    }
}
