/*
 * Turns the entries of an ordered dictionary of DCF records into display data: route sets for the
 * map, event icons, file-start markers, and per-file chart, ADAS and location sets. Each record's
 * info file is read as NMEA when its extension is exactly ".NMEA" and as CED otherwise. Its points
 * then pass through RebuildLocationDatas, which fills in missing coordinates and headings.
 * GetDatasFromDCFInfo handles one entry and borrows the last point of the entry before it.
 * GetDatasFromAllCed walks every entry and carries that point and the previous file date from file
 * to file. Both set TripID on the records they read and finish by sorting the event list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace MPlayer_FormVer
{
    /// <summary>
    /// 表示用のデータを作るクラス
    /// </summary>
    public class DataCreate
    {
        /// <summary>
        /// Reset to null by GetDatasFromAllCed; nothing else in this class assigns it.
        /// </summary>
        public string IMEI;

        /// <summary>
        /// DCFInfoからデータを作る
        /// </summary>
        /// <param name="fileName">読み込むDCFファイル名</param>
        /// <param name="dcflists">DCFファイルからロード済みのデータ</param>
        /// <param name="routeResult">地図表示用ルート情報</param>
        /// <param name="locationDataList">位置データリスト</param>
        /// <param name="chartDataList">チャート用データ</param>
        /// <param name="adasDataList">ADAS用データ</param>
        /// <param name="eventResult">地図表示用イベントアイコン情報</param>
        public void GetDatasFromDCFInfo(string fileName, ref Dictionary<string, DataClass.DCFInfo> dcflists,
                                        out List<DataClass.LocationDataSet> routeResult,
                                        out List<DataClass.LocationDataSet> locationDataList,
                                        out List<DataClass.ChartDataSet> chartDataList,
                                        out List<DataClass.ADASDataSet> adasDataList,
                                        out List<DataClass.EventData> eventResult)
        {
            routeResult = new List<DataClass.LocationDataSet>();
            eventResult = new List<DataClass.EventData>();
            locationDataList = new List<DataClass.LocationDataSet>();
            chartDataList = new List<DataClass.ChartDataSet>();
            adasDataList = new List<DataClass.ADASDataSet>();
            // Starts at a sentinel day, so unless the record is dated 1900-01-01 the same-day test
            // below takes the new-set branch and this call opens its own route set.
            DateTime bkDate = StrParse.ToDateTime("1900/1/1 0:0:0");

            DataClass.DCFInfo dcfInfo = dcflists[fileName];

            #region 直前イベントからのトリガ座標を取得
            DataClass.LocationData recentEventData = null;
            // Position of the entry just before fileName in the dictionary's enumeration order; it
            // is -1 when fileName is the first key, so no earlier point is borrowed.
            int idx = dcflists.Keys.ToList().IndexOf(fileName) - 1;
            if (idx > -1)
            {
                DataClass.DCFInfo eventDci = dcflists[dcflists.Keys.ToList()[idx]];
                string eventFilePath = eventDci.InfoFilePath;


                if (Path.GetExtension(eventFilePath) == ".NMEA")
                {
                    DataClass.NMEA nmea = new DataClass.NMEA(eventFilePath);
                    if (nmea.LocDatas.Datas.Count > 0)
                    {
                        // The previous file's last point carries over only when that file has no
                        // event name; an event file breaks the chain and leaves null.
                        recentEventData = eventDci.GetEventName() == string.Empty ? nmea.LocDatas.Datas.Last() : null;
                    }
                }
                else
                {
                    // Any extension other than exactly .NMEA, including a lower-case one, is read
                    // as CED.
                    DataClass.CED ced = new DataClass.CED(eventFilePath);
                    List<DataClass.LocationData> cedLocDatas = ced.ToLocationDatas();
                    if (cedLocDatas.Count > 0)
                    {
                        recentEventData = eventDci.GetEventName() == string.Empty ? cedLocDatas.Last() : null;
                    }
                }
            }
            #endregion

            #region 目的データのロード
            //ファイル読み込み
            List<DataClass.LocationData> locDatas = new List<DataClass.LocationData>();
            List<DataClass.ChartData> chDatas = new List<DataClass.ChartData>();
            List<DataClass.ADASData> adasDatas = new List<DataClass.ADASData>();
            string filePath = dcfInfo.InfoFilePath;
            if (Path.GetExtension(filePath) == ".NMEA")
            {
                DataClass.NMEA nmea = new DataClass.NMEA(filePath);
                locDatas = nmea.LocDatas.Datas;
                chDatas = nmea.ChartDatas.Datas;
                adasDatas = nmea.ADASDatas.Datas;

                // TripID is written onto the DCFInfo record taken from the dictionary.
                dcfInfo.TripID = nmea.TripID;
            }
            else
            {
                // The CED branch yields no ADAS data, so adasDatas stays an empty list; TripID
                // becomes the first point's date as yyyyMMdd and is left unchanged when the file
                // has no points.
                DataClass.CED ced = new DataClass.CED(filePath);
                locDatas = ced.ToLocationDatas();
                chDatas = ced.ToChartDatas();
                if (locDatas.Count > 0)
                {
                    dcfInfo.TripID = locDatas.First().DateTime.ToString("yyyyMMdd");
                }
            }
            #endregion

            //地図表示用データ整理
            if (locDatas.Count > 0)
            {
                // Invalid positions and headings at the start of this file take the values of
                // recentEventData, and after that the values of each preceding point.
                locDatas = RebuildLocationDatas(locDatas, recentEventData);
                if (bkDate.Date == dcfInfo.FileDate.Date)
                {
                    //同日と判定できる データは継続
                    if (recentEventData == null)
                    {
                        routeResult.Add(new DataClass.LocationDataSet(filePath, locDatas, dcfInfo.FileDate));
                    }
                    else
                    {
                        //追加
                        routeResult.Last().AddRange(locDatas);
                    }
                }
                else
                {
                    //日付が違うので新規
                    routeResult.Add(new DataClass.LocationDataSet(filePath, locDatas, dcfInfo.FileDate));
                }
            }
            else
            {
                recentEventData = null;
            }
            bkDate = dcfInfo.FileDate;
            // Chart data is stored as read; RebuildChartDatas is not applied here.
            chartDataList.Add(new DataClass.ChartDataSet(filePath, chDatas));
            adasDataList.Add(new DataClass.ADASDataSet(adasDatas, dcfInfo.FilePath, dcfInfo.InfoFilePath));
            locationDataList.Add(new DataClass.LocationDataSet(filePath, locDatas, dcfInfo.FileDate));
            // At most one event is added, and only when the record has an event name.
            eventResult.AddRange(GetEventData(locDatas, dcfInfo));
            eventResult = DataClass.EventData.DataSort(eventResult);

        }

        /// <summary>
        /// ヒストリーファイルから地図表示用の情報を読み込む
        /// </summary>
        /// <param name="dcflists">DCFファイルからロード済みのデータ</param>
        /// <param name="routeResult">地図表示用ルート情報</param>
        /// <param name="eventResult">地図表示用イベントアイコン情報</param>
        /// <param name="fileStartResult">地図表示用開始情報</param>
        public void GetDatasFromAllCed(ref Dictionary<string, DataClass.DCFInfo> dcflists,
                                       out List<DataClass.LocationDataSet> routeResult,
                                       out List<DataClass.EventData> eventResult,
                                       out List<DataClass.EventData> fileStartResult)
        {
            routeResult = new List<DataClass.LocationDataSet>();
            eventResult = new List<DataClass.EventData>();
            fileStartResult = new List<DataClass.EventData>();
            DateTime bkDate = StrParse.ToDateTime("1900/1/1 0:0:0");


            #region 地図表示用データの作成（なぜか一括処理のほうが速い
            //ファイル読み込み
            DataClass.LocationData recentEventData = null;
            IMEI = null;
            int loopCount = 0;
            // Entries are processed in enumeration order; bkDate and recentEventData carry over
            // between iterations, and this is what lets consecutive files join one route.
            foreach (var kv in dcflists)
            {
                loopCount++;
                // With a non-empty resource text the message shows a counter such as 3／120; with
                // an empty one, the empty text is shown as is.
                if(Properties.Resources.STRING_LOAD_ROUTE_EVENT_COLLECT.Length > 0)
                {
                    MainForm.Instance.SetLoadWaitingMsg(string.Format(Properties.Resources.STRING_LOAD_ROUTE_EVENT_COLLECT + " {0}／{1}", loopCount, dcflists.Count));
                }
                else
                {
                    MainForm.Instance.SetLoadWaitingMsg(Properties.Resources.STRING_LOAD_ROUTE_EVENT_COLLECT);
                }
                // Forces a full collection after every 100th file, for example the 100th and the
                // 200th.
                if (loopCount % 100 == 0)
                {
                    GC.Collect();
                }

                List<DataClass.LocationData> locDatas = new List<DataClass.LocationData>();
                List<DataClass.ADASData> adasDatas = new List<DataClass.ADASData>();

                string filePath = kv.Value.InfoFilePath;
                if (Path.GetExtension(filePath) == ".NMEA")
                {
                    DataClass.NMEA nmea = new DataClass.NMEA(filePath);
                    locDatas = nmea.LocDatas.Datas;
                    adasDatas = nmea.ADASDatas.Datas;
                    kv.Value.TripID = nmea.TripID;
                }
                else
                {
                    DataClass.CED ced = new DataClass.CED(filePath);
                    locDatas = ced.ToLocationDatas();
                    if (locDatas.Count > 0)
                    {
                        kv.Value.TripID = locDatas.First().DateTime.ToString("yyyyMMdd");
                    }
                }

                if (locDatas.Count > 0)
                {
                    //不足分の座標補完
                    locDatas = RebuildLocationDatas(locDatas, recentEventData);
                    // Trace: file A (no event, date D) meets a bkDate from an earlier day, so it
                    // opens a new set and leaves recentEventData at A's last point. File B on date
                    // D then matches bkDate and, since recentEventData is set, appends to A's set.
                    // If A had an event name, B would open its own set.
                    if (bkDate.Date == kv.Value.FileDate.Date)
                    {
                        //同日と判定できる データは継続
                        if (recentEventData == null)
                        {
                            routeResult.Add(new DataClass.LocationDataSet(filePath, locDatas, kv.Value.FileDate));
                        }
                        else
                        {
                            //追加
                            routeResult.Last().AddRange(locDatas);
                        }
                    }
                    else
                    {
                        //日付が違うので新規
                        routeResult.Add(new DataClass.LocationDataSet(filePath, locDatas, kv.Value.FileDate));
                    }

                    //次のために
                    recentEventData = kv.Value.GetEventName() == string.Empty ? locDatas.Last() : null;
                }
                else
                {
                    // A file with no points breaks the chain, so the next file starts a new set
                    // even on the same day.
                    recentEventData = null;
                }

                bkDate = kv.Value.FileDate;
                // Added for every file, including files with no points.
                fileStartResult.Add(GetFileStartData(locDatas, kv.Value));

                eventResult.AddRange(GetEventData(locDatas, kv.Value));
                // Pumps pending window messages so the form repaints and the progress text updates
                // during a long load.
                Application.DoEvents();
            }
            eventResult = DataClass.EventData.DataSort(eventResult);
            #endregion
        }

        /// <summary>
        /// 位置情報データを地図表示用に整理する
        /// </summary>
        public List<DataClass.LocationData> RebuildLocationDatas(List<DataClass.LocationData> locDatas, DataClass.LocationData lastValue_ = null)
        {
            // bkData holds the last point emitted and starts from lastValue_; with no lastValue_,
            // leading invalid points keep their own values.
            DataClass.LocationData bkData = lastValue_;
            List<DataClass.LocationData> results = new List<DataClass.LocationData>();
            //地図表示用のデータを作る+欠損データは前の値を使用
            foreach (DataClass.LocationData locData in locDatas)
            {
                int logicNo = 0;
                try
                {
                    // LocationData is a reference type, so the filling below changes the input
                    // points in place rather than copies.
                    DataClass.LocationData d = locData;
                    logicNo++;
                    // Example: with P1 valid and P2, P3 invalid, both P2 and P3 get P1's
                    // coordinates, because bkData becomes each filled point in turn.
                    if (!d.LonLatValid && bkData != null)
                    {
                        d.Lon = bkData.Lon;
                        d.Lat = bkData.Lat;
                    }
                    logicNo++;
                    if (!d.DirValid && bkData != null)
                    {
                        d.Dir = bkData.Dir;
                    }
                    logicNo++;
                    bkData = d;


                    results.Add(d);
                }
                catch (NullReferenceException ex)
                {
                    Console.WriteLine("オブジェクト参照例外が発生 LogicNo:" + logicNo.ToString());
                    Console.WriteLine(ex);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("例外が発生 LogicNo:" + logicNo.ToString());
                    Console.WriteLine(ex);
                }
            }
            return results;
        }

        /// <summary>
        /// チャートデータを地図表示用に整理する
        /// </summary>
        public List<DataClass.ChartData> RebuildChartDatas(List<DataClass.ChartData> chDatas)
        {
            List<DataClass.ChartData> results = new List<DataClass.ChartData>();
            // Counts how many consecutive invalid speeds may still be filled; it resets on every
            // valid speed.
            int bkDataValidOffCount = ConstC.INTERPORATE_SPEED_LIMIT;
            //地図表示用のデータを作る+欠損データは前の値を使用
            foreach (DataClass.ChartData chData in chDatas)
            {
                int logicNo = 0;
                try
                {
                    DataClass.ChartData d = chData;
                    logicNo++;
                    // Trace with a limit of 2: after a valid speed S, the next two invalid samples
                    // get S and the counter reaches 0. Later invalid samples in that run keep
                    // their own speed until a valid one resets the counter.
                    if (!d.SpeedValid)
                    {
                        // A first invalid sample has nothing to copy from but still uses up one of
                        // the allowed fills.
                        if (results.Count > 0 && bkDataValidOffCount > 0)
                        {
                            d.Speed = results.Last().Speed;
                        }
                        bkDataValidOffCount--;
                    }
                    else
                    {
                        bkDataValidOffCount = ConstC.INTERPORATE_SPEED_LIMIT;
                    }
                    logicNo++;
                    results.Add(d);
                }
                catch (NullReferenceException ex)
                {
                    Console.WriteLine("オブジェクト参照例外が発生 LogicNo:" + logicNo.ToString());
                    Console.WriteLine(ex);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("例外が発生 LogicNo:" + logicNo.ToString());
                    Console.WriteLine(ex);
                }
            }
            return results;
        }

        /// <summary>
        /// 新たに作りなおす。
        /// ヒストリー画面共通で使用
        /// </summary>
        /// <param name="locData_"></param>
        /// <param name="dInfo"></param>
        /// <returns></returns>
        private DataClass.EventData GetFileStartData(List<DataClass.LocationData> locData_, DataClass.DCFInfo dInfo)
        {
            // Uses the first point that Maps.IsInRange accepts. When none is accepted, the marker
            // holds -999 for longitude, latitude, heading and speed, with an empty event name.
            DataClass.LocationData loc = locData_.Where(d => Maps.IsInRange(d.Lon, d.Lat)).FirstOrDefault();
            if (loc != null)
            {
                return new DataClass.EventData(string.Empty, dInfo.FilePath, dInfo.FileDate, loc.Lon, loc.Lat, loc.Dir, loc.Speed);
            }
            else
            {
                return new DataClass.EventData(string.Empty, dInfo.FilePath, dInfo.FileDate, -999d, -999d, -999d, -999d);
            }
        }
        /// <summary>
        /// 新たに作りなおす。
        /// ヒストリー画面共通で使用
        /// </summary>
        /// <param name="locData_"></param>
        /// <param name="dInfo"></param>
        /// <returns></returns>
        private List<DataClass.EventData> GetEventData(List<DataClass.LocationData> locData_, DataClass.DCFInfo dInfo)
        {
            List<DataClass.EventData> edatas = new List<DataClass.EventData>();
            string eventName = dInfo.GetEventName();
            // Returns an empty list for records without an event name; otherwise it returns one
            // event, placed the same way as the GetFileStartData marker.
            if (!string.IsNullOrEmpty(eventName))
            {
                DataClass.LocationData loc = locData_.Where(d => Maps.IsInRange(d.Lon, d.Lat)).FirstOrDefault();
                if (loc != null)
                {
                    edatas.Add(new DataClass.EventData(eventName, dInfo.FilePath, dInfo.FileDate, loc.Lon, loc.Lat, loc.Dir, loc.Speed));
                }
                else
                {
                    edatas.Add(new DataClass.EventData(eventName, dInfo.FilePath, dInfo.FileDate, -999d, -999d, -999d, -999d));
                }
            }
            return edatas;
        }
    }
}
