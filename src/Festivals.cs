/*
 * A serializable list of Festival items with an Enabled flag, plus static helpers that deep-copy a
 * list, load and save it as a binary file, and build one display string for a date.
 * GetFestivalsStr asks each Festival whether it falls on the date or how many days remain, and
 * joins the pieces with a separator the caller supplies.
 */
namespace WallPaperCalendar3
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.IO;

    [Serializable()]
    public class Festivals : List<Festival>
    {
        private bool _Enabled = true;
        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        /// <summary>
        /// Deep copy: sou is serialized into a memory buffer and deserialized into a new list
        /// assigned to des, so later edits to des leave sou's Festival objects alone.
        /// </summary>
        public static void CopyFrom(Festivals sou, ref Festivals des)
        {
            using (Stream s = new MemoryStream())
            {
                BinaryFormatter b = new BinaryFormatter();
                b.Serialize(s, sou);
                // Rewinding is required; without it Deserialize would start reading at the end of
                // what was just written.
                s.Position = 0;
                des = (Festivals)b.Deserialize(s);
                s.Close();
            }
        }

        #region 载入节日列表
        /// <summary>
        /// 载入节日文件
        /// </summary>
        /// <param name="FileName">节日文件</param>
        public static Festivals LoadFromFile(string FileName)
        {
            Festivals rs = null;
            // OpenOrCreate creates a missing file as empty, and deserializing an empty stream
            // throws, so a first run ends in the catch below.
            FileStream p = new FileStream(FileName, FileMode.OpenOrCreate);
            BinaryFormatter b = new BinaryFormatter();
            b.Binder = new ZensaTec.Data.DataBinder();
            try
            {
                rs = (Festivals)b.Deserialize(p);
            }
            catch
            {
                // Any read failure (an empty, unreadable or wrong-type file) returns null instead
                // of a list, so callers must handle null.
                rs = null;
            }
            p.Close();
            return rs;
        }
        /// <summary>
        /// 保存节日文件
        /// </summary>
        /// <param name="Data">节日列表</param>
        /// <param name="FileName">节日文件</param>
        public static void SaveToFile(Festivals Data, string FileName)
        {
            // FileMode.Create replaces any existing file, and the finally closes the stream even
            // if Serialize throws.
            FileStream p = new FileStream(FileName, FileMode.Create);
            try
            {
                BinaryFormatter b = new BinaryFormatter();
                b.Serialize(p, Data);
            }
            finally
            {
                p.Close();
            }
        }
        #endregion

        public static string GetFestivalsStr(Festivals List, DateTime Date, bool ShowCountdown, string ConnectionStr)
        {
            string rs = "";
            foreach (Festival i in List)
            {
                if (i.OnTime(Date))
                {
                    rs += i.Name + ConnectionStr;
                }
                else if (ShowCountdown)
                {
                    // Only a positive count adds a countdown entry, so a count of zero or less
                    // adds nothing for that festival.
                    int CountdownDays = i.GetCountdownDays(Date);
                    if (CountdownDays > 0)
                    {
                        rs += @"距[" + i.Name + "]还有" + CountdownDays.ToString() + "天" + ConnectionStr;
                    }
                }
            }
            // Every piece ends with ConnectionStr, so only the last separator is cut. For example,
            // names A and B with ";" build "A;B;", which becomes "A;B".
            if (rs.Length > 0 && rs.EndsWith(ConnectionStr, StringComparison.Ordinal))
            {
                rs = rs.Substring(0, rs.Length - ConnectionStr.Length);
            }
            return rs;
        }
    }


}
