/*
 * Handles the main window's menu commands, playback buttons, seek bar and Windows messages for a
 * video player that shows map, chart and speed data alongside the video. Menu handlers mostly
 * toggle visibility or change stored settings; player mode, language and speed unit are written
 * and followed by RestartApp only when the value actually changes. The seek bar position is turned
 * into an index into chartData and locationData to move the chart line, labels, speed meter and
 * map. Shell drive notifications and session lock messages arrive through WndProc, which rebuilds
 * the removable-drive combo box and refreshes the play list. While picWindow is visible, playback
 * buttons act on pictures or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Runtime.InteropServices;
using Ionic.Zip;
using System.Drawing;
using System.Globalization;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Windows.Forms.DataVisualization.Charting;
using System.Web;
using System.Linq;
using System.Runtime.Serialization.Json;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.ChildForms;
using Microsoft.VisualBasic;
using System.ServiceProcess;

namespace MPlayer_FormVer
{
    public partial class MainForm : Form, IMessageFilter
    {
        /// <summary>
        /// 車両情報表示のとき、再生バーのアイコンを消したり出したり
        /// </summary>
        private void LineInCarinfoIcon()
        {
            // All eight icons are hidden first; only the Off set is shown again at the end, and
            // only while car info is displayed, so this method never shows the On icons.
            picCIBrkOn.Visible = picCIBakOn.Visible = picCIWkLOn.Visible = picCIWkROn.Visible = false;
            picCIBrkOff.Visible = picCIBakOff.Visible = picCIWkLOff.Visible = picCIWkROff.Visible = false;
            Size pSize = panel_MediaPlayer.ClientSize;
            int w = pSize.Width;
            int margin = picCIBrkOn.Width / 2;
            // Every icon takes the size of picCIBrkOn, which the spacing below relies on.
            picCIWkLOn.Size = picCIWkROn.Size = picCIBrkOn.Size = picCIBakOn.Size = picCIBrkOff.Size = picCIBakOff.Size = picCIWkLOff.Size = picCIWkROff.Size = picCIBrkOn.Size;
            Point p = new Point(w / 2, picCIBrkOn.Height / 2);
            picCIWkLOn.Location = picCIWkROn.Location = picCIBrkOff.Location = picCIBakOff.Location = picCIWkLOff.Location = picCIWkROff.Location = picCIBakOn.Location = picCIBrkOn.Location = p;
            // Icons sit in a row around the panel centre: with width 800 and 32-pixel icons,
            // margin is 16, so Bak starts at 360, Brk at 312, WkL at 408 and WkR at 456.
            picCIBakOn.Left = p.X - margin / 2 - picCIBakOn.Width;
            picCIBrkOn.Left = picCIBakOn.Left - margin - picCIBrkOn.Width;
            picCIWkLOn.Left = p.X + margin / 2;
            picCIWkROn.Left = picCIWkLOn.Left + picCIWkLOn.Width + margin;
            // Each Off icon shares the position of its On icon so the two can be swapped in place.
            picCIBrkOff.Location = picCIBrkOn.Location;
            picCIBakOff.Location = picCIBakOn.Location;
            picCIWkLOff.Location = picCIWkLOn.Location;
            picCIWkROff.Location = picCIWkROn.Location;
            if (isCarInfoDisplaying)
            {
                picCIBrkOff.Visible = picCIBakOff.Visible = picCIWkLOff.Visible = picCIWkROff.Visible = true;
            }
        }

        // static methods ==================================================
        public static void ExceptionConduct(string funcname, Exception e)
        {
            ExceptionConduct(funcname, "", e);
        }
        public static void ExceptionConduct(string funcname, string param, Exception e)
        {
            // The first format fills in the name and parameter, and the added " {0}" lets the log
            // writer append the exception; braces inside funcname or param make that second format
            // fail and use its fallback text.
            stdLog.Write(string.Format("Unhandled例外発生:{0} {1}", funcname, param) + " {0}", e);
            try
            {
                string message = funcname + "\n\n" + param + "\n\n";
                using EventLog myLog = new EventLog("Application");
                myLog.Source = "Application Error";
                if (e != null)
                {
                    message = message + e.ToString() + "\n\n";
                }
                myLog.WriteEntry(message, EventLogEntryType.Error, 1000);
            }
            catch (Exception ex)
            {
                // If writing the event log fails, for example for lack of rights, the user gets a
                // message box with both the original context and that failure.
                MessageBox.Show(string.Format("EventLog例外発生:{0} {1} {2} e:{3}", new object[]
				{
					Application.ExecutablePath,
					funcname,
					param,
					ex
				}));
            }
        }

        private void ComboBox_Drives_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Entries look like "E: LABEL"; the first two characters give the drive, so "E: NO
            // NAME" refreshes the play list from "E:\".
            if ((this.comboBox_Drives.Items.Count == 0) || (this.comboBox_Drives.SelectedIndex < 0) || (this.comboBox_Drives.Text.Length < 2)) return;
            this.RefreshPlayList(this.comboBox_Drives.Text.Substring(0, 2) + "\\");
        }
        private void SelectDirMenuItem_Click(object sender, System.EventArgs e)
        {
            ShowFolderDialog();
        }

        private void BackupMenuItem_Click(object sender, EventArgs e)
        {
            ShowBackupWindow();
        }
        private void ExportKmzMenuItem_Click(object sender, EventArgs e)
        {
            // convert to kmz file
            ExportToKmz();
        }

        private void ExitAppMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void VersionMenuItem_Click(object sender, EventArgs e)
        {
            using (var d = new VersionDialog(this))
            {
                d.ShowDialog();
            }
        }

        private void AdasTrackbarIconMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Check marks are re-read from the seek bar each time the menu opens, so they always
            // mirror the current state.
            adasOnMenuItem.Checked = trackBarPlayPosition.AdasDisplay;
            adasOffMenuItem.Checked = !trackBarPlayPosition.AdasDisplay;
        }

        private void AdasDispOnMenuItem_Click(object sender, EventArgs e)
        {
            trackBarPlayPosition.AdasDisplay = true;
        }

        private void AdasDispOffMenuItem_Click(object sender, EventArgs e)
        {
            trackBarPlayPosition.AdasDisplay = false;
        }

        private void SpeedMeterMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.meterOnMenuItem.Checked = this.panelSpeedMeter.Visible;
            this.meterOffMenuItem.Checked = !this.panelSpeedMeter.Visible;
        }

        private void SpeedMeterDispOnMenuItem_Click(object sender, EventArgs e)
        {
            // The meter, the secondary Y axis of the chart, chart series 3 and the speed label are
            // switched together; the Off handler reverses all four.
            this.panelSpeedMeter.Visible = true;
            this.chartAccel.ChartAreas[0].AxisY2.Enabled = AxisEnabled.True;
            this.chartAccel.Series[3].Enabled = true;
            this.labelSpeedInfo.Visible = true;
        }

        private void SpeedMeterDispOffMenuItem_Click(object sender, EventArgs e)
        {
            this.panelSpeedMeter.Visible = false;
            this.chartAccel.ChartAreas[0].AxisY2.Enabled = AxisEnabled.False;
            this.chartAccel.Series[3].Enabled = false;
            this.labelSpeedInfo.Visible = false;
        }

        private void CarInfoMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.carinfoDispOnMenuItem.Checked = this.isCarInfoDisplaying;
            this.carinfoDispOffMenuItem.Checked = !this.isCarInfoDisplaying;
        }

        private void CarInfoDispOnMenuItem_Click(object sender, EventArgs e)
        {
            // The flag is set before redrawing because LineInCarinfoIcon reads it; the chart is
            // redrawn only when data is loaded.
            this.isCarInfoDisplaying = true;
            this.ClearChart();
            if (this.chartData.Count() > 0)
            {
                this.DrawChart(this.chartData);
            }
            this.LineInCarinfoIcon();
        }

        private void CarInfoDispOffMenuItem_Click(object sender, EventArgs e)
        {
            this.isCarInfoDisplaying = false;
            this.ClearChart();
            if (this.chartData.Count() > 0)
            {
                this.DrawChart(this.chartData);
            }
            this.LineInCarinfoIcon();
        }

        private void VideoPlayerModeMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            dspMenuItem.Checked = settings.PlayerMode == XmlParser.Settings.PLAYERMODE.DSP;
            wmpMenuItem.Checked = settings.PlayerMode == XmlParser.Settings.PLAYERMODE.WMP;
        }

        private void WmpMenuItem_Click(object sender, EventArgs e)
        {
            // Choosing the mode already in use does nothing; otherwise the new mode is saved only
            // after the user confirms, and the app restarts to use it.
            if (settings.PlayerMode == XmlParser.Settings.PLAYERMODE.WMP) return;

            if (MessageBox.Show(this, Properties.Resources.STRING_MESSAGE_CHANGE_PLAYER, Properties.Resources.STRING_COMFIRM, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                settings.PlayerMode = XmlParser.Settings.PLAYERMODE.WMP;
                RestartApp();
            }
        }

        private void DspMenuItem_Click(object sender, EventArgs e)
        {
            if (settings.PlayerMode == XmlParser.Settings.PLAYERMODE.DSP) return;

            if (MessageBox.Show(this, Properties.Resources.STRING_MESSAGE_REVERT_PLAYER, Properties.Resources.STRING_COMFIRM, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                settings.PlayerMode = XmlParser.Settings.PLAYERMODE.DSP;
                RestartApp();
            }
        }

        private void PosALLMenuItem_Click(object sender, EventArgs e)
        {
            // All fixed view positions share ChangeScreenSetting and close the zoom window; only
            // the manual position opens it.
            ChangeScreenSetting(sender);

            // delete window
            DeleteZoomWindow();
        }

        private void PosCTMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender);

            // delete window
            DeleteZoomWindow();
        }

        private void PosTLMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender);

            // delete window
            DeleteZoomWindow();
        }

        private void PosTRMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender);

            // delete window
            DeleteZoomWindow();
        }

        private void PosBLMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender);

            // delete window
            DeleteZoomWindow();
        }

        private void PosBRMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender);

            // delete window
            DeleteZoomWindow();
        }

        private void PosManualMenuItem_Click(object sender, EventArgs e)
        {
            ChangeScreenSetting(sender);

            // show window
            ShowZoomWindow();
        }

        /// <summary>
        /// ズームウィンドウのポップアップ表示
        /// </summary>
        private void ShowZoomWindow()
        {
            // A new zoom window is made only when none exists or the old one was disposed, so
            // repeated calls do not stack windows.
            if ((this.zWindow == null) || (this.zWindow.IsDisposed))
            {
                this.zWindow = new ZoomWindow();
                // The window starts from the current zoom factor and centre rates so it matches
                // the view.
                this.zWindow.SetMulti(this.multiply);
                this.zWindow.SetCenter(this.centerRateX, this.centerRateY);
                this.AddOwnedForm(this.zWindow);
                // ウィンドウの位置指定
                this.zWindow.StartPosition = FormStartPosition.Manual;
                // 親Formの座標にFormの表示位置を指定する
                this.zWindow.Location = PointToScreen(new Point(panel_LeftRegion.Left + panel_LeftRegion.Width, panel_LeftRegion.Top));
                this.zWindow.Show();
            }
        }

        private void DeleteZoomWindow()
        {
            if ((this.zWindow != null) && (this.zWindow.IsDisposed == false))
            {
                // The field is cleared after closing so ShowZoomWindow creates a fresh window next
                // time.
                this.RemoveOwnedForm(zWindow);
                this.zWindow.Close();
                this.zWindow = null;
            }
        }

        private void LanguageMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The order of this list must match the order of languageMenuItem.DropDownItems, since
            // item i is checked by comparing the stored LCID with culture i; at least 15 items
            // must exist.
            List<string> culturenames = new List<string> { "en-US", "de-DE", "fr-FR", "es-ES", "nl-NL", "pt-PT", "it-IT", "ru-RU", "hu-HU", "pl-PL", "cs-CZ", "sv-SE", "fi-FI", "nb-NO", "ja-JP" };
            for (int i = 0; i < culturenames.Count; i++)
            {
                // 使用しているカルチャ名か否か
                ((ToolStripMenuItem)this.languageMenuItem.DropDownItems[i]).Checked = Settings.LCID == (new CultureInfo(culturenames[i], false)).LCID;
            }
        }

        private void EnMenuItem_Click(object sender, EventArgs e)
        {
            // Each language item restarts the app only when SetLanguage returns true.
            if (SetLanguage("en-US"))
            {
                this.RestartApp();
            }
        }

        private void JpMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("ja-JP"))
            {
                this.RestartApp();
            }
        }

        private void DeMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("de-DE"))
            {
                this.RestartApp();
            }

        }

        private void FrMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("fr-FR"))
            {
                this.RestartApp();
            }
        }

        private void EsMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("es-ES"))
            {
                this.RestartApp();
            }
        }

        private void NeMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("nl-NL"))
            {
                this.RestartApp();
            }
        }

        private void PtMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("pt-PT"))
            {
                this.RestartApp();
            }
        }

        private void ItMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("it-IT"))
            {
                this.RestartApp();
            }
        }

        private void RuMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("ru-RU"))
            {
                this.RestartApp();
            }
        }

        private void HuMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("hu-HU"))
            {
                this.RestartApp();
            }
        }

        private void PlMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("pl-PL"))
            {
                this.RestartApp();
            }
        }

        private void CzMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("cs-CZ"))
            {
                this.RestartApp();
            }
        }

        private void SvMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("sv-SE"))
            {
                this.RestartApp();
            }
        }

        private void FiMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("fi-FI"))
            {
                this.RestartApp();
            }
        }

        private void NbMenuItem_Click(object sender, EventArgs e)
        {
            if (SetLanguage("nb-NO"))
            {
                this.RestartApp();
            }
        }

        private void SpeedUnitMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // SpeedUnit false means km/h and true means mph.
            this.kmhMenuItem.Checked = (this.Settings.SpeedUnit == false);
            this.mphMenuItem.Checked = (this.Settings.SpeedUnit == true);
        }

        private void KmhMenuItem_Click(object sender, EventArgs e)
        {
            // The app restarts only when the unit actually changes.
            if (this.Settings.SpeedUnit)
            {
                this.Settings.SpeedUnit = false;
                this.RestartApp();
            }
        }

        private void MphMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Settings.SpeedUnit == false)
            {
                this.Settings.SpeedUnit = true;
                this.RestartApp();
            }
        }

        private void RecorderSettingMenuItem_Click(object sender, EventArgs e)
        {
            // A drive is chosen first, with its window placed at the top-left of panel_LeftRegion;
            // cancelling it skips the settings window, which is opened with the chosen folder.
            using (var f = new SelectFolderWindow(string.Empty, SelectFolderWindow.Usages.DriveSelect))
            {
                f.StartPosition = FormStartPosition.Manual;
                f.Location = this.panel_LeftRegion.PointToScreen(new Point(0, 0));

                if (f.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
                using (var form = new SettingWindow(f.SelectedFolder))
                {
                    form.StartPosition = FormStartPosition.CenterParent;
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Static accessors over static fields; DecryptProgress calls Log with a null check, so Log
        /// may be unset.
        /// </summary>
        public static MainForm Instance
        {
            get { return mainForm; }
            set { mainForm = value; }
        }

        public static LogWriter Log
        {
            get { return log; }
            set { log = value; }
        }

        public static LogWriter StdLog
        {
            get { return stdLog; }
            set { stdLog = value; }
        }

        public bool IsFileUtc
        {
            get { return isFileUtc; }
        }

        public short TimeZone
        {
            get { return timeZone; }
        }

        public bool? DST
        {
            get { return dst; }
        }

        public GUISetting GUI
        {
            get { return gui; }
        }

        public Panel Panel_mediaPlayer
        {
            get
            {
                return this.panel_MediaPlayer;
            }
        }

        public void SetMediaPlayerVolume(int volume)
        {
            // The volume goes to the player and is also stored in settings.
            this.player.Volume = volume;
            settings.Volume = volume;
        }
        public int GetMediaPlayerVolume()
        {
            return (int)this.player.Volume;
        }

        public void SetMediaPlayerMultiply(int multi)
        {
            // The zoom factor is copied to the player, the picture window and the field, then both
            // views recalculate where to draw.
            this.player.Multi = this.picWindow.Multi = this.multiply = multi;
            this.player.SetDrawPosition();
            this.picWindow.SetDrawPosition();
        }
        public void SetMediaPlayerViewPoint(double rateX, double rateY, int interval = 1)
        {
            // Centre rates are shared the same way; both views then recompute their draw
            // positions.
            this.player.CenterRateX = this.picWindow.CenterRateX = this.centerRateX = rateX;
            this.player.CenterRateY = this.picWindow.CenterRateY = this.centerRateY = rateY;
            this.player.SetDrawPosition();
            this.picWindow.SetDrawPosition();
        }

        public PictureWindow PicWindow
        {
            get => this.picWindow;
            set => this.picWindow = value;
        }

        public WebBrowser MapBrowser
        {
            get
            {
                // Null when no map window has been created.
                if (this.mapWindow != null) return this.mapWindow.Browser;
                return null;
            }
        }

        public VideoPlayer Player
        {
            get { return this.player; }
        }
        public DateTime UnixEpoch
        {
            get { return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); }
        }
        public FileVersionInfo Version
        {
            get { return version; }
        }
        public CultureInfo Culture
        {
            get { return System.Globalization.CultureInfo.CurrentCulture; }
        }

        public string AppFilesPath { get; set; }
        public string BaseFolder
        {
            get { return baseFolder; }
        }

        public List<string> CurrentMarkers { get; set; }
        public List<string> CurrentMarker_Disable { get; set; }

        public string FileStartMarkerB64 { get; set; }
        public List<string> EventMarkerB64 { get; set; }

        public XmlParser.Settings Settings
        {
            get { return settings; }
        }
        public string LoadWaitingSaveMsg { get; set; }

        public float FontMulti { get; set; }

        /// <summary>
        /// On .NET Framework this lets the catch below also receive corrupted-state exceptions such
        /// as access violations.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        private void TrackBar_ValueChanged(object sender, EventArgs e)
        {
            // While a picture is shown, seek bar changes do not update the time, map or chart.
            if (this.picWindow.Visible == true) return;

            int currentPos = this.trackBarPlayPosition.Value;
            double mediaLength = this.GetMediaLength();
            this.SetTimeDisplay(currentPos, mediaLength);

            int index = -1;
            try
            {
                // 地図表示
                if ((this.mapWindow != null) && (this.mapWindow.IsDisposed == false))
                {
                    // The map and the chart each compute their own index because locationData and
                    // chartData can hold different numbers of entries.
                    index = this.GetCurrentDataIndex(currentPos, mediaLength, this.locationData.Count());
                    if (index >= 0)
                    {
                        Maps.SetMapCenter(this.locationData[index], this.mapWindow.Browser);
                    }
                }

                index = this.GetCurrentDataIndex(currentPos, mediaLength, this.chartData.Count());

                // chart表示
                this.MoveLineOnChartPosition(index);
                if (index >= 0)
                {
                    this.SetLabelInfo(this.chartData[index]);
                    if (this.panelSpeedMeter.Visible)
                    {
                        this.DrawSpeedMeter(this.chartData[index].Speed);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionConduct("TrackBar_ValueChanged()", ex);
            }
        }

        private int GetCurrentDataIndex(double currentPos_, double mediaLength_, int dataEntryCount_)
        {
            int index = -1;

            if (dataEntryCount_ > 0)
            {
                try
                {
                    // The position is divided by the time per entry; if GetCEDInterval gave 500,
                    // position 1750 would give index 3.
                    index = (int)(currentPos_ / this.GetCEDInterval(mediaLength_, dataEntryCount_));
                }
                catch (Exception)
                {
                    // Any failure while computing the interval means no entry is shown.
                    index = -1;
                }

                // Positions past the last entry also give -1 instead of an out-of-range index.
                if (index >= dataEntryCount_)
                    index = -1;
            }

            return index;
        }

        private void TrackBar_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) return;

            // Cleared while the mouse button is held and set again on release.
            this.trackBarIsAuto = false;
            // The thumb is taken to be inset 12 pixels at each end: a 524-pixel bar with Maximum
            // 100000 gives 200 per pixel, so a click at x 262 gives 250 * 200 = 50000.
            int margin = 12;
            int slidableX = e.X - margin;
            int slidableW = this.trackBarPlayPosition.Width - (margin * 2);
            double valuePerPixel = (double)this.trackBarPlayPosition.Maximum / slidableW;
            int newValue = (int)((slidableX) * valuePerPixel);
            // Clicks in the end margins would go past the range, so the value is clamped to
            // Minimum and Maximum.
            newValue = Math.Min(newValue, this.trackBarPlayPosition.Maximum);
            newValue = Math.Max(newValue, this.trackBarPlayPosition.Minimum);
            this.trackBarPlayPosition.Value = newValue;
        }

        private void TrackBar_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right) return;

            this.trackBarIsAuto = true;
            // Seek bar values are milliseconds and PlayPosition is seconds: 50000 seeks to 50.0.
            this.player.PlayPosition = this.trackBarPlayPosition.Value / 1000.0;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_WTSSESSION_CHANGE)
            {
                int sessionEvent = m.WParam.ToInt32();
                if (sessionEvent == WTS_SESSION_LOCK)
                {
                    //ロックされたときの処理
                    StdLog.Write("ロックの通知");
                    // On session lock a playing video is paused and stopped, then the thread waits
                    // 500 ms.
                    if (this.player.PlayState == VideoPlayer.PLAYSTATE.PLAYING)
                    {
                        player.Pause();
                        player.Stop();
                        StdLog.Write("PLAYING");
                        Thread.Sleep(500);
                    }
                    StdLog.Write("ロックへ移行");
                }
                else if (sessionEvent == WTS_SESSION_UNLOCK)
                {
                    // On unlock the window state saved in windowState is restored.
                    this.WindowState = windowState;
                    StdLog.Write("ロックから復帰");
                }

                // Session messages still go to the base handler; shell notifications below do not.
                base.WndProc(ref m);
            }
            else if (m.Msg == (int)WM.WM_SHNOTIFY)
            {
                SHCNE notifyEvent = (SHCNE)(int)m.LParam;
                switch (notifyEvent)
                {
                    case SHCNE.SHCNE_MEDIAINSERTED:
                    case SHCNE.SHCNE_MEDIAREMOVED:
                        // After media is inserted or removed, the play list is cleared if the base
                        // folder is gone or can no longer be listed.
                        if (!System.IO.Directory.Exists(this.baseFolder))
                        {
                            this.comboBox_Drives.SelectedIndex = -1;
                            this.RefreshPlayList(string.Empty);
                        }
                        else
                        {
                            try
                            {
                                DirectoryInfo di = new DirectoryInfo(this.baseFolder);
                                di.GetDirectories();
                            }
                            catch
                            {
                                this.RefreshPlayList(string.Empty);
                            }
                        }

                        // WParam points to the notification structure; the first item's ID list is
                        // turned into a path whose first two characters name the drive.
                        SHNOTIFYSTRUCT shNotify = (SHNOTIFYSTRUCT)Marshal.PtrToStructure(m.WParam, typeof(SHNOTIFYSTRUCT));
                        StringBuilder itemPath = new StringBuilder("");
                        SHGetPathFromIDList((IntPtr)shNotify.DwItem1, itemPath);

                        DriveInfo drvInfo = new System.IO.DriveInfo(itemPath.ToString());
                        int driveIndex = this.ReturnComboboxIndex(this.comboBox_Drives, itemPath.ToString().Substring(0, 2));
                        if (driveIndex != -1)
                        {
                            try
                            {
                                // The combo entry is relabelled "E: NO NAME" for an empty label,
                                // or with the volume label; if reading the label throws, only the
                                // drive letter is shown.
                                if (string.IsNullOrEmpty(drvInfo.VolumeLabel)) this.comboBox_Drives.Items[driveIndex] = itemPath.ToString().Substring(0, 2) + " NO NAME";
                                else this.comboBox_Drives.Items[driveIndex] = itemPath.ToString().Substring(0, 2) + " " + drvInfo.VolumeLabel;
                            }
                            catch
                            {
                                this.comboBox_Drives.Items[driveIndex] = itemPath.ToString().Substring(0, 2);
                            }
                        }
                        break;
                    case SHCNE.SHCNE_DRIVEREMOVED:
                    case SHCNE.SHCNE_DRIVEADD:
                        if (!System.IO.Directory.Exists(this.baseFolder))
                        {
                            this.comboBox_Drives.SelectedIndex = -1;
                            this.RefreshPlayList(string.Empty);
                        }
                        // On drive add or remove the whole removable-drive list is rebuilt.
                        GetRemovalDrives();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                try
                {
                    // Exceptions from any other message are logged instead of propagating.
                    base.WndProc(ref m);
                }
                catch (Exception ex)
                {
                    ExceptionConduct("WndProc", ex);
                }
            }
        }

        private uint RegisterChangeNotify()
        {
            // 通知待ち設定ITEMIDLISTの取得
            SHChangeNotifyEntry shCNE = new SHChangeNotifyEntry();
            shCNE.PIdl = System.IntPtr.Zero;
            shCNE.Recursively = true;

            // Registers this window for media insert/remove and drive add/remove events, delivered
            // as WM_SHNOTIFY; the Win32 call returns a registration id, 0 on failure.
            return SHChangeNotifyRegister(this.Handle, SHCNF.SHCNF_TYPE, SHCNE.SHCNE_MEDIAREMOVED | SHCNE.SHCNE_MEDIAINSERTED | SHCNE.SHCNE_DRIVEREMOVED | SHCNE.SHCNE_DRIVEADD, (uint)WM.WM_SHNOTIFY, 1, ref shCNE);
        }

        private int ReturnComboboxIndex(ComboBox cmb, string searchParam)
        {
            for (int i = 0; i < cmb.Items.Count; i++)
            {
                // Substring match, first hit wins: "E:" finds "E: NO NAME".
                if (cmb.Items[i].ToString().IndexOf(searchParam) >= 0)
                {
                    return i;
                }
            }
            return -1;
        }

        private void GetRemovalDrives()
        {
            // The handler is detached while the list is rebuilt so that clearing and reselecting
            // do not refresh the play list.
            this.comboBox_Drives.SelectedIndexChanged -= new EventHandler(this.ComboBox_Drives_SelectedIndexChanged);
            // The previous selection is kept as a two-character drive such as "E:", or null when
            // nothing usable was selected.
            string prevDrive = (this.comboBox_Drives.Items == null || this.comboBox_Drives.Items.Count == 0 || this.comboBox_Drives.Text.Length < 2) ? null : this.comboBox_Drives.Text.Substring(0, 2);

            this.comboBox_Drives.Items.Clear();
            foreach (DriveInfo drv in DriveInfo.GetDrives())
            {
                // Driveの取得はAdministratorsである必要がないらしい
                if (drv.DriveType == DriveType.Removable)
                {
                    string name = drv.Name.Substring(0, 2);
                    string label;
                    try
                    {
                        // An empty label shows as "NO NAME"; a label that throws, for example on a
                        // drive that is not ready, leaves just the drive letter.
                        if (string.IsNullOrEmpty(drv.VolumeLabel)) label = "NO NAME";
                        else label = drv.VolumeLabel;
                    }
                    catch
                    {
                        label = string.Empty;
                    }
                    this.comboBox_Drives.Items.Add(label == string.Empty ? name : name + " " + label);
                }
            }

            if (this.comboBox_Drives.Items.Count > 0)
            {
                this.comboBox_Drives.Enabled = true;
                if (prevDrive != null)
                {
                    // The previous drive is reselected if it is still present, otherwise the first
                    // entry; with no previous drive nothing is selected.
                    this.comboBox_Drives.SelectedIndex = this.ReturnComboboxIndex(this.comboBox_Drives, prevDrive) == -1 ? 0 : this.ReturnComboboxIndex(this.comboBox_Drives, prevDrive);
                }
            }
            else
            {
                this.comboBox_Drives.Enabled = false;
            }
            this.comboBox_Drives.SelectedIndexChanged += new EventHandler(ComboBox_Drives_SelectedIndexChanged);
        }

        // 停止ボタン
        private void Button_Stop_Click(object sender, EventArgs e)
        {
            // In picture mode Stop hides the picture instead of stopping the video.
            if (this.picWindow.Visible == true)
            {
                this.picWindow.Visible = false;
            }
            else
            {
                player.Stop();
            }
        }

        private void Button_Prev_Click(object sender, EventArgs e)
        {
            if (this.picWindow.Visible == true)
            {
                // In picture mode Prev and Next step the picture index of the play list by one.
                var idx = this.playlistWindow.GetCurrentIndex(PlayListWindow.PLAY_TARGET.PICTURE);
                this.playlistWindow.PlayItem(idx - 1, PlayListWindow.PLAY_TARGET.PICTURE);
            }
            else
            {
                PlayPrev();
            }
        }

        private void Button_Next_Click(object sender, EventArgs e)
        {
            if (this.picWindow.Visible == true)
            {
                var idx = this.playlistWindow.GetCurrentIndex(PlayListWindow.PLAY_TARGET.PICTURE);
                this.playlistWindow.PlayItem(idx + 1, PlayListWindow.PLAY_TARGET.PICTURE);
            }
            else
            {
                PlayNext();
            }
        }

        private void Button_Play_Click(object sender, EventArgs e)
        {
            if (this.picWindow.Visible == true) return;
            this.TogglePlayPause(this.player.PlayState);

        }
        private void TogglePlayPause(VideoPlayer.PLAYSTATE playState_)
        {
            // Stopped, paused and unloaded players start playing; a playing player pauses, except
            // in STANDBY mode, where Bwd is called.
            switch (this.player.PlayState)
            {
                case VideoPlayer.PLAYSTATE.UNLOAD:
                case VideoPlayer.PLAYSTATE.STOPPED:
                case VideoPlayer.PLAYSTATE.PAUSED:
                    player.Play();
                    break;

                // 一時停止
                case VideoPlayer.PLAYSTATE.PLAYING:
                    if (this.player.PlayerMode == VideoPlayer.PLAYER_MODE.STANDBY)
                    {
                        // Standby基本ココに入らないパターン
                        player.Bwd();
                    }
                    else
                    {
                        player.Pause();
                    }
                    break;
            }
        }

        private void Button_Capt_Click(object sender, EventArgs e)
        {
            CaptureImage();
        }

        private void Button_Vol_Click(object sender, EventArgs e)
        {
            ShowHideVolumeControl();
        }

        private void ShowHideVolumeControl()
        {
            // Toggles the volume popup: it is created when absent or disposed, and closed
            // otherwise.
            if ((this.vCtrl == null) || this.vCtrl.IsDisposed)
            {
                Size volumeSize = new Size(40, 120);

                this.vCtrl = new VolumeCtrl();
                this.vCtrl.StartPosition = FormStartPosition.Manual;
                this.AddOwnedForm(this.vCtrl);
                Point p = this.button_Vol.PointToScreen(new Point(0, 0));
                // The 40x120 popup is centred over the button and sits directly above it: a
                // 30-pixel button at (600, 700) puts it at (595, 580).
                this.vCtrl.SetDesktopLocation(p.X + (this.button_Vol.Width - volumeSize.Width) / 2, p.Y - volumeSize.Height);
                this.vCtrl.Show();
                this.vCtrl.Size = volumeSize;
            }
            else
            {
                this.RemoveOwnedForm(this.vCtrl);
                this.vCtrl.Close();
            }
        }

        private void ButtonSpeed_Click(object sender, EventArgs e)
        {
            // Speed doubles on each click and wraps from 16 or more back to 0.5, cycling 0.5, 1,
            // 2, 4, 8, 16.
            this.playbackSpeed = this.player.Rate = this.playbackSpeed >= 16.0 ? 0.5 : this.playbackSpeed * 2;
        }

        private void ButtonSpeed_MouseDown(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < this.btSpeed_Press.Length; i++)
            {
                // Picks image i as the first slot where speed < 0.5 * 2^(i+1): 0.5 gives 0, 1
                // gives 1 and 16 gives 5, so the arrays need six images to cover every speed.
                if (this.playbackSpeed < 0.5 * Math.Pow(2, i + 1))
                {
                    this.buttonSpeed.PressedBackGroundImage = this.buttonSpeed.BackgroundImage = this.btSpeed_Press[i];
                    break;
                }
            }
        }

        private void ButtonSpeed_MouseUp(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < this.btSpeed.Length; i++)
            {
                if (this.playbackSpeed < 0.5 * Math.Pow(2, i + 1))
                {
                    this.buttonSpeed.NormalBackGroundImage = this.buttonSpeed.BackgroundImage = this.btSpeed[i];
                    break;
                }
            }
        }

        private void ButtonBwd_Click(object sender, EventArgs e)
        {
            // Step back and forward are ignored while a picture is shown.
            if (this.picWindow.Visible == true) return;
            this.player.Bwd();
        }

        private void ButtonFwd_Click(object sender, EventArgs e)
        {
            if (this.picWindow.Visible == true) return;
            this.player.Fwd();
        }

        private void ButtonScale_Click(object sender, EventArgs e)
        {
            ChangeScopeMaxValue();
        }

        private void ButtonShowMap_Click(object sender, EventArgs e)
        {
            ShowMapPanel();
        }
    }
}
