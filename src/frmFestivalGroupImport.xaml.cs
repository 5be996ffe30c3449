/*
 * Asks for a group name under which an already loaded Festivals set is stored, proposing the
 * import file's name without extension, selected and focused for overtyping. OK trims the name,
 * rejects it when empty or already a key in ComVar.CurUserPrograms.UserFestivals, showing why in
 * labErrInfo and reselecting the text, and otherwise adds the set and sets DialogResult to true.
 * The custom header drags the window; the close button and Cancel only close it.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.IO;

namespace WallPaperCalendar3
{
    public partial class frmFestivalGroupImport : Window
    {
        /// <summary>
        /// The same Festivals object given to the constructor, added to UserFestivals as-is.
        /// </summary>
        private Festivals _ImportFestivals;

        public frmFestivalGroupImport(string FileName,Festivals Fes)
        {
            InitializeComponent();

            this.MainHeader.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(MainHeader_MouseLeftButtonDown);
            this.btnClose.MouseEnter += new System.Windows.Input.MouseEventHandler(ComFun.btn_MouseEnter12);
            this.btnClose.MouseLeave += new System.Windows.Input.MouseEventHandler(ComFun.btn_MouseLeave12);
            this.btnClose.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.btnClose_MouseLeftButtonDown);
            this.btnOK.Click += new System.Windows.RoutedEventHandler(this.btnOK_Click);
            this.btnCancel.Click += new System.Windows.RoutedEventHandler(this.btnCancel_Click);


            edtGroupName.Text = System.IO.Path.GetFileNameWithoutExtension(FileName);
            edtGroupName.SelectAll();
            edtGroupName.Focus(); 

            _ImportFestivals = Fes;

        }

        //取消
        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string GroupName = edtGroupName.Text.Trim();
            // Trimming first makes a whitespace-only entry count as empty.
            if (GroupName == "")
            {
                labErrInfo.Text = "输入不能为空！";
                edtGroupName.SelectAll();
                edtGroupName.Focus();
                return;
            }


            if (ComVar.CurUserPrograms.UserFestivals.ContainsKey(GroupName))
            {
                labErrInfo.Text = "已经有名为" + GroupName + "的节日组了！";
                edtGroupName.SelectAll();
                edtGroupName.Focus();
                return;
            }

            ComVar.CurUserPrograms.UserFestivals.Add(GroupName,_ImportFestivals);
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return true; Cancel and the close button leave it unset, so ShowDialog returns false
            // and nothing is added.
            this.DialogResult = true;
        }


        void btnClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        void MainHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, which this handler ensures; double clicks are
            // ignored.
            if (e.ClickCount == 1)
                this.DragMove();
        }
    }
}
