/*
 * Shows the camera's videos, event clips and pictures in three virtual-mode grids on a custom tab
 * control, builds their thumbnails in the background, and starts playback or image display when a
 * row is clicked. LoadFiles, LoadEvents and LoadPictures fill parallel-list containers (FileDatas,
 * EventDatas) with a cloned placeholder per row, and each grid's CellValueNeeded handler reads
 * text and thumbnail from those lists by row index. Thumbnails are built in a chain: the file
 * worker's completion starts the event worker, whose completion starts the picture worker, and
 * each replaces placeholders under a lock. The shared Decrypt object carries the encryption state
 * of the last checked file from ChkEncrypted to the following isEncrypted calls.
 * CancelAndWaitBgWorker stops the workers and any external thumbnail processes before the lists
 * are reloaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.DataProcessing;

namespace MPlayer_FormVer.ChildForms
{
    public partial class PlayListWindow : UserControl
    {
        //===========================================================================
        #region << Constant Definision >>

        private const int FILE_NAME_SEPARATE_INDEX = 17;

        #endregion
        //===========================================================================
        #region << Field Definision >>

        private VideoPlayer mediaPlayer;

        /// <summary>
        /// Supplies the GUI helpers used for tab captions, grid styling, line width and hover
        /// effects, and gives the position and height used when the control loads.
        /// </summary>
        private MainForm mainForm;

        /// <summary>
        /// Shared by the worker threads and the UI thread; ChkEncrypted stores a state that the
        /// next isEncrypted(false) call reads, so those two calls belong together for each file.
        /// </summary>
        private Decrypt decrypt;

        /// <summary>
        /// Blank thumbnail painted in the grid's normal colour; it is only ever cloned into the
        /// lists and return values, so disposing a list image never disposes this one.
        /// </summary>
        private Image nullImg;

        /// <summary>
        /// Decryption buffer for video thumbnails, shared by the file and event workers, which run
        /// one after the other in the completion chain.
        /// </summary>
        private VideoFileBuffer fileVideobuff = new VideoFileBuffer();
        /// <summary>
        /// Separate buffer for decrypted picture bytes, used only by the picture worker.
        /// </summary>
        private VideoFileBuffer picVideobuff = new VideoFileBuffer();

        /// <summary>
        /// Size of the placeholder bitmap and of the picture thumbnails drawn by the picture
        /// worker.
        /// </summary>
        private Size thumSize = new Size(ConstC.THUMB_WIDTH, ConstC.THUMB_HEIGHT);
        /// <summary>
        /// Every video from LoadFiles in dictionary order; PlayFile and PlayEvents translate their
        /// grid rows into indexes of this list before calling mediaPlayer.Play.
        /// </summary>
        private FileDatas playlist = new FileDatas();
        /// <summary>
        /// Only the videos whose DCFInfo has no event name; backs dGridFile row for row.
        /// </summary>
        private FileDatas files = new FileDatas();
        /// <summary>
        /// Backs dGridEvent row for row; each entry pairs an EventData with its thumbnail.
        /// </summary>
        private EventDatas events = new EventDatas();
        /// <summary>
        /// Backs dGridPicture row for row.
        /// </summary>
        private FileDatas pictures = new FileDatas();
        /// <summary>
        /// Second-file paths of the same pictures, filled in the same order so index i refers to
        /// the same entry as in pictures.
        /// </summary>
        private FileDatas pictures2 = new FileDatas();



        /// <summary>
        /// 動画ファイルリスト
        /// </summary>
        private Dictionary<string, DCFInfo> videoLists = new Dictionary<string, DCFInfo>();

        //ファイルサムネ作成プロセス
        private List<Process> waitingProcess = new List<Process>();

        /// <summary>
        /// The three workers form a chain: the file worker's completion starts the event worker,
        /// and the event worker's completion starts the picture worker.
        /// </summary>
        private BackgroundWorker bgWorkerFile;
        private BackgroundWorker bgWorkerEvent;
        private BackgroundWorker bgWorkerPicture;

        /// <summary>
        /// Holds "file" or "event" after a right-click and decides which path list tamperedCheck
        /// reads with rowIndex.
        /// </summary>
        private string selectedList;//動画再生前にリストを再生するために

        /// <summary>
        /// Row under the last right-click, used as an index into the list chosen by selectedList.
        /// </summary>
        private int rowIndex;//改ざんチェックで当たり判定をするため

        //サムネdecrypt用に使う
        private string decryptDir = Path.Combine(MainForm.Instance.AppFilesPath, "decrypts");

        #endregion
        //===========================================================================
        #region << Constructor >>

        public PlayListWindow(VideoPlayer mediaPlayer_, MainForm mainForm_)
        {
            // The designer controls must exist before their fonts and column widths below are
            // changed.
            InitializeComponent();
            // Each page font is rebuilt at its size times FontMulti, because a Font cannot be
            // changed in place; for example 10.5 pt with a multiplier of 1.2 becomes 12.6 pt.
            List<Control> controls = new List<Control>() { tabPageFiles, tabPageEvents, tabPagePicture };
            foreach (Control c in controls)
            {
                c.Font = new Font(c.Font.Name, c.Font.Size * MainForm.Instance.FontMulti );
            }
            List<DataGridViewCellStyle> styles = new List<DataGridViewCellStyle>()
            {
               dGridFile.DefaultCellStyle,
               dGridEvent.DefaultCellStyle,
               dGridPicture.DefaultCellStyle
            };
            // The grids draw cell text with their cell style fonts, so these are scaled separately
            // from the page fonts.
            foreach(var style in styles)
            {
                style.Font = new Font(style.Font.Name, style.Font.Size * MainForm.Instance.FontMulti);
            }


            mediaPlayer = mediaPlayer_;
            mainForm = mainForm_;

            Text = Properties.Resources.STRING_TITLE_LISTWINDOW;

            // The placeholder is thumSize large and filled with the grid's normal colour so that a
            // row without a thumbnail blends into the grid.
            nullImg = new Bitmap(thumSize.Width, thumSize.Height);
            using (Graphics g = Graphics.FromImage(nullImg))
            {
                g.FillRectangle(new SolidBrush(mainForm.GUI.DataGridView.NormalColor),
                    0, 0, nullImg.Width, nullImg.Height);
            }

            // The three captions are given in page order: files, events, pictures.
            mainForm.GUI.Tab.SetTab(tabPlaylist,
                new List<string>()
                {
                    Properties.Resources.STRING_FILES,
                    Properties.Resources.STRING_IMPACT_MANUAL,
                    Properties.Resources.STRING_PICTURE
                });

            // datagridview
            mainForm.GUI.DataGridView.SetDGV(dGridFile);
            mainForm.GUI.DataGridView.SetDGV(dGridEvent);
            mainForm.GUI.DataGridView.SetDGV(dGridPicture);

            // column width
            Thumb.Width = EventThumb.Width = pictureThumb.Width
                = (int)((double)dGridFile.RowTemplate.Height / 9 * 16);
            // Thumbnail columns were sized 16:9 to the row height (a 21 px row gives
            // (int)(21/9.0*16) = 37 px); the text column takes what remains of LineWidth after
            // that column, a default vertical scroll bar width and LineMargin, so a row fits
            // without horizontal scrolling.
            InfoText.Width = EventInfoText.Width = pictureInfoText.Width
                = mainForm.GUI.DataGridView.LineWidth
                - Thumb.Width
                - new VScrollBar().Width
                - mainForm.GUI.DataGridView.LineMargin;

            // thumbnail directory
            ThumbSearchPath = Path.Combine(MainForm.Instance.AppFilesPath, ConstC.PATH_THUMBS);

            // remove picture tab page
            TabControl.Controls.Remove(tabPagePicture);

            // data load
            files.ClearItems();
            // All lists and row counts start empty, so the virtual grids ask for no cells until a
            // Load method fills them.
            events.ClearItems();
            pictures.ClearItems();
            pictures2.ClearItems();
            dGridFile.RowCount = 0;
            dGridEvent.RowCount = 0;
            dGridPicture.RowCount = 0;

            // logic initialize
            decrypt = new Decrypt();

            // background worker    
            bgWorkerFile = new BackgroundWorker();
            // Cancellation must be enabled because CancelAndWaitBgWorker and CancelThumbs call
            // CancelAsync, which throws on a worker that does not support it.
            bgWorkerFile.WorkerSupportsCancellation = true;
            bgWorkerFile.DoWork += BGFileDoWork;
            bgWorkerFile.RunWorkerCompleted += BGFileWorkCompleted;

            bgWorkerEvent = new BackgroundWorker();
            bgWorkerEvent.DoWork += BGEventDoWork;
            bgWorkerEvent.RunWorkerCompleted += BGWorkerEventCompleted;
            bgWorkerEvent.WorkerSupportsCancellation = true;

            bgWorkerPicture = new BackgroundWorker();
            bgWorkerPicture.DoWork += BGPictureDoWork;
            bgWorkerPicture.RunWorkerCompleted += BGWorkerPictureCompleted;
            bgWorkerPicture.WorkerSupportsCancellation = true;
        }

        #endregion
        //===========================================================================
        #region << Property Definision >>


        /// <summary>
        /// Get/Set the video files in MainForm.
        /// </summary>
        public DataGridView FileList
        {
            // Returns the live grid used by the selection helpers and GetCurrentIndex.
            get
            {
                return dGridFile;
            }
            set
            {
                dGridFile = value;
            }
        }
        /// <summary>
        /// Get/Set the video files in MainForm.
        /// </summary>
        public DataGridView EventList
        {
            get
            {
                return dGridEvent;
            }
            set
            {
                dGridEvent = value;
            }
        }
        /// <summary>
        /// Get/Set the video files in MainForm.
        /// </summary>
        public DataGridView PictureList
        {
            get
            {
                return dGridPicture;
            }
            set
            {
                dGridPicture = value;
            }
        }
        /// <summary>
        /// Get/Set the video ListTabControl in MainForm.
        /// </summary>
        public OriginalTabControl TabControl
        {
            get
            {
                return tabPlaylist;
            }
            set
            {
                tabPlaylist = value;
            }
        }

        /// <summary>
        /// Get/Set the File paths list in PlayListPanel
        /// </summary>
        public List<string> FilePaths
        {
            // Returns the live Paths list of files, so an IndexOf result is directly a dGridFile
            // row index.
            get
            {
                return files.Paths;
            }
            // Replaces only Paths; Parents, Names, Dates and Thumbs are left as they are.
            set
            {
                files.Paths = value;
            }
        }

        /// <summary>
        /// Get the Event paths list in PlayListPanel
        /// </summary>
        public List<string> EventPaths
        {
            get
            {
                // Built fresh from events on each call, so its indexes match dGridEvent rows, but
                // changing the returned list does not change events.
                return events.Event.Select(d => d.Path).ToList();
            }
        }
        /// <summary>
        /// Get/Set the File paths list in PlayListPanel
        /// </summary>
        public List<string> PicturePaths
        {
            get
            {
                // Returns the live Paths list of pictures, matching dGridPicture rows.
                return pictures.Paths;
            }
            set
            {
                pictures.Paths = value;
            }
        }

        /// <summary>
        /// Get/Set the File paths list in PlayListPanel
        /// </summary>
        public List<string> PicturePaths2
        {
            get
            {
                // Returns the second-file paths, index-aligned with PicturePaths.
                return pictures2.Paths;
            }
            set
            {
                pictures2.Paths = value;
            }
        }
        /// <summary>
        /// サムネ検索ｂパス
        /// </summary>
        public string ThumbSearchPath
        {get;set;}

        #endregion
        //===========================================================================
        #region << Helper Functions >>

        /// <summary>
        /// 2chファイルからサムネ名へ変換
        /// </summary>
        public static string CreateThumbFileName(string fileName_)
        {
            // Builds the name from the parent folder's name, the file name without extension, the
            // size, the last write time and a hex sample of the file's bytes, so a file that
            // changes in size, time or sampled content gets a different name.
            String retFileName;
            String parent = Path.GetFileName(Path.GetDirectoryName(fileName_));
            String child = Path.GetFileNameWithoutExtension(fileName_);
            try
            {
                FileInfo fi = new FileInfo(fileName_);
                // D10 pads the length to ten digits, e.g. 12345 becomes 0000012345.
                string fileSize = string.Format("{0:D10}", fi.Length);
                string timeString = fi.LastWriteTime.ToString("yyyyMMddHHmmss");
                // Kept as the sample part when the file is empty and no bytes are read.
                string hashString = "FFFFFFFFFFFFFFFFFFFF";
                if (fi.Length > 0)
                {
                    int sampleNum = 5;    //サンプリングするデータ数
                    int sampleSize = 2;    //サンプリングするバイト数
                    // The gap between samples is a fifth of the length; for a 1000-byte file the
                    // gap is 200 and the loop reads 2 bytes at offsets 0, 202, 404, 606 and 808,
                    // because each read advances 2 bytes before the 200-byte seek.
                    long interval = fi.Length / sampleNum;  //全体の何%か
                    byte[] samples = new byte[sampleNum * sampleSize];
                    using (FileStream fs = File.OpenRead(fileName_))
                    {
                        for (int i = 0; i < sampleNum; i++)
                        {
                            fs.Read(samples, i * sampleSize, sampleSize);
                            fs.Seek(interval, SeekOrigin.Current);
                        }
                        // Ten sampled bytes become 20 hex digits once BitConverter's dashes are
                        // removed.
                        hashString = BitConverter.ToString(samples, 0, samples.Length).Replace("-", string.Empty);
                    }
                }
                retFileName = parent + child + fileSize + timeString + hashString + ".jpg";
            }
            catch
            {
                // Any failure, such as a file that cannot be opened, yields this one fixed name,
                // so all failing files share it.
                retFileName = "NORMAL000000000000000000000020000101000000FFFFFFFFFFFFFFFFFFFF" + ".jpg";
            }
            return retFileName;
        }

        #endregion
        //===========================================================================
        #region << Public Method Definision >>

        /// <summary>
        /// Stop thumbnail making
        /// </summary>
        public void StopThumb()
        {
            // Unlike CancelThumbs, this waits for the workers and ends any external thumbnail
            // processes.
            CancelAndWaitBgWorker();
        }

        /// <summary>
        /// Load Files in File Folder of Camera
        /// </summary>
        public void LoadFiles(Dictionary<string, DCFInfo> dic)
        {
            // Kept for tamperedCheck, which looks entries up by the path shown in a row.
            videoLists = dic;
            // The workers read files and events while they run, so they must stop before those
            // lists are cleared; RunWorkerAsync in GetFileThumbs would also throw on a worker that
            // is still busy.
            StopThumb();
            // Zeroing RowCount first stops the virtual grid from asking for rows while the lists
            // are being cleared and their images disposed.
            dGridFile.RowCount = 0;
            dGridFile.Refresh();
            playlist.ClearItems();
            files.ClearItems();
            decrypt.resetLoginCancel();
            // A null dictionary leaves both lists empty and starts no thumbnail work.
            if (dic == null)
            {
                return;
            }
            foreach (var pair in dic)
            {
                // Every video goes into playlist, but only those without an event name go into
                // files; for example three videos, one of them named for an event, give playlist 3
                // entries and files 2.
                playlist.AddItem(pair.Value.FilePath, pair.Value.FileDate, nullImg);
                if (string.IsNullOrEmpty(pair.Value.GetEventName()))
                {
                    files.AddItem(pair.Value.FilePath, pair.Value.FileDate, nullImg);
                }
            }
            // RowCount must equal files.Count because DataGrid_CellValueNeeded indexes the files
            // lists by row.
            dGridFile.RowCount = files.Count;//先にサムネつくっちゃうと出てこないからこっち
            GetFileThumbs();
        }

        /// <summary>
        /// Fills events with a cloned placeholder per entry; it starts no thumbnail work itself,
        /// since event thumbnails come from the file worker's completion.
        /// </summary>
        public void LoadEvents(List<EventData> events_)
        {
            dGridEvent.RowCount = 0;
            dGridEvent.Refresh();
            events.ClearItems();
            foreach (var ev in events_)
            {
                events.AddItem(ev, nullImg);
            }
            // Rows are exposed only after every list entry exists, so each cell request finds its
            // index.
            dGridEvent.RowCount = events.Count;
        }

        /// <summary>
        /// Fills pictures and pictures2 from the same dictionary in the same order, keeping index i
        /// of both lists on the same entry; thumbnails come from the picture worker.
        /// </summary>
        public void LoadPictures(Dictionary<string, DCFInfo> pics_)
        {
            dGridPicture.RowCount = 0;
            dGridPicture.Refresh();
            pictures.ClearItems();
            pictures2.ClearItems();
            foreach (var pair in pics_)
            {
                pictures.AddItem(pair.Value.FilePath, pair.Value.FileDate, nullImg);
            }
            foreach (var pair in pics_)
            {
                pictures2.AddItem(pair.Value.FilePath2nd, pair.Value.FileDate, nullImg);
            }
            dGridPicture.RowCount = pictures.Count;
        }

        /// <summary>
        /// Get File Thumbnails in Current File List
        /// </summary>
        public void GetFileThumbs()
        {
            // The thumbnail folder is created before the worker runs because the external process
            // writes into it.
            if (!Directory.Exists(ThumbSearchPath))
            {
                Directory.CreateDirectory(ThumbSearchPath);
            }
            //こっちはmoviedecryptDir
            if (!Directory.Exists(decryptDir))
            {
                Directory.CreateDirectory(decryptDir);
            }
            // This folder receives temporary decrypted copies of videos and is marked hidden and
            // system.
            DirectoryInfo di = new DirectoryInfo(decryptDir);
            di.Attributes |= FileAttributes.Hidden;
            di.Attributes |= FileAttributes.System;
            // Throws if the file worker is still busy, so callers stop it first, as LoadFiles does
            // through StopThumb.
            bgWorkerFile.RunWorkerAsync();
        }
        /// <summary>
        /// Get File Thumbnails in Current Event List
        /// </summary>
        public void GetEventThumbs()
        {
            // Started from the file worker's completion, so event thumbnails are built after file
            // thumbnails.
            if (!Directory.Exists(ThumbSearchPath))
            {
                Directory.CreateDirectory(ThumbSearchPath);
            }
            bgWorkerEvent.RunWorkerAsync();
        }

        /// <summary>
        /// Get File Thumbnails in Current Event List
        /// </summary>
        public void GetPictureThumbs()
        {
            // No folders are prepared here because picture thumbnails are kept in memory and not
            // written to disk.
            bgWorkerPicture.RunWorkerAsync();
        }

        /// <summary>
        /// Cancel All ThumbnailCreating Thead.
        /// </summary>
        public void CancelThumbs()
        {
            // Only requests cancellation; it neither waits for the workers nor ends the external
            // processes.
            bgWorkerFile.CancelAsync();
            bgWorkerEvent.CancelAsync();
            bgWorkerPicture.CancelAsync();
        }

        /// <summary>
        /// Selects which grid and list PlayItem and GetCurrentIndex work on.
        /// </summary>
        public enum PLAY_TARGET
        {
            FILE,
            EVENT,
            PICTURE,
        }

        /// <summary>
        /// Play the currently selected item.
        /// </summary>
        public void PlayItem(int selectedIndex, PLAY_TARGET playTarget)
        {
            // The current playback is stopped before any target is started.
            mediaPlayer.Stop();
            switch (playTarget)
            {
                case PLAY_TARGET.FILE:
                    PlayFile(selectedIndex);
                    break;
                case PLAY_TARGET.EVENT:
                    PlayEvents(selectedIndex);
                    break;
                case PLAY_TARGET.PICTURE:
                    PlayPictures(selectedIndex);
                    break;
                default:

                    break;
            }
        }

        /// <summary>
        /// Returns the selected row of the chosen grid, or -1 when nothing is selected; MultiSelect
        /// is off, so at most one row can be selected.
        /// </summary>
        public int GetCurrentIndex(PLAY_TARGET playTarget)
        {
            switch (playTarget)
            {
                case PLAY_TARGET.FILE:
                    return FileList.SelectedRows.Count == 0 ? -1 : FileList.SelectedRows[0].Index;
                case PLAY_TARGET.EVENT:
                    return EventList.SelectedRows.Count == 0 ? -1 : EventList.SelectedRows[0].Index;
                case PLAY_TARGET.PICTURE:
                    return PictureList.SelectedRows.Count == 0 ? -1 : PictureList.SelectedRows[0].Index;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Scroll position, if the items are out of view.
        /// </summary>
        public void ChangeVideoSelection(string selectFilePath_)
        {
            //--------------------------------------------------
            // ファイルは除外可能なので、ファイルすべてからのカレントインデックス検索を行わない
            // なぜなら、同一ファイルが複数のリストに登録されている可能性があり
            // リスト間で Index値 が同一の場合、正しい選択にならないため
            // また、FileList から改めてリストを作成する場合、リストからの除外属性を無視するので
            // そのリストの都度作成するアプローチも採れない。
            // FilePaths と EventPaths は項目としての独立性がないため
            // 両方に同じファイルが含まれていると、処理を通らないようにする必要あり
            //--------------------------------------------------
            int filesIndex = FilePaths.IndexOf(selectFilePath_);
            // Pictures take no part in video selection, so that grid's selection is cleared on
            // every call.
            PictureList.ClearSelection();
            int eventsIndex = EventPaths.IndexOf(selectFilePath_);
            // The file list is checked first, so a path in both lists selects the file row only;
            // with filesIndex 2 and eventsIndex 5, row 2 of FileList is selected.
            if (filesIndex >= 0)
            {
                EventList.ClearSelection();
                FileList.Rows[filesIndex].Selected = true;
                // Scrolls only when the row is off screen, so a visible selection does not move
                // the view.
                if (!FileList.Rows[filesIndex].Displayed)
                {
                    FileList.FirstDisplayedScrollingRowIndex = filesIndex;
                }
            }
            else if (eventsIndex >= 0)
            {
                FileList.ClearSelection();
                EventList.Rows[eventsIndex].Selected = true;
                if (!EventList.Rows[eventsIndex].Displayed)
                {
                    EventList.FirstDisplayedScrollingRowIndex = eventsIndex;
                }
            }
            else
            {
                // A path in neither list leaves both video grids without a selection.
                FileList.ClearSelection();
                EventList.ClearSelection();
            }
        }

        public void ChangeImageSelection(string selectFilePath_)
        {
            // Both video grids are cleared because a picture is now being shown.
            FileList.ClearSelection();
            EventList.ClearSelection();

            // Looks up pictures.Paths, whose indexes are dGridPicture rows; a path not found
            // clears the picture selection as well.
            int index = pictures.Paths.IndexOf(selectFilePath_);
            if (index == -1)
            {
                PictureList.ClearSelection();
                return;
            }

            PictureList.Rows[index].Selected = true;

            // Scrolls only when the selected picture row is off screen.
            if (!PictureList.Rows[index].Displayed)
            {
                PictureList.FirstDisplayedScrollingRowIndex = index;
            }
        }

        #endregion
        //===========================================================================
        #region << Private Method Definision >>

        private void PlayFile(int selectedIndex)
        {
            // selectedIndex is a dGridFile row here; it is turned into a playlist index before
            // playing.
            dGridFile.Rows[selectedIndex].Selected = true;
            if (!dGridFile.Rows[selectedIndex].Displayed)
            {
                dGridFile.FirstDisplayedScrollingRowIndex = selectedIndex;
            }
            string filePath = files.Paths[selectedIndex];
            selectedIndex = playlist.Paths.IndexOf(filePath);//ファイルリスト全体から、ここで選択されているファイルのインデックスを探す
            // -1 means the path is not in playlist, and nothing is played.
            if (selectedIndex != -1)
            {
                // A file row always starts from 0 seconds.
                mediaPlayer.Play(selectedIndex, 0.0);
            }
        }

        private void PlayEvents(int selectedIndex)
        {
            // selectedIndex is a dGridEvent row; the event's path and date decide which video
            // plays and where.
            dGridEvent.Rows[selectedIndex].Selected = true;
            if (!dGridEvent.Rows[selectedIndex].Displayed)
            {
                dGridEvent.FirstDisplayedScrollingRowIndex = selectedIndex;
            }
            string filePath = events.Event[selectedIndex].Path;
            DateTime date = events.Event[selectedIndex].Date;
            selectedIndex = playlist.Paths.IndexOf(filePath);
            if (selectedIndex != -1)
            {
                DateTime playlistDate = playlist.Dates[selectedIndex];
                // The start offset is the event time minus the video's date in seconds; an event
                // at 10:00:42 in a video dated 10:00:00 starts at 42.0, and an event before the
                // video date gives a negative offset.
                double pos = date.Subtract(playlistDate).TotalSeconds;
                mediaPlayer.Play(selectedIndex, pos);
            }
        }


        private void PlayPictures(int selectedIndex)
        {
            // An index outside pictures returns without changing anything.
            if (selectedIndex < 0 || selectedIndex >= pictures.Count)
            {
                return;
            }
            mediaPlayer.Stop();
            // PicWindow receives this control and a row index into pictures, and the map is then
            // centred on the location PicWindow reports for that picture.
            MainForm.Instance.PicWindow.LoadImage(this, selectedIndex);
            Maps.SetMapCenter(MainForm.Instance.PicWindow.Loc, MainForm.Instance.MapBrowser);
        }

        private void CancelAndWaitBgWorker()
        { 
            // For a busy worker, requests cancellation and pumps messages until it stops or 5
            // seconds pass; the worker's completion is delivered through the UI message loop, so
            // without DoEvents IsBusy could not clear while this loop runs on the UI thread.
            Action<BackgroundWorker, String> cancel = (bg,name) =>
            { 
                bool finished = true;
                if(bg != null && bg.IsBusy)
                { 
	                MainForm.Log.Write("{0} cancelAsync", name);
		            bg.CancelAsync();
		            Stopwatch sw = new Stopwatch();
		            sw.Start();
		            while (bg.IsBusy)
		            {
		                Application.DoEvents();
		                if (sw.Elapsed.TotalSeconds > 5.0)
		                {
		                    sw.Stop();
		                    finished = false;
		                    break;
		                }
		            }

	                // The log line tells a normal end from a timeout.
	                string format = finished ? "{0} 正常終了" : "{0} タイムアウトによる強制終了";
	                MainForm.Log.Write(String.Format(format,name));
                }
            };
            // The first round can time out when a worker is blocked in WaitForExit on a thumbnail
            // process, since it only checks CancellationPending between items.
            cancel(bgWorkerFile, "bgWorkerFile");
            cancel(bgWorkerEvent, "bgWorkerEvent");
            cancel(bgWorkerPicture, "gbWorkerPicture");

            // Every tracked process is handled here: running ones are killed, exited ones have
            // their handles closed.
            for(int i = 0; i < waitingProcess.Count; ++i)
            { 
                try
	            {
                    Process proc = waitingProcess[i];
                    // The loop index is copied so the log line inside the thread shows this
                    // process's position and not a later value of i.
                    int procIndex = i;
	                if (proc.HasExited == false)
	                { 
                        // Kill and wait run on their own thread so the UI thread does not block
                        // until the process has exited.
                        Thread th = new Thread(new ThreadStart(() =>
                        { 
                            proc.Kill();
                            proc.WaitForExit();
                            MainForm.Log.Write("Process {0} force-kill", procIndex);
                        }));
                        th.Start();
                    }
                    else
                    { 
	                    waitingProcess[i].Close();
                    }
                    // The slot is cleared so the list holds no process after this pass; the list
                    // itself is emptied after the loop.
                    waitingProcess[i] = null;

	            }
	            catch (Exception e)
	            {
                    // A failure on one process is logged and the loop goes on with the next one.
                    MainForm.Log.Write("Process kill failed : " + e.ToString());
                    MainForm.Log.Write(e.ToString());
	            }
            }
            waitingProcess.Clear();

            // 強制終了したプロセスを待っていたワーカーの終了を待つ
            cancel(bgWorkerFile, "bgWorkerFile");
            cancel(bgWorkerEvent, "bgWorkerEvent");
            cancel(bgWorkerPicture, "gbWorkerPicture");
        }
        /// <summary>
        /// ログインダイアログが開かれているかどうか
        /// </summary>
        /// <returns>開かれていたらtrue、でなければfalse</returns>
        public bool IsLoginDlgOpened()
        {
            // Passes through to decrypt so callers can check for an open login dialog.
            return decrypt.isLoginDlgOpened();
        }

        /// <summary>
        /// 暗号化されているかチェック
        /// </summary>
        /// <param name="inFile">チェックするファイル</param>
        public void ChkEncrypted(string inFile)
        {
            // Stores the encryption state of inFile in decrypt; the next isEncrypted(false) call
            // reads it.
            decrypt.ChkEncrypted(inFile);
        }

        /// <summary>
        /// 動画ファイルからサムネイルを作る（暗号化も対応）
        /// </summary>
        /// <param name="inFile">ファイルパス</param>
        /// <param name="outFile">ファイルパス</param>
        /// <returns>作成したイメージファイルを返す</returns>
        private Image MakeTumbFromMovie(string inFile, string outFile)
        {
            // Encryption state is refreshed first so the later isEncrypted(false) checks refer to
            // inFile.
            ChkEncrypted(inFile);
            // An existing thumbnail file is reused without decrypting or running any process.
            if (!File.Exists(outFile))
            {
                string decryptFile = inFile;
                if (decrypt.isEncrypted(false))
                {
                    fileVideobuff.ClearBuff();
                    // Decrypts into the shared buffer; a failed decrypt returns the kagi image at
                    // once without trying a thumbnail.
                    if (decrypt.DecrypyVideoFiles(inFile, fileVideobuff, true))
                    {
                        if (fileVideobuff.Buff != null)
                        {
                            // The decrypted data is written to one fixed file name per extension
                            // in decryptDir, overwritten for each video and deleted after use.
                            decryptFile = Path.Combine(decryptDir, "thumbSrc" + Path.GetExtension(inFile));
                            fileVideobuff.WriteToFile(decryptFile);
                        }
                    }
                    else
                    {
                        return Properties.Resources.kagi;
                    }
                }
                // The returned process is started below; with null nothing runs and the method
                // goes on to load outFile if it exists.
                Process process = ImageProcess.CreateThumbProcess(decryptFile, outFile);
                if (process != null)
                {
                    bool started = false;
                    try
                    {
                        //サムネ作成プロセスのトラック
                        waitingProcess.Add(process);
                        // The process is added to waitingProcess before it starts so
                        // CancelAndWaitBgWorker can kill it even while this thread waits on it.
                        process.Start();
                        started = true;
                        // The priority can only be set once the process is running, hence after
                        // Start.
                        process.PriorityClass = ProcessPriorityClass.BelowNormal;
                        // Blocks this worker thread until the external process ends or is killed
                        // by CancelAndWaitBgWorker.
                        process.WaitForExit();
                    }
                    catch (Exception e)
                    {
                        // A failure to start is logged; started stays false and is treated as a
                        // failed thumbnail below.
                        MainForm.ExceptionConduct("MakeTumbFromMovie", outFile, e);
                    }
                    if (decryptFile != inFile)
                    {
                        //decryptしたファイルをサムネたぶんで作ったら消す
                        File.Delete(decryptFile);
                    }
                    // Exit code 1 or a failed start counts as failure: the kagi image for an
                    // encrypted source, otherwise a new copy of the blank placeholder.
                    if (!started || process.ExitCode == 1)
                    {
                        //正常にサムネイルが作れなかったらの処理
                        if (decrypt.isEncrypted(false))
                        {
                            return Properties.Resources.kagi;
                        }
                        else
                        {
                            return (Image)nullImg.Clone();
                        }
                    }
                }
            }
            if (File.Exists(outFile))
            {
                try
                {
                    // Image.FromStream needs its stream for the image's whole life, so the pixels
                    // are copied into a new Bitmap and the file is closed, leaving outFile
                    // unlocked.
                    using (FileStream fs = new FileStream(outFile, FileMode.Open, FileAccess.Read))
                    using (Image img = Image.FromStream(fs))
                    {
                        return new Bitmap(img);
                    }
                }
                catch (Exception e)
                {
                    // A thumbnail file that cannot be read is logged and the blank placeholder is
                    // returned instead.
                    MainForm.ExceptionConduct("MakeTumbFromMovie", e);
                }
            }
            // The caller owns each image returned here, including this clone.
            return (Image)nullImg.Clone();
        }

        #endregion
        //===========================================================================
        #region << BackgroundWorkers >>

        private void BGFileDoWork(object sender, DoWorkEventArgs e)
        {
            //スレッド作った時点でなんか入ってたら、イベント書き換わったりするの防止
            //なので作ったタイミングでコピー
            var paths = files.Paths.ToList();
            // The loop runs over the copy, while writes go to files.Thumbs at the same index.
            for (int i = 0; i < paths.Count; i++)
            {
                // Cancellation is checked once per item, so a thumbnail in progress finishes
                // first.
                if (bgWorkerFile.CancellationPending)
                {
                     return;
                }
                // The thumbnail location is taken from MainForm's DCFInfo for the path.
                Image img = MakeTumbFromMovie(paths[i],
                    MainForm.Instance.GetVideoDCFInfo(paths[i]).ThumbPath);
                // A null result repeats the same index on the next pass.
                if(img == null)
                {
                    --i;
                    continue;
                }
                // DataGrid_CellValueNeeded locks the same element while reading it, so the grid
                // does not read a slot while it is being replaced.
                lock(files.Thumbs[i])
                { 
                    files.Thumbs[i] = img;
                }
                e.Result = i;//ワーカーだから帰ってきた時の引数を入った
            }
        }

        /// <summary>
        /// Runs on the UI thread after the worker returns, whether it reached the end or returned
        /// on cancellation.
        /// </summary>
        private void BGFileWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Refresh makes the virtual grid ask again for its cells and pick up the new
                // thumbnails.
                dGridFile.Refresh();
                // Chains to the event worker so event thumbnails start only after file thumbnails.
                GetEventThumbs();
            }
            catch (Exception er)
            {
                MainForm.ExceptionConduct("BGFileWorkCompleted", er);
            }
        }

        /// <summary>
        /// Same pattern as BGFileDoWork, over a copy of the event paths, writing into
        /// events.Thumbs.
        /// </summary>
        private void BGEventDoWork(object sender, DoWorkEventArgs e)
        {
            var paths = events.Event.Select(d=>d.Path).ToList();
            for (int i = 0; i < paths.Count; i++)
            {
                if (bgWorkerEvent.CancellationPending)
                {
                     return;
                }
                Image img = MakeTumbFromMovie(paths[i],
                    MainForm.Instance.GetVideoDCFInfo(paths[i]).ThumbPath);
                if (img == null)
                {
                    --i;
                    continue;
                }
                // DataGridEvent_CellValueNeeded locks the same element while reading it.
                lock(events.Thumbs[i])
                { 
                    events.Thumbs[i] = img;
                }
                e.Result = i;
            }
        }
        /// <summary>
        /// Refreshes the event grid and chains to the picture worker.
        /// </summary>
        private void BGWorkerEventCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                dGridEvent.Refresh();
                GetPictureThumbs();
            }
            catch (Exception er)
            {
                MainForm.ExceptionConduct("BGWorkerEventCompleted", er);
            }
        }

        /// <summary>
        /// Builds picture thumbnails in memory: encrypted pictures are decrypted and drawn, plain
        /// ones go through ImageProcess; every failure still leaves an image in the slot.
        /// </summary>
        private void BGPictureDoWork(object sender, DoWorkEventArgs e)
        {
            var paths = pictures.Paths.ToList();
            for (int i = 0; i < paths.Count; i++)
            {
                if (bgWorkerPicture.CancellationPending)
                {
                     return;
                }
                // Sets decrypt's state for this picture before isEncrypted(false) reads it.
                ChkEncrypted(paths[i]);
                if (decrypt.isEncrypted(false))
                {
                    picVideobuff.ClearBuff();
                    picVideobuff.Path = paths[i];
                    if (decrypt.DecrypyVideoFiles(paths[i], picVideobuff, false))
                    {
                        // The decoded picture is stretched to thumSize, without keeping its aspect
                        // ratio.
                        Image localImg = new Bitmap(thumSize.Width, thumSize.Height);
                        try
                        {
                            using (MemoryStream ms = new MemoryStream(picVideobuff.Buff))
                            {
                                using (Graphics g = Graphics.FromImage(localImg))
                                using (Image src = Image.FromStream(ms))
                                {
                                    g.DrawImage(src,
                                        0, 0, localImg.Width, localImg.Height);
                                }
                            }
                        }
                        catch (Exception ea)
                        {
                            // A decode failure disposes the partial bitmap and leaves null, which
                            // becomes the kagi image below.
                            if (localImg != null)
                            {
                                localImg.Dispose();
                                localImg = null;
                            }
                            MainForm.ExceptionConduct("BGPictureDoWork", ea);
                        }
                        lock (pictures.Thumbs[i])
                        {
                            if (localImg == null)
                            {
                                pictures.Thumbs[i] = Properties.Resources.kagi;
                            }
                            else
                            {
                                pictures.Thumbs[i] = localImg;
                            }
                        }
                    }
                    else
                    {
                        // A failed decrypt puts the kagi image in the slot.
                        lock (pictures.Thumbs[i])
                        {
                            pictures.Thumbs[i] = Properties.Resources.kagi;
                        }
                    }
                }
                else
                {
                    Image img = ImageProcess.CreateThumbPicture(paths[i], thumSize);
                    if (img != null)
                    {
                        // A plain thumbnail that succeeded marks decrypt as not encrypted.
                        decrypt.setEncrypted(false);
                        lock (pictures.Thumbs[i])
                        {
                            pictures.Thumbs[i] = img;
                        }
                    }
                    else
                    {
                        lock (pictures.Thumbs[i])
                        {
                            // When no thumbnail could be made, the current encryption state
                            // chooses between the kagi image and a blank copy.
                            if (decrypt.isEncrypted(false))
                            {
                                pictures.Thumbs[i] = Properties.Resources.kagi;
                            }
                            else
                            {
                                pictures.Thumbs[i] = (Image)nullImg.Clone();
                            }
                        }
                        // The continue skips setting e.Result for this index.
                        continue;
                    }

                }
                e.Result = i;
            }
        }
        /// <summary>
        /// Last link of the chain: refreshes the picture grid and starts nothing further.
        /// </summary>
        private void BGWorkerPictureCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                dGridPicture.Refresh();
            }
            catch (Exception er)
            {
                MainForm.ExceptionConduct("BGWorkerPictureCompleted", er);
            }
        }

        #endregion
        //===========================================================================
        #region << Event Handler >>

        private void PlayListWindow_Load(object sender, EventArgs e)
        {
            // Places the control to the right of the main form with its height, but only while the
            // main form is in normal state; otherwise the position is left as it is.
            if (MainForm.Instance.WindowState == FormWindowState.Normal)
            {
                Location = new Point(mainForm.Left + mainForm.Width, mainForm.Top);
                Height = mainForm.Height;
            }
        }

        private void PlayListWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// Method for materialized data loading of displaying items their need.
        /// If you no need (real-data loading), you don't use this method.
        /// </summary>
        private void DataGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Header cells arrive with negative indexes and get no value.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            switch (e.ColumnIndex)
            {
                case 0:
                    // The text is the date in the resource format and UI culture, a blank line,
                    // the parent folder name with a trailing separator, then the file name split
                    // after 17 characters.
                    e.Value = files.Dates[e.RowIndex].ToString(Properties.Resources.FORMAT_DATETIME, Thread.CurrentThread.CurrentUICulture)
                        + Environment.NewLine + Environment.NewLine
                        + files.Parents[e.RowIndex] + Path.DirectorySeparatorChar
                        + Environment.NewLine
                        + FileNameLineBreak(files.Names[e.RowIndex]);
                    break;
                case 1:
                    // Takes the same lock the file worker holds while replacing this slot.
                    lock (files.Thumbs[e.RowIndex])
                    {
                        e.Value = files.Thumbs[e.RowIndex];
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Method for materialized data loading of displaying items their need.
        /// </summary>
        private void DataGridEvent_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            // While the playing file is not an event video, the event grid's selection is cleared
            // on each cell request.
            if (EventPaths.IndexOf(mediaPlayer.FilePath) < 0)
            {
                EventList.ClearSelection();
            }
            switch (e.ColumnIndex)
            {
                case 0:
                    // The text is the event's date, a blank line, then the event text.
                    e.Value = events.Event[e.RowIndex].Date.ToString(Properties.Resources.FORMAT_DATETIME, Thread.CurrentThread.CurrentUICulture)
                        + Environment.NewLine + Environment.NewLine
                        + events.Event[e.RowIndex].Event;
                    break;
                case 1:
                    lock (events.Thumbs[e.RowIndex])
                    {
                        e.Value = events.Thumbs[e.RowIndex];
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same layout as the file grid, read from pictures.
        /// </summary>
        private void DGridPicture_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            switch (e.ColumnIndex)
            {
                case 0:
                    e.Value = pictures.Dates[e.RowIndex].ToString(Properties.Resources.FORMAT_DATETIME, Thread.CurrentThread.CurrentUICulture)
                        + Environment.NewLine + Environment.NewLine
                        + pictures.Parents[e.RowIndex] + Path.DirectorySeparatorChar
                        + Environment.NewLine
                        + FileNameLineBreak(pictures.Names[e.RowIndex]);
                    break;
                case 1:
                    lock (pictures.Thumbs[e.RowIndex])
                    {
                        e.Value = pictures.Thumbs[e.RowIndex];
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Splits only names longer than 17 characters: a 25-character name becomes 17 characters,
        /// a line break and the last 8, while a 17-character name is returned unchanged.
        /// </summary>
        private String FileNameLineBreak(string filename)
        {
            string result = filename;
            if (filename.Length > FILE_NAME_SEPARATE_INDEX)
            {
                result = filename.Substring(0, FILE_NAME_SEPARATE_INDEX)
                    + Environment.NewLine
                    + filename.Substring(FILE_NAME_SEPARATE_INDEX, filename.Length - FILE_NAME_SEPARATE_INDEX);
            }
            return result;
        }

        private void DGridFile_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right-click on a row records the list and opens the tamper-check menu; a
            // left-click plays the row; any other button stops at the next check.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
            {
                selectedList = "file";
                showMenu(e);
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (e.RowIndex >= 0)
            {
                PlayItem(e.RowIndex, PLAY_TARGET.FILE);
            }
        }


        /// <summary>
        /// メニュー
        /// </summary>
        /// <param name="e"></param>
        void showMenu(DataGridViewCellMouseEventArgs e)
        {
            // The row is stored because the menu's Click handler receives no row information.
            rowIndex = e.RowIndex;

            // A new one-item menu is built on each right-click and shown at the cursor in this
            // control's coordinates.
            MenuItem tamperCheckMenu = new MenuItem();
            tamperCheckMenu.Text = "改ざんチェック";
            tamperCheckMenu.Click += new EventHandler(tamperedCheck);
            ContextMenu menu = new ContextMenu(new MenuItem[] { tamperCheckMenu });

            menu.Show(this, PointToClient(Cursor.Position));
        }

        /// <summary>
        /// 改ざんチェック
        /// ハッシュファイルが見つからないとき、改ざんチェックできないメッセージ表示を追加
        /// 改ざん成功時、改ざんされていないメッセージ表示を追加
        /// 改ざん失敗時、改ざんされている可能性があるメッセージ表示を追加
        /// </summary>
        void tamperedCheck(object sender, EventArgs e)
        {
            // selectedList and rowIndex from the last right-click pick the path, and videoLists
            // supplies its DCFInfo.
            List<string> selectLists = (selectedList == "file") ? FilePaths : EventPaths;
            DCFInfo info = videoLists[selectLists[rowIndex]];
            FileInfo fi = new FileInfo(info.FilePath);

            // A missing video ends with one message and no hash check.
            if (!fi.Exists)
            {
                MessageBox.Show("動画ファイルが見つからなかったため、改ざんチェックができませんでした。");
                return;
            }

            string mes1, mes2;
            string ng = "この動画は改ざんされた可能性があります。";
            string ok = "この動画は改ざんされていません。";
            string none = "ハッシュファイルが見つからなかったため、改ざんチェックができませんでした。";
            bool isCorrect1 = false;
            bool isCorrect2 = false;

            MessageBoxIcon icon;

            // With no second file only the main hash is checked; the icon is Information only when
            // it matches, and Warning for a mismatch or a missing hash file.
            if (info.FilePath2nd == null)
            {
                if (!File.Exists(info.HashFilePath))
                {
                    mes1 = none;
                }
                else
                {
                    isCorrect1 = isCorrectHash(info.FilePath, info.HashFilePath);
                    mes1 = isCorrect1 ? ok : ng;
                }
                icon = isCorrect1 ? MessageBoxIcon.Information : MessageBoxIcon.Warning;
                MessageBox.Show(mes1, fi.Name, MessageBoxButtons.OK, icon);
                return;
            }

            // With a second file, both are checked on their own and reported in one message, each
            // as ok, tampered or not checkable.
            if (!File.Exists(info.HashFilePath))
            {
                mes1 = none;
            }
            else
            {
                isCorrect1 = isCorrectHash(info.FilePath, info.HashFilePath);
                mes1 = isCorrect1 ? ok : ng;
            }
            if (!File.Exists(info.HashFilePath2nd))
            {
                mes2 = none;
            }
            else
            {
                isCorrect2 = isCorrectHash(info.FilePath2nd, info.HashFilePath2nd);
                mes2 = isCorrect2 ? ok : ng;
            }
            // Information only when both hashes match; any missing hash file or mismatch shows
            // Warning.
            icon = isCorrect1 & isCorrect2 ? MessageBoxIcon.Information : MessageBoxIcon.Warning;
            MessageBox.Show(String.Format("メイン動画:{0}"+ Environment.NewLine + "2nd動画:{1}" , mes1, mes2), fi.Name, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// movieFileとhashFileの照合を行い結果を返す
        /// </summary>
        /// <param name="movieFile">本体ファイル</param>
        /// <param name="hashFile">ハッシュファイル</param>
        /// <returns>
        /// ハッシュが一致した場合:true
        /// ハッシュが一致しない場合:false
        /// </returns>
        private bool isCorrectHash(string movieFile, string hashFile)
        {
            // Compares HashUtil's hash of the video with the first line of the hash file read as
            // ASCII; string comparison is ordinal and case-sensitive, so both must use the same
            // text form.
            string fileHash = HashUtil.getHash(new FileInfo(movieFile));
            string recordedHash;
            using (StreamReader sr = new StreamReader(hashFile, Encoding.ASCII))
            {
                recordedHash = sr.ReadLine();
            }
            if (fileHash != recordedHash)
            {
                return false;
            }
            return true;
        }

        private void DGridFile_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Focus moves to the grid only while the main form is active, so hovering does not
            // take focus from another window.
            if (Form.ActiveForm == MainForm.Instance)
            {
                FileList.Focus();
            }
            // Hover styling for the row under the cursor is applied by the GUI helper.
            mainForm.GUI.DataGridView.SetDGVCell_MouseOver(
                FileList, e.RowIndex);
        }

        private void DGridFile_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // The GUI helper removes the hover styling from the row the cursor left.
            mainForm.GUI.DataGridView.SetDGVCell_MouseLeave(
                FileList, e.RowIndex);
        }

        private void DGridEvent_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Same handling as the file grid, but marks the event list for the tamper check.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
            {
                selectedList = "event";
                showMenu(e);
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (e.RowIndex >= 0)
            {
                PlayItem(e.RowIndex, PLAY_TARGET.EVENT);
            }
        }


        private void DGridEvent_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (Form.ActiveForm == MainForm.Instance)
            {
                EventList.Focus();
            }
            mainForm.GUI.DataGridView.SetDGVCell_MouseOver(
                EventList, e.RowIndex);
        }
        private void DGridEvent_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            mainForm.GUI.DataGridView.SetDGVCell_MouseLeave(
                EventList, e.RowIndex);
        }

        private void DGridPicture_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The picture grid has no right-click menu; only a left-click on a row does anything.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (e.RowIndex >= 0)
            {
                PlayItem(e.RowIndex, PLAY_TARGET.PICTURE);
            }
        }

        private void DGridPicture_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Same focus rule and hover styling as the other grids.
            if (Form.ActiveForm == MainForm.Instance)
            {
                PictureList.Focus();
            }
            mainForm.GUI.DataGridView.SetDGVCell_MouseOver(
                PictureList, e.RowIndex);
        }
        private void DGridPicture_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            mainForm.GUI.DataGridView.SetDGVCell_MouseLeave(
                PictureList, e.RowIndex);
        }

        #endregion
        //===========================================================================
        #region << Disposable Implementation >>

        protected override void Dispose(bool disposing)
        {
            // The placeholder bitmap is released together with the designer components.
            if (disposing && (components != null))
            {
                nullImg.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        //===========================================================================
        #region << Disposable Class&Enum >>

        public class FileDatas
        {
            /// <summary>
            /// Five parallel lists indexed by row; AddItem and ClearItems keep them the same
            /// length, and Count reads Paths.
            /// </summary>
            public FileDatas()
            {
                Paths = new List<string>();
                Parents = new List<string>();
                Names = new List<string>();
                Dates = new List<DateTime>();
                Thumbs = new List<Image>();
            }
            public List<string> Paths { get; set; }
            public List<string> Parents { get; set; }
            public List<string> Names { get; set; }
            public List<DateTime> Dates { get; set; }
            public List<Image> Thumbs { get; set; }
            public int Count
            {
                get
                {
                    return Paths.Count;
                }
            }

            /// <summary>
            /// Every non-null thumbnail is disposed before the lists are cleared, which is why
            /// callers zero the grid's RowCount first.
            /// </summary>
            public void ClearItems()
            {
                Paths.Clear();
                Parents.Clear();
                Names.Clear();
                Dates.Clear();
                foreach (Image t in Thumbs)
                {
                    if (t != null)
                    {
                        t.Dispose();
                    }
                }
                Thumbs.Clear();
            }

            /// <summary>
            /// Parent is the name of the containing folder, so a path ending in 100\A.MP4 gives
            /// parent 100 and name A.MP4; the thumbnail is cloned so each row owns an image
            /// ClearItems may dispose.
            /// </summary>
            public void AddItem(string path_, DateTime date_, Image thumb)
            {
                Paths.Add(path_);
                Parents.Add(Path.GetFileName(Path.GetDirectoryName(path_)));
                Names.Add(Path.GetFileName(path_));
                Dates.Add(date_);
                Thumbs.Add((Image)thumb.Clone());
            }
        }
        /// <summary>
        /// Same pattern for events: each EventData supplies path, date and event text, paired with
        /// a thumbnail at the same index.
        /// </summary>
        public class EventDatas
        {
            public EventDatas()
            {
                Event = new List<EventData>();
                Thumbs = new List<Image>();
            }
            public List<EventData> Event { get; set; }
            public List<Image> Thumbs { get; set; }
            public int Count
            {
                get
                {
                    return Event.Count;
                }
            }

            /// <summary>
            /// Disposes each non-null thumbnail before clearing, as FileDatas does.
            /// </summary>
            public void ClearItems()
            {
                Event.Clear();
                foreach (Image t in Thumbs)
                {
                    if (t != null)
                    {
                        t.Dispose();
                    }
                }
                Thumbs.Clear();
            }

            /// <summary>
            /// The thumbnail is cloned so the row owns its own image.
            /// </summary>
            public void AddItem(EventData ev_, Image thumb_)
            {
                Event.Add(ev_);
                Thumbs.Add((Image)thumb_.Clone());
            }
        }

        #endregion

    }
}
