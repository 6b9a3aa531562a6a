/*
 * Checks the main window's start state and its display settings on the shared AppFixture window:
 * the menus, the chart, the empty lists, the language choice, a settings file round trip, the
 * speed meter toggle and the version window. Tests that change shared settings or menus restore
 * them in finally, so later tests in the collection start from the same state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;
using R = MPlayer_FormVer.Properties.Resources;

namespace MPlayer_FormVer.Tests
{
    [Collection("App")]
    public class StartTests
    {
        readonly AppFixture app;

        public StartTests(AppFixture app)
        {
            this.app = app;
        }

        string[] MenuTexts(ToolStripItemCollection items)
        {
            // Only available items that have submenus are counted, so hidden items and plain
            // commands are left out.
            return app.Ui(() => items.OfType<ToolStripMenuItem>().Where(i => i.Available && i.HasDropDownItems).Select(i => i.Text).ToArray());
        }

        [Fact]
        public void MainWindowComesUpWithEmptyListsAndChart()
        {
            Assert.True(app.Ui(() => app.Form.Visible));
            var chart = app.Get<Chart>("chartAccel");
            Assert.Equal(11, app.Ui(() => chart.Series.Count));
            var list = app.Get<ChildForms.PlayListWindow>("playlistWindow");
            Assert.Equal(0, app.Ui(() => list.FileList.RowCount + list.EventList.RowCount));
            Assert.Equal(R.STRING_MEDIA_UNLOAD, app.Ui(() => app.Get<Label>("label_PlayState").Text));
            // Language and Speed unit are moved from the top bar into Display
            Assert.Equal(new[] { R.STRING_MENU_FILE, R.STRING_MENU_SETTING, R.STRING_MENU_DISPLAY, R.STRING_MENU_METER, R.STRING_MENU_HELP },
                MenuTexts(app.Get<MenuStrip>("menuStrip").Items));
            Assert.Equal(new[] { R.STRING_MENU_LANGUAGE, R.STRING_SP_UNIT },
                MenuTexts(app.Get<ToolStripMenuItem>("displayMenuItem").DropDownItems));
        }

        [Fact]
        public void LanguageChoiceIsStoredAndTicked()
        {
            var settings = app.Form.Settings;
            int lcid = app.Ui(() => settings.LCID);
            try
            {
                // Starting from English makes the first switch to French a real change, so
                // SetLanguage returns true. 1036 is the LCID of fr-FR, and the repeated call
                // returns false because nothing changes.
                app.Ui(() => settings.LCID = new CultureInfo("en-US").LCID);
                Assert.True((bool)app.Call("SetLanguage", "fr-FR"));
                Assert.Equal(1036, app.Ui(() => settings.LCID));
                Assert.False((bool)app.Call("SetLanguage", "fr-FR"));
                // the menu ticks the stored language only (日本語 moved to the end by the constructor)
                app.Call("LanguageMenuItem_DropDownOpening", null, EventArgs.Empty);
                var language = app.Get<ToolStripMenuItem>("languageMenuItem");
                // After the dropdown opening handler has run, frMenuItem must be the only ticked
                // item.
                Assert.Equal(new[] { app.Get<ToolStripMenuItem>("frMenuItem") },
                    app.Ui(() => language.DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Checked).ToArray()));
                Assert.True((bool)app.Call("SetLanguage", "ja-JP"));
                app.Call("LanguageMenuItem_DropDownOpening", null, EventArgs.Empty);
                Assert.True(app.Ui(() => app.Get<ToolStripMenuItem>("jpMenuItem").Checked));
            }
            finally
            {
                app.Ui(() => settings.LCID = lcid);
            }
        }

        [Fact]
        public void SpeedUnitAndLanguageSurviveSettingsFile()
        {
            var settings = app.Form.Settings;
            bool unit = app.Ui(() => settings.SpeedUnit);
            int lcid = app.Ui(() => settings.LCID);
            try
            {
                app.Ui(() =>
                {
                    settings.SpeedUnit = !unit;
                    settings.LCID = new CultureInfo("es-ES").LCID;
                    // The changed settings are written through XmlParser and read into a new
                    // Settings object. 3082 is the LCID of es-ES, and Volume must come back
                    // unchanged.
                    new XmlParser().WriteXml(settings);
                });
                var read = app.Ui(() =>
                {
                    var s = new XmlParser.Settings();
                    new XmlParser().ReadXml(ref s);
                    return s;
                });
                Assert.Equal(!unit, read.SpeedUnit);
                Assert.Equal(3082, read.LCID);
                Assert.Equal(app.Ui(() => settings.Volume), read.Volume);
            }
            finally
            {
                app.Ui(() =>
                {
                    settings.SpeedUnit = unit;
                    settings.LCID = lcid;
                    // The original values go back into the file as well as into the settings in
                    // memory.
                    new XmlParser().WriteXml(settings);
                });
            }
        }

        [Fact]
        public void SpeedMeterMenuHidesAndShowsMeterAndSpeedLine()
        {
            var chart = app.Get<Chart>("chartAccel");
            // The four flags are the meter panel, the speed label, chart series 3 and the
            // secondary Y axis, and all four must follow the menu together.
            Func<bool[]> shown = () => new[] { app.Get<Panel>("panelSpeedMeter").Visible, app.Get<Label>("labelSpeedInfo").Visible,
                chart.Series[3].Enabled, chart.ChartAreas[0].AxisY2.Enabled == AxisEnabled.True };
            try
            {
                app.Ui(() => app.Get<ToolStripMenuItem>("meterOffMenuItem").PerformClick());
                Assert.Equal(new[] { false, false, false, false }, app.Ui(shown));
                // The dropdown opening handler sets the ticks from the current state, so Off is
                // ticked and On is not.
                app.Call("SpeedMeterMenuItem_DropDownOpening", null, EventArgs.Empty);
                Assert.True(app.Ui(() => app.Get<ToolStripMenuItem>("meterOffMenuItem").Checked && !app.Get<ToolStripMenuItem>("meterOnMenuItem").Checked));
            }
            finally
            {
                app.Ui(() => app.Get<ToolStripMenuItem>("meterOnMenuItem").PerformClick());
            }
            // This runs after finally, so it shows that clicking meterOnMenuItem brings back all
            // four.
            Assert.Equal(new[] { true, true, true, true }, app.Ui(shown));
        }

        [Fact]
        public void VersionShowsProductAndVersion()
        {
            string[] texts = null;
            app.WithDialogs(() => app.Get<ToolStripMenuItem>("versionMenuItem").PerformClick(), f =>
            {
                // Collects the text of every label in the version window, then presses its accept
                // button to close it.
                texts = f.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                ((Button)f.AcceptButton).PerformClick();
            });
            Assert.Contains(app.Ui(() => app.Form.ProductName), texts);
            Assert.Contains(R.STRING_VERSION + " " + app.Ui(() => app.Form.Version.FileVersion), texts);
        }
    }
}
