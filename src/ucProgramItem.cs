namespace WallPaperCalendar3
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.IO.Compression;
    using Image = System.Windows.Controls.Image;

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class ucProgramItem : UserControl, IComponentConnector
    {
        private Program _CurProgram;
        private bool _contentLoaded;
        internal CheckBox cbName;
        internal Image imgCurProgram;
        internal Image btnApply;
        internal Image btnSet;
        internal Image previewImage;
        internal Image btnDelete;
        internal TextBlock labName;

        public ucProgramItem(Program CurProgram)
        {
            this.InitializeComponent();
            this._CurProgram = CurProgram;
            this.DateToForm();
            this.btnSet.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter10);
            this.btnSet.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave10);
            this.btnApply.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter10);
            this.btnApply.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave10);
            this.btnDelete.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter10);
            this.btnDelete.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave10);
            this.cbName.Checked += delegate (object s, RoutedEventArgs e) {
                this._CurProgram.Selected = this.cbName.IsChecked.HasValue ? this.cbName.IsChecked.Value : false;
            };
            this.cbName.Unchecked += delegate (object s, RoutedEventArgs e) {
                this._CurProgram.Selected = this.cbName.IsChecked.HasValue ? this.cbName.IsChecked.Value : false;
            };
        }

        public void Activate()
        {
            this.labName.Foreground = new SolidColorBrush(Colors.White);
            this.labName.FontSize = 15.0;
            base.Background = new SolidColorBrush(Colors.Gainsboro);
            base.Height = 30.0;
            this.btnSet.Visibility = Visibility.Visible;
            this.btnApply.Visibility = Visibility.Visible;
            this.btnDelete.Visibility = Visibility.Visible;
        }

        public void DateToForm()
        {
            base.ToolTip = "方案名称:" + this._CurProgram.ProgramInfo.Name + "\r\n作者:" + this._CurProgram.ProgramInfo.Author;
            this.cbName.IsChecked = this._CurProgram.Selected;
            this.labName.Text = this._CurProgram.ProgramInfo.Name;
            this.UnActivate();
            this.NotCurProgram();
            Bitmap thumbnail = this._CurProgram.GetThumbnail();

            int newWidth = 200;
            int newHeight = (thumbnail.Height * newWidth) / thumbnail.Width;

            Bitmap scaled = new Bitmap(newWidth, newHeight);
            using (Graphics graphics = Graphics.FromImage(scaled))
            {
                graphics.DrawImage(thumbnail, 0, 0, newWidth, newHeight);
            }
            thumbnail.Dispose();
            MemoryStream stream = new MemoryStream();
            scaled.Save(stream, ImageFormat.Bmp);
            scaled.Dispose();
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = new MemoryStream(stream.ToArray());
            bitmapImage.EndInit();
            stream.Dispose();

            this.previewImage.Source = bitmapImage;
        }

        public void IsCurProgram()
        {
            this.imgCurProgram.Visibility = Visibility.Visible;
        }

        [DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                Uri resourceLocator = new Uri("/壁纸月历;component/wallpapermanage/ucprogramitem.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), DebuggerNonUserCode, GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.imgCurProgram = (Image)target;
                    break;

                case 2:
                    this.cbName = (CheckBox)target;
                    break;

                case 3:
                    this.labName = (TextBlock)target;
                    break;

                case 4:
                    this.btnSet = (Image)target;
                    break;

                case 5:
                    this.btnApply = (Image)target;
                    break;

                case 6:
                    this.btnDelete = (Image)target;
                    break;

                case 7:
                    this.previewImage = (Image)target;
                    break;

                default:
                    this._contentLoaded = true;
                    break;
            }
        }

        public void NotCurProgram()
        {
            this.imgCurProgram.Visibility = Visibility.Collapsed;
        }

        public void UnActivate()
        {
            this.labName.Foreground = new SolidColorBrush(Colors.Black);
            this.labName.FontSize = 11.0;
            base.Background = new SolidColorBrush(Colors.Transparent);
            base.Height = 20.0;
            this.btnSet.Visibility = Visibility.Collapsed;
            this.btnApply.Visibility = Visibility.Collapsed;
            this.btnDelete.Visibility = Visibility.Collapsed;
        }

        public Program CurProgram
        {
            get
            {
                return this._CurProgram;
            }
        }
    }
}
