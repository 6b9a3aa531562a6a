/*
 * Wraps integer, floating-point and date parsing as string extension methods that all use the
 * invariant culture, so results do not depend on the user's regional settings.
 */
using System;
using System.Globalization;

namespace MPlayer_FormVer
{
    /// <summary>
    /// 文字列の数値・日付変換 (カルチャ非依存)
    /// </summary>
    public static class StrParse
    {
        public static int ToInt32(this string s)
        {
            return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static bool TryInt32(this string s, out int value)
        {
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }

        public static bool TryDouble(this string s, out double value)
        {
            // Float accepts a leading sign, a decimal point and an exponent such as "1.5e3", but
            // no thousands separators.
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public static DateTime ToDateTime(this string s)
        {
            // ParseExact throws a FormatException unless the text matches this pattern exactly.
            return DateTime.ParseExact(s, "yyyy/M/d H:m:s", CultureInfo.InvariantCulture);
        }
    }
}
