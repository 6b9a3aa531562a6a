/*
 * Appends timestamped lines to one log file, or drops them when the destination is NONE. Each line
 * carries local time to the millisecond and the managed thread id. A lock makes appends from
 * several threads on the same instance go one at a time. The format overload builds the text and
 * hands it to the plain overload.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace MPlayer_FormVer
{
    /// <summary>
    /// ログ出力 (DSP.log / std.log)
    /// </summary>
    public class LogWriter
    {
        public enum OUTPUT_DEST : int
        {
            FILE = 0,
            NONE = 1,
        }

        private readonly object lockObj = new object();
        private readonly OUTPUT_DEST dest;
        private readonly string filePath;

        public LogWriter(OUTPUT_DEST dest_, string filePath_)
        {
            dest = dest_;
            filePath = filePath_;
            // Creates the log folder up front so later appends do not fail on a missing directory.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        }

        public void Write(string text)
        {
            if (dest != OUTPUT_DEST.FILE) return;
            string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy/MM/dd HH:mm:ss.fff} [{1}] {2}{3}",
                DateTime.Now, Thread.CurrentThread.ManagedThreadId, text, Environment.NewLine);
            lock (lockObj)
            {
                try
                {
                    // An IOException, for example while another process holds the file, is
                    // swallowed, so that line is lost and the caller never sees the error.
                    File.AppendAllText(filePath, line);
                }
                catch (IOException)
                {
                }
            }
        }

        // 書式に無い引数(例外など)も書き残す
        public void Write(string format, params object[] args)
        {
            string text;
            try
            {
                text = string.Format(CultureInfo.InvariantCulture, format, args);
                for (int i = 0; i < args.Length; i++)
                {
                    // Arguments with no placeholder are appended after a space: Write("open {0}",
                    // path, ex) logs the path followed by ex.
                    if (format.IndexOf("{" + i, StringComparison.Ordinal) < 0) text += " " + args[i];
                }
            }
            catch (FormatException)
            {
                // A malformed format falls back to the raw format text followed by all arguments,
                // separated by spaces.
                text = format + " " + string.Join(" ", args);
            }
            Write(text);
        }
    }
}
