/*
 * Plays clips of a freshly made recorder card through the main form's handlers, and checks the
 * labels, acceleration chart, track bar, rate, zoom, volume, full screen, capture, error reporting
 * and ffmpeg frame grab. Play lists the card and starts a clip by its file name. Wait turns a
 * timeout into an exception that carries the player's state and three labels, so a failure shows
 * where playback stood. Graph reaches the engine's private objects through the player, dsPlayer
 * and dsnPlayer in turn, and Dispose stops the player and clears the list, so each fact starts
 * with nothing loaded.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.DataClass;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    [Collection("App")]
    public class PlaybackTests : IDisposable
    {
        readonly AppFixture app;
        /// <summary>
        /// A new card is made for each fact, because xUnit creates an instance per fact.
        /// </summary>
        readonly string card = RecorderCard.Create();

        public PlaybackTests(AppFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// The list is emptied after stopping, so the next fact finds the player unloaded, which
        /// PlayWithNothingLoadedStartsTheCardsFirstClip relies on.
        /// </summary>
        public void Dispose()
        {
            app.Ui(() => app.Get<VideoPlayer>("player").Stop());
            app.Ui(() => app.Form.RefreshPlayList(string.Empty));
        }

        VideoPlayer Player { get { return app.Get<VideoPlayer>("player"); } }

        // the engine's graph of the front (graph) or rear (graph2) camera
        T Graph<T>(string name)
        {
            return app.Get<T>(name, app.Get<DSP.DSNP>("dsnPlayer", app.Get<DSP>("dsPlayer", Player)));
        }

        /// <summary>
        /// On timeout the fixture's exception is replaced by one whose message is the current
        /// state, so its own message is dropped.
        /// </summary>
        void Wait(Func<bool> cond, int ms = 15000)
        {
            try
            {
                app.WaitFor(cond, ms);
            }
            catch (Exception)
            {
                var p = Player;
                throw new Exception(app.Ui(() => p.PlayState + " " + p.FilePath + " " + p.PlayPosition + "/" + p.MediaLength) + " [" + Text("label_PlayState") + "] [" + Text("labelTimeDisplay") + "] [" + Text("labelDCFNo") + "]");
            }
        }

        /// <summary>
        /// Text is read through reflection, so any label type with a Text property works; the read
        /// runs on the UI thread.
        /// </summary>
        string Text(string label)
        {
            var c = app.Get<object>(label);
            return app.Ui(() => (string)c.GetType().GetProperty("Text").GetValue(c));
        }

        /// <summary>
        /// The row is found by file name alone, the first match across folders; an unknown name
        /// fails the assertion with the name as its message.
        /// </summary>
        void Play(string name)
        {
            app.Ui(() => app.Form.RefreshPlayList(card));
            var list = app.Get<PlayListWindow>("playlistWindow");
            int row = app.Ui(() => list.FilePaths.FindIndex(p => Path.GetFileName(p) == name));
            Assert.True(row >= 0, name);
            app.Ui(() => list.PlayItem(row, PlayListWindow.PLAY_TARGET.FILE));
        }

        [Fact]
        public void ClickedClipPlaysWithChartAndTimeThenNextAndStop()
        {
            Play(RecorderCard.Name("F", RecorderCard.Day1, 'N', ".mp4"));
            var player = Player;
            Wait(() => Text("label_PlayState") == Properties.Resources.STRING_MEDIA_PLAYING);
            Assert.EndsWith(RecorderCard.Name("F", RecorderCard.Day1, 'N', ".mp4"), Text("labelFileName"));
            Assert.Equal(RecorderCard.Name("N", RecorderCard.Day1, 'N', ".NMEA") + " Found", Text("labelDCFNo"));
            // A non-null graph2 means the rear camera's graph was built.
            Assert.NotNull(Graph<object>("graph2"));
            Assert.Equal(30, app.Get<ChartData[]>("chartData").Length);
            var chart = app.Get<System.Windows.Forms.DataVisualization.Charting.Chart>("chartAccel");
            Assert.Equal(30, app.Ui(() => chart.Series[0].Points.Count));

            var track = app.Get<TrackBarCustom.FakeTrackBar>("trackBarPlayPosition");
            // The track bar counts milliseconds; 1000 means playback has passed the first second.
            Wait(() => track.Value >= 1000);
            Assert.Equal(3, app.Ui(() => player.MediaLength), 1);
            // a 3 s clip with 30 samples: one sample per 100 ms of the track bar
            int value = app.Ui(() => track.Value);
            // A 3000 ms clip with 30 samples gives 100 ms per sample, so, for example, value 1234
            // maps to index 12.
            Assert.Equal(value / 100, (int)app.Call("GetCurrentDataIndex", (double)value, app.Ui(() => player.MediaLength), 30));
            // The time label shows the log's time within its first ten seconds.
            Assert.StartsWith("2023/01/15 12:30:0", Text("labelTimeDisplay"));
            Assert.True(app.Ui(() => app.Get<Control>("lineOnChart").Visible));

            // end of the clip → the next one of the same folder, which has no log
            Wait(() => player.FilePath.EndsWith(RecorderCard.Name("F", RecorderCard.Day1b, 'N', ".mp4")), 10000);
            Wait(() => Text("labelDCFNo").EndsWith("Not Found"));
            // A clip without a log leaves the chart data empty.
            Assert.Empty(app.Get<ChartData[]>("chartData"));

            app.Call("Button_Stop_Click", null, EventArgs.Empty);
            Wait(() => player.PlayState == VideoPlayer.PLAYSTATE.STOPPED);
            Wait(() => Text("labelTimeDisplay") == ConstC.TIMECOUNT_NO_MEDIA);
            Assert.Equal(Properties.Resources.STRING_MEDIA_STOP, Text("label_PlayState"));

            // Play after Stop plays the same clip again
            app.Call("Button_Play_Click", null, EventArgs.Empty);
            Wait(() => player.PlayState == VideoPlayer.PLAYSTATE.PLAYING);
            Assert.EndsWith(RecorderCard.Name("F", RecorderCard.Day1b, 'N', ".mp4"), app.Ui(() => player.FilePath));
        }

        [Fact]
        public void ControlsActOnThePlayingClip()
        {
            Play(RecorderCard.Name("F", RecorderCard.Day1, 'N', ".mp4"));
            var player = Player;
            Wait(() => player.PlayState == VideoPlayer.PLAYSTATE.PLAYING);
            // pause and resume within one step (as capture does when it gets no frame) leaves it playing
            app.Ui(() => { player.Pause(); player.Pause(); });
            System.Threading.Thread.Sleep(300);
            Assert.Equal(VideoPlayer.PLAYSTATE.PLAYING, app.Ui(() => player.PlayState));
            // Play while playing pauses.
            app.Call("Button_Play_Click", null, EventArgs.Empty);
            Wait(() => Text("label_PlayState") == Properties.Resources.STRING_MEDIA_PAUSE);

            // seek with the track bar to the middle: about 1.5 s, chart sample value/100 ms (0.01 G each), 12:30:01
            var track = app.Get<TrackBarCustom.FakeTrackBar>("trackBarPlayPosition");
            // Half the track bar's width is about 1500 ms. The expected G label uses integer
            // division: value 1500 gives 1500/100 = 15 samples, 0.15, "X:0.15G".
            int x = app.Ui(() => track.Width / 2);
            app.Call("TrackBar_MouseDown", null, new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
            app.Call("TrackBar_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0));
            Assert.Equal(1.5, app.Ui(() => player.PlayPosition), 1);
            string gx = string.Format("X:{0:0.00}G", 0.01 * (app.Ui(() => track.Value) / 100));
            Wait(() => Text("labelGXInfo") == gx && Text("labelTimeDisplay") == "2023/01/15 12:30:01");

            // one frame (10 fps) forward and back
            double pos = app.Ui(() => player.PlayPosition);
            app.Call("ButtonFwd_Click", null, EventArgs.Empty);
            // At 10 fps one frame is 0.1 s, compared to three decimal places.
            Assert.Equal(pos + 0.1, app.Ui(() => player.PlayPosition), 3);
            app.Call("ButtonBwd_Click", null, EventArgs.Empty);
            Assert.Equal(pos, app.Ui(() => player.PlayPosition), 3);

            // speed ×2, then round ×4 … ×16, ×½ back to ×1
            app.Call("ButtonSpeed_Click", null, EventArgs.Empty);
            Assert.Equal(2.0, app.Ui(() => player.Rate));
            // These five clicks step the rate through ×4, ×8, ×16 and ×½, and back to ×1.
            for (int i = 0; i < 5; i++) app.Call("ButtonSpeed_Click", null, EventArgs.Empty);
            Assert.Equal(1.0, app.Ui(() => player.Rate));

            // top-left quadrant: the renderer shows the top-left quarter of the 160x90 frame
            app.Call("ChangeScreenSetting", app.Get<ToolStripMenuItem>("PosTLMenuItem"));
            var graph = Graph<DirectShowLib.IBasicVideo>("graph");
            int l = 0, t = 0, w = 0, h = 0;
            app.Ui(() => graph.GetSourcePosition(out l, out t, out w, out h));
            // The top-left quarter of a 160x90 frame starts at 0,0 and is 80x45.
            Assert.Equal(new[] { 0, 0, 80, 45 }, new[] { l, t, w, h });
            // a centre near the bottom-right corner: the zoomed quarter stays inside the frame
            app.Ui(() => app.Form.SetMediaPlayerViewPoint(0.95, 0.95));
            app.Ui(() => graph.GetSourcePosition(out l, out t, out w, out h));
            Assert.Equal(new[] { 80, 45, 80, 45 }, new[] { l, t, w, h });
            // The full view is restored so the later steps see the whole frame.
            app.Call("ChangeScreenSetting", app.Get<ToolStripMenuItem>("PosALLMenuItem"));

            // the volume pop-up sets the volume; a second click closes it
            int volume = app.Ui(() => app.Form.GetMediaPlayerVolume());
            app.Call("Button_Vol_Click", null, EventArgs.Empty);
            var popup = app.Get<Form>("vCtrl");
            // Setting the value on the pop-up's first control is enough for the player's volume to
            // follow.
            app.Ui(() => ((TrackBar)popup.Controls[0]).Value = 20);
            Assert.Equal(20, app.Ui(() => app.Form.GetMediaPlayerVolume()));
            app.Call("Button_Vol_Click", null, EventArgs.Empty);
            Assert.True(app.Ui(() => popup.IsDisposed));
            // The old volume is put back so later facts start from it.
            app.Ui(() => app.Form.SetMediaPlayerVolume(volume));

            // double-click: full screen (a modal window) until a click closes it
            bool full = false;
            // FullScreen is read inside the dialog callback while the modal window is open, and
            // checked again after it closes.
            app.WithDialogs(() => app.Call("WMP_DoubleClicked", null, EventArgs.Empty), f => { full = player.FullScreen; f.Close(); });
            Assert.True(full);
            Assert.False(app.Ui(() => player.FullScreen));

            // Prev after the first second restarts the clip
            app.Call("Button_Prev_Click", null, EventArgs.Empty);
            // The position was past one second after the seek, so Prev restarts the same clip
            // below one second.
            Wait(() => player.PlayState == VideoPlayer.PLAYSTATE.PLAYING && player.PlayPosition < 1);
            Assert.EndsWith(RecorderCard.Name("F", RecorderCard.Day1, 'N', ".mp4"), app.Ui(() => player.FilePath));
        }

        [Fact]
        public void PlayWithNothingLoadedStartsTheCardsFirstClip()
        {
            app.Ui(() => app.Form.RefreshPlayList(card));
            var player = Player;
            Assert.Equal(VideoPlayer.PLAYSTATE.UNLOAD, app.Ui(() => player.PlayState));
            app.Call("Button_Play_Click", null, EventArgs.Empty);
            Wait(() => player.PlayState == VideoPlayer.PLAYSTATE.PLAYING);
            Assert.EndsWith(RecorderCard.Name("F", RecorderCard.Day1, 'N', ".mp4"), app.Ui(() => player.FilePath));
        }

        [Fact]
        public void BrokenClipIsReported()
        {
            // The time in the name sorts this file among the NORMAL clips; its text content is not
            // a playable MP4.
            string name = RecorderCard.Name("F", "20230115123200", 'N', ".mp4");
            File.WriteAllText(Path.Combine(card, "NORMAL", name), "not an MP4");
            Play(RecorderCard.Name("F", RecorderCard.Day1, 'N', ".mp4"));
            Wait(() => Player.PlayState == VideoPlayer.PLAYSTATE.PLAYING);
            var list = app.Get<PlayListWindow>("playlistWindow");
            app.Ui(() => list.PlayItem(list.FilePaths.FindIndex(p => p.EndsWith(name)), PlayListWindow.PLAY_TARGET.FILE));
            // the report outlasts the player's change to "nothing loaded"
            Wait(() => Player.PlayState == VideoPlayer.PLAYSTATE.UNLOAD && Text("labelFileName") == string.Empty);
            Assert.Equal(Properties.Resources.STRING_ACCESS_ERROR + " " + name, Text("label_PlayState"));
            // The log file's path comes from the private filePath field of MainForm.Log.
            string log = app.Get<string>("filePath", MainForm.Log);
            Assert.Contains(name, File.ReadAllText(log));
        }

        [Fact]
        public void CaptureOffersTheRecordingTimeAsFileNameAndResumesOnCancel()
        {
            Play(RecorderCard.Name("F", RecorderCard.Day1, 'N', ".mp4"));
            Wait(() => Player.PlayState == VideoPlayer.PLAYSTATE.PLAYING && Player.PlayPosition > 1);
            var names = new System.Collections.Generic.List<string>();
            object captured = null;
            // The callback records the one combo box whose text starts with the recording's date
            // and minute, then cancels, so CaptureImage returns false.
            app.WithDialogs(() => captured = app.Call("CaptureImage"), f =>
            {
                var box = Descendants(f).FirstOrDefault(c => c is ComboBox && c.Text.StartsWith("20230115_1230"));
                if (box != null) names.Add(box.Text);
                f.DialogResult = DialogResult.Cancel;
            });
            Assert.False((bool)captured);
            Assert.Single(names);
            // The last digit is the second of the recording the capture was made at, after the
            // first second of playback.
            Assert.Matches("^20230115_12300[0-9]$", names[0]);
            Wait(() => Player.PlayState == VideoPlayer.PLAYSTATE.PLAYING);
        }

        [Fact]
        public void FfmpegFrameGrabDoesNotDependOnTheRegionsTimeSeparator()
        {
            var dsn = app.Get<DSP.DSNP>("dsnPlayer", app.Get<DSP>("dsPlayer", Player));
            // The private GetPictureFfmpeg is called directly, with an ffmpeg.exe expected beside
            // the test assembly.
            var grab = typeof(DSP.DSNP).GetMethod("GetPictureFfmpeg", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            string ffmpeg = Path.Combine(Path.GetDirectoryName(typeof(PlaybackTests).Assembly.Location), "ffmpeg.exe");
            string clip = Path.Combine(card, "NORMAL", RecorderCard.Name("F", RecorderCard.Day1, 'N', ".mp4"));
            var size = app.Ui(() =>
            {
                var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // The culture is switched on the UI thread only for the call, and its time
                // separator is not a colon.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fi-FI");
                try
                {
                    // A null image gives Size.Empty, which fails the size check; a returned image
                    // is disposed after its size is read.
                    using (var image = (System.Drawing.Image)grab.Invoke(dsn, new object[] { ffmpeg, false, clip, 1.5 }))
                    {
                        return image == null ? System.Drawing.Size.Empty : image.Size;
                    }
                }
                finally
                {
                    // The culture is restored in finally so later facts on the UI thread keep the
                    // old one.
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                }
            });
            Assert.Equal(new System.Drawing.Size(160, 90), size);
        }

        static System.Collections.Generic.IEnumerable<Control> Descendants(Control c)
        {
            // Pre-order walk: each child control comes before its own descendants, recursively.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));
        }
    }
}
