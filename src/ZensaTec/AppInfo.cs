/*
 * Holds an application's identity fields and, as list items, its VersionInfo entries, with
 * NewVersion returning the last entry. XML serialization writes the fields as attributes and each
 * entry as a VersionInfo child element whose content VersionInfo's own ReadXml and WriteXml
 * handle.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace ZensaTec
{
    /// <summary>
    /// 程序信息
    /// </summary>
    [Serializable]
    public class AppInfo : ZensaTec.Data.DataList, System.Xml.Serialization.IXmlSerializable
    {
        string _AppGuid;
        string _AppName;
        string _Remark;
        DateTime _PublishedTime;

        /// <summary>
        /// Each new instance gets a fresh GUID string and the current local time; ReadXml
        /// overwrites both with stored values.
        /// </summary>
        public AppInfo()
        {
            this._AppGuid = System.Guid.NewGuid().ToString();
            this._PublishedTime = DateTime.Now;
        }

        /// <summary>
        /// 程序唯一号
        /// </summary>
        public string AppGuid
        {
            get { return _AppGuid; }
            set { _AppGuid = value; }
        }
        /// <summary>
        /// 程序名称
        /// </summary>
        public string AppName
        {
            get { return _AppName; }
            set { _AppName = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _Remark; }
            set { _Remark = value; }
        }

        public DateTime PublishedTime
        {
            get { return _PublishedTime; }
            set { _PublishedTime = value; }
        }


        /// <summary>
        /// 最新版本
        /// </summary>
        public VersionInfo NewVersion
        {
            // Returns the last item, or null when the list is empty or that item is not a
            // VersionInfo.
            get
            {
                VersionInfo vi = null;
                int index = this.Count - 1;
                if (index > -1)
                {
                    vi = this[index] as VersionInfo;
                }
                return vi;
            }
        }


        #region IXmlSerializable 成员

        /// <summary>
        /// Returns null, the usual result for IXmlSerializable implementations.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            // Nothing is read unless the reader is on an AppInfo element; MoveToContent first
            // skips whitespace and similar nodes.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "AppInfo")
            {
                this._AppGuid = reader["AppGuid"];
                this._AppName = reader["AppName"];
                this._Remark = reader["Remark"];
                // Stored as the ToBinary value written by WriteXml, which round-trips the DateTime
                // kind; a missing attribute makes long.Parse throw.
                this._PublishedTime = DateTime.FromBinary(long.Parse(reader["PublishedTime"]));
                if (reader.ReadToDescendant("VersionInfo"))
                {
                    // Each VersionInfo.ReadXml call has to move the reader past its element,
                    // otherwise this loop does not advance.
                    while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "VersionInfo")
                    {
                        VersionInfo vi = new VersionInfo();
                        vi.ReadXml(reader);
                        this.Add(vi);
                    }
                }
                // Advances past the node the reader is left on so the caller continues after this
                // element.
                reader.Read();
            }
        }

        /// <summary>
        /// Writes only attributes and child elements; the enclosing AppInfo element is written by
        /// the caller, as IXmlSerializable expects.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("AppGuid", _AppGuid);
            writer.WriteAttributeString("AppName", _AppName);
            writer.WriteAttributeString("Remark", _Remark);
            writer.WriteAttributeString("PublishedTime", this._PublishedTime.ToBinary().ToString());

            // foreach casts each item to VersionInfo, so an item of another type throws
            // InvalidCastException here.
            foreach (VersionInfo vi in this)
            {
                writer.WriteStartElement("VersionInfo");
                vi.WriteXml(writer);
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
