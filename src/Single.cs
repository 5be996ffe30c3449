/*
 * Entry point that uses the Visual Basic application framework to keep a single instance. The
 * first launch creates and runs the WPF App inside OnStartup. A later launch is routed to the
 * running instance, which activates CurApp instead of opening a second copy.
 */
namespace WallPaperCalendar3
{
    using System;
    using System.Drawing.Imaging;
    using System.Windows;

    using ZensaTec;
    using System.Windows.Controls;
    using System.Windows.Forms;

    public class Single : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
    {
        public Single()
        {
            this.IsSingleInstance = true;
        }

        [STAThread]
        public static void Main(string[] args)
        {
            new Single().Run(args);
        }

        private App CurApp;
        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs eventArgs)
        {
            CurApp = new App();
            CurApp.Run();
            // Run blocks until the App exits. Returning false then stops the framework from
            // starting its own message loop.
            return false;
        }

        protected override void OnStartupNextInstance(Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs eventArgs)
        {
            base.OnStartupNextInstance(eventArgs);
            CurApp.Activate();
        }
    }
}
