/*
 * Runs the main window of a player for recorder video folders. Picking or dropping a folder runs
 * RefreshPlayList, which reads the recorder clock settings, collects video and picture files,
 * fills the playlist and resets the per-file data through GetDataOfCurrentCED. That method feeds
 * the shared chartData, locationData and adasData arrays to the chart, labels, speed meter and
 * track bar, and MoveLineOnChartPosition and ChangeScopeMaxValue later read chartData to place the
 * chart marker and redraw the G scope. The menu actions export routes and events to KML/KMZ, open
 * a backup dialog, and switch language by saving settings and restarting. Closing the window trims
 * the thumbnail cache, saves settings and disposes owned windows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.DataProcessing;
using Ionic.Zip;
using System.Drawing.Imaging;

namespace MPlayer_FormVer
{
    /// <summary>
    /// JavaScriptからのアクセスを受ける用
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public partial class MainForm : Form, IMessageFilter
    {
        /// <summary>
        /// Holds designer components and is disposed in Dispose only when disposing is true.
        /// </summary>
        private IContainer components;
        private ComboBox comboBox_Drives;
        private MenuStrip menuStrip;
        private FolderBrowserDialog folderDialog;
        private ToolStripMenuItem fileMenuItem;
        private ToolStripMenuItem seleDirMenuItem;
        private ToolStripMenuItem exitAppMenuItem;
        private ToolStripMenuItem helpMenuItem;
        private ToolStripMenuItem versionMenuItem;
        private ToolStripMenuItem PosALLMenuItem;
        private ToolStripMenuItem PosCTMenuItem;
        private ToolStripMenuItem PosTLMenuItem;
        private ToolStripMenuItem PosTRMenuItem;
        private ToolStripMenuItem PosBLMenuItem;
        private ToolStripMenuItem PosBRMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel labelFileName;
        private ToolStripStatusLabel labelDCFNo;
        private Panel panelChart;
        /// <summary>
        /// Vertical marker laid over chartAccel and moved by MoveLineOnChartPosition to the current
        /// data index.
        /// </summary>
        private PictureBox lineOnChart;
        /// <summary>
        /// DrawChart relies on at least two chart areas and eleven series, indexed 0 to 10 as
        /// listed above DrawChart.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.Chart chartAccel;
        private Panel panel_MediaPlayer;
        private Panel panel_CtrlButton;
        private OrginalButton button_Capt;
        private OrginalButton button_Next;
        private Label labelTimeDisplay;
        private Label label_PlayState;
        private Panel panel_LeftRegion;
        private Label labelGXInfo;
        private Label labelGYInfo;
        private Label labelSpeedInfo;
        private PictureBox picBoxSpeedMeter;
        private Panel panelSpeedMeter;
        private Label labelGZInfo;
        private ToolStripMenuItem backupMenuItem;
        private Button buttonScale;
        private ToolStripMenuItem exportKmzMenuItem;
        private ToolTip toolTipPlayPos;
        private OrginalButton button_Vol;
        private ToolStripMenuItem PosManualMenuItem;
        private OrginalButton buttonBwd;
        private OrginalButton buttonFwd;
        private Panel panelBottomRegion;
        private Splitter splitter2;
        private Panel panelScope;
        private PictureBox picboxScope;
        private Splitter splitter1;
        private TrackBarCustom.FakeTrackBar trackBarPlayPosition;
        private OrginalButton buttonSpeed;
        private Panel panel1;
        private OrginalButton button_Play;
        private OrginalButton button_Prev;
        private OrginalButton button_Stop;
        private ToolStripMenuItem languageMenuItem;
        private ToolStripMenuItem jpMenuItem;
        private ToolStripMenuItem enMenuItem;
        private ToolStripMenuItem deMenuItem;
        private ToolStripMenuItem frMenuItem;
        private ToolStripMenuItem esMenuItem;
        private ToolStripMenuItem neMenuItem;
        private ToolStripMenuItem ptMenuItem;
        private ToolStripMenuItem itMenuItem;
        private ToolStripMenuItem ruMenuItem;
        private ToolStripMenuItem huMenuItem;
        private ToolStripMenuItem plMenuItem;
        private ToolStripMenuItem czMenuItem;
        private ToolStripMenuItem svMenuItem;
        private ToolStripMenuItem fiMenuItem;
        private ToolStripMenuItem nbMenuItem;
        private ToolStripMenuItem speedUnitMenuItem;
        private ToolStripMenuItem kmhMenuItem;
        private ToolStripMenuItem mphMenuItem;
        private Panel panelButtonMap;
        private OrginalButton buttonShowMap;
        private Splitter splitterButtonMap;
        private Panel panel2;
        private Panel panelTitlelist;
        private Splitter splitterMap;
        private Panel panelMap;
        private ToolStripMenuItem settingMenuItem;
        private ToolStripMenuItem recorderSettingMenuItem;
        private ToolStripMenuItem videoPlayerModeMenuItem;
        private ToolStripMenuItem wmpMenuItem;
        private ToolStripMenuItem dspMenuItem;
        private ToolStripMenuItem adasTrackbarIconMenuItem;
        private ToolStripMenuItem adasOnMenuItem;
        private ToolStripMenuItem adasOffMenuItem;
        private ToolStripMenuItem displayMenuItem;
        private ToolStripMenuItem meterMenuItem;
        private ToolStripMenuItem meterOnMenuItem;
        private ToolStripMenuItem meterOffMenuItem;
        private Label label1;
        private Label label2;
        private Label label3;
        private ToolStripMenuItem carinfoMenuItem;
        private ToolStripMenuItem carinfoDispOnMenuItem;
        private ToolStripMenuItem carinfoDispOffMenuItem;
        private PictureBox picCIWkROff;
        private PictureBox picCIWkROn;
        private PictureBox picCIBakOff;
        private PictureBox picCIBakOn;
        private PictureBox picCIBrkOff;
        private PictureBox picCIBrkOn;
        private PictureBox picCIWkLOff;
        private PictureBox picCIWkLOn;

        private static MainForm mainForm = null;
        private static LogWriter log = null;
        private static LogWriter stdLog = null;

        /// <summary>
        /// Its PlayState and FilePath decide whether SetTimeDisplay shows a recording time or the
        /// no-media text.
        /// </summary>
        private VideoPlayer player;

        private PlayListWindow playlistWindow;
        private VolumeCtrl vCtrl;
        private MapWindow mapWindow;
        private ZoomWindow zWindow;
        private PictureWindow picWindow;
        // 画面モードの列挙型。これに則って画面を表示する
        private ScreenState screenState = ScreenState.ALL;
        // 動画の再生時間。1秒未満の場合は0
        private double mediaLength;
        // 起動中にDrivesDetectを行ったフォルダ
        private string baseFolder;
        // 初期化時のMedia_Player_Encの高さ
        private Size initMPSize;
        // 計算用
        private Bitmap speedNeedleBmp;

        /// <summary>
        /// True only when the loaded folder had readable recorder settings with a valid time zone.
        /// </summary>
        private bool isFileUtc = false;
        /// <summary>
        /// Stays null until a folder with valid recorder settings has been read.
        /// </summary>
        private bool? dst = null;

        /// <summary>
        /// While true, MainForm_Activated records any activation in loadWaitingActivate.
        /// </summary>
        private bool isLoadWaiting = false;
        private bool loadWaitingActivate = false;

        private bool isLoadWaitingMsg = false;

        private string loadWaitingMsg = string.Empty;

        // 画面状態
        private bool isCarInfoDisplaying = false;

        // 画面ずれを防止、メモリカード抜かれ対策
        const int NOTIFY_FOR_THIS_SESSION = 0;
        const int WM_WTSSESSION_CHANGE = 0x02B1;
        const int WTS_SESSION_LOCK = 0x7;
        const int WTS_SESSION_UNLOCK = 0x8;

        //セッション状態を利用するため
        [DllImport("WtsApi32.dll")]
        private static extern bool WTSRegisterSessionNotification(
            IntPtr hWnd, [MarshalAs(UnmanagedType.U4)] int dwFlags);

        [DllImport("WtsApi32.dll")]
        private static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);



        // フォームの位置が移動したかを調べるため
        FormWindowState windowState;


        [DllImport("mpr.dll", CharSet = CharSet.Auto)]
        private static extern int WNetGetConnection(
            [MarshalAs(UnmanagedType.LPTStr)] string localName,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName,
            ref int length);


        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern uint SHChangeNotifyRegister(
            IntPtr hWnd,
            SHCNF fSrc,
            SHCNE fEvent,
            uint wMsg,
            int cEnt,
            ref SHChangeNotifyEntry pFsne);

        /// <summary>
        /// ITEMIDLISTからパスを取得する
        /// </summary>
        /// <param name="pidl">ITEMIDLIST</param>
        /// <param name="path">ITEMIDLISTが示すファイル・フォルダのパス</param>
        /// <returns>実行が成功したかどうか</returns>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern int SHGetPathFromIDList(
            IntPtr pidl, StringBuilder path);

        /// <summary>
        /// Returning false never consumes a message, so every message still reaches its target
        /// control.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            return false;
        }

        //----------------------------------------------------------------------
        // イベントハンドラ
        //----------------------------------------------------------------------
        // フォームロード時の処理
        // ドライブ情報の取得
        // イベントハンドラの設定をしておく
        private void MainForm_Load(object sender, EventArgs e)
        {
            GetRemovalDrives();
            Log.Write("Removal Drives has been retrieved");
            label_PlayState.Text = Properties.Resources.STRING_MEDIA_UNLOAD;
            // All three side panels are pinned to the top edge of their containers.
            int top = 0;
            picboxScope.Top = top;
            panelSpeedMeter.Top = top;
            panelChart.Top = top;
            // Media panel size as laid out when the form loads.
            initMPSize = this.panel_MediaPlayer.Size;
            // PlayListWindowを追加
            this.panelTitlelist.Controls.Add(this.playlistWindow);

            // PlayListの位置を指定
            this.playlistWindow.Location = new Point(0, 0);

            // Docking fill keeps the playlist sized to panelTitlelist after the explicit size is
            // applied.
            this.playlistWindow.Size = this.panelTitlelist.Size;
            this.playlistWindow.Dock = DockStyle.Fill;
            // The first column of all three lists gets the list width minus the second column, a
            // default vertical scrollbar width and 2 pixels, e.g. 300 - 80 - 17 - 2 = 201, so both
            // columns fit beside a scrollbar.
            this.playlistWindow.FileList.Columns[0].Width = this.playlistWindow.EventList.Columns[0].Width = this.playlistWindow.PictureList.Columns[0].Width =
				this.playlistWindow.FileList.Width - this.playlistWindow.FileList.Columns[1].Width - new VScrollBar().Width - 2;

            this.panel_LeftRegion.Resize += new EventHandler(Panel_LeftRegion_Resize);
        }

        // フォーム表示時の処理
        private void MainForm_Shown(object sender, System.EventArgs e)
        {
            // Before any folder is loaded, the meter needle is drawn at zero.
            DrawSpeedMeter(0);

            // A single empty ChartData gives the chart one point at index 0 and the labels zero
            // values, so the view is laid out before data exists.
            ChartData[] dummy = new ChartData[1] { new ChartData() };
            // DrawChart only appends points, so the series are cleared first.
            ClearChart();
            DrawChart(dummy);
            SetLabelInfo(dummy.First());

            TransformCarinfoIcon();

            LineInCarinfoIcon();

            ShowMapPanel();
            HideMapPanel();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Old thumbnails are trimmed before settings are written.
            DeleteExtraThumbs();
            // 設定ファイルの保存
            XmlParser xmlParser = new XmlParser();
            // Settings are written on every close, whatever changed.
            xmlParser.WriteXml(this.Settings);
            // ウィンドウを閉じる
            foreach (Form f in OwnedForms)
            {
                RemoveOwnedForm(f);
                f.Dispose();
            }
            // closing the main form ends Application.Run; Mono's Application.Exit here would raise
            // this handler again and dispose the form without ending the message loop
        }

        /// <summary>
        /// Deletes the oldest *.jpg thumbnails until no more than Settings.MaxThumbCache remain;
        /// e.g. 105 files with a limit of 100 lose the 5 with the earliest creation times.
        /// </summary>
        private void DeleteExtraThumbs()
        {
            string thumbsdir = System.IO.Path.Combine(this.AppFilesPath, "thumbs");

            if (!System.IO.Directory.Exists(thumbsdir))
            {
                return;
            }

            DirectoryInfo d = new DirectoryInfo(thumbsdir);
            // Only .jpg files count toward the limit; other files in the folder are left alone.
            List<FileInfo> thumbFiles = d.GetFiles("*.jpg").ToList();

            if (thumbFiles.Count > Settings.MaxThumbCache)
            {
                // Objectを並び変える
                thumbFiles.Sort(delegate(FileInfo a, FileInfo b)
                {
                    // Ascending creation time puts the oldest file first.
                    return a.CreationTime.CompareTo(b.CreationTime);
                });

                // 削除
                while ((thumbFiles.Count()) > Settings.MaxThumbCache)
                {
                    string rmpath = thumbFiles.First().FullName;
                    try
                    {
                        // The entry leaves the list before the delete is tried, so a failed delete
                        // is logged and the loop still shrinks the list and ends.
                        thumbFiles.Remove(thumbFiles.First());
                        File.Delete(rmpath);
                    }
                    catch (Exception ex)
                    {
                        Log.Write(rmpath + "の削除失敗 : {0}" ,ex);
                    }
                }
            }
        }

        private void Panel_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, and they are shown as a copy.
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop)
                                    ? DragDropEffects.Copy
                                    : DragDropEffects.None;
        }

        private void Panel_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            // An empty drop does nothing.
            if (files.Count() == 0)
            {
                return;
            }
            // Only the first dropped item is used, and only when it is a directory; dropped files
            // are ignored.
            if (!Directory.Exists(files[0]))
            {
                return;
            }

            // A dropped DCIM folder is replaced by its parent, e.g. E:\DCIM becomes E:\, so the
            // search starts at the card root.
            if (Path.GetFileName(files[0]) == "DCIM"
                )
            {
                // フォルダ=DCIMの場合は親フォルダ以下を検索する
                files[0] = Path.GetDirectoryName(files[0]);
            }

            RefreshPlayList(files[0]);
        }

        /// <summary>
        /// Remembers the last window state that was not minimized, i.e. normal or maximized.
        /// </summary>
        private void MainForm_Move_or_Resize(object sender, EventArgs e)
        {
            if (WindowState != FormWindowState.Minimized)
            {
                windowState = WindowState;
            }
        }

        private void Panel_LeftRegion_Resize(object sender, EventArgs e)
        {
        }

        private void Panel_MediaPlayer_SizeChanged(object sender, EventArgs e)
        {
        }

        private void TabControl_SelectedChanged(object sender, EventArgs e)
        {
        }

        private void TabDoubleClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the access error together with the file name of the media that failed.
        /// </summary>
        private void MediaErrorOccured(object sender, EventArgs e)
        {
            Log.Write("MediaErrorOccured {0}", player.FilePath);
            label_PlayState.Text = Properties.Resources.STRING_ACCESS_ERROR + " " + Path.GetFileName(player.FilePath);
        }

        //----------------------------------------------------------------------
        // MainForm_Activated()
        // アクティベート時の処理
        //----------------------------------------------------------------------
        private void MainForm_Activated(object sender, EventArgs e)
        {
            // An activation that arrives while a load is running is only flagged here.
            if (isLoadWaiting)
            {
                loadWaitingActivate = true;
            }
        }

        //----------------------------------------------------------------------
        // フォルダ読み込み・データ表示
        //----------------------------------------------------------------------
        public void RefreshPlayList(string path)
        {
            // The finally block always pairs StartLoadWaiting with StopLoadWaiting, so an
            // exception during loading still ends the waiting state.
            StartLoadWaiting();
            try
            {
                // Playback and thumbnail generation stop before the lists they use are replaced.
                player.Stop();
                playlistWindow.StopThumb();
                baseFolder = path;
                // レコーダーの時計設定 (SYSTEM/settings.old → settings.bin)
                SettingRead settingRead = new SettingRead();
                // Read is skipped for an empty path because of short-circuit evaluation; file
                // times count as UTC only when reading succeeds and the time zone is not
                // ConstC.INVALID_TIMEZONE_VALUE.
                isFileUtc = !string.IsNullOrEmpty(path) && settingRead.Read(path) == SettingRead.ReadResult.READ_OK
                    && settingRead.TimeZone != ConstC.INVALID_TIMEZONE_VALUE;
                if (isFileUtc)
                {
                    timeZone = settingRead.TimeZone;
                    dst = settingRead.Dst;
                }
                // The waiting message is switched before each collection pass so the display names
                // the current phase.
                LoadWaitingSaveMsg = Properties.Resources.STRING_LOAD_VIDEO_FILE_COLLECT + " {0}／{1}";
                videoLists = fileTreat.GetFileDictionary(path, FileTreat.LIST_TARGET.VIDEO);
                LoadWaitingSaveMsg = Properties.Resources.STRING_LOAD_PICTURE_FILE_COLLECT + " {0}／{1}";
                pictureLists = fileTreat.GetFileDictionary(path, FileTreat.LIST_TARGET.PICTURE);
                // The video dictionary must be filled before it is added to the player and scanned
                // for routes, events and start files.
                fileTreat.AddPlayList(ref player, ref videoLists);
                // initLocationDatas and eventDatas filled here are the data that ExportToKmz
                // writes.
                dataCreate.GetDatasFromAllCed(ref videoLists, out initLocationDatas, out eventDatas, out startFileDatas);
                playlistWindow.LoadFiles(videoLists);
                playlistWindow.LoadEvents(eventDatas);
                playlistWindow.LoadPictures(pictureLists);
                // Clearing previousFilePath and passing an empty path leaves chart, labels and
                // meter showing no file.
                previousFilePath = string.Empty;
                GetDataOfCurrentCED(string.Empty);
                // The map page is reloaded only when a map window exists and has not been
                // disposed.
                if ((mapWindow != null) && !mapWindow.IsDisposed)
                {
                    LoadPage(-1);
                }
            }
            finally
            {
                StopLoadWaiting();
            }
        }

        private void ShowFolderDialog()
        {
            // The dialog opens at the folder last loaded, or with no selection when none was
            // loaded.
            folderDialog.SelectedPath = baseFolder ?? string.Empty;
            if (folderDialog.ShowDialog(this) != DialogResult.OK) return;
            string path = folderDialog.SelectedPath;
            // A chosen DCIM folder is replaced by its parent, the same as for a drop.
            if (Path.GetFileName(path) == "DCIM")
            {
                path = Path.GetDirectoryName(path);
            }
            RefreshPlayList(path);
        }

        public DCFInfo GetVideoDCFInfo(string path)
        {
            DCFInfo info;
            // Videos are looked up first and pictures second; a failed first lookup is overwritten
            // by the second.
            if (videoLists.TryGetValue(path, out info) || pictureLists.TryGetValue(path, out info))
            {
                return info;
            }
            // A path in neither list still gets a DCFInfo built from the path alone.
            return new DCFInfo(path);
        }

        // 再生中ファイルの位置・チャート・ADASデータ
        private void GetDataOfCurrentCED(string path)
        {
            // Everything is reset to empty first, so an empty or unknown path clears the chart,
            // shows default labels and puts the meter at zero.
            locationData = new LocationData[0];
            chartData = new ChartData[0];
            adasData = new ADASData[0];
            chartDataList = new List<ChartDataSet>();
            if (!string.IsNullOrEmpty(path) && videoLists.ContainsKey(path))
            {
                List<LocationDataSet> routes, locs;
                List<ADASDataSet> adas;
                List<EventData> evs;
                dataCreate.GetDatasFromDCFInfo(path, ref videoLists, out routes, out locs, out chartDataList, out adas, out evs);
                // Only the first data set of each returned list is used for the current file.
                locationData = locs.First().Datas.ToArray();
                chartData = dataCreate.RebuildChartDatas(chartDataList.First().Datas).ToArray();
                adasData = adas.First().Datas.ToArray();
            }
            // The track bar takes the ADAS events for the current file, possibly an empty array.
            trackBarPlayPosition.AdasHappen = adasData;
            ClearChart();
            DrawChart(chartData);
            SetLabelInfo(chartData.Length > 0 ? chartData[0] : new ChartData());
            DrawSpeedMeter(chartData.Length > 0 ? chartData[0].Speed : 0);
        }

        private void ClearChart()
        {
            // Every series is emptied, including the vehicle-info series 7 to 10.
            for (int i = 0; i < chartAccel.Series.Count; i++)
            {
                chartAccel.Series[i].Points.Clear();
            }
            // The marker stays hidden until MoveLineOnChartPosition gets a valid index.
            lineOnChart.Visible = false;
        }

        // 0-2:G X/Y/Z 3:速度 4-6:ジャイロ X/Y/Z 7-10:車両情報(ブレーキ/バック/ウインカー左右)
        private void DrawChart(ChartData[] datas)
        {
            // Both chart areas share the X range 0 to max(n - 1, 1), so one or zero points still
            // give a range of 0 to 1 and the axis never collapses.
            chartAccel.ChartAreas[0].AxisX.Minimum = chartAccel.ChartAreas[1].AxisX.Minimum = 0;
            chartAccel.ChartAreas[0].AxisX.Maximum = chartAccel.ChartAreas[1].AxisX.Maximum = Math.Max(datas.Length - 1, 1);
            for (int i = 0; i < datas.Length; i++)
            {
                ChartData d = datas[i];
                chartAccel.Series[0].Points.AddXY(i, d.XValue);
                chartAccel.Series[1].Points.AddXY(i, d.YValue);
                chartAccel.Series[2].Points.AddXY(i, d.ZValue);
                chartAccel.Series[3].Points.AddXY(i, d.Speed);
                chartAccel.Series[4].Points.AddXY(i, d.GyroX);
                chartAccel.Series[5].Points.AddXY(i, d.GyroY);
                chartAccel.Series[6].Points.AddXY(i, d.GyroZ);
                // Series 7 to 10 get points only while vehicle info is displayed; otherwise they
                // stay empty.
                if (isCarInfoDisplaying)
                {
                    // Each point has a low and a high Y value, so an active signal draws a 10-unit
                    // band at its own level (brake 280–290, back 260–270, left blinker 290–300,
                    // right blinker 270–280) and an inactive one draws 0–0; the bands never
                    // overlap.
                    chartAccel.Series[7].Points.AddXY(i, d.InfoBrake != 0 ? 280 : 0, d.InfoBrake != 0 ? 290 : 0);
                    chartAccel.Series[8].Points.AddXY(i, d.InfoBack != 0 ? 260 : 0, d.InfoBack != 0 ? 270 : 0);
                    chartAccel.Series[9].Points.AddXY(i, d.InfoBlinkerLeft != 0 ? 290 : 0, d.InfoBlinkerLeft != 0 ? 300 : 0);
                    chartAccel.Series[10].Points.AddXY(i, d.InfoBlinkerRight != 0 ? 270 : 0, d.InfoBlinkerRight != 0 ? 280 : 0);
                }
            }
        }

        private void SetLabelInfo(ChartData d)
        {
            labelGXInfo.Text = string.Format("X:{0:0.00}G", d.XValue);
            labelGYInfo.Text = string.Format("Y:{0:0.00}G", d.YValue);
            labelGZInfo.Text = string.Format("Z:{0:0.00}G", d.ZValue);
            // A negative speed is shown as "--"; a true Settings.SpeedUnit selects the mph suffix,
            // false selects km/h.
            labelSpeedInfo.Text = (d.Speed < 0 ? "--" : d.Speed.ToString("0.0")) + (Settings.SpeedUnit ? Properties.Resources.STRING_SP_MPH : Properties.Resources.STRING_SP_KMH);
            // label3, label2 and label1 show gyro X, Y and Z in that order.
            label3.Text = string.Format("X:{0:0.00}", d.GyroX);
            label2.Text = string.Format("Y:{0:0.00}", d.GyroY);
            label1.Text = string.Format("Z:{0:0.00}", d.GyroZ);
        }

        // 速度計: 0から最大速度までを270度で描く
        private void DrawSpeedMeter(double speed)
        {
            // Full scale is 120 when Settings.SpeedUnit is true and 180 otherwise.
            double max = Settings.SpeedUnit ? 120 : 180;
            // Speed is clamped to 0..max and mapped linearly onto -135..+135 degrees; e.g. 90 of
            // 180 gives 270*0.5-135 = 0, and 200 clamps to 180 and gives 135.
            float angle = (float)(270 * Math.Min(Math.Max(speed, 0), max) / max - 135);
            // The rotated needle is disposed once it has been composited onto the dial.
            using (Bitmap needle = ImageProcess.RotateBmp(speedNeedleBmp, angle))
            {
                // The previous image is disposed only after the new one is assigned, so the
                // control never points at a disposed bitmap.
                Image old = picBoxSpeedMeter.Image;
                picBoxSpeedMeter.Image = ImageProcess.OverlayBmp(speedMeterBmps[Settings.SpeedUnit ? 1 : 0], new Bitmap[] { needle });
                if (old != null) old.Dispose();
            }
        }

        // 録画時刻 = ファイル日時 + 再生位置
        private void SetTimeDisplay(int positionMs, double lengthSec)
        {
            DCFInfo info;
            // No time is shown for zero length, a stopped or unloaded player, or a file missing
            // from videoLists; the TryGetValue in the condition also supplies info.
            if (lengthSec <= 0 || player.PlayState == VideoPlayer.PLAYSTATE.STOPPED || player.PlayState == VideoPlayer.PLAYSTATE.UNLOAD
                || player.FilePath == null || !videoLists.TryGetValue(player.FilePath, out info))
            {
                labelTimeDisplay.Text = ConstC.TIMECOUNT_NO_MEDIA;
                return;
            }
            // Recording time is the file date plus the play position, e.g. 12:00:00 plus 65000 ms
            // shows 12:01:05; the invariant culture keeps the slashes and colons literal.
            labelTimeDisplay.Text = info.FileDate.AddMilliseconds(positionMs).ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        private void MoveLineOnChartPosition(int index)
        {
            // A negative index hides the marker and stops here.
            lineOnChart.Visible = index >= 0;
            if (index < 0) return;
            // ValueToPixelPosition is relative to the chart control, so the chart's Left is added
            // to place the marker in the shared parent.
            lineOnChart.Left = chartAccel.Left + (int)chartAccel.ChartAreas[0].AxisX.ValueToPixelPosition(index);
            lineOnChart.BringToFront();
            // The scope image is rebuilt only while its panel is visible.
            if (panelScope.Visible)
            {
                picboxScope.Image = ImageProcess.GetScopeImage(chartData, index, scopeMaxValue, picboxScope.Size);
            }
        }

        // 車両情報アイコンを動画の上に重ねる
        private void TransformCarinfoIcon()
        {
            // All eight vehicle-info icons get a transparent background and are raised above the
            // controls beneath them.
            foreach (PictureBox pb in new PictureBox[] { picCIBrkOn, picCIBrkOff, picCIBakOn, picCIBakOff, picCIWkLOn, picCIWkLOff, picCIWkROn, picCIWkROff })
            {
                pb.BackColor = Color.Transparent;
                pb.BringToFront();
            }
        }

        // Gスコープの範囲 0.5G→1G→2G
        private void ChangeScopeMaxValue()
        {
            // Cycles 0.5, 1, 2, then back to 0.5; any value of 2 or more resets to 0.5.
            scopeMaxValue = scopeMaxValue >= 2.0 ? 0.5 : scopeMaxValue * 2;
            // The invariant culture keeps the label as "0.5G" rather than a comma decimal.
            buttonScale.Text = scopeMaxValue.ToString(CultureInfo.InvariantCulture) + "G";
            // The scope is redrawn at once for the data index under the current track bar
            // position.
            picboxScope.Image = ImageProcess.GetScopeImage(chartData, GetCurrentDataIndex(trackBarPlayPosition.Value, mediaLength, chartData.Length), scopeMaxValue, picboxScope.Size);
        }

        //----------------------------------------------------------------------
        // メニュー
        //----------------------------------------------------------------------
        private void ExportToKmz()
        {
            // Export is refused with a message when no videos are loaded.
            if (videoLists.Count == 0)
            {
                MessageBox.Show(this, Properties.Resources.STRING_ERROR_NO_DATA_LOADED);
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = Properties.Resources.STRING_KMZ_FILTER;
                dialog.Title = Properties.Resources.STRING_EXPORTTO;
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                // created stays false when CreateKml throws, so the message then reports an access
                // error.
                bool created = false;
                StartLoadWaiting();
                try
                {
                    // The last argument is true only when the chosen extension is .kmz, in any
                    // letter case.
                    created = new KmlCreate().CreateKml(dialog.FileName, initLocationDatas, eventDatas, Path.GetExtension(dialog.FileName).ToLower() == ".kmz");
                }
                catch (Exception ex)
                {
                    Log.Write("ExportToKmz {0}", ex);
                }
                finally
                {
                    StopLoadWaiting();
                }
                MessageBox.Show(this, created ? Properties.Resources.STRING_KML_CREATED : Properties.Resources.STRING_ACCESS_ERROR);
            }
        }

        private void ShowBackupWindow()
        {
            // The backup dialog is modal and is disposed when it closes.
            using (var w = new BackupWindow(videoLists, baseFolder))
            {
                w.ShowDialog(this);
            }
        }

        /// <summary>
        /// Stores the culture's LCID in settings and returns true only when it differs from the
        /// stored one; the same language returns false and changes nothing.
        /// </summary>
        private bool SetLanguage(string cultureName)
        {
            int lcid = new CultureInfo(cultureName, false).LCID;
            if (lcid == settings.LCID) return false;
            settings.LCID = lcid;
            return true;
        }

        // 設定を保存して再起動 (引数なし: 保存したLCIDを使う)
        private void RestartApp()
        {
            // Settings are written before the new process starts so that it starts with the saved
            // LCID; the current window then closes.
            new XmlParser().WriteXml(settings);
            Process.Start(Application.ExecutablePath);
            Close();
        }

        /// <summary>
        /// Designer components are released only on an explicit dispose, before the base form
        /// disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
