/*
 * Builds a drop shadow for a bitmap from its alpha channel. AddBitmapShadow copies each pixel's
 * alpha into an enlarged mask at the shadow offset, blurs the mask, and tints it with the shadow
 * colour and strength. It then draws the source bitmap on top. The properties only hold settings
 * that each call reads. Pixels move between bitmaps and int arrays through GetPixels and
 * SetPixels.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ZensaTec.RenmeTix
{
    /// <summary>
    /// 位图阴影：按图像的透明度生成模糊、偏移的阴影，再把原图画在阴影之上
    /// </summary>
    public class BitmapShadow
    {
        private Color _Color = Color.Black;
        private int _Radius = 3;
        private int _Distance = 3;
        private double _Angle = 45;
        private byte _Alpha = 255;
        private byte _Layers = 1;

        /// <summary>
        /// 阴影颜色
        /// </summary>
        public Color Color
        {
            get { return _Color; }
            set { _Color = value; }
        }

        /// <summary>
        /// 模糊半径
        /// </summary>
        public int Radius
        {
            get { return _Radius; }
            set { _Radius = value; }
        }

        /// <summary>
        /// 阴影距离
        /// </summary>
        public int Distance
        {
            get { return _Distance; }
            set { _Distance = value; }
        }

        /// <summary>
        /// 阴影角度（度，0为向右，90为向下）
        /// </summary>
        public double Angle
        {
            get { return _Angle; }
            set { _Angle = value; }
        }

        /// <summary>
        /// 阴影透明度
        /// </summary>
        public byte Alpha
        {
            get { return _Alpha; }
            set { _Alpha = value; }
        }

        /// <summary>
        /// 阴影层数，层数越多阴影越浓
        /// </summary>
        public byte Layers
        {
            get { return _Layers; }
            set { _Layers = value; }
        }

        /// <summary>
        /// 返回加上阴影后的新位图。原图位于(左边距,上边距)，新位图向四周扩展以容纳阴影。
        /// </summary>
        public Bitmap AddBitmapShadow(Bitmap Source)
        {
            // A negative radius counts as 0, which also skips the blur passes.
            int r = Math.Max(0, _Radius);
            // The angle becomes a pixel offset. With the defaults (Distance 3, Angle 45), dx = dy
            // = round(2.12) = 2.
            int dx = (int)Math.Round(_Distance * Math.Cos(_Angle * Math.PI / 180));
            int dy = (int)Math.Round(_Distance * Math.Sin(_Angle * Math.PI / 180));
            // The margins make room for the blurred, offset shadow: the left side needs r - dx and
            // the right side r + dx, each floored at 0. With r = 3 and dx = 2, left = 1 and the
            // width grows by 1 + 5 = 6. A negative dx widens the left side instead.
            int left = Math.Max(0, r - dx);
            int top = Math.Max(0, r - dy);
            int w = Source.Width + left + Math.Max(0, r + dx);
            int h = Source.Height + top + Math.Max(0, r + dy);

            // 取原图的透明度，放到阴影的位置上
            int[] src = GetPixels(Source);
            int[] mask = new int[w * h];
            for (int y = 0; y < Source.Height; y++)
            {
                for (int x = 0; x < Source.Width; x++)
                {
                    // Shifting as uint makes the alpha of opaque pixels come out as 0–255 instead
                    // of a negative number. The target column x + left + dx is at least x + r,
                    // because left ≥ r - dx, so the shifted copy stays inside the mask.
                    mask[(y + top + dy) * w + x + left + dx] = (int)((uint)src[y * Source.Width + x] >> 24);
                }
            }

            // 横向、纵向各做两次均值模糊，近似高斯模糊
            for (int i = 0; i < 2 && r > 0; i++)
            {
                mask = BoxBlur(mask, w, h, r, 1, w);
                mask = BoxBlur(mask, h, w, r, w, 1);
            }

            int[] dst = new int[w * h];
            int rgb = _Color.ToArgb() & 0x00FFFFFF;
            for (int i = 0; i < dst.Length; i++)
            {
                // Layers (0 counts as 1) multiplies the blurred alpha before it is capped at 255,
                // and Alpha then scales the result. For example, a mask of 100 with 2 layers and
                // Alpha 128 gives min(255, 200) * 128 / 255 = 100.
                int a = Math.Min(255, mask[i] * Math.Max((int)_Layers, 1)) * _Alpha / 255;
                // Only the RGB part of the colour is kept, and each pixel's alpha comes from the
                // mask.
                dst[i] = (a << 24) | rgb;
            }

            // The shadow pixels are written first, so the source drawn afterwards sits on top. The
            // source is drawn at (left, top), not moved by the shadow offset.
            Bitmap Result = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            SetPixels(Result, dst);
            using (Graphics g = Graphics.FromImage(Result))
            {
                g.DrawImage(Source, left, top, Source.Width, Source.Height);
            }
            return Result;
        }

        /// <summary>
        /// 一维均值模糊。Length为每行的点数，Lines为行数，Step为同一行相邻点的间隔，LineStep为相邻行的间隔。
        /// </summary>
        private static int[] BoxBlur(int[] Data, int Length, int Lines, int Radius, int Step, int LineStep)
        {
            int[] Result = new int[Data.Length];
            // The edges are not padded: near the ends the sum holds fewer samples but is still
            // divided by Count, so values fade out. With Radius 1 at i = 0, the value is (Data[0]
            // + Data[1]) / 3.
            int Count = Radius * 2 + 1;
            for (int line = 0; line < Lines; line++)
            {
                int Start = line * LineStep;
                int Sum = 0;
                // Seeds the window for i = 0 with samples 0 through Radius, stopping early on
                // short lines.
                for (int i = 0; i <= Radius && i < Length; i++)
                {
                    Sum += Data[Start + i * Step];
                }
                for (int i = 0; i < Length; i++)
                {
                    Result[Start + i * Step] = Sum / Count;
                    // After writing position i, the window slides to i + 1: sample i + Radius + 1
                    // enters and sample i - Radius leaves.
                    if (i + Radius + 1 < Length)
                    {
                        Sum += Data[Start + (i + Radius + 1) * Step];
                    }
                    if (i - Radius >= 0)
                    {
                        Sum -= Data[Start + (i - Radius) * Step];
                    }
                }
            }
            return Result;
        }

        private static int[] GetPixels(Bitmap Bmp)
        {
            int[] Pixels = new int[Bmp.Width * Bmp.Height];
            BitmapData Data = Bmp.LockBits(new Rectangle(0, 0, Bmp.Width, Bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < Bmp.Height; y++)
                {
                    // Copies row by row because Stride can be larger than Width * 4. Requesting
                    // Format32bppArgb makes LockBits deliver ARGB ints whatever the bitmap's own
                    // format.
                    Marshal.Copy(Data.Scan0 + y * Data.Stride, Pixels, y * Bmp.Width, Bmp.Width);
                }
            }
            finally
            {
                // The bitmap is unlocked in finally, so it is released even if a copy throws.
                Bmp.UnlockBits(Data);
            }
            return Pixels;
        }

        private static void SetPixels(Bitmap Bmp, int[] Pixels)
        {
            BitmapData Data = Bmp.LockBits(new Rectangle(0, 0, Bmp.Width, Bmp.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                for (int y = 0; y < Bmp.Height; y++)
                {
                    // Writes back row by row for the same reason as GetPixels.
                    Marshal.Copy(Pixels, y * Bmp.Width, Data.Scan0 + y * Data.Stride, Bmp.Width);
                }
            }
            finally
            {
                Bmp.UnlockBits(Data);
            }
        }
    }
}
