/*
 * Hosts one of two video players inside a borderless child form that fills a host control, and
 * gives callers a single API over both. The constructor builds either the nested WMPlayer, which
 * drives the Windows Media Player ActiveX control, or a DSP, chosen by the mode it is given. Every
 * public property and method then branches on playerMode and forwards to whichever player was
 * built. Their media, status and error events, plus double-click for DSP, are raised again from
 * this form with itself as sender. Resizing keeps an inner panel at 16:9, centred, and reapplies
 * zoom and pan.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;

public partial class VideoPlayer : Form
{
    /// <summary>
    /// Used by WndProc to pass a left double-click up to the parent window; SendMessage runs the
    /// target's handler before it returns.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
    private static extern int SendMessage(int hwnd, int msg, int wParam, int lParam);
    /// <summary>
    /// File name looked up beside the executable when the constructor sets dllExist.
    /// </summary>
    string dllname = "DirectShowLib-2005.dll";
    /// <summary>
    /// Fixed by the constructor. Only the player for this mode is created, so the other player
    /// field stays null.
    /// </summary>
    private PLAYER_MODE playerMode;
    private Panel playerPanel;
    /// <summary>
    /// Non-null only in DSP mode.
    /// </summary>
    private DSP dsPlayer;
    /// <summary>
    /// Non-null only in WMP mode.
    /// </summary>
    private WMPlayer wmPlayer;
    /// <summary>
    /// True when dllname exists in Application.StartupPath at construction time.
    /// </summary>
    private bool dllExist;

    public enum PLAYER_MODE : int
    {
        WMP = 0,
        DSP = 1,
        VLC = 2,
        STANDBY = 3
    }

    /// <summary>
    /// PlayState converts WMPlayer's own PLAYSTATE by integer value, so these numbers must stay
    /// equal to the nested enum's.
    /// </summary>
    public enum PLAYSTATE : int
    {
        STOPPED = 0,
        PAUSED = 1,
        PLAYING = 2,
        UNLOAD = 3
    }

    /// <summary>
    /// WM_APP + 1 to + 4 give 0x8001 to 0x8004, the values that WMPlayer sends to itself
    /// and switches on in its WndProc.
    /// </summary>
    public enum WM : uint
    {
        WM_KEYDOWN = 0x100,

        WM_LBUTTONDOWN = 0x0201,
        WM_LBUTTONUP = 0x0202,
        WM_LBUTTONDBLCLK = 0x0203,

        WM_APP = 0x8000,
        WM_GRAPHNOTIFY = (WM_APP + 1),
        WM_MEDIASTOP = (WM_APP + 2),
        WM_MEDIACHANGE = (WM_APP + 3),
        WM_STATUSCHANGE = (WM_APP + 4)
    }

    //イベントハンドラの定義
    public event EventHandler MediaChanged;
    public event EventHandler StatusChanged;
    public event EventHandler MediaErrorOccured;
    public event EventHandler DoubleClicked;
    public event EventHandler RightClicked;

    //プレイヤーモード変更
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public PLAYER_MODE PlayerMode { get { return playerMode; } private set { playerMode = value; } }

    //メディアサイズ（秒）
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public double MediaLength { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.MediaLength : dsPlayer.MediaLength; } }

    //現在再生中の位置（秒）
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public double PlayPosition { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.PlayPosition : dsPlayer.PlayPosition; } set { if (playerMode == PLAYER_MODE.WMP) wmPlayer.PlayPosition = value; else dsPlayer.PlayPosition = value; } }

    //再生速度
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public double Rate { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.Rate : dsPlayer.Rate; } set { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Rate = value; else dsPlayer.Rate = value; } }

    //現在の音量指定（0から100）
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public double Volume { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.Volume : dsPlayer.Volume; } set { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Volume = value; else dsPlayer.Volume = value; } }

    //現在の再生インデックス
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public int CurrentIndex { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.CurrentIndex : dsPlayer.CurrentIndex; } }

    //プレイリストの動画数
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public int PlayListCount { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.Count : dsPlayer.Count; } }

    //再生位置（％）
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public double CenterRateX { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.CenterRateX : dsPlayer.CenterRateX; } set { if (playerMode == PLAYER_MODE.WMP) wmPlayer.CenterRateX = value; else dsPlayer.CenterRateX = value; } }
    /// <summary>
    /// Together with CenterRateX, this is a 0 to 1 fraction of the zoomed picture that should sit
    /// at the view centre. It takes effect only when SetDrawPosition runs.
    /// </summary>
    public double CenterRateY { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.CenterRateY : dsPlayer.CenterRateY; } set { if (playerMode == PLAYER_MODE.WMP) wmPlayer.CenterRateY = value; else dsPlayer.CenterRateY = value; } }

    //再生サイズ倍率
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public int Multi { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.Multi : dsPlayer.Multi; } set { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Multi = value; else dsPlayer.Multi = value; } }

    //現在再生中のファイル名
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public string FilePath { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.FilePath : dsPlayer.FilePath; } }

    //再生状態の取得
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public PLAYSTATE PlayState { get { return playerMode == PLAYER_MODE.WMP ? (PLAYSTATE)wmPlayer.PlayState : (PLAYSTATE)dsPlayer.PlayState; } }

    //フォーカスの取得
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public bool IsFocused { get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.Focused : dsPlayer.Focused || Focused; } }

    //フルスクリーンの取得・設定
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public bool FullScreen
    {
        set
        {
            // Turning full screen on is ignored while nothing is playing or paused. Turning it off
            // is always forwarded.
            if (value == true && (PlayState == PLAYSTATE.STOPPED || PlayState == PLAYSTATE.UNLOAD))
                return;
            if (playerMode == PLAYER_MODE.WMP) wmPlayer.FullScreen = value;
            else dsPlayer.FullScreen = value;
        }
        get { return playerMode == PLAYER_MODE.WMP ? wmPlayer.FullScreen : dsPlayer.FullScreen; }
    }


    //保存された再生位置を元にプレイヤーの再生位置の更新
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void SetDrawPosition()
    {
        // Reapplies the stored Multi and CenterRateX/Y to the current size of the active player.
        if (playerMode == PLAYER_MODE.WMP) wmPlayer.SetDrawPosition();
        else dsPlayer.SetDrawPosition();
    }


    //再生中のビデオの静止画を取得（DSP用）
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public Image GetPicture()
    {
        // In WMP mode there is no frame grab, so callers must handle a null image.
        return playerMode == PLAYER_MODE.WMP ? null : dsPlayer.GetPicture();
    }
    /// <summary>
    /// Same rule as GetPicture: null in WMP mode.
    /// </summary>
    public Image GetPicture2()
    {
        return playerMode == PLAYER_MODE.WMP ? null : dsPlayer.GetPicture2();
    }


    //動画のサイズを取得
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public Size VideoSize()
    {
        // Returns the source image size of the current media, not the on-screen panel size.
        return playerMode == PLAYER_MODE.WMP ? wmPlayer.VideoSize() : dsPlayer.VideoSize();
    }


    //プレイヤーを再生
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void Play() { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Play(); else dsPlayer.Play(); }


    //プレイヤーを一時停止
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void Pause() { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Pause(); else dsPlayer.Pause(); }


    //プレイリストからインデックスを指定して再生
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void Play(int index, double pos = 0) { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Play(index, pos); else dsPlayer.Play(index, pos); }


    //プレイヤーを停止
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void Stop() { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Stop(); else dsPlayer.Stop(); }


    //フレーム送り
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void Fwd() { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Fwd(); else dsPlayer.Fwd(); }


    //フレーム戻し
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void Bwd() { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Bwd(); else dsPlayer.Bwd(); }


    //プレイリスト内の次のファイルの再生
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void Next() { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Next(); else dsPlayer.Next(); }


    //プレイリスト内の前のファイルの再生
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void Prev() { if (playerMode == PLAYER_MODE.WMP) wmPlayer.Prev(); else dsPlayer.Prev(); }


    //プレイリストへの動画ファイルの追加
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public void AddPlaylist(string filePath, bool clear = false) { if (playerMode == PLAYER_MODE.WMP) wmPlayer.AddPlaylist(filePath, clear); else dsPlayer.AddPlaylist(filePath, clear); }
    /// <summary>
    /// The second list reaches only the DSP player. WMPlayer receives just filePaths.
    /// </summary>
    public void AddPlaylist(List<string> filePaths, List<string> filePaths2nd, bool clear = false) { if (playerMode == PLAYER_MODE.WMP) wmPlayer.AddPlaylist(filePaths, clear); else dsPlayer.AddPlaylist(filePaths, filePaths2nd, clear); }

    public void ClearPlayList() { if (playerMode == PLAYER_MODE.WMP) wmPlayer.ClearPlayList(); else dsPlayer.ClearPlayList(); }


    //コンストラクタ
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    public VideoPlayer(Control control, PLAYER_MODE playerMode_)
    {
        // Wires SizeChanged, which later resizes playerPanel and calls the active player. The
        // panel and player must therefore exist before Size is assigned at the end.
        InitializeComponent();
        BackColor = Color.Black;
        dllExist = System.IO.File.Exists(Path.Combine(Application.StartupPath, dllname));

        //プレイヤーパネルを作成
        playerPanel = new Panel();
        // Starts filling the form. VideoPlayer_SizeChanged then narrows it to a centred 16:9 box.
        playerPanel.Dock = DockStyle.Fill;
        this.Controls.Add(playerPanel);


        //プレイヤーモードWMPの場合
        //-----------------------------------------------------
        playerMode = playerMode_;
        // Only one player is built, and its events are routed to the private forwarders below.
        if (playerMode == PLAYER_MODE.WMP)
        {
            wmPlayer = new WMPlayer(playerPanel);
            wmPlayer.MediaChanged += new EventHandler(PlayerMediaChanged);
            wmPlayer.StatusChanged += new EventHandler(PlayerStatusChanged);
            wmPlayer.MediaErrorOccured += new EventHandler(PlayerMediaErrorOccured);
        }


        //プレイヤーモードDSPの場合
        //-----------------------------------------------------
        else
        {
            dsPlayer = new DSP(playerPanel);
            dsPlayer.MediaChanged += new EventHandler(PlayerMediaChanged);
            dsPlayer.StatusChanged += new EventHandler(PlayerStatusChanged);
            dsPlayer.MediaErrorOccured += new EventHandler(PlayerMediaErrorOccured);
            // Only DSP reports double-clicks as an event. In WMP mode, double-clicks reach the
            // host through WMPlayer's message filter.
            dsPlayer.MouseDoubleClicked += new EventHandler(PlayerDoubleClicked);
        }

        // A Form must be non-top-level before it can be added to another control's Controls
        // collection.
        TopLevel = false;
        FormBorderStyle = FormBorderStyle.None;
        control.Controls.Add(this);
        // Setting Size can raise SizeChanged, which is why the panel and player are created before
        // this point.
        Size = control.Size;
        Dock = DockStyle.Fill;
        Show();
    }


    //ウィンドウメッセージのアクション指定
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    protected override void WndProc(ref Message m)
    {
        // 0x0203 is WM_LBUTTONDBLCLK, as in the WM enum. It is not passed to the base handler but
        // re-sent to the parent window with fixed parameters.
        if (m.Msg == 0x0203)
        {
            SendMessage(Parent.Handle.ToInt32(), 0x0203, 9999, 9999);
        }
        else
        {
            base.WndProc(ref m);
        }
    }


    //ウィンドウサイズ変更イベントのアクション指定
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    void VideoPlayer_SizeChanged(object sender, EventArgs e)
    {
        // Largest 16:9 box that fits, using integer division. For a 1000x500 client: boxWidth =
        // min(1000, 500*16/9 = 888) = 888 and boxHeight = min(500, 1000*9/16 = 562) = 500.
        int boxWidth = Math.Min(ClientSize.Width, ClientSize.Height * 16 / 9);
        int boxHeight = Math.Min(ClientSize.Height, ClientSize.Width * 9 / 16);

        playerPanel.Size = new Size(boxWidth, boxHeight);
        // Centres the box. In the 1000x500 example the panel lands at ((1000-888)/2, 0) = (56, 0).
        playerPanel.Location = new Point((ClientSize.Width - playerPanel.Width) / 2, (ClientSize.Height - playerPanel.Height) / 2);

        // The panel size changed, so zoom and pan are recomputed against it.
        SetDrawPosition();
    }


    //プレイヤーのメディア変更通知で自分のメソッドを呼び出す
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    private void PlayerMediaChanged(object sender, EventArgs e)
    {
        // The event is null when nobody has subscribed, so it is raised only after this check.
        if (MediaChanged != null)
        {
            // The sender becomes this wrapper, so subscribers never see the inner player object.
            MediaChanged(this, e);
        }
    }


    //プレイヤーのダブルクリック通知で自分のメソッドを呼び出す
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    private void PlayerDoubleClicked(object sender, EventArgs e)
    {
        if (DoubleClicked != null)
        {
            // Re-raised with this wrapper as sender, like the other forwarders.
            DoubleClicked(this, e);
        }
    }


    //プレイヤーの右クリック通知で自分のメソッドを呼び出す
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    private void PlayerRightClicked(object sender, EventArgs e)
    {
        if (RightClicked != null)
        {
            RightClicked(this, e);
        }
    }

    //プレイヤーのステータス変更通知で自分のメソッドを呼び出す
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    private void PlayerStatusChanged(object sender, EventArgs e)
    {
        if (StatusChanged != null)
        {
            // The inner player raises this after its own WM_STATUSCHANGE handling.
            StatusChanged(this, e);
        }
    }


    //プレイヤーのメディアエラー発生で自分のメソッドを呼び出す
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    private void PlayerMediaErrorOccured(object sender, EventArgs e)
    {
        if (MediaErrorOccured != null)
        {
            // The inner player's error detail is not carried over; subscribers get only the
            // EventArgs that was passed in.
            MediaErrorOccured(this, e);
        }
    }


    //内部クラス
    //=====================================================
    //WMP用
    public class WMPlayer : Form, IMessageFilter
    {

        #region "Predefine"

        private const int LPARAM_LIST_LAST = 0;
        private const int LPARAM_FILE_LAST = 1;
        private const int LPARAM_USER_STOP = 2;

        private const int EC_COMPLETE = 0x01;
        private const int EC_USERABORT = 0x02;

        private const int WS_CHILD = 0x40000000;

        /// <summary>
        /// Nested copy of the outer WM values. WndProc below uses the matching literal numbers.
        /// </summary>
        public enum WM : uint
        {
            WM_KEYDOWN = 0x100,

            WM_LBUTTONDOWN = 0x0201,
            WM_LBUTTONUP = 0x0202,
            WM_LBUTTONDBLCLK = 0x0203,

            WM_APP = 0x8000,
            WM_GRAPHNOTIFY = (WM_APP + 1),
            WM_MEDIASTOP = (WM_APP + 2),
            WM_MEDIACHANGE = (WM_APP + 3),
            WM_STATUSCHANGE = (WM_APP + 4)
        }


        public enum WindowStyle
        {
            WS_CHILD = 0x40000000,
            WS_BORDER = 0x00800000,
            WS_CAPTION = 0x00C00000,
            WS_DLGFRAME = 0x00400000,
            WS_HSCROLL = 0x00100000,
            WS_VSCROLL = 0x00200000
        }

        /// <summary>
        /// Values must match the outer PLAYSTATE, because VideoPlayer.PlayState casts between them
        /// by number.
        /// </summary>
        public enum PLAYSTATE : int
        {
            STOPPED = 0,
            PAUSED = 1,
            PLAYING = 2,
            UNLOAD = 3
        }
        #endregion

        /// <summary>
        /// Used to post WM_STATUSCHANGE and WM_MEDIACHANGE to this form's own handle, and to
        /// forward double-clicks to the host control.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(int hwnd, int msg, int wParam, int lParam);


        //イベントハンドラの定義
        public event EventHandler MediaChanged;
        public event EventHandler StatusChanged;
        public event EventHandler MediaErrorOccured;


        //プレイヤーメディア
        private WMPLib.WindowsMediaPlayer wmp = new WMPLib.WindowsMediaPlayer();
        /// <summary>
        /// Created in InitializeComponent, so the constructor must call that before touching any
        /// settings.
        /// </summary>
        private AxWMPLib.AxWindowsMediaPlayer mediaPlayer;


        //プレイリスト
        private List<string> playList;
        /// <summary>
        /// Empty stand-in files given to the control for items whose length could not be read,
        /// each mapped to the playList path it stands for.
        /// </summary>
        private Dictionary<string, string> standIns = new Dictionary<string, string>();


        //プレイヤー親
        private Control control;


        private Point location;
        private Size size;
        /// <summary>
        /// Remembered playback rate. SetRate() pushes it to the control every time Play starts or
        /// switches items.
        /// </summary>
        private double speed;
        private const int VIDEO_LOAD_TIMEOUT = 5000;
        /// <summary>
        /// Timer_Tick polls the current index every 50 ms, about 20 times a second.
        /// </summary>
        private const int TIMER_INTERVAL = 50;
        private const double SEEK_MARGIN = 0.001;
        private Timer timer = new Timer();
        /// <summary>
        /// Last index seen by Timer_Tick. Starting at -1 means the first item that becomes current
        /// raises a media change.
        /// </summary>
        private int previous = -1;
        /// <summary>
        /// Returned by PlayState for control states it does not map. It is only ever set to UNLOAD
        /// here.
        /// </summary>
        private PLAYSTATE previousState = PLAYSTATE.UNLOAD;
        /// <summary>
        /// 0.5 and 0.5 with multi 1 mean the whole picture, unzoomed and centred.
        /// </summary>
        private double centerRateX = 0.5;
        private double centerRateY = 0.5;
        private int multi = 1;


        //メディアのサイズ（秒）
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public double MediaLength
        {
            get
            {
                try
                {
                    //プレイリストが空の時
                    if (FilePath == string.Empty)
                    {
                        // Empty list or unknown current item gives 0 seconds.
                        return 0;
                    }
                    //メディアが取得できない時
                    if (mediaPlayer.currentMedia == null || mediaPlayer.currentMedia.duration == 0)
                    {
                        // If the control has no current media, or has not loaded its length yet,
                        // the separate wmp object opens the same file just to read its duration.
                        return wmp.newMedia(FilePath).duration;
                    }
                    else
                    {
                        return mediaPlayer.currentMedia.duration;
                    }
                }
                catch
                {
                    // Any exception while reading the length yields 0 instead of propagating.
                    return 0;
                }
            }
        }


        //現在の再生位置（秒）
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public double PlayPosition
        {
            get { return mediaPlayer.Ctlcontrols.currentPosition; }
            // Setting the position seeks immediately through Seek.
            set { Seek(value); }
        }


        //現在の再生速度の取得と変更
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public double Rate { get { return speed; } set { SetRate(value); } }


        //現在の音量指定（0から100）
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public double Volume { get { return GetVolumePercenTage(); } set { SetVolumePercenTage(value); } }


        //プレイリストのインデックスを取得
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public int CurrentIndex
        {
            get
            {
                // Linear search matching the control's sourceURL, or the path a stand-in file
                // stands for, against the stored paths. The first match wins, so a duplicated path
                // always reports its earlier index. No match returns -1.
                int idx = -1;
                string url = mediaPlayer.currentMedia.sourceURL;
                if (standIns.ContainsKey(url))
                    url = standIns[url];
                for (int i = 0; i < playList.Count; i++)
                {
                    if (playList[i] == url)
                    {
                        idx = i;
                        break;
                    }
                }
                return idx;
            }
        }


        //プレイリストに追加されたファイルの数の取得
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public int Count { get { return playList.Count; } }


        //再生位置指定（x,yは0-1の値で指定）
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public double CenterRateX { get { return centerRateX; } set { centerRateX = value; } }
        public double CenterRateY { get { return centerRateY; } set { centerRateY = value; } }


        //再生サイズ倍率
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public int Multi { get { return multi; } set { multi = value; } }


        //現在再生中のファイル名
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public string FilePath { get { return CurrentIndex >= 0 ? playList[CurrentIndex] : string.Empty; } }


        //再生状態の取得
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public PLAYSTATE PlayState
        {
            get
            {
                // Maps the control's many states onto the four PLAYSTATE values. Scan forward and
                // reverse count as PLAYING.
                switch (mediaPlayer.playState)
                {
                    case WMPLib.WMPPlayState.wmppsPaused:
                        return PLAYSTATE.PAUSED;
                    case WMPLib.WMPPlayState.wmppsPlaying:
                    case WMPLib.WMPPlayState.wmppsScanForward:
                    case WMPLib.WMPPlayState.wmppsScanReverse:
                        return PLAYSTATE.PLAYING;
                    case WMPLib.WMPPlayState.wmppsStopped:
                        return PLAYSTATE.STOPPED;
                    case WMPLib.WMPPlayState.wmppsUndefined:
                        return PLAYSTATE.UNLOAD;
                    default:
                        // Transitional control states, such as buffering or media ended, fall back
                        // to previousState.
                        return previousState;
                }
            }
        }


        //フォーカスの取得
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public override bool Focused { get { return ((Control)mediaPlayer).Focused; } }


        //フルスクリーンの取得・設定
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public bool FullScreen
        {
            get
            {
                return mediaPlayer.fullScreen;
            }
            set
            {
                // Entering full screen shows the whole frame at zoom 1, centred. Leaving reapplies
                // the stored zoom and pan.
                if (value)
                {
                    if (PlayState == PLAYSTATE.STOPPED || PlayState == PLAYSTATE.UNLOAD)
                        return;
                    SetDrawPosition(1, 0.5, 0.5);
                }
                else
                {
                    SetDrawPosition();
                }

                // The position is saved and restored around the fullScreen switch, so playback
                // continues from the same point.
                double pos = mediaPlayer.Ctlcontrols.currentPosition;
                mediaPlayer.fullScreen = value;
                mediaPlayer.Ctlcontrols.currentPosition = pos;
            }
        }

        /// <summary>
        /// Registered application-wide in the constructor until the form is disposed, so it sees
        /// every message in the application's message loop, not only this form's. Returning true
        /// swallows the message.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // 0x100 is WM_KEYDOWN and 0x0201 is WM_LBUTTONDOWN. While in full screen, any key or
            // click anywhere leaves full screen and is consumed.
            if (m.Msg == 0x100 || m.Msg == 0x0201)
            {
                if (mediaPlayer.fullScreen)
                {
                    FullScreen = false;
                    return true;
                }
            }
            // A double-click on the player outside full screen goes to the host control with fixed
            // parameters and is consumed. In full screen, and on other controls, it passes through.
            if (m.Msg == 0x0203 && !mediaPlayer.fullScreen && Control.FromChildHandle(m.HWnd) == (Control)mediaPlayer)
            {
                SendMessage(control.Handle.ToInt32(), 0x0203, 9999, 9999);
                return true;
            }
            return false;
        }


        //保存された再生位置を元にプレイヤーの再生位置の更新
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void SetDrawPosition()
        {
            // Worked example with a 400x300 form, multi 2 and centre 0.5/0.5: wid 800, hei 600, x
            // = min(400-200, 800-400) = 200 and y = min(300-150, 600-300) = 150. The control is
            // placed at (-200, -150, 800, 600), showing the middle.
            int wid = Width * multi;
            int hei = Height * multi;
            int x = Math.Min((int)(wid * centerRateX) - (Width / 2), wid - Width);
            int y = Math.Min((int)(hei * centerRateY) - (Height / 2), hei - Height);
            // Clamps the pan so no gap shows. With centre 0, x = 0-200 = -200 becomes 0. With
            // centre 1, min(800-200, 400) caps x at 400, showing the right edge.
            if (x < 0) x = 0;
            if (y < 0) y = 0;
            ((Control)mediaPlayer).SetBounds(-x, -y, wid, hei);
        }


        //再生位置の更新（倍率・中央率指定）
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void SetDrawPosition(int multi_, double rateX_, double rateY_)
        {
            // Same calculation as the parameterless overload, but it uses the given values and
            // leaves multi and centerRateX/Y unchanged.
            int wid = Width * multi_;
            int hei = Height * multi_;
            int x = Math.Min((int)(wid * rateX_) - (Width / 2), wid - Width);
            int y = Math.Min((int)(hei * rateY_) - (Height / 2), hei - Height);
            if (x < 0) x = 0;
            if (y < 0) y = 0;
            ((Control)mediaPlayer).SetBounds(-x, -y, wid, hei);
        }


        //現在の音量指定（0から100）
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void SetVolumePercenTage(double percent)
        {
            // Fractions are truncated, so 49.9 becomes 49.
            mediaPlayer.settings.volume = (int)percent;
        }


        //現在の音量取得
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public double GetVolumePercenTage()
        {
            return mediaPlayer.settings.volume;
        }


        //再生中の動画のサイズを取得
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public Size VideoSize()
        {
            int hei = mediaPlayer.currentMedia.imageSourceHeight;
            int wid = mediaPlayer.currentMedia.imageSourceWidth;
            return new Size(wid, hei);
        }


        //再生中の再生位置補正
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void Play()
        {
            // The stored draw position and speed are applied again after play starts.
            mediaPlayer.Visible = true;
            mediaPlayer.Ctlcontrols.play();
            SetDrawPosition();
            SetRate();
        }


        //再生の一時停止
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void Pause()
        {
            // Acts as a toggle: paused resumes and playing pauses. Stopped or unloaded does
            // nothing.
            switch (PlayState)
            {
                case PLAYSTATE.PAUSED:
                    mediaPlayer.Ctlcontrols.play();
                    break;
                case PLAYSTATE.PLAYING:
                    // Above 2x speed, pausing is followed by a one-frame step.
                    if (mediaPlayer.settings.rate > 2.0)
                    {
                        mediaPlayer.Ctlcontrols.pause();
                        Fwd();
                    }
                    else
                    {
                        mediaPlayer.Ctlcontrols.pause();
                    }
                    break;
                default:
                    break;
            }
        }


        //指定インデックスの再生
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void Play(int index, double pos = 0)
        {
            // Indexes past the end are ignored. The index addresses the control's playlist, which
            // gets exactly one item per playList entry.
            if (playList.Count > index)
            {
                mediaPlayer.Ctlcontrols.playItem(mediaPlayer.currentPlaylist[index]);
                // The position is set after playItem, so the item starts from pos rather than from
                // 0.
                mediaPlayer.Ctlcontrols.currentPosition = pos;
                SetDrawPosition();
                SetRate();
            }
        }


        //再生の停止
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void Stop()
        {
            // Any exception from the control is swallowed, which lets ClearPlayList call this in
            // any state.
            try
            {
                mediaPlayer.Ctlcontrols.stop();
            }
            catch
            {
            }
        }


        //フレーム送り
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void Fwd()
        {
            // Frame stepping uses IWMPControls2.step. The player is paused first when it is not
            // already paused.
            if (mediaPlayer.playState != WMPLib.WMPPlayState.wmppsPaused)
            {
                mediaPlayer.Ctlcontrols.pause();
                ((WMPLib.IWMPControls2)(mediaPlayer.Ctlcontrols)).step(1);
            }
            else
            {
                ((WMPLib.IWMPControls2)(mediaPlayer.Ctlcontrols)).step(1);
            }
        }


        //フレーム戻し
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void Bwd()
        {
            // When not paused, this only pauses and steps one frame forward, the same as Fwd.
            if (mediaPlayer.playState != WMPLib.WMPPlayState.wmppsPaused)
            {
                mediaPlayer.Ctlcontrols.pause();
                ((WMPLib.IWMPControls2)(mediaPlayer.Ctlcontrols)).step(1);
            }
            else
            {
                // When paused, it moves back by one frame's duration, clamped at 0. At 30 fps the
                // step is about 0.033 s. If the rate reads 0, the step is infinity and the
                // position clamps to 0.
                double step = 1.0 / mediaPlayer.network.encodedFrameRate;
                ((WMPLib.IWMPControls2)(mediaPlayer.Ctlcontrols)).currentPosition = Math.Max(0, mediaPlayer.Ctlcontrols.currentPosition - step);
            }
        }


        //プレイリスト内の次のファイルの再生
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void Next()
        {
            // Does nothing on the last item. An empty list (-1 >= -1) also returns here.
            if (CurrentIndex >= playList.Count - 1)
                return;

            mediaPlayer.Ctlcontrols.next();
        }


        //プレイリスト内の前のファイルの再生
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void Prev()
        {
            if (CurrentIndex < 0)
                return;

            // At the first item, or more than 1 second into any item, the current item restarts.
            // Otherwise the previous item plays.
            if (CurrentIndex == 0 || PlayPosition > 1.0)
            {
                mediaPlayer.Ctlcontrols.stop();
                mediaPlayer.Ctlcontrols.play();
            }
            else
            {
                mediaPlayer.Ctlcontrols.previous();
            }
        }


        //プレイリストへの動画ファイルの追加
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void AddPlaylist(string filePath, bool clear = false)
        {
            if (clear)
                ClearPlayList();

            playList.Add(filePath);
            // A length of 0 covers both unreadable files and exceptions in GetVideoLength.
            if (GetVideoLength(filePath) == 0)
            {
                string tempPath;
                // GetTempFileName creates an empty file. It is renamed with an .mp4 extension and
                // appended, so the control's playlist still gets exactly one item for this path.
                tempPath = Path.GetTempFileName();
                File.Move(tempPath, tempPath + ".mp4");
                standIns[tempPath + ".mp4"] = filePath;
                mediaPlayer.currentPlaylist.appendItem(mediaPlayer.newMedia(tempPath + ".mp4"));
            }
            else
            {
                mediaPlayer.currentPlaylist.appendItem(mediaPlayer.newMedia(filePath));
            }
        }

        //プレイリストへの動画ファイルの一括追加
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void AddPlaylist(List<string> filePaths, bool clear = false)
        {
            if (clear)
                ClearPlayList();

            // All paths are stored first. The loop then appends one control item per path in the
            // same order, keeping positions aligned for Play(index).
            playList.AddRange(filePaths);
            foreach (string path in filePaths)
            {
                if (GetVideoLength(path) == 0)
                {
                    string tempPath;
                    tempPath = Path.GetTempFileName();
                    File.Move(tempPath, tempPath + ".mp4");
                    standIns[tempPath + ".mp4"] = path;
                    mediaPlayer.currentPlaylist.appendItem(mediaPlayer.newMedia(tempPath + ".mp4"));
                }
                else
                {
                    mediaPlayer.currentPlaylist.appendItem(mediaPlayer.newMedia(path));
                }
            }
        }

        //プレイリストのクリア
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public void ClearPlayList()
        {
            // Stops playback before clearing both lists. An exception while clearing the control's
            // list is swallowed.
            Stop();
            playList.Clear();
            try
            {
                mediaPlayer.currentPlaylist.clear();
            }
            catch
            {
            }
            foreach (string standIn in standIns.Keys)
            {
                File.Delete(standIn);
            }
            standIns.Clear();

            // Resets the tracking state, so the next Timer_Tick compares against -1 and the
            // playlist counts as unloaded.
            previous = -1;
            previousState = PLAYSTATE.UNLOAD;
        }


        //コンストラクタ
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        public WMPlayer(Control control)
        {
            // Creates mediaPlayer, which the setting lines below depend on.
            InitializeComponent();

            this.FormBorderStyle = FormBorderStyle.None;
            // Must be non-top-level before being added to the host control.
            this.TopLevel = false;
            this.BringToFront();
            control.Controls.Add(this);
            Visible = true;
            Dock = DockStyle.Fill;

            playList = new List<string>();
            // The timer starts here and keeps ticking for the object's lifetime, driving
            // MediaChanged through Timer_Tick.
            timer.Interval = TIMER_INTERVAL;
            timer.Tick += Timer_Tick;
            timer.Start();
            // autoStart begins playback as soon as the control has media. playCount 1 plays each
            // item once.
            mediaPlayer.settings.autoStart = true;
            mediaPlayer.enableContextMenu = false;
            mediaPlayer.stretchToFit = true;
            mediaPlayer.settings.playCount = 1;
            // uiMode "none" hides the control's own buttons and seek bar.
            mediaPlayer.uiMode = "none";
            ((Control)mediaPlayer).Location = new Point(0, 0);
            ((Control)mediaPlayer).Size = Size;
            // The control's error and status events are converted to this class's events, via
            // Media_Error and the WM_STATUSCHANGE message.
            mediaPlayer.MediaError += new AxWMPLib._WMPOCXEvents_MediaErrorEventHandler(Media_Error);
            mediaPlayer.StatusChange += new EventHandler(Status_Change);
            ((Control)mediaPlayer).Visible = true;
            ((Control)mediaPlayer).BringToFront();

            // プリフィルタに登録する（破棄時に解除）
            Application.AddMessageFilter(this);
            this.Disposed += (s, e) => Application.RemoveMessageFilter(this);


            // Target of forwarded double-clicks in PreFilterMessage.
            this.control = control;
            location = new Point(0, 0);
            size = this.control.Size;
            // Default rate is normal speed.
            speed = 1.0;
        }


        //デストラクタ
        //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++
        ~WMPlayer()
        {
            // Finalizer that stops and disposes the polling timer.
            timer.Stop();
            playList.Clear();

            timer.Dispose();
        }

        //メディアプレイヤーのWndProcをオーバーライドしてメッセージ受信
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Handles the custom messages this class sends to itself: 0x8003 (WM_MEDIACHANGE) from
            // Timer_Tick and 0x8004 (WM_STATUSCHANGE) from Status_Change.
            switch (m.Msg)
            {
                case 0x8003:   // WM_MEDIACHANGE
                    if (MediaChanged != null)
                    {
                        MediaChanged(this, new EventArgs());
                    }
                    break;
                case 0x8004: // WM_STATUSCHANGE
                    // The layout is reapplied on every status change, before subscribers are told.
                    SetDrawPosition();
                    if (StatusChanged != null)
                    {
                        StatusChanged(this, new EventArgs());
                    }
                    break;
                // WM_GRAPHNOTIFY and WM_MEDIASTOP are received but cause no action.
                case 0x8001: // WM_GRAPHNOTIFY
                    break;
                case 0x8002: // WM_MEDIASTOP
                    break;
            }
            // Every message, custom ones included, still reaches the base handler.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Builds the ActiveX control and the borderless black form that holds it at a default
        /// 290x268.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WMPlayer));
            this.mediaPlayer = new AxWMPLib.AxWindowsMediaPlayer();
            ((System.ComponentModel.ISupportInitialize)(this.mediaPlayer)).BeginInit();
            this.SuspendLayout();
            // 
            // mediaPlayer
            // 
            this.mediaPlayer.Enabled = true;
            this.mediaPlayer.Location = new System.Drawing.Point(0, 0);
            this.mediaPlayer.Margin = new System.Windows.Forms.Padding(0);
            this.mediaPlayer.Name = "mediaPlayer";
            this.mediaPlayer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mediaPlayer.OcxState")));
            this.mediaPlayer.Size = new System.Drawing.Size(290, 268);
            this.mediaPlayer.TabIndex = 0;
            // 
            // WMPlayer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(290, 268);
            this.Controls.Add(this.mediaPlayer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "M_VideoPlayer";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "M_VideoPlayer";
            ((System.ComponentModel.ISupportInitialize)(this.mediaPlayer)).EndInit();
            this.ResumeLayout(false);

        }

        private void Seek(double sec)
        {
            // Seeks the control directly. No range check is made here.
            mediaPlayer.Ctlcontrols.currentPosition = sec;
        }
        private void SetRate()
        {
            // Pushes the stored speed to the control.
            mediaPlayer.settings.rate = speed;
        }
        private void SetRate(double rate)
        {
            // Stores the rate first, so Play and Play(index) reapply it later.
            speed = rate;
            SetRate();
        }
        private void Media_Error(object sender, AxWMPLib._WMPOCXEvents_MediaErrorEvent e)
        {
            if (MediaErrorOccured != null)
            {
                // The sender passed on is the ActiveX control, and the error details from the
                // event are dropped.
                MediaErrorOccured(sender, new EventArgs());
            }
        }
        private void Status_Change(object sender, EventArgs e)
        {
            // The status change is sent as a message to this form instead of being raised
            // directly, so the handling runs in WndProc.
            SendMessage(this.Handle.ToInt32(), (int)WM.WM_STATUSCHANGE, 9999, 0);
        }
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Fires once per index change. For example, previous -1 and item 0 starting gives 0 ≠
            // -1, so one WM_MEDIACHANGE is sent and previous becomes 0.
            if (previous != CurrentIndex)
            {
                previous = CurrentIndex;
                SendMessage(this.Handle.ToInt32(), (int)WM.WM_MEDIACHANGE, 9999, 0);
            }
        }
        private double GetVideoLength(string path_)
        {
            try
            {
                // Reads the duration through the separate wmp object, so the on-screen control's
                // state is untouched. Any exception gives 0.
                return wmp.newMedia(path_).duration;
            }
            catch
            {
                return 0;
            }
        }
        private void Play(string filePath, double pos)
        {
            // Plays the first occurrence of filePath and does nothing if the path is not listed.
            if (playList.IndexOf(filePath) >= 0)
            {
                mediaPlayer.Ctlcontrols.playItem(mediaPlayer.currentPlaylist[playList.IndexOf(filePath)]);
                mediaPlayer.Ctlcontrols.currentPosition = pos;
            }
        }
        private void WMPlayer_Resize(object sender, EventArgs e)
        {
            // Reapplies zoom and pan for the form's current size.
            SetDrawPosition();
        }
    }
}
