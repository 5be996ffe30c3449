/*
 * Shows ComVar.CurUserPrograms as a list of ucProgramItem rows and works on whichever scheme the
 * user last activated. Binding rebuilds the rows from the list, so each change to the list (new,
 * import, delete, move) is followed by Binding and then by ActivateItem with the index to
 * highlight. The setting button hides the list, fills the setting panel with one control per part
 * of the scheme and starts a preview; ReturnToList ends the preview and reactivates the row.
 * RefreshButton enables or dims the toolbar from the active scheme and its position, and
 * SetCurProgram marks the row in use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Effects;
using Microsoft.Win32;
using System.IO;
using System.Resources;
using System.Globalization;
using System.Linq.Expressions;
using System.Drawing;
using WallPaperCalendar3.Properties;

namespace WallPaperCalendar3
{
    /// <summary>
    /// ucWallPaperManage.xaml 的交互逻辑
    /// </summary>
    public partial class ucWallPaperManage : UserControl
    {
        /// <summary>
        /// The scheme of the highlighted row, or null. The row buttons' handlers and most toolbar
        /// actions read this field rather than their sender.
        /// </summary>
        Program _ActivateProgram = null;
        public int CurIndex
        {
            // Returns the active scheme's list position, or -1 when none is active or it is no
            // longer in the list. Program defines no Equals of its own, so the match is by
            // reference. It is recomputed on every read, so it follows any reordering.
            get 
            {
                int rev = -1;
                if (this._ActivateProgram != null)
                {
                    foreach (Program item in ComVar.CurUserPrograms)
                    {
                        if (item.Equals(this._ActivateProgram))
                        {
                            rev = ComVar.CurUserPrograms.IndexOf(item);
                        }
                    }
                }

                return rev; 
            }
        }

        /// <summary>
        /// True from IntoSet until ReturnToList.
        /// </summary>
        public bool IsPreviewing = false;

        public ucWallPaperManage()
        {
            InitializeComponent();
            // Binding runs before the handlers are attached; because it calls RefreshButton, the
            // buttons start with the right enabled state.
            Binding();

            this.btnBuildNew.MouseLeftButtonDown += new MouseButtonEventHandler(this.btnBuildNew_MouseLeftButtonDown);
            this.btnExportCurProgram.MouseLeftButtonDown += new MouseButtonEventHandler(this.btnExportCurProgram_MouseLeftButtonDown);
            this.btnExportAllProgram.MouseLeftButtonDown += new MouseButtonEventHandler(this.btnExportAllProgram_MouseLeftButtonDown);
            this.btnImportProgram.MouseLeftButtonDown += new MouseButtonEventHandler(this.btnImportProgram_MouseLeftButtonDown);

            this.btnReturnToList.MouseLeftButtonDown += new MouseButtonEventHandler(btnReturnToList_MouseLeftButtonDown);

            this.btnMoveUp.MouseLeftButtonDown += new MouseButtonEventHandler(this.btnMoveUp_MouseLeftButtonDown);
            this.btnMoveDown.MouseLeftButtonDown += new MouseButtonEventHandler(this.btnMoveDown_MouseLeftButtonDown);

            this.btnApply.MouseLeftButtonDown += new MouseButtonEventHandler(btnApply_MouseLeftButtonDown);

            this.btnExportCalendar.MouseLeftButtonDown += new MouseButtonEventHandler(btnExportCalendar_MouseLeftButtonDown);

            this.btnTheme.MouseLeftButtonDown += new MouseButtonEventHandler(btnTheme_MouseLeftButtonDown);

            // Each of the ten toolbar buttons gets the same shared hover handlers.
            btnBuildNew.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnBuildNew.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);

            btnExportCurProgram.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnExportCurProgram.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);

            btnExportAllProgram.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnExportAllProgram.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);

            btnImportProgram.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnImportProgram.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);

            btnReturnToList.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnReturnToList.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);

            btnMoveUp.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnMoveUp.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);

            btnMoveDown.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnMoveDown.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);

            btnApply.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnApply.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);

            btnExportCalendar.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnExportCalendar.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);

            btnTheme.MouseEnter += new MouseEventHandler(ComFun.btn_MouseEnter20);
            btnTheme.MouseLeave += new MouseEventHandler(ComFun.btn_MouseLeave20);

        }

        private void btnTheme_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BuildTheme();
        }

        private void btnExportCalendar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ExportCalendar();
        }

        private void btnMoveDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MoveDown();
        }

        private void btnMoveUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MoveUp();
        }

        private void btnReturnToList_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ReturnToList();
        }

        private void btnExportCurProgram_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.ExportCurProgram();
        }

        private void btnImportProgram_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.ImportProgram();
        }

        private void btnExportAllProgram_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.ExportAllProgram();
        }

        private void btnBuildNew_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.BuildNew();
        }

        /// <summary>
        /// The index must be within the panel's children. A child that is not a ucProgramItem
        /// becomes null, which clears the active scheme.
        /// </summary>
        private void ActivateItem(int Index)
        {
            ucProgramItem Item = this.pnlUserProgramList.Children[Index] as ucProgramItem;
            this.ActivateItem(Item);
        }
        private void ActivateItem(ucProgramItem ProgramItem)
        {
            // Cleared first so that a null argument, or a row not in the panel, leaves no scheme
            // active and RefreshButton dims the scheme buttons.
            this._ActivateProgram = null;
            if (ProgramItem != null)
            {
                foreach (ucProgramItem Item in this.pnlUserProgramList.Children)
                {
                    if (Item.Equals(ProgramItem))
                    {
                        Item.Activate();
                        this._ActivateProgram = ProgramItem.CurProgram;
                    }
                    else
                    {
                        Item.UnActivate();
                    }
                }
            }

            this.RefreshButton();
        }

        /// <summary>
        /// Sets each row's current or not-current look from ComFun.IsCurProgram, so it is called
        /// again after every apply.
        /// </summary>
        private void SetCurProgram()
        {
            foreach (ucProgramItem Item in this.pnlUserProgramList.Children)
            {
                if (ComFun.IsCurProgram(Item.CurProgram))
                {
                    Item.IsCurProgram();
                }
                else
                {
                    Item.NotCurProgram();
                }
            }
        }
        /// <summary>
        /// Acts only when a scheme is active: it hides the list, builds the setting controls and
        /// starts today's preview, which records the desktop wallpaper so ReturnToList can restore
        /// it.
        /// </summary>
        private void IntoSet()
        {
            if (this._ActivateProgram != null)
            {
                this.ProgramList.Visibility = Visibility.Hidden;
                this.ProgramSet.Visibility = Visibility.Visible;

                this.InitializeSetForm();

                this._ActivateProgram.BeginPreview(DateTime.Today);
            }

            this.IsPreviewing = true;
        }
        private void InitializeSetForm()
        {
            // Cleared each time so that controls from a scheme edited earlier do not remain.
            this.pnlSetControlList.Children.Clear();
            if (this._ActivateProgram != null)
            {
                // Controls are stacked in this order: scheme info, wallpaper, calendar, festival
                // phrase, mood phrase, then shadow. A part whose GetSetControl returns null is
                // skipped, while the shadow control is always added.
                BaseSetControl ProSetControl = this._ActivateProgram.ProgramInfo.GetSetControl();
                if (ProSetControl != null)
                {
                    this.pnlSetControlList.Children.Add(ProSetControl);
                }

                BaseSetControl WpSetControl = this.GetElementSetControl(this._ActivateProgram.Wallpaper);
                if (WpSetControl != null)
                {
                    this.pnlSetControlList.Children.Add(WpSetControl);
                }

                BaseSetControl CSetControl = this.GetElementSetControl(this._ActivateProgram.Calendar);
                if (CSetControl != null)
                {
                    this.pnlSetControlList.Children.Add(CSetControl);
                }

                BaseSetControl FSetControl = this.GetElementSetControl(this._ActivateProgram.FestivalPhrase);
                if (FSetControl != null)
                {
                    this.pnlSetControlList.Children.Add(FSetControl);
                }

                BaseSetControl MSetControl = this.GetElementSetControl(this._ActivateProgram.MoodPhrase);
                if (MSetControl != null)
                {
                    this.pnlSetControlList.Children.Add(MSetControl);
                }

                ucShadowSet ShadowSet = new ucShadowSet(this._ActivateProgram);
                this.pnlSetControlList.Children.Add(ShadowSet);
            }
            this.ScrollSetControlList.ScrollToHome();
        }
        /// <summary>
        /// Returns null for a null element, so the caller's single null check covers both a missing
        /// element and one with no setting control.
        /// </summary>
        private BaseSetControl GetElementSetControl(ProgramElement Element)
        {
            BaseSetControl rev = null;
            if (Element != null)
            {
                rev = Element.GetSetControl();
            }

            return rev;
        }
        /// <summary>
        /// Ends the preview started by IntoSet, which restores the desktop wallpaper, then shows
        /// the list again. The edited row reloads its display with DateToForm, is reactivated, and
        /// is marked current if it is the scheme in use.
        /// </summary>
        public void ReturnToList()
        {
            if (this._ActivateProgram != null)
            {
                this._ActivateProgram.EndPreview(DateTime.Today);
            }

            this.ProgramList.Visibility = Visibility.Visible;
            this.ProgramSet.Visibility = Visibility.Hidden;

            foreach (ucProgramItem Item in this.pnlUserProgramList.Children)
            {
                if (Item.CurProgram.Equals(this._ActivateProgram))
                {
                    Item.DateToForm();
                    this.ActivateItem(Item);

                    if (ComFun.IsCurProgram(Item.CurProgram))
                    {
                        Item.IsCurProgram();
                    }
                }
            }

            this.IsPreviewing = false;
        }

        /// <summary>
        /// Disabled buttons are dimmed to 0.3 opacity. With three schemes and the active one at
        /// index 2, MoveDown is off because 2 &lt; 2 fails, while MoveUp is on. At index 0 the
        /// reverse holds, and with one scheme both are off.
        /// </summary>
        private void RefreshButton()
        {
            this.btnExportAllProgram.IsEnabled = (ComVar.CurUserPrograms.Count > 0);
            this.btnExportAllProgram.Opacity = ComVar.CurUserPrograms.Count == 0 ? 0.3 : 1;

            this.btnExportCurProgram.IsEnabled = (this._ActivateProgram != null);
            this.btnExportCurProgram.Opacity = this._ActivateProgram == null ? 0.3 : 1;

            this.btnMoveUp.IsEnabled = (this._ActivateProgram != null && this.CurIndex > 0);
            this.btnMoveUp.Opacity = this._ActivateProgram != null && this.CurIndex > 0 ? 1 : 0.3;

            this.btnMoveDown.IsEnabled = (this._ActivateProgram != null && this.CurIndex < ComVar.CurUserPrograms.Count - 1);
            this.btnMoveDown.Opacity = this._ActivateProgram != null && this.CurIndex < ComVar.CurUserPrograms.Count - 1 ? 1 : 0.3;

            this.btnExportCalendar.IsEnabled = (this._ActivateProgram != null);
            this.btnExportCalendar.Opacity = this._ActivateProgram == null ? 0.3 : 1;
        }
        /// <summary>
        /// Discards all rows and the active scheme, then creates one row per scheme in list order,
        /// so a row's index equals its list index. The first row is activated if any exists;
        /// otherwise the empty-list label is shown. Callers that want another row call ActivateItem
        /// afterwards.
        /// </summary>
        private void Binding()
        {
            this.pnlUserProgramList.Children.Clear();
            ActivateItem(null);

            ucProgramItem Item;
            foreach (Program Pro in ComVar.CurUserPrograms)
            {
                Item = new ucProgramItem(Pro);
                // Each row's own apply, set and delete buttons go to the same handlers as the
                // toolbar, and those handlers act on _ActivateProgram.
                Item.MouseLeftButtonDown += new MouseButtonEventHandler(Item_MouseLeftButtonDown);
                Item.btnApply.MouseLeftButtonDown += new MouseButtonEventHandler(btnApply_MouseLeftButtonDown);
                Item.btnSet.MouseLeftButtonDown += new MouseButtonEventHandler(btnSet_MouseLeftButtonDown);
                Item.btnDelete.MouseLeftButtonDown += new MouseButtonEventHandler(btnDelete_MouseLeftButtonDown);
                this.pnlUserProgramList.Children.Add(Item);
            }

            if (this.pnlUserProgramList.Children.Count > 0)
            {
                this.labNone.Visibility = Visibility.Hidden;
                ActivateItem(0);
            }
            else
            {
                this.labNone.Visibility = Visibility.Visible;
            }

            this.SetCurProgram();
        }

        private void btnDelete_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Delete();
        }

        private void btnSet_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.IntoSet();
        }

        private void btnApply_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Applies the scheme, which records it as the last used in the shared list, then
            // refreshes which row shows as current.
            ComVar.CurUserPrograms.UseProgram(this._ActivateProgram);
            this.SetCurProgram();
        }

        private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ucProgramItem Item = sender as ucProgramItem;
            this.ActivateItem(Item);
        }
        private void BuildNew()
        {
            frmSystemProgramSelect frm = new frmSystemProgramSelect();
            // Rows are rebuilt only when the dialog returns true, and then the last row, the
            // scheme at the end of the list, is highlighted.
            if (frm.ShowDialog().Value)
            {
                this.Binding();
                this.ActivateItem(this.pnlUserProgramList.Children.Count - 1);
            }
        }
        private void Delete()
        {
            if (this._ActivateProgram != null)
            {
                // The scheme in use cannot be deleted; this check comes before the confirmation,
                // so no prompt is shown for it.
                if (ComFun.IsCurProgram(this._ActivateProgram))
                {
                    MessageBox.Show("此方案正在使用，不能删除！");
                    return;
                }

                if (MessageBox.Show("删除后不可恢复！确认要删？", "警告", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // After removal, Binding activates the first remaining row or shows the empty
                    // label.
                    ComVar.CurUserPrograms.Remove(this._ActivateProgram);
                    this.Binding();
                }
            }
            else
            {
                MessageBox.Show("请先选择要删除的方案！");
                return;
            }
        }
        private void ExportCurProgram()
        {
            if (this._ActivateProgram != null)
            {
                using (System.Windows.Forms.SaveFileDialog sd = new System.Windows.Forms.SaveFileDialog())
                {
                    sd.Title = "导出当前方案";
                    sd.Filter = "壁纸月历方案(*.Pro)|*.Pro";
                    sd.FilterIndex = 0;
                    sd.DefaultExt = ".Pro";
                    // The suggested file name is the scheme's name followed by its author in
                    // square brackets: name Spring and author Me give Spring[Me].
                    sd.FileName = this._ActivateProgram.ProgramInfo.Name + "[" +
                                this._ActivateProgram.ProgramInfo.Author + "]";
                    if (sd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Writes only this scheme; ExportAllProgram writes the whole list together
                        // with its shared settings.
                        Program.SaveToFile(this._ActivateProgram, sd.FileName);
                    }
                }
            }
            else
            {
                MessageBox.Show("请先选择要导出的方案！");
                return;
            }
        }
        private void ExportAllProgram()
        {
            if (ComVar.CurUserPrograms.Count > 0)
            {
                using (System.Windows.Forms.SaveFileDialog sd = new System.Windows.Forms.SaveFileDialog())
                {
                    sd.Title = "导出全部方案";
                    sd.Filter = "壁纸月历方案(*.Prs)|*.Prs";
                    sd.FilterIndex = 0;
                    sd.DefaultExt = ".Prs";
                    sd.FileName = "壁纸月历方案[" + ComVar.CurUserName + "]";
                    if (sd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        Programs.SaveToFile(ComVar.CurUserPrograms, sd.FileName);
                    }
                }
            }
            else
            {
                MessageBox.Show("没有任何方案，无法导出！");
                return;
            }
        }
        private void ImportProgram()
        {
            using (System.Windows.Forms.OpenFileDialog of = new System.Windows.Forms.OpenFileDialog())
            {
                of.Title = "导入方案";
                of.Filter = "壁纸月历方案(*.Pro;*.Prs)|*.Pro;*.Prs|单个壁纸月历方案(*.Pro)|*.Pro|多个壁纸月历方案(*.Prs)|*.Prs";
                of.FilterIndex = 0;
                of.DefaultExt = ".Pro";

                if (of.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The extension is compared in lower case, so .PRO and .pro both load as a
                    // single scheme; any other extension does nothing.
                    string FileExt = System.IO.Path.GetExtension(of.FileName);
                    if (string.Equals(FileExt.ToLower(), ".Pro".ToLower()))
                    {
                        Program rev = Program.LoadFromFile(of.FileName);
                        if (rev != null)
                        {
                            // Each imported scheme gets a new ID, so it never shares an ID or
                            // image file name with an existing scheme, even when the same file is
                            // imported twice.
                            rev.ID = Guid.NewGuid().ToString();
                            ComVar.CurUserPrograms.Add(rev);
                            this.Binding();

                            this.ActivateItem(this.pnlUserProgramList.Children.Count - 1);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("导入失败！");
                        }
                    }
                    else if (string.Equals(FileExt.ToLower(), ".Prs".ToLower()))
                    {
                        // Only the schemes in the loaded list are appended; its other settings,
                        // such as preferences and user festivals, are not taken over.
                        Programs Pros = Programs.LoadFromFile(of.FileName);
                        if (Pros != null)
                        {
                            foreach (Program item in Pros)
                            {
                                item.ID = Guid.NewGuid().ToString();
                                ComVar.CurUserPrograms.Add(item);
                            }
                            this.Binding();

                            // Highlights the last imported scheme, which is now the last row.
                            this.ActivateItem(this.pnlUserProgramList.Children.Count - 1);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("导入失败！");
                        }
                    }
                }
            }
        }
        private void MoveUp()
        {
            if (this._ActivateProgram != null)
            {
                // NewIndex is taken before Remove because CurIndex is computed from the list's
                // current order. With the active scheme at 2, NewIndex is 1; removal shifts
                // nothing before it, so inserting at 1 swaps it with the former index-1 scheme.
                if (this.CurIndex > 0)
                {
                    int NewIndex = this.CurIndex - 1;
                    ComVar.CurUserPrograms.Remove(this._ActivateProgram);
                    ComVar.CurUserPrograms.Insert(NewIndex, this._ActivateProgram);
                    this.Binding();

                    // The rows were rebuilt, so the moved scheme's row is reactivated by its new
                    // index.
                    this.ActivateItem(NewIndex);
                }
            }
        }
        private void MoveDown()
        {
            if (this._ActivateProgram != null)
            {
                // With four schemes and the active one at 1, NewIndex is 2. After removal the
                // former index-2 scheme sits at 1, so inserting at 2 places the active one after
                // it. The last scheme is excluded because its index equals Count - 1.
                if (this.CurIndex < ComVar.CurUserPrograms.Count - 1)
                {
                    int NewIndex = this.CurIndex + 1;
                    ComVar.CurUserPrograms.Remove(this._ActivateProgram);
                    ComVar.CurUserPrograms.Insert(NewIndex, this._ActivateProgram);
                    this.Binding();

                    this.ActivateItem(NewIndex);
                }
            }
        }
        private void MoveToTop()
        {
        }
        private void MoveToBottom()
        {
        }
        private void ExportCalendar()
        {
            if (this._ActivateProgram != null)
            {
                using (System.Windows.Forms.SaveFileDialog sd = new System.Windows.Forms.SaveFileDialog())
                {
                    sd.Title = "导出月历";
                    sd.Filter = "月历图片(*.png)|*.png";
                    sd.FilterIndex = 0;
                    sd.DefaultExt = ".png";
                    sd.FileName = this._ActivateProgram.ProgramInfo.Name + "[" +
                                this._ActivateProgram.ProgramInfo.Author + "]";
                    if (sd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The calendar is rendered alone, without the wallpaper, so it is given
                        // the scheme's shadow here as BuildImage would; the image is disposed
                        // after it is saved as PNG.
                        this._ActivateProgram.Calendar.Shadow = this._ActivateProgram.Shadow;
                        using (System.Drawing.Image Img = this._ActivateProgram.Calendar.BuildImage(DateTime.Today))
                        {
                            Img.Save(sd.FileName, System.Drawing.Imaging.ImageFormat.Png);
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("请先选择要导出月历的方案！");
                return;
            }
        }
        private void BuildTheme()
        {
            // Only OS version 6.1, the number Windows 7 reports, reaches UseTheme; every other
            // version gets the message. At least one scheme must be marked Selected, since only
            // those get slideshow images.
            Version OSVersion = System.Environment.OSVersion.Version;
            int MainVersion = OSVersion.Major;
            if (MainVersion.Equals(6))
            {
                if (OSVersion.Minor.Equals(1))
                {
                    if (ComVar.CurUserPrograms.Any(Item => Item.Selected))
                    {
                        ComVar.CurUserPrograms.UseTheme();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("请先选择要使用的方案！");
                    }
                    
                    return;
                }
            }

            System.Windows.Forms.MessageBox.Show("此功能仅支持Windows 7！");
        }
    }
}
