/*
 * Connects the main form to its video player. It applies zoom and view-point presets, keeps
 * playback speed across media changes, updates the labels, play button and trackbar on player
 * events, and captures still frames to image files. A timer tick copies the player position into
 * the trackbar in milliseconds and, while not playing, moves the chart line, so GetMediaLength
 * must first have set the trackbar maximum and cached the length. Frame capture reads the trackbar
 * position to pick the matching location and chart entries, then writes them with the recording
 * time as EXIF tags. Shared state includes screenState, playbackSpeed, mediaLength,
 * previousFilePath and the location, chart and video lists.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;

using ChartData = MPlayer_FormVer.DataClass.ChartData;
using LocationData = MPlayer_FormVer.DataClass.LocationData;
using DCFInfo = MPlayer_FormVer.DataClass.DCFInfo;

using MPlayer_FormVer.ChildForms;


namespace MPlayer_FormVer
{
    public partial class MainForm : Form, IMessageFilter
    {

        /// <summary>
        /// Hides the player, optionally seeks, waits interval ms on the calling thread, then
        /// refreshes and shows it again. DSP mode skips all of it, and a negative playPosition
        /// skips the seek.
        /// </summary>
        public void UpdateMediaPlayer(int interval, double playPosition)
        {
            if (player.PlayerMode == VideoPlayer.PLAYER_MODE.DSP)
            {
                return;
            }
            player.Visible = false;
            if (playPosition >= 0)
            {
                player.PlayPosition = playPosition;
            }

            System.Threading.Thread.Sleep(interval);

            player.Refresh();
            player.Visible = true;
        }

        /// <summary>
        /// Selects the full-view menu item, so ChangeScreenSetting resets the zoom to 1 and centres
        /// the view.
        /// </summary>
        public void ResetMediaPlayerViewPoint()
        {
            ChangeScreenSetting(PosALLMenuItem);
        }

        private bool PlayNext()
        {
            player.Next();
            return true;
        }

        private bool PlayPrev()
        {
            player.Prev();
            return true;
        }

        /// <summary>
        /// sender must be a ToolStripMenuItem, or the cast inside the lambda throws
        /// InvalidCastException. Items are matched by Name: the item whose name matches gets its
        /// "on" icon and sets screenState, and every other item gets its "off" icon. If no name
        /// matches, screenState keeps its old value and all icons show off.
        /// </summary>
        private void ChangeScreenSetting(object sender)
        {
            Action<ToolStripMenuItem, ScreenState, Image, Image>
                setMenuItem = ((menu, ss, onIcon, offIcon) =>
                {
                    if (menu.Name == ((ToolStripMenuItem)sender).Name)
                    {
                        menu.Image = onIcon;
                        screenState = ss;
                    }
                    else
                    {
                        menu.Image = offIcon;
                    }
                });

            setMenuItem(PosALLMenuItem, ScreenState.ALL, MPlayer_FormVer.Properties.Resources.Position_ALL_on, MPlayer_FormVer.Properties.Resources.Position_ALL_off);
            setMenuItem(PosCTMenuItem, ScreenState.CT, MPlayer_FormVer.Properties.Resources.Position_CT_on, MPlayer_FormVer.Properties.Resources.Position_CT_off);
            setMenuItem(PosTLMenuItem, ScreenState.TL, MPlayer_FormVer.Properties.Resources.Position_TL_on, MPlayer_FormVer.Properties.Resources.Position_TL_off);
            setMenuItem(PosTRMenuItem, ScreenState.TR, MPlayer_FormVer.Properties.Resources.Position_TR_on, MPlayer_FormVer.Properties.Resources.Position_TR_off);
            setMenuItem(PosBLMenuItem, ScreenState.BL, MPlayer_FormVer.Properties.Resources.Position_BL_on, MPlayer_FormVer.Properties.Resources.Position_BL_off);
            setMenuItem(PosBRMenuItem, ScreenState.BR, MPlayer_FormVer.Properties.Resources.Position_BR_on, MPlayer_FormVer.Properties.Resources.Position_BR_off);
            setMenuItem(PosManualMenuItem, ScreenState.MANUAL,  MPlayer_FormVer.Properties.Resources.Position_Manual_on, MPlayer_FormVer.Properties.Resources.Position_Manual_off);

            // Applied after all seven items so the zoom follows whichever state was just chosen.
            ApplyScreenPosition();
        }

        /// <summary>
        /// Maps screenState to a zoom factor and a view centre given as fractions of the frame. The
        /// quadrant presets zoom by 2 and centre on 0.25 or 0.75, so TR centres at x 0.75, y 0.25.
        /// MANUAL takes multiply, centerRateX and centerRateY from form fields.
        /// </summary>
        private void ApplyScreenPosition()
        {
            // In VLC mode the position is read before the zoom change and written back afterwards
            // by UpdateMediaPlayer. The -1 value stays for other modes and is not passed on.
            double playPosition_ = -1;
            if (player.PlayerMode == VideoPlayer.PLAYER_MODE.VLC)
            {
                playPosition_ = player.PlayPosition;
            }

            switch (screenState)
            {
                case ScreenState.ALL:
                    SetMediaPlayerMultiply(1);
                    SetMediaPlayerViewPoint(0.5, 0.5, 50);
                    break;
                case ScreenState.CT:
                    SetMediaPlayerMultiply(2);
                    SetMediaPlayerViewPoint(0.5, 0.5, 50);
                    break;
                case ScreenState.TL:
                    SetMediaPlayerMultiply(2);
                    SetMediaPlayerViewPoint(0.25, 0.25, 50);
                    break;
                case ScreenState.TR:
                    SetMediaPlayerMultiply(2);
                    SetMediaPlayerViewPoint(0.75, 0.25, 50);
                    break;
                case ScreenState.BL:
                    SetMediaPlayerMultiply(2);
                    SetMediaPlayerViewPoint(0.25, 0.75, 50);
                    break;
                case ScreenState.BR:
                    SetMediaPlayerMultiply(2);
                    SetMediaPlayerViewPoint(0.75, 0.75, 50);
                    break;
                case ScreenState.MANUAL:
                    SetMediaPlayerMultiply(multiply);
                    SetMediaPlayerViewPoint(centerRateX, centerRateY, 1);
                    break;
            }

            // Only VLC gets the hide, restore-position and refresh cycle, with a 10 ms wait.
            if (player.PlayerMode == VideoPlayer.PLAYER_MODE.VLC)
            {
                UpdateMediaPlayer(10, playPosition_);
            }
        }

        /// <summary>
        /// Also kept in playbackSpeed so WMP_MediaChange can reapply the rate each time new media
        /// is loaded.
        /// </summary>
        private void ChangePlaySpeedSetting(double speed)
        {
            playbackSpeed = player.Rate = speed;
        }

        /// <summary>
        /// Builds a still from the current frame, with a second picture beside it if GetPicture2
        /// returns one. It then asks for a save path, tags the image with time, GPS, speed and
        /// direction, and saves it. Returns false when nothing is loaded, no frame is available, or
        /// the dialog is cancelled.
        /// </summary>
        private bool CaptureImage()
        {
            // Playback is paused for the capture and pausedFlag records that, so each later exit
            // repeats player.Pause() for that pause. A player that is already paused is left as it
            // is.
            var pausedFlag = false;
            var beforePlayState = player.PlayState;
            switch (beforePlayState)
            {
                case VideoPlayer.PLAYSTATE.STOPPED:
                case VideoPlayer.PLAYSTATE.UNLOAD:
                    return false;
                case VideoPlayer.PLAYSTATE.PLAYING:
                    player.Pause();
                    pausedFlag = true;
                    break;
            }

            Image image;
            using (var image1 = player.GetPicture())
            using (var image2 = player.GetPicture2())
            {
                if (image1 == null)
                {
                    if (pausedFlag) player.Pause();
                    return false;
                }
                // Fits the frame inside the panel while keeping its aspect ratio. With an 800x600
                // panel and a 1920x1080 frame, width = min(800, 600*1920/1080 = 1066) = 800 and
                // height = min(600, 800*1080/1920 = 450) = 450.
                var imageWidth1 = Math.Min(this.panel_MediaPlayer.Width, (int)(this.panel_MediaPlayer.Height * (double)image1.Width / image1.Height));
                var imageHeight1 = Math.Min(this.panel_MediaPlayer.Height, (int)(this.panel_MediaPlayer.Width * (double)image1.Height / image1.Width));
                var imageWidth2 = 0;
                // The second picture is drawn at the same size to the right, so the bitmap doubles
                // in width, for example to 1600x450.
                if (image2 != null) imageWidth2 = imageWidth1;

                image = new Bitmap(imageWidth1 + imageWidth2, imageHeight1);
                using (var graphics = Graphics.FromImage(image))
                {
                    graphics.DrawImage(image1, new Rectangle(0, 0, imageWidth1, imageHeight1),
                        new Rectangle(0, 0, image1.Width, image1.Height), GraphicsUnit.Pixel);
                    if (image2 != null)
                        graphics.DrawImage(image2, new Rectangle(imageWidth1, 0, imageWidth2, imageHeight1),
                            new Rectangle(0, 0, image2.Width, image2.Height), GraphicsUnit.Pixel);
                }
            }

            using (var dialog = new SaveFileDialog())
            {
                dialog.InitialDirectory = Application.StartupPath;
                dialog.Filter = MPlayer_FormVer.Properties.Resources.STRING_SAVE_DIALOG_FILTER;
                dialog.DefaultExt = ".jpg";
                dialog.AddExtension = true;
                dialog.OverwritePrompt = true;
                // The media file's folder replaces the startup path set above as the starting
                // folder.
                dialog.InitialDirectory = Path.GetDirectoryName(player.FilePath);

                DateTime mediaDate;
                // The trackbar value is in milliseconds, since GetMediaLength sets its maximum to
                // length*1000. It is used below to pick data entries.
                var mpos = trackBarPlayPosition.Value;
                DateTime startTime;

                // Without a video list entry, the recording start is estimated as the file's last
                // write time minus the media length. A file written at 10:05:00 that is 300 s
                // long, captured at 30 s, gives 10:00:30. With an entry, its FileDate is the
                // start.
                if (!videoLists.ContainsKey(player.FilePath))
                {
                    startTime = File.GetLastWriteTime(player.FilePath);

                    mediaDate = startTime.AddSeconds(-player.MediaLength); // ファイル生成日時 - 長さ秒戻す
                    mediaDate = mediaDate.AddSeconds(player.PlayPosition); // 録画開始時刻    + 経過秒
                }
                else
                {
                    startTime = videoLists[player.FilePath].FileDate;
                    mediaDate = startTime.AddSeconds(player.PlayPosition); // ファイル名時刻    + 経過秒
                }

                // The date format can produce characters that file names cannot hold, so each one
                // becomes an underscore before the name is used as the dialog default.
                var filename = mediaDate.ToString(MPlayer_FormVer.Properties.Resources.FORMAT_DATETIME_FILE, CultureInfo.CurrentUICulture);
                foreach (var ic in Path.GetInvalidFileNameChars())
                {
                    filename = filename.Replace(ic, '_');
                }

                dialog.FileName = filename;

                int locationDataIndex;
                int chartDataIndex;
                double latitude;
                double longitude;
                double direction;
                double speed;

                if (dialog.ShowDialog() == DialogResult.Cancel)
                {
                    image.Dispose();
                    if (beforePlayState == VideoPlayer.PLAYSTATE.PLAYING)
                    {
                        player.Pause();
                    }
                    return false;
                }

                PropertyItem sourcePropertyItem;
                // PropertyItem has no public constructor, so a 1x1 JPEG is saved and reloaded in
                // memory to obtain an existing item. That item is then passed as the template to
                // every Exif.AddTag call.
                using (var tempBitmap = new Bitmap(1, 1))
                {
                    using (var mStream = new MemoryStream())
                    {
                        tempBitmap.Save(mStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                        mStream.Seek(0, SeekOrigin.Begin);
                        using (var probe = Image.FromStream(mStream))
                        {
                            sourcePropertyItem = probe.PropertyItems[0];
                        }
                    }
                }

                // get location

                locationDataIndex = 0;
                chartDataIndex = 0;
                // -360 is outside every valid latitude, longitude, direction and speed, so the
                // checks below skip a tag whose value stays at this marker.
                latitude = -360;
                longitude = -360;
                direction = -360;
                speed = -360;
                if (locationData.Count() > 0)
                {
                    // Index = elapsed ms divided by ms per entry. For example, 60 s of media with
                    // 600 entries gives 100 ms per entry if that is below the cap, so 12345 ms
                    // maps to entry 123. The following Count check skips the lookup when the index
                    // runs past the end.
                    locationDataIndex = (int)(mpos / GetCEDInterval(mediaLength, locationData.Count()));
                }

                if (locationData.Count() > locationDataIndex)
                {
                    latitude = locationData[locationDataIndex].Lat;
                    longitude = locationData[locationDataIndex].Lon;
                    direction = locationData[locationDataIndex].Dir;
                }


                if (chartData.Count() > 0)
                {
                    chartDataIndex = (int)(mpos / GetCEDInterval(mediaLength, chartData.Count()));
                }

                if (chartData.Count() > chartDataIndex)
                {
                    speed = chartData[chartDataIndex].Speed;
                }

                var asciiEncoding = Encoding.ASCII;

                // ASCII EXIF values end with a NUL byte, hence the appended "\0". The version tags
                // are raw bytes with no terminator. The date uses the colon-separated layout EXIF
                // expects, formatted with the invariant culture.
                Exif.AddTag(image, sourcePropertyItem, Exif.ID.MANUFACTURER, asciiEncoding.GetBytes("DormeLia" + "\0"));
                Exif.AddTag(image, sourcePropertyItem, Exif.ID.SOFTWARE, asciiEncoding.GetBytes(MPlayer_FormVer.Properties.Resources.STRING_APPNAME + "\0"));
                Exif.AddTag(image, sourcePropertyItem, Exif.ID.EXIF_VER, asciiEncoding.GetBytes("0210"));
                Exif.AddTag(image, sourcePropertyItem, Exif.ID.RECORD_DATE, asciiEncoding.GetBytes(mediaDate.ToString("yyyy:MM:dd HH:mm:ss" + "\0", CultureInfo.InvariantCulture)));
                Exif.AddTag(image, sourcePropertyItem, Exif.ID.GPS_VER, new byte[] { 0x02, 0x00, 0x00, 0x00 });

                // Latitude and longitude tags are written only when Maps.IsInRange accepts the
                // pair. The hemisphere letter comes from the sign, and the value goes through
                // DataTrans.Degree2DmsRational.
                if (Maps.IsInRange(longitude, latitude))
                {
                    Exif.AddTag(image, sourcePropertyItem, Exif.ID.LAT_NorS, latitude >= 0 ? asciiEncoding.GetBytes("N" + "\0") : asciiEncoding.GetBytes("S" + "\0"));
                    Exif.AddTag(image, sourcePropertyItem, Exif.ID.LATITUDE, DataTrans.Degree2DmsRational(latitude));
                    Exif.AddTag(image, sourcePropertyItem, Exif.ID.LNG_EorW, longitude >= 0 ? asciiEncoding.GetBytes("E" + "\0") : asciiEncoding.GetBytes("W" + "\0"));
                    Exif.AddTag(image, sourcePropertyItem, Exif.ID.LONGITUDE, DataTrans.Degree2DmsRational(longitude));
                }

                if (speed >= 0)
                {
                    // The speed reference is M when settings.SpeedUnit is true and K otherwise.
                    // The value is written as a rational through DataTrans.GetRational.
                    Exif.AddTag(image, sourcePropertyItem, Exif.ID.SPEED_UNIT, asciiEncoding.GetBytes((settings.SpeedUnit ? "M" : "K") + "\0"));
                    Exif.AddTag(image, sourcePropertyItem, Exif.ID.SPEED, DataTrans.GetRational(speed, 0));
                }

                // Both 360 and the -360 marker fail this range, so no direction tag is written for
                // them. T marks a true direction reference.
                if (0 <= direction && direction < 360)
                {
                    Exif.AddTag(image, sourcePropertyItem, Exif.ID.DIR_UNIT, asciiEncoding.GetBytes("T" + "\0"));
                    Exif.AddTag(image, sourcePropertyItem, Exif.ID.DIR, DataTrans.GetRational(direction, 0));
                }
                Exif.AddTag(image, sourcePropertyItem, Exif.ID.GPSTYPE, asciiEncoding.GetBytes("WGS84" + "\0"));

                // The pause taken above is matched here, before the file is written.
                if (pausedFlag)
                {
                    player.Pause();
                }

                // The finally block disposes the bitmap whether or not saving throws.
                try
                {
                    SaveImageFile(image, dialog.FileName);
                }
                finally
                {
                    if (image != null)
                    {
                        image.Dispose();
                        image = null;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Picks the format from the upper-cased extension. .JPG is written with the JPEG encoder
        /// at quality 90, or with the default JPEG save if no encoder is found; .PNG and .BMP use
        /// their built-in formats. Any other extension, including .JPEG, returns false without
        /// writing, and any exception during the save is caught and reported as false.
        /// </summary>
        private bool SaveImageFile(Image image, string savePath_)
        {
            try
            {
                var ext = System.IO.Path.GetExtension(savePath_.ToUpper());

                switch (ext)
                {
                    case ".JPG":
                        System.Drawing.Imaging.ImageCodecInfo myImageCodecInfo;
                        {
                            myImageCodecInfo = null;
                            System.Drawing.Imaging.ImageCodecInfo[] encoders;
                            encoders = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
                            // Finds the installed JPEG encoder by format GUID, because a quality
                            // parameter can only be passed with an explicit codec.
                            for (int j = 0; j < encoders.Length; j++)
                            {
                                if (encoders[j].FormatID == System.Drawing.Imaging.ImageFormat.Jpeg.Guid)
                                {
                                    myImageCodecInfo = encoders[j];
                                    break;
                                }
                            }

                            // Encoder Parameter?
                            if (myImageCodecInfo != null)
                            {
                                // Encoder?
                                System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;

                                // EncoderParameter?
                                var myEncoderParameter = new System.Drawing.Imaging.EncoderParameter(myEncoder, 90L);

                                // EncoderParameters?
                                var myEncoderParameters = new System.Drawing.Imaging.EncoderParameters(1);
                                myEncoderParameters.Param[0] = myEncoderParameter;

                                // Save Image
                                image.Save(savePath_, myImageCodecInfo, myEncoderParameters);
                            }
                            else
                            {
                                image.Save(savePath_, System.Drawing.Imaging.ImageFormat.Jpeg);
                            }
                            break;
                        }
                    case ".PNG":
                        image.Save(savePath_, System.Drawing.Imaging.ImageFormat.Png);
                        break;
                    case ".BMP":
                        image.Save(savePath_, System.Drawing.Imaging.ImageFormat.Bmp);
                        break;
                    default:
                        return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns milliseconds per data entry, capped at ConstC.DATA_ENTRY_INTERVAL. For an
        /// unknown length or no entries it returns the cap itself, which also keeps entryCount zero
        /// out of the division.
        /// </summary>
        private double GetCEDInterval(double lengthSec, int entryCount)
        {
            if(lengthSec <= 0 || entryCount == 0)
            {
                return ConstC.DATA_ENTRY_INTERVAL;
            }
            return Math.Min(ConstC.DATA_ENTRY_INTERVAL, lengthSec * 1000 / entryCount);
        }

        /// <summary>
        /// Caches the player's length in seconds in mediaLength and sizes the trackbar in
        /// milliseconds, so 125.4 s gives a maximum of 125400. Slider_Tick and CaptureImage both
        /// rely on this scale.
        /// </summary>
        private double GetMediaLength()
        {
            this.mediaLength = player.MediaLength;
            trackBarPlayPosition.Maximum = (int)(mediaLength * 1000);

            return this.mediaLength;
        }

        /// <summary>
        /// Toggles full screen on each double click.
        /// </summary>
        private void WMP_DoubleClicked(object sender, EventArgs e)
        {
            player.FullScreen = !player.FullScreen;
        }

        /// <summary>
        /// Length, rate and the file label are refreshed on every call. The rest runs only once per
        /// new path because previousFilePath stops repeats, which matters since WMP_StatusChange
        /// calls this on every PLAYING status.
        /// </summary>
        private void WMP_MediaChange(object sender, EventArgs e)
        {
            GetMediaLength();

            player.Rate = playbackSpeed;

            var filePath_ = labelFileName.Text = player.FilePath;

            if (previousFilePath == filePath_)
            {
                return;
            }
            previousFilePath = filePath_;

            // 次のファイルへ自動で進んだときは状態が変わらずWMP_StatusChangeが来ないのでここでも更新する
            DCFInfo info_;
            // The DCF label shows the info file name and whether it exists on disk. Nothing
            // changes for paths outside videoLists.
            if (videoLists.TryGetValue(filePath_, out info_))
            {
                labelDCFNo.Text = Path.GetFileName(info_.InfoFilePath) + (File.Exists(info_.InfoFilePath) ? " Found" : " Not Found");
            }

            // Calls GetDataOfCurrentCED with the new path, then moves the playlist selection. DSP
            // mode also recomputes the draw position.
            GetDataOfCurrentCED(filePath_);
            playlistWindow.ChangeVideoSelection(filePath_);

            if (player.PlayerMode == VideoPlayer.PLAYER_MODE.DSP)
            {
                player.SetDrawPosition();
            }
        }

        /// <summary>
        /// Updates the labels and play button for the new state. The draw position is recomputed
        /// first for every state, and the length and time display are refreshed last.
        /// </summary>
        private void WMP_StatusChange(object sender, EventArgs e)
        {
            player.SetDrawPosition();

            var playing_ = false;
            switch (player.PlayState)
            {
                case VideoPlayer.PLAYSTATE.PLAYING:
                    playing_ = true;
                    picWindow.Visible = false;

                    label_PlayState.Text = MPlayer_FormVer.Properties.Resources.STRING_MEDIA_PLAYING;

                    button_Play.NormalBackGroundImage = MPlayer_FormVer.Properties.Resources.bt_pause;
                    button_Play.PressedBackGroundImage = MPlayer_FormVer.Properties.Resources.bt_pause_press;
                    button_Play.BackgroundImage = MPlayer_FormVer.Properties.Resources.bt_pause;
                    button_Play.Refresh();

                    // A negative CurrentIndex means no playlist entry is current, so the file and
                    // DCF labels are left alone.
                    if (player.CurrentIndex >= 0)
                    {
                        var path_ = labelFileName.Text = player.FilePath;
                        if (playlistWindow != null)
                        {
                            playlistWindow.ChangeVideoSelection(path_);
                        }

                        if (videoLists.ContainsKey(player.FilePath))
                        {
                            if (File.Exists(videoLists[player.FilePath].InfoFilePath))
                            {
                                labelDCFNo.Text = Path.GetFileName(videoLists[player.FilePath].InfoFilePath) + " Found";
                            }
                            else
                            {
                                labelDCFNo.Text = Path.GetFileName(videoLists[player.FilePath].InfoFilePath) + " Not Found";
                            }
                        }
                    }

                    // Called with null arguments because it reads neither. It refreshes length and
                    // rate and handles a new file.
                    WMP_MediaChange(null, null);

                    break;

                case VideoPlayer.PLAYSTATE.PAUSED:
                    picWindow.Visible = false;
                    label_PlayState.Text = MPlayer_FormVer.Properties.Resources.STRING_MEDIA_PAUSE;
                    break;

                case VideoPlayer.PLAYSTATE.UNLOAD:
                    // 再生できなかったファイルの表示(MediaErrorOccured)は次の再生まで残す
                    if (player.CurrentIndex < 0 || !label_PlayState.Text.StartsWith(MPlayer_FormVer.Properties.Resources.STRING_ACCESS_ERROR))
                    {
                        label_PlayState.Text = MPlayer_FormVer.Properties.Resources.STRING_MEDIA_UNLOAD;
                    }
                    labelDCFNo.Text = string.Empty;
                    labelFileName.Text = string.Empty;
                    labelTimeDisplay.Text = ConstC.TIMECOUNT_NO_MEDIA;
                    break;

                case VideoPlayer.PLAYSTATE.STOPPED:
                    label_PlayState.Text = MPlayer_FormVer.Properties.Resources.STRING_MEDIA_STOP;
                    labelDCFNo.Text = string.Empty;
                    labelFileName.Text = string.Empty;
                    labelTimeDisplay.Text = ConstC.TIMECOUNT_NO_MEDIA;
                    break;
            }

            // Every state except PLAYING shows the play icon, so the button switches back when
            // playback pauses or stops.
            if (!playing_)
            {
                button_Play.NormalBackGroundImage = MPlayer_FormVer.Properties.Resources.bt_play;
                button_Play.PressedBackGroundImage = MPlayer_FormVer.Properties.Resources.bt_play_press;
                button_Play.BackgroundImage = MPlayer_FormVer.Properties.Resources.bt_play;
                button_Play.Refresh();
            }

            // Resizing the trackbar first keeps its maximum in step with the media before the time
            // text is set.
            var mediaLength_ = GetMediaLength();
            SetTimeDisplay(trackBarPlayPosition.Value, mediaLength_);
        }

        /// <summary>
        /// Each call adds another handler, so calling it twice would run Slider_Tick twice per
        /// tick.
        /// </summary>
        private void RegisterTimer()
        {
            sliderTimer.Tick += new EventHandler(Slider_Tick);
        }

        private void Slider_Tick(object sender, EventArgs e)
        {
            if (player == null)
            {
                return;
            }

            // The position is copied only in auto mode and only within 0..mediaLength seconds,
            // which keeps the millisecond value inside the trackbar range. For example, 12.3456 s
            // becomes 12345.
            var playPosition_ = player.PlayPosition;
            if (trackBarIsAuto && 0 <= playPosition_ && playPosition_ <= mediaLength)
            {
                trackBarPlayPosition.Value = (int)(playPosition_ * 1000);
            }

            // While playing, the chart line is not moved here. Otherwise it follows the trackbar,
            // which may have been dragged by hand.
            if (player.PlayState != VideoPlayer.PLAYSTATE.PLAYING)
            {
                MoveLineOnChartPosition(
                    GetCurrentDataIndex(
                        trackBarPlayPosition.Value,
                        mediaLength,
                        chartData.Count()
                    )
                );
            }
        }

        /// <summary>
        /// With the default argument, a call does nothing. RESTART stops and starts the timer so
        /// the next tick comes a full interval later.
        /// </summary>
        private void CtrlTimer(TimerActions timerAction_ = TimerActions.TIMER_DO_NOTHING)
        {
            switch (timerAction_)
            {
                case TimerActions.TIMER_START:
                    sliderTimer.Start();
                    break;
                case TimerActions.TIMER_STOP:
                    sliderTimer.Stop();
                    break;
                case TimerActions.TIMER_RESTART:
                    sliderTimer.Stop();
                    sliderTimer.Start();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Takes only an interval, without the play position that UpdateMediaPlayer also takes.
        /// </summary>
        private delegate void D_UpdateMediaPlayer(int interval);

        /// <summary>
        /// Shell change event codes for media inserted or removed and drives added or removed. Each
        /// is a single bit, so they can be combined into one event mask.
        /// </summary>
        private enum SHCNE : uint
        {
            SHCNE_MEDIAINSERTED = 0x00000020,
            SHCNE_MEDIAREMOVED = 0x00000040,
            SHCNE_DRIVEREMOVED = 0x00000080,
            SHCNE_DRIVEADD = 0x00000100,
        }

        /// <summary>
        /// SHCNF_IDLIST marks notification items as item ID lists, and SHCNF_TYPE is the mask for
        /// the type bits.
        /// </summary>
        private enum SHCNF : int
        {
            SHCNF_IDLIST = 0x0000,
            SHCNF_TYPE = 0x00FF,
        }

        /// <summary>
        /// Native layout of a shell notification registration entry: an item ID list pointer plus a
        /// recursive flag marshalled as a 4-byte Win32 BOOL.
        /// </summary>
        private struct SHChangeNotifyEntry
        {
            public IntPtr PIdl;
            [MarshalAs(UnmanagedType.Bool)]
            public bool Recursively;
        }

        /// <summary>
        /// Two item values taken from a shell notification message.
        /// </summary>
        private struct SHNOTIFYSTRUCT
        {
            public uint DwItem1;
            public uint DwItem2;
        }

        /// <summary>
        /// View presets chosen from the position menu. ApplyScreenPosition turns each one into a
        /// zoom and a view centre.
        /// </summary>
        private enum ScreenState : int
        {
            ALL = 0,
            CT = 1,
            TL = 2,
            TR = 3,
            BL = 4,
            BR = 5,
            MANUAL = 6,
        }

        /// <summary>
        /// Actions accepted by CtrlTimer, with TIMER_DO_NOTHING as its default.
        /// </summary>
        public enum TimerActions : int
        {
            TIMER_DO_NOTHING = 0,
            TIMER_START = 1,
            TIMER_STOP = 2,
            TIMER_RESTART = 3,
        }

        /// <summary>
        /// Window message IDs. WM_DEVICECHANGE is the system device-change message, and WM_SHNOTIFY
        /// is a private message number one above WM_USER.
        /// </summary>
        private enum WM : uint
        {
            WM_DEVICECHANGE = 0x0219,
            WM_SHNOTIFY = 0x0401,
        }
    }
}
