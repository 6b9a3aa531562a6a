/*
 * Builds a map page for a WinForms WebBrowser control and drives it from C#. CreateOpenLayers
 * returns the whole HTML page with embedded OpenLayers script. The other methods call that page's
 * script functions by name through Document.InvokeScript, passing route text, marker coordinates,
 * popup HTML and base64 icon data. The page calls back through window.external when the map moves
 * or a marker is clicked. Most page-calling methods return silently while the browser is null,
 * disposed or has no document. Current-position icons must be sent with LoadCurrentMarker before
 * SetMapCenter can draw a marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.IO;
using System.Net;

using MPlayer_FormVer.Properties;
using MPlayer_FormVer.DataClass;

namespace MPlayer_FormVer
{
    /// <summary>
    /// マップ用の各クラス
    /// </summary>
	public static class Maps
    {
        #region publicメンバ

        #region マップを作る・更新する

        /// <summary>
        /// Encode
        /// </summary>
        /// <param name="locDatas_"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        public static string CreateLineString(List<LocationData> locDatas_, int interval = 50)
        {
            // Holds the last pair that was appended, so a point equal to the one just before it is
            // not appended again.
            string preLineString = string.Empty;
            // Returning here also means the catch handler below, which reads locDatas_[0], only
            // runs when the list has at least one item.
            if (locDatas_.Count == 0) return string.Empty;

            StringBuilder sb = new StringBuilder();
            try
            {
                // Thins the route to every interval-th point plus the last one. For example, 120
                // points with interval 50 keep indices 0, 50, 100 and 119. With interval 0 the
                // modulo throws while enumerating, the catch below reports it, and an empty string
                // is returned.
                foreach (var loc in locDatas_.Where((data, i) => i % interval == 0 || i == locDatas_.Count() - 1))
                {
                    // Out-of-range points are dropped after thinning, so they are not replaced by
                    // a neighbouring point.
                    if (!IsInRange(loc.Lon, loc.Lat)) continue;

                    // InvariantCulture keeps '.' as the decimal mark. The page splits on ',' and
                    // ';', so a culture that writes decimals with a comma would break the pairs
                    // apart.
                    string lineString = loc.Lon.ToString(CultureInfo.InvariantCulture) + "," + loc.Lat.ToString(CultureInfo.InvariantCulture);

                    //同じstringの時はカンマを入れない
                    if (preLineString != lineString)
                    {
                        // Only consecutive duplicates are removed. For example, pairs A, A, B, A
                        // give "A;B;A".
                        preLineString = lineString;
                        // Pairs are separated by ';', and longitude comes before latitude, which
                        // is the order addLineLayers reads them back in.
                        sb.Append(lineString).Append(";");
                    }
                }
                // The guard is needed because every sampled point may have been skipped, which
                // leaves the builder empty.
                if (sb.Length != 0)
                {
                    // Strips the trailing ';' so the page's split gives no empty last element. For
                    // example, "1,2;3,4;" becomes "1,2;3,4".
                    sb.Remove(sb.Length - 1, 1);
                }
            }
            catch (Exception ex)
            {
                // After an exception, whatever was built so far is still returned and may end with
                // ';'.
                MainForm.ExceptionConduct("CreateLineString", locDatas_[0].ToString(), ex);
            }


            // An empty result tells AddLineLayers to send nothing to the page.
            return sb.ToString();
        }

        /// <summary>
        /// Bounds are inclusive, so ±180 and ±90 pass. NaN fails every comparison and is rejected.
        /// </summary>
        public static bool IsInRange(double lon, double lat)
        {
            return -180d <= lon && lon <= 180d && -90d <= lat && lat <= 90d;
        }

        /// <summary>
        /// LoadCurrentMarker
        /// </summary>
        /// <param name="validMarker"></param>
        /// <param name="invalidMarker"></param>
        /// <param name="browser"></param>
        public static void LoadCurrentMarker(List<string> validMarker, List<string> invalidMarker, WebBrowser browser)
        {
            // Like the other page-calling methods, this does nothing until the browser holds a
            // loaded document.
            if (browser == null || browser.IsDisposed) return;
            if (browser.Document == null) return;

            StringBuilder sb = new StringBuilder();

            // Valid icons come first and invalid icons after them. The page stores the icons in
            // this order, and SetMapCenter picks a valid icon with index 0..n-1 and an invalid one
            // by adding n.
            foreach (string checkedMarker in validMarker)
            {
                sb.Append(checkedMarker + ";");
            }
            foreach (string invalidMarker_ in invalidMarker)
            {
                sb.Append(invalidMarker_ + ";");
            }
            // Removes the last ';' so the page does not build an icon from an empty trailing
            // piece.
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }


            try
            {
                // The page empties its icon list first and then rebuilds it from this string.
                // Calling this again replaces the icons instead of adding to them.
                browser.Document.InvokeScript("loadCurrentMarkers", new object[] { sb.ToString() });
            }
            catch (Exception ex)
            {
                MainForm.ExceptionConduct("LoadCurrentMarker", ex);
            }

        }

        /// <summary>
        /// Draws event markers first, then file-start markers, then one route per data set. Each
        /// part goes through the methods below.
        /// </summary>
        public static void AddLayersToMap(List<LocationDataSet> lineDatas_, List<EventData> eventDatas_, List<EventData> startFileDatas_, WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed) return;
            if (browser.Document == null) return;

            try
            {
                // These calls catch and report their own per-marker failures. The outer catch gets
                // what escapes, for example an exception from a null list.
                AddEventMarksToMap(eventDatas_, browser);		 // イベントマーカー
                AddFileStartMarksToMap(startFileDatas_, browser);	 // ファイル開始マーカー

                //// 線の追加
                foreach (LocationDataSet lineData in lineDatas_)
                {
                    // AddLineLayers does not check the browser itself; the checks at the top of
                    // this method cover it.
                    AddLineLayers(lineData, browser);
                }
            }
            catch (Exception ex)
            {
                // Only the first route's path is reported, whichever item actually failed.
                MainForm.ExceptionConduct("AddLayersToMap", string.Format("{0}", lineDatas_.Count > 0 ? lineDatas_[0].Path : string.Empty), ex);
            }
        }

        /// <summary>
        /// 経路線の追加
        /// </summary>
        /// <param name="locDataSet_"></param>
        /// <param name="browser"></param>
        public static void AddLineLayers(LocationDataSet locDataSet_, WebBrowser browser)
        {
            // An empty set adds no layer. This return also skips the DoEvents call at the end.
            if (locDataSet_.Datas.Count == 0) return;

            try
            {
                // The page reuses a layer that already has the same name. Data sets whose dates
                // format to the same text are therefore drawn into one layer.
                string layerName = Resources.STRING_ROUTE + ": " + locDataSet_.InfoFileDate.ToString(Resources.FORMAT_DATE, Thread.CurrentThread.CurrentUICulture);
                string lineString = CreateLineString(locDataSet_.Datas);
                // If every point was out of range, the route string is empty and nothing is sent.
                if (lineString == string.Empty) return;

                // The arguments match addLineLayers(lineStr_, layerName) in the page script.
                browser.Document.InvokeScript("addLineLayers", new object[] { lineString, layerName });
            }
            catch (Exception ex)
            {
                MainForm.ExceptionConduct("AddLineLayers", locDataSet_.Path, ex);
            }

            // Lets the UI process pending messages between routes, so drawing many routes does not
            // freeze the window.
            Application.DoEvents();
        }

        /// <summary>
        /// 経路・イベント・ファイル先頭マーカー、の各レイヤーと現在地レイヤーを解放する
        /// </summary>
        /// <param name="browser"></param>
        public static void RemoveLayers(WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed) return;
            if (browser.Document == null) return;

            // The page script removes the route layers, the current-position, file-start and event
            // layers, the markers with their listeners, any open popup and the current-position
            // marker.
            browser.Document.InvokeScript("removeLayers");
        }

        /// <summary>
        /// イベント用レイヤー、ファイル先頭マーカー、位置情報用レイヤーを新規作成する
        /// </summary>
        /// <param name="browser"></param>
        public static void CreatePositionLayers(WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed) return;
            if (browser.Document == null) return;

            // Creates new current-position, event and file-start marker layers and adds them to
            // the map. The page's marker functions also create their layer themselves when its
            // variable is null.
            browser.Document.InvokeScript("createPositionLayers");
        }

        /// <summary>
        /// ファイル先頭のマーカーをマップに追加する
        /// </summary>
        /// <param name="startFilesDatas_"></param>
        /// <param name="browser"></param>
        public static void AddFileStartMarksToMap(List<EventData> startFilesDatas_, WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed) return;
            if (browser.Document == null) return;

            // Every file-start marker uses this same icon; event markers choose their icon by
            // event type.
            string piecesString = MainForm.Instance.FileStartMarkerB64;

            for (int i = 0; i < startFilesDatas_.Count; i++)
            {
                // An out-of-range point is skipped, but its index i is still used up. The ids sent
                // with later markers therefore stay equal to their positions in the list.
                if (!IsInRange(startFilesDatas_[i].Lon, startFilesDatas_[i].Lat)) continue;

                // Shows the parent folder together with the file name. For example, a path
                // "C:\rec\0001\a.mp4" gives "0001\a.mp4".
                string fileName = Path.Combine(Path.GetFileName(Path.GetDirectoryName(startFilesDatas_[i].Path)), Path.GetFileName(startFilesDatas_[i].Path));
                // The page splits this text at the first comma. The part before it, the list index
                // i, becomes the marker id passed back on click. The rest is HTML-encoded text
                // shown in the popup.
                string popupStr = i.ToString() + "," + WebUtility.HtmlEncode(fileName) +
                    "<br>" + WebUtility.HtmlEncode(startFilesDatas_[i].Date.ToString(Resources.FORMAT_DATETIME, Thread.CurrentThread.CurrentUICulture));

                // Encoded because the page places it inside an img src attribute in the popup
                // HTML.
                string thumbnamePath = WebUtility.HtmlEncode(MainForm.Instance.GetVideoDCFInfo(startFilesDatas_[i].Path).ThumbPath);

                // The order must match addFileStartMark(x, y, fileInfo, iconBase64, imgSrc) in the
                // page script.
                object[] markArgs = { startFilesDatas_[i].Lon, startFilesDatas_[i].Lat, popupStr, piecesString, thumbnamePath };

                // Each marker has its own try, so one failure is reported and the remaining
                // markers are still added.
                try
                {
                    browser.Document.InvokeScript("addFileStartMark", markArgs);
                }
                catch (Exception ex)
                {
                    MainForm.ExceptionConduct("AddFileStartMarksToMap", string.Format("{0}", startFilesDatas_[i].Path), ex);
                }

                // Keeps the window responsive while many markers are added one by one.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Eventマーカーをマップに追加する
        /// </summary>
        /// <param name="eventDatas_"></param>
        /// <param name="browser"></param>
        public static void AddEventMarksToMap(List<EventData> eventDatas_, WebBrowser browser)
        {
            if (browser == null || browser.IsDisposed) return;
            if (browser.Document == null) return;

            for (int i = 0; i < eventDatas_.Count; i++)
            {
                if (!IsInRange(eventDatas_[i].Lon, eventDatas_[i].Lat)) continue;

                // Icon slot 0 is the default. The checks below switch to slots 1–3 when the event
                // text equals one of three resource strings; any other text keeps slot 0.
                string piecesString = MainForm.Instance.EventMarkerB64[0];

                if (eventDatas_[i].Event == Resources.STRING_EVENT_MANUAL) piecesString = MainForm.Instance.EventMarkerB64[1];
                if (eventDatas_[i].Event == Resources.STRING_EVENT_EVENTREC) piecesString = MainForm.Instance.EventMarkerB64[2];
                if (eventDatas_[i].Event == Resources.STRING_EVENT_PARKING) piecesString = MainForm.Instance.EventMarkerB64[3];

                // As with file-start markers, the text before the first comma is the list index
                // used as the click id. The page rejoins the later pieces, so commas in the event
                // text survive.
                string popupStr = i.ToString() + ", " + WebUtility.HtmlEncode(eventDatas_[i].Event) + "<br>" + WebUtility.HtmlEncode(eventDatas_[i].Date.ToString(Resources.FORMAT_DATETIME, Thread.CurrentThread.CurrentUICulture));

                string thumbnamePath = WebUtility.HtmlEncode(MainForm.Instance.GetVideoDCFInfo(eventDatas_[i].Path).ThumbPath);

                object[] markArgs = { eventDatas_[i].Lon, eventDatas_[i].Lat, popupStr, piecesString, thumbnamePath };

                try
                {
                    // The arguments match addEventMark(x, y, event, iconBase64, imgSrc) in the
                    // page script.
                    browser.Document.InvokeScript("addEventMark", markArgs);
                }
                catch (Exception ex)
                {
                    // The failing event's path is reported and the loop continues with the next
                    // event.
                    MainForm.ExceptionConduct("AddEventMarksToMap", string.Format("{0}", eventDatas_[i].Path), ex);
                }

                Application.DoEvents();
            }
        }

        /// <summary>
        /// 地図の中央を指定座標にセットする
        /// </summary>
        /// <param name="locData"></param>
        /// <param name="browser"></param>
        public static void SetMapCenter(LocationData locData, WebBrowser browser)
        {
            // A position outside the coordinate range, or a direction outside 0–360 inclusive, is
            // ignored without an error.
            if (browser == null || browser.IsDisposed) return;
            if (browser.Document == null) return;

            if (IsInRange(locData.Lon, locData.Lat) &&  (locData.Dir >= 0 && locData.Dir <= 360))
            {
                if (browser.Document != null)
                {
                    // 方角に対応したマーカーを計算する (168パターンの場合) = (168 / 360) * 方角
                    int index = (int)Math.Round(locData.Dir * (MainForm.Instance.CurrentMarkers.Count / 360.0f), 0) % MainForm.Instance.CurrentMarkers.Count;
                    // The index above maps direction onto the icon count. With 168 icons,
                    // direction 90 gives round(90 × 168/360) = 42, and 360 gives 168 % 168 = 0,
                    // the same as 0. When position or course is invalid, adding 168 selects the
                    // invalid-state icons, so 42 becomes 210.
                    if (!locData.LonLatValid || !locData.DirValid)
                    {   // 位置情報・コースのいずれかが無効な場合はマーカーをGPS非表示-168パターンにする
                        index += MainForm.Instance.CurrentMarkers.Count;
                    }

                    try
                    {
                        // The page creates the position layer if needed and recentres the map only
                        // while the mouse is not over it. It then replaces the previous marker
                        // with icon[index]. If that icon was never loaded, no marker is drawn.
                        browser.Document.InvokeScript("moveMap", new object[] { locData.Lon, locData.Lat, "CURRENT", index });
                    }
                    catch (Exception ex)
                    {
                        // The exception is reported, and the map keeps its previous centre and
                        // marker.
                        MainForm.ExceptionConduct("SetMapCenter", string.Format("Lon:{1} Lat:{2} index:{3}", locData.DateTime, locData.Lon, locData.Lat, index), ex);
                    }
                }
            }
        }

        #endregion
        #region 地図のフォーム

        /// <summary>
        /// 空白のHTMLを返す
        /// </summary>
        /// <returns></returns>
        public static string CreateBlank()
        {
            // Shows an empty page with the same dark background as the map page.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<html><body scroll='no' bgcolor='#303030'></body></html>");


            return sb.ToString();
        }

        /// <summary>
        /// Returns the full map page as one string. position_ sets the initial centre. Settings
        /// supply the OpenLayers script URL, the tile URL and the starting zoom. The script
        /// function names must stay equal to the names the methods above pass to InvokeScript.
        /// </summary>
        public static string CreateOpenLayers(LocationData position_)
        {
            StringBuilder sb = new StringBuilder();

            // These limits are written into map.isValidZoomLevel, so the page refuses zoom levels
            // outside 4–15.
            int mapZoomMin = 4;
            int mapZoomMax = 15;

            // The OpenLayers library is loaded from the configured URL. The map script needs it,
            // because init builds the map with OpenLayers on body load.
            string scriptMapURL = ("<script type='text/javascript' src='" + MainForm.Instance.Settings.MapURL + "' charset='UTF-8'></script>");

            // An empty setting gives the default OpenStreetMap layer. Otherwise an OSM layer
            // titled 'OpenStreetMap' uses the configured tile URL.
            string tilesURL = MainForm.Instance.Settings.OpenLayersTileURL == String.Empty ? "map.addLayer(new OpenLayers.Layer.OSM());"
                                : "map.addLayer(new OpenLayers.Layer.OSM('OpenStreetMap', '" + MainForm.Instance.Settings.OpenLayersTileURL + "'));";

            // In this verbatim string "" becomes a single quote character in the output, so the
            // resource strings end up as double-quoted JavaScript strings. Coordinates use
            // InvariantCulture so they stay valid numbers in the script. window.external calls
            // reach the object the host sets as the browser's ObjectForScripting. Moving off a
            // marker starts a 500 ms timer before the popup is removed, and hovering a marker
            // again cancels that timer.
            sb.AppendLine(@"
<html>
   <head>
        <meta http-equiv='X-UA-Compatible' content='IE=edge'/>        
        <meta http-equiv='content-type' content='text/html; charset='utf-16'/>
 
        <style type='text/css'>
            #map .olControlZoomInItemInactive { top:-50px; }
            #map .olControlZoomToMaxExtentItemInactive { top:-31px; }
            #map .olControlZoomOutItemInactive { top:-12px; }
            div.olControlAttribution 
            {
                padding: 5px;
                bottom: 5px;
            }
 
            //div.olControlAttribution {
            //    padding: 5px;
            //    color:#000000;
            //    background-color:rgba(230,255,255,0.7);
            //    font-size:12px;
            //    bottom:5px;
            //    border-radius: 5px;
            //}
        </style>
 
        <!-- OpenLayersのAPI呼び出し -->
        " + scriptMapURL + @"
        <script type='text/javascript' charset='UTF-16'>
 
        //// 緯度・経度表記を地図にマッピングするために必要な投影法(座標系)
        //// OpenStreetmapや国土地理院では球面メルカトルで作成されているため、座標の取得・設定には変換が必要
        //// 取得時: 内部でメルカトルで取得 -> WGS84に変換して表示
        //// 設定時: WGS84系で与える -> 内部でメルカトルに変換して設定
        // var projection900913 = new OpenLayers.Projection('EPSG:900913');    // 座標系(Googleメルカトル) ※こちらでも良いはず    
        var projection3857 = new OpenLayers.Projection('EPSG:3857');        // 座標系(球面メルカトル)
        var projection4326 = new OpenLayers.Projection('EPSG:4326');        // 座標系(WGS84系) ... 緯度経度をそのままマッピングするやり方
 
        //// 地図        
        var map = null;
 
        //// レイヤー名
        var startFileLayerName = """ + Resources.STRING_FILESTART_LAYER + @""";
        var positionLayerName = """ + Resources.STRING_POSITION_LAYER + @""";
        var eventLayerName = """ + Resources.STRING_EVENT_LAYER + @""";
 
        //// レイヤー
        var lineLayer = Array();        // 経路用
        var lineLayerNames = Array();   // 経路の名前
        var startFileLayer;             // ファイル開始位置マーカー用
　      var markerLayer;                // イベントマーカー用
        var positionLayer;              // 現在地用レイヤー
        var popup;                      // ポップアップ表示
        var isMouseOver = false;        // マウスが地図上にあるかどうか
 
        //// 初期値
        var initCX = " + position_.Lon.ToString(CultureInfo.InvariantCulture) + @";                // 初期経度
        var initCY = " + position_.Lat.ToString(CultureInfo.InvariantCulture) + @";                // 初期緯度
        var initZoomLv = " + MainForm.Instance.Settings.MapZoomLv.ToString() + @";    // 初期ズームレベル
 
        //// マーカーアイコンの生成
        var iconList = new Array();     // 現在地マーカー用のアイコンリスト(GPS有効時、GPS無効時それぞれ方角ごとに数十パターン)
        var currentMarker;              // 現在地マーカー
 
        var markerList = new Array();           // イベントマーカー管理用リスト
        var popupList = new Array();            // ポップアップ管理用リスト
        var eventListenerList = new Array();    // マーカーのイベントリスナーの管理用リスト
 
 
        //// 初期化        
        function init()
        {
            // マウスが地図上にある間は動かないようにする処理
            var elm = document.getElementById('map');
            elm.onmouseenter = function() { isMouseOver = true; };
            elm.onmouseleave = function() { isMouseOver = false; };
 
            var maxExtent = new OpenLayers.Bounds(-179.9, -89.9, 179.9, 89.9).transform(projection4326, projection3857); // 表示範囲
            var restrictedExtent = maxExtent.clone();
            var maxResolution = 156543.0339;         // 最大解像度
           
            //// OpenLayersの表示オプション
            var options = {
                controls: [
                    new OpenLayers.Control.Navigation({ mouseWheelOptions: { interval: 100 } }),
                        // new OpenLayers.Control.PanZoomBar(),
                        // new OpenLayers.Control.Zoom(),
                        new OpenLayers.Control.ZoomPanel(),
                        new OpenLayers.Control.LayerSwitcher(),
                        new OpenLayers.Control.Attribution(),
                        new OpenLayers.Control.OverviewMap()
                ],
                projection: projection3857,
                displayProjection: projection4326,
                units: 'm',
                maxResolution: maxResolution,
                maxExtent: maxExtent,
                restrictedExtent: restrictedExtent
            };
 
            //// 地図の生成
            map = new OpenLayers.Map('map', options);
 
            //// レイヤー切換のコントロールの文字列変更
            layerSwitcher = map.getControlsByClass(""OpenLayers.Control.LayerSwitcher"")[0];
            layerSwitcher.baseLbl.innerText = """ + Resources.STRING_MAP_BASELAYER + @""";
            layerSwitcher.dataLbl.innerText = """ + Resources.STRING_MAP_OVERLAYS + @""";
 
            // ズームレベルの上限と下限を設定する
            map.isValidZoomLevel = function(zoomLevel) 
            {
               return ( (zoomLevel != null) && (zoomLevel >= " + mapZoomMin.ToString() + @") && (zoomLevel <= " + mapZoomMax.ToString() + @") );
            };
           
            //// 地図レイヤーの生成・重ね合わせ
            " + tilesURL + @"
 
            // マップの中心座標(初期位置)の設定
            map.setCenter(new OpenLayers.LonLat(initCX, initCY).transform(projection4326,projection3857), initZoomLv);
 
            // フォームに現在の緯度経度を表示
            onMapMove();
 
            // イベントリスナーの登録            
            map.events.register('move', map, onMapMove);    // マップ移動時に緯度・経度の表示が更新されるようにする
        }
 
 
        //// マップの中央を指定座標に移動する。移動後中心にマーカーをセットする
        function moveMap(x, y, event, index)
        {
            if (positionLayer == null)
            {   // レイヤーが無いときは生成する
                positionLayer = new OpenLayers.Layer.Markers(positionLayerName);
                map.addLayer(positionLayer);
            }
 
            if (isMouseOver == false)
            {   // マウスが地図上にあるときは中心を移動させない
                map.setCenter(new OpenLayers.LonLat(x,y).transform(projection4326,projection3857), map.getScale());
            }
 
            setMark(x, y, index);
        }
 
       
        //// 現在地レイヤー(positionLayer)に現在位置のマーカーをセットする (直前のマーカーは削除する)
        function setMark(x, y, index)
        {   
            if (this.iconList == null || this.iconList[index] == null) { return; }  // アイコンが未設定のときは何もしない
                       
            if (currentMarker != null)
            {
                positionLayer.removeMarker(currentMarker);            // 直前のマーカーを削除
                currentMarker = null;
            }
 
            var lonLat = new OpenLayers.LonLat(x, y).transform(projection4326,projection3857);           
            currentMarker = new OpenLayers.Marker(lonLat, this.iconList[index]);         // マーカーの生成
            positionLayer.addMarker(currentMarker);                                      // マーカー用レイヤーにマーカーを追加
        }
 
 
        //// 現在地マーカーの画像データを読み込む(複数一気に読み込ませる)
        function loadCurrentMarkers(iconDatas)
        {
            // すでにマーカーの画像を読み込み済みの場合は一旦クリアする
            while (this.iconList.length > 0)
            {
                var ic = this.iconList.pop();
                ic = null;
            }
 
            var size = new OpenLayers.Size(32, 32);     // 現在地マーカーのサイズを規定する
            var str = iconDatas.split(';');             // base64の文字列を分割する 
            
            for (var i = 0; i < str.length; i++)
            {
                var icon = new OpenLayers.Icon('data:image/png;base64,' + str[i], size);    // Base64の文字列から現在地マーカーのアイコンを作成する
                this.iconList.push(icon);               // 配列に追加
            }
        }
 
 
        //// 現在地レイヤー・イベントマーカー用レイヤーを生成しMapに追加する
        function createPositionLayers()
        {
            // レイヤーの生成
            positionLayer = new OpenLayers.Layer.Markers(positionLayerName);    // 現在地用レイヤー            
            startFileLayer = new OpenLayers.Layer.Markers(startFileLayerName);  // ファイル開始位置レイヤー 
            markerLayer = new OpenLayers.Layer.Markers(eventLayerName);            // イベントマーカー用レイヤー
            
            // 重ね合わせ
            map.addLayer(positionLayer);
            map.addLayer(markerLayer);
            map.addLayer(startFileLayer);
            // 順序の設定
            map.setLayerIndex(positionLayer, -1);
            map.setLayerIndex(markerLayer, -1);
            map.setLayerIndex(startFileLayer, -1);
        }
 
 
        //// オーバーレイのレイヤー類を削除する(経路、現在地、イベント, マーカー)
        function removeLayers()
        {
            // 経路レイヤーの削除
            while (this.lineLayer.length > 0)
            {
                var layer = this.lineLayer.pop();
                layer.removeAllFeatures();          // 経路を削除
                this.removeLayer(layer);            // レイヤーを削除
            }
 
            this.removeLayer(this.positionLayer);   // 現在地レイヤーの削除
            this.removeLayer(this.startFileLayer);  // ファイル開始位置レイヤーの削除
            this.removeLayer(this.markerLayer);     // イベントマーカーレイヤーの削除
 
            // 経路レイヤー名の削除
            while (this.lineLayerNames.length > 0)
            {
                var layer = this.lineLayerNames.pop();
                delete layer;
                layer = null;
            }            
 
            // 各マーカーのイベント解除
            while (this.markerList.length > 0)
            {
                var marker = this.markerList.pop();
                marker.events.remove('mouseover');
                marker.events.remove('mouseout');
                marker.events.remove('mousedown');
                marker.destroy();
                marker = null;
            }
 
            // イベントリスナーの削除
            while (this.eventListenerList.length > 0)
            {
                var ev = this.eventListenerList.pop();
                delete ev;
                ev = null;
            }
           
            // ポップアップの削除(基本不要だが、残っている場合があったときの対策)
            if (popup != null)
            {   
                map.removePopup(popup);
                delete popup;      
                popup = null;
            }          
 
            // 現在地マーカーの削除
            if (currentMarker) 
            {
                positionLayer.removeMarker(currentMarker); 
                currentMarker.destroy();
                currentMarker = null;
            }
        }
 
 
        //// 指定レイヤーを削除する
        function removeLayer(layer_)
        {
            if (layer_ != null)
            {
                this.map.removeLayer(layer_);
                layer_ = null;
            }
        }
 
 
        //// ポップアップを地図から削除する
        function deletePopup()
        {
            if (popup != null)
            {
                this.map.removePopup(popup);
                popup = null;
            }
        }    
 
 
        //// 指定座標に線を引く
        function addLineLayers(lineStr_, layerName)
        {   
            ////var find = map.getLayersByName(layerName);  // 作成するレイヤーの名前が既にあるか確認する
            
            var find = -1;
            var colorIndex = 0;
 
            for (var i = 0; i < lineLayerNames.length; i++)
            {
                if (lineLayerNames[i] == layerName)
                {
                    find = i;
                    break;
                }
            }
            
            if (find >= 0)
            {
                ll = lineLayer[find];                           // 同名のレイヤーが見つかった場合はそのレイヤーを指定
                colorIndex = find;
            }
            else
            {
                ll = new OpenLayers.Layer.Vector(layerName);    // 同名のレイヤーが無い場合は新規作成
                lineLayer.push(ll);
                lineLayerNames.push(layerName);
                map.addLayer(lineLayer[lineLayer.length -1]);
                map.setLayerIndex(lineLayer[lineLayer.length -1], -1);
                colorIndex = lineLayer.length - 1;
            }
            
            var lineColor;  // 線の色
            
            //// 何日目の走行経路かによって経路の色を分ける
            //switch (colorIndex % 7)   
            //{
            //    case 0: lineColor = '#0000FF'; break;   // 青
            //    case 1: lineColor = '#FF0000'; break;   // 赤
            //    case 2: lineColor = '#00FF00'; break;   // 緑
            //    case 3: lineColor = '#FFFFFF'; break;   // 白
            //    case 4: lineColor = '#DE0074'; break;   // 濃いピンク
            //    case 5: lineColor = '#5B9BD5'; break;   // 水色
            //    case 6: lineColor = '#FFCC00'; break;   // 黄色
            //    default: lineColor = '#000000'; break;  // 黒(使わない)
            //}
            lineColor = '#0000FF';
 
              var lineStyle = { strokeColor: lineColor , strokeWidth:4, pointRadius:6, pointerEvents:'visiblePainted' };  // 線のスタイル決め
 
           var pts = new Array();    // [];
           var strArray = lineStr_.split(';');            // セミコロンで分割する
           
           // 要素を追加
           for (var i = 0; i < strArray.length; i++)
           {
               var pointStr = strArray[i].split(',');    // 緯度・経度の組み合わせを分解する
               var point = new OpenLayers.Geometry.Point(pointStr[0], pointStr[1]);
               pts.push(point);
           }
 
           lineFeature = new OpenLayers.Feature.Vector(new OpenLayers.Geometry.LineString(pts).transform(projection4326,projection3857), null, lineStyle);
 
            // 線の追加
            ll.addFeatures(lineFeature);
        }
 
     
        //// イベントマーカーのレイヤー(markerLayer)の指定座標にマーカーを追加する(カスタムアイコン)
        function addEventMark(x, y, event, iconBase64, imgSrc)
        {
            if (markerLayer == null)
            {   // レイヤーが無いときは生成する
                markerLayer = new OpenLayers.Layer.Markers(eventLayerName);
                map.addLayer(markerLayer);
                map.setLayerIndex(markerLayer, -1);
            }
 
            var lonLat = new OpenLayers.LonLat(x, y).transform(projection4326,projection3857);
            var marker;
 
            if (iconBase64 != '')
            {
                var icon = new OpenLayers.Icon('data:image/png;base64,' + iconBase64);
                marker = new OpenLayers.Marker(lonLat, icon);
            }
            else
            {
                marker = new OpenLayers.Marker(lonLat);
            }
 
           markerLayer.addMarker(marker);
 
           if (event != '')
           {
                // マウスカーソルが重なったときの処理
                var mOverFunc = function()
                {
                    var str = event.split(',');  // EVENT番号とEVENT内容を分割 (前方がEVENT番号、後方がEVENT内容)
                    marker.id = str[0];          // 番号部分をIDとして登録 (「1」など)
 
                    // 直前まで表示されているポップアップがある場合は後始末する                    
                    if (popupTimer != null)
                    {
                        clearTimeout(popupTimer);
                    }
 
                    if (popup != null)
                    {
                        if (popupEventIndex != marker.id)
                        {
                            this.map.removePopup(popup);
                            popup = null;
                        }
                        else
                        {
                            return;
                        }
                    }
 
                    popupEventIndex = marker.id;
                    popupFileIndex = -1;
 
                    str[1] = '<font size=2>' + str.slice(1).join(',') + '</font>';                                  // ポップアップの文字のフォントを指定する
 
                    if (imgSrc != null) { str[1] = str[1] + '<br><center><img src=""' + imgSrc + '"" width=\'128\' height=\'72\'>'; }   // 画像がある場合は画像のリンクを追加する
 
                    popup = new OpenLayers.Popup('popup', lonLat, new OpenLayers.Size(200,100), str[1], false);
                    popup.autoSize = true;
                    // popup.panMapIfOutOfView = true;  // trueにすると、ポップアップが表示されたときに地図の中心を自動的にずれる
                    this.map.addPopup(popup);
                }
    
                var mOutFunc = function() { popupTimer = setTimeout('deletePopup()', 500); } // マウスカーソルが外れた時の処理
                var mDownFunc = function() { OnEventObjClick(marker.id); }      // マウスを押し下げた時の処理
 
                marker.events.register('mouseover', marker, mOverFunc);         // イベントリスナーの登録 (マウスカーソルが重なった時)
                marker.events.register('mouseout', marker, mOutFunc);           // イベントリスナーの登録 (マウスカーソルがはずれた時) 
                marker.events.register('mousedown', marker, mDownFunc);         // イベントリスナーの登録 (マウス押し下げ時)
 
                this.eventListenerList.push(mOverFunc);
                this.eventListenerList.push(mOutFunc);
                this.eventListenerList.push(mDownFunc);
            }
 
            this.markerList.push(marker);       // マーカーの管理用リストに登録
        }
 
        var popupTimer;
        var popupFileIndex = -1;
        var popupEventIndex = -1;
    
 
 
        //// ファイル先頭マーカーのレイヤー(startFileLayer)の指定座標にマーカーを追加する(カスタムアイコン)
        function addFileStartMark(x, y, fileInfo, iconBase64, imgSrc)
        {
            if (startFileLayer == null)
            {   // レイヤーが無いときは生成する
                startFileLayer = new OpenLayers.Layer.Markers(startFileLayerName);
                map.addLayer(startFileLayer);
                map.setLayerIndex(startFileLayer, -1);
            }
 
            var lonLat = new OpenLayers.LonLat(x, y).transform(projection4326,projection3857);
            var marker;
 
            if (iconBase64 != '')
            {
                var icon = new OpenLayers.Icon('data:image/png;base64,' + iconBase64);
                marker = new OpenLayers.Marker(lonLat, icon);
            }
            else
            {
                marker = new OpenLayers.Marker(lonLat);
            }
 
            startFileLayer.addMarker(marker);
               
            if (fileInfo != '')
            {
                // マウスカーソルが重なったときの処理
                var mOverFunc = function()
                {
                    var str = fileInfo.split(',');  // ファイル番号とファイル内容を分割 (前方がファイル番号、後方がファイル内容)
                    marker.id = str[0];             // 番号部分をIDとして登録 (「1」など)
 
                    // 直前まで表示されているポップアップがある場合は後始末する
                    if (popupTimer != null)
                    {
                        clearTimeout(popupTimer);
                    }
 
                    if (popup != null)
                    {
                        if (popupFileIndex != marker.id)
                        {
                            this.map.removePopup(popup);
                            popup = null;
                        }
                        else
                        {
                            return;
                        }
                    }
 
                    popupEventIndex = -1;
                    popupFileIndex = marker.id;
 
                    str[1] = '<font size=2>' + str.slice(1).join(',') + '</font>';
 
                    if (imgSrc != null) { str[1] = str[1] + '<br><center><img src=""' + imgSrc + '""  width=\'128\' height=\'72\'>'; }
 
                    popup = new OpenLayers.Popup('popup', lonLat, new OpenLayers.Size(100,100), str[1], false);
                    popup.autoSize = true;
                    // popup.panMapIfOutOfView = true;  // trueにすると、ポップアップが表示されたときに地図の中心を自動的にずれる
                    this.map.addPopup(popup);
                }
 
                var mOutFunc = function() { popupTimer = setTimeout('deletePopup()', 500); } // マウスカーソルが外れた時の処理
                var mDownFunc = function() { OnFileObjClick(marker.id); }       // マウスを押し下げた時の処理
 
                marker.events.register('mouseover', marker, mOverFunc);         // イベントリスナーの登録 (マウスカーソルが重なった時)
                marker.events.register('mouseout', marker, mOutFunc);           // イベントリスナーの登録 (マウスカーソルがはずれた時) 
                marker.events.register('mousedown', marker, mDownFunc);         // イベントリスナーの登録 (マウス押し下げ時)
            }
 
            this.markerList.push(marker);       // マーカーの管理用リストに登録
        }
        
        var IsMouseOnMarker = false;    // マーカーの上にマウスがある場合True
 
       
        //// マップ移動時に座標を表示する
        function onMapMove()
        {
            var lonLat = getCenterLatLon();
            window.external.OnMapMoved(returnLng(lonLat.lon, 6) + ',' + returnLat(lonLat.lat, 6));
        }
       
       
        //// 中心の緯度経度を取得する
        function getCenterLatLon() { return map.getCenter().transform(projection3857, projection4326); }
       
       
        //// 経度をあらわす文字列を返す (digit = 有効小数点の桁数)
        function returnLng(lng_, digit_)
        {
            var div = Math.pow(10, digit_);
            var lng = lng_ * div;
            lng = Math.round(lng);
            lng = lng / div;                
            lng = (lng >= 0.0) ? lng = 'E ' + lng : lng = 'W ' + (-1) * lng;
           
            return lng;
        }
           
           
        //// 緯度をあらわす文字列を返す (digit = 有効小数点の桁数)
        function returnLat(lat_, digit_)
        {
            var div = Math.pow(10, digit_);
            var lat = lat_ * div;
            lat = Math.round(lat);
            lat = lat / div;
            lat = (lat >= 0.0) ? lat = 'N ' + lat : lat = 'S ' + (-1) * lat;
           
            return lat;
        }
 
 
        //// イベントマーカークリック時の処理(C#のコードを呼ぶ)
        function OnEventObjClick(str) { window.external.OnEventMarkerClick(str); }
 
 
        //// ファイル開始位置マーカークリック時の処理(C#のコードを呼ぶ)
        function OnFileObjClick(str) { window.external.OnFileMarkerClick(str); }       
 
        </script>
    </head>
   
    <body onload='init();' scroll='no' bgcolor='#303030' style='margin: 0; line-height: 100%'>
        <table style='width: 100%; height: 100%; margin: 0;'>
 
        <!--
        <tr style='height: 18; margin: 0;'><td style='margin: 0;'>
            <center>
           <form STYLE='margin: 0;'>
               <input type='text' STYLE='border:thin #202020 solid; color: #FFFFFF; background-color: #303030; text-align: center;' id='lat' size='16'/>
               <input type='text' STYLE='border:thin #202020 solid; color: #FFFFFF; background-color: #303030; text-align: center;' id='lon' size='16'/>
           </form>
           </center>            
        </td></tr>
        -->
        
        <tr style='margin: 0;'><td style='margin: 0;'>
           <div id='map' name='map' style='width: 100%; height: 100%; '></div>
        </td></tr>
        </table>
    </body>
</html>
                ");

            // The returned page still has to be loaded into the browser, and its onload init must
            // run, before the InvokeScript-based methods can reach its functions.
            return sb.ToString();
        }

        #endregion
        #endregion
    }
}
