/*
 * Plays a list of video files through the Quartz COM filter graph manager, building a fresh graph
 * for each file with RenderFile. The public members keep state that outlives any one graph: the
 * list, the index, speed, volume, zoom and centre. The private Play(string, double) releases the
 * old graph, builds the new one, applies the saved volume and rate, waits for the paused state,
 * then seeks and runs. A 30 ms WinForms timer polls the graph state, reports media and status
 * changes, handles end of file according to Repeat, and seeks forward when playing faster than 4x.
 * Fullscreen moves drawing into a modal FullWindow and restores the saved zoom and centre when
 * that window closes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

public partial class DSP
{
    #region QTLP
    /// <summary>
    /// Chosen by DSP when the DirectShowLib assembly is absent. It is itself a borderless child
    /// form whose handle receives graph notifications and the mouse messages drained from the video
    /// window.
    /// </summary>
    public class QTLP : System.Windows.Forms.Form
    {
        // プレイリスト制御でのスイッチ：プレイリストの最後までいったとき
        private const int LPARAM_LIST_LAST = 0;
        // プレイリスト制御でのスイッチ：1ファイルを再生（終了）したとき
        private const int LPARAM_FILE_LAST = 1;
        // プレイリスト制御でのスイッチ：ユーザ操作による終了
        private const int LPARAM_USER_STOP = 2;

        private const int EC_COMPLETE = 0x01;
        private const int EC_USERABORT = 0x02;

        // WindowStyle形式：子ウィンドウ
        private const int WS_CHILD = 0x40000000;
        // WindowStyle形式：子ウィンドウが親ウィンドウの表示範囲外を描画しない様にする。
        private const int WS_CLIP_CHILDREN = 0x02000000;

        // ビデオ再生開始のタイムアウト(ms)
        private const int VIDEO_LOAD_TIMEOUT = 5000;
        // 状態変更取得のタイムアウト(ms)
        private const int STATE_LOAD_TIMEOUT = 500;

        // タイマーインターバル(ms)
        private const int TIMER_INTERVAL = 30;

        // シーク可能最大時間(４倍速)
        private const double SEEK_MARGIN = 0.05;
        // 計測的なシーク可能最小間隔(４倍速)
        private const double SEEK_MINIMUM = 0.35;

        /// <summary>
        /// SendMessage to this form's own handle is delivered synchronously to WndProc, where the
        /// WM_MEDIA* cases are consumed without further action.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SendMessage(int hwnd, int msg, int wParam, int lParam);//SendMessageの宣言

        // WM_xxxメッセージ
        public enum WM : uint
        {
            WM_LBUTTONDOWN = 0x0201,
            WM_LBUTTONUP = 0x0202,
            WM_LBUTTONDBLCLK = 0x0203,
            WM_APP = 0x8000,
            WM_GRAPHNOTIFY = WM_APP + 1,
            WM_MEDIASTOP = WM_APP + 2, WM_MEDIACHANGE,
            WM_STATUSCHANGE
        }

        // ウィンドウスタイル

        public enum WindowStyle
        {
            WS_HSCROLL = 0x00100000,      //Child Only
            WS_VSCROLL = 0x00200000,      //Child Only
            WS_DLGFRAME = 0x00400000,     //Has No Effect On Child Windows 
            WS_BORDER = 0x00800000,      //Has No Effect On Child Windows
            WS_CAPTION = 0x00C00000,     //Has No Effect On Child Windows
            WS_CHILD = 0x40000000
        }

        /// <summary>
        /// A single COM object backs all the interfaces below, each obtained by casting it. They
        /// are all dropped together in FreeResource.
        /// </summary>
        private QuartzTypeLib.FilgraphManager filterGraphManager;
        private QuartzTypeLib.IBasicVideo basicVideo;
        private QuartzTypeLib.IBasicAudio basicAudio;
        private QuartzTypeLib.IMediaPosition mediaPosition;
        private QuartzTypeLib.IMediaEventEx mediaEvent;
        private QuartzTypeLib.IMediaControl mediaControl;
        private QuartzTypeLib.IVideoWindow videoWindow;
        /// <summary>
        /// Fullscreen host window, created in the constructor and created again by the FullScreen
        /// setter if it has been disposed.
        /// </summary>
        private FullWindow fullWnd = null;
        private List<String> playList;
        /// <summary>
        /// Index into playList of the file loaded or last requested. Play(int, double) sets it;
        /// Play(string, double) resolves it from the path with IndexOf only when it does not
        /// already point at that path.
        /// </summary>
        private int currentIndex;

        // 通常時の描画先コントロール
        private System.Windows.Forms.Control control = null;
        // フルスクリーン時の描画先退避用
        private System.Windows.Forms.Control normalScrnControl = null;

        // 描画先映像の表示レンジ用
        private double centerX = 0.5, centerY = 0.5;
        // フルスクリーン時の描画先映像の表示レンジ退避用
        private double normalRateX, normalRateY;
        
        // 拡大率（デジタルズーム用）
        private int multi = 1;
        // フルスクリーン時の描画先映像の表示倍率退避用
        private int normalMulti;
        
        // 再生速度
        private double speed;
        // 音量
        private double audioVolume;

        // フルスクリーンフラグ
        private bool fullScreen = false;
        
        /// <summary>
        /// Playback position in seconds at the moment sw was last restarted. The timer adds elapsed
        /// wall time multiplied by speed to it to predict where fast playback should be.
        /// </summary>
        private double dLastTime;
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Index last announced through MediaChanged; the starting value of -1 forces an
        /// announcement for the first file that loads.
        /// </summary>
        private int previous = -1;
        /// <summary>
        /// State last announced through StatusChanged, compared against the state read on each
        /// timer poll.
        /// </summary>
        private PLAYSTATE previousState = PLAYSTATE.UNLOAD;
        /// <summary>
        /// Cache written by GetState; PlayState returns it without querying the graph again.
        /// </summary>
        private PLAYSTATE nowState = PLAYSTATE.UNLOAD;

        /// <summary>
        /// Stopwatch restarted together with every write of dLastTime, so the two always describe
        /// the same reference point.
        /// </summary>
        private TimeCounter sw = new TimeCounter();
        /// <summary>
        /// Set while a file is being built, so the timer's finally block leaves polling stopped
        /// until Play restarts it.
        /// </summary>
        private bool btimerStop;

        public event System.EventHandler MediaChanged;
        public event System.EventHandler StatusChanged;
        public event System.EventHandler MouseDoubleClicked;
        public event System.EventHandler MediaErrorOccured;

        public REPEATMODE Repeat
        {
            get { return repeatMode; }
            set { repeatMode = value; }
        }
        /// <summary>
        /// Starts as ALL (0): play through the list and stop after the last file.
        /// </summary>
        private REPEATMODE repeatMode;


        // コンストラクタ
        public QTLP(Control cnt_)
        {
            InitializeComponent();
            this.FormBorderStyle = FormBorderStyle.None;
            this.TopLevel = false;
            this.BringToFront();
            this.BackColor = Color.Black;
            cnt_.Controls.Add(this);

            playList = new List<string>();

            timer.Interval = TIMER_INTERVAL;
            timer.Tick += new System.EventHandler(this.Timer_Tick);
            btimerStop = false;
            // The timer runs before any file is loaded. Until then GetState reports UNLOAD and
            // each tick returns early.
            timer.Start();

            // Created at once. Its constructor registers an application-wide message filter, which
            // only acts while that window is visible.
            fullWnd = new FullWindow(this);
            control = cnt_;

            // 親外でドラッグ移動すると座標が狂うのを回避するためNoneにする
            this.Dock = DockStyle.None;
            // サイズ変更は親で制御するのでAnchorも何もしない
            this.Anchor = AnchorStyles.None;
            this.Location = Point.Empty;
            this.Size = control.Size;

            speed = 1.0;
            // Kept in decibels. -6 dB reads back as about 50 percent through GetVolumePercenTage,
            // since 100*10^(-6/20) ≈ 50.1.
            audioVolume = -6.0;

            // サイズ変更時に描画位置を再計算
            this.SizeChanged += new System.EventHandler(DSPlayer_Resize);

            this.Visible = true;
        }
        /// <summary>
        /// 破棄時にタイマーと全画面ウィンドウを止める
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                btimerStop = true;
                timer.Stop();
                timer.Dispose();
                if (this.fullWnd != null)
                    this.fullWnd.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// デスクトラクタ
        /// </summary>
        ~QTLP()
        {
            // タイマーをストップ
            btimerStop = true;
            timer.Stop();
            // resources freeing
            timer.Dispose();
            this.FreeResource();
            this.playList.Clear();
        }

        /// <summary>
        /// メディアの長さ(秒数)
        /// </summary>
        public double MediaLength
        {
            get
            {
                // Duration in seconds as reported by the graph, or 0.0 when no graph is loaded.
                if (this.mediaPosition == null)
                    return 0.0;
                else
                    return this.mediaPosition.Duration;
            }
        }
        /// <summary>
        /// 再生位置(秒数) 取得/設定
        /// </summary>
        public double PlayPosition
        {
            get
            {
                if (this.mediaPosition == null)
                    return 0.0;
                else
                    return this.mediaPosition.CurrentPosition;
            }
            set
            {
                if (this.mediaPosition != null)
                {
                    // Clamped into [0, length − 0.05]; for a 60 s clip, 75 becomes 59.95 and −3
                    // becomes 0. Restarting sw at the new position resets the fast-play
                    // prediction, so the timer does not seek back toward the old predicted point.
                    double posi = Math.Max(0.0, Math.Min(this.MediaLength - SEEK_MARGIN, value));
                    this.mediaPosition.CurrentPosition = posi;

                    this.dLastTime = posi;
                    sw.Start();
                }
            }
        }
        /// <summary>
        /// 再生スピード
        /// </summary>
        public double Rate
        {
            get { return this.speed; }
            set
            {
                this.speed = value;
                if (this.mediaPosition != null)
                {
                    // If the graph rejects the rate, it is retried once at 1.0. If 1.0 also fails,
                    // the setter returns with speed left at 1.0 and dLastTime unchanged.
                    while (true)
                    {
                        try
                        {
                            this.mediaPosition.Rate = this.speed;
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e); // 失敗したら速度を下げて再試行
                            if (this.speed <= 1.0) return;
                            this.speed = 1.0;
                            continue;
                        }
                        break;
                    }
                }
                // After a fallback to 1.0, speed is set back to the requested value so the timer's
                // fast-play correction, which runs above 4x, can emulate it by seeking. Example:
                // Rate = 8 is rejected, the graph runs at 1.0, and speed returns to 8.
                if (this.speed < value)
                {
                    this.speed = value; dLastTime = this.PlayPosition; sw.Start();
                }
            }
        }
        /// <summary>
        /// 音量 (0.0-100.0)
        /// </summary>
        public double Volume
        {
            // Shows the stored decibel value as a percentage; SetVolumePercenTage does the
            // conversion the other way.
            get { return this.GetVolumePercenTage(); }
            set { this.SetVolumePercenTage(value); }
        }
        /// <summary>
        /// playlistのプロパティ
        /// </summary>
        public List<String> PlayList
        {
            get { return playList; }
            set { playList = value; }
        }
        /// <summary>
        /// 再生中のインデックス（０始まり）
        /// </summary>
        public int CurrentIndex
        {
            get { return this.currentIndex; }
            set { this.currentIndex = value; }
        }

        /// <summary>
        /// 登録ファイル数
        /// </summary>
        public int Count
        {
            get { return playList.Count; }
        }

        /// <summary>
        /// 描画範囲のX中心点
        /// </summary>
        public double CenterRateX
        {
            get { return centerX; }
            set { centerX = value; }
        }
        /// <summary>
        /// 描画範囲のY中心点
        /// </summary>
        public double CenterRateY
        {
            get { return centerY; }
            set { centerY = value; }
        }
        /// <summary>
        /// デジタルズーム度合い
        /// </summary>
        public int Multi
        {
            get { return multi; }
            set { multi = value; }
        }
        
        /// <summary>
        /// プレイリストにあるファイルのフルパス。プレイリストが空だったらstring.Empty
        /// </summary>
        public string FilePath
        {
            get
            {
                if (playList.Count == 0)
                    return string.Empty;
                else
                    return playList[currentIndex];
            }
        }
        /// <summary>
        /// プレイヤーの現在の状態  GetStateの値とは必ずしも一致しない
        /// </summary>
        public PLAYSTATE PlayState
        {
            get
            {
                // Reads the cache that GetState fills on each timer tick, so it can lag the graph
                // by up to one tick. With no graph it reports UNLOAD immediately.
                if (this.filterGraphManager == null || this.mediaControl == null)
                    return PLAYSTATE.UNLOAD;
                else
                    return this.nowState;
            }
        }
        /// <summary>
        /// メディアイベント
        /// </summary>
        public QuartzTypeLib.IMediaEventEx MediaEvent
        {
            get { return this.mediaEvent; }
        }

        /// <summary>
        /// フルスクリーン指定
        /// </summary>
        public bool FullScreen
        {
            get
            {
                return this.fullScreen;
            }
            set
            {
                // Entering saves the current target, zoom and centre so SetFullScreen(false) can
                // restore them. ShowDialog then blocks here until the fullscreen window closes,
                // and that window's Shown handler moves the drawing. Visible is cleared first
                // because ShowDialog cannot be called on a form that is already visible.
                this.fullScreen = value;
                if (this.fullScreen)
                {
                    this.normalScrnControl = this.control;
                    this.normalMulti = multi;
                    this.normalRateX = this.centerX;
                    this.normalRateY = this.centerY;
                    if (this.fullWnd == null || this.fullWnd.IsDisposed)
                    {
                        this.fullWnd = new FullWindow(this);
                    }
                    this.fullWnd.Visible = false;
                    this.fullWnd.ShowDialog();
                }
                else
                {
                    // Leaving only hides the window. When fullscreen ends by closing, FullWindow's
                    // FormClosing handler has already restored the normal target.
                    this.fullWnd.Visible = false;
                }
            }
        }

        /// <summary>
        /// 再生状態を取得して返す
        /// </summary>
        public PLAYSTATE GetState()
        {
            // Asks the graph for its state with a 500 ms timeout. Graph states 0 to 2 map directly
            // onto STOPPED, PAUSED and PLAYING, and any exception from the call is recorded as
            // UNLOAD.
            if (this.filterGraphManager == null || this.mediaControl == null)
            {
                this.nowState = PLAYSTATE.UNLOAD;
                return this.nowState;
            }
            int state;
            try
            {
                this.filterGraphManager.GetState(STATE_LOAD_TIMEOUT, out state);
                this.nowState = (PLAYSTATE)state;
            }
            catch
            {
                this.nowState = PLAYSTATE.UNLOAD;
            }
            return this.nowState;
        }

        /// <summary>
        /// 描画先コントロールの指定
        /// </summary>
        /// <param name="ctrl"></param>
        public void SetDrawTarget(Control ctrl)
        {
            // Makes the renderer's window a child of ctrl and drains its mouse and keyboard
            // messages to this form, which is how double-clicks on the video reach WndProc.
            // Errors, for example a null videoWindow when nothing is loaded, are only written to
            // the console.
            try
            {
                control = ctrl;
                this.videoWindow.Owner = (int)ctrl.Handle;
                this.videoWindow.WindowStyle = (int)WindowStyle.WS_CHILD;
                this.videoWindow.MessageDrain = (int)this.Handle;
                this.videoWindow.SetWindowForeground(0);
            }
            catch (Exception e)
            {
                Console.WriteLine("描画ターゲットを指定できない : {0}", e);
            }
        }
        /// <summary>
        /// 描画位置を再設定
        /// </summary>
        public void SetDrawPosition()
        {
            // Runs in two steps. First it chooses the source rectangle from zoom and centre; then
            // it sizes the destination to fit the target while keeping the aspect ratio.
            if (this.basicVideo == null)
                return;
            Size size = this.VideoSize();
            if (size == Size.Empty)
                return;
            // Example: a 1280x720 video with multi 2 and centre (0.5, 0.5) gives a 640x360 source
            // at (320, 180), which is the centre (640, 360) minus half the size. Left and top are
            // clamped to the frame, while width and height stay at the zoomed size.
            int srcWidth = size.Width / multi;
            int srcHeight = size.Height / multi;
            int centerPixelX = (int)(size.Width * centerX);
            int centerPixelY = (int)(size.Height * centerY);
            int x = Math.Min(Math.Max(centerPixelX - srcWidth / 2, 0), size.Width - srcWidth);
            int y = Math.Min(Math.Max(centerPixelY - srcHeight / 2, 0), size.Height - srcHeight);
            
            try
            {
                if (this.basicVideo == null)
                {
                    return;
                }
                this.basicVideo.SetSourcePosition(x, y, srcWidth, srcHeight);
                
                if (!this.fullScreen)
                {
                    // Scales by the smaller of the width and height ratios so the whole frame
                    // fits. Example: 1280x720 in an 800x600 control gives ratios 0.625 and 0.833,
                    // so scale 0.625, a box of 800x450 placed at (0, 75). This form and the video
                    // window are both moved onto that box.
                    double scaleX = (double)this.control.Width / size.Width;
                    double scaleY = (double)this.control.Height / size.Height;
                    int destWidth = (int)(size.Width * Math.Min(scaleX, scaleY));  // Destination.Width
                    int destHeight = (int)(size.Height * Math.Min(scaleX, scaleY)); // Destination.Height
                    this.Location = new Point((this.control.Width - destWidth)/ 2, (this.control.Height - destHeight) / 2);
                    this.Size = new Size(destWidth, destHeight);
                    // Size here is this form's size as just assigned, so the destination covers
                    // the whole box.
                    this.basicVideo.SetDestinationPosition(0,0,Size.Width,Size.Height);
                    this.videoWindow.SetWindowPosition(Location.X, Location.Y, Size.Width, Size.Height);
                }
                else
                {
                    // Uses the bounds of the screen that holds the fullscreen window. The video
                    // window covers the entire screen and the letterboxed destination is centred
                    // inside it.
                    Size screenSize = Screen.GetBounds(this.fullWnd.Location).Size;
                    double scaleX = (double)screenSize.Width / size.Width;
                    double scaleY = (double)screenSize.Height / size.Height;
                    int destWidth = (int)(size.Width * Math.Min(scaleX, scaleY));                  // Destination.Width
                    int destHeight = (int)(size.Height * Math.Min(scaleX, scaleY));                 // Destination.Height
                    this.basicVideo.SetDestinationPosition((screenSize.Width - destWidth) / 2, (screenSize.Height - destHeight) / 2, destWidth, destHeight);
                    this.videoWindow.SetWindowPosition(0, 0, screenSize.Width, screenSize.Height);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("SetDrawPositionでエラー: {0}", e);
            }
        }

        /// <summary>
        /// VideoSizeの取得
        /// </summary>
        /// <returns>取得サイズ</returns>
        public Size VideoSize()
        {
            // Returns Size.Empty while stopped or unloaded, which makes SetDrawPosition do nothing
            // in those states.
            if (this.basicVideo == null)
                return Size.Empty;
            PLAYSTATE state = this.PlayState;
            if (state == PLAYSTATE.STOPPED || state == PLAYSTATE.UNLOAD)
                return Size.Empty;
            try
            {
                int width, height;
                ((QuartzTypeLib.IBasicVideo)this.filterGraphManager).GetVideoSize(out width, out height);
                return new Size(width, height);
            }
            catch
            {
                return Size.Empty;
            }
        }

        // 再生/一時停止
        public bool Play()
        {
            // With no graph loaded, starts the first list entry. When paused, Pause() acts as a
            // resume. When already playing, it does nothing and returns true.
            if (this.filterGraphManager == null)
            {
                if (playList.Count > 0)
                {
                    currentIndex = 0;
                    return this.Play(this.playList[currentIndex], 0.0);
                }
                else
                    return false;
            }
            // 再生状態にあわせて、一時停止/再生を切替え
            switch (PlayState)
            {
                case PLAYSTATE.STOPPED:
                    return this.Play(this.currentIndex, 0.0);
                case PLAYSTATE.PAUSED:
                    return this.Pause();
                default:
                    return true;
            }
        }
        // 一時停止
        public bool Pause()
        {
            // Toggles between running and paused and leaves a stopped graph alone. Restarting sw
            // at the current position after either change keeps time spent paused out of the
            // fast-play estimate.
            if (this.filterGraphManager == null)
                return false;

            // 再生状態にあわせて、一時停止/再生を実行 (直前の切替えも反映されるようグラフの状態を読む)
            switch (this.GetState())
            {
                case PLAYSTATE.PAUSED:
                    this.filterGraphManager.Run();
                    break;
                case PLAYSTATE.PLAYING:
                    this.filterGraphManager.Pause();
                    break;
            }
            dLastTime = PlayPosition;
            sw.Start();
            return true;
        }

        /// <summary>
        /// index番目のアイテムを再生する
        /// </summary>
        /// <param name="index">ファイルのインデックス</param>
        /// <param name="pos">位置（単位：秒）</param>
        public bool Play(int index, double pos = 0)
        {
            // Sets the index and delegates with its path; the private overload keeps that index.
            if (playList.Count > index)
            {
                this.currentIndex = index;
                return this.Play(this.playList[index], pos);
            }
            else
                return false;
        }

        // 停止(再生位置を先頭に戻して止める)
        public bool Stop()
        {
            // Stops the graph, rewinds to 0, hides the video window and drops basicAudio and
            // basicVideo, while the graph itself stays loaded. With basicVideo null, Fwd, Bwd and
            // SetDrawPosition return early, and the timer takes its early exit until the next
            // Play.
            if (this.filterGraphManager == null || this.mediaPosition == null)
                return false;
            
            this.filterGraphManager.Stop();
            this.PlayPosition = 0;
            // 映像停止
            if (this.videoWindow != null)
                this.videoWindow.Visible = 0;
            this.basicAudio = null;
            this.basicVideo = null;
            // Delivered to this form's own WndProc with lParam 2, the user-stop value.
            SendMessage((int)this.Handle, (int)WM.WM_MEDIASTOP, 9999, LPARAM_USER_STOP);
            return true;
        }
        // コマ送り
        public bool Fwd()
        {
            // Steps one frame: pauses if playing, then seeks by the renderer's average frame
            // duration in seconds (about 0.0333 s at 30 fps). The seek goes through PlayPosition,
            // so it is clamped at the end margin.
            if (this.mediaPosition == null)
                return false;
            if (this.mediaControl == null || this.basicVideo == null)
                return false;
            if (PlayState == PLAYSTATE.STOPPED || PlayState == PLAYSTATE.UNLOAD)
                return false;
            if (PlayState == PLAYSTATE.PLAYING)
            {
                this.Pause();
            }
            this.PlayPosition = this.PlayPosition + (this.basicVideo.AvgTimePerFrame * 1.0);
            return true;
        }
        // コマ戻し
        public bool Bwd()
        {
            // Mirrors Fwd with the step subtracted; at position 0 the clamp keeps it at 0.
            if (this.mediaPosition == null)
                return false;
            if (this.mediaControl == null || this.basicVideo == null)
                return false;
            if (PlayState == PLAYSTATE.STOPPED || PlayState == PLAYSTATE.UNLOAD)
                return false;
            if (PlayState == PLAYSTATE.PLAYING)
            {
                this.Pause();
            }
            this.PlayPosition = this.PlayPosition - (this.basicVideo.AvgTimePerFrame * 1.0);
            return true;
        }

        /// <summary>
        /// 次の曲の再生
        /// </summary>
        /// <returns>再生を試みた</returns>
        public bool Next()
        {
            // Moves past empty entries to the next non-empty path. If it is already on the last
            // entry, it replays that entry. Once a graph exists, it always returns true.
            if (this.mediaPosition == null)
                return false;
            while (this.currentIndex < playList.Count - 1)
            {
                this.currentIndex++;
                if (!string.IsNullOrEmpty(playList[this.currentIndex]))
                    break;
            }

            this.Play(this.currentIndex, 0);
            return true;
        }
        /// <summary>
        /// 前の曲の再生
        /// </summary>
        /// <returns>始めに戻って再生した</returns>
        public bool Prev()
        {
            // Without a graph, steps back one entry and plays it. With a graph, steps back only
            // within the first second of the clip; later than that it restarts the current file
            // from 0.
            if (this.mediaPosition == null)
            {
                if (this.currentIndex > 0) currentIndex--;
                this.Play(this.currentIndex, 0);
            }
            else
            {
                if (this.currentIndex < 0 || this.mediaPosition == null)
                    return false;
                if (this.currentIndex > 0 && this.PlayPosition < 1.0)
                {
                    this.currentIndex--;
                }
                this.Play(this.currentIndex, 0);
            }

            return true;
        }

        /// <summary>
        /// プレイリストに追加する
        /// </summary>
        /// <param name="filePath">追加したいファイルのフルパス</param>
        /// <param name="clear">リストをクリアしてから追加するか</param>
        public void AddPlaylist(string filePath, bool clear = false)
        {
            if (clear)
                ClearPlayList();
            playList.Add(filePath);
        }
        public void AddPlaylist(List<string> filePath, bool clear = false)
        {
            if (clear)
                this.ClearPlayList();
            playList.AddRange(filePath);
        }

        /// <summary>
        /// プレイリストをクリアする
        /// </summary>
        public void ClearPlayList()
        {
            // Stop runs while the graph still exists, and FreeResource then releases it. previous
            // and previousState return to their initial values, so the next load announces both
            // media and status again. The two messages reach this form's own WndProc, which
            // consumes them.
            this.Stop();
            playList.Clear();
            this.previous = -1;
            this.previousState = PLAYSTATE.UNLOAD;
            currentIndex = 0;
            this.FreeResource();
            SendMessage((int)this.Handle, (int)WM.WM_MEDIACHANGE, 9999, 0);// 親にメッセージ伝達
            SendMessage((int)this.Handle, (int)WM.WM_STATUSCHANGE, 9999, 0);// 親にメッセージ伝達
        }

        /// <summary>
        /// プレイヤーのメッセージWndProc
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Double-clicks arrive here from the video window through MessageDrain and are raised
            // as MouseDoubleClicked. The four application messages are consumed so they never
            // reach the base handler; graph events are not read here.
            switch (m.Msg)
            {
                case 0x0203://0x0203=WM_LBUTTONDBLCLK(ダブルクリック)
                    if (this.MouseDoubleClicked != null)
                        this.MouseDoubleClicked(this, new System.EventArgs());
                    break;
                case (int)WM.WM_GRAPHNOTIFY:
                    break;
                case (int)WM.WM_MEDIASTOP:
                    break;
                case (int)WM.WM_MEDIACHANGE:
                    break;
                case (int)WM.WM_STATUSCHANGE:
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        #region フィールド・メソッド

        /// <summary>
        /// インスタンス内のリソース解放処理
        /// </summary>
        private void FreeResource()
        {
            // Stop is called while filterGraphManager is still set, since Stop returns early
            // without a graph. The notify window is cleared before mediaEvent is dropped, so the
            // graph no longer posts messages to this form.
            if (this.filterGraphManager != null)
            {
                this.Stop();
                this.filterGraphManager = null;
            }
            this.basicVideo = null;
            this.basicAudio = null;
            this.videoWindow = null;
            if (this.mediaEvent != null)
                this.mediaEvent.SetNotifyWindow(0, 0, 0);
            this.mediaEvent = null;
            this.mediaPosition = null;
            GC.Collect();
        }
        // 現ステータスが指定の状態になるまで待つ
        private void WaitState(PLAYSTATE state, int timeOut = STATE_LOAD_TIMEOUT)
        {
            // Polls GetState until it reports the requested state or timeOut milliseconds pass,
            // and returns silently on timeout. Application.DoEvents keeps messages flowing
            // meanwhile, so other handlers, including timer ticks, can run during the wait.
            TimeCounter tm = new TimeCounter(); tm.Start();
            double timeOutSec = timeOut * 0.001;
            while (tm.ElapsedSec() < timeOutSec)
            {
                if (this.GetState() == state)
                    break;
                System.Windows.Forms.Application.DoEvents();
            }
            return;
        }
        // フルスクリーン切替え
        private void SetFullScreen(bool full)
        {
            // FullWindow calls this with true when it is shown and with false when it closes.
            // Entering draws into the fullscreen panel with zoom 1 and centre 0.5. Leaving
            // restores the target, zoom and centre saved by the FullScreen setter.
            if (full)
            {
                this.SetDrawTarget(this.fullWnd.PanelPlayer);
                this.multi = 1;
                this.centerX = this.centerY = 0.5;
                this.SetDrawPosition();
            }
            else
            {
                this.SetDrawTarget(this.normalScrnControl);
                this.multi = normalMulti;
                this.centerX = this.normalRateX;
                this.centerY = this.normalRateY;
                this.SetDrawPosition();
            }

            // 表示・非表示切替え
            PLAYSTATE state = PlayState;
            // The target control is shown only while a file is paused or playing, so a stopped or
            // unloaded player stays hidden.
            this.control.Visible = (state == PLAYSTATE.PAUSED || state == PLAYSTATE.PLAYING);
        }

        /// <summary>
        /// 音量を設定
        /// </summary>
        /// <param name="percent"></param>
        private void SetVolumePercenTage(double percent)
        {
            // Input outside 0–100 is ignored. A percentage maps to decibels by 20·log10(p/100):
            // 100 gives 0 dB, 50 gives about −6.02 dB, 10 gives −20 dB, and 0 gives the −100 dB
            // floor.
            if (percent < 0 || percent > 100)
                return;
            double db = (percent <= 0) ? -100 : 20 * Math.Log10(percent / 100);
            audioVolume = db;
            this.SetVolumeDecibel(audioVolume);
        }
        /// <summary>
        /// 音量を設定
        /// </summary>
        /// <param name="db"></param>
        private void SetVolumeDecibel(double db)
        {
            // The graph takes volume in hundredths of a decibel, so −6 dB is sent as −600 and the
            // floor as −10000. The value is stored even when there is no audio interface, so the
            // next Play applies it.
            audioVolume = db;
            if (this.basicAudio != null)
            {
                try
                {
                    this.basicAudio.Volume = (int)(audioVolume * 100);
                }
                catch (System.NotImplementedException)
                {
                    // 音声出力環境なし環境で発生する
                }
            }
        }
        /// <summary>
        /// 音量を取得
        /// </summary>
        /// <returns>音量(%)</returns>
        private double GetVolumePercenTage()
        {
            // Inverse of SetVolumePercenTage: 100·10^(dB/20), with −100 dB or less reported as 0.
            // Example: −20 dB gives 10.
            double db = this.audioVolume;
            return (db <= -100) ? 0 : 100 * Math.Pow(10, db / 20);
        }


        #endregion フィールド・メソッド

        #region イベントハンドラ

        /// <summary>
        /// The timer is stopped on entry and restarted in finally, so ticks never overlap even when
        /// a handler below loads a new file. While btimerStop is set during a load, finally leaves
        /// the timer stopped and the load restarts it.
        /// </summary>
        private void Timer_Tick(object sender, System.EventArgs e)
        {
            this.timer.Stop();
            try
            {
                PLAYSTATE state = this.GetState();
                // A new index is announced only once a graph reports a real state, so a failed
                // load does not raise MediaChanged.
                if (previous != currentIndex && state != PLAYSTATE.UNLOAD)
                {
                    previous = currentIndex;
                    if (MediaChanged != null)
                        MediaChanged(this, new System.EventArgs());// 親にメッセージ伝達
                }

                // ステータスを確認してメッセージ伝達
                if (state != previousState)
                {
                    previousState = state;
                    // A state change also reruns SetDrawPosition, because VideoSize only returns a
                    // size once the graph has left the stopped state.
                    SetDrawPosition();
                    if (StatusChanged != null)
                        StatusChanged(this, new System.EventArgs());// 親にメッセージ伝達
                }
                
                if (this.filterGraphManager == null || this.mediaPosition == null || this.basicVideo == null)
                {
                    this.dLastTime = 0.0;
                    return;
                }

                double dur = this.mediaPosition.Duration;
                if (dur > 0)
                {
                    //再生状態の管理
                    double cur = PlayPosition;
                    if (dur <= cur)
                    {
                        // Last entry: ALL and ONE stop, ALL_REPEAT wraps to index 0, and
                        // ONE_REPEAT replays the current file.
                        if (currentIndex == playList.Count - 1)
                        {
                            SendMessage((int)this.Handle, (int)WM.WM_MEDIASTOP, 9999, LPARAM_LIST_LAST);   // 親にメッセージ伝達
                            switch (repeatMode)
                            {
                                case REPEATMODE.ALL_REPEAT: this.Play(0, 0.0); break;            // リピートオン時リストの最後は先頭に戻る
                                case REPEATMODE.ONE_REPEAT: this.Play(currentIndex, 0); break;   // 現在の曲を再生
                                case REPEATMODE.ONE: case REPEATMODE.ALL: this.Stop(); break;    // リピートオフ時リストの最後は再生終了
                            }
                        }
                        else
                        {
                            // Not the last entry: ALL and ALL_REPEAT advance, ONE_REPEAT replays,
                            // and ONE pauses at the end of the clip.
                            SendMessage((int)this.Handle, (int)WM.WM_MEDIASTOP, 9999, LPARAM_FILE_LAST);   // 親にメッセージ伝達
                            switch (repeatMode)
                            {
                                case REPEATMODE.ALL:          // リピートオフ
                                case REPEATMODE.ALL_REPEAT:   // オールリピート
                                    this.Next(); break;       // 次の曲に進む
                                case REPEATMODE.ONE_REPEAT: // 現在の曲を再生
                                    this.Play(currentIndex); break;
                                case REPEATMODE.ONE:        // ファイル毎停止
                                    if (PlayState == PLAYSTATE.PLAYING) this.Pause(); break;
                            }
                        }
                    }
                    // 高速再生タイミング調整
                    else if (speed > 4 && state == PLAYSTATE.PLAYING)
                    {
                        // Example: a reference at 10 s, 0.5 s of wall time and speed 8 predict 14
                        // s. If the graph reports less than 13.65 s (more than 0.35 s behind), it
                        // seeks to 14 s. That seek restarts sw and dLastTime from 14 s. Near the
                        // end the target is held at length − 0.05, the same limit the PlayPosition
                        // clamp uses.
                        double aftTime = dLastTime + (sw.ElapsedSec() * speed);              // 理論上の再生位置        

                        // 終端付近はシーク不可なので、注意
                        if (dLastTime < dur - SEEK_MARGIN)
                        {
                            if (aftTime < dur - SEEK_MARGIN)
                            {
                                // 実際の再生位置が理論上の再生位置より一定以上遅れていればシークする
                                if (cur + SEEK_MINIMUM < aftTime)
                                {
                                    PlayPosition = aftTime;
                                }
                            }
                            else
                            {
                                PlayPosition = dur - SEEK_MARGIN;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (!btimerStop)
                    this.timer.Start();
            }
        }

        /// <summary>
        /// Handles this form's own SizeChanged by recomputing the source and destination
        /// rectangles.
        /// </summary>
        private void DSPlayer_Resize(object sender, System.EventArgs e)
        {
            this.SetDrawPosition();
        }
        #endregion イベントハンドラ

        /// <summary>
        /// ビデオファイルの計測
        /// </summary>
        /// <param name="path_">ビデオファイル</param>
        /// <returns>ビデオファイルの長さ（単位：秒）</returns>
        private double GetVideoLength(string path_)
        {
            // Builds a throwaway graph for path_ only to read its duration; any failure gives 0.
            try
            {
                QuartzTypeLib.FilgraphManager graph = (QuartzTypeLib.FilgraphManager)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E436EBB3-524F-11CE-9F53-0020AF0BA770")));
                graph.RenderFile(path_);
                QuartzTypeLib.IMediaPosition posi = (QuartzTypeLib.IMediaPosition)graph;
                double len = posi.Duration;
                GC.Collect();
                return len;
            }
            catch
            {
                return 0;
            }
        }

        // ビデオファイル
        private bool Play(string path_, double pos)
        {
            // The path must already be in playList. Otherwise the current graph is released and
            // false is returned.
            if (playList.IndexOf(path_) >= 0)
            {
                if (this.currentIndex < 0 || this.currentIndex >= playList.Count || playList[this.currentIndex] != path_)
                    this.currentIndex = playList.IndexOf(path_);
                try
                {
                    // 表示したらおかしくなるので抑制
                    this.control.Visible = false;

                    // The previous graph is released before the new one is created. Volume and
                    // rate are applied again further down because they belong to the graph.
                    this.FreeResource();

                    // Creates the filter graph manager COM object by class ID and lets RenderFile
                    // choose the filters for the file.
                    this.filterGraphManager = (QuartzTypeLib.FilgraphManager)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("E436EBB3-524F-11CE-9F53-0020AF0BA770")));
                    this.filterGraphManager.RenderFile(path_);

                    // Each interface is a cast of the same COM object, and "as" yields null when
                    // an interface is unsupported. The three required ones throw, so the catch
                    // releases everything. videoWindow, basicVideo and basicAudio may stay null
                    // for files without video or audio.
                    this.mediaControl = this.filterGraphManager;
                    if (this.mediaControl == null)
                        throw new Exception(message: "mediaControlの生成に失敗");
                    this.mediaEvent = (this.filterGraphManager as QuartzTypeLib.IMediaEventEx);
                    if (this.mediaEvent == null)
                        throw new Exception(message: "mediaEventの生成に失敗");
                    this.mediaPosition = (this.filterGraphManager as QuartzTypeLib.IMediaPosition);
                    if (this.mediaPosition == null)
                        throw new Exception(message: "mediaPositionの生成に失敗");
                    this.videoWindow = (this.filterGraphManager as QuartzTypeLib.IVideoWindow);
                    this.basicVideo = (this.filterGraphManager as QuartzTypeLib.IBasicVideo);
                    this.basicAudio = (this.filterGraphManager as QuartzTypeLib.IBasicAudio);

                    // タイマーをストップ
                    btimerStop = true;
                    // Polling is stopped while the graph is built and started again after Run.
                    timer.Stop();

                    // The video window is parented to control and graph notifications are routed
                    // to this form before the graph starts.
                    this.SetDrawTarget(control);
                    this.mediaEvent.SetNotifyWindow((int)this.Handle, (int)WM.WM_GRAPHNOTIFY, 0);

                    this.SetVolumeDecibel(audioVolume);
                    this.Rate = this.speed;

                    this.filterGraphManager.Run();        // これをしないとLoadの状態になりSetDrawPositionが安定しない
                    this.mediaControl.Pause();
                    if (MediaChanged != null)
                        MediaChanged(this, new System.EventArgs());
                    // Waits up to 5 s for the pause to complete, then lays out the video and seeks
                    // to pos while still paused. Resetting sw and dLastTime makes fast-play timing
                    // start from pos.
                    this.WaitState(PLAYSTATE.PAUSED, VIDEO_LOAD_TIMEOUT);
                    this.SetDrawPosition();
                    this.PlayPosition = pos;

                    sw.Start(); dLastTime = pos;
                    this.mediaControl.Run();
					
					// タイマー再開
                    btimerStop = false;
                    timer.Start();

                    // 表示・非表示切替え
                    this.control.Visible = true;

                    return true;
                }
                catch (Exception ee)
                {
                    // Any failure is logged, the partly built graph is released and
                    // MediaErrorOccured is raised; control stays hidden.
                    MPlayer_FormVer.MainForm.Log.Write(ee.ToString());
                    this.FreeResource();

                    // タイマー再開
                    btimerStop = false;
                    timer.Start();

                    if (MediaErrorOccured != null)
                        MediaErrorOccured(this, new System.EventArgs());
                    return false;
                }
            }

            this.FreeResource();
            return false;
        }
        #region Initialize

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DshowNetPlayer
            // 
            this.ClientSize = new System.Drawing.Size(284, 236);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "DshowNetPlayer";
            this.ResumeLayout(false);
        }
        #endregion

        #region FullWindow
        /// <summary>
        /// フルスクリーンで動画を再生した時、動画を表示するウインドウのクラス
        /// </summary>
        private class FullWindow : Form, IMessageFilter
        {
            /// <summary>
            /// The panel the renderer is parented to while fullscreen, obtained through
            /// PanelPlayer.
            /// </summary>
            private Panel pnlFull = new Panel();
            private QTLP parent;

            #region WM
            private enum WM : int
            {
                WM_KEYDOWN = 0x100,
                WM_KEYUP = 0x101,
                WM_LBUTTONDOWN = 0x201,
                WM_LBUTTONUP = 0x202,
                WM_LBUTTONDBLCLK = 0x203,
                WM_RBUTTONDOWN = 0x204,
                WM_RBUTTONUP = 0x205,
                WM_RBUTTONDBLCLK = 0x206,
                WM_MBUTTONDOWN = 0x207,
                WM_MBUTTONUP = 0x208,
                WM_MBUTTONDBLCLK = 0x209,
                WM_MOUSEWHEEL = 0x20A,
                WM_MOUSEHWHEEL = 0x20E,
                WM_PARENTNOTIFY = 0x210
            }
            #endregion

            /// <summary>
            /// Registers itself as an application-wide message filter; PreFilterMessage ignores
            /// every message while this window is hidden.
            /// </summary>
            public FullWindow(QTLP parent)
            {
                this.BackColor = Color.Black;
                this.FormBorderStyle = FormBorderStyle.None;
                this.StartPosition = FormStartPosition.Manual;
                this.ShowInTaskbar = false;
                this.ShowIcon = false;
                this.parent = parent;
                this.Controls.Add(this.pnlFull);
                this.pnlFull.Dock = DockStyle.Fill;

                this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FullWindow_FormClosing);
                this.SizeChanged += new System.EventHandler(this.FullWindow_Resized);
                this.Click += new System.EventHandler(this.FullWindow_Click);
                this.Shown += new System.EventHandler(this.FullWindow_Shown);

                Application.AddMessageFilter(this);
                this.Disposed += (s, e) => Application.RemoveMessageFilter(this);
            }

            /// <summary>
            /// プレイヤーコントロールを取得/設定
            /// </summary>
            public Panel PanelPlayer
            {
                get { return pnlFull; }
                set { pnlFull = value; }
            }

            /// <summary>
            /// メッセージ処理
            /// </summary>
            public bool PreFilterMessage(ref System.Windows.Forms.Message m)
            {
                // While visible, any key press or left-button press anywhere in the application
                // closes fullscreen, and that message is consumed.
                if (!this.Visible)
                    return false;

                switch (m.Msg)
                {
                    case (int)WM.WM_KEYDOWN:
                    case (int)WM.WM_LBUTTONDOWN:
                        this.Close();
                        return true;
                }
                return false;
            }

            /// <summary>
            /// 表示状態変更毎にフルスクリーン表示先を再計算する。プレイヤーが表示されているモニタ全体に表示
            /// </summary>
            protected override void OnVisibleChanged(System.EventArgs e)
            {
                // Each time visibility changes, the window is set to the full bounds of the
                // monitor showing the player. These bounds include the taskbar area.
                base.OnVisibleChanged(e);
                Rectangle rc = Screen.FromControl(parent).Bounds;

                Location = rc.Location;
                Size = rc.Size;
            }

            /// <summary>
            /// フルスクリーン化時指定
            /// </summary>
            private void FullWindow_Shown(object sender, System.EventArgs e)
            {
                // Runs after ShowDialog has displayed the window, so the panel exists and has a
                // handle when drawing is moved into it.
                this.parent.SetFullScreen(true);
            }
            /// <summary>
            /// 通常スクリーンに戻す時の処理
            /// </summary>
            private void FullWindow_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
            {
                // Hides the window, then clears the parent's flag; with the flag false, the parent
                // setter only hides this window. SetFullScreen(false) restores normal drawing, and
                // closing ends the ShowDialog call in the FullScreen setter.
                this.Visible = false;
                this.parent.FullScreen = false;
                this.parent.SetFullScreen(false);
            }

            /// <summary>
            /// フルスクリーン表示中にウィンドウサイズが変わった時に、動画のDestinationを再調整する
            /// </summary>
            private void FullWindow_Resized(object sender, System.EventArgs e)
            {
                this.parent.SetDrawPosition();
            }

            private void FullWindow_Click(object sender, System.EventArgs e)
            {
                this.Close();
            }
        }
        #endregion

        #region TimeCounter
        /// <summary>
        /// Stopwatch built on QueryPerformanceCounter. Start records the counter, and ElapsedSec
        /// divides the difference by the counter frequency. Example: a difference of 15,000,000 at
        /// 10,000,000 ticks per second gives 1.5 s.
        /// </summary>
        private class TimeCounter
        {

            [DllImport("kernel32.dll")]
            public static extern bool QueryPerformanceCounter(ref long lpPerformanceCount);
            [DllImport("kernel32.dll")]
            public static extern bool QueryPerformanceFrequency(ref long lpFrequency);
            private long startCounter = 0;

            public void Start()
            {
                QueryPerformanceCounter(ref startCounter);
            }
            /// <summary>
            /// 経過時間の取得
            /// </summary>
            /// <returns>Startからの経過秒</returns>
            public double ElapsedSec()
            {
                try
                {
                    long stopCounter = 0;
                    QueryPerformanceCounter(ref stopCounter);
                    long ticks_of_sec = 0;
                    QueryPerformanceFrequency(ref ticks_of_sec);

                    return (double)(stopCounter - startCounter) / ticks_of_sec;
                }
                catch
                {
                    // 取得できない場合はタイマー間隔分の秒数を返す
                    return TIMER_INTERVAL * 0.001;
                }
            }
        }
        #endregion

        /// <summary>
        /// 映像の再生状態を表す列挙子。
        /// </summary>
        public enum PLAYSTATE : int
        {
            /// <summary>
            /// 停止中
            /// </summary>
            STOPPED = 0,

            /// <summary>
            /// 動画が一時停止中
            /// </summary>
            PAUSED = 1,

            /// <summary>
            ///  動画を再生中
            /// </summary>
            PLAYING = 2,

            /// <summary>
            /// メディアが読み込まれていない
            /// </summary>
            UNLOAD = 3
        }

        /// <summary>
        /// メディアの再生方法を示す列挙処理。
        /// </summary>
        public enum REPEATMODE : int
        {
            /// <summary>
            /// 全てのメディアファイルを順に再生し、最後まで再生すると停止する。
            /// </summary>
            ALL = 0,

            /// <summary>
            /// 全てのメディアフィルが再生し終わると最初のメディアファイルから再生する。
            /// </summary>
            ALL_REPEAT = 1,

            /// <summary>
            /// 現在のメディアファイルが再生し終わると停止する
            /// </summary>
            ONE = 2,

            /// <summary>
            /// 現在のメディアファイルが再生し終わると、再び現在のメディアファイルを再生する。
            /// </summary>
            ONE_REPEAT = 3
        }	// end of REPEATMODE
    }
    #endregion
}
