/*
 * Tests the binary save and load helpers of DataList and Data on a one-program update list, and
 * checks that Dispose empties lists at every level. NewList builds the smallest nesting: a list
 * holding one AppInfo, which holds one VersionInfo.
 */
using System.Text;
using Xunit;
using ZensaTec;
using ZensaTec.Data;

namespace WallPaperCalendar3.Tests
{
    /// <summary>
    /// 二进制的更新列表（ZensaTec.sil：AppInfoList → AppInfo → VersionInfo）的保存、读入和释放
    /// </summary>
    public class DataTests
    {
        static AppInfoList NewList(out AppInfo App)
        {
            App = new AppInfo();
            App.AppName = "壁纸月历";
            App.Add(new VersionInfo { VersionNum = "3.1.0.0" });
            AppInfoList list = new AppInfoList();
            list.Add(App);
            return list;
        }

        [Fact]
        public void SavedBytesLoadBackWhateverTheArraySizeAndForeignTypesAreRefused()
        {
            AppInfo app;
            // A one-byte array shows that SaveToByte replaces the array through ref, so it need
            // not be sized in advance.
            byte[] bytes = new byte[1];
            DataList.SaveToByte(NewList(out app), ref bytes);
            DataList loaded = new DataList();
            // Loading into a plain DataList yields an AppInfoList, so the saved object's own type
            // is restored.
            DataList.LoadFromByte(ref loaded, bytes);
            Assert.Equal("3.1.0.0", ((AppInfo)Assert.IsType<AppInfoList>(loaded)[0]).NewVersion.VersionNum);

            Data.SaveToByte(app.NewVersion, ref bytes);
            Data one = null;
            Data.LoadFromByte(ref one, bytes);
            Assert.Equal("3.1.0.0", Assert.IsType<VersionInfo>(one).VersionNum);

            // 程序之外的类型不读入，原来的对象不变
            DataList other = new DataList();
            other.Add(new StringBuilder("别的"));
            DataList.SaveToByte(other, ref bytes);
            DataList.LoadFromByte(ref loaded, bytes);
            Assert.IsType<AppInfoList>(loaded);
        }

        [Fact]
        public void DisposingAListDisposesAndRemovesNestedLists()
        {
            AppInfo app;
            AppInfoList list = NewList(out app);
            list.Dispose();
            Assert.Empty(list);
            Assert.Empty(app);

            // Mixes a nested DataList and a plain Data in a DataListEx to cover both kinds of
            // element when disposing.
            DataListEx ex = new DataListEx { new DataList(), new Data() };
            ex.Dispose();
            Assert.Empty(ex);
        }
    }
}
