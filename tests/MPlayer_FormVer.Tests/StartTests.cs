using System.Windows.Forms;
using Xunit;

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

        [Fact]
        public void MainWindowComesUpWithEmptyListsAndChart()
        {
            Assert.True(app.Ui(() => app.Form.Visible));
            var chart = app.Get<System.Windows.Forms.DataVisualization.Charting.Chart>("chartAccel");
            Assert.Equal(11, app.Ui(() => chart.Series.Count));
            var list = app.Get<ChildForms.PlayListWindow>("playlistWindow");
            Assert.Equal(0, app.Ui(() => list.FileList.RowCount + list.EventList.RowCount));
            Assert.Equal(Properties.Resources.STRING_MEDIA_UNLOAD, app.Ui(() => app.Get<Label>("label_PlayState").Text));
        }
    }
}
