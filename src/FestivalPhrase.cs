/*
 * Draws the day's festival text as an image by reusing MoodPhrase rendering. BuildImage first
 * replaces the inherited text with the festivals that ComVar.AllUserPrograms gives for the date,
 * then hands off to the base drawing. Preview shows the shared ComVar.FestivalPhrasePreview window
 * bound to this element.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace WallPaperCalendar3
{
    /// <summary>
    /// 节日语句类，文本为当天的节日及倒数日
    /// </summary>
    [Serializable]
    public class FestivalPhrase : MoodPhrase
    {
        public FestivalPhrase()
            : base()
        {
        }

        /// <summary>
        /// This is the serialization constructor. It adds no state, so the base restores
        /// everything.
        /// </summary>
        public FestivalPhrase(SerializationInfo si, StreamingContext context)
            : base(si, context)
        {
        }

        /// <summary>
        /// 没有节日时返回1x1的位图，保留原有大小
        /// </summary>
        public override Bitmap BuildImage(DateTime Date)
        {
            Festivals tmpFestivals = ComVar.AllUserPrograms.GetFestivals(Date);
            // _Text is overwritten on every build, so any text set earlier is replaced by the
            // festival string for Date, joined with spaces.
            _Text = Festivals.GetFestivalsStr(tmpFestivals, Date, true, " ");
            if (_Text == "")
            {
                // An empty festival string returns a placeholder bitmap instead of calling the
                // base drawing.
                return new Bitmap(1, 1);
            }
            return base.BuildImage(Date);
        }

        public override BaseSetControl GetSetControl()
        {
            return new ucFestivalPhraseSet(this);
        }

        public override void BeginPreview(DateTime Date)
        {
            ComVar.FestivalPhrasePreview.Element = this;
            ComVar.FestivalPhrasePreview.Visible = false;
            ComVar.FestivalPhrasePreview.Show(frmPreviewManage.PreviewManage);
            ComVar.FestivalPhrasePreview.DataToForm();
        }

        public override void EndPreview(DateTime Date)
        {
            ComVar.FestivalPhrasePreview.Visible = false;
        }
    }
}
