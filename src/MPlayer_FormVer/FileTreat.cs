/*
 * Scans a root folder for video or picture files and measures how much space copying them would
 * need. GetFileDictionary calls GetFileList, which chooses a file-name pattern and calls GetFiles.
 * GetFiles checks only the direct subfolders whose whole name is NORMAL, MANUAL, EVENT, PARKING or
 * PICTURE, ignoring case, and takes the files directly inside them whose whole name fits the
 * pattern. It wraps each file in a DCFInfo and sorts the list. The results are keyed by FilePath.
 * GetTotalBytes sums raw file sizes, while GetRequiredBytes rounds each size up to the
 * destination's cluster size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using WMPLib;
using System.Runtime.InteropServices;


using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer
{
    public class FileTreat
    {
        #region Win32 API
        /// <summary>
        /// Returns false on failure, and SetLastError keeps the Win32 error code for
        /// Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool GetDiskFreeSpace(string driveName_, out uint sectorPerCluster_, out uint bytesPerSector_, out uint numberOfFreeCluster, out uint totalNumberOfClusters);
        #endregion

        private WindowsMediaPlayer wmp = new WindowsMediaPlayerClass();
        /// <summary>
        /// Running count of matched files, reset by GetFileList and raised by GetFiles across every
        /// folder of one scan, used only for the progress message.
        /// </summary>
        private int fileCnt;

        /// <summary>
        /// VIDEO selects the mp4/mov pattern in GetFileList, and any other value falls to the jpg
        /// pattern.
        /// </summary>
        public enum LIST_TARGET
        {
            VIDEO,
            PICTURE,
        }

        /// <summary>
        /// Comparison delegate for List.Sort that orders paths by last-write time, oldest first.
        /// </summary>
        public static int FileDateSort(string a, string b)
        {
            FileInfo fia = new FileInfo(a);
            FileInfo fib = new FileInfo(b);

            return fia.LastWriteTime.CompareTo(fib.LastWriteTime);
        }
        
        /// <summary>
        /// 対象ファイルの総バイト数を取得する
        /// </summary>
        /// <param name="targetFiles_"></param>
        /// <returns></returns>
        public ulong GetTotalBytes( List<string> targetFiles_)
        {
            // Paths that don't exist are skipped without error, so an empty or all-missing list
            // gives 0.
            ulong total = 0;
            foreach (string file in targetFiles_)
            {
                if (File.Exists(file))
                {
                    FileInfo fi = new FileInfo(file);
                    total += (ulong)fi.Length;
                }
            }

            return total;
        }

        /// <summary>
        /// コピーに必要なバイト数を取得する（ブロック単位）
        /// </summary>
        /// <param name="destinationPath_"></param>
        /// <param name="targetFiles_"></param>
        /// <returns></returns>
        public ulong GetRequiredBytes(string destinationPath_, List<string> targetFiles_)
        {
            ulong required = 0;

            uint sectorPerCluster;
            uint bytesPerSector;
            uint freeClusters;
            uint totalCluster;
            // ドライブ情報の取得（ファイルシステム依存）
            if (!GetDiskFreeSpace(destinationPath_,
                                  out sectorPerCluster, out bytesPerSector,
                                  out freeClusters, out totalCluster))
            {
                // ulong.MaxValue is larger than any real free-space figure, so a failed drive
                // query never looks as if the files fit.
                return ulong.MaxValue;
            }
            // Cluster size, for example 8 sectors of 512 bytes gives 4096.
            uint blockSize = bytesPerSector * sectorPerCluster;

            foreach (string file in targetFiles_)
            {
                if (File.Exists(file))
                {
                    FileInfo fi = new FileInfo(file);
                    // Rounds up to whole clusters: a 5000-byte file gives 5000/4096 = 1.22,
                    // ceiling 2, so 8192 bytes, and a zero-length file needs 0.
                    ulong filesize = (ulong)Math.Ceiling((double)fi.Length / blockSize) * blockSize;
                    required += filesize;
                }
            }

            return required;
        }


        /// <summary>
        /// ファイル情報の辞書データを取得する
        /// </summary>
        public Dictionary<string, DCFInfo> GetFileDictionary(string baseFolder, LIST_TARGET listTarget)
        {
            Dictionary<string, DCFInfo> fileDictionary = new Dictionary<string, DCFInfo>();
            try
            {
                foreach (var info in GetFileList(baseFolder, listTarget))
                {
                    // Add throws on a duplicate FilePath, and the catch below then returns the
                    // entries added before it.
                    fileDictionary.Add(info.FilePath, info);
                }
            }
            catch
            {
                Console.WriteLine(Resources.STRING_NO_FILE);
            }

            return fileDictionary;
        }

        /// <summary>
        /// 情報ファイルパスのリストを取得する
        /// </summary>
        /// <param name="dinfo"></param>
        /// <returns></returns>
        public List<string> GetInfoFiles(Dictionary<string, DCFInfo> dinfo)
        {
            List<string> paths = new List<string>();
            // Keeps only entries whose info file exists on disk.
            foreach (var data in dinfo.Where(data => File.Exists(data.Value.InfoFilePath)))
            {
                paths.Add(data.Value.InfoFilePath);
            }
            return paths;
        }

        /// <summary>
        /// プレイリストにファイル情報を追加する
        /// </summary>
        /// <param name="player_"></param>
        /// <param name="dcfFileNames"></param>
        public void AddPlayList(ref VideoPlayer player_, ref Dictionary<string, DCFInfo> dcfFileNames, bool newPlayList = true)
        {
            player_.ClearPlayList();
            // Both lists come from the same dictionary enumeration, so index i of the second-path
            // list belongs to index i of the first.
            player_.AddPlaylist(dcfFileNames.Select(d => d.Value.FilePath).ToList(), dcfFileNames.Select(d => d.Value.FilePath2nd).ToList(), false);
        }

        /// <summary>
        /// ファイルパスを置き換える
        /// </summary>
        /// <param name="filePath_"></param>
        /// <param name="sourcDir_"></param>
        /// <param name="destiDir_"></param>
        /// <returns></returns>
        public string ReplacePath(string filePath_, string sourcDir_, string destiDir_)
        {
            // Paths are made absolute before matching so relative and absolute forms compare
            // equal.
            string path = Path.GetFullPath(filePath_);
            string sDir = Path.GetFullPath(sourcDir_);
            string dDir = Path.GetFullPath(destiDir_);

            // The trailing separator stops "C:\src" from matching inside "C:\src2\...".
            if (sDir.Last() != Path.DirectorySeparatorChar) { sDir += Path.DirectorySeparatorChar; }
            if (dDir.Last() != Path.DirectorySeparatorChar) { dDir += Path.DirectorySeparatorChar; }

            // For example, C:\src\x\y.mp4 with C:\src and D:\dst gives D:\dst\x\y.mp4, and Replace
            // is case-sensitive and replaces every occurrence.
            return path.Replace(sDir, dDir);
        }

        /// <summary>
        /// ファイル一覧を取得
        /// </summary>
        /// <param name="inputPath_"></param>
        /// <returns></returns>
        private List<DCFInfo> GetFileList(string inputPath_, LIST_TARGET listTarget)
        {
            fileCnt = 0;
            List<DCFInfo> files = new List<DCFInfo>();

            // An empty path returns an empty list without touching the disk.
            if (inputPath_ == string.Empty)
            {
                return files;
            }

            try
            {
                switch (listTarget)
                {
                    case LIST_TARGET.VIDEO:
                        // Requires F_, two 12-digit date-time stamps with month 01-12, day 01-31,
                        // hour 00-23 and minute and second 00-59 separated by an underscore, then
                        // _N, _E or _M and the extension.
                        string filePattern = @"([F]_)([\d][\d])([\d][\d])(0[1-9]|1[0-2])(0[1-9]|[1-2][\d]|3[0-1])([0-1][\d]|2[0-3])([0-5][\d])([0-5][\d])(_)([\d][\d])([\d][\d])(0[1-9]|1[0-2])(0[1-9]|[1-2][\d]|3[0-1])([0-1][\d]|2[0-3])([0-5][\d])([0-5][\d])(_[NEM])\.(mp4|MP4|mov|MOV)";

                        files = GetFiles(inputPath_,
                                         @"(NORMAL|MANUAL|EVENT|PARKING|PICTURE)",
                                         filePattern);
                        break;

                    default:
                        string filePatternPic = @"([F]_)([\d][\d])([\d][\d])(0[1-9]|1[0-2])(0[1-9]|[1-2][\d]|3[0-1])([0-1][\d]|2[0-3])([0-5][\d])([0-5][\d])(_)([\d][\d])([\d][\d])(0[1-9]|1[0-2])(0[1-9]|[1-2][\d]|3[0-1])([0-1][\d]|2[0-3])([0-5][\d])([0-5][\d])(_[NEM])\.(jpg|JPG)";
                        files = GetFiles(inputPath_,
                                         @"(NORMAL|MANUAL|EVENT|PARKING|PICTURE)",
                                         filePatternPic);
                        break;
                }
            }
            catch (Exception)
            {
            }

            return files;
        }

        private List<DCFInfo> GetFiles(string rootPath_, string folderPattern, string filePattern)
        {
            Regex regxFolder = new Regex(folderPattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Regex regxVideo = new Regex(filePattern, RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
            List<DCFInfo> files = new List<DCFInfo>();
                        
            // 着目フォルダ以下のフォルダを検索
            foreach (string dir in Directory.GetDirectories(rootPath_).Where(d => regxFolder.Match(Path.GetFileName(d)).Length == Path.GetFileName(d).Length))
            {
                IEnumerable<string> matchedFiles = Directory.GetFiles(dir).Where(d => regxVideo.Match(Path.GetFileName(d)).Length == Path.GetFileName(d).Length).ToList();
                
                // 該当フォルダ以下のファイルを検索
                foreach (string file in matchedFiles)
                {
                    fileCnt++;
                    // The message shows the running total across folders against this folder's
                    // match count, and DoEvents lets the form repaint during long scans.
                    MainForm.Instance.SetLoadWaitingMsg(string.Format(MainForm.Instance.LoadWaitingSaveMsg, fileCnt, matchedFiles.Count()));
                    files.Add(new DCFInfo(file));
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            // 名前でソートする
            files.Sort(DCFInfo.DcfFileNameSort);

            return files;
        }


    }
}
