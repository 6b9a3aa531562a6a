/*
 * Writes GPS drive logs and recorded events into one KML document, optionally packed as a KMZ zip.
 * CreateKml builds the XML in memory with the CreateTag helper. Shared StyleMaps come first, then
 * one Folder per run of logs with the same date, each log becoming a Placemark with a LineString
 * and a time-stamped Track. After those comes an events Folder with one Point Placemark per event.
 * For events without a readable cached thumbnail it runs an external converter through
 * ImageProcess.CreateThumbProcess and RunThumbProcess. The document is saved to a temporary .kml,
 * then zipped or copied to the target path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Diagnostics;
using Ionic.Zip;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer
{
    public class KmlCreate
    {
        #region フィールド
        /// <summary>
        /// Track colours picked by folder index; the style loop below defines tracks0 to tracks6
        /// from the first seven entries.
        /// </summary>
        private Color[] lineColors = new Color[] 
        { 
            Color.Blue, 
            Color.Red, 
            Color.Green, 
            Color.White, 
            Color.Magenta, 
            Color.Aqua, 
            Color.Yellow, 
            Color.Black, 
        };
        /// <summary>
        /// Event icon colours for the styles Events0 to Events3; entries 2 and 3 are both white.
        /// </summary>
        private Color[] eventColors = new Color[] 
        { 
            Color.Red, 
            Color.Yellow, 
            Color.White,
            Color.White,
        };
        #endregion

        #region publicメソッド
        /// <summary>
        /// 指定したファイルにkmlを作成する、compressがtrueなら圧縮された.kmz形式で。
        /// </summary>
        /// <param name="filePath">出力ファイル名</param>
        /// <param name="gmDatas">gpsログファイルの情報</param>
        /// <param name="evDatas">イベント記録の情報</param>
        /// <param name="compress">圧縮するかどうか</param>
        /// <returns>成功したらtrue</returns>
        public bool CreateKml(string filePath, List<LocationDataSet> gmDatas, List<EventData> evDatas,bool compress = true)
        {
            #region ローカル関数
            // Adds the normal and highlight Pair entries of one StyleMap; the highlight variant
            // keeps the colour and is 2 wider, so width 6 becomes 8.
            Action<XmlDocument, int, Color, string, XmlElement> addStylePairs = (doc_, width, cl, styleName, parent) =>
            {
                XmlElement pair = CreateTag(doc_, "Pair", addTo: parent);
                CreateTag(doc_, "key", "normal", addTo: pair);
                XmlElement style = CreateTag(doc_, "Style", addTo: pair);
                XmlElement lineStyle = CreateTag(doc_, styleName, addTo: style);
                // KML colours are aabbggrr, so the channels are written alpha, blue, green, red:
                // Color.Blue (A 255, R 0, G 0, B 255) becomes FFFF0000.
                CreateTag(doc_, "color", string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", cl.A, cl.B, cl.G, cl.R), addTo: lineStyle);
                CreateTag(doc_, "width", width.ToString(), addTo: lineStyle);
                pair = CreateTag(doc_, "Pair", addTo: parent);
                CreateTag(doc_, "key", "highlight", addTo: pair);
                style = CreateTag(doc_, "Style", addTo: pair);
                lineStyle = CreateTag(doc_, styleName, addTo: style);
                CreateTag(doc_, "color", string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", cl.A, cl.B, cl.G, cl.R), addTo: lineStyle);
                CreateTag(doc_, "width", (width + 2).ToString(), addTo: lineStyle);
            };
            #endregion


            XmlDocument doc = new XmlDocument();
            XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(dec);

            // The root gets no addTo parent and is appended to the document separately, after the
            // XML declaration.
            XmlElement kml = CreateTag(doc, "kml");
            kml.SetAttribute("xmlns", "http://www.opengis.net/kml/2.2");
            kml.SetAttribute("xmlns:kml", "http://www.opengis.net/kml/2.2");
            doc.AppendChild(kml);

            XmlElement document = CreateTag(doc, "Document", addTo: kml);
            // The document name is the output file's name without its extension.
            CreateTag(doc, "name", Path.GetFileNameWithoutExtension(filePath), addTo: document);

            //線の情報
            for (int i = 0; i < 7; i++)
            {
                // One StyleMap per track colour, with ids tracks0 to tracks6 that the track
                // Placemarks refer to by #id.
                XmlElement trackStyle = CreateTag(doc, "StyleMap", addTo: document);
                trackStyle.SetAttribute("id", string.Format("tracks{0}", i));
                Color cl = lineColors[i];
                addStylePairs(doc, 6, cl, "LineStyle", trackStyle);
            }
            for (int i = 0; i < 4; i++)
            {
                // The event StyleMaps Events0 to Events3 style the event icons chosen by
                // styleIndex further down.
                XmlElement eventStyle = CreateTag(doc, "StyleMap", addTo: document);
                eventStyle.SetAttribute("id", string.Format("Events{0}", i));
                Color cl = eventColors[i];
                addStylePairs(doc, 6, cl, "IconStyle", eventStyle);
            }

            #region 走行ログ
            //日付別。
            TimeZoneInfo tzi = TimeZoneInfo.Local;
            // folder and folderName hold the current date folder and persist across iterations, so
            // consecutive logs of the same date share one Folder.
            XmlElement folder = null;
            XmlElement folderName = null;
            XmlElement placemark = null;
            XmlElement linestring = null;
            XmlElement track = null;

            // Counts the date folders after the first; taken modulo 7 it picks the track colour
            // style.
            int folderIndex = 0;

            for (int i = 0; i < gmDatas.Count; i++)
            {
                // A new Folder is started only when the date differs from the current folder's
                // name, so grouping follows consecutive runs: dates A, B, A produce three folders,
                // and the last one has folderIndex 2.
                if (folder == null)
                {
                    folder = CreateTag(doc, "Folder", addTo: document);
                    folderName = CreateTag(doc, "name", gmDatas[i].InfoFileDate.ToString(Resources.FORMAT_DATE), addTo: folder);
                }
                else if (folderName.InnerText != gmDatas[i].InfoFileDate.ToString(Resources.FORMAT_DATE))
                {
                    folder = CreateTag(doc, "Folder", addTo: document);
                    folderName = CreateTag(doc, "name", gmDatas[i].InfoFileDate.ToString(Resources.FORMAT_DATE), addTo: folder);
                    folderIndex++;
                }
                placemark = CreateTag(doc, "Placemark", addTo: folder);
                // Colours cycle every seven folders, so folderIndex 8 uses #tracks1.
                CreateTag(doc, "styleUrl", string.Format("#tracks{0}", folderIndex % 7), addTo: placemark);
                linestring = CreateTag(doc, "LineString", addTo: placemark);
                // The Track element is created in the extension namespace passed here, unlike the
                // plain LineString beside it.
                track = CreateTag(doc, "Track", nameSpace: "http://www.google.com/kml/ext/2.2", addTo: placemark);
                // The last kept coordinate, used to drop consecutive duplicates; both values start
                // at 0.
                double saveLon = 0;
                double saveLat = 0;
                StringBuilder sb = new StringBuilder();
                // Only every fifth sample (indexes 0, 5, 10, ...) is considered, which thins the
                // track.
                foreach (LocationData data in gmDatas[i].Datas.Where((dat, index) => index % 5 == 0))
                {
                    // Only the year is compared, so any sample dated in 1900 is dropped.
                    if (data.DateTime.Year == StrParse.ToDateTime("1900/1/1 0:0:0").Year)
                    {//日時データが未取得の場合、スキップする
                        continue;
                    }
                    if (!Maps.IsInRange(data.Lon,data.Lat))
                    {//座標が海の上であったら(多くの場合、地球の裏側)
                        continue;
                    }
                    if (saveLon == data.Lon && saveLat == data.Lat)
                    {//以前記録したものと同じ場所だったら
                        continue;
                    }
                    // Updated only for kept samples, so the duplicate check compares against the
                    // last point written, not the last one read.
                    saveLon = data.Lon;
                    saveLat = data.Lat;
                    // Invariant culture keeps '.' as the decimal point; each tuple is lon,lat,0.0
                    // followed by a space, for example 10.500000,20.250000,0.0.
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "{0:f6},{1:f6},{2:f1} ", data.Lon, data.Lat, 0));

                    // The offset in minutes comes from the TimeZone setting when file times are
                    // flagged UTC, and otherwise from the local zone's offset at that sample's
                    // time, which follows daylight saving.
                    short offset = MainForm.Instance.IsFileUtc
                        ? MainForm.Instance.TimeZone
                        : (short)tzi.GetUtcOffset(data.DateTime).TotalMinutes;
                    // Subtracting the offset gives the time written with a Z suffix: 09:00 with an
                    // offset of 540 becomes 00:00Z.
                    DateTime gpsTime = data.DateTime.AddMinutes(-offset);
                    CreateTag(doc, "when", gpsTime.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture), "http://www.opengis.net/kml/2.2", track);
                    // Track coord uses space-separated lon lat alt at full default precision,
                    // unlike the six-decimal LineString text.
                    CreateTag(doc, "coord", data.Lon.ToString(CultureInfo.InvariantCulture) + " " + data.Lat.ToString(CultureInfo.InvariantCulture) + " 0", "http://www.google.com/kml/ext/2.2", track);
                }
                // The LineString is filled after the loop so that it gets all kept coordinates in
                // one text node; a log with no kept samples still gets an empty coordinates
                // element.
                CreateTag(doc, "tessellate", "1", addTo: linestring);
                CreateTag(doc, "coordinates", sb.ToString(), addTo: linestring);

            }
            #endregion


            #region イベント
            // All events go into one Folder placed after the date folders.
            XmlElement evtFolder = CreateTag(doc, "Folder", addTo: document);
            CreateTag(doc, "name", Resources.STRING_EVENTS, addTo: evtFolder);
            foreach (EventData ev in evDatas)
            {
                if (!Maps.IsInRange(ev.Lon,ev.Lat))
                {//座標が海の上であったら(多くの場合、地球の裏側)
                    continue;
                }
                #region kml
                // The same UTC conversion as for track samples, applied to the event's date.
                short offset = MainForm.Instance.IsFileUtc
                    ? MainForm.Instance.TimeZone
                    : (short)tzi.GetUtcOffset(ev.Date).TotalMinutes;
                DateTime gpsTime = ev.Date.AddMinutes(-offset);

                placemark = CreateTag(doc, "Placemark", addTo: evtFolder);
                CreateTag(doc, "name", ev.Event, addTo: placemark);
                // LookAt carries the event time and position; a heading is added to it later only
                // when a valid direction exists.
                XmlElement lookAt = CreateTag(doc, "LookAt", addTo: placemark);
                XmlElement timeStamp = CreateTag(doc, "TimeStamp", nameSpace: "http://www.google.com/kml/ext/2.2", addTo: lookAt);
                CreateTag(doc, "when", gpsTime.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture), "http://www.opengis.net/kml/2.2", timeStamp);
                CreateTag(doc, "longitude", string.Format(CultureInfo.InvariantCulture, "{0:f6}", ev.Lon), addTo: lookAt);
                CreateTag(doc, "latitude", string.Format(CultureInfo.InvariantCulture, "{0:f6}", ev.Lat), addTo: lookAt);
                CreateTag(doc, "altitude", "0", addTo: lookAt);
                StringBuilder sb = new StringBuilder();
                // The cached thumbnail path is looked up for the event's video, then split into
                // directory and file name and rejoined below.
                string thumDir = Path.GetDirectoryName(MainForm.Instance.GetVideoDCFInfo(ev.Path).ThumbPath);
                string thumPath = Path.GetFileName(MainForm.Instance.GetVideoDCFInfo(ev.Path).ThumbPath);
                string base64 = string.Empty;
                if (File.Exists(Path.Combine(thumDir, thumPath)))
                {
                    try
                    {
                        // The file is opened as an image first, so an unreadable cache entry
                        // throws and falls into the regeneration path; only after that are its raw
                        // bytes encoded.
                        using (FileStream fs = new FileStream(Path.Combine(thumDir, thumPath), FileMode.Open, FileAccess.Read))
                        {
                            using (Image img = Image.FromStream(fs))
                            {
                                base64 = Bin2Base64(Path.Combine(thumDir, thumPath));
                            }
                        }
                    }
                    catch(Exception ecp)
                    {
                        MainForm.Log.Write(ecp.ToString());
                        // GetTempFileName creates an empty file, and deleting it leaves a unique,
                        // unused name, so the File.Exists check below passes only if the converter
                        // wrote output.
                        string thumFile = Path.GetTempFileName();
                        File.Delete(thumFile);
                        // Disposing the Process frees its handle after RunThumbProcess has waited
                        // for it; a null from CreateThumbProcess skips the run.
                        using (Process proc = ImageProcess.CreateThumbProcess(ev.Path, thumFile))
                        {
                            if (proc != null)
                            {
                                RunThumbProcess(proc);
                            }
                        }

                        if (File.Exists(thumFile))
                        {
                            base64 = Bin2Base64(thumFile);
                            // The temporary thumbnail is removed once it has been encoded.
                            File.Delete(thumFile);
                        }
                    }
                }
                else
                {//キャッシュが残っていない場合は作成する
                    // The same generate-to-a-temp-name path as the failure case above, used when
                    // no cached thumbnail exists.
                    string thumFile = Path.GetTempFileName();
                    File.Delete(thumFile);
                    using (Process proc = ImageProcess.CreateThumbProcess(ev.Path, thumFile))
                    {
                        if (proc != null)
                        {
                            RunThumbProcess(proc);
                        }
                    }

                    if (File.Exists(thumFile))
                    {
                        base64 = Bin2Base64(thumFile);
                        File.Delete(thumFile);
                    }
                }
                // The description lines come from format strings in Resources: date, event, and
                // latitude/longitude, followed by the optional speed and direction.
                sb.AppendLine(string.Format(Resources.KML_DATE, ev.Date.ToString(Resources.FORMAT_DATETIME)));
                sb.AppendLine(string.Format(Resources.KML_EVENT, ev.Event));
                sb.AppendLine(string.Format(Resources.KML_LATLON, ev.Lat, ev.Lon));
                // Speed 0 is printed and a negative speed is treated as absent; SpeedUnit selects
                // the mile format.
                if (0 <= ev.Speed)   //0km対応のため修正 2012.10.6
                    sb.AppendLine(string.Format(MainForm.Instance.Settings.SpeedUnit ? Resources.KML_SPEED_MILE : Resources.KML_SPEED, ev.Speed));
                // Direction must lie in [0, 360) to be printed and to set the LookAt heading,
                // which is written with no decimals.
                if (0 <= ev.Dir && ev.Dir < 360)  //0度対応のため修正 2012.10.6
                {
                    sb.AppendLine(string.Format(Resources.KML_DIRECTION, ev.Dir));
                    CreateTag(doc, "heading", string.Format(CultureInfo.InvariantCulture, "{0:f0}", ev.Dir), addTo: lookAt);
                }
                XmlElement description = CreateTag(doc, "description", addTo: placemark);
                // CDATA keeps the multi-line text as it is, so characters such as < and & need no
                // escaping.
                XmlCDataSection cdata = doc.CreateCDataSection(sb.ToString());
                description.AppendChild(cdata);
                // The event type selects the icon style: event recording 0 (red), manual 1
                // (yellow), parking 2 (white), and anything else 3 (white).
                int styleIndex = 3;
                if (ev.Event == Resources.STRING_EVENT_EVENTREC)
                    styleIndex = 0;
                if (ev.Event == Resources.STRING_EVENT_MANUAL)
                    styleIndex = 1;
                if (ev.Event == Resources.STRING_EVENT_PARKING)
                    styleIndex = 2;
                CreateTag(doc, "styleUrl", "#Events" + styleIndex, addTo: placemark);
                XmlElement point = CreateTag(doc, "Point", addTo: placemark);
                // The Point uses the same six-decimal lon,lat,0 order as the track coordinates.
                CreateTag(doc, "coordinates", string.Format(CultureInfo.InvariantCulture, "{0:f6},{1:f6},{2}", ev.Lon, ev.Lat, 0), addTo: point);
                #endregion
            }
            #endregion

            #region ファイル出力
            // The KML is first saved in the temp folder under the output's base name, so two
            // exports with the same base name use the same temp path.
            string tmpFile = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(filePath) + ".kml");
            try
            {
                // A save failure returns false without logging.
                doc.Save(tmpFile);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                if (compress)
                {
                    // DotNetZip archive with UTF-8 entry names; the output file is created or
                    // truncated before the entry is added.
                    using (ZipFile zfile = new ZipFile(Encoding.UTF8))
                    {
                        using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                        {
                            // The entry is a copy named after a fresh temp file plus .kml, so the
                            // name inside the archive is that temp name rather than the output's
                            // name; "/" places it at the archive root.
                            string tmpName = Path.GetTempFileName();
                            string zipName = tmpName + ".kml";
                            File.Copy(tmpFile, zipName, true);
                            zfile.AddFile(zipName, "/");

                            zfile.Save(fs);
                            // Both temp copies are deleted after the zip has been written to the
                            // stream.
                            File.Delete(zipName);
                            File.Delete(tmpName);
                        }
                    }
                }
                else
                {
                    // Uncompressed output is a straight copy that overwrites any existing file.
                    File.Copy(tmpFile, filePath, true);
                }
            }
            catch (Exception ecp)
            {
                // Any failure while zipping or copying is logged and reported as false.
                MainForm.Log.Write(ecp.Message);
                return false;
            }
            try
            {
                // A failure to delete the temp file is only logged, and the export still counts as
                // successful.
                File.Delete(tmpFile);
            }
            catch (Exception ecp)
            {
                MainForm.Log.Write(ecp.Message);
            }
            #endregion

            return true;
        }
        #endregion

        #region privateメソッド
        /// <summary>
        /// Creates an element, optionally in a namespace and optionally with text, and appends it
        /// to addTo when one is given; the element is returned either way so callers can nest
        /// further tags.
        /// </summary>
        private XmlElement CreateTag(XmlDocument doc_, string tagName,string tagValue = null, string nameSpace = null, XmlElement addTo = null)
        {
            XmlElement newEle;
            if (nameSpace != null)
            {
                newEle = doc_.CreateElement(tagName, nameSpace);
            }
            else
            {
                newEle = doc_.CreateElement(tagName);
            }
            if (tagValue != null)
            {
                newEle.InnerText = tagValue;
            }
            if (addTo != null)
            {
                addTo.AppendChild(newEle);
            }
            return newEle;
        }

        // サムネイル作成プログラムを実行する（起動できなくてもKMLの出力は続ける）
        private void RunThumbProcess(Process proc)
        {
            // Starting, lowering the priority to BelowNormal and waiting all sit in one try; any
            // exception is logged and swallowed, so the KML export continues, possibly without a
            // thumbnail.
            try
            {
                proc.Start();
                proc.PriorityClass = ProcessPriorityClass.BelowNormal;
                // Blocks the export until the converter exits, so the output-file check that
                // follows sees the finished result.
                proc.WaitForExit();
            }
            catch (Exception ecp)
            {
                MainForm.Log.Write(ecp.Message);
            }
        }

        private string Bin2Base64(string filePath)
        {
            // Reads the whole file into a buffer of its length and returns it Base64-encoded.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                return Convert.ToBase64String(bytes);
            }
        }
        #endregion
    }
}
