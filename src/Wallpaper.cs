/*
 * Renders a desktop-sized wallpaper bitmap: BackColor fills the surface and, when a source image
 * is set, GetTransAndSize picks an offset and draw size from the style and alignment settings, and
 * BuildImage translates to that offset and draws the image, tiling it for Spelling under KeepSize.
 * DrawByDate copies that bitmap onto a caller's Graphics; BeginPreview writes it as a BMP to
 * ComVar.TmpWallPaper and passes that path to ComFun.SystemParametersInfo, and EndPreview deletes
 * the file. The serialization constructor and GetObjectData share five key names, and
 * ComVar.DeskTopWidth and DeskTopHeight set the output size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.IO;

namespace WallPaperCalendar3
{
    [Serializable]
    public class Wallpaper : ProgramElement
    {
        /// <summary>
        /// Null means only the background colour is drawn.
        /// </summary>
        private Bitmap _SourceImage;
        /// <summary>
        /// Fills the whole bitmap before the image, so it shows wherever the image leaves the
        /// surface uncovered; black unless set or deserialized.
        /// </summary>
        private Color _BackColor = Color.Black;
        /// <summary>
        /// BuildImage and GetTransAndSize both branch on this to stretch, keep natural size or keep
        /// proportion.
        /// </summary>
        private EnumWallpaperStyle _WallpaperStyle;
        /// <summary>
        /// Read only under the KeepSize style.
        /// </summary>
        private EnumWallpaperAlignment _WallpaperAlignment;
        /// <summary>
        /// Read only under the KeepProportion style; its entry is optional when deserializing.
        /// </summary>
        private EnumWallpaperAlignmentGeometric _WallpaperAlignmentGeometric;

        public Bitmap SourceImage
        {
            get { return (_SourceImage); }
            set { _SourceImage = value; }
        }

        public Color BackColor
        {
            get { return (_BackColor); }
            set { _BackColor = value; }
        }

        public EnumWallpaperStyle WallpaperStyle
        {
            get { return (_WallpaperStyle); }
            set { _WallpaperStyle = value; }
        }

        public EnumWallpaperAlignment WallpaperAlignment
        {
            get { return (_WallpaperAlignment); }
            set { _WallpaperAlignment = value; }
        }

        public EnumWallpaperAlignmentGeometric WallpaperAlignmentGeometric
        {
            get
            {
                return _WallpaperAlignmentGeometric;
            }
            set
            {
                _WallpaperAlignmentGeometric = value;
            }
        }

        /// <summary>
        /// Leaves SourceImage null, BackColor black and each enum at its zero value.
        /// </summary>
        public Wallpaper()
        {
        }

        public Wallpaper(System.Runtime.Serialization.SerializationInfo si, StreamingContext context)
            : base(si, context)
        {
            // SerializationInfo.GetValue throws when a name is missing, so these four entries are
            // required.
            _SourceImage = (Bitmap)si.GetValue("SourceImage", typeof(Bitmap));
            _BackColor = (Color)si.GetValue("BackColor", typeof(Color));
            _WallpaperStyle = (EnumWallpaperStyle)si.GetValue("WallpaperStyle", typeof(EnumWallpaperStyle));
            _WallpaperAlignment = (EnumWallpaperAlignment)si.GetValue("WallpaperAlignment", typeof(EnumWallpaperAlignment));
            // A missing WallpaperAlignmentGeometric entry is tolerated: the exception is swallowed
            // and the field keeps its zero value.
            try
            {
                _WallpaperAlignmentGeometric = (EnumWallpaperAlignmentGeometric)si.GetValue("WallpaperAlignmentGeometric", typeof(EnumWallpaperAlignmentGeometric));
            }
            catch { }
        }

        public override Bitmap BuildImage(DateTime Date)
        {
            // The output always has the desktop size from ComVar, whatever the image size; the
            // caller owns and disposes it.
            Bitmap tmpBitMap = new Bitmap(ComVar.DeskTopWidth, ComVar.DeskTopHeight);
            Graphics g = Graphics.FromImage(tmpBitMap);
            // Any exception in this block is swallowed, so a part-drawn or background-only bitmap
            // can be returned; finally releases the Graphics in every case.
            try
            {
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                // Cleared first so margins, letterbox bands and, with no image, the whole surface
                // show BackColor.
                g.Clear(_BackColor);

                if (_SourceImage != null)
                {
                    Point TransPoint = new Point(0, 0);
                    Size DrawSize = new Size(0, 0);
                    GetTransAndSize(ref TransPoint, ref DrawSize);
                    // The translation moves the origin, so each DrawImage below draws at 0,0
                    // relative to the computed offset; a negative offset crops the image.
                    g.TranslateTransform(TransPoint.X, TransPoint.Y);
                    switch (_WallpaperStyle)
                    {
                        case EnumWallpaperStyle.Tensile:
                            g.DrawImage(_SourceImage, 0, 0, DrawSize.Width, DrawSize.Height);
                            break;
                        case EnumWallpaperStyle.KeepSize:
                            if (_WallpaperAlignment == EnumWallpaperAlignment.Spelling)
                            {
                                // Tiles at natural size in rows and columns stepped by the image
                                // height and width from the top-left; with a 1920x1080 desktop and
                                // an 800x600 image, tiles start at x 0, 800, 1600 and y 0, 600,
                                // and the right and bottom ones are clipped at the bitmap edge.
                                for (int i = 0; i < ComVar.DeskTopHeight; i += _SourceImage.Height)
                                {
                                    for (int j = 0; j < ComVar.DeskTopWidth; j += _SourceImage.Width)
                                    {
                                        g.TranslateTransform(j, i);
                                        g.DrawImage(_SourceImage, 0, 0, DrawSize.Width, DrawSize.Height);
                                        // Resetting after each tile stops offsets from
                                        // accumulating; without it the third tile in a row would
                                        // land at 2400 instead of 1600. TransPoint is 0,0 for
                                        // Spelling, so the reset loses nothing.
                                        g.ResetTransform();
                                    }
                                }
                            }
                            else
                            {
                                g.DrawImage(_SourceImage, 0, 0, DrawSize.Width, DrawSize.Height);
                            }
                            break;
                        case EnumWallpaperStyle.KeepProportion:
                            g.DrawImage(_SourceImage, 0, 0, DrawSize.Width, DrawSize.Height);
                            break;
                        // Any other style draws with GetTransAndSize's defaults: natural size at
                        // the origin.
                        default:
                            g.DrawImage(_SourceImage, 0, 0, DrawSize.Width, DrawSize.Height);
                            break;
                    }
                    g.ResetTransform();
                }
            }
            catch { }
            finally
            {
                g.Dispose();
            }
            return tmpBitMap;
        }

        /// <summary>
        /// Needs _SourceImage to be non-null, which BuildImage checks first. The outputs start at
        /// the origin and the image's natural size, and keep those values for any style or
        /// alignment the switches do not match.
        /// </summary>
        private void GetTransAndSize(ref Point TransPoint, ref Size DrawSize)
        {
            TransPoint = new Point(0, 0);
            DrawSize = new Size(_SourceImage.Width, _SourceImage.Height);
            switch (_WallpaperStyle)
            {
                case EnumWallpaperStyle.Tensile:
                    TransPoint = new Point(0, 0);
                    // Stretches to exactly the desktop size, ignoring the aspect ratio.
                    DrawSize = new Size(ComVar.DeskTopWidth, ComVar.DeskTopHeight);
                    break;
                case EnumWallpaperStyle.KeepSize:
                    switch (_WallpaperAlignment)
                    {
                        case EnumWallpaperAlignment.Left:
                            // Each offset is desktop size minus image size: half of it centres on
                            // that axis, all of it puts the image flush against the right or
                            // bottom edge. A larger image gives a negative offset: a 2560-wide
                            // image centred on a 1920 desktop starts at x -320 and loses 320
                            // pixels on each side.
                            TransPoint = new Point(0, (ComVar.DeskTopHeight - _SourceImage.Height) / 2);
                            break;
                        case EnumWallpaperAlignment.Right:
                            TransPoint = new Point((ComVar.DeskTopWidth - _SourceImage.Width) / 1, (ComVar.DeskTopHeight - _SourceImage.Height) / 2);
                            break;
                        case EnumWallpaperAlignment.Top:
                            TransPoint = new Point((ComVar.DeskTopWidth - _SourceImage.Width) / 2, 0);
                            break;
                        case EnumWallpaperAlignment.Bottom:
                            TransPoint = new Point((ComVar.DeskTopWidth - _SourceImage.Width) / 2, (ComVar.DeskTopHeight - _SourceImage.Height) / 1);
                            break;
                        case EnumWallpaperAlignment.LeftTop:
                            TransPoint = new Point(0, 0);
                            break;
                        case EnumWallpaperAlignment.RightTop:
                            TransPoint = new Point((ComVar.DeskTopWidth - _SourceImage.Width) / 1, 0);
                            break;
                        case EnumWallpaperAlignment.LeftBottom:
                            TransPoint = new Point(0, (ComVar.DeskTopHeight - _SourceImage.Height) / 1);
                            break;
                        case EnumWallpaperAlignment.RightBottom:
                            TransPoint = new Point((ComVar.DeskTopWidth - _SourceImage.Width) / 1, (ComVar.DeskTopHeight - _SourceImage.Height) / 1);
                            break;
                        case EnumWallpaperAlignment.Center:
                            // With a 1920x1080 desktop and an 800x600 image, the centre offset is
                            // (560, 240).
                            TransPoint = new Point((ComVar.DeskTopWidth - _SourceImage.Width) / 2, (ComVar.DeskTopHeight - _SourceImage.Height) / 2);
                            break;
                        case EnumWallpaperAlignment.Spelling:
                            TransPoint = new Point(0, 0);
                            break;
                    }
                    // KeepSize always draws at natural size; only the offset depends on the
                    // alignment.
                    DrawSize = new Size(_SourceImage.Width, _SourceImage.Height);
                    break;
                case EnumWallpaperStyle.KeepProportion:
                    // HeightAtFullWidth is the height that keeps the aspect ratio when the width
                    // fills the desktop; WidthAtFullHeight is the width when the height fills it.
                    // Multiplying before dividing keeps integer precision, and the result is
                    // truncated. With a 1920x1080 desktop and an 800x600 image, both are 1440.
                    int HeightAtFullWidth = ComVar.DeskTopWidth * _SourceImage.Height / _SourceImage.Width;
                    int WidthAtFullHeight = ComVar.DeskTopHeight * _SourceImage.Width / _SourceImage.Height;
                    // WidthEqual choices fill the width and place the scaled height at top, middle
                    // or bottom; HieghtEqual choices fill the height and place the scaled width at
                    // left, middle or right. With 1920x1080 and 800x600, WidthEqualAndCenter draws
                    // 1920x1440 at y -180, cropping 180 rows top and bottom, while
                    // HieghtEqualAndCenter draws 1440x1080 at x 240, leaving 240-pixel BackColor
                    // bands on each side.
                    switch (_WallpaperAlignmentGeometric)
                    {
                        case EnumWallpaperAlignmentGeometric.WidthEqualAndTop:
                            TransPoint = new Point(0, 0);
                            DrawSize = new Size(ComVar.DeskTopWidth, HeightAtFullWidth);
                            break;
                        case EnumWallpaperAlignmentGeometric.WidthEqualAndCenter:
                            TransPoint = new Point(0, (ComVar.DeskTopHeight - HeightAtFullWidth) / 2);
                            DrawSize = new Size(ComVar.DeskTopWidth, HeightAtFullWidth);
                            break;
                        case EnumWallpaperAlignmentGeometric.WidthEqualAndBottom:
                            // Using the whole height difference as the offset lines up the image's
                            // bottom edge with the desktop's; here 1080 - 1440 gives -360, keeping
                            // the bottom rows.
                            TransPoint = new Point(0, ComVar.DeskTopHeight - HeightAtFullWidth);
                            DrawSize = new Size(ComVar.DeskTopWidth, HeightAtFullWidth);
                            break;

                        case EnumWallpaperAlignmentGeometric.HieghtEqualAndLeft:
                            TransPoint = new Point(0, 0);
                            DrawSize = new Size(WidthAtFullHeight, ComVar.DeskTopHeight);
                            break;
                        case EnumWallpaperAlignmentGeometric.HieghtEqualAndCenter:
                            TransPoint = new Point((ComVar.DeskTopWidth - WidthAtFullHeight) / 2, 0);
                            DrawSize = new Size(WidthAtFullHeight, ComVar.DeskTopHeight);
                            break;
                        case EnumWallpaperAlignmentGeometric.HieghtEqualAndRight:
                            TransPoint = new Point(ComVar.DeskTopWidth - WidthAtFullHeight, 0);
                            DrawSize = new Size(WidthAtFullHeight, ComVar.DeskTopHeight);
                            break;
                    }
                    break;
            }
        }

        public override void DrawByDate(ref Graphics g, DateTime Date)
        {
            // Renders a fresh bitmap and draws it at the origin at its own pixel size, covering a
            // desktop-sized area of g; the temporary bitmap is disposed once copied, and g is not
            // replaced.
            using (Bitmap tmpBitmap = BuildImage(Date))
            {
                g.DrawImage(tmpBitmap, 0, 0, tmpBitmap.Width, tmpBitmap.Height);
            }
        }

        public override void BeginPreview(DateTime Date)
        {
            using (Bitmap tmpBitmap = BuildImage(Date))
            {
                // The call below receives only the file path, so the bitmap must be saved first;
                // the call is made only when the file exists.
                tmpBitmap.Save(ComVar.TmpWallPaper, ImageFormat.Bmp);
                if (File.Exists(ComVar.TmpWallPaper))
                {
                    ComFun.SystemParametersInfo(20, 1, ComVar.TmpWallPaper, 0x3);
                }
            }
        }

        public override void EndPreview(DateTime Date)
        {
            // Removes the temporary BMP from BeginPreview; with no file present nothing happens.
            if (File.Exists(ComVar.TmpWallPaper))
            {
                File.Delete(ComVar.TmpWallPaper);
            }
        }

        public override BaseSetControl GetSetControl()
        {
            return new ucWallpaperSet(this);
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Key names must match the serialization constructor; WallpaperAlignmentGeometric is
            // always written, though reading it back is optional.
            info.AddValue("SourceImage", _SourceImage);
            info.AddValue("BackColor", _BackColor);
            info.AddValue("WallpaperStyle", _WallpaperStyle);
            info.AddValue("WallpaperAlignment", _WallpaperAlignment);
            info.AddValue("WallpaperAlignmentGeometric", _WallpaperAlignmentGeometric);
        }
    }
}
