/*
 * Static helpers that convert between time and position formats: seconds to clock text, NMEA date
 * and time fields to DateTime and back, and ddmm-style coordinates to and from decimal degrees.
 * They also turn decimal degrees into a degree-minute-second string or into the three 8-byte
 * rationals used for EXIF GPS values, apply a linear shift between two geodetic datums, and
 * convert a scaled integer to degrees. Parsing methods return false with a fallback value instead
 * of throwing. The string overloads of Dmm2Degree and Dms2Degree apply a hemisphere sign before
 * calling their numeric overloads, and Degree2DmsRational builds its bytes through GetRational.
 */
using System;
using System.Text;

namespace MPlayer_FormVer
{
    public static class DataTrans
    {
        /// <summary>
        /// 秒で表現された値を，時分秒(HH:mm:ss)表現の文字列に変換する．
        /// 24時間を超えた値は，24時間で割った余りが戻り値となる．
        /// </summary>
        public static string ToTimeString(double timeSecond_)
        {
            try
            {
                //整形した文字列に変換
                System.DateTime t = new System.DateTime(0);
                // Only the time of day of DateTime(0) plus the span is formatted, so whole days
                // drop out: 90061 s is 1 day 01:01:01 and gives "01:01:01". A negative or too
                // large value throws and falls to the catch.
                return t.Add(TimeSpan.FromSeconds(timeSecond_)).ToString("HH:mm:ss");

            }
            catch
            {
                // The fallback text has a one-digit hour, unlike the HH:mm:ss result.
                return "0:00:00";
            }
        }

        /// <summary>
        /// NMEDの時間形式からDateTimeに変換
        /// </summary>
        /// <param name="nmeaTime"></param>
        /// <param name="nmeaDate"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool ToDateTime(string nmeaTime, string nmeaDate, out DateTime result)
        {
            // Expects the date as ddmmyy and the time as hhmmss with an optional fraction, for
            // example 250313 and 123519.5.
            if (nmeaDate.Length < 6 || nmeaTime.Length < 6)
            {
                result = new DateTime(2000, 1, 1, 0, 0, 0);
                return false;
            }

            try
            {
                int year, month, day, hour, minute, second, millisecond;

                day = StrParse.ToInt32(nmeaDate.Substring(0, 2));
                month = StrParse.ToInt32(nmeaDate.Substring(2, 2));
                //年はいまの世紀+yyに丸める．（今が2013年の場合は13があたえられる）
                year = (DateTime.Now.Year / 100) * 100 + StrParse.ToInt32(nmeaDate.Substring(4, 2));


                hour = StrParse.ToInt32(nmeaTime.Substring(0, 2));
                minute = StrParse.ToInt32(nmeaTime.Substring(2, 2));
                second = StrParse.ToInt32(nmeaTime.Substring(4, 2));

                if (nmeaTime.Split('.').Length == 2)
                {
                    // The fraction is padded or cut to three digits: ".5" gives 500 ms and
                    // ".12345" gives 123 ms.
                    millisecond = StrParse.ToInt32(nmeaTime.Split('.')[1].PadRight(3, '0').Substring(0, 3));
                }
                else
                {
                    millisecond = 0;
                }

                // An out-of-range field, such as month 13, makes the constructor throw, and the
                // catch returns false with 2000-01-01.
                result = new DateTime(year, month, day, hour, minute, second).AddMilliseconds(millisecond);
            }
            catch
            {
                result = new DateTime(2000, 1, 1, 0, 0, 0); 
                return false;
            }

            return true;
        }

        /// <summary>
        /// DateTime形式からNMEDの時間形式に変換
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="timeResult"></param>
        /// <param name="dateResult"></param>
        /// <returns></returns>
        public static bool ToNmeaDateAndTime(DateTime dt, out string timeResult, out string dateResult)
        {
            // ToUniversalTime treats a value of unspecified kind as local time before converting
            // it.
            DateTime udt = dt.ToUniversalTime();
            if (udt.Year < 2000)
            {
                
                timeResult = string.Empty;
                dateResult = string.Empty;
                return false;
            }
            // The date is ddMMyy, using year % 2000 for the two digits, so 2013-03-25 gives
            // "250313". The time is hhmmss, a dot, and the milliseconds with at least two digits.
            dateResult = string.Format("{0:D2}{1:D2}{2:D2}", udt.Day, udt.Month, udt.Year % 2000);
            timeResult = string.Format("{0:D2}{1:D2}{2:D2}.{3:D2}", udt.Hour, udt.Minute, udt.Second, udt.Millisecond);
            
            return true;
        }

        /// <summary>
        /// DDMM形式からDDD形式に変換する
        /// </summary>
        /// <param name="dmmString">変換する数値</param>
        /// <param name="houi">方角．"E"、"W"、"N"、"S"で指定．他の文字列が入っていたらfalseを返す</param>
        /// <param name="result">変換結果</param>
        public static bool Dmm2Degree(string dmmString, string houi, out double result)
        {
            double d;
            // On a parse failure, result gets whatever TryDouble placed in d.
            if (StrParse.TryDouble(dmmString, out d) == false)
            {
                result = d;
                return false;
            }

            int hou;
            switch (houi)
            {
                case "E":
                case "N":
                    hou = 1;
                    break;
                case "W":
                case "S":
                    hou = -1;
                    break;
                default:
                    result = d;
                    return false;
            }

            // The input's own sign is dropped and the hemisphere sign is applied instead, so
            // "-3545.5" with N yields a positive value.
            result = Dmm2Degree(Math.Abs(d) * hou);
            return true;
        }

        /// <summary>
        /// DDMM形式からDDD形式に変換する
        /// </summary>
        /// <param name="dmm"></param>
        /// <returns></returns>
        public static double Dmm2Degree(double dmm)
        {
            // Truncation toward zero splits degrees from minutes: 3545.5 gives 35 and 45.5, so
            // 35.7583. A negative input gives a negative d and m, and so a negative result.
            int d = (int)(dmm / 100);
            double m = dmm - (d * 100);
            return d + m / 60;
        }

        /// <summary>
        /// DDD形式からDDMM形式に変換する
        /// </summary>
        /// <param name="degree"></param>
        /// <param name="isLat">latかlon。latでTrue</param>
        /// <param name="result">変換結果</param>
        /// <param name="houi">方角．方角．"E"、"W"、"N"、"S"で指定．</param>
        public static void Degree2Dmm(double degree, bool isLat, out string result, out string houi)
        {
            // Example: 35.758333 gives d 35 and m about 45.5, formatted as "3545.5" with N or E.
            // Negative degrees flip both parts positive and choose S or W.
            int d = (int)degree;
            double m = (degree - d)*60;
            houi = isLat ? "N" : "E";
            if (degree < 0)
            {
                d *= -1;
                m *= -1;
                houi = isLat ? "S" : "W";
            }
            result = string.Format("{0}{1:00.######}", d, m);
        }

        /// <summary>
        /// 60進数表記(dd.mmss)形式からDDD形式に変換する
        /// </summary>
        /// <returns></returns>
        public static bool Dms2Degree(string dmsString, string houi, out double result)
        {
            double d;
            if (StrParse.TryDouble(dmsString, out d) == false)
            {
                result = d;
                return false;
            }

            int hou;
            switch (houi)
            {
                case "E":
                case "N":
                    hou = 1;
                    break;
                case "W":
                case "S":
                    hou = -1;
                    break;
                default:
                    result = d;
                    return false;
            }

            // Unlike the Dmm2Degree string overload, the parsed sign is kept and multiplied by the
            // hemisphere sign, so a negative string with W or S becomes positive.
            result = Dms2Degree(d * hou);
            return true;
        }

        /// <summary>
        /// 度分秒をDDD形式に変換する
        /// </summary>
        /// <returns>結果が-180～180の範囲外の場合はfalse</returns>
        public static bool Dms2Degree(double deg, double min, double sec, out double result)
        {
            // result is set even when false is returned; 35°30'36" gives 35.51.
            result = deg + (min / 60) + ((sec / 60 / 60));
            if (-180 <= result && result <= 180)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 60進数表記(dd.mmss)形式からDDD度形式に変換する
        /// </summary>
        /// <returns></returns>
        public static double Dms2Degree(double dms_)
        {
            int sign = dms_ >= 0 ? 1 : -1;
            double d = Math.Abs(dms_);
            // The value is split into degrees and minutes at the hundreds place, with no seconds
            // part: 13945.3 gives 139 + 45.3/60 = 139.755, and the sign is restored afterwards.
            int deg = (int)(d / 100);
            double minutes = d - deg * 100;

            return sign * (deg + (minutes / 60));
        }

        /// <summary>
        /// DDD度形式からDD°MM'SS"形式に変換する
        /// </summary>
        /// <param name="degree"></param>
        /// <param name="isLat"></param>
        /// <returns></returns>
        public static string Degree2Dms(double degree, bool isLat = true)
        {
            string hemi;
            if (isLat)
            {
                // A value of exactly zero is labelled S, or W for longitude.
                hemi = degree > 0 ? "N " : "S ";
            }
            else
            {
                hemi = degree > 0 ? "E " : "W ";
            }
            double value = Math.Abs(degree);
            int deg = (int)value;
            double t = ((value - deg)) * 60;
            int min = (int)t;
            double sec = ((t - min)) * 60;

            // Example: 35.51 gives "N 35度30分36.000秒".
            return hemi + deg.ToString("0") + "度" + min.ToString("00") + "分" + sec.ToString("00.000") + "秒";
        }

        /// <summary>
        /// DDD度形式からDD°MM'SS"形式に変換する
        /// </summary>
        /// <param name="degree"></param>
        /// <returns></returns>
        public static byte[] Degree2DmsRational(double degree)
        {
            // Holds three 8-byte rationals in the order degrees, minutes, seconds, the layout EXIF
            // uses for GPS latitude and longitude. The sign is dropped, so the hemisphere must be
            // written separately.
            byte[] result = new byte[24];

            double value = Math.Abs(degree);
            int deg = (int)value;
            double t = ((value - deg)) * 60;
            int min = (int)t;
            double sec = ((t - min)) * 60;

            byte[] b_deg = new byte[8];
            byte[] b_min = new byte[8];
            // Seconds keep three decimals over a denominator of 1000, while degrees and minutes
            // use a denominator of 1. The arrays allocated just above are replaced by these calls.
            byte[] b_sec = GetRational(sec, 3);

            //360/1
            b_deg = GetRational(deg, 0);

            //60/1
            b_min = GetRational(min, 0);

            Array.Copy(b_deg, 0, result, 0, 8);
            Array.Copy(b_min, 0, result, 8, 8);
            Array.Copy(b_sec, 0, result, 16, 8);
            return result;
        }

        /// <summary>
        /// 位置情報を度形式から有理数(8バイト=分子4バイト+分母4バイト）に変換する
        /// </summary>
        /// <param name="value"></param>
        /// <param name="digit"></param>
        /// <returns></returns>
        public static byte[] GetRational(double value, int digit)
        {
            byte[] result = new byte[8];

            //分母に繰り上がり
            double denominator = (uint)Math.Pow(10, digit);

            //分子に10の桁数回積算
            double numerator = (uint)(value * denominator);
            // The numerator is value times 10^digit, truncated to an unsigned integer: 36.0005
            // with digit 3 gives 36000/1000.
            byte[] numeratorBytes = BitConverter.GetBytes(Convert.ToUInt32(numerator));

            //分母
            byte[] denominatorBytes = BitConverter.GetBytes(Convert.ToUInt32(denominator));

            // Each half is in BitConverter's byte order, which is the machine's endianness.
            Array.Copy(numeratorBytes, 0, result, 0, 4);
            Array.Copy(denominatorBytes, 0, result, 4, 4);
            return result;
        }

        // 旧測地系 → 世界測地系(緯度経度から求める場合)
        public static void TKY2WGS(float lat_t, float lon_t, out float lat_w, out float lon_w)
        {
          // A fixed linear formula in latitude and longitude; the result is rounded back to float.
          lat_w = (float)(lat_t - (lat_t * 0.00010695) + (lon_t * 0.000017464) + 0.0046017);
          lon_w = (float)(lon_t - (lat_t * 0.000046038) - (lon_t * 0.000083043) + 0.010040);
        }

        // 世界測地系 → 旧測地系(緯度経度から求める場合)
        public static void WGS2TKY(float lat_w, float lon_w, out float lat_t, out float lon_t)
        {
          // Uses nearly the opposite coefficients of TKY2WGS, so a round trip returns close to the
          // input but not exactly.
          lat_t = (float)(lat_w + (lat_w * 0.00010696) - (lon_w * 0.000017467) - 0.004602);
          lon_t = (float)(lon_w + (lat_w * 0.000046047) + (lon_w * 0.000083049) - 0.010041);
        }


        /// <summary>
        /// GAMIN256を度に変換
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double From256ToDegree(int value)
        {
            // The arithmetic runs in float: 921600 / 256 = 3600, times 1000 = 3,600,000, divided
            // by 3,600,000 = 1.0 degree.
            return value / 256.0F * 1000.0F / 3600000.0F;
        }
    }
}
