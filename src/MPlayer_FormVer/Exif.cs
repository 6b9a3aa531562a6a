/*
 * Writes EXIF and GPS tags onto a System.Drawing image. The ID enum gives tag numbers, TYPE gives
 * the EXIF field type codes, and tagTypes pairs each ID member with its type. AddTag looks up that
 * type, fills a caller-supplied PropertyItem and stores it on the image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Imaging;

namespace MPlayer_FormVer
{
    /// <summary>
    /// 最低限使うであろうものを予めつくっておこう。
    /// </summary>
    public static class Exif
    {
        public enum ID : int
        {
            IMAGE_TITLE = 0x10E,
            MANUFACTURER = 0x10F,
            MODEL_NAME = 0x110,
            SOFTWARE = 0x131,
            CREATOR = 0x13B, //xmp:creator
            COPYRIGHT = 0x8298,//xmp:rights
            EXIF_VER = 0x9000,
            RECORD_DATE = 0x9003,
            DEGITALIZED_DATE = 0x9004,
            
            /// <summary>
            /// From here the numbers are GPS tag IDs, which are used directly as PropertyItem IDs.
            /// </summary>
            GPS_VER = 0x00,
            LAT_NorS = 0x01,
            LATITUDE = 0x02,
            LNG_EorW = 0x03,
            LONGITUDE = 0x04,
            ALT_UNIT = 0x05,
            ALTITUDE = 0x06,
            SPEED_UNIT = 0x0C,
            SPEED = 0x0D,
            DIR_UNIT = 0x0E,
            DIR = 0x0F,
            GPSTYPE = 0x12
        }

        public enum TYPE : int
        {
            BYTE = 1,
            ASCII = 2,
            SHORT = 3,
            LONG = 4,
            RATIONAL = 5,
            UNDEFINED = 7,
            S_SHORT = 8,
            S_LONG = 9,
            S_RATIONAL = 10
        }

        /// <summary>
        /// Has an entry for each of the 21 ID members, so a lookup fails only for an ID value cast
        /// from an unlisted number.
        /// </summary>
        private static Dictionary<ID, TYPE> tagTypes = new Dictionary<ID, TYPE>() {
            { ID.IMAGE_TITLE , TYPE.ASCII },
            { ID.MANUFACTURER , TYPE.ASCII },
            { ID.MODEL_NAME , TYPE.ASCII },
            { ID.SOFTWARE , TYPE.ASCII },
            { ID.CREATOR , TYPE.ASCII },
            { ID.COPYRIGHT , TYPE.ASCII },
            { ID.EXIF_VER , TYPE.UNDEFINED },
            { ID.RECORD_DATE , TYPE.ASCII },
            { ID.DEGITALIZED_DATE , TYPE.ASCII },
            { ID.GPS_VER, TYPE.BYTE },
            { ID.LAT_NorS, TYPE.ASCII },
            { ID.LATITUDE, TYPE.RATIONAL },
            { ID.LNG_EorW, TYPE.ASCII },
            { ID.LONGITUDE, TYPE.RATIONAL },
            { ID.ALT_UNIT, TYPE.BYTE },
            { ID.ALTITUDE, TYPE.RATIONAL },
            { ID.SPEED_UNIT, TYPE.ASCII },
            { ID.SPEED, TYPE.RATIONAL },
            { ID.DIR_UNIT, TYPE.ASCII },
            { ID.DIR, TYPE.RATIONAL },
            { ID.GPSTYPE, TYPE.ASCII }
        };
        /// <summary>
        /// タグを追加する
        /// キーにenum IDの内容とタイプ、要素数、値を与える
        /// </summary>
        /// <param name="prop"></param>
        public static void AddTag(System.Drawing.Image target, PropertyItem prop, ID tagName, byte[] value)
        {
            TYPE type;

            // An unmapped ID is ignored silently, and the image is left unchanged.
            if (!tagTypes.TryGetValue(tagName, out type))
            {
                return;
            }

            prop.Id = (int)tagName;
            prop.Type = (short)type;
            // Len is the byte count of value, so for an ASCII tag any terminating zero must
            // already be in the array. A RATIONAL takes 8 bytes per value, which makes 24 for the
            // output of Degree2DmsRational.
            prop.Len = value.Count();
            prop.Value = value;
            // The same prop object is overwritten on each call, and SetPropertyItem adds the tag
            // or replaces one with the same ID.
            target.SetPropertyItem(prop);
        }
    }
}
