/*
 * Hosts one of two playback engines inside a borderless child form and passes every property,
 * method and event through to whichever engine was created. The choice is made once, in the
 * constructor. If the DirectShowLib assembly file sits next to the executable, a DSNP is built;
 * otherwise a QTLP is built. dllExist records that choice and every member branches on it. Both
 * engines draw into playerPanel, and their four events are raised again with this form as the
 * sender, so callers never deal with the inner player. Double-clicks that land on this form itself
 * are passed on to the parent window as a message.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

#region DSP namespace
/// <summary>
/// DirectShowPlayer
/// </summary>
public partial class DSP : System.Windows.Forms.Form
{
	/// <summary>
	/// Fills this form and is handed to the chosen engine as its parent control; the engine adds
	/// itself to this panel and draws inside it.
	/// </summary>
	private System.Windows.Forms.Panel playerPanel;
    /// <summary>
    /// Only one of qtlPlayer and dsnPlayer is ever created and the other stays null, so every
    /// access below goes through a dllExist check.
    /// </summary>
    private QTLP qtlPlayer;
    private DSNP dsnPlayer;
    [DllImport("user32.dll")]
    private static extern int SendMessage(int hwnd, int msg, int wParam, int lParam);//SendMessageの宣言
    /// <summary>
    /// Set only in the constructor. True selects dsnPlayer and false selects qtlPlayer for the
    /// whole life of the object.
    /// </summary>
    private bool dllExist = false;
    /// <summary>
    /// File name looked up in the application's startup folder. Only its presence decides the
    /// engine; the file is not loaded here.
    /// </summary>
    private string dllname = "DirectShowLib-2005.dll";

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="control">描画するコントロール/フォーム</param>
    public DSP(Control control)
    {
        this.BackColor = Color.Black;

        playerPanel = new Panel();
        this.Controls.Add(playerPanel);
        playerPanel.Dock = DockStyle.Fill;

        // Tests only whether the file exists, not whether it can be loaded. A present but unusable
        // file still selects the DSNP engine.
        dllExist = System.IO.File.Exists(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, dllname));
        if (dllExist)
        {
            dsnPlayer = new DSNP(playerPanel);
            // Each relay handler raises the same event again from this form, so subscribers see
            // one sender whichever engine is running.
            dsnPlayer.MediaChanged += new System.EventHandler(PlayerMediaChanged);
            dsnPlayer.StatusChanged += new System.EventHandler(PlayerStatusChanged);
            dsnPlayer.MediaErrorOccured += new System.EventHandler(PlayerMediaErrorOccured);
            dsnPlayer.MouseDoubleClicked += new System.EventHandler(PlayerMouseDoubleClicked);
        }
        else
        {
            qtlPlayer = new QTLP(playerPanel);
            qtlPlayer.MediaChanged += new System.EventHandler(PlayerMediaChanged);
            qtlPlayer.StatusChanged += new System.EventHandler(PlayerStatusChanged);
            qtlPlayer.MediaErrorOccured += new System.EventHandler(PlayerMediaErrorOccured);
            qtlPlayer.MouseDoubleClicked += new System.EventHandler(PlayerMouseDoubleClicked);
        }

        // TopLevel must be false before the form is added to control, because WinForms refuses to
        // add a top-level form as a child control.
        this.TopLevel = false;
        this.FormBorderStyle = FormBorderStyle.None;
        control.Controls.Add(this);
        // Size here is the property declared below, which hides Form.Size. This line therefore
        // sizes the inner player rather than this form; Dock then makes this form fill control.
        this.Size = control.Size;
        this.Dock = DockStyle.Fill;

		
		this.Show();
    }

    /// <summary>
    /// Raised only by the Player* relay methods, always with this DSP as the sender rather than the
    /// inner engine.
    /// </summary>
    public event System.EventHandler MediaChanged;
    public event System.EventHandler StatusChanged;
    public event System.EventHandler MouseDoubleClicked;
    public event System.EventHandler MediaErrorOccured;

    /// <summary>
    /// サイズ変更
    /// </summary>
    public Size Size
    {
        // Declared with the same name as Form.Size, so any access through a DSP reference reads
        // and writes the inner player's size, not this form's.
        get
        {
            if (!dllExist)
                return qtlPlayer.Size;
            else
                return dsnPlayer.Size;
        }
        set
        {
            if (dllExist)
                dsnPlayer.Size = value;
            else
                qtlPlayer.Size = value;
        }
    }

    /// <summary>
    /// 位置
    /// </summary>
    public Point Location
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.Location;
            else
                return dsnPlayer.Location;
        }
        set
        {
            if (dllExist)
                dsnPlayer.Location = value;
            else
                qtlPlayer.Location = value;
        }
    }

    /// <summary>
    /// Length in seconds of the loaded first clip; both engines return 0.0 when nothing is loaded.
    /// </summary>
    public double MediaLength
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.MediaLength;
            else
                return dsnPlayer.MediaLength;
        }
    }
    /// <summary>
    /// Seconds from the start. Both engines clamp a write to the range from 0 up to the length
    /// minus 0.05 s.
    /// </summary>
    public double PlayPosition
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.PlayPosition;
            else
                return dsnPlayer.PlayPosition;
        }
        set
        {
            if (dllExist)
                dsnPlayer.PlayPosition = value;
            else
                qtlPlayer.PlayPosition = value;
        }
    }
    /// <summary>
    /// Requested speed multiplier. The engines keep the requested value even when the graph falls
    /// back to 1.0, and emulate the difference by seeking.
    /// </summary>
    public double Rate
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.Rate;
            else
                return dsnPlayer.Rate;
        }
        set
        {
            if (dllExist)
                dsnPlayer.Rate = value;
            else
                qtlPlayer.Rate = value;
        }
    }
    public double Volume
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.Volume;
            else
                return dsnPlayer.Volume;
        }
        set
        {
            if (dllExist)
                dsnPlayer.Volume = value;
            else
                qtlPlayer.Volume = value;
        }
    }

    /// <summary>
    /// Returns the engine's own list object, not a copy, so editing the returned list changes what
    /// the engine plays next.
    /// </summary>
    public List<string> PlayList
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.PlayList;
            else
                return dsnPlayer.PlayList;
        }
        set
        {
            if (dllExist)
                dsnPlayer.PlayList = value;
            else
                qtlPlayer.PlayList = value;
        }
    }
    public int CurrentIndex
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.CurrentIndex;
            else
                return dsnPlayer.CurrentIndex;
        }
    }
    public int Count
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.Count;
            else
                return dsnPlayer.Count;
        }
    }

    /// <summary>
    /// Centre of the zoomed view as a fraction of the native frame width, where 0.5 is the middle.
    /// It takes effect the next time the engine recomputes its draw position.
    /// </summary>
    public double CenterRateX
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.CenterRateX;
            else
                return dsnPlayer.CenterRateX;
        }
        set
        {
            if (dllExist)
                dsnPlayer.CenterRateX = value;
            else
                qtlPlayer.CenterRateX = value;
        }
    }
    public double CenterRateY
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.CenterRateY;
            else
                return dsnPlayer.CenterRateY;
        }
        set
        {
            if (dllExist)
                dsnPlayer.CenterRateY = value;
            else
                qtlPlayer.CenterRateY = value;
        }
    }
    /// <summary>
    /// Digital zoom factor. The engines divide the source width and height by it, so 2 shows the
    /// central half in each direction.
    /// </summary>
    public int Multi
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.Multi;
            else
                return dsnPlayer.Multi;
        }
        set
        {
            if (dllExist)
                dsnPlayer.Multi = value;
            else
                qtlPlayer.Multi = value;
        }
    }

    public string FilePath
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.FilePath;
            else
                return dsnPlayer.FilePath;
        }
    }

    /// <summary>
    /// Casts between enums that share numbering (0 stopped, 1 paused, 2 playing, 3 unloaded), so
    /// the three PLAYSTATE enums must keep identical values.
    /// </summary>
    public PLAYSTATE PlayState
    {
        get
        {
            if (!dllExist)
                return (PLAYSTATE)qtlPlayer.PlayState;
            else
                return (PLAYSTATE)dsnPlayer.PlayState;
        }
    }

    /// <summary>
    /// フォーカスあり
    /// </summary>
    public bool IsFocused
    {
        // True if either the inner engine form or this host form has focus.
        get
        {
            if (!dllExist)
                return qtlPlayer.Focused || this.Focused;
            else
                return dsnPlayer.Focused || this.Focused;
        }
    }

    public bool FullScreen
    {
        get
        {
            if (!dllExist)
                return qtlPlayer.FullScreen;
            else
                return dsnPlayer.FullScreen;
        }
        // A request to enter fullscreen is ignored while stopped or unloaded; a request to leave
        // is always passed on. Entering opens a modal window inside the engine, so this setter
        // returns only when fullscreen ends.
        set
        {
            if (value)
                if (this.PlayState == DSP.PLAYSTATE.STOPPED ||
                    this.PlayState == DSP.PLAYSTATE.UNLOAD)
                    return;
            if (dllExist)
                dsnPlayer.FullScreen = value;
            else
                qtlPlayer.FullScreen = value;
        }
    }

    public void SetDrawPosition()
    {
        if (!dllExist)
            qtlPlayer.SetDrawPosition();
        else
            dsnPlayer.SetDrawPosition();
    }

    /// <summary>
    /// Still capture is implemented only in the DSNP engine; with QTLP this returns null.
    /// </summary>
    public System.Drawing.Image GetPicture()
    {
        if (dllExist)
            return dsnPlayer.GetPicture();
        else
            return null;
    }
    /// <summary>
    /// Captures the second camera's view. QTLP has no second stream, so it gets null.
    /// </summary>
    public Image GetPicture2()
    {
        if (dllExist)
            return dsnPlayer.GetPicture2();
        else
            return null;
    }

    /// <summary>
    /// ビデオサイズを取得
    /// </summary>
    /// <returns>Size</returns>
    public Size VideoSize()
    {
        // The two engines name this method differently; both return Size.Empty while no video is
        // stopped-free and ready, that is while stopped or unloaded.
        if (dllExist)
            return dsnPlayer.GetVideoSize();
        else
            return qtlPlayer.VideoSize();
    }

    /// <summary>
    /// 再生と一時停止を切り替える。
    /// </summary>
    public void Play()
    {
        // Hands off to the engine's toggle. It starts the first entry when nothing is loaded,
        // restarts when stopped, resumes when paused, and does nothing while playing.
        if (!dllExist)
            qtlPlayer.Play();
        else
            dsnPlayer.Play();
    }

    // 一時停止
    public void Pause()
    {
        if (!dllExist)
            qtlPlayer.Pause();
        else
            dsnPlayer.Pause();
    }

    /// <summary>
    /// index番目のアイテムを再生する
    /// </summary>
    /// <param name="index">ファイルのインデックス</param>
    /// <param name="pos">位置（単位：秒）</param>
    public void Play(int index, double pos = 0)
    {
        if (!dllExist)
            qtlPlayer.Play(index, pos);
        else
            dsnPlayer.Play(index, pos);
    }

    // 停止
    public void Stop()
    {
        if (!dllExist)
            qtlPlayer.Stop();
        else
            dsnPlayer.Stop();
    }

    // コマ送り
    public void Fwd()
    {
        if (!dllExist)
            qtlPlayer.Fwd();
        else
            dsnPlayer.Fwd();
    }
    // コマ戻し
    public void Bwd()
    {
        if (!dllExist)
            qtlPlayer.Bwd();
        else
            dsnPlayer.Bwd();
    }

    // 1つ進む
    public void Next()
    {
        if (!dllExist)
            qtlPlayer.Next();
        else
            dsnPlayer.Next();
    }

    // 1つ戻る
    public void Prev()
    {
        if (!dllExist)
            qtlPlayer.Prev();
        else
            dsnPlayer.Prev();
    }

    /// <summary>
    /// プレイリストに追加する
    /// </summary>
    /// <param name="filePath">追加したいファイルのフルパス</param>
    /// <param name="clear">リストをクリアしてから追加するか</param>
    public void AddPlaylist(string filePath, bool clear = false)
    {
        if (!dllExist)
            qtlPlayer.AddPlaylist(filePath, clear);
        else
            dsnPlayer.AddPlaylist(filePath, clear);
    }
    /// <summary>
    /// The two lists pair one path per index for each camera. QTLP has no second stream, so it
    /// receives only the first list and filePaths2nd is dropped.
    /// </summary>
    public void AddPlaylist(List<string> filePaths, List<string> filePaths2nd, bool clear = false)
    {
        if (dllExist)
            dsnPlayer.AddPlaylist(filePaths, filePaths2nd, clear);
        else
            qtlPlayer.AddPlaylist(filePaths, clear);
    }

    /// <summary>
    /// プレイリストをクリアする
    /// </summary>
    public void ClearPlayList()
    {
        if (!dllExist)
            qtlPlayer.ClearPlayList();
        else
            dsnPlayer.ClearPlayList();
    }

    /// <summary>
    /// プレイヤーのメッセージWndProc
    /// </summary>
    /// <param name="m"></param>
    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
        // The double-click is swallowed and sent again to the parent window. wParam and lParam are
        // both 9999 rather than real mouse coordinates, so the parent must not read a position
        // from this message.
        if (m.Msg == (int)WM.WM_LBUTTONDBLCLK)//0x0203=WM_LBUTTONDBLCLK(ダブルクリック)
        {
            SendMessage((int)this.Parent.Handle, (int)WM.WM_LBUTTONDBLCLK, 9999, 9999); // 親にメッセージ伝達
            return;
        }
        base.WndProc(ref m);
    }

    /// <summary>
    /// Fits playerPanel to the largest 16:9 box inside the client area and centres it. Example: a
    /// 1000x700 client gives width min(1000, 700*16/9 = 1244) = 1000 and height min(700, 1000*9/16
    /// = 562) = 562, so the panel is placed at (0, 69).
    /// </summary>
    private void VideoPlayer_SizeChanged(object sender, System.EventArgs e)
    {
        int width = this.ClientSize.Width;
        int height = this.ClientSize.Height;

        int panelWidth = Math.Min(this.ClientSize.Width, this.ClientSize.Height * 16 / 9);
        int panelHight = Math.Min(this.ClientSize.Height, this.ClientSize.Width * 9 / 16);

        this.playerPanel.Size = new System.Drawing.Size(panelWidth, panelHight);

        // プレイヤーの表示位置はクライアントの中央
        this.playerPanel.Location = new Point((this.ClientSize.Width - this.playerPanel.Width) / 2, (this.ClientSize.Height - this.playerPanel.Height) / 2);

        this.SetDrawPosition();
    }

    /// <summary>
    /// Each relay checks for subscribers first, because invoking a null event delegate throws.
    /// </summary>
    private void PlayerMediaChanged(Object sender, System.EventArgs e)
    {
        if (this.MediaChanged != null)
            MediaChanged(this, e);
    }
    private void PlayerStatusChanged(Object sender, System.EventArgs e)
    {
        if (this.StatusChanged != null)
            StatusChanged(this, e);
    }
    private void PlayerMouseDoubleClicked(Object sender, System.EventArgs e)
    {
        if (this.MouseDoubleClicked != null)
            MouseDoubleClicked(this, e);
    }
    private void PlayerMediaErrorOccured(Object sender, System.EventArgs e)
    {
        if (this.MediaErrorOccured != null)
            MediaErrorOccured(this, e);
    }

    /// <summary>
    /// プレイヤーの種類
    /// </summary>
    public enum PLAYER_MODE : int
    {
        WMP = 0,
        DSP = 1
    }

    /// <summary>
    /// 映像の再生状態
    /// </summary>
    public enum PLAYSTATE : int
    {
        /// <summary>
        /// Numbering matches the engines' own PLAYSTATE enums, which the PlayState property casts
        /// from.
        /// </summary>
        STOPPED = 0,
        PAUSED = 1,
        PLAYING = 2,
        UNLOAD = 3
    }

    /// <summary>
    /// ウィンドウメッセージ
    /// </summary>
    public enum WM : uint
    {
        WM_KEYDOWN = 0x0100,
        WM_LBUTTONDOWN = 0x0201,
        WM_LBUTTONUP = 0x0202,
        WM_LBUTTONDBLCLK = 0x0203,
        WM_APP = 0x8000,
        /// <summary>
        /// Application messages start at WM_APP (0x8000). WM_GRAPHNOTIFY is +1 and WM_MEDIASTOP is
        /// +2; WM_MEDIACHANGE and WM_STATUSCHANGE take +3 and +4 by implicit numbering.
        /// </summary>
        WM_GRAPHNOTIFY = WM_APP + 1,
        WM_MEDIASTOP = WM_APP + 2, WM_MEDIACHANGE,
        WM_STATUSCHANGE,
    }
}
#endregion
