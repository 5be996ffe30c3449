/*
 * WPF settings panel that edits a FestivalPhrase element's visibility, font, position and size and
 * keeps the form in step with the element. Edits go to the element through SetProperty with the
 * panel as sender. The element's PropertyChanged comes back to _Element_PropertyChanged, which
 * skips events sent by this panel and refreshes the fields for any other sender. _IsDataToForm is
 * raised while code writes into the controls, so the TextChanged and Checked events this causes do
 * not write back to the element.
 */
namespace WallPaperCalendar3
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// ucFestivalPhraseSet.xaml 的交互逻辑
    /// </summary>
    public partial class ucFestivalPhraseSet : BaseSetControl
    {
        public ucFestivalPhraseSet()
            : this(null)
        {
        }
        public ucFestivalPhraseSet(ProgramElement Element)
        {
            InitializeComponent();
            _Element = Element;
            // All wiring needs an element. With null the panel still shows, but no handler runs
            // and DataToForm is never called.
            if (_Element != null)
            {
                _Element.PropertyChanged += _Element_PropertyChanged;

                cbVisible.Checked += cbVisible_Checked; 
                cbVisible.Unchecked += cbVisible_Unchecked;
                btnFontStyle.Click += btnFontStyle_Click;

                edtTop.TextChanged += Location_TextChanged;
                edtLeft.TextChanged += Location_TextChanged;
                edtWidth.TextChanged += Size_TextChanged;
                edtHeight.TextChanged += Size_TextChanged;

                edtTop.KeyDown += TextKeyDown;
                edtLeft.KeyDown += TextKeyDown;
                edtWidth.KeyDown += TextKeyDown;
                edtHeight.KeyDown += TextKeyDown;

                Loaded += ucFestivalPhraseSet_Loaded;
            }
        }
        private void TextKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            ComFun.TextBox_KeyDown(sender, e);
        }
        private void Size_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (_IsDataToForm) return;
            try
            {
                // Both boxes are parsed on each change. While either is empty or not numeric,
                // int.Parse throws and the edit is dropped. The element also ignores sizes under
                // 10, so typing toward 50 first sends 5, which is discarded, and then 50, which is
                // applied.
                System.Drawing.Size newValue = new System.Drawing.Size(int.Parse(edtWidth.Text), int.Parse(edtHeight.Text));
                _Element.SetProperty(this, "Size", newValue);
            }
            catch
            {
            }
        }
        private void Location_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (_IsDataToForm) return;
            try
            {
                // Left maps to X and top maps to Y.
                System.Drawing.Point newValue = new System.Drawing.Point(int.Parse(edtLeft.Text), int.Parse(edtTop.Text));
                _Element.SetProperty(this, "Location", newValue);
            }
            catch
            {
            }
        }
        private void cbVisible_Checked(object sender, RoutedEventArgs e)
        {
            // Skipped while DataToForm fills the checkbox. Otherwise the element becomes visible,
            // and the editing area is enabled and expanded to match.
            if (_IsDataToForm) return;
            (_Element as FestivalPhrase).SetProperty(this, "Visible", true);
            gMain.IsEnabled = true;
            if (!expHeader.IsExpanded)
            {
                expHeader.IsExpanded = true;
            }
        }
        private void cbVisible_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm) return;
            (_Element as FestivalPhrase).SetProperty(this, "Visible", false);
            gMain.IsEnabled = false;
            if (expHeader.IsExpanded)
            {
                expHeader.IsExpanded = false;
            }
        }
        private void ucFestivalPhraseSet_Loaded(object sender, RoutedEventArgs e)
        {
            DataToForm();
        }

        void _Element_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The flag goes up before the sender check, so the field writes below do not echo back
            // through TextChanged. Events from this panel are skipped because its controls already
            // show the value. Other names, such as a FontStyle change made elsewhere, refresh the
            // whole form.
            _IsDataToForm = true;
            if (!sender.Equals(this))
            {
                switch (e.PropertyName)
                {
                    case "Visible":
                        cbVisible.IsChecked = (_Element as FestivalPhrase).Visible;
                        break;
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
            _IsDataToForm = false;
        }

        private void btnFontStyle_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the element's current font and colour. A new FontStyle built
            // from the result is set by name, so the element reports the change with this panel as
            // sender.
            using (FontDialog fd = new FontDialog())
            {
                fd.ShowColor = true;
                fd.Font = (_Element as FestivalPhrase).FontStyle.Font;
                fd.Color = (_Element as FestivalPhrase).FontStyle.Color;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    FontStyle f = new FontStyle();
                    f.Font = fd.Font;
                    f.Color = fd.Color;
                    (_Element as FestivalPhrase).SetProperty(this, "FontStyle", f);
                }
            }
        }

        /// <summary>
        /// Runs on Loaded and for unrecognised property changes. It fills every control from the
        /// element while _IsDataToForm is up, and Visible drives the checkbox, the expander and the
        /// enabled state together.
        /// </summary>
        protected override void DataToForm()
        {
            base.DataToForm();
            this._IsDataToForm = true;

            cbVisible.IsChecked = (_Element as FestivalPhrase).Visible;
            expHeader.IsExpanded = (_Element as FestivalPhrase).Visible;
            gMain.IsEnabled = (_Element as FestivalPhrase).Visible;

            edtTop.Text = _Element.Location.Y.ToString();
            edtLeft.Text = _Element.Location.X.ToString();
            edtWidth.Text = _Element.Size.Width.ToString();
            edtHeight.Text = _Element.Size.Height.ToString();

            _IsDataToForm = false;
        }
    }
}
