/*
 * Plays a list of paired clips through DirectShowLib, one filter graph per camera, with the second
 * view drawn to the right of the first and driven by the same controls. For each index, Play(int)
 * stops and frees both graphs, loads both files into memory buffers (decrypting when needed),
 * builds the first graph from LAV filters or falls back to RenderFile, then builds the second and
 * gives it the first graph's reference clock before running both. A 30 ms timer polls the first
 * graph, raises MediaChanged and StatusChanged, handles end of file by Repeat mode, and seeks to
 * emulate rates the graph refuses. Seek, rate and pause are applied to the second graph right
 * after the first, and capture, zoom and fullscreen work for either view. The thread execution
 * state is raised while playing and restored on pause, stop and dispose.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using DirectShowLib;
using MPlayer_FormVer.DataProcessing;

#region DSNPClass

public partial class DSP
{
    /// <summary>
    /// Chosen by DSP when the DirectShowLib assembly is present. playList[i] and playList2nd[i]
    /// form one pair, and currentIndex selects both.
    /// </summary>
    public class DSNP : System.Windows.Forms.Form
    {
        // プレイリスト制御でのスイッチ：プレイリストの最後までいったとき
        private const int LPARAM_LIST_LAST = 0;
        // プレイリスト制御でのスイッチ：1ファイルを再生（終了）したとき
        private const int LPARAM_FILE_LAST = 1;
        // プレイリスト制御でのスイッチ：ユーザ操作による終了
        private const int LPARAM_USER_STOP = 2;

        private const int EC_COMPLETE = 0x01;
        private const int EC_USERABORT = 0x02;

        // ビデオ再生開始のタイムアウト(ms)
        private const int VIDEO_LOAD_TIMEOUT = 3000;

        // 状態変更取得のタイムアウト(ms)
        private const int STATE_LOAD_TIMEOUT = 500;

        // 各処理が「止まってるな」と判定する時間(秒)
        private const int STATE_LOAD_FIRST = 20;
        // 各処理が「止まってるな」と判定する時間追加サイクル(秒)
        private const int STATE_LOAD_PITCH = 5;

        // タイマーインターバル(ms)
        private const int TIMER_INTERVAL = 30;
        // シーク可能最大時間(４倍速時)
        private const double SEEK_MARGIN = 0.05;
        // 計測的なシーク可能最小間隔(４倍速時)
        private const double SEEK_MINIMUM = 0.35;

        /// <summary>
        /// Friendly names matched exactly against registered DirectShow filters by
        /// DshowUtil.CreateFilter, and also used as the names filters get inside the graph. A name
        /// that is not installed yields a null filter, which leads to the RenderFile fallback.
        /// </summary>
        const string SOURCE             = "File Source (Async.)";
        const string LAV_SPLITTER       = "LAV Splitter";
        const string LAV_VIDEO          = "LAV Video Decoder";
        const string LAV_AUDIO          = "LAV Audio Decoder";
        const string V_RENDERER         = "Video Renderer";
        const string A_RENDERER         = "DirectSound Device";
        /// <summary>
        /// First graph, carrying video and audio. The individual filter references are kept so
        /// FreeResource can stop and remove each one.
        /// </summary>
        private IFilterGraph graph = null;              // フィルタグラフ管理クラスインスタンス
        private IGraphBuilder build = null;             // グラフビルドインスタンス
        private IBasicVideo basicVideo = null;          // 描画処理用インスタンス
        private IBasicAudio basicAudio = null;          // 音声再生処理用インスタンス
        private IBaseFilter source = null;
        private IBaseFilter splitter = null;
        private IBaseFilter vCodec = null;
        private IBaseFilter aCodec = null;
        private IBaseFilter vRender = null;
        private IBaseFilter aRender = null;
        /// <summary>
        /// An unconnected audio output pin of the splitter, or null when the file has no audio; the
        /// audio filters are connected only when it is found.
        /// </summary>
        private IPin splitterAudioOutPin = null;
        private IMediaControl mediaControl = null;      // メディア停止、再生インスタンス
        private IMediaPosition mediaPosition = null;    // 再生速度・再生位置制御用インスタンス
        private IMediaEventEx mediaEvent = null;        // メディアイベント取得用インスタンス
        private IVideoWindow videoWindow = null;        // ビデオ描画制御用インスタンス

        /// <summary>
        /// Second graph, video only. It has no audio filters and no IBasicAudio, so volume applies
        /// to the first camera alone.
        /// </summary>
        private IFilterGraph graph2 = null;              // フィルタグラフ管理クラスインスタンス
        private IGraphBuilder build2 = null;             // グラフビルドインスタンス
        private IBasicVideo basicVideo2 = null;          // 描画処理用インスタンス
        private IBaseFilter source2 = null;
        private IBaseFilter splitter2 = null;
        private IBaseFilter vCodec2 = null;
        private IBaseFilter vRender2 = null;
        private IMediaControl mediaControl2 = null;      // メディア停止、再生インスタンス
        private IMediaPosition mediaPosition2 = null;    // 再生速度・再生位置制御用インスタンス
        private IMediaEventEx mediaEvent2 = null;        // メディアイベント取得用インスタンス
        private IVideoWindow videoWindow2 = null;        // ビデオ描画制御用インスタンス

        // フィルタ検索カテゴリ(DirectShowフィルタ)
        private Guid dshow_filter_guid = new Guid("{083863F1-70DE-11D0-BD40-00A0C911CE86}");

        private FullWindow fullWnd = null;
        private List<string> playList;
        /// <summary>
        /// Parallel to playList. Play(int) reads it at an index checked only against playList, so
        /// both lists must have the same length.
        /// </summary>
        private List<string> playList2nd;
        /// <summary>
        /// -1 means nothing is selected; FilePath and FilePath2nd return string.Empty for it.
        /// </summary>
        private int currentIndex = -1;

        // スイッチブル要素
        private Control control;                        // 現在の描画先
        private Control normalScrnControl;              // フルスクリーン時の画面退避用スペース
        private double centerX = 0.5, centerY = 0.5;    // 描画範囲指定(割合:Native解像度比)
        private double normalRateX, normalRateY;        // フルスクリーン時の上記退避用スペース
        private int multi = 1;                          // スケール指定(Native解像度比)
        private int normalMulti;                        // フルスクリーン時の上記退避用スペース
        
        // コントロール
        private double speed;                           // 再生速度 グラフにも反映されます
        private double audioVolume;                     // 音声出力 グラフにも反映されます
        private bool fullScreen = false;                // フルスクリーン
        /// <summary>
        /// Set by a double-click on the right half of a two-view display. SetFullScreen reads it
        /// once to pick the second view, then clears it.
        /// </summary>
        private bool fullScreen2nd = false;             // 描画範囲が右側の時にフルスクリーンにフラグ
        private REPEATMODE repeat;
        /// <summary>
        /// True while the second view is the one shown fullscreen. Play(int) uses it to shrink the
        /// other view's window to zero size.
        /// </summary>
        private bool fullScreenPlay2nd = false;

        // 計測系
        private double dLastTime;
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        private int previous = -1;
        private PLAYSTATE previousState = PLAYSTATE.UNLOAD;
        private PLAYSTATE nowState = PLAYSTATE.UNLOAD;
        private TimeCounter sw = new TimeCounter();

        // 再生シーケンス管理系
        private bool btimerStop;

        // 暗号映像ファイル
        const string BUFF_SRC = "Buffer Source (Async.)";
        /// <summary>
        /// Used by Play(int) to test for protected recordings and decrypt them into Videobuff1 and
        /// Videobuff2. DeleteDecrypyDir is called on clear and dispose.
        /// </summary>
        private Decrypt decrypt;
        /// <summary>
        /// In-memory copies of the current pair. Play(int) reloads them only when either path
        /// differs from the stored one, so replaying or restarting the same pair reuses them. A
        /// null Buff makes the graph read the file from disk instead.
        /// </summary>
        VideoFileBuffer Videobuff1;
        VideoFileBuffer Videobuff2;

        // 通電状態フラグ
        private ExecutionState prevExecutionState;
        private ExecutionState debExecutionState;

        /// <summary>
        /// SetThreadExecutionState returns the state in effect before the call. The constructor
        /// uses this to capture the starting state in prevExecutionState and then restores it at
        /// once. Pause, Stop and Dispose set it back; starting and resuming playback request
        /// SystemRequired and DisplayRequired.
        /// </summary>
        [DllImport("kernel32.dll")]
        //"通電状態を変更します"というAPI
        static extern ExecutionState SetThreadExecutionState(ExecutionState esFlags);

        [DllImport("user32.dll")]
        private static extern int SendMessage(int hwnd, int msg, int wParam, int lParam);//SendMessageの宣言

        
        public DSNP(Control cnt_)
        {
            InitializeComponent();
            this.FormBorderStyle = FormBorderStyle.None;
            this.TopLevel = false;
            this.BringToFront();
            this.BackColor = Color.Black;
            cnt_.Controls.Add(this);

            playList = new List<string>();
            playList2nd = new List<string>();

            // 通電状態の保持
            prevExecutionState = SetThreadExecutionState(ExecutionState.SystemRequired | ExecutionState.DisplayRequired);
            debExecutionState = SetThreadExecutionState(prevExecutionState);

            timer.Interval = TIMER_INTERVAL;
            timer.Tick += new EventHandler(this.Timer_Tick);
            btimerStop = false;
            timer.Start();

            fullWnd = new FullWindow(this);
            control = cnt_;

            // SetDrawPosition1 later assigns this form's Location and Size to the video's box
            // inside control.
            this.Dock = DockStyle.Fill;
            // サイズ変更は親で制御するのでAnchorも何もしない
            this.Anchor = AnchorStyles.None;
            this.Location = Point.Empty;
            this.Size = control.Size;

            speed = 1.0;
            audioVolume = -6.0;

            this.Visible = true;

            // 親のリサイズに追従
            cnt_.SizeChanged += new System.EventHandler(DshowNetPlayer_Resize);

            // 暗号化映像の復号処理
            decrypt = new Decrypt(this);

            // 映像データ保持用バッファ
            Videobuff1 = new VideoFileBuffer();
            Videobuff2 = new VideoFileBuffer();
        }

        ~DSNP()
        {
        }
        /// <summary>
        /// Stop runs first so both graphs are still there to be stopped. Then both graphs, the
        /// lists, the decrypted temporary files and the buffers are released, the execution state
        /// captured in the constructor is restored, and the full-screen window and the form
        /// itself are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // タイマーをストップ
            this.Stop();
            btimerStop = true;
            timer.Stop();
            // resources freeing
            timer.Dispose();
            this.FreeResource();
            this.FreeResource2();

            playList.Clear();
            playList2nd.Clear();

            // 暗号一時ファイルの削除
            decrypt.DeleteDecrypyDir();

            // 確保したメモリの解放
            this.Videobuff1.ClearBuff();
            this.Videobuff2.ClearBuff();
            this.Videobuff1 = null;
            this.Videobuff2 = null;

            // 通電状態の復元
            debExecutionState = SetThreadExecutionState(prevExecutionState);

            // 全画面ウィンドウ(メッセージフィルタ)の解放
            if (this.fullWnd != null)
                this.fullWnd.Dispose();
            base.Dispose(disposing);
        }
        public event System.EventHandler MediaChanged;
        public event System.EventHandler StatusChanged;
        public event System.EventHandler MediaErrorOccured;
        public event System.EventHandler MouseDoubleClicked;

        /// <summary>
        /// Duration of the first graph only. End of file and seek clamping therefore follow the
        /// first camera's length.
        /// </summary>
        public double MediaLength
        {
            get
            {
                if (this.mediaPosition == null)
                    return 0.0;
                else
                {
                    double dur;
                    this.mediaPosition.get_Duration(out dur);
                    return dur;
                }
            }
        }
        public double PlayPosition
        {
            get
            {
                if (this.mediaPosition == null)
                    return 0.0;
                else
                {
                    double posi;
                    this.mediaPosition.get_CurrentPosition(out posi);
                    return posi;
                }
            }
            set
            {
                if (this.mediaPosition != null)
                {
                    // Clamped to [0, first length − 0.05], and the same value is written to the
                    // second graph, keeping both views aligned on every seek. Example: with a 60 s
                    // first clip, 70 becomes 59.95 in both graphs.
                    double posi = Math.Max(0.0, Math.Min(this.MediaLength - SEEK_MARGIN, value));
                    this.mediaPosition.put_CurrentPosition(posi);
                    if (this.mediaPosition2 != null)
                        this.mediaPosition2.put_CurrentPosition(posi);

                    this.dLastTime = posi;
                    sw.Start();
                }
            }
        }
        /// <summary>
        /// Writes the first graph's position back through the setter, which copies it to the second
        /// graph and resets the fast-play reference point. Called after pause, stop and rate
        /// changes, where the two graphs may have drifted apart.
        /// </summary>
        private void SyncPlayPosition()
        {
            double posi = this.PlayPosition;
            this.PlayPosition = posi;

        }
        public double Rate
        {
            get { return this.speed; }
            set
            {
                this.speed = value;
                if (this.mediaPosition != null)
                {
                    while (true)
                    {
                        // put_Rate returns an HRESULT instead of throwing, and any result other
                        // than 0 counts as failure, which drops the rate to 1.0 once. The second
                        // graph is updated only when it has video.
                        int res1 = this.mediaPosition.put_Rate(this.speed);
                        int res2 = 0;
                        if (this.basicVideo2 != null)
                            res2 = this.mediaPosition2.put_Rate(this.speed);
                        if (res1 == 0 && res2 == 0)
                            break;

                        // 失敗したら速度を下げて再試行
                        if (this.speed <= 1.0)
                            return;
                        this.speed = 1.0;
                        continue;
                    }

                    // After the rate changes, both graphs are realigned at the first graph's
                    // position.
                    this.SyncPlayPosition();
                }
                // After a fallback, speed returns to the requested value. The timer compares it
                // with the rate the graph actually accepted and seeks to make up the difference.
                if (this.speed < value)
                {
                    this.speed = value; dLastTime = this.PlayPosition; sw.Start();
                }

            }
        }
        public double Volume
        {
            get { return this.GetVolumePercenTage(); }
            set { this.SetVolumePercenTage(value); }
        }
        /// <summary>
        /// Exposes only the first list; the second list is filled through AddPlaylist(List, List,
        /// bool).
        /// </summary>
        public List<string> PlayList
        {
            get { return playList; }
            set { playList = value; }
        }
        /// <summary>
        /// Read-only from outside; only Play, Next, Prev and ClearPlayList change it.
        /// </summary>
        public int CurrentIndex
        {
            get { return this.currentIndex; }
        }
        public int Count
        {
            get { return playList.Count; }
        }
        public double CenterRateX
        {
            get { return centerX; }
            set { centerX = value; }
        }
        public double CenterRateY
        {
            get { return centerY; }
            set { centerY = value; }
        }
        public int Multi
        {
            get { return multi; }
            set { multi = value; }
        }

        /// <summary>
        /// プレイリストにある再生中ファイルのフルパスを返す。プレイリストが空だったらstring.Emptyを返す
        /// </summary>
        public string FilePath
        {
            get
            {
                // Checked against the list bounds, so -1 or an index left over after the list
                // changed gives string.Empty instead of throwing.
                if (playList.Count == 0 || currentIndex < 0 || currentIndex > playList.Count - 1)
                    return string.Empty;
                else
                    return playList[currentIndex];
            }
        }
        public string FilePath2nd
        { 
            get
            {
                if (playList2nd.Count == 0 || currentIndex < 0 || currentIndex > playList2nd.Count - 1)
                    return string.Empty;
                else
                    return playList2nd[currentIndex];
            }
        }

        public PLAYSTATE PlayState
        {
            get
            {
                if (this.graph == null || this.mediaControl == null)
                    return PLAYSTATE.UNLOAD;
                else
                    return this.nowState;
            }
        }
        public IMediaEventEx MediaEvent
        {
            get { return this.mediaEvent; }
        }
        public IMediaEventEx MediaEvent2
        {
            get { return this.mediaEvent2; }
        }
        public bool FullScreen
        {
            get
            {
                return this.fullScreen;
            }
            // Follows the same flow as in QTLP: save target, zoom and centre, then block in
            // ShowDialog until the fullscreen window closes. FullWindow_Shown decides which of the
            // two views is enlarged.
            set
            {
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
                    this.fullWnd.Visible = false;
                }
            }
        }
        public REPEATMODE Repeat
        {
            get { return repeat; }
            set { repeat = value; }
        }

        /// <summary>
        /// 再生中の映像ファイルの状態を取得して、再生状態をセットする。
        /// 状態が確定するまでループするため処理速度が低下する場合がある。
        /// </summary>
        public PLAYSTATE GetState()
        {
            // Polls with a 5 ms timeout per call. A nonzero result, whether an error or an
            // intermediate state, is retried in a tight loop for up to STATE_LOAD_FIRST = 20 s,
            // and no window messages are processed during that loop. After the loop, the last
            // state value written is used even if no call returned 0.
            if (this.graph == null || this.mediaControl == null)
            {
                this.nowState = PLAYSTATE.UNLOAD;
            }
            else
            {
                FilterState state;
                TimeCounter tm = new TimeCounter(); tm.Start();
                double timeOutSec = STATE_LOAD_FIRST;
                if (this.mediaControl.GetState(5, out state) != 0)
                {
                    while (tm.ElapsedSec() < timeOutSec)
                    {
                        if (this.mediaControl.GetState(5, out state) == 0)
                            break;
                    }
                }
                this.nowState = (PLAYSTATE)state;
            }
            return this.nowState;
        }
        /// <summary>
        /// Polls the second graph the same way, but returns the result without caching it; it gives
        /// UNLOAD when there is no second graph.
        /// </summary>
        public PLAYSTATE GetState2()
        {
            if (this.graph2 == null || this.mediaControl2 == null)
            {
                return PLAYSTATE.UNLOAD;
            }
            else
            {
                FilterState state;
                TimeCounter tm = new TimeCounter(); tm.Start();
                double timeOutSec = STATE_LOAD_FIRST;
                if (this.mediaControl2.GetState(5, out state) != 0)
                {
                    while (tm.ElapsedSec() < timeOutSec)
                    {
                        if (this.mediaControl2.GetState(5, out state) == 0)
                            break;
                    }
                }
                return (PLAYSTATE)state;
            }
        }

        /// <summary>
        /// 描画先コントロールの指定
        /// </summary>
        /// <param name="ctrl"></param>
        public void SetDrawTarget(Control ctrl)
        {
            // Makes the first renderer window a clipping child of ctrl and drains its input to
            // this form, where WndProc handles double-clicks. Errors, including a null
            // videoWindow, are ignored.
            try
            {
                control = ctrl;
                this.videoWindow.put_Owner(ctrl.Handle);
                this.videoWindow.put_WindowStyle((WindowStyle)((int)WindowStyle.Child + (int)WindowStyle.ClipChildren));
                this.videoWindow.SetWindowForeground(0);
                this.videoWindow.put_MessageDrain(this.Handle);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Also sets control to ctrl, so both views are afterwards measured against whichever
        /// control was passed last.
        /// </summary>
        public void SetDrawTarget2(Control ctrl)
        {
            try
            {
                control = ctrl;
                this.videoWindow2.put_Owner(ctrl.Handle);
                this.videoWindow2.put_WindowStyle((WindowStyle)((int)WindowStyle.Child + (int)WindowStyle.ClipChildren));
                this.videoWindow2.SetWindowForeground(0);
                this.videoWindow2.put_MessageDrain(this.Handle);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 描画位置を再設定
        /// </summary>
        public void SetDrawPosition()
        {
            // Full recalculation used for resizes, state changes and fullscreen switches.
            this.SetDrawPosition(false);
        }
        /// <summary>
        /// 描画位置を再設定
        /// </summary>
        /// <param name="isDispayChanged">表示更新タイミングなら再描画回数を抑制するためtrue</param>
        public void SetDrawPosition(bool isDispayChanged)
        {
            // Both views are laid out together. The first is told whether a second exists so it
            // takes the left half rather than the whole control. With no first video this returns
            // early, which also skips the second view.
            if (this.basicVideo == null)
                return;
            this.SetDrawPosition1(this.basicVideo2 != null, isDispayChanged);
            this.SetDrawPosition2(isDispayChanged);
        }
        /// <summary>
        /// The source rectangle uses the same zoom arithmetic as in QTLP. The destination depends
        /// on whether there are two views and whether fullscreen is active.
        /// </summary>
        private void SetDrawPosition1(bool hasVideo2, bool isDispayChanged)
        {
            if (this.basicVideo == null)
                return;
            Size size = this.GetVideoSize();
            if (size == Size.Empty)
                return;
            int srcWidth = size.Width / multi;
            int srcHeight = size.Height / multi;
            int centerPosX = (int)(size.Width * centerX);
            int centerPosY = (int)(size.Height * centerY);
            int x = Math.Min(Math.Max(centerPosX - srcWidth / 2, 0), size.Width - srcWidth);
            int y = Math.Min(Math.Max(centerPosY - srcHeight / 2, 0), size.Height - srcHeight);

            // 表示更新タイミングでは、描画範囲が変わっていなければ処理をスキップする
            try
            {
                if (basicVideo == null)
                    return;
                if (isDispayChanged)
                {
                    int curX, curY, curWidth, curHeight;
                    basicVideo.GetSourcePosition(out curX, out curY, out curWidth, out curHeight);
                    if (curX == x && curY == y && curWidth == srcWidth && curHeight == srcHeight)
                        return;
                }

                this.basicVideo.SetSourcePosition(x, y, srcWidth, srcHeight);

                if (!this.fullScreen)
                {
                    int destWidth, destHeight;
                    if (hasVideo2)
                    {
                        // Two views: each gets half of control's width. Example: a 1280x720 clip
                        // in a 1600x600 control gives ratios 800/1280 = 0.625 and 600/720 = 0.833,
                        // so an 800x450 box at (0, 75) in the left half. control.Width / 2 is
                        // integer division, so an odd width loses one pixel.
                        double scaleX = (double)(this.control.Width / 2) / size.Width;
                        double scaleY = (double)this.control.Height / size.Height;
                        destWidth = (int)(size.Width * Math.Min(scaleX, scaleY));
                        destHeight = (int)(size.Height * Math.Min(scaleX, scaleY));
                        this.Location = new Point((this.control.Width / 2 - destWidth) / 2, (this.control.Height - destHeight) / 2);
                    }
                    else
                    {
                        double scaleX = (double)this.control.Width / size.Width;
                        double scaleY = (double)this.control.Height / size.Height;
                        destWidth = (int)(size.Width * Math.Min(scaleX, scaleY));
                        destHeight = (int)(size.Height * Math.Min(scaleX, scaleY));
                        this.Location = new Point((this.control.Width - destWidth) / 2, (this.control.Height - destHeight) / 2);
                    }
                    // This form is sized to the left video's box, and the renderer window is
                    // placed over the same rectangle with the destination filling it.
                    this.Size = new Size(destWidth, destHeight);
                    basicVideo.SetDestinationPosition(0, 0, destWidth, destHeight);
                    this.videoWindow.SetWindowPosition(Location.X, Location.Y, destWidth, destHeight);
                }
                else
                {
                    // Fullscreen letterboxes the clip on the fullscreen window's screen. Both
                    // views compute this; Play(int) shrinks the view that was not chosen to zero
                    // size.
                    Size screenSize = Screen.GetBounds(this.fullWnd.Location).Size;
                    double scaleX = (double)screenSize.Width / size.Width;
                    double scaleY = (double)screenSize.Height / size.Height;
                    int destWidth = (int)(size.Width * Math.Min(scaleX, scaleY));
                    int destHeight = (int)(size.Height * Math.Min(scaleX, scaleY));
                    this.basicVideo.SetDestinationPosition((screenSize.Width - destWidth) / 2, (screenSize.Height - destHeight) / 2, destWidth, destHeight);
                    this.videoWindow.SetWindowPosition(0, 0, screenSize.Width, screenSize.Height);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("SetDrawPositionでエラー: {0}", e);
            }
        }
        private void SetDrawPosition2(bool isDispayChanged)
        {
            // Uses the same zoom and centre as the first view, so both cameras zoom together. With
            // no second video the size is Size.Empty and nothing is done.
            Size size = this.GetVideoSize2();
            if (size == Size.Empty)
                return;
            int srcWidth = size.Width / multi;
            int srcHeight = size.Height / multi;
            int centerPosX = (int)(size.Width * centerX);
            int centerPosY = (int)(size.Height * centerY);
            int x = Math.Min(Math.Max(centerPosX - srcWidth / 2, 0), size.Width - srcWidth);
            int y = Math.Min(Math.Max(centerPosY - srcHeight / 2, 0), size.Height - srcHeight);

            // 表示更新タイミングでは、描画範囲が変わっていなければ処理をスキップする
            try
            {
                if (basicVideo2 == null)
                    return;
                if (isDispayChanged)
                {
                    int curX, curY, curWidth, curHeight;
                    basicVideo2.GetSourcePosition(out curX, out curY, out curWidth, out curHeight);
                    if (curX == x && curY == y && curWidth == srcWidth && curHeight == srcHeight)
                        return;
                }

                this.basicVideo2.SetSourcePosition(x, y, srcWidth, srcHeight);

                if (!this.fullScreen)
                {
                    double scaleX = (double)(this.control.Width / 2) / size.Width;
                    double scaleY = (double)this.control.Height / size.Height;
                    int destWidth = (int)(size.Width * Math.Min(scaleX, scaleY));
                    int destHeight = (int)(size.Height * Math.Min(scaleX, scaleY));

                    basicVideo2.SetDestinationPosition(0, 0, destWidth, destHeight);
                    // Right half: x is control.Width/2 plus the leftover margin inside that half.
                    // Example: in a 1600x600 control with an 800x450 box, x = 800 + 0 = 800 and y
                    // = 75.
                    this.videoWindow2.SetWindowPosition(this.control.Width / 2 + (this.control.Width / 2 - destWidth) / 2, (this.control.Height - destHeight) / 2, destWidth, destHeight);
                }
                else
                {
                    Size screenSize = Screen.GetBounds(this.fullWnd.Location).Size;
                    double scaleX = (double)screenSize.Width / size.Width;
                    double scaleY = (double)screenSize.Height / size.Height;
                    int destWidth = (int)(size.Width * Math.Min(scaleX, scaleY));
                    int destHeight = (int)(size.Height * Math.Min(scaleX, scaleY));
                    this.basicVideo2.SetDestinationPosition((screenSize.Width - destWidth) / 2, (screenSize.Height - destHeight) / 2, destWidth, destHeight);
                    this.videoWindow2.SetWindowPosition(0, 0, screenSize.Width, screenSize.Height);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("SetDrawPositionでエラー: {0}", e);
            }
        }

        /// <summary>
        /// VideoSizeの取得
        /// </summary>
        public Size GetVideoSize()
        {
            // Uses the first graph's state for both views; returns Size.Empty while stopped or
            // unloaded.
            if (this.basicVideo == null)
                return Size.Empty;
            PLAYSTATE state = this.PlayState;
            if (state == PLAYSTATE.STOPPED || state == PLAYSTATE.UNLOAD)
                return Size.Empty;
            int width, height;
            this.basicVideo.GetVideoSize(out width, out height);
            return new Size(width, height);
        }
        private Size GetVideoSize2()
        {
            if (this.basicVideo2 == null)
                return Size.Empty;
            PLAYSTATE state = this.PlayState;
            if (state == PLAYSTATE.STOPPED || state == PLAYSTATE.UNLOAD)
                return Size.Empty;
            int width, height;
            this.basicVideo2.GetVideoSize(out width, out height);
            return new Size(width, height);
        }

        /// <summary>
        /// With no graph, starts the first pair and returns true even if that load fails. Otherwise
        /// it restarts from stopped, resumes from paused, or does nothing while playing.
        /// </summary>
        public bool Play()
        {
            if (this.graph == null)
            {
                if (playList.Count > 0)
                {
                    currentIndex = 0;
                    this.Play(this.currentIndex, 0.0);
                    return true;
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
        /// <summary>
        /// Toggles both graphs, first then second. On pause, the second graph is realigned to the
        /// first's position. Stopped graphs are left alone.
        /// </summary>
        public bool Pause()
        {
            if (this.mediaControl == null)
                return false;

            // 再生状態にあわせて、一時停止/再生を実行 (直前の切替えも反映されるようグラフの状態を読む)
            switch (this.GetState())
            {
                case PLAYSTATE.PAUSED:

                    // 再生中はスリープしない様にする。
                    this.debExecutionState = SetThreadExecutionState(ExecutionState.Continuous | ExecutionState.SystemRequired | ExecutionState.DisplayRequired);

                    this.mediaControl.Run();
                    if (this.mediaControl2 != null)
                    {
                        this.mediaControl2.Run();
                    }
                    break;
                case PLAYSTATE.PLAYING:
                    this.mediaControl.Pause();
                    if (this.mediaControl2 != null)
                    {
                        this.mediaControl2.Pause();
                        this.SyncPlayPosition();
                    }
                    // 通電状態を元に戻す
                    this.debExecutionState = SetThreadExecutionState(prevExecutionState);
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
        /// <param name="sec_">位置（単位：秒）</param>
        public bool Play(int index, double sec_ = 0)
        {
            // Full reload for one pair. Stop and free both graphs, hide the target and stop
            // polling, refresh the buffers, build graph one and then graph two if it has a path,
            // lay them out, then run both.
            if (index < 0 || index > playList.Count - 1)
                return false;

            // Stop runs before the graphs are freed so its execution-state restore and stop
            // message still find the graphs in place.
            this.Stop();
            this.FreeResource();
            this.FreeResource2();

            // 読み込み中は描画先を非表示にする
            control.Visible = false;
            // タイマーをストップ
            btimerStop = true;
            timer.Stop();

            // ビデオ再生前準備
            string path1_ = playList[index];
            string path2_ = playList2nd[index];

            // ビデオバッファへデータ読み込み
            if (Videobuff1.Path != path1_ || Videobuff2.Path != path2_)
            {
                // Buffers are replaced only when the pair changed. Replaying the same pair, as in
                // ONE_REPEAT or a Prev restart, reuses the data already in memory.
                Videobuff1.ClearBuff();
                Videobuff1.Path = path1_;
                Videobuff2.ClearBuff();
                Videobuff2.Path = path2_;
                // 暗号化映像なら復号してビデオバッファに読み込む
                if (decrypt.isEncrypted(true))
                {
                    // If decryption fails, both buffers are cleared and false is returned. The
                    // timer then stays stopped and the target stays hidden.
                    decrypt.resetLoginCancel();
                    if (!decrypt.DecrypyVideoFiles(path1_, path2_, Videobuff1, Videobuff2, false))
                    {
                        Videobuff1.ClearBuff();
                        Videobuff2.ClearBuff();
                        return false;
                    }
                }
            }


            // ビデオ再生
            if (this.Play(path1_, Videobuff1, index, sec_) && path2_ != null)
                this.Play2(path2_, Videobuff2, index, sec_);



            // Reached whether or not the graph builds succeeded: the second clip is built only
            // when the first succeeded and has a path, and Play(int) returns true from here on.
            // With no first graph, the layout and run steps below do nothing.
            btimerStop = false;
            timer.Start();

            this.SetDrawPosition();
            // フルスクリーン時は対象外の映像を表示しない様にする
            if (this.mediaControl2 != null && fullScreen)
            {
                if (fullScreenPlay2nd)
                    this.videoWindow.SetWindowPosition(0,0,0,0);
                else
                    this.videoWindow2.SetWindowPosition(0, 0, 0, 0);
            }
            control.Visible = true;

            // 再生中はスリープしない様にする。
            if (this.mediaControl != null)
            {
                // Both graphs were paused and positioned separately and share the first graph's
                // clock; here they are run back to back.
                this.debExecutionState = SetThreadExecutionState(ExecutionState.Continuous | ExecutionState.SystemRequired | ExecutionState.DisplayRequired);

                this.mediaControl.Run();
                if (this.mediaControl2 != null)
                {
                    this.mediaControl2.Run();
                }
            }

            return true;
        }

        // 停止(再生位置を先頭に戻して止める)
        public bool Stop()
        {
            // 通電状態を元に戻す
            this.debExecutionState = SetThreadExecutionState(prevExecutionState);
            // Stops each graph that exists and rewinds through PlayPosition, which also rewinds
            // the second. It hides the renderer windows and drops the video and audio interfaces
            // while keeping the graphs loaded. Always returns true.
            bool isStop = false;

            if (this.mediaControl != null)
            {
                isStop = true;
                this.mediaControl.Stop();
                this.PlayPosition = 0;
                // 映像停止
                if (this.videoWindow != null)
                    this.videoWindow.put_Visible(OABool.False);
                this.basicAudio = null;
                this.basicVideo = null;
            }

            if (this.mediaControl2 != null)
            {
                isStop = true;
                this.mediaControl2.Stop();
                this.SyncPlayPosition();
                // 映像停止
                if (this.videoWindow2 != null)
                    this.videoWindow2.put_Visible(OABool.False);
                this.basicVideo2 = null;
            }

            // 停止を通知する
            if (isStop)
                SendMessage((int)this.Handle, (int)WM.WM_MEDIASTOP, 9999, LPARAM_USER_STOP);

            return true;
        }
        // コマ送り
        public bool Fwd()
        {
            // Steps by the renderer's average frame duration. The seek goes through PlayPosition,
            // so the second graph moves too. A failing HRESULT is logged and the step is refused.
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
            // Seconds per frame, about 0.0334 at 29.97 fps.
            double frameDuration;
            int res;
            if ((res = this.basicVideo.get_AvgTimePerFrame(out frameDuration)) == 0)
            {
                this.PlayPosition += frameDuration;
            }
            else
            {
                MPlayer_FormVer.MainForm.Log.Write("フレームレート取得失敗 : コード {0}", res);
                return false;
            }
            return true;
        }
        // コマ戻し
        public bool Bwd()
        {
            // Mirrors Fwd with the frame duration subtracted; the PlayPosition clamp keeps it at
            // or above 0.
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
            double frameDuration;
            int res;
            if ((res = this.basicVideo.get_AvgTimePerFrame(out frameDuration)) == 0)
            {
                this.PlayPosition -= frameDuration;
            }
            else
            {
                MPlayer_FormVer.MainForm.Log.Write("フレームレート取得失敗 : コード {0}", res);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 次の曲の再生
        /// </summary>
        /// <returns>最後の場合は進まない</returns>
        public bool Next()
        {
            // Scans forward for the first non-empty entry whose folder matches the current file's
            // folder, where EVENT and MANUAL count as one group. Entries in other folders are
            // skipped. With no match it returns false and leaves playback alone. Example: from a
            // file in EVENT, an entry in OTHER is skipped and a later one in MANUAL is played.
            int i = this.currentIndex;
            while (i < playList.Count)
            {
                i++;
                if (i >= playList.Count)
                {
                    return false;
                }
                // リストの中身が存在する　且つ　今見てるフォルダの中　なら進めて処理終了
                else if (!string.IsNullOrEmpty(playList[i]) && IsSameList(this.FilePath, playList[i]))
                    break;
            }
            this.currentIndex = i;
            this.Play(this.currentIndex, 0);
            return true;
        }
        /// <summary>
        /// 前の曲の再生
        /// </summary>
        /// <returns>最初の場合は戻らない</returns>
        public bool Prev()
        {
            // Without a graph, steps back to the previous entry in the same folder group. With a
            // graph, it steps back only within the first second; later it restarts the current
            // pair. If no earlier match exists, prevIndex ends at -1, currentIndex is kept, and the
            // current pair is replayed from 0.
            int prevIndex = currentIndex;
            if (this.mediaPosition == null)
            {
                while (prevIndex >= 0)
                {
                    prevIndex--;
                    // 範囲内(-1が現れたら範囲外なので打ち切り)
                    // リストの中身が存在する　且つ　今見てるフォルダの中　なら処理終了。
                    if (prevIndex >= 0 && !string.IsNullOrEmpty(playList[prevIndex]) && IsSameList(this.FilePath, playList[prevIndex]))
                        break;
                }
            }
            else
            {
                if (currentIndex < 0 || this.mediaPosition == null)
                    return false;
                // ファイルの先頭付近なら前のファイルを再生する(0-1sec)
                if (this.PlayPosition < 1.0)
                {
                    while (prevIndex >= 0)
                    {
                        prevIndex--;
                        // 範囲内(-1が現れたら範囲外なので打ち切り)
                        // リストの中身が存在する　且つ　今見てるフォルダの中　なら処理終了。
                        if (prevIndex >= 0 && !string.IsNullOrEmpty(playList[prevIndex]) && IsSameList(this.FilePath, playList[prevIndex]))
                            break;
                    }
                }
            }
            if (prevIndex >= 0)
                currentIndex = prevIndex;
            // ファイルの途中なら現在のファイルを再生し直す
            this.Play(this.currentIndex, 0);
            return true;
        }

        /// <summary>
        /// プレイリストに追加する
        /// </summary>
        /// <param name="filePath">追加したいファイルのフルパス</param>
        /// <param name="clear">リストをクリアしてから追加するか</param>
        public void AddPlaylist(string filePath, bool clear = false)
        {
            // Adds only to the first list; playList2nd does not grow, so keeping the two lists the
            // same length is left to the caller.
            if (clear)
                ClearPlayList();
            playList.Add(filePath);
        }
        /// <summary>
        /// Appends both lists in step. Callers pass lists of equal length so index i stays a pair.
        /// </summary>
        public void AddPlaylist(List<string> filePath, List<string> filePath2nd, bool clear = false)
        {
            if (clear)
                this.ClearPlayList();
            playList.AddRange(filePath);
            playList2nd.AddRange(filePath2nd);
        }

        /// <summary>
        /// プレイリストをクリアする
        /// </summary>
        public void ClearPlayList()
        {
            // Resets currentIndex to -1 and raises MediaChanged and StatusChanged directly.
            // previousState is then set to the now UNLOAD state, which stops the timer from
            // raising StatusChanged a second time for the same change.
            this.Stop();
            playList.Clear();
            playList2nd.Clear();
            currentIndex = -1;
            this.FreeResource();
            this.FreeResource2();

            // 暗号一時ファイルの削除
            decrypt.DeleteDecrypyDir();

            // プレイリスト操作通知
            if (this.MediaChanged != null)
                this.MediaChanged(this, new System.EventArgs());    // 親にメッセージ伝達
            if (this.StatusChanged != null)
                this.StatusChanged(this, new System.EventArgs());   // 親にメッセージ伝達
            previousState = PlayState;
        }

        /// <summary>
        /// Drains every pending event from both graphs with a zero timeout; GetEvent fails once the
        /// queue is empty, which ends each loop. Only VideoSizeChanged is acted on, through
        /// SetDrawPosition(true). Each event's parameters are freed, as DirectShow requires.
        /// </summary>
        private void OnGraphNotify(System.Windows.Forms.Message m)
        {
            EventCode code;
            IntPtr ip1, ip2;

            if (this.mediaEvent != null)
            {
                while (mediaEvent.GetEvent(out code, out ip1, out ip2, 0) >= 0)
                {
                    // 映像サイズが変わった時に描画位置を再計算する
                    if (code == EventCode.VideoSizeChanged)
                        this.SetDrawPosition(true);
                    mediaEvent.FreeEventParams(code, ip1, ip2);
                }
            }
            if (this.mediaEvent2 != null)
            {
                while (mediaEvent2.GetEvent(out code, out ip1, out ip2, 0) >= 0)
                {
                    // 映像サイズが変わった時に描画位置を再計算する
                    if (code == EventCode.VideoSizeChanged)
                        this.SetDrawPosition(true);
                    mediaEvent2.FreeEventParams(code, ip1, ip2);
                }
            }
        }

        /// <summary>
        /// Double-clicks come from the renderer windows through MessageDrain. With two views, a
        /// click in the right half marks the second view for fullscreen before MouseDoubleClicked
        /// is raised. The case returns without calling the base handler.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case (int)WM.WM_LBUTTONDBLCLK://0x0203=WM_LBUTTONDBLCLK(ダブルクリック)
                    // 2画面表示時、右側がダブルクリックされたら右側の映像をフルスクリーン対象にする
                    if (this.basicVideo2 != null)
                    {
                        Point cursorPos = this.PointToClient(System.Windows.Forms.Cursor.Position);
                        if (cursorPos.X >= control.Width / 2)
                        {
                            fullScreen2nd = true;

                            fullScreenPlay2nd = true;
                        }

                    }
                    if (this.MouseDoubleClicked != null)
                        this.MouseDoubleClicked(this, new System.EventArgs());
                    return;
                // Posted by both graphs to this form's handle after SetNotifyWindow in Play and
                // Play2.
                case (int)WM.WM_GRAPHNOTIFY:
                    this.OnGraphNotify(m);
                    break;
                case (int)WM.WM_MEDIASTOP: break;
                case (int)WM.WM_MEDIACHANGE: break;
                case (int)WM.WM_STATUSCHANGE: break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// インスタンス内の再生用リソース解放処理
        /// </summary>
        private void FreeResource()
        {
            // Order: stop the graph, hide the window, set the audio volume, detach notifications,
            // then stop and remove each filter from renderers to source, and finally abort the
            // builder and drop the graph. Removal errors are swallowed so one failing filter does
            // not keep the rest from being released.
            if (this.mediaControl != null)
            {
                this.mediaControl.Stop();
                this.mediaControl = null;
            }
            if (this.videoWindow != null)
            {
                this.videoWindow.put_Visible(OABool.False);
                this.videoWindow = null;
            }
            if (this.basicAudio != null)
            {
                this.basicAudio.put_Volume(-100);
                this.basicAudio = null;
            }
            if (this.mediaEvent != null)
            {
                this.mediaEvent.SetNotifyWindow(IntPtr.Zero, 0, IntPtr.Zero);
                this.mediaEvent = null;
            }
            this.basicVideo = null;
            this.mediaPosition = null;
            IBaseFilter[] filters = { vRender, aRender, vCodec, aCodec, splitter, source };
            for (int i = 0; i < filters.Length; i++)
            {
                if (filters[i] != null && this.graph != null)
                {
                    try
                    {
                        filters[i].Stop();
                        this.graph.RemoveFilter(filters[i]);
                    }
                    catch (Exception) { }
                }
            }
            this.vRender = null;
            this.aRender = null;
            this.vCodec = null;
            this.aCodec = null;
            this.splitter = null;
            this.source = null;
            if (this.build != null)
            {
                this.build.Abort();
                this.build = null;
            }
            this.graph = null;
            this.splitterAudioOutPin = null;
            GC.Collect();
        }
        /// <summary>
        /// Same release sequence for the second graph, which has no audio filters or audio
        /// interface.
        /// </summary>
        private void FreeResource2()
        {
            if (this.mediaControl2 != null)
            {
                this.mediaControl2.Stop();
                this.mediaControl2 = null;
            }
            if (this.videoWindow2 != null)
            {
                this.videoWindow2.put_Visible(OABool.False);
                this.videoWindow2 = null;
            }
            if (this.mediaEvent2 != null)
            {
                this.mediaEvent2.SetNotifyWindow(IntPtr.Zero, 0, IntPtr.Zero);
                this.mediaEvent2 = null;
            }
            this.basicVideo2 = null;
            this.mediaPosition2 = null;
            IBaseFilter[] filters = { vRender2, vCodec2, splitter2, source2 };
            for (int i = 0; i < filters.Length; i++)
            {
                if (filters[i] != null && this.graph2 != null)
                {
                    try
                    {
                        filters[i].Stop();
                        this.graph2.RemoveFilter(filters[i]);
                    }
                    catch (Exception) { }
                }
            }
            this.vRender2 = null;
            this.vCodec2 = null;
            this.splitter2 = null;
            this.source2 = null;
            if (this.build2 != null)
            {
                this.build2.Abort();
                this.build2 = null;
            }
            this.graph2 = null;
            GC.Collect();
        }
        // 現ステータスが指定の状態になるまで待つ
        private void WaitState(PLAYSTATE state, int timeOut = STATE_LOAD_TIMEOUT)
        {
            // Sleeps 30 ms between polls instead of processing messages, so no window messages are
            // handled during the wait. Each GetState call can itself loop for up to 20 s.
            TimeCounter tm = new TimeCounter(); tm.Start();
            double timeOutSec = timeOut * 0.001;
            while (tm.ElapsedSec() < timeOutSec)
            {
                if (this.GetState() == state)
                    break;
                System.Threading.Thread.Sleep(TIMER_INTERVAL);
            }
            return;
        }
        private void WaitState2(PLAYSTATE state, int timeOut = STATE_LOAD_TIMEOUT)
        {
            TimeCounter tm = new TimeCounter(); tm.Start();
            double timeOutSec = timeOut * 0.001;
            while (tm.ElapsedSec() < timeOutSec)
            {
                if (this.GetState2() == state)
                    break;
                System.Threading.Thread.Sleep(TIMER_INTERVAL);
            }
            return;
        }
        // フルスクリーン切替え
        private void SetFullScreen(bool full)
        {
            // fullScreen2nd, set by a right-half double-click, picks which renderer moves to the
            // fullscreen panel. It is cleared here, so the next fullscreen defaults to the first
            // view. Leaving fullscreen returns both renderers to the saved control and restores
            // zoom and centre.
            if (full)
            {
                if (!fullScreen2nd)
                {
                    fullScreenPlay2nd = false;
                    this.SetDrawTarget(this.fullWnd.PanelPlayer);
                }
                else
                {
                    fullScreenPlay2nd = true;
                    this.SetDrawTarget2(this.fullWnd.PanelPlayer);
                    fullScreen2nd = false;
                }
                this.multi = 1;
                this.centerX = this.centerY = 0.5;
                this.SetDrawPosition();
            }
            else
            {
                this.SetDrawTarget(this.normalScrnControl);
                if (this.basicVideo2 != null)
                    this.SetDrawTarget2(this.normalScrnControl);
                this.multi = normalMulti;
                this.centerX = this.normalRateX;
                this.centerY = this.normalRateY;
                this.SetDrawPosition();
                fullScreenPlay2nd = false;
            }

            // 表示・非表示切替え
            PLAYSTATE state = PlayState;
            this.control.Visible = (state == PLAYSTATE.PAUSED || state == PLAYSTATE.PLAYING);
        }

        /// <summary>
        /// 音量を設定
        /// </summary>
        /// <param name="percent"></param>
        private void SetVolumePercenTage(double percent)
        {
            // Same percent-to-decibel conversion as in QTLP. Only the first graph has an audio
            // interface, so only it is affected.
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
            // Sent in hundredths of a decibel: −6 dB becomes −600. The value is stored even
            // without audio, so the next Play applies it.
            audioVolume = db;
            if (this.basicAudio != null)
                this.basicAudio.put_Volume((int)(audioVolume * 100));
        }
        /// <summary>
        /// 音量を取得
        /// </summary>
        /// <returns>音量(%)</returns>
        private double GetVolumePercenTage()
        {
            double db = this.audioVolume;
            return (db <= -100) ? 0 : 100 * Math.Pow(10, db / 20);
        }

        /// <summary>
        /// タイマーによる監視
        /// </summary>
        private void Timer_Tick(object sender, System.EventArgs e)
        {
            // The polling loop matches QTLP's with these differences. At the end of the last file,
            // ALL does nothing and leaves the graph at its end, while ONE hides the video and
            // stops. The speed correction runs whenever the requested speed is above the rate the
            // graph accepted, not only above 4x.
            timer.Stop();
            try
            {
                PLAYSTATE state = this.GetState();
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
                    if (StatusChanged != null)
                        StatusChanged(this, new System.EventArgs());// 親にメッセージ伝達
                }
                if (this.graph == null || this.mediaPosition == null || this.basicVideo == null)
                {
                    this.dLastTime = 0.0;
                    return;
                }

                double dur = this.MediaLength;
                if (dur > 0)
                {
                    //再生状態の管理
                    double cur = PlayPosition;
                    double rate;
                    // The rate the graph actually runs at, which is 1.0 after a refused higher
                    // rate.
                    this.mediaPosition.get_Rate(out rate);
                    if (dur <= cur)
                    {
                        // Last entry: ALL leaves playback at its end, ALL_REPEAT wraps to the
                        // first pair, ONE_REPEAT replays, and ONE hides the video and stops.
                        if (currentIndex == playList.Count - 1)
                        {
                            switch (repeat)
                            {
                                case REPEATMODE.ALL: break;                                             // リピートオフ時リストの最後は再生終了
                                case REPEATMODE.ALL_REPEAT: this.Play(0, 0.0); break;                   // リピートオン時リストの最後は先頭に戻る
                                case REPEATMODE.ONE_REPEAT: this.Play(currentIndex, 0.0); break;        // 現在の曲を再生
                                case REPEATMODE.ONE: // ファイル毎停止、再生を止めて映像停止。
                                    this.videoWindow.put_Visible(OABool.False);
                                    this.Stop();
                                    break;
                            }
                        }
                        else
                        {
                            // Not the last entry: ALL and ALL_REPEAT move to the next pair in the
                            // same folder group, ONE_REPEAT replays, and ONE pauses at the end.
                            switch (repeat)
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
                    // 設定速度で再生されていない時にタイミングの再調整をする処理
                    else if (speed > rate && state == PLAYSTATE.PLAYING)
                    {
                        // Example: the graph is held at rate 1.0 while speed is 8. 0.3 s after a
                        // reference at 20 s, the target is 22.4 s. With the graph near 20.3 s,
                        // more than 0.35 s behind, it seeks to 22.4 s, which moves the second
                        // graph too and resets the reference.
                        double aftTime = dLastTime + (sw.ElapsedSec() * speed);              // 理論上の再生位置        

                        // 終端付近はシーク不可なので、注意
                        if (dLastTime < dur - SEEK_MARGIN)
                        {
                            if (aftTime <= dur - SEEK_MARGIN)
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
        /// Wired to the parent control's SizeChanged, so resizing the host lays out both views
        /// again.
        /// </summary>
        private void DshowNetPlayer_Resize(object sender, System.EventArgs e)
        {
            this.SetDrawPosition();
        }

        // ビデオファイル等の再生(mp4/mpeg2)
        private bool Play(string path_, VideoFileBuffer buff_, int idx, double sec_ = 0)
        {
            // Set on any filter creation or connection failure; once set, the graph is built with
            // RenderFile instead of the hand-connected filters.
            bool useRenderFile = false;
            // プレイリスト再生時のみ
            if (idx >= 0)
            {
                this.currentIndex = idx;
                try
                {
                    // 基本初期化
                    this.graph = (IFilterGraph)new FilterGraph();
                    // The control, position, event and builder interfaces are all casts of the one
                    // FilterGraph COM object.
                    this.mediaControl = (IMediaControl)this.graph;
                    this.mediaPosition = (IMediaPosition)this.graph;
                    this.mediaEvent = (IMediaEventEx)this.mediaControl;
                    this.build = (IGraphBuilder)this.graph;
                    // Next, the LAV filters and the video renderer are looked up by friendly name
                    // in the DirectShow filter category. A missing one leaves its field null, and
                    // only these null checks decide the path taken below.
                    MPlayer_FormVer.MainForm.Log.Write("グラフ 生成完了");

                    // フィルタ初期化
                    DshowUtil.CreateAndAddFilter(this.graph, this.dshow_filter_guid, LAV_SPLITTER, out this.splitter);
                    DshowUtil.CreateAndAddFilter(this.graph, this.dshow_filter_guid, LAV_VIDEO, out this.vCodec);
                    DshowUtil.CreateAndAddFilter(this.graph, this.dshow_filter_guid, LAV_AUDIO, out this.aCodec);
                    DshowUtil.CreateAndAddFilter(this.graph, this.dshow_filter_guid, V_RENDERER, out this.vRender);
                    // レンダリング実行
                    if (this.splitter != null && this.vCodec != null && this.aCodec != null)
                    {
                        MPlayer_FormVer.MainForm.Log.Write("LAV Splitter/Video/Audioのの登録を確認");
                        int res;
                        // A decrypted buffer goes through the buffer source filter, with path_
                        // passed along as the name for the bytes. Otherwise the async file source
                        // reads the file from disk.
                        if (buff_.Buff != null)
                        {
                            // メディアを開くタイミングがうまくいかないデータがあるのでスリープ処理を挟む
                            System.Threading.Thread.Sleep(200);
                            if (DshowUtil.CreateAndAddFilter(this.graph, this.dshow_filter_guid, BUFF_SRC, out this.source) != 0)
                                useRenderFile = true;
                            // バッファからビデオファイルをロード
                            (this.source as IBufferSourceFilter).SetBuffer(buff_.Buff, (uint)buff_.Length, null, path_);
                        }
                        else
                        {
                            if ((res = DshowUtil.CreateAndAddFilter(this.graph, this.dshow_filter_guid, SOURCE, out this.source)) != 0)
                                useRenderFile = true;
                            // ファイルからビデオファイルをロード
                            (this.source as IFileSourceFilter).Load(path_, null);
                        }

                        // If the named renderer was not found, a VideoRenderer is created directly
                        // and added to the graph.
                        if (this.vRender == null)
                        {
                            MPlayer_FormVer.MainForm.Log.Write("{0}の生成に失敗しているので new VideoRender()で生成", V_RENDERER);
                            this.vRender = new VideoRenderer() as IBaseFilter;
                            if ((res = graph.AddFilter(vRender, V_RENDERER)) != 0)
                                useRenderFile = true;
                            MPlayer_FormVer.MainForm.Log.Write("{0} グラフ登録 : {0:X8}", V_RENDERER, res);
                        }
                        MPlayer_FormVer.MainForm.Log.Write("source -> splitter 接続");
                        // Each failed connection sets useRenderFile, but the remaining connections are
                        // still attempted.
                        if ((res = DshowUtil.ConnectFilter(this.build, this.source, this.splitter)) != 0)
                        {
                            useRenderFile = true;
                        }
                        MPlayer_FormVer.MainForm.Log.Write("splitter -> vCodec 接続");
                        if ((res = DshowUtil.ConnectFilter(this.build, this.splitter, this.vCodec)) != 0)
                        {
                            useRenderFile = true;
                        }
                        MPlayer_FormVer.MainForm.Log.Write("vCodec -> vRender 接続");
                        if ((res = DshowUtil.ConnectFilter(this.build, this.vCodec, this.vRender)) != 0)
                        {
                            useRenderFile = true;
                        }

                        // When everything connected, the video interfaces come from the renderer
                        // filter itself. Audio is wired only if the splitter offers an audio
                        // output. A failure there is logged and playback continues without audio,
                        // with basicAudio null.
                        if (!useRenderFile)
                        {
                            this.videoWindow = this.vRender as IVideoWindow;
                            this.basicVideo = this.vRender as IBasicVideo;

                            // The false argument asks only for output pins that are not yet
                            // connected.
                            this.splitterAudioOutPin = DshowUtil.GetVideoAudioPin(this.splitter, MediaType.Audio, PinDirection.Output, false);
                            // 音声がある時だけ接続する
                            if (this.splitterAudioOutPin != null)
                            {
                                try
                                {
                                    // The audio renderer is created directly rather than looked up
                                    // by name; A_RENDERER is only its name within the graph.
                                    this.aRender = new DSoundRender() as IBaseFilter;
                                    res = graph.AddFilter(aRender, A_RENDERER);
                                    MPlayer_FormVer.MainForm.Log.Write("{0} グラフ登録 : {0:X8}", A_RENDERER, res);

                                    MPlayer_FormVer.MainForm.Log.Write("splitter -> aCodec 接続");
                                    res = DshowUtil.ConnectFilter(this.build, this.splitter, this.aCodec);
                                    MPlayer_FormVer.MainForm.Log.Write("aCodec -> aRenderer 接続");
                                    res = DshowUtil.ConnectFilter(this.build, this.aCodec, this.aRender);
                                    this.basicAudio = this.aRender as IBasicAudio;
                                }
                                catch (Exception ee)
                                {
                                    MPlayer_FormVer.MainForm.Log.Write("{0}", ee);
                                    MPlayer_FormVer.MainForm.Log.Write("音声の接続エラー: {0} : {1}", ee + System.Environment.NewLine, path_ + System.Environment.NewLine);
                                    this.basicAudio = null;
                                }

                            }
                            else
                            {
                                MPlayer_FormVer.MainForm.Log.Write("音声なしのため splitter -> aCodec 接続をスキップ");
                                this.basicAudio = null;
                            }

                            MPlayer_FormVer.MainForm.Log.Write("接続完了");
                        }
                        else
                        {
                            //----------------------------------------------
                            // 上記接続に失敗した場合初期化する
                            //----------------------------------------------
                            this.FreeResource();

                            // 基本初期化
                            this.graph = (IFilterGraph)new FilterGraph();
                            // The fresh empty graph replaces the one FreeResource released, and
                            // its interfaces are derived again, so the RenderFile below starts
                            // clean.
                            this.mediaControl = (IMediaControl)this.graph;
                            this.mediaPosition = (IMediaPosition)this.graph;
                            this.mediaEvent = (IMediaEventEx)this.mediaControl;
                            this.build = (IGraphBuilder)this.graph;
                            MPlayer_FormVer.MainForm.Log.Write("接続失敗のため一旦フィルタ破棄");
                        }
                    }
                    else
                    {
                        MPlayer_FormVer.MainForm.Log.Write("LAV Splitter/Video/Audioが見つからないため、DirectShowの規定の動作に任せる");
                        useRenderFile = true;
                    }

                    // The field references are cleared, and any filters already added stay in the
                    // graph RenderFile works on. On success, the video and audio interfaces are
                    // taken from the graph. On failure, MediaErrorOccured is raised and the graph
                    // is released.
                    if (useRenderFile)
                    {
                        // 個別に生成したフィルタは使わない
                        this.source = this.splitter = this.vCodec = this.aCodec = this.vRender = this.aRender = null;

                        // 読み込み
                        if (this.build.RenderFile(path_, path_) == 0)
                        {
                            this.videoWindow = this.build as IVideoWindow;
                            this.basicVideo = this.build as IBasicVideo;
                            this.basicAudio = this.build as IBasicAudio;
                            MPlayer_FormVer.MainForm.Log.Write("RenderFileで再生");
                        }
                        else
                        {
                            MPlayer_FormVer.MainForm.Log.Write("RenderFile構築失敗: {0}", path_ + System.Environment.NewLine);
                            if (this.MediaErrorOccured != null)
                                //親にエラー通知
                                this.MediaErrorOccured(this, new System.EventArgs());
                            this.FreeResource();
                            return false;
                        }
                    }

                    // The target and notify window are set before the graph runs; WM_GRAPHNOTIFY
                    // then reaches WndProc and OnGraphNotify drains it.
                    this.SetDrawTarget(control);
                    // グラフのイベントを本フォームに通知させる
                    this.mediaEvent.SetNotifyWindow(this.Handle, (int)WM.WM_GRAPHNOTIFY, IntPtr.Zero);

                    this.SetVolumeDecibel(audioVolume);
                    // The second graph was freed earlier in Play(int), so only the first graph's
                    // rate and position are set here.
                    this.Rate = this.speed;
                    MPlayer_FormVer.MainForm.Log.Write("音量/再生速度 設定");

                    MPlayer_FormVer.MainForm.Log.Write("レンダリング開始");
                    // Running and then pausing cues the first frame. MediaChanged is raised before
                    // the wait, and a start position above 0 is applied while paused.
                    this.mediaControl.Run();
                    this.mediaControl.Pause();
                    if (MediaChanged != null)
                        MediaChanged(this, new System.EventArgs());
                    if (sec_ > 0)
                        mediaPosition.put_CurrentPosition(sec_);

                    MPlayer_FormVer.MainForm.Log.Write("再生状態待ち");
                    // Waits up to 3 s for PAUSED and continues anyway on timeout.
                    this.WaitState(PLAYSTATE.PAUSED, VIDEO_LOAD_TIMEOUT);
                    // 描画と時間を更新
                    MPlayer_FormVer.MainForm.Log.Write("再生状態開始");
                    // The fast-play reference point starts from the requested start position.
                    sw.Start(); dLastTime = sec_;
                    MPlayer_FormVer.MainForm.Log.Write("再生シーケンス 完了: {0}", System.IO.Path.GetFileName(path_) + System.Environment.NewLine);

                }
                catch (Exception ee)
                {
                    // Any exception is logged, MediaErrorOccured is raised, and the first graph is
                    // released.
                    MPlayer_FormVer.MainForm.Log.Write("レンダリングエラー: {0} : {1}", ee + System.Environment.NewLine, path_ + System.Environment.NewLine);
                    if (this.MediaErrorOccured != null)
                        //親にエラー通知
                        this.MediaErrorOccured(this, new System.EventArgs());
                    this.FreeResource();
                    return false;
                }
                return true;
            }
            // Reached only when idx is negative; releases the first graph and returns false.
            MPlayer_FormVer.MainForm.Log.Write("プレイリストに無いファイルを指定: {0}", path_ + System.Environment.NewLine);
            if (this.graph != null)
                Stop();
            this.FreeResource();
            return false;
        }
        // ビデオファイル等の再生(2画面目)
        private bool Play2(string path_, VideoFileBuffer buff_, int idx, double sec_ = 0)
        {
            // Builds the video-only second graph for the paired file in the same way as Play, then
            // ties its clock to the first graph.
            bool useRenderFile = false;
            if (path_ != null && idx >= 0)
            {
                this.currentIndex = idx;
                try
                {
                    // 基本初期化
                    this.graph2 = (IFilterGraph)new FilterGraph();
                    this.mediaControl2 = (IMediaControl)this.graph2;
                    this.mediaPosition2 = (IMediaPosition)this.graph2;
                    this.mediaEvent2 = (IMediaEventEx)this.mediaControl2;
                    this.build2 = (IGraphBuilder)this.graph2;
                    MPlayer_FormVer.MainForm.Log.Write("グラフ 生成完了");

                    // フィルタ初期化
                    DshowUtil.CreateAndAddFilter(this.graph2, this.dshow_filter_guid, LAV_SPLITTER, out this.splitter2);
                    DshowUtil.CreateAndAddFilter(this.graph2, this.dshow_filter_guid, LAV_VIDEO, out this.vCodec2);
                    DshowUtil.CreateAndAddFilter(this.graph2, this.dshow_filter_guid, V_RENDERER, out this.vRender2);
                    // レンダリング実行
                    if (this.splitter2 != null && this.vCodec2 != null)
                    {
                        MPlayer_FormVer.MainForm.Log.Write("LAV Splitter/Video/Audioのの登録を確認");
                        int res;
                        if (buff_.Buff != null)
                        {
                            // メディアを開くタイミングがうまくいかないデータがあるのでスリープ処理を挟む
                            System.Threading.Thread.Sleep(300);
                            if (DshowUtil.CreateAndAddFilter(this.graph2, this.dshow_filter_guid, BUFF_SRC, out this.source2) != 0)
                                useRenderFile = true;
                            // バッファからビデオファイルをロード
                            (this.source2 as IBufferSourceFilter).SetBuffer(buff_.Buff, (uint)buff_.Length, null, path_);
                        }
                        else
                        {
                            if ((res = DshowUtil.CreateAndAddFilter(this.graph2, this.dshow_filter_guid, SOURCE, out this.source2)) != 0)
                                useRenderFile = true;
                            // ファイルからビデオファイルをロード
                            (this.source2 as IFileSourceFilter).Load(path_, null);
                        }

                        if (this.vRender2 == null)
                        {
                            MPlayer_FormVer.MainForm.Log.Write("{0}の生成に失敗しているので new VideoRender()で生成", V_RENDERER);
                            this.vRender2 = new VideoRenderer() as IBaseFilter;
                            if ((res = graph2.AddFilter(vRender2, V_RENDERER)) != 0)
                                useRenderFile = true;
                            MPlayer_FormVer.MainForm.Log.Write("{0} グラフ登録 : {0:X8}", V_RENDERER, res);
                        }
                        MPlayer_FormVer.MainForm.Log.Write("source -> splitter 接続");
                        if ((res = DshowUtil.ConnectFilter(this.build2, this.source2, this.splitter2)) != 0)
                        {
                            useRenderFile = true;
                        }
                        MPlayer_FormVer.MainForm.Log.Write("splitter -> vCodec 接続");
                        if ((res = DshowUtil.ConnectFilter(this.build2, this.splitter2, this.vCodec2)) != 0)
                        {
                            useRenderFile = true;
                        }
                        MPlayer_FormVer.MainForm.Log.Write("vCodec -> vRender 接続");
                        if ((res = DshowUtil.ConnectFilter(this.build2, this.vCodec2, this.vRender2)) != 0)
                        {
                            useRenderFile = true;
                        }

                        if (!useRenderFile)
                        {
                            this.videoWindow2 = this.vRender2 as IVideoWindow;
                            this.basicVideo2 = this.vRender2 as IBasicVideo;

                            MPlayer_FormVer.MainForm.Log.Write("接続完了");
                        }
                        else
                        {
                            //----------------------------------------------
                            // 上記接続に失敗した場合初期化する
                            //----------------------------------------------
                            this.FreeResource2();

                            // 基本初期化
                            this.graph2 = (IFilterGraph)new FilterGraph();
                            this.mediaControl2 = (IMediaControl)this.graph2;
                            this.mediaPosition2 = (IMediaPosition)this.graph2;
                            this.mediaEvent2 = (IMediaEventEx)this.mediaControl2;
                            this.build2 = (IGraphBuilder)this.graph2;
                            MPlayer_FormVer.MainForm.Log.Write("接続失敗のため一旦フィルタ破棄");
                        }
                    }
                    else
                    {
                        MPlayer_FormVer.MainForm.Log.Write("LAV Splitter/Video/Audioが見つからないため、DirectShowの規定の動作に任せる");
                        useRenderFile = true;
                    }

                    if (useRenderFile)
                    {
                        // 個別に生成したフィルタは使わない
                        this.source2 = this.splitter2 = this.vCodec2 = this.vRender2 = null;

                        // 読み込み
                        if (this.build2.RenderFile(path_, path_) == 0)
                        {
                            this.videoWindow2 = this.build2 as IVideoWindow;
                            this.basicVideo2 = this.build2 as IBasicVideo;
                            MPlayer_FormVer.MainForm.Log.Write("RenderFileで再生");
                        }
                        else
                        {
                            MPlayer_FormVer.MainForm.Log.Write("RenderFile構築失敗: {0}", path_ + System.Environment.NewLine);
                            if (this.MediaErrorOccured != null)
                                //親にエラー通知
                                this.MediaErrorOccured(this, new System.EventArgs());
                            this.FreeResource2();
                            return false;
                        }
                    }

                    this.SetDrawTarget2(control);
                    // グラフのイベントを本フォームに通知させる
                    this.mediaEvent2.SetNotifyWindow(this.Handle, (int)WM.WM_GRAPHNOTIFY, IntPtr.Zero);

                    // Because basicVideo2 is now set, the Rate assignment also reaches the second
                    // graph and realigns it to the first graph's position.
                    this.SetVolumeDecibel(audioVolume);
                    this.Rate = this.speed;
                    MPlayer_FormVer.MainForm.Log.Write("音量/再生速度 設定");

                    // 1画面目と同じ基準クロックを使う
                    if (this.graph != null)
                    {
                        // GetSyncSource returns the clock the first graph chose when it was run,
                        // and SetSyncSource makes the second graph time its samples against that
                        // same clock.
                        IReferenceClock clock;
                        (this.graph as IMediaFilter).GetSyncSource(out clock);
                        (this.graph2 as IMediaFilter).SetSyncSource(clock);
                    }

                    MPlayer_FormVer.MainForm.Log.Write("レンダリング開始");
                    // Run-then-pause cues the second graph's first frame; Play(int) runs both
                    // graphs later.
                    this.mediaControl2.Run();
                    this.mediaControl2.Pause();
                    if (MediaChanged != null)
                        MediaChanged(this, new System.EventArgs());
                    if (sec_ > 0)
                        mediaPosition2.put_CurrentPosition(sec_);

                    MPlayer_FormVer.MainForm.Log.Write("再生状態待ち2");
                    this.WaitState2(PLAYSTATE.PAUSED, VIDEO_LOAD_TIMEOUT);
                    // 描画と時間を更新
                    MPlayer_FormVer.MainForm.Log.Write("再生状態開始2");
                    sw.Start(); dLastTime = sec_;
                    MPlayer_FormVer.MainForm.Log.Write("再生シーケンス2 完了: {0}", System.IO.Path.GetFileName(path_) + System.Environment.NewLine);

                }
                catch (Exception ee)
                {
                    MPlayer_FormVer.MainForm.Log.Write("レンダリング２エラー: {0} : {1}", ee + System.Environment.NewLine, path_ + System.Environment.NewLine);
                    if (this.MediaErrorOccured != null)
                        //親にエラー通知
                        this.MediaErrorOccured(this, new System.EventArgs());
                    this.FreeResource2();
                    return false;
                }
                return true;
            }
            // Reached when path_ is null or idx is negative; releases the second graph and returns
            // false.
            MPlayer_FormVer.MainForm.Log.Write("プレイリスト２に無いファイルを指定: {0}", path_ + System.Environment.NewLine);
            this.FreeResource2();
            return false;
        }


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

        #region Capture

        /// <summary>
        /// 1画面目の表示範囲をキャプチャする
        /// </summary>
        public Image GetPicture()
        {
            // If ffmpeg.exe sits next to the executable, the frame is read from the file at the
            // current position; otherwise the renderer's current image is grabbed. The result is
            // then cropped to the zoomed area using the same rectangle arithmetic as
            // SetDrawPosition1.
            Image captured = null;
            try
            {
                string ffmpegPath = System.IO.Path.Combine(Application.StartupPath, "ffmpeg.exe");
                if (File.Exists(ffmpegPath))
                    captured = this.GetPictureFfmpeg(ffmpegPath, false, this.FilePath, this.PlayPosition);
                else
                    captured = this.GetPictureDshowNet(this.basicVideo);
                if (captured == null)
                    return null;

                // デジタルズームの表示範囲を切り出す
                int width = captured.Width / multi;
                int height = captured.Height / multi;
                int centerPosX = (int)(captured.Width * centerX);
                int centerPosY = (int)(captured.Height * centerY);
                int left = Math.Min(Math.Max(centerPosX - width / 2, 0), captured.Width - width);
                int top = Math.Min(Math.Max(centerPosY - height / 2, 0), captured.Height - height);
                Rectangle srcRect = new Rectangle(left, top, width, height);
                Bitmap picture = new Bitmap(width, height);
                using (Graphics g = Graphics.FromImage(picture))
                {
                    g.DrawImage(captured, new Rectangle(0, 0, picture.Width, picture.Height), srcRect, GraphicsUnit.Pixel);
                }
                captured.Dispose();
                return picture;
            }
            catch (Exception e)
            {
                Console.WriteLine("キャプチャ失敗 : {0}", e);
                return null;
            }
            finally
            {
                if (captured != null)
                    captured.Dispose();
            }
        }
        /// <summary>
        /// 2画面目の表示範囲をキャプチャする
        /// </summary>
        public Image GetPicture2()
        {
            Image captured = null;
            try
            {
                string ffmpegPath = System.IO.Path.Combine(Application.StartupPath, "ffmpeg.exe");
                // Uses the second file's path with the first graph's position; PlayPosition writes
                // that same position to the second graph.
                if (File.Exists(ffmpegPath))
                    captured = this.GetPictureFfmpeg(ffmpegPath, false, this.FilePath2nd, this.PlayPosition);
                else
                    captured = this.GetPictureDshowNet(this.basicVideo2);
                if (captured == null)
                    return null;

                // デジタルズームの表示範囲を切り出す
                int width = captured.Width / multi;
                int height = captured.Height / multi;
                int centerPosX = (int)(captured.Width * centerX);
                int centerPosY = (int)(captured.Height * centerY);
                int left = Math.Min(Math.Max(centerPosX - width / 2, 0), captured.Width - width);
                int top = Math.Min(Math.Max(centerPosY - height / 2, 0), captured.Height - height);
                Rectangle srcRect = new Rectangle(left, top, width, height);
                Bitmap picture = new Bitmap(width, height);
                using (Graphics g = Graphics.FromImage(picture))
                {
                    g.DrawImage(captured, new Rectangle(0, 0, picture.Width, picture.Height), srcRect, GraphicsUnit.Pixel);
                }
                captured.Dispose();
                return picture;
            }
            catch (Exception e)
            {
                Console.WriteLine("2ndキャプチャ失敗 : {0}", e);
                return null;
            }
            finally
            {
                if (captured != null)
                    captured.Dispose();
            }
        }
        /// <summary>
        /// レンダラから現在のフレームを取得する
        /// </summary>
        private Image GetPictureDshowNet(IBasicVideo basicVideo_)
        {
            // GetCurrentImage is called twice: first with a null buffer to learn the size, then to
            // fill unmanaged memory, which is copied out and freed in finally. The result is a
            // packed DIB (header and pixels), so a 14-byte BMP file header is prepended for
            // Image.FromStream.
            IntPtr dibPtr = IntPtr.Zero;
            try
            {
                int dibSize = 0;
                basicVideo_.GetCurrentImage(ref dibSize, IntPtr.Zero);
                dibPtr = Marshal.AllocCoTaskMem(dibSize);
                basicVideo_.GetCurrentImage(ref dibSize, dibPtr);
                byte[] dib = new byte[dibSize];
                Marshal.Copy(dibPtr, dib, 0, dibSize);

                // ビットマップファイルヘッダを付加する
                byte[] fileHeader = new byte[14];
                fileHeader[0] = (byte)'B';
                fileHeader[1] = (byte)'M';
                // The file size field is 14 plus the DIB length. The pixel-data offset is fixed at
                // 54, which is 14 plus a 40-byte BITMAPINFOHEADER and assumes no colour table.
                Array.Copy(BitConverter.GetBytes(fileHeader.Length + dib.Length), 0, fileHeader, 2, 4);
                Array.Copy(BitConverter.GetBytes(54), 0, fileHeader, 10, 4);
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(fileHeader, 0, fileHeader.Length);
                    ms.Write(dib, 0, dib.Length);
                    ms.Seek(0, SeekOrigin.Begin);
                    using (Image image = Image.FromStream(ms))
                    {
                        return new Bitmap(image);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("GetPictureDshowNet : {0}", e);
                return null;
            }
            finally
            {
                if (dibPtr != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(dibPtr);
            }
        }
        /// <summary>
        /// ffmpegで指定位置のフレームを取得する
        /// </summary>
        private Image GetPictureFfmpeg(string ffmpegPath_, bool reversed_, string filePath_, double position_)
        {
            // Runs ffmpeg synchronously to write one frame at position_ into a temporary BMP,
            // loads it, then deletes the file. reversed_ mirrors the image horizontally; both
            // callers pass false.
            if (!File.Exists(ffmpegPath_))
                return null;
            if (string.IsNullOrEmpty(filePath_))
                return null;

            // Seconds become an h:mm:ss.ffffff string for -ss. Example: 75.5 s gives
            // 0:01:15.500000.
            DateTime positionTime = new DateTime(1970, 1, 1, 0, 0, 0).AddTicks((long)(position_ * 1e7));
            string position = positionTime.ToString("H:mm:ss.ffffff", System.Globalization.CultureInfo.InvariantCulture);
            string inputPath = System.IO.Path.GetFullPath(filePath_);
            string outputPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "temp_" + DateTime.Now.ToString("HHMMssff") + ".BMP");
            using (Process process = new Process())
            {
                process.StartInfo.FileName = ffmpegPath_;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.Arguments = string.Format("-ss {1} -i \"{0}\" -vframes 1 -q:v 1 -qmin 1 -qmax 1 -f image2 \"{2}\"", inputPath, position, outputPath);
                Console.WriteLine("argument: {0}", process.StartInfo.Arguments);
                process.Start();
                process.WaitForExit();
            }

            Image picture;
            try
            {
                // If loading fails, for example because ffmpeg wrote no file, the error is logged
                // and null is returned. Deleting the file is attempted either way.
                using (FileStream fs = File.OpenRead(outputPath))
                using (Image image = Image.FromStream(fs))
                {
                    picture = new Bitmap(image);
                    if (reversed_)
                        picture.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
            }
            catch (Exception e)
            {
                MPlayer_FormVer.MainForm.Log.Write("GetPictureFfmpeg: {0}", e);
                picture = null;
            }
            try
            {
                File.Delete(outputPath);
            }
            catch (Exception e)
            {
                MPlayer_FormVer.MainForm.Log.Write("GetPictureFfmpeg: {0}", e);
            }
            return picture;
        }
        #endregion

        /// <summary>
        /// 2つのファイルが同じフォルダ(EVENTとMANUALは同一扱い)にあるかを判定する
        /// </summary>
        private bool IsSameList(string currentPath, string targetPath)
        {
            // Compares only the immediate parent folder names, ignoring case through ToUpper, and
            // treats EVENT and MANUAL as one group. Example: a file under EVENT and one under
            // manual match; EVENT and OTHER do not. An empty path on either side gives false.
            bool isSame = false;
            if (!string.IsNullOrEmpty(currentPath) && !string.IsNullOrEmpty(targetPath))
            {
                string currentFolder = System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(currentPath)).ToUpper();
                string targetFolder = System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(targetPath)).ToUpper();
                if (currentFolder.Equals(targetFolder))
                {
                    isSame = true;
                }
                else if (currentFolder.Equals("EVENT") || currentFolder.Equals("MANUAL"))
                {
                    if (targetFolder.Equals("EVENT") || targetFolder.Equals("MANUAL"))
                        isSame = true;
                }
            }
            return isSame;
        }


        #region DSUtil

        /// <summary>
        /// Static helpers that find DirectShow filters by friendly name, enumerate pins and connect
        /// them.
        /// </summary>
        public class DshowUtil
        {
            // 指定カテゴリから、指定の名前に一致するフィルタを生成
            public static int CreateAndAddFilter(IFilterGraph graph_, Guid filter_guid_, string filter_name_, out IBaseFilter filter_)
            {
                // Returns the AddFilter HRESULT (0 on success), or -1 with filter_ null when no
                // filter of that name exists.
                filter_ = CreateFilter(filter_guid_, filter_name_);
                if (filter_ != null)
                {
                    int res = graph_.AddFilter(filter_, filter_name_);
                    MPlayer_FormVer.MainForm.Log.Write("{0}の生成と登録 : {1:X8}", filter_name_, res);
                    return res;
                }
                else
                {
                    MPlayer_FormVer.MainForm.Log.Write("フィルタ{0}が見つからない", filter_name_);
                    return -1;
                }
            }
            // 指定カテゴリを持つ、利用可能で指定の名前に一致するフィルタを生成 
            public static IBaseFilter CreateFilter(Guid category_, string friendlyname_)
            {
                // Enumerates the category and binds the first device whose name equals
                // friendlyname_. If a bind fails, it moves on to the next device with the same
                // name; with no success it returns null.
                object source = null;
                Guid iid = typeof(IBaseFilter).GUID;
                foreach (DsDevice device in DsDevice.GetDevicesOfCat(category_))
                {
                    if (device.Name != null && device.Name.CompareTo(friendlyname_) == 0)
                    {
                        try
                        {
                            device.Mon.BindToObject(null, null, ref iid, out source);
                        }
                        catch (Exception) { continue; }
                        break;
                    }
                }
                if (source == null) return null;
                return (IBaseFilter)source;
            }

            public static void ThrowException(int hresult)
            {
                if (hresult != 0)
                    throw new Exception(string.Format("hResultが0以外の値 0x{0:X} を返しました: ", hresult));
            }
            // デバック用、現在ビルドされているフィルターグラフの中身を表示
            public static string GetLoadedFilters(IFilterGraph graph_)
            {
                // Lists every filter in the graph as class ID and name, one per line.
                StringBuilder sb = new StringBuilder();
                IEnumFilters enumfilters;
                graph_.EnumFilters(out enumfilters);
                IBaseFilter[] filters = new IBaseFilter[1];
                while (enumfilters.Next(filters.Length, filters, IntPtr.Zero) == 0)
                {
                    FilterInfo fi;
                    filters[0].QueryFilterInfo(out fi);
                    Guid guid;
                    filters[0].GetClassID(out guid);
                    sb.AppendLine(string.Format("{0} : {1}", guid, fi.achName));
                    filters[0] = null;
                }
                filters = null;
                return sb.ToString();
            }
            // 指定メディアタイプのIPinインスタンスを取得する。引数mTypeはDirectShowLib.MediaType、引数pinDirectionはDirectShowLib.PinDirectionを使ってください
            public static IPin GetVideoAudioPin(IBaseFilter filter_, Guid mType_, PinDirection pinDirection_, bool connected_ = false)
            {
                // Checks the last media type each candidate pin enumerates. When several pins
                // match, the last one wins; with none it returns null.
                IPin pin = null;
                IPin[] pins = GetPins(filter_, pinDirection_, connected_);
                for (int i = 0; i < pins.Length; i++)
                {
                    AMMediaType outputAmmType = GetPinMediaType(pins[i]);
                    if (outputAmmType != null)
                    {
                        if (outputAmmType.majorType == mType_)
                            pin = pins[i];
                    }
                    DsUtils.FreeAMMediaType(outputAmmType);
                    pins[i] = null;
                }
                return pin;
            }
            /// <summary>
            /// Returns the first pin in the given direction, which must also be unconnected unless
            /// connected_ is true. Non-matching pins are cleared from the slot, so the result is
            /// null when no pin qualifies.
            /// </summary>
            public static IPin GetPin(IBaseFilter filter_, PinDirection pinDirection_, bool connected_ = false)
            {
                IEnumPins penum = null;
                IPin[] pin = new IPin[1];
                filter_.EnumPins(out penum);
                while (penum.Next(pin.Length, pin, IntPtr.Zero) == 0)
                {
                    PinDirection direction;
                    pin[0].QueryDirection(out direction);
                    if (direction == pinDirection_)
                    {
                        if (connected_) break;

                        IPin connectedPin;
                        pin[0].ConnectedTo(out connectedPin);
                        if (connectedPin == null)
                        {
                            break;
                        }
                        connectedPin = null;
                    }
                    pin[0] = null;
                }
                penum = null;
                return pin[0];
            }
            public static AMMediaType GetPinMediaType(IPin pin_)
            {
                AMMediaType mType = null;
                IEnumMediaTypes emt;
                pin_.EnumMediaTypes(out emt);
                AMMediaType[] mts = new AMMediaType[1];
                while (emt.Next(1, mts, IntPtr.Zero) == 0)
                {
                    mType = mts[0];
                    DsUtils.FreeAMMediaType(mts[0]);
                    mts[0] = null;
                }
                return mType;
            }
            /// <summary>
            /// Collects every pin in the direction: only unconnected ones when connected_ is false,
            /// all of them when it is true.
            /// </summary>
            public static IPin[] GetPins(IBaseFilter filter_, PinDirection pinDirection_, bool connected_)
            {
                IEnumPins penum = null;
                filter_.EnumPins(out penum);
                IPin[] pin = new IPin[1];
                List<IPin> pins = new List<IPin>();
                while (penum.Next(pin.Length, pin, IntPtr.Zero) == 0)
                {
                    PinDirection direction;
                    pin[0].QueryDirection(out direction);
                    if (direction == pinDirection_)
                    {
                        IPin connectedPin;
                        pin[0].ConnectedTo(out connectedPin);
                        if (connected_ || connectedPin == null) pins.Add(pin[0]);
                        connectedPin = null;
                    }
                    pin[0] = null;
                }
                penum = null;
                pin = null;
                pin = pins.ToArray();
                pins.Clear();
                pins = null;
                return pin;
            }
            // 指定されたフィルター同士を接続する
            public static int ConnectFilter(IGraphBuilder builder_, IBaseFilter output_, IBaseFilter input_)
            {
                // Connects the first unconnected output of one filter to the first unconnected
                // input of the other; returns -1 when either pin is missing.
                int res = -1;
                IPin output_pin = GetPin(output_, PinDirection.Output);
                IPin input_pin = GetPin(input_, PinDirection.Input);
                if (input_pin != null && output_pin != null)
                {
                    res = ConnectPins(builder_, output_pin, input_pin);
                }
                input_pin = null;
                output_pin = null;
                return res;
            }
            /// <summary>
            /// 指定されたPin同士を接続する
            /// </summary>
            [HandleProcessCorruptedStateExceptions]
            public static int ConnectPins(IGraphBuilder builder, IPin outPin, IPin inPin)
            {
                // Makes up to two attempts. Each tries ConnectDirect first, using the exact pins
                // with no intermediate filters. If that fails, it disconnects the input and tries
                // Connect, which may insert converters. The attribute lets the catch receive
                // corrupted-state exceptions raised from native code.
                int res = -1;
                try
                {
                    for (int i = 0; i++ < 2 && res != 0;)
                    {
                        res = builder.ConnectDirect(outPin, inPin, null);

                        if (res != 0)
                        {
                            MPlayer_FormVer.MainForm.Log.Write("ConnectDirect失敗(0x{0:X8})、Connectで試行  {1}回目", res, i);
                            builder.Disconnect(inPin);
                            res = builder.Connect(outPin, inPin);
                            if (res != 0)
                            {
                                MPlayer_FormVer.MainForm.Log.Write("Connect失敗(0x{0:X8})  {1}回目", res, i);
                            }
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }
                catch (Exception error)
                {
                    MPlayer_FormVer.MainForm.ExceptionConduct("ConnectPins", error);
                }
                return res;
            }
        }
        #endregion

        #region FullWindow
        /// <summary>
        /// フルスクリーンで動画を再生した時、動画を表示するウインドウのクラス
        /// </summary>
        private class FullWindow : Form, IMessageFilter
        {
            private Panel pnlFull = new Panel();
            private DSNP parent;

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
            /// Same fullscreen window as QTLP's, bound to a DSNP; the message filter is registered
            /// for the whole application.
            /// </summary>
            public FullWindow(DSNP parent)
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
                // SetFullScreen(true) decides here which of the two views moves into the panel.
                this.parent.SetFullScreen(true);
            }
            /// <summary>
            /// 通常スクリーンに戻す時の処理
            /// </summary>
            private void FullWindow_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
            {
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
        /// Same performance-counter stopwatch as QTLP's: ElapsedSec is the counter difference
        /// divided by the frequency.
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
                    long frequency = 0;
                    QueryPerformanceFrequency(ref frequency);

                    return (double)(stopCounter - startCounter) / frequency;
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
        /// Flag values passed to SetThreadExecutionState. Starting and resuming playback pass
        /// Continuous so the request lasts until the captured state is restored.
        /// </summary>
        [Flags]
        private enum ExecutionState : uint
        {
            /// <summary>
            /// 解除
            /// </summary>
            Null = 0,
            /// <summary>
            /// システム動作維持(スリープ禁止)
            /// </summary>
            SystemRequired = 0x00000001,
            /// <summary>
            /// ディスプレイ表示維持(ディスプレイ消灯禁止)
            /// </summary>
            DisplayRequired = 0x00000002,
            /// <summary>
            /// 設定した状態を継続する
            /// </summary>
            Continuous = 2147483648u,
        }

        /// <summary>
        /// メモリ上のバッファを読み込むソースフィルタのインターフェース
        /// </summary>
        [
            ComImport,
            System.Security.SuppressUnmanagedCodeSecurity,
            Guid("DB8C0054-CA4C-4DC7-891D-D69D087FE90C"),
            InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
        ]
        public interface IBufferSourceFilter
        {
            /// <summary>
            /// Hands the managed byte array and its length to the buffer source filter; Play and
            /// Play2 pass pmt as null.
            /// </summary>
            [PreserveSig]
            int SetBuffer
                (
                [In, MarshalAs(UnmanagedType.LPArray)]
                byte[] pBuffer,

                [In, MarshalAs(UnmanagedType.U4)]
                uint lLength,

                [In, MarshalAs(UnmanagedType.LPStruct)]
                AMMediaType pmt,

                [In, MarshalAs(UnmanagedType.LPWStr)]
                string pszFileName // the filename for the bytes
                );

            [PreserveSig]
            int GetCurFile
                (
                [MarshalAs(UnmanagedType.LPWStr)]
                out string pszFileName,

                [Out, MarshalAs(UnmanagedType.LPStruct)]
                AMMediaType pmt
                );
        }

        /// <summary>
        /// 映像の再生状態
        /// </summary>
        public enum PLAYSTATE : int
        {
            /// <summary>
            /// Values 0 to 2 match DirectShow's FilterState (Stopped, Paused, Running), which
            /// GetState casts directly; 3 is this class's own value for having no graph.
            /// </summary>
            STOPPED = 0,
            PAUSED = 1,
            PLAYING = 2,
            UNLOAD = 3
        }

        /// <summary>
        /// メディアの再生方法
        /// </summary>
        public enum REPEATMODE : int
        {
            /// <summary>
            /// Read by Timer_Tick when a file reaches its end; the default of 0 is ALL.
            /// </summary>
            ALL = 0,
            ALL_REPEAT = 1,
            ONE = 2,
            ONE_REPEAT = 3
        }

        /// <summary>
        /// ウィンドウメッセージ
        /// </summary>
        public enum WM : uint
        {
            WM_LBUTTONDOWN = 0x0201,
            WM_LBUTTONUP = 0x0202,
            WM_LBUTTONDBLCLK = 0x0203,
            WM_APP = 0x8000,
            /// <summary>
            /// Same numbering as the other WM enums: WM_APP + 1 to + 4, so messages sent by either
            /// engine compare equal.
            /// </summary>
            WM_GRAPHNOTIFY = WM_APP + 1,
            WM_MEDIASTOP = WM_APP + 2, WM_MEDIACHANGE,
            WM_STATUSCHANGE
        }
    }
}
#endregion
