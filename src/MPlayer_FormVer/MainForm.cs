using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using WMPLib;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.File_Classes;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.UserControlEx;
using Ionic.Zip;
using System.Drawing.Imaging;
using XmlParser;

namespace MPlayer_FormVer
{
    /// <summary>
    /// JavaScriptからのアクセスを受ける用
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public partial class MainForm : Form, IMessageFilter
    {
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
        private PictureBox lineOnChart;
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

        private VideoPlayer player;

        private PlayListWindow playlistWindow;
        private VolumeCtrl vCtrl;
        private MapWindow mapWindow;
        private ZoomWindow zWindow;
        private PictureWindow picWindow;
        // 画面モードの列挙型。これに則って画面を表示する
        private ScreenState screenState = ScreenState.Normal;
        // 動画の再生時間。1秒未満の場合は0
        private double mediaLength;
        // 起動中にDrivesDetectを行ったフォルダ
        private string baseFolder;
        // 初期化時のMedia_Player_Encの高さ
        private Size initMPSize;
        // 計算用
        private Bitmap speedNeedleBmp;

        private bool isFileUtc = false;
        private bool? dst = null;

        private bool isLoadWaiting = false;
        private bool LoadWaitingActivate = false;

        private bool isLoadWaitingMsg = false;

        private string LoadWaitingMsg = string.Empty;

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


        [StructLayout(LayoutKind.Sequential)]
        struct SHChangeNotifyEntry
        {
            public IntPtr pIdl;
            [MarshalAs(UnmanagedType.Bool)]
            public bool Recursively;
        }

        [Flags]
        private enum SHCNF
        {
            IDLIST = 0x0000,
            PATHA = 0x0001,
            PRINTERA = 0x0002,
            DWORD = 0x0003,
            PATHW = 0x0005,
            PRINTERW = 0x0006,
            TYPE = 0x00FF,
            FLUSH = 0x1000,
            FLUSHNOWAIT = 0x2000,
            NOTIFYRECURSIVE = 0x10000
        }

        [Flags]
        private enum SHCNE
        {
            RENAMEITEM = 0x00000001,
            CREATE = 0x00000002,
            DELETE = 0x00000004,
            MKDIR = 0x00000008,
            RMDIR = 0x00000010,
            MEDIAINSERTED = 0x00000020,
            MEDIAREMOVED = 0x00000040,
            DRIVEREMOVED = 0x00000080,
            DRIVEADD = 0x00000100,
            NETSHARE = 0x00000200,
            NETUNSHARE = 0x00000400,
            ATTRIBUTES = 0x00000800,
            UPDATEDIR = 0x00001000,
            UPDATEITEM = 0x00002000,
            SERVERDISCONNECT = 0x00004000,
            UPDATEIMAGE = 0x00008000,
            DRIVEADDGUI = 0x00010000,
            RENAMEFOLDER = 0x00020000,
            FREESPACE = 0x00040000,
            ASSOCCHANGED = 0x08000000,
            DISKEVENTS = 0x0002381F,
            GLOBALEVENTS = 0x0C0581E0,
            ALLEVENTS = 0x7FFFFFFF,
            INTERRUPT = unchecked((int)0x80000000)
        }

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
            Panel panelChart = this.panelChart;
            int top = 0;
            picboxScope.Top = top;
            panelSpeedMeter.Top = top;
            panelChart.Top = top;
            initMPSize = this.panel_MediaPlayer.Size;
            // PlayListWindowを追加
            this.panelTitlelist.Controls.Add(this.playlistWindow);

            // PlayListの位置を指定
            this.playlistWindow.Location = new Point(0, 0);

            this.playlistWindow.Size = this.panelTitlelist.Size;
            this.playlistWindow.Dock = DockStyle.Fill;
            int width = this.playlistWindow.FileList.Columns[0].Width = this.playlistWindow.EventList.Columns[0].Width = this.playlistWindow.PictureList.Columns[0].Width =
				this.playlistWindow.FileList.Width - this.playlistWindow.FileList.Columns[1].Width - new VScrollBar().Width - 2;

            this.panel_LeftRegion.Resize += new EventHandler(Panel_LeftRegion_Resize);
        }

        // フォーム表示時の処理
        private void MainForm_Shown(object sender, System.EventArgs e)
        {
            DrawSpeedMeter(0);

            ChartData[] dummy = new ChartData[1] { new ChartData() };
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
            DeleteExtraThumbs();
            // 設定ファイルの保存
            XmlParser.XmlParser xmlParser = new XmlParser.XmlParser();
            xmlParser.WriteXml(this.Settings);
            // ウィンドウを閉じる
            foreach (Form f in OwnedForms)
            {
                RemoveOwnedForm(f);
                f.Dispose();
            }
            Application.Exit();
        }

        private void DeleteExtraThumbs()
        {
            string thumbsdir = System.IO.Path.Combine(this.AppFilesPath, "thumbs");

            if (!System.IO.Directory.Exists(thumbsdir))
            {
                return;
            }

            DirectoryInfo d = new DirectoryInfo(thumbsdir);
            List<FileInfo> thumpInfo = d.GetFiles("*.jpg").ToList();

            if (thumpInfo.Count > Settings.MaxThumbCache)
            {
                // Objectを並び変える
                thumpInfo.Sort(delegate(FileInfo a, FileInfo b)
                {
                    return a.CreationTime.CompareTo(b.CreationTime);
                });

                // 削除
                while ((thumpInfo.Count()) > Settings.MaxThumbCache)
                {
                    string rmpath = thumpInfo.First().FullName;
                    try
                    {
                        thumpInfo.Remove(thumpInfo.First());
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
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop)
                                    ? DragDropEffects.Copy
                                    : DragDropEffects.None;
        }

        private void Panel_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (files.Count() == 0)
            {
                return;
            }
            if (!Directory.Exists(files[0]))
            {
                return;
            }

            if (Path.GetFileName(files[0]) == "DCIM"
                )
            {
                // フォルダ=DCIMの場合は親フォルダ以下を検索する
                files[0] = Path.GetDirectoryName(files[0]);
            }

            RefreshPlayList(files[0]);
        }

        private void MainForm_Move_or_Resize(object sender, EventArgs e)
        {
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

        private void MediaErrorOccured(object sender, EventArgs e)
        {
        }

        //----------------------------------------------------------------------
        // MainForm_Activated()
        // アクティベート時の処理
        //----------------------------------------------------------------------
        private void MainForm_Activated(object sender, EventArgs e)
        {
            if (isLoadWaiting)
            {
                LoadWaitingActivate = true;
            }
        }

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
