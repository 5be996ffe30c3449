/*
 * Drives whole calendar schemes through the real desktop. The tests cover composing a picture of
 * desktop size, drawing the scheme shadow, applying a scheme as wallpaper, previewing and ending a
 * preview, and automatic switching between the current user's schemes. They also cover laying out
 * a wallpaper image by style and alignment, building and exporting schemes, and moving the preview
 * window. Each test loads a new configuration, builds schemes from the system schemes through
 * NewScheme, and checks by pixel sampling, by ComVar state, or by the wallpaper path the desktop
 * reports.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace WallPaperCalendar3.Tests
{
    public class SchemeTests
    {
        /// <summary>
        /// Declared with a StringBuilder so Windows can write a path string into the caller's
        /// buffer.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int SystemParametersInfo(int uAction, int uParam, StringBuilder lpvParam, int fuWinIni);

        static string DesktopWallpaper()
        {
            // The capacity of 4096 characters is also passed as uParam, the size of the buffer the
            // call may fill.
            StringBuilder sb = new StringBuilder(4096);
            // Fills sb with the wallpaper path the desktop reports; the tests compare it with the
            // paths the program wrote or recorded.
            SystemParametersInfo(0x73, sb.Capacity, sb, 0);
            return sb.ToString();
        }

        public SchemeTests()
        {
            // Every test gets its own new configuration, so the schemes and settings one test adds
            // do not carry into the next.
            ComFun.LoadConfig(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cfg"));
        }

        static Program NewScheme(int Index)
        {
            // Places the calendar of the system scheme at Index in a known 200 by 150 box at (40,
            // 30) and hides both phrases, so only the calendar draws over the background.
            Program pro = ComFun.GetSystemPrograms()[Index];
            pro.Calendar.Location = new Point(40, 30);
            pro.Calendar.Size = new Size(200, 150);
            pro.FestivalPhrase.Visible = false;
            pro.MoodPhrase.Visible = false;
            return pro;
        }

        [Fact]
        public void ComposedPictureHasDesktopSizeAndCalendarWhereItStands()
        {
            Program pro = NewScheme(0);
            using (Bitmap with = pro.BuildImage(DateTime.Today))
            {
                pro.Calendar.Visible = false;
                using (Bitmap without = pro.BuildImage(DateTime.Today))
                {
                    Assert.Equal(new Size(ComVar.DeskTopWidth, ComVar.DeskTopHeight), with.Size);
                    int inside = 0;
                    // Every second pixel in each direction is sampled. Each differing pixel must
                    // lie inside the calendar's box, and at least one must differ, so the calendar
                    // drew something and nothing outside it.
                    for (int x = 0; x < with.Width; x += 2)
                    {
                        for (int y = 0; y < with.Height; y += 2)
                        {
                            if (with.GetPixel(x, y) != without.GetPixel(x, y))
                            {
                                Assert.True(new Rectangle(40, 30, 200, 150).Contains(x, y), "drawn at " + x + "," + y);
                                inside++;
                            }
                        }
                    }
                    Assert.True(inside > 0);
                }
            }
        }

        [Fact]
        public void SchemeShadowIsDrawnUnderThePhrase()
        {
            Program pro = NewScheme(0);
            pro.Calendar.Visible = false;
            // Only the white mood text is shown, at (10, 10), with a red shadow 4 pixels away at
            // angle 0, so strongly red pixels near it come from the shadow.
            pro.MoodPhrase.Visible = true;
            pro.MoodPhrase.Text = "MOOD";
            pro.MoodPhrase.FontStyle = new FontStyle { Font = new Font(FontFamily.GenericSansSerif, 20), Color = Color.White };
            pro.MoodPhrase.Location = new Point(10, 10);
            pro.Shadow.Enabled = true;
            pro.Shadow.Color = Color.Red;
            pro.Shadow.Radius = 1;
            pro.Shadow.Distance = 4;
            pro.Shadow.Angle = 0;
            using (Bitmap b = pro.BuildImage(DateTime.Today))
            {
                int red = 0;
                for (int x = 0; x < 200; x++)
                {
                    for (int y = 0; y < 60; y++)
                    {
                        Color c = b.GetPixel(x, y);
                        // A pixel counts as shadow when red is high and green low; the white text
                        // fails this since its green is high.
                        if (c.R > 100 && c.G < 60)
                        {
                            red++;
                        }
                    }
                }
                // More than 20 such pixels in the 200 by 60 area means the shadow was drawn, not a
                // stray pixel.
                Assert.True(red > 20);
            }
        }

        [Fact]
        public void ApplySetsTheWrittenPictureAsWallpaper()
        {
            Program pro = NewScheme(0);
            ComVar.CurUserPrograms.Add(pro);
            // UseProgram writes the composed picture to ComVar.NewWallPaper, sets it as the
            // desktop wallpaper and makes pro the current scheme.
            ComVar.CurUserPrograms.UseProgram(pro);

            Assert.Equal(ComVar.NewWallPaper, DesktopWallpaper());
            // The picture is read through a stream disposed here, so no handle on the wallpaper
            // file outlives the check.
            using (Stream fs = File.OpenRead(ComVar.NewWallPaper))
            using (Bitmap b = new Bitmap(fs))
            {
                Assert.Equal(new Size(ComVar.DeskTopWidth, ComVar.DeskTopHeight), b.Size);
            }
            Assert.True(ComFun.IsCurProgram(pro));
            Assert.Same(pro, ComVar.CurUserPrograms.GetCurProgram());
        }

        [Fact]
        public void EndingAPreviewPutsBackTheRecordedWallpaperUnlessASchemeWasApplied()
        {
            // The recorded wallpaper is the registry value ComVar.RegWallpaper under
            // ComVar.RegPath; ending a preview puts that value back on the desktop.
            Microsoft.Win32.Registry.SetValue(ComVar.RegPath, ComVar.RegWallpaper, "my-wallpaper.png");
            Program pro = NewScheme(0);
            ComVar.CurUserPrograms.Add(pro);
            pro.BeginPreview(DateTime.Today);
            pro.EndPreview(DateTime.Today);
            Assert.Equal("my-wallpaper.png", DesktopWallpaper());

            pro.BeginPreview(DateTime.Today);
            // Applying a scheme during a preview changes what ending the preview does: the applied
            // picture at NewWallPaper stays.
            ComVar.CurUserPrograms.UseProgram(pro);
            pro.EndPreview(DateTime.Today);
            Assert.Equal(ComVar.NewWallPaper, DesktopWallpaper());
            // 切换到壁纸管理页时再次结束预览
            pro.EndPreview(DateTime.Today);
            Assert.Equal(ComVar.NewWallPaper, DesktopWallpaper());
        }

        [Fact]
        public void AutoUseProgramSwitchesToNextOnlyWhenTheDayChanged()
        {
            Programs pros = ComVar.CurUserPrograms;
            Program first = NewScheme(0), second = NewScheme(2);
            pros.Add(first);
            pros.Add(second);
            pros.Preferences.SwitchingFrequency = EnumSwitchingFrequency.EveryDay;
            pros.Preferences.SwitchingMode = EnumSwitchingMode.Order;
            // With yesterday as the last apply date, and daily switching in order, AutoUseProgram
            // moves on from first to the scheme after it.
            pros.LastProgramID = first.ID;
            pros.LastApplyDate = DateTime.Today.AddDays(-1);

            pros.AutoUseProgram();
            Assert.Equal(second.ID, pros.LastProgramID);
            Assert.Equal(ComVar.NewWallPaper, DesktopWallpaper());

            DateTime applied = pros.LastApplyDate;
            // A second call on the same day changes nothing: the scheme and LastApplyDate stay as
            // the first call left them.
            pros.AutoUseProgram();
            Assert.Equal(second.ID, pros.LastProgramID);
            Assert.Equal(applied, pros.LastApplyDate);
        }

        /// <summary>
        /// The enums are passed as int and cast back below. Each case starts from the middle of
        /// three schemes, applied DaysAgo days back. "same" reapplies it with a new date, "none"
        /// changes nothing, "next" moves to the third, and "other" picks any scheme but the middle
        /// one.
        /// </summary>
        [Theory]
        [InlineData((int)EnumSwitchingFrequency.None, (int)EnumSwitchingMode.Order, 1, "same")]
        [InlineData((int)EnumSwitchingFrequency.EveryWeek, (int)EnumSwitchingMode.Order, 1, "none")]
        [InlineData((int)EnumSwitchingFrequency.EveryWeek, (int)EnumSwitchingMode.Order, 7, "next")]
        [InlineData((int)EnumSwitchingFrequency.EveryDay, (int)EnumSwitchingMode.Random, 1, "other")]
        public void SwitchingFollowsFrequencyAndMode(int Frequency, int Mode, int DaysAgo, string Expected)
        {
            Programs pros = ComVar.CurUserPrograms;
            for (int i = 0; i < 3; i++)
            {
                pros.Add(NewScheme(i));
            }
            pros.Preferences.SwitchingFrequency = (EnumSwitchingFrequency)Frequency;
            pros.Preferences.SwitchingMode = (EnumSwitchingMode)Mode;
            pros.LastProgramID = pros[1].ID;
            DateTime last = DateTime.Today.AddDays(-DaysAgo);
            pros.LastApplyDate = last;

            pros.AutoUseProgram();

            // Only "none" leaves LastApplyDate at its old value; the other cases applied a scheme
            // and set a new date. For example, weekly switching 1 day after the last apply is
            // "none", while 7 days after is "next".
            Assert.Equal(Expected == "none", pros.LastApplyDate == last);
            switch (Expected)
            {
                case "same":
                case "none":
                    Assert.Equal(pros[1].ID, pros.LastProgramID);
                    break;
                case "next":
                    Assert.Equal(pros[2].ID, pros.LastProgramID);
                    break;
                default:
                    Assert.NotEqual(pros[1].ID, pros.LastProgramID);
                    break;
            }
        }

        [Fact]
        public void WallpaperIsLaidOutByStyleAndAlignment()
        {
            int W = ComVar.DeskTopWidth, H = ComVar.DeskTopHeight;
            // The red source is a quarter of the desktop wide and an eighth high, on a blue back
            // colour, so each pixel read shows whether image or background lies there.
            Bitmap src = new Bitmap(W / 4, H / 8);
            using (Graphics g = Graphics.FromImage(src))
            {
                g.Clear(Color.Red);
            }
            Wallpaper wp = new Wallpaper { SourceImage = src, BackColor = Color.Blue };
            // Each probe builds a new picture from the current settings, so the properties can
            // change between asserts.
            Func<int, int, bool> red = delegate(int x, int y)
            {
                using (Bitmap b = wp.BuildImage(DateTime.Today))
                {
                    return b.GetPixel(x, y).R > 200;
                }
            };

            wp.WallpaperStyle = EnumWallpaperStyle.Tensile;
            Assert.True(red(0, 0) && red(W - 1, H - 1));
            wp.WallpaperStyle = EnumWallpaperStyle.KeepSize;
            wp.WallpaperAlignment = EnumWallpaperAlignment.Center;
            // Centred at its own size, the image spans H/16 above and below the middle. So the
            // point H/8 above the middle is blue, and so is the corner at (2, 2).
            Assert.True(red(W / 2, H / 2) && !red(2, 2) && !red(W / 2, H / 2 - H / 8));
            wp.WallpaperAlignment = EnumWallpaperAlignment.RightBottom;
            // At the bottom right the image starts W/4 from the right edge, so 2 pixels further
            // left is background.
            Assert.True(red(W - 1, H - 1) && !red(W - 1 - W / 4 - 2, H - 1));
            wp.WallpaperAlignment = EnumWallpaperAlignment.Spelling;
            // Spelling repeats the image, so both the corner and the middle are covered.
            Assert.True(red(W - 1, H - 1) && red(W / 2, H / 2));
            wp.WallpaperStyle = EnumWallpaperStyle.KeepProportion;
            wp.WallpaperAlignmentGeometric = EnumWallpaperAlignmentGeometric.WidthEqualAndCenter;
            // Scaled to the full width, W/4 grows four times and H/8 with it to H/2, centred from
            // H/4 to 3H/4. The middle row is red at both edges, while rows near the top and bottom
            // are blue.
            Assert.True(red(0, H / 2) && red(W - 1, H / 2) && !red(W / 2, 2) && !red(W / 2, H - 3));
        }

        [Fact]
        public void ImportOfAFileThatIsNoSchemeGivesNull()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(file, "not a scheme");
            // Both the single-scheme loader and the scheme-list loader return null for a file that
            // holds no scheme.
            Assert.Null(Program.LoadFromFile(file));
            Assert.Null(Programs.LoadFromFile(file));
        }

        [Fact]
        public void BuildAllWritesOnePicturePerSelectedScheme()
        {
            Programs pros = ComVar.CurUserPrograms;
            for (int i = 0; i < 3; i++)
            {
                Program pro = NewScheme(i);
                // Only schemes 0 and 2 are selected, and the unselected one gets no picture.
                pro.Selected = i != 1;
                pros.Add(pro);
            }
            // The stray file must be gone afterwards, since the folder has to hold exactly the two
            // new pictures. Names are appended straight to WallPaperPath, so it ends in a
            // separator.
            File.WriteAllText(ComVar.WallPaperPath + "old.jpg", "");

            pros.BuildAll();

            string[] files = Directory.GetFiles(ComVar.WallPaperPath);
            Assert.Equal(2, files.Length);
            Assert.True(File.Exists(ComVar.WallPaperPath + pros[0].ID + ".jpg"));
            Assert.True(File.Exists(ComVar.WallPaperPath + pros[2].ID + ".jpg"));
        }

        [Fact]
        public void ExportedSchemeKeepsItsSettings()
        {
            Program pro = NewScheme(0);
            ClassicCalendar cal = (ClassicCalendar)pro.Calendar;
            cal.WeekOrder = EnumWeekOrder.Monday;
            cal.ShowCnCander = false;
            pro.Shadow.Enabled = true;
            pro.MoodPhrase.Text = "心情";
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ComDef.OneProgram);

            Program.SaveToFile(pro, file);
            Program loaded = Program.LoadFromFile(file);

            ClassicCalendar lcal = Assert.IsType<ClassicCalendar>(loaded.Calendar);
            Assert.Equal(EnumWeekOrder.Monday, lcal.WeekOrder);
            Assert.False(lcal.ShowCnCander);
            // The location set by NewScheme survives the round trip, and so does the ID, so a
            // loaded scheme keeps its identity.
            Assert.Equal(new Point(40, 30), lcal.Location);
            Assert.True(loaded.Shadow.Enabled);
            Assert.Equal("心情", loaded.MoodPhrase.Text);
            Assert.Equal(pro.ID, loaded.ID);
        }

        [Fact]
        public void MovingThePreviewWindowMovesTheElement()
        {
            Program pro = NewScheme(0);
            pro.BeginPreview(DateTime.Today);
            // DoEvents runs pending window messages, so the preview window is shown before its
            // state is read.
            System.Windows.Forms.Application.DoEvents();
            Assert.True(ComVar.CalendarPreview.Visible);
            Assert.Equal(pro.Calendar.Location, ComVar.CalendarPreview.Location);

            // Moving the preview window writes its new location back into the calendar element.
            ComVar.CalendarPreview.Location = new Point(90, 80);
            Assert.Equal(new Point(90, 80), pro.Calendar.Location);

            pro.EndPreview(DateTime.Today);
            // EndPreview hides the preview window and deletes the temporary wallpaper file.
            Assert.False(ComVar.CalendarPreview.Visible);
            Assert.False(File.Exists(ComVar.TmpWallPaper));
        }
    }
}
