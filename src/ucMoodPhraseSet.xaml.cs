/*
 * Settings panel for a mood phrase element: visibility, text, font, position and size. Edits go to
 * the element through SetProperty with this panel as the first argument. Notifications from other
 * senders update the controls. _IsDataToForm suppresses write-back while DataToForm fills the
 * controls on Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucMoodPhraseSet.xaml 的交互逻辑
    /// </summary>
    public partial class ucMoodPhraseSet : BaseSetControl
    {
        /// <summary>
        /// Chains with a null element. In that case no handlers or Loaded hook are attached, so
        /// DataToForm, which reads the element, never runs.
        /// </summary>
        public ucMoodPhraseSet() : this(null)
        {
        }
        public ucMoodPhraseSet(ProgramElement Element)
        {
            InitializeComponent();

            _Element = Element;
            if (_Element != null)
            {
                _Element.PropertyChanged += _Element_PropertyChanged;

                cbVisible.Checked += cbVisible_Checked;
                cbVisible.Unchecked += cbVisible_Unchecked;
                // The text is pushed on KeyDown, TextChanged and LostFocus, and each one sends
                // whatever the box holds at that moment.
                edtText.KeyDown += edtText_KeyDown;
                edtText.TextChanged += edtText_TextChanged;
                edtText.LostFocus += edtText_LostFocus;
                btnFontStyle.Click += btnFontStyle_Click;

                edtTop.TextChanged += Location_TextChanged;
                edtLeft.TextChanged += Location_TextChanged;
                edtWidth.TextChanged += Size_TextChanged;
                edtHeight.TextChanged += Size_TextChanged;
                edtTop.KeyDown += TextKeyDown;
                edtLeft.KeyDown += TextKeyDown;
                edtWidth.KeyDown += TextKeyDown;
                edtHeight.KeyDown += TextKeyDown;

                Loaded += ucMoodPhraseSet_Loaded;
            }
        }


        private void TextKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            ComFun.TextBox_KeyDown(sender, e);
        }

        private void Size_TextChanged(object sender, TextChangedEventArgs e)
        {
            ComFun.TextBox_TextChanged(sender, e);
            if (!_IsDataToForm)
            {
                try
                {
                    // If either box fails Int32.Parse, for instance while it is briefly empty, the
                    // catch discards the edit and the element keeps its size.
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
                    // X comes from Left and Y from Top.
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

        private void cbVisible_Checked(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as MoodPhrase).SetProperty(this, "Visible", true);
            }
            // The enabled state and the expander follow the checkbox even while the form is being
            // filled, so a visible phrase shows its settings expanded and a hidden one collapses
            // them.
            gMain.IsEnabled = true;
            if (!expHeader.IsExpanded)
            {
                expHeader.IsExpanded = true;
            }
        }

        private void cbVisible_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as MoodPhrase).SetProperty(this, "Visible", false);
            }
            gMain.IsEnabled = false;
            if (expHeader.IsExpanded)
            {
                expHeader.IsExpanded = false;
            }
        }

        private void ucMoodPhraseSet_Loaded(object sender, RoutedEventArgs e)
        {
            DataToForm();
        }

        private void _Element_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _IsDataToForm = true;
            // Notifications raised by this panel's own SetProperty calls are skipped, so the text
            // box is not reset while the user types.
            if (!sender.Equals(this))
            {
                switch (e.PropertyName)
                {
                    case "Text":
                        edtText.Text = (_Element as MoodPhrase).Text; break;
                    case "Visible":
                        cbVisible.IsChecked = (_Element as MoodPhrase).Visible; break;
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
                    // Any other property, for example FontStyle, refreshes the whole panel through
                    // DataToForm.
                    default: DataToForm(); break;
                }
            }
            _IsDataToForm = false;

        }

        private void edtText_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as MoodPhrase).SetProperty(this, "Text", edtText.Text);
            }
        }

        private void edtText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!_IsDataToForm)
            {
                (_Element as MoodPhrase).SetProperty(this, "Text", edtText.Text);
            }
        }

        private void edtText_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // In WPF, KeyDown fires before the key's character enters the box, so this sends the
            // earlier text; the TextChanged that follows sends the new text.
            if (!_IsDataToForm)
            {
                (_Element as MoodPhrase).SetProperty(this, "Text", edtText.Text);
            }
        }

        private void btnFontStyle_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.FontDialog fd = new System.Windows.Forms.FontDialog())
            {
                // ShowColor makes the dialog return a colour as well, which is stored with the
                // font in a new FontStyle. Cancelling leaves the style untouched.
                fd.ShowColor = true;
                fd.Font = (_Element as MoodPhrase).FontStyle.Font;
                fd.Color = (_Element as MoodPhrase).FontStyle.Color;
                if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    FontStyle tFontStyle = new FontStyle() { Font = fd.Font, Color = fd.Color };
                    (_Element as MoodPhrase).SetProperty(this, "FontStyle", tFontStyle);
                }
            }
        }

        #region 数据到窗体控件

        protected override void DataToForm()
        {
            base.DataToForm();

            _IsDataToForm = true;
            // Setting IsChecked can fire Checked or Unchecked, which also set gMain and the
            // expander. The next two lines set them directly for the case where the value did not
            // change and no event fires.
            cbVisible.IsChecked = (_Element as MoodPhrase).Visible;
            expHeader.IsExpanded = (_Element as MoodPhrase).Visible;
            gMain.IsEnabled = (_Element as MoodPhrase).Visible;
            edtText.Text = (_Element as MoodPhrase).Text;
            edtTop.Text = _Element.Location.Y.ToString();
            edtLeft.Text = _Element.Location.X.ToString();
            edtWidth.Text = _Element.Size.Width.ToString();
            edtHeight.Text = _Element.Size.Height.ToString();
            _IsDataToForm = false;
        }
        #endregion
    }
}
