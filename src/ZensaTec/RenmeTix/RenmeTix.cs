/*
 * Loads image files into GDI+ bitmaps and builds recolored copies of images: a translucent copy, a
 * gray copy and a one-color silhouette. Icon files are drawn onto a fixed 48x48 canvas, and other
 * files go straight to the Bitmap constructor. Each method returns a new Bitmap that the caller
 * owns, and no state is shared between calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace ZensaTec.RenmeTix
{
    public class RenmeTix
    {
        public static Bitmap GetImageFromFile(string FileName)
        {
            Bitmap btm = null;
            // The extension is lowercased, so "a.ICO" also takes the icon path. A name with no
            // extension yields an empty extension and goes to the Bitmap constructor.
            if (Path.GetExtension(FileName).ToLower() == ".ico")
            {
                // Every icon is scaled to 48x48 whatever its stored sizes are, over a blank
                // canvas.
                Bitmap btmp = new Bitmap(48, 48);
                using (Icon ic = new Icon(FileName))
                {
                    using (Graphics g = Graphics.FromImage(btmp))
                    {
                        g.CompositingMode = CompositingMode.SourceOver;
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.DrawIcon(ic, new Rectangle(0, 0, 48, 48));
                    }
                }
                btm = btmp;
            }
            else
            {
                btm = new Bitmap(FileName);
            }
            return btm;
        }

        // 设置图像的透明度
        public static Bitmap SetImageAlphaValue(Image souImage, float Opacity)
        {
            Bitmap destImage = new Bitmap(souImage.Width, souImage.Height);
            ImageAttributes imgAttr = new ImageAttributes();
            ColorMatrix ClrMat = new ColorMatrix();
            // Matrix33 scales only alpha. With Opacity 0.5, a pixel with alpha 200 gets alpha 100,
            // and RGB is left unchanged.
            ClrMat.Matrix33 = Opacity;
            imgAttr.SetColorMatrix(ClrMat);
            using (imgAttr)
            using (Graphics g = Graphics.FromImage(destImage))
            {
                // SourceCopy writes the scaled alpha as it is instead of blending it onto the
                // empty destination.
                g.CompositingMode = CompositingMode.SourceCopy;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.DrawImage(souImage, new Rectangle(0, 0, souImage.Width, souImage.Height), 0, 0, souImage.Width, souImage.Height, GraphicsUnit.Pixel, imgAttr);
            }
            return destImage;
        }
        
        // 消除图像的彩色
        public static Bitmap DelColor(Image souImage)
        {
            Bitmap destImage = new Bitmap(souImage);
            for (int x = destImage.Width - 1; x >= 0; x--)
            {
                for (int y = destImage.Height - 1; y >= 0; y--)
                {
                    Color clr = destImage.GetPixel(x, y);
                    // The brightest channel becomes the gray level, so (30,200,90) turns into
                    // (200,200,200) with the same alpha. This is lighter than a luminance average.
                    int Max = Math.Max(clr.R, clr.G);
                    Max = Math.Max(Max, clr.B);
                    Color newClr = Color.FromArgb(clr.A, Max, Max, Max);
                    destImage.SetPixel(x, y, newClr);
                }
            }
            return destImage;
        }


        // 颜色替换
        public static Bitmap ChangeColor(Image souImage, Color NewColor)
        {
            Bitmap destImage = new Bitmap(souImage);
            for (int x = destImage.Width - 1; x >= 0; x--)
            {
                for (int y = destImage.Height - 1; y >= 0; y--)
                {
                    // Only pixels that are not fully transparent are replaced. They take
                    // NewColor's own alpha, so soft edges lose their partial transparency.
                    if (destImage.GetPixel(x, y).A > 0)
                    {
                        destImage.SetPixel(x, y, NewColor);
                    }
                }
            }
            return destImage;
        }
    }
}
