using System;

namespace ZensaTec
{
    // PLACEHOLDER (issue 6 replaces it)
    public class VersionInfo
    {
        public string VersionName;
        public string VersionNum;
        public DateTime PublishedTime;
        public string Remark;
        public string BlogUrl;
        public void ReadXml(System.Xml.XmlReader reader) { }
        public void WriteXml(System.Xml.XmlWriter writer) { }
    }
}
