/*
 * Keeps each user's program table in one dictionary keyed by user name, plus one shared set of
 * system festivals, and saves and loads the whole group with BinaryFormatter. Saving goes through
 * GetObjectData, which writes the festivals and a key/value array. Loading goes through the
 * serialization constructor, which rebuilds the dictionary from that array. GetFestivals merges
 * the current user's enabled festivals with the enabled system ones for a given date.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace WallPaperCalendar3
{
    /// <summary>
    /// 用户组节目表
    /// </summary>
    [Serializable()]
    public class ProgramsGroup : Dictionary<string, Programs>
    {
        /// <summary>
        /// 系统公共节日，不可更改，ProgramsGroup只能有一份，但会被复制到不同用户组中。使用继承类不能实现。
        /// 不能在以下这句后面直接加一个花括号。
        /// </summary>
        public FestivalsGroup SysFextivals { get => _SysFextivals; set => _SysFextivals = value; }
        private FestivalsGroup _SysFextivals = new FestivalsGroup();

        public ProgramsGroup() : base()
        {

        }

        /// <summary>
        /// This constructor does not chain to the base serialization constructor, so it starts from
        /// an empty Dictionary. Entries the base class wrote are ignored, and the dictionary is
        /// refilled only from the "Values" array.
        /// </summary>
        public ProgramsGroup(SerializationInfo si, StreamingContext context)
        {
            // 为了解决字典对象不能直接序列化的问题
            _SysFextivals = si.GetValue("SysFextivals", typeof(FestivalsGroup)) as FestivalsGroup;
            if (_SysFextivals == null)
            {
                _SysFextivals = new FestivalsGroup();
            }
            KeyValuePair<string, Programs>[] Data = si.GetValue("Values", typeof(KeyValuePair<string, Programs>[])) as KeyValuePair<string, Programs>[];
            // A stream without the array leaves the group empty. Keys written by GetObjectData
            // come from a dictionary, so they are unique.
            if (Data!=null)
            {
                foreach (var it in Data)
                {
                    Add(it.Key, it.Value);
                }
            }
            
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static ProgramsGroup LoadFromFile(string FileName)
        {
            ProgramsGroup tProgramsGroup = null;

            // OpenOrCreate creates a missing file empty. Deserializing an empty stream throws, and
            // the catch then makes the method return null, so callers must handle a null group.
            FileStream fs = new FileStream(FileName, FileMode.OpenOrCreate);

            BinaryFormatter binFormat = new BinaryFormatter();
            binFormat.Binder = new ZensaTec.Data.DataBinder();

            try
            {
                tProgramsGroup = (ProgramsGroup)binFormat.Deserialize(fs);
            }
            catch
            {
                tProgramsGroup = null;
            }
            finally
            {
                fs.Close();
            }
            return tProgramsGroup;
        }
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="FileName"></param>
        public static void SaveToFile(ProgramsGroup Data, string FileName)
        {
            FileStream fs = new FileStream(FileName, FileMode.Create);
            try
            {
                BinaryFormatter binFormat = new BinaryFormatter(); //创建二进制序列化器   
                binFormat.Serialize(fs, Data);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// 取得当前用户的节目表
        /// </summary>
        /// <returns></returns>
        public Programs GetCurUserPrograms()
        {
            // On the first request an empty table is created and stored, so the result is always a
            // live entry of this dictionary and is saved with the group.
            if (!ContainsKey(ComVar.CurUserName))
            {
                Programs it = new Programs();
                Add(ComVar.CurUserName, it);
            }
            return this[ComVar.CurUserName];
        }
        /// <summary>
        /// 序列化，比如转换为XML。
        /// Dictionary类实现了ISerializable接口（且有 [Serializable()]的特性），所以理论上会自动序列化，实际上里面的key和value变成小括号了，值是空的，这就不是真正的序列化。
        /// 因为Dictionary类下面有些成员是用 NonSerializedAttribute修饰，不能稳定的序列化。
        /// 因为内部字段是垃圾值，Dictionary就自动序列化得很怪异。
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Both the base entries and the "Values" array are written, but the serialization
            // constructor reads back only the array and "SysFextivals".
            base.GetObjectData(info, context);
            info.AddValue("SysFextivals", _SysFextivals);

            // 为了解决字典对象不能直接序列化的问题
            KeyValuePair<string, Programs>[] Data = this.ToArray();
            info.AddValue("Values", Data);
        }

        /// <summary>
        /// 返回指定日期的节日列表。包括系统节日和当前用户的节目。组合节目下的节日列表这里返回.
        /// </summary>
        /// <param name="Date"></param>
        /// <returns></returns>
        public Festivals GetFestivals(DateTime Date)
        {
            // User festivals come from ComVar.CurUserPrograms rather than from this dictionary,
            // and they are listed before the system ones.
            Festivals tFestivals = new Festivals();
            // 用户节目
            foreach (var it in ComVar.CurUserPrograms.UserFestivals)
            {
                if (it.Value.Enabled)
                {
                    // A user item is kept when it falls on Date or its countdown is 0 or more, so
                    // upcoming items show before their day. An item with a countdown of -1 or
                    // lower that is not on Date is left out.
                    foreach (var it1 in it.Value)
                    {
                        // 不放入还没开始的条目
                        if (it1.OnTime(Date) || it1.GetCountdownDays(Date) > -1)
                        {
                            tFestivals.Add(it1);
                        }
                    }
                }
            }
            // 系统节目
            foreach (var it in _SysFextivals)
            {
                if (it.Value.Enabled)
                {
                    foreach (var it1 in it.Value)
                    {
                        // System items get no countdown check and appear only on their own date.
                        if (it1.OnTime(Date))
                        {
                            tFestivals.Add(it1);
                        }
                    }
                }
            }
            return tFestivals;
        }
    }
}
