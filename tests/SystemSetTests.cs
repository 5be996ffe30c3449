using System.IO;
using Microsoft.Win32;
using Xunit;

namespace WallPaperCalendar3.Tests
{
    public class SystemSetTests
    {
        static object RunValue()
        {
            // The program names the value after its product, 壁纸月历 (see UpdateTests).
            return Registry.CurrentUser.CreateSubKey(ComVar.RunRegPath).GetValue("壁纸月历");
        }

        [Fact]
        public void AutoRunPutsProgramInRunKeyAndTakesItOut()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cfg");

            // AutoRun is on for a new configuration: the start writes the Run value.
            ComFun.LoadConfig(file);
            Assert.Equal("\"" + System.Windows.Forms.Application.ExecutablePath + "\"", RunValue());

            // Turned off, as ucSystemSet does it.
            ComVar.CurUserPrograms.Preferences.AutoRun = false;
            ComFun.SetAutoRun(false);
            Assert.Null(RunValue());

            // A start with AutoRun off takes out a value found there.
            ComFun.SaveConfig(file);
            ComFun.SetAutoRun(true);
            ComFun.LoadConfig(file);
            Assert.Null(RunValue());
        }
    }
}
