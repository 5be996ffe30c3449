/*
 * Exercises festival groups against newly loaded configurations: which festivals a day yields and
 * how they are phrased, saving, loading and copying a group, what a configuration load does to
 * expired and system festivals, and how a scheme's festival phrase is drawn. The configuration
 * tests first call ComFun.LoadConfig on a new temporary path, so the shared ComVar state starts
 * from a new configuration. They then reach the groups through ComVar.CurUserPrograms and
 * ComVar.AllUserPrograms.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace WallPaperCalendar3.Tests
{
    public class FestivalTests
    {
        /// <summary>
        /// Only builds a random path in the temp folder with the given extension; no file is
        /// created here.
        /// </summary>
        static string NewFile(string Ext)
        {
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Ext);
        }

        /// <summary>
        /// Year 0 lets the birthday below match 10-5 of 2030; groups are filled with these through
        /// collection initializers.
        /// </summary>
        static Festival NewFestival(string Name, int Year, int Month, int Day)
        {
            return new Festival { Name = Name, Year = Year, Month = Month, Day = Day };
        }

        [Fact]
        public void GetFestivalsHonoursGroupEnabledAndCountdownWindow()
        {
            // A new config path gives a new configuration, whose system group 公共节日 holds 国庆节 on
            // 10-1.
            ComFun.LoadConfig(NewFile(".cfg"));
            Festival birthday = NewFestival("生日", 0, 10, 5);
            birthday.Countdown = true;
            Festivals user = new Festivals { birthday };
            ComVar.CurUserPrograms.UserFestivals.Add("我的", user);
            ProgramsGroup all = ComVar.AllUserPrograms;
            DateTime day = new DateTime(2030, 10, 1);

            // 2030-10-1 is 4 days before the birthday on 10-5, inside the default countdown window
            // of 10 days. With countdowns on, the countdown text comes first, then 国庆节 from the
            // system group, joined by the separator " ".
            Assert.Equal("距[生日]还有4天 国庆节", Festivals.GetFestivalsStr(all.GetFestivals(day), day, true, " "));
            // 竖历不显示倒数日
            Assert.Equal("国庆节", Festivals.GetFestivalsStr(all.GetFestivals(day), day, false, ";"));
            // 15 天前超出倒数日最大天数 10
            Assert.Empty(all.GetFestivals(new DateTime(2030, 9, 20)));

            // Turning a group off drops its festivals from GetFestivals even on a matching day.
            // Turning off the system group leaves only the user's birthday object itself; turning
            // off the user's group then leaves nothing.
            all.SysFextivals["公共节日"].Enabled = false;
            Assert.Same(birthday, Assert.Single(all.GetFestivals(day)));
            user.Enabled = false;
            Assert.Empty(all.GetFestivals(day));
        }

        [Fact]
        public void ExportedGroupImportsWithItsFestivalsAndOtherFilesAreRefused()
        {
            Festival f = NewFestival("纪念日", 2040, 6, 15);
            f.Countdown = true;
            f.CountdownMaxDays = 7;
            f.AutoDeleteWhenExpired = true;
            Festivals group = new Festivals { f, NewFestival("每月一日", 0, 0, 1) };
            group.Enabled = false;
            string file = NewFile(".fg");

            // The round trip keeps the group's Enabled flag and each festival's fields in order.
            // The second festival shows what a new Festival carries by default: no countdown, a
            // window of 10 days and no auto delete.
            Festivals.SaveToFile(group, file);
            Festivals loaded = Festivals.LoadFromFile(file);

            Assert.False(loaded.Enabled);
            Assert.Equal(new[] { "纪念日 2040-6-15 True 7 True", "每月一日 0-0-1 False 10 False" },
                loaded.Select(i => $"{i.Name} {i.Year}-{i.Month}-{i.Day} {i.Countdown} {i.CountdownMaxDays} {i.AutoDeleteWhenExpired}"));
            // A file that is not a saved group loads as null instead of throwing.
            File.WriteAllText(file, "不是节日组");
            Assert.Null(Festivals.LoadFromFile(file));
        }

        [Fact]
        public void CopyFromGivesTheDestinationACopyOfTheGroup()
        {
            Festivals group = new Festivals { NewFestival("纪念日", 2040, 6, 15) };
            group.Enabled = false;
            Festivals copy = new Festivals();

            // The destination gets new Festival objects with the same values, and the group's
            // Enabled flag is copied too.
            Festivals.CopyFrom(group, ref copy);

            Assert.False(copy.Enabled);
            Festival f = Assert.Single(copy);
            Assert.NotSame(group[0], f);
            Assert.Equal("纪念日 2040-6-15", $"{f.Name} {f.Year}-{f.Month}-{f.Day}");
        }

        [Fact]
        public void StartRemovesOnlyExpiredFestivalsMarkedForDeletion()
        {
            string file = NewFile(".cfg");
            ComFun.LoadConfig(file);
            Festival expired = NewFestival("过期删", 2020, 1, 1);
            expired.AutoDeleteWhenExpired = true;
            Festival future = NewFestival("未到", DateTime.Today.Year + 1, 1, 1);
            future.AutoDeleteWhenExpired = true;
            ComVar.CurUserPrograms.UserFestivals.Add("我的", new Festivals { expired, NewFestival("过期留", 2020, 1, 1), future });
            // Saving and then loading again runs the start-up cleanup. Only the festival that is
            // both past and marked AutoDeleteWhenExpired goes; the past one without the mark and
            // the future one with it stay, in their order.
            ComFun.SaveConfig(file);

            ComFun.LoadConfig(file);

            Assert.Equal(new[] { "过期留", "未到" }, ComVar.CurUserPrograms.UserFestivals["我的"].Select(i => i.Name));
        }

        [Fact]
        public void StartFillsSystemGroupsOnceAndKeepsThem()
        {
            string file = NewFile(".cfg");
            ComFun.LoadConfig(file);
            // A new configuration holds exactly one system group, filled with festivals such as
            // 国庆节 on 10-1 with Year 0.
            Festivals sys = Assert.Single(ComVar.AllUserPrograms.SysFextivals).Value;
            Assert.Contains(sys, i => i.Name == "国庆节" && i.Year == 0 && i.Month == 10 && i.Day == 1);
            sys.Enabled = false;
            ComFun.SaveConfig(file);

            // Reloading keeps the saved system group as it was, disabled and with the same count,
            // instead of filling it a second time.
            ComFun.LoadConfig(file);

            Festivals kept = Assert.Single(ComVar.AllUserPrograms.SysFextivals).Value;
            Assert.False(kept.Enabled);
            Assert.Equal(sys.Count, kept.Count);
        }

        /// <summary>
        /// Compares a 300 by 120 pixel block starting at At in both pictures. GetPixel throws if
        /// the block runs past an edge, so At must leave that much room.
        /// </summary>
        static bool SameAround(Bitmap A, Bitmap B, Point At)
        {
            for (int x = 0; x < 300; x++)
            {
                for (int y = 0; y < 120; y++)
                {
                    if (A.GetPixel(At.X + x, At.Y + y) != B.GetPixel(At.X + x, At.Y + y))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        [Fact]
        public void FestivalPhraseShowsTheDaysFestivalAtItsFontSize()
        {
            ComFun.LoadConfig(NewFile(".cfg"));
            Program pro = ComFun.GetSystemPrograms()[0];
            // With the calendar and mood phrase hidden, the festival phrase is the only element
            // whose pixels change between days.
            pro.Calendar.Visible = false;
            pro.MoodPhrase.Visible = false;
            Point at = pro.FestivalPhrase.Location;
            DateTime newYear = new DateTime(2031, 1, 1);

            // Drawing 2030-10-1 leaves the phrase holding 国庆节, a longer text than the New Year one
            // drawn next.
            pro.BuildImage(new DateTime(2030, 10, 1)).Dispose();
            Assert.Equal("国庆节", pro.FestivalPhrase.Text);
            // 前一天的文本更长：第一次画元旦也须与再画一次相同，不被挤压
            using (Bitmap first = pro.BuildImage(newYear))
            using (Bitmap again = pro.BuildImage(newYear))
            using (Bitmap none = pro.BuildImage(new DateTime(2030, 10, 2)))
            {
                Assert.True(SameAround(first, again, at));
                Assert.Equal("", pro.FestivalPhrase.Text);
                // No festival falls on 2030-10-2, so the phrase text is empty and its area no
                // longer matches the New Year picture.
                Assert.False(SameAround(again, none, at));
            }
            // With no festival, the phrase on its own yields a picture only 1 pixel wide.
            Assert.Equal(1, pro.FestivalPhrase.BuildImage(new DateTime(2030, 10, 2)).Width);
        }
    }
}
