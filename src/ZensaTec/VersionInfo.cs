/*
 * Describes one published version and maps it to XML attributes: name, version number, publish
 * time, notes and link. WriteXml writes only attributes and leaves opening and closing the element
 * to the caller. ReadXml reads the same attributes from the current element and then skips past
 * it, so the reader stops at the next sibling.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace ZensaTec
{
    /// <summary>
    /// 版本信息
    /// </summary>
    [Serializable]
    public class VersionInfo : ZensaTec.Data.Data, System.Xml.Serialization.IXmlSerializable
    {
        string _VersionName;
        string _VersionNum;
        DateTime _PublishedTime;
        string _Remark;
        string _BlogUrl;

        /// <summary>
        /// 版本名称
        /// </summary>
        public string VersionName
        {
            get { return _VersionName; }
            set { _VersionName = value; }
        }
        /// <summary>
        /// 版本号（System.Version 的格式，如 3.0.0.0）
        /// </summary>
        public string VersionNum
        {
            get { return _VersionNum; }
            set { _VersionNum = value; }
        }
        /// <summary>
        /// 发布时间
        /// </summary>
        public DateTime PublishedTime
        {
            get { return _PublishedTime; }
            set { _PublishedTime = value; }
        }
        /// <summary>
        /// 更新内容
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }
        /// <summary>
        /// 下载地址（作者博客）
        /// </summary>
        public string BlogUrl
        {
            get { return _BlogUrl; }
            set { _BlogUrl = value; }
        }

        #region IXmlSerializable 成员

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// 读入 VersionInfo 元素的属性，并把读取位置移到该元素之后
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // The indexer returns null for a missing attribute, so an absent string attribute
            // becomes a null field.
            this._VersionName = reader["VersionName"];
            this._VersionNum = reader["VersionNum"];
            // 与 AppInfo 相同，以 DateTime.ToBinary 保存
            this._PublishedTime = DateTime.FromBinary(long.Parse(reader["PublishedTime"]));
            this._Remark = reader["Remark"];
            this._BlogUrl = reader["BlogUrl"];
            // Skip moves past the whole element, including any children. This lets AppInfoList's
            // read loop land on the next AppInfo.
            reader.Skip();
        }

        /// <summary>
        /// 只写内容（属性），VersionInfo 元素由 AppInfo.WriteXml 写
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("VersionName", _VersionName);
            writer.WriteAttributeString("VersionNum", _VersionNum);
            // Written as the decimal string of ToBinary to match the long.Parse in ReadXml. A
            // Local time gives a negative number here, and it still round-trips.
            writer.WriteAttributeString("PublishedTime", this._PublishedTime.ToBinary().ToString());
            writer.WriteAttributeString("Remark", _Remark);
            writer.WriteAttributeString("BlogUrl", _BlogUrl);
        }

        #endregion
    }
}
