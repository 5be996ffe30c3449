/*
 * Provides deep copy and persistence for the program's data objects. A base object class and three
 * list classes each repeat the same static set of helpers. CopyFrom round-trips an object through
 * an in-memory BinaryFormatter, the SaveTo methods write to a stream, file, byte array or XML
 * file, and the LoadFrom methods read the object back. Binary loads from a file or byte array go
 * through LoadFromStream, which installs DataBinder so that only allow-listed types are
 * materialized. Any deserialization error there is swallowed, and the caller's ref variable keeps
 * the value it had. Clone delegates to CopyFrom, and Dispose(true) in the list classes disposes
 * and removes their elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

namespace ZensaTec.Data
{
    /// <summary>
    /// 读入二进制数据时只认本程序的类型及其数据所用的系统类型；文件可能来自程序之外，其它类型一律拒绝
    /// </summary>
    public class DataBinder : SerializationBinder
    {
        /// <summary>
        /// Non-generic system types are matched exactly. Generic ones are listed as open
        /// definitions (List&lt;&gt;, Dictionary&lt;,&gt;, KeyValuePair&lt;,&gt;) and matched by
        /// definition, and their type arguments are checked separately. The comparer entry is the
        /// generic definition of the runtime type of string's default equality comparer; it is
        /// needed because a serialized Dictionary carries its comparer.
        /// </summary>
        static readonly Type[] SystemTypes = { typeof(string), typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>),
            EqualityComparer<string>.Default.GetType().GetGenericTypeDefinition(), typeof(System.Drawing.Font),
            typeof(System.Drawing.FontStyle), typeof(System.Drawing.GraphicsUnit), typeof(System.Drawing.Color),
            typeof(System.Drawing.Bitmap), typeof(System.Drawing.Point), typeof(System.Drawing.Size),
            typeof(System.Windows.Forms.AnchorStyles), typeof(System.Windows.Point), typeof(System.Windows.Size) };

        /// <summary>
        /// The formatter calls this for each type name it meets in the stream. The name is resolved
        /// first and then checked, so a stream naming an unlisted type fails before an instance of
        /// that type is built.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The assembly-qualified name is rebuilt from the two parts. Because throwOnError is
            // true, an unresolvable name throws here instead of returning null, so IsAllowed never
            // receives null.
            Type t = Type.GetType(typeName + ", " + assemblyName, System.Reflection.Assembly.Load, null, true);
            if (!IsAllowed(t))
            {
                // This propagates out of Deserialize. LoadFromStream catches it, so the whole load
                // is abandoned and the target variable stays as it was.
                throw new SerializationException("不能读入的类型：" + t.FullName);
            }
            return t;
        }

        /// <summary>
        /// The check recurses. Arrays are judged by their element type. Primitives and types from
        /// this assembly pass. A non-generic type must be in SystemTypes, and a closed generic
        /// needs its definition listed and every argument allowed. Example:
        /// Dictionary&lt;string,int[]&gt; has the listed definition Dictionary&lt;,&gt;, the listed
        /// string, and int[] whose element int is primitive, so it passes. List&lt;Uri&gt; fails
        /// because Uri is not listed.
        /// </summary>
        static bool IsAllowed(Type t)
        {
            // Jagged arrays such as int[][] unwrap one level per call until a non-array element
            // type is reached.
            if (t.IsArray)
            {
                return IsAllowed(t.GetElementType());
            }
            if (t.IsPrimitive || t.Assembly == typeof(DataBinder).Assembly)
            {
                return true;
            }
            if (!t.IsGenericType)
            {
                return Array.IndexOf(SystemTypes, t) >= 0;
            }
            return Array.IndexOf(SystemTypes, t.GetGenericTypeDefinition()) >= 0 && Array.TrueForAll(t.GetGenericArguments(), IsAllowed);
        }
    }

    /// <summary>
    /// This is the base serializable data object. Subclasses inherit the static helpers, which act
    /// on the runtime type. The Serializable attribute is not inherited, so each subclass needs its
    /// own, or binary saves and Clone throw SerializationException.
    /// </summary>
    [Serializable()]
    public class Data : ITornerenData, IDisposable, ICloneable
    {
        /// <summary>
        /// This is set after the first Dispose(bool) call. The method checks it, so a repeated
        /// Dispose does no further work.
        /// </summary>
        protected bool Disposed;

        /// <summary>
        /// This runs only if Dispose was never called, because Dispose suppresses finalization. It
        /// passes false so that other managed objects are not touched during finalization.
        /// </summary>
        ~Data()
        {
            Dispose(false);
        }

        /// <summary>
        /// Makes a deep copy. Serializing into memory and deserializing builds a new object graph,
        /// so the result shares no references with sou. Anything reachable that is not serializable
        /// makes this throw, and a null sou throws ArgumentNullException from Serialize.
        /// </summary>
        public static Data CopyFrom(Data sou)
        {
            Data des = new Data();

            using (Stream objStream = new MemoryStream())
            {
                BinaryFormatter objBinaryFormatter = new BinaryFormatter();
                // No binder is set on this formatter. The stream holds only what was just written
                // from sou.
                objBinaryFormatter.Serialize(objStream, sou);
                // Rewinding is needed so that Deserialize starts at the first byte written.
                // Without it, reading starts at the end of the stream and fails.
                objStream.Position = 0;
                des = (Data)(objBinaryFormatter.Deserialize(objStream));
                objStream.Close();
            }

            return des;
        }

        /// <summary>
        /// Writes at the stream's current position and leaves the stream open and positioned after
        /// the data. Several objects can therefore be written one after another.
        /// </summary>
        public static void SaveToStream(Data sou, Stream SaveStream)
        {
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Serialize(SaveStream, sou);
        }

        public static void SaveToFile(Data sou, string FileName)
        {
            // FileMode.Create replaces any existing file. The finally block closes the handle even
            // if serialization throws, and the exception still reaches the caller.
            FileStream fs = new FileStream(FileName, FileMode.Create);
            try
            {
                SaveToStream(sou, fs);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// SaveByte may be null or of any length on entry. Afterwards it holds exactly the
        /// serialized bytes: for example, 1,024 bytes written gives a 1,024-byte array.
        /// </summary>
        public static void SaveToByte(Data sou, ref byte[] SaveByte)
        {
            Stream fs = new MemoryStream();
            try
            {
                SaveToStream(sou, fs);
                // Rewind before reading back. A MemoryStream returns all requested bytes in one
                // Read call.
                fs.Position = 0;
                // 数组改为数据的实际长度，调用者事先不必知道序列化后的大小
                Array.Resize(ref SaveByte, Convert.ToInt32(fs.Length));
                // Convert.ToInt32 throws OverflowException if the serialized length exceeds
                // int.MaxValue.
                fs.Read(SaveByte, 0, Convert.ToInt32(fs.Length));
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// The serializer is built for the runtime type of sou, so a subclass is written with its
        /// own public members. XmlSerializer requires that type to have a public parameterless
        /// constructor.
        /// </summary>
        public static void SaveToXml(Data sou, string FileName)
        {
            XmlSerializer x = new XmlSerializer(sou.GetType());
            FileStream fs = new FileStream(FileName, FileMode.Create);
            try
            {
                x.Serialize(fs, sou);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Reads one object from the current position, with DataBinder vetting every type. Any
        /// exception is swallowed, including a disallowed type, a corrupt or empty stream, or an
        /// object that is not a Data. In that case des keeps the value passed in, so presetting des
        /// gives the fallback value.
        /// </summary>
        public static void LoadFromStream(ref Data des, Stream ReadStream)
        {
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Binder = new DataBinder();
            try
            {
                // The cast is inside the try, so a stream holding some other allowed type also
                // leaves des unchanged.
                des = (Data)bFormatter.Deserialize(ReadStream);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// With OpenOrCreate, a missing file is created empty; the empty stream then fails to
        /// deserialize and des keeps its value. Errors while opening the file happen before the try
        /// and reach the caller.
        /// </summary>
        public static void LoadFromFile(ref Data des, string FileName)
        {
            FileStream fs = new FileStream(FileName, FileMode.OpenOrCreate);
            try
            {
                try
                {
                    LoadFromStream(ref des, fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// A null array throws ArgumentNullException from the MemoryStream constructor, outside the
        /// try, so it reaches the caller.
        /// </summary>
        public static void LoadFromByte(ref Data des, byte[] ReadByte)
        {
            Stream fs = new MemoryStream(ReadByte);
            try
            {
                try
                {
                    LoadFromStream(ref des, fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// The type must be passed in because the XML itself names no CLR type. A file written by
        /// SaveToXml is read back by passing the same runtime type it was saved with.
        /// </summary>
        public static void LoadFromXml(Type souType, ref Data des, string FileName)
        {
            XmlSerializer x = new XmlSerializer(souType);
            // FileMode.Open throws for a missing file, before the try, so the caller sees it. Only
            // deserialization errors are swallowed.
            FileStream fs = new FileStream(FileName, FileMode.Open);
            try
            {
                try
                {
                    // A document that fails to parse, or whose root does not cast to Data, leaves
                    // des unchanged.
                    des = (Data)x.Deserialize(fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Dispose(true) lets overrides release managed members. Finalization is then suppressed
        /// because nothing is left for the finalizer to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The method is virtual, and the default returns a deep copy made through CopyFrom.
        /// Because it serializes the runtime type, a subclass instance clones as that subclass.
        /// </summary>
        public virtual object Clone()
        {
            Data objItem = CopyFrom(this);

            return objItem;
        }
        
        /// <summary>
        /// The base class holds nothing to release. Overrides release their own members and can
        /// call this base to set Disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
            }

            Disposed = true;
        }
    }

    /// <summary>
    /// Untyped ArrayList version with the same helpers. Saves and copies need every element to be
    /// serializable, and Dispose(true) needs every element to be a non-null IDisposable.
    /// </summary>
    [Serializable()]
    public class DataList : ArrayList, ITornerenData, IDisposable, ICloneable
    {
        protected bool Disposed;

        ~DataList()
        {
            Dispose(false);
        }

        /// <summary>
        /// The copy is returned through des, replacing whatever it held. Elements are deep-copied
        /// together with the list.
        /// </summary>
        public static void CopyFrom(DataList sou, ref DataList des)
        {
            using (Stream objStream = new MemoryStream())
            {
                BinaryFormatter objBinaryFormatter = new BinaryFormatter();
                objBinaryFormatter.Serialize(objStream, sou);
                objStream.Position = 0;
                des = (DataList)(objBinaryFormatter.Deserialize(objStream));
                objStream.Close();
            }
        }

        public static void SaveToStream(DataList sou, Stream SaveStream)
        {
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Serialize(SaveStream, sou);
        }

        public static void SaveToFile(DataList sou, string FileName)
        {
            FileStream fs = new FileStream(FileName, FileMode.Create);
            try
            {
                SaveToStream(sou, fs);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Works as in Data. The array is resized to the serialized length of the list and all its
        /// elements.
        /// </summary>
        public static void SaveToByte(DataList sou, ref byte[] SaveByte)
        {
            Stream fs = new MemoryStream();
            try
            {
                SaveToStream(sou, fs);
                fs.Position = 0;
                // 数组改为数据的实际长度，调用者事先不必知道序列化后的大小
                Array.Resize(ref SaveByte, Convert.ToInt32(fs.Length));
                fs.Read(SaveByte, 0, Convert.ToInt32(fs.Length));
            }
            finally
            {
                fs.Close();
            }
        }

        public static void SaveToXml(DataList sou, string FileName)
        {
            XmlSerializer x = new XmlSerializer(sou.GetType());
            FileStream fs = new FileStream(FileName, FileMode.Create);
            try
            {
                x.Serialize(fs, sou);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// DataBinder vets each element's type as well as the list's, so every element type stored
        /// must pass IsAllowed for the load to succeed.
        /// </summary>
        public static void LoadFromStream(ref DataList des, Stream ReadStream)
        {
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Binder = new DataBinder();
            try
            {
                des = (DataList)bFormatter.Deserialize(ReadStream);
            }
            catch
            {
                // ignored
            }
        }

        public static void LoadFromFile(ref DataList des, string FileName)
        {
            FileStream fs = new FileStream(FileName, FileMode.OpenOrCreate);
            try
            {
                try
                {
                    LoadFromStream(ref des, fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        public static void LoadFromByte(ref DataList des, byte[] ReadByte)
        {
            Stream fs = new MemoryStream(ReadByte);
            try
            {
                try
                {
                    LoadFromStream(ref des, fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        public static void LoadFromXml(Type souType, ref DataList des, string FileName)
        {
            XmlSerializer x = new XmlSerializer(souType);
            FileStream fs = new FileStream(FileName, FileMode.Open);
            try
            {
                try
                {
                    des = (DataList)x.Deserialize(fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Overrides ArrayList.Clone, which copies only references, with a deep copy of the list
        /// and all its elements.
        /// </summary>
        public override object Clone()
        {
            DataList objItem = null;
            CopyFrom(this, ref objItem);

            return objItem;
        }

        /// <summary>
        /// Elements are disposed from the last index down, and each is removed after its Dispose.
        /// No indices shift, and the list ends empty. A null or non-IDisposable element throws
        /// partway through, leaving the earlier elements in the list. With disposing false, the
        /// elements are left alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                if (disposing)
                {
                    while (Count > 0)
                    {
                        int i = Count - 1;
                        IDisposable objItem = (IDisposable)this[i];
                        objItem.Dispose();
                        objItem = null;
                        RemoveAt(i);
                    }
                }
            }

            Disposed = true;
        }
    }

    /// <summary>
    /// Typed List&lt;ITornerenData&gt; form with the same helpers. Dispose casts each element to
    /// IDisposable, so each element's runtime type must implement it.
    /// </summary>
    [Serializable()]
    public class DataListEx : System.Collections.Generic.List<ITornerenData>, ITornerenData, IDisposable, ICloneable
    {
        protected bool Disposed;

        ~DataListEx()
        {
            Dispose(false);
        }

        /// <summary>
        /// Deep copy through a binary round trip; the result replaces des.
        /// </summary>
        public static void CopyFrom(DataListEx sou, ref DataListEx des)
        {
            using (Stream objStream = new MemoryStream())
            {
                BinaryFormatter objBinaryFormatter = new BinaryFormatter();
                objBinaryFormatter.Serialize(objStream, sou);
                objStream.Position = 0;
                des = (DataListEx)(objBinaryFormatter.Deserialize(objStream));
                objStream.Close();
            }
        }

        public static void SaveToStream(DataListEx sou, Stream SaveStream)
        {
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Serialize(SaveStream, sou);
        }

        public static void SaveToFile(DataListEx sou, string FileName)
        {
            FileStream fs = new FileStream(FileName, FileMode.Create);
            try
            {
                SaveToStream(sou, fs);
            }
            finally
            {
                fs.Close();
            }
        }

        public static void SaveToByte(DataListEx sou, ref byte[] SaveByte)
        {
            Stream fs = new MemoryStream();
            try
            {
                SaveToStream(sou, fs);
                fs.Position = 0;
                // 数组改为数据的实际长度，调用者事先不必知道序列化后的大小
                Array.Resize(ref SaveByte, Convert.ToInt32(fs.Length));
                fs.Read(SaveByte, 0, Convert.ToInt32(fs.Length));
            }
            finally
            {
                fs.Close();
            }
        }

        public static void SaveToXml(DataListEx sou, string FileName)
        {
            XmlSerializer x = new XmlSerializer(sou.GetType());
            FileStream fs = new FileStream(FileName, FileMode.Create);
            try
            {
                x.Serialize(fs, sou);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// As in the other classes, DataBinder checks the list type and every element type, and
        /// failures leave des unchanged.
        /// </summary>
        public static void LoadFromStream(ref DataListEx des, Stream ReadStream)
        {
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Binder = new DataBinder();
            try
            {
                des = (DataListEx)bFormatter.Deserialize(ReadStream);
            }
            catch
            {
                // ignored
            }
        }

        public static void LoadFromFile(ref DataListEx des, string FileName)
        {
            FileStream fs = new FileStream(FileName, FileMode.OpenOrCreate);
            try
            {
                try
                {
                    LoadFromStream(ref des, fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        public static void LoadFromByte(ref DataListEx des, byte[] ReadByte)
        {
            Stream fs = new MemoryStream(ReadByte);
            try
            {
                try
                {
                    LoadFromStream(ref des, fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        public static void LoadFromXml(Type souType, ref DataListEx des, string FileName)
        {
            XmlSerializer x = new XmlSerializer(souType);
            FileStream fs = new FileStream(FileName, FileMode.Open);
            try
            {
                try
                {
                    des = (DataListEx)x.Deserialize(fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// This implements ICloneable directly, because List&lt;T&gt; has no Clone to override. The
        /// result is a deep copy.
        /// </summary>
        public object Clone()
        {
            DataListEx objItem = null;
            CopyFrom(this, ref objItem);

            return objItem;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Same reverse dispose-and-remove loop as DataList. An element that does not implement
        /// IDisposable throws at the cast.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                if (disposing)
                {
                    while (Count > 0)
                    {
                        int i = Count - 1;
                        IDisposable objItem = (IDisposable)this[i];
                        objItem.Dispose();
                        objItem = null;
                        RemoveAt(i);
                    }
                }
            }

            Disposed = true;
        }
    }

    /// <summary>
    /// List of Data with the same helpers. It declares Dispose and Clone but not IDisposable or
    /// ICloneable, so using statements and ICloneable casts do not reach them.
    /// </summary>
    [Serializable()]
    public class DataListNew : System.Collections.Generic.List<Data>
    {
        protected bool Disposed;

        ~DataListNew()
        {
            Dispose(false);
        }

        /// <summary>
        /// Deep copy of the list and every Data in it, returned through des.
        /// </summary>
        public static void CopyFrom(DataListNew sou, ref DataListNew des)
        {
            using (Stream objStream = new MemoryStream())
            {
                BinaryFormatter objBinaryFormatter = new BinaryFormatter();
                objBinaryFormatter.Serialize(objStream, sou);
                objStream.Position = 0;
                des = (DataListNew)(objBinaryFormatter.Deserialize(objStream));
                objStream.Close();
            }
        }

        public static void SaveToStream(DataListNew sou, Stream SaveStream)
        {
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Serialize(SaveStream, sou);
        }

        public static void SaveToFile(DataListNew sou, string FileName)
        {
            FileStream fs = new FileStream(FileName, FileMode.Create);
            try
            {
                SaveToStream(sou, fs);
            }
            finally
            {
                fs.Close();
            }
        }

        public static void SaveToByte(DataListNew sou, ref byte[] SaveByte)
        {
            Stream fs = new MemoryStream();
            try
            {
                SaveToStream(sou, fs);
                fs.Position = 0;
                // 数组改为数据的实际长度，调用者事先不必知道序列化后的大小
                Array.Resize(ref SaveByte, Convert.ToInt32(fs.Length));
                fs.Read(SaveByte, 0, Convert.ToInt32(fs.Length));
            }
            finally
            {
                fs.Close();
            }
        }

        public static void SaveToXml(DataListNew sou, string FileName)
        {
            XmlSerializer x = new XmlSerializer(sou.GetType());
            FileStream fs = new FileStream(FileName, FileMode.Create);
            try
            {
                x.Serialize(fs, sou);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Loading succeeds only if every element's runtime type passes DataBinder. Types from this
        /// assembly do.
        /// </summary>
        public static void LoadFromStream(ref DataListNew des, Stream ReadStream)
        {
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Binder = new DataBinder();
            try
            {
                des = (DataListNew)bFormatter.Deserialize(ReadStream);
            }
            catch
            {
                // ignored
            }
        }

        public static void LoadFromFile(ref DataListNew des, string FileName)
        {
            FileStream fs = new FileStream(FileName, FileMode.OpenOrCreate);
            try
            {
                try
                {
                    LoadFromStream(ref des, fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        public static void LoadFromByte(ref DataListNew des, byte[] ReadByte)
        {
            Stream fs = new MemoryStream(ReadByte);
            try
            {
                try
                {
                    LoadFromStream(ref des, fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        public static void LoadFromXml(Type souType, ref DataListNew des, string FileName)
        {
            XmlSerializer x = new XmlSerializer(souType);
            FileStream fs = new FileStream(FileName, FileMode.Open);
            try
            {
                try
                {
                    des = (DataListNew)x.Deserialize(fs);
                }
                catch
                {
                    // ignored
                }
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Returns a deep copy of the list and its elements.
        /// </summary>
        public object Clone()
        {
            DataListNew objItem = null;
            CopyFrom(this, ref objItem);

            return objItem;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!Disposed)
            {
                if (disposing)
                {
                    // Elements are typed as Data, so no cast is needed. A null element throws
                    // NullReferenceException.
                    while (Count > 0)
                    {
                        int i = Count - 1;
                        Data objItem = this[i];
                        objItem.Dispose();
                        objItem = null;
                        RemoveAt(i);
                    }
                }
            }

            Disposed = true;
        }
    }
}
