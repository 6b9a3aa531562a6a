/*
 * Holds shared constants: Win32 message and key codes, speed conversion factors, map defaults,
 * file, folder and executable names, and regular-expression patterns for recognising recording and
 * image file names. A second static class adds numeric `SecurityProtocolType` values for TLS
 * selection.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using System.Threading;
using MPlayer_FormVer.DataProcessing;
using System.Runtime.Serialization.Json;
using System.Net;
using System.Security.Cryptography;
using Ionic.Zip;
using System.Security.Policy;

namespace MPlayer_FormVer
{
	public static class ConstC 
	{
        /// <summary>
        /// These pair a repeat count with an interval for the multiple-launch check.
        /// </summary>
        public const int MULTIPLE_LAUNCH_CHECK_TIMES = 20;
        public const int MULTIPLE_LAUNCH_CHECK_INTERVAL = 250;

        /// <summary>
        /// Standard Win32 window-message identifiers, for comparison with a message's Msg value.
        /// </summary>
        public const int WM_KEYDOWN					= 0x0100;  
        public const int WM_LBUTTONDOWN				= 0x0201;
		public const int WM_LBUTTONDBLCLK			= 0x0203;
		public const int WM_RBUTTONDOWN				= 0x0204;
		public const int WM_RBUTTONUP				= 0x0205;
		public const int WM_RBUTTONDBLCLK			= 0x0206;

        /// <summary>
        /// Standard Win32 virtual-key codes for Esc, Space and Enter.
        /// </summary>
        public const int VK_ESCAPE = 0x1B;
        public const int VK_SPACE = 0x20;
        public const int VK_RETURN = 0x0D;

        /// <summary>
        /// Multiply a speed in the first unit by the ratio to get the second. For example, 10 knots
        /// × 1.852 gives 18.52 km/h, and 100 km/h × 0.621371 gives about 62.14 mph.
        /// </summary>
        public const double KNOT_KMH_RATIO = 1.852;
		public const double KNOT_MPH_RATIO = 1.15103;
		public const double KMH_MPH_RATIO  = 0.621371;
		public const double MPH_KMH_RATIO  = 1.609340;

		public const int MAX_THUMB_CACHE   = 5000;
		public const string OPENLAYERS_DEFAULT_URL = "http://openlayers.org/api/OpenLayers.js";
		public const string OPENLAYERS_DEFAULT_TILE_URL = "";
		/// <summary>
		/// The map's starting centre coordinates and zoom level.
		/// </summary>
		public const double MAP_INIT_X    = -77.0413700;
		public const double MAP_INIT_Y    =  38.9075600;
		public const int    MAP_INIT_ZOOM = 13;
		public const string GPS_TYPE      = "WGS84";
		public const int    SPEED_IS_MILE = 1;

		public const short INVALID_TIMEZONE_VALUE    = 0x3840;
		public const int INTERPORATE_SPEED_LIMIT     = 150; 
		public const double DATA_ENTRY_INTERVAL      = 1500.0f;
		public const int NMEA_ONE_GOP                = 0;
		public const int TIMER_SLIDER_INTERVAL       = 20;
		/// <summary>
		/// Placeholder shown in place of a timestamp when no media is loaded, with the same width
		/// as a yyyy/MM/dd HH:mm:ss display.
		/// </summary>
		public const string TIMECOUNT_NO_MEDIA       = "----/--/-- --:--:--";

		public const string PATH_APPDATA  = "SELTARO";
        public const string PATH_THUMBS   = "thumbs";
        public const string PATH_DECRYPT  = "decrypts";

		public const string EXEC_FFMPEG		 = "ffmpeg.exe";
		public const string EXEC_THUMBCREATE = "ThumCreate.exe";

        /// <summary>
        /// Relative paths like this resolve against the process's current directory.
        /// </summary>
        public const string SETTING_LOCATION = ".\\SYSTEM";
        public const string SETTING_FILE     = "settings.bin";
		public const string SETTING_FILE_OLD = "settings.old";
		
		public const string DIRECTORY_INFO_FILE_400   = @"..\NMEA\";
		public const string DIRECTORY_NORMAL_HASH_FILE_400 = @"..\HASH_NORMAL\";
		public const string DIRECTORY_EVENT_HASH_FILE_400 = @"..\HASH_EVENT\";
		public const string DIRECTORY_INFO_FILE       = @"..\..\PRIVATE\TORDEVIA\CLPEXT\";

		public const int THUMB_WIDTH		= 192;
		public const int THUMB_HEIGHT		= 108;
		public const string INVALID_DATE   = "1900/1/1 0:0:0";
        public const string PIC_FILE_EXT    = ".JPG";
		public const string INFO_FILE_EXT_400   = ".NMEA";
		public const string HASH_EXT_400 = ".HASH";
		public const string INFO_FILE_EXT       = ".CED";
		/// <summary>
		/// Composite format string; `string.Format` with 7 and 42 gives "007_0042.CED".
		/// </summary>
		public const string INFO_FILE_FORMAT    = "{0:D3}_{1:D4}.CED";
		
		#region REGEXP
		/// <summary>
		/// Matches any four characters followed by a number from 0001 to 9999, so "ABCD0001"
		/// matches and "ABCD0000" does not. None of these patterns are anchored, so `Regex.IsMatch`
		/// finds them anywhere within a longer string.
		/// </summary>
		public const string REG_DCF_FILE           = ".{4}((000[1-9])|((00[1-9][\\d]))|(0[1-9][\\d][\\d])|([1-9][\\d][\\d][\\d]))";

		/// <summary>
		/// Matches fourteen digits: a four-digit year split into two groups, then month, day, hour,
		/// minute and second. The day accepts 01–31 whatever the month.
		/// </summary>
		public const string REG_DR400_FILE = "([\\d][\\d])([\\d][\\d])(0[1-9]|1[0-2])(0[1-9]|[1-2][\\d]|3[0-1])([0-1][\\d]|2[0-3])([0-5][\\d])([0-5][\\d])";
        public const string REG_DR400_FOLDER = "(NORMAL|MANUAL|EVENT|PARKING|PICTURE)";
		public const string REG_DR400_CHILDEFOLDER = "(ABRUPT|ACCELERATION|DECELERATION|IMPACT)";

		public const string REG_FILE_VIDEO_EXT		= "\\.(mp4|MP4|mov|MOV)";
		public const string REG_FILE_PIC_EXT		= "\\.(jpg|JPG)";
		
		/// <summary>
		/// Matches "F_", then two timestamps in the `REG_DR400_FILE` shape joined by "_", then
		/// "_N", "_E" or "_M", then an extension in all lower case or all upper case.
		/// </summary>
		public const string REG_DR400_FILE_VIDEO = "([F]_)([\\d][\\d])([\\d][\\d])(0[1-9]|1[0-2])(0[1-9]|[1-2][\\d]|3[0-1])([0-1][\\d]|2[0-3])([0-5][\\d])([0-5][\\d])(_)([\\d][\\d])([\\d][\\d])(0[1-9]|1[0-2])(0[1-9]|[1-2][\\d]|3[0-1])([0-1][\\d]|2[0-3])([0-5][\\d])([0-5][\\d])(_[NEM])"+ REG_FILE_VIDEO_EXT;
		public const string REG_DR400_FILE_PIC = "([F]_)([\\d][\\d])([\\d][\\d])(0[1-9]|1[0-2])(0[1-9]|[1-2][\\d]|3[0-1])([0-1][\\d]|2[0-3])([0-5][\\d])([0-5][\\d])(_)([\\d][\\d])([\\d][\\d])(0[1-9]|1[0-2])(0[1-9]|[1-2][\\d]|3[0-1])([0-1][\\d]|2[0-3])([0-5][\\d])([0-5][\\d])(_[NEM])" + REG_FILE_PIC_EXT;

		/// <summary>
		/// Matches a three-digit number from 100 to 999 followed by any five characters.
		/// </summary>
		public const string REG_DCF_FOLDER               = "[1-9][\\d][\\d].{5}";
		public const string REG_DCF_FILE_VIDEO           = ".{4}((000[1-9])|((00[1-9][\\d]))|(0[1-9][\\d][\\d])|([1-9][\\d][\\d][\\d]))" + REG_FILE_VIDEO_EXT;
		public const string REG_DCF_FILE_PIC             = ".{4}((000[1-9])|((00[1-9][\\d]))|(0[1-9][\\d][\\d])|([1-9][\\d][\\d][\\d]))" + REG_FILE_PIC_EXT;

		/// <summary>
		/// Reusable fragments. `REG_0001_9999` is the alternation of the four narrower number
		/// ranges, and the public patterns above contain the same text written inline.
		/// </summary>
		private const string REG_1000_9999  = "([1-9][\\d][\\d][\\d])";
		private const string REG_0100_0999  = "(0[1-9][\\d][\\d])";
		private const string REG_0010_0099  = "((00[1-9][\\d]))";
		private const string REG_0001_0009  = "(000[1-9])";
		private const string REG_0001_9999  = "((000[1-9])|((00[1-9][\\d]))|(0[1-9][\\d][\\d])|([1-9][\\d][\\d][\\d]))";
		private const string REG_100_999    = "[1-9][\\d][\\d]";
		private const string REG_00_99      = "([\\d][\\d])";
		private const string REG_01_12      = "(0[1-9]|1[0-2])";
		private const string REG_01_31      = "(0[1-9]|[1-2][\\d]|3[0-1])";
		private const string REG_00_23      = "([0-1][\\d]|2[0-3])";
		private const string REG_00_59      = "([0-5][\\d])";
		#endregion

		public const string DR_SETTING_FILE_INI = "moto_settings.ini";

	}
}

namespace System.Net
{
	/// <summary>
	/// Declared in System.Net so code importing that namespace can name these values even when the
	/// framework's enum lacks the corresponding members.
	/// </summary>
	public static class SecurityProtocolTypeExtensions
	{
		/// <summary>
		/// Casts the numeric values that .NET uses for Tls12 (3072), Tls11 (768) and SystemDefault
		/// (0).
		/// </summary>
		public const SecurityProtocolType Tls12 = (SecurityProtocolType)3072;
		public const SecurityProtocolType Tls11 = (SecurityProtocolType)768;
		public const SecurityProtocolType SystemDefault = (SecurityProtocolType)0;
	}
}
