namespace ZensaTec
{
    // PLACEHOLDER (issue 6 replaces it)
    public class AppInfoList : ZensaTec.Data.DataList
    {
        public static AppInfoList LoadFromXmlFile(string FileName) { return new AppInfoList(); }
        public static AppInfoList LoadFromXmlUrl(string Url) { return new AppInfoList(); }
    }
}
