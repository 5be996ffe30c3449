/*
 * Dialog for creating a program from one of the presets built by ComFun.GetSystemPrograms, with a
 * name and an optional wallpaper image. On OK the inputs are checked in turn. The chosen preset
 * object is then renamed, given the wallpaper and added to ComVar.CurUserPrograms, and setting
 * DialogResult to true ends the dialog. The close button, Cancel and any failed check leave the
 * user's programs untouched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO;

namespace WallPaperCalendar3
{
    /// <summary>
    /// frmSystemProgramSelect.xaml 的交互逻辑
    /// </summary>
    public partial class frmSystemProgramSelect : Window
    {
        public frmSystemProgramSelect()
        {
            InitializeComponent();
            this.MainHeader.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.MainHeader_MouseLeftButtonDown);
            this.btnClose.MouseEnter += new System.Windows.Input.MouseEventHandler(ComFun.btn_MouseEnter12);
            this.btnClose.MouseLeave += new System.Windows.Input.MouseEventHandler(ComFun.btn_MouseLeave12);
            this.btnClose.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.btnClose_MouseLeftButtonDown);
            this.btnOK.Click += new RoutedEventHandler(btnOK_Click);
            this.btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            this.cmbSysCalendar.SelectionChanged += new SelectionChangedEventHandler(cmbSysCalendar_SelectionChanged);
            this.btnWallpaperFile.Click += new RoutedEventHandler(btnWallpaperFile_Click);


            // Presets are shown by ProgramInfo.Name. The SelectionChanged handler is attached
            // above, before SelectedIndex is set to 0, so the name box already holds the first
            // preset's name when the window opens.
            this.cmbSysCalendar.DisplayMemberPath = "ProgramInfo.Name";
            this.cmbSysCalendar.ItemsSource = ComFun.GetSystemPrograms();
            this.cmbSysCalendar.SelectedIndex = 0;

           

        }

        private void btnWallpaperFile_Click(object sender, RoutedEventArgs e)
        {
            using (System.Windows.Forms.OpenFileDialog op = new System.Windows.Forms.OpenFileDialog())
            {
                op.Title = "选择壁纸";
                op.Filter = "支持的图片文件(*.jpg;*.png;*.bmp;*.gif)|*.jpg;*.png;*.bmp;*.gif";
                op.FilterIndex = 0;
                
                // The chosen path goes into edtWallpaperFile only on OK. The user may also type a
                // path by hand, and btnOK_Click then checks that it exists.
                if (op.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.edtWallpaperFile.Text = op.FileName;
                }
            }
        }

        private void cmbSysCalendar_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each new selection overwrites any name the user has typed with the preset's own
            // name.
            Program sep = this.cmbSysCalendar.SelectedItem as Program;
            this.edtProgramName.Text = sep.ProgramInfo.Name;
        }


       

        /// <summary>
        /// 取消
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 确认
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in order and stop at the first failure, leaving its message in
            // labErrInfo. A preset must be selected, the trimmed name must not be empty, and a
            // non-empty wallpaper path must name an existing file.
            this.labErrInfo.Text = "";
            if (this.cmbSysCalendar.SelectedItem == null)
            {
                this.labErrInfo.Text = "必须选择月历样式！";
                return;
            }

            string strName = this.edtProgramName.Text.Trim();
            if (strName == "")
            {
                this.labErrInfo.Text = "输入不能为空！";
                this.edtProgramName.SelectAll();
                this.edtProgramName.Focus();
                return;
            }

            string strWallPaperFile = this.edtWallpaperFile.Text;

            if (strWallPaperFile != "" )
            {
                if (!File.Exists(strWallPaperFile))
                {
                    this.labErrInfo.Text = "[" + strWallPaperFile + "]不是有效的壁纸文件！";
                    return;
                }

            }
             // The selected preset object itself is renamed and added, not a copy. The combo box
             // holds a fresh list from GetSystemPrograms, so other callers' presets are
             // unaffected. An empty wallpaper path leaves the preset without a source image.
             Program sep = this.cmbSysCalendar.SelectedItem as Program;
            sep.ProgramInfo.Name = strName;
            if(strWallPaperFile != "")
            {
                sep.Wallpaper.SourceImage = new System.Drawing.Bitmap(strWallPaperFile);
            }
          
            ComVar.CurUserPrograms.Add(sep);
            this.DialogResult = true;
        }

        /// <summary>
        /// 点击关闭按钮
        /// </summary>
        private void btnClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 鼠标点击移动发生时
        /// </summary>
        private void MainHeader_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held down, which is why it is called from this
            // handler, and it runs only for a ClickCount of 1.
            if (e.ClickCount == 1)
            {

                this.DragMove();
            }
        }
    }
}
