/*
 * A panel listing festival groups as expandable ucFestivalGroup items, with system groups first
 * and the current user's groups after them. The expanded group is the current one: it is the
 * target of adding a festival and of export, and the add and export buttons are enabled or dimmed
 * to match. Importing, adding or deleting a group first changes the program data and then rebuilds
 * the whole list through DateToForm, after which a group is activated again. Only user groups are
 * wired to the delete handler, and adding festivals is disabled while a system group is current.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucFestivalManage.xaml 的交互逻辑
    /// </summary>
    public partial class ucFestivalManage : UserControl
    {
        /// <summary>
        /// Found by scanning on every access: the first group whose expander is open, or null when
        /// none is.
        /// </summary>
        public ucFestivalGroup CurItem
        {
            get
            {
                ucFestivalGroup res = null;
                foreach (ucFestivalGroup item in pnlFestivalGroupList.Children)
                {
                    if (item.expHeader.IsExpanded)
                    {
                        res = item;
                        break;
                    }
                }
                return res;
            }
        }

        public ucFestivalManage()
        {
            InitializeComponent();
            DateToForm();
            btnAdd.MouseLeftButtonDown += new MouseButtonEventHandler(btnAdd_MouseLeftButtonDown);
            btnAddGroup.MouseLeftButtonDown += new MouseButtonEventHandler(btnAddGroup_MouseLeftButtonDown);
            btnExportGroup.MouseLeftButtonDown += new MouseButtonEventHandler(btnExportGroup_MouseLeftButtonDown);
            btnImportGroup.MouseLeftButtonDown += new MouseButtonEventHandler(btnImportGroup_MouseLeftButtonDown);
            btnAdd.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnAdd.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);
            btnAddGroup.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnAddGroup.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);
            btnExportGroup.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnExportGroup.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);
            btnImportGroup.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnImportGroup.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);
        }

        void btnImportGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            using (System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog())
            {
                dlg.Title = "导入节日组";
                dlg.Filter = "节日组(*.fg)|*.fg";
                dlg.FilterIndex = 0;
                dlg.DefaultExt = ".fg";
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // A null result is treated as a failed load; otherwise the import dialog
                    // decides, and when it returns true the list is rebuilt.
                    var fextivals = Festivals.LoadFromFile(dlg.FileName);
                    if (fextivals != null)
                    {
                        var frm = new frmFestivalGroupImport(dlg.FileName, fextivals);
                        if (frm.ShowDialog().Value)
                        {
                            DateToForm();
                            // The last entry is the last user group whenever any exist, since user
                            // groups follow system ones; the list must not be empty here.
                            ActivateItem(pnlFestivalGroupList.Children.Count - 1);
                        }                        
                    }
                    else
                    {
                        MessageBox.Show("导入失败！");
                    }
                }
            }
        }

        void btnExportGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CurItem != null)
            {
                //导出
                using (System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog())
                {
                    dlg.Title = "导出节日组";
                    dlg.Filter = "节日组(*.fg)|*.fg";
                    dlg.FilterIndex = 0;
                    dlg.DefaultExt = ".fg";
                    // The suggested name is the group key followed by the user name in brackets,
                    // so key Work and user u1 give Work[u1], with .fg added as the default
                    // extension.
                    dlg.FileName = CurItem.CurFestivals.Key + "[" + ComVar.CurUserName + "]";
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        Festivals.SaveToFile(CurItem.CurFestivals.Value, dlg.FileName);
                    }
                }
            }
            else
            {
                MessageBox.Show("请先选择要导出的节日组！");
            }
        }

        void btnAddGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            frmFestivalGroupAdd frm = new frmFestivalGroupAdd();
            if (frm.ShowDialog().Value)
            {
                DateToForm();
                ActivateItem(pnlFestivalGroupList.Children.Count - 1);
            }
        }

        void btnAdd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CurItem != null)
            {
                // After adding, the group's last festival is activated, provided the group has any
                // festivals.
                CurItem.Add();
                var kv=CurItem.CurFestivals;
                if (kv.Value.Count > 0)
                {
                    CurItem.ActivateItem(CurItem.CurFestivals.Value.Count - 1);
                }
            }
        }


        private void DateToForm()
        {
            // Called with null, ActivateItem only refreshes the buttons; it runs again after the
            // list is filled, for the same reason.
            ActivateItem(null);
            pnlFestivalGroupList.Children.Clear();

            //初始节日
            foreach (var item in ComVar.AllUserPrograms.SysFextivals)
            {
                ucFestivalGroup ui = new ucFestivalGroup(item, true);
                ui.ExpandChanged += Item_ExpandChanged;
                pnlFestivalGroupList.Children.Add(ui);
            }

            //用户节日
            foreach (var item in ComVar.CurUserPrograms.UserFestivals)
            {
                ucFestivalGroup ui = new ucFestivalGroup(item, false);
                ui.ExpandChanged += Item_ExpandChanged;
                // Only user groups get the delete handler.
                ui.btnDelete.MouseLeftButtonDown += new MouseButtonEventHandler(btnDelete_MouseLeftButtonDown);
                pnlFestivalGroupList.Children.Add(ui);
            }

            ActivateItem(null);
            // After a rebuild, the first group becomes current if there is one.
            if (pnlFestivalGroupList.Children.Count > 0)
            {
                ActivateItem(0);
            }
        }

        /// <summary>
        /// Acts on the group whose delete button was clicked (the sender), expanded or not.
        /// </summary>
        void btnDelete_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ucFestivalGroup GroupItem = null;
            foreach (ucFestivalGroup item in pnlFestivalGroupList.Children)
            {
                if (item.btnDelete.Equals(sender))
                {
                    GroupItem = item;
                    break;
                }
            }
            if (GroupItem != null)
            {
                if (GroupItem.IsSystemFestival)
                {
                    MessageBox.Show("系统节日不可删除！");
                    return;
                }
                if (MessageBox.Show("删除后不可恢复！确认要删？", "警告", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // The group is removed by key from the user's data and the list is rebuilt, so
                    // afterwards the first group becomes current.
                    ComVar.CurUserPrograms.UserFestivals.Remove(GroupItem.CurFestivals.Key);
                    DateToForm();
                }
            }
            // Marking the press as handled stops it from routing further up to the group's other
            // elements.
            e.Handled = true;
        }

        private void Item_ExpandChanged(object sender, bool IsExpanded)
        {
            // Expanding a group makes it current and deactivates every other group; collapsing a
            // group only deactivates that one.
            if (IsExpanded)
            {
                ActivateItem(sender as ucFestivalGroup);
            }
            else
            {
                (sender as ucFestivalGroup).UnActivate();
            }
        }

        private void RefreshButton()
        {
            // Adding needs a current user group, while export needs any current group; disabled
            // buttons are dimmed to 0.3 opacity.
            btnAdd.IsEnabled = (CurItem != null) && (!CurItem.IsSystemFestival);
            btnAdd.Opacity = (CurItem == null || CurItem.IsSystemFestival) ? 0.3 : 1;
            btnExportGroup.IsEnabled = (CurItem != null);
            btnExportGroup.Opacity = (CurItem == null) ? 0.3 : 1;
        }

        private void ActivateItem(ucFestivalGroup GroupItem)
        {
            if (GroupItem != null)
            {
                // The given group is activated and every other group is deactivated.
                foreach (ucFestivalGroup item in pnlFestivalGroupList.Children)
                {
                    if (item.Equals(GroupItem))
                    {
                        item.Activate();
                    }
                    else
                    {
                        item.UnActivate();
                    }
                }
            }
            RefreshButton();
        }

        private void ActivateItem(int Index)
        {
            // Index must lie within the panel's children.
            ucFestivalGroup gitem = pnlFestivalGroupList.Children[Index] as ucFestivalGroup;
            ActivateItem(gitem);
        }

    }
}
