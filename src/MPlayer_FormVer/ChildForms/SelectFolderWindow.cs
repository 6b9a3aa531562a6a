/*
 * Shows a fixed dialog where the user picks a folder, either from a list or from a folder browser.
 * The list holds an optional preset folder followed by every ready removable drive. The `folders`
 * list runs in parallel with `listDrives.Items`, so a selected index in the list maps straight to
 * its path in `folders`. Both the OK path and the browse path pass through `SelectFolder`. That
 * method checks that the folder can be read, stores it in `SelectedFolder` and closes the dialog
 * with OK. If the check fails, the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MPlayer_FormVer.Properties;

namespace MPlayer_FormVer.ChildForms
{
    /// <summary>
    /// ドライブ（フォルダ）の選択
    /// </summary>
    public class SelectFolderWindow : Form
    {
        /// <summary>
        /// DriveSelect is the only member, and it is accepted by the constructor.
        /// </summary>
        public enum Usages
        {
            DriveSelect
        }

        private Label labelSelect;
        private ListBox listDrives;
        private Button buttonOpen;
        private Button buttonOk;
        private Button buttonCancel;

        // listDrives の項目に対応するフォルダ
        private readonly List<string> folders = new List<string>();

        /// <summary>
        /// `folder` is an optional preset that is listed first and preselected. `SelectedFolder` is
        /// set to empty here, so a cancelled dialog reports an empty string.
        /// </summary>
        public SelectFolderWindow(string folder, Usages usage)
        {
            labelSelect = new Label();
            labelSelect.AutoSize = false;
            labelSelect.Location = new Point(10, 10);
            labelSelect.Size = new Size(300, 22);
            labelSelect.TextAlign = ContentAlignment.MiddleLeft;
            labelSelect.Text = Resources.STRING_SELECT_DRIVE;

            listDrives = new ListBox();
            listDrives.Location = new Point(10, 35);
            listDrives.Size = new Size(300, 120);
            listDrives.BackColor = Color.FromArgb(48, 48, 48);
            listDrives.ForeColor = Color.White;
            // A double-click runs the same handler as OK, so it also validates the folder before
            // closing.
            listDrives.DoubleClick += ButtonOk_Click;

            buttonOpen = new Button();
            buttonOpen.Location = new Point(10, 165);
            buttonOpen.Size = new Size(300, 28);
            buttonOpen.Text = Resources.STRING_SELECT_DRIVE_OPEN;
            buttonOpen.FlatStyle = FlatStyle.Flat;
            buttonOpen.BackColor = Color.FromArgb(48, 48, 48);
            buttonOpen.Click += ButtonOpen_Click;

            buttonOk = new Button();
            buttonOk.Location = new Point(140, 205);
            buttonOk.Size = new Size(80, 28);
            buttonOk.Text = Resources.STRING_OK;
            buttonOk.FlatStyle = FlatStyle.Flat;
            buttonOk.BackColor = Color.FromArgb(48, 48, 48);
            buttonOk.Click += ButtonOk_Click;

            buttonCancel = new Button();
            buttonCancel.Location = new Point(230, 205);
            buttonCancel.Size = new Size(80, 28);
            buttonCancel.Text = Resources.STRING_CANCEL;
            buttonCancel.FlatStyle = FlatStyle.Flat;
            buttonCancel.BackColor = Color.FromArgb(48, 48, 48);
            // Setting DialogResult closes the modal dialog as Cancel without touching
            // `SelectedFolder`.
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(labelSelect);
            Controls.Add(listDrives);
            Controls.Add(buttonOpen);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);

            Text = Resources.STRING_SELECT_DRIVE;
            ClientSize = new Size(320, 243);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            // Enter triggers `ButtonOk_Click`, and Esc triggers the Cancel button.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            BackColor = Color.FromArgb(66, 66, 66);
            ForeColor = Color.White;

            SelectedFolder = string.Empty;
            // This must run after `listDrives` exists, because it fills both `folders` and the
            // list items.
            LoadDrives(folder);
        }

        /// <summary>
        /// 選択されたフォルダ
        /// </summary>
        public string SelectedFolder { get; private set; }

        // リムーバブルドライブの一覧（指定フォルダがあれば先頭に追加して選択）
        private void LoadDrives(string folder)
        {
            // A null or empty preset is skipped, so index 0 is then the first removable drive.
            if (!string.IsNullOrEmpty(folder))
            {
                // `folders` and `Items` are always appended together. Any change here must keep
                // index i in one pointing at entry i in the other.
                folders.Add(folder);
                listDrives.Items.Add(folder);
            }
            foreach (DriveInfo drv in DriveInfo.GetDrives())
            {
                // Fixed, network and optical drives are skipped, as are removable drives that are
                // not ready, such as an empty card slot.
                if (drv.DriveType != DriveType.Removable || !drv.IsReady) continue;
                string label;
                // Reading `VolumeLabel` can throw. A blank label shows as "NO NAME", and a failed
                // read shows only the drive name. For example, E:\ with label CAM displays "E:\
                // CAM", an unlabelled drive displays "E:\ NO NAME", and a failed read displays
                // "E:\".
                try
                {
                    label = string.IsNullOrEmpty(drv.VolumeLabel) ? "NO NAME" : drv.VolumeLabel;
                }
                catch
                {
                    label = string.Empty;
                }
                folders.Add(drv.RootDirectory.FullName);
                listDrives.Items.Add(label == string.Empty ? drv.Name : drv.Name + " " + label);
            }
            // The first entry is preselected only when a preset was added, so the preset itself is
            // selected. Without a preset nothing is selected, and OK shows the no-selection
            // message.
            if (listDrives.Items.Count > 0 && !string.IsNullOrEmpty(folder))
            {
                listDrives.SelectedIndex = 0;
            }
        }

        private void ButtonOpen_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = Resources.STRING_SELECT_DRIVE;
                // The browser opens at the currently selected entry's path, if there is one. A
                // folder picked in the browser bypasses the list but still goes through the same
                // readability check.
                if (listDrives.SelectedIndex >= 0)
                {
                    dialog.SelectedPath = folders[listDrives.SelectedIndex];
                }
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SelectFolder(dialog.SelectedPath);
                }
            }
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // With nothing selected, a message is shown and the dialog stays open.
            if (listDrives.SelectedIndex < 0)
            {
                MessageBox.Show(this, Resources.STRING_NO_SELECT, Text);
                return;
            }
            SelectFolder(folders[listDrives.SelectedIndex]);
        }

        // 読めるフォルダなら選択してOKで閉じる
        private void SelectFolder(string folder)
        {
            // An unreadable folder shows the access error and leaves the dialog open, so the user
            // can choose again.
            if (!CanRead(folder))
            {
                MessageBox.Show(this, Resources.STRING_ACCESS_ERROR, Text);
                return;
            }
            SelectedFolder = folder;
            // Setting DialogResult before Close makes `ShowDialog` return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Returns true only when the path is non-empty, exists, and can be listed.
        /// `UnauthorizedAccessException` and `IOException` give false, and any other exception
        /// propagates.
        /// </summary>
        private static bool CanRead(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return false;
            try
            {
                // The listing is a probe only: its result is discarded, and only whether it throws
                // matters.
                Directory.GetFileSystemEntries(folder);
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
