/*
 * Runs the real main form through the shared fixture against a recorder card folder made fresh for
 * each fact, and checks what selecting, refreshing or dropping a folder puts into the play lists,
 * the route and event data and the map. Map redirects console output on the UI thread so the map
 * engine's "map: …" script lines can be counted with Count. Rel turns absolute paths back into
 * card-relative "FOLDER/name" form so they compare with Clip. Dispose undoes each fact's state in
 * a fixed order, because the fixture and its form outlive every test class in the collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.DataClass;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary>
    /// Sharing the "App" collection with the other test classes makes xUnit run them one after
    /// another on the one fixture, so anything a fact leaves behind (a playing clip, a listed
    /// folder, a shown panel) is seen by the next fact unless Dispose clears it.
    /// </summary>
    [Collection("App")]
    public class FolderMapTests : IDisposable
    {
        readonly AppFixture app;
        /// <summary>
        /// xUnit builds a new instance for each fact, so each fact gets its own card, and Dispose
        /// deletes it recursively.
        /// </summary>
        readonly string card = RecorderCard.Create();

        public FolderMapTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// The player is stopped and the list emptied before the card is deleted, so nothing is
        /// still playing from the folder when it is removed; HideMapPanel is the form's private
        /// method, reached through the fixture.
        /// </summary>
        public void Dispose()
        {
            app.Ui(() => app.Get<VideoPlayer>("player").Stop());
            app.Ui(() => app.Form.RefreshPlayList(string.Empty));
            app.Call("HideMapPanel");
            Directory.Delete(card, true);
        }

        PlayListWindow List { get { return app.Get<PlayListWindow>("playlistWindow"); } }

        /// <summary>"FOLDER/name" of the clip F_time_time_kind.mp4.</summary>
        static string Clip(string folder, string time, char kind)
        {
            return folder + "/" + RecorderCard.Name("F", time, kind, ".mp4");
        }

        /// <summary>
        /// Precondition: path lies under card. Example: with card "C:\t\c", "C:\t\c\NORMAL\a.mp4"
        /// loses the prefix and its separator and becomes "NORMAL/a.mp4".
        /// </summary>
        string Rel(string path)
        {
            return path.Substring(card.Length + 1).Replace('\\', '/');
        }

        /// <summary>What the map's engine printed ("map: …" lines) while action ran on the UI thread.</summary>
        string Map(Action action)
        {
            // Only output written synchronously by action, on the UI thread, lands in the writer;
            // the finally restores the old writer even when action throws, so later console output
            // is not lost into sw.
            return app.Ui(() =>
            {
                var old = Console.Out;
                var sw = new StringWriter();
                Console.SetOut(sw);
                try { action(); }
                finally { Console.SetOut(old); }
                return sw.ToString();
            });
        }

        /// <summary>
        /// The Multiline option makes ^ match at every line start, so only whole "map: call(" lines
        /// count. call goes into the pattern as regex text, so it has to be a plain method name;
        /// for example, three addLineLayers lines give 3.
        /// </summary>
        static int Count(string output, string call)
        {
            return Regex.Matches(output, "^map: " + call + "\\(", RegexOptions.Multiline).Count;
        }

        [Fact]
        public void SelectFolderOnTheDcimChildListsTheCardAndDrawsItsMap()
        {
            // File › Select Folder, the dialog opened on the card's DCIM child and confirmed
            app.Ui(() => app.Form.GetType().GetField("baseFolder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(app.Form, Path.Combine(card, "DCIM")));
            string output = null;
            // WithDialogs runs the first action and hands each dialog that appears to the second,
            // which confirms it with the accept button.
            app.WithDialogs(() => output = Map(() => app.Call("SelectDirMenuItem_Click", null, EventArgs.Empty)),
                f => f.AcceptButton.PerformClick());
            Assert.Equal(card, app.Get<string>("baseFolder"));

            var list = List;
            string day1 = Clip("NORMAL", RecorderCard.Day1, 'N'), day1b = Clip("NORMAL", RecorderCard.Day1b, 'N'), day2 = Clip("NORMAL", RecorderCard.Day2, 'N');
            string ev = Clip("EVENT", RecorderCard.Event, 'E'), manual = Clip("MANUAL", RecorderCard.Manual, 'M'), parking = Clip("PARKING", RecorderCard.Parking, 'N');
            // FileList holds the NORMAL clips and EventList holds the EVENT, MANUAL and PARKING
            // ones, each in file-name time order.
            Assert.Equal(new[] { day1, day1b, day2 }, app.Ui(() => list.FilePaths.Select(Rel).ToArray()));
            Assert.Equal(new[] { ev, manual, parking }, app.Ui(() => list.EventPaths.Select(Rel).ToArray()));
            Assert.Equal(new[] { 3, 3 }, app.Ui(() => new[] { list.FileList.RowCount, list.EventList.RowCount }));
            var dsp = app.Get<DSP>("dsPlayer", app.Get<VideoPlayer>("player"));
            // The player's own list merges both lists by recording time, which is the numbering
            // the map markers use in MarkerClicksPlayTheirClipAndPlaybackMovesTheMap.
            Assert.Equal(new[] { day1, ev, manual, day1b, parking, day2 }, app.Ui(() => dsp.PlayList.Select(Rel).ToArray()));
            string row = app.Ui(() => (string)list.FileList.Rows[2].Cells[0].Value);
            Assert.StartsWith(new DateTime(2023, 1, 16, 9, 0, 0).ToString(Properties.Resources.FORMAT_DATETIME), row);
            Assert.Contains("NORMAL/", row);
            Assert.Single(app.Get<Dictionary<string, DCFInfo>>("pictureLists"));

            // routes: the day-1 drive with its event clip, the manual clip's own log (fallback folder), day 2
            var routes = app.Get<List<LocationDataSet>>("initLocationDatas");
            // Three route sets come back, ordered by log date; the day of month of each set is
            // compared rather than the whole date.
            Assert.Equal(new[] { 15, 15, 16 }, routes.Select(r => r.InfoFileDate.Day).ToArray());
            // The first set holds 66 points, twice the 33 that one day-1 log yields in
            // PointsTakenFromALogOutliveTheLogObject.
            Assert.Equal(66, routes[0].Datas.Count);
            var events = app.Get<List<EventData>>("eventDatas");
            Assert.Equal(new[] { ev, manual, parking }, events.Select(e => Rel(e.Path)).ToArray());
            // Parking's position is out of range, so two of the three event clips are located;
            // those two are the two addEventMark lines counted below.
            Assert.Equal(new[] { true, true, false }, events.Select(e => Maps.IsInRange(e.Lon, e.Lat)).ToArray());
            var starts = app.Get<List<EventData>>("startFileDatas");
            // Four of the six clip starts are in range, matching the four addFileStartMark lines
            // below.
            Assert.Equal(new[] { true, true, true, false, false, true }, starts.Select(e => Maps.IsInRange(e.Lon, e.Lat)).ToArray());

            // the map's layers, redrawn by the program: one line per route set, a marker per located clip
            Assert.StartsWith("map: removeLayers()", output);
            Assert.Equal(1, Count(output, "createPositionLayers"));
            Assert.Equal(3, Count(output, "addLineLayers"));
            // The route argument is a semicolon-separated list of "lon,lat" pairs followed by the
            // route's label.
            Assert.Contains("map: addLineLayers(\"-77.04137,38.90756;-77.0412033333333,38.90756;-77.0410366666667,38.90756\",\"Route: 2023/01/15\")", output);
            Assert.Equal(2, Count(output, "addEventMark"));
            Assert.Equal(4, Count(output, "addFileStartMark"));
        }

        /// <summary>
        /// NoInlining keeps the NMEA object inside this method's frame, so once it returns only the
        /// returned list can still reach its points.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static List<LocationData> PointsOf(string log)
        {
            return new NMEA(log).LocDatas.Datas;
        }

        [Fact]
        public void PointsTakenFromALogOutliveTheLogObject()
        {
            // as DataCreate takes them: the list is kept, the NMEA object and its data set are dropped
            List<LocationData> points = null;
            // Reading on a thread that has ended leaves no stack slot in this frame holding the
            // NMEA object; Collect then WaitForPendingFinalizers let any finalizer of the dropped
            // objects run before the points are counted.
            var reader = new System.Threading.Thread(() => points = PointsOf(Path.Combine(card, "NORMAL", RecorderCard.Name("N", RecorderCard.Day1, 'N', ".NMEA"))));
            reader.Start();
            reader.Join();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Equal(33, points.Count);
        }

        [Fact]
        public void ThumbnailWorkerGoesThroughEveryClipWhenTheThumbnailProgramCannotStart()
        {
            // the test host has no thumbnail program beside it
            var worker = app.Get<System.ComponentModel.BackgroundWorker>("bgWorkerFile", List);
            Exception error = null;
            object last = null;
            bool done = false;
            // e.Result is read only when e.Error is null, because BackgroundWorker throws from
            // Result when the work failed.
            System.ComponentModel.RunWorkerCompletedEventHandler completed = (s, e) => { error = e.Error; last = e.Error == null ? e.Result : null; done = true; };
            // Waits out a run left over from earlier, so the completion caught below belongs to
            // this refresh.
            app.WaitFor(() => !worker.IsBusy, 30000);
            app.Ui(() => worker.RunWorkerCompleted += completed);
            try
            {
                app.Ui(() => app.Form.RefreshPlayList(card));
                app.WaitFor(() => done, 30000);
            }
            finally
            {
                // The handler is removed in finally so it does not stay on the shared worker for
                // later facts.
                app.Ui(() => worker.RunWorkerCompleted -= completed);
            }
            Assert.Null(error);
            Assert.Equal(2, last);
        }

        [Fact]
        public void FolderWithoutRecorderFilesGivesEmptyListsAndDroppingAFileDoesNothing()
        {
            // The card is listed first, so the empty folder has to replace lists that were full.
            app.Ui(() => app.Form.RefreshPlayList(card));
            string empty = Path.Combine(card, "IMPACT");
            string output = Map(() => app.Form.RefreshPlayList(empty));
            var list = List;
            Assert.Equal(0, app.Ui(() => list.FileList.RowCount + list.EventList.RowCount));
            Assert.Equal(0, app.Ui(() => app.Get<VideoPlayer>("player").PlayListCount));
            Assert.Empty(app.Get<List<LocationDataSet>>("initLocationDatas"));
            // Only the clearing call is written, so nothing is drawn for a folder without clips.
            Assert.Equal("map: removeLayers()", output.Trim());

            // a dropped file (not a folder) is not opened; a dropped DCIM folder opens its parent
            var drop = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(card, "NORMAL", "notes.txt") });
            app.Call("Panel_DragDrop", null, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            // baseFolder still names the empty folder, so the dropped file changed nothing.
            Assert.Equal(empty, app.Get<string>("baseFolder"));
            drop = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(card, "DCIM") });
            app.Call("Panel_DragDrop", null, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            // The DCIM drop lists the card again: its three NORMAL clips.
            Assert.Equal(3, app.Ui(() => list.FileList.RowCount));
        }

        [Fact]
        public void LoadingNoticeIsAWindowOfTheUiThreadAndClosesWhenTheLoadEnds()
        {
            // under Mono a window pumped on a second thread is repainted by both threads at once, which threw
            // inside the listing's DoEvents and left the folder's lists empty
            app.Ui(() => app.Form.StartLoadWaiting());
            app.WaitFor(() => Application.OpenForms.OfType<WaitingDlg>().Any());
            // InvokeRequired is false for every open notice when asked from the UI thread, so its
            // handle was made on that thread.
            Assert.True(app.Ui(() => Application.OpenForms.OfType<WaitingDlg>().All(f => !f.InvokeRequired)));
            app.Ui(() => app.Form.StopLoadWaiting());
            app.WaitFor(() => !Application.OpenForms.OfType<WaitingDlg>().Any());
        }

        [Fact]
        public void MarkerClicksPlayTheirClipAndPlaybackMovesTheMap()
        {
            app.Ui(() => app.Form.RefreshPlayList(card));
            var player = app.Get<VideoPlayer>("player");
            var map = app.Get<MapWindow>("mapWindow");

            // file-start marker of the day-2 clip (#5, after the event clips) and of the event clip (#1)
            app.Ui(() => map.OnFileMarkerClick("5"));
            Assert.Equal(Clip("NORMAL", RecorderCard.Day2, 'N'), app.Ui(() => Rel(player.FilePath)));
            Assert.Equal(2, app.Ui(() => List.GetCurrentIndex(PlayListWindow.PLAY_TARGET.FILE)));
            app.Ui(() => map.OnFileMarkerClick("1"));
            Assert.Equal(Clip("EVENT", RecorderCard.Event, 'E'), app.Ui(() => Rel(player.FilePath)));

            // an event marker plays its clip; while it plays the current-position marker follows its log
            Func<string, string, string> clickEvent = (marker, clip) =>
            {
                var old = Console.Out;
                var sw = new StringWriter();
                Console.SetOut(TextWriter.Synchronized(sw));
                int start;
                try
                {
                    app.Ui(() => map.OnEventMarkerClick(marker));
                    start = sw.ToString().Length; // what the clip played before wrote is left out
                    Assert.Equal(clip, app.Ui(() => Rel(player.FilePath)));
                    app.WaitFor(() => sw.ToString().IndexOf("map: moveMap(", start) >= 0);
                }
                finally
                {
                    Console.SetOut(old);
                }
                return sw.ToString().Substring(start);
            };
            // event marker #1 = the manual clip
            Assert.Matches(@"map: moveMap\(-77\.041\d+,38\.90756,""CURRENT"",18\)", clickEvent("1", Clip("MANUAL", RecorderCard.Manual, 'M')));

            // a heading that rounds up to the full circle shows the 0-degree marker (#0 = the event clip)
            File.WriteAllText(Path.Combine(card, "EVENT", RecorderCard.Name("N", RecorderCard.Event, 'E', ".NMEA")),
                RecorderCard.Nmea(RecorderCard.Event, 3).Replace(",90.0,", ",359.0,"));
            Assert.Matches(@"map: moveMap\(-77\.041\d+,38\.90756,""CURRENT"",0\)", clickEvent("0", Clip("EVENT", RecorderCard.Event, 'E')));
        }

        /// <summary>What a click on one of the map window's buttons runs.</summary>
        void Click(MapWindow map, string handler)
        {
            // The private click handler is invoked by name with a null sender, as a button click
            // would run it on the UI thread.
            app.Ui(() => typeof(MapWindow).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(map, new object[] { null, EventArgs.Empty }));
        }

        [Fact]
        public void MapPanelShowsDetachesDocksReloadsAndHides()
        {
            app.Ui(() => app.Form.RefreshPlayList(card));
            var map = app.Get<MapWindow>("mapWindow");
            var panel = app.Get<Panel>("panelMap");
            app.Call("ButtonShowMap_Click", null, EventArgs.Empty);
            Assert.True(app.Ui(() => panel.Visible && map.Parent == panel));

            // The handle is kept so that a new one after detaching shows the window was recreated
            // as a top-level form.
            IntPtr docked = app.Ui(() => map.Handle);
            Click(map, "ButtonDivide_Click");
            Assert.NotEqual(docked, app.Ui(() => map.Handle)); // a top-level window of its own
            Assert.True(app.Ui(() => map.TopLevel && map.Visible && map.FormBorderStyle == FormBorderStyle.Sizable && !panel.Visible));
            // the program's exit or a shutdown is not held up by the detached map
            var exit = new FormClosingEventArgs(CloseReason.ApplicationExitCall, false);
            // The protected OnFormClosing is called directly with an application-exit reason, and
            // its Cancel flag is then checked.
            app.Ui(() => typeof(Form).GetMethod("OnFormClosing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(map, new object[] { exit }));
            Assert.False(exit.Cancel);
            // Closing the detached window docks it back into the panel instead of disposing it.
            app.Ui(() => map.Close());
            Assert.True(app.Ui(() => !map.IsDisposed && !map.TopLevel && map.Parent == panel && panel.Visible && map.Visible));

            string output = Map(() => Click(map, "ButtonReload_Click"));
            // The reload is checked only when a network is available; without one, only hiding is
            // tested.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                Assert.Equal("about:blank", app.Ui(() => map.Browser.Url.ToString()));
                Assert.Contains("OpenLayers", app.Ui(() => map.Browser.DocumentText));
                Assert.StartsWith("map: removeLayers()", output);
                Assert.Equal(3, Count(output, "addLineLayers"));
            }

            Click(map, "ButtonHide_Click");
            Assert.False(app.Ui(() => panel.Visible));
        }
    }
}
