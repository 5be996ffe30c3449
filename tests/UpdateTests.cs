using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Xunit;
using ZensaTec;

namespace WallPaperCalendar3.Tests
{
    /// <summary>
    /// The update check against stubs/update_server.py, used as the proxy for
    /// http://updates.example/. Under the xunit runner the program's own Application.ProductName
    /// falls back to its calling assembly, 壁纸月历, so the served lists name the product by that.
    /// No list holds a version above 3.0.0.0: a newer one would open a message box.
    /// </summary>
    public class UpdateTests : IDisposable
    {
        readonly string _File = Path.GetTempFileName();
        readonly Process _Server;
        readonly IWebProxy _OldProxy = WebRequest.DefaultWebProxy;

        public UpdateTests()
        {
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/update_server.py");
            ProcessStartInfo psi = new ProcessStartInfo("python3", "\"" + script + "\" 0 \"" + _File + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            _Server = Process.Start(psi);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + _Server.StandardOutput.ReadLine());
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = _OldProxy;
            _Server.Kill();
            File.Delete(_File);
        }

        void Serve(string Name, params string[] Versions)
        {
            AppInfo app = new AppInfo();
            app.AppName = Name;
            foreach (string v in Versions)
            {
                VersionInfo vi = new VersionInfo();
                vi.VersionNum = v;
                vi.VersionName = "版本" + v;
                vi.PublishedTime = new DateTime(2020, 5, 1, 8, 0, 0, DateTimeKind.Local);
                vi.BlogUrl = "http://blog.example/";
                app.Add(vi);
            }
            AppInfo other = new AppInfo();
            other.AppName = "其他程序";
            AppInfoList list = new AppInfoList();
            list.Add(other);
            list.Add(app);
            AppInfoList.SaveToXml(list, _File);
        }

        [Fact]
        public void CheckFindsThisProductsNewestServedVersionAndNoneForOthers()
        {
            Serve("壁纸月历", "2.0.0.0", "2.5.0.0");
            VersionInfo vi = ComFunction.GetNewVersionInfoByXmlUrl();
            Assert.Equal("2.5.0.0", vi.VersionNum);
            Assert.Equal("版本2.5.0.0", vi.VersionName);
            Assert.Equal(new DateTime(2020, 5, 1, 8, 0, 0, DateTimeKind.Local), vi.PublishedTime);
            Assert.Equal("http://blog.example/", vi.BlogUrl);

            Serve("另一个程序", "9.0.0.0");
            Assert.Null(ComFunction.GetNewVersionInfoByXmlUrl());

            // 下载失败（服务器没有二进制列表）是检查失败，不是没有新版本
            Assert.ThrowsAny<WebException>(() => ComFunction.GetNewVersionInfo());
        }

        [Fact]
        public void QuietCheckOfCurrentVersionComparesWithProductVersion()
        {
            // 3.0.0.0 is not newer: no message. The comparison parses Application.ProductVersion,
            // outside the check's try, so a version System.Version can't read would throw here.
            Serve("壁纸月历", "3.0.0.0");
            ComFunction.CheckUpdateByXmlUrl(false);
        }
    }
}
