/*
 * Decrypts a set of files in a background worker into per-file buffers while a fixed dialog shows
 * a progress bar and a cancel button. The caller fills AesKey with one string per file, at the
 * same index as files, and then calls StartBGWorker. Worker_DoWork reads each non-null file
 * through an AES decrypting stream into outbuff, and Worker_RunWorkerCompleted turns the outcome
 * into OK or Abort. The result is kept in a field, so a worker that finishes before the dialog is
 * shown still closes it once Shown fires.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer.DataProcessing
{
    /// <summary>
    /// 暗号化された動画ファイルをバックグラウンドで復号し、進捗を表示するダイアログ
    /// </summary>
    public class DecryptProgress : Form
    {
        /// <summary>
        /// One buffer per entry of files, at the same index; DoWork calls CreateBuff on each used
        /// entry and then fills its Buff.
        /// </summary>
        public VideoFileBuffer[] outbuff;
        /// <summary>
        /// Key strings, one per file at the same index; they must be set before StartBGWorker
        /// because DoWork reads them on the worker thread.
        /// </summary>
        public string[] AesKey;

        private readonly string[] files;
        private readonly BackgroundWorker worker = new BackgroundWorker();
        private CustomProgressBar progressBar;
        /// <summary>
        /// Stays None until the worker finishes; it is then OK or Abort, held for the Shown handler
        /// if the dialog was not yet visible.
        /// </summary>
        private DialogResult result = DialogResult.None;

        public DecryptProgress(string[] files)
        {
            this.files = files;
            outbuff = new VideoFileBuffer[files.Length];
            AesKey = new string[files.Length];

            Text = Resources.STRING_LOAD_ENCRYPTION;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 75);

            progressBar = new CustomProgressBar { Name = "progressBar", Location = new Point(10, 10), Size = new Size(300, 20), Minimum = 0, Maximum = 100 };
            progressBar.Font = Font;
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Resources.STRING_CANCEL, DialogResult = DialogResult.Cancel, Location = new Point(220, 42), Size = new Size(90, 25) };
            Controls.AddRange(new Control[] { progressBar, buttonCancel });
            CancelButton = buttonCancel;

            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += (s, e) => progressBar.Value = e.ProgressPercentage;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
            Shown += (s, e) => { if (result != DialogResult.None) { DialogResult = result; } };
            // Closing the dialog, including through the Cancel button whose DialogResult closes
            // it, asks the worker to stop; DoWork notices this after its next read.
            FormClosing += (s, e) => worker.CancelAsync();
        }

        public void StartBGWorker()
        {
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// 各ファイルを AES-256 ECB（ゼロパディング）で 8KB 単位に復号し、outbuff に読み込む
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            int chunkSize = 8192; //8KB
            // Total bytes of all non-null files, used as the denominator of the overall
            // percentage.
            long total = files.Where(f => f != null).Sum(f => new FileInfo(f).Length);
            long done = 0;
            for (int i = 0; i < files.Length; i++)
            {
                if (files[i] == null)
                {
                    continue;
                }
                using (FileStream inFStream = new FileStream(files[i], FileMode.Open, FileAccess.Read))
                using (AesManaged aes = new AesManaged())
                {
                    // Rounds the file length up to whole 8 KB chunks: 20000 bytes gives (20000 +
                    // 8191) / 8192 = 3 chunks, so a 24576-byte buffer.
                    long bufSize = ((inFStream.Length + chunkSize - 1) / chunkSize) * chunkSize;
                    outbuff[i].CreateBuff(bufSize);
                    aes.KeySize = 256;
                    aes.BlockSize = 128;
                    aes.Mode = CipherMode.ECB;
                    aes.Padding = PaddingMode.Zeros;
                    // The UTF-8 bytes of the key string are used directly as the key, so their
                    // count must be a length AES accepts.
                    aes.Key = Encoding.UTF8.GetBytes(AesKey[i]);
                    using (CryptoStream dcryptStream = new CryptoStream(inFStream, aes.CreateDecryptor(), CryptoStreamMode.Read))
                    {
                        int offset = 0;
                        int read;
                        // Each read asks for at most one chunk or what is left of the buffer; the
                        // loop ends when the buffer is full or the stream returns 0.
                        while (offset < bufSize && (read = dcryptStream.Read(outbuff[i].Buff, offset, (int)Math.Min(chunkSize, bufSize - offset))) > 0)
                        {
                            // Cancellation is checked after a read, so that chunk is neither
                            // counted nor reported.
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }
                            offset += read;
                            done += read;
                            // Overall, not per-file, percentage: with 16384 bytes in total, 8192
                            // done reports 50; a set of empty files reports 100 instead of
                            // dividing by zero.
                            worker.ReportProgress(total == 0 ? 100 : (int)Math.Min(100, done * 100 / total));
                        }
                    }
                }
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exceptions from DoWork, such as a missing file or a rejected key, arrive here
            // instead of being thrown; they are logged only if the log has been set.
            if (e.Error != null)
            {
                MainForm.Log?.Write(e.Error.ToString());
            }
            result = (e.Error == null && !e.Cancelled) ? DialogResult.OK : DialogResult.Abort;
            // Setting DialogResult on a visible modal dialog closes it; otherwise the Shown
            // handler applies result later.
            if (Visible)
            {
                DialogResult = result;
            }
        }
    }
}
