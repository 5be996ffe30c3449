/*
 * Renders a text phrase in a chosen font and colour into a bitmap and draws that bitmap onto a
 * calendar surface at the element's location. BuildImage first measures the text on a throwaway
 * 1x1 canvas and stores the rounded-up size in the shared _Size field. It then draws the text and,
 * if enabled, wraps the result in a shadow, which replaces _Size with the shadowed bitmap's
 * dimensions. DrawByDate depends on that order: it calls BuildImage first and only then reads
 * _Size for the draw rectangle. The font style and text are written by GetObjectData and read back
 * under the same keys by the serialization constructor.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;
using ZensaTec.RenmeTix;
using System.Windows.Forms;

namespace WallPaperCalendar3
{
    /// <summary>
    /// 节日词句类
    /// </summary>
    [Serializable]
    public class MoodPhrase : ProgramElement
    {
        /// <summary>
        /// Default style for a new phrase is an 18-point font named 隶书 in white; assigning through
        /// the property replaces the whole style and raises a change notification.
        /// </summary>
        private FontStyle _FontStyle = new FontStyle { Font = new Font("隶书", 18), Color=Color.White };
        /// <summary>
        /// 字体样式
        /// </summary>
        public FontStyle FontStyle
        {
            get { return _FontStyle; }
            set { _FontStyle = value; OnPropertyChanged("FontStyle"); }
        }


        protected string _Text = "";
        /// <summary>
        /// 文本
        /// </summary>
        public string Text
        {
            get { return _Text; }
            set { _Text = value; OnPropertyChanged("Text"); }
        }



        public MoodPhrase()
            : base()
        { 
            
        }

        /// <summary>
        /// Deserialization constructor: the base constructor restores the inherited state first,
        /// and the keys "FontStyle" and "Text" must match those written in GetObjectData.
        /// </summary>
        public MoodPhrase(SerializationInfo si, StreamingContext context)
            : base(si, context)
        {
            _FontStyle = (FontStyle)si.GetValue("FontStyle", typeof(FontStyle));
            _Text = si.GetString("Text");
        }


        /// <summary>
        /// The bitmap takes the measured text size. Returns a 1x1 bitmap when either side of
        /// that size is zero, because a Bitmap cannot be created with a zero width or height.
        /// </summary>
        public override Bitmap BuildImage(DateTime Date)
        {
            //计算字符串尺寸
            using (Bitmap one = new Bitmap(1, 1))
            using (Graphics mg = Graphics.FromImage(one))
            {
                // Measuring with the same rendering hint that is used for drawing below keeps the
                // measured size in line with the drawn glyphs.
                mg.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                SizeF sizef = mg.MeasureString(_Text, _FontStyle.Font);
                // _Size becomes the measured text size, rounded up so no glyph is clipped; for
                // example 83.2 x 24.6 becomes 84 x 25.
                _Size = new Size((int)Math.Ceiling(sizef.Width), (int)Math.Ceiling(sizef.Height));
            }
            if (Size.Width.Equals(0) || Size.Height.Equals(0))
            {
                return new Bitmap(1, 1);
            }
            Bitmap bit = new Bitmap(Size.Width,Size.Height);
            var g = Graphics.FromImage(bit);
            try
            {
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                Rectangle rect = new Rectangle(0,0,_Size.Width,_Size.Height);

                using (Brush brush = new SolidBrush(_FontStyle.Color))
                {
                    // The text is drawn into a rectangle exactly the size of the bitmap, so it
                    // stays inside the bitmap's bounds.
                    g.DrawString(_Text, _FontStyle.Font, brush, rect);
                }
            }
            catch
            {
            }
            finally
            {
                g.Dispose();
            }

            // _Shadow is inherited state; when a shadow is enabled, the shadowed copy is returned
            // and _Size takes its dimensions so DrawByDate draws it at full size.
            if (_Shadow.Enabled)
            {
                BitmapShadow shadow = ComFun.GetShadow(_Shadow);
                Bitmap bit2 = shadow.AddBitmapShadow(bit);
                _Size = new Size(bit2.Width, bit2.Height);
                return bit2;
            }
            else
            {
                return bit;
            }
        }

        /// <summary>
        /// A new settings panel bound to this phrase is created on every call.
        /// </summary>
        public override BaseSetControl GetSetControl()
        {
            return new ucMoodPhraseSet(this);
        }

        /// <summary>
        /// Base data is written first, then the two keys the serialization constructor reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
 	        base.GetObjectData(info, context);
            info.AddValue("FontStyle",_FontStyle );
            info.AddValue("Text",_Text);
        }

        public override void BeginPreview(DateTime Date)
        {
            // The shared preview window is pointed at this element and kept hidden, then shown
            // with the preview manager form as its owner and filled from the element.
            ComVar.MoodPhrasePreview.Element = this;
            ComVar.MoodPhrasePreview.Visible = false;
            ComVar.MoodPhrasePreview.Show(frmPreviewManage.PreviewManage);
            ComVar.MoodPhrasePreview.DataToForm();
        }

        public override void EndPreview(DateTime Date)
        {
            ComVar.MoodPhrasePreview.Visible = false;
        }

        public override void DrawByDate(ref Graphics g, DateTime Date)
        {
            // The using block disposes the freshly built bitmap once it has been drawn; _Size is
            // read after BuildImage and so already includes any shadow.
            using (Bitmap bit = BuildImage(Date))
            {
                // Translating to Location lets the bitmap be drawn at 0,0; ResetTransform
                // afterwards restores g to the identity transform, not just removing this offset.
                g.TranslateTransform(Location.X, Location.Y);
                g.DrawImage(bit, 0, 0, _Size.Width, _Size.Height);
                g.ResetTransform();
            }
        }
    }




}
