/*
 * Describes one recorded video and finds the files that go with it: a position log (.NMEA), a
 * rear-camera video, hash files for the front and rear videos, and a thumbnail path. It also works
 * out the recording time from the file name. The constructor fills these in a fixed order, each
 * Get method reading properties set before it, and stores each result through the matching Set
 * method. Each lookup tries the video's own folder first; for videos inside folders named NORMAL,
 * EVENT, MANUAL or PARKING, the log and hash lookups also try sibling folders one level up. The
 * two static methods are comparisons for sorting lists of these objects.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace MPlayer_FormVer.DataClass
{
    /// <summary>
    /// ビデオ ＆ ＸＭＬファイル情報を保持するクラス
    /// </summary>
    public class DCFInfo
    {
        /// <summary>
        /// FilePath must be assigned first because every lookup reads it. The rear video must be
        /// found before its hash file, since GetHashFile2ndPath returns null while FilePath2nd is
        /// still null. FileDate and ThumbPath both read MainForm.Instance, so the main form must
        /// exist before any instance is built.
        /// </summary>
        public DCFInfo(string fileName)
        {
            FilePath = fileName;
            FileDate = GetTimeFromFileName(fileName);
            SetDriveInfoFilePath(GetDriveInfoFilePath());
            Set2ndFilePath(Get2ndFilePath());
            SetHashFilePath(GetHashFilePath());
            SetHashFile2ndPath(GetHashFile2ndPath());

            // The thumbnail lives in a thumbs folder under the application files path, named by
            // PlayListWindow.CreateThumbFileName for this video; the path is only built here, not
            // checked or created.
            ThumbPath = Path.Combine( MainForm.Instance.AppFilesPath, "thumbs",  ChildForms.PlayListWindow.CreateThumbFileName(fileName));
        }
        /// <summary>
        /// 情報ファイルのフルパス(.NMEA)
        /// </summary>
        public string InfoFilePath { get; set; }
        /// <summary>
        /// Set from GetHashFilePath; it may name a file that doesn't exist, because that lookup
        /// falls back to the same-folder path.
        /// </summary>
        public string HashFilePath { get; set; }
        /// <summary>
        /// Rear-camera video found by Get2ndFilePath, or null when none was found.
        /// </summary>
        public string FilePath2nd { get; set; }
        /// <summary>
        /// Hash file for the rear video; null whenever FilePath2nd is null.
        /// </summary>
        public string HashFilePath2nd { get; set; }
        /// <summary>
        /// Not assigned by this class.
        /// </summary>
        public double Duration {get; set;}
        /// <summary>
        /// ビデオファイルのフルパス
        /// </summary>
        public string FilePath { get; set; }
        /// <summary>
        /// Recording time from GetTimeFromFileName, already shifted by the time-zone offset when
        /// the application treats file times as UTC.
        /// </summary>
        public DateTime FileDate { get; set; }
        /// <summary>
        /// Not assigned by this class.
        /// </summary>
        public string TripID { get; set; }
        public string ThumbPath { get; set; }

        /// <summary>
        /// DCF 日時を比較
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int DcfDateSort(DCFInfo a, DCFInfo b)
        {
            // Comparison for List.Sort that orders by FileDate, earliest first; equal times
            // compare as 0, so their relative order after sorting is not fixed.
            return a.FileDate.CompareTo(b.FileDate);
        }

        /// <summary>
        /// DCF FIle 名で比較
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int DcfFileNameSort(DCFInfo a, DCFInfo b)
        {
            // Compares only the file names with the culture-aware string CompareTo, so folders are
            // ignored and two videos with the same name in different folders compare as equal.
            return Path.GetFileName(a.FilePath).CompareTo(Path.GetFileName(b.FilePath));
        }

        public void SetDriveInfoFilePath(string path)
        {
            InfoFilePath = path;
        }

        /// <summary>
        /// NMEA ファイルを探す
        /// </summary>
        public string GetDriveInfoFilePath()
        {
            //このビデオファイルが表示している動画と同じフォルダにNMEAファイルがあれば、その情報を利用する
            string dirPath = Path.GetDirectoryName(FilePath);
            // Name of the folder holding the video, e.g. NORMAL; it decides below whether sibling
            // folders are searched.
            string dirName = Path.GetFileName(dirPath);
            string filename = Path.GetFileNameWithoutExtension(FilePath);
            // The log shares the video name except for its first character, which becomes N:
            // FR_20111031_080102_EVN gives NR_20111031_080102_EVN. A name with no characters would
            // make Remove throw.
            filename = filename.Remove(0, 1);       //先頭の1文字をNに置き換える
            filename = filename.Insert(0, "N");

            // First candidate: the log next to the video.
            string nmeaPath = Path.Combine(dirPath, filename + ".NMEA");

            //・[NORMAL]、[EVENT]、[MANUAL]、[PARKING]以外に動画ファイルが存在した場合は、
            //  NMEAファイルを[NORMAL]、[EVENT]、[MANUAL]、[PARKING]ディレクトリから検索する。
            if (!File.Exists(nmeaPath))
            {
                //[NORMAL]、[EVENT]、[MANUAL]、[PARKING]ディレクトリ向けに検索する処理
                string aTarget = ((dirName == "NORMAL" || dirName == "EVENT" || dirName == "MANUAL" || dirName == "PARKING") ? dirName : string.Empty);
                // Only a folder named exactly NORMAL, EVENT, MANUAL or PARKING (case-sensitive)
                // gets the second search.
                if (!string.IsNullOrEmpty(aTarget))
                {

                    string toFolderName = @"..\NMEA\";

                    // Builds e.g. X:\DRV\EVENT\..\NMEA\EVENT\NR_20111031_080102_EVN.NMEA, an NMEA
                    // folder beside the video's folder with a subfolder of the same name; the ..
                    // segment is kept in the string and File.Exists resolves it.
                    string targetPath = Path.Combine(dirPath, toFolderName + aTarget, filename + ".NMEA");
                    if (File.Exists(targetPath))
                    {
                        return targetPath;
                    }
                   
                }

            }
            
            // When neither file exists the same-folder path is still returned, so InfoFilePath can
            // point at a missing file and readers must check for it.
            return nmeaPath;

        }

        public void SetHashFilePath(string path)
        {
            HashFilePath = path;
        }
        //ディレクトリ構造のパターン
        //ドライブ --> HASH_NORMAL --> HASH or　ドライブ --> NORMAL --> HASH
        //ドライブ --> HASH_EVENT　 --> HASH or  ドライブ --> EVENT  --> HASH
        //以上の２パターンがあるので、ハッシュファイルの検索対象としてそれらのフォルダも
        //対象として加える。
        public string  GetHashFilePath()
        {//このビデオファイルが表示している動画と同じフォルダにHASHファイルがあれば、その情報を利用する
            string dirpath = Path.GetDirectoryName(FilePath);                           //HASH_EVENT, HASH_NORMALの一つ上の階層となる。たとえばdisk:\DRVIEW
            string dirName = Path.GetFileName(dirpath);                                 //HASH_EVENT
            string filename = Path.GetFileNameWithoutExtension(FilePath);               //FR_20111031_080102_EVN

            // Unlike the log, the hash file keeps the video's full name, first letter included.
            string hashpath = Path.Combine(dirpath,  filename + ".HASH");        //G:\DRVIEW\FR_20111031_080102_EVN.HASH
            if (File.Exists(hashpath))
            {
                return hashpath;
            }

            //FR_20111031_080102_EVN.AVIというファイルがあったときに、
            //G:\HASH_EVENTからFR_20111031_080102_EVN.HASHを探す場合、disk:\DRVIEW\..\HASH_EVENT\FR_20111031_080102_EVN.AVI
            //という相対パスを作る必要がある。ドライブ名、先頭のドライブ名のフォルダ、の順番になっていることが条件。
            string aTarget = ((dirName == "NORMAL" || dirName == "EVENT" || dirName == "MANUAL" || dirName == "PARKING") ? dirName : string.Empty);
            if (!string.IsNullOrEmpty(aTarget))
            {
                // Sibling HASH_NORMAL is tried before HASH_EVENT for all four folder names,
                // because aTarget only gates this block and is not part of the path; an EVENT
                // video whose hash exists in both places gets the HASH_NORMAL one.
                string toFolderName = @"..\HASH_NORMAL\";
                string targetPath = Path.Combine(dirpath, toFolderName , filename + ".HASH");
                if (File.Exists(targetPath))
                {
                    return targetPath;
                }

                toFolderName = @"..\HASH_EVENT\";
                targetPath = Path.Combine(dirpath,  toFolderName,  filename + ".HASH");
                if (File.Exists(targetPath))
                {
                    return targetPath;
                }
            }

            // Fallback as in the log lookup: the same-folder path, whether or not it exists.
            return hashpath;
        }

        public void SetHashFile2ndPath(string path)
        {
            HashFilePath2nd = path;
        }

        //ディレクトリ構造のパターン
        //ドライブ --> HASH_NORMAL --> HASH or　ドライブ --> NORMAL --> HASH
        //ドライブ --> HASH_EVENT　 --> HASH or  ドライブ --> EVENT  --> HASH
        //以上の２パターンがあるので、ハッシュファイルの検索対象としてそれらのフォルダも
        //対象として加える。
        public string GetHashFile2ndPath()
        {//このビデオファイルが表示している動画と同じフォルダにHASHファイルがあれば、その情報を利用する
            // Same search as GetHashFilePath, applied to the rear video; with no rear video there
            // is nothing to look up.
            if (FilePath2nd == null)
            {
                return null;
            }
            string dirpath = Path.GetDirectoryName(FilePath2nd);                           //HASH_EVENT, HASH_NORMALの一つ上の階層となる。たとえばdisk:\DRVIEW
            string dirName = Path.GetFileName(dirpath);                                 //HASH_EVENT
            string filename = Path.GetFileNameWithoutExtension(FilePath2nd);               //FR_20111031_080102_EVN

            string hashpath = Path.Combine(dirpath, filename + ".HASH");        //G:\DRVIEW\FR_20111031_080102_EVN.HASH
            if (File.Exists(hashpath))
            {
                return hashpath;
            }

            //FR_20111031_080102_EVN.AVIというファイルがあったときに、
            //G:\HASH_EVENTからFR_20111031_080102_EVN.HASHを探す場合、disk:\DRVIEW\..\HASH_EVENT\FR_20111031_080102_EVN.AVI
            //という相対パスを作る必要がある。ドライブ名、先頭のドライブ名のフォルダ、の順番になっていることが条件。
            string aTarget = ((dirName == "NORMAL" || dirName == "EVENT" || dirName == "MANUAL" || dirName == "PARKING") ? dirName : string.Empty);
            if (!string.IsNullOrEmpty(aTarget))
            {
                // Same order as for the front video: HASH_NORMAL first, then HASH_EVENT.
                string toFolderName = @"..\HASH_NORMAL\";
                string targetPath = Path.Combine(dirpath, toFolderName, filename + ".HASH");
                if (File.Exists(targetPath))
                {
                    return targetPath;
                }

                toFolderName = @"..\HASH_EVENT\";
                targetPath = Path.Combine(dirpath, toFolderName, filename + ".HASH");
                if (File.Exists(targetPath))
                {
                    return targetPath;
                }
            }

            return hashpath;
        }

        public void Set2ndFilePath(string path)
        {
            FilePath2nd = path;
        }

        /// <summary>
        /// リア側のビデオファイルを探す
        /// </summary>
        /// <returns></returns>
        public string Get2ndFilePath()
        {
            string dirPath = Path.GetDirectoryName(FilePath);
            string fileNameWithOutExt = Path.GetFileNameWithoutExtension(FilePath);
            string fileExt = Path.GetExtension(FilePath);

            // Only names starting with an uppercase F are paired; First() throws on a name with no
            // characters.
            if (fileNameWithOutExt.First() == 'F')
            {
                string fileNameInDcf = fileNameWithOutExt;
                fileNameInDcf = fileNameInDcf.Remove(0, 1);                    //先頭のFをRに置き換える
                // Same folder and extension with the leading F replaced by R:
                // FR_20111031_080102_EVN.AVI pairs with RR_20111031_080102_EVN.AVI.
                string path = Path.Combine(dirPath, fileNameInDcf.Insert(0, "R")) + fileExt;
                if (File.Exists(path))
                {
                    return path;
                }
            }

            // Null both for names not starting with F and when the R file is absent.
            return null;
        }

        public string GetEventName()
        {
            // The event kind comes from the name of the folder holding the video, not from the
            // file name.
            string folderName = Path.GetFileName(Path.GetDirectoryName(FilePath));
            // Upper-casing makes this match case-insensitive, unlike the folder checks in the path
            // lookups.
            switch (folderName.ToUpper())
            {
                case "EVENT":
                    return Properties.Resources.STRING_EVENT_EVENTREC;
                case "ABRUPT":
                    // Sub-kinds are shown as the general event label, two spaces and a Japanese
                    // description.
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  急ハンドル";
                case "ACCELERATION":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  急加速";
                case "DECELERATION":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  急減速";
                case "IMPACT":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  衝撃";
                case "OVERSPEED":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  速度超過";
                case "FLUCTUATION":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  ふらつき";
                case "FCMD":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  発信遅れ";
                case "FCWS":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  前方衝突";
                case "LDS":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  車線逸脱";
                case "DROWSINESS":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  居眠り検知";
                case "DISTRACTION":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  脇見運転検知";
                case "PHONE":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  携帯電話検知";
                case "SNAPSHOT":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  スナップショット";
                case "EXTERNALEVENT1":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  外部イベント①";
                case "EXTERNALEVENT2":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  外部イベント②";
                case "EXTERNALEVENT3":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  外部イベント➂";
                case "EXTERNALEVENT4":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  外部イベント④";
                case "EXTERNALEVENT5":
                    return Properties.Resources.STRING_EVENT_EVENTREC + "  外部イベント⑤";

                case "MANUAL":
                    // Manual and parking recordings get their own labels instead of the event
                    // prefix.
                    return Properties.Resources.STRING_EVENT_MANUAL;
                case "PARKING":
                    return Properties.Resources.STRING_EVENT_PARKING;

                // Any unrecognised folder yields the same empty string as NORMAL, so callers can't
                // tell the two apart.
                default:
                case "NORMAL":
                    return string.Empty;
            }
        }

        //DCF_Fileの格納されているファイル名から日時を算出する
        public DateTime GetTimeFromFileName(string filePath)
        {
            // Only the length of this pattern (14) is used; the digits are read as fixed
            // two-character pairs.
            const string fileNameFormat = "YYYYMMDDHHmmss";
            string fileName = Path.GetFileNameWithoutExtension(filePath);

            // Offset in minutes, applied only when file names are treated as UTC; otherwise it is
            // 0 and the parsed time is kept as is.
            short dcfTimezone = MainForm.Instance.IsFileUtc ? MainForm.Instance.TimeZone : (short)0;

            string[] nameSplit = fileName.Split('_');
            //ファイル名がアンダーバーで4つ以上に分割されていれば3番目の文字列を使い、
            //その長さがYYYYMMDDHHmmssの長さに等しければ、これを時刻情報として使用する。
            if (nameSplit.Length > 3)
            {
                // E.g. A_B_20111031080102_C splits into four parts and the third, 20111031080102,
                // is used; names with fewer than four parts are used whole and must themselves be
                // 14 characters to be parsed.
                fileName = nameSplit[2];
            }

            if (fileName.Length == fileNameFormat.Length)
            {
                int[] dateParts = new int[7];
                try
                {
                    for (int i = 0; i < dateParts.Length; i++)
                    {
                        // Seven pairs: 20111031080102 gives 20, 11, 10, 31, 08, 01, 02.
                        dateParts[i] = StrParse.ToInt32( fileName.Substring(i * 2, 2));
                    }
                    // The first two pairs combine as 20*100+11 = 2011, giving 2011-10-31 08:01:02
                    // before the offset. Out-of-range parts such as month 13 make the constructor
                    // throw, which lands in the catch.
                    DateTime recDay = new DateTime(dateParts[0] * 100 + dateParts[1], dateParts[2], dateParts[3], dateParts[4], dateParts[5], dateParts[6]);
                    recDay = recDay.AddMinutes(dcfTimezone);
                    return recDay;
                }
                catch
                {
                    // Any failure while parsing falls back to the file's last write time, shifted
                    // by the same offset.
                    return new FileInfo(filePath).LastWriteTime.AddMinutes(dcfTimezone);
                }
            }

            // Names of any other length also use the last write time.
            return new FileInfo(filePath).LastWriteTime.AddMinutes(dcfTimezone);
        }

    }
}
