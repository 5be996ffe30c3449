/*
 * WPF settings panel for the Shadow held by Program. DataToForm fills the controls on Loaded, and
 * the change handlers are attached only after that. Each edit (the checkbox, the colour dialog, or
 * releasing a slider) writes one Shadow field. FormToData then gives that Shadow to the calendar,
 * mood phrase and festival phrase elements and reopens a preview of each for today.
 */
namespace WallPaperCalendar3
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// ucShadowSet.xaml 的交互逻辑
    /// </summary>
    public partial class ucShadowSet : BaseSetControl
    {
        Program _Program;
        public ucShadowSet(Program Program)
        {
            InitializeComponent();
            _Program = Program;
            // Handlers are attached in Loaded after DataToForm, so on the first load the starting
            // slider and checkbox values do not call FormToData.
            Loaded += ucShadowSet_Loaded;
        }

        private void ucShadowSet_Loaded(object sender, RoutedEventArgs e)
        {
            DataToForm();
            cbVisible.Checked += cbVisible_Checked;
            cbVisible.Unchecked += cbVisible_Unchecked;
            btnColor.MouseLeftButtonDown += btnColor_MouseLeftButtonDown;
            sidRadius.ValueChanged += sidRadius_ValueChanged;
            sidDistance.ValueChanged += sidDistance_ValueChanged;
            sidAngle.ValueChanged += sidAngle_ValueChanged;
            sidAlpha.ValueChanged += sidAlpha_ValueChanged;
            sidLayers.ValueChanged += sidLayers_ValueChanged;

            sidRadius.LostMouseCapture += sidRadius_LostMouseCapture;
            sidDistance.LostMouseCapture += sidDistance_LostMouseCapture;
            sidAngle.LostMouseCapture += sidAngle_LostMouseCapture;
            sidAlpha.LostMouseCapture += sidAlpha_LostMouseCapture;
            sidLayers.LostMouseCapture += sidLayers_LostMouseCapture;
        }

        /// <summary>
        /// A slider value reaches Shadow only when mouse capture is released, at the end of a drag.
        /// The casts truncate, so 7.8 becomes 7 layers.
        /// </summary>
        private void sidLayers_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _Program.Shadow.Layers = (byte)sidLayers.Value;
            FormToData();
        }

        private void sidDistance_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _Program.Shadow.Distance = (int)sidDistance.Value;
            FormToData();
        }

        private void sidRadius_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _Program.Shadow.Radius = (int)sidRadius.Value;
            FormToData();
        }

        private void sidAlpha_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _Program.Shadow.Alpha = (byte)sidAlpha.Value;
            FormToData();
        }

        private void sidAngle_LostMouseCapture(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _Program.Shadow.Angle = sidAngle.Value;
            FormToData();
        }

        private void sidLayers_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }
        private void sidAlpha_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void sidAngle_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void sidDistance_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void sidRadius_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// Cancelling leaves the colour unchanged and skips the preview refresh.
        /// </summary>
        private void btnColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = _Program.Shadow.Color;
                if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    _Program.Shadow.Color = cd.Color;
                    FormToData();
                }
            }
        }

        /// <summary>
        /// Unchecking disables the shadow and collapses the section, and the previews are still
        /// rebuilt so the result shows.
        /// </summary>
        private void cbVisible_Unchecked(object sender, RoutedEventArgs e)
        {
            _Program.Shadow.Enabled = false;
            expHeader.IsExpanded = false;
            FormToData();
        }

        private void cbVisible_Checked(object sender, RoutedEventArgs e)
        {
            _Program.Shadow.Enabled = true;
            expHeader.IsExpanded = true;
            FormToData();
        }

        /// <summary>
        /// The colour button is not filled here; the colour is read only when the dialog opens.
        /// </summary>
        protected override void DataToForm()
        {
            cbVisible.IsChecked = _Program.Shadow.Enabled;
            expHeader.IsExpanded = _Program.Shadow.Enabled;
            sidRadius.Value = _Program.Shadow.Radius;
            sidDistance.Value = _Program.Shadow.Distance;
            sidAngle.Value = _Program.Shadow.Angle;
            sidAlpha.Value = _Program.Shadow.Alpha;
            sidLayers.Value = _Program.Shadow.Layers;
        }

        private void FormToData()
        {
            // Each element receives _Program.Shadow through its write-only Shadow setter. Each
            // BeginPreview then replaces that element's preview window with a fresh render for
            // today, so one edit refreshes three previews.
            _Program.Calendar.Shadow = _Program.Shadow;
            _Program.MoodPhrase.Shadow = _Program.Shadow;
            _Program.FestivalPhrase.Shadow = _Program.Shadow;

            _Program.Calendar.BeginPreview(DateTime.Today);
            _Program.MoodPhrase.BeginPreview(DateTime.Today);
            _Program.FestivalPhrase.BeginPreview(DateTime.Today);
        }
    }
}
