/*
 * Runs the WPF application. On startup it loads the configuration from
 * ComVar.NewMonthCanderFileName before it creates and shows frmManage, and on exit it saves to the
 * same file. Activate brings that window back, even when it is minimized.
 */
using System;
using System.Windows;

namespace WallPaperCalendar3
{
    /// <summary>
    /// WPF程序：启动时读入配置并显示管理窗口，退出时保存配置
    /// </summary>
    public class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The configuration is loaded before frmManage is built because window parts such as
            // ucSystemSet read ComVar.CurUserPrograms when they are constructed.
            ComFun.LoadConfig(ComVar.NewMonthCanderFileName);
            this.MainWindow = new frmManage();
            this.MainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            ComFun.SaveConfig(ComVar.NewMonthCanderFileName);
            base.OnExit(e);
        }

        /// <summary>
        /// 再次启动时把管理窗口带到前面
        /// </summary>
        public void Activate()
        {
            // Dispatcher.Invoke runs the restore on the UI thread and waits for it to finish, so
            // Activate may be called from another thread.
            this.Dispatcher.Invoke(new Action(delegate()
            {
                if (this.MainWindow.WindowState == WindowState.Minimized)
                {
                    this.MainWindow.WindowState = WindowState.Normal;
                }
                this.MainWindow.Show();
                this.MainWindow.Activate();
            }));
        }
    }
}
