/*
 * Static helpers that check for a newer program version and open web links. Each CheckUpdate
 * variant gets version data its own way: a downloaded binary list, a downloaded XML file, or XML
 * read straight from a URL. It takes the entry whose AppName equals Application.ProductName,
 * compares its VersionNum with the running version, and offers to open the download page. The one
 * static IsCheckUpdate flag stops a check of any variant from starting while another is running.
 * Network errors pass from the fetch methods up to the CheckUpdate methods, which report them only
 * when NeedMsg is true.
 */
namespace ZensaTec
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Net;
    using ZensaTec.Data;
    using System.Xml;

    public class ComFunction
    {

        /// <summary>
        /// Set when a check starts and cleared when it returns. While it is set, any further
        /// CheckUpdate call returns at once.
        /// </summary>
        private static bool IsCheckUpdate;

        /// <summary>
        /// Deletes any old copy and then copies the response into LocalFileName in 512-byte chunks
        /// until Read returns 0. On failure it closes the file and rethrows, so a call either
        /// returns true or throws.
        /// </summary>
        public static bool UpdateFile(string Url, string LocalFileName)
        {
            Boolean downloaded = false;

            if (File.Exists(LocalFileName)) File.Delete(LocalFileName);
            FileStream fs = new FileStream(LocalFileName, FileMode.Create);

            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url);
                long texLen = req.GetResponse().ContentLength;
                Stream st = req.GetResponse().GetResponseStream();
                byte[] buffer = new byte[512];

                int osize = 0;
                osize = st.Read(buffer, 0, 512);
                while (osize > 0)
                {
                    fs.Write(buffer, 0, osize); // 写入文件
                    osize = st.Read(buffer, 0, 512);
                }
                fs.Close();
                st.Close();
                downloaded = true;
            }
            catch
            {
                fs.Close();
                // 下载失败交给调用者（检查更新时提示失败），不当作没有新版本
                throw;
            }
            return downloaded;
        }

        /// <summary>
        /// 得到最新版本信息
        /// </summary>
        /// <returns></returns>
        public static VersionInfo GetNewVersionInfo()
        {
            VersionInfo newVersion = null;
            string RemoteUrl = @"http://updates.example/ZensaTec.sil.rar";
            string LocalFileName = Application.StartupPath + @"\ZensaTec.sil";

            if (UpdateFile(RemoteUrl, LocalFileName))
            {
                DataList list = new DataList();
                // The file is loaded into a DataList and viewed as an AppInfoList. The first entry
                // whose AppName matches supplies the version, so with duplicate names the earliest
                // wins; with no match the result is null.
                DataList.LoadFromFile(ref list, LocalFileName);
                AppInfoList appInfoList = list as AppInfoList;
                foreach (AppInfo i in appInfoList)
                {
                    if (i.AppName == Application.ProductName)
                    {
                        newVersion = i.NewVersion;
                        break;
                    }
                }
            }

            // The temporary file is removed whether or not a match was found, as long as nothing
            // before this line threw.
            if (File.Exists(LocalFileName)) File.Delete(LocalFileName);
            return newVersion;
        }

        /// <summary>
        /// 通过XML下载，得到最新版本信息
        /// </summary>
        /// <returns></returns>
        public static VersionInfo GetNewVersionInfoByXml()
        {
            VersionInfo newVersion = null;
            string RemoteUrl = @"http://updates.example/AppInfoList.xml";
            string LocalFileName = Application.StartupPath + @"\AppInfoList.xml";

            if (UpdateFile(RemoteUrl, LocalFileName))
            {
                // Same lookup as GetNewVersionInfo, but the downloaded file is parsed as XML.
                AppInfoList Xml = AppInfoList.LoadFromXmlFile(LocalFileName);
                foreach (AppInfo i in Xml)
                {
                    if (i.AppName == Application.ProductName)
                    {
                        newVersion = i.NewVersion;
                        break;
                    }
                }
            }

            if (File.Exists(LocalFileName)) File.Delete(LocalFileName);
            return newVersion;
        }

        /// <summary>
        /// 通过XML Url，得到最新版本信息
        /// </summary>
        /// <returns></returns>
        public static VersionInfo GetNewVersionInfoByXmlUrl()
        {
            VersionInfo newVersion = null;
            string RemoteUrl = @"http://updates.example/AppInfoList.xml";
            // The list is read straight from the URL, so no temporary file is written or deleted.
            AppInfoList Xml = AppInfoList.LoadFromXmlUrl(RemoteUrl);

            foreach (AppInfo i in Xml)
            {
                if (i.AppName == Application.ProductName)
                {
                    newVersion = i.NewVersion;
                    break;
                }
            }
            return newVersion;
        }

        public static void OpenLink(string Url)
        {
            // 只打开网址：更新文件来自网络，其它内容（程序、文件）不启动
            Uri u;
            // Only absolute http or https addresses reach Process.Start. A relative path, a file
            // URI or an unparsable string is ignored without any message.
            if (Uri.TryCreate(Url, UriKind.Absolute, out u) && (u.Scheme == Uri.UriSchemeHttp || u.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(u.AbsoluteUri);
            }
        }
        /// <summary>
        /// 检查更新
        /// </summary>
        /// <param name="NeedMsg">需要更新提示</param>
        public static void CheckUpdate(bool NeedMsg)
        {
            // Guard against overlapping checks: a call made while a check is running returns with
            // no message, even when NeedMsg is true.
            if (IsCheckUpdate) return;
            IsCheckUpdate = true;

            bool HaveNew = false;
            VersionInfo vi=null;

            try
            {
                vi = GetNewVersionInfo();
            }
            catch
            {
                if (NeedMsg)
                {
                    MessageBox.Show("检查更新失败！请检查网络是否正常。\r\n若无法解决，请参考作者博客http://blog.example/");
                }
                IsCheckUpdate = false;
                return;
            }
            if (vi != null)
            {
                // System.Version compares part by part, so 3.2.10 is greater than 3.2.9. Each
                // string needs two to four numeric parts to parse.
                Version CurVer = new Version(Application.ProductVersion);
                Version NewVer = new Version( vi.VersionNum );

                if (NewVer > CurVer)
                {
                    HaveNew = true;

                    string Msg = "最新版本：" + vi.VersionName + "\r\n版 本 号：" + vi.VersionNum + "\r\n发布时间：" + vi.PublishedTime.ToShortDateString() + "\r\n更新内容：" + vi.Remark;
                    Msg += "\r\n是否立即到作者博客下载？";
                    // Declining leaves HaveNew true, so no "already latest" message follows.
                    if (MessageBox.Show(Msg, Application.ProductName + "有更新！", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        OpenLink(vi.BlogUrl);
                    }
                }
            }

            // Also reached when no entry matched (vi is null) or the remote version is not newer.
            // With NeedMsg set, both cases show the "already latest" message.
            if (!HaveNew)
            {
                if (NeedMsg)
                {
                    MessageBox.Show("当前版本已经是最新！");
                }
            }
            IsCheckUpdate = false;
        }

        /// <summary>
        /// Same flow as CheckUpdate, but the version comes from the downloaded XML file.
        /// </summary>
        public static void CheckUpdateByXml(bool NeedMsg)
        {
            if (IsCheckUpdate) return;
            IsCheckUpdate = true;

            bool HaveNew = false;
            VersionInfo vi = null;

            try
            {
                vi = GetNewVersionInfoByXml();
            }
            catch
            {
                if (NeedMsg)
                {
                    MessageBox.Show("检查更新失败！请检查网络是否正常。\r\n若无法解决，请参考作者博客http://blog.example/");
                }
                IsCheckUpdate = false;
                return;
            }
            if (vi != null)
            {
                Version CurVer = new Version(Application.ProductVersion);
                Version NewVer = new Version(vi.VersionNum);

                if (NewVer > CurVer)
                {
                    HaveNew = true;

                    string Msg = "最新版本：" + vi.VersionName + "\r\n版 本 号：" + vi.VersionNum + "\r\n发布时间：" + vi.PublishedTime.ToShortDateString() + "\r\n更新内容：" + vi.Remark;
                    Msg += "\r\n是否立即到作者博客下载？";
                    if (MessageBox.Show(Msg, Application.ProductName + "有更新！", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        OpenLink(vi.BlogUrl);
                    }
                }
            }

            if (!HaveNew)
            {
                if (NeedMsg)
                {
                    MessageBox.Show("当前版本已经是最新！");
                }
            }
            IsCheckUpdate = false;
        }

        /// <summary>
        /// Same flow again, with the XML read directly from the URL.
        /// </summary>
        public static void CheckUpdateByXmlUrl(bool NeedMsg)
        {
            if (IsCheckUpdate) return;
            IsCheckUpdate = true;

            bool HaveNew = false;
            VersionInfo vi = null;

            try
            {
                vi = GetNewVersionInfoByXmlUrl();
            }
            catch
            {
                if (NeedMsg)
                {
                    MessageBox.Show("检查更新失败！请检查网络是否正常。\r\n若无法解决，请参考作者博客http://blog.example/");
                }
                IsCheckUpdate = false;
                return;
            }
            if (vi != null)
            {
                Version CurVer = new Version(Application.ProductVersion);
                Version NewVer = new Version(vi.VersionNum);

                if (NewVer > CurVer)
                {
                    HaveNew = true;

                    string Msg = "最新版本：" + vi.VersionName + "\r\n版 本 号：" + vi.VersionNum + "\r\n发布时间：" + vi.PublishedTime.ToShortDateString() + "\r\n更新内容：" + vi.Remark;
                    Msg += "\r\n是否立即到作者博客下载？";
                    if (MessageBox.Show(Msg, Application.ProductName + "有更新！", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        OpenLink(vi.BlogUrl);
                    }
                }
            }

            if (!HaveNew)
            {
                if (NeedMsg)
                {
                    MessageBox.Show("当前版本已经是最新！");
                }
            }
            IsCheckUpdate = false;
        }
    }
}
