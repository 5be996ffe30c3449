/*
 * A 1×1 singleton form with zero opacity, parented to the desktop, whose handle other code can
 * use. The static property creates and shows it on first access and returns the same instance
 * after that.
 */
using System.Drawing;
using System.Windows.Forms;
using ZensaTec.WinForm;


namespace WallPaperCalendar3
{
    /// <summary>
    /// 预览管理窗口，用于显示一个隐藏窗体 而得到桌面句柄。
    /// </summary>
    public partial class frmPreviewManage : AlphaForm
    {

        static frmPreviewManage _frm;
        public static frmPreviewManage PreviewManage
        {
            get
            {
                if (_frm == null)
                {
                    _frm = new frmPreviewManage();
                    _frm.Show();
                }
                return _frm;
            }
        }
        private frmPreviewManage()
        {
            InitializeComponent();
            this.Size = new Size(1, 1);
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.InDesktop = true;
            // AlphaValue is set before BackgroundImage, so the SetBits call it makes finds no
            // image and draws nothing.
            this.AlphaValue = 0;

            this.BackgroundImage = new Bitmap(1, 1);
        }

        
    }
}
