/*
 * Serializable dictionary that maps string keys to Festivals objects. For serialization, its
 * entries are written as one KeyValuePair array under the name "Values". The serialization
 * constructor reads that array back and adds the pairs one by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace WallPaperCalendar3
{
    /// <summary>
    /// 节日集合类型
    /// </summary>
    [Serializable]
    public class FestivalsGroup : Dictionary<string, Festivals>
    {
        #region 构造函数

        public FestivalsGroup()
            : base()
        {
        }

        /// <summary>
        /// Rebuilds the group from the "Values" array. If the stored value is null, the group stays
        /// empty. A repeated key makes Add throw ArgumentException.
        /// </summary>
        public FestivalsGroup(SerializationInfo si, StreamingContext context) :
            base()
        {
            // Add the collection values
            KeyValuePair<string, Festivals>[] output =
                si.GetValue("Values", typeof(KeyValuePair<string, Festivals>[])) as KeyValuePair<string, Festivals>[];
            if (output != null)
            {
                foreach (KeyValuePair<string, Festivals> kvp in output)
                {
                    Add(kvp.Key, kvp.Value);
                }
            }
        }

        #endregion

        #region 序列化实现   GetObjectData(SerializationInfo info, StreamingContext context)
        public override void GetObjectData(
                SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The array is what gets stored, so the constructor above must read the same name and
            // element type.
            KeyValuePair<string, Festivals>[] output =
                                    this.ToArray<KeyValuePair<string, Festivals>>();
            info.AddValue("Values", output);
        }
        #endregion
    }


}
