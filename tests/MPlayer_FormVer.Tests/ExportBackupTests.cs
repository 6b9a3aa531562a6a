/*
 * Drives the main form's KMZ/KML export and its backup window end to end on a recorder card that
 * RecorderCard generates, through the shared AppFixture, and checks the files written. The field
 * initializers give each test its own card and temporary output folder. The constructor saves the
 * form's backup path, and Dispose puts it back, empties the play list and deletes both folders, so
 * the shared form is left as it was found. Export and Backup start the menu action through
 * app.WithDialogs, whose second argument receives the forms that open and answers them: message
 * boxes and the save dialog for the export, and for the backup the BackupWindow, whose ShowMessage
 * hook is replaced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Ionic.Zip;
using MPlayer_FormVer.ChildForms;
using Xunit;
using R = MPlayer_FormVer.Properties.Resources;

namespace MPlayer_FormVer.Tests
{
    /// <summary>
    /// File › Export to KMZ/KML (ExportToKmz → KmlCreate) and File › Backup (ShowBackupWindow → BackupWindow)
    /// on a generated recorder card.
    /// </summary>
    [Collection("App")]
    public class ExportBackupTests : IDisposable
    {
        /// <summary>
        /// Reflection flags for the private members used below: the save dialog's controls and
        /// BackupWindow's Cancel handler.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Kml is the default KML namespace; Gx is the Google extension namespace that holds
        /// gx:Track and gx:coord.
        /// </summary>
        static readonly XNamespace Kml = "http://www.opengis.net/kml/2.2", Gx = "http://www.google.com/kml/ext/2.2";

        readonly AppFixture app;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh card and output
        /// folder, and Dispose removes them.
        /// </summary>
        readonly string card = RecorderCard.Create();
        readonly string outDir = Path.Combine(Path.GetTempPath(), "ebt_" + Guid.NewGuid().ToString("N"));
        readonly string backupPath;

        public ExportBackupTests(AppFixture app)
        {
            this.app = app;
            // Saved because the backup tests store their destination in this setting, as the copy
            // test asserts at its end.
            backupPath = app.Ui(() => app.Form.Settings.BackupPath);
            Directory.CreateDirectory(outDir);
        }

        public void Dispose()
        {
            app.Ui(() => app.Form.Settings.BackupPath = backupPath);
            // The play list is emptied before the card folder is deleted in the next step.
            app.Call("RefreshPlayList", string.Empty);
            Directory.Delete(card, true);
            Directory.Delete(outDir, true);
        }

        // File › Export to KMZ/KML, answering the save dialog with path (its type chosen by the extension) and
        // closing the message boxes; returns their texts.
        List<string> Export(string path)
        {
            var messages = new List<string>();
            app.WithDialogs(() => app.Call("ExportToKmz"), f =>
            {
                string text = AppFixture.MessageText(f);
                // A form counts as the save dialog when its private owner field holds a
                // FileDialog. Its private file type and file name boxes are then filled and Save
                // is clicked. Filter index 1 is chosen for a path ending in .kml and 0 otherwise,
                // so route.kml selects 1 and route.kmz selects 0.
                var owner = f.GetType().GetField("owner", Any)?.GetValue(f) as FileDialog;
                if (text != null)
                {
                    messages.Add(text);
                    f.Close();
                }
                else if (owner != null)
                {
                    ((ComboBox)typeof(FileDialog).GetField("fileTypeComboBox", Any).GetValue(owner)).SelectedIndex = path.EndsWith(".kml") ? 1 : 0;
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(owner)).Text = path;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(owner)).PerformClick();
                }
            });
            return messages;
        }

        [Fact]
        public void Export_WritesKmzAndKmlWithADayFolderPerDayAndAPlacemarkPerLocatedEvent()
        {
            app.Call("RefreshPlayList", string.Empty);
            // Null is passed because no save dialog should open: with nothing loaded, the only
            // form is the no-data message box.
            Assert.Equal(new[] { R.STRING_ERROR_NO_DATA_LOADED }, Export(null));
            // the test host has no thumbnail program beside it: the export must go on without one
            app.Call("RefreshPlayList", card);
            foreach (string name in new[] { "route.kmz", "route.kml" })
            {
                string path = Path.Combine(outDir, name);
                // Exactly one message is expected, so any extra warning, for example about a
                // missing thumbnail program, fails the test.
                Assert.Equal(new[] { R.STRING_KML_CREATED }, Export(path));
                // the "please wait" notice closes, though the message box is already up when the export ends
                app.WaitFor(() => !Application.OpenForms.OfType<WaitingDlg>().Any());
                XDocument doc;
                if (name.EndsWith(".kmz"))
                {
                    // Single() also asserts that the KMZ archive holds exactly one entry, the KML
                    // document.
                    using (var zip = ZipFile.Read(path))
                    using (var s = zip.Single().OpenReader())
                    {
                        doc = XDocument.Load(s);
                    }
                }
                else
                {
                    doc = XDocument.Load(path);
                }
                // day tracks and event types each have their own colour (aabbggrr): blue, red, ... / red, yellow, ...
                var colours = doc.Root.Element(Kml + "Document").Elements(Kml + "StyleMap")
                    .ToDictionary(s => (string)s.Attribute("id"), s => (string)s.Descendants(Kml + "color").First());
                // The dictionary maps each StyleMap id to the first color element inside it.
                // ToDictionary throws on a repeated id, so the style ids must be unique.
                Assert.Equal(new[] { "FFFF0000", "FF0000FF", "FF008000" }, new[] { "tracks0", "tracks1", "tracks2" }.Select(id => colours[id]));
                Assert.Equal(new[] { "FF0000FF", "FF00FFFF" }, new[] { "Events0", "Events1" }.Select(id => colours[id]));
                var folders = doc.Root.Element(Kml + "Document").Elements(Kml + "Folder").ToList();
                // Day folders come in date order, one per day of the card's logs, and the events
                // folder comes last.
                Assert.Equal(new[] { "2023/01/15", "2023/01/16", R.STRING_EVENTS }, folders.Select(f => (string)f.Element(Kml + "name")));
                var day1 = folders[0].Elements(Kml + "Placemark").First();
                // LineString coordinates are written as lon,lat,alt with six decimals and
                // separated by spaces, so the first point is followed by a space.
                Assert.StartsWith("-77.041370,38.907560,0.0 ", (string)day1.Element(Kml + "LineString").Element(Kml + "coordinates"));
                var track = day1.Element(Gx + "Track");
                Assert.Equal("2023-01-15T12:30:00Z", (string)track.Element(Kml + "when"));
                // gx:coord separates lon, lat and alt with spaces and writes no fixed decimals,
                // unlike the LineString above.
                Assert.Equal("-77.04137 38.90756 0", (string)track.Element(Gx + "coord"));
                var events = folders[2].Elements(Kml + "Placemark").ToList();
                // The events folder holds one placemark per event with a position, in the order
                // shown: the event recording first, then the manual one.
                Assert.Equal(new[] { R.STRING_EVENT_EVENTREC, R.STRING_EVENT_MANUAL }, events.Select(e => (string)e.Element(Kml + "name")));
                string description = (string)events[0].Element(Kml + "description");
                // The event placemark's time, 12:30:30 on the first day, is formatted with the
                // app's own date format inside the KML_DATE text.
                Assert.Contains(string.Format(R.KML_DATE, new DateTime(2023, 1, 15, 12, 30, 30).ToString(R.FORMAT_DATETIME)), description);
                Assert.Contains(string.Format(R.KML_EVENT, R.STRING_EVENT_EVENTREC), description);
                Assert.Contains(string.Format(R.KML_LATLON, 38.90756, -77.04137), description);
                bool mph = app.Ui(() => app.Form.Settings.SpeedUnit);
                // The expected text is built with the form's current speed unit: 10.80 times 1.852
                // (knots to km/h, 20.0016) or times 1.15103 (knots to mph, 12.431124). The
                // resource format decides the rounding.
                Assert.Contains(mph ? string.Format(R.KML_SPEED_MILE, 10.80 * 1.15103) : string.Format(R.KML_SPEED, 10.80 * 1.852), description);
                Assert.Contains(string.Format(R.KML_DIRECTION, 90), description);
                // A Point's altitude is written as a plain 0, whereas the LineString writes 0.0.
                Assert.Equal("-77.041370,38.907560,0", (string)events[0].Element(Kml + "Point").Element(Kml + "coordinates"));
            }
        }
    
        [Fact]
        public void Export_TrackTimesOfASummerTimeLogReadInLocalTimeAreUtc()
        {
            // no recorder clock: the log's times are shown in the computer's time zone, here one with summer time
            const string summer = "20230715123000";
            File.Copy(RecorderCard.Clip(), Path.Combine(card, "NORMAL", RecorderCard.Name("F", summer, 'N', ".mp4")));
            // Adds a July clip and its log to the card so that the day falls in summer time in the
            // zone set below.
            File.WriteAllText(Path.Combine(card, "NORMAL", RecorderCard.Name("N", summer, 'N', ".NMEA")), RecorderCard.Nmea(summer, 3));
            // Without this settings file the card gives no recorder clock, so the app falls back
            // to the computer's time zone.
            File.Delete(Path.Combine(card, "SYSTEM", "settings.bin"));
            // The previous TZ value is kept so that the finally block can restore it for the other
            // tests that share the app.
            string tz = Environment.GetEnvironmentVariable("TZ");
            try
            {
                // TZ chooses the local zone for .NET on Unix, and ClearCachedData makes
                // TimeZoneInfo.Local read it again. Berlin is UTC+2 on 15 July.
                Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
                TimeZoneInfo.ClearCachedData();
                app.Call("RefreshPlayList", card);
                string path = Path.Combine(outDir, "summer.kml");
                Assert.Equal(new[] { R.STRING_KML_CREATED }, Export(path));
                var day = XDocument.Load(path).Root.Element(Kml + "Document").Elements(Kml + "Folder").Single(f => (string)f.Element(Kml + "name") == "2023/07/15");
                // The gx:Track time must come out as the log's 12:30Z. If the summer offset were
                // left in, or the standard offset used instead, the hour would move to 10:30,
                // 11:30 or 13:30.
                Assert.Equal("2023-07-15T12:30:00Z", (string)day.Element(Kml + "Placemark").Element(Gx + "Track").Element(Kml + "when"));
            }
            finally
            {
                // This runs even when an assert fails, so the shared app returns to the old zone.
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        // File › Backup on the loaded card: the window is pointed at dest, act runs in it, and it is closed
        // when it reports the end; returns the messages it showed (every question answered Yes).
        List<string> Backup(string dest, Action<BackupWindow> act)
        {
            var messages = new List<string>();
            // Any of these messages ends a run, whether by success, cancel, lack of space or
            // error, and closes the window.
            var ends = new[] { R.STRING_BACKUP_DONE, R.STRING_BACKUP_CANCELLED, R.STRING_NO_SPACE, R.STRING_ERROR_IN_BACKUP };
            app.WithDialogs(() => app.Call("ShowBackupWindow"), f =>
            {
                var w = f as BackupWindow;
                // Forms other than the backup window, if any open, are left alone.
                if (w == null) return;
                w.ShowMessage = (text, buttons) =>
                {
                    messages.Add(text);
                    // The close is queued with BeginInvoke, so it runs after this hook has
                    // returned to the window's code rather than inside its call.
                    if (ends.Contains(text)) w.BeginInvoke((Action)w.Close);
                    // Yes answers both the backup confirmation and the cancel confirmation.
                    return DialogResult.Yes;
                };
                // The destination is filled in before act runs, so Execute copies to dest.
                app.Get<TextBox>("textDestination", w).Text = dest;
                act(w);
            });
            return messages;
        }

        static string[] Tree(string root)
        {
            // Paths are made relative by cutting off the root and its separator, then sorted, so
            // two trees compare by name alone.
            return Directory.GetFiles(root, "*", SearchOption.AllDirectories).Select(f => f.Substring(root.Length + 1)).OrderBy(f => f).ToArray();
        }

        [Fact]
        public void Backup_CopiesTheCheckedClipsWithTheirInfoFilesInTheCardsTree()
        {
            app.Call("RefreshPlayList", card);
            string dest = Path.Combine(outDir, "backup");
            var messages = Backup(dest, w =>
            {
                var list = app.Get<CheckedListBox>("listFiles", w);
                // The parking clip is unchecked, so neither it nor any file belonging to it may
                // appear in the backup.
                list.SetItemChecked(list.Items.IndexOf(RecorderCard.Name("F", RecorderCard.Parking, 'N', ".mp4")), false);
                w.Execute();
            });

            // Exactly one confirmation is asked, then completion is reported.
            Assert.Equal(new[] { R.STRING_CONFIRM_BACKUP, R.STRING_BACKUP_DONE }, messages);
            string n = "NORMAL" + Path.DirectorySeparatorChar;
            // Checked clips bring their NMEA and HASH files from the card's other folders, such as
            // HASH_EVENT and NMEA/MANUAL, and each keeps its relative path. The Day1b clip has
            // only its video.
            var expected = new[]
            {
                n + RecorderCard.Name("F", RecorderCard.Day1, 'N', ".mp4"), n + RecorderCard.Name("R", RecorderCard.Day1, 'N', ".mp4"),
                n + RecorderCard.Name("N", RecorderCard.Day1, 'N', ".NMEA"), n + RecorderCard.Name("F", RecorderCard.Day1, 'N', ".HASH"),
                n + RecorderCard.Name("R", RecorderCard.Day1, 'N', ".HASH"), n + RecorderCard.Name("F", RecorderCard.Day1b, 'N', ".mp4"),
                n + RecorderCard.Name("F", RecorderCard.Day2, 'N', ".mp4"), n + RecorderCard.Name("N", RecorderCard.Day2, 'N', ".NMEA"),
                Path.Combine("EVENT", RecorderCard.Name("F", RecorderCard.Event, 'E', ".mp4")),
                Path.Combine("EVENT", RecorderCard.Name("N", RecorderCard.Event, 'E', ".NMEA")),
                Path.Combine("HASH_EVENT", RecorderCard.Name("F", RecorderCard.Event, 'E', ".HASH")),
                Path.Combine("MANUAL", RecorderCard.Name("F", RecorderCard.Manual, 'M', ".mp4")),
                Path.Combine("NMEA", "MANUAL", RecorderCard.Name("N", RecorderCard.Manual, 'M', ".NMEA")),
            };
            // An exact match, so nothing beyond the expected list, such as the parking clip, was
            // copied.
            Assert.Equal(expected.OrderBy(f => f), Tree(dest));
            // Every copied file must match its original byte for byte.
            Assert.All(expected, f => Assert.Equal(File.ReadAllBytes(Path.Combine(card, f)), File.ReadAllBytes(Path.Combine(dest, f))));
            // A finished backup stores its destination as the new backup path, which Dispose
            // restores afterwards.
            Assert.Equal(dest, app.Ui(() => app.Form.Settings.BackupPath));
        }

        [Fact]
        public void Backup_StopsWhenTheDestinationIsFullAndOnCancel()
        {
            app.Call("RefreshPlayList", card);
            // /proc reports no free blocks
            Assert.Equal(new[] { R.STRING_NO_SPACE }, Backup("/proc", w => w.Execute()));

            // a clip big enough that the copy is still running when Cancel is pressed
            string big = Path.Combine(card, "EVENT", RecorderCard.Name("F", RecorderCard.Event, 'E', ".mp4"));
            // The clip is extended to 256 MiB (268,435,456 bytes).
            using (var fs = new FileStream(big, FileMode.Open)) fs.SetLength(256L << 20);
            string dest = Path.Combine(outDir, "cancelled");
            var messages = Backup(dest, w =>
            {
                w.Execute();
                // The private Cancel handler is called directly, just after Execute, while the
                // copy it started is still under way.
                w.GetType().GetMethod("ButtonCancel_Click", Any).Invoke(w, new object[] { null, EventArgs.Empty });
            });
            Assert.Equal(new[] { R.STRING_CONFIRM_BACKUP, R.STRING_CONFIRM_CANCEL, R.STRING_BACKUP_CANCELLED }, messages);
            // The clip that was cut off by the cancel must not be left in the destination.
            Assert.False(File.Exists(Path.Combine(dest, "EVENT", Path.GetFileName(big))));
        }
    }
}
