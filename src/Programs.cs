/*
 * Holds the user's list of schemes and their shared settings, and decides which scheme goes on the
 * desktop and when. AutoUseProgram reads Preferences.SwitchingFrequency. When a switch is due, or
 * ComVar.ForceRebuildWallPaper is set, it picks a scheme with GetCurProgram or GetNextProgram and
 * hands it to UseProgram, which applies it and records LastProgramID and LastApplyDate. UseTheme
 * instead renders every selected scheme into the slideshow folder through BuildAll and writes a
 * theme file pointing there; IsUseTheme then limits AutoUseProgram to rebuilding those images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.IO;

namespace WallPaperCalendar3
{
    [Serializable]
    public class Programs : List<Program>
    {
        /// <summary>
        /// Empty until a scheme is first applied. When no ID matches it, GetCurProgram falls back
        /// to the first scheme and GetNextProgram treats the position as -1.
        /// </summary>
        string _LastProgramID = "";
        /// <summary>
        /// MinValue makes the first AutoUseProgram call switch under every frequency, because today
        /// is later than MinValue and than MinValue plus seven days or one month.
        /// </summary>
        DateTime _LastApplyDate = DateTime.MinValue;
        FestivalsGroup _UserFestivals;
        string[] _EnabledSysFextivals;
        public FestivalsGroup UserFestivals
        {
            get { return _UserFestivals; }
            set { _UserFestivals = value; }
        }
        public string[] EnabledSysFextivals
        {
            get { return _EnabledSysFextivals; }
            set { _EnabledSysFextivals = value; }
        }
        public string LastProgramID
        {
            get { return _LastProgramID; }
            set { _LastProgramID = value; }
        }
        public DateTime LastApplyDate
        {
            get { return _LastApplyDate; }
            set { _LastApplyDate = value; }
        }
        Preferences _Preferences;
        public Preferences Preferences
        {
            get { return _Preferences; }
            set { _Preferences = value; }
        }

        EnumRunMode _RunMode;
        public EnumRunMode RunMode
        {
            get { return _RunMode; }
            set { _RunMode = value; }
        }
        EnumViewMode _ViewMode;
        public EnumViewMode ViewMode
        {
            get { return _ViewMode; }
            set { _ViewMode = value; }
        }
        Point _FormLocation = new Point(60, 60);
        public Point FormLocation
        {
            get { return _FormLocation; }
            set { _FormLocation = value; }
        }
        Size _FormSize = new Size(250, 600);
        public Size FormSize
        {
            get 
            {
                // A zero width or height, for example Size(0, 0), is replaced with the 250 by 600
                // default and stored back.
                if (_FormSize.Width == 0 || _FormSize.Height == 0)
                {
                    _FormSize = new Size(250, 600);
                }

                return _FormSize; 
            }
            set { _FormSize = value; }
        }

        bool _IsUseTheme = false;
        public bool IsUseTheme
        {
            get { return _IsUseTheme; }
            set { _IsUseTheme = value; }
        }

        public Programs()
        {
            this._UserFestivals = new FestivalsGroup();
            this._EnabledSysFextivals = new string[] { };
            this._Preferences = new Preferences();
        }
        /// <summary>
        /// Scans for the scheme whose ID equals LastProgramID. Returns the first scheme when none
        /// matches, and null when the list is empty.
        /// </summary>
        public Program GetCurProgram()
        {
            Program rev = null;
            int curIndex = -1;

            if (this.Count > 0)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    Program pro = this[i];
                    if (pro.ID == this._LastProgramID)
                    {
                        curIndex = i;
                        break;
                    }
                }

                if (curIndex > -1 && curIndex < this.Count)
                {
                    rev = this[curIndex];
                }
                else
                {
                    rev = this[0];
                }
            }

            return rev;
        }
        /// <summary>
        /// Picks the scheme to switch to. With one scheme it is always that one. With more, Order
        /// takes the scheme after the last applied one and wraps from the end to 0, while Random
        /// draws until it gets a different index. For example, with 3 schemes and the last at index
        /// 2, Order gives 0. If LastProgramID matches nothing, curIndex is -1, so Order gives 0 and
        /// Random accepts any index.
        /// </summary>
        Program GetNextProgram()
        {
            Program rev = null;

            int curIndex = -1;
            if (this.Count > 0)
            {
                if (this.Count > 1)
                {
                    for (int i = 0; i < this.Count; i++)
                    {
                        Program pro = this[i];
                        if (pro.ID == this._LastProgramID)
                        {
                            curIndex = i;
                            break;
                        }
                    }

                    int NewIndex = curIndex;
                    switch (this.Preferences.SwitchingMode)
                    {
                        case EnumSwitchingMode.Order:
                            NewIndex++;
                            if (NewIndex >= this.Count)
                            {
                                NewIndex = 0;
                            }
                            break;
                        case EnumSwitchingMode.Random:
                            // A new Random is made for each call. The loop ends because Count is
                            // at least 2 on this path, so some index other than curIndex exists.
                            Random rd = new Random();
                            while (NewIndex < 0 || NewIndex >= this.Count || NewIndex == curIndex)
                            {
                                NewIndex = rd.Next(0, this.Count);
                            }
                            break;
                        // Any other mode leaves NewIndex at the found position, so the last scheme
                        // is applied again.
                        default:
                            break;
                    }
                    rev = this[NewIndex];
                }
                else
                {
                    rev = this[0];
                }
            }

            return rev;
        }
        /// <summary>
        /// Applies the scheme and records it as current. A null scheme records nothing but still
        /// turns theme mode off, so AutoUseProgram returns to switching schemes.
        /// </summary>
        public void UseProgram(Program Pro)
        {
            if (Pro != null)
            {
                Pro.Apply();

                this.LastProgramID = Pro.ID;
                // Stored with the time of day, which the daily checks compare against midnight
                // today. If a scheme was applied at 09:00 today, Today is earlier, so the next
                // daily switch waits until tomorrow.
                this._LastApplyDate = DateTime.Now;
            }

            this._IsUseTheme = false;
        }
        public void BuildAll()
        {
            // The folder is emptied each time so that images of deleted or deselected schemes do
            // not remain; only schemes with Selected set get a new JPEG.
            if (!Directory.Exists(ComVar.WallPaperPath))
            {
                Directory.CreateDirectory(ComVar.WallPaperPath);
            }

            string[] AllFiles = Directory.GetFiles(ComVar.WallPaperPath);
            foreach (string f in AllFiles)
            {
                File.Delete(f);
            }

            this.ForEach(delegate(Program pro)
            {
                if (pro.Selected)
                {
                    pro.Build();
                }
            });
        }
        public void UseTheme()
        {
            this.BuildAll();

            // The theme file returned by GetRegTheme serves as the template when it exists;
            // otherwise the resource template is filled in with the folder path.
            string CurTheme = ComFun.GetRegTheme();
            if (string.IsNullOrEmpty(CurTheme) || !File.Exists(CurTheme))
            {
                string Str = string.Format(WallPaperCalendar3.Properties.Resources.壁纸月历, ComVar.WallPaperPath);
                if (!Directory.Exists(ComVar.WallPaperPath))
                {
                    Directory.CreateDirectory(ComVar.WallPaperPath);
                }
                File.WriteAllText(ComVar.ThemeFile, Str, Encoding.Unicode);
            }
            else
            {
                string CurStr = File.ReadAllText(CurTheme);

                // Removes every block that starts with "[Slideshow", up to the next "[" or the end
                // of the text, then appends one fresh slideshow section pointing at the folder.
                // For example, "…[Slideshow]\r\nShuffle=0\r\n[Theme]…" keeps the text before the
                // block and the text from "[Theme" on, with a newline between them.
                while (CurStr.IndexOf("[Slideshow") > -1)
                {
                    int StartIndex = CurStr.IndexOf("[Slideshow");
                    int EndIndex = CurStr.IndexOf("[", StartIndex + 1);
                    if (EndIndex > -1)
                    {
                        CurStr = CurStr.Substring(0, StartIndex) + Environment.NewLine + CurStr.Substring(EndIndex);
                    }
                    else
                    {
                        CurStr = CurStr.Substring(0, StartIndex);
                    }
                }
                CurStr = CurStr + Environment.NewLine + string.Format("[Slideshow]\r\nInterval=600000\r\nShuffle=1\r\nImagesRootPath={0}", ComVar.WallPaperPath);

                // The same removal is done for blocks starting with "[Theme", and then one section
                // naming the theme 壁纸月历 is appended.
                while (CurStr.IndexOf("[Theme") > -1)
                {
                    int StartIndex = CurStr.IndexOf("[Theme");
                    int EndIndex = CurStr.IndexOf("[", StartIndex + 1);
                    if (EndIndex > -1)
                    {
                        CurStr = CurStr.Substring(0, StartIndex) + Environment.NewLine + CurStr.Substring(EndIndex);
                    }
                    else
                    {
                        CurStr = CurStr.Substring(0, StartIndex);
                    }
                }
                CurStr = CurStr + Environment.NewLine + "[Theme]\r\nDisplayName=壁纸月历";

                if (Path.GetFileNameWithoutExtension(CurTheme).Equals("壁纸月历"))
                {
                    File.Delete(CurTheme);
                }

                if (!Directory.Exists(ComVar.WallPaperPath))
                {
                    Directory.CreateDirectory(ComVar.WallPaperPath);
                }
                File.WriteAllText(ComVar.ThemeFile, CurStr, Encoding.Unicode);
            }

            // After the new file is written, every file in ThemeFilePath whose name starts with
            // 壁纸月历 is deleted, and the theme file is then opened with its associated handler.
            string[] ThemeFiles = Directory.GetFiles(ComVar.ThemeFilePath, "壁纸月历*");
            foreach (string f in ThemeFiles)
            {
                File.Delete(f);
            }

            System.Diagnostics.Process.Start(ComVar.ThemeFile);

            this._IsUseTheme = true;
        }
        /// <summary>
        /// Keeps the desktop current. In theme mode it only regenerates today's slideshow images.
        /// Otherwise None reapplies the current scheme once a day, EveryDay moves to the next
        /// scheme once a day, EveryWeek moves when today is at least seven days after the last
        /// apply date, and EveryMonth moves after one calendar month. For example, last applied on
        /// 31 January gives a due date of 28 or 29 February.
        /// </summary>
        public void AutoUseProgram()
        {
            if (this._Preferences == null)
            {
                this._Preferences = new Preferences();
            }

            if (this._IsUseTheme)
            {
                this.BuildAll();
                return;
            }

            Program CurPro = null;

            switch (this._Preferences.SwitchingFrequency)
            {
                case EnumSwitchingFrequency.None:
                    if (ComVar.ForceRebuildWallPaper || DateTime.Today > this._LastApplyDate)
                    {
                        CurPro = this.GetCurProgram();
                        this.UseProgram(CurPro);
                    }
                    break;
                case EnumSwitchingFrequency.EveryDay:
                    if (ComVar.ForceRebuildWallPaper || DateTime.Today > this._LastApplyDate)
                    {
                        CurPro = this.GetNextProgram();
                        this.UseProgram(CurPro);
                    }
                    break;
                case EnumSwitchingFrequency.EveryWeek:
                    if (ComVar.ForceRebuildWallPaper || DateTime.Today >= this._LastApplyDate.Date.AddDays(7))
                    {
                        CurPro = this.GetNextProgram();
                        this.UseProgram(CurPro);
                    }
                    break;
                case EnumSwitchingFrequency.EveryMonth:
                    if (ComVar.ForceRebuildWallPaper || DateTime.Today >= this._LastApplyDate.Date.AddMonths(1))
                    {
                        CurPro = this.GetNextProgram();
                        this.UseProgram(CurPro);
                    }
                    break;
                default:
                    break;
            }
        }
        public static Programs LoadFromFile(string FileName)
        {
            Programs rev = null;
            // OpenOrCreate creates a missing file empty. Deserializing the empty stream then
            // fails, so the method returns null and leaves the empty file behind.
            System.IO.FileStream fs = new System.IO.FileStream(FileName, System.IO.FileMode.OpenOrCreate);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            b.Binder = new ZensaTec.Data.DataBinder();
            try
            {
                try
                {
                    rev = (Programs)b.Deserialize(fs);
                }
                catch
                {
                    rev = null;
                }
            }
            finally
            {
                fs.Close();
            }

            return rev;
        }
        public static void SaveToFile(Programs Data, string FileName)
        {
            // FileMode.Create truncates an existing file. The stream is closed even if
            // serialization throws, which can leave a partial file.
            System.IO.FileStream fs = new System.IO.FileStream(FileName, System.IO.FileMode.Create);
            try
            {
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                b.Serialize(fs, Data);
            }
            finally
            {
                fs.Close();
            }
        }
    }
}
