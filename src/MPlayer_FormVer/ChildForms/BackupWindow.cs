/*
 * Lets the user pick clips and a destination folder, then copies each chosen clip's video, hash
 * and info files there on a background thread. The constructor builds every control in code and
 * lists one checked entry per clip. Checking items, leaving the destination box or choosing a
 * folder recomputes free and required space through UpdateSpace. Execute gathers the files, checks
 * space, maps each one from baseFolder to the destination and hands the pairs to a
 * BackgroundWorker. A shared event pauses the worker while a cancel prompt is open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// 読み込んだ動画と情報ファイルを、フォルダ構成を保ったままバックアップ先へコピーするウィンドウ
    /// </summary>
    public class BackupWindow : Form
    {
        /// <summary>
        /// Win32 call that reports free space as cluster and sector counts; GetFreeBytes multiplies
        /// these into bytes.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool GetDiskFreeSpace(string driveName_, out uint sectorPerCluster_, out uint bytesPerSector_, out uint numberOfFreeCluster, out uint totalNumberOfClusters);

        private readonly Dictionary<string, DCFInfo> videoLists;
        private readonly string baseFolder;
        /// <summary>
        /// Holds the dictionary keys in the same order as the list box items, so list index i
        /// always names clipPaths[i]; GetTargetFiles relies on this to map checked indices back to
        /// clips.
        /// </summary>
        private readonly List<string> clipPaths;
        private readonly FileTreat fileTreat = new FileTreat();
        private readonly BackgroundWorker worker = new BackgroundWorker();
        /// <summary>
        /// Starts signalled. ConfirmCancel resets it to hold the worker between chunks while the
        /// prompt is shown, then sets it again.
        /// </summary>
        private readonly ManualResetEvent running = new ManualResetEvent(true);
        /// <summary>
        /// Sum of the target file sizes. Execute writes it on the UI thread before the worker
        /// starts, and the worker uses it as the 100% mark.
        /// </summary>
        private ulong totalBytes;

        private CheckedListBox listFiles;
        private Button buttonCheckAll;
        private Button buttonUncheckAll;
        private TextBox textDestination;
        private Button buttonChange;
        private TextBox textNewFolder;
        private Button buttonCreateFolder;
        private Label labelFree;
        private Label labelRequired;
        private CustomProgressBar progressBar;
        private Button buttonExecute;
        private Button buttonCancel;

        /// <summary>
        /// メッセージ表示（既定は MessageBox）
        /// </summary>
        public Func<string, MessageBoxButtons, DialogResult> ShowMessage { get; set; }

        public BackupWindow(Dictionary<string, DCFInfo> videoLists, string baseFolder)
        {
            // A null dictionary becomes an empty one, which gives an empty list and zero required
            // bytes.
            this.videoLists = videoLists ?? new Dictionary<string, DCFInfo>();
            this.baseFolder = baseFolder;
            clipPaths = this.videoLists.Keys.ToList();
            // The default prompt is a modal message box owned by this form. Replacing ShowMessage
            // changes every prompt in the class, including the Yes/No confirmations that decide
            // whether copying starts or stops.
            ShowMessage = (text, buttons) => MessageBox.Show(this, text, Resources.STRING_BACKUP, buttons);

            Text = Resources.STRING_BACKUP;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 430);

            listFiles = new CheckedListBox { Name = "listFiles", Location = new Point(10, 10), Size = new Size(460, 200), CheckOnClick = true };
            foreach (string path in clipPaths)
            {
                listFiles.Items.Add(Path.GetFileName(path), true);
            }
            buttonCheckAll = new Button { Name = "buttonCheckAll", Text = Resources.STRING_CHECK_ALL, Location = new Point(10, 215), Size = new Size(120, 25) };
            buttonUncheckAll = new Button { Name = "buttonUncheckAll", Text = Resources.STRING_UNCHECK_ALL, Location = new Point(140, 215), Size = new Size(120, 25) };
            Label labelDestination = new Label { Text = Resources.STRING_BACKUP_DESTINATION, Location = new Point(10, 250), Size = new Size(460, 18) };
            // The destination starts from the saved backup path when the main form exists, and is
            // empty otherwise.
            textDestination = new TextBox { Name = "textDestination", Location = new Point(10, 270), Size = new Size(350, 22), Text = MainForm.Instance?.Settings.BackupPath ?? string.Empty };
            buttonChange = new Button { Name = "buttonChange", Text = Resources.STRING_CHANGE, Location = new Point(370, 268), Size = new Size(100, 25) };
            textNewFolder = new TextBox { Name = "textNewFolder", Location = new Point(10, 302), Size = new Size(350, 22) };
            buttonCreateFolder = new Button { Name = "buttonCreateFolder", Text = Resources.STRING_CREATE_FOLDER, Location = new Point(370, 300), Size = new Size(100, 25) };
            labelFree = new Label { Name = "labelFree", Location = new Point(10, 335), Size = new Size(460, 18) };
            labelRequired = new Label { Name = "labelRequired", Location = new Point(10, 355), Size = new Size(460, 18) };
            progressBar = new CustomProgressBar { Name = "progressBar", Location = new Point(10, 378), Size = new Size(460, 15), Minimum = 0, Maximum = 100 };
            progressBar.Font = Font;
            buttonExecute = new Button { Name = "buttonExecute", Text = Resources.STRING_EXECUTE, Location = new Point(260, 398), Size = new Size(100, 25) };
            buttonCancel = new Button { Name = "buttonCancel", Text = Resources.STRING_CANCEL, Location = new Point(370, 398), Size = new Size(100, 25) };
            Controls.AddRange(new Control[] { listFiles, buttonCheckAll, buttonUncheckAll, labelDestination, textDestination, buttonChange,
                                              textNewFolder, buttonCreateFolder, labelFree, labelRequired, progressBar, buttonExecute, buttonCancel });

            // ItemCheck fires before the checked state changes, so UpdateSpace is queued with
            // BeginInvoke and runs after CheckedIndices reflects the click. The handle check
            // avoids calling BeginInvoke before the window handle exists, which would throw.
            listFiles.ItemCheck += (s, e) => { if (IsHandleCreated) { BeginInvoke((Action)UpdateSpace); } };
            buttonCheckAll.Click += (s, e) => SetAllChecked(true);
            buttonUncheckAll.Click += (s, e) => SetAllChecked(false);
            buttonChange.Click += ButtonChange_Click;
            buttonCreateFolder.Click += ButtonCreateFolder_Click;
            textDestination.Leave += (s, e) => UpdateSpace();
            buttonExecute.Click += (s, e) => Execute();
            buttonCancel.Click += ButtonCancel_Click;
            FormClosing += BackupWindow_FormClosing;

            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += Worker_DoWork;
            // Clamped because the bar's maximum is 100.
            worker.ProgressChanged += (s, e) => progressBar.Value = Math.Min(100, e.ProgressPercentage);
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;

            UpdateSpace();
        }

        private void SetAllChecked(bool check)
        {
            for (int i = 0; i < listFiles.Items.Count; i++)
            {
                listFiles.SetItemChecked(i, check);
            }
        }

        /// <summary>
        /// チェックされた動画（リア側）と NMEA・HASH ファイルの一覧
        /// </summary>
        private List<string> GetTargetFiles()
        {
            // Checked indices map through clipPaths to their clip info. Both video paths and both
            // hash paths of each clip are collected, plus the info files that FileTreat finds.
            // Empty paths and missing files are dropped and duplicates removed, so a clip without
            // a second camera contributes only the files that exist.
            Dictionary<string, DCFInfo> checkedClips = listFiles.CheckedIndices.Cast<int>().ToDictionary(i => clipPaths[i], i => videoLists[clipPaths[i]]);
            List<string> files = new List<string>();
            foreach (DCFInfo info in checkedClips.Values)
            {
                files.AddRange(new[] { info.FilePath, info.FilePath2nd, info.HashFilePath, info.HashFilePath2nd });
            }
            files.AddRange(fileTreat.GetInfoFiles(checkedClips));
            return files.Where(f => !string.IsNullOrEmpty(f) && File.Exists(f)).Distinct().ToList();
        }

        private ulong GetFreeBytes(string destination)
        {
            uint sectorPerCluster, bytesPerSector, freeCluster, totalCluster;
            // On failure free space reads as 0, so the check in Execute then refuses any backup
            // that needs bytes.
            if (!GetDiskFreeSpace(destination, out sectorPerCluster, out bytesPerSector, out freeCluster, out totalCluster))
            {
                return 0;
            }
            // Casting first keeps the product in 64 bits. For example, 8 sectors per cluster × 512
            // bytes × 2,000,000 clusters is 8,192,000,000 bytes, which would overflow a uint.
            return (ulong)freeCluster * sectorPerCluster * bytesPerSector;
        }

        private string GetDestinationRoot()
        {
            // Leaves exactly one trailing separator, as GetDiskFreeSpace expects a directory path
            // ending in a backslash; for example, "D:\Backup/" becomes "D:\Backup\".
            return textDestination.Text.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
        }

        private void UpdateSpace()
        {
            // Guards against an UpdateSpace call queued from ItemCheck that runs after the form is
            // disposed.
            if (IsDisposed)
            {
                return;
            }
            List<string> files = GetTargetFiles();
            string free = "-";
            // If the destination does not exist, free space shows "-" and the required size falls
            // back to the plain total. Otherwise FileTreat computes the bytes still needed at that
            // root. Any error is logged and the labels keep these fallbacks.
            string required = ToMegaBytes(fileTreat.GetTotalBytes(files));
            try
            {
                if (Directory.Exists(textDestination.Text))
                {
                    free = ToMegaBytes(GetFreeBytes(GetDestinationRoot()));
                    required = ToMegaBytes(fileTreat.GetRequiredBytes(GetDestinationRoot(), files));
                }
            }
            catch (Exception ex)
            {
                MainForm.Log?.Write(ex.ToString());
            }
            labelFree.Text = Resources.STRING_DISK_FREE + ": " + free;
            labelRequired.Text = Resources.STRING_DISK_REQUIRED + ": " + required;
        }

        private static string ToMegaBytes(ulong bytes)
        {
            // Binary megabytes with one decimal, in the current culture's number format; 4,096,000
            // bytes shows as "3.9 MB".
            return (bytes / 1024.0 / 1024.0).ToString("N1") + " MB";
        }

        private void ButtonChange_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = textDestination.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    textDestination.Text = dialog.SelectedPath;
                    UpdateSpace();
                }
            }
        }

        private void ButtonCreateFolder_Click(object sender, EventArgs e)
        {
            // Rejects an empty name, any invalid file-name character or separator, and an existing
            // folder. A creation error shows its own message. On success the new folder becomes
            // the destination and the name box is cleared.
            string name = textNewFolder.Text.Trim();
            if (name.Length == 0)
            {
                ShowMessage(Resources.STRING_NO_DIRNAME, MessageBoxButtons.OK);
                return;
            }
            if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new[] { '\\', '/' }) >= 0)
            {
                ShowMessage(Resources.STRING_INVALID_CHAR_IN_DIRNAME, MessageBoxButtons.OK);
                return;
            }
            string path = Path.Combine(textDestination.Text, name);
            if (Directory.Exists(path))
            {
                ShowMessage(Resources.STRING_DIRNAME_ALREADY_EXISTS, MessageBoxButtons.OK);
                return;
            }
            try
            {
                Directory.CreateDirectory(path);
            }
            catch (Exception ex)
            {
                ShowMessage(ex.Message, MessageBoxButtons.OK);
                return;
            }
            textDestination.Text = path;
            textNewFolder.Text = string.Empty;
            UpdateSpace();
        }

        /// <summary>
        /// 実行ボタンの処理：空き容量の確認、実行確認の後にコピーを開始する
        /// </summary>
        public void Execute()
        {
            // A click while copying is in progress is ignored.
            if (worker.IsBusy)
            {
                return;
            }
            List<KeyValuePair<string, string>> copies = new List<KeyValuePair<string, string>>();
            try
            {
                string destination = textDestination.Text;
                // The destination is created before measuring, so the Directory.Exists test in
                // UpdateSpace and the free-space query both see a real folder.
                Directory.CreateDirectory(destination);
                List<string> files = GetTargetFiles();
                UpdateSpace();
                if (fileTreat.GetRequiredBytes(GetDestinationRoot(), files) > GetFreeBytes(GetDestinationRoot()))
                {
                    ShowMessage(Resources.STRING_NO_SPACE, MessageBoxButtons.OK);
                    return;
                }
                foreach (string file in files)
                {
                    // Each file is mapped from under baseFolder to the same relative place under
                    // the destination. A file whose target equals its own full path is left out,
                    // so the worker never opens one file both for reading and with
                    // FileMode.Create.
                    string target = fileTreat.ReplacePath(file, baseFolder, destination);
                    if (target != Path.GetFullPath(file))
                    {
                        copies.Add(new KeyValuePair<string, string>(file, target));
                    }
                }
                totalBytes = fileTreat.GetTotalBytes(files);
                if (MainForm.Instance != null)
                {
                    // The destination is saved to settings before the Yes/No prompt, so it is kept
                    // even if the user then declines.
                    MainForm.Instance.Settings.BackupPath = destination;
                }
            }
            catch (Exception ex)
            {
                MainForm.Log?.Write(ex.ToString());
                ShowMessage(Resources.STRING_ERROR_IN_BACKUP, MessageBoxButtons.OK);
                return;
            }
            // Only an explicit Yes starts the worker. The copy pairs go in as its argument, and
            // the event is set so the first chunk does not block.
            if (ShowMessage(Resources.STRING_CONFIRM_BACKUP, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            SetRunning(true);
            running.Set();
            worker.RunWorkerAsync(copies);
        }

        private void SetRunning(bool isRunning)
        {
            foreach (Control c in Controls)
            {
                // While running, only the cancel button and the progress bar stay enabled; passing
                // false enables every control again.
                c.Enabled = !isRunning || c == buttonCancel || c == progressBar;
            }
            buttonExecute.Text = isRunning ? Resources.STRING_EXECUTING : Resources.STRING_EXECUTE;
            progressBar.Value = 0;
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Copies in 1 MiB chunks, and each chunk first waits on running, so a paused worker
            // stops between chunks. After a confirmed cancel, the partly written target is deleted
            // and no further files are copied, while files already finished stay. Exceptions are
            // not caught here; they reach RunWorkerCompleted as e.Error.
            byte[] buffer = new byte[1024 * 1024];
            ulong copied = 0;
            foreach (KeyValuePair<string, string> copy in (List<KeyValuePair<string, string>>)e.Argument)
            {
                // Target subfolders are created as needed, so the relative folder structure is
                // kept.
                Directory.CreateDirectory(Path.GetDirectoryName(copy.Value));
                using (FileStream src = new FileStream(copy.Key, FileMode.Open, FileAccess.Read))
                using (FileStream dst = new FileStream(copy.Value, FileMode.Create, FileAccess.Write))
                {
                    int read;
                    do
                    {
                        running.WaitOne();
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            break;
                        }
                        read = src.Read(buffer, 0, buffer.Length);
                        // The final pass reads 0 bytes, writes nothing, reports progress once more
                        // and ends the loop.
                        dst.Write(buffer, 0, read);
                        copied += (ulong)read;
                        // Percentage of all bytes: 50 MB copied out of 200 MB reports 25. A zero
                        // total reports 100 straight away.
                        worker.ReportProgress(totalBytes == 0 ? 100 : (int)(copied * 100 / totalBytes));
                    } while (read > 0);
                }
                if (e.Cancel)
                {
                    File.Delete(copy.Value);
                    return;
                }
                File.SetLastWriteTime(copy.Value, File.GetLastWriteTime(copy.Key));
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. e.Cancelled reflects the e.Cancel that the worker set.
            SetRunning(false);
            if (e.Error != null)
            {
                MainForm.Log?.Write(e.Error.ToString());
                ShowMessage(Resources.STRING_ERROR_IN_BACKUP, MessageBoxButtons.OK);
            }
            else if (e.Cancelled)
            {
                ShowMessage(Resources.STRING_BACKUP_CANCELLED, MessageBoxButtons.OK);
            }
            else
            {
                progressBar.Value = 100;
                ShowMessage(Resources.STRING_BACKUP_DONE, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 実行中ならコピーを止めて確認し、キャンセルする。実行中でなければ閉じる
        /// </summary>
        private bool ConfirmCancel()
        {
            // Pauses the worker before the prompt so nothing more is written while the user
            // decides. The event is set again either way, and the worker sees a confirmed cancel
            // at its next chunk.
            running.Reset();
            bool cancel = ShowMessage(Resources.STRING_CONFIRM_CANCEL, MessageBoxButtons.YesNo) == DialogResult.Yes;
            if (cancel)
            {
                worker.CancelAsync();
            }
            running.Set();
            return cancel;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            if (worker.IsBusy)
            {
                ConfirmCancel();
                return;
            }
            Close();
        }

        private void BackupWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (worker.IsBusy)
            {
                ConfirmCancel();
                // Closing is refused while the worker runs, even after a confirmed cancel; the
                // form can be closed once the worker has finished.
                e.Cancel = true;
            }
        }
    }
}
