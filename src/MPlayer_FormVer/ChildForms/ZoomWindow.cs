/*
 * Runs a tool window that picks a magnification of 1–4 and a centre point, given as fractions of
 * the video width and height. The preview box stands for the whole frame. Its orange rectangle
 * shows the region that the chosen zoom and centre would display, and left click or drag moves the
 * centre. `centerX`/`centerY` are shared by the handlers and are clamped whenever they come from
 * the UI. Nothing reaches the player until Set, while Reset also restores the player's view at
 * once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// 表示位置（手動）の拡大率・中心点の指定
    /// </summary>
    public class ZoomWindow : Form
    {
        /// <summary>
        /// These bounds limit both the spin box and `SetMulti`.
        /// </summary>
        private const int MULTI_MIN = 1;
        private const int MULTI_MAX = 4;

        private Label labelMagnification;
        private NumericUpDown numericMulti;
        private PictureBox picturePreview;
        private Button buttonSet;
        private Button buttonReset;

        /// <summary>
        /// The centre is stored as a fraction of width and height, where 0.5 is the middle of the
        /// frame.
        /// </summary>
        private double centerX = 0.5;
        private double centerY = 0.5;

        public ZoomWindow()
        {
            labelMagnification = new Label();
            labelMagnification.AutoSize = false;
            labelMagnification.Location = new Point(10, 12);
            labelMagnification.Size = new Size(100, 22);
            labelMagnification.TextAlign = ContentAlignment.MiddleLeft;
            labelMagnification.Text = Resources.STRING_MAGNIFICATION;

            numericMulti = new NumericUpDown();
            numericMulti.Location = new Point(115, 12);
            numericMulti.Size = new Size(55, 22);
            numericMulti.Minimum = MULTI_MIN;
            numericMulti.Maximum = MULTI_MAX;
            numericMulti.Value = MULTI_MIN;
            numericMulti.ValueChanged += NumericMulti_ValueChanged;

            // 映像全体を表す枠。クリック・ドラッグで中心点を指定する
            picturePreview = new PictureBox();
            picturePreview.Location = new Point(10, 45);
            picturePreview.Size = new Size(160, 90);
            picturePreview.BackColor = Color.Black;
            picturePreview.BorderStyle = BorderStyle.FixedSingle;
            picturePreview.Paint += PicturePreview_Paint;
            // MouseDown goes to the move handler as well, so a single click sets the centre and
            // not only a drag.
            picturePreview.MouseDown += PicturePreview_MouseMove;
            picturePreview.MouseMove += PicturePreview_MouseMove;

            buttonSet = new Button();
            buttonSet.Location = new Point(10, 145);
            buttonSet.Size = new Size(75, 28);
            buttonSet.Text = Resources.STRING_SET;
            buttonSet.FlatStyle = FlatStyle.Flat;
            buttonSet.BackColor = Color.FromArgb(48, 48, 48);
            buttonSet.Click += ButtonSet_Click;

            buttonReset = new Button();
            buttonReset.Location = new Point(95, 145);
            buttonReset.Size = new Size(75, 28);
            buttonReset.Text = Resources.STRING_RESET;
            buttonReset.FlatStyle = FlatStyle.Flat;
            buttonReset.BackColor = Color.FromArgb(48, 48, 48);
            buttonReset.Click += ButtonReset_Click;

            Controls.Add(labelMagnification);
            Controls.Add(numericMulti);
            Controls.Add(picturePreview);
            Controls.Add(buttonSet);
            Controls.Add(buttonReset);

            Text = Resources.STRING_MAGNIFICATION;
            ClientSize = new Size(180, 183);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            BackColor = Color.FromArgb(66, 66, 66);
            ForeColor = Color.White;
        }

        /// <summary>
        /// 拡大率の設定
        /// </summary>
        public void SetMulti(int multi)
        {
            // `NumericUpDown.Value` throws outside its range, so the input is clamped first; 6
            // becomes 4 and 0 becomes 1. The value change then re-clamps the centre through
            // `NumericMulti_ValueChanged`.
            numericMulti.Value = Math.Min(Math.Max(multi, MULTI_MIN), MULTI_MAX);
        }

        /// <summary>
        /// 中心点の設定(映像の幅・高さに対する割合)
        /// </summary>
        public void SetCenter(double rateX, double rateY)
        {
            // Values from callers are stored as given, without clamping. Invalidate makes the
            // preview redraw its rectangle.
            centerX = rateX;
            centerY = rateY;
            picturePreview.Invalidate();
        }

        private int Multi
        {
            get { return (int)numericMulti.Value; }
        }

        // 拡大範囲が映像からはみ出さないように中心点を収める
        private double ClampCenter(double rate)
        {
            // `half` is half the visible span at the current zoom. At 1x it is 0.5, so the centre
            // is always 0.5. At 2x the centre is kept within 0.25–0.75, and at 4x within
            // 0.125–0.875.
            double half = 0.5 / Multi;
            return Math.Min(Math.Max(rate, half), 1.0 - half);
        }

        private void NumericMulti_ValueChanged(object sender, EventArgs e)
        {
            // A centre valid at a higher zoom can push the region off the frame at a lower zoom.
            // For example, 0.9 at 4x becomes 0.75 at 2x.
            SetCenter(ClampCenter(centerX), ClampCenter(centerY));
        }

        private void PicturePreview_MouseMove(object sender, MouseEventArgs e)
        {
            // Only the left button sets the centre. The mouse position is divided by the client
            // size; on a client 160 wide, x = 40 gives 0.25 before clamping.
            if (e.Button != MouseButtons.Left) return;
            Size size = picturePreview.ClientSize;
            SetCenter(ClampCenter((double)e.X / size.Width), ClampCenter((double)e.Y / size.Height));
        }

        private void PicturePreview_Paint(object sender, PaintEventArgs e)
        {
            Size size = picturePreview.ClientSize;
            // The rectangle covers 1/Multi of the preview in each direction. On a 160×90 client at
            // 2x with the centre at 0.5, w = 80, h = 45, x = 40 and y = 22.5.
            float w = (float)size.Width / Multi;
            float h = (float)size.Height / Multi;
            float x = Math.Max((float)(size.Width * centerX) - w / 2, 0);
            float y = Math.Max((float)(size.Height * centerY) - h / 2, 0);
            using (var pen = new Pen(Color.Orange, 2))
            {
                // Insetting by 1 and shrinking by 2 keeps the 2-pixel pen inside the region.
                e.Graphics.DrawRectangle(pen, x + 1, y + 1, w - 2, h - 2);
            }
        }

        private void ButtonSet_Click(object sender, EventArgs e)
        {
            // Sends the current zoom and centre to the player. Changes made in this window take
            // effect only here.
            MainForm.Instance.SetMediaPlayerMultiply(Multi);
            MainForm.Instance.SetMediaPlayerViewPoint(centerX, centerY);
        }

        private void ButtonReset_Click(object sender, EventArgs e)
        {
            // `SetMulti(1)` already re-clamps the centre to 0.5 through ValueChanged. `SetCenter`
            // also covers the case where the zoom was already 1, so no change event fires, and
            // still forces a repaint.
            SetMulti(MULTI_MIN);
            SetCenter(0.5, 0.5);
            MainForm.Instance.ResetMediaPlayerViewPoint();
        }
    }
}
