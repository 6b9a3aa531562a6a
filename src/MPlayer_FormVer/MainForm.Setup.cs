/*
 * Builds the main window's starting state and provides the helpers that dock or float its map and
 * picture windows, load the map page and show a waiting dialog. The constructor runs in a fixed
 * order. Settings are read from XML before the two log writers are created, because their output
 * targets come from those settings. The UI culture is set before any Resources string is read, so
 * menu texts resolve in the chosen language. It also pre-renders 72 rotated position-marker images
 * as base64 PNG strings and creates the DSP video player and the playlist window. The waiting
 * dialog is driven by shared flags: StartLoadWaiting sets isLoadWaiting, SetLoadWaitingMsg posts
 * text, and StopLoadWaiting clears the flag, which lets the worker loop end.
 */
#region UsingDirectives
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Permissions;
using System.Security.Principal;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.DataProcessing;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.Properties;
using TrackBarCustom;
using System.Runtime.ExceptionServices;
using System.Security;
#endregion

// Disable C# CS0169 warning
#pragma warning disable 169
namespace MPlayer_FormVer
{
    public partial class MainForm : Form,IMessageFilter
    {
        #region fields
        /// <summary>
        /// Filled in place by XmlParser.ReadXml in the constructor; its LCID is written back once
        /// the UI culture has been chosen.
        /// </summary>
        private XmlParser.Settings settings = new XmlParser.Settings();
        private GUISetting gui = new GUISetting();
        private Dictionary<string, DCFInfo> videoLists = new Dictionary<string, DCFInfo>();
        private Dictionary<string, DCFInfo> pictureLists = new Dictionary<string, DCFInfo>();
        private FileTreat fileTreat = new FileTreat();
        private DataCreate dataCreate = new DataCreate();
        private List<LocationDataSet> initLocationDatas = new List<LocationDataSet>();
        private List<EventData> eventDatas = new List<EventData>();
        private List<EventData> startFileDatas = new List<EventData>();
        private List<ChartDataSet> chartDataList = new List<ChartDataSet>();
        /// <summary>
        /// These start as empty arrays rather than null.
        /// </summary>
        private LocationData[] locationData = new LocationData[0];
        private ChartData[] chartData = new ChartData[0];
        private ADASData[] adasData = new ADASData[0];
        /// <summary>
        /// The zoom of 1 and centre of 0.5, 0.5 match the values passed to TrimImage when the
        /// picture window goes full screen.
        /// </summary>
        private int multiply = 1;
        private double centerRateX = 0.5;
        private double centerRateY = 0.5;

        private bool trackBarIsAuto = true;
        private double playbackSpeed = 1.0;
        private double scopeMaxValue = 0.5;
        private Bitmap[] speedMeterBmps = new Bitmap[2];
        private FileVersionInfo version = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
        /// <summary>
        /// Stored in seconds: 4 * 3600 = 14400. A short holds at most 32767, so offsets up to 9
        /// hours (32400) fit and 10 hours (36000) would not.
        /// </summary>
        private short timeZone = 4 * 3600;
        /// <summary>
        /// Six speed images indexed from the slowest (x1/2) to the fastest (x16); the pressed array
        /// below must keep the same order and length.
        /// </summary>
        private Image[] btSpeed = new Image[6]{Resources.bt_X1_2,Resources.bt_X1,Resources.bt_X2,Resources.bt_X4,Resources.bt_X8,Resources.bt_X16};
        private Image[] btSpeed_Press = new Image[6] { Resources.bt_X1_2_press,Resources.bt_X1_press,Resources.bt_X2_press,Resources.bt_X4_press,Resources.bt_X8_press, Resources.bt_X16_press };
        private string previousFilePath = string.Empty;
        #endregion

        #region timers
        System.Windows.Forms.Timer sliderTimer = new System.Windows.Forms.Timer { Interval = ConstC.TIMER_SLIDER_INTERVAL };
        #endregion

        #region constructor
        /// <summary>
        /// InitializeComponent must run first, because the DPI read below needs this.Handle and
        /// every later step touches designer-created controls.
        /// </summary>
        public MainForm(string locale = null)
        {
            InitializeComponent();
            // Scales fonts back to a 96-DPI baseline. At 144 DPI the factor is 96 / 144 ≈ 0.667,
            // so a 9pt menu font becomes 6pt.
            FontMulti = 96F / Graphics.FromHwnd(this.Handle).DpiX;
            foreach (ToolStripMenuItem item in menuStrip.Items)
            {
                item.Font = new Font(item.Font.Name, item.Font.Size * FontMulti);
            }
            foreach (Control ctrl in new List<Control>() { comboBox_Drives, buttonShowMap, label_PlayState, labelGXInfo, labelGYInfo, labelGZInfo, labelSpeedInfo, labelTimeDisplay, label3, label2, label1 })
            {
                ctrl.Font = new Font(ctrl.Font.Name, ctrl.Font.Size * FontMulti);
            }
            foreach (ToolStripStatusLabel lbl in statusStrip1.Items)
            {
                lbl.Font = new Font(lbl.Font.Name, lbl.Font.Size * FontMulti);
            }
            DoubleBuffered = true;

            mainForm = this;
            Application.AddMessageFilter(this);
            AppFilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SELTARO");
            new XmlParser().ReadXml(ref settings);
            log = new LogWriter((LogWriter.OUTPUT_DEST)settings.DebugOut, Path.Combine(AppFilesPath, "DSP.log"));
            Log.Write("settings.xml read process end");
            stdLog = new LogWriter((LogWriter.OUTPUT_DEST)settings.LogOut, Path.Combine(AppFilesPath, "std.log"));
            StdLog.Write("settings.xml read process end");
            // An empty or null locale falls back to the LCID saved in settings. A given name is
            // built with useUserOverride false, so the user's regional overrides are ignored.
            Thread.CurrentThread.CurrentUICulture = string.IsNullOrEmpty(locale) ? new CultureInfo(settings.LCID) : new CultureInfo(locale, false);
            // Writing the effective LCID back keeps the settings in line with the culture actually
            // in use.
            settings.LCID = Thread.CurrentThread.CurrentUICulture.LCID;
            var langs = new[]
            {
                this.deMenuItem,
                this.itMenuItem,
                this.fiMenuItem,
                this.czMenuItem,
                this.svMenuItem,
                this.ptMenuItem,
                this.neMenuItem,
                this.ruMenuItem,
                this.plMenuItem,
            };
            // These languages, and the ones listed above, stay in the menu but are hidden.
            this.nbMenuItem.Visible = this.huMenuItem.Visible = false;
            foreach (var langItem in langs)
            {
                langItem.Visible = false;
            }
            // Removing and re-adding moves the language and speed-unit menus from the top bar into
            // the Display drop-down.
            menuStrip.Items.Remove(languageMenuItem);
            menuStrip.Items.Remove(speedUnitMenuItem);
            displayMenuItem.DropDownItems.Add(languageMenuItem);
            displayMenuItem.DropDownItems.Add(speedUnitMenuItem);
            // Removing and re-adding Japanese places it last in the language list.
            languageMenuItem.DropDownItems.Remove(jpMenuItem);
            languageMenuItem.DropDownItems.Add(jpMenuItem);
            adasTrackbarIconMenuItem.Visible = false;
            Log.Write("Language & CultureInfo OK");
            Application.AddMessageFilter(this);
            RegisterChangeNotify();
            RegisterSessionNotification();
            Log.Write("Message Regist OK");
            // insert drive combobox
            var driveBox = new ToolStripControlHost(comboBox_Drives);
            // Index 1 places the drive selector directly after the first top-level menu item.
            menuStrip.Items.Insert(1, driveBox);
            gui.Menu.SetMenu(menuStrip);
            Text = ProductName;
            fileMenuItem.Text = Resources.STRING_MENU_FILE;
            displayMenuItem.Text = Resources.STRING_MENU_DISPLAY;
            settingMenuItem.Text = Resources.STRING_MENU_SETTING;
            recorderSettingMenuItem.Text = Resources.STRING_MENU_DRV_SETTING;
            languageMenuItem.Text = Resources.STRING_MENU_LANGUAGE;
            speedUnitMenuItem.Text = Resources.STRING_SP_UNIT;
            adasTrackbarIconMenuItem.Text = Resources.STRING_MENU_ADAS_ICON;
            meterMenuItem.Text = Resources.STRING_MENU_METER;
            helpMenuItem.Text = Resources.STRING_MENU_HELP;
            seleDirMenuItem.Text = Resources.STRING_MENU_BROWSE_FOLDER;
            backupMenuItem.Text = Resources.STRING_MENU_BACKUP;
            exportKmzMenuItem.Text = Resources.STRING_MENU_EXPORTTOKMZ;
            exitAppMenuItem.Text = Resources.STRING_MENU_EXIT_APP;
            kmhMenuItem.Text = Resources.STRING_SP_KMH;
            mphMenuItem.Text = Resources.STRING_SP_MPH;
            adasOnMenuItem.Text = Resources.STRING_MENU_ADAS_ICON_ON; 
            adasOffMenuItem.Text = Resources.STRING_MENU_ADAS_ICON_OFF;
            meterOnMenuItem.Text = Resources.STRING_MENU_METER_ON;
            meterOffMenuItem.Text = Resources.STRING_MENU_METER_OFF;
            versionMenuItem.Text = Resources.STRING_MENU_ABOUT_APP;
            videoPlayerModeMenuItem.Text = Resources.STRING_MENU_VIDEO_PLAYER_MODE;
            wmpMenuItem.Text = Resources.STRING_MENU_VIDEO_PLAYER_MODE_WMP;
            dspMenuItem.Text = Resources.STRING_MENU_VIDEO_PLAYER_MODE_DSP;
            Log.Write("Text resource dispatch OK");
            // The second chart label depends on settings.SpeedUnit: true selects the mile string,
            // false the default speed string.
            gui.Chart.SetChart(ref chartAccel, new List<string> { Resources.STRING_G, settings.SpeedUnit ? Resources.STRING_SP_MILE : Resources.STRING_SP }, new List<Label>() { labelGXInfo, labelGYInfo, labelGZInfo, labelSpeedInfo, label3, label2, label1 }, lineOnChart);
            Log.Write("Chart setting OK");
            CurrentMarkers = new List<string>();
            CurrentMarker_Disable = new List<string>();
            Size markerSize = Resources.CurrentPos.Size;
            // The source images are first drawn into same-size bitmaps, so the normal and disabled
            // markers are rotated from matching canvases.
            using (Bitmap bmp = new Bitmap(markerSize.Width, markerSize.Height))
            using (Bitmap bmp_Disable = new Bitmap(markerSize.Width, markerSize.Height))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Graphics g_Disable = Graphics.FromImage(bmp_Disable))
            {
                g.DrawImage(Resources.CurrentPos, new Rectangle(0, 0, bmp.Width, bmp.Height));
                g_Disable.DrawImage(Resources.CurrentPos_Disable, new Rectangle(0, 0, bmp.Width, bmp.Height));
                // 72 steps of 360 / 72 = 5 degrees each. Marker i shows heading i * 5, so i = 3 is
                // 15 degrees. The float cast keeps the step fractional if the count does not
                // divide 360.
                int rotationCount = 72;
                for (int i = 0; i < rotationCount; i++)
                {
                    using (Bitmap rotated = ImageProcess.RotateBmp(bmp, i * (360 / (float)rotationCount)))
                    using (Bitmap rotated_Disable = ImageProcess.RotateBmp(bmp_Disable, i * (360 / (float)rotationCount)))
                    {
                        // Both lists are filled in the same iteration, so index i in
                        // CurrentMarkers and CurrentMarker_Disable always refers to the same
                        // angle.
                        CurrentMarkers.Add(ImageProcess.GetBase64FromImage(rotated, ImageFormat.Png));
                        CurrentMarker_Disable.Add(ImageProcess.GetBase64FromImage(rotated_Disable, ImageFormat.Png));
                    }
                }
            }
            FileStartMarkerB64 = ImageProcess.GetBase64FromImage(Resources.fileStartMarker, null);
            EventMarkerB64 = new List<string>();
            // The empty entry at index 0 puts the manual, accident and parking images at indices 1
            // to 3.
            EventMarkerB64.Add(string.Empty);
            EventMarkerB64.Add(ImageProcess.GetBase64FromImage(Resources.manual, null));
            EventMarkerB64.Add(ImageProcess.GetBase64FromImage(Resources.Accident, null));
            EventMarkerB64.Add(ImageProcess.GetBase64FromImage(Resources.Parking, null));
            Log.Write("Image resource dispatch OK");
            RegisterTimer();
            CtrlTimer(TimerActions.TIMER_START);
            Log.Write("Timer start OK");
            {
                // The player is always created in DSP mode, so the menu for choosing the player
                // mode is removed.
                helpMenuItem.DropDownItems.Remove(videoPlayerModeMenuItem);
                player = new VideoPlayer(panel_MediaPlayer,VideoPlayer.PLAYER_MODE.DSP);
                player.Volume = settings.Volume;
                player.MediaChanged += new EventHandler(WMP_MediaChange);
                player.StatusChanged += new EventHandler(WMP_StatusChange);
                player.MediaErrorOccured += new EventHandler(MediaErrorOccured);
                player.DoubleClicked += new EventHandler(WMP_DoubleClicked);
            }
            Log.Write("Media Palyer setting OK");
            playlistWindow = new PlayListWindow(player, this);
            playlistWindow.Show();
            Log.Write("Playlist window preparation OK");
            trackBarPlayPosition.Maximum = 0;
            Bitmap[] speedMeterSrcBmps = new Bitmap[2] { Resources.meter, Resources.meter_mile };
            for(int i=0; i< speedMeterSrcBmps.Length;++i)
            {
                // The meter images are pre-scaled to the picture box size: index 0 is the km/h
                // meter and index 1 is the mile meter.
                speedMeterBmps[i] = ImageProcess.Resource2Bitmap(speedMeterSrcBmps[i], picBoxSpeedMeter.Size);
            }
            speedNeedleBmp = ImageProcess.Resource2Bitmap(Resources.needle, picBoxSpeedMeter.Size);
            Log.Write("Image resource dispatch OK");
            {
                PictureBox pb = new PictureBox();
                // A 92x18 region at (7,6) is cropped from the logo and drawn into this bitmap. The
                // bitmap is hosted right-aligned at the end of the menu strip.
                pb.Image = new Bitmap(92, 18);
                ToolStripControlHost logoHost = new ToolStripControlHost(pb);
                logoHost.Alignment = ToolStripItemAlignment.Right;
                menuStrip.Items.Add(logoHost);
                using (Graphics g = Graphics.FromImage(pb.Image))
                using (Bitmap srcbmp = Resources.logo.Clone(new Rectangle(7, 6, 92, 18), Resources.logo.PixelFormat))
                {
                    g.DrawImage(srcbmp, new Rectangle(0, 0, pb.Image.Width, pb.Image.Height));
                }
            }
            panelScope.Visible = false;
            splitter1.Visible = false;
            splitter2.Visible = false;
            buttonScale.Visible = false;
            HideMapPanel();
            picWindow = new PictureWindow();
            AttachPictureboxToWindow(false);
            carinfoMenuItem.Visible = false;
            DragEnter += new DragEventHandler(Panel_DragEnter);
            DragDrop += new DragEventHandler(Panel_DragDrop);
            // Registered last, so an exception thrown earlier in the constructor does not reach
            // this handler.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            Log.Write("Construction done");
        }
        /// <summary>
        /// Logs the sender and the event arguments, tells the user to check the log, then passes
        /// the exception object to ExceptionConduct. The cast assumes the thrown object is an
        /// Exception.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            MainForm.Log.Write(string.Format("例外発生:UnhandledException {0}", sender) + " {0}", e);
            MessageBox.Show("UnhandledExceptionが発生しました。\nログを確認してください。");
            MainForm.ExceptionConduct(sender.ToString(), "UnhandledException " + sender, (Exception)e.ExceptionObject);
        }
        #endregion

        #region eventhandler_delegate
        /// <summary>
        /// The value arrives as a string. Text that does not parse as an integer is ignored, and a
        /// valid number is used directly as the event index in the playlist.
        /// </summary>
        public void OnEventMarkerClick(string value)
        {
            int markerIndex;
            if (StrParse.TryInt32(value, out markerIndex))
            {
                playlistWindow.PlayItem(markerIndex, PlayListWindow.PLAY_TARGET.EVENT);
            }
        }
        public void OnFileMarkerClick(string value)
        {
            int markerIndex;
            if (StrParse.TryInt32(value, out markerIndex))
            {
                // マーカー番号は全ファイル(イベント含む)の通し番号なのでパスで探す
                int fileIndex = playlistWindow.FilePaths.IndexOf(startFileDatas[markerIndex].Path);
                if (fileIndex >= 0) playlistWindow.PlayItem(fileIndex, PlayListWindow.PLAY_TARGET.FILE);
                else playlistWindow.PlayItem(playlistWindow.EventPaths.IndexOf(startFileDatas[markerIndex].Path), PlayListWindow.PLAY_TARGET.EVENT);
            }
        }
        public void OnPictureMarkerClick(string value)
        {
            int markerIndex;
            if (StrParse.TryInt32(value, out markerIndex))
            {
                playlistWindow.PlayItem(markerIndex, PlayListWindow.PLAY_TARGET.PICTURE);
            }
        }
        #endregion

        #region internal_method
        /// <summary>
        /// Asks Windows to send session-change messages for this session to this window's handle.
        /// On failure it throws an exception built from the last Win32 error.
        /// </summary>
        public void RegisterSessionNotification()
        {
            if (!WTSRegisterSessionNotification(Handle, NOTIFY_FOR_THIS_SESSION))
            {
                Marshal.ThrowExceptionForHR(Marshal.GetLastWin32Error());
            }
        }
        /// <summary>
        /// Unregisters before the base call destroys the handle. Failure and exceptions are only
        /// logged, so the handle is still destroyed.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            try
            {
                if (!WTSUnRegisterSessionNotification(Handle))
                {
                    MainForm.StdLog.Write("WTSUnRegisterSessionNotification failler");
                }
            }
            catch (Exception ex)
            {
                MainForm.StdLog.Write("WTSUnRegisterSessionNotification exception", ex);
            }
            base.OnHandleDestroyed(e);
        }
        /// <summary>
        /// The map panel and the map button panel are shown alternately. The MapWindow is created
        /// and embedded only when none exists or the old one is disposed; otherwise only visibility
        /// changes.
        /// </summary>
        public void ShowMapPanel()
        {
            panelMap.Visible = splitterMap.Visible = true;
            panelButtonMap.Visible = splitterButtonMap.Visible = false;
            if (mapWindow != null && !mapWindow.IsDisposed) return;
            
            mapWindow = new MapWindow();
            mapWindow.TopLevel = false;
            panelMap.Controls.Add(mapWindow);
            mapWindow.FormBorderStyle = FormBorderStyle.None;
            mapWindow.Dock = DockStyle.Fill;
            mapWindow.Show();
            mapWindow.BringToFront();
            // A new window starts with the freshly built OpenLayers page.
            LoadPage(1);
        }
        public void HideMapPanel()
        {
            panelMap.Visible = splitterMap.Visible = false;
            panelButtonMap.Visible = splitterButtonMap.Visible = true;
        }
        /// <summary>
        /// Records the floating size so DetachMapWindow can restore it, then re-embeds the window
        /// as a borderless child that fills panelMap.
        /// </summary>
        public void AttachMapWindow()
        {
            if (mapWindow == null) return;
            mapWindow.PreviousSize = mapWindow.Size;
            mapWindow.TopLevel = false;
            panelMap.Controls.Add(mapWindow);
            mapWindow.FormBorderStyle = FormBorderStyle.None;
            mapWindow.Dock = DockStyle.Fill;
            mapWindow.Show();
            mapWindow.BringToFront();
            //リサイズが走らないように
            panelMap.Height++;
            panelMap.Height--;
            // The window already exists here, so ShowMapPanel only swaps panel visibility.
            ShowMapPanel();
        }
        /// <summary>
        /// Turns the embedded map back into a sizable top-level window. A size of 0x0 means none
        /// was ever recorded, so it takes the playlist window's size.
        /// </summary>
        public void DetachMapWindow()
        {
            if (mapWindow == null) return;
            panelMap.Controls.Remove(mapWindow);
            panelMap.Visible = splitterMap.Visible = false;
            mapWindow.TopLevel = true;
            // Mono keeps the window inside its hidden parent until the handle is made again (ShowInTaskbar remakes it)
            mapWindow.ShowInTaskbar = false;
            mapWindow.ShowInTaskbar = true;
            mapWindow.WindowState = FormWindowState.Normal;
            mapWindow.FormBorderStyle = FormBorderStyle.Sizable;
            mapWindow.Size = mapWindow.PreviousSize == new Size(0, 0) ? playlistWindow.Size : mapWindow.PreviousSize;
        }
        /// <summary>
        /// Embeds the picture window over the video panel at the panel's size. The four-side anchor
        /// makes it follow later panel resizes. The argument sets whether it is visible.
        /// </summary>
        public void AttachPictureboxToWindow(bool windowVisible)
        {
            if (picWindow == null) return;
            picWindow.TopLevel = false;
            panel_MediaPlayer.Controls.Add(picWindow);
            picWindow.WindowState = FormWindowState.Normal;
            picWindow.Location = new Point(0, 0);
            picWindow.Size = panel_MediaPlayer.Size;
            picWindow.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            picWindow.FullScreen = false;
            picWindow.SetDrawPosition();
            picWindow.BringToFront();
            picWindow.Visible = windowVisible;
        }
        /// <summary>
        /// Floats the picture window as a topmost, full-screen form covering the monitor that holds
        /// the main form, and resets its trim to zoom 1 centred at 0.5, 0.5.
        /// </summary>
        public void DetachPictureboxFromWindow()
        {
            if (picWindow == null) return;
            panel_MediaPlayer.Controls.Remove(picWindow);
            picWindow.ControlBox = false;
            picWindow.Parent = null;
            picWindow.TopLevel = true;
            picWindow.TopMost = true;
            picWindow.StartPosition = FormStartPosition.Manual;
            Screen scrn = Screen.FromControl(this);
            picWindow.Location = scrn.Bounds.Location;
            picWindow.Size = scrn.Bounds.Size;
            picWindow.BringToFront();
            picWindow.FullScreen = true;
            picWindow.TrimImage(1, 0.5, 0.5);
            picWindow.Show();
            picWindow.Focus();
        }
        public void RefreshPage()
        {
            // The OpenLayers page is loaded through DocumentText, so the URL stays about:blank. A
            // document longer than the blank page therefore means the map page is present and only
            // needs a refresh; otherwise it is rebuilt.
            if(mapWindow.Browser.Url.ToString() == "about:blank" && mapWindow.Browser.DocumentText.Length > Maps.CreateBlank().Length)
            {
                LoadPage(0);
            }else
            {
                LoadPage(1);
            }
        }
        /// <summary>
        /// loadNew 0 refreshes the current page, 1 builds a new OpenLayers page at the initial
        /// coordinates, and -1 keeps the document and only rebuilds layers. Without a network, any
        /// value except -1 shows the blank page and returns before layers are added.
        /// </summary>
        public void LoadPage(int loadNew)
        {
            if(!NetworkInterface.GetIsNetworkAvailable() && loadNew != -1)
            {
                mapWindow.Browser.DocumentText = Maps.CreateBlank();
                return;
            }

            if (loadNew == 0)
            {
                mapWindow.Browser.Refresh();
            }else if (loadNew == 1)
            {
                mapWindow.Browser.DocumentText = Maps.CreateOpenLayers(new LocationData(DateTime.Now, ConstC.MAP_INIT_X, ConstC.MAP_INIT_Y, String.Empty, 0, 0, true, true, 99, 0));
            }

            try
            {
                // Pumps messages so the browser can progress. The loop ends when the browser is no
                // longer busy or its state reaches Complete, whichever happens first.
                do
                {
                    Application.DoEvents();
                } while (mapWindow.Browser.IsBusy && mapWindow.Browser.ReadyState != WebBrowserReadyState.Complete);
            }
            catch(Exception ex)
            {
                MainForm.Log.Write(ex.ToString());
            }
            // Old layers are removed on every call. New ones are added only when location data
            // exists, centred on the first point of the first data set when that set has points.
            Maps.RemoveLayers(mapWindow.Browser);
            if(initLocationDatas.Count > 0)
            {
                Maps.CreatePositionLayers(mapWindow.Browser);
                if (initLocationDatas[0].Datas.Count > 0)
                {
                    Maps.SetMapCenter(initLocationDatas[0].Datas[0], mapWindow.Browser);
                }
                Maps.AddLayersToMap(initLocationDatas, eventDatas, startFileDatas, mapWindow.Browser);
                // 再生位置マーカを最前面にするため
                Maps.LoadCurrentMarker(CurrentMarkers,CurrentMarker_Disable,mapWindow.Browser);
            }
        }
        //ロード中待機画面(Backgroundworker)
        private void BGLoadWaiting(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The dialog is made, updated and closed on the UI thread, which pumps while it loads: with Mono's
            // X11 driver every pumping thread repaints every window, so a form pumped on this worker races the
            // UI thread's paints (and throws inside its DoEvents, which emptied the folder listing).
            WaitingDlg loadWaitingDlg = null;
            // Invoke blocks until the dialog exists on the UI thread, so the loop below never sees
            // a null dialog.
            Invoke((Action)(() =>
            {
                loadWaitingDlg = new WaitingDlg();
                loadWaitingDlg.Show();
                loadWaitingDlg.Refresh();
                loadWaitingDlg.Activate();
            }));
            SetLoadWaitingMsg(Resources.STRING_LOAD_FILE_COLLECT);
            while (isLoadWaiting)
            {
                if (loadWaitingActivate)
                {
                    // Each flag is cleared before its action is posted, so a request set while the
                    // post is queued is handled on the next 50 ms poll.
                    loadWaitingActivate = false;
                    BeginInvoke((Action)loadWaitingDlg.Activate);
                }
                if (isLoadWaitingMsg)
                {
                    isLoadWaitingMsg = false;
                    // Copying to a local freezes the text, so a later SetLoadWaitingMsg cannot
                    // change what the posted lambda shows.
                    string msg = loadWaitingMsg;
                    BeginInvoke((Action)(() => loadWaitingDlg.SetLabelText(msg)));
                }
                Thread.Sleep(50);
            }
            // Dispose, not Close: Mono ignores Close on a form disabled by a modal window (the message box that
            // follows an export), which left the notice open
            BeginInvoke((Action)loadWaitingDlg.Dispose);
        }
        /// <summary>
        /// A second call while the dialog is running returns without starting another worker.
        /// </summary>
        public void StartLoadWaiting()
        {
            // set here, not in the worker, so that a StopLoadWaiting before the worker has started still ends it
            if (isLoadWaiting) return;
            isLoadWaiting = true;
            //カルチャを反映させるための処理
            var bgWorker = new BackgroundWorkerCulture(Thread.CurrentThread.CurrentCulture, Thread.CurrentThread.CurrentUICulture);

            bgWorker.WorkerSupportsCancellation = true;
            bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(BGLoadWaiting);
            bgWorker.RunWorkerAsync();
        }
        /// <summary>
        /// The text is stored before the flag is raised, because the worker reads loadWaitingMsg
        /// only after it sees isLoadWaitingMsg.
        /// </summary>
        public void SetLoadWaitingMsg(string msg)
        {
            loadWaitingMsg = msg;
            isLoadWaitingMsg = true;
        }
        /// <summary>
        /// When no dialog is running, the call only sleeps 100 ms. It then clears the message and
        /// drops isLoadWaiting, which ends the worker loop and disposes the dialog.
        /// </summary>
        public void StopLoadWaiting()
        {
            //待たないとエラー出る
            if (!isLoadWaiting)
            {
                Thread.Sleep(100);
            }
            SetLoadWaitingMsg("");
            isLoadWaiting = false;
        }
        #endregion
    }
}
#pragma warning restore 169
