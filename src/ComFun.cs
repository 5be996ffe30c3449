/*
 * Shared static helpers for the calendar windows: hosting a window under the desktop's Program
 * Manager window, reading wallpaper and theme values from the registry, converting bitmaps and
 * colors between System.Drawing and WPF, and event handlers for numeric text boxes and
 * hover-resized images. It also drives the configuration cycle. LoadConfig fills
 * ComVar.AllUserPrograms and ComVar.CurUserPrograms from a file, seeds the built-in festivals,
 * prunes expired ones, applies today's program and syncs the autorun registry entry to the saved
 * preference. SaveConfig later writes ComVar.AllUserPrograms back. GetSystemPrograms builds the
 * presets offered by the preset selection window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows;
using Microsoft.Win32;
using ZensaTec.RenmeTix;
using ZensaTec.WinForm;
using ZensaTec;
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Input;

namespace WallPaperCalendar3
{
    public class ComFun
    {
        /// <summary>
        /// 系统消息通知
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);

        /// <summary>
        /// 锁定到桌面背景
        /// </summary>
        public static void LockIntoDesktopBottom(IntPtr Handle)
        {
           // Passes the class "Progman" and title "Program Manager" to AlphaForm.FindWindow, then
           // passes the returned window and Handle to AlphaForm.SetParent so that the found window
           // becomes Handle's parent.
           IntPtr p= AlphaForm.FindWindow("Progman","Program Manager");
           AlphaForm.SetParent(Handle,p);

        }

        /// <summary>
        /// 锁定到桌面背景
        /// </summary>
        public static void LockIntoDesktopBottom(System.Windows.Window Form)
        {
            
            // WindowInteropHelper.Handle is zero until the window's native window exists, so this
            // overload should be called once the window has been shown or its source initialized.
            IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(Form).Handle;
             LockIntoDesktopBottom(hWnd);
        }

        /// <summary>
        /// 读取注册表，获得当前显示的壁纸
        /// </summary>
        public static string GetRegWallPaper()
        {
            string strValue = "";
            try
            {
                // Registry.GetValue yields the "" default when the value is missing but null when
                // the key itself is missing, so callers can get either. Any exception, including a
                // failed cast of a non-string value, leaves the "" set above.
                strValue = (string)Registry.GetValue(ComVar.RegPath, ComVar.RegWallpaper, "");
            }
            catch
            {
            }
            return strValue;
        }

        public static string GetRegTheme()
        {
            string strValue = "";
            try
            {
                // Same pattern as GetRegWallPaper, against the theme key and value named in
                // ComVar. It returns "" on an exception or a missing value, and null when the key
                // is absent.
                strValue = (string)Registry.GetValue(ComVar.ThemeRegPath, ComVar.CurrentTheme, "");
            }
            catch
            {
            }
            return strValue;
        }

        /// <summary>
        /// 数据转换，将bitmap转换为image.source
        /// </summary>
        public static void SetImageSource(System.Windows.Controls.Image des, System.Drawing.Bitmap sou)
        {

             // On success the stream is handed to the BitmapImage as its source and is not closed
             // here. It is closed only when saving or decoding throws, and in that case des keeps
             // its previous Source.
             MemoryStream ms = new MemoryStream();
            try
            {
                sou.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                bi.StreamSource = ms;
                bi.EndInit();
                des.Source = bi;
            }
            catch
            {
                if (ms != null)
                {
                    ms.Close();
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        /// 得到系统提供的月历样式
        /// </summary>
        public static Programs GetSystemPrograms()
        {
            // Every call builds new Program objects. A caller may therefore rename or change the
            // preset it picks, as frmSystemProgramSelect does before adding it, without affecting
            // presets returned by another call.
            Programs Pros = new Programs();

            Program pro = new Program();
            // Classic layout: mood, festival and calendar boxes stacked at x 300 and y 100, 200
            // and 300, with the calendar 400 by 300.
            pro.ProgramInfo.Name = "经典月历";
            pro.ProgramInfo.Author = ComVar.CurUserName;
            pro.ProgramInfo.CreateTime = DateTime.Now;
            pro.ProgramInfo.Description = "";
            pro.MoodPhrase.Text = "在此输入你的心情……";
            pro.MoodPhrase.Location = new System.Drawing.Point(300, 100);
            pro.MoodPhrase.Size = new System.Drawing.Size(300, 50);
            pro.FestivalPhrase.Location = new System.Drawing.Point(300, 200);
            pro.FestivalPhrase.Size = new System.Drawing.Size(300, 50);
            pro.Calendar = new ClassicCalendar();
            pro.Calendar.Location = new System.Drawing.Point(300, 300);
            pro.Calendar.Size = new System.Drawing.Size(400, 300);
            Pros.Add(pro);

            Program pro1 = new Program();
            pro1.ProgramInfo.Name = "横向月历";
            pro1.ProgramInfo.Author = ComVar.CurUserName;
            pro1.ProgramInfo.CreateTime = DateTime.Now;
            pro1.ProgramInfo.Description = "";
            pro1.MoodPhrase.Text = "在此输入你的心情……";
            pro1.MoodPhrase.Location = new System.Drawing.Point(300, 100);
            pro1.MoodPhrase.Size = new System.Drawing.Size(100, 50);
            pro1.FestivalPhrase.Location = new System.Drawing.Point(300, 200);
            pro1.FestivalPhrase.Size = new System.Drawing.Size(100, 50);
            // The horizontal strip is 1000 by 60. Its mood and festival boxes are only 100 wide,
            // against 300 in the other presets.
            pro1.Calendar = new HorizontalCalendar();
            pro1.Calendar.Location = new System.Drawing.Point(300, 300);
            pro1.Calendar.Size = new System.Drawing.Size(1000, 60);
            Pros.Add(pro1);

            Program pro2 = new Program();
            pro2.ProgramInfo.Name = "周历";
            pro2.ProgramInfo.Author = ComVar.CurUserName;
            pro2.ProgramInfo.CreateTime = DateTime.Now;
            pro2.ProgramInfo.Description = "";
            pro2.MoodPhrase.Text = "在此输入你的心情……";
            pro2.MoodPhrase.Location = new System.Drawing.Point(300, 100);
            pro2.MoodPhrase.Size = new System.Drawing.Size(300, 50);
            pro2.FestivalPhrase.Location = new System.Drawing.Point(300, 200);
            pro2.FestivalPhrase.Size = new System.Drawing.Size(300, 50);
            pro2.Calendar = new WeekCalendar();
            pro2.Calendar.Location = new System.Drawing.Point(300, 300);
            pro2.Calendar.Size = new System.Drawing.Size(400, 120);
            Pros.Add(pro2);

            
            
            Program pro3 = new Program();
            pro3.ProgramInfo.Name = "纵向月历";
            pro3.ProgramInfo.Author = ComVar.CurUserName;
            pro3.ProgramInfo.CreateTime = DateTime.Now;
            pro3.ProgramInfo.Description = "";
            pro3.MoodPhrase.Text = "在此输入你的心情……";
            pro3.MoodPhrase.Location = new System.Drawing.Point(300, 50);
            pro3.MoodPhrase.Size = new System.Drawing.Size(300, 50);
            pro3.FestivalPhrase.Location = new System.Drawing.Point(300, 100);
            pro3.FestivalPhrase.Size = new System.Drawing.Size(300, 50);
            // The vertical calendar is 800 high. All three boxes therefore sit higher than in the
            // other presets, at y 50, 100 and 150.
            pro3.Calendar = new VerticalCalendar();
            pro3.Calendar.Location = new System.Drawing.Point(300, 150);
            pro3.Calendar.Size = new System.Drawing.Size(400, 800);
            Pros.Add(pro3);

            return Pros;
        }


        /// <summary>
        /// 对文本输入框在KeyDown时进行控制
        /// </summary>
        
        public static void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only digit keys get through: NumPad0-9, and D0-9 unless the modifier state is
            // exactly Shift, plus the keys that correct or leave the text (Back, Delete, Tab, End,
            // Home and the arrows). Every other key is marked handled. The boxes that use this take
            // whole numbers (int.Parse), so the decimal point is not let through and the checks for
            // it in the digit branches never match.
            TextBox tx = sender as TextBox;
            if(e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Tab || (e.Key >= Key.End && e.Key <= Key.Down))
            {
                e.Handled = false;
                return;
            }
            if(e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
            {
                if(tx.Text.Contains(".") && e.Key == Key.Decimal)
                {
                    e.Handled = true;
                    return;
                }
                else
                {
                    e.Handled = false;
                    return;
                }
            }
            if(e.Key >= Key.D0 && e.Key <= Key.D9 && e.KeyboardDevice.Modifiers != ModifierKeys.Shift)
            {
                if (tx.Text.Contains(".") && e.Key == Key.OemPeriod)
                {
                    e.Handled = true;
                    return;
                }
                else
                {
                    e.Handled = false;
                    return;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// 文本内容发生变化
        /// </summary>
        public static void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tx = sender as TextBox;
            TextChange[] list = new TextChange[e.Changes.Count];
            e.Changes.CopyTo(list, 0);
            // Only the first change is examined. When text was added and the whole box no longer
            // parses as a double, the added characters are cut out and the caret goes to where
            // they began. Example: typing "a" at offset 1 of "12" gives "1a2", which fails to
            // parse. One character is removed at offset 1, leaving "12" with the caret at 1.
            int intOffset = list[0].Offset;
            if(list[0].AddedLength > 0)
            {
                double dt = 0;
                if(!double.TryParse(tx.Text,out dt))
                {
                    // Assigning Text raises TextChanged again. If the restored text parses, that
                    // second call changes nothing.
                    tx.Text = tx.Text.Remove(intOffset, list[0].AddedLength);
                    tx.Select(intOffset, 0);
                }
            }
        }


        /// <summary>
        /// 往下
        /// </summary>

        public static void btn_MouseLeave12(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // The sender must be an Image. Paired with btn_MouseEnter12, which the close button of
            // frmSystemProgramSelect uses: the image is 12 high while hovered and 10 after the
            // mouse leaves.
            System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
            img.Height = 10;
        }
        /// <summary>
        /// 往上
        /// </summary>

        public static void btn_MouseEnter12(object sender, System.Windows.Input.MouseEventArgs e)
        {

            System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
            img.Height = 12;
        }

        /// <summary>
        /// 往下
        /// </summary>

        public static void btn_MouseLeave10(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Paired with btn_MouseEnter10: the image is 20 high while hovered and 10 after the
            // mouse leaves.
            System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
            img.Height = 10;
        }
        /// <summary>
        /// 往上
        /// </summary>

        public static void btn_MouseEnter10(object sender, System.Windows.Input.MouseEventArgs e)
        {

            System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
            img.Height = 20;
        }


        /// <summary>
        /// 往下
        /// </summary>

        public static void btn_MouseLeave20(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Paired with btn_MouseEnter20: the image is 30 high while hovered and 20 after the
            // mouse leaves.
            System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
            img.Height = 20;
        }
        /// <summary>
        /// 往上
        /// </summary>

        public static void btn_MouseEnter20(object sender, System.Windows.Input.MouseEventArgs e)
        {

            System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
            img.Height = 30;
        }

        /// <summary>
        /// 判断是否当前所选月历
        /// </summary>
        public static bool IsCurProgram(Program Pro)
        {
            // An empty ID never counts as current, even when LastProgramID is also empty. Any
            // other ID is current only when it equals ComVar.CurUserPrograms.LastProgramID.
            if(Pro.ID == "")
            {
                return false;
            }
            else
            {
                if(Pro.ID == ComVar.CurUserPrograms.LastProgramID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 显示桌面
        /// </summary>
        public static void ShowDesktop()
        {
            // Shell.Application is created late-bound from its ProgID and its ToggleDesktop method
            // is invoked by reflection. Because it toggles, calling this again switches back.
            Type shellType = Type.GetTypeFromProgID("Shell.Application");
            object shell = Activator.CreateInstance(shellType);
            shellType.InvokeMember("ToggleDesktop", System.Reflection.BindingFlags.InvokeMethod, null, shell, null);

        }

        public static System.Windows.Media.Color ColorChange(System.Drawing.Color sou)
        {
            // Both color types hold 8-bit A, R, G and B channels, so each channel is copied one to
            // one and the two overloads round-trip exactly, alpha included.
            return System.Windows.Media.Color.FromArgb(sou.A, sou.R, sou.G, sou.B);
        }

        public static System.Drawing.Color ColorChange(System.Windows.Media.Color sou)
        {
            return System.Drawing.Color.FromArgb(sou.A, sou.R, sou.G, sou.B);
        }


        /// <summary>
        /// 设置字样
        /// </summary>
        public static FontStyle SetFontStyle(FontStyle Data)
        {
            // Returns null when the dialog is cancelled, so callers must check the result. On OK a
            // new FontStyle is built, Display is copied from Data unchanged, and Data itself is
            // left as it was.
            FontStyle newData = null;
            using (System.Windows.Forms.FontDialog fd = new System.Windows.Forms.FontDialog())
            {
                fd.ShowColor = true;
                fd.Font = Data.Font;
                fd.Color = Data.Color;
                if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    newData = new FontStyle();
                    newData.Font = fd.Font;
                    newData.Color = fd.Color;
                    newData.Display = Data.Display;
                }
            }
            return newData;
        }

        /// <summary>
        /// 设置字样
        /// </summary>
        public static FontStyle SetFontStyle(FontStyle Data, bool ShowColor)
        {
            FontStyle newData = null;
            using (System.Windows.Forms.FontDialog fd = new System.Windows.Forms.FontDialog())
            {
                fd.ShowColor = ShowColor;
                fd.Font = Data.Font;
                fd.Color = Data.Color;
                if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // With ShowColor false the dialog offers no color choice, so the color from
                    // Data is kept instead of fd.Color.
                    if(ShowColor)
                    {
                        newData = new FontStyle();
                        newData.Font = fd.Font;
                        newData.Color = fd.Color;
                        newData.Display = Data.Display;
                    }
                    else
                    {
                        newData = new FontStyle();
                        newData.Font = fd.Font;
                        newData.Color = Data.Color;
                        newData.Display = Data.Display;
                    }
                }
            }
            return newData;
        }

        /// <summary>
        /// 读入配置（没有或读取失败时新建），取得当前用户的方案并自动应用当天的方案
        /// </summary>
        public static void LoadConfig(string FileName)
        {
            // A null result falls back to an empty group, so the steps below always have a group
            // to work on.
            ComVar.AllUserPrograms = ProgramsGroup.LoadFromFile(FileName);
            if (ComVar.AllUserPrograms == null)
            {
                ComVar.AllUserPrograms = new ProgramsGroup();
            }
            // CurUserPrograms must be set here, before the festival cleanup and AutoUseProgram
            // below, because both act on it.
            ComVar.CurUserPrograms = ComVar.AllUserPrograms.GetCurUserPrograms();
            // 没有系统节日时填入；删除用户节日中已过期且标为自动删除的节日
            if (ComVar.AllUserPrograms.SysFextivals.Count == 0)
            {
                // Seeding happens only while the system festival table is empty, so festivals
                // already in a loaded file are kept. "公共节日" is the key under which the defaults
                // are stored.
                ComVar.AllUserPrograms.SysFextivals.Add("公共节日", GetSystemFestivals());
            }
            foreach (Festivals Fes in ComVar.CurUserPrograms.UserFestivals.Values)
            {
                Fes.RemoveAll(Fe => Fe.AutoDeleteWhenExpired && Fe.IsExpired(DateTime.Today));
            }
            ComVar.CurUserPrograms.AutoUseProgram();
            // Runs on every load, so the Run registry entry is rewritten or removed to match the
            // saved preference each time the configuration is read.
            SetAutoRun(ComVar.CurUserPrograms.Preferences.AutoRun);
            if (ComVar.CurUserPrograms.Preferences.AutoUpdate)
            {
                // 后台静默检查，不耽误启动；有新版本时才提示
                System.Threading.ThreadPool.QueueUserWorkItem(delegate { ZensaTec.ComFunction.CheckUpdateByXmlUrl(false); });
            }
        }

        /// <summary>
        /// 得到系统提供的节日：中国的固定日期节日，每年（名称 月 日）
        /// </summary>
        public static Festivals GetSystemFestivals()
        {
            // Each entry holds a name, month and day separated by single spaces. For example, "教师节
            // 9 10" gives Name 教师节, Month 9 and Day 10. Year is set to 0 for all ten entries.
            string[] Data = { "元旦 1 1", "妇女节 3 8", "植树节 3 12", "劳动节 5 1", "青年节 5 4",
                "儿童节 6 1", "建党节 7 1", "建军节 8 1", "教师节 9 10", "国庆节 10 1" };
            Festivals Fes = new Festivals();
            foreach (string Item in Data)
            {
                string[] Parts = Item.Split(' ');
                Festival Fe = new Festival();
                Fe.Name = Parts[0];
                Fe.Year = 0;
                Fe.Month = int.Parse(Parts[1]);
                Fe.Day = int.Parse(Parts[2]);
                Fes.Add(Fe);
            }
            return Fes;
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public static void SaveConfig(string FileName)
        {
            // Writes the whole ComVar.AllUserPrograms group, the object LoadConfig filled, not
            // just CurUserPrograms.
            ProgramsGroup.SaveToFile(ComVar.AllUserPrograms, FileName);
        }

        public static void CheckUpdate()
        {
            // This explicit check passes true, whereas the background check started by LoadConfig
            // passes false.
            ZensaTec.ComFunction.CheckUpdateByXmlUrl(true);
        }

        /// <summary>
        /// 设置开机自动运行：在当前用户的Run键中写入或删除本程序，失败时提示
        /// </summary>
        public static void SetAutoRun(bool AutoRun)
        {
            try
            {
                // CreateSubKey opens the key under HKEY_CURRENT_USER, creating it if it is
                // missing. The value is named after the product name and holds the executable path
                // in quotes, so a path containing spaces stays a single command.
                RegistryKey key = Registry.CurrentUser.CreateSubKey(ComVar.RunRegPath);
                if (AutoRun)
                {
                    key.SetValue(System.Windows.Forms.Application.ProductName, "\"" + System.Windows.Forms.Application.ExecutablePath + "\"");
                }
                else
                {
                    // The false argument makes deleting an absent value a no-op rather than an
                    // error, so turning autorun off when it was never on shows no message.
                    key.DeleteValue(System.Windows.Forms.Application.ProductName, false);
                }
                key.Close();
            }
            catch
            {
                // Any failure shows CannotWrite when enabling and CannotDel when disabling. No
                // exception leaves this method.
                System.Windows.Forms.MessageBox.Show(AutoRun ? ComDef.CannotWrite : ComDef.CannotDel);
            }
        }

        /// <summary>
        /// 得到阴影
        /// </summary>
        public static BitmapShadow GetShadow(Shadow Shadow)
        {
            // Copies the six shadow settings one by one into a new BitmapShadow, without modifying
            // the Shadow passed in.
            BitmapShadow bShadow = new BitmapShadow();
            bShadow.Color = Shadow.Color;
            bShadow.Radius = Shadow.Radius;
            bShadow.Distance = Shadow.Distance;
            bShadow.Angle = Shadow.Angle;
            bShadow.Alpha = Shadow.Alpha;
            bShadow.Layers = Shadow.Layers;
            return bShadow;
        }

    }
}
