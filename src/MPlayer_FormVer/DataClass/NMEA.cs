/*
 * Parses a text log of NMEA-style comma-separated sentences into position fixes (LocDatas), chart
 * samples (ChartDatas) and ADAS warnings (ADASDatas). Read loads every line through
 * File2StringList and switches on the first field. $GNRMC appends a LocationData. $GSENS appends a
 * ChartData that copies time and speed from the newest fix. $JKSENS stamps gyro values onto the
 * chart rows added since the previous $JKSENS. The field nOneGopNum is the state that links these
 * steps: it counts the $GSENS rows in the current group, and the Add helpers rewrite only that
 * many rows at the tail of their list. After the pass, fixes with poor satellite geometry have
 * their speed zeroed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace MPlayer_FormVer.DataClass
{
    public class NMEA
    {
        /// <summary>
        /// Number of $GSENS rows added since a $JKSENS last reset it to zero. AddGyro, AddDate,
        /// AddLatLon, AddSpeedAndDirection, AddGpsAccuracy and AddAdas each touch exactly this many
        /// rows at the tail of their list. Read does not reset it, so its value carries over
        /// between Read calls on the same instance.
        /// </summary>
        int nOneGopNum = 0;
        /// <summary>
        /// Thresholds for the accuracy pass at the end of Read: a fix is poor only when its DOP
        /// exceeds dopMin and its satellite count is at or below satelliteMin. Example: 4
        /// satellites with DOP 3.1 is zeroed, while 4 satellites with DOP 1.5, or 6 with DOP 3.1,
        /// is kept.
        /// </summary>
        readonly double dopMin = 2;
        readonly int satelliteMin = 5;

        /// <summary>
        /// 位置情報データセット
        /// </summary>
        public LocationDataSet LocDatas { get; set; }

        /// <summary>
        /// チャートデータセット
        /// </summary>
        public ChartDataSet ChartDatas { get; set; }

        /// <summary>
        /// ADASデータセット
        /// </summary>
        public ADASDataSet ADASDatas { get; set; }

        public String TripID { get; set; }

        /// <summary>
        /// The parameterless constructor leaves LocDatas, ChartDatas and ADASDatas null until Read
        /// is called; the path overload parses at once.
        /// </summary>
        public NMEA() { }
        public NMEA(string filePath)
        {
            Read(filePath);
        }

        /// <summary>
        /// Scans line by line and returns the second comma-separated field of the first line that
        /// contains $GTRIP anywhere, not only at the start; "$GTRIP,ABC12" yields "ABC12". Returns
        /// an empty string when the file is missing, no such line exists, or reading throws. It
        /// does not set TripID.
        /// </summary>
        public String ReadTripID(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return string.Empty;
            }

            try
            {
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                using (var sr = new StreamReader(fs))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.IndexOf("$GTRIP") >= 0)
                        {
                            var words = line.Split(',');
                            // A $GTRIP line without a comma has one field, so it is skipped and
                            // the scan continues.
                            if (words.Count() >= 2) return words[1];
                        }
                    }
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }


        /// <summary>
        /// All three datasets are replaced with fresh empty ones before parsing, so a missing file
        /// leaves them empty rather than holding the previous file's data. Unknown sentences and
        /// lines that are too short are skipped without error.
        /// </summary>
        public void Read(string filePath)
        {
            LocDatas = new LocationDataSet();
            ChartDatas = new ChartDataSet();
            ADASDatas = new ADASDataSet();

            // File2StringList already returns an empty list for a missing or unreadable file; the
            // existence check below then returns before the loop.
            var lines = this.File2StringList(filePath);

            if (!File.Exists(filePath))
            {
                return;
            }

            foreach (var line in lines)
            {
                var words = line.Split(',');

                if (words.Count() == 0)  // データ切れ
                {
                    continue;
                }

                // Matching is on the exact first field, so a sentence with leading text or a
                // different prefix falls to default. A continue inside this switch moves on to the
                // next line of the foreach.
                switch (words[0])
                {
                    case "$GNRMC":
                        // Placeholder values. Time, position, speed and direction are overwritten
                        // below, SetSpeedAndDirection rewrites SatCount and DOP, and the event
                        // text stays empty.
                        var locationData = new LocationData(
                            time_: "1900/1/1 0:0:0".ToDateTime(),
                            yPosition_: -999,
                            xPosition_: -999,
                            event_: string.Empty,
                            speed_: -1,
                            dir_: -1,
                            isLonLatValid_: false,
                            isDirValid_: false,
                            satCount_: 30,
                            dop_: 0
                            );

                        // Fields read from the RMC layout are 1 UTC time, 3 and 4 latitude with
                        // hemisphere, 5 and 6 longitude with hemisphere, 7 speed in knots, 8
                        // course and 9 date. A line with fewer than 13 fields adds no fix at all.
                        if (words.Count() < 13)
                        {
                            // データ切れ
                            continue;
                        }


                        DateTime utc;
                        // Time and date are combined into one UTC value. If they fail to parse,
                        // the 1900/1/1 sentinel is used and the fix is still kept.
                        if (DataTrans.ToDateTime(words[1], words[9], out utc) == false)
                        {
                            utc = "1900/1/1 0:0:0".ToDateTime();
                        }

                        double lat, lon;
                        // The single | runs both conversions even when the first fails. If either
                        // fails, both coordinates become -999, and SetLatLon then decides validity
                        // through Maps.IsInRange.
                        if (DataTrans.Dmm2Degree(words[3], words[4], out lat) == false
                            | DataTrans.Dmm2Degree(words[5], words[6], out lon) == false)
                        {
                            lat = lon = -999;
                        }

                        double speed;

                        // The 500 limit is applied to the raw knot value before unit conversion.
                        // An unparsable or larger value becomes -1, which stays negative after
                        // scaling by a positive ratio and is then stored as speed 0 with
                        // SpeedValid false.
                        if (!words[7].TryDouble(out speed) || speed > 500)
                        {
                            speed = -1;
                        }

                        double dir;
                        // An unparsable course becomes -1. SetSpeedAndDirection accepts only 0 to
                        // 360 inclusive, so this is stored as Dir 0 with DirValid false.
                        if (!words[8].TryDouble(out dir))
                        {
                            dir = -1;
                        }

                        // 時刻をローカル時刻に変換する
                        DateTime localTime = MainForm.Instance.IsFileUtc ? utc.AddMinutes(MainForm.Instance.TimeZone) : utc.ToLocalTime();

                        // When IsFileUtc is set, TimeZone is added as minutes: 03:00 UTC with
                        // TimeZone 540 gives 12:00. Otherwise ToLocalTime applies the machine's
                        // own time zone. The 1900 sentinel is shifted the same way.
                        locationData.DateTime = localTime;

                        // 速度単位変換
                        double convertedSpeed = MainForm.Instance.Settings.SpeedUnit ? speed * ConstC.KNOT_MPH_RATIO : speed * ConstC.KNOT_KMH_RATIO;

                        // 緯度経度
                        this.SetLatLon(locationData, lat, lon);

                        // スピードと方位
                        this.SetSpeedAndDirection(locationData, convertedSpeed, dir);

                        // Before this append, speed has been converted with KNOT_MPH_RATIO when
                        // Settings.SpeedUnit is true and with KNOT_KMH_RATIO otherwise, and
                        // SetSpeedAndDirection has set SatCount 30 and DOP 0. The fix is appended
                        // even when time, position or speed fell back to sentinels, so each $GNRMC
                        // line with enough fields yields one entry.
                        LocDatas.Datas.Add(locationData);


                        break;

                    // A chart row borrows its time and speed from the newest location, so $GSENS
                    // needs three axis values and at least one existing fix. Sensor lines before
                    // the first $GNRMC are dropped.
                    case "$GSENS":
                        // G-Sensor
                        if (words.Count() < 4)
                        {
                            continue;
                        }
                        if (LocDatas.Datas.Count <= 0)
                        {
                            continue;
                        }

                        // This is the newest fix when the line is read, so several $GSENS lines
                        // between two $GNRMC lines all copy the same time and speed.
                        var lastLoc = LocDatas.Datas.Last();


                        LocDatas.Add(lastLoc);

                        // Placeholder values. Date, speed, validity and the three axes are
                        // overwritten below, and the gyro values are filled later by AddGyro when
                        // a $JKSENS arrives.
                        var chartData = new ChartData("1900/1/1 0:0:0".ToDateTime(), 0, 0, 0, -1);
                        chartData.Date = lastLoc.DateTime;
                        chartData.Speed = lastLoc.Speed;
                        chartData.SpeedValid = lastLoc.SpeedValid;

                        double x, y, z;
                        // The non-short-circuit & parses all three axes. If any one of them fails,
                        // all three are reset to 0, so a row never mixes parsed and failed axes.
                        if (!(words[1].TryDouble(out x) & words[2].TryDouble(out y) & words[3].TryDouble(out z)))
                        {
                            x = y = z = 0;
                        }

                        // Only an upper bound is applied: an axis reading above 999 becomes 0,
                        // while negative values of any size pass through unchanged.
                        if (x > 999) x = 0;
                        if (y > 999) y = 0;
                        if (z > 999) z = 0;

                        chartData.XValue = x;
                        chartData.YValue = y;
                        chartData.ZValue = z;
                        {
                            ChartDatas.Datas.Add(chartData);

                        }
                        // Counts the rows in the current group, so the next $JKSENS knows how many
                        // trailing chart rows to fill.
                        nOneGopNum++;
                        break;
                    // Gyro values apply to the whole group of chart rows added since the previous
                    // $JKSENS. The line is ignored when it has fewer than four fields, when no
                    // chart row exists, or when no $GSENS has arrived since the last gyro line; of
                    // two gyro lines in a row, only the first is used.
                    case "$JKSENS":
                        // ジャイロ
                        if (words.Count() >= 4 && ChartDatas.Datas.Count > 0 && nOneGopNum > 0)
                        {
                            // Gyro

                            double gyroX = 0, gyroY = 0, gyroZ = 0;
                            // The parse results are not checked, so each axis holds whatever
                            // TryDouble writes to its out argument.
                            words[1].TryDouble(out gyroX);
                            words[2].TryDouble(out gyroY);
                            words[3].TryDouble(out gyroZ);
                            // Example: after three $GSENS lines, this call gives the newest three
                            // chart rows the same gyro triple. Resetting the count afterwards
                            // keeps the next $JKSENS from rewriting those rows.
                            AddGyro(gyroX, gyroY, gyroZ);
                            nOneGopNum = 0;

                        }
                        break;
                    // Every other sentence, including $GTRIP, is skipped here; ReadTripID reads
                    // the trip ID separately.
                    default:
                        continue;
                }

            }

            // GPSの精度が低い場合は、速度を０にする
            for (int i = 0; i < LocDatas.Datas.Count; i++)
            {
                // Runs after all lines so it sees the final SatCount and DOP values.
                // ChartDatas.Datas is indexed with the same i as LocDatas.Datas, treating the two
                // lists as aligned. Fixes built from $GNRMC carry SatCount 30 and DOP 0 from
                // SetSpeedAndDirection, so they pass this test unless later code changes those
                // values, as AddGpsAccuracy does.
                if (LocDatas.Datas[i].SatCount <= satelliteMin && LocDatas.Datas[i].DOP > dopMin)
                {
                    // Speed and validity are cleared in both lists together so the map and the
                    // chart show the same value.
                    ChartDatas.Datas[i].SpeedValid = LocDatas.Datas[i].SpeedValid = false;
                    ChartDatas.Datas[i].Speed =LocDatas.Datas[i].Speed =  0;
                }
            }
        }

        /// <summary>
        /// Suppresses repeated warnings. For each warning type, if current carries the same
        /// non-NONE condition as last, current's condition is cleared to NONE, so a warning
        /// survives only where it first appears or changes. Returns without change if either record
        /// is null. Example: LaneDepart RIGHT, RIGHT, LEFT gives RIGHT, NONE, LEFT, provided each
        /// call compares against the unmodified previous record.
        /// </summary>
        private void processADASData(ADASData current, ADASData last)
        {
            if (current == null) return;
            if (last == null) return;

            if (current.StartDelay.Condition != ADASData.SDW.CONDITION.NONE)
            {
                if (current.StartDelay.Condition == last.StartDelay.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.StartDelay.Condition = ADASData.SDW.CONDITION.NONE;
                }
            }

            if (current.LaneDepart.Condition != ADASData.LDW.CONDITION.NONE)
            {
                if (current.LaneDepart.Condition == last.LaneDepart.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.LaneDepart.Condition = ADASData.LDW.CONDITION.NONE;
                }
            }

            if (current.FrontCrash.Condition != ADASData.FCW.CONDITION.NONE)
            {
                if (current.FrontCrash.Condition == last.FrontCrash.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.FrontCrash.Condition = ADASData.FCW.CONDITION.NONE;
                }
            }

            if (current.LongRunning.Condition != ADASData.LRW.CONDITION.NONE)
            {
                if (current.LongRunning.Condition == last.LongRunning.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.LongRunning.Condition = ADASData.LRW.CONDITION.NONE;
                }
            }

            if (current.Wobble.Condition != ADASData.WW.CONDITION.NONE)
            {
                if (current.Wobble.Condition == last.Wobble.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.Wobble.Condition = ADASData.WW.CONDITION.NONE;
                }
            }

            if (current.RapidAcceleration.Condition != ADASData.RAW.CONDITION.NONE)
            {
                if (current.RapidAcceleration.Condition == last.RapidAcceleration.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.RapidAcceleration.Condition = ADASData.RAW.CONDITION.NONE;
                }
            }

            if (current.RapidDeceleration.Condition != ADASData.RDW.CONDITION.NONE)
            {
                if (current.RapidDeceleration.Condition == last.RapidDeceleration.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.RapidDeceleration.Condition = ADASData.RDW.CONDITION.NONE;
                }
            }

            if (current.ReverseRun.Condition != ADASData.RRW.CONDITION.NONE)
            {
                if (current.ReverseRun.Condition == last.ReverseRun.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.ReverseRun.Condition = ADASData.RRW.CONDITION.NONE;
                }
            }

            if (current.ViolationOfSigns.Condition != ADASData.VOSW.CONDITION.NONE)
            {
                if (current.ViolationOfSigns.Condition == last.ViolationOfSigns.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.ViolationOfSigns.Condition = ADASData.VOSW.CONDITION.NONE;
                }
            }

            if (current.PedestrianCrash.Condition != ADASData.PCW.CONDITION.NONE)
            {
                if (current.PedestrianCrash.Condition == last.PedestrianCrash.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.PedestrianCrash.Condition = ADASData.PCW.CONDITION.NONE;
                }
            }

            // The two steering warnings are treated as one pair. If the previous record had either
            // side active, both sides of the current record are cleared, even when the active side
            // switched from left to right.
            if (current.AbruptHandleLeft.Condition != ADASData.AHLW.CONDITION.NONE ||
                current.AbruptHandleRight.Condition != ADASData.AHRW.CONDITION.NONE)
            {
                if (last.AbruptHandleLeft.Condition != ADASData.AHLW.CONDITION.NONE ||
                last.AbruptHandleRight.Condition != ADASData.AHRW.CONDITION.NONE)
                {
                    // condtionが変わるまで、このdataは無視
                    current.AbruptHandleLeft.Condition = ADASData.AHLW.CONDITION.NONE;
                    current.AbruptHandleRight.Condition = ADASData.AHRW.CONDITION.NONE;
                }
            }

            if (current.DrowsinessDetection.Condition != ADASData.DRDW.CONDITION.NONE)
            {
                if (current.DrowsinessDetection.Condition == last.DrowsinessDetection.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.DrowsinessDetection.Condition = ADASData.DRDW.CONDITION.NONE;
                }
            }

            if (current.DistractionDetection.Condition != ADASData.DIDW.CONDITION.NONE)
            {
                if (current.DistractionDetection.Condition == last.DistractionDetection.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.DistractionDetection.Condition = ADASData.DIDW.CONDITION.NONE;
                }
            }

            if (current.ObjectDetectionPhone.Condition != ADASData.ODPW.CONDITION.NONE)
            {
                if (current.ObjectDetectionPhone.Condition == last.ObjectDetectionPhone.Condition)
                {
                    // condtionが変わるまで、このdataは無視
                    current.ObjectDetectionPhone.Condition = ADASData.ODPW.CONDITION.NONE;
                }
            }
        }

        /// <summary>
        /// ファイルを行毎に分割し、リストにして返す
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private List<string> File2StringList(string filePath)
        {
            // The whole file is read into memory before parsing, and ReadLine strips the line
            // terminators.
            List<string> result = new List<string>();
            if (!File.Exists(filePath))
            {
                return result;
            }


            try
            {
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                using (var sr = new StreamReader(fs))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        result.Add(line);
                    }
                }
            }
            catch (Exception e)
            {
                // Any read error is written to the console and the lines already read are
                // discarded, so the caller sees an empty list, as it would for a missing file.
                Console.WriteLine(e);
                return new List<string>();
            }

            return result;
        }


        /// <summary>
        /// ADASデータを取得します。
        /// </summary>
        /// <param name="words"></param>
        /// <returns></returns>
        private ADASData GetADASData(string[] words)
        {
            // Expects a split ADAS sentence with at least 28 fields, because indexes up to 27 are
            // read unconditionally. Each warning is a fixed token (M, R or L, F, L, W, A, D, G, V,
            // PE, HL, HR, AS, ID, MP). A matching token casts 1 to the condition enum and anything
            // else casts 0, while an empty index field becomes 0.
            int sdwCarSpeed = words[1] != string.Empty ? words[1].ToInt32() : 0;
            ADASData.SDW.CONDITION sdwCondition = (ADASData.SDW.CONDITION)(words[2] == "M" ? 1 : 0);
            int sdwIndex = words[3] != string.Empty ? words[3].ToInt32() : 0;

            ADASData.LDW.CONDITION ldwCondition =  ADASData.LDW.CONDITION.NONE ;
            switch (words[5])
            {
                case "R": ldwCondition = ADASData.LDW.CONDITION.RIGHT; break;
                case "L": ldwCondition = ADASData.LDW.CONDITION.LEFT; break;
                default: break;
            }         
            int ldwIndex = words[6] != string.Empty ? words[6].ToInt32() : 0;

            ADASData.FCW.CONDITION fcwCondition = (ADASData.FCW.CONDITION)(words[7] == "F" ? 1 : 0);
            double fcwCarSpeed = 99.99;
            words[8].TryDouble(out fcwCarSpeed);
            double fcwTimeCollision = 99.99;
            words[9].TryDouble(out fcwTimeCollision);
            int fcwIndex = string.IsNullOrEmpty(words[10]) ? 0 : words[10].ToInt32();

            ADASData.LRW.CONDITION lrwCondition = (ADASData.LRW.CONDITION)(words[11] == "L" ? 1 : 0);
            int lrwTime = string.IsNullOrEmpty(words[12]) ? 0 : words[12].ToInt32();
            ADASData.WW.CONDITION wwCondition = (ADASData.WW.CONDITION)(words[13] == "W" ? 1 : 0);
            int wwIndex = string.IsNullOrEmpty(words[14]) ? 0 : words[14].ToInt32();
            ADASData.RAW.CONDITION rawCondition = (ADASData.RAW.CONDITION)(words[15] == "A" ? 1 : 0);
            int rawIndex = string.IsNullOrEmpty(words[16]) ? 0 : words[16].ToInt32();
            ADASData.RDW.CONDITION rdwCondition = (ADASData.RDW.CONDITION)(words[17] == "D" ? 1 : 0);
            int rdwIndex = string.IsNullOrEmpty(words[18]) ? 0 : words[18].ToInt32();
            ADASData.RRW.CONDITION rrwCondition = (ADASData.RRW.CONDITION)(words[19] == "G" ? 1 : 0);
            int rrwIndex = string.IsNullOrEmpty(words[20]) ? 0 : words[20].ToInt32();
            ADASData.VOSW.CONDITION vosCondition = (ADASData.VOSW.CONDITION)(words[21] == "V" ? 1 : 0);
            int vosIndex = string.IsNullOrEmpty(words[22]) ? 0 : words[22].ToInt32();
            ADASData.PCW.CONDITION pCondition = (ADASData.PCW.CONDITION)(words[23] == "PE" ? 1 : 0);
            int pIndex = string.IsNullOrEmpty(words[24]) ? 0 : words[24].ToInt32();
            ADASData.AHLW.CONDITION ahlCondition = (ADASData.AHLW.CONDITION)(words[25] == "HL" ? 1 : 0);
            int ahlIndex = string.IsNullOrEmpty(words[26]) ? 0 : words[26].ToInt32();
            ADASData.AHRW.CONDITION ahrCondition = (ADASData.AHRW.CONDITION)(words[27] == "HR" ? 1 : 0);
            int ahrIndex = 0;
            ADASData.DRDW.CONDITION drdCondition = ADASData.DRDW.CONDITION.NONE;
            // Fields 28 and 29 are not read. Each of the last three warnings is read only when the
            // line is long enough; otherwise it stays NONE with index 0. Example: a 32-field line
            // fills the right-steering index and the drowsiness condition, but leaves distraction
            // and phone detection at NONE.
            if (words.Length >= 32)
            {
                ahrIndex = string.IsNullOrEmpty(words[30]) ? 0 : words[30].ToInt32();
                drdCondition = (ADASData.DRDW.CONDITION)(words[31] == "AS" ? 1 : 0);
            }
            int drdIndex = 0;
            ADASData.DIDW.CONDITION didCondition = ADASData.DIDW.CONDITION.NONE;
            if (words.Length >= 34)
            {
                drdIndex = string.IsNullOrEmpty(words[32]) ? 0 : words[32].ToInt32();
                didCondition = (ADASData.DIDW.CONDITION)(words[33] == "ID" ? 1 : 0);
            }
            int didIndex = 0;
            ADASData.ODPW.CONDITION odpCondition = ADASData.ODPW.CONDITION.NONE;
            if (words.Length >= 36)
            {
                didIndex = string.IsNullOrEmpty(words[34]) ? 0 : words[34].ToInt32();
                odpCondition = (ADASData.ODPW.CONDITION)(words[35] == "MP" ? 1 : 0);
            }


            return new ADASData(
                new ADASData.SDW(sdwCondition, sdwCarSpeed),
                new ADASData.LDW(ldwCondition, sdwIndex),
                new ADASData.FCW(fcwCondition, ldwIndex, fcwCarSpeed, fcwTimeCollision),
                new ADASData.LRW(lrwCondition, fcwIndex),
                new ADASData.WW(wwCondition, lrwTime),
                new ADASData.RAW(rawCondition, wwIndex),
                new ADASData.RDW(rdwCondition, rawIndex),
                new ADASData.RRW(rrwCondition, rdwIndex),
                new ADASData.VOSW(vosCondition, rrwIndex),
                new ADASData.PCW(pCondition, vosIndex),
                new ADASData.AHLW(ahlCondition, pIndex),
                new ADASData.AHRW(ahrCondition, ahlIndex),
                new ADASData.DRDW(drdCondition, ahrIndex),
                new ADASData.DIDW(didCondition, drdIndex),
                new ADASData.ODPW(odpCondition, didIndex)

                );

        }

        /// <summary>
        /// Rewrites the last nOneGopNum ADAS records, one per row in the current group, instead of
        /// appending, so those slots must already exist. With fewer records it returns false and
        /// changes nothing. Slot i receives each warning whose Index equals i, and that slot's
        /// overall Condition becomes WARN when any copied warning is not NONE. Warnings whose Index
        /// lies outside 0 to nOneGopNum-1 are not copied anywhere.
        /// </summary>
        private bool AddAdas(ADASData data)
        {
            int adasCount = ADASDatas.Datas.Count;

            if (adasCount < nOneGopNum)
            {
                // チャートのデータがなかったり、分が変わったばかりだったら何もしない
                return false;
            }

            // データの追加
            for (int i = 0; i < nOneGopNum; i++)
            {
                ADASData newData = new ADASData();

                if (data.StartDelay.Index == i)
                {
                    newData.StartDelay = data.StartDelay;
                    if (data.StartDelay.Condition != ADASData.SDW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.LaneDepart.Index == i)
                {
                    newData.LaneDepart = data.LaneDepart;
                    if (data.LaneDepart.Condition != ADASData.LDW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.FrontCrash.Index == i)
                {
                    newData.FrontCrash = data.FrontCrash;
                    if (data.FrontCrash.Condition != ADASData.FCW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.LongRunning.Index == i)
                {
                    newData.LongRunning = data.LongRunning;
                    if (data.LongRunning.Condition != ADASData.LRW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.Wobble.Index == i)
                {
                    newData.Wobble = data.Wobble;
                    if (data.Wobble.Condition != ADASData.WW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.RapidAcceleration.Index == i)
                {
                    newData.RapidAcceleration = data.RapidAcceleration;
                    if (data.RapidAcceleration.Condition != ADASData.RAW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.RapidDeceleration.Index == i)
                {
                    newData.RapidDeceleration = data.RapidDeceleration;
                    if (data.RapidDeceleration.Condition != ADASData.RDW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.ReverseRun.Index == i)
                {
                    newData.ReverseRun = data.ReverseRun;
                    if (data.ReverseRun.Condition != ADASData.RRW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.ViolationOfSigns.Index == i)
                {
                    newData.ViolationOfSigns = data.ViolationOfSigns;
                    if (data.ViolationOfSigns.Condition != ADASData.VOSW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.PedestrianCrash.Index == i)
                {
                    newData.PedestrianCrash = data.PedestrianCrash;
                    if (data.PedestrianCrash.Condition != ADASData.PCW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.AbruptHandleLeft.Index == i)
                {
                    newData.AbruptHandleLeft = data.AbruptHandleLeft;
                    if (data.AbruptHandleLeft.Condition != ADASData.AHLW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.AbruptHandleRight.Index == i)
                {
                    newData.AbruptHandleRight = data.AbruptHandleRight;
                    if (data.AbruptHandleRight.Condition != ADASData.AHRW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.DrowsinessDetection.Index == i)
                {
                    newData.DrowsinessDetection = data.DrowsinessDetection;
                    if (data.DrowsinessDetection.Condition != ADASData.DRDW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.DistractionDetection.Index == i)
                {
                    newData.DistractionDetection = data.DistractionDetection;
                    if (data.DistractionDetection.Condition != ADASData.DIDW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                if (data.ObjectDetectionPhone.Index == i)
                {
                    newData.ObjectDetectionPhone = data.ObjectDetectionPhone;
                    if (data.ObjectDetectionPhone.Condition != ADASData.ODPW.CONDITION.NONE)
                    {
                        newData.Condition = ADASData.CONDITION.WARN;
                    }
                }

                // Slot 0 maps to the oldest record of the group. Example: with 4 records, a group
                // of 3 and an active FrontCrash with Index 1, record 2 gets FrontCrash and WARN,
                // and records 1 and 3 get fresh records unless another warning's Index matches
                // them.
                ADASDatas.Datas[adasCount - nOneGopNum + i] = newData; // 設定
            }

            return true;
        }


        /// <summary>
        /// Stamps one date on the newest nOneGopNum location and chart rows. The loop runs i from
        /// nOneGopNum down to 1 and visits count-i, so with 10 rows and a group of 3 it writes
        /// indexes 7, 8 and 9. Returns false without changes when either list is shorter than the
        /// group; a group of 0 changes nothing and returns true.
        /// </summary>
        private bool AddDate(DateTime date)
        {
            int locCount = LocDatas.Datas.Count;
            int chartCount = ChartDatas.Datas.Count;

            if (locCount < nOneGopNum || chartCount < nOneGopNum)
            {
                // チャートのデータがなかったり、分が変わったばかりだったら何もしない
                return false;
            }

            // 日付の追加
            for (int i = nOneGopNum; i > 0; i--)
            {
                LocDatas.Datas[locCount - i].DateTime = date;
                ChartDatas.Datas[chartCount - i].Date = date;
            }

            return true;

        }

        /// <summary>
        /// Uses the same tail-of-group pattern on LocDatas only. The defaults of 0 satellites and
        /// DOP 99.9 would mark the rows poor in the final pass of Read, because 0 is at most 5 and
        /// 99.9 exceeds 2.
        /// </summary>
        private bool AddGpsAccuracy(int satCount_ = 0, double dop_ = 99.9)
        {
            int locCount = LocDatas.Datas.Count;

            if (locCount < nOneGopNum)
            {
                // データがなかったり、分が変わったばかりだったら何もしない
                return false;
            }

            for (int i = nOneGopNum; i > 0; i--)
            {
                LocDatas.Datas[locCount - i].SatCount = satCount_;
                LocDatas.Datas[locCount - i].DOP = dop_;
            }

            return true;
        }

        /// <summary>
        /// Applies one speed and direction to each fix in the current group, then copies the
        /// resulting Speed and SpeedValid onto the matching chart rows, so a negative speed ends up
        /// as 0 and invalid in both lists. SetSpeedAndDirection also writes SatCount 30 and DOP 0,
        /// so this overwrites accuracy set earlier by AddGpsAccuracy, and the order of the two
        /// calls matters.
        /// </summary>
        private bool AddSpeedAndDirection(double speed, double direction)
        {
            int locCount = LocDatas.Datas.Count;
            int chartCount = ChartDatas.Datas.Count;

            if (locCount < nOneGopNum || chartCount < nOneGopNum)
            {
                // チャートのデータがなかったり、分が変わったばかりだったら何もしない
                return false;
            }

            // 速度と方位の追加
            for (int i = nOneGopNum; i > 0; i--)
            {
                this.SetSpeedAndDirection(LocDatas.Datas[locCount - i], speed, direction);

                // チャートにも同じ速度を設定する
                ChartDatas.Datas[chartCount - i].Speed = LocDatas.Datas[locCount - i].Speed;
                ChartDatas.Datas[chartCount - i].SpeedValid = LocDatas.Datas[locCount - i].SpeedValid;
            }

            return true;
        }

        /// <summary>
        /// Every call resets the accuracy fields to SatCount 30 and DOP 0. A speed of 0 or above is
        /// kept and marked valid, while a negative one stores 0 and invalid. Direction is valid
        /// only from 0 to 360 inclusive, so 360 is accepted, and -1 or 361 store 0 and invalid.
        /// </summary>
        private void SetSpeedAndDirection(LocationData locationData, double speed, double direction)
        {
            locationData.SatCount = 30;
            locationData.DOP = 0;

            if (speed >= 0)
            {
                locationData.Speed = speed;
                locationData.SpeedValid = true;
            }
            else
            {
                locationData.Speed = 0;
                locationData.SpeedValid = false;
            }

            if (0 <= direction && direction <= 360)
            {
                locationData.Dir = direction;
                locationData.DirValid = true;
            }
            else
            {
                locationData.Dir = 0;
                locationData.DirValid = false;
            }
        }

        /// <summary>
        /// Gives every fix in the current group the same coordinates through SetLatLon. Returns
        /// false without changes when LocDatas has fewer rows than the group.
        /// </summary>
        private bool AddLatLon(double lat, double lon)
        {
            int locCount = LocDatas.Datas.Count;

            if (locCount < nOneGopNum)
            {
                // チャートのデータがなかったり、分が変わったばかりだったら何もしない
                return false;
            }

            // 緯度経度の追加
            for (int i = nOneGopNum; i > 0; i--)
            {
                this.SetLatLon(LocDatas.Datas[locCount - i], lat, lon);
            }

            return true;
        }


        /// <summary>
        /// Stores the coordinates as given, including the -999 placeholders, and leaves validity to
        /// Maps.IsInRange, which takes longitude first.
        /// </summary>
        private void SetLatLon(LocationData locationData, double lat, double lon)
        {
            locationData.Lat = lat;
            locationData.Lon = lon;

            locationData.LonLatValid = Maps.IsInRange(lon, lat);
        }



        /// <summary>
        /// Writes the same gyro triple to the last nOneGopNum chart rows. Within one Read, every
        /// increment of the group count follows a chart append, so the group fits in the list. With
        /// fewer rows it returns false and changes nothing.
        /// </summary>
        private bool AddGyro(double gyroX, double gyroY, double gyroZ)
        {
            int chartCount = ChartDatas.Datas.Count;

            if (chartCount < nOneGopNum)
            {
                // データがなかったり、分が変わったばかりだったら何もしない
                return false;
            }

            // ジャイロデータの追加
            for (int i = nOneGopNum; i > 0; i--)
            {
                ChartDatas.Datas[chartCount - i].GyroX = gyroX;
                ChartDatas.Datas[chartCount - i].GyroY = gyroY;
                ChartDatas.Datas[chartCount - i].GyroZ = gyroZ;
            }

            return true;
        }
    }
}
