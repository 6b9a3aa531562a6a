using System;
using System.Drawing;
using System.Windows.Forms;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// バージョン情報
    /// </summary>
    public class VersionDialog : Form
    {
        private PictureBox pictureLogo;
        private Label labelProduct;
        private Label labelVersion;
        private Label labelCopyright;
        private Button buttonOk;

        public VersionDialog(MainForm owner)
        {
            // A null owner falls back to `Application.ProductName`.
            string product = owner != null ? owner.ProductName : Application.ProductName;
            string version = (owner != null && owner.Version != null) ? owner.Version.FileVersion : Application.ProductVersion;
            string copyright = (owner != null && owner.Version != null) ? owner.Version.LegalCopyright : string.Empty;

            pictureLogo = new PictureBox();
            pictureLogo.Location = new Point(15, 15);
            pictureLogo.Size = new Size(48, 48);
            pictureLogo.SizeMode = PictureBoxSizeMode.Zoom;
            // `ToBitmap` creates a new bitmap that this dialog owns, and `Dispose` releases it.
            pictureLogo.Image = Resources.icon_ONES.ToBitmap();

            labelProduct = new Label();
            labelProduct.AutoSize = false;
            labelProduct.Location = new Point(75, 15);
            labelProduct.Size = new Size(260, 25);
            labelProduct.Text = product;

            labelVersion = new Label();
            labelVersion.AutoSize = false;
            labelVersion.Location = new Point(75, 40);
            labelVersion.Size = new Size(260, 25);
            labelVersion.Text = Resources.STRING_VERSION + " " + version;

            labelCopyright = new Label();
            labelCopyright.AutoSize = false;
            labelCopyright.Location = new Point(75, 65);
            labelCopyright.Size = new Size(260, 25);
            labelCopyright.Text = copyright;

            buttonOk = new Button();
            buttonOk.Location = new Point(255, 95);
            buttonOk.Size = new Size(80, 28);
            buttonOk.Text = Resources.STRING_OK;
            buttonOk.FlatStyle = FlatStyle.Flat;
            buttonOk.BackColor = Color.FromArgb(48, 48, 48);
            buttonOk.DialogResult = DialogResult.OK;

            Controls.Add(pictureLogo);
            Controls.Add(labelProduct);
            Controls.Add(labelVersion);
            Controls.Add(labelCopyright);
            Controls.Add(buttonOk);

            Text = Resources.STRING_VERSION;
            Icon = Resources.icon_ONES;
            ClientSize = new Size(350, 135);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = buttonOk;
            // The same button serves as both Accept and Cancel, so Enter and Esc both close the
            // dialog with OK.
            CancelButton = buttonOk;
            BackColor = Color.FromArgb(66, 66, 66);
            ForeColor = Color.White;
        }

        /// <summary>
        /// The logo bitmap is freed only on an explicit dispose. Image is then cleared so the
        /// PictureBox does not keep a disposed bitmap while the base class disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && pictureLogo.Image != null)
            {
                pictureLogo.Image.Dispose();
                pictureLogo.Image = null;
            }
            base.Dispose(disposing);
        }
    }
}
