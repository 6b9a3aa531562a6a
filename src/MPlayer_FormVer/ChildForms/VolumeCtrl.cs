/*
 * Shows a borderless popup holding a vertical 0–100 volume slider. It starts at
 * `MainForm.Instance`'s current volume and pushes every change straight back. `MainForm.Instance`
 * must exist before construction. StartPosition is Manual, so the caller sets Location.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// 音量調整のポップアップ
    /// </summary>
    public class VolumeCtrl : Form
    {
        private TrackBar trackBarVolume;

        public VolumeCtrl()
        {
            trackBarVolume = new TrackBar();
            trackBarVolume.Orientation = Orientation.Vertical;
            trackBarVolume.Minimum = 0;
            trackBarVolume.Maximum = 100;
            trackBarVolume.TickStyle = TickStyle.None;
            trackBarVolume.SmallChange = 5;
            trackBarVolume.LargeChange = 10;
            trackBarVolume.Dock = DockStyle.Fill;
            trackBarVolume.BackColor = Color.FromArgb(48, 48, 48);
            // `TrackBar.Value` throws outside Minimum..Maximum, so the player volume is clamped
            // first; 120 becomes 100 and -5 becomes 0. The handler is attached afterwards, so this
            // initial value is not echoed back to the player.
            trackBarVolume.Value = Math.Min(Math.Max(MainForm.Instance.GetMediaPlayerVolume(), 0), 100);
            trackBarVolume.ValueChanged += TrackBarVolume_ValueChanged;

            Controls.Add(trackBarVolume);

            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(48, 48, 48);
            Size = new Size(40, 120);
        }

        private void TrackBarVolume_ValueChanged(object sender, EventArgs e)
        {
            MainForm.Instance.SetMediaPlayerVolume(trackBarVolume.Value);
        }
    }
}
