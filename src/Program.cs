/*
 * Represents one scheme: a wallpaper, plus a calendar, a festival phrase and a mood phrase painted
 * onto it, and a shadow given to each of those three before it draws. BuildImage asks the
 * wallpaper for a bitmap for a date and then lets each visible element draw on it. Apply, Build
 * and GetThumbnail all render today's image this way. BeginPreview stores the desktop's wallpaper
 * file in ComVar.RegWallpaperFileName so that EndPreview can put it back, and SaveToFile and
 * LoadFromFile store a whole scheme with BinaryFormatter.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace WallPaperCalendar3
{
    /// <summary>
    /// 方案：一张壁纸及画在其上的月历、节日语句、心情语句
    /// </summary>
    [Serializable]
    public class Program
    {
        /// <summary>
        /// A fresh GUID string for each constructed instance; a deserialized scheme keeps its
        /// stored value, which ImportProgram in the management control replaces after loading.
        /// Build uses it as the image file name.
        /// </summary>
        string _ID = Guid.NewGuid().ToString();
        /// <summary>
        /// 方案唯一号，每个新方案都不同
        /// </summary>
        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        bool _Selected;
        /// <summary>
        /// 是否选入主题幻灯片
        /// </summary>
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; }
        }

        ProgramInfo _ProgramInfo = new ProgramInfo();
        public ProgramInfo ProgramInfo
        {
            get { return _ProgramInfo; }
            set { _ProgramInfo = value; }
        }

        Wallpaper _Wallpaper = new Wallpaper();
        public Wallpaper Wallpaper
        {
            get { return _Wallpaper; }
            set { _Wallpaper = value; }
        }

        Calendar _Calendar = new Calendar();
        public Calendar Calendar
        {
            get { return _Calendar; }
            set { _Calendar = value; }
        }

        FestivalPhrase _FestivalPhrase = new FestivalPhrase();
        public FestivalPhrase FestivalPhrase
        {
            get { return _FestivalPhrase; }
            set { _FestivalPhrase = value; }
        }

        MoodPhrase _MoodPhrase = new MoodPhrase();
        public MoodPhrase MoodPhrase
        {
            get { return _MoodPhrase; }
            set { _MoodPhrase = value; }
        }

        Shadow _Shadow = new Shadow();
        /// <summary>
        /// 阴影，画图前交给每个元素
        /// </summary>
        public Shadow Shadow
        {
            get { return _Shadow; }
            set { _Shadow = value; }
        }

        /// <summary>
        /// 画在壁纸上的元素，按先后顺序
        /// </summary>
        private ProgramElement[] Elements
        {
            // Builds a new array on every access, so it reflects elements swapped in through the
            // setters. The order is the drawing order: the mood phrase paints over the festival
            // phrase, which paints over the calendar. The wallpaper is not in the list because it
            // supplies the bitmap itself.
            get { return new ProgramElement[] { _Calendar, _FestivalPhrase, _MoodPhrase }; }
        }

        /// <summary>
        /// 合成指定日期的壁纸，大小为桌面大小
        /// </summary>
        public Bitmap BuildImage(DateTime Date)
        {
            // The returned bitmap belongs to the caller, who must dispose it; only the Graphics is
            // disposed here.
            Bitmap b = _Wallpaper.BuildImage(Date);
            Graphics g = Graphics.FromImage(b);
            try
            {
                foreach (ProgramElement Ele in Elements)
                {
                    if (Ele.Visible)
                    {
                        // Assigned before each draw, so an element always uses the scheme's
                        // current Shadow even after the property was replaced.
                        Ele.Shadow = _Shadow;
                        Ele.DrawByDate(ref g, Date);
                    }
                }
            }
            finally
            {
                g.Dispose();
            }
            return b;
        }

        /// <summary>
        /// 应用方案：生成今天的壁纸并设为桌面壁纸
        /// </summary>
        public void Apply()
        {
            SaveImage(ComVar.NewWallPaper, ImageFormat.Bmp);
            if (File.Exists(ComVar.NewWallPaper))
            {
                // The desktop is switched only if the BMP exists on disk; EndPreview makes the
                // same call with the recorded file to restore it.
                ComFun.SystemParametersInfo(20, 1, ComVar.NewWallPaper, 0x3);
                // 结束预览时恢复的是应用的壁纸
                ComVar.RegWallpaperFileName = ComVar.NewWallPaper;
            }
        }

        /// <summary>
        /// 生成今天的壁纸，放入主题幻灯片目录
        /// </summary>
        public void Build()
        {
            // One JPEG per scheme, named by ID: an ID of abc gives WallPaperPath + "abc.jpg".
            // BuildAll in Programs empties this folder before calling this.
            SaveImage(ComVar.WallPaperPath + _ID + ".jpg", ImageFormat.Jpeg);
        }

        /// <summary>
        /// 把今天的壁纸保存到文件
        /// </summary>
        private void SaveImage(string FileName, ImageFormat Format)
        {
            // The bitmap and the stream are both disposed even if saving throws; FileMode.Create
            // truncates an existing file.
            using (Bitmap b = BuildImage(DateTime.Today))
            {
                using (FileStream fs = new FileStream(FileName, FileMode.Create))
                {
                    b.Save(fs, Format);
                }
            }
        }

        /// <summary>
        /// 缩略图：今天的壁纸
        /// </summary>
        public Bitmap GetThumbnail()
        {
            return BuildImage(DateTime.Today);
        }

        /// <summary>
        /// 开始预览：记下桌面原来的壁纸，壁纸作为临时桌面壁纸，各元素显示在各自的预览窗口中
        /// </summary>
        public void BeginPreview(DateTime Date)
        {
            // Recorded before the wallpaper preview changes the desktop; Apply overwrites it
            // during a preview, so EndPreview restores the applied image instead.
            ComVar.RegWallpaperFileName = ComFun.GetRegWallPaper();
            _Wallpaper.BeginPreview(Date);
            foreach (ProgramElement Ele in Elements)
            {
                Ele.Shadow = _Shadow;
                Ele.BeginPreview(Date);
            }
        }

        /// <summary>
        /// 结束预览，恢复桌面原来的壁纸；其间应用过方案则恢复应用的壁纸
        /// </summary>
        public void EndPreview(DateTime Date)
        {
            foreach (ProgramElement Ele in Elements)
            {
                Ele.EndPreview(Date);
            }
            // Nothing is restored when no wallpaper file was recorded.
            if (!string.IsNullOrEmpty(ComVar.RegWallpaperFileName))
            {
                ComFun.SystemParametersInfo(20, 1, ComVar.RegWallpaperFileName, 0x3);
            }
            _Wallpaper.EndPreview(Date);
        }

        public static void SaveToFile(Program Data, string FileName)
        {
            FileStream fs = new FileStream(FileName, FileMode.Create);
            try
            {
                BinaryFormatter b = new BinaryFormatter();
                b.Serialize(fs, Data);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// 读取失败返回null
        /// </summary>
        public static Program LoadFromFile(string FileName)
        {
            Program rev = null;
            // The file is opened outside the try, so a missing or locked file throws to the
            // caller. Only a failed deserialization or cast returns null.
            FileStream fs = new FileStream(FileName, FileMode.Open);
            try
            {
                rev = (Program)new BinaryFormatter { Binder = new ZensaTec.Data.DataBinder() }.Deserialize(fs);
            }
            catch
            {
                rev = null;
            }
            finally
            {
                fs.Close();
            }
            return rev;
        }
    }
}
