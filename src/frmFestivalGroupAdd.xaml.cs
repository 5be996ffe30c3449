/*
 * Dialog that asks for a name for a new festival group and, on confirmation, adds an empty,
 * enabled Festivals object under that name to ComVar.CurUserPrograms.UserFestivals. The
 * constructor wires the header drag, close, OK and cancel handlers, then puts a default name in
 * the box, selected and focused, so typing replaces it. OK rejects an empty or already-used name
 * with a message in labErrInfo and keeps the dialog open; on success it sets DialogResult so the
 * caller can tell a group was added.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WallPaperCalendar3
{
    /// <summary>
    /// FrmFestivalGroupAdd.xaml 的交互逻辑
    /// </summary>
    public partial class frmFestivalGroupAdd : System.Windows.Window
    {
        public frmFestivalGroupAdd()
        {
            InitializeComponent();
            this.MainHeader.MouseLeftButtonDown += new MouseButtonEventHandler(this.MainHeader_MouseLeftButtonDown);
            btnClose.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter12);
            btnClose.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave12);
            btnClose.MouseLeftButtonDown += new MouseButtonEventHandler(btnClose_MouseLeftButtonDown);
            btnOK.Click += new RoutedEventHandler(btnOK_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);

            edtGroupName.Text = "新节日组";
            edtGroupName.SelectAll();
            edtGroupName.Focus();
        }

        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // The trimmed text is both the value checked and the dictionary key, so "  Spring " is
            // stored as "Spring". Whitespace-only input trims to empty and is rejected below.
            string GroupName = edtGroupName.Text.Trim();
            if (GroupName == "")
            {
                labErrInfo.Text = "输入不能为空！";
                edtGroupName.SelectAll();
                edtGroupName.Focus();  
                return;
            }

            if(ComVar.CurUserPrograms.UserFestivals.ContainsKey(GroupName) == true)
            {
                labErrInfo.Text = "已经有名为"+GroupName+"的节日组了！";
                edtGroupName.SelectAll();
                edtGroupName.Focus();
                return;
            }

            Festivals f = new Festivals();
            f.Enabled = true;
            ComVar.CurUserPrograms.UserFestivals.Add(GroupName, f);

            // Setting DialogResult closes the window. WPF throws InvalidOperationException here if
            // the window was not opened with ShowDialog.
            this.DialogResult = true;
        }

        void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void MainHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging only on a single click keeps a double-click on the header from starting a
            // drag.
            if (e.ClickCount == 1)
            {
                this.DragMove();
            }
        }


    }
}
