/*
 * A WPF settings control that edits a Wallpaper passed in as a ProgramElement. DataToForm copies
 * its style and alignments into radio buttons and combo boxes; each UI event writes one property
 * back and calls BeginPreview with the current time, so the preview follows the edit. The radio
 * buttons choose the style, and SetComboBoxEnabled then enables only the combo box that applies to
 * it. _IsDataToForm is raised while DataToForm runs, so guarded handlers do not write back values
 * that were just read.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucWallpaperSet.xaml 的交互逻辑
    /// </summary>
    public partial class ucWallpaperSet : BaseSetControl
    {
        public ucWallpaperSet()
            : this(null)
        { }
        /// <summary>
        /// DataToForm runs before any handler is attached, so filling the controls here changes
        /// nothing on the element; the element is cast to Wallpaper throughout, so it has to be
        /// one.
        /// </summary>
        public ucWallpaperSet(ProgramElement Element)
            : base(Element)
        {
            InitializeComponent();
            this._Element = Element;
            DataToForm();
            this.btnSelectBackColor.Click +=new RoutedEventHandler(btnSelectBackColor_Click);
            this.btnSelectPicture.Click +=new RoutedEventHandler( btnSelectPicture_Click);
            this.labClearImage.MouseLeftButtonDown +=new System.Windows.Input.MouseButtonEventHandler(labClearImage_MouseLeftButtonDown);
            this.rbTensile.Checked +=new RoutedEventHandler(rbTensile_Checked);
            this.rbKeepSize.Checked += new RoutedEventHandler(rbKeepSize_Checked);
            this.rbKeepProportion.Checked += new RoutedEventHandler(rbKeepProportion_Checked);

            cmbKeepSize.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(cmbKeepSize_SelectionChanged);
            cmbKeepProportion.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(cmbKeepProportion_SelectionChanged);
        }

        /// <summary>
        /// Records the chosen style, restarts the preview and enables the matching combo box;
        /// skipped while DataToForm is setting the radio button.
        /// </summary>
        void rbKeepProportion_Checked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm ==false)
            {
                (_Element as Wallpaper).WallpaperStyle = EnumWallpaperStyle.KeepProportion;
                (_Element as Wallpaper).BeginPreview(DateTime.Now);
                SetComboBoxEnabled();
            }
        }

        void rbKeepSize_Checked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as Wallpaper).WallpaperStyle = EnumWallpaperStyle.KeepSize;
                (_Element as Wallpaper).BeginPreview(DateTime.Now);
                SetComboBoxEnabled();
            }
        }

        void rbTensile_Checked(object sender, RoutedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as Wallpaper).WallpaperStyle = EnumWallpaperStyle.Tensile;
                (_Element as Wallpaper).BeginPreview(DateTime.Now);
                SetComboBoxEnabled();
            }
        }

        /// <summary>
        /// SelectedIndex is cast straight to the enum, so the order of the combo box items has to
        /// match the enum's numeric order.
        /// </summary>
        void cmbKeepProportion_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (_IsDataToForm == false)
            {
                (_Element as Wallpaper).WallpaperAlignmentGeometric = (EnumWallpaperAlignmentGeometric)cmbKeepProportion.SelectedIndex;
                (_Element as Wallpaper).BeginPreview(DateTime.Now);
            }
        }

        /// <summary>
        /// Applies the alignment used with KeepSize and refreshes the preview.
        /// </summary>
        void cmbKeepSize_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            (_Element as Wallpaper).WallpaperAlignment = (EnumWallpaperAlignment)cmbKeepSize.SelectedIndex;
            (_Element as Wallpaper).BeginPreview(DateTime.Now);
        }

        /// <summary>
        /// The dialog opens on the current BackColor; cancelling leaves the element unchanged.
        /// </summary>
        void btnSelectBackColor_Click(object sender, RoutedEventArgs e)
        {
            using (ColorDialog cd = new ColorDialog())
            {
                cd.Color = (_Element as Wallpaper).BackColor;
                if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    (_Element as Wallpaper).BackColor = cd.Color;
                    (_Element as Wallpaper).BeginPreview(DateTime.Now);
                }
            }
        }

        /// <summary>
        /// The chosen file is loaded into a new Bitmap that becomes SourceImage; the dialog is
        /// disposed after use.
        /// </summary>
        void btnSelectPicture_Click(object sender, RoutedEventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "选择壁纸";
                ofd.Filter = "支持的图片文件(*.jpg;*.png;*.bmp;*.gif)|*.jpg;*.png;*.bmp;*.gif";
                ofd.FilterIndex = 0;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    (_Element as Wallpaper).SourceImage = new System.Drawing.Bitmap(ofd.FileName);
                    (_Element as Wallpaper).BeginPreview(DateTime.Now);
                }
            }
        }

        /// <summary>
        /// Clicking the label removes the image and refreshes the preview.
        /// </summary>
        void labClearImage_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (_Element as Wallpaper).SourceImage = null;
            (_Element as Wallpaper).BeginPreview(DateTime.Now);
        }

        /// <summary>
        /// The flag stays raised for the whole copy and is lowered at the end, so Checked handlers
        /// fired by setting IsChecked skip their writes.
        /// </summary>
        protected override void DataToForm()
        {
            base.DataToForm();
            _IsDataToForm = true;


            // A style outside these three leaves every radio button unchecked, and
            // SetComboBoxEnabled then disables both combo boxes.
            switch ((_Element as Wallpaper).WallpaperStyle)
            {
                case EnumWallpaperStyle.Tensile:
                    rbTensile.IsChecked =true;
                    break;
                case EnumWallpaperStyle.KeepSize:
                    rbKeepSize.IsChecked = true;
                    break;
                case EnumWallpaperStyle.KeepProportion:
                    rbKeepProportion.IsChecked = true;
                    break;
            }
            SetComboBoxEnabled();
            // Enum values become item indexes directly; for example, a value of 2 selects the
            // third item.
            cmbKeepSize.SelectedIndex = (int)(_Element as Wallpaper).WallpaperAlignment;
            cmbKeepProportion.SelectedIndex = (int)(_Element as Wallpaper).WallpaperAlignmentGeometric;
            
            _IsDataToForm = false;
        }

        /// <summary>
        /// Both combo boxes are disabled first and then at most one is re-enabled: cmbKeepSize for
        /// KeepSize, cmbKeepProportion for KeepProportion, neither for Tensile.
        /// </summary>
        private void SetComboBoxEnabled()
        {
            cmbKeepSize.IsEnabled = false;
            cmbKeepProportion.IsEnabled = false;
            if (rbKeepSize.IsChecked==true)
            {
                cmbKeepSize.IsEnabled = true;
            }
            else if (rbKeepProportion.IsChecked == true)
            {
                cmbKeepProportion.IsEnabled = true;
            }
        }
    }
}
