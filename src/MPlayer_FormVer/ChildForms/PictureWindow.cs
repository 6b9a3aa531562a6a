/*
 * Shows one photo in a borderless black form, with an optional rear photo scaled to the same
 * height and placed to its right. LoadImage builds the combined bitmap, reads the first valid
 * position from the photo's info file and applies the stored zoom and center. Two sets of values
 * are kept: settings written through Multi and the CenterRate properties, and draw values used by
 * OnPaint. SetDrawPosition copies the settings into the draw values, TrimImage sets the draw
 * values directly, and OnPaint crops and fits the image. Full-screen switching is handed to the
 * main form.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// 写真表示ウィンドウ（動画パネルの上に重ねて表示）
    /// </summary>
    public class PictureWindow : Form
    {
        // 表示中の画像（フロント＋リアを横に並べたもの）
        private Bitmap image;
        private LocationData loc;
        /// <summary>
        /// Changed only by the FullScreen setter; double-click and Escape read it but only ask the
        /// main form to switch.
        /// </summary>
        private bool fullScreen;

        // 表示位置の設定値（プレイヤーと同じ）
        private int multi = 1;
        private double centerX = 0.5;
        private double centerY = 0.5;

        // 実際に描画に使う値
        private int drawMulti = 1;
        private double drawCenterX = 0.5;
        private double drawCenterY = 0.5;

        public PictureWindow()
        {
            Text = string.Empty;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.Black;
            KeyPreview = true;
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            loc = CreateInvalidLocation();
        }

        /// <summary>
        /// フルスクリーン表示中か
        /// </summary>
        public bool FullScreen
        {
            set
            {
                fullScreen = value;
                Invalidate();
            }
        }

        /// <summary>
        /// デジタルズーム度合い
        /// </summary>
        public int Multi
        {
            // Zoom and center settings are only stored; nothing is redrawn until SetDrawPosition
            // runs.
            set { multi = value; }
        }

        /// <summary>
        /// 描画範囲のX中心点
        /// </summary>
        public double CenterRateX
        {
            set { centerX = value; }
        }

        /// <summary>
        /// 描画範囲のY中心点
        /// </summary>
        public double CenterRateY
        {
            set { centerY = value; }
        }

        /// <summary>
        /// 表示中の写真の位置情報（無ければ無効な位置）
        /// </summary>
        public LocationData Loc
        {
            get { return loc; }
        }

        /// <summary>
        /// 描画位置を再設定
        /// </summary>
        public void SetDrawPosition()
        {
            TrimImage(multi, centerX, centerY);
        }

        /// <summary>
        /// 指定の拡大率・中心点で描画（設定値は変えない）
        /// </summary>
        public void TrimImage(int multi_, double centerRateX, double centerRateY)
        {
            // A zoom below 1 is raised to 1, which keeps the divisions in OnPaint from dividing by
            // zero.
            drawMulti = Math.Max(multi_, 1);
            drawCenterX = centerRateX;
            drawCenterY = centerRateY;
            Invalidate();
        }

        /// <summary>
        /// プレイリストの写真を読み込んで表示
        /// </summary>
        public void LoadImage(PlayListWindow list, int index)
        {
            // An invalid list or index returns without change. The second path list is optional
            // and may be shorter than the first.
            if (list == null || index < 0 || index >= list.PicturePaths.Count) return;
            string path = list.PicturePaths[index];
            string path2 = (list.PicturePaths2 != null && index < list.PicturePaths2.Count) ? list.PicturePaths2[index] : null;

            Bitmap bmp;
            try
            {
                bmp = CreateImage(path, path2);
            }
            catch (Exception ex)
            {
                // When the image cannot be built, the error is logged and the previous image and
                // location stay shown.
                MainForm.Log?.Write("PictureWindow.LoadImage {0}", ex);
                return;
            }

            // The old bitmap is disposed only after the new one exists.
            if (image != null) image.Dispose();
            image = bmp;
            loc = ReadLocation(path);

            Visible = true;
            BringToFront();
            list.ChangeImageSelection(path);
            SetDrawPosition();
        }

        // フロントとリア（あれば高さを揃えて右側）を横に並べた画像を作る
        private static Bitmap CreateImage(string path, string path2)
        {
            using (Bitmap front = LoadBitmap(path))
            using (Bitmap rear = (!string.IsNullOrEmpty(path2) && File.Exists(path2)) ? LoadBitmap(path2) : null)
            {
                // The rear width is scaled to keep its aspect ratio at the front's height. A
                // 1280×720 rear beside a 1920×1080 front becomes 1920 wide, giving a 3840×1080
                // result. Without a usable rear path the width is 0 and only the front is drawn.
                int rearWidth = rear == null ? 0 : (int)((double)rear.Width * front.Height / rear.Height);
                var bmp = new Bitmap(front.Width + rearWidth, front.Height);
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Black);
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(front, 0, 0, front.Width, front.Height);
                    if (rear != null)
                    {
                        g.DrawImage(rear, front.Width, 0, rearWidth, front.Height);
                    }
                }
                return bmp;
            }
        }

        // ファイルをロックしないように読み込む
        private static Bitmap LoadBitmap(string path)
        {
            // The new Bitmap is built while the stream is still open, because Image.FromStream
            // needs its stream for as long as that image is used.
            using (var stream = new MemoryStream(File.ReadAllBytes(path)))
            using (var img = Image.FromStream(stream))
            {
                return new Bitmap(img);
            }
        }

        private static LocationData CreateInvalidLocation()
        {
            // Placeholder returned by Loc before any photo loads and whenever no usable position
            // is found.
            return new LocationData(DateTime.MinValue, -999, -999, string.Empty, -1, 0, false, false);
        }

        // 写真のNMEAファイルから最初の有効な位置を読む
        private static LocationData ReadLocation(string path)
        {
            try
            {
                // Takes the first NMEA point that Maps.IsInRange accepts. A missing info file, no
                // accepted point or any exception gives the placeholder.
                DCFInfo info = MainForm.Instance.GetVideoDCFInfo(path);
                if (info != null && File.Exists(info.InfoFilePath))
                {
                    var nmea = new NMEA(info.InfoFilePath);
                    LocationData found = nmea.LocDatas.Datas.FirstOrDefault(d => Maps.IsInRange(d.Lon, d.Lat));
                    if (found != null) return found;
                }
            }
            catch (Exception ex)
            {
                MainForm.Log?.Write("PictureWindow.ReadLocation {0}", ex);
            }
            return CreateInvalidLocation();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image == null) return;

            // 拡大範囲（プレイヤーと同じ計算。右下もはみ出さないように収める）
            int cropWidth = image.Width / drawMulti;
            int cropHeight = image.Height / drawMulti;
            int x = Math.Max((int)(image.Width * drawCenterX) - cropWidth / 2, 0);
            int y = Math.Max((int)(image.Height * drawCenterY) - cropHeight / 2, 0);
            x = Math.Min(x, image.Width - cropWidth);
            y = Math.Min(y, image.Height - cropHeight);
            // An image smaller than the zoom factor gives a zero-sized crop, and nothing is drawn.
            if (cropWidth <= 0 || cropHeight <= 0) return;

            // 縦横比を保ってウィンドウ中央に収める
            Size client = ClientSize;
            // The smaller of the two scale factors keeps the whole crop visible, and the leftover
            // space is split evenly into black bars.
            double scale = Math.Min((double)client.Width / cropWidth, (double)client.Height / cropHeight);
            int drawWidth = (int)(cropWidth * scale);
            int drawHeight = (int)(cropHeight * scale);
            var dest = new Rectangle((client.Width - drawWidth) / 2, (client.Height - drawHeight) / 2, drawWidth, drawHeight);

            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            e.Graphics.DrawImage(image, dest, new Rectangle(x, y, cropWidth, cropHeight), GraphicsUnit.Pixel);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            ToggleFullScreen(!fullScreen);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape && fullScreen)
            {
                ToggleFullScreen(false);
            }
        }

        // 自身のイベント処理中に親を付け替えないよう、メインフォーム側で後から切り替える
        private void ToggleFullScreen(bool full)
        {
            // Without a main form nothing happens.
            MainForm main = MainForm.Instance;
            if (main == null) return;
            main.BeginInvoke((Action)(() =>
            {
                if (full)
                {
                    main.DetachPictureboxFromWindow();
                }
                else
                {
                    main.AttachPictureboxToWindow(true);
                }
            }));
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the combined bitmap together with the form.
            if (disposing && image != null)
            {
                image.Dispose();
                image = null;
            }
            base.Dispose(disposing);
        }
    }
}
