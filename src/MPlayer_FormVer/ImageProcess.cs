/*
 * Static GDI+ helpers that build the player's bitmaps: encoding an image as Base64, stacking layer
 * bitmaps, rotating about the centre, picking one of several ADAS pictures, plotting a G-scope
 * trace, and making or loading thumbnails. Each drawing method creates a fresh bitmap and draws
 * into it through a Graphics object disposed by a using block. Ownership of the result passes to
 * the caller. GetScopeImage maps each chart sample to pixels through the private GetPoint.
 * CreateThumbProcess only prepares an external converter process; starting it and reading its
 * output file, for instance with CreateThumbPicture, is left to the caller.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Diagnostics;
using MPlayer_FormVer.DataClass;
using System.IO;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer
{
    public static class ImageProcess
    {
        //指定されたBitmapを、指定形式(null時は元の形式)で、Base64文字列に変換する
        public static string GetBase64FromImage(Bitmap bmp_, ImageFormat imgFmt = null)
        {
            // The stream only lives for this call; ToArray copies the encoded bytes out before it
            // is disposed.
            using (MemoryStream ms = new MemoryStream())
            {
                // With no format given, the bitmap's RawFormat is used, so the image is re-encoded
                // in the format it was loaded from.
                bmp_.Save(ms, (imgFmt == null) ? bmp_.RawFormat : imgFmt);

                return Convert.ToBase64String(ms.ToArray());
            }
        }

        //baseBMPにlayerBMPsを、上書きする形で適用する
        public static Bitmap OverlayBmp(Bitmap baseBMP, Bitmap[] layerBMPs)
        {
            // The result has the base's size, so layer pixels outside it are cut off; an empty
            // layer array yields a plain copy of the base.
            Bitmap outBmp = new Bitmap(baseBMP.Width, baseBMP.Height);
            using (Graphics g = Graphics.FromImage(outBmp))
            {
                //元画像
                g.DrawImage(baseBMP, 0, 0);
                //上乗せ描画
                foreach (Bitmap res in layerBMPs)
                {
                    // Layers are drawn at the origin in array order, so a later layer covers
                    // earlier ones wherever it is opaque.
                    g.DrawImage(res, 0, 0);
                }
            }
            return outBmp;
        }

        //inBmpをangle(-360.0f～360.0f)回転する
        public static Bitmap RotateBmp(Bitmap inBMP, float angle)
        {
            // Output keeps the input's size, so rotated corners that fall outside it are clipped
            // rather than the canvas growing.
            Bitmap outBMP = new Bitmap(inBMP.Width, inBMP.Height);
            using (Graphics gr = Graphics.FromImage(outBMP))
            {
                gr.FillRectangle(Brushes.Transparent, new Rectangle(new Point(0, 0), outBMP.Size));
                // The three transforms, appended in order, move the image centre to the origin,
                // rotate there by angle degrees, then move it back, so the turn happens about the
                // centre: for a 100x50 image the centre (50,25) goes to (0,0), turns, and returns
                // to (50,25).
                gr.TranslateTransform(-inBMP.Width / 2.0f, -inBMP.Height / 2.0f);
                gr.RotateTransform(angle, System.Drawing.Drawing2D.MatrixOrder.Append);
                gr.TranslateTransform(inBMP.Width / 2.0f, inBMP.Height / 2.0f, System.Drawing.Drawing2D.MatrixOrder.Append);
                // Set before drawing so the resampling of rotated pixels uses bilinear filtering.
                gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                gr.DrawImageUnscaled(inBMP, 0, 0);
            }
            return outBMP;
        }

        //ADAS矢印
        public static Image DrawADASPict(ADASData aData, Size target,Bitmap[] res)
        {
            // Whichever picture is chosen is stretched to fill this target rectangle.
            Bitmap outBMP = new Bitmap(target.Width, target.Height);
            Rectangle dest = new Rectangle(0, 0, outBMP.Width, outBMP.Height);
            using (Graphics gr = Graphics.FromImage(outBMP))
            {
                gr.FillRectangle(Brushes.Transparent, dest);
                // Start delay takes priority over front crash, and when both are OFF the white
                // picture is drawn; res must hold an entry at each ENUM_ADAS index used here.
                if (aData.StartDelay.Condition != ENUM_MODE.OFF)
                {
                    gr.DrawImage(res[(int)ENUM_ADAS.STARTDELAY], dest);
                    return outBMP;
                }
                else if (aData.FrontCrash.Condition != ENUM_MODE.OFF)
                {
                    gr.DrawImage(res[(int)ENUM_ADAS.FRONTCRASH], dest);
                    return outBMP;
                }
                gr.DrawImage(res[(int)ENUM_ADAS.WHITE], dest);
            }
            return outBMP;
        }
        //Gスコープ
        public static Image GetScopeImage(ChartData[] chData, int id, double maxValue, Size target)
        {
            // The dot is 10x10 pixels and the plotted scope area is a fixed 108x108, whatever the
            // target size.
            Size dotSize = new Size(10, 10);
            Size scopeSize = new Size(108, 108);

            // Takes samples 0 through id inclusive, so an id below 0 gives no points and an id
            // past the end gives all of them; the points are computed before the size check below.
            Point[] points = chData.Where((data, index) => index <= id).Select(data => GetPoint(data, maxValue, target, scopeSize)).ToArray();
            // A non-positive size cannot back a bitmap, so null is returned instead.
            if (target.Width <= 0 || target.Height <= 0)
            {
                return null;
            }

            Image img = new Bitmap(target.Width, target.Height);
            using (Pen graphPen = new Pen(Color.FromArgb(255, 255, 160), 1.5f))
            {
                using (Brush dotBrush = new SolidBrush(Color.FromArgb(255, 165, 0)))
                {
                    using (Graphics gr = Graphics.FromImage(img))
                    {

                        //元画像
                        gr.DrawImage(Properties.Resources.scopeBack, new Rectangle(0, 0, target.Width, target.Height));
                        if (points.Count() == 0)
                        {
                            //ここで帰ることで、フリーズすることを防ぐ
                            return img;
                        }
                        // A line needs at least two points; a single sample only gets the dot.
                        if (points.Count() >= 2)
                        {
                            gr.DrawLines(graphPen, points);
                        }
                        Point lastPoint = points.Last();
                        // The dot is centred on the newest sample: with a last point of (73,100)
                        // its rectangle starts at (68,95).
                        gr.FillEllipse(dotBrush, new Rectangle(lastPoint.X - dotSize.Width / 2, lastPoint.Y - dotSize.Height / 2, dotSize.Width, dotSize.Height));
                    }
                }
            }

            return img;
        }

        //ffmpeg
        public static Process CreateThumbProcess(string inFile, string outFile)
        {
            // The Process is only configured here, never started; the caller starts it and then
            // looks for outFile.
            Process thumbProcess = null;
            try
            {
                int thumbWidth = ConstC.THUMB_WIDTH;
                int thumbHeight = ConstC.THUMB_HEIGHT;
                // For a width of 160 and a height of 120 this gives 160x120.
                string thumbSize = thumbWidth.ToString() + "x" + thumbHeight.ToString();

                //外部コンバーターの有無でサムネイル表示を分岐
                string thumbCreateExe, ffmpegExe;
                thumbCreateExe = Path.Combine(Application.StartupPath, "ThumCreate.exe");
                ffmpegExe = Path.Combine(Application.StartupPath, "ffmpeg.exe");
                //ffmpegが存在したら
                if (File.Exists(ffmpegExe))
                {


                    // The ffmpeg arguments seek to 0 seconds, read inFile and write a single MJPEG
                    // frame at the thumbnail size to outFile; the paths are quoted so that spaces
                    // survive.
                    string ffmpegArg = String.Format("-ss 0 -i \"{0}\" -frames 1 -vcodec mjpeg -s \"{1}\" \"{2}\""
                        , inFile, thumbSize, outFile);
                    thumbProcess = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = ffmpegExe,
                            Arguments = ffmpegArg,
                            CreateNoWindow = true,
                            UseShellExecute = false,
                            WindowStyle = ProcessWindowStyle.Hidden,
                        }
                    };
                }
                else//ffmpegが存在しなかったら、これまで通り。
                {
                    // The fallback converter takes the input path, output path, width and height
                    // as positional arguments.
                    string thumbCreateArg = string.Format("\"{0}\" \"{1}\" {2} {3}", inFile, outFile, thumbWidth, thumbHeight);
                    thumbProcess = new Process
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = thumbCreateExe,
                            Arguments = thumbCreateArg,
                            CreateNoWindow = true,
                            UseShellExecute = false,
                            WindowStyle = ProcessWindowStyle.Hidden
                        }
                    };
                }
            }
            catch(Exception ecp)
            {
                // Any failure while preparing the process is logged and turns into a null return,
                // which callers test before starting it.
                MainForm.Log.Write("サムネイル取得できない:" + ecp);
                return null;
            }
            return thumbProcess;
        }

        /// <summary>
        /// Reads an image file and stretches it onto a new bitmap of thumbSize; a missing file or
        /// any load or draw failure returns null.
        /// </summary>
        public static Image CreateThumbPicture(string path_, Size thumbSize)
        {
            if (!File.Exists(path_)) return null;
            Image tnImg = null;
            try
            {
                tnImg = new Bitmap(thumbSize.Width, thumbSize.Height);
                // The source image is disposed before its stream closes, as Image.FromStream
                // requires, and only the drawn copy is kept, so the file is not held open
                // afterwards.
                using (FileStream fs = File.OpenRead(path_))
                {
                    using (Image img = Image.FromStream(fs))
                    {
                        using (Graphics gr = Graphics.FromImage(tnImg))
                        {
                            gr.DrawImage(img, 0, 0, tnImg.Width, tnImg.Height);
                        }
                    }
                }
                return tnImg;
            }
            catch(Exception ecp){
                // The partly built bitmap is disposed so a failed load does not leak it.
                if (tnImg != null) tnImg.Dispose();
                MainForm.Log.Write(ecp.ToString());
                return null;
            }
        }

        //リソースから画像を読み込む
        public static Bitmap Resource2Bitmap(Bitmap res_, Size size_)
        {
            // Any bitmap is accepted; it is stretched to size_ into a new bitmap owned by the
            // caller.
            Bitmap resized = new Bitmap(size_.Width, size_.Height);
            using (Graphics gr = Graphics.FromImage(resized))
            {
                gr.DrawImage(res_, new Rectangle(0, 0, size_.Width, size_.Height));
            }
            return resized;
        }


        #region privateメソッド
        /// <summary>
        /// Maps one sample's magnitude and angle (in radians, as Math.Cos and Math.Sin take it) to
        /// a pixel around the target's centre. The scale is half the scope size, taken with integer
        /// division, divided by maxValue, so maxValue maps to 54 pixels.
        /// </summary>
        private static Point GetPoint(ChartData chData, double maxValue, Size target, Size scopeSize)
        {
            PointF scopeCenter = new PointF(target.Width / 2f, target.Height / 2f);
            double scopeRatioX = (scopeSize.Width / 2) / maxValue;
            double scopeRatioY = (scopeSize.Height / 2) / maxValue;
            double value = chData.VectorValue;
            // Only the upper bound is clamped, so oversized values sit on the rim.
            if (value > maxValue) value = maxValue;
            double x = value * Math.Cos(chData.VectorAngle);
            double y = value * Math.Sin(chData.VectorAngle);
            // X is subtracted and Y added: with target 200x200, maxValue 1, value 0.5 and angle 0,
            // x is 0.5 and the ratio 54, giving (73,100), left of centre.
            int realX = (int)(scopeCenter.X - x * scopeRatioX);
            int realY = (int)(scopeCenter.Y + y * scopeRatioY);
            return new Point(realX, realY);
        }
        #endregion
    }
}
