/*
 * Checks the configuration round trip. Loading a path that does not exist gives an empty program
 * list for the current user, the same object found in AllUserPrograms under CurUserName. A program
 * that is added, saved and loaded again keeps its ID, name, calendar type and location.
 */
using System.IO;
using Xunit;

namespace WallPaperCalendar3.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void LoadWithoutFileGivesEmptyListAndSavedSchemeComesBack()
        {
            // A random name in the temp folder, so the file does not exist before the first
            // LoadConfig.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cfg");

            ComFun.LoadConfig(file);
            Assert.Empty(ComVar.CurUserPrograms);
            Assert.Same(ComVar.CurUserPrograms, ComVar.AllUserPrograms[ComVar.CurUserName]);

            Program pro = ComFun.GetSystemPrograms()[0];
            pro.ProgramInfo.Name = "我的方案";
            pro.Calendar.Location = new System.Drawing.Point(12, 34);
            ComVar.CurUserPrograms.Add(pro);
            ComFun.SaveConfig(file);

            ComFun.LoadConfig(file);
            Program loaded = Assert.Single(ComVar.CurUserPrograms);
            Assert.Equal(pro.ID, loaded.ID);
            Assert.Equal("我的方案", loaded.ProgramInfo.Name);
            Assert.IsType<ClassicCalendar>(loaded.Calendar);
            Assert.Equal(new System.Drawing.Point(12, 34), loaded.Calendar.Location);
        }
    }
}
