/*
 * Reads the compiled BAML views from the program assembly's 壁纸月历.g.resources and checks them as
 * raw bytes. For two views it checks that each connection id sits on the element with the expected
 * name. It also checks that nine listed views name images/button.png and that every picture path
 * any view names exists among the resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace WallPaperCalendar3.Tests
{
    /// <summary>
    /// 只读程序集中编译好的BAML，不创建任何WPF对象
    /// </summary>
    public class ViewTests
    {
        /// <summary>
        /// Copies each resource stream into a byte array keyed by its resource name, such as
        /// wallpapermanage/ucprogramitem.baml.
        /// </summary>
        private static Dictionary<string, byte[]> Resources()
        {
            Dictionary<string, byte[]> rev = new Dictionary<string, byte[]>();
            using (ResourceReader reader = new ResourceReader(typeof(ComFun).Assembly.GetManifestResourceStream("壁纸月历.g.resources")))
            {
                foreach (DictionaryEntry entry in reader)
                {
                    MemoryStream ms = new MemoryStream();
                    ((Stream)entry.Value).CopyTo(ms);
                    rev.Add((string)entry.Key, ms.ToArray());
                }
            }
            return rev;
        }

        /// <summary>
        /// The names are those of the class's own Connect switch, case 1 first: connection id i of the
        /// BAML must sit on the element named names[i-1].
        /// </summary>
        [Theory]
        [InlineData("wallpapermanage/ucprogramitem.baml", "imgCurProgram cbName labName btnSet btnApply btnDelete previewImage")]
        [InlineData("calendars/weekcalendar/ucweekcalendarset.baml", "gMain edtLeft edtTop edtWidth edtHeight cbShowCnCander cmbCnSpace cbShowYear cbShowWeekNum cbShowToday btnTodayColor labTodayStyle cmbTodayStyle btnYearStyle btnCnYearStyle btnDayStyle btnCnDayStyle btnWeekStyle btnWeekNumStyle btnWeekEndColor btnAllColor cmbWeekOrder cmbWeekShowStyle")]
        public void OwnConnectorViewsAreBuiltWithTheirConnectIds(string Key, string Names)
        {
            Assert.True(Resources().TryGetValue(Key, out byte[] baml), Key);
            // Code page 28591 maps each byte to one char, so string positions are byte offsets and
            // a small Int32 id appears as one char followed by three zero chars.
            string text = Encoding.GetEncoding(28591).GetString(baml);
            string[] names = Names.Split(' ');
            int at = 0;
            for (int id = 1; id <= names.Length; id++)
            {
                // ConnectionId record: 0x2D and the id as Int32; the element's Name follows it.
                int idAt = text.IndexOf("\x2d" + (char)id + "\0\0\0", at, StringComparison.Ordinal);
                int nextAt = text.IndexOf("\x2d" + (char)(id + 1) + "\0\0\0", at, StringComparison.Ordinal);
                // A name is searched as its length char followed by its text, starting just past
                // the id record. It must lie before the next id's record, if there is one, so each
                // name belongs to its own id.
                at = text.IndexOf((char)names[id - 1].Length + names[id - 1], idAt + 1, StringComparison.Ordinal);
                Assert.True(idAt >= 0 && at > idAt && (nextAt < 0 || at < nextAt), names[id - 1]);
            }
            // After the last expected name, no record with the next id may follow, so the view has
            // no extra connections.
            Assert.Equal(-1, text.IndexOf("\x2d" + (char)(names.Length + 1) + "\0\0\0", at, StringComparison.Ordinal));
        }

        [Fact]
        public void EveryPictureAViewNamesIsBuiltIn()
        {
            Dictionary<string, byte[]> res = Resources();
            // Each BAML is read as UTF-8 text, and every images/ path in it is collected without a
            // leading slash and lower-cased, the form the resource keys take.
            Dictionary<string, string[]> named = res.Where(r => r.Key.EndsWith(".baml")).ToDictionary(r => r.Key,
                r => Regex.Matches(Encoding.UTF8.GetString(r.Value), @"/?images/[\w.-]+", RegexOptions.IgnoreCase)
                    .Cast<Match>().Select(m => m.Value.TrimStart('/').ToLowerInvariant()).ToArray());
            foreach (string view in new[] { "frmmanage", "ucwallpapermanage", "ucfestivalmanage", "ucfestivalgroup", "frmfestivaledit",
                "frmfestivalgroupadd", "frmfestivalgroupimport", "frmsystemprogramselect", "wallpapermanage/ucprogramitem" })
            {
                Assert.Contains("images/button.png", named[view + ".baml"]);
            }
            // Each named path must be a key in the resources, so no view points at a picture that
            // is not built in.
            Assert.All(named.Values.SelectMany(p => p), p => Assert.True(res.ContainsKey(p), p));
        }
    }
}
