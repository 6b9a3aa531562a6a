/*
 * Shows a topmost, screen-centred wait dialog with a fixed "please wait" line and a second line of
 * status text. `SetLabelText` can replace that text while loading runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// ロード中の待機画面
    /// </summary>
    public class WaitingDlg : Form
    {
        private Label labelWait;
        private Label labelText;

        public WaitingDlg()
        {
            labelWait = new Label();
            labelWait.AutoSize = false;
            labelWait.Location = new Point(10, 15);
            labelWait.Size = new Size(320, 25);
            labelWait.TextAlign = ContentAlignment.MiddleCenter;
            labelWait.Text = Resources.STRING_PLEASE_WAIT;

            labelText = new Label();
            labelText.AutoSize = false;
            labelText.Location = new Point(10, 45);
            labelText.Size = new Size(320, 40);
            labelText.TextAlign = ContentAlignment.MiddleCenter;
            labelText.Text = Resources.STRING_LOADING_FILE;

            Controls.Add(labelWait);
            Controls.Add(labelText);

            Text = string.Empty;
            ClientSize = new Size(340, 100);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // Without a control box the user cannot close the dialog, so the code that shows it
            // must also close it.
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.FromArgb(66, 66, 66);
            ForeColor = Color.White;
        }

        /// <summary>
        /// 表示メッセージの設定
        /// </summary>
        public void SetLabelText(string text)
        {
            labelText.Text = text;
            // `Refresh` repaints the label immediately, so the new text appears even while the UI
            // thread is busy and not processing paint messages.
            labelText.Refresh();
        }
    }
}
