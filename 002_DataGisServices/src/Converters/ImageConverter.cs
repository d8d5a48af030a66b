/*
 * Two bitmap helpers built on System.Drawing. ConvertTo8bBMP reads a 32×32 image and writes a
 * 4-bit indexed BMP: it maps each pixel to the nearest of the 16 default palette entries and packs
 * two indices per byte straight into the locked bitmap buffer. GetRotateBitmap returns the image
 * rotated about its centre on a canvas of the same size.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Data.Gis.Model;

namespace Data.Gis.Services.Converters
{
    public class ImageConverter
    {
        public static void ConvertTo8bBMP(string inpFile, string outpFile)
        {
            if (File.Exists(inpFile))
            {
                Bitmap inpBmp = new Bitmap(inpFile);
                // With only 32×32 accepted, each 4-bit row is exactly 16 bytes, matching the
                // stride, so the packing index can run straight across rows with no padding.
                if (inpBmp.Width != 32 || inpBmp.Height != 32)
                {
                    throw new InvalidDataException("Поддерживаются иконки размером только 32 на 32");
                }
                Bitmap outBmp = new Bitmap(inpBmp.Width, inpBmp.Height, PixelFormat.Format4bppIndexed);
                Rectangle rect = new Rectangle(0, 0, outBmp.Width, outBmp.Height);
                // The buffer is copied out of the new, still empty output bitmap; indices are ORed
                // into it and copied back before UnlockBits.
                BitmapData inpBmpData = outBmp.LockBits(rect, ImageLockMode.ReadWrite, outBmp.PixelFormat);
                IntPtr inpBmpAdr = inpBmpData.Scan0;
                int inpBytes = inpBmpData.Stride * outBmp.Height;
                byte[] arrayRGB = new byte[inpBytes];
                System.Runtime.InteropServices.Marshal.Copy(inpBmpAdr, arrayRGB, 0, inpBytes);

                bool isFirst = true;
                int curPos = 0;
                for (int hh = 0; hh < inpBmp.Height; hh++)
                {
                    for (int ww = 0; ww < inpBmp.Width; ww++)
                    {
                        Color minDiff = outBmp.Palette.Entries[0];
                        Color nextColor = inpBmp.GetPixel(ww, hh);
                        byte curNum = 0;

                        // Fully transparent pixels always take palette index 15.
                        if (nextColor.A == 0)
                        { minDiff = outBmp.Palette.Entries[15]; curNum = 15; }

                        else for (byte i = 0; i < outBmp.Palette.Entries.Length; i++)
                            {
                                Color s = outBmp.Palette.Entries[i];
                                // The nearest colour is chosen by summed absolute RGB differences;
                                // the comparison is strict, so on a tie the lower index wins.
                                if (Math.Abs(s.R - nextColor.R) + Math.Abs(s.G - nextColor.G) + Math.Abs(s.B - nextColor.B)
                                    < Math.Abs(nextColor.R - minDiff.R) + Math.Abs(nextColor.G - minDiff.G) + Math.Abs(nextColor.B - minDiff.B))
                                { minDiff = s; curNum = i; }
                            }

                        // The first pixel of a pair fills the high nibble and the second fills the
                        // low nibble, then the byte index advances; indices 3 then 12 give 0x3C.
                        if (isFirst)
                            arrayRGB[curPos] = Convert.ToByte(arrayRGB[curPos] | ((curNum & 0x0F) << 4));
                        else
                        {
                            arrayRGB[curPos] = Convert.ToByte(arrayRGB[curPos] | ((curNum & 0x0F)));
                            curPos++;
                        }
                        isFirst = !isFirst;
                    }
                    
                }
                System.Runtime.InteropServices.Marshal.Copy(arrayRGB, 0, inpBmpAdr, inpBytes);
                outBmp.UnlockBits(inpBmpData);
                // Missing output folders are created and any existing output file is replaced.
                String dt = Path.GetDirectoryName(outpFile);
                if(!String.IsNullOrEmpty(dt) && !Directory.Exists(dt))
                    Directory.CreateDirectory(dt);
                if(File.Exists(outpFile))
                File.Delete(outpFile);
                outBmp.Save(outpFile, ImageFormat.Bmp);
                inpBmp.Dispose();
                outBmp.Dispose();


            }
            else
            { throw new FileNotFoundException("Не найден файл " + inpFile); }
        }

        public static Bitmap GetRotateBitmap(Image sourceBitmap, float angle)
        {
            // The angle is in degrees, as Matrix.RotateAt takes it; zero returns a plain copy.
            if (angle == 0)
                return new Bitmap(sourceBitmap);

            Bitmap res = new Bitmap(sourceBitmap.Width, sourceBitmap.Height);
            Graphics g = Graphics.FromImage(res);
            Matrix m = new Matrix();
            // The centre uses integer division, so for a width of 33 the pivot x is 16.
            m.RotateAt(angle, new PointF(res.Width / 2, res.Height / 2), MatrixOrder.Append);
            var gp = new System.Drawing.Drawing2D.GraphicsPath();
            // DrawImage with three points maps the image's top-left, top-right and bottom-left
            // corners onto them, so rotating these corners rotates the whole picture; anything
            // pushed outside the unchanged canvas is cut off.
            gp.AddPolygon(new Point[] { new Point(0, 0), new Point(res.Width, 0), new Point(0, res.Height) });
            
            using (m)
            using (gp)
            {
                gp.Transform(m);
                var rect = gp.PathPoints;
                g.DrawImage(sourceBitmap, rect);
            }
            g.Dispose();
            m.Dispose();
            gp.Dispose();
            return res;
        }

    }
}
