/*
 * Loads and saves application settings as an XML file named settings.xml in the folder given by
 * MainForm.Instance.AppFilesPath, using DataContractSerializer on the nested Settings class. The
 * path is built once in the constructor, so MainForm.Instance must already be set when an
 * XmlParser is created. ReadXml replaces the caller's object through ref and falls back to a
 * default Settings on any error. WriteXml overwrites the file and only reports failures to the
 * console.
 */
using System;
using System.Xml.XPath;
using System.IO;
using System.Globalization;

namespace MPlayer_FormVer
{
    public class XmlParser
    {
		//ファイルへのフルパス
		string xmlFilePath;

		//ファイル名
		string xmlFileName = "settings.xml";

		//コンストラクタ
		public XmlParser()
		{
			xmlFilePath = Path.Combine(MainForm.Instance.AppFilesPath, xmlFileName);
			
		}
		
		//xmlファイル読み込み
		public void ReadXml(ref Settings settings)
		{
			try
			{

				System.Runtime.Serialization.DataContractSerializer ser 
					= new System.Runtime.Serialization.DataContractSerializer(typeof(Settings));
				using (System.IO.FileStream fs = System.IO.File.OpenRead(xmlFilePath))
				{
					// DataContractSerializer builds the object without running its constructor or
					// field initializers, so members absent from the file stay at type defaults
					// (null, 0, false), not the Default values.
					settings = (Settings)ser.ReadObject(fs);
				}

			}
			catch
			{
				Console.WriteLine("アプリケーション設定の読み取りに失敗");
				// Any exception, such as a missing file or malformed XML, swaps in a new Settings
				// with every default applied.
				settings = new Settings();
			}

		}

		//xmlファイル書き込み
		public void WriteXml(Settings settings)
		{
			try
			{

				System.Runtime.Serialization.DataContractSerializer ser 
					= new System.Runtime.Serialization.DataContractSerializer(typeof(Settings));
				// FileMode.Create truncates an existing file before the serializer writes to it.
				using (System.IO.FileStream fs = new FileStream(xmlFilePath,FileMode.Create,FileAccess.Write))
				{
					ser.WriteObject(fs, settings);
				}

			}
			catch
			{
				// The caller gets no signal that saving failed.
				Console.WriteLine("アプリケーション設定の保存に失敗");
			}
		}

	



		[System.Runtime.Serialization.DataContractAttribute()] 
		public class Settings
		{
			/// <summary>
			/// Field initializers run before this body, so every Default field is already set when
			/// it is copied into its property.
			/// </summary>
			public Settings()
			{
				MapURL = DefaultMapURL;
				OpenLayersTileURL = DefaultTileURL;
				MapZoomLv = DefaultMapZoomLV;
				GpsMeasure = DefaultGpsMeasure;
				MaxThumbCache = DefaultMaxThumbCache;
                BackupPath = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                // Passing false skips user overrides, so the default language is always en-US
                // whatever the OS culture.
                LCID = new CultureInfo("en-US", false).LCID;
				SpeedUnit = DefaultSpeedUnit;
				Volume = DefaultVolume;
				DebugOut = DefaultDebugOut;
				LogOut = DefaultLogOut;

                //バージョン判定用
                Version osVersion = System.Environment.OSVersion.Version;

                //windows7以前のバージョンの場合DirectShow版をデフォルトとする
                if ( osVersion.Major < 6 || (osVersion.Major == 6 && osVersion.Minor < 2))
                {
                    // Versions below 6.2 choose DSP. For example, 6.1 gives DSP, while 6.2 or 10.0
                    // gives WMP.
                    PlayerMode = PLAYERMODE.DSP;            //DirectShow版の初期値
                }
                else
                {
				    PlayerMode = PLAYERMODE.WMP;			//windows media player版の初期値
                }


			}

			//地図取得URL
			public readonly string DefaultMapURL = "http://openlayers.org/api/OpenLayers.js";
			/// <summary>
			/// Only members marked DataMember are written, so the readonly Default fields never
			/// appear in the file.
			/// </summary>
			[System.Runtime.Serialization.DataMember()]
			public String MapURL { get; set; }

			//タイル現物のURL
			public readonly string DefaultTileURL = "";
			[System.Runtime.Serialization.DataMember()]
			public String OpenLayersTileURL { get; set; }

			//地図ズーム倍率
			public readonly int DefaultMapZoomLV = ConstC.MAP_INIT_ZOOM;
			[System.Runtime.Serialization.DataMember()]
			public int MapZoomLv { get; set; }


			//GPSの測位系
			public readonly string DefaultGpsMeasure = "WGS84";
			[System.Runtime.Serialization.DataMember()]
			public String GpsMeasure { get; set; }

			//最大サムネイルキャッシュファイル数
			public readonly int DefaultMaxThumbCache = ConstC.MAX_THUMB_CACHE; 
			[System.Runtime.Serialization.DataMember()]
			public int MaxThumbCache { get; set; }

			//バックアップパス
			[System.Runtime.Serialization.DataMember()]
            public String BackupPath { get; set; }

			//使用言語
			[System.Runtime.Serialization.DataMember()]
			public int LCID { get; set; }

			//速度単位
			public readonly bool DefaultSpeedUnit = Convert.ToBoolean(ConstC.SPEED_IS_MILE); //true:mile false:km
			[System.Runtime.Serialization.DataMember()]
			public bool SpeedUnit { get; set; }

			//ボリューム単位
			public readonly int DefaultVolume = 50;
			[System.Runtime.Serialization.DataMember()]
			public int Volume { get; set; }


			//プレイヤーモード
			public enum PLAYERMODE { DSP, WMP };
			[System.Runtime.Serialization.DataMember()]
			public PLAYERMODE PlayerMode { get; set; }

		    //デバッグ出力モード
			public readonly int DefaultDebugOut = 0;
			[System.Runtime.Serialization.DataMember()]
			public int DebugOut { get; set; }

			//ログ出力モード
			public readonly int DefaultLogOut = 0;
			[System.Runtime.Serialization.DataMember()]
			public int LogOut { get; set; }

		}

		public struct XmlSettings
		{
			public String KeyName;
			public String KeyValue;
		}





     
    }
}
