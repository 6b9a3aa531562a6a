/*
 * Shows a fixed, centred dialog with three labelled text boxes and OK and Cancel buttons, and
 * exposes the box contents as read-write string properties. Callers can preset the fields through
 * the setters, show the dialog, and read the properties back after it closes with OK. Enter
 * triggers OK and Escape triggers Cancel through AcceptButton and CancelButton.
 */
using System.Drawing;
using System.Windows.Forms;

using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer.DataProcessing
{
    /// <summary>
    /// 復号キー取得用のログイン情報（契約ID・ログインID・パスワード）入力ダイアログ
    /// </summary>
    public class RenlaLioLoginDlg : Form
    {
        private TextBox textContractID;
        private TextBox textLoginID;
        private TextBox textPswd;

        public RenlaLioLoginDlg()
        {
            Text = "Login";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 140);

            textContractID = new TextBox { Name = "textContractID", Location = new Point(110, 10), Size = new Size(200, 22) };
            textLoginID = new TextBox { Name = "textLoginID", Location = new Point(110, 40), Size = new Size(200, 22) };
            // The password box masks what is typed with the system password character; Pswd still
            // returns the plain text.
            textPswd = new TextBox { Name = "textPswd", Location = new Point(110, 70), Size = new Size(200, 22), UseSystemPasswordChar = true };
            Button buttonOK = new Button { Name = "buttonOK", Text = Resources.STRING_OK, DialogResult = DialogResult.OK, Location = new Point(120, 105), Size = new Size(90, 25) };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = Resources.STRING_CANCEL, DialogResult = DialogResult.Cancel, Location = new Point(220, 105), Size = new Size(90, 25) };
            Controls.AddRange(new Control[] {
                new Label { Text = "Contract ID", Location = new Point(10, 13), Size = new Size(95, 18) }, textContractID,
                new Label { Text = "Login ID", Location = new Point(10, 43), Size = new Size(95, 18) }, textLoginID,
                new Label { Text = "Password", Location = new Point(10, 73), Size = new Size(95, 18) }, textPswd,
                buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Each property reads and writes its text box directly, so values are live rather than
        /// copied when the dialog closes.
        /// </summary>
        public string ContractID
        {
            get { return textContractID.Text; }
            set { textContractID.Text = value; }
        }

        public string LoginID
        {
            get { return textLoginID.Text; }
            set { textLoginID.Text = value; }
        }

        public string Pswd
        {
            get { return textPswd.Text; }
            set { textPswd.Text = value; }
        }
    }
}
