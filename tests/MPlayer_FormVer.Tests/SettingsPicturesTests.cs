/*
 * Drives the running main window through its Recorder Setting, picture, tamper check and decrypt
 * paths against a fresh recorder card. All tests share one AppFixture window through the "App"
 * collection, reach private fields and handlers by reflection, and let WithDialogs hand each new
 * modal window to a callback that answers it. RecorderSetting walks the folder window and then the
 * settings window. TamperCheck opens the play list's context menu and runs its first item through
 * ClickMenuWhenUp. Decrypt shows the DecryptProgress dialog for one file, and Dispose refreshes
 * the play list before it deletes the card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using MPlayer_FormVer.ChildForms;
using MPlayer_FormVer.DataProcessing;
using Xunit;
using R = MPlayer_FormVer.Properties.Resources;

namespace MPlayer_FormVer.Tests
{
    [Collection("App")]
    public class SettingsPicturesTests : IDisposable
    {
        /// <summary>
        /// Every reflected lookup in this class uses these flags, so private, public, instance and
        /// static members are all found.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        readonly AppFixture app;
        /// <summary>
        /// Each test instance gets a new card, so files written by one test never reach another.
        /// </summary>
        readonly string card = RecorderCard.Create();
        string Ini { get { return Path.Combine(card, "moto_settings.ini"); } }

        public SettingsPicturesTests(AppFixture app)
        {
            this.app = app;
        }

        public void Dispose()
        {
            // The play list is refreshed with an empty path before the card folder is deleted,
            // because the window is shared with the tests that follow.
            app.Call("RefreshPlayList", string.Empty);
            Directory.Delete(card, true);
        }

        static T Field<T>(object owner, string name)
        {
            // If no field has that name, GetField returns null and the call throws a
            // NullReferenceException instead of returning a default.
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        // Setting › Recorder Setting: the folder window chooses folder (as its open button does once the folder
        // dialog is confirmed) or is cancelled (null); the settings window, once up, is handed to act on the UI
        // thread; message boxes are recorded and answered Yes.
        List<string> RecorderSetting(string folder, Action<SettingWindow> act)
        {
            var messages = new List<string>();
            // The menu handler runs inside WithDialogs, which keeps answering new windows until
            // the handler returns; a Yes answer also confirms the Initialize question.
            app.WithDialogs(() => app.Call("RecorderSettingMenuItem_Click", null, EventArgs.Empty), f =>
            {
                string text = AppFixture.MessageText(f);
                if (text != null)
                {
                    messages.Add(text);
                    f.DialogResult = DialogResult.Yes;
                }
                else if (f is SelectFolderWindow && folder == null)
                {
                    ((Button)f.CancelButton).PerformClick();
                }
                else if (f is SelectFolderWindow)
                {
                    f.GetType().GetMethod("SelectFolder", Any).Invoke(f, new object[] { folder });
                }
                else if (f is SettingWindow)
                {
                    // act is posted instead of run here. answer runs inside a Ui call, so a
                    // message box opened synchronously by act, for instance after OK, would block
                    // that call and stop the polling that has to answer the box.
                    f.BeginInvoke((Action)(() => act((SettingWindow)f)));
                }
            });
            return messages;
        }

        // what the settings window shows: its checked radio buttons and boxes, then the time zone
        static string Shown(SettingWindow w)
        {
            // Reads every field of the window, so controls are found whatever their access; only
            // RadioButton and CheckBox values are used.
            var fields = typeof(SettingWindow).GetFields(Any).Select(x => x.GetValue(w));
            // Sorting the names makes the result independent of field order. For a file that
            // matches the defaults it reads "checkBoxAudio checkBoxRearCamera radioButton1min
            // radioButton24ghz radioButtonFine radioButtonLevel3" followed by the time zone text.
            var on = fields.OfType<RadioButton>().Where(b => b.Checked).Select(b => b.Name)
                .Concat(fields.OfType<CheckBox>().Where(b => b.Checked).Select(b => b.Name)).OrderBy(n => n);
            return string.Join(" ", on) + " " + Field<ComboBox>(w, "comboTimeZone").SelectedItem;
        }

        static string IniText(string zone)
        {
            // Lines end in LF, unlike the CRLF files in RecorderFilesTests; only the time zone
            // differs from one call to the next.
            return "IMPACT_LEVEL L3\nVIDEO_CLIP_TIME 1min\nAUDIO ON\nREAR_CAMERA ON\nVIDEO_QUALITY FINE\nTIME_ZONE " + zone + "\nWI_LAN 2G\n";
        }

        [Fact]
        public void RecorderSetting_ShowsTheCardsIniAndOkWritesTheChangedValues()
        {
            File.WriteAllText(Ini, IniText("AEST"));
            string shown = null;
            var messages = RecorderSetting(card, w =>
            {
                shown = Shown(w);
                // Four radio buttons and the audio box change. The rear camera box and the time
                // zone stay as read, so the written file must keep REAR_CAMERA ON and TIME_ZONE
                // AEST.
                foreach (string b in new[] { "radioButton3min", "radioButtonLevel5", "radioButtonNormal", "radioButton5ghz" })
                {
                    Field<RadioButton>(w, b).Checked = true;
                }
                Field<CheckBox>(w, "checkBoxAudio").Checked = false;
                Field<Button>(w, "buttonOk").PerformClick();
            });
            Assert.Equal("checkBoxAudio checkBoxRearCamera radioButton1min radioButton24ghz radioButtonFine radioButtonLevel3 " + R.STRING_AEST, shown);
            Assert.Equal(new[] { R.STRING_SETTING_WRITE_SUCCESS_MESSAGE }, messages);
            Assert.Equal(new[] { "IMPACT_LEVEL L5", "VIDEO_CLIP_TIME 3min", "AUDIO OFF", "REAR_CAMERA ON", "VIDEO_QUALITY NORMAL", "TIME_ZONE AEST", "WI_LAN 5G" }, File.ReadAllLines(Ini));
        }

        [Fact]
        public void RecorderSetting_CancelMissingFileUnknownZoneAndInitialize()
        {
            // Cancel in the folder window: no settings window
            File.WriteAllText(Ini, IniText("XYZ"));
            // If the settings window opened, act would throw; after Cancel, no window appears and
            // no message is recorded.
            Assert.Empty(RecorderSetting(null, w => { throw new Exception("shown"); }));
            // a folder without the file: read failed, defaults shown
            string empty = Path.Combine(card, "DCIM"), shown = null;
            Assert.Equal(new[] { R.STRING_SETTING_READ_FAILED_MESSAGE }, RecorderSetting(empty, w =>
            {
                shown = Shown(w);
                w.Close();
            }));
            Assert.Equal("checkBoxAudio checkBoxRearCamera radioButton1min radioButton24ghz radioButtonFine radioButtonLevel3 " + R.STRING_UTC, shown);
            Assert.False(File.Exists(Path.Combine(empty, "moto_settings.ini")));
            // an unknown time zone: OK writes the shown default instead of failing
            var messages = RecorderSetting(card, w => Field<Button>(w, "buttonOk").PerformClick());
            Assert.Equal(new[] { R.STRING_SETTING_WRITE_SUCCESS_MESSAGE }, messages);
            Assert.Contains("TIME_ZONE UTC", File.ReadAllLines(Ini));
            // Initialize, confirmed
            messages = RecorderSetting(card, w => Field<Button>(w, "button_reset").PerformClick());
            Assert.Equal(new[] { R.STRING_SETTING_CLEAR_MESSAGE, R.STRING_SETTING_WRITE_SUCCESS_MESSAGE }, messages);
            Assert.Equal(new[] { "DVR_RESET ON" }, File.ReadAllLines(Ini));
        }

        [Fact]
        public void PlayItemPicture_ShowsTheFrontAndRearPictureSideBySide()
        {
            // The card holds one picture pair, a red front and a blue rear 64x36 JPEG, which is
            // what row 0 opens with the PICTURE target.
            app.Call("RefreshPlayList", card);
            var list = app.Get<PlayListWindow>("playlistWindow");
            var pic = app.Get<PictureWindow>("picWindow");
            try
            {
                app.Ui(() => list.PlayItem(0, PlayListWindow.PLAY_TARGET.PICTURE));
                Assert.True(app.Ui(() => pic.Visible));
                var image = app.Ui(() => Field<Bitmap>(pic, "image"));
                // 128x36 is the two 64x36 pictures side by side, so x = 10 falls in the front half
                // and x = 118 in the rear half; the loose colour bounds allow for JPEG loss.
                Assert.Equal(new Size(128, 36), app.Ui(() => image.Size));
                Color front = app.Ui(() => image.GetPixel(10, 18)), rear = app.Ui(() => image.GetPixel(118, 18));
                Assert.True(front.R > 200 && front.B < 60 && rear.B > 200 && rear.R < 60, front + " " + rear);
                Assert.Equal(-999, app.Ui(() => pic.Loc.Lat));
            }
            finally
            {
                // The picture window is hidden again in finally, so the shared window does not
                // stay up for later tests.
                app.Ui(() => pic.Visible = false);
            }
        }

        // Right-click on a row through the list's own handler; once the context menu is up its item is run as a
        // click on it runs it; returns the message box texts.
        List<string> TamperCheck(string handler, int row)
        {
            var list = app.Get<PlayListWindow>("playlistWindow");
            var grid = handler == "DGridFile_CellMouseDown" ? list.FileList : list.EventList;
            // Cell column 0 of the given row, pressed once with the right button at 5,5.
            var args = new DataGridViewCellMouseEventArgs(0, row, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            var texts = new List<string>();
            app.WithDialogs(() =>
            {
                // Queued before the handler runs, so it fires from the message loop after the
                // handler has opened its context menu; if no popup is found, the search is queued
                // again up to tries more times.
                ClickMenuWhenUp(20);
                typeof(PlayListWindow).GetMethod(handler, Any).Invoke(list, new object[] { grid, args });
            }, f =>
            {
                texts.Add(AppFixture.MessageText(f));
                // Each window is recorded and closed; an entry is null when the window was not a
                // message box.
                f.Close();
            });
            return texts;
        }

        void ClickMenuWhenUp(int tries)
        {
            app.Form.BeginInvoke((Action)(() =>
            {
                // Windows are looked up in a static internal table of the System.Windows.Forms
                // assembly, and the first visible control whose type is named PopUpWindow is taken
                // as the menu.
                var windows = (Hashtable)typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd").GetField("windows", Any).GetValue(null);
                var popup = windows.Values.Cast<object>().Select(h => Control.FromHandle(Field<IntPtr>(h, "handle")))
                    .FirstOrDefault(c => c != null && c.GetType().Name == "PopUpWindow" && c.Visible);
                if (popup == null)
                {
                    if (tries > 0) ClickMenuWhenUp(tries - 1);
                    return;
                }
                var menu = Field<Menu>(popup, "menu");
                object tracker = Field<object>(menu, "tracker");
                // The menu's tracker runs the first item as a click would, and on these rows that
                // item produces the message boxes that TamperCheck records.
                tracker.GetType().GetMethod("ExecFocusedItem", Any).Invoke(tracker, new object[] { menu, menu.MenuItems[0] });
            }));
        }

        [Fact]
        public void TamperCheck_ComparesEachClipWithItsHashFile()
        {
            app.Call("RefreshPlayList", card);
            const string ok = "この動画は改ざんされていません。", ng = "この動画は改ざんされた可能性があります。";
            const string none = "ハッシュファイルが見つからなかったため、改ざんチェックができませんでした。";
            // Row 0 must give one box with a line per camera: the front clip matches its hash, but
            // the rear one does not, because the card's rear .HASH was made from a different file.
            // Row 1 has no hash file, and event row 0's hash is in HASH_EVENT.
            Assert.Equal(new[] { "メイン動画:" + ok + Environment.NewLine + "2nd動画:" + ng }, TamperCheck("DGridFile_CellMouseDown", 0));
            Assert.Equal(new[] { none }, TamperCheck("DGridFile_CellMouseDown", 1));
            Assert.Equal(new[] { ok }, TamperCheck("DGridEvent_CellMouseDown", 0));
        }

        [Fact]
        public void DecryptProgress_DecryptsAnAes256EcbFileIntoItsBuffer()
        {
            byte[] plain = File.ReadAllBytes(RecorderCard.Clip());
            string key = "0123456789abcdef0123456789abcdef", file = Path.Combine(card, "enc.mp4");
            using (var aes = new AesManaged { Mode = CipherMode.ECB, Padding = PaddingMode.Zeros, Key = System.Text.Encoding.UTF8.GetBytes(key) })
            {
                File.WriteAllBytes(file, aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
            var buff = new VideoFileBuffer();
            Assert.Equal(DialogResult.OK, Decrypt(file, key, buff));
            // The buffer grows in 8192-byte steps: a 10000-byte clip gives (10000 + 8191) / 8192 *
            // 8192 = 16384, and the bytes after the clip are zeros from padding and rounding.
            Assert.Equal((plain.Length + 8191) / 8192 * 8192, buff.Length);
            Assert.Equal(plain, buff.Buff.Take(plain.Length));
            Assert.True(buff.Buff.Skip(plain.Length).All(b => b == 0) && buff.IsValidDecrypted());
            // A path with no file behind it must end the dialog with a result other than OK.
            Assert.NotEqual(DialogResult.OK, Decrypt(file + ".missing", key, new VideoFileBuffer()));
        }

        // the dialog as Decrypt.DecrypyVideoFiles runs it for one encrypted clip
        DialogResult Decrypt(string path, string key, VideoFileBuffer buff)
        {
            DialogResult result = DialogResult.None;
            app.WithDialogs(() =>
            {
                // The second path is null and gets its own empty buffer, so only entry 0 is
                // decrypted, using key 0.
                using (var dlg = new DecryptProgress(new[] { path, null }))
                {
                    dlg.outbuff[0] = buff;
                    dlg.outbuff[1] = new VideoFileBuffer();
                    dlg.AesKey[0] = key;
                    // The worker starts before ShowDialog and the dialog closes by itself, so the
                    // answer callback does nothing.
                    dlg.StartBGWorker();
                    result = dlg.ShowDialog(app.Form);
                }
            }, f => { });
            return result;
        }
    }
}
