/*
 * Parses a binary CED recording into a header part and a data part, then turns the parsed records
 * into location and chart samples. Read opens the file and passes the stream to Read(FileStream).
 * That method has HeaderPart check three ASCII identifiers and collect big-endian counts, the
 * start time and the entry definitions, then seeks to the data offset. DataPart then reads
 * fixed-size blocks and decodes each entry by its ID into GPSInfo or AccelInfo records stamped 500
 * ms apart. ToLocationDatas and ToChartDatas use those lists after a read, expanding each record
 * into five samples 100 ms apart, and read MainForm.Instance.Settings for units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace MPlayer_FormVer.DataClass
{
    /// <summary>
    /// CEDファイル情報クラス
    /// </summary>
    public class CED
    {
        /// <summary>
        /// ヘッダ部
        /// </summary>
        private HeaderPart header = new HeaderPart();

        /// <summary>
        /// ヘッダ部
        /// </summary>
        public HeaderPart Header
        {
            get { return header; }
            set { header = value; }
        }

        /// <summary>
        /// データ部
        /// </summary>
        private DataPart data = new DataPart();

        /// <summary>
        /// データ部
        /// </summary>
        public DataPart Data
        {
            get { return data; }
            set { data = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CED()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="filePath">Cedファイルパス</param>
        public CED(string filePath)
        {
            // The bool from Read is discarded, so construction succeeds even for a missing or
            // malformed file; the header and data parts then hold whatever was parsed before the
            // failure.
            Read(filePath);
        }

        /// <summary>
        /// 読み込み
        /// </summary>
        /// <param name="fileName">Cedファイルパス</param>
        public bool Read(string fileName)
        {
            // ファイルの存在をチェック
            if (false == File.Exists(fileName))
            {
                // A missing file yields false without throwing, and both parts stay untouched.
                return false;
            }

            // Any exception while opening or parsing becomes false here, including an out-of-range
            // header date, a malformed GPS coordinate conversion or a read past the end of a
            // record.
            try
            {
                // FileShare.Read lets other readers keep the file open while it is parsed.
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // CEDファイルを読み込む
                    return Read(fs);
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// GPSの位置情報のリストを返す
        /// </summary>
        public List<LocationData> ToLocationDatas()
        {
            // Each GPS record covers 500 ms, so it becomes five LocationData points 100 ms apart
            // that all share the same position, direction and speed.
            List<LocationData> datas = new List<LocationData>();
            foreach (var s in this.Data.GpsInfos)
            {
                for (int i = 0; i < 5; i++)
                {
                    // Direction is stored in tenths of a degree, so 2101 becomes 210.1; speed is
                    // multiplied by ConstC.KMH_MPH_RATIO only when the SpeedUnit setting is true.
                    LocationData d = new LocationData(s.Date.AddMilliseconds(i * 100), s.Longitude, s.Latitude, "NONE", s.Direction / 10d, MainForm.Instance.Settings.SpeedUnit ? (ConstC.KMH_MPH_RATIO * s.Kmh) : s.Kmh, true, true, 99, 0);
                    // The point is marked invalid when Maps.IsInRange rejects the longitude and
                    // latitude pair.
                    if (!Maps.IsInRange(s.Longitude, s.Latitude)) d.LonLatValid = false;
                    // A raw direction of 3601 gives 360.1 and is marked invalid, as is any
                    // negative raw value.
                    if (s.Direction < 0 || 360 < s.Direction / 10d) d.DirValid = false;
                    // The check uses the raw kmh, so it is not affected by the unit conversion
                    // above.
                    if (s.Kmh < 0) d.SpeedValid = false;
                    datas.Add(d);
                }
            }
            return datas;
        }

        /// <summary>
        /// 加速度のリストを返す
        /// </summary>
        public List<ChartData> ToChartDatas()
        {
            // Builds one ChartData per acceleration sample, indexing GpsInfos with the same block
            // index i as AccelInfos, since both lists gain one record per data block.
            List<ChartData> datas = new List<ChartData>();
            for (int i = 0; i < Data.AccelInfos.Count; i++)
            {
                // Speed step between this record's kmh and the next one's, spread over five
                // samples; the last record reuses its own kmh, so its step is 0. For example, 40
                // then 50 gives a step of 2.
                double diff = ((this.Data.GpsInfos.Count > i + 1 ? this.Data.GpsInfos[i + 1].Kmh : this.Data.GpsInfos[i].Kmh) - this.Data.GpsInfos[i].Kmh) / 5d;
                for (int j = 0; j < Data.AccelInfos[i].Accel.Count(); j++)
                {
                    // With a step of 2 from 40, samples j = 0..4 get 40, 42, 44, 46, 48; a record
                    // whose kmh is 0 or negative gets speed 0 for all five.
                    datas.Add(new ChartData(Data.AccelInfos[i].Accel[j].Date, Data.AccelInfos[i].Accel[j].X, Data.AccelInfos[i].Accel[j].Y, Data.AccelInfos[i].Accel[j].Z, this.Data.GpsInfos[i].Kmh > 0 ? this.Data.GpsInfos[i].Kmh + (diff * j) : 0));

                    // The conversion is applied after interpolation, so the stored Speed is the
                    // interpolated km/h value multiplied by ConstC.KMH_MPH_RATIO.
                    if (MainForm.Instance.Settings.SpeedUnit)
                    {
                        // 速度の単位をマイルへ
                        datas.Last().Speed = ConstC.KMH_MPH_RATIO * datas.Last().Speed;
                    }
                    // Only sets SpeedValid to false, for negative raw kmh; no other case is set
                    // here.
                    if (this.data.GpsInfos[i].Kmh < 0) datas.Last().SpeedValid = false;
                }
            }
            return datas;
        }

        /// <summary>
        /// CEDファイルデータ読み込み
        /// </summary>
        /// <param name="fs">Cedファイルストリーム</param>
        /// <returns>true/false</returns>
        public bool Read(FileStream fs)
        {
            // Expects the stream to be positioned at the file start, because ReadHeader reads the
            // fields in sequence from the current position.
            bool rtn = true;
            // Disposing the BinaryReader also closes fs, so the stream cannot be used after this
            // method returns.
            using (BinaryReader br = new BinaryReader(fs))
            {
                // The header must be read first, because the seek offset, block count, entry
                // definitions and base time below all come from it.
                rtn = header.ReadHeader(br);
                if (false == rtn)
                {
                    return false;
                }

                // データ部への移動
                fs.Seek(header.Data_block_start_address, SeekOrigin.Begin);

                // データ部を読み込み
                rtn = data.ReadData(br, header.Number_of_contents, header.Number_of_entries, header.Entries, header.Blk_time_and_date);
                if (false == rtn)
                {
                    return false;
                };
            }

            return rtn;
        }

        /// <summary>
        /// CEDファイルヘッダ部
        /// </summary>
        public class HeaderPart
        {
            /// <summary>
            /// Expected values of the three 4-byte identifiers, compared after decoding the raw
            /// bytes as ASCII.
            /// </summary>
            private const string INDI_1 = "JSED";
            private const string INDI_2 = "0001";
            private const string INDI_3 = "EXTH";
            private static Encoding enc = Encoding.ASCII;



            /// <summary>
            /// コンストラクタ
            /// </summary>
            public HeaderPart()
            {
                // The arrays are preallocated to exactly 4 bytes because ReadHeader fills them
                // with br.Read rather than replacing them.
                this.Indicator_1 = new byte[4];
                this.Indicator_2 = new byte[4];
                this.Indicator_3 = new byte[4];
                // ReadHeader appends to this list, so reading a second header into the same
                // instance keeps the earlier entries.
                this.Entries = new List<EntryInfo>();
            }

            /// <summary>
            /// 先頭識別子1
            /// </summary>
            public byte[] Indicator_1 { get; set; }

            /// <summary>
            /// 先頭識別子2
            /// </summary>
            public byte[] Indicator_2 { get; set; }

            /// <summary>
            /// ブロック長
            /// </summary>
            public int Length { get; set; }

            /// <summary>
            /// データブロック数
            /// </summary>
            public int Number_of_contents { get; set; }

            /// <summary>
            /// 拡張ヘッダコード
            /// </summary>
            public byte[] Indicator_3 { get; set; }

            /// <summary>
            /// 時刻情報
            /// </summary>
            public DateTime Blk_time_and_date { get; set; }

            /// <summary>
            /// データ部の先頭位置(オフセット)
            /// </summary>
            public int Data_block_start_address { get; set; }

            /// <summary>
            /// データブロックの1個当たりの格納バイト数
            /// </summary>
            public int Content_Length { get; set; }

            /// <summary>
            /// 記録内容定義数
            /// </summary>
            public int Number_of_entries { get; set; }

            /// <summary>
            /// 記録定義情報
            /// </summary>
            public List<EntryInfo> Entries { get; set; }

            /// <summary>
            /// CEDファイルのヘッダ部読み込み
            /// </summary>
            /// <param name="br">Cedファイルストリーム</param>
            /// <returns>true/false</returns>
            public bool ReadHeader(BinaryReader br)
            {
                // 先頭識別子1
                if (4 != br.Read(this.Indicator_1, 0, 4))
                {
                    // Any short read or identifier mismatch returns false at once; fields read
                    // before that point keep their new values.
                    return false;
                }

                if (enc.GetString(this.Indicator_1) != INDI_1)
                {
                    return false;
                }

                // 先頭識別子2
                if (4 != br.Read(this.Indicator_2, 0, 4))
                {
                    return false;
                }

                if (enc.GetString(this.Indicator_2) != INDI_2)
                {
                    return false;
                }

                // 空き
                try { br.ReadBytes(8); } catch { return false; }

                // Shared buffer for every 4-byte integer; each br.Read overwrites all four bytes
                // before GetInt32Value reverses them in place.
                byte[] byteInt = new byte[4];
                // ブロック長
                if (4 != br.Read(byteInt, 0, 4))
                {
                    return false;
                }
                // After 4+4+8 bytes of identifiers and padding, the block length sits at byte 16
                // and the block count at byte 20.
                this.Length = GetInt32Value(byteInt);

                // データブロック数
                if (4 != br.Read(byteInt, 0, 4))
                {
                    return false;
                }
                this.Number_of_contents = GetInt32Value(byteInt);

                // 拡張ヘッダコード
                if (4 != br.Read(this.Indicator_3, 0, 4))
                {
                    return false;
                }
                if (enc.GetString(this.Indicator_3) != INDI_3)
                {
                    return false;
                }

                // 時刻情報
                byte[] byteTime = new byte[7];

                // Time block: 2-byte year, then one byte each for month, day, hour, minute and
                // second.
                if (7 != br.Read(byteTime, 0, 7))
                {
                    return false;
                }


                // The year is big-endian, so its two bytes are reversed before BitConverter reads
                // them as little-endian; bytes 0x07 0xE8 give 2024.
                byte[] byteTimeWK = new byte[2];
                Array.Copy(byteTime, byteTimeWK, 2);
                Array.Reverse(byteTimeWK);

                // The DateTime constructor throws on values such as month 0 or 13; Read(string)
                // turns that into false.
                this.Blk_time_and_date = new DateTime(
                    BitConverter.ToInt16(byteTimeWK, 0),
                    byteTime[2],
                    byteTime[3],
                    byteTime[4],
                    byteTime[5],
                    byteTime[6]);


                // 空き
                try { br.ReadBytes(25); } catch { return false; }

                // データ部の先頭位置(オフセット)
                if (4 != br.Read(byteInt, 0, 4))
                {
                    return false;
                }
                // The 12-byte extended code and time are followed by 25 bytes of padding, which
                // puts the data offset at byte 60, the block size at 64 and the entry count at 68.
                this.Data_block_start_address = GetInt32Value(byteInt);

                // データブロックの1個当たりの格納バイト数
                if (4 != br.Read(byteInt, 0, 4))
                {
                    return false;
                }
                this.Content_Length = GetInt32Value(byteInt);

                // 記録内容定義数
                if (4 != br.Read(byteInt, 0, 4))
                {
                    return false;
                }
                // Entry definitions start at byte 72, each taking 8 bytes, so the header spans 72
                // + 8 × Number_of_entries bytes.
                this.Number_of_entries = GetInt32Value(byteInt);

                // 記録定義情報
                for (int i = 0; i < this.Number_of_entries; i++)
                {
                    // Each definition is a 4-byte ID kept as raw bytes and a 4-byte big-endian
                    // length.
                    EntryInfo info = new EntryInfo();

                    if (4 != br.Read(info.Entry_id, 0, 4))
                    {
                        return false;
                    }

                    if (4 != br.Read(byteInt, 0, 4))
                    {
                        return false;
                    }
                    info.Entry_length = GetInt32Value(byteInt);

                    // Entries stay in file order; DataPart relies on this order to match each
                    // block's byte arrays to their IDs.
                    this.Entries.Add(info);
                }
                return true;
            }

            /// <summary>
            /// Converts a 4-byte big-endian integer; the caller's array is reversed in place, so it
            /// no longer holds the file order afterwards.
            /// </summary>
            private int GetInt32Value(byte[] bytes)
            {
                Array.Reverse(bytes);
                return BitConverter.ToInt32(bytes, 0);
            }

            /// <summary>
            /// 記録定義情報
            /// </summary>
            public class EntryInfo
            {
                /// <summary>
                /// コンストラクタ
                /// </summary>
                public EntryInfo()
                {
                    // Sized to 4 so ReadHeader can read the ID bytes straight into it.
                    this.Entry_id = new byte[4];
                }

                /// <summary>
                /// 記録情報ID
                /// </summary>
                public byte[] Entry_id { get; set; }

                /// <summary>
                /// 記録情報１個あたりの長さ
                /// </summary>
                public int Entry_length { get; set; }
            }

        }

        /// <summary>
        /// CEDファイルデータ部
        /// </summary>
        public class DataPart
        {
            /// <summary>
            /// エントリ情報
            /// </summary>
            private List<List<byte[]>> entries = new List<List<byte[]>>();

            /// <summary>
            /// エントリ情報
            /// </summary>
            public List<List<byte[]>> Entries
            {
                // ReadData sets the backing list to null after decoding, so this returns null
                // after a successful read.
                get { return entries; }
                set { entries = value; }
            }

            /// <summary>
            /// GPS情報
            /// </summary>
            private List<GPSInfo> gInfos = new List<GPSInfo>();

            /// <summary>
            /// GPS情報
            /// </summary>
            public List<GPSInfo> GpsInfos
            {
                get { return gInfos; }
                set { gInfos = value; }
            }

            /// <summary>
            /// 加速度情報
            /// </summary>
            private List<AccelInfo> aInfos = new List<AccelInfo>();

            /// <summary>
            /// 加速度情報
            /// </summary>
            public List<AccelInfo> AccelInfos
            {
                get { return aInfos; }
                set { aInfos = value; }
            }

            /// <summary>
            /// CEDファイルのデータ部読み込み
            /// </summary>
            /// <param name="br">Cedファイルストリーム</param>
            /// <param name="number_of_contens">データブロック数</param>
            /// <param name="number_of_entries">記録定義数</param>
            /// <param name="entryInfos">記録情報</param>
            /// <param name="cedDate">CED作成日時</param>
            /// <returns>true/false</returns>
            public bool ReadData(BinaryReader br, int number_of_contens, int number_of_entries, List<HeaderPart.EntryInfo> entryInfos, DateTime cedDate)
            {
                // The entry count must not exceed the definitions collected by ReadHeader, because
                // each block reads one array per definition by index.
                if (number_of_contens < 0 || number_of_entries < 0 || number_of_entries > entryInfos.Count)
                {
                    return false;
                }

                // データブロック1個当たりのバイト数
                long blockSize = 0;
                // Block size is summed as a long so that large entry lengths cannot overflow an
                // int.
                for (int j = 0; j < number_of_entries; j++)
                {
                    if (entryInfos[j].Entry_length < 0)
                    {
                        return false;
                    }
                    blockSize += entryInfos[j].Entry_length;
                }

                // データ部がファイルの残りに収まるか確認
                long remaining = br.BaseStream.Length - br.BaseStream.Position;
                // Dividing the remaining bytes instead of multiplying avoids overflow: with 1000
                // bytes left and 10 blocks, a block size of 120 exceeds 100 and is rejected.
                if (number_of_contens > 0 && (blockSize == 0 || blockSize > remaining / number_of_contens))
                {
                    return false;
                }

                for (int i = 0; i < number_of_contens; i++)
                {
                    List<byte[]> ents = new List<byte[]>();

                    for (int j = 0; j < number_of_entries; j++)
                    {
                        // Each entry gets its own array of the defined length, so entries of the
                        // same ID have equal size across blocks.
                        byte[] byteEnts = new byte[entryInfos[j].Entry_length];

                        // エントリ部読み込み
                        if (entryInfos[j].Entry_length != br.Read(byteEnts, 0, entryInfos[j].Entry_length))
                        {
                            // A short read logs the block and entry indexes to the console; blocks
                            // already added remain in entries.
                            Console.WriteLine("Content={0}  Entry={1}で読み取りエラー", i, j);
                            return false;
                        }

                        ents.Add(byteEnts);
                    }

                    entries.Add(ents);
                }


                // Second pass: decodes the raw blocks into typed records only after every block
                // was read successfully.
                for (int i = 0; i < entries.Count(); i++)
                {
                    for (int j = 0; j < entries[i].Count(); j++)
                    {
                        // 記録情報IDの値
                        string entryId = BitConverter.ToString(entryInfos[j].Entry_id);
                        // BitConverter.ToString writes the four ID bytes as hyphen-separated
                        // upper-case hex, which is the form the cases below compare against.
                        switch (entryId)
                        {
                            case "00-00-00-00": // 予約
                                break;
                            case "00-00-00-01": // 記事見出し
                                break;
                            case "00-00-00-02": // 位置情報
                                // Block i is stamped 500 ms after the header time, so block 3 gets
                                // 1.5 s; GPS and acceleration records from the same block share a
                                // timestamp.
                                gInfos.Add(new GPSInfo(entries[i][j], cedDate.AddMilliseconds(500 * i)));
                                break;
                            case "00-00-00-03": // 加速度情報
                                aInfos.Add(new AccelInfo(entries[i][j], cedDate.AddMilliseconds(500 * i)));
                                break;
                            default:
                                break;
                        }
                    }
                }
                // The raw bytes are no longer needed once decoded, so the list is dropped and
                // Entries becomes null.
                entries = null;     // リスト開放
                return true;
            }

            /// <summary>
            /// GPS情報
            /// </summary>
            public class GPSInfo
            {
                /// <summary>
                /// コンストラクタ
                /// </summary>
                /// <param name="byteData">byte配列</param>
                /// <param name="date">時刻</param>
                public GPSInfo(byte[] byteData, DateTime date)
                {

                    // Record layout: version at byte 0, flags at byte 1, latitude at 4, longitude
                    // at 8, altitude at 12, speed at 16 and direction at 18, so at least 20 bytes
                    // are needed.
                    this.Version = byteData[0];
                    this.Date = date;

                    // The upper three bits form the reserved field, and each lower bit is one
                    // validity flag; 0x1F sets all five flags and leaves RsvValid false.
                    this.RsvValid = ((byteData[1] & 0xE0) != 0 ? true : false);
                    this.DirValid = ((byteData[1] & 0x10) != 0 ? true : false);
                    this.KmhValid = ((byteData[1] & 0x08) != 0 ? true : false);
                    this.AltValid = ((byteData[1] & 0x04) != 0 ? true : false);
                    this.LonValid = ((byteData[1] & 0x02) != 0 ? true : false);
                    this.LatValid = ((byteData[1] & 0x01) != 0 ? true : false);


                    // 4バイトのbyte配列
                    byte[] byteData4 = new byte[4];

                    // 2バイトのbyte配列
                    byte[] byteData2 = new byte[2];

                    // byteData4 is reused for each field; ToDegree changes it in place, and each
                    // Array.Copy overwrites it before the next use.
                    Array.Copy(byteData, 4, byteData4, 0, 4);
                    this.Latitude = ToDegree(byteData4);

                    Array.Copy(byteData, 8, byteData4, 0, 4);
                    this.Longitude = ToDegree(byteData4);

                    // The conversion runs only when the GpsMeasure setting equals the exact string
                    // "WGS84"; otherwise the decoded coordinates are kept as they are.
                    if (MainForm.Instance.Settings.GpsMeasure == "WGS84")
                    {
                        // Tokyoを元にGpsのWGS84で利用できるように座標変換をする
                        float wgsLat = this.Latitude;
                        float wgsLon = this.Longitude;

                        // Both outputs replace the decoded values together, so latitude and
                        // longitude always come from the same conversion.
                        DataTrans.TKY2WGS(this.Latitude, this.Longitude, out wgsLat, out wgsLon);

                        this.Latitude = wgsLat;
                        this.Longitude = wgsLon;
                    }

                    // After reversing bytes 12–15, ToInt16 at index 0 reads the reversed bytes 15
                    // and 14, which gives the big-endian value of bytes 14–15.
                    Array.Copy(byteData, 12, byteData4, 0, 4);
                    Array.Reverse(byteData4);
                    this.Altitude = BitConverter.ToInt16(byteData4, 0);

                    Array.Copy(byteData, 16, byteData2, 0, 2);
                    Array.Reverse(byteData2);
                    // Speed is a signed big-endian 16-bit value, so raw values from 0x8000 upwards
                    // become negative and later mark the speed as invalid.
                    this.Kmh = BitConverter.ToInt16(byteData2, 0);

                    Array.Copy(byteData, 18, byteData2, 0, 2);
                    Array.Reverse(byteData2);
                    // Direction is a signed big-endian 16-bit value in tenths of a degree.
                    this.Direction = BitConverter.ToInt16(byteData2, 0);
                }

                /// <summary>
                /// バージョン
                /// </summary>
                public int Version { get; set; }

                /// <summary>
                /// 時間
                /// </summary>
                public DateTime Date { get; set; }

                /// <summary>
                /// 予約域、『0』で固定
                /// </summary>
                public bool RsvValid { get; set; }

                /// <summary>
                /// direction に取り得る値の範囲は、0～3599 までで、
                /// 単位は１０分の１度です。
                /// 0x0835 は 2101、２１０１／１０＝２１０．１度
                /// </summary>
                public bool DirValid { get; set; }

                /// <summary>
                /// kmhは、１時間当たりの速度キロメートルを示します。
                /// kmh に取り得る値の範囲は、0～655350 です。
                /// </summary>
                public bool KmhValid { get; set; }

                /// <summary>
                /// 高さ（altitude)
                /// </summary>
                public bool AltValid { get; set; }

                /// <summary>
                /// 経度（longitude)
                /// </summary>
                public bool LonValid { get; set; }

                /// <summary>
                /// 緯度（latitude)
                /// </summary>
                public bool LatValid { get; set; }

                /// <summary>
                /// 緯度
                /// </summary>
                public float Latitude { get; set; }

                /// <summary>
                /// 経度
                /// </summary>
                public float Longitude { get; set; }

                /// <summary>
                /// 高さ ｍ単位
                /// </summary>
                public float Altitude { get; set; }

                /// <summary>
                /// represents the automobile speed
                /// </summary>
                public Int16 Kmh { get; set; }

                /// <summary>
                /// represents the direction of a moving object
                /// </summary>
                public Int16 Direction { get; set; }

                /// <summary>
                /// Decodes a 4-byte big-endian sign-magnitude value: the top bit is the sign and
                /// the other 31 bits are the magnitude. The result goes through
                /// DataTrans.From256ToDegree. The input array is modified in place.
                /// </summary>
                private float ToDegree(byte[] inByte)
                {
                    // 0のbitが正負を判断する
                    int sign_ = ((inByte[0] & 0x80) == 0 ? 1 : -1);

                    // 0のbitを０にする
                    inByte[0] = (byte)(inByte[0] & 0x7f);

                    // 反転 リルエンディアンとしておく
                    Array.Reverse(inByte);

                    // byte配列から数値へ変換
                    int magnitude = BitConverter.ToInt32(inByte, 0);

                    // Applying the sign before conversion makes 0x80 00 00 0A decode as -10 before
                    // From256ToDegree.
                    return (float)DataTrans.From256ToDegree(sign_ * magnitude);
                }
            }

            /// <summary>
            /// 加速度情報
            /// </summary>
            public class AccelInfo
            {
                /// <summary>
                /// コンストラクタ
                /// </summary>
                /// <param name="inByte">byte配列</param>
                /// <param name="date">時刻</param>
                public AccelInfo(byte[] inByte, DateTime date)
                {
                    // Record layout: version at byte 0, status at 1, scale byte at 2, bit-width
                    // byte at 3, then five 6-byte samples from byte 4.
                    this.Version = inByte[0];
                    this.Status = inByte[1];
                    byte maxAccel = inByte[2];
                    // The byte at offset 3 serves both as the exponent for the scale factor and as
                    // the bit width passed to GetSignedValue. Scale 2 and width 12 give 2 / 2^11 ≈
                    // 0.000977 per count, so 1024 counts equal 1.0.
                    int samplingFreq = inByte[3];

                    // maxAccel / (2の(サンプリング周波数 - 1)乗)
                    double magVal = (maxAccel / Math.Pow(2, samplingFreq - 1));    // 倍率を求める

                    // Five samples per record, each 100 ms apart, fill the 500 ms block.
                    this.Accel = new AccelInfo.Accels[5];
                    for (int i = 0; i < this.Accel.Count(); i++)
                    {
                        this.Accel[i] = new AccelInfo.Accels();
                        // 0.1秒ごとに5回出力
                        this.Accel[i].Date = date.AddMilliseconds(100 * i);

                        int accelValue;

                        // Sample i starts at byte 4 + 6i, with X, Y and Z taking two big-endian
                        // bytes each; sample 4 ends at byte 33.
                        accelValue = GetSignedValue(BigLittle(inByte, 4 + i * 6, 2, 4), samplingFreq);
                        this.Accel[i].X = (float)(accelValue * magVal);

                        accelValue = GetSignedValue(BigLittle(inByte, 6 + i * 6, 2, 4), samplingFreq);
                        this.Accel[i].Y = (float)(accelValue * magVal);

                        // Version 1 records get Z = 0 and their Z bytes are not read.
                        if (1 == Version)
                        {
                            accelValue = 0;
                        }
                        else
                        {
                            accelValue = GetSignedValue(BigLittle(inByte, 8 + i * 6, 2, 4), samplingFreq);
                        }
                        this.Accel[i].Z = (float)(accelValue * magVal);
                    }

                }

                /// <summary>
                /// バージョン
                /// </summary>
                public int Version { get; set; }

                /// <summary>
                /// ステータス、０のみ使用
                /// 本来はADの取得状態を知らせるフラグ
                /// </summary>
                public Byte Status { get; set; }

                /// <summary>
                /// 加速度値
                /// </summary>
                public Accels[] Accel { get; set; }

                /// <summary>
                /// Copies inLength big-endian bytes, reverses them and zero-pads them to outLength.
                /// With the defaults, ToInt32 then yields the unsigned 16-bit value, so 0x01 0x02
                /// becomes 258.
                /// </summary>
                private byte[] BigLittle(byte[] bytes_, int startIndex, int inLength = 2, int outLength = 4)
                {
                    byte[] byteData = new byte[inLength];
                    Array.Copy(bytes_, startIndex, byteData, 0, inLength);
                    Array.Reverse(byteData);
                    byte[] calcData = new byte[outLength];
                    Array.Copy(byteData, 0, calcData, 0, inLength);
                    return calcData;
                }

                /// <summary>
                /// Splits the raw value into the low (digit − 1) bits and the bits above them; if
                /// any higher bit is set, it subtracts 2048 from the low part.
                /// </summary>
                private int GetSignedValue(byte[] byte_, int digit)
                {
                    // 加速度計算
                    int functionVal = BitConverter.ToInt32(byte_, 0);  //2バイトint配列からint32変換
                    int signBits = functionVal;

                    int mask = 0;
                    // For digit 12 the mask is 0x7FF, which keeps the low 11 bits.
                    for (int j = 0; j < digit - 1; j++) mask += 1 << j;
                    functionVal = functionVal & mask;   //下(digit - 1)bitのみ

                    signBits = signBits >> (digit - 1);       //1なら符号フラグが立っている
                    // With digit 12, raw 0x0FFF keeps 2047, the sign bit is 1, and the result is
                    // −1; raw 0x0400 stays 1024.
                    functionVal = (signBits == 0) ? (functionVal) : (functionVal - 2048);  //符号フラグが立っているなら - 2048で負にする
                    return functionVal;
                }

                /// <summary>
                /// 加速度値
                /// </summary>
                public class Accels
                {
                    /// <summary>
                    /// 時間
                    /// </summary>
                    public DateTime Date { get; set; }

                    /// <summary>
                    /// X加速度比
                    /// </summary>
                    public float X { get; set; }

                    /// <summary>
                    /// Y加速度比
                    /// </summary>
                    public float Y { get; set; }

                    /// <summary>
                    /// Z加速度比
                    /// </summary>
                    public float Z { get; set; }
                }
            }
        }
    }
}
