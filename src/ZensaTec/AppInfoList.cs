/*
 * Reads and writes the program list as XML, from a local file or from a URL, through XmlSerializer
 * and this type's IXmlSerializable members. ReadXml loops over the AppInfo children and lets each
 * AppInfo consume its own element. WriteXml writes one AppInfo element per item while the
 * serializer writes the outer list element.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace ZensaTec
{
    /// <summary>
    /// 程序信息列表（AppInfoList.xml：AppInfoList 元素下的 AppInfo 元素）
    /// </summary>
    [Serializable]
    public class AppInfoList : ZensaTec.Data.DataList, System.Xml.Serialization.IXmlSerializable
    {
        /// <summary>
        /// 从XML文件读入
        /// </summary>
        public static AppInfoList LoadFromXmlFile(string FileName)
        {
            // FileMode.Open throws if the file is missing. The using block closes the stream even
            // when deserialization throws.
            using (FileStream fs = new FileStream(FileName, FileMode.Open))
            {
                return (AppInfoList)new XmlSerializer(typeof(AppInfoList)).Deserialize(fs);
            }
        }

        /// <summary>
        /// 从网址读入；无法下载或读取时抛出异常
        /// </summary>
        public static AppInfoList LoadFromXmlUrl(string Url)
        {
            // Network and HTTP errors come out of GetResponse as exceptions. Disposing the
            // response also closes its stream.
            using (WebResponse res = WebRequest.Create(Url).GetResponse())
            {
                return (AppInfoList)new XmlSerializer(typeof(AppInfoList)).Deserialize(res.GetResponseStream());
            }
        }

        #region IXmlSerializable 成员

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Content that is not an AppInfoList element adds nothing and leaves the list empty.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "AppInfoList")
            {
                // ReadToDescendant returns false for an empty list or one with no AppInfo child,
                // and the loop is skipped.
                if (reader.ReadToDescendant("AppInfo"))
                {
                    // AppInfo.ReadXml 把读取位置移到它的元素之后
                    while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "AppInfo")
                    {
                        AppInfo ai = new AppInfo();
                        ai.ReadXml(reader);
                        this.Add(ai);
                    }
                }
                // Consumes the list's end tag, or the self-closing element itself, so the reader
                // ends just past the list.
                reader.Read();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // AppInfoList 元素由 XmlSerializer 写，AppInfo 元素在这里写
            foreach (AppInfo ai in this)
            {
                writer.WriteStartElement("AppInfo");
                ai.WriteXml(writer);
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
