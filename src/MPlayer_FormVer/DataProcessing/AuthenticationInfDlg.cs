/*
 * Shows a fixed modal dialog that collects a proxy user name and password, with the proxy address
 * shown above them. The properties read and write the controls directly, so the caller sets them
 * before `ShowDialog` and reads User and Pswd after it returns OK.
 */
using System.Drawing;
using System.Windows.Forms;

using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer.DataProcessing
{
    /// <summary>
    /// プロキシ認証情報（ユーザー・パスワード）入力ダイアログ
    /// </summary>
    public class AuthenticationInfDlg : Form
    {
        private Label labelProxyURL;
        private TextBox textUser;
        private TextBox textPswd;

        public AuthenticationInfDlg()
        {
            Text = "Proxy";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 140);

            // The caption labels "User" and "Password" are created inline in the AddRange call
            // below and are not kept in fields.
            labelProxyURL = new Label { Name = "labelProxyURL", Location = new Point(10, 13), Size = new Size(300, 18) };
            textUser = new TextBox { Name = "textUser", Location = new Point(110, 40), Size = new Size(200, 22) };
            // `UseSystemPasswordChar` masks only the display; `Pswd` still returns the typed text.
            textPswd = new TextBox { Name = "textPswd", Location = new Point(110, 70), Size = new Size(200, 22), UseSystemPasswordChar = true };
            // Each button's DialogResult closes the modal dialog with that result. AcceptButton
            // and CancelButton below map Enter and Esc to these buttons.
            Button buttonOK = new Button { Name = "buttonOK", Text = Resources.STRING_OK, DialogResult = DialogResult.OK, Location = new Point(120, 105), Size = new Size(90, 25) };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Resources.STRING_CANCEL, DialogResult = DialogResult.Cancel, Location = new Point(220, 105), Size = new Size(90, 25) };
            Controls.AddRange(new Control[] {
                labelProxyURL,
                new Label { Text = "User", Location = new Point(10, 43), Size = new Size(95, 18) }, textUser,
                new Label { Text = "Password", Location = new Point(10, 73), Size = new Size(95, 18) }, textPswd,
                buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Stored as label text, so the address is shown to the user but cannot be edited.
        /// </summary>
        public string ProxyURL
        {
            get { return labelProxyURL.Text; }
            set { labelProxyURL.Text = value; }
        }

        public string User
        {
            get { return textUser.Text; }
            set { textUser.Text = value; }
        }

        public string Pswd
        {
            get { return textPswd.Text; }
            set { textPswd.Text = value; }
        }
    }
}
