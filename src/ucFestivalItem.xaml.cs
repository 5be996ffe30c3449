/*
 * Shows one festival as a row in a festival group and switches its selected look. The constructor
 * fills in the name and details, attaches the shared hover handlers to the edit and delete
 * buttons, and starts unselected. Activate and UnActivate change the background, font weight and
 * button visibility. The IsSystem flag keeps the buttons hidden for system festivals.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucFestivalItem.xaml 的交互逻辑：节日组中的一个节日
    /// </summary>
    public partial class ucFestivalItem : UserControl
    {
        private Festival _CurFestival;
        private bool _IsSystemFestival;

        public ucFestivalItem(Festival Data, bool IsSystem)
        {
            InitializeComponent();
            _CurFestival = Data;
            _IsSystemFestival = IsSystem;
            labName.Text = _CurFestival.Name;
            // The text is copied once here, so later changes to the Festival do not refresh this
            // row.
            labDetails.Text = _CurFestival.GetDetails();
            btnEdit.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter12);
            btnEdit.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave12);
            btnDelete.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter12);
            btnDelete.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave12);
            UnActivate();
        }

        /// <summary>
        /// 当前节日
        /// </summary>
        public Festival CurFestival
        {
            get { return _CurFestival; }
        }

        /// <summary>
        /// 选中：加亮，用户节日显示编辑、删除按钮，系统节日不显示
        /// </summary>
        public void Activate()
        {
            Background = new SolidColorBrush(Colors.Gainsboro);
            labName.FontWeight = FontWeights.Bold;
            // Collapsed removes the buttons from the layout as well as hiding them, so a system
            // festival's row has no edit or delete area.
            Visibility vis = _IsSystemFestival ? Visibility.Collapsed : Visibility.Visible;
            btnEdit.Visibility = vis;
            btnDelete.Visibility = vis;
        }

        /// <summary>
        /// 取消选中：透明背景（仍可点击），隐藏按钮
        /// </summary>
        public void UnActivate()
        {
            Background = new SolidColorBrush(Colors.Transparent);
            labName.FontWeight = FontWeights.Normal;
            btnEdit.Visibility = Visibility.Collapsed;
            btnDelete.Visibility = Visibility.Collapsed;
        }
    }
}
