/*
 * Holds the recorder settings (impact detection level, clip length, audio, rear camera, video
 * quality, time zone and wireless band) and converts them to and from moto_settings.ini in a given
 * folder through IniFile's one-line-per-key format. Each array-mapped enum's number is the index
 * into its string array, so enums and arrays must stay in the same order. Read fills every
 * property, using a default whenever a key is missing or its text is unknown, and returns false if
 * any key was missing. Write truncates the file with its first key and appends the rest;
 * ResetWrite overwrites the whole file with a single DVR_RESET ON line.
 */
using System;
using System.IO;

using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer.DataClass
{
    /// <summary>
    /// 設定情報
    /// </summary>
    public class MotoData
    {
        #region 定数宣言

        /// <summary>
        /// Fallback used by Read when the stored time-zone text matches no array entry.
        /// </summary>
        const TIME_ZONE TIME_ZONE_DEFAULT_VALUE = TIME_ZONE.UTC;

        /// <summary>
        /// Read treats any audio or rear-camera value other than exactly OFF as on, a missing key
        /// included.
        /// </summary>
        const string INI_STRING_OFF = "OFF";

        /// <summary>
        /// L3 serves as the default text passed to the impact-level lookup; conversion itself goes
        /// through the INI_STRING_IMPACT_LEVEL array.
        /// </summary>
        const string INI_STRING_IMPACT_LEVEL_L1 = "L1";
        const string INI_STRING_IMPACT_LEVEL_L2 = "L2";
        const string INI_STRING_IMPACT_LEVEL_L3 = "L3";
        const string INI_STRING_IMPACT_LEVEL_L4 = "L4";
        const string INI_STRING_IMPACT_LEVEL_L5 = "L5";

        /// <summary>
        /// 1min is the default text for the clip-length lookup.
        /// </summary>
        const string INI_STRING_VIDEO_CLIP_TIME_30SEC = "30sec";
        const string INI_STRING_VIDEO_CLIP_TIME_1MIN = "1min";
        const string INI_STRING_VIDEO_CLIP_TIME_3MIN = "3min";

        /// <summary>
        /// These strings are listed again in INI_STRING_TIME_ZONE in enum order; the enum value
        /// picks the text that is written.
        /// </summary>
        const string INI_STRING_TIME_ZONE_CHAST_D = "CHAST_D";
        const string INI_STRING_TIME_ZONE_CHAST = "CHAST";
        const string INI_STRING_TIME_ZONE_NZST_D = "NZST_D";
        const string INI_STRING_TIME_ZONE_NZST = "NZST";
        const string INI_STRING_TIME_ZONE_LHST_D = "LHST_D";
        const string INI_STRING_TIME_ZONE_LHST = "LHST";
        const string INI_STRING_TIME_ZONE_AEST_D = "AEST_D";
        const string INI_STRING_TIME_ZONE_AEST = "AEST";
        const string INI_STRING_TIME_ZONE_ACST_D = "ACST_D";
        const string INI_STRING_TIME_ZONE_ACST = "ACST";
        const string INI_STRING_TIME_ZONE_AWST = "AWST";
        const string INI_STRING_TIME_ZONE_JST = "JST";
        const string INI_STRING_TIME_ZONE_CST_CHN = "CST_CHN";
        const string INI_STRING_TIME_ZONE_UTC = "UTC";
        const string INI_STRING_TIME_ZONE_NST_CAN_D = "NST_CAN_D";
        const string INI_STRING_TIME_ZONE_NST_CANA = "NST_CAN";
        const string INI_STRING_TIME_ZONE_AST_CAN_D = "AST_CAN_D";
        const string INI_STRING_TIME_ZONE_AST_CANA = "AST_CAN";
        const string INI_STRING_TIME_ZONE_EST_USA_D = "EST_USA_D";
        const string INI_STRING_TIME_ZONE_EST_USA = "EST_USA";
        const string INI_STRING_TIME_ZONE_CST_USA_D = "CST_USA_D";
        const string INI_STRING_TIME_ZONE_CST_USA = "CST_USA";
        const string INI_STRING_TIME_ZONE_MST_USA_D = "MST_USA_D";
        const string INI_STRING_TIME_ZONE_MST_USA = "MST_USA";
        const string INI_STRING_TIME_ZONE_PST_USA_D = "PST_USA_D";
        const string INI_STRING_TIME_ZONE_PST_USA = "PST_USA";
        const string INI_STRING_TIME_ZONE_AKST_USA_D = "AKST_USA_D";
        const string INI_STRING_TIME_ZONE_AKST_USA = "AKST_USA";
        const string INI_STRING_TIME_ZONE_HAST_USA_D = "HAST_USA_D";
        const string INI_STRING_TIME_ZONE_HAST_USA = "HAST_USA";

        /// <summary>
        /// Default text for the time-zone lookup; UTC sits at index 13 of the array, the same
        /// number as TIME_ZONE.UTC.
        /// </summary>
        const string TIME_ZONE_DEFAULT_STRING = "UTC";

        #endregion

        #region 列挙パラメータ

        /// <summary>
        /// 衝撃検出レベル
        /// </summary>
        public enum IMPACT_LEVEL : int
        {
            /// <summary>
            /// Values 0 to 5 are indexes into INI_STRING_IMPACT_LEVEL, so OFF is stored as OFF and
            /// L3 as L3.
            /// </summary>
            OFF = 0,
            L1,
            L2,
            L3,
            L4,
            L5,
        }

        /// <summary>
        /// ビデオ映像時間
        /// </summary>
        public enum VIDEO_CLIP_TIME : int
        {
            /// <summary>
            /// Values 0 to 2 index INI_STRING_VIDEO_CLIP_TIME: MIN_3 (2) is written as 3min.
            /// </summary>
            SEC_30 = 0,
            MIN_1,
            MIN_3,
        }

        /// <summary>
        /// ビデオ保存画質
        /// </summary>
        public enum VIDEO_QUALITY : int
        {
            /// <summary>
            /// Not array-mapped: Read and Write compare against the FINE and NORMAL strings
            /// directly.
            /// </summary>
            FINE = 0,
            NORMAL,
        }

        /// <summary>
        /// タイムゾーンオフセット値
        /// </summary>
        public enum TIME_ZONE : int
        {
            /// <summary>
            /// Thirty values, 0 to 29, in the same order as INI_STRING_TIME_ZONE; SetTimeZone
            /// accepts exactly these numbers, so inserting or reordering members changes both the
            /// written text and the meaning of numbers passed in.
            /// </summary>
            CHAST_D = 0,    //チャタム諸島標準（サマータイム）UTC+13:45
            CHAST,          //チャタム諸島標準 UTC+12:45
            NZST_D,         //ニュージーランド標準（サマータイム）UTC+13
            NZST,           //ニュージーランド標準 UTC+12
            LHST_D,         //ロードハウ島標準（サマータイム）UTC+11
            LHST,           //ロードハウ島標準 UTC+10:30
            AEST_D,         //オーストラリア東部標準（夏季）UTC+11
            ACST_D,         //オーストラリア中部標準（夏季）UTC+10:30
            AEST,           //オーストラリア東部標準 UTC+10
            ACST,           //オーストラリア中部標準 UTC+09:30
            AWST,           //オーストラリア西部標準 UTC+08
            JST,            //日本標準 UTC+09
            CST_CHN,        //チャイナ標準 UTC+08
            UTC,            //協定世界時 UTC
            NST_CAN_D,      //ニューファンドランド時間（夏季）UTC-2:30
            NST_CAN,        //ニューファンドランド時間 UTC-3:30
            AST_CAN_D,      //大西洋時間（夏季）UTC-3
            AST_CAN,        //大西洋時間 UTC-4
            EST_USA_D,      //東部標準時（夏季時）UTC-4
            EST_USA,        //東部標準時 UTC-5
            CST_USA_D,      //中央標準時（夏季時）UTC-5
            CST_USA,        //中部標準時 UTC-6
            MST_USA_D,      //山岳部標準時（夏季時）UTC-6
            MST_USA,        //山岳部標準時 UTC-7
            PST_USA_D,      //太平洋標準時（夏季時）UTC-7
            PST_USA,        //太平洋標準時 UTC-8
            AKST_USA_D,     //アラスカ標準時（夏季時）UTC-8
            AKST_USA,       //アラスカ標準時 UTC-9
            HAST_USA_D,     //ハワイ、アリューシャン標準時（夏季時）UTC-9
            HAST_USA,       //ハワイ、アリューシャン標準時 UTC-10 
        }

        /// <summary>
        /// 無線周波数
        /// </summary>
        public enum WIRELESS_LAN : int
        {
            /// <summary>
            /// Stored as the text 2G or 5G, not by number.
            /// </summary>
            GHZ_24 = 0,
            GHZ_5,
        }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MotoData()
        {
            // Construction defaults; Read applies its own default per key, which match these
            // except for the wireless band, where a missing key gives GHZ_5 rather than GHZ_24.
            impactLevel = IMPACT_LEVEL.L3;
            videoClipTime = VIDEO_CLIP_TIME.MIN_1;
            audio = true;
            rearCamara = true;
            videoQuality = VIDEO_QUALITY.FINE;
            timeZone = TIME_ZONE.UTC;
            wirelessLan = WIRELESS_LAN.GHZ_24;
        }

        #region フィールド

        //衝撃検知レベル
        IMPACT_LEVEL impactLevel;
        //ビデオ映像時間
        VIDEO_CLIP_TIME videoClipTime;
        //音声録音
        bool audio;
        //リアカメラ
        bool rearCamara;
        //ビデオ保存画質
        VIDEO_QUALITY videoQuality;
        //タイムゾーン
        TIME_ZONE timeZone;
        //無線周波数
        WIRELESS_LAN wirelessLan;

        //衝撃検知レベル
        string INI_KEY_IMPACT_LEVEL = "IMPACT_LEVEL";
        //ビデオ映像時間
        string INI_KEY_VIDEO_CLIP_TIME = "VIDEO_CLIP_TIME";
        //音声録音
        string INI_KEY_AUDIO = "AUDIO";
        //リアカメラ
        string INI_KEY_REAR_CAMERA = "REAR_CAMERA";
        //ビデオ保存画質
        string INI_KEY_VIDEO_QUALITY = "VIDEO_QUALITY";
        //タイムゾーン
        string INI_KEY_TIME_ZONE = "TIME_ZONE";
        //無線周波数
        string INI_KEY_WI_LAN = "WI_LAN";
        //設定初期化
        string INI_KEY_DVR_RESET = "DVR_RESET";

        /// <summary>
        /// Written for enabled audio and rear camera and for DVR_RESET; also the default text for
        /// the audio and rear-camera lookups.
        /// </summary>
        string INI_STRING_ON = "ON"; 
        /// <summary>
        /// 衝撃検出レベル iniの文字列
        /// </summary>
        string[] INI_STRING_IMPACT_LEVEL = new string[]  
        {
            "OFF", "L1", "L2", "L3", "L4", "L5"
        };

        /// <summary>
        /// ビデオ映像時間
        /// </summary>
        string[] INI_STRING_VIDEO_CLIP_TIME = new string[]
        {
            "30sec", "1min", "3min"
        };

        /// <summary>
        /// Read recognises only the exact text NORMAL; anything else, lowercase normal included,
        /// becomes FINE.
        /// </summary>
        string INI_STRING_VIDEO_QUALITY_FINE = "FINE";
        string INI_STRING_VIDEO_QUALITY_NORMAL = "NORMAL";

        /// <summary>
        /// タイムゾーンの文字列
        /// </summary>
        string[] INI_STRING_TIME_ZONE = new string[]
        {
            INI_STRING_TIME_ZONE_CHAST_D,
            INI_STRING_TIME_ZONE_CHAST,
            INI_STRING_TIME_ZONE_NZST_D,
            INI_STRING_TIME_ZONE_NZST,
            INI_STRING_TIME_ZONE_LHST_D,
            INI_STRING_TIME_ZONE_LHST,
            INI_STRING_TIME_ZONE_AEST_D,
            INI_STRING_TIME_ZONE_ACST_D,
            INI_STRING_TIME_ZONE_AEST,
            INI_STRING_TIME_ZONE_ACST,
            INI_STRING_TIME_ZONE_AWST,
            INI_STRING_TIME_ZONE_JST,
            INI_STRING_TIME_ZONE_CST_CHN,
            INI_STRING_TIME_ZONE_UTC,
            INI_STRING_TIME_ZONE_NST_CAN_D,
            INI_STRING_TIME_ZONE_NST_CANA,
            INI_STRING_TIME_ZONE_AST_CAN_D,
            INI_STRING_TIME_ZONE_AST_CANA,
            INI_STRING_TIME_ZONE_EST_USA_D,
            INI_STRING_TIME_ZONE_EST_USA,
            INI_STRING_TIME_ZONE_CST_USA_D,
            INI_STRING_TIME_ZONE_CST_USA,
            INI_STRING_TIME_ZONE_MST_USA_D,
            INI_STRING_TIME_ZONE_MST_USA,
            INI_STRING_TIME_ZONE_PST_USA_D,
            INI_STRING_TIME_ZONE_PST_USA,
            INI_STRING_TIME_ZONE_AKST_USA_D,
            INI_STRING_TIME_ZONE_AKST_USA,
            INI_STRING_TIME_ZONE_HAST_USA_D,
            INI_STRING_TIME_ZONE_HAST_USA        
        };

        /// <summary>
        /// 無線周波数
        /// </summary>
        string INI_STRING_WI_LAN_2_4_GHZ = "2G";
        /// <summary>
        /// Default text for the WI_LAN lookup, so a file without that key reads as 5 GHz.
        /// </summary>
        string INI_STRING_WI_LAN_5_GHZ = "5G";

        #endregion
       
        #region プロパティ

        /// <summary>
        /// 衝撃検知レベル
        /// </summary>
        public IMPACT_LEVEL ImpactLevel { get { return impactLevel; } set { impactLevel = value; } }

        /// <summary>
        /// ビデオ映像時間
        /// </summary>
        public VIDEO_CLIP_TIME VideoClipTime { get { return videoClipTime; } set { videoClipTime = value; } }

        /// <summary>
        /// 音声録音
        /// </summary>
        public bool Audio { get { return audio; } set { audio = value; } }

        /// <summary>
        /// リアカメラ
        /// </summary>
        public bool RearCamara { get { return rearCamara; } set { rearCamara = value; } }

        /// <summary>
        /// ビデオ保存画質
        /// </summary>
        public VIDEO_QUALITY VideoQuality { get { return videoQuality; } set { videoQuality = value; } }

        /// <summary>
        /// タイムゾーン
        /// </summary>
        public TIME_ZONE TimeZone { get { return timeZone; } set { timeZone = value; } }

        /// <summary>
        /// 無線周波数
        /// </summary>
        public WIRELESS_LAN WirelessLan { get { return wirelessLan; } set { wirelessLan = value; } }

        /// <summary>
        /// Enum.IsDefined limits the number to 0–29: 11 sets JST and returns true, while 30 or -1
        /// returns false and leaves TimeZone unchanged.
        /// </summary>
        public bool SetTimeZone(int timeZone)
        {
            //戻り値
            bool ret = false;

            //処理判定
            if (System.Enum.IsDefined(typeof(TIME_ZONE), timeZone))
            {
                TimeZone = (TIME_ZONE)System.Enum.ToObject(typeof(TIME_ZONE), timeZone);

                ret = true;
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// 設定情報読込
        /// </summary>
        /// <remarks>
        /// 設定値を格納したファイルから情報を読み込む
        /// </remarks>
        /// <param name="directory">ファイルパス</param>
        public bool Read(string directory)
        {
            //ファイルパスの生成
            string iniFilePath = Path.Combine(directory, "moto_settings.ini");

            //戻り値
            bool ret = true;
            //INIファイル操作用
            string workString = string.Empty;
            //値の変換用
            int workInt = 0;

            //衝撃検出レベル
            if (!IniFile.GetPrivateProfileString(INI_KEY_IMPACT_LEVEL, INI_STRING_IMPACT_LEVEL_L3, ref workString, iniFilePath))
            {
                //戻り値を設定
                ret = false;
            }
            //衝撃検出レベルを設定値に変換
            workInt = Array.IndexOf(INI_STRING_IMPACT_LEVEL, workString);
            // IndexOf needs an exact, case-sensitive match: L4 gives index 4 and ImpactLevel L4,
            // while l4 or an empty value gives -1 and falls back to L3. A missing key already
            // produced L3 as default text, so only the return value differs. Each lookup rescans
            // the file from the start.
            ImpactLevel = workInt < 0 ? IMPACT_LEVEL.L3 : (IMPACT_LEVEL)Enum.ToObject(typeof(IMPACT_LEVEL), workInt);

            //ビデオ映像時間
            if (!IniFile.GetPrivateProfileString(INI_KEY_VIDEO_CLIP_TIME, INI_STRING_VIDEO_CLIP_TIME_1MIN, ref workString, iniFilePath))
            {
                //戻り値を設定
                ret = false;
            }
            //ビデオ映像時間
            workInt = Array.IndexOf(INI_STRING_VIDEO_CLIP_TIME, workString);
            // 3min gives index 2, MIN_3; unknown text gives MIN_1.
            VideoClipTime = workInt < 0 ? VIDEO_CLIP_TIME.MIN_1 : (VIDEO_CLIP_TIME)Enum.ToObject(typeof(VIDEO_CLIP_TIME), workInt);

            //音声録音
            if (!IniFile.GetPrivateProfileString(INI_KEY_AUDIO, INI_STRING_ON, ref workString, iniFilePath))
            {
                //戻り値を設定
                ret = false;
            }
            //音声録音
            Audio = (INI_STRING_OFF != workString);

            //リアカメラ
            if (!IniFile.GetPrivateProfileString(INI_KEY_REAR_CAMERA, INI_STRING_ON, ref workString, iniFilePath))
            {
                //戻り値を設定
                ret = false;
            }
            //リアカメラ
            RearCamara = (INI_STRING_OFF != workString);

            //ビデオ保存画質
            if (!IniFile.GetPrivateProfileString(INI_KEY_VIDEO_QUALITY, INI_STRING_VIDEO_QUALITY_FINE, ref workString, iniFilePath))
            {
                //戻り値を設定
                ret = false;
            }
            //ビデオ保存画質
            if (INI_STRING_VIDEO_QUALITY_NORMAL  == workString)
            {
                // Only the exact text NORMAL selects NORMAL.
                VideoQuality = VIDEO_QUALITY.NORMAL;
            }
            else
            {
                VideoQuality = VIDEO_QUALITY.FINE;
            }

            //タイムゾーン
            if (!IniFile.GetPrivateProfileString(INI_KEY_TIME_ZONE, TIME_ZONE_DEFAULT_STRING, ref workString, iniFilePath))
            {
                //戻り値を設定
                ret = false;
            }
            //タイムゾーンを設定値に変換
            workInt = Array.IndexOf(INI_STRING_TIME_ZONE, workString);
            // JST gives index 11 and TimeZone JST; unknown text falls back to UTC.
            TimeZone = workInt < 0 ? TIME_ZONE_DEFAULT_VALUE : (TIME_ZONE)Enum.ToObject(typeof(TIME_ZONE), workInt);
            
            //無線周波数
            if (!IniFile.GetPrivateProfileString(INI_KEY_WI_LAN, INI_STRING_WI_LAN_5_GHZ, ref workString, iniFilePath))
            {
                //戻り値を設定
                ret = false;
            }
            //無線周波数
            if (INI_STRING_WI_LAN_2_4_GHZ == workString)
            {
                // Only the exact text 2G selects 2.4 GHz; everything else, including a missing
                // key, gives 5 GHz.
                WirelessLan = WIRELESS_LAN.GHZ_24;
            }
            else
            {
                WirelessLan = WIRELESS_LAN.GHZ_5;
            }

            //戻り値を返す
            return ret;
        }

        /// <summary>
        /// 設定情報書込み
        /// </summary>
        /// <remarks>
        /// 設定値を格納したファイルへ情報の書込を行う
        /// </remarks>
        public bool Write(string directory)
        {
            //戻り値
            bool ret = true;
            //ファイルパスの生成
            string iniFilePath = Path.Combine(directory, "moto_settings.ini");

            //衝撃検出レベル
            if (INI_STRING_IMPACT_LEVEL.Length > (int)ImpactLevel)
            {
                // The first key is written with overwrite set, so the file is truncated and
                // rebuilt from this line. The Length guard skips a value that has no string, e.g.
                // an int 6 cast to IMPACT_LEVEL, and reports false instead.
                if (!IniFile.WritePrivateProfileString(INI_KEY_IMPACT_LEVEL, INI_STRING_IMPACT_LEVEL[(int)ImpactLevel], iniFilePath, true))
                {
                    //戻り値の設定
                    ret = false;
                }
            }
            else
            {
                //戻り値の設定
                ret = false;
            }
           
            //ビデオ映像時間
            if (INI_STRING_VIDEO_CLIP_TIME.Length > (int)VideoClipTime)
            {
                // The overwrite flag is !ret: while every earlier step succeeded it is false, and
                // this line is appended after those already written.
                if (!IniFile.WritePrivateProfileString(INI_KEY_VIDEO_CLIP_TIME, INI_STRING_VIDEO_CLIP_TIME[(int)VideoClipTime], iniFilePath, !ret))
                {
                    //戻り値の設定
                    ret = false;
                }
            }
            else
            {
                //戻り値の設定
                ret = false;
            }

            //音声録音
            if (Audio)
            {
                // Booleans are stored as ON or OFF.
                if (!IniFile.WritePrivateProfileString(INI_KEY_AUDIO, INI_STRING_ON, iniFilePath, !ret))
                {
                    //戻り値の設定
                    ret = false;
                }
            }//音声録音
            else
            {
                if (!IniFile.WritePrivateProfileString(INI_KEY_AUDIO, INI_STRING_OFF, iniFilePath, !ret))
                {
                    //戻り値の設定
                    ret = false;
                }
            }

            //リアカメラ
            if (RearCamara)
            {
                if (!IniFile.WritePrivateProfileString(INI_KEY_REAR_CAMERA, INI_STRING_ON, iniFilePath,!ret))
                {
                    //戻り値の設定
                    ret = false;
                }
            }//リアカメラ
            else
            {
                if (!IniFile.WritePrivateProfileString(INI_KEY_REAR_CAMERA, INI_STRING_OFF, iniFilePath, !ret))
                {
                    //戻り値の設定
                    ret = false;
                }
            }


            //ビデオ
            if ( VIDEO_QUALITY.NORMAL  == VideoQuality)
            {
                // Anything other than NORMAL is written as FINE.
                if (!IniFile.WritePrivateProfileString(INI_KEY_VIDEO_QUALITY, INI_STRING_VIDEO_QUALITY_NORMAL, iniFilePath,  !ret))
                {
                    //戻り値の設定
                    ret = false;
                }
            }//ビデオ
            else
            {
                if (!IniFile.WritePrivateProfileString(INI_KEY_VIDEO_QUALITY, INI_STRING_VIDEO_QUALITY_FINE, iniFilePath,  !ret))
                {
                    //戻り値の設定
                    ret = false;
                }
            }

            //タイムゾーン
            if (INI_STRING_TIME_ZONE.Length > (int)TimeZone)
            {
                // Same guard as for the impact level: a TimeZone value of 30 or more writes
                // nothing and returns false.
                if (!IniFile.WritePrivateProfileString(INI_KEY_TIME_ZONE, INI_STRING_TIME_ZONE[(int)TimeZone], iniFilePath,  !ret))
                {
                    //戻り値の設定
                    ret = false;
                }
            }
            else
            {
                //戻り値の設定
                ret = false;
            }

            //無線周波数
            if (WIRELESS_LAN.GHZ_24 == WirelessLan)
            {
                // GHZ_24 is written as 2G; every other value, not only GHZ_5, is written as 5G.
                if (!IniFile.WritePrivateProfileString(INI_KEY_WI_LAN, INI_STRING_WI_LAN_2_4_GHZ, iniFilePath, !ret))
                {
                    //戻り値の設定
                    ret = false;
                }
            }
            else
            {
                if (!IniFile.WritePrivateProfileString(INI_KEY_WI_LAN, INI_STRING_WI_LAN_5_GHZ, iniFilePath, !ret))
                {
                    //戻り値の設定
                    ret = false;
                }
            }

            //戻り値を返す
            return ret;
        }
        /// <summary>
        /// 設定情報リセット
        /// </summary>
        /// <remarks>
        /// 設定初期化の指示をファイルへ書込む
        /// </remarks>
        public bool ResetWrite(string directory)
        {
            //戻り値
            bool ret = true;
            //ファイルパスの生成
            string iniFilePath = Path.Combine(directory, "moto_settings.ini");

            //設定初期化
            if (!IniFile.WritePrivateProfileString(INI_KEY_DVR_RESET, INI_STRING_ON, iniFilePath, true))
            {
                //戻り値の設定
                ret = false;
            }

            //戻り値を返す
            return ret;
        }

    }
}
